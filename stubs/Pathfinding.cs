// Stand-in for the A* pathfinding add-on (namespace Pathfinding): a plain replacement, not the
// add-on. There is no physics to scan, so every path is the straight line to the target.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class GraphCollision
    {
        public LayerMask mask;
    }

    public class NavGraph
    {
        public AstarPath active;
    }

    public class GridGraph : NavGraph
    {
        public GraphCollision collision = new GraphCollision();
    }

    public class AstarData
    {
        public GridGraph gridGraph;
    }

    public class Path
    {
        public bool error;
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    // Straight-line path from this object to its destination setter's target.
    public class Seeker : MonoBehaviour
    {
        public Path GetCurrentPath()
        {
            AIDestinationSetter setter = GetComponent<AIDestinationSetter>();
            if (setter == null || !setter.target) return null;
            var path = new Path();
            path.vectorPath.Add(transform.position);
            path.vectorPath.Add(setter.target.position);
            return path;
        }
    }

    // Moves straight toward the destination setter's target at speed units a second.
    public class AILerp : MonoBehaviour
    {
        public float speed = 3;
        public bool canMove = true;

        void Update()
        {
            AIDestinationSetter setter = GetComponent<AIDestinationSetter>();
            if (!canMove || setter == null || !setter.target) return;
            Vector3 to = setter.target.position - transform.position;
            to.z = 0;
            float step = speed * Time.deltaTime;
            transform.position += to.magnitude <= step ? to : to.normalized * step;
        }
    }
}

public class AstarPath : MonoBehaviour
{
    public Pathfinding.AstarData data = new Pathfinding.AstarData();
    public Pathfinding.NavGraph[] graphs;

    public AstarPath()
    {
        data.gridGraph = new Pathfinding.GridGraph { active = this };
        graphs = new Pathfinding.NavGraph[] { data.gridGraph };
    }

    // No graph to rebuild: paths here are straight lines.
    public void Scan() { }
}
