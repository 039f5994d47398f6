/*
 * Confirms actions on the prop inventory and equipment panels. It reads which NGUI toggle rows are
 * on, turns each row's GameObject names into prop ids and inventory instance ids, and passes them
 * to LPlayerPropsStatus.UseProps or LPlayerShortcutKeyStatus.SetShortcutKey.
 * PropDiscardYesFunction acts on the inventory page according to SelectID: it reads books, equips
 * or uses items, or binds shortcuts, then reports use to the task system. EqumentFilterUIFunction
 * fills and shows a filter list of items for one equipment position, and EqumentFilterGridCtr
 * later applies the row chosen there, so the list must be opened before its control runs. All
 * three share the controller's Operation, Select, SelectID and EnumOperationSelect fields, which
 * record which panel and row hold the selection.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Confirms the action for the toggled inventory row. It returns at once when PropWhat is
    /// "Split" or "Discard". Otherwise PropWhat is cleared first, so a stale value does not block
    /// the next call. With SelectID 74 the item is read, equipped or used. With 76 it is bound to
    /// the shortcut bar. The grid's Refish flag is set at the end, even when no row is toggled, but
    /// not on the paths that return early.
    /// </summary>
    public void PropDiscardYesFunction()
    {
        if ((this.PropWhat == "Split") || (this.PropWhat == "Discard"))
            return;
        PropWhat = "";
        // This check runs after PropWhat is cleared, so returning here still leaves PropWhat
        // reset.
        if (GameObject.Find("PropOperationUIGrid").transform.GetChild(1).GetComponent<UIToggle>().value)
            return;
        // Child 3, then child 0, of PropUI holds the inventory pages searched below.
        GameObject pages = this.PropUI.transform.GetChild(3).GetChild(0).gameObject;

        GameObject activePage = null;
        // This takes the first active page of the inventory. If no page is active, activePage
        // ends as the last child visited.
        for (int i = 0; i < pages.transform.childCount; i++)
        {
            activePage=pages.transform.GetChild(i).gameObject;
            if (activePage.activeInHierarchy)
            {
                break;
            }
        }

        GameObject selectedRow = null;
        string propID = string.Empty;
        string instanceID = string.Empty;
        // This finds the first toggled row. The row's own name is the prop id, used for the EProps
        // lookup and for task progress. Its child 2 name is the inventory instance id passed to
        // UseProps. If no row is toggled, propID stays empty and nothing is used.
        for (int j = 0; j < activePage.transform.childCount; j++)
        {
            selectedRow = activePage.transform.GetChild(j).gameObject;
            if (selectedRow.GetComponent<UIToggle>().value)
            {
                propID = selectedRow.name;
                instanceID = selectedRow.transform.GetChild(2).gameObject.name;
                // BookIndex records the row's position within the active page. It is set before
                // the SelectID branch, so it changes for every selected row, not only for books.
                BookIndex = j;
                break;
            }
        }
        if (!string.IsNullOrEmpty(propID))
        {
            bool IsChange = false;

            // Only SelectID values 74 and 76 are handled. Any other value goes straight to hiding
            // PropDiscardUI.
            switch (SelectID)
            {
                case 74:
                    // Convert.ToInt32 throws FormatException if the row name is not numeric, so
                    // inventory row names must be prop ids.
                    EProps props = LBase.Get<EProps>(Convert.ToInt32(propID));
                    // A book is used with no slot once the book tab is closed. Every row under
                    // page 4 is untoggled, type tab 4 is switched off, page 4 is hidden and page 0
                    // is shown, and only then does UseProps run. This path returns before the task
                    // check, so reading a book reports no UseProps progress here.
                    if (props.Type == PropsType.Book)
                    {
                        GameObject propPages = this.PropUI.transform.GetChild(3).GetChild(0).gameObject;
                        GameObject typeTabs = this.PropUI.transform.GetChild(7).gameObject;
                        for (int m = 0; m < propPages.transform.GetChild(4).childCount; m++)
                        {
                            propPages.transform.GetChild(4).GetChild(m).gameObject.GetComponent<UIToggle>().value = false;
                        }
                        typeTabs.transform.GetChild(4).GetComponent<UIToggle>().value = false;
                        propPages.transform.GetChild(4).gameObject.SetActive(false);
                        propPages.transform.GetChild(0).gameObject.SetActive(true);
                        Operation = EnumOperation.PropGrid;
                        PropOperationUI.SetActive(false);
                        Select = "UIProp";
                        SelectID = 3;
                        EnumOperationSelect = "";
                        selectedRow.GetComponent<UIToggle>().value = false;
                        LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.None, false);
                        this.PlayUISoundClip("confirm-window-yes", 0f, "SoundClips/UISoundClips/");
                        return;
                    }
                    else if (props.Type == PropsType.Equipment)
                    {////分析装备的使用方式


                        // wornEquipment is the item already worn in the same part as the chosen
                        // one. When it is null the slot is empty, so the chosen row leaves the
                        // inventory grid. The selection then moves to a neighbouring row so that
                        // the grid is never left with nothing selected.
                        var wornEquipment = RoleStatus.EquipmentList.FirstOrDefault(c => c.Type == props.EquippedPart);
                        if (wornEquipment == null)
                        {
                            var grid = GameObject.Find("EquPropGrid");
                            if (grid == null)
                            {
                                grid = GameObject.Find("FashionPropGrid");
                            }
                            // Only the first toggled row is moved, because each branch breaks
                            // after handling it.
                            for (int k = 0; k < grid.transform.childCount; k++)
                            {
                                GameObject row = grid.transform.GetChild(k).gameObject;
                                if (row.GetComponent<UIToggle>().value)
                                {
                                    // Example: with rows A, B and C, and B (k = 1) toggled, B is
                                    // hidden and A takes the toggle. With A (k = 0) toggled, B
                                    // takes it. Unity's childCount includes inactive children, so
                                    // rows hidden earlier still count here.
                                    if ((grid.transform.childCount >= 2) && (k != 0))
                                    {
                                        row.SetActive(false);
                                        GameObject nextRow = grid.transform.GetChild(k - 1).gameObject;
                                        nextRow.GetComponent<UIToggle>().value = true;
                                        this.EnumOperationSelect = nextRow.name;
                                        this.PropOperationUI.SetActive(false);
                                        break;
                                    }
                                    else if ((grid.transform.childCount >= 2) && (k == 0))
                                    {
                                        row.SetActive(false);
                                        GameObject nextRow = grid.transform.GetChild(k + 1).gameObject;
                                        nextRow.GetComponent<UIToggle>().value = true;
                                        this.EnumOperationSelect = nextRow.name;
                                        this.PropOperationUI.SetActive(false);
                                        break;
                                    }
                                    

                                    else if (grid.transform.childCount <= 1)
                                    {
                                        row.SetActive(false);
                                        GameObject nextRow = CreatePropItem(null, 0, grid);
                                        nextRow.transform.localPosition = new Vector3(20f, 0f, 0f);
                                        nextRow.GetComponent<UIToggle>().value = true;
                                        this.EnumOperationSelect = nextRow.name;
                                        this.PropOperationUI.SetActive(false);
                                        break;
                                    }
                                }
                            }
                            // These assignments run whether or not a toggled row was found, and
                            // they return control to the prop grid with SelectID 3.
                            this.Operation = EnumOperation.PropGrid;
                            this.Select = "Prop";
                            this.SelectID = 3;
                            this.FatherID = "3";
                            // Each part maps to the EquipmentSlot of the same name. Weapon plays
                            // the weapon animation on UIPlayModel, and the other parts play the
                            // cloth one.
                            if (props.EquippedPart == EquipmentType.Body)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Body, false);
                                IsChange = true;

                                UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
                            }
                            else if (props.EquippedPart == EquipmentType.Boots)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Boots, false);
                                IsChange = true;
                                UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
                            }
                            else if (props.EquippedPart == EquipmentType.Weapon)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Weapon, false);
                                IsChange = true;
                                UIPlayModel.GetComponent<Animator>().Play("lachesis_weapon_change");
                            }
                            else if (props.EquippedPart == EquipmentType.Fashion)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Fashion, false);
                                IsChange = true;
                                UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
                            }

                            else if (props.EquippedPart == EquipmentType.EmphasisType1)
                            {
                                // The item goes into the first of EmphasisType1, 2 and 3 that is
                                // empty and for which CheckAttributeUniqueness returns 0. If none
                                // qualifies, it replaces slot 1, provided the slot-1 check
                                // returned 0. Example: slot 1 is occupied, slot 2 is empty but its
                                // check returns non-zero, and slot 3 is empty with a check of 0,
                                // so slot 3 is used. IsAttributeNotchange keeps the code from the
                                // last check made, and ShowUseEquipmentInvalid receives that code
                                // on failure.
                                int IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(this.RoleStatus.EquipmentList, props, EquipmentSlot.EmphasisType1);
                                bool uniqueInSlot1 = IsAttributeNotchange == 0;


                                if ((this.RoleStatus.EquipmentList.FirstOrDefault(c => c.Slot == EquipmentSlot.EmphasisType1) == null) && uniqueInSlot1)
                                {


                                    LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType1, false);
                                    IsChange = true;
                                }
                                else
                                {
                                    IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(this.RoleStatus.EquipmentList, props, EquipmentSlot.EmphasisType2);
                                    bool uniqueInSlot2 = IsAttributeNotchange == 0;
                                    if ((this.RoleStatus.EquipmentList.FirstOrDefault(c => c.Slot == EquipmentSlot.EmphasisType2) == null) && uniqueInSlot2)
                                    {
                                        LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType2, false);
                                        IsChange = true;
                                    }
                                    else
                                    {
                                        IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(this.RoleStatus.EquipmentList, props, EquipmentSlot.EmphasisType3);
                                        bool uniqueInSlot3 = IsAttributeNotchange == 0;
                                        if ((this.RoleStatus.EquipmentList.FirstOrDefault(c => c.Slot == EquipmentSlot.EmphasisType3) == null) && uniqueInSlot3)
                                        {
                                            LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType3, false);
                                            IsChange = true;
                                        }
                                        else if (uniqueInSlot1)
                                        {
                                            LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType1, false);
                                            IsChange = true;

                                        }
                                    }
                                }
                                // IsChange is false here only when every slot test failed. The
                                // task check below then also plays the invalid sound.
                                if (IsChange == false)
                                {
                                    this.ShowUseEquipmentInvalid(IsAttributeNotchange);

                                }
                            }
                           }
                        else
                        {
                            // A worn item already occupies this part. The same slot mapping runs,
                            // and the chosen row is then rewritten to show the worn item instead
                            // of being hidden.
                            if (props.EquippedPart == EquipmentType.Body)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Body, false);
                                IsChange = true;

                                UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
                            }
                            else if (props.EquippedPart == EquipmentType.Boots)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Boots, false);
                                IsChange = true;
                                UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
                            }
                            else if (props.EquippedPart == EquipmentType.Weapon)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Weapon, false);
                                IsChange = true;
                                UIPlayModel.GetComponent<Animator>().Play("lachesis_weapon_change");
                            }
                            else if (props.EquippedPart == EquipmentType.Fashion)
                            {
                                LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.Fashion, false);
                                IsChange = true;
                                UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
                            }

                            else if (props.EquippedPart == EquipmentType.EmphasisType1)
                            {

                                // The same selection runs as in the empty-part branch: the first
                                // empty and unique accessory slot, falling back to replacing slot
                                // 1.
                                int IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(this.RoleStatus.EquipmentList, props, EquipmentSlot.EmphasisType1);
                                bool uniqueInSlot1 = IsAttributeNotchange == 0;
                                var EmphasisType1 = this.RoleStatus.EquipmentList.FirstOrDefault(c => c.Slot == EquipmentSlot.EmphasisType1);

                                
                                if ((EmphasisType1 == null) && uniqueInSlot1)
                                {


                                    LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType1, false);
                                    IsChange = true;
                                }
                                else
                                {
                                    IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(this.RoleStatus.EquipmentList, props, EquipmentSlot.EmphasisType2);
                                    bool uniqueInSlot2 = IsAttributeNotchange == 0;
                                    if ((this.RoleStatus.EquipmentList.FirstOrDefault(c => c.Slot == EquipmentSlot.EmphasisType2) == null) && uniqueInSlot2)
                                    {
                                        LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType2, false);
                                        IsChange = true;
                                    }
                                    else
                                    {
                                        IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(this.RoleStatus.EquipmentList, props, EquipmentSlot.EmphasisType3);
                                        bool uniqueInSlot3 = IsAttributeNotchange == 0;
                                        if ((this.RoleStatus.EquipmentList.FirstOrDefault(c => c.Slot == EquipmentSlot.EmphasisType3) == null) && uniqueInSlot3)
                                        {
                                            LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType3, false);
                                            IsChange = true;
                                        }
                                        else if (uniqueInSlot1)
                                        {
                                            LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.EmphasisType1, false);
                                            IsChange = true;

                                        }
                                    }
                                }
                                if (IsChange == false)
                                {
                                    this.ShowUseEquipmentInvalid(IsAttributeNotchange);

                                }

                            }

                            // wornEquipment is non-null in this branch, so its PropsID is read
                            // directly. The row is renamed to the worn prop's id, so the next
                            // selection of this row takes the worn item's id as its propID.
                            var wornProps = LBase.Get<EProps>(wornEquipment.PropsID);
                            selectedRow.name = wornProps.ID.ToString();
                            // When the worn prop has an entry in PropsList, the row's child 2
                            // takes that entry's instance ID. This matches how the instance id is
                            // read back at selection time.
                            var inventoryEntry = RoleStatus.PropsList.FirstOrDefault(c => c.PropID == wornProps.ID);
                            if (inventoryEntry != null)
                            {
                                selectedRow.transform.GetChild(2).name = inventoryEntry.ID;
                                selectedRow.transform.GetChild(0).GetComponent<UILabel>().text = inventoryEntry.Num.ToString();
                            }
                            selectedRow.transform.GetChild(0).GetComponent<UILabel>().text = wornProps.Name;
                            this.Operation = EnumOperation.PropGrid;
                            this.PropOperationUI.SetActive(false);
                            this.Select = "UIProp";
                            this.SelectID = 3;
                            this.EnumOperationSelect = "";
                            // Setting the PropUI scrollbar to 0 moves the list view back to its
                            // start after the swap.
                            this.PropUI.transform.GetChild(5).GetComponent<UIScrollBar>().value = 0f;
                        }
                        // This sound plays on both the empty-part and the worn-part paths,
                        // including when the accessory check failed.
                        this.PlayUISoundClip("open-skills-interface", 0f, "SoundClips/UISoundClips/");
                    }
                    else
                     {
                        // For any other type, an item whose CanUse is false plays the invalid
                        // sound and returns. It therefore skips both the task check and the Refish
                        // flag.
                        if (!props.CanUse&&props.Type!=PropsType.Equipment)
                        {
                            this.PlayUISoundClip("UI_Click-invalid", 0f, "SoundClips/UISoundClips/");
                            return;
                        }
                        // A usable item is used with no slot, and IsChange marks the use for task
                        // progress.
                        LPlayerPropsStatus.UseProps(instanceID, EquipmentSlot.None, false);
                        IsChange = true;
                        Operation = EnumOperation.PropGrid;
                        this.PropOperationUI.SetActive(false);
                        Select = "UIProp";
                        this.SelectID = 3;
                        this.EnumOperationSelect = "";
                        PlayUISoundClip("UI_props-use", 0f, "SoundClips/UISoundClips/");
                    }

                    ///检测任务
                    if (IsChange)
                    {
						// Task progress is keyed by the UseProps type name and carries the prop id
						// taken from the row name, not the inventory instance id.
						TaskContext taskContext = new TaskContext();
                        taskContext.SetParamsValue(TaskExcuteType.UseProps.ToString(), propID);
                        LPlayerTaskStatus.TaskExcuteSweep(taskContext, TaskExcuteType.UseProps);

                    }
                    else
					{ 
                       PlayUISoundClip("UI_Click-invalid", 0f, "SoundClips/UISoundClips/");
                    }
                    break;
                case 76:
                    // The shortcut stores the instance ID of the first PropsList entry with this
                    // prop id. Only items of type Props are bound, to Alpha1 at index 1. After
                    // binding, only the first shortcut in the list is flagged IsSelected.
                    var rolePropsID = this.RoleStatus.PropsList.FirstOrDefault(c => c.PropID == int.Parse(propID)).ID;
                    if (LBase.Get<EProps>(int.Parse(propID)).Type == PropsType.Props)
                    {
                        LPlayerShortcutKeyStatus.SetShortcutKey("Alpha1", rolePropsID, 1);
						for (int l = 0; l < this.RoleStatus.ShortcutKeyList.Count; l++)
						{
						    this.RoleStatus.ShortcutKeyList[l].IsSelected = false;
						}
						this.RoleStatus.ShortcutKeyList[0].IsSelected = true;
                    }
                    // Binding ends in Common mode with the operation panel hidden, whatever the
                    // item's type.
                    this.Operation = EnumOperation.Common;
                    this.PropOperationUI.SetActive(false);
                    break;

            }
            // This runs after either handled case, once a toggled row was found.
            this.PropDiscardUI.SetActive(false);
        }
        // Refish is raised on the inventory grid's PropGridUICtr even when no row was toggled.
        this.PropUI.transform.GetChild(3).GetChild(0).GetComponent<PropGridUICtr>().Refish = true;
    }

    /// <summary>
    /// Opens the filter list for one equipment position, comparing EquippedPosition with
    /// EquipmentType cast to int. Position 4 first looks for a toggled row whose child 0 is named
    /// "297". If one is found, the panel at EqumentUI child 3 opens in PropCYD mode and nothing is
    /// listed. Position 6 lists every usable item of type Props as well as equipment of that part.
    /// Afterwards the first listed row is selected, and its name is stored in EnumOperationSelect
    /// for EqumentFilterGridCtr to read.
    /// </summary>
    public void EqumentFilterUIFunction(int EquippedPosition)
    {

        GameObject equipmentRows = this.EqumentUI.transform.GetChild(0).gameObject;
        if (EquippedPosition == 4)
        {
            for (int j = 0; j < equipmentRows.transform.childCount; j++)
            {
                GameObject row = equipmentRows.transform.GetChild(j).gameObject;
                // Rows without a UIToggle are skipped before their value is read.
                if ((row.GetComponent<UIToggle>() != null) && row.GetComponent<UIToggle>().value && (row.transform.GetChild(0).name == "297"))
                {
                    this.Operation = EnumOperation.PropCYD;
                    this.EqumentUI.transform.GetChild(3).gameObject.SetActive(true);
                    this.EqumentUI.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<UIToggle>().value = true;
                    return;
                }
            }
        }
        this.EqumentFilterUI.SetActive(true);
        GameObject filterGrid = GameObject.Find("EqumentFilterGrid").gameObject;
        this.Operation = EnumOperation.EqumentFilterGrid;
        // The count is read once, so the loop walks PropsList as it stood at the start.
        int propsCount = this.Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.Count;
        for (int i = 0; i < propsCount; i++)
        {
            IMRoleProps rp = this.Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList[i];
            int PropsID = rp.PropID;
            string ID = rp.ID;
            // This writes the controller's props field, not a local, so after the loop the field
            // holds the EProps of the last inventory entry.
            this.props = LBase.Get<EProps>(PropsID);
            if ((this.props.Type == PropsType.Equipment) && (((int)this.props.EquippedPart) == EquippedPosition))
            {
                // C# evaluates CreatePropItem before the new Vector3, so childCount is read after
                // the row is created. Example: i = 2 with childCount reading 3 gives y = -80 +
                // -120 = -200.
                CreatePropItem(rp, i, filterGrid).transform.localPosition = new Vector3(20f, (float)((i * -40) + (filterGrid.transform.childCount * -40)), 0f);
            }
            if ((this.props.Type == PropsType.Props) && (EquippedPosition == 6) && this.props.CanUse)
            {
                CreatePropItem(rp, i, filterGrid).transform.localPosition = new Vector3(20f, (float)((i * -40) + (filterGrid.transform.childCount * -40)), 0f);
            }
        }
        // When nothing was listed, a row built from a null entry is placed at the top, so the
        // selection step below has a row to pick.
        if (filterGrid.transform.childCount == 0)
        {
            CreatePropItem(null, 0, filterGrid).transform.localPosition = new Vector3(20f, 0f, 0f);
        }
        filterGrid.GetComponent<UIGrid>().enabled = true;
        filterGrid.transform.localPosition = new Vector3(-12f, 222f, 0f);
        // Both filter tweens are started. EqumentUI's position tween is retargeted to (1300, 122,
        // 0), and its alpha and position tweens are rewound to their start values.
        this.EqumentFilterUI.GetComponent<TweenAlpha>().enabled = true;
        this.EqumentFilterUI.GetComponent<TweenPosition>().enabled = true;
        this.EqumentUI.transform.GetComponent<TweenPosition>().to = new Vector3(1300f, 122f, 0f);
        this.EqumentUI.transform.GetComponent<TweenPosition>().enabled = true;
        this.EqumentUI.GetComponent<TweenAlpha>().ResetToBeginning();
        this.EqumentUI.GetComponent<TweenPosition>().ResetToBeginning();
        if (filterGrid.transform.childCount > 0)
        {
            filterGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            this.EnumOperationSelect = filterGrid.transform.GetChild(0).name;
        }
        this.EqumentFilterUI.transform.GetChild(5).GetComponent<UIScrollBar>().value = 0f;
        this.reScroll = true;
    }

    /// <summary>
    /// Applies the row chosen in the filter list. The "return" entry only closes the list.
    /// Otherwise EnumOperationSelect is taken as the prop id, and the toggled row's child 2 name
    /// gives the instance id, which stays empty if no row is toggled.
    /// </summary>
    public void EqumentFilterGridCtr()
    {
        if ((this.Operation == EnumOperation.EqumentFilterGrid) && (this.EnumOperationSelect == "return"))
        {
            this.EqumentFilterLift();
        }
        else
        {
            // Convert.ToInt32 throws FormatException on a non-numeric name, so every selection
            // that reaches this line must be a prop id.
            int itemID = Convert.ToInt32(this.EnumOperationSelect);
            EProps LItemType = LBase.Get<EProps>(itemID);
            string ID = string.Empty;
            // The rows sit under EqumentFilterUI child 6, then 0, then 0, and only the first
            // toggled one is read.
            for (int j = 0; j < this.EqumentFilterUI.transform.GetChild(6).GetChild(0).GetChild(0).childCount; j++)
            {
                GameObject row = this.EqumentFilterUI.transform.GetChild(6).GetChild(0).GetChild(0).GetChild(j).gameObject;
                if (row.GetComponent<UIToggle>().value)
                {
                    ID = row.transform.GetChild(2).gameObject.name;
                    break;
                }
            }
            if (LItemType.EquippedPart == EquipmentType.Body)
            {
                LPlayerPropsStatus.UseProps(ID, EquipmentSlot.Body, false);
                this.UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
            }
            else if (LItemType.EquippedPart == EquipmentType.Boots)
            {
                LPlayerPropsStatus.UseProps(ID, EquipmentSlot.Boots, false);
                this.UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
            }
            else if (LItemType.EquippedPart == EquipmentType.Weapon)
            {
                LPlayerPropsStatus.UseProps(ID, EquipmentSlot.Weapon, false);
                this.UIPlayModel.GetComponent<Animator>().Play("lachesis_weapon_change");
            }
            else if (LItemType.EquippedPart == EquipmentType.Fashion)
            {
                LPlayerPropsStatus.UseProps(ID, EquipmentSlot.Fashion, false);
                this.UIPlayModel.GetComponent<Animator>().Play("lachesis_cloth_change");
            }

            else if (LItemType.EquippedPart == EquipmentType.EmphasisType1)
            {
                // For accessories the target slot comes from SelectID: 58 gives EmphasisType1, 54
                // gives EmphasisType2 and 55 gives EmphasisType3. There is no fallback slot here.
                // A non-zero uniqueness code goes to ShowUseEquipmentInvalid and nothing is
                // equipped. Any other SelectID leaves the accessory unused.
                if (SelectID == 58)
                {
                    int IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(LPlayerStatus.GetCurrentPlayerStatus().EquipmentList,LBase.Get<EProps>(Convert.ToInt32(itemID)), EquipmentSlot.EmphasisType1);
                    if (IsAttributeNotchange==0)
                    {
                        LPlayerPropsStatus.UseProps(ID, EquipmentSlot.EmphasisType1, false);

                    }
                    else
                    {
                        ShowUseEquipmentInvalid(IsAttributeNotchange);
                    }


                }
                else if (SelectID == 54)
                {
                    int IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(LPlayerStatus.GetCurrentPlayerStatus().EquipmentList,LBase.Get<EProps>(Convert.ToInt32(itemID)),EquipmentSlot.EmphasisType2);
                    if (IsAttributeNotchange==0)
                    {
                        LPlayerPropsStatus.UseProps(ID, EquipmentSlot.EmphasisType2, false);
                    }
                    else
                    {
                        ShowUseEquipmentInvalid(IsAttributeNotchange);
                    }
                }
                else if (SelectID == 55)
                {
                    int IsAttributeNotchange = LPlayerStatus.CheckAttributeUniqueness(LPlayerStatus.GetCurrentPlayerStatus().EquipmentList,LBase.Get<EProps>(Convert.ToInt32(itemID)),EquipmentSlot.EmphasisType3);
                    if (IsAttributeNotchange==0)
                    {
                        LPlayerPropsStatus.UseProps(ID, EquipmentSlot.EmphasisType3, false);
                    }
                    else
                    {
                        ShowUseEquipmentInvalid(IsAttributeNotchange);
                    }

                }
            }
            else
            {
                // Any other part value binds the item to Alpha1 on the shortcut bar. The index is
                // 1 for SelectID 59, 2 for 60 and 3 for other values, but an empty ShortcutKeyList
                // always gets index 1. Example: SelectID 60 with one existing shortcut gives index
                // 2.
                if (SelectID == 59)
                {
                    LPlayerShortcutKeyStatus.SetShortcutKey("Alpha1", ID, 1);
                }
                else if (SelectID == 60)
                {
                    if (this.RoleStatus.ShortcutKeyList.Count == 0)
                    {
                        LPlayerShortcutKeyStatus.SetShortcutKey("Alpha1", ID, 1);
                    }
                    else
                    {
                        LPlayerShortcutKeyStatus.SetShortcutKey("Alpha1", ID, 2);
                    }
                }
                else
                {
                    if (this.RoleStatus.ShortcutKeyList.Count == 0)
                    {
                        LPlayerShortcutKeyStatus.SetShortcutKey("Alpha1", ID, 1);
                    }
                    else
                    {
                        LPlayerShortcutKeyStatus.SetShortcutKey("Alpha1", ID, 3);
                    }
                }
                // Selection then moves to the first shortcut only, and the HotbarCtr under UI Root
                // child 1 gets its ChangePostionAndScaleBool flag.
                for (int k = 0; k < this.RoleStatus.ShortcutKeyList.Count; k++)
                {
                    this.RoleStatus.ShortcutKeyList[k].IsSelected = false;
                }


                this.RoleStatus.ShortcutKeyList[0].IsSelected = true;
                GameObject.Find("UI Root").transform.GetChild(1).gameObject.GetComponent<HotbarCtr>().ChangePostionAndScaleBool = true;



            }
            // The filter list closes after every applied choice, including a failed accessory
            // check.
            this.EqumentFilterLift();
        }
        // Both branches reach this step, so closing with "return" also empties the equipment grid.
        // Object.Destroy takes effect at the end of the frame, so childCount stays fixed and the
        // index loop reaches every row.
        GameObject equipmentGrid = this.EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
        for (int i = 0; i < equipmentGrid.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(equipmentGrid.transform.GetChild(i).gameObject);
        }
        equipmentGrid.GetComponent<UIGrid>().enabled = true;
        this.EqumentUIBool = true;

    }
}
