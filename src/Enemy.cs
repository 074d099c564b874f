/*
 * Enemy unit that walks with AILerp toward the target given to SetSeeker until a tower comes
 * within attack range. It then stops and fires homing bullets at that tower on the atkSpeed
 * interval. Buff towers are never chosen, and wall towers only while GameManager reports the
 * target unreachable. On death it leaves EnemyManager's list and gives the player one grade point.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class Enemy : Mob
{
    public float SpeedLimit = 0.5f;

    public Seeker seeker;
    public AILerp aILerp;
    public AIDestinationSetter aIDestinationSetter;
    public Rigidbody2D _rigidbody2D;
    float lastFireTime;
    public BulletItem bullet;
    bool isAtk = false;
    protected override void Start()
    {
        base.Start();
        aILerp = GetComponent<AILerp>();
        aIDestinationSetter = GetComponent<AIDestinationSetter>();
    }

    void Update()
    {
        // While locked the enemy stays still. The lock clears once the tower is destroyed, because
        // Unity's null check then fails, and walking resumes.
        if (lockEnemy)
        {
            aILerp.canMove = false;

            if (lastFireTime >= attrs.atkSpeed)
            {
                Fire();
                lastFireTime = 0;
            }
            else
            {
                lastFireTime += Time.deltaTime;
            }
        }
        else
        {
            aILerp.canMove = true;
            // Speed is set again every frame while walking, so changes to moveSpeed or its
            // multiplier take effect at once.
            aILerp.speed = attrs.moveSpeed;
            SearchEnemy();
        }
    }

    protected override void SearchEnemy()
    {
        if (lockEnemy)
        {
            return;
        }
        Dictionary<string, GameObject> map = TowerManager.Ins.mapGameObject;
        if (map.Count == 0)
        {
            return;
        }
        float dst = attrs.atkRange;

        // This picks the nearest eligible tower strictly inside atkRange. With range 3 and towers
        // at 2.5 and 1.2, the lock ends on the 1.2 one in either order, because dst shrinks to
        // each accepted distance.
        foreach (var pair in map)
        {
            GameObject tower = pair.Value;
            if (tower.tag == "BuffTower") continue;
            Vector2 towerPos = tower.transform.position;
            Vector2 enemyPos = this.transform.position;
            float d = (towerPos - enemyPos).magnitude;
            if (d >= dst)
            {
                continue;
            }

            // The wall check comes after the distance test, so a closer wall skipped here does not
            // shrink dst for the towers after it.
            if (!GameManager.Ins.isEnemyCanSearch && tower.tag == "WallTower") continue;

            lockEnemy = tower;
            dst = d;
        }
    }

    //攻击
    protected override void Fire()
    {
        // The enemy turns to face the tower before spawning the bullet; the bullet then steers
        // itself on each physics step.
        Vector2 v = (lockEnemy.transform.position - transform.position);
        transform.up = v.normalized;

        BulletItem item = Instantiate<BulletItem>(this.bullet);
        item.atk = attrs.atk;
        item.follow = true;
        item.transform.position = transform.position;
        item.muBiao = lockEnemy.gameObject;
    }

    #region 手动暂停
    void UpdateMove()
    {
        if (path == null)
        {
            return;
        }
        aILerp.speed = attrs.moveSpeed;
        Vector2 tar = path.vectorPath[nextP] - transform.position;
        if (tar.magnitude > SpeedLimit)
        {

            Vector2 f = Time.deltaTime * tar.normalized * 1f;
            Vector2 nextPos = (Vector2)transform.position + f;
            _rigidbody2D.MovePosition(nextPos);
            while (f.magnitude > Vector2.Distance(transform.position, path.vectorPath[nextP]))
            {
                nextP++;
                if (nextP == path.vectorPath.Count)
                {
                    path = null;
                    Debug.Log("以达到终点");
                    break;
                }
            }
        }
        else
        {
            nextP++;
            if (nextP == path.vectorPath.Count)
            {
                path = null;
                Debug.Log("以达到终点");
            }
        }
    }
    #endregion

    public override void SetSeeker(Transform _transform)
    {
        base.SetSeeker(_transform);
        // Besides what Mob does, this points AIDestinationSetter at the target so AILerp paths
        // toward it.
        aIDestinationSetter.target = _transform;
    }

    #region 手动暂停
    Path path;
    int nextP;
    void OnPathComplete(Path p)
    {
        if (!p.error)
        {
            Debug.Log("Success Seek");
            path = p;
            if (!path.vectorPath[path.vectorPath.Count - 1].Equals(target.position))
            {
                Debug.Log("目的地不可达");
            }
            nextP = 0;
        }
    }
    #endregion

    protected override void OnDie()
    {
        // Each kill gives a flat reward of 1 grade, whatever the enemy's stats.
        EnemyManager.Ins.Remove(this);
        GameManager.Ins.AddGrade(1);
    }
}
