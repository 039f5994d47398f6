/*
 * Switches between three skill panels of a rotating ring and builds and unlocks cells of a
 * skill-mastery grid. MoveDNARight and MoveDNALift cycle through the panels in opposite
 * directions. Each gives the new panel the same graded scale and fade, then resets the ring
 * rotation and the DNA effect. SkillGriddingCtr fills each grid cell from the "Lachesis"
 * ESkillMastery rows, storing IDs in the names of the cell's child objects and colouring cells by
 * the role's open-mastery list. OpenSkillGridding reads those names back for the toggled cell, so
 * SkillGriddingCtr must have run on the grid before it.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using UnityEngine;

#endregion

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Moves one panel to the right in the cycle One → Two → Three → One. Every field reset, the
    /// animator restart and the end-of-move reset match MoveDNALift, so both directions leave the
    /// ring in the same starting state.
    /// </summary>
    public void MoveDNARight()
    {
        HelpMoveNum = 1;
        DNANum = 0;
        MoveCount = 0;
        ColorChangeBool = true;
        // Restarts the ring animator from its "Start" state with the MoveNum parameter at 0, while
        // the MoveNum field itself is set to 99 on the next lines.
        SkillYuanHuan.GetComponent<Animator>().Play("Start");
        SkillYuanHuan.GetComponent<Animator>().SetInteger("MoveNum", 0);
        MoveNum = 99;


        // Only the first active panel, checked in order One, Two, Three, is switched. If none is
        // active, no panel changes, but the counter, animator and effect resets still happen.
        if (SkillDNAOne.activeInHierarchy)
        {
            // Clears every toggle on the outgoing panel before hiding it, so no cell on a hidden
            // panel stays selected.
            for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
            {
                GameObject obj = SkillDNAOne.transform.GetChild(i).gameObject;
                if (obj.GetComponent<UIToggle>().value)
                {
                    obj.GetComponent<UIToggle>().value = false;
                }
            }
            SkillDNAOne.SetActive(false);
            SkillDNATwo.SetActive(true);
            // Child 0 of the incoming panel becomes the selected cell.
            SkillDNATwo.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            // Lays the children out by index. Child 0 is full size; all others are at 0.7 scale.
            // Alpha fades 1, 1, 0.7, 0.4, 0.1, then 0 for child 5 and beyond, so a panel with 8
            // children shows children 5 to 7 fully transparent.
            for (int i = 0; i < SkillDNATwo.transform.childCount; i++)
            {
                GameObject obj = SkillDNATwo.transform.GetChild(i).gameObject;
                if (i == 0)
                {
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 1)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 2)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.7f;
                }
                else if (i == 3)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.4f;
                }
                else if (i == 4)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.1f;
                }
                else
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0f;
                    
                }
            }
            
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNATwo.transform.childCount; i++)
            {
                GameObject obj = SkillDNATwo.transform.GetChild(i).gameObject;
                if (obj.GetComponent<UIToggle>().value)
                {
                    obj.GetComponent<UIToggle>().value = false;
                }
            }
            SkillDNATwo.SetActive(false);
            SkillDNAThree.SetActive(true);
            SkillDNAThree.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
            {
                GameObject obj = SkillDNAThree.transform.GetChild(i).gameObject;
                
                if (i == 0)
                {
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 1)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 2)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.7f;
                }
                else if (i == 3)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.4f;
                }
                else if (i == 4)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.1f;
                }
                else
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0f;
                }
            }
           
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
            {
                GameObject obj = SkillDNAThree.transform.GetChild(i).gameObject;
                if (obj.GetComponent<UIToggle>().value)
                {
                    obj.GetComponent<UIToggle>().value = false;
                }
            }
            SkillDNAThree.SetActive(false);
            SkillDNAOne.SetActive(true);
            // Only the wrap from Three back to One enables the TweenPosition on panel One. The
            // other transitions in either direction switch panels without touching a tween.
            SkillDNAOne.GetComponent<TweenPosition>().enabled = true;
            SkillDNAOne.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
            {
                GameObject obj = SkillDNAOne.transform.GetChild(i).gameObject;
                if (i == 0)
                {
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 1)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 2)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.7f;
                }
                else if (i == 3)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.4f;
                }
                else if (i == 4)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.1f;
                }
                else
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0f;
                }
            }
        }
        // After every move the ring rotation goes back to ringStartRotation and the DNA effect is stopped with
        // its timer at zero.
        DNAEffectCtr DnaEffectCtrObj = CombatSkillsEffectDNAPanel.GetComponent<DNAEffectCtr>();
        SkillYuanHuan.transform.localRotation = ringStartRotation;
        DnaEffectCtrObj.useeffect = false;
        DnaEffectCtrObj.time = 0;
    }

    /// <summary>
    /// Mirror of MoveDNARight that cycles left: One → Three, Two → One, Three → Two. It uses the
    /// same per-index scale and alpha layout.
    /// </summary>
    public void MoveDNALift()
    {
        HelpMoveNum = 1;
        
        MoveCount = 0;
        DNANum = 0;
        ColorChangeBool = true;
        SkillYuanHuan.GetComponent<Animator>().Play("Start");
        SkillYuanHuan.GetComponent<Animator>().SetInteger("MoveNum", 0);
        MoveNum = 99;


        // Wrap case: from the first panel, moving left lands on the third.
        if (SkillDNAOne.activeInHierarchy)
        {
           
            
            for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
            {
                GameObject obj = SkillDNAOne.transform.GetChild(i).gameObject;
                if (obj.GetComponent<UIToggle>().value)
                {
                    obj.GetComponent<UIToggle>().value = false;
                }
            }
            SkillDNAOne.SetActive(false);
            SkillDNAThree.SetActive(true);
            SkillDNAThree.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
            {
                GameObject obj = SkillDNAThree.transform.GetChild(i).gameObject;
                if (i == 0)
                {
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 1)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 2)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.7f;
                }
                else if (i == 3)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.4f;
                }
                else if (i == 4)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.1f;
                }
                else
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0f;
                }
            }
           
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNATwo.transform.childCount; i++)
            {
                GameObject obj = SkillDNATwo.transform.GetChild(i).gameObject;
                if (obj.GetComponent<UIToggle>().value)
                {
                    obj.GetComponent<UIToggle>().value = false;
                }
            }
            SkillDNATwo.SetActive(false);
            SkillDNAOne.SetActive(true);
            // For this transition and for Three → Two, child 0's toggle is set both before and
            // after the layout loop. The loop changes only scale and alpha, so the selection ends
            // on child 0 either way.
            SkillDNAOne.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
            {
                GameObject obj = SkillDNAOne.transform.GetChild(i).gameObject;
                if (i == 0)
                {
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 1)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 2)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.7f;
                }
                else if (i == 3)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.4f;
                }
                else if (i == 4)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.1f;
                }
                else
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0f;
                }
            }
            SkillDNAOne.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
            {
                GameObject obj = SkillDNAThree.transform.GetChild(i).gameObject;
                if (obj.GetComponent<UIToggle>().value)
                {
                    obj.GetComponent<UIToggle>().value = false;
                }
            }
            SkillDNAThree.SetActive(false);
            SkillDNATwo.SetActive(true);
            SkillDNATwo.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            for (int i = 0; i < SkillDNATwo.transform.childCount; i++)
            {
                GameObject obj = SkillDNATwo.transform.GetChild(i).gameObject;
                if (i == 0)
                {
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 1)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 1f;
                }
                else if (i == 2)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.7f;
                }
                else if (i == 3)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.4f;
                }
                else if (i == 4)
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0.1f;
                }
                else
                {
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    obj.GetComponent<UISprite>().alpha = 0f;
                }
            }
            SkillDNATwo.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        }
        // Same end-of-move reset as in MoveDNARight: ring back to ringStartRotation, DNA effect
        // off, timer zero.
        SkillYuanHuan.transform.localRotation = ringStartRotation;
        DNAEffectCtr DnaEffectCtrObj = CombatSkillsEffectDNAPanel.GetComponent<DNAEffectCtr>();
        DnaEffectCtrObj.useeffect = false;
        DnaEffectCtrObj.time = 0;
    }
    
   //控制技能栅格状态
  
    public void SkillGriddingCtr()
  {
    
    //每次首先将遍历之前的颜色设置为初始颜色
    
    OpenMasteryList = RoleStatus.OpenMasteryList;

    //命运女神黑丝栅格
    skillMasterylist = LBase.ListAllObject<ESkillMastery>().Where(c=>c.RoleName == "Lachesis").ToList();
    var RoleSkillPointa = RoleStatus.SkillCastList;
    // First pass fills every cell except child 0. Each cell's child 1 name must hold two integers
    // joined by '#', the mastery number and the grid location. int.Parse throws on any other text,
    // and a name without '#' leaves no second part to read.
    for (int i = 0; i < SkillsGriddingGrid.transform.childCount; i++)
    {
        GameObject obj = SkillsGriddingGrid.transform.GetChild(i).gameObject;
        if (i != 0)
        {
            string name = obj.transform.GetChild(1).gameObject.name;
            // Example: a child 1 named "3#2" matches the "Lachesis" row with MasteryNum 3 and
            // Location 2.
            string[] Skillpointaandlocation = name.Split('#');
            //技能点和栅格位置都对应上的属性
            var mastery = skillMasterylist
                    .FirstOrDefault(c => c.MasteryNum == int.Parse(Skillpointaandlocation[0])
                                         && c.Location == int.Parse(Skillpointaandlocation[1]));
            if (mastery != null)
            {
                // The matched row is stored in the names of the cell's children: child 0 holds the
                // prerequisite ID, child 2 the mastery ID, child 3 the skill ID, and child 4 the
                // choosable passive. The second pass and OpenSkillGridding read these names back.
                obj.transform.GetChild(0).name = mastery.PrepositionID.ToString();
                obj.transform.GetChild(2).name = mastery.ID.ToString();
                obj.transform.GetChild(3).name = mastery.SkillID;
               
                obj.transform.GetChild(4).name = mastery.ChoosablePassivity;
                obj.GetComponent<UISprite>().spriteName = mastery.Icon;
                obj.GetComponent<UISprite>().MakePixelPerfect();
                // Only cells with at least seven children have the attached icon at child 6. This
                // same check guards every later use of child 6.
                if (obj.transform.childCount >= 7)
                {
                    obj.transform.GetChild(6).GetComponent<UISprite>().spriteName = mastery.AttachIcon;
                }
                
            }
            else
            {
                // With no matching row, the cell's names and sprite are left as they were, and the
                // second pass still parses child 2's name as an integer.
                Debug.Log("ESkillMastery is error " + string.Join("#", Skillpointaandlocation));
            }
        }
       
            
    
    }
    
    // Second pass colours the cells by unlock state. Child 0 and child 55 are skipped here,
    // although child 55 was still filled in the first pass.
    for (int i = 0; i < SkillsGriddingGrid.transform.childCount; i++)
    {
        
        GameObject obj = SkillsGriddingGrid.transform.GetChild(i).gameObject;
        if (i == 0 || i == 55)
        {
            continue;
        }
        // A cell is open when its mastery ID, taken from child 2's name, is in
        // RoleStatus.OpenMasteryList. It then uses the colour atlas, its child 5 is hidden and
        // renamed "Close", and child 0's first child is shown.
        if (OpenMasteryList.IndexOf(int.Parse(obj.transform.GetChild(2).name)) != -1)
        {
            obj.transform.GetComponent<UISprite>().atlas = skillGriddingColor;
            obj.transform.GetChild(5).gameObject.SetActive(false);
            // The "Close"/"Open" name on child 5 records the cell's unlock state.
            // OpenSkillGridding checks this name when an unlock attempt fails.
            obj.transform.GetChild(5).name = "Close";
            obj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            if (obj.transform.childCount >= 7)
            {
                obj.transform.GetChild(6).GetComponent<UISprite>().atlas = skillGriddingColor;
                obj.transform.GetChild(6).GetChild(0).gameObject.SetActive(true);
                // Simulate(0.1f) advances the attached icon's particle system a tenth of a second
                // so it starts already emitting.
                obj.transform.GetChild(6).GetChild(0).GetComponent<ParticleSystem>().Simulate(0.1f);
            }
        }
        else
        {
            // A locked cell uses the black atlas, shows child 5 named "Open", and hides both
            // children of child 0 and the attached-icon child.
            obj.transform.GetComponent<UISprite>().atlas = skillGriddingBlack;
            obj.transform.GetChild(5).gameObject.SetActive(true);
            obj.transform.GetChild(5).name = "Open";
            obj.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            obj.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            if (obj.transform.childCount >= 7)
            {
                obj.transform.GetChild(6).GetComponent<UISprite>().atlas = skillGriddingBlack;
                obj.transform.GetChild(6).GetChild(0).gameObject.SetActive(false);
            }
           
        }
        // Child 5 is hidden again on any cell whose prerequisite ID, from child 0's name, is in
        // the open list. So after this pass child 5 shows only on locked cells whose prerequisite
        // is still locked.
        for (int j = 0; j < OpenMasteryList.Count; j++)
        {
            if (obj.transform.GetChild(0).name == OpenMasteryList[j].ToString())
            {
                obj.transform.GetChild(5).gameObject.SetActive(false);
            }
        }
    }
    





  }

   
   //打开技能栅格
    public void OpenSkillGridding()
    {
        // Picks the first toggled cell, skipping child 0. If no cell is toggled, the method does
        // nothing.
        GameObject WillUseGridding = null;
        
        var mastery = new ESkillMastery();
        for (int i = 0; i < SkillsGriddingGrid.transform.childCount; i++)
        {
            if (i != 0)
            {
                GameObject obj = SkillsGriddingGrid.transform.GetChild(i).gameObject;
                
                if (obj.GetComponent<UIToggle>().value == true)
                {
                    WillUseGridding = obj;
                    break;
                }
            }
            
        }
        if (WillUseGridding != null)
        {
            // Child 2's name, written by SkillGriddingCtr, gives the mastery ID. That ID selects
            // the ESkillMastery row and is passed to LSkillMastery.OpenMastery.
            int masterystoneID = int.Parse(WillUseGridding.transform.GetChild(2).name);
            mastery = LBase.Get<ESkillMastery>(masterystoneID);
            //判断技能是否可以解锁
            bool OpenMasteryBool;
            
                if (String.IsNullOrEmpty(mastery.ChoosablePassivity)) //判断技能内有无可选项
                {
                    OpenMasteryBool = LSkillMastery.OpenMastery(RoleStatus, masterystoneID, 0);
                }
                else//栅格上有附加属性的情况
                {
                    // For a cell with a choosable passive, child 4's name is parsed as the option
                    // passed to OpenMastery, so it must be an integer string. Cells without one
                    // pass 0.
                    OpenMasteryBool = LSkillMastery.OpenMastery(RoleStatus, masterystoneID, int.Parse(WillUseGridding.transform.GetChild(4).name));
                }
            
            
            
            // On success the cell is redrawn as open and both children of child 0 are shown. The
            // "Close" name is set so a later failed attempt on this cell takes the already-open
            // branch.
            if (OpenMasteryBool)
            {
                PlayUISoundClip("open-skills-interface", 0f, "SoundClips/UISoundClips/");
                WillUseGridding.GetComponent<UISprite>().atlas = skillGriddingColor;
                
                WillUseGridding.transform.GetChild(5).name = "Close";
                // Both the skill-effect container and the grid-panel skill container under
                // SkillsConfiguration are emptied.
                GameObject skilleffect = SkillsConfiguration.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
                WillUseGridding.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                WillUseGridding.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                WillUseGridding.transform.GetChild(0).GetChild(1).GetComponent<ParticleSystem>().Simulate(0.1f);
                
                //销毁特效
                for (int i = 0; i < skilleffect.transform.childCount; i++)
                {
                    // Unity's Destroy takes effect only at the end of the frame, so childCount and
                    // GetChild(i) stay stable while this loop walks the children.
                    Destroy(skilleffect.transform.GetChild(i).gameObject);
                    
                }
                // Each container's UIGrid is enabled again after its children are queued for
                // removal.
                skilleffect.GetComponent<UIGrid>().enabled = true;
                //销毁栅格面板的技能
               GameObject Gridding = SkillsConfiguration.transform.GetChild(3).GetChild(0).GetChild(0).gameObject;
                for (int i = 0; i < Gridding.transform.childCount; i++)
                {
                    Destroy(Gridding.transform.GetChild(i).gameObject);
                    
                }
                Gridding.GetComponent<UIGrid>().enabled = true;
               
                // Both flags are set true only after a successful unlock.
                SkillsConfigurationBool = true;
                SkillGriddingCtrBool = true;
                // The attached icon's effect is shown only for cells with a child 6, matching the
                // check used in SkillGriddingCtr.
                if (WillUseGridding.transform.childCount >= 7)
                {
                    WillUseGridding.transform.GetChild(6).GetChild(0).gameObject.SetActive(true);
                }
               
            }
            else
            {
                
                // A cell whose child 5 is named "Close" was already open. The failure opens the
                // discard dialog with its first toggle selected, sets Operation to
                // CSEffectPropDiscardUI, hides every skill option and clears skillcreatone.
                if (WillUseGridding.transform.GetChild(5).gameObject.name == "Close")
                {
                    CombatSkillsEffectPropDiscardUI.SetActive(true);
                    CombatSkillsEffectPropDiscardUI.transform.GetChild(2).GetChild(0).GetComponent<UIToggle>().value = true;
                    Operation = EnumOperation.CSEffectPropDiscardUI;
                    PlayUISoundClip("confirm-window", 0f, "SoundClips/UISoundClips/");
                    
                   
                   for (int i = 0; i < SkillsOptionGrid.transform.childCount; i++)
                   {
                       SkillsOptionGrid.transform.GetChild(i).gameObject.SetActive(false);
                   }
                   skillcreatone = false;
                }
                else
                {
                    // Otherwise the label text depends on mastery points. For example, MasteryNum
                    // 3 with ConsumeValue 5 shows the _01 text, while MasteryNum 5 with
                    // ConsumeValue 5 shows the _02 text even though the unlock still failed.
                    if (RoleStatus.MasteryNum == 0 || RoleStatus.MasteryNum < mastery.ConsumeValue)
                    {
                        CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().fontSize = 20;
                        CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Num0UILable_01");
                   
                    } 
                    else
                    {
                        CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().fontSize = 20;
                        CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Num0UILable_02");
                   
                    }
                    // Both failure texts share this dialog: it is shown with child 2 toggled,
                    // Operation set to CSEffectPropNum0UI, and the invalid-click sound played.
                    CombatSkillsEffectPropNum0UI.SetActive(true);
                    CombatSkillsEffectPropNum0UI.transform.GetChild(2).GetComponent<UIToggle>().value = true;
                    Operation = EnumOperation.CSEffectPropNum0UI;
                    PlayUISoundClip("UI_Click-invalid", 0f, "SoundClips/UISoundClips/");
                   
                    
                }
            }
        }
    }
   
}
