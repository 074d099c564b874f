/*
 * Base unit type, used by Tower, holding attributes, current life and a followed point. SetConfig
 * copies stats from a TowerData. All damage and healing pass through SetLife, which clamps life
 * and calls the OnDie hook at zero. Subclasses override the empty search, fire and death hooks.
 */
using UnityEngine;

[RequireComponent(typeof(Attrs))]
public class Mob : MonoBehaviour
{
    public Emitter emitter = new Emitter();
    public Attrs attrs; //属性
    public float life; // 生命
    public GameObject lockEnemy; // 锁定目标
    /// <summary>
    /// Point the unit follows; SetSeeker assigns it.
    /// </summary>
    public Transform target; // 追踪点,修正偏移点
    public TowerData config; // 塔的配置
    protected virtual void Awake()
    {
        // RequireComponent ensures an Attrs component is present to fetch.
        attrs = GetComponent<Attrs>();
    }

    protected virtual void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    protected virtual void SearchEnemy() { }

    public virtual void SetSeeker(Transform _transform)
    {
        target = _transform;
    }

    protected virtual void Fire() { }

    public void SetLife(float num)
    {
        // Negative num is damage reduced by def, but at least 1. Example: num -10 with def 4 gives
        // -6; with def 15 it gives -1. Positive num heals up to lifeMax.
        if (num < 0)
        {
            num += attrs.def;
            num = Mathf.Min(num, -1);
        }
        life += num;
        if (life > attrs.lifeMax)
        {
            life = attrs.lifeMax;
        }

        if (life < 0)
        {
            life = 0;
        }
        // OnDie runs whenever a call ends with life at 0, so a unit already at 0 that is hit again
        // calls it again.
        if (life == 0)
        {
            OnDie();
        }
    }

    protected virtual void OnDie()
    {

    }


    // maxlife 最大生命值
    // def 概伤减伤
    // defPer 概伤减伤百分比
    // atk 攻击力
    // atkPer 攻击力百分比
    // moveSpeed 移速度
    // moveSpeedPer 移速度百分比
    // atkSpeed 攻速度
    // atkSpeedPer 攻速度百分比
    // atkRange 攻击范围
    // recovery 每秒回复生命
    public virtual void SetConfig(TowerData cfg)
    {
        // Overwrites every attribute and refills life, so any stat scaling must be done after this
        // call.
        config = cfg;
        attrs.lifeMax = config.lifeMax;
        attrs.def = config.def;
        attrs.defPer = config.defPer;
        attrs.atk = config.atk;
        attrs.atkPer = config.atkPer;
        attrs.moveSpeed = config.moveSpeed;
        attrs.moveSpeedPer = config.moveSpeedPer;
        attrs.atkSpeed = config.atkSpeed;
        attrs.atkSpeedPer = config.atkSpeedPer;
        attrs.atkRange = config.atkRange;
        attrs.recovery = config.recovery;
        life = attrs.lifeMax;
    }

}
