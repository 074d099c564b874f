/*
 * Persistent singleton that loads scenes by name and keeps the chosen LevelConfig across loads. It
 * remembers the last scene name so Reload can restart it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneMgr : MonoBehaviour
{
    public static SceneMgr Ins;
    public string level;
    public LevelConfig levelConfig;

    void Awake()
    {
        // A duplicate that appears when a scene containing this object loads again destroys
        // itself, so the first instance and its level data are kept.
        if (!Ins)
        {
            Ins = this;
            //用于切换场景是数据不消失
            DontDestroyOnLoad(this);
        }
        else
        {
            if (Ins != this)
            {
                Destroy(gameObject);
                return;
            }
        }
    }

    public void LoadScene(string name)
    {
        level = name;
        SceneManager.LoadScene(name);
        Time.timeScale = 1;
    }

    public void SetLevelConfig(LevelConfig config)
    {
        levelConfig = config;
    }

    public void Reload()
    {
        LoadScene(level);
    }
}
