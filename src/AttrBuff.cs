/*
 * Adds a buff's multipliers to the Attrs of the Mob it is attached to on Start and subtracts the
 * same amounts in OnDestroy. Several buffs therefore stack by addition, and removing one takes
 * away only its own share.
 */
using UnityEngine;

public class AttrBuff : MonoBehaviour
{
    Attrs attrs;
    Mob tower;
    public tower.BuffTower maker;
    // Start is called before the first frame update

    void Start()
    {
        // SetAttrs must be called before this Start runs, because this.attrs is read here. The Mob
        // must also be on the same GameObject.
        tower = this.GetComponent<Mob>();
        tower.attrs.lifeMaxPer += this.attrs.lifeMaxPer;
        tower.attrs.moveSpeedPer += this.attrs.moveSpeedPer;
        tower.attrs.defPer += this.attrs.defPer;
        tower.attrs.atkPer += this.attrs.atkPer;
        tower.attrs.atkSpeedPer += this.attrs.atkSpeedPer;
        tower.attrs.recoveryPer += this.attrs.recoveryPer;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // A buff removed before its Start added nothing, so it takes nothing away.
        if (tower is null) return;
        tower.attrs.lifeMaxPer -= this.attrs.lifeMaxPer;
        tower.attrs.moveSpeedPer -= this.attrs.moveSpeedPer;
        tower.attrs.defPer -= this.attrs.defPer;
        tower.attrs.atkPer -= this.attrs.atkPer;
        tower.attrs.atkSpeedPer -= this.attrs.atkSpeedPer;
        tower.attrs.recoveryPer -= this.attrs.recoveryPer;
        Debug.Log("OnDestroy移除属性");
    }

    public void SetAttrs(Attrs _attrs)
    {
        attrs = _attrs;
    }
}
