/*
 * Each frame, locks up to atkCount of the nearest enemies inside atkRange. When the timer reaches
 * atkSpeed, it fires one homing bullet at each locked enemy. atkCount is read from config every
 * frame, so any other value set on the field is replaced. Point's Update also runs through
 * base.Update; its single lock is cleared after it, so only this class's timer fires.
 */
using System.Collections.Generic;
using UnityEngine;
namespace tower
{
    /// <summary>
    /// Pairs an enemy with its distance so the candidates can be sorted.
    /// </summary>
    class MultipleEnemyItem
    {
        public Enemy enemy;
        public float magnitude;
    }
    /**
     * 多重塔, 同时射击 2 个目标
     */
    public class Multiple : Point
    {
        public int atkCount = 2; // 一次攻击的数目

        public int atkCountConfig;
        /// <summary>
        /// Holds the enemies in range from the latest scan.
        /// </summary>
        List<GameObject> lockEnemys = new List<GameObject>();
        // Start is called before the first frame update
        protected override void Start()
        {
            base.Start();
        }

        // Update is called once per frame
        protected override void Update()
        {

            base.Update();
            lockEnemy = null;
            atkCount = config.atkCount;
            SearchEnemy();
            if (lockEnemys.Count > 0)
            {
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

        }
        protected override void SearchEnemy()
        {
            lockEnemys.Clear();
            List<Enemy> enemyList = EnemyManager.Ins.list;
            if (enemyList.Count == 0)
            {
                return;
            }
            float dst = attrs.atkRange;
            List<MultipleEnemyItem> enemys = new List<MultipleEnemyItem>();
            EnemyManager.Ins.list.ForEach(delegate (Enemy value)
            {
                Vector2 p1 = value.transform.position;
                Vector2 p2 = this.transform.position;
                float mag = (p1 - p2).magnitude;
                // An enemy at exactly atkRange is excluded, and only x and y count toward the
                // distance.
                if (mag >= dst) return;
                enemys.Add(new MultipleEnemyItem()
                {
                    enemy = value,
                    magnitude = mag
                });
            });
            enemys.Sort(delegate (MultipleEnemyItem itemA, MultipleEnemyItem itemB) {
                // Sorts nearest first; the order of equal distances is not fixed.
                return itemA.magnitude.CompareTo(itemB.magnitude);
            });
            if (enemys.Count == 0)
            {
                return;
            }

            // With atkCount 2 and five enemies in range, the two nearest are taken; with only one
            // in range, just that one.
            List<MultipleEnemyItem> list = enemys.GetRange(0, Mathf.Min(this.atkCount, enemys.Count));
            for (int i = 0; i < list.Count; i++)
            {
                lockEnemys.Add(list[i].enemy.gameObject);
            }
        }
        protected override void Fire()
        {
            // Each locked enemy gets its own bullet at full atk; no sound plays and the tower does
            // not turn.
            for (int i = 0; i < lockEnemys.Count; i++)
            {

                // 生成子弹
                BulletItem bullet = Instantiate(this.bullet);
                bullet.atk  = attrs.atk;
                bullet.follow = true;
                bullet.transform.position = this.transform.position;
                bullet.muBiao = lockEnemys[i];
            }
        }
    }
}
