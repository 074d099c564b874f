/*
 * A Point variant that fires without turning toward the target and spawns bullets with follow set
 * to false, using the "bullet_hit3" sound.
 */
using UnityEngine;
namespace tower
{
    public class RayGroup : Point
    {
        protected override void Fire()
        {

            if (Util.Magnitude(lockEnemy.transform.position, transform.position) > attrs.atkRange)
            {
                // 超出边界取消锁定->
                this.lockEnemy = null;
                return;
            }
            // 生成子弹
            BulletItem bullet = Instantiate(this.bullet);
            bullet.atk = attrs.atk;
            bullet.follow = false;
            bullet.transform.position = this.transform.position;
            bullet.muBiao = lockEnemy.gameObject;
            this.PlayFireAudio();
        }

        protected override void PlayFireAudio()
        {
            AudioManager.Ins.PlayAudio("bullet_hit3", false);
        }
    }
}
