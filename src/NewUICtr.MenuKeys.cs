using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Reads the menu keys each frame and hands the press to the handler of the current Operation.
    /// Operation is read once before any handler runs, so a handler that changes the mode does not
    /// get the same press again in its new mode. Cancel on a first-level tab in Common is left to
    /// UIGlobCtr, which closes the menu. LateUpdate calls this, after every Update: UIGlobCtr's
    /// Update then sees the mode the Cancel was pressed in, so a Cancel that leaves a list for
    /// Common does not also close the menu.
    /// </summary>
    private void MenuKeys()
    {
        // A menu opened with the MiniMap key (TaskCtr sets tebbool) is closed with the same key.
        if (tebbool && InputManager.HaveInput(InputCode.MiniMap, KeyPressType.Down))
        {
            MiniMapUIEscTeb();
            return;
        }

        switch (Operation)
        {
            case EnumOperation.Common:
                CommonKey();
                break;
            case EnumOperation.PropGrid:
                // Item list: Up and Down move in the shown category page, Left and Right change
                // the category tab, Confirm opens the action menu and Cancel leaves the list.
                RouteKeys(() => EnumUp(PropPageName(), PropUI.transform.GetChild(5).name),
                    () => EnumDown(PropPageName(), PropUI.transform.GetChild(5).name),
                    () => PropTagMove("Lift"), () => PropTagMove("Right"), PropCtrFunction, PropUILift);
                break;
            case EnumOperation.PropDiscard:
                // Yes/no question of the item action menu: Up and Down switch the answer, as in
                // the other yes/no boxes of the game.
                RouteKeys(() => EnumUp("PropDiscardUIGrid"), () => EnumDown("PropDiscardUIGrid"), null, null,
                    PropDiscardEnter, PropDiscardNoFunction);
                break;
            case EnumOperation.EqumentFilterGrid:
                // Equipment filter list of one slot.
                RouteKeys(() => EnumUp("EqumentFilterGrid", EqumentFilterUI.transform.GetChild(5).name),
                    () => EnumDown("EqumentFilterGrid", EqumentFilterUI.transform.GetChild(5).name),
                    EqumentFilterLift, null, EqumentFilterGridCtr, EqumentFilterLift);
                break;
            case EnumOperation.EqumentUIPassiveSkills:
                // Passive skill list of the equipment page; Up on its first row hands back to
                // Common.
                RouteKeys(MoveUpEqmentUI, MoveDownEqmentUI, null, null, null, null);
                break;
            case EnumOperation.TaskUnderway:
                // The underway and the finished task lists share TaskPandectScrollBar.
                RouteKeys(() => EnumUp("TaskUnderwayGrid", "TaskPandectScrollBar"),
                    () => EnumDown("TaskUnderwayGrid", "TaskPandectScrollBar"),
                    TaskUnderwayLift, null, TaskTrackUseUnderway, TaskUnderwayLift);
                break;
            case EnumOperation.TaskALL:
                RouteKeys(() => EnumUp("TaskALLGrid", "TaskPandectScrollBar"),
                    () => EnumDown("TaskALLGrid", "TaskPandectScrollBar"), TaskALLLift, null, null, TaskALLLift);
                break;
            case EnumOperation.TaskTrackUnderwayFunction:
                // Track button of the selected task: Confirm tracks it, Cancel goes back to the
                // underway list.
                RouteKeys(null, null, null, null, usreTrackUnderway, TaskTrackEsc);
                break;
            case EnumOperation.TaskTrackFinshFunction:
                RouteKeys(null, null, null, null, usreTrackFinsh, TaskTrackEsc);
                break;
            case EnumOperation.StoryTask:
                // One open story section; all four share StoryAllScrollBar.
                RouteKeys(() => EnumUp("StoryTaskGrid", "StoryAllScrollBar"),
                    () => EnumDown("StoryTaskGrid", "StoryAllScrollBar"), StoryTaskLift, null, null, StoryTaskLift);
                break;
            case EnumOperation.StoryMaster:
                RouteKeys(() => EnumUp("StoryMasterGrid", "StoryAllScrollBar"),
                    () => EnumDown("StoryMasterGrid", "StoryAllScrollBar"), StoryMasterLift, null, null, StoryMasterLift);
                break;
            case EnumOperation.StorySkills:
                RouteKeys(() => EnumUp("StorySkillsGrid", "StoryAllScrollBar"),
                    () => EnumDown("StorySkillsGrid", "StoryAllScrollBar"), StorySkillsLift, null, null, StorySkillsLift);
                break;
            case EnumOperation.StoryRoutine:
                RouteKeys(() => EnumUp("StoryRoutineGrid", "StoryAllScrollBar"),
                    () => EnumDown("StoryRoutineGrid", "StoryAllScrollBar"), StoryRoutineLift, null, null, StoryRoutineLift);
                break;
            case EnumOperation.LoadGameGrid:
                // Load and save slot lists; each panel's child 0 is its scroll bar. ChoiseLoad
                // reads Confirm itself.
                RouteKeys(() => LoadUp("LoadGameGrid", SaveLoadUI.transform.GetChild(0).name),
                    () => LoadDown("LoadGameGrid", SaveLoadUI.transform.GetChild(0).name),
                    SaveLoadUILift, null, ChoiseLoad, SaveLoadUILift);
                break;
            case EnumOperation.SaveGameGrid:
                RouteKeys(() => LoadUp("SaveGameGrid", SaveGameUI.transform.GetChild(0).name),
                    () => LoadDown("SaveGameGrid", SaveGameUI.transform.GetChild(0).name),
                    SaveGameUILift, null, SaveStatus, SaveGameUILift);
                break;
            case EnumOperation.SkillDetailedGrid:
                RouteKeys(() => EnumUp("SkillDetailedGrid"), () => EnumDown("SkillDetailedGrid"), null, null, null,
                    SkillDetailedGridEsc);
                break;
            case EnumOperation.SkillsWhiteStripGrid:
                RouteKeys(null, null, SkillsWhiteStripGridLift, SkillsWhiteStripGridRight, SkillsWhiteStripGridEnter, null);
                break;
            case EnumOperation.DNA:
                // DNA chains: Up and Down step along the shown chain, Left and Right change chain.
                RouteKeys(MoveDNAUp, MoveDNADown, MoveDNALift, MoveDNARight, AddSkillReturnCtr, CombatSkillsEffectEsc);
                break;
            case EnumOperation.DNAPassivitySkill:
                RouteKeys(MoveDnaPassivityUp, MoveDnaPassivityDown, null, null, DnaPassivityCtr, DNAPassivitySkillEsc);
                break;
            case EnumOperation.enumSkillsConfiguration:
                RouteKeys(SkillsConfigurationMoveUp, SkillsConfigurationMoveDown, null, null, enumSkillsConfigurationCtr,
                    enumSkillsConfigurationEsc);
                break;
            case EnumOperation.SkillsOption:
                RouteKeys(() => EnumUp("SkillsOptionGrid", "SkillsOptionScrollBar"),
                    () => EnumDown("SkillsOptionGrid", "SkillsOptionScrollBar"), null, null, SkillOptionCtrChangeSkill,
                    SkillOptionEsc);
                break;
            case EnumOperation.BodySkills:
            case EnumOperation.NoBodySkills:
                // Body and passive skill lists of the configuration page; Cancel is the page's own
                // Esc, which also clears the passive list toggles.
                RouteKeys(null, null, null, null, null, enumSkillsConfigurationEsc);
                break;
            case EnumOperation.SkillGridding:
                RouteKeys(() => SkillGriddingMove("Up"), () => SkillGriddingMove("Down"), () => SkillGriddingMove("Lift"),
                    () => SkillGriddingMove("Right"), OpenSkillGridding, CombatSkillsEffectPropDiscardUIReturn);
                break;
            case EnumOperation.CSEffectPropDiscardUI:
                // Confirm/cancel box of the skill grid; Up and Down switch the answer.
                RouteKeys(CombatSkillsEffectPropDiscardUITipsMoveCtr, CombatSkillsEffectPropDiscardUITipsMoveCtr, null, null,
                    CombatSkillsEffectPropDiscardUITips, CombatSkillsEffectPropDiscardUIReturn);
                break;
            case EnumOperation.CSEffectPropNum0UI:
                // Notice that the mastery points are too few; either key closes it.
                RouteKeys(null, null, null, null, CSNum0UIUITips, CSNum0UIUITips);
                break;
            case EnumOperation.Map:
                // MoveMiniUI reads the held arrows itself.
                MoveMiniUI();
                RouteKeys(null, null, null, null, null, MiniMapUIEsc);
                break;
            case EnumOperation.Illustrated:
                RouteKeys(IllustratedUp, IllustratedDown, null, null, null, IllustratedEsc);
                break;
            case EnumOperation.TJMasterGrid:
                // Catalogue lists under PictureCJAllUI.
                RouteKeys(() => MoveTJUp(TJGridName(true)), () => MoveTJDown(TJGridName(true)), null, null, null, TJMasterEsc);
                break;
            case EnumOperation.TJRoleGrid:
                RouteKeys(() => MoveTJUp(TJGridName(false)), () => MoveTJDown(TJGridName(false)), null, null, null, TJRoleEsc);
                break;
            case EnumOperation.NoteBook:
                // Notebook tab list: the tabs are EMainInterface entries, moved over as in Common.
                RouteKeys(() => CommonUp(SelectID), () => CommonDown(SelectID), null, null, NoteBookEnter, NoteBookEsc);
                break;
            case EnumOperation.NoteBookInputKey:
            case EnumOperation.NoteBookOperation:
            case EnumOperation.NoteBookSkill:
            case EnumOperation.NoteBookIteam:
            case EnumOperation.NoteBookSaveLoad:
                // Rows of the notebook tab NoteBookEnter opened (NoteBookGrid's child 3, child 0).
                RouteKeys(() => MoveNoteBook("Up", NoteBookGrid.transform.GetChild(3).GetChild(0).gameObject),
                    () => MoveNoteBook("Down", NoteBookGrid.transform.GetChild(3).GetChild(0).gameObject),
                    null, null, null, NoteBookEsc);
                break;
        }
    }

    /// <summary>
    /// Hands the first of the menu keys pressed this frame to its handler, the keys taken in the
    /// order Up, Down, Left, Right, Confirm, Cancel. A key whose handler is null is not read, so
    /// it does not keep a later key from its handler.
    /// </summary>
    private static void RouteKeys(System.Action up, System.Action down, System.Action left, System.Action right,
        System.Action enter, System.Action cancel)
    {
        if (up != null && InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            up();
        }
        else if (down != null && InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            down();
        }
        else if (left != null && InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            left();
        }
        else if (right != null && InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            right();
        }
        else if (enter != null && InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            enter();
        }
        else if (cancel != null && InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            cancel();
        }
    }

    /// <summary>
    /// Common: the arrows move over the EMainInterface table from SelectID. While the item action
    /// menu (PropOperationUI) is open, Left and Cancel close it again.
    /// </summary>
    private void CommonKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            CommonUp(SelectID);
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            CommonDown(SelectID);
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            if (PropOperationUI.activeInHierarchy)
            {
                PropCtrLift();
            }
            else
            {
                CommonLift(SelectID);
            }
        }
        else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            CommonRight(SelectID);
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            CommonEnterKey();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            if (PropOperationUI.activeInHierarchy)
            {
                PropCtrLift();
            }
        }
    }

    /// <summary>
    /// Confirm in Common opens what the selected entry leads to. Entries are told apart by their
    /// names (Select); the achievement, catalogue and notebook pages by the panel that is shown.
    /// </summary>
    private void CommonEnterKey()
    {
        int equippedPosition = EqumentFilterPosition(Select);
        if (PropOperationUI.activeInHierarchy)
        {
            PropDiscardUICtrFunction();
        }
        else if (Select == "UIProp")
        {
            PropUIFunction();
        }
        else if (Select == "UITask")
        {
            TaskALLFunction();
        }
        else if (Select == "UISavaLoad")
        {
            SaveLoadUIEnter();
        }
        else if (Select == "SavaGame")
        {
            SaveGameUIEnter();
        }
        else if (Select == "StoryTask")
        {
            StoryTaskFunction();
        }
        else if (Select == "StoryMaster")
        {
            StoryMasterFunction();
        }
        else if (Select == "StorySkills")
        {
            StorySkillsFunction();
        }
        else if (Select == "StoryRoutine")
        {
            StoryRoutineFunction();
        }
        else if (Select == "UICombatSkills")
        {
            CombatSkillsEffectReturn();
        }
        else if (equippedPosition != 0)
        {
            EqumentFilterUIFunction(equippedPosition);
        }
        else if (NoteBookUI.activeInHierarchy && NoteBookUI.transform.GetChild(0).Find(Select) != null)
        {
            NoteBookEnter();
        }
        else if (CJXQUI.activeInHierarchy)
        {
            Illustrated();
        }
        else if (PictureCJAllUI.activeInHierarchy)
        {
            TJMasterEnter();
        }
        else if (GameObject.Find("SkillDetailedGrid") != null)
        {
            CommonEnterFunction();
        }
    }

    /// <summary>
    /// The part number EqumentFilterUIFunction takes for an equipment slot of EqumentMain (the names
    /// AttributeNumberUpdate reads): the EquipmentType value, 6 for the hotbar slots, 0 for any
    /// other entry.
    /// </summary>
    private int EqumentFilterPosition(string slotName)
    {
        if (slotName == "EqumentMainWeapon")
        {
            return (int)EquipmentType.Weapon;
        }
        if (slotName == "EqumentMainBody")
        {
            return (int)EquipmentType.Body;
        }
        if (slotName == "EqumentMainBoots")
        {
            return (int)EquipmentType.Boots;
        }
        if (slotName == "EqumentMainFashion")
        {
            return (int)EquipmentType.Fashion;
        }
        if (slotName.StartsWith("EqumentMainComponent"))
        {
            return (int)EquipmentType.EmphasisType1;
        }
        if (slotName.StartsWith("EqumentMainHotbar"))
        {
            return 6;
        }
        return 0;
    }

    /// <summary>
    /// Name of the category page shown under PropUI (PropGrid, EquPropGrid, ...), picked as
    /// PropCtrFunction picks it: with no page shown, the last one.
    /// </summary>
    private string PropPageName()
    {
        GameObject PropTag = PropUI.transform.GetChild(3).GetChild(0).gameObject;
        GameObject Go = null;
        for (int i = 0; i < PropTag.transform.childCount; i++)
        {
            Go = PropTag.transform.GetChild(i).gameObject;
            if (Go.activeInHierarchy)
            {
                break;
            }
        }
        return Go.name;
    }

    /// <summary>
    /// Confirm in the item yes/no question answers with the shown choice: child 1 of
    /// PropDiscardUIGrid is the "no" toggle, the one PropDiscardUICtrFunction reads.
    /// </summary>
    private void PropDiscardEnter()
    {
        if (GameObject.Find("PropDiscardUIGrid").transform.GetChild(1).GetComponent<UIToggle>().value)
        {
            PropDiscardNoFunction();
        }
        else
        {
            PropDiscardYesFunction();
        }
    }

    /// <summary>
    /// Name of the catalogue list MoveTJUp and MoveTJDown look up: the main list TJMasterEnter
    /// selects in, or the role rows TJRoleEsc destroys.
    /// </summary>
    private string TJGridName(bool master)
    {
        if (master)
        {
            return PictureCJAllUI.transform.GetChild(1).GetChild(3).GetChild(0).name;
        }
        return PictureCJAllUI.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(3).name;
    }
}
