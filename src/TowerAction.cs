/*
 * Action panel for the active tower. On Start it hides the upgrade label when there are no next
 * towers. It shows a repair option, priced at the tower's coin, only for objects tagged WallTower.
 * Its buttons open the upgrade box, remove the tower, return to the core or repair.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerAction : MonoBehaviour
{
    public Text text;
    public Text repairText;
    // Start is called before the first frame update
    void Start()
    {
        if (text)
        {
            if (TowerManager.Ins.GetActiveTower().config.NextTower.Count == 0)
            {
                text.enabled = false;
            }
        }
        if (repairText)
        {
            Tower tower = TowerManager.Ins.GetActiveTower();
            /* 修复城墙 */
            if (tower.gameObject.tag == "WallTower") {
                repairText.enabled = true;
            } else {
                repairText.enabled = false;
            }
            TowerData towerData = tower.config;
            repairText.text = "修复(" + towerData.coin + ")";
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void Up()
    {
        UIManager.Ins.To(UIManager.Ins.route.UpBox);
    }

    // 移除塔
    public void Remove()
    {
        // Removing the active tower makes TowerManager select the core.
        TowerManager.Ins.Remove(TowerManager.Ins.GetActiveTower());
    }

    public void Back()
    {
        // Null selects the core.
        TowerManager.Ins.SetActiveTower(null);
    }

    /*修复城墙*/
    public void Repair() {
        Tower tower = TowerManager.Ins.GetActiveTower();
        TowerData towerData = tower.config;

        // Repair costs the tower's build coin. With coin 20, a score of 15 is refused; a score of
        // 25 leaves 5 and refills life.
        if (GameManager.Ins.GetGrade() < towerData.coin)
        {
            UIManager.Ins.Tips("积分不足");
            return;
        }
        GameManager.Ins.AddGrade(-(int)towerData.coin);

        tower.Repair();

        UIManager.Ins.Tips("修复成功");
    }
}
