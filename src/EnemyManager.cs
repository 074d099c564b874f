/*
 * Spawns enemies in timed waves and tracks the live ones. StartCreate sets how many waves remain.
 * While CanCreate is true, AutoCreate fires one wave every autoStep seconds, and each wave calls
 * RandCreate to place up to four enemies just past the tilemap edges, one per side. Add builds
 * each enemy from targetData, points it at the core, scales its max life by the round and
 * registers it in list, which bullets read for area hits. Remove drops an enemy and declares the
 * win once the game has stopped running and list is empty.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{

    /// <summary>
    /// Awake sets this only when it is empty, so a later instance leaves the first one in place.
    /// </summary>
    public static EnemyManager Ins;

    public List<Enemy> list = new List<Enemy>();
    /// <summary>
    /// Seconds between two waves.
    /// </summary>
    private float autoStep = 1; // 自动生成间隔时间
    /// <summary>
    /// Waves still to spawn. It drops by one per wave, so StartCreate(3) gives three waves.
    /// </summary>
    private float createCount = 0; // 自动生成
    /// <summary>
    /// Time.time after which the next wave may spawn.
    /// </summary>
    private float nextAutoTime;
    public bool CanCreate = true;

    public Tower target;
    /// <summary>
    /// Config for every spawned enemy. It must be assigned before the first wave, because Add
    /// instantiates its prefab.
    /// </summary>
    public TowerData targetData;


    void Awake()
    {
        if (!Ins)
        {
            Ins = this;
        }
    }

    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        AutoCreate();
    }

    /*开始生成*/
    public void StartCreate(int count)
    {
        createCount = count;
    }

    /* 自动生成*/
    void AutoCreate()
    {
        // nextAutoTime starts at 0, so the first wave spawns on the frame after StartCreate and
        // later waves wait autoStep seconds.
        if (CanCreate && createCount > 0 && nextAutoTime < Time.time)
        {
            createCount -= 1;
            nextAutoTime = Time.time + autoStep;
            RandCreate(4);
        }
    }


    public void RandCreate(int num)
    {
        // Offsets are the full bounds size plus 0.1, and only the offset is halved at LocalToCell.
        // Example: size 10x8 and center 0 with i == 0 gives (randX, 8.1), which halves to
        // (randX/2, 4.05), just above the top edge.
        Vector3 size = GameManager.Ins.tilemap.cellBounds.size;
        Vector3 center = GameManager.Ins.tilemap.cellBounds.center;
        print(size + "_" + center);
        Vector3 s = size + new Vector3(0.1f, 0.1f, 0);
        for (int i = 0; i < num; i++)
        {
            float randX = Random.Range(-s.x, s.x);
            float randY = Random.Range(-s.y, s.y);

            Vector3 dv3 = center;
            // Indices 0 to 3 pick top, bottom, right and left. With num above 4, the extra
            // iterations keep dv3 at the bounds center.
            if (i == 0)
            {
                dv3 += new Vector3(randX, s.y, 0);
            }
            else if (i == 1)
            {
                dv3 += new Vector3(randX, -s.y, 0);
            }
            else if (i == 2)
            {
                dv3 += new Vector3(s.x, randY, 0);
            }
            else if (i == 3)
            {
                dv3 += new Vector3(-s.x, randY, 0);
            }

            Vector3Int v3i = GameManager.Ins.tilemap.LocalToCell((dv3 + center) / 2);
            // An occupied cell ends the whole call, so the sides after it get no enemy in this
            // wave.
            if (TowerManager.Ins.HasTile(v3i))
            {
                return;
            }
            Add(v3i);

        }
    }


    void Create(Vector3 pos)
    {
    }


    public void Add(Vector3Int v3i)
    {
        Vector3 pos = GameManager.Ins.tilemap.GetCellCenterWorld(v3i);
        GameObject gameObject = Instantiate(targetData.gameObject);
        gameObject.transform.SetParent(GameManager.Ins.tilemap.transform);
        gameObject.transform.position = pos;

        Enemy enemy = gameObject.GetComponent<Enemy>();
        // The seeker target is set only while a core exists.
        if (TowerManager.Ins.core)
        {
            enemy.SetSeeker(TowerManager.Ins.core.transform);
        }
        // SetConfig refills life from the config, so the round scaling has to come after it and
        // life is refilled again. Example: config lifeMax 50 in round 3 gives 150.
        enemy.SetConfig(targetData);

        enemy.attrs.lifeMax *= GameManager.Ins.round;
        enemy.life = enemy.attrs.lifeMax;
        list.Add(enemy);
    }

    public void Remove(Enemy enemy)
    {
        list.Remove(enemy);
        Destroy(enemy.gameObject);
        // The win needs both conditions: spawning has stopped (running is false) and the last
        // enemy is gone.
        if (!GameManager.Ins.running && Ins.list.Count == 0)
        {
            GameManager.Ins.GameWin();
        }
    }
}
