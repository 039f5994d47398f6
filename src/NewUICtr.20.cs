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
                PropGridKey();
                break;
            case EnumOperation.PropDiscard:
                PropDiscardKey();
                break;
            case EnumOperation.EqumentFilterGrid:
                EqumentFilterGridKey();
                break;
            case EnumOperation.EqumentUIPassiveSkills:
                EqumentUIPassiveSkillsKey();
                break;
            case EnumOperation.TaskUnderway:
            case EnumOperation.TaskALL:
                TaskKey();
                break;
            case EnumOperation.TaskTrackUnderwayFunction:
            case EnumOperation.TaskTrackFinshFunction:
                TaskTrackKey();
                break;
            case EnumOperation.StoryTask:
            case EnumOperation.StoryMaster:
            case EnumOperation.StorySkills:
            case EnumOperation.StoryRoutine:
                StoryKey();
                break;
            case EnumOperation.LoadGameGrid:
            case EnumOperation.SaveGameGrid:
                SaveLoadKey();
                break;
            case EnumOperation.SkillDetailedGrid:
                SkillDetailedGridKey();
                break;
            case EnumOperation.SkillsWhiteStripGrid:
                SkillsWhiteStripGridKey();
                break;
            case EnumOperation.DNA:
                DNAKey();
                break;
            case EnumOperation.DNAPassivitySkill:
                DNAPassivitySkillKey();
                break;
            case EnumOperation.enumSkillsConfiguration:
                SkillsConfigurationKey();
                break;
            case EnumOperation.SkillsOption:
                SkillsOptionKey();
                break;
            case EnumOperation.BodySkills:
            case EnumOperation.NoBodySkills:
                BodySkillsKey();
                break;
            case EnumOperation.SkillGridding:
                SkillGriddingKey();
                break;
            case EnumOperation.CSEffectPropDiscardUI:
                CSEffectPropDiscardUIKey();
                break;
            case EnumOperation.CSEffectPropNum0UI:
                CSEffectPropNum0UIKey();
                break;
            case EnumOperation.Map:
                MapKey();
                break;
            case EnumOperation.Illustrated:
                IllustratedKey();
                break;
            case EnumOperation.TJMasterGrid:
            case EnumOperation.TJRoleGrid:
                TJKey();
                break;
            case EnumOperation.NoteBook:
                NoteBookKey();
                break;
            case EnumOperation.NoteBookInputKey:
            case EnumOperation.NoteBookOperation:
            case EnumOperation.NoteBookSkill:
            case EnumOperation.NoteBookIteam:
            case EnumOperation.NoteBookSaveLoad:
                NoteBookPageKey();
                break;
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
    /// Item list: Up and Down move in the shown category page, Left and Right change the category
    /// tab, Confirm opens the action menu and Cancel leaves the list.
    /// </summary>
    private void PropGridKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            EnumUp(PropPageName(), PropUI.transform.GetChild(5).name);
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            EnumDown(PropPageName(), PropUI.transform.GetChild(5).name);
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            PropTagMove("Lift");
        }
        else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            PropTagMove("Right");
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            PropCtrFunction();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            PropUILift();
        }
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
    /// Yes/no question of the item action menu: Up and Down switch the answer, as in the other
    /// yes/no boxes of the game.
    /// </summary>
    private void PropDiscardKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            EnumUp("PropDiscardUIGrid");
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            EnumDown("PropDiscardUIGrid");
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            // Child 1 is the "no" toggle, the one PropDiscardUICtrFunction reads.
            if (GameObject.Find("PropDiscardUIGrid").transform.GetChild(1).GetComponent<UIToggle>().value)
            {
                PropDiscardNoFunction();
            }
            else
            {
                PropDiscardYesFunction();
            }
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            PropDiscardNoFunction();
        }
    }

    /// <summary>
    /// Equipment filter list of one slot.
    /// </summary>
    private void EqumentFilterGridKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            EnumUp("EqumentFilterGrid", EqumentFilterUI.transform.GetChild(5).name);
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            EnumDown("EqumentFilterGrid", EqumentFilterUI.transform.GetChild(5).name);
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            EqumentFilterGridCtr();
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down) || InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            EqumentFilterLift();
        }
    }

    /// <summary>
    /// Passive skill list of the equipment page; Up on its first row hands back to Common.
    /// </summary>
    private void EqumentUIPassiveSkillsKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            MoveUpEqmentUI();
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            MoveDownEqmentUI();
        }
    }

    /// <summary>
    /// The underway and the finished task lists, which share TaskPandectScrollBar.
    /// </summary>
    private void TaskKey()
    {
        string grid = Operation == EnumOperation.TaskUnderway ? "TaskUnderwayGrid" : "TaskALLGrid";
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            EnumUp(grid, "TaskPandectScrollBar");
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            EnumDown(grid, "TaskPandectScrollBar");
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (Operation == EnumOperation.TaskUnderway)
            {
                TaskTrackUseUnderway();
            }
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down) || InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            if (Operation == EnumOperation.TaskUnderway)
            {
                TaskUnderwayLift();
            }
            else
            {
                TaskALLLift();
            }
        }
    }

    /// <summary>
    /// Track button of the selected task: Confirm tracks it, Cancel goes back to the underway list.
    /// </summary>
    private void TaskTrackKey()
    {
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (Operation == EnumOperation.TaskTrackUnderwayFunction)
            {
                usreTrackUnderway();
            }
            else
            {
                usreTrackFinsh();
            }
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            TaskTrackEsc();
        }
    }

    /// <summary>
    /// One open story section; all four share StoryAllScrollBar.
    /// </summary>
    private void StoryKey()
    {
        string grid = "StoryRoutineGrid";
        if (Operation == EnumOperation.StoryTask)
        {
            grid = "StoryTaskGrid";
        }
        else if (Operation == EnumOperation.StoryMaster)
        {
            grid = "StoryMasterGrid";
        }
        else if (Operation == EnumOperation.StorySkills)
        {
            grid = "StorySkillsGrid";
        }

        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            EnumUp(grid, "StoryAllScrollBar");
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            EnumDown(grid, "StoryAllScrollBar");
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down) || InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            if (Operation == EnumOperation.StoryTask)
            {
                StoryTaskLift();
            }
            else if (Operation == EnumOperation.StoryMaster)
            {
                StoryMasterLift();
            }
            else if (Operation == EnumOperation.StorySkills)
            {
                StorySkillsLift();
            }
            else
            {
                StoryRoutineLift();
            }
        }
    }

    /// <summary>
    /// Load and save slot lists; each panel's child 0 is its scroll bar. ChoiseLoad reads Confirm
    /// itself.
    /// </summary>
    private void SaveLoadKey()
    {
        bool load = Operation == EnumOperation.LoadGameGrid;
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            if (load)
            {
                LoadUp("LoadGameGrid", SaveLoadUI.transform.GetChild(0).name);
            }
            else
            {
                LoadUp("SaveGameGrid", SaveGameUI.transform.GetChild(0).name);
            }
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            if (load)
            {
                LoadDown("LoadGameGrid", SaveLoadUI.transform.GetChild(0).name);
            }
            else
            {
                LoadDown("SaveGameGrid", SaveGameUI.transform.GetChild(0).name);
            }
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (load)
            {
                ChoiseLoad();
            }
            else
            {
                SaveStatus();
            }
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down) || InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            if (load)
            {
                SaveLoadUILift();
            }
            else
            {
                SaveGameUILift();
            }
        }
    }

    private void SkillDetailedGridKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            EnumUp("SkillDetailedGrid");
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            EnumDown("SkillDetailedGrid");
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            SkillDetailedGridEsc();
        }
    }

    private void SkillsWhiteStripGridKey()
    {
        if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            SkillsWhiteStripGridLift();
        }
        else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            SkillsWhiteStripGridRight();
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            SkillsWhiteStripGridEnter();
        }
    }

    /// <summary>
    /// DNA chains: Up and Down step along the shown chain, Left and Right change chain.
    /// </summary>
    private void DNAKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            MoveDNAUp();
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            MoveDNADown();
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            MoveDNALift();
        }
        else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            MoveDNARight();
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            AddSkillReturnCtr();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            CombatSkillsEffectEsc();
        }
    }

    private void DNAPassivitySkillKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            MoveDnaPassivityUp();
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            MoveDnaPassivityDown();
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            DnaPassivityCtr();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            DNAPassivitySkillEsc();
        }
    }

    private void SkillsConfigurationKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            SkillsConfigurationMoveUp();
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            SkillsConfigurationMoveDown();
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            enumSkillsConfigurationCtr();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            enumSkillsConfigurationEsc();
        }
    }

    private void SkillsOptionKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            EnumUp("SkillsOptionGrid", "SkillsOptionScrollBar");
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            EnumDown("SkillsOptionGrid", "SkillsOptionScrollBar");
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            SkillOptionCtrChangeSkill();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            SkillOptionEsc();
        }
    }

    /// <summary>
    /// Body and passive skill lists of the configuration page; Cancel is the page's own Esc, which
    /// also clears the passive list toggles.
    /// </summary>
    private void BodySkillsKey()
    {
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            enumSkillsConfigurationEsc();
        }
    }

    private void SkillGriddingKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            SkillGriddingMove("Up");
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            SkillGriddingMove("Down");
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            SkillGriddingMove("Lift");
        }
        else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            SkillGriddingMove("Right");
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            OpenSkillGridding();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            CombatSkillsEffectPropDiscardUIReturn();
        }
    }

    /// <summary>
    /// Confirm/cancel box of the skill grid; Up and Down switch the answer.
    /// </summary>
    private void CSEffectPropDiscardUIKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down) || InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            CombatSkillsEffectPropDiscardUITipsMoveCtr();
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            CombatSkillsEffectPropDiscardUITips();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            CombatSkillsEffectPropDiscardUIReturn();
        }
    }

    /// <summary>
    /// Notice that the mastery points are too few; either key closes it.
    /// </summary>
    private void CSEffectPropNum0UIKey()
    {
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down) || InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            CSNum0UIUITips();
        }
    }

    /// <summary>
    /// Map page: MoveMiniUI reads the held arrows itself.
    /// </summary>
    private void MapKey()
    {
        MoveMiniUI();
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            MiniMapUIEsc();
        }
    }

    private void IllustratedKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            IllustratedUp();
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            IllustratedDown();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            IllustratedEsc();
        }
    }

    /// <summary>
    /// Catalogue lists under PictureCJAllUI.
    /// </summary>
    private void TJKey()
    {
        bool master = Operation == EnumOperation.TJMasterGrid;
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            MoveTJUp(TJGridName(master));
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            MoveTJDown(TJGridName(master));
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            if (master)
            {
                TJMasterEsc();
            }
            else
            {
                TJRoleEsc();
            }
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

    /// <summary>
    /// Notebook tab list: the tabs are EMainInterface entries, moved over as in Common.
    /// </summary>
    private void NoteBookKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            CommonUp(SelectID);
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            CommonDown(SelectID);
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            NoteBookEnter();
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            NoteBookEsc();
        }
    }

    /// <summary>
    /// Rows of the notebook tab NoteBookEnter opened (NoteBookGrid's child 3, child 0).
    /// </summary>
    private void NoteBookPageKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            MoveNoteBook("Up", NoteBookGrid.transform.GetChild(3).GetChild(0).gameObject);
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            MoveNoteBook("Down", NoteBookGrid.transform.GetChild(3).GetChild(0).gameObject);
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            NoteBookEsc();
        }
    }
}
