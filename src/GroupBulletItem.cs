/*
 * Area bullet: on hit it spawns a blast effect sized to range, damages every enemy in
 * EnemyManager.list within range of the struck target, and then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupBulletItem : BulletItem
{
    public GameObject boomObj;
    public float range;
    protected override void Hit()
    {
        GroupHit();
        Destroy(gameObject, 0.01f);
    }

    private void GroupHit() {
        Debug.Log("群攻");
        Mob enemy = muBiao.GetComponent<Mob>();
        // Targets are gathered before any damage is dealt, which keeps SetLife calls out of the
        // iteration over EnemyManager.list.
        List<Enemy> atkList = new List<Enemy>();
        GameObject boomEf = Instantiate(boomObj);
        boomEf.transform.position = transform.position;
        // Scale is range * 2 so the effect spans the blast diameter.
        boomEf.transform.localScale = new Vector3(range * 2, range * 2, 0);
        EnemyManager.Ins.list.ForEach((Enemy _enemy) => {
            // Distance is measured from the struck enemy, not from the bullet.
            if (Util.Magnitude(_enemy.transform.position, enemy.transform.position) <= range)
            {
                atkList.Add(_enemy);
            }
        });
        atkList.ForEach((Enemy _enemy) => {
            _enemy.SetLife(-atk);
        });
    }



}
