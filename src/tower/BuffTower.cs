/*
 * Once every 60 frames, scans the towers registered in TowerManager. Each tower not tagged
 * BuffTower that lies within atkRange gets an AttrBuff carrying this tower's attrs, and the buff
 * is removed when the tower leaves range. targets records which objects currently hold this
 * tower's buff. Each object keeps at most one buff per Type: a higher-level maker replaces the
 * existing buff, otherwise the newcomer yields. On destroy the tower strips every buff it placed.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
namespace tower
{
    /**
     * 增益塔, 对 范围内 的 其他塔, 增加一些buff, 或者对 范围内的敌人 增加 debuff
     */
    public class BuffTower : Tower
    {
        public enum Type
        {
            Atk,
            AtkSpeed,
            MoveSpeed,
            Def,
        }
        public Type type;
        public List<GameObject> targets = new List<GameObject>(); // 受到buff 的目标
        protected override void Awake()
        {
            base.Awake();
            // All stat values are reset to zero, except atkRangePer, which is set to 1.0f; AddBuff
            // later passes these attrs to each AttrBuff.
            attrs.lifeMax = 0;
            attrs.lifeMaxPer = 0;
            attrs.moveSpeed = 0;
            attrs.moveSpeedPer = 0;
            attrs.def = 0;
            attrs.defPer = 0;
            attrs.atk = 0;
            attrs.atkPer = 0;
            attrs.atkSpeed = 0;
            attrs.atkSpeedPer = 0;
            attrs.atkRange = 0;
            attrs.atkRangePer = 1.0f;
            attrs.recovery = 0;
            attrs.recoveryPer = 0;
            Debug.Log("Awake");
        }
        protected override void Update()
        {
            base.Update();
            // Scans run on frame 0 and on every frame divisible by 60, such as 60, 120 and 180.
            if(Time.frameCount == 0 || Time.frameCount % 60 == 0) {
                this.SearchTargets();
            }
            
                
        }

        protected virtual void SearchTargets()
        {
            Dictionary<string, GameObject> towers = TowerManager.Ins.mapGameObject;
            if (towers.Count == 0)
            {
                return;
            }
            float dst = attrs.atkRange;
            foreach (KeyValuePair<string, GameObject> kv in towers)
            {
                GameObject tower = kv.Value;
                // Objects tagged BuffTower are skipped, so buff towers never buff each other.
                if(tower.tag == "BuffTower")
                {
                    continue;
                }
                float mag = Util.Magnitude(tower.transform.position, this.transform.position);
                // An out-of-range target loses its buff; an in-range tower that is not yet a
                // target gains one.
                if (mag > dst)
                {
                    if(targets.Contains(tower))
                        this.RemoveBuff(tower);
                    continue;
                }
                
                if(!targets.Contains(tower))
                    this.AddBuff(tower);
            }
        }
        protected virtual void AddBuff(GameObject tower)
        {
            AttrBuff[] buffs = tower.GetComponents<AttrBuff>();
            foreach (AttrBuff item in buffs)
            {
                // Example: if this tower is level 2 and the existing maker of the same type is
                // level 1, the old maker removes its buff and this one is added. At an equal or
                // lower level the method returns without adding to targets, so the tower is tried
                // again on the next scan.
                if (item.maker.type == this.type)
                {
                    if (this.attrs.level > item.maker.attrs.level)
                    {
                        item.maker.RemoveBuff(tower);
                        break;
                    }
                    else
                    {
                        return;
                    }

                }
            }
            targets.Add(tower);


            // SetAttrs gets this tower's attrs, and maker records this tower so RemoveBuff can
            // later find its own buffs.
            AttrBuff buff = tower.AddComponent<AttrBuff>();
            buff.SetAttrs(attrs);
            buff.maker = this;
        }

        protected virtual void RemoveBuff(GameObject tower)
        {
            // A null or destroyed tower returns here before targets is touched.
            if(!tower)
                return;
            AttrBuff[] buffs = tower.GetComponents<AttrBuff>();
            // Only buffs whose maker is this tower are destroyed; buffs from other makers on the
            // same object stay.
            for (int i = buffs.Length - 1; i >= 0; i--)
            {
                if (buffs[i].maker == this)
                    Destroy(buffs[i]);
            }

            targets.Remove(tower);
        }
        protected virtual void OnDestroy()
        {
            // The loop runs backwards because RemoveBuff removes entries from targets while it
            // iterates.
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                this.RemoveBuff(targets[i]);
            }
        }
    }
}
