/*
 * Player-built unit on the grid. Each frame it regains recovery life per second, capped at
 * lifeMax. It also sizes its range ring to atkRange and shows the ring only while TowerManager
 * reports this tower as active. Death removes the tower through TowerManager, and Repair refills
 * life at once.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Tower : Mob
{

    public GameObject rangeImage;
    public List<GameObject> builds = new List<GameObject>();

    protected override void Start()
    {
        base.Start();
    }

    private void AddEvents()
    {
    }
    protected virtual void Update()
    {
        AutoRepair();
        // 更新半径
        if (rangeImage)
        {
            // Diameter is 2 * atkRange, divided by the tower's x scale. Example: atkRange 3 on a
            // tower scaled 2 gives a local scale of 3.
            rangeImage.transform.localScale = Vector3.one * attrs.atkRange * 2 / transform.localScale.x;
            rangeImage.gameObject.SetActive(TowerManager.Ins.GetActiveTower() == this);
        }
    }

    // 主动点击方法
    public void OnClick()
    {
        TowerManager.Ins.SetActiveTower(this);
    }

    public void GetBuild()
    {
    }

    protected override void OnDie()
    {
        TowerManager.Ins.Remove(this);
    }

    // 满血复活
    public void Repair()
    {
        life = attrs.lifeMax;
    }


    // 每帧自动修复
    protected virtual void AutoRepair()
    {
        if (attrs.recovery <= 0)
        {
            return;
        }
        // Uses scaled deltaTime, so regeneration follows game speed. Example: recovery 5 over a
        // 0.02 s frame adds 0.1 life.
        life += attrs.recovery * Time.deltaTime;
        if (life > attrs.lifeMax)
        {
            life = attrs.lifeMax;
        }
    }

    protected virtual void PlayFireAudio() { }


}
