/*
 * Core panel that labels the upgrade button each frame with core level times 20 (level 3 shows 60)
 * and switches the build button text with GameManager.isBuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class CorePage : MonoBehaviour
{

    public Text upText;
    public Text buildText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        upText.text = "升级(" + (TowerManager.Ins.core.level * 20).ToString() + ")";
        buildText.text = GameManager.Ins.isBuild ? "取消建造" : "建造地基";
    }

    public void SetBuild()
    {
    }

    public void UpCore()
    {
        TowerManager.Ins.UpgradeCore();
    }

}
