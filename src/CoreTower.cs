/*
 * Player's core tower. It locks onto the nearest enemy within range and fires homing bullets on
 * the atkSpeed interval. It ends the game when it dies, and can be upgraded up to level 10 for
 * grade points.
 */
using UnityEngine;

public class CoreTower : Tower
{
    public BulletItem bullet;
    float lastFireTime;
    public int level = 1;

    protected override void Update()
    {
        base.Update();
        if (lockEnemy)
        {
            // Time builds up only while locked, and the first shot after a lock waits one full
            // interval. With atkSpeed 0.5, a shot fires on the first frame at or past 0.5 s.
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
            SearchMonster();
        }
    }

    void SearchMonster()
    {
        // Every live enemy is checked, and dst shrinks to each closer one accepted, so the final
        // lock is the nearest enemy strictly inside atkRange.
        var list = EnemyManager.Ins.list;
        if (list.Count == 0)
        {
            return;
        }
        float dst = attrs.atkRange;

        list.ForEach(value =>
        {
            Vector2 enemyPos = value.transform.position;
            Vector2 towerPos = this.transform.position;
            float d = (enemyPos - towerPos).magnitude;
            if (d >= dst)
            {
                return;
            }
            lockEnemy = value.gameObject;
            dst = d;
        });
    }

    //攻击
    protected override void Fire()
    {
        // A target that has moved out of range is dropped without a shot, and the next frame
        // searches again.
        if (Util.Magnitude(lockEnemy.transform.position, transform.position) > attrs.atkRange)
        {
            lockEnemy = null;
            return;
        }
        BulletItem item = Instantiate<BulletItem>(this.bullet);
        item.atk = attrs.atk;
        item.follow = true;
        item.transform.position = transform.position;
        item.muBiao = lockEnemy.gameObject;
        PlayFireAudio();
    }

    protected override void PlayFireAudio() {
        AudioManager.Ins.PlayAudio("bullet_hit2");
    }

    protected override void OnDie()
    {
        base.OnDie();
        GameManager.Ins.GameOver();
    }

    public void Upgrade()
    {
        if (level >= 10)
        {
            UIManager.Ins.Tips("已经是最高级");
            return;
        }
        // Cost is level times 20, so going from level 3 to level 4 costs 60.
        float needNum = GetUpgradeNeedGrade();
        if (needNum > GameManager.Ins.GetGrade())
        {
            UIManager.Ins.Tips("积分不足");
            return;
        }
        GameManager.Ins.AddGrade(-(int)needNum);
        level++;
        // Each upgrade raises the tower limit by one, adds 10 to base attack, shortens the base
        // shot interval by 0.1 s, and adds 1 to base range.
        TowerManager.Ins.countMax++;
        attrs.atkValue += 10;
        attrs.atkSpeedValue += -0.1f;
        attrs.atkRangeValue += 1;
        UIManager.Ins.Tips("升级成功");
    }

    public float GetUpgradeNeedGrade()
    {
        return level * 20;
    }
}
