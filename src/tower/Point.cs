/*
 * A single-target tower. With no lockEnemy it searches for the nearest enemy within atkRange. Once
 * locked, it adds deltaTime each frame and fires when the total reaches atkSpeed, so atkSpeed
 * works as seconds between shots. Fire drops the lock if the target has moved out of range, so the
 * next frame searches again. Subclasses override Fire and PlayFireAudio.
 */
using System.Collections.Generic;
using UnityEngine;
namespace tower
{
    /**
     * 尖塔, 发射单一直线性目标
     */
    public class Point : Tower
    {
        public BulletItem bullet;

        protected float lastFireTime = 0;

        protected override void Update()
        {
            base.Update();
            if (lockEnemy)
            {
                // With atkSpeed 0.5 at 60 frames per second, about 30 frames build up before a
                // shot, and then the timer resets.
                if (lastFireTime >= attrs.atkSpeed)
                {
                    this.Fire();
                    lastFireTime = 0;
                }
                else
                {
                    lastFireTime += Time.deltaTime;
                }
            }
            else
            {
                SearchMonster();
            }

        }

        private void SearchMonster()
        {
            List<Enemy> enemyList = EnemyManager.Ins.list;
            if (enemyList.Count == 0)
            {
                return;
            }
            float dst = attrs.atkRange;
            enemyList.ForEach(delegate (Enemy value)
            {
                Vector2 p1 = value.transform.position;
                Vector2 p2 = this.transform.position;
                float mag = (p1 - p2).magnitude;
                // dst shrinks to each closer enemy's distance, so the last lock set is the nearest
                // enemy. The strict test excludes an enemy at exactly atkRange.
                if (mag >= dst) return;
                this.lockEnemy = value.gameObject;
                dst = mag;
            });
        }
        protected override void Fire()
        {
            // Uses >, so an enemy already locked at exactly atkRange can still be shot.
            if(Util.Magnitude(lockEnemy.transform.position, transform.position) > attrs.atkRange)
            {
                // 超出边界取消锁定->
                this.lockEnemy = null;
                return;
            }
            Vector2 dir = lockEnemy.transform.position - transform.position;
            // Turns the tower so its local up axis points at the target before it shoots.
            transform.up = dir.normalized;
            // 生成子弹
            BulletItem bullet = Instantiate(this.bullet);
            bullet.atk = attrs.atk;
            bullet.follow = true;
            bullet.transform.position = this.transform.position;
            bullet.muBiao = lockEnemy.gameObject;
            this.PlayFireAudio();
        }

        protected override void PlayFireAudio()
        {
            AudioManager.Ins.PlayAudio("bullet_hit2", false);
        }
    }
}
