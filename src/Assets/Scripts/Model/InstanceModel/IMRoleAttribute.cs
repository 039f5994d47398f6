/*
 * Holds a character's combat attribute values as serializable fields and turns them into other
 * forms. ConvertToEntity copies them into an EFightRoleAttribute, scaling only Attack. The
 * remaining methods turn the string keys in attrList into one display line. GetOtherAttributes
 * reads each key's value, either from the entry itself or through GetAttrValue, finds a label
 * through GetAttributeDefind, and formats the value through GetAttributeValueStr, which shows
 * fractions as percentages and gives ArmorType a localized name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.InstanceModel
{
    //角色战斗属性
    [Serializable]
    public class IMRoleAttribute
    {
        //生命上限
        public int LifeLimit;

        //生命回复速率（秒）
        public float LifeRevertSpeed;

        //能量上限
        public int EnergyLimit;

        //能量回复速率（秒）
        public float EnergyRevertSpeed;

        //攻击力
        public int Attack;
        //防御力
        public int Defend;
        //能承受攻击的时间，高于此值可以霸体
        public int Tolerance;
        //击倒等级：小于此值没法击到
        public int Sunder;

        //暴击概率
        public float CriticalStrikeOdds;
        //暴击伤害加成 百分比%
        public float Critical;
        //穿透等级：大于此值穿透防御
        public int Penetrate;
        //穿透系数
        public float PenetrateScale;

        //基准攻击力系数
        public float AttackScale;
        //防御加成系数
        public float DefendScale;

        //基准生命值系数
        public float LifeLimitScale;

        //移动速度
        public float MoveSpeed;

        //一段跳跃高度
        public int Jump1Height;
        //是否有二段跳
        public bool CanJump2;
        //二段跳跃高度
        public int Jump2Height;

        //ADForAPSpeedOfSword： 剑类技能伤害系数加成；
        public float SwordDamageAdd;
        //ADForAPSpeedOfBlow： 钝击技能伤害系数加成；
        public float BlowDamageAdd;
        //ADForAPSpeedOfEnergy： 能量类技能伤害系数加成；
        public float EnergyDamageAdd;
        //ADForAPDefendOfSword： 所受剑类技能伤害减免系数;
        public float SwordDamageDerate;
        //ADForAPDefendOfBlow： 所受钝击类技能伤害减免系数；
        public float BlowDamageDerate;
        //ADForAPDefendOfEnergy： 所受能量类技能伤害减免系数
        public float EnergyDamageDerate;
        //IDForChaos: 混沌伤害加成
        public float ChaosDamageAdd;
        //IDForChaosDerate: 混沌伤害减免
        public float ChaosDamageDerate;

        //状态属性
        public ArmorType ArmorType;

        //其他特殊属性
        //属性技能操作类型：加速度，增益时间等等，具体项在武器上填写，各系统获取自己要用的属性
        public List<string> attrList;

        /// <summary>
        /// Builds a fight entity from these values, with Attack raised by the fraction attPer and
        /// every other value copied unchanged. For example, Attack 100 with attPer 0.25 gives
        /// (int)(100 * 1.25) = 125. The int cast truncates, so Attack 99 with attPer 0.1 gives 108,
        /// not 108.9. The default of 0 leaves Attack as it is.
        /// </summary>
        public EFightRoleAttribute ConvertToEntity(float attPer = 0)
        {
            EFightRoleAttribute instance = new EFightRoleAttribute();

            instance.Attack = (int)(Attack * (1 + attPer));
            instance.BlowDamageAdd = BlowDamageAdd;
            instance.BlowDamageDerate = BlowDamageDerate;
            instance.CanJump2 = CanJump2;
            instance.CriticalStrikeOdds = CriticalStrikeOdds;
            instance.Critical = Critical;
            instance.Defend = Defend;
            instance.EnergyDamageAdd = EnergyDamageAdd;
            instance.EnergyDamageDerate = EnergyDamageDerate;
            instance.EnergyLimit = EnergyLimit;
            instance.EnergyRevertSpeed = EnergyRevertSpeed;
            instance.Jump1Height = Jump1Height;
            instance.Jump2Height = Jump2Height;
            instance.LifeLimit = LifeLimit;
            instance.LifeRevertSpeed = LifeRevertSpeed;
            instance.MoveSpeed = MoveSpeed;
            instance.Penetrate = Penetrate;
            instance.Sunder = Sunder;
            instance.SwordDamageAdd = SwordDamageAdd;
            instance.SwordDamageDerate = SwordDamageDerate;
            instance.Tolerance = Tolerance;
            instance.ArmorType = ArmorType;
            instance.PenetrateScale = PenetrateScale;
            instance.LifeLimitScale = LifeLimitScale;
            instance.AttackScale = AttackScale;
            instance.DefendScale = DefendScale;
            instance.ChaosDamageAdd = ChaosDamageAdd;
            instance.ChaosDamageDerate = ChaosDamageDerate;
            // The list reference is shared rather than duplicated, so later edits to attrList
            // through either object are seen by both.
            instance.attrList = this.attrList;
            return instance;
        }

        /// <summary>
        /// Returns the AttrDefind text of the first EAttributeDefind whose AttrType, turned to a
        /// string, equals type exactly. It returns null when no entry matches, and
        /// GetOtherAttributes then falls back to the raw key.
        /// </summary>
        public string GetAttributeDefind(string type)
        {
            string value = null;
            var defind = LBase.ListAllObject<EAttributeDefind>().FirstOrDefault(a => a.AttrType.ToString() == type);
            if (defind != null)
                value = defind.AttrDefind;
            return value;
        }

        /// <summary>
        /// Maps a field name to this instance's value as a string, using current-culture ToString.
        /// Any name not listed returns null.
        /// </summary>
        public string GetAttrValue(string type)
        {
            string value = null;
            switch (type)
            {
                case "LifeLimitScale":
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
                // The key "Penetrate" reports PenetrateScale, not the Penetrate level, so
                // GetAttributeValueStr can show it as a percentage.
                case "Penetrate":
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
            }

            return value;
        }

        /// <summary>
        /// Joins every attrList entry into one line. An entry of the form "Key_Value" carries its
        /// own value, while a bare "Key" takes its value from this instance through GetAttrValue.
        /// For example, ["AttackScale_0.1", "Defend"] with Defend 50 and no definitions gives
        /// "AttackScale+10.00%  Defend +50". The result is null when attrList is null or empty.
        /// </summary>
        public string GetOtherAttributes()
        {
            string str = null;
            if (attrList != null)
            {
                for (int i = 0; i < attrList.Count; i++)
                {
                    string[] attr = null;
                    if (attrList[i].Contains("_"))
                    {
                        // Only the first two pieces of the split are used, so any text after a
                        // second underscore is ignored.
                        attr = attrList[i].Split('_');
                    }
                    else
                    {
                        attr = new string[] { attrList[i], GetAttrValue(attrList[i]) };
                    }
                    string value = GetAttributeDefind(attr[0]);
                    if (string.IsNullOrEmpty(value))
                        value = attr[0];
                    // The first item has no leading separator. Later items are preceded by two
                    // spaces and have a space before the plus sign.
                    if (i != 0)
                        str = str + "  " + value + " +" + GetAttributeValueStr(attr[0], attr[1]);
                    else
                        str = value + "+" + GetAttributeValueStr(attr[0], attr[1]);
                }
            }

            return str;
        }

        /// <summary>
        /// Formats one value by attribute key. Fraction keys become percentages with two decimals,
        /// count-like keys are shown as is, and any key not listed yields null.
        /// </summary>
        public string GetAttributeValueStr(string type, object value)
        {
            string valueText = null;
            switch (type)
            {
                case "LifeLimitScale":
                case "AttackScale":
                case "DefendScale":
                case "CriticalStrikeOdds":
                case "SwordDamageAdd":
                case "BlowDamageAdd":
                case "EnergyDamageAdd":
                case "SwordDamageDerate":
                case "BlowDamageDerate":
                case "EnergyDamageDerate":
                case "ChaosDamageAdd":
                case "ChaosDamageDerate":
                case "MoveSpeed":
                case "Penetrate":
                case "Critical":
                    // value.ToString() is parsed with the current culture, so the stored fraction
                    // must use that culture's decimal mark. For example, 0.15 gives "15.00%".
                    double fraction = double.Parse(value.ToString());
                    valueText = (fraction * 100).ToString("F2") + "%";
                    break;
                case "Tolerance":
                case "LifeRevertSpeed":
                case "EnergyRevertSpeed":
                case "Sunder":
                case "Attack":
                case "Defend":
                case "LifeLimit":
                    valueText = value.ToString();
                    break;
                case "ArmorType":
                    // Under the "CH" language the enum name is swapped for a Chinese label. A
                    // string matching none of the three names leaves valueText null, and the
                    // (string) casts require value to be a string here.
                    if (LGame.CurrentLanguage == "CH")
                    {
                        if ((string)value == ArmorType.Body.ToString())
                        {
                            valueText = "生物";
                        }
                        else if ((string)value == ArmorType.Armor.ToString())
                        {
                            valueText = "装甲";
                        }
                        else if ((string)value == ArmorType.Shield.ToString())
                        {
                            valueText = "护盾";
                        }
                    }
                    else
                        valueText = value.ToString();
                    break;
            }

            return valueText;
        }
    }
}
