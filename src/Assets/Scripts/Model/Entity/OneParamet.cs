/*
 * Describes one configurable parameter (field name, display name, type name, default and
 * description) and turns raw text into a typed value. GetParametValue picks a parser from the type
 * string. It handles scalars, '*'-separated Vector3 triples and '|'-separated lists whose items
 * are '*'-separated fields. A null input or a failed conversion falls back to the supplied
 * default, and an exception is logged before that fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 参数文件单个配置参数内容。
    /// </summary>
    public class OneParamet
    {
        // Methods
        public OneParamet()
        {
        }

        // Properties
        /// <summary>
        /// COM字段。
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// 字段名在Inspector面板中显示的信息。
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 字段类型。
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 字段的默认值。当字段的值在指定类型下为空或NULL时要获取的值，如果指定类型无法支持此属性，则返回值应该为(Null)。
        /// </summary>
        public string DefaultValue { get; set; }
        /// <summary>
        /// 字段描述。
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// type must be one of the exact lower-case names in the switch. Any other name matches no
        /// case, so the method returns null, not def, for a non-null attValue.
        /// </summary>
        public static object GetParametValue(object attValue, string type, object def)
        {
            // A null input skips conversion entirely, so def is returned exactly as passed, even
            // for the list types.
            if (attValue == null)
            {
                // Property not set.
                return def;
            }

            object value = null;
            try
            {
                string attValueStr = attValue.ToString();
                switch (type)
                {
                    // Parses with the current culture, so "12" gives 12. "abc" falls back to def
                    // parsed as an int. A def that is null or not an integer throws into the
                    // catch, which then returns def unconverted.
                    case ("int"): // 通过字符转换方式读取整数
                        {
                            int intValue = 0;
                            bool isInt = Int32.TryParse(attValueStr, out intValue);
                            if (!isInt)
                            {
                                intValue = Int32.Parse(def.ToString());
                            }
                            value = intValue;
                        }
                        break;
                    case ("float"):
                        {
                            // With AllowThousands, "1,234.5" reads as 1234.5.
                            float floatValue = 0.0f;
                            // Config text is parsed with the invariant culture, so the decimal
                            // separator is always '.'.
                            bool isFloat = float.TryParse(attValueStr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatValue);
                            // A failed parse falls back to def, which float.Parse reads with the
                            // current culture rather than the invariant one.
                            if (!isFloat)
                            {
                                floatValue = float.Parse(def.ToString());
                            }
                            value = floatValue;
                        }
                        break;
                    // There is no TryParse here: bad text throws, and the catch returns def as
                    // passed.
                    case ("double"):
                        value = Double.Parse(attValueStr, CultureInfo.InvariantCulture);
                        break;
                    case ("string"):
                        // Only null or empty text falls back; whitespace such as " " is kept as it
                        // is.
                        if (String.IsNullOrEmpty(attValueStr))
                        {
                            value = def;
                        }
                        else
                        {
                            value = attValueStr;
                        }
                        break;
                    case ("bool"):
                        {
                            bool boolValue = false;
                            // Boolean.TryParse accepts "true" or "false" in any letter case but
                            // not "1" or "0", which fall back to def.
                            bool isBool = Boolean.TryParse(attValueStr, out boolValue);
                            if (!isBool)
                            {
                                boolValue = Boolean.Parse(def.ToString());
                            }
                            value = boolValue;
                        }
                        break;
                    case ("vector3"):
                        // Expects "x*y*z", so "0*2.2*0" becomes (0, 2.2, 0). Any other piece count
                        // gives Vector3.zero, while three pieces holding a non-number throw and
                        // yield def.
                        string[] valueArr = attValueStr.Split('*');
                        if (valueArr.Length == 3)
                        {
                            value = new Vector3(float.Parse(valueArr[0], CultureInfo.InvariantCulture), float.Parse(valueArr[1], CultureInfo.InvariantCulture), float.Parse(valueArr[2], CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            value = Vector3.zero;
                        }
                        break;
                    case ("list<string>"):
                        {
                            // "a|b" gives ["a", "b"]. Empty pieces are kept, so an empty string
                            // gives a one-element list holding "".
                            value = attValueStr.Split('|').ToList();
                        }
                        break;
                    case ("list<skill>"):
                        {
                            List<NPCSkillCommands> commands = new List<NPCSkillCommands>();
                            var tempList = attValueStr.Split('|').ToList();
                            // Each non-empty piece needs at least seven '*'-separated fields:
                            // command, next-skill delay, min and max attack distance, a low and a
                            // high bound for attack height, and the IsNormal flag. Fewer fields
                            // throw and make the whole result def.
                            for (int i = 0; i < tempList.Count; i++)
                            {
                                string tempValue = tempList[i];
                                // Skipping empty pieces lets a trailing or doubled '|' pass
                                // without error.
                                if (string.IsNullOrEmpty(tempValue))
                                {
                                    continue;
                                }
                                var temps = tempValue.Split('*');

                                // AttackHeight is drawn once here with UnityEngine.Random.Range
                                // between the two bounds, so the same text parsed twice can give
                                // different heights.
                                var command = new NPCSkillCommands
                                {
                                    SkillCommand = temps[0],
                                    NextSkillDelayTime = float.Parse(temps[1], CultureInfo.InvariantCulture),
                                    MinAttackDistance = float.Parse(temps[2], CultureInfo.InvariantCulture),
                                    MaxAttackDistance = float.Parse(temps[3], CultureInfo.InvariantCulture),
                                    AttackHeight = UnityEngine.Random.Range(float.Parse(temps[4], CultureInfo.InvariantCulture),float.Parse(temps[5], CultureInfo.InvariantCulture)),
                                    IsNormal = bool.Parse(temps[6]),
                                };

                                // The eighth field is optional; without it IsPrior keeps its
                                // default.
                                if(temps.Length>7)
                                    command.IsPrior = bool.Parse(temps[7]);
                                

                                commands.Add(command);
                            }
                            value = commands;
                        }
                        break;
                    case ("list<vector3>"):
                        {
                            List<Vector3> vectors = new List<Vector3>();
                            // An empty string returns an empty list straight away, before the
                            // split.
                            if (string.IsNullOrEmpty(attValueStr))
                            {
                                return vectors;
                            }
                            var tempList = attValueStr.Split('|').ToList();
                            for (int i = 0; i < tempList.Count; i++)
                            {
                                string tempValue = tempList[i];
                                if (string.IsNullOrEmpty(tempValue))
                                {
                                    continue;
                                }
                                var temps = tempValue.Split('*');
                                // Each piece must hold at least three numbers, read as x, y and z;
                                // extra fields are ignored.
                                vectors.Add(new Vector3(float.Parse(temps[0], CultureInfo.InvariantCulture), float.Parse(temps[1], CultureInfo.InvariantCulture), float.Parse(temps[2], CultureInfo.InvariantCulture)));
                            }
                            value = vectors;
                        }
                        break;
                    case ("list<keyvalue>"):
                        {
                            List<KeyValue> keyValues = new List<KeyValue>();
                            var tempList = attValueStr.Split('|').ToList();
                            for (int i = 0; i < tempList.Count; i++)
                            {
                                string tempValue = tempList[i];
                                if (string.IsNullOrEmpty(tempValue))
                                {
                                    continue;
                                }
                                var temps = tempValue.Split('*');
                                // Each piece needs a key and a value, as in "k*v". A piece without
                                // '*' throws, and the whole list becomes def.
                                keyValues.Add(new KeyValue { Key = temps[0], Value = temps[1] });
                            }
                            value = keyValues;
                        }
                        break;
                    case ("list<autoopendoor>"):
                        {
                            List<AutoOpenDoor> openDoors = new List<AutoOpenDoor>();
                            var tempList = attValueStr.Split('|').ToList();
                            for (int i = 0; i < tempList.Count; i++)
                            {
                                string tempValue = tempList[i];
                                if (string.IsNullOrEmpty(tempValue))
                                {
                                    continue;
                                }
                                var temps = tempValue.Split('*');
                                // Piece layout is "name*switchStep*doorStep", with both steps read
                                // as integers by Convert.ToInt32.
                                openDoors.Add(new AutoOpenDoor { SwitchName= temps[0], SwitchStep = Convert.ToInt32( temps[1]), DoorStep = Convert.ToInt32(temps[2]) });
                            }
                            value = openDoors;
                        }
                        break;
                    case ("list<fightactionstep>"):
                        {
                            List<FightActionStep> fightActionSteps = new List<FightActionStep>();
                            var tempList = attValueStr.Split('|').ToList();
                            for (int i = 0; i < tempList.Count; i++)
                            {
                                string tempValue = tempList[i];
                                if (string.IsNullOrEmpty(tempValue))
                                {
                                    continue;
                                }
                                // Piece layout is
                                // "minHP*maxHP*beforeFightMotion*fightActionModel"; only the two
                                // HP bounds are numeric.
                                var temps = tempValue.Split('*');
                                FightActionStep newFightActionStep = new FightActionStep();
                                newFightActionStep.MinHP = float.Parse(temps[0], CultureInfo.InvariantCulture);
                                newFightActionStep.MaxHP = float.Parse(temps[1], CultureInfo.InvariantCulture);
                                newFightActionStep.BeforeFightMotion = temps[2];
                                newFightActionStep.FightActionModel = temps[3];

                                fightActionSteps.Add(newFightActionStep);
                            }
                            value = fightActionSteps;
                        }
                        break;
                }
            }
            catch (System.Exception e)
            {
                // A failure in any branch lands here, so one bad list item discards every good
                // item parsed before it.
                Debug.Log(attValue + " GetParametValue 转换到"+type+"失败" + e.Message); 
                value = def;
            }
            return value;
        }
    }
}
