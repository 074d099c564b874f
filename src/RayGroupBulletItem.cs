/*
 * Piercing shot. Start launches it straight at its target at speed and schedules destruction after
 * lifeTime. Each physics step it damages enemies within range of atkPoint, and atked makes sure
 * each one is struck at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class RayGroupBulletItem : BulletItem
{
    private List<GameObject> atked = new List<GameObject>();
    public float range;
    public Transform atkPoint;
    public float lifeTime;

    private void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
        Run();
        RegDie();
    }

    private void FixedUpdate()
    {
        GroupHit();
    }

    // 向目标发射
    private void Run()
    {

        // Direction is fixed at launch; later target movement is not followed.
        Vector2 dis = (muBiao.transform.position - transform.position); // 距离方向、长度
        rigidbody2d.velocity = dis.normalized * speed;
        // Aligns transform.up so the sprite points along the flight path.
        transform.up = dis.normalized;
    }

    void RegDie()
    {
        Destroy(gameObject, lifeTime);
    }

    void HitTest(Enemy enemy) {
        // Without this check, an enemy staying in range would take damage on every FixedUpdate.
        if (atked.Contains(enemy.gameObject))
        {
            return;
        }
        atked.Add(enemy.gameObject);
        enemy.SetLife(-atk);
    }

    private void GroupHit() {
        List<Enemy> atkList = new List<Enemy>();
        EnemyManager.Ins.list.ForEach((Enemy _enemy) => {
            if (Util.Magnitude(_enemy.transform.position, atkPoint.position) <= range)
            {
                atkList.Add(_enemy);
            }
        });
        atkList.ForEach((Enemy _enemy) => {
            HitTest(_enemy);
        });
    }

}
