/*
 * Owns the placement grid. Each built tower is stored in mapGameObject under its cell's ToString
 * text, and that key set decides whether a cell is taken, both for building and for enemy spawns.
 * Start places the core at cell (0,0,0) through Add, so the core is charged, counted and activated
 * like any tower. OnClickGrid turns a click into a select or a build. Add charges score, enforces
 * countMax and activates the new tower. Remove and Clear free cells. Clearing the active tower
 * falls back to the core.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TowerManager : MonoBehaviour
{
    public static TowerManager Ins;
    public Emitter emitter = new Emitter();


    public Tilemap tilemap;
    /// <summary>
    /// Keyed by Vector3Int.ToString, so every lookup must build its key the same way.
    /// </summary>
    public Dictionary<string, GameObject> mapGameObject = new Dictionary<string, GameObject>();
    public TowerData corePrefab;
    public CoreTower core; // 核心塔
    public GameObject rangeImage; // 半径颜色

    public PathTest pathTest;

    public TowerData baseTarget;
    private Tower activeTower; // 激活状态, 显示范围图


    public List<TowerData> canUseTowers = new List<TowerData>();  //可使用的塔类型

    /// <summary>
    /// Add raises this and Remove lowers it; the core's own Add counts too.
    /// </summary>
    public int countValue = 1; // 当前建造数量
    public int countMax = 1; // 当前可建造的最大数量


    void Awake()
    {
        if (!Ins)
        {
            Ins = this;
        }
    }

    private void Start()
    {
        // The core goes through Add, so it needs enough score and a free count slot.
        GameObject gameObject = Add(corePrefab, new Vector3Int(0,0,0));
        core = gameObject.GetComponent<CoreTower>();
        
        StartCoroutine(SetPathTest());

    }
    IEnumerator SetPathTest()
    {
        // Waiting zero seconds defers the seeker setup until after this Start has returned.
        yield return new WaitForSeconds(0);
        pathTest.SetSeeker(core.transform);
    }

    // Update is called once per frame
    void Update()
    {


    }

    public void OnClickGrid()
    {
        Vector3Int v3i = tilemap.WorldToCell(Camera.main.ScreenToWorldPoint(Input.mousePosition));

        // Cells holding a tilemap tile are ignored; only empty cells can be selected or built on.
        if(tilemap.HasTile(v3i))
        {
            return;
        }
        tilemap.SetColor(v3i, new Color32(100, 0, 255, 255));

        if (HasTile(v3i))
        {
            GameObject gameObject = mapGameObject[v3i.ToString()];
            SetActiveTower(gameObject.GetComponent<Tower>());
        }
        else
        {
            if (GameManager.Ins.isBuild)
            {
                // Checked here as well, with its own tip, before Create is called.
                if (Ins.countValue >= Ins.countMax)
                {
                    UIManager.Ins.Tips("可建造数量已达上限");
                    return;
                }
                Create();
            }
        }
    }

    

    public void Create()
    {
        // Create reads the mouse cell again instead of taking it from OnClickGrid.
        Vector3Int v3i = tilemap.WorldToCell(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (HasTile(v3i))
        {
            return;
        }
        Add(baseTarget, v3i);
    }

    public GameObject Add(TowerData config, Vector3Int v3i)
    {

        // Score is checked before the count limit and deducted only after both pass. The cost is
        // cast to int, so a coin of 12.5 deducts 12.
        if(GameManager.Ins.GetGrade() < config.coin) {
            UIManager.Ins.Tips("积分不足");
            return null;
        }

        if (countValue >= countMax)
        {
            UIManager.Ins.Tips("建造数量已达上限");
            return null;
        }
        GameManager.Ins.AddGrade(-(int)config.coin);

        Vector3 pos = tilemap.GetCellCenterWorld(v3i);
        GameObject gameObject = Instantiate(config.gameObject);
        gameObject.transform.SetParent(tilemap.transform);
        gameObject.transform.position = pos;


        // Dictionary.Add throws on an existing key. Create checks HasTile first, and upgrades
        // remove the old tower first.
        mapGameObject.Add(v3i.ToString(), gameObject);


        Tower tower = gameObject.GetComponent<Tower>();
        // SetConfig also sets life to the config maximum.
        tower.SetConfig(config);
        countValue++;

        // The new tower becomes active, which refreshes the tower panel.
        SetActiveTower(tower);

        return gameObject;
    }

    public bool HasTile(Vector3Int v3i)
    {
        return mapGameObject.ContainsKey(v3i.ToString());
    }

    public Tower GetActiveTower()
    {
        return activeTower;
    }

    public void SetActiveTower(Tower tower)
    {
        // Reselecting the same tower neither emits nor rebuilds the panel.
        if (activeTower == tower)
        {
            return;
        }
        if (tower == null)
        {
            // Null means "select the core".
            SetActiveTower(core);
            return;
        }

        // Emitted before activeTower changes, so listeners calling GetActiveTower still see the
        // previous tower.
        TowerManager.Ins.emitter.Emit<Tower>("SetActive", tower);


        activeTower = tower;

        UIManager.Ins.TowerAction();
    }

    public void Remove(Tower tower)
    {
        foreach (KeyValuePair<string, GameObject> kv in mapGameObject)
        {
            if (kv.Value == tower.gameObject)
            {
                // The method returns right after this Remove, so enumeration does not continue
                // over the changed dictionary.
                mapGameObject.Remove(kv.Key);
                // Clearing the selection before Destroy hands it back to the core.
                if (tower == GetActiveTower()){
                    SetActiveTower(null);
                }
                Destroy(tower.gameObject);
                // Frees one build slot.
                countValue -= 1;
                return;
            }
        }
    }


    // 清空
    public void Clear()
    {
        // Destroys every stored object, the core included, and empties the cell map; countValue is
        // not changed here.
        foreach (KeyValuePair<string, GameObject> kv in mapGameObject)
        {
            Destroy(kv.Value);
        }
        mapGameObject.Clear();
    }

    // 升级核心塔
    public void UpgradeCore()
    {
        core.Upgrade();
    }

}
