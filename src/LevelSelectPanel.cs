/*
 * On Start, builds one button per LevelConfig under buttonBox, numbered from 1 in list order. That
 * order is therefore the unlock order.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectPanel : MonoBehaviour
{
    public List<LevelConfig> levelConfigs = new List<LevelConfig>();
    public LevelSelectButton button;
    public Transform buttonBox;
    // Start is called before the first frame update
    void Start()
    {
        InitLevel();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitLevel()
    {
        for (int index = 0; index < levelConfigs.Count; index++)
        {
            LevelConfig config = levelConfigs[index];
            LevelSelectButton levelButton = Instantiate(button, buttonBox);
            levelButton.SetConfig(config);
            // SetId must follow SetConfig, because it reads config and rewrites the title
            // SetConfig set.
            levelButton.SetId(index + 1);
        }
    }


}
