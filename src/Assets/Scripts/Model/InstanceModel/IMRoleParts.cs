/*
 * Defines the serializable parts of a character: equipment and owned props with their stat display
 * logic, shortcut keys, skill casts, favorability and per-camp kill counts. IMRoleEquipment and
 * IMRoleProps carry the same set of stat methods, keyed by PropsID and by PropID respectively.
 * Base* methods read the item's EPropsFightAttribute row and scale it by quality to get the
 * unenhanced stat. Get*Value methods add bonuses for a few item IDs based on achievement, level,
 * illustration or pick counts. GetBase* strings show base plus bonus, and GetStrengthen* strings
 * show the stored stat minus the base, or null when there is no gain.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Lemon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// 角色装备
    /// </summary>
    [Serializable]
    public class IMRoleEquipment
    {
        /// <summary>
        /// Used both as the key for EProps and for the EPropsFightAttribute lookup by OwnerID, and
        /// as the value tested against 255, 296, 281 and 267 in the Get*Value bonus branches.
        /// </summary>
        public int PropsID { get; set; }

        public string PropsPassiveSkillIDs { get; set; }

        /// <summary>
        /// 道具栏
        /// </summary>
        public EquipmentSlot Slot { get; set; }

        /// <summary>
        /// 道具类型
        /// </summary>
        public EquipmentType Type { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        public IMRoleAttribute Attribute { get; set; }

        /// <summary>
        /// Cast to int in every Base* method, where each step above 1 adds 15% to an equipment
        /// item's base stat.
        /// </summary>
        public QualityType Quality { get; set; }

        public int Level { get; set; }

        public List<IMIntensifyMaterial> IntensifyMaterialLog { get; set; }
        public List<string> IntensifyLevelMaterialLog { get; set; }

        #region 扩展函数

        /// <summary>
        /// Only the two log lists are created here. Attribute is not assigned, so it must be set
        /// before any stat method runs, since they all read it directly.
        /// </summary>
        public IMRoleEquipment()
        {
            this.IntensifyMaterialLog = new List<IMIntensifyMaterial>();
            this.IntensifyLevelMaterialLog = new List<string>();
        }
        /// <summary>
        /// 获取道具的基础属性
        /// </summary>
        /// <returns></returns>
        public EPropsFightAttribute GetPropBaseAttribute()
        {
            // Scans every EPropsFightAttribute row and takes the first whose OwnerID matches
            // PropsID. When no row matches, the result is null and every Base* method returns 0.
            return LBase.ListAllObject<EPropsFightAttribute>().FirstOrDefault(c => c.OwnerID == PropsID);
        }

        /// <summary>
        /// 计算攻击力的基础攻击力
        /// </summary>
        /// <returns></returns>
        public int BaseAttackValue()
        {
            //计算出中间物品的数值
            int value = 0;
            var eProps = LBase.Get<EProps>(PropsID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                // Quality scaling applies only to Equipment-type props not flagged
                // IsIngoreQuailty. Other props use the table value as is.
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    // rate is 0.15 × (quality − 1). Quality 1 gives 0, and quality 3 gives 0.3, so
                    // base attack 100 becomes 130.
                    float rate = (0.15f)*((int)Quality-1);
                    // The int cast truncates. For example, base 77 at quality 2 gives 77 × 1.15 =
                    // 88.55, which becomes 88.
                    value = (int)(baseAttribute.Attack*(1f+rate));
                }
                else
                {
                    value = baseAttribute.Attack;
                }
            }
            return value;
        }
        /// <summary>
        /// 只获取该物品ID+强化加成的值
        /// </summary>
        /// <returns></returns>
        public string GetBaseAttackValue()
        {
            string Strenthen = null;
            //总攻击力
            int totalValue = GetAttackValue();
            //总攻击力-中间物品值
            int strengthenGain = Attribute.Attack - BaseAttackValue();

            // The result is the base plus the achievement bonus, because totalValue - strengthenGain =
            // base + bonus. For example, base 130, stored 150 and bonus 12 give 162 - 20 = 142.
            Strenthen = string.Empty + (totalValue - strengthenGain);
            return Strenthen;
        }
        /// <summary>
        /// 计算防备力的基础防备力
        /// </summary>
        /// <returns></returns>
        public int BaseDefendValue()
        {
            //计算出中间物品的数值
            int value = 0;

            var eProps = LBase.Get<EProps>(PropsID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    // Same quality formula as attack. For example, defend 40 at quality 3 gives
                    // 52.
                    float rate = (0.15f) * ((int)Quality - 1);
                    value = (int)(baseAttribute.Defend * (1f + rate));
                }
                else
                {
                    value = baseAttribute.Defend;
                }
            }
            return value;
        }
        /// <summary>
        /// 只获取该物品ID+强化加成的值
        /// </summary>
        /// <returns></returns>
        public string GetBaseDefendValue()
        {
            string Strenthen = null;
            int totalValue = GetDefendValue();
            // For example, base 52, stored 60 and no bonus give strengthenGain 8, and 60 − 8 shows
            // "52".
            int strengthenGain = Attribute.Defend - BaseDefendValue();
            Strenthen= string.Empty + (totalValue - strengthenGain);
            return Strenthen;
        }
        /// <summary>
        /// 计算生命值的基础生命值
        /// </summary>
        /// <returns></returns>
        public int BaseLifeLimit()
        {
            //计算出中间物品的数值
            int value = 0;

            var eProps = LBase.Get<EProps>(PropsID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)Quality - 1);
                    // For example, life 250 at quality 4 gives rate 0.45, so 362.5 truncates to
                    // 362.
                    value = (int)(baseAttribute.LifeLimit * (1f + rate));
                }
                else
                {
                    value = baseAttribute.LifeLimit;
                }
            }
            return value;
        }
        /// <summary>
        /// 只获取该物品ID+强化加成的值
        /// </summary>
        /// <returns></returns>
        public string GetBaseLifeLimit()
        {
            string Strenthen = null;
            // The total includes the life bonus from GetLifeLimitValue, so items 296, 281 and 267
            // show base plus that bonus.
            int totalValue = GetLifeLimitValue();
            int strengthenGain= Attribute.LifeLimit - BaseLifeLimit();
            Strenthen= string.Empty + (totalValue - strengthenGain);
            return Strenthen;
        }
        /// <summary>
        /// 计算能量恢复速度的基础值
        /// </summary>
        /// <returns></returns>
        public float BaseEnergyRevertSpeed()
        {
            //计算出中间物品的数值
            float value = 0f;

            var eProps = LBase.Get<EProps>(PropsID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)Quality - 1);
                    value = baseAttribute.EnergyRevertSpeed * (1f + rate);
                }
                else
                {
                    value = baseAttribute.EnergyRevertSpeed ;
                }
            }
            return value;
        }
        /// <summary>
        /// 只获取该物品ID+强化加成的值
        /// </summary>
        /// <returns></returns>
        public string GetBaseEnergyRevertSpeed()
        {
            string Strenthen = null;
            // There is no achievement bonus for energy regeneration, so totalValue - strengthenGain
            // reduces to BaseEnergyRevertSpeed, formatted with one decimal.
            double totalValue =Attribute.EnergyRevertSpeed;
            double strengthenGain =(Attribute.EnergyRevertSpeed - BaseEnergyRevertSpeed());
            Strenthen= string.Empty + (totalValue - strengthenGain).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 计算生命恢复速度的基础值
        /// </summary>
        /// <returns></returns>
        public float BaseLifeRevertSpeed()
        {
            //计算出中间物品的数值
            float value = 0f;

            var eProps = LBase.Get<EProps>(PropsID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)Quality - 1);
                    // For example, a life regeneration of 2 at quality 3 gives 2.6.
                    value = baseAttribute.LifeRevertSpeed * (1f + rate);
                }
                else
                {
                    value = baseAttribute.LifeRevertSpeed;
                }
            }
            return value;
        }
        /// <summary>
        /// No life-regeneration bonus exists, so stored minus the gain reduces to
        /// BaseLifeRevertSpeed. The result is formatted with one decimal, for example "2.6".
        /// </summary>
        public string GetBaseLifeRevertSpeed()
        {
            string Strenthen = null;
            double totalValue =Attribute.LifeRevertSpeed;
            double strengthenGain =(Attribute.LifeRevertSpeed - BaseLifeRevertSpeed());
            Strenthen = string.Empty + (totalValue - strengthenGain).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 计算暴击几率的基础值
        /// </summary>
        /// <returns></returns>
        public float BaseCriticalStrikeOdds()
        {
            //计算出中间物品的数值
            float value = 0f;

            var eProps = LBase.Get<EProps>(PropsID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)Quality - 1);
                    // The odds are a fraction, for example 0.05, and are scaled like the other
                    // stats.
                    value = baseAttribute.CriticalStrikeOdds * (1f + rate);
                }
                else
                {
                    value = baseAttribute.CriticalStrikeOdds;
                }
            }
            return value;
        }
        /// <summary>
        /// 只获取该物品ID+强化加成的值
        /// </summary>
        /// <returns></returns>
        public string GetBaseCriticalStrikeOdds()
        {
            string Strenthen = null;
            // The total includes the item 255 bonus from GetCriticalStrikeOddsValue.
            double totalValue =  GetCriticalStrikeOddsValue();
            double strengthenGain =Attribute.CriticalStrikeOdds -BaseCriticalStrikeOdds();
            // The result is converted to a percentage with one decimal. For example, base 0.05
            // plus the bonus of 0.03 for 28 finished achievements shows "8.0%".
            Strenthen = string.Empty + (((totalValue - strengthenGain)*100d).ToString("F1"))+"%";
            return Strenthen;
        }
        /// <summary>
        /// 获取强化强攻值
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenAttackValue()
        {
            string Strenthen = null;
            // Returns null, not "0", when the stored attack does not exceed the base. For example,
            // stored 150 over base 130 gives "20". BaseAttackValue is evaluated twice, once for
            // the test and once for the difference.
            if(Attribute.Attack>BaseAttackValue())
                Strenthen= string.Empty + (Attribute.Attack - BaseAttackValue());
            return Strenthen;
        }
        /// <summary>
        /// 获取强化防御值
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenDefendValue()
        {
            string Strenthen = null;
            // Same pattern for defend: null unless the stored value exceeds the quality-scaled
            // base.
            if (Attribute.Defend > BaseDefendValue())
                Strenthen = string.Empty + (Attribute.Defend - BaseDefendValue());
            return Strenthen;
        }
        /// <summary>
        /// 获取强化生命值
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenifeLimit()
        {
            string Strenthen = null;
            if (Attribute.LifeLimit > BaseLifeLimit())
                Strenthen = string.Empty + (Attribute.LifeLimit - BaseLifeLimit());
            return Strenthen;
        }
        /// <summary>
        /// 获取强化蓝恢复
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenEnergyRevertSpeed()
        {
            string Strenthen = null;
            // The gain is shown with one decimal. For example, stored 3.0 over base 2.6 gives
            // "0.4".
            if (Attribute.EnergyRevertSpeed > BaseEnergyRevertSpeed())
                Strenthen = string.Empty + (Attribute.EnergyRevertSpeed - BaseEnergyRevertSpeed()).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 获取强化生命恢复
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenLifeRevertSpeed()
        {
            string Strenthen = null;
            if (Attribute.LifeRevertSpeed > BaseLifeRevertSpeed())
                Strenthen = string.Empty + (Attribute.LifeRevertSpeed - BaseLifeRevertSpeed()).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 获取强化暴击几率
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenCriticalStrikeOdds()
        {
            string Strenthen = null;
            // The gain must exceed 0.01, one percentage point, to be shown. A gain of 0.005
            // returns null, and a gain of 0.02 returns "2.0%".
            if (Attribute.CriticalStrikeOdds-BaseCriticalStrikeOdds()>0.01f)
                Strenthen = string.Empty + (((Attribute.CriticalStrikeOdds - BaseCriticalStrikeOdds())*100d).ToString("F1"))+"%";
            return Strenthen;
        }
        /// <summary>
        /// 获取攻击力值
        /// </summary>
        /// <returns></returns>
        public int GetAttackValue()
        {
            // Returns the stored attack plus a per-item bonus. Only IDs 255, 296 and 281 set a
            // non-zero bonus per point.
            int Attack = this.Attribute.Attack;
            int achievenum = 0;
            int bonusPerPoint = 0;
            //增加属性值未最终界面的属性
            if (this.PropsID == 255)
            {
                // Counts finished achievements beyond the first 20, with a floor of 0. For
                // example, 25 finished gives +5, and 12 finished gives +0.
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (achievenum < 0)
                    achievenum = 0;
                bonusPerPoint = 1;
            }
            else if (this.PropsID == 296)
            {
                // Uses integer division of the current player's level, so level 15 gives +7.
                achievenum = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
                bonusPerPoint = 1;
            }
            else if (this.PropsID == 281)
            {
                // Adds one point for every four illustrated entries, so 10 entries give +2.
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.IllustratedList.Count / 4;
                bonusPerPoint = 1;
            }
            // For items with none of these IDs, bonusPerPoint stays 0 and the stored attack is
            // returned unchanged.
            Attack = this.Attribute.Attack+(achievenum * bonusPerPoint);
            return Attack;
        }
        /// <summary>
        /// 获取防御力值
        /// </summary>
        /// <returns></returns>
        public int GetDefendValue()
        {
            int Defend = this.Attribute.Defend;
            int achievenum = 0;
            // The bonus per point is fixed at 1. Item 255 has no defend branch, and items outside
            // the branches keep achievenum 0, so their stored defend is returned unchanged.
            int bonusPerPoint = 1;
            //增加属性值未最终界面的属性
            if (this.PropsID == 296)
            {
                achievenum = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
            }
            else if (this.PropsID == 281)
            {
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.IllustratedList.Count / 4;
            }
            Defend = this.Attribute.Defend + (achievenum * bonusPerPoint);
            return Defend;
        }
        /// <summary>
        /// 获取生命值
        /// </summary>
        /// <returns></returns>
        public int GetLifeLimitValue()
        {
            int LifeLimit = this.Attribute.LifeLimit;
            int achievenum = 0;
            // The default is 5 life per point for items 296 and 281. For example, player level 20
            // gives 10 × 5 = +50. Other IDs keep achievenum 0.
            int bonusPerPoint = 5;
            //增加属性值未最终界面的属性
            if (this.PropsID == 296)
            {
                achievenum = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
            }
            else if (this.PropsID == 281)
            {
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.IllustratedList.Count / 4;
            }
            else if (this.PropsID == 267)
            {
                // Item 267 instead adds 30 life for each PickPropsList entry, so 4 picks give
                // +120.
                bonusPerPoint = 30;
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.PickPropsList.Count;
            }
            LifeLimit = this.Attribute.LifeLimit + (achievenum * bonusPerPoint);
            return LifeLimit;
        }
        /// <summary>
        /// 获取暴击几率值
        /// </summary>
        /// <returns></returns>
        public double GetCriticalStrikeOddsValue()
        {
            double CriticalStrikeOdds = this.Attribute.CriticalStrikeOdds;
            int achievenum = 0;
            // Only item 255 gets a bonus here: 0.00375 per finished achievement beyond 20. For
            // example, 28 finished gives 8 × 0.00375 = +0.03.
            float bonusPerPoint = 0f;
            //增加属性值未最终界面的属性
            if (this.PropsID == 255)
            {
                bonusPerPoint = 0.00375f;
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (achievenum < 0)
                    achievenum = 0;
            }
            CriticalStrikeOdds = this.Attribute.CriticalStrikeOdds + (achievenum * bonusPerPoint);
            return CriticalStrikeOdds;
        }
        /// <summary>
        /// 获取暴击伤害值
        /// </summary>
        /// <returns></returns>
        public double GetCriticalValue()
        {
            double Critical = this.Attribute.Critical;
            int achievenum = 0;
            // The default 0.01 has no effect, because achievenum stays 0 for every ID except 255.
            // Item 255 uses 0.00625 instead, so 36 finished achievements give 16 × 0.00625 = +0.1.
            float bonusPerPoint = 0.01f;
            //增加属性值未最终界面的属性
            if (this.PropsID == 255)
            {
                bonusPerPoint = 0.00625f;
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (achievenum < 0)
                    achievenum = 0;
            }
            Critical = this.Attribute.Critical + (achievenum * bonusPerPoint);
            return Critical;
        }
        #endregion
    }
    /// <summary>
    /// 角色拥有的道具
    /// </summary>
    [Serializable]
    public class IMRoleProps
    {
        /// <summary>
        /// A fresh GUID is set in the constructor, so two entries with the same PropID remain
        /// distinct.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 道具编号
        /// </summary>
        public int PropID { get; set; }

        /// <summary>
        /// 道具数量
        /// </summary>
        public int Num { get; set; }

        /// <summary>
        /// 获得时间
        /// </summary>
        public DateTime GetTime { get; set; }

        /// <summary>
        /// Drives the same 15%-per-step quality scaling in every Base* method of this class.
        /// </summary>
        public QualityType quality { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        public IMRoleAttribute Attribute { get; set; }
        public bool IsNew { get; set; }

        public int Level { get; set; }

        public List<IMIntensifyMaterial> IntensifyMaterialLog { get; set; }

        public List<string> IntensifyLevelMaterialLog { get; set; }
        #region 扩展函数

        /// <summary>
        /// Assigns the GUID and the empty log lists only. Attribute must be set before any stat
        /// method is called.
        /// </summary>
        public IMRoleProps()
        {
            ID = System.Guid.NewGuid().ToString();
            IntensifyMaterialLog = new List<IMIntensifyMaterial>();
            IntensifyLevelMaterialLog = new List<string>();
        }

        /// <summary>
        /// 获取道具的基础属性
        /// </summary>
        /// <returns></returns>
        public EPropsFightAttribute GetPropBaseAttribute()
        {
            // Same lookup as in IMRoleEquipment, matched against PropID.
            return LBase.ListAllObject<EPropsFightAttribute>().FirstOrDefault(c => c.OwnerID == PropID);
        }

        /// <summary>
        /// 计算攻击力的基础攻击力
        /// </summary>
        /// <returns></returns>
        public int BaseAttackValue()
        {
            //计算出中间物品的数值
            int value = 0;
            var eProps = LBase.Get<EProps>(PropID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    // Uses the same formula as IMRoleEquipment with this class's quality field.
                    // For example, attack 100 at quality 2 gives 115.
                    float rate = (0.15f) * ((int)quality-1);
                    value = (int)(baseAttribute.Attack * (1f + rate));
                }
                else
                {
                    value = baseAttribute.Attack;
                }
            }
            return value;
        }
        /// <summary>
        /// 获取攻击力强化值
        /// </summary>
        /// <returns></returns>
        public string GetBaseAttackValue()
        {
            string Strenthen = null;
            //总攻击力
            int totalValue= GetAttackValue();
            //总攻击力-中间物品值
            int strengthenGain = Attribute.Attack -BaseAttackValue();

            // Yields base plus bonus. For example, base 115, stored 120 and item 296 at level 9
            // give 124 − 5 = "119".
            Strenthen= string.Empty + (totalValue - strengthenGain);
            return Strenthen;
        }
        /// <summary>
        /// 计算防备力的基础防备力
        /// </summary>
        /// <returns></returns>
        public int BaseDefendValue()
        {
            //计算出中间物品的数值
            int value = 0;

            var eProps = LBase.Get<EProps>(PropID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)quality - 1);
                    value = (int)(baseAttribute.Defend * (1f + rate));
                }
                else
                {
                    value = baseAttribute.Defend;
                }
            }
            return value;
        }
        public string GetBaseDefendValue()
        {
            string Strenthen = null;
            int totalValue = GetDefendValue();
            // The gain is clamped at 0 here. When the stored defend is at or below the base, the
            // result is the stored value plus the bonus instead of the base. For example, base 50
            // and stored 40 show "40".
            int strengthenGain=  (Attribute.Defend <= BaseDefendValue() ? 0 : Attribute.Defend - BaseDefendValue());
            Strenthen= string.Empty + (totalValue - strengthenGain);
            return Strenthen;
        }
        /// <summary>
        /// 计算生命值的基础生命值
        /// </summary>
        /// <returns></returns>
        public int BaseLifeLimit()
        {
            //计算出中间物品的数值
            int value = 0;

            var eProps = LBase.Get<EProps>(PropID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)quality - 1);
                    value = (int)(baseAttribute.LifeLimit * (1f + rate));
                }
                else
                {
                    value = baseAttribute.LifeLimit;
                }
            }
            return value;
        }
        public string GetBaseLifeLimit()
        {
            string Strenthen = null;
            int totalValue = GetLifeLimitValue();
            // Unlike defend, there is no clamp, so a stored life below the base still yields base
            // plus bonus.
            int strengthenGain = Attribute.LifeLimit - BaseLifeLimit();
            Strenthen = string.Empty + (totalValue - strengthenGain);
            return Strenthen;
        }
        /// <summary>
        /// 计算能量恢复速度的基础值
        /// </summary>
        /// <returns></returns>
        public float BaseEnergyRevertSpeed()
        {
            //计算出中间物品的数值
            float value = 0f;

            var eProps = LBase.Get<EProps>(PropID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)quality - 1);
                    value = baseAttribute.EnergyRevertSpeed * (1f + rate);
                }
                else
                {
                    value = baseAttribute.EnergyRevertSpeed;
                }
            }
            return value;
        }
        public string GetBaseEnergyRevertSpeed()
        {
            string Strenthen = null;
            double totalValue = Attribute.EnergyRevertSpeed;
            double strengthenGain = Attribute.EnergyRevertSpeed - BaseEnergyRevertSpeed();
            // The stored value cancels out, so the result is BaseEnergyRevertSpeed formatted with
            // one decimal.
            Strenthen = string.Empty + (totalValue - strengthenGain).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 计算生命恢复速度的基础值
        /// </summary>
        /// <returns></returns>
        public float BaseLifeRevertSpeed()
        {
            //计算出中间物品的数值
            float value = 0f;

            var eProps = LBase.Get<EProps>(PropID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)quality - 1);
                    value = baseAttribute.LifeRevertSpeed * (1f + rate);
                }
                else
                {
                    value = baseAttribute.LifeRevertSpeed;
                }
            }
            return value;
        }
        public string GetBaseLifeRevertSpeed()
        {
            string Strenthen = null;
            double totalValue = Attribute.LifeRevertSpeed;
            double strengthenGain = Attribute.LifeRevertSpeed - BaseLifeRevertSpeed();
            Strenthen = string.Empty + (totalValue - strengthenGain).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 计算暴击几率的基础值
        /// </summary>
        /// <returns></returns>
        public float BaseCriticalStrikeOdds()
        {
            //计算出中间物品的数值
            float value = 0f;

            var eProps = LBase.Get<EProps>(PropID);
            var baseAttribute = GetPropBaseAttribute();
            if (baseAttribute != null)
            {
                if (eProps.Type == PropsType.Equipment && !eProps.IsIngoreQuailty)
                {
                    float rate = (0.15f) * ((int)quality - 1);
                    value = baseAttribute.CriticalStrikeOdds * (1f + rate);
                }
                else
                {
                    value = baseAttribute.CriticalStrikeOdds;
                }
            }
            return value;
        }
        public string GetBaseCriticalStrikeOdds()
        {
            string Strenthen = null;
            double totalValue = GetCriticalStrikeOddsValue();
            double strengthenGain = Attribute.CriticalStrikeOdds - BaseCriticalStrikeOdds();
            // Shown as a percentage with one decimal, including the item 255 bonus carried in the
            // total.
            Strenthen = string.Empty + (((totalValue - strengthenGain) * 100d).ToString("F1")) + "%";
            return Strenthen;
        }
        /// <summary>
        /// 获取强化强攻值
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenAttackValue()
        {
            string Strenthen = null;
            // Null unless the stored attack exceeds the base, and otherwise the difference as
            // text, as in IMRoleEquipment.
            if (Attribute.Attack > BaseAttackValue())
                Strenthen = string.Empty + (Attribute.Attack - BaseAttackValue());
            return Strenthen;
        }
        /// <summary>
        /// 获取强化防御值
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenDefendValue()
        {
            string Strenthen = null;
            if (Attribute.Defend > BaseDefendValue())
                Strenthen = string.Empty + (Attribute.Defend - BaseDefendValue());
            return Strenthen;
        }
        /// <summary>
        /// 获取强化生命值
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenifeLimit()
        {
            string Strenthen = null;
            if (Attribute.LifeLimit > BaseLifeLimit())
                Strenthen = string.Empty + (Attribute.LifeLimit - BaseLifeLimit());
            return Strenthen;
        }
        /// <summary>
        /// 获取强化蓝恢复
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenEnergyRevertSpeed()
        {
            string Strenthen = null;
            if (Attribute.EnergyRevertSpeed > BaseEnergyRevertSpeed())
                Strenthen = string.Empty + (Attribute.EnergyRevertSpeed - BaseEnergyRevertSpeed()).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 获取强化生命恢复
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenLifeRevertSpeed()
        {
            string Strenthen = null;
            if (Attribute.LifeRevertSpeed > BaseLifeRevertSpeed())
                Strenthen = string.Empty + (Attribute.LifeRevertSpeed - BaseLifeRevertSpeed()).ToString("F1");
            return Strenthen;
        }
        /// <summary>
        /// 获取强化暴击几率
        /// </summary>
        /// <returns></returns>
        public string GetStrengthenCriticalStrikeOdds()
        {
            string Strenthen = null;
            // The same 0.01 threshold applies: gains of one percentage point or less give null.
            if (Attribute.CriticalStrikeOdds - BaseCriticalStrikeOdds() > 0.01f)
                Strenthen = string.Empty + (((Attribute.CriticalStrikeOdds - BaseCriticalStrikeOdds()) * 100d).ToString("F1")) + "%";
            return Strenthen;
        }
        /// <summary>
        /// 获取攻击力值
        /// </summary>
        /// <returns></returns>
        public int GetAttackValue()
        {
            int Attack = this.Attribute.Attack;
            int achievenum = 0;
            int bonusPerPoint = 0;
            //增加属性值未最终界面的属性
            if (this.PropID == 255)
            {
                // This bonus table repeats IMRoleEquipment.GetAttackValue, so a change to the item
                // IDs or rates must be made in both classes to keep the displayed values equal.
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (achievenum < 0)
                    achievenum = 0;
                bonusPerPoint = 1;
            }
            else if (this.PropID == 296)
            {
                achievenum = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
                bonusPerPoint = 1;
            }
            else if (this.PropID == 281)
            {
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.IllustratedList.Count / 4;
                bonusPerPoint = 1;
            }
            // IDs outside these branches keep bonusPerPoint 0, so the stored attack is returned
            // unchanged.
            Attack = this.Attribute.Attack + (achievenum * bonusPerPoint);
            return Attack;
        }
        /// <summary>
        /// 获取防御力值
        /// </summary>
        /// <returns></returns>
        public int GetDefendValue()
        {
            int Defend = this.Attribute.Defend;
            int achievenum = 0;
            int bonusPerPoint = 1;
            //增加属性值未最终界面的属性
            if (this.PropID == 296)
            {
                // Half the current player's level, with integer division, adds to defend at 1 per
                // point.
                achievenum = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
            }
            else if (this.PropID == 281)
            {
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.IllustratedList.Count / 4;
            }
            Defend = this.Attribute.Defend + (achievenum * bonusPerPoint);
            return Defend;
        }
        /// <summary>
        /// 获取生命值
        /// </summary>
        /// <returns></returns>
        public int GetLifeLimitValue()
        {
            int LifeLimit = this.Attribute.LifeLimit;
            int achievenum = 0;
            int bonusPerPoint = 5;
            //增加属性值未最终界面的属性
            if (this.PropID == 296)
            {
                achievenum = LPlayerStatus.GetCurrentPlayerStatus().Level / 2;
            }
            else if (this.PropID == 281)
            {
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.IllustratedList.Count / 4;
            }
            else if (this.PropID == 267)
            {
                bonusPerPoint = 30;
                // Item 267 counts PickPropsList entries at 30 life each, replacing the default of
                // 5 per point.
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.PickPropsList.Count;
            }
            LifeLimit = this.Attribute.LifeLimit + (achievenum * bonusPerPoint);
            return LifeLimit;
        }
        /// <summary>
        /// 获取暴击几率值
        /// </summary>
        /// <returns></returns>
        public double GetCriticalStrikeOddsValue()
        {
            double CriticalStrikeOdds = this.Attribute.CriticalStrikeOdds;
            int achievenum = 0;
            float bonusPerPoint = 0f;
            //增加属性值未最终界面的属性
            if (this.PropID == 255)
            {
                bonusPerPoint = 0.00375f;
                // For example, 20 or fewer finished achievements give no crit-odds bonus, and 24
                // give 4 × 0.00375 = +0.015.
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (achievenum < 0)
                    achievenum = 0;
            }
            CriticalStrikeOdds = this.Attribute.CriticalStrikeOdds + (achievenum * bonusPerPoint);
            return CriticalStrikeOdds;
        }
        /// <summary>
        /// 获取暴击伤害值
        /// </summary>
        /// <returns></returns>
        public double GetCriticalValue()
        {
            double Critical = this.Attribute.Critical;
            int achievenum = 0;
            float bonusPerPoint = 0.01f;
            //增加属性值未最终界面的属性
            if (this.PropID == 255)
            {
                bonusPerPoint = 0.00625f;
                // For example, 30 finished achievements give 10 × 0.00625 = +0.0625 critical
                // damage for item 255.
                achievenum = SingletonBase<AchievementManager>.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                if (achievenum < 0)
                    achievenum = 0;
            }
            Critical = this.Attribute.Critical + (achievenum * bonusPerPoint);
            return Critical;
        }
        #endregion

    }

    /// <summary>
    /// 角色快捷键道具
    /// </summary>
    [Serializable]
    public class IMRoleShortcutKey
    {
        public string Key { get; set; }

        public bool IsSelected { get; set; }

        public int Position { get; set; }

        public int PropsID { get; set; }

        public int Num { get; set; }
    }

    /// <summary>
    /// 角色大招
    /// </summary>
    [Serializable]
    public class IMRoleSkillCast
    {
        /// <summary>
        /// New casts start enabled and not part of a combo. The other fields keep their defaults of
        /// 0, null or false until configured.
        /// </summary>
        public IMRoleSkillCast()
        {
            IsEnable = true;
            IsLianZhao = false;
        }

        /// <summary>
        /// 大招技能类型，无，原地施放，后摇随机位移，蓄力随机位移，蓄满随机位移等
        /// </summary>
        public SkillCastType CastType { get; set; }

        /// <summary>
        /// 大招施放范围
        /// </summary>
        public SpaceRange CastRange { get; set; }

        /// <summary>
        /// 时间连招类型【和指令站位无关，用于拼接StateFsm里面的状态】
        /// </summary>
        public string ComboType { get; set; }

        /// <summary>
        /// 技能在玩家技能列表中的顺序
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 技能命令序号,可用于客户段显示定位，以配置指令
        /// </summary>
        public int CommandID { get; set; }

        /// <summary>
        /// 大招编号
        /// </summary>
        public int SkillID { get; set; }

        /// <summary>
        /// 大招中该请求的技能编号（技能包含强势版本时用于标记）
        /// </summary>
        public int SkillCode { get; set; }

        /// <summary>
        /// 强势版本技能编号
        /// </summary>
        public int EmphasisID { get; set; }

        /// <summary>
        /// 退出强势技能时保存最后一个技能状态ID用于处理巩膜疾走转向问题
        /// </summary>
        public int LastEmphasisStatusID { get; set; }

        /// <summary>
        /// 可用冷却计时（游戏时间）
        /// </summary>
        public double CurrentCoolingTime { get; set; }

        /// <summary>
        /// 大招施放的累计次数（多人时沿用角色ID对应）
        /// </summary>
        public int CastCount { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 是否属于连招中部分
        /// </summary>
        public bool IsLianZhao { get; set; }

        /// <summary>
        /// 显示组，方便添加显示多少行指令，0为默认，大于0表示在第几排显示，只在识别大招阶段修改，数据流转过程中不涉及到
        /// </summary>
        public int DisplayGroup { get; set; }

        /// <summary>
        /// 可否被配置
        /// </summary>
        public bool CanConfigure { get; set; }

        /// <summary>
        /// 检查取消视角指令，完整的视野指令是：取消视角，视角切换1，取消视角，视角切换2，取消视角
        /// 中间都会带有取消视角的指令，有的时候确实需要取消视角，有的时候不需要取消视角，因此需要
        /// 配置
        ///0：表示不接受任何的判断。
        /// </summary>
        public CheckJumpState IsCheckJumpState { get; set; }

        /// <summary>
        /// 是否最新的技能，该技能为true，只会在配置时显示且不自动配置
        /// </summary>
        public bool IsNew { get; set; }

        #region  拓展函数
        /// <summary>
        /// 获取技能配置信息
        /// </summary>
        /// <returns></returns>
        public ESkills GetSkillInfo()
        {
            // Looks up by SkillID only. SkillCode and EmphasisID play no part in this lookup.
            return LBase.Get<ESkills>(this.SkillID);
        }
        #endregion
    }


    /// <summary>
    /// 角色和技师的好感度
    /// </summary>
    [Serializable]
    public class IMRoleFavorability
    {
        /// <summary>
        /// 配置的对象ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 好感度
        /// </summary>
        public double FavorabilityNum { get; set; }
    }

    /// <summary>
    /// 每个阵营的击杀数量
    /// </summary>
    [Serializable]
    public class KillCharCampInfo
    {
        public CampType Camp { get; set; }

        public int KillNum { get; set; }


        public string DropInfo { get; set; }
    }
}
