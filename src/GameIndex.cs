/*
 * Menu button handlers that start levels through the persistent SceneMgr and show or hide the
 * level panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameIndex : MonoBehaviour
{
    public GameObject levelPanel;
    public LevelConfig moreConfig;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Start2()
    {
        // Setting the config after the load call still works because SceneManager.LoadScene
        // finishes on the next frame, before the Main scene's GameManager.Start reads it.
        SceneMgr.Ins.LoadScene("Main");
        SceneMgr.Ins.SetLevelConfig(moreConfig);
    }

    public void LoadScene(string name)
    {
        SceneMgr.Ins.LoadScene(name);
    }

    public void SwitchLevelPanel()
    {
        levelPanel.SetActive(!levelPanel.activeInHierarchy);
    }
}
