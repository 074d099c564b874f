/*
 * Runs the in-game HUD and its panels. Each frame it copies gold, build count and the wave
 * countdown from GameManager and TowerManager into text fields. It also swaps the content page,
 * toggles pause, menu and speed, shows the game-over panel and stacks tip pop-ups. Start
 * subscribes to GameManager's "start" event to set the wave label, so GameManager.Ins must exist
 * by then. Pause state lives in isPaused and is applied through Time.timeScale, and UnPause
 * restores gameSpeed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    // ui 事件各种监听
    static public UIManager Ins;
    // 页面管理器
    public Route route;
    // 显示页面的主内容区 - 通过实例化预制体来创建响应的 UI 效果
    public GameObject Context;
    // 金币
    public Text gradeText;

    public Text buildCountText;
    public Text round;

    public Text roundTime;

    public Canvas canvas;
    public CoreInfoPage coreInfoPage; // 中心信息
    public GameObject menuPanel;
    public GameObject overPanel;
    public Text overPanelTitle;

    public GameObject page;
    public bool isPaused = false;
    bool isPausedBak = false;
    public float gameSpeed = 1.0f;
    public GameObject tipPanel;
    public List<TipsPanel> tips = new List<TipsPanel>();

    void Awake()
    {
        // Only the first instance becomes Ins; a later one stays alive but is not reachable
        // through Ins.
        if (!Ins) Ins = this;

    }

    void Start()
    {
        AddEvents();
    }

    void AddEvents()
    {
        GameManager.Ins.emitter.On<int>("start", roundStart);
    }

    void roundStart(int roundCount)
    {
        // Wave 3, for example, shows "第3波".
        this.round.text = "第" + roundCount.ToString() + "波";
        Debug.Log(round);
    }
    void Update()
    {
        this.gradeText.text = GameManager.Ins.GetGrade().ToString();
        // With 4 towers built and a maximum of 10, this shows "4/10".
        this.buildCountText.text = TowerManager.Ins.countValue.ToString() + "/" + TowerManager.Ins.countMax.ToString();

        this.UpdateRound();
    }


    private void UpdateRound()
    {
        // The countdown to the next wave shows only in the Ready status. lostTime is cast to int,
        // which truncates, so 4.7 seconds shows as 4.
        if (GameManager.Ins.status == GameManager.Status.Ready)
        {
            this.roundTime.enabled = true;
            this.roundTime.text = "下波倒计时:" + ((int)GameManager.Ins.lostTime).ToString();
        }
        else
        {
            this.roundTime.enabled = false;
        }

    }

    public void TowerAction()
    {
        // A selected core tower opens the core page; any other selected tower, or no selection,
        // opens the action box.
        if (TowerManager.Ins.GetActiveTower())
        {
            if(TowerManager.Ins.GetActiveTower().GetComponent<CoreTower>())
            {
                To(route.CorePage); // 操作中心
            }
            else
            {
                To(route.ActionBox);
            }
            
        } else {
            To(route.ActionBox);
        }
        // The info page always gets a tower, falling back to the core when nothing is active.
        Tower tower = TowerManager.Ins.GetActiveTower();
        if(!tower)
            tower = TowerManager.Ins.core; //没有激活的Tower就默认中心塔
        
        coreInfoPage.SetInfo(tower);
        Debug.Log("TowerAction");
    }
    public void To(GameObject context)
    {
        // Only one page is kept in Context: the previous one is destroyed before the new prefab is
        // instantiated there.
        Destroy(page);
        // 实例化 context 到 Content
        page = Instantiate(context, Context.transform);
    }


    /**
     * 操作
     */
    public void SwitchPause()
    {
        if (isPaused)
        {
            UnPause();
        }
        else
        {
            Pause();
        }
    }
    public void SwitchMenuPanel()
    {
        // Opening the menu saves the earlier pause state, so closing it resumes only if the game
        // was running before.
        if(!menuPanel.activeInHierarchy)
        {
            // 打开菜单
            isPausedBak = isPaused;
            Pause();
        }
        else 
        {
            if(!isPausedBak)
                UnPause();
        }
        // activeInHierarchy is read before SetActive, so this flips the panel's current state.
        menuPanel.SetActive(!menuPanel.activeInHierarchy);
    }
    public void Pause()
    {
        isPaused = true;
        // A timeScale of 0 makes Time.deltaTime 0, which stops deltaTime-driven logic such as
        // tower fire timers.
        Time.timeScale = 0;

    }
    public void UnPause()
    {
        isPaused = false;
        Time.timeScale = gameSpeed;
    }

    public void SpeedUp()
    {
        // Cycles 1 → 2 → 3 → 6 → 0.5 → 1; any other value resets to 1.
        if(gameSpeed == 1)
        {
            gameSpeed = 2;
        }
        else if(gameSpeed == 2)
        {
            gameSpeed = 3;
        }
        else if(gameSpeed == 3)
        {
            gameSpeed = 6;
        }
        else if(gameSpeed == 6)
        {
            gameSpeed = 0.5f;
        }
        else {
            gameSpeed = 1;
        }
        // While paused only gameSpeed changes; UnPause applies it later.
        if(!isPaused)
            Time.timeScale = gameSpeed;
    }

    public void ReloadLevel()
    {
        SceneMgr.Ins.Reload();
    }
    public void ToIndex()
    {
        SceneMgr.Ins.LoadScene("Index");
    }
    public void GameOver(string title)
    {
        this.overPanelTitle.text = title;
        this.overPanel.SetActive(true);
    }

    public void Tips(string content)
    {
        GameObject tipObject = GameObject.Instantiate(tipPanel, canvas.transform);
        TipsPanel panel = tipObject.GetComponent<TipsPanel>();
        // The new tip goes in the slot equal to the current count, so tips stack in the order they
        // arrive.
        panel.SetTopPosition(this.tips.Count);
        panel.Show(content);
        this.tips.Add(panel);

    }

    public bool RemoveTips(TipsPanel panel)
    {
        Destroy(panel.gameObject);
        tips.Remove(panel);
        // After a removal, the remaining tips are reassigned slots 0 to n-1, which closes the gap.
        for(int i = 0; i < tips.Count; i++)
        {
            tips[i].SetTopPosition(i);
        }
        return true;
    }
    public void RemoveTips()
    {
        foreach(TipsPanel item in tips)
        {
            Destroy(item.gameObject);
        }
        tips.Clear();
    }
}
