/*
 * Manages the current player's inventory: adding picked-up or dropped items, enhancing and
 * breaking down equipment, discarding and using items, and deriving names, counts and colours for
 * display. Public GetProps scales the count by a drop bonus and calls the private GetProps once
 * per unit. That private method creates equipment entries with rolled attributes, stacks other
 * items, or adds gold and mastery directly; the public one then shows a pick-up tag and fires
 * achievements and tasks. IntensifyEquipment relies on ValidateIntensifyParameter for its gold,
 * material and duplicate-affix checks, and logs each material it consumes; DecomposeEquipment
 * replays that log to return materials. Nearly every method reads and writes the IMRole found for
 * LPlayerStatus.CurrentPlayer, so they share its PropsList, EquipmentList and Gold.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/* 物品状态逻辑 */
namespace Assets.Scripts.Model.Logic
{
    /* 玩家背包道具逻辑 */
    public class LPlayerPropsStatus
    {
        /// <summary>
        /// 获取物品 
        /// </summary>
        /// <param name="propsID">道具ID</param>
        /// <param name="isNotInit">是否初始化</param>
        /// <param name="attribute">随机属性</param>
        /// <param name="propNum">道具个数</param>
        public static void GetProps(int propsID,int propNum=1,bool isNotInit = true,QualityType quality=QualityType.Ordinary,IMRoleAttribute attribute=null,int level=0,bool isDrop=false)
        {
            // The scene object is needed for the drop-bonus lookup and for the status trigger
            // fired on useless items further down.
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            // 获取玩家数据
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            // Gold and mastery are snapshotted before anything is added because each unit adds a
            // random amount inside the private GetProps; the tag later shows the difference, not a
            // precomputed sum.
            double goldBefore = role.Gold;
            double masteryBefore = role.MasteryNum;
            // 获得道具
            EProps props = LBase.Get<EProps>(propsID);

            // 物品爆率
            float percent = 0;
            // The bonus only applies to drops, and gold is queried with a different flag from
            // every other item type, so gold and item drop bonuses can differ.
            if (isDrop)
            {
                // Gold uses the true flag; every other type, including mastery, uses false.
                if (props.Type == PropsType.Gold)
                {
                    percent = Status.TriggerDropPropNumPercent(player, true);
                }
                else
                {
                    percent = Status.TriggerDropPropNumPercent(player, false);
                }
            }
            // The bonus is truncated to an int before being added, so small counts may gain
            // nothing. For example propNum 3 with percent 0.5 gives 3 + 1 = 4, while propNum 1
            // with percent 0.5 gives 1 + 0 = 1.
            propNum += (int)(propNum * percent);

         
            // Units are added one by one, so every equipment unit becomes its own bag entry and,
            // when attribute is null, gets its own attribute roll.
            for (int i = 0;i<propNum;i++)
            {
                GetProps(role, propsID, quality, isNotInit, attribute, level);
            }

            // 实时获取道具提示
            if (isNotInit)
            {
                // Everything in this block runs only when isNotInit is true. Passing false adds
                // the items with no tag, sound, guide or equipment/book achievement, but the
                // useless-item and task steps below still run.
                if (props.Type == PropsType.Gold)
                {
                    // Ceiling rounds fractional gold up for display, so a gain of 12.3 is shown as
                    // "13".
                    double stone = (role.Gold - goldBefore);
                    String stoneSti = System.Math.Ceiling(stone).ToString();
                    // Only the language code "CH" gets the first label; every other language gets
                    // the second.
                    if (LGame.CurrentLanguage=="CH")
                    {
                        EventProcessor.ShowPickPropTag("晶石币 +" + stoneSti, props, QualityType.Ordinary);
                    }
                    else
                    {
                        EventProcessor.ShowPickPropTag("Moedas +" + stoneSti, props, QualityType.Ordinary);
                    }
                    // Each pick-up sound is played at the gate camera position pushed 9 units
                    // along z, the same offset used by all the other sounds in this class.
                    Sound.PlaySoundEffect("pickprops", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9));
                }
                else if (props.Type == PropsType.Mastery)
                {
                    // Unlike gold, the mastery gain is not rounded, so it is shown in the double's
                    // default text form.
                    double masteryNum = role.MasteryNum - masteryBefore;
                    
                    if (LGame.CurrentLanguage=="CH")
                    {
                        EventProcessor.ShowPickPropTag("技能点 +" + masteryNum, props, QualityType.Ordinary);
                    }
                    else
                    {
                        EventProcessor.ShowPickPropTag("Mastery +" + masteryNum, props, QualityType.Ordinary);
                    }
                    Sound.PlaySoundEffect("pickprops", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9));
                }
                else if (props.Type == PropsType.HPLimit)
                {
                    // The HP-limit bonus is applied here, once per call and regardless of propNum,
                    // and only when isNotInit is true; the per-unit loop above does not apply it.
                    role.OtherAddHPLimit += props.AddHPLimit;
                    CharInstanceModel charInstanceModel = LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>();
                    // The fight attribute is rebuilt right after the limit change so that the new
                    // maximum takes effect at once.
                    role.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(role, charInstanceModel, 0);

                    // The label comes from the localisation table rather than from the
                    // per-language branch used for gold and mastery.
                    EventProcessor.ShowPickPropTag(LOtherLanguageInfo.GetValue("GetHPLimit")+"  +" + props.AddHPLimit, props, QualityType.Ordinary);
                    Sound.PlaySoundEffect("pickprops", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9));
                }
                else
                {
                    // Both equipment and books report an achievement. Their first-time guides are
                    // suppressed while LGame.InDrama is set; the achievements are not.
                    if (props.Type == PropsType.Equipment)
                    {
                        // The equipment achievement passes the item's ID as its value.
                        LAchievement.DoAchievement(AchievementType.GetEquipment, props.ID);                      
                        if (!LGame.InDrama)
                        {
                            LGuide.Guide("FirstGetEquipment", LOtherLanguageInfo.GetValue("FirstGetEquipment"), 1f);
                        }
                    }
                    if (props.Type == PropsType.Book)
                    {
                        // The book achievement passes a count of 1 and the ID as text, once per
                        // call even if several books were added.
                        LAchievement.DoAchievement(AchievementType.GetBookNum, 1,0,props.ID.ToString());
                        if (!LGame.InDrama)
                        {
                            LGuide.Guide("FirstGetBook", LOtherLanguageInfo.GetValue("FirstGetBook"), 1f);
                        }
                    }
                    // Usable items of the plain Props type show their guide without the drama
                    // check the two branches above apply.
                    if (props.Type == PropsType.Props && props.CanUse)
                    {
                        LGuide.Guide("FirstGetBurnsProps", LOtherLanguageInfo.GetValue("FirstGetBurnsProps"), 1f);
                    }
                    // The tag shows propNum after the drop bonus. It uses the caller's quality,
                    // not any quality the private GetProps forced through IsIngoreQuailty.
                    EventProcessor.ShowPickPropTag(props.Name + "  +" + propNum, props, quality);
                    Sound.PlaySoundEffect("pickprops", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9));
                }
            }

            // 判断物是否是无用品
            if (props.IsUseless)
            {
                // Useless items count once per call toward their achievement, whatever propNum
                // was, and fire the player's material status trigger.
                LAchievement.DoAchievement(AchievementType.GetUselessPropsNum, 1,props.ID);
                Status.RoleStatusTrigger(player, StatusFuncType.MaterialTrigger);
            }

            // 触发玩家任务
            TaskContext context = new TaskContext();
            // A task sweep with an empty context runs after every call, including silent ones
            // where isNotInit is false.
            LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.GetProps);
        }

        public static void PickEquipment(int propsID,string type,int num=1)
        {
            // The quality name is parsed by Enum.Parse with case sensitivity, so a name that
            // matches no QualityType member throws ArgumentException before any item is added.
            GetProps(propsID, num, true, (QualityType)System.Enum.Parse(typeof(QualityType), type));
        }

        /// <summary>
        /// 强化装备
        /// </summary>
        /// <param name="materialID">材料名</param>
        public static void IntensifyEquipment(bool isInBody,IMRoleProps roleProps,IMRoleEquipment roleEquipment,int materialID)
        {
            // 验证参数的合法性
            bool isCanIntensify = ValidateIntensifyParameter(isInBody, roleProps, roleEquipment, materialID);
            // All checks on gold, material count, level cap and duplicate affixes live in
            // ValidateIntensifyParameter. On failure only the invalid-click sound plays and
            // nothing is changed.
            if(!isCanIntensify)
            {
                Sound.PlaySoundEffect("UI_Click-invalid", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9), true, "SoundClips/UISoundClips/");
                return;
            }

            // 初始化数据
            int propId = 0;
            // isInBody chooses the source: the equipped entry roleEquipment or the bag entry
            // roleProps. Every later read and write follows the same flag, so the unused parameter
            // may be null.
            int level = 0;
            IMRoleAttribute attribute;
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            if (isInBody)
            {
                propId = roleEquipment.PropsID;
                level = roleEquipment.Level;
                // The stat increments below are applied to this attribute object; at levels 1, 4
                // and 7 a recombined attribute is also assigned back to the entry explicitly.
                attribute = roleEquipment.Attribute;
            }
            else
            {
                propId = roleProps.PropID;
                level = roleProps.Level;
                attribute = roleProps.Attribute;
            }
            
            EProps equipment = LBase.Get<EProps>(propId);
            // This is the item's base fight attribute, the first row owned by the equipment with
            // type Props. Weapon and body increments are fractions of these base values.
            EPropsFightAttribute equipmentAttribute = LBase.ListAll<EPropsFightAttribute>().FirstOrDefault(c => c.OwnerID == equipment.ID && c.Type == ModelType.Props);
            // The chosen material's definition; its ID is what gets logged and what seeds the
            // affix pool.
            EProps material = LBase.Get<EProps>(materialID);

            // 增加强化等级
            int addLevel = level + 1;
            // 等级上限验证
            if (addLevel > 7)
            {
                // This is a second guard for the cap: level 7 gives addLevel 8 and is rejected
                // here, and validation has already rejected level 7.
                Sound.PlaySoundEffect("UI_Click-invalid", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9), true, "SoundClips/UISoundClips/");
                return;
            }
            // 金币判断  金币公式
            float goldBase = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
            float goldZeng = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
            float goldNumInMap = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
            // Cost of the next level is SellPrice × base × levelFactor^addLevel × (1 +
            // qualityFactor)^((int)Quality − 1). For example, SellPrice 100, base 0.5, level
            // factor 1.2, addLevel 2, quality factor 0.1 and a quality value of 2 give 100 × 0.5 ×
            // 1.44 × 1.1 = 79.2.
            double needGold = equipment.SellPrice * goldBase * Mathf.Pow(goldZeng, addLevel) * Mathf.Pow(1 + goldNumInMap, (int)equipment.Quality - 1);
            // 材料判断
            int materialNum = 2 * addLevel;  // 消耗材料数量
            // 获得还能消耗多少材料
            int materialNumNow = role.PropsList.Where(c => c.PropID == materialID).Sum(c => c.Num);
            

            // 属性加成计算
            if (equipment.EquippedPart == EquipmentType.Weapon)
            {
                // Each level adds a seventh of the base attack, rounded, plus 0.01 critical odds.
                // Base Attack 20 adds RoundToInt(2.857) = 3 per level.
                attribute.Attack += Mathf.RoundToInt(equipmentAttribute.Attack * 1 / 7f);
                attribute.CriticalStrikeOdds += 0.01f;
            }
            else if (equipment.EquippedPart == EquipmentType.Body) {
                // Body armour gains 30% of base life limit and 30% of base defence plus 2, both
                // truncated. Base LifeLimit 100 and Defend 15 add 30 and 4 + 2 = 6.
                attribute.LifeLimit += (int)(equipmentAttribute.LifeLimit * 0.3f);
                attribute.Defend += (int)(equipmentAttribute.Defend * 0.3f)+2;
            }
            else if(equipment.EquippedPart==EquipmentType.Boots)
            {
                // Boots gain a flat 4 defence that does not depend on the base row.
                attribute.Defend += 4;
            }

            // 计算额外属性加成
            ERandomAttribute randomAttribute = null;
            // An extra affix is rolled only on reaching levels 1, 4 and 7; every other level
            // clears the EnhanceCtr info line instead.
            switch (addLevel)
            {
                case 1:
                case 4:
                case 7:
                    //从材料里面随机获取属性
                    List<IMIntensifyMaterial> materialLogList = new List<IMIntensifyMaterial>();
                    if (isInBody)
                    {
                        // The pool is rebuilt from earlier enhancement logs. A logged material is
                        // skipped when its affix name is already in IntensifyLevelMaterialLog, so
                        // an affix granted once cannot be rolled again for this item.
                        for (int i = 0; i < roleEquipment.IntensifyMaterialLog.Count; i++)
                        {
                            ERandomAttribute materialAtt = GetPropsRandomAttribute(equipment, roleEquipment.IntensifyMaterialLog[i].MaterialID);
                            if (roleEquipment.IntensifyLevelMaterialLog.Contains(materialAtt.AttributeName.ToString()))
                            {
                                continue;
                            }
                            materialLogList.Add(roleEquipment.IntensifyMaterialLog[i]);
                        }
                    }
                    else
                    {
                        // Same filtering for a bag entry, reading roleProps' logs instead.
                        for (int i = 0; i < roleProps.IntensifyMaterialLog.Count; i++)
                        {
                            ERandomAttribute materialAtt = GetPropsRandomAttribute(equipment, roleProps.IntensifyMaterialLog[i].MaterialID);
                            if (roleProps.IntensifyLevelMaterialLog.Contains(materialAtt.AttributeName.ToString()))
                            {
                                continue;
                            }
                            materialLogList.Add(roleProps.IntensifyMaterialLog[i]);
                        }
                    }

                    // Each kept log adds its MaterialID once per unit consumed, so the chance is
                    // weighted by how much of each material went in. Logs A with Num 2 and B with
                    // Num 4 give [A, A, B, B, B, B].
                    List<int> materialRandList = new List<int>();
                    foreach (IMIntensifyMaterial materialLog in materialLogList)
                    {
                        for (int i = 0; i < materialLog.Num; i++)
                        {
                            materialRandList.Add(materialLog.MaterialID);
                        }
                    }

                    //在材料里再次增加当前消耗的材料
                    if (isInBody)
                    {
                        // The material being spent now joins the pool with materialNum copies,
                        // unless its affix is already taken. Reaching level 4 adds 2 × 4 = 8
                        // copies.
                        ERandomAttribute materialAtt = GetPropsRandomAttribute(equipment, material.ID);
                        if (!roleEquipment.IntensifyLevelMaterialLog.Contains(materialAtt.AttributeName.ToString()))
                        {
                            for (int i = 0; i < materialNum; i++)
                            {
                                materialRandList.Add(material.ID);
                            }
                        }
                    }
                    else
                    {
                        ERandomAttribute materialAtt = GetPropsRandomAttribute(equipment, material.ID);
                        if (!roleProps.IntensifyLevelMaterialLog.Contains(materialAtt.AttributeName.ToString()))
                        {
                            for (int i = 0; i < materialNum; i++)
                            {
                                materialRandList.Add(material.ID);
                            }
                        }
                    }

                    //乱序后随机进行属性加成
                    List<int> materialOrderList = GetRandomList(materialRandList);
                    // 随机材料叠加
                    int rand = UnityEngine.Random.Range(0, materialOrderList.Count);
                    // UnityEngine.Random.Range with int bounds excludes the maximum, so any index
                    // of the shuffled pool can be chosen. Indexing requires the pool to be
                    // non-empty.
                    int materialIDNow = materialOrderList[rand];
                    EProps materialNow = LBase.Get<EProps>(materialIDNow);
                    // This starts as an empty attribute and receives only the rolled affix's
                    // value.
                    EFightRoleAttribute attributeAdd = new EFightRoleAttribute();

                    //获取随机属性类对象
                    if (equipment.EquippedPart == EquipmentType.Weapon)
                    {
                        // The affix row depends on the equipment's part. For a part other than
                        // weapon, body or boots, randomAttribute stays null.
                        randomAttribute = LBase.Get<ERandomAttribute>(materialNow.WeaponIntensify);
                    }
                    else if (equipment.EquippedPart == EquipmentType.Body)
                    {
                        randomAttribute = LBase.Get<ERandomAttribute>(materialNow.ClothesIntensify);
                    }
                    else if (equipment.EquippedPart == EquipmentType.Boots)
                    {
                        randomAttribute = LBase.Get<ERandomAttribute>(materialNow.BootsIntensify);
                    }
                    //进行强化日志记录
                    if (isInBody)
                    {
                        // The rolled affix name is recorded so the filtering above excludes it at
                        // the next affix level.
                        roleEquipment.IntensifyLevelMaterialLog.Add(randomAttribute.AttributeName.ToString());
                    }
                    else
                    {
                        roleProps.IntensifyLevelMaterialLog.Add(randomAttribute.AttributeName.ToString());
                    }

                    // 附加属性运算
                    SetAttachAttribute(equipment, randomAttribute, ref attributeAdd);

                    //设置额外属性值
                    float addValues = 0f;
                    // The value here is picked from the entry's own quality, and any quality other
                    // than Legend or Ordinary takes RareValue. SetAttachAttribute above picks its
                    // value from the definition's quality instead.
                    if (randomAttribute != null)
                    {
                        if (isInBody)
                        {
                            if (roleEquipment.Quality == QualityType.Legend)
                            {
                                addValues = randomAttribute.LegendValue;
                            }
                            else if (roleEquipment.Quality == QualityType.Ordinary)
                            {
                                addValues = randomAttribute.OrdinaryValue;
                            }
                            else
                            {
                                addValues = randomAttribute.RareValue;
                            }
                        }
                        else
                        {
                            if (roleProps.quality == QualityType.Legend)
                            {
                                addValues = randomAttribute.LegendValue;
                            }
                            else if (roleProps.quality == QualityType.Ordinary)
                            {
                                addValues = randomAttribute.OrdinaryValue;
                            }
                            else
                            {
                                addValues = randomAttribute.RareValue;
                            }
                        }
                        // The UI line joins the attribute's display name with the formatted value.
                        // It goes to the first EnhanceCtr that FindObjectOfType returns.
                        UnityEngine.Object.FindObjectOfType<EnhanceCtr>().SetInfo(attribute.GetAttributeDefind(randomAttribute.AttributeName.ToString()) + " +" + randomAttribute.GetAttributeValue(addValues));
                    }

                    // Adds a "name_value" entry, such as "Attack_5", to the attribute's history
                    // list.
                    AddAttrList(attribute, equipment.EquippedPart, randomAttribute.AttributeName.ToString(), addValues);

                    // 保留历史附加的词条属性值
                    List<string> attrList = attribute.attrList;

                    // The entity form is added to the affix-only attribute, which merges the base
                    // increments already applied with the rolled affix into one attribute. That
                    // result replaces the entry's attribute.
                    attribute = (attribute.ConvertToEntity() + attributeAdd).ConvertToStatus();
                    attribute.attrList = attrList;// 保留历史附加的词条
                    if (isInBody)
                    {
                        // The merged attribute is stored back on whichever entry is being
                        // enhanced.
                        roleEquipment.Attribute = attribute;
                    }
                    else
                    {
                        roleProps.Attribute = attribute;
                    }
                    break;
                default:
                    // SetInfo(null) tells the enhancement UI that this level produced no affix.
                    UnityEngine.Object.FindObjectOfType<EnhanceCtr>().SetInfo(null);
                    break;
            }

            // 扣除金币
            role.Gold -= needGold;
            // 扣除材料 (需要更严谨)
            int costMaterialNum = materialNum;
            // Materials are taken from the first matching stack each pass. With 6 needed and
            // stacks of 4 and 5, the 4-stack is removed (2 still needed) and the 5-stack drops to
            // 3. A stack holding exactly the remaining amount is removed rather than left at zero.
            while (costMaterialNum > 0)
            {
                IMRoleProps materialProps = role.PropsList.FirstOrDefault(c => c.PropID == materialID);
                // The loop stops if no matching stack remains; validation has already checked that
                // the stacks hold at least materialNum in total.
                if (materialProps == null)
                {
                    break;
                }
                if (materialProps.Num > costMaterialNum)
                {
                    materialProps.Num -= costMaterialNum;
                    costMaterialNum = 0;
                }
                else
                {
                    costMaterialNum -= materialProps.Num;
                    role.PropsList.Remove(materialProps);
                }
            }

            // 增加强化等级
            if (isInBody)
            {
                // The new level is stored only after gold and materials are taken.
                roleEquipment.Level = addLevel;
            }
            else
            {
                roleProps.Level = addLevel;
            }
            //记录使用过的材料
            if (isInBody)
            {
                // The log keeps the material ID, the amount consumed and the affix name (empty at
                // non-affix levels). DecomposeEquipment returns materials from it, and the
                // validator's duplicate-affix check reads it.
                roleEquipment.IntensifyMaterialLog.Add(new IMIntensifyMaterial { MaterialID = material.ID, Num = materialNum, AttributeName = (randomAttribute != null ? randomAttribute.AttributeName.ToString() : string.Empty) });
            }
            else
            {
                roleProps.IntensifyMaterialLog.Add(new IMIntensifyMaterial { MaterialID = material.ID, Num = materialNum, AttributeName = (randomAttribute != null ? randomAttribute.AttributeName.ToString() : string.Empty) });
            }
            
            // 附带属性重新计算
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            // The current player's combat stats are recalculated even when the enhanced item is
            // only in the bag.
            CharInstanceModel charInstanceModel = player.GetComponent<CharInstanceModel>();
            charInstanceModel.RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(charInstanceModel.RoleStatus, charInstanceModel);

            // The confirm sound plays only on a completed enhancement; both early returns play the
            // invalid sound.
            Sound.PlaySoundEffect("confirm-window-yes", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9), true, "SoundClips/UISoundClips/");
        }

        /// <summary>
        /// 获取目标装备最末尾的强化材料的词条
        /// </summary>
        /// <param name="equipment"></param>
        /// <param name="materialID"></param>
        /// <returns></returns>
        private static ERandomAttribute GetPropsRandomAttribute(EProps equipment, int materialID)
        {
            // Maps a material to the affix row it grants for the equipment's part, read through
            // the matching intensify ID. It returns null for any other part, and it requires the
            // material ID to resolve to a definition.
            EProps material = LBase.Get<EProps>(materialID);
            ERandomAttribute randomAttribute = null;
            if (equipment.EquippedPart == EquipmentType.Weapon)
            {
                randomAttribute = LBase.Get<ERandomAttribute>(material.WeaponIntensify);
            }
            else if (equipment.EquippedPart == EquipmentType.Body)
            {
                randomAttribute = LBase.Get<ERandomAttribute>(material.ClothesIntensify);
            }
            else if (equipment.EquippedPart == EquipmentType.Boots)
            {
                randomAttribute = LBase.Get<ERandomAttribute>(material.BootsIntensify);
            }
            return randomAttribute;
        }

        // 获取随机数列
        public static List<T> GetRandomList<T>(List<T> inputList)
        {
            // The input is copied into a new working list, so the caller's list is left untouched.
            // Elements are then drawn at random from the shrinking working list until it is empty,
            // giving a reordered list of the same length.
            T[] arys = new T[inputList.Count];
            inputList.CopyTo(arys);
            List<T> remainingItems = new List<T>();
            remainingItems.AddRange(arys);
            List<T> randomPlayList = new List<T>();
            // The seed is only the millisecond field of the current time (0–999), so two calls
            // made in the same millisecond produce the same order.
            System.Random rnd = new System.Random(System.DateTime.Now.Millisecond);
            while (remainingItems.Count > 0) //随机挑选(并删除已经挑选的索引)
            {
                var pickedIndex = rnd.Next(0, remainingItems.Count - 1);
                var pickedItem = remainingItems[pickedIndex];
                // Remove takes out the first equal element, not the element at pickedIndex. With
                // duplicate IDs that is the same value, so the content of the result is unchanged.
                remainingItems.Remove(pickedItem);
                // Each drawn element is appended, so the output always holds as many items as the
                // input.
                randomPlayList.Add(pickedItem);
            }
            return randomPlayList;
        }

        
        /// <summary>
        /// The entry is stored as "name_value" using the float's default text form. The exact same
        /// string is never added twice, but the same name with a different value is.
        /// </summary>
        private static void AddAttrList(IMRoleAttribute fightAttribute,EquipmentType type,string name, float randomNum)
        {
            if (!fightAttribute.attrList.Contains(name + "_" + randomNum))
            {
                fightAttribute.attrList.Add(name + "_" + randomNum);
            }
        }

        /// <summary>
        /// 不添加重复的词条
        /// </summary>
        /// <returns></returns>
        private static bool IsAddAttrList(EquipmentType type,string name)
        {
            // Returns false for the stats each part already has by default, so they are not listed
            // as extra affixes: weapon Attack/Sunder/CriticalStrikeOdds, body
            // LifeLimit/Defend/LifeRevertSpeed, boots Defend/EnergyRevertSpeed. It returns true
            // for every other name and for any other part.
            if(type == EquipmentType.Weapon)
            {
                if(name == RandomAttributeType.Attack.ToString()
                    || name == RandomAttributeType.Sunder.ToString()
                    || name == RandomAttributeType.CriticalStrikeOdds.ToString())
                {
                    return false;
                }
            }else if (type == EquipmentType.Body)
            {
                if (name == RandomAttributeType.LifeLimit.ToString()
                    || name == RandomAttributeType.Defend.ToString()
                    || name == RandomAttributeType.LifeRevertSpeed.ToString())
                {
                    return false;
                }
            }
            else if (type == EquipmentType.Boots)
            {
                if (name == RandomAttributeType.Defend.ToString()
                    || name == RandomAttributeType.EnergyRevertSpeed.ToString())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 分解装备
        /// </summary>
        public static bool DecomposeEquipment(bool isInBody,IMRoleProps roleProps,IMRoleEquipment roleEquipment = null)
        {
            // 初始化数据
            int propId = 0;
            int level = 0;
            List<IMIntensifyMaterial> intensifyMaterialLog;
            // For a bag entry, only a single unit (Num 1) that has been enhanced (level above 0)
            // can be broken down. Equipped items skip both checks.
            if (isInBody)
            {
                propId = roleEquipment.PropsID;
                level = roleEquipment.Level;
                intensifyMaterialLog = roleEquipment.IntensifyMaterialLog;
            }
            else
            {
                propId = roleProps.PropID;
                level = roleProps.Level;
                intensifyMaterialLog = roleProps.IntensifyMaterialLog;
                if (roleProps.Num!=1)
                {
                    return false;
                }
                if(level==0)
                {
                    return false;
                }
            }
            EProps propsNow = LBase.Get<EProps>(propId);
            // Only definitions of type Equipment can be decomposed; a missing definition also
            // returns false before anything changes.
            if (propsNow == null || propsNow.Type != PropsType.Equipment)
            {
                return false;
            }

            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);

            // 分解需要的金币 (需要优化)
            float goldBase = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
            float goldZeng = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
            float goldNumInMap = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
            // The fee uses the current level rather than level + 1, so it equals what the last
            // enhancement cost. Using the example figures from IntensifyEquipment, level 2 costs
            // 79.2.
            double needGold = propsNow.SellPrice * goldBase * Mathf.Pow(goldZeng, level) * Mathf.Pow(1 + goldNumInMap, (int)propsNow.Quality - 1);
            // 如果金币不够的话提示
            if (role.Gold < needGold)
            {
                // Not enough gold returns false with nothing deducted or removed.
                return false;
            }
            // 扣除金币
            role.Gold -= needGold;
            //返还材料
            if(intensifyMaterialLog!=null)
            {
                // Each log entry goes back through the public GetProps with default arguments, so
                // every returned material shows its own pick-up tag and fires the task sweep, with
                // no drop bonus.
                foreach(IMIntensifyMaterial material in intensifyMaterialLog)
                {
                    GetProps(material.MaterialID,material.Num);
                }
            }
            //删除装备
            if (isInBody)
            {
                // The enhanced entry is removed before the fresh copy is added, so the player
                // never holds both.
                role.EquipmentList.Remove(roleEquipment);
            }
            else
            {
                role.PropsList.Remove(roleProps);
            }

            // 返还装备(最后返还装备， 需重新计算附加属性)
            if(isInBody)
            {
                // The item comes back as a new level-0 entry with Ordinary quality unless its
                // definition sets IsIngoreQuailty. Its attributes are rolled again because no
                // attribute is passed.
                GetProps(roleEquipment.PropsID, 1);
            }
            else
            {
                GetProps(roleProps.PropID, 1);
            }

            GameObject player = LPlayerStatus.GetCurrentPlayer();
            CharInstanceModel charInstanceModel = player.GetComponent<CharInstanceModel>();
            // Stats are recalculated after the swap so that an item removed from the body stops
            // contributing.
            charInstanceModel.RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(charInstanceModel.RoleStatus, charInstanceModel);

            return true;
        }

        /// <summary>
        ///  查找可以用来强化装备所需的材料
        /// </summary>
        /// <returns></returns>
        public static List<KeyValuePair<IMRoleProps,bool>> ListMaterial(bool isInBody,IMRoleProps roleProps,IMRoleEquipment roleEquipment)
        {
            // Lists bag stacks that can enhance the target, paired with whether enhancing with
            // them would pass validation right now. Callers therefore get both usable and
            // currently unusable materials.
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            List<KeyValuePair<IMRoleProps, bool>> materialList = new List<KeyValuePair<IMRoleProps, bool>>();
            for (int i = 0; i < role.PropsList.Count; i++)
            {
                IMRoleProps materialPropsNow = role.PropsList[i];
                EProps materialNow = LBase.Get<EProps>(materialPropsNow.PropID);
                // Only items of type Props with use type Materials are considered; everything else
                // is skipped before validation runs.
                if (materialNow.Type != PropsType.Props || materialNow.UseType != PropUseType.Materials)
                {
                    continue;
                }
                
                // Validation runs for each stack, so several stacks of the same material appear as
                // separate pairs carrying the same flag.
                bool isHavaEnou = ValidateIntensifyParameter(isInBody,roleProps,roleEquipment,materialPropsNow.PropID);

                // Equipped items are matched by roleEquipment.Type; bag items by their
                // definition's EquippedPart. A material appears only if its intensify ID for that
                // part is non-zero.
                if (isInBody)
                {
                    if (roleEquipment.Type == EquipmentType.Weapon && materialNow.WeaponIntensify != 0)
                    {
                        materialList.Add(new KeyValuePair<IMRoleProps, bool>(materialPropsNow, isHavaEnou));
                    }
                    else if (roleEquipment.Type == EquipmentType.Body && materialNow.ClothesIntensify != 0)
                    {
                        materialList.Add(new KeyValuePair<IMRoleProps, bool>(materialPropsNow, isHavaEnou));
                    }
                    else if (roleEquipment.Type == EquipmentType.Boots && materialNow.BootsIntensify != 0)
                    {
                        materialList.Add(new KeyValuePair<IMRoleProps, bool>(materialPropsNow, isHavaEnou));
                    }
                }
                else
                {
                    EProps equipmentNow = LBase.Get<EProps>(roleProps.PropID);
                    if (equipmentNow.EquippedPart == EquipmentType.Weapon && materialNow.WeaponIntensify != 0)
                    {
                        materialList.Add(new KeyValuePair<IMRoleProps, bool>(materialPropsNow, isHavaEnou));
                    }
                    else if (equipmentNow.EquippedPart == EquipmentType.Body && materialNow.ClothesIntensify != 0)
                    {
                        materialList.Add(new KeyValuePair<IMRoleProps, bool>(materialPropsNow, isHavaEnou));
                    }
                    else if (equipmentNow.EquippedPart == EquipmentType.Boots && materialNow.BootsIntensify != 0)
                    {
                        materialList.Add(new KeyValuePair<IMRoleProps, bool>(materialPropsNow, isHavaEnou));
                    }

                }
            }
            return materialList;
        }

        /// <summary>
        /// 验证强化参数
        /// </summary>
        /// <param name="materialID"></param>
        /// <returns></returns>
        private static bool ValidateIntensifyParameter(bool isInBody,IMRoleProps roleProps,IMRoleEquipment roleEquipment, int materialID)
        {
            // Checks run in a fixed order (bag count, item type, material existence, material fit,
            // level cap, gold, material count, affix duplicate), and the first failure returns
            // false.
            int propId = 0;
            int level = 0;
            List<IMIntensifyMaterial> intensifyMaterialLog;
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            if (isInBody)
            {
                propId = roleEquipment.PropsID;
                level = roleEquipment.Level;
                intensifyMaterialLog = roleEquipment.IntensifyMaterialLog;
            }
            else
            {
                propId = roleProps.PropID;
                level = roleProps.Level;
                intensifyMaterialLog = roleProps.IntensifyMaterialLog;
                // Bag entries must hold exactly one unit, the same rule DecomposeEquipment
                // applies.
                if (roleProps.Num != 1)
                {
                    return false;
                }
            }
            // 验证是否是装备道具
            EProps propsNow = LBase.Get<EProps>(propId);
            if (propsNow == null || propsNow.Type != PropsType.Equipment)
            {
                return false;
            }
            // 验证材料是否存在
            EProps material = LBase.Get<EProps>(materialID);
            if (material == null)
            {
                return false;
            }

            // 验证材料是否是强化材料
            if ((propsNow.EquippedPart == EquipmentType.Weapon && material.WeaponIntensify == 0) ||
                propsNow.EquippedPart == EquipmentType.Body && material.ClothesIntensify == 0 ||
                propsNow.EquippedPart == EquipmentType.Boots && material.BootsIntensify == 0)
            {
                return false;
            }

            
            // 增加强化等级
            int addLevel = level + 1;
            // 等级上限验证
            if (level == 7)
            {
                // 7 is the highest level, so an item already at 7 cannot be enhanced further.
                return false;
            }
            // 金币判断  金币公式
            float goldBase = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
            float goldZeng = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
            float goldNumInMap = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
            // Same formula as IntensifyEquipment, evaluated for the next level.
            double needGold = propsNow.SellPrice * goldBase * Mathf.Pow(goldZeng, addLevel) * Mathf.Pow(1 + goldNumInMap, (int)propsNow.Quality - 1);
            if (role.Gold < needGold)
            {
                return false;
            }
            // 材料判断
            int materialNum = 2 * addLevel;  // 消耗材料数量
            // 获得还能消耗多少材料
            int materialNumNow = role.PropsList.Where(c => c.PropID == materialID).Sum(c => c.Num);
            // The count is summed over every stack of the material, so 3 + 2 across two stacks
            // satisfies a need of 4.
            if (materialNumNow < materialNum)
            {
                return false;
            }

            // 1、4、7级强化额外验证
            switch (addLevel)
            {
                // The affix levels 1, 4 and 7 add one more check: the material's affix must not
                // already appear in the item's log.
                case 1:
                case 4:
                case 7:
                    ERandomAttribute randomAttribute = null;
                    EFightRoleAttribute attributeAdd = new EFightRoleAttribute();

                    //获取随机属性类对象
                    if (propsNow.EquippedPart == EquipmentType.Weapon)
                    {
                        randomAttribute = LBase.Get<ERandomAttribute>(material.WeaponIntensify);
                    }
                    else if (propsNow.EquippedPart == EquipmentType.Body)
                    {
                        randomAttribute = LBase.Get<ERandomAttribute>(material.ClothesIntensify);
                    }
                    else if (propsNow.EquippedPart == EquipmentType.Boots)
                    {
                        randomAttribute = LBase.Get<ERandomAttribute>(material.BootsIntensify);
                    }

                    //确认该额外属性还可以被添加
                    int attributeAlreadyAdd = intensifyMaterialLog.Where(c => c.AttributeName == randomAttribute.AttributeName.ToString()).Count();
                    // Log entries from non-affix levels carry an empty AttributeName and never
                    // match, so only earlier affix rolls block a material.
                    if (attributeAlreadyAdd >= 1)
                    {
                        return false;
                    }

                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// 初始化道具数据
        /// </summary>
        /// <param name="role"></param>
        /// <param name="propsID"></param>
        /// <param name="quality"></param>
        /// <param name="isNotInit"></param>
        /// <param name="attribute"></param>
        private static void GetProps(IMRole role, int propsID, QualityType quality, bool isNotInit,IMRoleAttribute attribute,int level)
        {
            // Adds a single unit. Equipment always becomes a new entry, gold and mastery go
            // straight into the role's totals, and anything else stacks.
            EProps props = LBase.Get<EProps>(propsID);
            // 获得装备
            if (props.Type == PropsType.Equipment)
            {
                // IsIngoreQuailty replaces the requested quality with the definition's own
                // quality.
                if(props.IsIngoreQuailty)
                {
                    quality = props.Quality;
                }
                // Equipment never stacks: each unit is its own entry with Num 1, inserted at index
                // 0 so the newest item is listed first.
                IMRoleProps propsStatus = new IMRoleProps
                {
                    PropID = propsID,
                    IsNew = true,
                    Num = 1,
                    GetTime = DateTime.Now,
                    quality = quality,
                    Level = level,
                };
                propsStatus.Attribute = attribute;
                if (propsStatus.Attribute == null)
                {
                    // A random roll happens only when the caller supplies no attribute.
                    propsStatus.Attribute = EquipmentRandomAttribute(role, propsStatus).ConvertToStatus();
                }
                role.PropsList.Insert(0, propsStatus);
            }
            else if (props.Type == PropsType.Gold)   //获得金币
            {
                // Random.Range with int bounds excludes its maximum, so the + 1 makes BornMaxGold
                // reachable: bounds 10 and 20 yield 10 through 20.
                int gold = UnityEngine.Random.Range(props.BornMinGold, props.BornMaxGold + 1);
                LPlayerStatus.ChangeGold(gold);
            }
            else if (props.Type == PropsType.Mastery)    //获得技能点
            {
                // Same inclusive range for mastery.
                int mastery = UnityEngine.Random.Range(props.BornMinMastery, props.BornMaxMastery + 1);
                LPlayerStatus.ChangeMastery(mastery);
            }
            else
            {
                // A unit joins the first stack of this ID that is below PropsMaxNum. With a limit
                // of 99 and stacks of 99 and 50, it goes to the 50-stack; if no stack has room, a
                // new entry of 1 is inserted at the front.
                IMRoleProps propsStatus = role.PropsList.FirstOrDefault(c => c.PropID == propsID && c.Num < props.PropsMaxNum);

                if (propsStatus == null)
                {
                    propsStatus = new IMRoleProps
                    {
                        PropID = propsID,
                        IsNew = true,
                        Num = 1,
                        GetTime = DateTime.Now
                    };
                    role.PropsList.Insert(0, propsStatus);
                }
                else
                {
                    // Joining a stack refreshes its GetTime, which moves the stack's time forward
                    // without moving the stack in the list.
                    propsStatus.Num += 1;
                    propsStatus.GetTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// 丢弃物品
        /// </summary>
        /// <param name="propsStatusID"></param>
        /// <returns></returns>
        public static IMRoleProps DiscardProps(string propsStatusID)
        {
            // Looks up the bag entry by its own ID string, not by definition ID, and expects that
            // entry to exist.
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            IMRoleProps rolePropsNow = role.PropsList.FirstOrDefault(c => c.ID == propsStatusID);
            EProps propsNow = LBase.Get<EProps>(rolePropsNow.PropID);
            
            // 验证该物品是否可以抛弃
            if (!propsNow.AllowDiscard)
            {
                // Returns null, and removes nothing, when the definition forbids discarding.
                return null;
            }
            // 抛弃物品
            role.PropsList.Remove(rolePropsNow);
            // The whole entry is removed, including every stacked unit, and handed back to the
            // caller.
            return rolePropsNow;
        }

        /// <summary>
        /// 使用物品
        /// </summary>
        /// <param name="propsStatusID"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static bool UseProps(string propsStatusID, EquipmentSlot slot, bool isUseCYD = false)
        {
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            EProps props = null;
            IMRoleProps propsStatus = null;
            // The string "297" loads definition 297 directly, without looking up a bag entry, so
            // propsStatus stays null on this path.
            if (propsStatusID == "297")
            {
                props = LBase.Get<EProps>(297);
            }
            else
            {
                propsStatus = role.PropsList.FirstOrDefault(c => c.ID == propsStatusID);
                if(propsStatus == null)
                {
                    return false;
                }
                // Other IDs must name an existing bag entry; the item definition is then taken
                // from that entry's PropID.
                props = LBase.Get<EProps>(propsStatus.PropID);
            }
            
            if(props == null)
            {
                return false;
            }

            //金币或技能点转换晶石
            if (props.ID == 297)
            {
                // With isUseCYD, item 297 checks its conditions and runs its events without any
                // bag entry. Without it, a held entry with Num above 0 is required, but no
                // conditions or events run; the item is only consumed below.
                if (isUseCYD)
                {
                    List<OneConditions> conditions = new List<OneConditions>();
                    foreach (EGameCondition condition in props.ConditionList)
                    {
                        conditions.Add(new OneConditions
                        {
                            Name = condition.SystemVariable,
                            CompareType = (CompareType)System.Enum.Parse(typeof(CompareType), condition.CompareType, true),
                            TargetValue = condition.TargetValue,
                            Parameters = condition.Parameters
                        });
                    }
                    // Every condition must pass; the conditions are built from the definition's
                    // list with the compare type parsed case-insensitively.
                    bool isAgreed = ConditionsManager.AllConditionsAgreed(conditions);
                    if (!isAgreed) return false;


                    // 执行事件
                    foreach (EGameEvent gameEvent in props.EventList)
                    {
                        OneEvent oneEvent = new OneEvent();
                        oneEvent.Name = gameEvent.EventName;
                        oneEvent.Params = gameEvent.GetAllParamet();
                        oneEvent.Sender = LPlayerStatus.GetCurrentPlayer();
                        // Each event is sent with the current player object as sender; these
                        // events are not marked as prop events.
                        EventManager.ExcuteEvent(oneEvent);
                    }


                    //触发玩家任务
                    TaskContext context = new TaskContext();
                    // The task context carries the used item's ID under the UseProps key.
                    context.SetParamsValue(TaskExcuteType.UseProps.ToString(), props.ID);
                    LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.UseProps);
                }
                else if (propsStatus==null || propsStatus.Num <= 0)
                {
                    return false;
                }
            }
            else
            {
                // 验证参数的合法性
                if (propsStatus == null || propsStatus.Num <= 0)
                {
                    // Ordinary items need a held entry with at least one unit before any condition
                    // is checked.
                    return false;
                }

                //根据不同的道具进行不同的逻辑处理
                List<OneConditions> conditions = new List<OneConditions>();
                foreach (EGameCondition condition in props.ConditionList)
                {
                    conditions.Add(new OneConditions
                    {
                        Name = condition.SystemVariable,
                        CompareType = (CompareType)System.Enum.Parse(typeof(CompareType), condition.CompareType, true),
                        TargetValue = condition.TargetValue,
                        Parameters = condition.Parameters
                    });

                }

                // If any condition fails, the method returns false before any event runs or any
                // unit is consumed.
                bool isAgreed = ConditionsManager.AllConditionsAgreed(conditions);
                if (!isAgreed) return false;


                // 执行事件
                foreach (EGameEvent gameEvent in props.EventList)
                {
                    OneEvent oneEvent = new OneEvent();
                    oneEvent.Name = gameEvent.EventName;
                    oneEvent.Params = gameEvent.GetAllParamet();
                    oneEvent.Sender = LPlayerStatus.GetCurrentPlayer();
                    // Unlike the 297 path, these events are flagged as prop events and carry the
                    // item's ID as MasterID.
                    oneEvent.isPropEvent = true;
                    oneEvent.MasterID = props.ID;
                    EventManager.ExcuteEvent(oneEvent);
                }

                //触发玩家任务
                TaskContext context = new TaskContext();
                context.SetParamsValue(TaskExcuteType.UseProps.ToString(), props.ID);
                // The task sweep runs before the unit is consumed.
                LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.UseProps);
            }
            




            // 如果不是用晶石币使用的话，需要删除死物
            if (!isUseCYD)
            {
                //装备装备
                if (props.Type == PropsType.Equipment)
                {
                    // Equipment is equipped through ChangeEquipment and then also reaches the
                    // decrement below, so a single-unit entry drops to 0 and leaves PropsList.
                    LPlayerStatus.ChangeEquipment(propsStatusID, slot);
                }
                 //学习技能
                if (props.Type == PropsType.Book)
                {
                    // Books return right after ReadBook, so they skip the decrement and the usage
                    // statistics below.
                    LPlayerStatus.ReadBook(props.ID);
                    return true;
                }

                // One unit is consumed per use, and the entry is removed once none remain.
                propsStatus.Num -= 1;
                if (propsStatus.Num <= 0)
                {
                    role.PropsList.Remove(propsStatus);
                }
            }

            // 统计玩家对副本道具的使用情况
            if(props.ID==207|| props.ID == 208 || props.ID == 209 || props.ID == 210 || props.ID == 203 || props.ID == 204 || props.ID == 205 || props.ID == 206)
            {
                // Use of these listed IDs is counted per GStatus.ID in GameUsedProps: the first
                // use creates the key with 1, and later uses increment it. The achievement data is
                // saved after every such use.
                if(!Lemon.SingletonBase<DAL.AchievementManager>.Instance.AchievementData.GameUsedProps.ContainsKey(Lemon.SingletonBase<DAL.StatusManager>.Instance.GStatus.ID))
                {
                    Lemon.SingletonBase<DAL.AchievementManager>.Instance.AchievementData.GameUsedProps.Add(Lemon.SingletonBase<DAL.StatusManager>.Instance.GStatus.ID, 1);
                }
                else
                {
                    Lemon.SingletonBase<DAL.AchievementManager>.Instance.AchievementData.GameUsedProps[Lemon.SingletonBase<DAL.StatusManager>.Instance.GStatus.ID]++;
                }
                Lemon.SingletonBase<DAL.AchievementManager>.Instance.Save();
            } 
                        
            return true;
        }

        /// <summary>
        /// 通过装备背包实例装备 获得一个装备的附加属性(制定装备方案  当前装备属性为 攻击、防御、暴击  则随机取该装备生成的3种属性，不在取其他)
        /// 通过传入的物品状态的品质和部位来获得
        /// 而且目前只把部分属性加入到物品身上
        /// </summary>
        /// <param name="propsStatus"></param>
        /// <returns></returns>
        public static EFightRoleAttribute EquipmentRandomAttribute(IMRole imRole,IMRoleProps propsStatus)
        {
            // Builds an equipment entry's attributes. It starts from the base row, scales it by
            // quality, lists existing and special affixes, then rolls random affixes while budget
            // remains. attrNameList guards against duplicate names; attrList holds the
            // "name_value" strings stored on the result.
            List<string> attrList = new List<string>();
            List<string> attrNameList = new List<string>();
            List<string> randomList = new List<string>();
            int randmNum = 0;
            EProps props = LBase.ListAllObject<EProps>().FirstOrDefault(C => C.ID == propsStatus.PropID);
            EFightRoleAttribute propsAttribute = null;
            // With no base row, the item starts from an empty attribute.
            EPropsFightAttribute propsFightAttribute = LBase.ListAllObject<EPropsFightAttribute>().FirstOrDefault(c => c.Type == ModelType.Props && c.OwnerID == props.ID);
            if (propsFightAttribute != null)
            {
                propsAttribute = propsFightAttribute.ConvertToEntity();
            }else
            {
                propsAttribute = new EFightRoleAttribute();
            }

            // Quality scaling adds 15% per quality step above 1; int stats are truncated. For a
            // quality value of 3 the rate is 0.30, so Attack 20 becomes 26. Items that ignore
            // quality, EmphasisType1 parts and fashion are left unscaled.
            if (!props.IsIngoreQuailty && props.EquippedPart != EquipmentType.EmphasisType1 && props.EquippedPart != EquipmentType.Fashion)
            {
                //根据品质来给附着属性进行加成
                // 品质对装备属性的系数
                float qualityRate = 0.15f * ((int)propsStatus.quality - 1);
                propsAttribute.Attack = (int)(propsAttribute.Attack * (1 + qualityRate));
                propsAttribute.Defend = (int)(propsAttribute.Defend * (1 + qualityRate));
                propsAttribute.LifeRevertSpeed = propsAttribute.LifeRevertSpeed * (1 + qualityRate);
                propsAttribute.EnergyRevertSpeed = propsAttribute.EnergyRevertSpeed * (1 + qualityRate);
                propsAttribute.LifeLimit = (int)(propsAttribute.LifeLimit * (1 + qualityRate));
                propsAttribute.CriticalStrikeOdds = propsAttribute.CriticalStrikeOdds * (1 + qualityRate);
            }

            // The candidate pool starts with a few names that depend on the part; the names shared
            // by every part follow.
            if (props.EquippedPart == EquipmentType.Body)
            {
                randomList.Add(RandomAttributeType.EnergyRevertSpeed.ToString());
            }
            else if (props.EquippedPart == EquipmentType.Weapon)
            {
                randomList.Add(RandomAttributeType.EnergyRevertSpeed.ToString());
            }
            else if (props.EquippedPart == EquipmentType.Boots)
            {
                randomList.Add(RandomAttributeType.MoveSpeed.ToString());
            }else if(props.EquippedPart == EquipmentType.EmphasisType1)
            {
                randomList.Add(RandomAttributeType.Attack.ToString());
                randomList.Add(RandomAttributeType.Defend.ToString());
                randomList.Add(RandomAttributeType.Sunder.ToString());
                randomList.Add(RandomAttributeType.MoveSpeed.ToString());
                randomList.Add(RandomAttributeType.EnergyRevertSpeed.ToString());
            }
            randomList.Add(RandomAttributeType.DefendScale.ToString());
            randomList.Add(RandomAttributeType.AttackScale.ToString());
            randomList.Add(RandomAttributeType.LifeLimitScale.ToString());
            randomList.Add(RandomAttributeType.Tolerance.ToString());
            randomList.Add(RandomAttributeType.Critical.ToString());
            randomList.Add(RandomAttributeType.CriticalStrikeOdds.ToString());
            randomList.Add(RandomAttributeType.Penetrate.ToString());
            
            randomList.Add(RandomAttributeType.SwordDamageAdd.ToString());
            randomList.Add(RandomAttributeType.BlowDamageAdd.ToString());
            randomList.Add(RandomAttributeType.EnergyDamageAdd.ToString());
            
            randomList.Add(RandomAttributeType.SwordDamageDerate.ToString());
            randomList.Add(RandomAttributeType.BlowDamageDerate.ToString());
            randomList.Add(RandomAttributeType.EnergyDamageDerate.ToString());

            randomList.Add(RandomAttributeType.ChaosDamageDerate.ToString());
            
            randomList.Add(RandomAttributeType.ChaosDamageAdd.ToString());

            randomList.Add(RandomAttributeType.LifeRevertSpeed.ToString());
            randomList.Add(RandomAttributeType.LifeLimit.ToString());

            // The random-affix budget is 1 for non-fashion items whose quality is not Ordinary,
            // and 0 otherwise.
            if (props.EquippedPart != EquipmentType.Fashion && propsStatus.quality != QualityType.Ordinary)
            {
                randmNum = 1;
            }
            // The definition's special affix is applied and listed with its fixed value, but only
            // when its name is in the candidate pool.
            string randAttr = props.SpeacialRanAttr.ToString();
            if (!string.IsNullOrEmpty(randAttr) && randomList.Contains(randAttr))
            {
                //添加物品特定的附加属性
                attrNameList.Add(randAttr);
                attrList.Add(randAttr + "_" + props.SpeacialRanAttrValue);
                SetRandomAttributeValue(randAttr, props.SpeacialRanAttrValue, ref propsAttribute);
            }

            // Every candidate already above zero, from the base row or the special affix, uses up
            // one unit of budget even when it is not listed. For a Rare weapon whose base row has
            // CriticalStrikeOdds, the budget drops from 1 to 0 and no random roll happens; the
            // budget may even go negative.
            for (int i = 0; i < randomList.Count; i++)
            {
                if(IsHaveRandomAttributeValue(randomList[i],propsAttribute))
                {
                    // The part's default stats are excluded from the list, and a name already
                    // listed by the special affix is not repeated.
                    if (IsAddAttrList(props.EquippedPart,randomList[i]) && !attrNameList.Contains(randomList[i]))
                    {
                        attrNameList.Add(randomList[i]);
                        attrList.Add(randomList[i] + "_" + propsAttribute.GetAttrValue(randomList[i]));
                    }
                    randmNum--;
                }
            }

            // 随机出剩余额度内金额的属性
            while (randmNum > 0)
            {
                // Candidates are drawn at random until one not already listed is found. Each
                // accepted draw uses up budget even if no matching row turns up below.
                bool sameAttrName = false;
                int rand = UnityEngine.Random.Range(0, randomList.Count);
                string atttrribute = randomList[rand];

                foreach (var attrName in attrNameList)
                {
                    if (attrName == atttrribute)
                    {
                        sameAttrName = true;
                        break;
                    }
                }
                if (!sameAttrName)
                {
                    randmNum--;
                    //从随机属性表里匹配所需要的属性值
                    ERandomAttribute thresholdInfo = null;
                    // ArmorType is excluded from the table lookup; every other name is matched by
                    // name and part.
                    if (atttrribute != RandomAttributeType.ArmorType.ToString())  // 查询随机类型属性
                    {
                        List<ERandomAttribute> randomPropsList = LBase.ListAllObject<ERandomAttribute>();
                        // The first row matching both name and part wins; no match consumes the
                        // budget with no affix added.
                        thresholdInfo = randomPropsList.FirstOrDefault(c => c.AttributeName.ToString() == atttrribute && c.Part == props.EquippedPart);
                    }

                    if (thresholdInfo != null)
                    {
                        if (IsAddAttrList(props.EquippedPart, atttrribute))
                        {
                            float value = 0;
                            // The listed value comes from the definition's quality; any quality
                            // outside these three lists 0.
                            if (props.Quality == QualityType.Ordinary)
                            {
                                value = thresholdInfo.OrdinaryValue;
                            }
                            else if (props.Quality == QualityType.Rare)
                            {
                                value = thresholdInfo.RareValue;
                            }
                            else if (props.Quality == QualityType.Legend)
                            {
                                value = thresholdInfo.LegendValue;
                            }
                            attrList.Add(atttrribute + "_" + value);
                        }
                        // The value is applied even when IsAddAttrList kept the name out of the
                        // list.
                        SetAttachAttribute(props, thresholdInfo, ref propsAttribute);
                    }
                }
            }
            // The list of descriptions travels with the returned attribute, and AddAttrList
            // extends it later during enhancement.
            propsAttribute.attrList = attrList;
            return propsAttribute;
        }

        /// <summary>
        /// Chooses the value tier from the definition's quality and adds it to the matching stat. A
        /// null row changes nothing, and a quality outside the three tiers adds 0.
        /// </summary>
        private static void SetAttachAttribute(EProps props, ERandomAttribute thresholdInfo, ref EFightRoleAttribute propsAttribute)
        {
            float randomNum = 0;
            if (thresholdInfo != null)
            {
                if (props.Quality == QualityType.Ordinary)
                {
                    randomNum = thresholdInfo.OrdinaryValue;
                }
                else if (props.Quality == QualityType.Rare)
                {
                    randomNum = thresholdInfo.RareValue;
                }
                else if (props.Quality == QualityType.Legend)
                {
                    randomNum = thresholdInfo.LegendValue;
                }

                //设置随即属性加成
                SetRandomAttributeValue(thresholdInfo.AttributeName.ToString(), randomNum, ref propsAttribute);
            }
        }

        /// <summary>
        /// This table maps affix names to cases in SetRandomAttributeValue and is built on first
        /// access.
        /// </summary>
        private static Dictionary<string, int> attributeTypeDict;
        private static Dictionary<string, int> AttributeTypeDict
        {
            get
            {
                if (attributeTypeDict == null)
                {
                    // 22 entries, matching the capacity given. "Penetrate" maps to the
                    // PenetrateScale field.
                    attributeTypeDict = new Dictionary<string, int>(22) {
                    { "LifeLimitScale", 0 },
                    { "AttackScale",1 },
                    { "DefendScale", 2 },
                    { "Tolerance", 3 },
                    { "Sunder", 4},
                    { "Critical", 5 },
                    { "CriticalStrikeOdds", 6 },
                    { "Penetrate", 7 },
                    { "Attack", 8 },
                    { "Defend", 9 },
                    { "SwordDamageAdd", 10 },
                    { "BlowDamageAdd", 11 },
                    { "EnergyDamageAdd", 12 },
                    { "SwordDamageDerate", 13 },
                    { "BlowDamageDerate", 14 },
                    { "EnergyDamageDerate", 15 },
                    { "EnergyRevertSpeed", 16 },
                    { "MoveSpeed", 17 },
                    { "ChaosDamageAdd", 18 },
                    { "ChaosDamageDerate", 19 },
                    { "LifeLimit", 20 },
                    { "LifeRevertSpeed", 21 },
                    };
                }
                return attributeTypeDict;
            }
        }
        private static void SetRandomAttributeValue(string item, float randValue, ref EFightRoleAttribute propsAttribute)
        {
            int index;
            // Null or unknown names are ignored, leaving the attribute unchanged.
            if (item != null && AttributeTypeDict.TryGetValue(item,out index))
            {
                switch (index)
                {
                    case 0:
                        propsAttribute.LifeLimitScale += randValue;
                            break;
                    case 1:
                        propsAttribute.AttackScale +=  randValue;
                            break;
                    case 2:
                        propsAttribute.DefendScale +=  randValue;
                            break;
                    case 3:
                        // Int stats truncate the value before adding it, so 3.7 adds 3; float
                        // stats add the value unchanged.
                        propsAttribute.Tolerance += (int)randValue;
                            break;
                    case 4:
                        propsAttribute.Sunder += (int)randValue;
                            break;
                    case 5:
                        propsAttribute.Critical += randValue;
                            break;
                    case 6:
                        propsAttribute.CriticalStrikeOdds +=  randValue;
                            break;
                    case 7:
                        propsAttribute.PenetrateScale +=  randValue;
                            break;
                    case 8:
                        propsAttribute.Attack += (int)randValue;
                            break;
                    case 9:
                        propsAttribute.Defend += (int)randValue;
                            break;
                    case 10:
                        propsAttribute.SwordDamageAdd +=  randValue;
                            break;
                    case 11:
                        propsAttribute.BlowDamageAdd +=  randValue;
                            break;
                    case 12:
                        propsAttribute.EnergyDamageAdd +=  randValue;
                            break;
                    case 13:
                        propsAttribute.SwordDamageDerate +=  randValue;
                            break;
                    case 14:
                        propsAttribute.BlowDamageDerate +=  randValue;
                            break;
                    case 15:
                        propsAttribute.EnergyDamageDerate +=  randValue;
                            break;
                    case 16:
                        propsAttribute.EnergyRevertSpeed +=  randValue;
                            break;
                    case 17:
                        propsAttribute.MoveSpeed +=  randValue;
                            break;
                    case 18:
                        propsAttribute.ChaosDamageAdd +=  randValue;
                            break;
                    case 19:
                        propsAttribute.ChaosDamageDerate +=  randValue;
                            break;
                    case 20:
                        propsAttribute.LifeLimit += (int)randValue;
                            break;
                    case 21:
                        propsAttribute.LifeRevertSpeed +=  randValue;
                            break;
                }
            }
        }

        /// <summary>
        /// Same name-to-index mapping as AttributeTypeDict, held separately and read only by
        /// IsHaveRandomAttributeValue.
        /// </summary>
        private static Dictionary<string, int> attributeTypeDicts;
        private static Dictionary<string, int> AttributeTypeDicts
        {
            get
            {
                if (attributeTypeDicts == null)
                {
                    attributeTypeDicts = new Dictionary<string, int>(22) {
                    { "LifeLimitScale", 0 },
                    { "AttackScale",1 },
                    { "DefendScale", 2 },
                    { "Tolerance", 3 },
                    { "Sunder", 4},
                    { "Critical", 5 },
                    { "CriticalStrikeOdds", 6 },
                    { "Penetrate", 7 },
                    { "Attack", 8 },
                    { "Defend", 9 },
                    { "SwordDamageAdd", 10 },
                    { "BlowDamageAdd", 11 },
                    { "EnergyDamageAdd", 12 },
                    { "SwordDamageDerate", 13 },
                    { "BlowDamageDerate", 14 },
                    { "EnergyDamageDerate", 15 },
                    { "EnergyRevertSpeed", 16 },
                    { "MoveSpeed", 17 },
                    { "ChaosDamageAdd", 18 },
                    { "ChaosDamageDerate", 19 },
                    { "LifeLimit", 20 },
                    { "LifeRevertSpeed", 21 },
                    };
                }
                return attributeTypeDicts;
            }
        }
        private static bool IsHaveRandomAttributeValue(string item, EFightRoleAttribute propsAttribute)
        {
            int index;
            // Returns true only when the named stat is strictly positive; null, unknown names,
            // zero and negative values give false.
            if (item != null && AttributeTypeDicts.TryGetValue(item, out index))
            {
                switch (index)
                {
                    case 0:
                        if (propsAttribute.LifeLimitScale > 0)
                        {
                            return true;
                        }
                        break;
                    case 1:
                        if (propsAttribute.AttackScale > 0)
                        {
                            return true;
                        }
                        break;
                    case 2:
                        if (propsAttribute.DefendScale > 0)
                        {
                            return true;
                        }
                        break;
                    case 3:
                        if (propsAttribute.Tolerance > 0)
                        {
                            return true;
                        }
                        break;
                    case 4:
                        if (propsAttribute.Sunder > 0)
                        {
                            return true;
                        }
                        break;
                    case 5:
                        if (propsAttribute.Critical > 0)
                        {
                            return true;
                        }
                        break;
                    case 6:
                        if (propsAttribute.CriticalStrikeOdds > 0)
                        {
                            return true;
                        }
                        break;
                    case 7:
                        if (propsAttribute.PenetrateScale > 0)
                        {
                            return true;
                        }
                        break;
                    case 8:
                        if (propsAttribute.Attack > 0)
                        {
                            return true;
                        }
                        break;
                    case 9:
                        if (propsAttribute.Defend > 0)
                        {
                            return true;
                        }
                        break;
                    case 10:
                        if (propsAttribute.SwordDamageAdd > 0)
                        {
                            return true;
                        }
                        break;
                    case 11:
                        if (propsAttribute.BlowDamageAdd > 0)
                        {
                            return true;
                        }
                        break;
                    case 12:
                        if (propsAttribute.EnergyDamageAdd > 0)
                        {
                            return true;
                        }
                        break;
                    case 13:
                        if (propsAttribute.SwordDamageDerate > 0)
                        {
                            return true;
                        }
                        break;
                    case 14:
                        if (propsAttribute.BlowDamageDerate > 0)
                        {
                            return true;
                        }
                        break;
                    case 15:
                        if (propsAttribute.EnergyDamageDerate > 0)
                        {
                            return true;
                        }
                        break;
                    case 16:
                        if (propsAttribute.EnergyRevertSpeed > 0)
                        {
                            return true;
                        }
                        break;
                    case 17:
                        if (propsAttribute.MoveSpeed > 0)
                        {
                            return true;
                        }
                        break;
                    case 18:
                        if (propsAttribute.ChaosDamageAdd > 0)
                        {
                            return true;
                        }
                        break;
                    case 19:
                        if (propsAttribute.ChaosDamageDerate > 0)
                        {
                            return true;
                        }
                        break;
                    case 20:
                        if (propsAttribute.LifeLimit > 0)
                        {
                            return true;
                        }
                        break;
                    case 21:
                        if (propsAttribute.LifeRevertSpeed > 0)
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;

        }

        /// <summary>
        /// 根据物品ID获取名称
        /// </summary>
        /// <param name="propID"></param>
        /// <returns></returns>
        public static string GetPropIconName(int propID)
        {
            // Returns an icon key. It is an empty string when the ID is unknown, or when the item
            // is equipment with a part not covered below.
            string name = string.Empty;
            EProps props = LBase.Get<EProps>(propID);
            if (props == null) return name;
            if (props.Type == PropsType.Equipment)
            {
                if (props.EquippedPart == EquipmentType.Body)
                {
                    name = "clothes";
                }
                else if (props.EquippedPart == EquipmentType.Boots)
                {
                    name = "boots";
                }
                else if (props.EquippedPart == EquipmentType.Weapon)
                {
                    name = "weapon";
                }
                else if (props.EquippedPart == EquipmentType.EmphasisType1)
                {
                    name = "chip";
                }else if (props.EquippedPart == EquipmentType.Fashion)
                {
                    // Fashion items share the "clothes" icon with body armour.
                    name = "clothes";
                }
            }
            else if (props.Type == PropsType.Book)
            {
                name = "book";
            }
            else
            {
                // "PropCL" is the fallback for items that are neither equipment nor books and
                // match none of the material or medicine cases.
                name = "PropCL";
                if (props.UseType == PropUseType.Materials && !props.CanUse)
                {
                    name = "others";
                }
                else if (props.UseType == PropUseType.Materials && props.CanUse)
                {
                    name = "food";
                }
                else if (props.UseType == PropUseType.Medicine)
                {
                    name = "medicine";
                }
            }
            return name;
        }

        /// <summary>
        /// 根据物品ID获取名字
        /// </summary>
        /// <param name="propID"></param>
        /// <returns></returns>
        public static string GetPropName(int propID)
        {
            // Returns the definition's display name, or null when the ID is unknown.
            EProps prop = LBase.Get<EProps>(propID);
            if(prop != null)
            {
                return prop.Name;
            }
            return null;
        }

        public static int GetPropNum(int propID)
        {
            // Sums Num across every stack of the ID in the current player's bag, returning 0 when
            // none are held.
            int count = 0;
            IMRole roleStatus = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            for(int i = 0;i<roleStatus.PropsList.Count;i++)
            {
                if(roleStatus.PropsList[i].PropID == propID)
                {
                    count += roleStatus.PropsList[i].Num;
                }
            }
            return count;
        }

        /// <summary>
        /// 获得物品颜色
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
        public static Color GetPropColor(System.Object prop)
        {
            // White is returned for unknown definitions, for items that are not equipment, and for
            // any object whose exact runtime type is neither of the two handled, since subclasses
            // fail the GetType comparison.
            Color propColor = new Color(1f, 1f, 1f);
            if (prop.GetType() == typeof(IMRoleProps))
            {
                IMRoleProps thisItemProps = (IMRoleProps)prop;
                EProps EProps = LBase.Get<EProps>(thisItemProps.PropID);
                if (EProps == null)
                {
                    return propColor;
                }
                //如果是装备，则装备的颜色会根据其品阶变化
                if (EProps.Type == PropsType.Equipment)
                {
                    // Bag equipment is coloured by the entry's own quality; a quality outside
                    // these three keeps the default white.
                    if (thisItemProps.quality == QualityType.Legend)
                    {
                        propColor = new Color(1f, 0.588f, 0.023f, 1f);
                    }
                    else if (thisItemProps.quality == QualityType.Ordinary)
                    {
                        propColor = new Color(1f, 1f, 1f, 1f);
                    }
                    else if (thisItemProps.quality == QualityType.Rare)
                    {
                        propColor = new Color(0.537f, 0.812f, 1f, 1f);
                    }

                }


            }
            else if (prop.GetType() == typeof(EStoreProps))
            {
                EStoreProps storeProps = (EStoreProps)prop;
                EProps EProps = LBase.Get<EProps>(storeProps.PropID);
                //如果是装备，则装备的颜色会根据其品阶变化
                if (EProps == null)
                {
                    return propColor;
                }
                if (EProps.Type == PropsType.Equipment)
                {
                    // Shop entries are coloured by the definition's quality, and anything other
                    // than Legend or Rare is white.
                    if (EProps.Quality == QualityType.Legend)
                    {
                        propColor = new Color(1f, 0.588f, 0.023f, 1f);
                    }
                    else if (EProps.Quality == QualityType.Rare)
                    {
                        propColor = new Color(0.537f, 0.812f, 1f, 1f);
                    }
                    else
                    {
                        propColor = new Color(1f, 1f, 1f, 1f);
                    }
                }
            }
            return propColor;
        }


    }
}
