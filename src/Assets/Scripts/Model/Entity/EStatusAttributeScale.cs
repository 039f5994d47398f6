/*
 * Holds a set of status attribute ratios, stored as fractions where 1 means 100%, and combines
 * such sets. Add scales one set by a count, Max keeps the larger value of each attribute, and the
 * + operator sums two sets. Each returns a new instance and leaves its operands unchanged. All
 * three use the same thirteen ratio fields, so ID, OwnerID, SkillID, SkillCastCount, NextSkillID
 * and EnergyConsumeDeratePerent come back at their defaults.
 */
using Lemon;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Derives from EBase, so every property can also be set by name through SetValue, which
    /// converts the given value to each property's type.
    /// </summary>
    public class EStatusAttributeScale : EBase
    {
        public EStatusAttributeScale()
        {

        }
        /// <summary>
        /// 对象编号
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 拥有者编号
        /// </summary>
        public int OwnerID { get; set; }
        /// <summary>
        /// 技能编号
        /// </summary>
        public int SkillID { get; set; }
        /// <summary>
        /// 技能施放次数，如果技能持续施放，次数=-1
        /// </summary>
        public int SkillCastCount { get; set; }
        /// <summary>
        /// 存在下一级技能的定义
        /// </summary>
        public string NextSkillID { get; set; }
        /// <summary>
        /// 攻击力增益比例,单位1，比如1表示放100%，小于1是减益
        /// </summary>
        public float AttackPerent { get; set; }
        /// <summary>
        /// 防御力增益比例,单位1，比如1表示放100%，小于1是减益
        /// </summary>
        public float DefendPerent { get; set; }
        /// <summary>
        /// 韧性增益比例,单位1，比如1表示放100%，小于1是减益
        /// </summary>
        public float TolerancePerent { get; set; }
        /// <summary>
        /// 破坏力增益比例,单位1，比如1表示放100%，小于1是减益
        /// </summary>
        public float SunderPerent { get; set; }
        /// <summary>
        /// 暴击力增益比例,单位1，比如1表示放100%，小于1是减益
        /// </summary>
        public float CriticalPerent { get; set; }
        /// <summary>
        /// 暴击伤害增益比例,单位1，比如1表示放100%，小于1是减益
        /// </summary>
        public float CriticalStrikePerent { get; set; }
        /// <summary>
        /// 穿透力增益比例,单位1，比如1表示放100%，小于1是减益
        /// </summary>
        public float PenetratePerent { get; set; }
        /// <summary>
        /// 剑类伤害增益加成,单位1，比如1表示加100%，小于1是减益
        /// </summary>
        public float SwordDamageAddPerent { get; set; }
        /// <summary>
        /// 钝伤害增益加成,单位1，比如1表示加100%，小于1是减益
        /// </summary>
        public float BlowDamageAddPerent { get; set; }
        /// <summary>
        /// 电伤害增益加成,单位1，比如1表示加100%，小于1是减益
        /// </summary>
        public float EnergyDamageAddPerent { get; set; }
        /// <summary>
        /// 钝伤害减益比例,单位1，比如1表示放100%，小于1是增益
        /// </summary>
        public float BlowDamageDeratePerent { get; set; }
        /// <summary>
        /// 剑伤害减益比例,单位1，比如1表示放100%，小于1是增益
        /// </summary>
        public float SwordDamageDeratePerent { get; set; }
        /// <summary>
        /// 电伤害减益比例,单位1，比如1表示放100%，小于1是增益
        /// </summary>
        public float EnergyDamageDeratePerent { get; set; }
        /// <summary>
        /// 能量消耗减益比例,单位1，比如1表示放100%，小于1是增益
        /// </summary>
        public float EnergyConsumeDeratePerent { get; set; }

        /// <summary>
        /// Multiplies each of the thirteen ratios by addCount. For example, AttackPerent 0.1 with
        /// addCount 3 gives about 0.3 as a float. A count of 0 yields all zeros, and a negative
        /// count flips each sign.
        /// </summary>
        public EStatusAttributeScale Add(int addCount)
        {
            // A fresh object is filled, so this instance is never modified and the caller owns the
            // result.
            EStatusAttributeScale statusTempScale = new EStatusAttributeScale();
            statusTempScale.AttackPerent = this.AttackPerent * addCount;
            statusTempScale.DefendPerent = this.DefendPerent * addCount;
            statusTempScale.TolerancePerent = this.TolerancePerent * addCount;
            statusTempScale.SunderPerent = this.SunderPerent * addCount;
            statusTempScale.CriticalPerent = this.CriticalPerent * addCount;
            statusTempScale.CriticalStrikePerent = this.CriticalStrikePerent * addCount;
            statusTempScale.PenetratePerent = this.PenetratePerent * addCount;
            statusTempScale.BlowDamageAddPerent = this.BlowDamageAddPerent * addCount;
            statusTempScale.SwordDamageAddPerent = this.SwordDamageAddPerent * addCount;
            statusTempScale.EnergyDamageAddPerent = this.EnergyDamageAddPerent * addCount;
            statusTempScale.BlowDamageDeratePerent = this.BlowDamageDeratePerent * addCount;
            statusTempScale.SwordDamageDeratePerent = this.SwordDamageDeratePerent * addCount;
            statusTempScale.EnergyDamageDeratePerent = this.EnergyDamageDeratePerent * addCount;
            return statusTempScale;
        }
        /// <summary>
        /// Takes the larger of each ratio independently, so the result can mix fields from both
        /// inputs: Attack 0.2 against 0.5 gives 0.5, while Defend 0.3 against 0.1 gives 0.3. With
        /// negative ratios the value closer to zero wins, and on a tie o2's equal value is used.
        /// Neither argument may be null, since every field is read from both.
        /// </summary>
        public static EStatusAttributeScale Max(EStatusAttributeScale o1, EStatusAttributeScale o2)
        {
            EStatusAttributeScale statusTempScale = new EStatusAttributeScale()
            {
                AttackPerent = o1.AttackPerent > o2.AttackPerent ? o1.AttackPerent : o2.AttackPerent,
                DefendPerent = o1.DefendPerent > o2.DefendPerent ? o1.DefendPerent : o2.DefendPerent,
                TolerancePerent = o1.TolerancePerent > o2.TolerancePerent ? o1.TolerancePerent : o2.TolerancePerent,
                SunderPerent = o1.SunderPerent > o2.SunderPerent ? o1.SunderPerent : o2.SunderPerent,
                CriticalPerent = o1.CriticalPerent > o2.CriticalPerent ? o1.CriticalPerent : o2.CriticalPerent,
                CriticalStrikePerent = o1.CriticalStrikePerent > o2.CriticalStrikePerent ? o1.CriticalStrikePerent : o2.CriticalStrikePerent,
                PenetratePerent = o1.PenetratePerent > o2.PenetratePerent ? o1.PenetratePerent : o2.PenetratePerent,
                BlowDamageAddPerent = o1.BlowDamageAddPerent > o2.BlowDamageAddPerent ? o1.BlowDamageAddPerent : o2.BlowDamageAddPerent,
                SwordDamageAddPerent = o1.SwordDamageAddPerent > o2.SwordDamageAddPerent ? o1.SwordDamageAddPerent : o2.SwordDamageAddPerent,
                EnergyDamageAddPerent = o1.EnergyDamageAddPerent > o2.EnergyDamageAddPerent ? o1.EnergyDamageAddPerent : o2.EnergyDamageAddPerent,
                BlowDamageDeratePerent = o1.BlowDamageDeratePerent > o2.BlowDamageDeratePerent ? o1.BlowDamageDeratePerent : o2.BlowDamageDeratePerent,
                SwordDamageDeratePerent = o1.SwordDamageDeratePerent > o2.SwordDamageDeratePerent ? o1.SwordDamageDeratePerent : o2.SwordDamageDeratePerent,
                EnergyDamageDeratePerent = o1.EnergyDamageDeratePerent > o2.EnergyDamageDeratePerent ? o1.EnergyDamageDeratePerent : o2.EnergyDamageDeratePerent,
            };
            return statusTempScale;
        }
        /// <summary>
        /// Lets sums such as a + b + c chain, with each step allocating a new intermediate
        /// instance.
        /// </summary>
        public static EStatusAttributeScale operator +(EStatusAttributeScale o1, EStatusAttributeScale o2)
        {
            // A field-by-field sum with no clamping: AttackPerent 0.2 + 0.5 gives 0.7, and two
            // -0.3 penalties give -0.6. Both operands must be non-null.
            EStatusAttributeScale statusTempScale = new EStatusAttributeScale()
            {
                AttackPerent = o1.AttackPerent + o2.AttackPerent,
                DefendPerent = o1.DefendPerent + o2.DefendPerent,
                TolerancePerent = o1.TolerancePerent + o2.TolerancePerent,
                SunderPerent = o1.SunderPerent + o2.SunderPerent,
                CriticalPerent = o1.CriticalPerent + o2.CriticalPerent,
                CriticalStrikePerent = o1.CriticalStrikePerent + o2.CriticalStrikePerent,
                PenetratePerent = o1.PenetratePerent + o2.PenetratePerent,
                BlowDamageAddPerent = o1.BlowDamageAddPerent + o2.BlowDamageAddPerent,
                SwordDamageAddPerent = o1.SwordDamageAddPerent + o2.SwordDamageAddPerent,
                EnergyDamageAddPerent = o1.EnergyDamageAddPerent + o2.EnergyDamageAddPerent,
                BlowDamageDeratePerent = o1.BlowDamageDeratePerent + o2.BlowDamageDeratePerent,
                SwordDamageDeratePerent = o1.SwordDamageDeratePerent + o2.SwordDamageDeratePerent,
                EnergyDamageDeratePerent = o1.EnergyDamageDeratePerent + o2.EnergyDamageDeratePerent,
            };
            return statusTempScale;
        }
    }
}
