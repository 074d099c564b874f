/*
 * Per-scene singleton that sets up a level from SceneMgr's LevelConfig and runs the round timer. A
 * countdown in lostTime drives a cycle of Ready, Play and Keep. Entering Play emits start and asks
 * EnemyManager to spawn enemies; moving from Keep back to Ready advances the round. It also holds
 * the player's grade, rescans the A* graph every 30 frames, and ends the game through UIManager.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Pathfinding;

public class GameManager : MonoBehaviour
{
    public readonly bool isBuild = true;//加载图片资源
    public string type;
    public string level;
    public static GameManager Ins;
    public Emitter emitter = new Emitter();

    public Tilemap tilemap;//敌人可移动坐标
    public Transform mapTransform;
    public AstarPath astarPath;

    public int round = 1;
    public float readyStep = 10;
    public float roundStep = 10;
    public float roundKeep = 10;
    public float lostTime = 10;

    public bool running = true;

    public enum Status
    {
        Ready, Play, Keep
    }
    public Status status;

    public int grade = 20;

    public LevelConfig levelConfig;

    public bool isEnemyCanSearch;

    void Awake()
    {
        // There is no DontDestroyOnLoad here. After a scene reload the destroyed old instance
        // tests false, so the new one takes over Ins.
        if (!Ins)
        {
            Ins = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        LoadLevelConfig();
        // Start is emitted for round 1 right away, before any enemy spawns. UpdateStatus emits it
        // again when the first Ready countdown, taken from the lostTime field, runs out.
        emitter.Emit("start", round);
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown keeps running after running becomes false, but no further status change
        // happens after that.
        lostTime -= Time.deltaTime;
        if (running)
        {
            if (lostTime <= 0)
            {
                UpdateStatus();
            }
        }
        if (Time.frameCount % 30 == 0)
        {
            // Rescans the whole A* graph every 30 frames, about twice a second at 60 fps, so grid
            // changes reach enemy paths with up to that delay.
            astarPath.Scan();
        }
    }

    /// <summary>
    /// Each phase lasts its own time: Ready lasts readyStep, Play lasts roundKeep, and Keep lasts
    /// roundStep before round increments. With roundCount 3, entering Play in round 3 sets running
    /// false, so that round's spawn is the last state change.
    /// </summary>
    void UpdateStatus()
    {
        if (status == Status.Ready)
        {
            status = Status.Play;
            emitter.Emit("start", round);
            EnemyManager.Ins.StartCreate(levelConfig.enemyCount);
            lostTime = roundKeep;
            if (round >= levelConfig.roundCount)
            {
                running = false;
            }
        }
        else if (status == Status.Play)
        {
            status = Status.Keep;
            lostTime = roundStep;
        }
        else if (status == Status.Keep)
        {
            status = Status.Ready;
            lostTime = readyStep;
            round++;
        }
    }

    void FixedUpdate()
    {
    }

    public void AddGrade(int num)
    {
        this.grade += num;
    }

    public int GetGrade()
    {
        return this.grade;
    }

    public void NextRound()
    {

    }

    public void SetLevelConfig(LevelConfig config)
    {
        levelConfig = config;
        TowerManager.Ins.countValue = config.towerCountDefault;
        TowerManager.Ins.countMax = config.towerCountMax;
    }

    public void LoadLevelConfig()
    {
        // SceneMgr must already hold a config, as GameIndex.Start2 sets. Only the first entry of
        // enemys is given to EnemyManager.
        SetLevelConfig(SceneMgr.Ins.levelConfig);
        //金币重置
        grade = levelConfig.grade;
        //地图加载
        GameObject map = Instantiate<GameObject>(levelConfig.map, mapTransform);
        //怪设置
        EnemyManager.Ins.targetData = levelConfig.enemys[0];
        //塔设置
        TowerManager.Ins.canUseTowers = levelConfig.towers;
        TowerManager.Ins.countValue = levelConfig.towerCountDefault;
        TowerManager.Ins.countMax = levelConfig.towerCountMax;
        // The Tilemap must be on the root of the map prefab, since GetComponent searches only that
        // object.
        TowerManager.Ins.tilemap = map.GetComponent<Tilemap>();
    }

    public void GameWin()
    {
        emitter.Emit("win", this.grade);
        GameOver("防守成功");
        // The id of the level just won is saved as unlock progress under the level key, and only
        // if it is higher, so the stored value only grows.
        int nextLevel = SceneMgr.Ins.levelConfig.id;
        if (PlayerPrefs.GetInt("level") < nextLevel)
        {
            PlayerPrefs.SetInt("level", nextLevel);
        }
    }

    public void GameOver()
    {
        GameOver("游戏结束");
    }

    public void GameOver(string title)
    {
        UIManager.Ins.Pause();
        UIManager.Ins.GameOver(title);
    }
}
