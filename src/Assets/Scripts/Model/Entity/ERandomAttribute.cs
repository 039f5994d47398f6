/*
 * Holds one random-attribute row with three tier values, and formats an attribute value as display
 * text based on the row's AttributeName. GetAttributeValue picks the format from the enum name:
 * scale and rate attributes become percentages, flat attributes are shown as given, and ArmorType
 * gets Chinese labels when the current language is CH.
 */
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    public class ERandomAttribute : EBase
    {
        public ERandomAttribute()
        {
        }

        public int ID { get; set; }

        public string Tag { get; set; }

        public RandomAttributeType AttributeName { get; set; }

        public EquipmentType Part { get; set; }

        public float OrdinaryValue { get; set; }

        public float RareValue { get; set; }

        public float LegendValue { get; set; }

        /// <summary>
        /// 转换属性数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetAttributeValue(object value)
        {
            string val = null;
            // Concatenating with string.Empty yields the enum member's name, so each case label
            // must match a member name exactly. A name with no case leaves val null, and the
            // method returns null.
            switch (string.Empty + this.AttributeName)
            {
                case "LifeLimitScale":          //生命上限加成系数
                case "AttackScale":             //攻击力加成系数
                case "DefendScale":             //防御力加成系数

                case "CriticalStrikeOdds":      //暴击概率提升
                case "SwordDamageAdd":          //切割伤害加成
                case "BlowDamageAdd":           //打击伤害加成
                case "EnergyDamageAdd":         //能量伤害加成
                case "SwordDamageDerate":       //切割伤害减免
                case "BlowDamageDerate":        //打击伤害减免
                case "EnergyDamageDerate":      //能量伤害减免
                case "ChaosDamageAdd":          //混乱伤害加成
                case "ChaosDamageDerate":       //混乱伤害减免
                case "MoveSpeed":               //移动速度
                case "Penetrate":               //护甲穿透
                case "Critical":                //暴击倍率
                    // Parses the value's string form and scales it to a percent with two decimals:
                    // 0.125 gives "12.50%". Text that does not parse as a double throws.
                    val = ((double.Parse(value.ToString())) * 100).ToString("F2") + "%";
                    break;
                case "Tolerance":               //耐久度
                case "LifeRevertSpeed":         //生命回复速度
                case "EnergyRevertSpeed":        //能量回复速度
                case "Sunder":                  //护甲削减量
                case "Attack":                  //攻击力
                case "Defend":                  //防御力
                case "LifeLimit":               //生命上限      
                    val = value.ToString();
                    break;
                case "ArmorType":           //护甲类型           
                    // In CH the value is cast to string and compared with the ArmorType member
                    // names, so it must be a string here. Any name other than Body, Armor or
                    // Shield returns null.
                    if (LGame.CurrentLanguage == "CH")
                    {
                        if ((string)value == ArmorType.Body.ToString())
                        {
                            return val = "生物";
                        }
                        if ((string)value == ArmorType.Armor.ToString())
                        {
                            return val = "装甲";
                        }
                        if ((string)value == ArmorType.Shield.ToString())
                        {
                            return val = "护盾";
                        }
                        return val;
                    }
                    else {
                        // Outside CH the armor type is shown as its own text, untranslated.
                        val = value.ToString();
                        break;
                    }
            }
            return val;
        }
    }
}
