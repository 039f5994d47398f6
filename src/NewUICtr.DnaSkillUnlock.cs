/*
 * Runs the gene-map skill screen: it unlocks the chosen skill node, answers the popups that
 * follow, moves keyboard selection along a passive-skill pathway and opens the skill configuration
 * slots. AddSkillReturnCtr finds the visible skill group and its toggled node, then asks
 * LSkillMastery.OpenMastery to unlock it. On success it restyles that node and the nodes that
 * depend on it; on failure it opens one of two popups and sets Operation, which routes later input
 * to CombatSkillsEffectPropDiscardUITips, CombatSkillsEffectPropDiscardUIReturn or CSNum0UIUITips.
 * MoveDnaPassivityDown and MoveDnaPassivityUp store the name of the selected pathway entry in
 * EnumOperationSelect, and DnaPassivityCtr parses that name as the passive choice for OpenMastery.
 * Every lookup depends on fixed child indices in the UI hierarchy, so reordering children changes
 * which object is read or changed.
 */
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json;
using System;
using Assets.Scripts.Model.InstanceModel;
using DG.Tweening;
public partial class NewUICtr : MonoBehaviour
{
    #region 基因图谱确认此事开启技能或未操作状态关闭打开图谱界面

    /// <summary>
    /// 处理基因图谱点击主被技能，当用户点开这个技能后，发现技多少提醒用户的点击状态处理细节状态
    /// </summary>
    public void AddSkillReturnCtr()
    {
        // skillid stays 0 if no node toggle is on, and LBase.Get is then called with 0.
        int skillid = 0;
        GameObject SkillGrop = null;
        // The first child of CombatSkillsEffectDNAPanel that is active in the hierarchy becomes
        // the current group, and any later active group is ignored.
        for (int i = 0; i < CombatSkillsEffectDNAPanel.transform.childCount; i++)
        {
            GameObject mapGroup = CombatSkillsEffectDNAPanel.transform.GetChild(i).gameObject;
            if (mapGroup.activeInHierarchy)
            {
                SkillGrop = mapGroup;
                break;
            }
        }
        for (int i = 0; i < SkillGrop.transform.childCount; i++)
        {
            // choiseskill is a field, and every branch below reuses the node found here. It is set
            // on each pass, so if no toggle is on it holds the last child checked.
            choiseskill = SkillGrop.transform.GetChild(i).gameObject;
            if (choiseskill.GetComponent<UIToggle>().value)
            {
                //主动选择的技能ID
                skillid = int.Parse(choiseskill.transform.GetChild(3).name);
                break;
            }
        }
        //选择技能的详细信息
        ESkillMastery skil = LBase.Get<ESkillMastery>(skillid);
        //开始判断前置技能已经解锁，并且MP参数也达到解锁标准
        bool isOpened= false;
        //判断是否是非被动技能
        if (string.IsNullOrEmpty(skil.ChoosablePassivity))
        {
            // An empty ChoosablePassivity marks a skill with no passive options, so OpenMastery
            // receives 0 as the choice.
            isOpened = LSkillMastery.OpenMastery(RoleStatus, skillid, 0);
        }
        //如果选择技能是被动技能
        else
        {
            // For a skill with passive options, the choice is the numeric name of child 0.
            // DnaPassivityCtr writes the selected pathway entry into that same child-0 name when
            // an unlock succeeds.
            isOpened = LSkillMastery.OpenMastery(RoleStatus, skillid, int.Parse(choiseskill.transform.GetChild(0).name));
        } 

        //本技能开启成功
        if (isOpened)
        {
            //开启主动被动技能开启状态变化
            PlayUISoundClip("open-skills-interface", 0f, "SoundClips/UISoundClips/");
            //加载解锁状态图片变化
            choiseskill.transform.GetChild(0).GetComponent<UISprite>().spriteName = "skillselectjiesuo";
            //前置技能接线显示处于没有开启状态
            choiseskill.transform.GetChild(4).gameObject.SetActive(false);
            //跟新开启技能的状态
            choiseskill.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
            //处理properties粒子效果
            choiseskill.transform.GetChild(7).GetChild(0).gameObject.GetComponent<ParticleSystem>().Simulate(0.1f);
            // The two effects under child 7 are swapped. Child 0 is shown and fast-forwarded 0.1
            // seconds by Simulate, so it is not empty when it appears, and child 1 is hidden.
            // Dependent nodes below get the reverse swap.
            choiseskill.transform.GetChild(7).GetChild(1).gameObject.SetActive(false);
            //技能状态图标动起来
            choiseskill.GetComponent<UISprite>().spriteName = "GeneCommon";
            //技能图标变化
            choiseskill.transform.GetChild(1).GetComponent<UISprite>().atlas = skillColor;
            #region 技能栏开会界面判断
            //如果处于未开启状态
            if (choiseskill.transform.childCount == 9)
            {
                // A node with nine children whose last child is not named "SkillGrop" has an extra
                // panel at index 8. That panel is switched to its opened look, and children 2 and
                // 3 of DNAobj's first child are shown.
                if (choiseskill.transform.GetChild(8).gameObject.name != "SkillGrop")
                {
                    //界面性转换到开启状态
                    GameObject PassiveSkills = choiseskill.transform.GetChild(8).gameObject;
                    // The rename to "OpenSkill" only marks the object's state; nothing in this
                    // file reads that name back.
                    PassiveSkills.transform.GetChild(1).gameObject.name = "OpenSkill";
                    PassiveSkills.transform.GetChild(1).gameObject.SetActive(false);
                    PassiveSkills.transform.GetChild(2).GetComponent<TweenAlpha>().enabled = true;

                    DNAobj.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                    DNAobj.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                }
            }
            #endregion
            #region 第三层第一个技能开启时2、第三层第二技能开启12、第三层第三个技能开启22时解锁第二层技能221092
            // Each third-level node ("1#3", "2#3", "3#3") sets the same sprite on child 8 of group
            // child 6 and then its own DNAMoveTwo flag. The "#9" nodes below do the same with
            // group child 12 and the DNAMoveTree flags. This file only ever sets these flags to
            // true.
            if (choiseskill.name == "1#3" || choiseskill.name == "2#3" || choiseskill.name == "3#3")
            {
                SkillGrop.transform.GetChild(6).GetChild(8).GetComponent<UISprite>().spriteName = "SkillGropTwoOpen";
                if (choiseskill.name == "1#3")
                {
                    DNAMoveTwoBool = true;
                }
                else if (choiseskill.name == "2#3")
                {
                    DNAMoveTwoBool02 = true;
                }
                else if (choiseskill.name == "3#3")
                {
                    DNAMoveTwoBool03 = true;
                }
            }
            if (choiseskill.name == "1#9" || choiseskill.name == "2#9" || choiseskill.name == "3#9")
            {
                SkillGrop.transform.GetChild(12).GetChild(8).GetComponent<UISprite>().spriteName = "SkillGropThreeOpen";
                if (choiseskill.name == "1#9")
                {
                    DNAMoveTreeBool = true;
                }
                else if (choiseskill.name == "2#9")
                {
                    DNAMoveTreeBool02 = true;
                }
                else if (choiseskill.name == "3#9")
                {
                    DNAMoveTreeBool03 = true;
                }
            }
            #endregion

            // Every mastery whose PrepositionID equals the unlocked skill's ID depends on it. Its
            // node sits at group child Location-1, so Location counts from 1; for example,
            // Location 5 is child 4.
            for (int j = 0; j < skillMasterylist.Count; j++)
            {
                if (skillMasterylist[j].PrepositionID==skil.ID )
                {
                    SkillGrop.transform.GetChild(skillMasterylist[j].Location-1).GetComponent<UISprite>().spriteName = "SkillUnusePic";
                    SkillGrop.transform.GetChild(skillMasterylist[j].Location-1).GetChild(4).GetComponent<UISprite>().spriteName = "UnusePic";
                    SkillGrop.transform.GetChild(skillMasterylist[j].Location - 1).GetChild(7).GetChild(0).gameObject.SetActive(false);
                    SkillGrop.transform.GetChild(skillMasterylist[j].Location - 1).GetChild(7).GetChild(1).gameObject.SetActive(true);
                }
            }
            // ElemnetXian1 plays xiantiao_Close in both branches; only ElemnetXian's clip depends
            // on whether child 4 is active.
            if (choiseskill.transform.GetChild(4).gameObject.activeInHierarchy)
            {
                ElemnetXian.GetComponent<Animator>().Play("xiantiao_Close");
                ElemnetXian1.GetComponent<Animator>().Play("xiantiao_Close");
            }
            else
            {
                ElemnetXian.GetComponent<Animator>().Play("xiantiao_Open");
                ElemnetXian1.GetComponent<Animator>().Play("xiantiao_Close");
            }
        }
        //点击未解锁技能条件未处于选中状态
        else if(!choiseskill.transform.GetChild(4).gameObject.activeInHierarchy)
        {
            // Reached when the unlock failed and the node's child 4 is inactive. The confirm popup
            // opens with its first toggle preselected, and Operation hands input to the popup's
            // handlers.
            CombatSkillsEffectPropDiscardUI.SetActive(true);
            CombatSkillsEffectPropDiscardUI.transform.GetChild(2).GetChild(0).GetComponent<UIToggle>().value = true;
            Operation = EnumOperation.CSEffectPropDiscardUI;
            PlayUISoundClip("confirm-window", 0f, "SoundClips/UISoundClips/");
            // Every entry in SkillsOptionGrid is hidden before the popup waits for an answer.
            for (int j = 0; j < SkillsOptionGrid.transform.childCount; j++)
            {
                SkillsOptionGrid.transform.GetChild(j).gameObject.SetActive(false);
            }

            skillcreatone = false;
            
        }
        //开启主动被动技能开启状态条件未具备
        else if (RoleStatus.MasteryNum == 0 ||RoleStatus.MasteryNum< skil.ConsumeValue)
        {
            // The failure branches are tried in order. For example, with MasteryNum 3 and
            // ConsumeValue 5 (child 4 active), this branch shows message _01. With MasteryNum 5
            // and ConsumeValue 5, OpenMastery failing falls through to message _02 below.
            CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().fontSize = 20;
            CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Num0UILable_01");
            CombatSkillsEffectPropNum0UI.SetActive(true);
            // The popup's toggle is set on each time it opens, so CSNum0UIUITips does not need to
            // reset it.
            CombatSkillsEffectPropNum0UI.transform.GetChild(2).GetComponent<UIToggle>().value = true;
            Operation = EnumOperation.CSEffectPropNum0UI;
            PlayUISoundClip("confirm-window", 0f, "SoundClips/UISoundClips/");
        }
        //开启主动被动技能开启状态条件未具备
        else
        {
            // Reached when there are enough points but OpenMastery still returned false.
            CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().fontSize = 20;
            CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Num0UILable_02");
            CombatSkillsEffectPropNum0UI.SetActive(true);
            CombatSkillsEffectPropNum0UI.transform.GetChild(2).GetComponent<UIToggle>().value = true;
            Operation = EnumOperation.CSEffectPropNum0UI;
            PlayUISoundClip("confirm-window", 0f, "SoundClips/UISoundClips/");
        }
        // Runs after every outcome. SkillsConfiguration child 2/0/0 is the grid that
        // enumSkillsConfigurationCtr reads as PassiveSkillsGrid. Destroy only takes effect at the
        // end of the frame, so childCount does not shrink inside the loop and indexing by i
        // reaches every child.
        GameObject TiShuGrid = SkillsConfiguration.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
        for (int i = 0; i < TiShuGrid.transform.childCount; i++)
        {
            Destroy(TiShuGrid.transform.GetChild(i).gameObject);
        }
        // Re-enabling the UIGrid makes it lay out its children again once the grid is refilled.
        TiShuGrid.GetComponent<UIGrid>().enabled=true;
        SkillsConfigurationBool = false;
    }
    /// <summary>
    /// 处理基因图谱点击主被技能，当用户点开这个技能后，进入到当前点击界面超出限制后弹出UI界面随着东西不在开启状态
    /// </summary>
    public void CombatSkillsEffectPropDiscardUITips()
    {
        // Child 2 of the popup holds two toggles: index 0 confirms and index 1 cancels.
        GameObject choiceButtons = CombatSkillsEffectPropDiscardUI.transform.GetChild(2).gameObject;
        //用户点击确定按钮
        if (choiceButtons.transform.GetChild(0).GetComponent<UIToggle>().value)
        {
            CombatSkillsEffectPropDiscardUI.transform.GetChild(2).GetChild(0).GetComponent<UIToggle>().value = false;
            CombatSkillsEffectPropDiscardUI.SetActive(false);
            PlayUISoundClip("confirm-window-yes", 0f, "SoundClips/UISoundClips/");
            // Operation stays SkillGriddingConfiguration only while RoleReturn runs; it is set to
            // enumSkillsConfiguration afterwards.
            Operation = EnumOperation.SkillGriddingConfiguration;
            SkillsOption.SetActive(true);
            //技能刷新
            RoleReturn();
            // Only the first toggle found on in SkillsGriddingGrid is cleared, and the loop stops
            // there.
            for (int j = 0; j < SkillsGriddingGrid.transform.childCount; j++)
            {
                GameObject pathway = SkillsGriddingGrid.transform.GetChild(j).gameObject;
                if (pathway.GetComponent<UIToggle>().value)
                {
                    pathway.GetComponent<UIToggle>().value = false;
                    break;
                }
            }
            Operation = EnumOperation.enumSkillsConfiguration;
            EnumOperationSelect = string.Empty;
            // enumSkillsConfigurationCtr checks for this SkillSelect value to return to the
            // SkillGridding state on its next call.
            SkillSelect = "SkillsConfigurationButton";
            //主动技能页面选择状态
            SkillsGriddingUI.transform.GetChild(0).GetChild(0).DOLocalMove(new Vector3(212f, 73f, 0), 0.1f).SetUpdate(true);

            // enumSkillsConfigurationCtr makes the reverse swap of children 1 and 2.
            SkillsGriddingUI.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            SkillsGriddingUI.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);

            // The same TweenPosition's target is rewritten before every enable in this file (568,
            // 1200 or 2000 on x), so the panel moves toward whichever target was set last.
            SkillsConfiguration.GetComponent<TweenPosition>().to = new Vector3(568f, 75f, 0);
            SkillsConfiguration.GetComponent<TweenPosition>().enabled = true;
            //关闭道具界面
            PropUI.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<PropGridUICtr>().Refish = true;
            // enumSkillsConfigurationCtr shows this child again when it returns to SkillGridding.
            gameObject.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            // Cancel only clears toggle 1, and AddSkillReturnCtr sets toggle 0 on again the next
            // time the popup opens.
            PlayUISoundClip("confirm-window-no", 0f, "SoundClips/UISoundClips/");
            Operation = EnumOperation.SkillGridding;
            choiceButtons.transform.GetChild(1).GetComponent<UIToggle>().value = false;
            CombatSkillsEffectPropDiscardUI.SetActive(false);
        }
        
    }
    /// <summary>
    /// 技能点不够的时候提醒技能点不足进入
    /// </summary>
    public void CSNum0UIUITips()
    {
        // Closes the shortage popup and returns input to the skill grid.
        PlayUISoundClip("confirm-window-no", 0f, "SoundClips/UISoundClips/");
        Operation = EnumOperation.SkillGridding;
        CombatSkillsEffectPropNum0UI.SetActive(false);
    }
    /// <summary>
    /// 切换UI界面上选！
    /// </summary>
    public void CombatSkillsEffectPropDiscardUITipsMoveCtr()
    {
        // With only two choices, moving in either direction flips between them, so this one method
        // serves both directions.
        GameObject choiceButtons = CombatSkillsEffectPropDiscardUI.transform.GetChild(2).gameObject;
        if (choiceButtons.transform.GetChild(0).GetComponent<UIToggle>().value)
        {
            choiceButtons.transform.GetChild(0).GetComponent<UIToggle>().value = false;
            choiceButtons.transform.GetChild(1).GetComponent<UIToggle>().value = true;
        }
        else
        {
            choiceButtons.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            choiceButtons.transform.GetChild(1).GetComponent<UIToggle>().value = false;
        }
    }
    /// <summary>
    /// 点击开启技能界面右键进入控制esc控制
    /// </summary>
    public void CombatSkillsEffectPropDiscardUIReturn()
    {
        // On confirm, CombatSkillsEffectPropDiscardUITips runs first and clears toggle 0. The
        // lines after it turn toggle 0 back on and toggle 1 off, so the popup opens on confirm
        // next time.
        GameObject choiceButtons = CombatSkillsEffectPropDiscardUI.transform.GetChild(2).gameObject;
        //用户点击确定按钮
        if (choiceButtons.transform.GetChild(0).GetComponent<UIToggle>().value)
        {
            CombatSkillsEffectPropDiscardUITips();
            choiceButtons.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            choiceButtons.transform.GetChild(1).GetComponent<UIToggle>().value = false;
            CombatSkillsEffectPropDiscardUI.SetActive(false);

        }
        else
        {
            // Unlike the cancel branch in CombatSkillsEffectPropDiscardUITips, this branch plays
            // no sound and leaves toggle 1 as it is.
            Operation = EnumOperation.SkillGridding;
            CombatSkillsEffectPropDiscardUI.SetActive(false);
        }

    }
    #endregion
    #region 基因图谱内部跳转
   /// <summary>
   /// 基因优性跳转
   /// </summary>
    public void DNAPassivitySkillEsc()
    {
        // Every object recorded in NeidianObj, DingweiObj and XianObj is reactivated before the
        // lists are cleared, so a second call changes nothing. Objects held in DNAInSenceObj are
        // dropped from the list without being reactivated.
        for (int i = 0; i < NeidianObj.Count; i++)
        {
            NeidianObj[i].SetActive(true);
        }
        for (int i = 0; i < DingweiObj.Count; i++)
        {
            DingweiObj[i].SetActive(true);
        }
        for (int i = 0; i < XianObj.Count; i++)
        {
            XianObj[i].SetActive(true);
        }
        DNAInSenceObj.Clear();
        XianObj.Clear();
        NeidianObj.Clear();
        DingweiObj.Clear();




        Operation = EnumOperation.DNA;
    }
  /// <summary>
  /// 键盘操作基因图谱技能选中主动技能往下移动方法
  /// </summary>
    public void MoveDnaPassivityDown()
    {
        GameObject dnaObj = null;
        GameObject dnapathway = null;
        // The first active map of SkillDNAOne, SkillDNATwo and SkillDNAThree is used. Its active,
        // toggled node holds the pathway at child 0/0/0.
        if (SkillDNAOne.activeInHierarchy)
        {
            dnaObj = SkillDNAOne;
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            dnaObj = SkillDNATwo;
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            dnaObj = SkillDNAThree;
        }
        //找出对应图谱
        for (int i = 0; i < dnaObj.transform.childCount; i++)
        {
            GameObject DNA = dnaObj.transform.GetChild(i).gameObject;
            if (DNA.activeInHierarchy)
            {
                if (DNA.GetComponent<UIToggle>().value)
                {
                    dnapathway = DNA.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
                    break;
                }
            }
        }
        //找到选定图谱路径上对应选中技能点
        for (int i = 0; i < dnapathway.transform.childCount; i++)
        {
            // The loop stops at i == 4 before checking child 4, so only children 0 to 3 can be the
            // current selection. If none of them is on, selection goes to child 0.
            if (i == 4)
            {
                dnapathway.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                // EnumOperationSelect holds the entry's name, which DnaPassivityCtr parses as an
                // int, so pathway entries must have numeric names.
                EnumOperationSelect = dnapathway.transform.GetChild(0).gameObject.name;
                break;
            }
            else if (dnapathway.transform.GetChild(i).GetComponent<UIToggle>().value)
            {
                dnapathway.transform.GetChild(i).GetComponent<UIToggle>().value = false;
                // Selection moves to the next entry if it is active and wraps to child 0
                // otherwise. For example, with child 2 on and child 3 inactive, child 0 becomes
                // selected.
                if (dnapathway.transform.GetChild(i + 1).gameObject.activeInHierarchy)
                {
                    dnapathway.transform.GetChild(i + 1).GetComponent<UIToggle>().value = true;
                    EnumOperationSelect = dnapathway.transform.GetChild(i + 1).gameObject.name;
                }
                else
                {
                    dnapathway.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    EnumOperationSelect = dnapathway.transform.GetChild(0).gameObject.name;
                }
                break;
            }
        }
          
    }
    /// <summary>
    /// 与MoveDnaPassivityDown同样
    /// </summary>
    public void MoveDnaPassivityUp()
    {
        GameObject dnaObj = null;
        GameObject dnapathway = null;
        if (SkillDNAOne.activeInHierarchy)
        {
            dnaObj = SkillDNAOne;
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            dnaObj = SkillDNATwo;
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            dnaObj = SkillDNAThree;
        }
        for (int i = 0; i < dnaObj.transform.childCount; i++)
        {
            GameObject DNA = dnaObj.transform.GetChild(i).gameObject;
            if (DNA.activeInHierarchy)
            {
                if (DNA.GetComponent<UIToggle>().value)
                {
                    dnapathway = DNA.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
                    break;
                }
            }
        }
        // For i > 0 the selection moves to child i-1. From child 0 it wraps to the highest active
        // child among 3, 2 and 1, checked in that order; for example, with child 3 inactive and
        // child 2 active, child 2 is selected. If no toggle is on, nothing changes.
        for (int i = 0; i < dnapathway.transform.childCount; i++)
        {
            if(i!=0)
            {
                if (dnapathway.transform.GetChild(i).GetComponent<UIToggle>().value)
                {
                    dnapathway.transform.GetChild(i).GetComponent<UIToggle>().value = false;
                    dnapathway.transform.GetChild(i - 1).GetComponent<UIToggle>().value = true;
                    EnumOperationSelect = dnapathway.transform.GetChild(i - 1).gameObject.name;
                    break;
                }
                   
            }
            else if(i==0)
            {
                if (dnapathway.transform.GetChild(i).GetComponent<UIToggle>().value)
                {
                    dnapathway.transform.GetChild(i).GetComponent<UIToggle>().value = false;
                    if (dnapathway.transform.GetChild(3).gameObject.activeInHierarchy)
                    {
                        dnapathway.transform.GetChild(3).GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = dnapathway.transform.GetChild(3).gameObject.name;
                    }
                    else if (dnapathway.transform.GetChild(2).gameObject.activeInHierarchy)
                    {
                        dnapathway.transform.GetChild(2).GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = dnapathway.transform.GetChild(2).gameObject.name;
                    }
                    else
                    {
                        dnapathway.transform.GetChild(1).GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = dnapathway.transform.GetChild(1).gameObject.name;
                    }
                    break;
                }
            }
        }

    }

   /// <summary>
   /// 基因优性内部触发
   /// </summary>
    public void DnaPassivityCtr()
    {
        
        GameObject dnaObj = null;
        GameObject dnapathway = null;
        int masteryID = 0;
        if (SkillDNAOne.activeInHierarchy)
        {
            dnaObj = SkillDNAOne;
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            dnaObj = SkillDNATwo;
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            dnaObj = SkillDNAThree;
        }
        // Unlike the move methods, this loop does not check activeInHierarchy: the first toggled
        // child wins, and the mastery ID comes from the name of its child 3.
        for (int i = 0; i < dnaObj.transform.childCount; i++)
        {
            dnapathway = dnaObj.transform.GetChild(i).gameObject;
            if (dnapathway.GetComponent<UIToggle>().value)
            {
                masteryID = int.Parse(dnapathway.transform.GetChild(3).name);
                break;
            }
        }
        // The pathway entry chosen with the move methods is passed to OpenMastery as the passive
        // choice.
        if (LSkillMastery.OpenMastery(RoleStatus, masteryID, int.Parse(EnumOperationSelect)))
        {
            // ChoosablePassivity is a '|'-separated list of passive IDs; for example, "101|102"
            // gives two IDs, each looked up as an EPassiveSkills.
            string[] pathwaylist = LBase.Get<ESkillMastery>(masteryID).ChoosablePassivity.Split('|');
            // The selected entry's name is written into child 0. This follows the same
            // child-0-name convention that AddSkillReturnCtr parses as a node's passive choice.
            dnapathway.transform.GetChild(0).gameObject.name = EnumOperationSelect;
            
            if (pathwaylist.Length >= 1)
            {
                for (int i = 0; i < pathwaylist.Length; i++)
                {
                    EPassiveSkills epss = LBase.Get<EPassiveSkills>(int.Parse(pathwaylist[i]));
                    for (int j = 0; j < RoleStatus.PassiveSkillsList.Count; j++)
                    {
                        // Only options already in RoleStatus.PassiveSkillsList are marked. Each
                        // one is found by its ID as the child name and gets child 4 hidden and
                        // child 5 shown and renamed "Open". If several options are owned, the last
                        // one in list order sets the node's icon.
                        if (RoleStatus.PassiveSkillsList[j] == int.Parse(pathwaylist[i]))
                        {
                            GameObject DNAPList = dnapathway.transform.GetChild(0).GetChild(0).GetChild(0).FindChild(pathwaylist[i] + "").gameObject;
                            DNAPList.transform.GetChild(4).gameObject.SetActive(false);
                            DNAPList.transform.GetChild(5).gameObject.name = "Open";
                            DNAPList.transform.GetChild(5).gameObject.SetActive(true);
                            dnapathway.transform.GetChild(5).GetComponent<UISprite>().spriteName = epss.Icon;
                            break;
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region 立刻选择技能功能

    /// <summary>
    /// 技能最优界面选择退出或其他状态进入到当前状态
    /// </summary>
    public void enumSkillsConfigurationCtr()
    {
        // anySlotSelected is true when any configuration slot toggle is on. Only then does the skill option
        // list open, with its first entry selected and the scroll bar reset to the top.
        bool anySlotSelected = false;
        // SkillsConfiguration child 0 holds the slot toggles.
        GameObject TiShuGrid = SkillsConfiguration.transform.GetChild(0).gameObject;
        for (int i = 0; i < TiShuGrid.transform.childCount; i++)
        {
            if (TiShuGrid.transform.GetChild(i).gameObject.GetComponent<UIToggle>().value)
            {
                anySlotSelected = true;
                break;
            }
        }
        if (anySlotSelected)
        {
            // GameObject.Find looks the object up by name among active objects.
            GameObject SkillsAllList = GameObject.Find("SkillsOptionGrid");
            if (SkillsAllList.transform.childCount != 0)
            {
                SkillsAllList.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                Operation = EnumOperation.SkillsOption;
                GameObject.Find("SkillsOptionScrollBar").GetComponent<UIScrollBar>().value = 0f;
                SkillsConfiguration.GetComponent<TweenPosition>().to = new Vector3(2000f, 75f, 0);
                SkillsConfiguration.GetComponent<TweenPosition>().enabled = true;
                SkillsOption.GetComponent<TweenPosition>().to = new Vector3(568f, -113f, 0f);
                SkillsOption.GetComponent<TweenPosition>().enabled = true;
                SkillsOption.GetComponent<TweenAlpha>().enabled = true;
            }
            // The sound plays whenever a slot is selected, even when the option list is empty.
            PlayUISoundClip("select-skill", 0f, "SoundClips/UISoundClips/");
        }
        // The three SkillSelect checks are separate ifs, not else-ifs. If a slot was selected and
        // SkillSelect is "SkillsConfigurationButton", Operation goes to SkillsOption above and is
        // then overwritten with SkillGridding here.
        if (SkillSelect == "SkillsConfigurationButton")
        {
            Operation = EnumOperation.SkillGridding;
            SkillsGriddingUI.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;

            SkillsGriddingUI.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            SkillsGriddingUI.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

            SkillsConfiguration.GetComponent<TweenPosition>().to = new Vector3(1200f, 75f, 0);
            SkillsConfiguration.GetComponent<TweenPosition>().enabled = true;
            gameObject.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
        }
        if (SkillSelect == "TishuSkills")
        {
            // In this branch and the PassiveSkills branch below, SkillSelect is replaced by the
            // name of the first entry, so the later checks compare against that name instead.
            GameObject BodySkillsGrid = SkillsConfiguration.transform.GetChild(3).GetChild(0).GetChild(0).gameObject;
            if (BodySkillsGrid.transform.childCount > 0)
            {
                BodySkillsGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                SkillSelect = BodySkillsGrid.transform.GetChild(0).gameObject.name;
                Operation = EnumOperation.BodySkills;
            }
        }
        if (SkillSelect == "PassiveSkills")
        {
            // This is the same grid that AddSkillReturnCtr empties. Once those objects are
            // destroyed, this branch finds no entry until the grid is refilled.
            GameObject PassiveSkillsGrid = SkillsConfiguration.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
            if (PassiveSkillsGrid.transform.childCount > 0)
            {
                PassiveSkillsGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                SkillSelect = PassiveSkillsGrid.transform.GetChild(0).gameObject.name;
                Operation = EnumOperation.NoBodySkills;
            }
        }
    }
    #endregion
}
