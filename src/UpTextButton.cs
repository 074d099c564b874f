using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry in the upgrade list, built by UpBox.DrawList.
/// </summary>
public class UpTextButton : MonoBehaviour
{
    public int index;
    public Text text;
    public TowerData config;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /*点击升级*/
    public void Up()
    {
        Tower towerActive = TowerManager.Ins.GetActiveTower();
        // A config with a prefab is a buildable upgrade. One without a prefab redraws the list
        // with its own next towers.
        if (config.gameObject)
        {
            if (GameManager.Ins.GetGrade() < config.coin)
            {
                UIManager.Ins.Tips("积分不足");
                return;
            }
            // Removing first frees the cell and a count slot for Add. Destroy is deferred, so the
            // old position can still be read on the next line.
            TowerManager.Ins.Remove(towerActive);
            TowerManager.Ins.Add(config, TowerManager.Ins.tilemap.WorldToCell(towerActive.transform.position));

        }
        else
        {
            // 下一个
            UIManager.Ins.page.GetComponent<UpBox>().DrawList(config);
        }
    }

    public void SetConfig(TowerData _config)
    {
        config = _config;
        text.text = config.title;
        // A coin of 0 shows only the title; a priced entry appends the cost, for example
        // "Title(30)".
        if (config.coin > 0)
        {
            text.text += "(" + config.coin + ")";
        }
    }
}
