/*
 * Designer asset describing a tower: its prefab, display text, cost, base stats, and the towers it
 * can upgrade into. The Per fields default to 1, the multiplier that changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Tower Build/TowerData")]
public class TowerData : ScriptableObject
{
    public GameObject gameObject;
    public string title;
    public string info;
    public float coin;//金币、积分、能量
    public float lifeMax;
    public float lifeUpStep;
    public float moveSpeed;
    public float def;//减免伤害
    public float atk;
    public float atkSpeed;
    public float atkRange;
    public float recovery;//每秒回复
    public int atkCount = 1;//增幅乘数
    public List<TowerData> NextTower = new List<TowerData>();

    //buff塔效果 增幅next
    public float moveSpeedPer = 1;
    public float defPer = 1;
    public float atkPer = 1;
    public float atkSpeedPer = 1;
}
