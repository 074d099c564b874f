// Job 13: each tower kind against enemies standing out of the core's range.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TowerKindTests : GameTest
    {
        /// <summary>
        /// Every fact here starts in level 1 with waves held back and plenty of grade.
        /// </summary>
        public TowerKindTests() => OpenQuiet();

        [Fact]
        public void PointShootsTheNearestEnemy()
        {
            // Measured from the tower's centre (4.5, 2.5), the enemy at (5,1) is about 1.41 away
            // and the one at (6,0) about 2.83 away.
            Build(s.assets.point, 4, 2);
            Enemy near = Spawn(5, 1), far = Spawn(6, 0);
            s.Frames(70);
            Assert.True(near.life < 1000);
            Assert.Equal(1000, far.life);
        }

        [Fact]
        public void GroupBlastHitsEnemiesAroundTheTarget()
        {
            Build(s.assets.group, 4, 2);
            // The enemy beside the target takes the same blast damage. The enemy two cells away
            // takes none.
            Enemy target = Spawn(5, 0), beside = Spawn(6, 0), away = Spawn(5, -2);
            s.Frames(95);
            Assert.True(target.life < 1000);
            Assert.Equal(target.life, beside.life);
            Assert.Equal(1000, away.life);
            // No blast objects are left once the hit is done.
            Assert.Empty(Object.FindObjectsOfType<BoomS>());
        }

        [Fact]
        public void RayGroupPiercesAndHitsEachEnemyOnce()
        {
            Build(s.assets.rayGroup, 4, 2);
            Enemy first = Spawn(5, 0), behind = Spawn(6, -2);
            s.Frames(110);
            // Each enemy loses exactly 6, so the piercing shot hits each one only once.
            Assert.Equal(1000 - 6, first.life);
            Assert.Equal(1000 - 6, behind.life);
        }

        [Fact]
        public void MultipleShootsTheTwoNearest()
        {
            Build(s.assets.multiple, 4, 2);
            // From (4.5, 2.5), the distances are about 1.41 to (5,1), 2.0 to (4,0) and 2.83 to
            // (6,0).
            Enemy second = Spawn(4, 0), nearest = Spawn(5, 1), third = Spawn(6, 0);
            // The set gathers every distinct bullet seen across the 70 frames.
            var fired = new HashSet<BulletItem>();
            for (int i = 0; i < 70; i++)
            {
                s.Frames(1);
                fired.UnionWith(Object.FindObjectsOfType<BulletItem>());
            }
            Assert.True(nearest.life < 1000);
            Assert.True(second.life < 1000);
            Assert.Equal(1000, third.life);
            // Two volleys of two in 1.4 s at one volley each 0.5 s.
            Assert.Equal(4, fired.Count);

            // Out of range, the old locks draw no more shots.
            foreach (Enemy enemy in new[] { second, nearest, third })
                enemy.transform.position += new Vector3(0, -3, 0);
            // After the enemies move three cells down, 100 frames pass with no bullet in flight.
            s.Frames(100);
            Assert.Empty(Object.FindObjectsOfType<BulletItem>());
        }

        [Fact]
        public void BuffTowerRaisesTowersInRange()
        {
            Tower point = Build(s.assets.point, 4, 2);
            Tower far = Build(s.assets.point, -4, -2);
            Build(s.assets.buff, 5, 2);
            s.Frames(60);
            Assert.Equal(12, point.attrs.atk);
            Assert.Equal(8, far.attrs.atk);
        }

        [Fact]
        public void DeBuffTowerSlowsEnemiesInRange()
        {
            Build(s.assets.deBuff, 4, 2);
            Enemy enemy = Spawn(5, 0, 1000, 1);
            s.Frames(60);
            // The slow halves the speed in both the attributes and the mover.
            Assert.Equal(0.5f, enemy.attrs.moveSpeed);
            Assert.Equal(0.5f, enemy.aILerp.speed);

            // A bullet kills an enemy in the frame the next scan slows it.
            while (Time.frameCount % 60 != 58) s.Frames(1);
            // This enemy has 1 life. A bullet placed 0.15 beside it kills it in the same frame as
            // the next scan. Afterwards the enemy must be gone, and the base class's Dispose check
            // requires that no script threw.
            Enemy dying = Spawn(5, 1, 1);
            BulletItem bullet = Object.Instantiate(enemy.bullet);
            bullet.muBiao = dying.gameObject;
            bullet.follow = true;
            bullet.transform.position = dying.transform.position + new Vector3(0.15f, 0, 0);
            s.Frames(2);
            Assert.True(dying == null);
        }
    }
}
