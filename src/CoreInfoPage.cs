/*
 * Panel that copies the chosen tower's name, life, attack, attack speed, recovery, defence and
 * description into its texts each frame, with numbers at two decimals. SetInfo picks the tower.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreInfoPage : MonoBehaviour
{
    public Text title;
    public Text life;
    public Text atk;
    public Text atkSpeed;
    public Text recovery;
    public Text def;
    public Text info;
    public Tower tower;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        title.text = tower.config.title;
        // The maximum comes from config.lifeMax, not attrs. Example: 95.5 of 120 shows
        // "95.50/120.00".
        life.text = tower.life.ToString("f2") + "/" + tower.config.lifeMax.ToString("f2");
        atk.text = tower.attrs.atk.ToString("f2");
        atkSpeed.text = tower.attrs.atkSpeed.ToString("f2");
        recovery.text = tower.attrs.recovery.ToString("f2");
        def.text = tower.attrs.def.ToString("f2");
        info.text = tower.config.info;
    }


    public void SetInfo(Tower _tower)
    {
        tower = _tower;
    }
}
