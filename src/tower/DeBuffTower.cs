/*
 * Uses BuffTower's add, remove and level rules, but scans EnemyManager's enemies instead of
 * towers, attaching AttrBuffs to enemies in range.
 */
using System;
using UnityEngine;
namespace tower
{
    /**
     * 增益塔, 对 范围内 的 其他塔, 增加一些buff, 或者对 范围内的敌人 增加 debuff
     */
    public class DeBuffTower : BuffTower
    {
        protected override void SearchTargets()
        {
            EnemyManager.Ins.list.ForEach(delegate (Enemy enemy)
            {
                GameObject tower = enemy.gameObject;

                // Returning inside the ForEach lambda skips only this enemy, not the rest of the
                // scan.
                if (tower.tag == "BuffTower")
                {
                    return;
                }
                float mag = Util.Magnitude(tower.transform.position, this.transform.position);
                if (mag > attrs.atkRange)
                {
                    if (targets.Contains(tower))
                        this.RemoveBuff(tower);
                    return;
                }

                if (!targets.Contains(tower))
                    this.AddBuff(tower);
            });
        }

    }
}
