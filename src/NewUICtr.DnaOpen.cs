/*
 * Rebuilds the three talent-tree panels of the combat-skills window (SkillDNAOne, SkillDNATwo,
 * SkillDNAThree) from mastery data and the list of opened masteries. CombatSkillsEffectReturn
 * first resets every slot's child names and visibility to placeholder defaults. It then loads the
 * ESkillMastery rows whose RoleName is "Lachesis" and writes icon, label and identifying child
 * names into each slot whose "tier#location" name matches a row. A final pass per panel hides
 * slots that no row filled, gives opened talents their opened look, marks the talents that follow
 * them through PrepositionID, and updates kill-reward markers. The passes must run in this order,
 * because the final pass reads back the child names that the earlier passes wrote.
 */
using System;
using DG.Tweening;
using Lemon;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine.UI;

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the whole window on each call. It writes the shared fields refsh, skillMasterylist,
    /// Operation and the DNAMove flags, and it ends with the first slot of SkillDNAOne toggled on.
    /// Every slot must have at least nine children at fixed indices (0 to 5, 7 and 8), and every
    /// slot must be named as two integers joined by '#'.
    /// </summary>
    public void CombatSkillsEffectReturn()
    {
        //1级天赋
        for (int w = 0; w < SkillDNAOne.transform.childCount; ++ w)
        {
            // Slot indices 0, 6 and 12 show children 0 to 5 and 8. Slots 6 and 12 also get
            // "CanNotUse" on child 4, while slot 0 keeps whatever child 4 sprite it already had.
            var item = SkillDNAOne.transform.GetChild(w).gameObject;
            if (w == 0 || w == 6 || w == 12)
            {
                // Restoring these placeholder names is required because the population pass
                // overwrites them with data values. The final pass treats a child 3 still named
                // "SkillAnyLable" as a slot that no row filled, and hides it.
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(3).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(8).gameObject.SetActive(true);
                if (w == 6 || w == 12)
                {
                    item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
                }
            }
            else if (w == 2 || w == 5 || w == 8 || w == 11 || w == 14 || w == 17)
            {
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(8).gameObject.SetActive(true);
                // Shows the second child of child 8. The final pass later hides this child again
                // only if its name is "OpenSkill".
                item.transform.GetChild(8).transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
            }
            else
            {
                // All other slots show children 0 to 5 and get "CanNotUse" on child 4. Child 8 is
                // left in its current state.
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(3).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
            }
        }

        //2级天赋
        for (int ww = 0; ww < SkillDNATwo.transform.childCount; ++ww)
        {
            // Applies the same reset to the tier-2 panel, using the same index sets as the tier-1
            // panel.
            var item = SkillDNATwo.transform.GetChild(ww).gameObject;
            if (ww == 0 || ww == 6 || ww == 12)
            {
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(3).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(8).gameObject.SetActive(true);
                if (ww == 6 || ww == 12)
                {
                    item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
                }
            }
            else if (ww == 2 || ww == 5 || ww == 8 || ww == 11 || ww == 14 || ww == 17)
            {
                // Turning-point slots of the tier-2 panel (indices 2, 5, 8, 11, 14, 17), handled
                // the same way as in the tier-1 panel.
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(8).gameObject.SetActive(true);
                item.transform.GetChild(8).transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
            }
            else
            {
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(3).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
            }
        }

        //3级天赋
        for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
        {
            // Applies the same reset to the tier-3 panel.
            var item = SkillDNAThree.transform.GetChild(i).gameObject;
            if (i == 0 || i == 6 || i == 12)
            {
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(3).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(8).gameObject.SetActive(true);
                if ( i == 6 || i == 12)
                {
                    item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
                }
            }
            else if (i == 2 || i == 5 || i == 8 || i == 11 || i == 14 || i == 17)
            {
                // Turning-point slots of the tier-3 panel, handled the same way as in the other
                // two panels.
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(8).gameObject.SetActive(true);
                item.transform.GetChild(8).transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
            }
            else
            {
                item.transform.GetChild(0).name = "ChosiePic";
                item.transform.GetChild(1).name = "SkillIcon";
                item.transform.GetChild(2).name = "SkillName";
                item.transform.GetChild(3).name = "SkillAnyLable";
                item.transform.GetChild(5).name = "UI_Mastery";
                item.transform.GetChild(0).gameObject.SetActive(true);
                item.transform.GetChild(1).gameObject.SetActive(true);
                item.transform.GetChild(2).gameObject.SetActive(true);
                item.transform.GetChild(3).gameObject.SetActive(true);
                item.transform.GetChild(4).gameObject.SetActive(true);
                item.transform.GetChild(5).gameObject.SetActive(true);
                item.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
            }
        }

        // Hides the discard panel before the talent window is shown.
        CombatSkillsEffectPropDiscardUI.SetActive(false);
        refsh = true;
        // Keeps only the rows whose RoleName equals "Lachesis" exactly. The list is stored in a
        // field, so the final pass below reads the same rows. If the list is empty, no slot gets
        // filled: every child 3 keeps its placeholder name, and the final pass hides every slot.
        skillMasterylist = Assets.Scripts.Model.Logic.LBase.ListAllObject<Assets.Scripts.Model.Entity.ESkillMastery>()
    .Where(c => c.RoleName == "Lachesis")
    .ToList();//当前角色
        var RoleBattleStatus = RoleStatus.SkillCastList;//当前英雄属性

        // Activates the window before the slots are repositioned and filled.
        CombatSkillsEffect.SetActive(true);//激活该窗口

        #region 召唤天赋树效果

        // For each mastery row, visits every slot of all three panels. A slot is filled when the
        // two numbers in its name equal the row's MasteryNum and Location; for example, slot "2#5"
        // takes the row with MasteryNum 2 and Location 5. The reset and reposition steps repeat
        // for every row and give the same result each time.
        for (int j = 0; j < skillMasterylist.Count; j++)
        {
            #region 动态天赋图标
            for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
            {
                var slot = SkillDNAOne.transform.GetChild(i).gameObject;
                slot.SetActive(false);                                 //先进行刷新
                slot.SetActive(true);                                  //刷新
                // The Y position comes only from the child index, 90 units per step. Index 3 lands
                // at -270, and X is kept unchanged.
                slot.transform.localPosition = new Vector3(slot.transform.localPosition.x, i * -90, 0f);//刷新到容器的具体位置（动态位移）
                slot.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);                        //设置子集的容器位置（防止刷新后被上次位移刷下来）
                // Parses both parts of the slot name. A part that is not an integer makes
                // int.Parse throw, and a name without '#' makes name[1] out of range.
                var name = slot.name.Split('#');
                if (int.Parse(name[0]) == skillMasterylist[j].MasteryNum && int.Parse(name[1]) == skillMasterylist[j].Location)
                {
                    // A null Icon becomes an empty sprite name.
                    slot.transform.GetChild(1).GetComponent<UISprite>().spriteName = skillMasterylist[j].Icon != null ? skillMasterylist[j].Icon : string.Empty;//刷新图标
                    slot.transform.GetChild(2).GetComponent<UILabel>().text = skillMasterylist[j].Name + " ";                                         //刷新名字（数据里默认有一个空格，后期可以删除）
                    // The row's data is stored in child GameObject names. The final pass later
                    // compares child 3's name (the talent ID) with OpenMasteryList and parses it
                    // back to an integer.
                    slot.transform.GetChild(0).name = skillMasterylist[j].ChoosablePassivity;                                                         //每个容器自带一个状态类初始化时刷新
                    slot.transform.GetChild(1).name = skillMasterylist[j].SkillID;                                                                    //强化技能补充UI
                    slot.transform.GetChild(3).name = skillMasterylist[j].ID.ToString();                                                              //天赋ID
                    slot.transform.GetChild(5).name = skillMasterylist[j].ConsumeValue.ToString();                                                     //天赋精通击杀数量

                    //树枝转折点天赋刷新时加上上一级的
                    if (slot.name == "1#3" || slot.name == "1#6" || slot.name == "1#9" || slot.name == "1#12" || slot.name == "1#15" || slot.name == "1#18")
                    {
                        // Only turning-point slots take AttachIcon, shown on the first child of
                        // child 8. An empty AttachIcon leaves that sprite unchanged.
                        if (!string.IsNullOrEmpty(skillMasterylist[j].AttachIcon))
                        {
                            slot.transform.GetChild(8).gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = skillMasterylist[j].AttachIcon;
                        }
                    }
                }
            }
            #endregion

            #region 动态天赋图标
            for (int w = 0; w < SkillDNATwo.transform.childCount; w++)
            {
                var slot = SkillDNATwo.transform.GetChild(w).gameObject;
                slot.SetActive(false);                                 //先进行刷新
                slot.SetActive(true);                                  //刷新
                // Same work as the tier-1 pass. Resetting child 0 and moving the slot are
                // independent of each other, so their order does not matter.
                slot.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);                        //设置子集的容器位置（防止刷新后被上次位移刷下来）
                slot.transform.localPosition = new Vector3(slot.transform.localPosition.x, w * -90, 0f);//刷新到容器的具体位置（动态位移）
                var name = slot.name.Split('#');
                if (int.Parse(name[0]) == skillMasterylist[j].MasteryNum && int.Parse(name[1]) == skillMasterylist[j].Location)
                {
                    slot.transform.GetChild(1).GetComponent<UISprite>().spriteName = skillMasterylist[j].Icon != null ? skillMasterylist[j].Icon : string.Empty;//刷新图标
                    slot.transform.GetChild(2).GetComponent<UILabel>().text = skillMasterylist[j].Name + " ";                                         //刷新名字（数据里默认有一个空格，后期可以删除）
                    slot.transform.GetChild(0).name = skillMasterylist[j].ChoosablePassivity;                                                         //每个容器自带一个状态类初始化时刷新
                    slot.transform.GetChild(1).name = skillMasterylist[j].SkillID;                                                                    //强化技能补充UI
                    slot.transform.GetChild(3).name = skillMasterylist[j].ID.ToString();                                                              //天赋ID
                    slot.transform.GetChild(5).name = skillMasterylist[j].ConsumeValue.ToString();                                                     //天赋精通击杀数量
                }
                // The turning-point test repeats the match condition instead of nesting it, so
                // AttachIcon is applied only to the slot that matches this row.
                if ((slot.name == "2#3" || slot.name == "2#6" || slot.name == "2#9" || slot.name == "2#12" || slot.name == "2#15" || slot.name == "2#18") && int.Parse(name[0]) == skillMasterylist[j].MasteryNum && int.Parse(name[1]) == skillMasterylist[j].Location)
                {
                    if (!string.IsNullOrEmpty(skillMasterylist[j].AttachIcon))
                    {
                        slot.transform.GetChild(8).gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = skillMasterylist[j].AttachIcon;
                    }
                }
            }
            #endregion

            #region 动态天赋图标
            for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
            {
                var slot = SkillDNAThree.transform.GetChild(i).gameObject;
                slot.SetActive(false);                                 //先进行刷新
                slot.SetActive(true);                                  //刷新
                // Tier-3 pass, with the same matching and the same child layout as the other two
                // panels.
                slot.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);                        //设置子集的容器位置（防止刷新后被上次位移刷下来）
                slot.transform.localPosition = new Vector3(slot.transform.localPosition.x, i * -90, 0f);//刷新到容器的具体位置（动态位移）
                var name = slot.name.Split('#');
                if (int.Parse(name[0]) == skillMasterylist[j].MasteryNum && int.Parse(name[1]) == skillMasterylist[j].Location)
                {
                    slot.transform.GetChild(1).GetComponent<UISprite>().spriteName = skillMasterylist[j].Icon != null ? skillMasterylist[j].Icon : string.Empty;    //刷新图标
                    slot.transform.GetChild(2).GetComponent<UILabel>().text = skillMasterylist[j].Name + " ";                                                         //刷新名字（数据里默认有一个空格，后期可以删除）
                    slot.transform.GetChild(0).name = skillMasterylist[j].ChoosablePassivity;                                                                         //每个容器自带一个状态类初始化时刷新
                    slot.transform.GetChild(1).name = skillMasterylist[j].SkillID;                                                                                    //强化技能补充UI
                    slot.transform.GetChild(3).name = skillMasterylist[j].ID.ToString();                                                                              //天赋ID
                    slot.transform.GetChild(5).name = skillMasterylist[j].ConsumeValue.ToString();                                                                      //天赋精通击杀数量
                }
                // Turning-point names for the tier-3 panel, "3#3" up to "3#18". AttachIcon is
                // applied only when the row also matches this slot.
                if ((slot.name == "3#3" || slot.name == "3#6" || slot.name == "3#9" || slot.name == "3#12" || slot.name == "3#15" || slot.name == "3#18") && int.Parse(name[0]) == skillMasterylist[j].MasteryNum && int.Parse(name[1]) == skillMasterylist[j].Location)
                {
                    if (!string.IsNullOrEmpty(skillMasterylist[j].AttachIcon))
                    {
                        slot.transform.GetChild(8).gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = skillMasterylist[j].AttachIcon;
                    }
                }
            }
            #endregion
        }
        #endregion


        #region 序列化保存天赋状态
        //序列化保存天赋状态SkillDNAOne
        for (int i = 1; i < SkillDNAOne.transform.childCount + 1; i++)
        {
            // i runs from 1 to childCount, so i is the slot's 1-based position and i - 1 is its
            // child index. A child 3 still named "SkillAnyLable" or "ID" means no row filled this
            // slot, so the slot is hidden.
            if (SkillDNAOne.transform.GetChild(i - 1).GetChild(3).name == "SkillAnyLable" || SkillDNAOne.transform.GetChild(i - 1).GetChild(3).name == "ID")//补充技能状态不合法
            {
                SkillDNAOne.transform.GetChild(i - 1).gameObject.SetActive(false);
            }
            // A talent counts as opened when the ToString of an OpenMasteryList entry equals the
            // ID stored in child 3's name. A duplicate entry repeats the same updates.
            for (int j = 0; j < OpenMasteryList.Count; j++)
            {
                if (OpenMasteryList[j].ToString() == SkillDNAOne.transform.GetChild(i - 1).GetChild(3).name)//开启的记录
                {
                    var That = SkillDNAOne.transform.GetChild(i - 1).gameObject;
                    // The opened look: the "GeneCommon" background, the icon atlas switched to
                    // skillColor, the first child of child 7 shown and its second child hidden,
                    // and child 4 hidden.
                    That.GetComponent<UISprite>().spriteName = "GeneCommon";
                    That.transform.GetChild(1).GetComponent<UISprite>().atlas = skillColor;
                    That.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                    That.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
                    That.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
                    That.transform.GetChild(4).gameObject.SetActive(false);
                    // Only an opened talent at position 3 or 9 of this panel raises the
                    // corresponding flag. Other positions leave both flags as they were.
                    if (i == 3)
                    {
                        DNAMoveTwoBool = true;
                    }
                    if (i == 9)
                    {
                        DNAMoveTreeBool = true;
                    }
                    // Every row whose PrepositionID equals this opened ID gets the follower look
                    // in this panel, at child index Location - 1. For example, opened ID 40 and a
                    // row with PrepositionID 40 and Location 4 update child index 3. A Location
                    // below 1 or above the panel's childCount makes GetChild throw.
                    var ID = int.Parse(SkillDNAOne.transform.GetChild(i - 1).GetChild(3).name);//上层补充
                    for (int d = 0; d < skillMasterylist.Count; d++)
                    {
                        if (skillMasterylist[d].PrepositionID == ID)
                        {
                            SkillDNAOne.transform.GetChild(skillMasterylist[d].Location - 1).GetComponent<UISprite>().spriteName = "SkillUnusePic";
                            SkillDNAOne.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(4).GetComponent<UISprite>().spriteName = "UnusePic";
                            SkillDNAOne.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(7).GetChild(0).gameObject.SetActive(false);
                            SkillDNAOne.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(7).GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
            }
            // Applies to slots with exactly nine children whose child 8 is not named "SkillGrop".
            // Their kill-reward marker (the second child of child 8) is hidden if it is named
            // "OpenSkill" and shown otherwise.
            if (SkillDNAOne.transform.GetChild(i - 1).transform.childCount == 9 && SkillDNAOne.transform.GetChild(i - 1).transform.GetChild(8).name != "SkillGrop")//是击杀奖励并且不是转折点
            {
                var KillDNA = SkillDNAOne.transform.GetChild(i - 1).GetChild(8).GetChild(1).gameObject;
                if (KillDNA.name == "OpenSkill")
                {
                    KillDNA.SetActive(false);
                }
                else
                {
                    KillDNA.SetActive(true);
                }
            }
            // Hides the first child of child 7 whenever it is active in the hierarchy, which
            // includes the one just turned on for opened talents. In a slot hidden above,
            // activeInHierarchy is false, so that child keeps its state.
            if (SkillDNAOne.transform.GetChild(i - 1).transform.GetChild(7).GetChild(0).gameObject.activeInHierarchy)//刷新击杀奖励出现提示
            {
                SkillDNAOne.transform.GetChild(i - 1).transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
            }
        }

        //序列化保存天赋状态SkillDNATwo
        for (int i = 1; i < SkillDNATwo.transform.childCount + 1; i++)
        {
            // Same final pass for the tier-2 panel. Hides slots whose child 3 still carries a
            // placeholder name.
            if (SkillDNATwo.transform.GetChild(i - 1).GetChild(3).name == "SkillAnyLable" || SkillDNATwo.transform.GetChild(i - 1).GetChild(3).name == "ID")
            {
                SkillDNATwo.transform.GetChild(i - 1).gameObject.SetActive(false);
            }
            for (int j = 0; j < OpenMasteryList.Count; j++)
            {
                // Matches opened IDs against the talent ID stored in child 3's name, as in the
                // tier-1 pass.
                if (OpenMasteryList[j].ToString() == SkillDNATwo.transform.GetChild(i - 1).GetChild(3).name)
                {
                    var That = SkillDNATwo.transform.GetChild(i - 1).gameObject;
                    That.GetComponent<UISprite>().spriteName = "GeneCommon";
                    That.transform.GetChild(1).GetComponent<UISprite>().atlas = skillColor;
                    That.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                    That.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
                    That.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
                    That.transform.GetChild(4).gameObject.SetActive(false);
                    // Positions 3 and 9 of this panel raise the flags ending in 02.
                    if (i == 3)
                    {
                        DNAMoveTwoBool02 = true;
                    }
                    if (i == 9)
                    {
                        DNAMoveTreeBool02 = true;
                    }
                    // Follower rows are addressed inside SkillDNATwo at index Location - 1, so
                    // Location must be between 1 and this panel's childCount.
                    var ID = int.Parse(SkillDNATwo.transform.GetChild(i - 1).GetChild(3).name);
                    for (int d = 0; d < skillMasterylist.Count; d++)
                    {
                        if (skillMasterylist[d].PrepositionID == ID)
                        {
                            SkillDNATwo.transform.GetChild(skillMasterylist[d].Location - 1).GetComponent<UISprite>().spriteName = "SkillUnusePic";
                            SkillDNATwo.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(4).GetComponent<UISprite>().spriteName = "UnusePic";
                            SkillDNATwo.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(7).GetChild(0).gameObject.SetActive(false);
                            SkillDNATwo.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(7).GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
            }
            // Updates the kill-reward marker for nine-child, non-turning-point slots, using the
            // same "OpenSkill" rule as the tier-1 pass.
            if (SkillDNATwo.transform.GetChild(i - 1).transform.childCount == 9 && SkillDNATwo.transform.GetChild(i - 1).transform.GetChild(8).name != "SkillGrop")
            {
                var KillDNA = SkillDNATwo.transform.GetChild(i - 1).GetChild(8).GetChild(1).gameObject;
                if (KillDNA.name == "OpenSkill")
                {
                    KillDNA.SetActive(false);
                }
                else
                {
                    KillDNA.SetActive(true);
                }
            }
            // Hides the first child of child 7 in slots that are still active, as in the tier-1
            // pass.
            if (SkillDNATwo.transform.GetChild(i - 1).transform.GetChild(7).GetChild(0).gameObject.activeInHierarchy)
            {
                SkillDNATwo.transform.GetChild(i - 1).transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
            }
        }

        //序列化保存天赋状态SkillDNAThree
        for (int i = 1; i < SkillDNAThree.transform.childCount + 1; i++)
        {
            // Same final pass for the tier-3 panel, starting with hiding slots that no row filled.
            if (SkillDNAThree.transform.GetChild(i - 1).GetChild(3).name == "SkillAnyLable" || SkillDNAThree.transform.GetChild(i - 1).GetChild(3).name == "ID")
            {
                SkillDNAThree.transform.GetChild(i - 1).gameObject.SetActive(false);
            }
            for (int j = 0; j < OpenMasteryList.Count; j++)
            {
                // A tier-3 slot counts as opened when its stored ID equals the ToString of an
                // OpenMasteryList entry.
                if (OpenMasteryList[j].ToString() == SkillDNAThree.transform.GetChild(i - 1).GetChild(3).name)
                {
                    var That = SkillDNAThree.transform.GetChild(i - 1).gameObject;
                    That.GetComponent<UISprite>().spriteName = "GeneCommon";
                    That.transform.GetChild(1).GetComponent<UISprite>().atlas = skillColor;
                    That.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                    That.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
                    That.transform.GetChild(4).GetComponent<UISprite>().spriteName = "CanNotUse";
                    That.transform.GetChild(4).gameObject.SetActive(false);
                    // Positions 3 and 9 of this panel set the same DNAMoveTwoBool02 and
                    // DNAMoveTreeBool02 flags that the tier-2 pass sets.
                    if (i == 3)
                    {
                        DNAMoveTwoBool02 = true;
                    }
                    if (i == 9)
                    {
                        DNAMoveTreeBool02 = true;
                    }
                    // Follower rows are applied to SkillDNAThree at index Location - 1, using the
                    // same rule as the other panels.
                    var ID = int.Parse(SkillDNAThree.transform.GetChild(i - 1).GetChild(3).name);
                    for (int d = 0; d < skillMasterylist.Count; d++)
                    {
                        if (skillMasterylist[d].PrepositionID == ID)
                        {
                            SkillDNAThree.transform.GetChild(skillMasterylist[d].Location - 1).GetComponent<UISprite>().spriteName = "SkillUnusePic";
                            SkillDNAThree.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(4).GetComponent<UISprite>().spriteName = "UnusePic";
                            SkillDNAThree.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(7).GetChild(0).gameObject.SetActive(false);
                            SkillDNAThree.transform.GetChild(skillMasterylist[d].Location - 1).GetChild(7).GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
            }
            // Kill-reward marker update for the tier-3 panel.
            if (SkillDNAThree.transform.GetChild(i - 1).transform.childCount == 9 && SkillDNAThree.transform.GetChild(i - 1).transform.GetChild(8).name != "SkillGrop")
            {
                var KillDNA = SkillDNAThree.transform.GetChild(i - 1).GetChild(8).GetChild(1).gameObject;
                if (KillDNA.name == "OpenSkill")
                {
                    KillDNA.SetActive(false);
                }
                else
                {
                    KillDNA.SetActive(true);
                }
            }
            // Clears the first child of child 7 in tier-3 slots that are still active in the
            // hierarchy.
            if (SkillDNAThree.transform.GetChild(i - 1).transform.GetChild(7).GetChild(0).gameObject.activeInHierarchy)
            {
                SkillDNAThree.transform.GetChild(i - 1).transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
            }
        }
        #endregion
        // Sets the shared operation state only after all three panels are rebuilt.
        Operation = EnumOperation.DNA;//状态类赋值
        // Selects the first slot of the first panel, so the window opens with that slot chosen.
        SkillDNAOne.transform.GetChild(0).GetComponent<UIToggle>().value = true;
    }

}
