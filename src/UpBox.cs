/*
 * Upgrade menu. It lists one button for each next tower of a config that the current level allows,
 * adds a back button and forces a layout rebuild. Start draws the list for the active tower, and
 * UpTextButton calls DrawList again to go one level deeper.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpBox : MonoBehaviour
{
    public UpTextButton upTextButton;
    public GameObject backCoreButton;
    [SerializeField]
    private RectTransform rect;

    // Start is called before the first frame update
    void Start()
    {
        TowerData towerData = TowerManager.Ins.GetActiveTower().config;
        DrawList(towerData);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DrawList(TowerData config) { 

        RemoveAllChildren(gameObject);

        for (int index = 0; index < config.NextTower.Count; index++)
        {
            TowerData towerData = config.NextTower[index];
            // Next towers missing from this level's towers list get no button.
            if (GameManager.Ins.levelConfig.towers.Contains(towerData))
            {
                Instantiate(upTextButton, transform).SetConfig(towerData);
            }
        }

        Instantiate(backCoreButton, transform);

        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }




    public void RemoveAllChildren(GameObject parent)
    {
        // Destroy takes effect at frame end, so childCount stays fixed during the loop and every
        // child is reached.
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            Destroy(parent.transform.GetChild(i).gameObject);
        }
    }
}
