/*
 * Holds a set of combat attributes owned by some model entry, matched by Type and OwnerID, and
 * derives values from them. ConvertToStatus copies the stored numbers into an IMRoleAttribute. The
 * Get*Value methods add bonuses for a few specific OwnerID values, computed from live game state:
 * finished achievements, IllustratedList and PickPropsList sizes, and current player level.
 * GetAttrValue exposes selected fields by string name. The + operator merges two attribute sets
 * into a new one, summing most fields but taking maxima for movement and jump values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;
using Lemon;
using Assets.Scripts.Model.InstanceModel;

namespace Assets.Scripts.Model.Entity
{
    public class EFightRoleAttribute : EBase
    {
        public int ID { set; get; }

        public ModelType Type { set; get; }

        /// <summary>
        /// The Get*Value methods compare this with fixed numbers; only those owners receive
        /// computed bonuses, and every other owner gets the stored value back.
        /// </summary>
        public int OwnerID { set; get; }   // 按OwnerID匹配对应的技巧
        /// <summary>
        /// 生命限制
        /// </summary>
        public int LifeLimit { set; get; }
        /// <summary>
        /// 生命限制恢复百分比
        /// </summary>
        public float LifeLimitScale { set; get; }

        /// <summary>
        /// 生命回复速度
        /// </summary>
        public float LifeRevertSpeed { set; get; }

        public float LifeRevertSpeedScale { set; get; }
        /// <summary>
        /// 能量限制
        /// </summary>
        public int EnergyLimit { set; get; }
        /// <summary>
        /// 能量回复速度
        /// </summary>
        public float EnergyRevertSpeed { set; get; }

        public float EnergyRevertSpeedScale { set; get; }
        /// <summary>
        /// 基础攻击
        /// </summary>
        public int Attack { set; get; }

        public float AttackScale { set; get; }
        /// <summary>
        /// 基础防御
        /// </summary>
        public int Defend { set; get; }

        public float DefendScale { set; get; }
        /// <summary>
        /// 抗性
        /// </summary>
        public int Tolerance { set; get; }
        /// <summary>
        /// 破绽
        /// </summary>
        public int Sunder { set; get; }
        /// <summary>
        /// 暴击
        /// </summary>
        public float Critical { set; get; }
        /// <summary>
        /// 基础暴击率
        /// </summary>
        public float CriticalStrikeOdds { set; get; }
        /// <summary>
        /// 穿透数值
        /// </summary>
        public int Penetrate { set; get; }
        /// <summary>
        /// 穿透点数
        /// </summary>
        public float PenetrateScale { set; get; }
        /// <summary>
        /// 速度
        /// </summary>
        public float MoveSpeed { set; get; }
        /// <summary>
        /// 基础跳跃高度
        /// </summary>
        public int Jump1Height { set; get; }
        /// <summary>
        /// 是否可以2段跳
        /// </summary>
        public bool CanJump2 { set; get; }
        /// <summary>
        /// 2段跳高度
        /// </summary>
        public int Jump2Height { set; get; }
        /// <summary>
        /// 提高剑法伤害
        /// </summary>
        public float SwordDamageAdd { set; get; }
        /// <summary>
        /// 提高拳法伤害
        /// </summary>
        public float BlowDamageAdd { set; get; }
        /// <summary>
        /// 提高术法伤害
        /// </summary>
        public float EnergyDamageAdd { set; get; }
        /// <summary>
        /// 降低剑法伤害
        /// </summary>
        public float SwordDamageDerate { set; get; }
        /// <summary>
        /// 降低拳法伤害
        /// </summary>
        public float BlowDamageDerate { set; get; }
        /// <summary>
        /// 降低术法伤害
        /// </summary>
        public float EnergyDamageDerate { set; get; }

        public float ChaosDamageAdd { set; get; }

        public float ChaosDamageDerate { set; get; }
        /// <summary>
        /// 护甲属性
        /// </summary>
        public ArmorType ArmorType { set; get; }

        /// <summary>
        /// Tagged NotDataField like ECharStatusModel.FightAttribute. The + operator leaves it null
        /// on its result, and ConvertToStatus hands over this same list object rather than a copy.
        /// </summary>
        [NotDataField]
        public List<string> attrList { set; get; }


        public IMRoleAttribute ConvertToStatus()
        {
            // Fills a new IMRoleAttribute from the raw stored values, so the OwnerID bonuses from
            // the Get*Value methods are not applied here. ID, Type, OwnerID, LifeRevertSpeedScale
            // and EnergyRevertSpeedScale are not carried over.
            IMRoleAttribute status = new IMRoleAttribute();

            status.Attack = this.Attack;
            status.BlowDamageAdd = this.BlowDamageAdd;
            status.BlowDamageDerate = this.BlowDamageDerate;
            status.CanJump2 = this.CanJump2;
            status.CriticalStrikeOdds = this.CriticalStrikeOdds;
            status.Critical = this.Critical;
            status.Defend = this.Defend;
            status.EnergyDamageAdd = this.EnergyDamageAdd;
            status.EnergyDamageDerate = this.EnergyDamageDerate;
            status.EnergyLimit = this.EnergyLimit;
            status.EnergyRevertSpeed = this.EnergyRevertSpeed;
            status.Jump1Height = this.Jump1Height;
            status.Jump2Height = this.Jump2Height;
            status.LifeLimit = this.LifeLimit;
            status.LifeRevertSpeed = this.LifeRevertSpeed;
            status.MoveSpeed = this.MoveSpeed;
            status.Penetrate = this.Penetrate;
            status.Sunder = this.Sunder;
            status.SwordDamageAdd = this.SwordDamageAdd;
            status.SwordDamageDerate = this.SwordDamageDerate;
            status.ChaosDamageAdd = this.ChaosDamageAdd;
            status.ChaosDamageDerate = this.ChaosDamageDerate;
            status.Tolerance = this.Tolerance;
            status.ArmorType = this.ArmorType;
            status.PenetrateScale = this.PenetrateScale;
            status.LifeLimitScale = LifeLimitScale;
            status.AttackScale = this.AttackScale;
            status.DefendScale = this.DefendScale;
            // Assigns the reference, so the returned object and this one share one list, and
            // changes made through either are seen by both.
            status.attrList = this.attrList;
            return status;
        }

        /// <summary>
        /// 攻击力计算
        /// </summary>
        /// <returns></returns>
        public int GetAttackValue()
        {
            int attack = this.Attack;
            // factor defaults to 0, so for owners outside the three branches the bonus term is
            // zero and the base Attack is returned unchanged.
            int bonusCount = 0, factor = 0;
            if (this.OwnerID == 255)               //武僧战意提升（已完成成就数超过20的部分）
            {
                // Counts finished achievements and subtracts 20. With 25 finished the bonus is 5;
                // with 12 finished the negative result is clamped to 0 on the next line.
                bonusCount = AchievementManager.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (bonusCount < 0) { bonusCount = 0; }
                factor = 1;

            }
            else if (this.OwnerID == 296)                  //战士狂怒（玩家等级的1/2）
            {
                // Integer division rounds down: level 15 gives a bonus of 7.
                bonusCount = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
                factor = 1;
            }
            else if (this.OwnerID == 281)                  //束手求死（卡片图鉴数量的1/4）
            {
                // With 10 entries in IllustratedList the bonus is 10 / 4 = 2; fewer than 4 entries
                // give nothing.
                bonusCount = AchievementManager.Instance.AchievementData.IllustratedList.Count / 4;
                factor = 1;
            }
            // Example for owner 296 at level 15 with Attack 40: 40 + 7 * 1 = 47.
            attack = this.Attack + bonusCount * factor;
            return attack;
        }
        /// <summary>
        /// 防御力计算
        /// </summary>
        /// <returns></returns>
        public int GetDefendValue()
        {
            int defend = this.Defend;
            // Factor starts at 1 here, unlike GetAttackValue, so any OwnerID branch adds bonusCount
            // directly.
            int bonusCount = 0, factor = 1;
            if (this.OwnerID == 296)                  //战士狂怒（玩家等级的1/2）
            {
                // Same halving as in GetAttackValue: level 9 adds 4 to Defend. Owner 255, which
                // gets an attack bonus, gets no defend bonus here.
                bonusCount = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
            }
            else if (this.OwnerID == 281)                  //束手求死（卡片图鉴数量的1/4）
            {
                bonusCount = AchievementManager.Instance.AchievementData.IllustratedList.Count / 4;
            }
            defend = this.Defend + bonusCount * factor;
            return defend;
        }
        /// <summary>
        /// 最大生命计算
        /// </summary>
        /// <returns></returns>
        public int GetLifeLimitValue()
        {
            int lifelimit = this.LifeLimit;
            // Each branch's count is multiplied by factor, which is 5 by default and is replaced
            // with 30 only for owner 267.
            int value = 0, factor = 5;
            if (this.OwnerID == 296)                  //战士狂怒（玩家等级的1/2）
            {
                value = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
            }
            else if (this.OwnerID == 281)                  //束手求死（卡片图鉴数量的1/4）
            {
                value = AchievementManager.Instance.AchievementData.IllustratedList.Count / 4;
            }
            else if (this.OwnerID == 267)                  //布袋精神（拾取数量）
            {
                factor = 30;
                // Each entry in PickPropsList is worth 30 life, so 4 entries add 120.
                value = AchievementManager.Instance.AchievementData.PickPropsList.Count;
            }

            // Example for owner 296 at level 10 with LifeLimit 500: 500 + 5 * 5 = 525. Owners with
            // no branch keep value 0 and get LifeLimit back.
            lifelimit = this.LifeLimit + (value * factor);
            return lifelimit;
        }
        /// <summary>
        /// 暴击概率
        /// </summary>
        /// <returns></returns>
        public double GetCriticalStrikeOddsValue()
        {
            double criticalStrikeOdds = this.CriticalStrikeOdds;
            int bonusCount = 0;
            // factor stays 0 for every owner except 255, so for them the result equals
            // CriticalStrikeOdds.
            float factor = 0.0f;
            if (this.OwnerID == 255)               //武僧战意提升（已完成成就数超过20的部分）
            {
                factor = 0.00375f;
                // 28 finished achievements give bonusCount 8, adding 8 * 0.00375 = 0.03 to the
                // base odds; 20 or fewer add nothing after the clamp below.
                bonusCount = AchievementManager.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (bonusCount < 0) { bonusCount = 0; }

            }

            // The sum is computed in float before being stored in the double result, so the
            // returned value carries only float precision.
            criticalStrikeOdds = this.CriticalStrikeOdds + bonusCount * factor;
            return criticalStrikeOdds;
        }
        /// <summary>
        /// 暴击
        /// </summary>
        /// <returns></returns>
        public double GetCriticalValue()
        {
            double critical = this.Critical;
            int bonusCount = 0;
            // The 0.01 default is multiplied by bonusCount, which stays 0 outside the 255 branch, so
            // other owners get no bonus.
            float factor = 0.01f;
            if (this.OwnerID == 255)               //武僧战意提升（已完成成就数超过20的部分）
            {
                factor = 0.00625f;
                // 24 finished achievements give bonusCount 4, so Critical rises by 4 * 0.00625 =
                // 0.025.
                bonusCount = AchievementManager.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (bonusCount < 0) { bonusCount = 0; }

            }

            critical = this.Critical + bonusCount * factor;
            return critical;
        }


        /// <summary>
        /// 根据类型获取值
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetAttrValue(string type)
        {
            // value stays null for any name not listed, such as EnergyLimit, Jump1Height,
            // CanJump2, Type or OwnerID, so callers must handle a null result. A null type also
            // falls through to default.
            string value = null;
            switch (type)
            {
                case "LifeLimitScale":
                    // Numbers are formatted with parameterless ToString, which follows the current
                    // culture, so 1.5 may come back with a comma as the decimal separator.
                    value = LifeLimitScale.ToString();
                    break;
                case "AttackScale":
                    value = AttackScale.ToString();
                    break;
                case "DefendScale":
                    value = DefendScale.ToString();
                    break;
                case "Tolerance":
                    value = Tolerance.ToString();
                    break;
                case "Sunder":
                    value = Sunder.ToString();
                    break;
                case "Critical":
                    value = Critical.ToString();
                    break;
                case "CriticalStrikeOdds":
                    value = CriticalStrikeOdds.ToString();
                    break;
                case "Penetrate":
                    // The "Penetrate" key returns PenetrateScale, not the Penetrate property.
                    value = PenetrateScale.ToString();
                    break;
                case "Attack":
                    value = Attack.ToString();
                    break;
                case "Defend":
                    value = Defend.ToString();
                    break;
                case "SwordDamageAdd":
                    value = SwordDamageAdd.ToString();
                    break;
                case "BlowDamageAdd":
                    value = BlowDamageAdd.ToString();
                    break;
                case "EnergyDamageAdd":
                    value = EnergyDamageAdd.ToString();
                    break;
                case "SwordDamageDerate":
                    value = SwordDamageDerate.ToString();
                    break;
                case "BlowDamageDerate":
                    value = BlowDamageDerate.ToString();
                    break;
                case "EnergyDamageDerate":
                    value = EnergyDamageDerate.ToString();
                    break;
                case "EnergyRevertSpeed":
                    value = EnergyRevertSpeed.ToString();
                    break;
                case "MoveSpeed":
                    value = MoveSpeed.ToString();
                    break;
                case "ArmorType":
                    // Returns the enum member's name rather than its numeric value.
                    value = ArmorType.ToString();
                    break;
                case "LifeLimit":
                    value = LifeLimit.ToString();
                    break;
                case "ChaosDamageAdd":
                    value = ChaosDamageAdd.ToString();
                    break;
                case "ChaosDamageDerate":
                    value = ChaosDamageDerate.ToString();
                    break;
                case "LifeRevertSpeed":
                    value = LifeRevertSpeed.ToString();
                    break;
                default:
                    break;
            }
            return value;
        }

        public static EFightRoleAttribute operator + (EFightRoleAttribute o1, EFightRoleAttribute o2)
        {
            // Builds a fresh object and leaves both operands unchanged; both must be non-null,
            // since every field is read from them. Additive fields sum, e.g. Attack 30 + 12 = 42.
            // ID, Type, OwnerID, ArmorType and attrList keep their defaults on the result.
            EFightRoleAttribute res = new EFightRoleAttribute();
            res.LifeLimit = o1.LifeLimit + o2.LifeLimit;
            res.LifeLimitScale = o1.LifeLimitScale + o2.LifeLimitScale;
            res.LifeRevertSpeed = o1.LifeRevertSpeed + o2.LifeRevertSpeed;
            res.LifeRevertSpeedScale = o1.LifeRevertSpeedScale + o2.LifeRevertSpeedScale;
            res.EnergyLimit = o1.EnergyLimit + o2.EnergyLimit;
            res.EnergyRevertSpeed = o1.EnergyRevertSpeed + o2.EnergyRevertSpeed;
            res.EnergyRevertSpeedScale = o1.EnergyRevertSpeedScale + o2.EnergyRevertSpeedScale;
            res.Attack = o1.Attack + o2.Attack;
            res.AttackScale = o1.AttackScale + o2.AttackScale;
            res.Defend = o1.Defend + o2.Defend;
            res.DefendScale = o1.DefendScale + o2.DefendScale;
            res.Tolerance = o1.Tolerance + o2.Tolerance;
            res.Sunder = o1.Sunder + o2.Sunder;
            res.CriticalStrikeOdds = o1.CriticalStrikeOdds + o2.CriticalStrikeOdds;
            res.Critical = o1.Critical + o2.Critical;
            res.Penetrate = o1.Penetrate + o2.Penetrate;
            res.PenetrateScale = o1.PenetrateScale + o2.PenetrateScale;
            // Movement and jump values take the larger of the two instead of a sum, so MoveSpeed 5
            // and 7 give 7, not 12. CanJump2 is true if either side allows it.
            res.MoveSpeed = UnityEngine.Mathf.Max(o1.MoveSpeed, o2.MoveSpeed);
            res.Jump1Height = UnityEngine.Mathf.Max(o1.Jump1Height, o2.Jump1Height);
            res.CanJump2 = o1.CanJump2 || o2.CanJump2;
            res.Jump2Height = UnityEngine.Mathf.Max(o1.Jump2Height, o2.Jump2Height);
            res.SwordDamageAdd = o1.SwordDamageAdd + o2.SwordDamageAdd;
            res.BlowDamageAdd = o1.BlowDamageAdd + o2.BlowDamageAdd;
            res.EnergyDamageAdd = o1.EnergyDamageAdd + o2.EnergyDamageAdd;
            res.SwordDamageDerate = o1.SwordDamageDerate + o2.SwordDamageDerate;
            res.BlowDamageDerate = o1.BlowDamageDerate + o2.BlowDamageDerate;
            res.EnergyDamageDerate = o1.EnergyDamageDerate + o2.EnergyDamageDerate;
            res.ChaosDamageAdd = o1.ChaosDamageAdd + o2.ChaosDamageAdd;
            res.ChaosDamageDerate = o1.ChaosDamageDerate + o2.ChaosDamageDerate;
            return res;
        }
    }
}
