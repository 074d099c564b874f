// Jobs of a level in the Main scene: set-up, rounds, enemies, building, selecting, upgrading,
// removing and repairing, the core, damage, winning, pause and speed, the game-over panel, tips,
// the camera and the path probe.
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LevelTests : GameTest
    {
        [Fact]
        public void LevelSetsUpWithTheCoreSelected()
        {
            Open();
            TowerManager towers = TowerManager.Ins;
            // The core stands on cell (0,0,0), and mapGameObject is keyed by that cell's
            // Vector3Int.ToString() text.
            Assert.Same(towers.core.gameObject, towers.mapGameObject[new Vector3Int(0, 0, 0).ToString()]);
            Assert.Same(towers.core, towers.GetActiveTower());
            Assert.Equal("CorePage(Clone)", UIManager.Ins.page.name);
            // A fresh level 1 opens with 40 grade and one of five build slots already taken, by
            // the core itself.
            Assert.True(Shows("Grade: 40"));
            Assert.True(Shows("BuildCount: 1/5"));
            Assert.True(Shows("Round: 第1波"));
            Assert.True(Shows("Title: 核心"));
        }

        [Fact]
        public void WavesSpawnPastTheEdgesAfterTheCountdown()
        {
            Open();
            // Before the first wave, the countdown line shows 5.
            Assert.True(Shows("RoundTime: 下波倒计时:5"));
            while (GameManager.Ins.status == GameManager.Status.Ready) s.Frames(1);
            // One more frame after the status leaves Ready is needed before the first spawn can be
            // counted.
            s.Frames(1);
            Assert.DoesNotContain(s.Show(), line => line.StartsWith("RoundTime"));
            // The first spawn places four enemies. Each stands on a cell with no tile, that is,
            // outside the play area.
            Assert.Equal(4, EnemyManager.Ins.list.Count);
            Tilemap area = GameManager.Ins.tilemap;
            Assert.All(EnemyManager.Ins.list, enemy => Assert.False(area.HasTile(area.WorldToCell(enemy.transform.position))));
            // Fifty frames later a second batch has arrived, making eight.
            s.Frames(50);
            Assert.Equal(8, EnemyManager.Ins.list.Count);

            // An area whose centre is off the origin still gets its enemies just past its edges.
            for (int x = 6; x < 18; x++)
                for (int y = -4; y < 4; y++)
                    area.SetTile(new Vector3Int(x, y, 0), s.assets.tile);
            // The bounds are read after the new tiles are set, so they span the grown area, which
            // now reaches x 6..17 and y -4..3.
            BoundsInt bounds = area.cellBounds;
            // The Skip(8) below checks only these four new enemies.
            EnemyManager.Ins.RandCreate(4);
            Assert.All(EnemyManager.Ins.list.Skip(8), enemy =>
            {
                Vector3Int cell = area.WorldToCell(enemy.transform.position);
                Assert.False(area.HasTile(cell));
                // The range allows exactly one cell past each side. For example, with position.x 0
                // and size.x 18, the last tiled column is 17, and x may run from -1 to 18.
                Assert.InRange(cell.x, bounds.position.x - 1, bounds.position.x + bounds.size.x);
                Assert.InRange(cell.y, bounds.position.y - 1, bounds.position.y + bounds.size.y);
            });
        }

        [Fact]
        public void EnemyWalksToTheCoreAndShootsIt()
        {
            OpenQuiet();
            CoreTower core = TowerManager.Ins.core;
            // The enemy spawns four cells above the core with speed 1, so it has to walk before it
            // can attack.
            Enemy enemy = Spawn(0, 4, 1000, 1);
            s.Frames(300);
            // After 300 frames the enemy has locked the core, stopped moving, and halted 1.1 to
            // 1.2 units from the core's centre.
            Assert.Same(core.gameObject, enemy.lockEnemy);
            Assert.False(enemy.aILerp.canMove);
            Assert.InRange(Vector2.Distance(enemy.transform.position, core.transform.position), 1.1f, 1.2f);
            Assert.True(core.life < 100);
            // A hit far beyond its 1000 life removes the enemy from the list. The kill raises
            // grade from 1000 to 1001.
            enemy.SetLife(-2000);
            Assert.Empty(EnemyManager.Ins.list);
            Assert.Equal(1001, GameManager.Ins.grade);
        }

        [Fact]
        public void ClickBuildsABaseButNotOnABlockingTile()
        {
            Open();
            // The click lands on the centre of cell (2,0), which is free, so a base is built
            // there.
            s.Click(2.5f, 0.5f);
            // Cell (2,2) refuses a build. The selection stays on the base from the first click.
            s.Click(2.5f, 2.5f);
            s.Frames(1);
            Assert.Same(s.assets.ground, TowerManager.Ins.GetActiveTower().config);
            Assert.True(TowerManager.Ins.HasTile(new Vector3Int(2, 0, 0)));
            Assert.False(TowerManager.Ins.HasTile(new Vector3Int(2, 2, 0)));
            // The base costs 5 (40 to 35) and takes a second slot.
            Assert.True(Shows("Grade: 35"));
            Assert.True(Shows("BuildCount: 2/5"));
        }

        [Fact]
        public void ClickSelectsABuiltCellAndOnlyItShowsItsRange()
        {
            OpenQuiet();
            CoreTower core = TowerManager.Ins.core;
            // Clicking an already built cell selects it rather than building again.
            s.Click(2.5f, 0.5f);
            s.Frames(1);
            Tower ground = TowerManager.Ins.GetActiveTower();
            Assert.Equal("ActionBox(Clone)", UIManager.Ins.page.name);
            Assert.True(Shows("Title: 地基"));
            // Only the selected tower's range image is shown. Selecting another tower hides the
            // previous one's.
            Assert.True(ground.rangeImage.activeSelf);
            Assert.False(core.rangeImage.activeSelf);
            s.Click(0.5f, 0.5f);
            s.Frames(1);
            Assert.Same(core, TowerManager.Ins.GetActiveTower());
            Assert.Equal("CorePage(Clone)", UIManager.Ins.page.name);
            Assert.True(Shows("Title: 核心"));
            Assert.False(ground.rangeImage.activeSelf);
            Assert.True(core.rangeImage.activeSelf);
        }

        /// <summary>
        /// Substring(17) strips the 17-character prefix "UpButton(Clone): ", which is the
        /// 15-character object name plus ": ", leaving only each button's text.
        /// </summary>
        string[] Entries() =>
            s.Show().Where(line => line.StartsWith("UpButton")).Select(line => line.Substring(17)).ToArray();

        [Fact]
        public void UpgradeListsNextTowersAndReplacesTheTower()
        {
            Open();
            s.Click(2.5f, 0.5f);
            s.Frames(1);
            s.Tap("Up");
            s.Frames(1);
            // From a base, the list holds five towers with their costs and a sixth entry that
            // opens a second list of two more.
            Assert.Equal(new[] { "尖塔(10)", "群攻塔(15)", "射线塔(15)", "城墙(8)", "减速塔(15)", "进阶" }, Entries());
            Assert.True(Shows("BackButton(Clone): 返回核心"));
            s.Tap("UpButton(Clone)#6");
            s.Frames(1);
            Assert.Equal(new[] { "多重塔(20)", "增益塔(15)" }, Entries());
            // The back button moves the selection from the base to the core.
            s.Tap("BackButton(Clone)");
            Assert.Same(TowerManager.Ins.core, TowerManager.Ins.GetActiveTower());

            s.Click(2.5f, 0.5f);
            s.Frames(1);
            s.Tap("Up");
            s.Frames(1);
            s.Tap("UpButton(Clone)#1");
            s.Frames(1);
            // Upgrading replaces the base with a new object of the chosen kind on the same cell.
            // mapGameObject now points at that new object.
            Tower built = TowerManager.Ins.GetActiveTower();
            Assert.IsType<tower.Point>(built);
            Assert.Same(built.gameObject, TowerManager.Ins.mapGameObject[new Vector3Int(2, 0, 0).ToString()]);
            // 40 - 5 for the base - 10 for the first entry leaves 25. The count stays 2/5 because
            // the new tower takes the base's slot.
            Assert.True(Shows("Grade: 25"));
            Assert.True(Shows("BuildCount: 2/5"));
        }

        [Fact]
        public void RemoveFreesTheCellAndRepairRefillsAWall()
        {
            OpenQuiet();
            s.Click(2.5f, 0.5f);
            s.Frames(1);
            // A base offers no repair line; the wall built below does.
            Assert.DoesNotContain(s.Show(), line => line.StartsWith("Repair"));
            s.Tap("Remove");
            s.Frames(1);
            Assert.False(TowerManager.Ins.HasTile(new Vector3Int(2, 0, 0)));
            // Removing the base frees its slot, so the count falls back to 1, the core alone.
            Assert.Equal(1, TowerManager.Ins.countValue);
            Assert.Same(TowerManager.Ins.core, TowerManager.Ins.GetActiveTower());

            // Build goes through TowerManager.Add, so the wall is paid for like a clicked build.
            Tower wall = Build(s.assets.wall, 3, 0);
            s.Frames(1);
            Assert.True(Shows("Repair: 修复(8)"));
            wall.SetLife(-50);
            s.Tap("Repair");
            // Repair restores the wall to its full 200 life.
            Assert.Equal(200, wall.life);
            // 1000 - 5 for the removed base, which is not refunded, - 8 for the wall - 8 for the
            // repair.
            Assert.Equal(1000 - 5 - 8 - 8, GameManager.Ins.grade);
            Assert.Contains("修复成功", Tips);
        }

        [Fact]
        public void CoreShootsUpgradesAndEndsTheGameWhenItDies()
        {
            OpenQuiet();
            CoreTower core = TowerManager.Ins.core;
            // A 10-life enemy two cells from the core is killed by the core's own fire within 60
            // frames, bringing grade to 1001.
            Spawn(0, 2, 10);
            s.Frames(60);
            Assert.Empty(EnemyManager.Ins.list);
            // The first core upgrade costs 20.
            s.Tap("UpCore");
            s.Frames(1);
            Assert.Equal(2, core.level);
            Assert.Equal(1001 - 20, GameManager.Ins.grade);
            // Each core level adds one build slot, so the count limit goes from 5 to 6.
            Assert.Equal(6, TowerManager.Ins.countMax);
            Assert.Equal(20, core.attrs.atk);
            Assert.Equal(4, core.attrs.atkRange);
            // The core's attack becomes 20, its range 4 and its attack speed 0.4. The next upgrade
            // is listed at 40.
            Assert.Equal(0.4f, core.attrs.atkSpeed, 4);
            Assert.True(Shows("UpCore: 升级(40)"));
            // When the core's life runs out, the game-over title appears and the game is paused.
            core.SetLife(-1000);
            s.Frames(1);
            Assert.True(Shows("OverTitle: 游戏结束"));
            Assert.True(UIManager.Ins.isPaused);
        }

        [Fact]
        public void DamageShowsInTheBarAndRecoveryRegenerates()
        {
            OpenQuiet();
            CoreTower core = TowerManager.Ins.core;
            // A 41-point hit leaves 60 of 100, so one point of the hit is absorbed.
            core.SetLife(-41);
            Assert.Equal(60, core.life);
            // Fifty frames of recovery restore one point.
            s.Frames(50);
            Assert.Equal(61, core.life, 3);
            // The bar shows life over max: 61 / 100 = 0.61.
            Assert.Equal(0.61f, Object.FindObjectsOfType<Life>().First(bar => bar.mob == core).scrollbar.size, 3);
        }

        [Fact]
        public void LastKillWinsAndUnlocksTheNextLevel()
        {
            Open();
            // With nothing built, 1600 frames of play are enough for the level to be won.
            s.Frames(1600);
            Assert.True(Shows("OverTitle: 防守成功"));
            // The win saves 1 as the highest passed level.
            Assert.Equal(1, PlayerPrefs.GetInt("level"));
            s.Tap("Index");
            s.Frames(1);
            s.Tap("Levels");
            s.Frames(1);
            Assert.True(Shows("LevelButton(Clone): 1、初试(已通过)"));
            // With level 1 passed, the second level button is enabled.
            Assert.False(Object.FindObjectsOfType<TextButton>()[1].isDisable);
        }

        [Fact]
        public void PauseSpeedAndMenuKeepTheEarlierState()
        {
            Open();
            // Speed is tapped while paused. Its label advances to X 2, but the time scale stays at
            // 0.
            s.Tap("Pause");
            s.Tap("Speed");
            s.Frames(1);
            Assert.True(UIManager.Ins.isPaused);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("puse", Find<PuseButton>().GetComponent<Image>().sprite.name);
            Assert.True(Shows("Speed: X 2"));
            // Opening the menu and then resuming leaves the game paused, because it was already
            // paused before the menu opened.
            s.Tap("Menu");
            Assert.True(UIManager.Ins.menuPanel.activeSelf);
            s.Tap("Resume");
            Assert.False(UIManager.Ins.menuPanel.activeSelf);
            Assert.True(UIManager.Ins.isPaused);
            s.Tap("Pause");
            s.Frames(1);
            // Unpausing applies the speed that was chosen while paused.
            Assert.Equal(2, Time.timeScale);
            Assert.Equal("run", Find<PuseButton>().GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void GameOverPanelReloadsOrGoesHome()
        {
            Open();
            // Grade is set to 0 so that the reload shown by "Again" can be seen to restore the
            // level's starting 40.
            GameManager.Ins.grade = 0;
            TowerManager.Ins.core.SetLife(-1000);
            s.Tap("Again");
            s.Frames(2);
            // The reload also resets the time scale to 1 and hides the game-over panel.
            Assert.Equal(40, GameManager.Ins.grade);
            Assert.Equal(1, Time.timeScale);
            Assert.False(UIManager.Ins.overPanel.activeSelf);
            TowerManager.Ins.core.SetLife(-1000);
            s.Tap("Index");
            s.Frames(1);
            Assert.True(Shows("Start: 开始游戏"));
        }

        [Fact]
        public void TipsStackAndCloseAfterTwoSecondsEvenWhilePaused()
        {
            OpenQuiet();
            // With no grade, each click on a free cell only adds a refusal tip.
            GameManager.Ins.grade = 0;
            s.Click(2.5f, 0.5f);
            s.Frames(50);
            s.Click(3.5f, 0.5f);
            // Tips stack downward, 78 apart: the first at -200, the next at -278.
            Assert.Equal(new[] { -200f, -278f }, UIManager.Ins.tips.Select(t => t.GetComponent<RectTransform>().anchoredPosition.y));
            s.Tap("Pause");
            // Frames here are 0.02 s each, so two seconds is 100 frames. At frame 105 the first
            // tip (started at frame 0) is gone. The second tip (started at frame 50) has lived
            // only 55 frames, so it remains and moves up to -200.
            s.Frames(55);
            Assert.Equal(-200f, Assert.Single(UIManager.Ins.tips).GetComponent<RectTransform>().anchoredPosition.y);
            // At frame 155 the second tip has lived 105 frames and closes, even though the time
            // scale is 0.
            s.Frames(50);
            Assert.Empty(UIManager.Ins.tips);
        }

        [Fact]
        public void CameraPansWithinItsRangeAndClicksWaitForIt()
        {
            Open();
            Transform camera = Camera.main.transform;
            // Dragging 200 by 100 pixels moves the camera by 2 by 1 units, which is 100 pixels per
            // unit.
            s.Drag(200, 100);
            Assert.True(camera.position == new Vector3(2, 1, -10));
            // A 1000-pixel drag would reach x 12, but x stops at 5.
            s.Drag(1000, 0);
            Assert.True(camera.position == new Vector3(5, 1, -10));
            // From (5,1), a touch of -300 by -1000 gives x 2 and would give y -9, but y stops at
            // -4.
            s.Touch(-300, -1000);
            Assert.True(camera.position == new Vector3(2, -4, -10));

            // A touch that begins and then moves counts as a pan. While it lasts, clicks build
            // nothing.
            Input.SetTouches(new Touch { position = new Vector2(400, 300), phase = TouchPhase.Began });
            s.Frames(1);
            Input.SetTouches(new Touch { position = new Vector2(400, 300), phase = TouchPhase.Moved });
            s.Frames(1);
            s.Click(2.5f, 0.5f);
            Assert.False(TowerManager.Ins.HasTile(new Vector3Int(2, 0, 0)));
            // Once the touches are cleared and a frame has passed, clicks build again.
            Input.SetTouches();
            s.Frames(1);
            s.Click(2.5f, 0.5f);
            Assert.True(TowerManager.Ins.HasTile(new Vector3Int(2, 0, 0)));

            // After this mouse-button state, a click on the free cell (3,0) builds nothing.
            Input.SetMouseButton(1, false, true);
            s.Frames(1);
            s.Click(3.5f, 0.5f);
            Assert.False(TowerManager.Ins.HasTile(new Vector3Int(3, 0, 0)));
        }

        [Fact]
        public void PathProbeLetsEnemiesTargetWallsWhenTheCoreIsOutOfReach()
        {
            Open();
            PathTest probe = Find<PathTest>();
            // Setting dst to 0 turns enemy search on and sets the grid's collision mask to 2.
            // Setting it to 1 turns search off and sets the mask to 1.
            probe.dst = 0;
            s.Frames(2);
            Assert.True(GameManager.Ins.isEnemyCanSearch);
            Assert.Equal(2, (int)GameManager.Ins.astarPath.data.gridGraph.collision.mask);
            probe.dst = 1;
            s.Frames(1);
            Assert.False(GameManager.Ins.isEnemyCanSearch);
            Assert.Equal(1, (int)GameManager.Ins.astarPath.data.gridGraph.collision.mask);
        }
    }
}
