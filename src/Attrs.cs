/*
 * Holds a unit's stats as base values with multipliers. Each public stat getter returns the base
 * times its Per factor, and assigning the stat sets only the base. strings lists every stat name
 * and its multiplier name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attrs : MonoBehaviour
{
    public Emitter emitter = new Emitter();

    public static List<string> strings = new List<string>(){
        "lifeMax","lifeMaxPer",
        "moveSpeed",
        "moveSpeedPer",
        "def","defPer",
        "atk","atkPer",
        "atkSpeed","atkSpeedPer",
        "atkRange","atkRangePer",
        "recovery","recoveryPer"
    };

    public int level = 1;

    private float _lifeMax;
    public float lifeMax
    {
        // For example, base 100 with lifeMaxPer 1.5 reads as 150.
        get { return this._lifeMax * this.lifeMaxPer; }
        set { _lifeMax = value; }
    }

    public float lifeMaxPer = 1;

    private float _moveSpeed;
    public float moveSpeed
    {
        get { return this._moveSpeed * this.moveSpeedPer; }
        set { _moveSpeed = value; }
    }
    public float moveSpeedPer = 1;

    private float _def;
    public float def
    {
        get { return this._def * this.defPer; }
        set { _def = value; }
    }
    public float defPer = 1;

    private float _atk;//攻击
    public float atk
    {
        get { return this._atk * this.atkPer; }
        set { _atk = value; }
    }
    /// <summary>
    /// atkValue, atkSpeedValue and atkRangeValue read and write the raw base and skip the
    /// multiplier; CoreTower upgrades add to these.
    /// </summary>
    public float atkValue
    {
        get { return this._atk; }
        set { _atk = value; }
    }
    public float atkPer = 1;

    private float _atkSpeed;//攻击速度
    public float atkSpeed
    {
        get {
            // atkSpeed acts as the seconds between shots, so the multiplier divides: base 1 with
            // atkSpeedPer 2 gives 0.5, which fires twice as often. A zero multiplier returns 0
            // instead of dividing by zero, and the shooters shown then fire every frame.
            if (this.atkSpeedPer == 0)
            {
                return 0;
            }
            return this._atkSpeed / this.atkSpeedPer;
        }
        set { _atkSpeed = value; }
    }
    public float atkSpeedValue
    {
        get { return this._atkSpeed; }
        set { _atkSpeed = value; }
    }
    /// <summary>
    /// Buffs add to and subtract from this value, so it can reach 0 when they cancel out.
    /// </summary>
    public float atkSpeedPer = 1;

    private float _atkRange; //攻击范围
    public float atkRange
    {
        get { return this._atkRange * this.atkRangePer; }
        set { _atkRange = value; }
    }
    public float atkRangeValue
    {
        get { return this._atkRange; }
        set { _atkRange = value; }
    }
    public float atkRangePer = 1;

    private float _recovery;
    public float recovery
    {
        get { return this._recovery * this.recoveryPer; }
        set { _recovery = value; }
    }
    public float recoveryPer = 1;
}
