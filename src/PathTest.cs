/*
 * Watches the path the Seeker built toward its target and checks whether the path's end falls
 * short of the target. When that state changes, it swaps the A* grid's collision mask and updates
 * GameManager's enemy search flag. The early return means the mask is written only on a change,
 * not every frame.
 */
using UnityEngine;
using Pathfinding;

public class PathTest : MonoBehaviour
{
    public AstarPath astarPath;
    public AstarPath TestAstarPath;

    public Seeker seeker;
    public AILerp aILerp;
    public AIDestinationSetter aIDestinationSetter;

    public LayerMask defaultMask;
    public LayerMask notfindMask;

    public float dst = 1;
    public bool isCanSearch = true;

    void Start()
    {
        seeker = GetComponent<Seeker>();
        aILerp = GetComponent<AILerp>();
        aIDestinationSetter = GetComponent<AIDestinationSetter>();
    }

    void Update()
    {
        if (aIDestinationSetter.target)
        {
            Path path = seeker.GetCurrentPath();
            if (path != null && path.vectorPath.Count > 0)
            {
                Vector3 endP = path.vectorPath[path.vectorPath.Count - 1];
                // The target counts as reachable when Util.Magnitude of the target position and
                // the path end is below dst. For example, with dst 1 a result of 0.6 passes and
                // 1.4 does not.
                SetAstarPathMask(Util.Magnitude(aIDestinationSetter.target.position, endP) < dst);
            }
        }
    }

    void SetAstarPathMask(bool canMove)
    {
        if (isCanSearch == canMove)
        {
            return;
        }
        Debug.Log(canMove ? "可以以移动到目标" : "无法移动到目标");
        isCanSearch = canMove;
        // The flag is the inverse of reachability: it is true when the target cannot be reached,
        // and that lets Enemy lock onto WallTower towers.
        GameManager.Ins.isEnemyCanSearch = !isCanSearch;
        astarPath.graphs[0].active.data.gridGraph.collision.mask = canMove ? defaultMask : notfindMask;
    }

    public void SetSeeker(Transform _transform)
    {
        aIDestinationSetter.target = _transform;
    }
}
