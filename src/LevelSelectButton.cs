/*
 * Menu entry for one level. It shows the level's number and title and reads the progress saved
 * under the PlayerPrefs key "level". Levels beyond the next unplayed one are greyed out and
 * disabled, and passed levels are marked. LoadScene opens the play scene and hands the config to
 * SceneMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButton : MonoBehaviour
{
    public LevelConfig config;
    public Text title;
    public string sceneName = "Main";

    private void Awake()
    {
        title = GetComponent<Text>();
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void SetConfig(LevelConfig config)
    {
        this.config = config;
        title.text = config.title;
    }
    public void LoadScene()
    {
        SceneMgr.Ins.LoadScene(sceneName);
        SceneMgr.Ins.SetLevelConfig(config);
    }

    // 设置标号
    public void SetId(int id)
    {
        // Writes the id into the shared config asset.
        config.id = id;
        title.text = config.id + "、" + config.title;
        int level = PlayerPrefs.GetInt("level", 0);

        // Example with level 2 saved: ids 1 and 2 are marked passed, 3 is left playable, and 4 and
        // up are disabled.
        if (config.id > level + 1) {
            GetComponent<TextButton>().isDisable = true;
            title.color = Color.gray;
        }
        else if (id <= level)
        {
            GetComponent<TextButton>().isDisable = false;
            title.text += "(已通过)";
        }
    }
}
