// The rules the jobs rest on: the round cycle, build refusals, damage, buffs, the core's upgrades,
// speed and menu, saved progress and the enemies' choice of target.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests : GameTest
    {
        [Fact]
        public void RoundsCycleAndTheLastRoundStopsTheCycle()
        {
            Open();
            GameManager game = GameManager.Ins;
            // Only changes of (status, round) are recorded. The loop ends when the game stops
            // running, or after 2000 frames.
            var seen = new List<(GameManager.Status, int)> { (game.status, game.round) };
            for (int frame = 0; frame < 2000 && game.running; frame++)
            {
                s.Frames(1);
                if (!seen.Last().Equals((game.status, game.round))) seen.Add((game.status, game.round));
            }
            // Round 1 runs Ready, Play, Keep. Round 2 runs Ready and Play, then the cycle stops
            // with no Keep, so round 2 is the last.
            Assert.Equal(new[] {
                (GameManager.Status.Ready, 1), (GameManager.Status.Play, 1), (GameManager.Status.Keep, 1),
                (GameManager.Status.Ready, 2), (GameManager.Status.Play, 2) }, seen);
            s.Frames(1);
            // The frame after the cycle ends spawns a round-2 enemy with 20 max life.
            Assert.Equal(20, EnemyManager.Ins.list.Last().attrs.lifeMax);
            Assert.True(Shows("Round: 第2波"));
            s.Frames(600);
            // After 600 more frames the game has not moved on from Play in round 2.
            Assert.Equal((GameManager.Status.Play, 2), (game.status, game.round));
        }

        [Fact]
        public void BuildIsRefusedWithoutGradeOrSlotAndATakenCellIsSelected()
        {
            Open();
            // Four grade is one short of the base's cost of 5. The build is refused with a tip,
            // and no grade is taken.
            GameManager.Ins.grade = 4;
            s.Click(2.5f, 0.5f);
            Assert.Equal(new[] { "积分不足" }, Tips);
            Assert.Equal(4, GameManager.Ins.grade);

            GameManager.Ins.grade = 1000;
            // With the limit at 1 and the core holding one slot, both the click and a direct Add
            // are refused, each with its own tip. Add returns null, and only the core is in the
            // map.
            TowerManager.Ins.countMax = 1;
            s.Click(2.5f, 0.5f);
            Assert.Null(TowerManager.Ins.Add(s.assets.point, new Vector3Int(3, 0, 0)));
            Assert.Equal(new[] { "积分不足", "可建造数量已达上限", "建造数量已达上限" }, Tips);
            Assert.Single(TowerManager.Ins.mapGameObject);

            TowerManager.Ins.countMax = 5;
            // Three clicks: the first builds on (2,0) for 5 grade, the second selects the core,
            // and the third selects the built cell rather than building again. So the count is 2
            // and grade is 995.
            s.Click(2.5f, 0.5f);
            s.Click(0.5f, 0.5f);
            Assert.Same(TowerManager.Ins.core, TowerManager.Ins.GetActiveTower());
            s.Click(2.5f, 0.5f);
            Assert.Same(s.assets.ground, TowerManager.Ins.GetActiveTower().config);
            Assert.Equal(2, TowerManager.Ins.countValue);
            Assert.Equal(995, GameManager.Ins.grade);
        }

        [Fact]
        public void DefenceReducesHitsToAtLeastOneHealingIsCappedAndZeroRemoves()
        {
            OpenQuiet();
            Tower wall = Build(s.assets.wall, 3, 0);
            // The wall starts at 200. A 10-point hit costs only 7, so 3 is absorbed.
            wall.SetLife(-10);
            Assert.Equal(193, wall.life);
            // A 2-point hit would be fully absorbed, but it still costs at least 1.
            wall.SetLife(-2);
            Assert.Equal(192, wall.life);
            // Healing 50 stops at the 200 maximum.
            wall.SetLife(50);
            Assert.Equal(200, wall.life);
            // Life reaching 0 frees the cell and the slot at once. The object itself is gone only
            // after the next frame, when Unity's == null becomes true.
            wall.SetLife(-1000);
            Assert.Equal(0, wall.life);
            Assert.False(TowerManager.Ins.HasTile(new Vector3Int(3, 0, 0)));
            Assert.Equal(1, TowerManager.Ins.countValue);
            s.Frames(1);
            Assert.True(wall == null);
        }

        [Fact]
        public void AHigherLevelBuffReplacesALowerOneAndBuffsGoWithRangeOrTower()
        {
            OpenQuiet();
            // A point tower's attack of 8 rises to 12 under a buff.
            Tower point = Build(s.assets.point, 4, 2);
            var low = (tower.BuffTower)Build(s.assets.buff, 5, 2);
            s.Frames(60);
            var high = (tower.BuffTower)Build(s.assets.buff, 3, 2);
            // The second buff tower is raised to level 2, so its buff replaces the lower one. The
            // point tower then carries a single buff, and the lower tower has no targets.
            high.attrs.level = 2;
            s.Frames(120);
            Assert.Same(high, Assert.Single(point.GetComponents<AttrBuff>()).maker);
            Assert.Empty(low.targets);
            Assert.Equal(12, point.attrs.atk);

            // Removing the higher buff tower drops the attack back to 8 within two frames. The
            // lower tower's buff returns at its next scan, within 60 frames.
            TowerManager.Ins.Remove(high);
            s.Frames(2);
            Assert.Equal(8, point.attrs.atk);
            s.Frames(60);
            Assert.Same(low, Assert.Single(point.GetComponents<AttrBuff>()).maker);

            // Moving the point tower out of every buff range removes the buff and restores the
            // attack to 8.
            point.transform.position = new Vector3(-4, -3, 0);
            s.Frames(60);
            Assert.Empty(point.GetComponents<AttrBuff>());
            Assert.Equal(8, point.attrs.atk);
        }

        [Fact]
        public void CoreUpgradeNeedsLevelTimesTwentyAndStopsAtTen()
        {
            Open();
            CoreTower core = TowerManager.Ins.core;
            // From 40 grade, the first upgrade costs 20 (level 1 × 20). The second needs 40 and is
            // refused.
            s.Tap("UpCore");
            s.Tap("UpCore");
            Assert.Equal(2, core.level);
            Assert.Equal(20, GameManager.Ins.grade);
            Assert.Equal(new[] { "升级成功", "积分不足" }, Tips);

            GameManager.Ins.grade = 1000;
            // Nine taps from level 2 pay 20 × 2 up to 20 × 9 and reach level 10. The ninth tap is
            // refused with a max-level tip.
            for (int i = 0; i < 9; i++) s.Tap("UpCore");
            Assert.Equal(10, core.level);
            Assert.Equal(1000 - 20 * (2 + 3 + 4 + 5 + 6 + 7 + 8 + 9), GameManager.Ins.grade);
            // One slot per level: 5 + 9 = 14.
            Assert.Equal(14, TowerManager.Ins.countMax);
            Assert.Equal("已经是最高级", Tips.Last());
        }

        [Fact]
        public void SpeedCyclesAndTheMenuResumesARunningGame()
        {
            Open();
            var speeds = new List<float>();
            for (int i = 0; i < 6; i++)
            {
                s.Tap("Speed");
                speeds.Add(Time.timeScale);
            }
            // The speed cycles 1, 2, 3, 6, 0.5 and then back to 1.
            Assert.Equal(new[] { 2, 3, 6, 0.5f, 1, 2 }, speeds);
            s.Tap("Menu");
            // The menu stops time. Resuming a game that was running before unpauses it at its
            // chosen speed of 2.
            Assert.Equal(0, Time.timeScale);
            s.Tap("Resume");
            Assert.False(UIManager.Ins.isPaused);
            Assert.Equal(2, Time.timeScale);
        }

        [Fact]
        public void SavedProgressOnlyGrows()
        {
            PlayerPrefs.SetInt("level", 3);
            Open();
            // Winning level 1 with 3 saved leaves 3. The saved value is never lowered.
            GameManager.Ins.GameWin();
            Assert.Equal(3, PlayerPrefs.GetInt("level"));
        }

        [Fact]
        public void EnemiesSkipBuffTowersAndTakeWallsOnlyWhenTheCoreIsOutOfReach()
        {
            OpenQuiet();
            // Both towers are adjacent to the enemy's cell, one at (4,0) and one at (5,1).
            Build(s.assets.buff, 4, 0);
            Tower wall = Build(s.assets.wall, 5, 1);
            Enemy enemy = Spawn(5, 0);
            // While enemy search is off, the enemy locks nothing, even with towers beside it.
            s.Frames(3);
            Assert.True(enemy.lockEnemy == null);
            // Turning search on makes the wall the enemy's target. The buff tower is passed over.
            Find<PathTest>().dst = 0;
            s.Frames(2);
            Assert.Same(wall.gameObject, enemy.lockEnemy);
        }

        [Fact]
        public void EnemiesLockTheNearestTowerInRange()
        {
            OpenQuiet();
            Tower near = Build(s.assets.ground, 6, 0);
            Build(s.assets.ground, 4, 0);
            Enemy enemy = Spawn(5, 0);
            // From x 5.6, the centre of (6,0) at 6.5 is 0.9 away, and the centre of (4,0) at 4.5
            // is 1.1 away.
            enemy.transform.position = new Vector3(5.6f, 0.5f, 0);
            s.Frames(1);
            Assert.Same(near.gameObject, enemy.lockEnemy);
        }
    }
}
