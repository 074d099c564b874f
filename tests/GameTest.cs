// Each test starts the program afresh, as the example does, with no saved progress.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly Session s;

        protected GameTest()
        {
            PlayerPrefs.DeleteAll();
            s = new Session();
        }

        // No script threw while the test ran.
        public void Dispose() => Assert.Empty(Engine.Exceptions);

        // Opens a level from its button in the level panel.
        protected void Open(int level = 1)
        {
            s.Tap("Levels");
            s.Frames(1);
            s.Tap("LevelButton(Clone)#" + level);
            s.Frames(2);
        }

        // Opens level 1 with waves held back and enough grade to build anything.
        protected void OpenQuiet()
        {
            Open();
            GameManager.Ins.lostTime = 1000;
            GameManager.Ins.grade = 1000;
        }

        protected static Tower Build(TowerData data, int x, int y) =>
            TowerManager.Ins.Add(data, new Vector3Int(x, y, 0)).GetComponent<Tower>();

        // An enemy of the level spawned at a cell, with the given life; it stands still unless given
        // a speed.
        protected static Enemy Spawn(int x, int y, float life = 1000, float speed = 0)
        {
            EnemyManager.Ins.Add(new Vector3Int(x, y, 0));
            Enemy enemy = EnemyManager.Ins.list.Last();
            enemy.attrs.lifeMax = enemy.life = life;
            enemy.attrs.moveSpeed = speed;
            return enemy;
        }

        protected static List<string> Tips => UIManager.Ins.tips.Select(t => t.content.text).ToList();

        protected bool Shows(string text) => s.Show().Contains(text);

        protected static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault();
    }
}
