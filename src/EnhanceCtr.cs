/*
 * Runs an equipment-enhancement screen. It builds one row per enhanceable item from the current
 * role's equipped gear and inventory, then a row per material for the highlighted item. The player
 * moves with Up/Down, confirms with Enter and backs out with Cancel. Update polls input every
 * frame in one of two modes chosen by IsSelectProp: moving through equipment, or moving through
 * materials. Confirming a material whose label is white calls IntensifyEquipment, then relabels
 * the row, rebuilds the materials and cost, and plays a timed result display. Any other material
 * opens the error panel with a code from ErrorTips. Rows are matched back to role data by
 * GameObject name, which holds either an equipped item's PropsID or an inventory item's ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using System.Linq;

public class EnhanceCtr : MonoBehaviour
{
    /// <summary>
    /// Shows the role's gold truncated to an int, rewritten every frame by Update; it shows "0"
    /// when there is no role.
    /// </summary>
    public UILabel m_Gold;
    /// <summary>
    /// Shows the gold cost of raising the selected item one level, written only by SetCost.
    /// </summary>
    public UILabel m_Cost;
    /// <summary>
    /// Holds one StrengthenProp row per enhanceable item, stacked 39 units apart. Its parent must
    /// carry a UIScrollView whose vertical scroll bar is a UIScrollBar.
    /// </summary>
    public GameObject EquipmentGrid; 
    /// <summary>
    /// Holds the material rows for the highlighted item, rebuilt by CreateMaterials. When the item
    /// has no materials, it holds a single row named "return".
    /// </summary>
    public GameObject MaterialGrid; 
    /// <summary>
    /// Receives the selected item's row name and an equipped flag (the row's child 3 sprite alpha
    /// equals 1). In material mode it also receives the material row name.
    /// </summary>
    public PropDescCtr PropDescPanel; 
    /// <summary>
    /// While active, Up/Down do nothing and Enter or Cancel only close it. Child 0 gets the error
    /// text and child 1's toggle is switched on.
    /// </summary>
    public GameObject errPanel;
    /// <summary>
    /// Children 0 to 2 are result labels revealed after the effect timer. While the panel is
    /// active, any key press closes it and all other input is skipped.
    /// </summary>
    public GameObject ResultPanel;

    GameObject Player;
    /// <summary>
    /// Supplies gold, PropsList and EquipmentList. CreateEquipment reassigns it, and
    /// CreateMaterials fetches it again if it is null.
    /// </summary>
    IMRole RoleStatus;
    /// <summary>
    /// Child index of the highlighted equipment row. Every lookup of the selected item reads
    /// EquipmentGrid's child at this index.
    /// </summary>
    int SelectEquipNum = 0;
    /// <summary>
    /// Child index of the highlighted material row, kept within 0 to materialCount - 1 by the wrap
    /// logic and the clamp at the end of CreateMaterials.
    /// </summary>
    int SelectMaterialNum = 0;
    /// <summary>
    /// Visible window over the equipment rows. Down onto EquipMaxIndex, or Up onto EquipMinIndex -
    /// 1, slides the window one row and moves the bar one step.
    /// </summary>
    int EquipMinIndex = 0;
    int EquipMaxIndex = 0;
    /// <summary>
    /// Visible window over the material rows, kept the same way as the equipment window and reset
    /// by UpdateSelectEquipmentInfo.
    /// </summary>
    int MaterialMinIndex;
    int MaterialMaxIndex;
    /// <summary>
    /// False means Up/Down move through equipment and Enter enters material mode. True means they
    /// move through materials and Enter applies the selected material.
    /// </summary>
    bool IsSelectProp;

    /// <summary>
    /// Taken from the vertical scroll bars of the grids' parent scroll views. Update fetches them
    /// again if EquipmentBar is null.
    /// </summary>
    UIScrollBar EquipmentBar;
    UIScrollBar MaterialBar;
    /// <summary>
    /// Number of material rows in use, set at the end of CreateMaterials (1 for the "return" row).
    /// It bounds material wrap-around, because rows removed with Destroy stay children until the
    /// frame ends.
    /// </summary>
    int materialCount;

    /// <summary>
    /// Countdown in standard frame time. It is 1.3 during the effect phase, then 0.1 * ResultNum +
    /// 0.2 during the reveal phase. While it is positive, no input is read.
    /// </summary>
    float effectTime;
    /// <summary>
    /// ID of the material just used. CreateMaterials uses it to keep the cursor on that material
    /// after a rebuild; null leaves the cursor where it is.
    /// </summary>
    string EnhanceMaterial;

    /// <summary>
    /// Count of result lines to reveal (1 to 3), set by ShowEnhanceResult and used as a loop bound
    /// in Update.
    /// </summary>
    float ResultNum;
    /// <summary>
    /// Optional extra result line. Only SetInfo assigns it; when non-empty, ShowEnhanceResult
    /// appends it in green after the part-specific lines.
    /// </summary>
    string EnhanceResultInfo = null;

    /// <summary>
    /// Caches the player and role, hides both panels, builds the equipment rows, and selects the
    /// first row with its materials.
    /// </summary>
    void Start()
    {
        Player = LPlayerStatus.GetCurrentPlayer();
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        errPanel.SetActive(false);
        ResultPanel.SetActive(false);

        // The bars must be found before CreateEquipment and UpdateSelectEquipmentInfo, which both
        // read or toggle them.
        EquipmentBar = EquipmentGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar as UIScrollBar;
        MaterialBar = MaterialGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar as UIScrollBar;

        CreateEquipment();

        // CreateEquipment already sets this to 0 and selects row 0. Both bars then start at the
        // top before the material list is built.
        SelectEquipNum = 0;
        EquipmentBar.value = 0;
        MaterialBar.value = 0;

        UpdateSelectEquipmentInfo();
    }

    /// <summary>
    /// Stores text that the next ShowEnhanceResult call shows as a green extra line. It has no
    /// effect on a display already running.
    /// </summary>
    public void SetInfo(string str)
    {
        EnhanceResultInfo = str;
    }

    void Update()
    {
        // The whole screen pauses while the notebook UI is active, including the effect countdown
        // and the gold refresh.
        if (UIGlobCtr.Instance.NoteBook.activeInHierarchy) return;

        if (RoleStatus != null)
            m_Gold.text = string.Empty + ((int)RoleStatus.Gold);
        else
            m_Gold.text = "0";

        // Recovers the scroll bars if they were not found yet, since the sizing below dereferences
        // them every frame.
        if (EquipmentBar == null)
        {
            EquipmentBar = EquipmentGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar as UIScrollBar;
            MaterialBar = MaterialGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar as UIScrollBar;
        }
        // The bar size is 1 / (rows - 10), floored at 0.15. With 12 rows it is 0.5; with 30 rows
        // 1/20 = 0.05 is raised to 0.15.
        EquipmentBar.barSize = 1.0f / (EquipmentGrid.transform.childCount - 10);
        EquipmentBar.barSize = Mathf.Max(0.15f, EquipmentBar.barSize);

        MaterialBar.barSize = 1.0f / (MaterialGrid.transform.childCount - 10);
        MaterialBar.barSize = Mathf.Max(0.15f, MaterialBar.barSize);

        // Effect phase: when the 1.3 countdown runs out while the effect object is still shown,
        // the object is hidden. The timer restarts for the reveal phase and the first ResultNum
        // result labels are switched on. For example, 3 lines give 0.1 * 3 + 0.2 = 0.5.
        if (effectTime > 0)
        {
            effectTime -= Utility.GetStandardFrameTime();
            if (effectTime <= 0)
            {
                // When the second countdown expires, the effect object is already inactive, so
                // this branch is skipped and input resumes on the next frame.
                if (transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy)
                {
                    transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                    effectTime = 0.1f * ResultNum + 0.2f;

                    for (int i = 0; i < ResultNum; i++)
                        ResultPanel.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Once the timers are done, the result panel stays until any key is pressed. Returning
            // here also skips the toggle reassertion at the end.
            if (ResultPanel.activeInHierarchy)
            {
                if (Input.anyKeyDown)
                    ResultPanel.SetActive(false);
                return;
            }
            else
            {
                if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
                {
                    // An open error panel blocks navigation; only Enter or Cancel can close it.
                    if (errPanel.activeInHierarchy) return;

                    if (!IsSelectProp)
                    {
                        // Clears the old row's highlight before the index moves, so only one
                        // equipment row stays highlighted.
                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = false;
                        SelectEquipNum--;
                        // Wraps from the first row to the last. The bar goes to the bottom and the
                        // window becomes the last 11 rows. For example, 15 rows give
                        // SelectEquipNum 14, EquipMaxIndex 14 and EquipMinIndex 4.
                        if (SelectEquipNum < 0)
                        {
                            SelectEquipNum = EquipmentGrid.transform.childCount - 1;
                            EquipmentBar.value = 1;

                            EquipMaxIndex = SelectEquipNum;
                            EquipMinIndex = EquipMaxIndex - 10 >= 0 ? EquipMaxIndex - 10 : 0;
                        }
                        else if (SelectEquipNum == EquipMinIndex - 1)
                        {
                            EquipMaxIndex--;
                            EquipMinIndex--;
                            EquipmentBar.value -= 1.0f / (EquipmentGrid.transform.childCount - 11);
                        }
                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = true;
                        // A new item needs a new cost, a new material list and a new description,
                        // and the material cursor resets.
                        UpdateSelectEquipmentInfo();
                    }
                    else
                    {
                        MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = false;
                        SelectMaterialNum--;
                        if (SelectMaterialNum < 0)
                        {
                            // Wraps to the last material row using materialCount, with the window
                            // set to the last 11 material rows.
                            SelectMaterialNum = materialCount - 1;
                            MaterialBar.value = 1;

                            MaterialMaxIndex = SelectMaterialNum;
                            MaterialMinIndex = MaterialMaxIndex - 10 >= 0 ? MaterialMaxIndex - 10 : 0;
                        }
                        else if (SelectMaterialNum == MaterialMinIndex - 1)
                        {
                            MaterialMaxIndex--;
                            MaterialMinIndex--;
                            MaterialBar.value -= 1.0f / (materialCount - 11);
                        }

                        MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = true;

                        // In material mode, only the description changes: it is given the item,
                        // its equipped flag and the newly highlighted material.
                        PropDescPanel.InitPropEnhanceData(EquipmentGrid.transform.GetChild(SelectEquipNum).name,
                                                          EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(3).GetComponent<UISprite>().alpha == 1, MaterialGrid.transform.GetChild(SelectMaterialNum).name);
                    }

                    Sound.PlayUISoundClip("browse-menu");
                }


                if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
                {
                    if (errPanel.activeInHierarchy) return;

                    if (!IsSelectProp)
                    {
                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = false;
                        SelectEquipNum++;
                        // Moving past the last row wraps to 0.
                        SelectEquipNum = SelectEquipNum != EquipmentGrid.transform.childCount ? SelectEquipNum : 0;

                        // At the top again, the window is rows 0 to min(rows, 11) and the bar is
                        // reset.
                        if (SelectEquipNum == 0)
                        {
                            EquipmentBar.value = 0;

                            EquipMinIndex = 0;
                            EquipMaxIndex = EquipmentGrid.transform.childCount < 11 ? EquipmentGrid.transform.childCount : 11;
                            EquipmentBar.value = 0;
                        }
                        else if (SelectEquipNum == EquipMaxIndex)
                        {
                            EquipMinIndex++;
                            EquipMaxIndex++;
                            EquipmentBar.value += 1.0f / (EquipmentGrid.transform.childCount - 11);
                        }

                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = true;
                        UpdateSelectEquipmentInfo();
                    }
                    else
                    {
                        MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = false;
                        SelectMaterialNum++;
                        // Wraps to 0 after the last material row, using materialCount as the
                        // bound.
                        SelectMaterialNum = SelectMaterialNum != materialCount ? SelectMaterialNum : 0;

                        if (SelectMaterialNum == 0)
                        {
                            MaterialMinIndex = 0;
                            MaterialMaxIndex = materialCount < 11 ? materialCount : 11;
                            MaterialBar.value = 0;
                        }
                        else if (SelectMaterialNum == MaterialMaxIndex)
                        {
                            MaterialMinIndex++;
                            MaterialMaxIndex++;
                            MaterialBar.value += 1.0f / (MaterialGrid.transform.childCount - 11);
                        }

                        MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = true;

                        PropDescPanel.InitPropEnhanceData(EquipmentGrid.transform.GetChild(SelectEquipNum).name,
                                                          EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(3).GetComponent<UISprite>().alpha == 1, MaterialGrid.transform.GetChild(SelectMaterialNum).name);
                    }

                    Sound.PlayUISoundClip("browse-menu");
                }


                if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
                {
                    // 按Esc取消当前界面
                    Sound.PlayUISoundClip("back");

                    if (errPanel.activeInHierarchy)
                    {
                        errPanel.SetActive(false);
                    }
                    else
                    {
                        // Cancel in material mode returns to equipment mode, clears the material
                        // highlight and rebuilds the materials, which resets their cursor.
                        if (IsSelectProp)
                        {
                            IsSelectProp = false;
                            MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = false;
                            UpdateSelectEquipmentInfo();
                        }
                        else
                        {
                            // Cancel in equipment mode leaves the screen. It re-shows the pl child
                            // and removes this screen from UIList. It then reactivates the first
                            // child of "UI Root", destroys this object and calls LGame.Run.
                            var globctr = UnityEngine.Object.FindObjectOfType(typeof(UIGlobCtr)) as UIGlobCtr;
                            if (globctr != null)
                            {
                                if (globctr.pl != null)
                                {
                                    globctr.pl.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                }
                                globctr.UIList.Remove(gameObject);
                            }

                            GameObject.Find("UI Root").transform.GetChild(0).gameObject.SetActive(true);
                            UnityEngine.Object.Destroy(gameObject);
                            LGame.Run();
                        }
                    }
                }


                if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
                {
                    if (errPanel.activeInHierarchy)
                    {
                        errPanel.SetActive(false);
                    }
                    else
                    {
                        // The first Enter switches to material mode and highlights the current
                        // material row. That row is at index 0 after any equipment change, because
                        // UpdateSelectEquipmentInfo resets it.
                        if (!IsSelectProp)
                        {
                            IsSelectProp = true;
                            MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = true;

                            PropDescPanel.InitPropEnhanceData(EquipmentGrid.transform.GetChild(SelectEquipNum).name,
                                                              EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(3).GetComponent<UISprite>().alpha == 1, MaterialGrid.transform.GetChild(SelectMaterialNum).name);
                        }
                        else
                        {
                            // The "return" row, built when no materials exist, leaves material
                            // mode and puts the cursor back at the top.
                            if (MaterialGrid.transform.GetChild(SelectMaterialNum).name == "return")
                            {
                                IsSelectProp = false;
                                MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = false;
                                SelectMaterialNum = 0;
                                EnhanceMaterial = null;
                            }

                            else
                            {
                                string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
                                string mID = MaterialGrid.transform.GetChild(SelectMaterialNum).name;
                                // The material row name is an inventory ID; its PropID (template
                                // ID) is what IntensifyEquipment and ErrorTips take.
                                int materialID = RoleStatus.PropsList.FirstOrDefault(c => c.ID == mID).PropID;

                                bool isCanEnhance = false;
                                // Usability is read from the label colour. CreateMaterials paints
                                // a row white when ListMaterial marked it usable, and red
                                // otherwise.
                                if (MaterialGrid.transform.GetChild(SelectMaterialNum).GetChild(1).GetComponent<UILabel>().color == Color.white)
                                    isCanEnhance = true;

                                if (isCanEnhance)
                                {
                                    // A row name that matches an inventory ID is an unequipped
                                    // item; any other name is parsed as an equipped item's
                                    // PropsID. CreateMaterials, SetCost and ShowErrorTip use the
                                    // same dispatch.
                                    if (RoleStatus.PropsList.Any(p => p.ID == PropID))
                                    {
                                        IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
                                        LPlayerPropsStatus.IntensifyEquipment(false, roleProp, null, materialID);

                                        EProps eProp = LBase.Get<EProps>(roleProp.PropID);
                                        // The label is rewritten after IntensifyEquipment, so it
                                        // shows the item's level as it stands after that call.
                                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(1).GetComponent<UILabel>().fontSize = 18;
                                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(1).GetComponent<UILabel>().text = eProp.Name + " + " + roleProp.Level;

                                        ShowEnhanceResult(eProp);
                                    }
                                    else
                                    {
                                        IMRoleEquipment roleEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == int.Parse(PropID));
                                        LPlayerPropsStatus.IntensifyEquipment(true, null, roleEquip, materialID);

                                        EProps eProp = LBase.Get<EProps>(roleEquip.PropsID);
                                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(1).GetComponent<UILabel>().fontSize = 18;
                                        EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(1).GetComponent<UILabel>().text = eProp.Name + " + " + roleEquip.Level;

                                        ShowEnhanceResult(eProp);
                                    }

                                    // Remembers the material so CreateMaterials can keep the
                                    // cursor on it. If it is no longer usable, CreateMaterials
                                    // moves it to the end.
                                    EnhanceMaterial = mID;

                                    // Counts and levels changed, so the materials are rebuilt
                                    // before the cost. The highlight and description are then
                                    // restored for the row the cursor now points to.
                                    CreateMaterials();
                                    SetCost();

                                    MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = true;
                                    PropDescPanel.InitPropEnhanceData(EquipmentGrid.transform.GetChild(SelectEquipNum).name,
                                                                      EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(3).GetComponent<UISprite>().alpha == 1, MaterialGrid.transform.GetChild(SelectMaterialNum).name);
                                }
                                else
                                {
                                    // A non-white material row shows the error panel with a code
                                    // worked out by ErrorTips instead of enhancing.
                                    ShowErrorTip();
                                }
                            }
                        }
                    }
                }
            }


            // Reached every frame once no timer or result panel is active. It reasserts the
            // highlight on the selected equipment row and, in material mode, on the selected
            // material row.
            EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = true;
            if (IsSelectProp)
                MaterialGrid.transform.GetChild(SelectMaterialNum).GetComponent<UIToggle>().value = true;
        }
    }

    /// <summary>
    /// Called on Start, on every equipment move and on Cancel out of material mode. EnhanceMaterial
    /// is cleared before CreateMaterials so the rebuild does not chase a material used on another
    /// item.
    /// </summary>
    void UpdateSelectEquipmentInfo()
    {
        SetCost();
        EnhanceMaterial = null;
        CreateMaterials();
        PropDescPanel.InitPropData(EquipmentGrid.transform.GetChild(SelectEquipNum).name,
                                  EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(3).GetComponent<UISprite>().alpha == 1);

        // The cursor and window are reset after CreateMaterials, since that call may clamp
        // SelectMaterialNum. The window ends at min(materialCount, 11).
        SelectMaterialNum = 0;
        MaterialMinIndex = 0;
        MaterialMaxIndex = materialCount < 11 ? materialCount : 11;
        MaterialBar.value = 0;
    }

    /// <summary>
    /// 创建道具格子
    /// </summary>
    void CreateEquipment()
    {
        // Fetches the role again so the rows reflect its current equipment and inventory.
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        int propCount = 0;


        // Equipped gear comes first, skipping the three Emphasis slots and Fashion. These rows get
        // child 3 alpha 1 (the equipped flag) and are named by PropsID.
        for (int i = 0; i < RoleStatus.EquipmentList.Count; i++)
        {
            IMRoleEquipment eq = RoleStatus.EquipmentList[i];
            if (eq.Slot == EquipmentSlot.EmphasisType1)
                continue;
            if (eq.Slot == EquipmentSlot.EmphasisType2)
                continue;
            if (eq.Slot == EquipmentSlot.EmphasisType3)
                continue;
            if (eq.Slot == EquipmentSlot.Fashion)
                continue;
            int pid = eq.PropsID;
            EProps eProps = LBase.Get<EProps>(pid);

            GameObject pro = (GameObject)GameObject.Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp"));
            pro.transform.parent = EquipmentGrid.transform;
            pro.transform.localScale = new Vector3(1, 1, 1);
            pro.transform.localPosition = new Vector3(0, propCount * -39, 0);
            propCount += 1;
            // A "+ level" suffix is shown only when the level is above 0.
            if (eq.Level > 0)
                pro.transform.GetChild(1).GetComponent<UILabel>().text = eProps.Name + " + " + eq.Level;
            else
                pro.transform.GetChild(1).GetComponent<UILabel>().text = eProps.Name;
            pro.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty;
            pro.transform.GetChild(1).GetComponent<UILabel>().color = GetPropColor(eq);
            pro.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(pid);
            pro.transform.GetChild(3).GetComponent<UISprite>().alpha = 1;
            pro.name = string.Empty + pid;
            pro.GetComponent<UIToggle>().value = false;
        }
        // Inventory items of type Equipment follow. Only the EmphasisType1 and Fashion parts are
        // skipped here. These rows get alpha 0 and are named by inventory ID.
        for (int i = 0; i < RoleStatus.PropsList.Count; i++)
        {
            int pid = RoleStatus.PropsList[i].PropID;
            EProps eProps = LBase.Get<EProps>(pid);
            if (eProps.Type != PropsType.Equipment)
                continue;

            if (eProps.EquippedPart == EquipmentType.EmphasisType1)
                continue;

            if (eProps.EquippedPart == EquipmentType.Fashion)
                continue;

            GameObject pro = (GameObject)GameObject.Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp"));
            pro.transform.parent = EquipmentGrid.transform;
            pro.transform.localScale = new Vector3(1, 1, 1);
            pro.transform.localPosition = new Vector3(0, propCount * -39, 0);
            propCount += 1;
            pro.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(pid);
            if (RoleStatus.PropsList[i].Level > 0)
                pro.transform.GetChild(1).GetComponent<UILabel>().text = eProps.Name + " + " + RoleStatus.PropsList[i].Level;
            else
                pro.transform.GetChild(1).GetComponent<UILabel>().text = eProps.Name;
            pro.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty;
            pro.transform.GetChild(1).GetComponent<UILabel>().color = GetPropColor(RoleStatus.PropsList[i]);
            pro.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
            pro.name = string.Empty + RoleStatus.PropsList[i].ID;
            pro.GetComponent<UIToggle>().value = false;
        }

        // GetChild(0) requires at least one row; with no equipment rows this throws.
        EquipmentGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;

        SelectEquipNum = 0;
        EquipMinIndex = 0;
        // The window is rows 0 to min(rows, 11). The bar is hidden below 11 rows because every row
        // fits.
        EquipMaxIndex = EquipmentGrid.transform.childCount < 11 ? EquipmentGrid.transform.childCount : 11;

        if (EquipmentGrid.transform.childCount < 11)
            EquipmentBar.gameObject.SetActive(false);
        else
            EquipmentBar.gameObject.SetActive(true);
    }


    /// <summary>
    /// Fills MaterialGrid for the selected item by reusing existing rows, creating new ones as
    /// needed and destroying unused ones. It ends by setting materialCount, clamping the cursor and
    /// toggling the bar.
    /// </summary>
    void CreateMaterials()
    {
        if (RoleStatus == null)
            RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        int propCount = 0;
        List<KeyValuePair<IMRoleProps, bool>> Materials = new List<KeyValuePair<IMRoleProps, bool>>();

        // The material list comes from LPlayerPropsStatus.ListMaterial. Each entry pairs an
        // inventory item with a usable flag.
        string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
        int level = 0;
        if (RoleStatus.PropsList.Any(p => p.ID == PropID))
        {
            IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
            Materials = LPlayerPropsStatus.ListMaterial(false, roleProp, null);
            level = roleProp.Level;
        }
        else
        {
            IMRoleEquipment roleEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == int.Parse(PropID));
            Materials = LPlayerPropsStatus.ListMaterial(true, null, roleEquip);
            level = roleEquip.Level;
        }

        // Shown requirement per material is (level + 1) * 2, the same as 2 * nextLevel in
        // ErrorTips. Level 2 shows "owned/6".
        level = (level + 1) * 2;

        // With no materials, the first child is reused (or created) as a "return" row and every
        // other row is destroyed.
        if (Materials.Count == 0)
        {
            GameObject found;

            if (MaterialGrid.transform.childCount == 0)
                found = (GameObject)GameObject.Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp"));
            else
                found = MaterialGrid.transform.GetChild(0).gameObject;

            found.transform.parent = MaterialGrid.transform;
            found.transform.localScale = new Vector3(1, 1, 1);
            found.transform.localPosition = new Vector3(0, 0, 0);

            found.name = "return";
            found.GetComponent<UIToggle>().value = false;

            found.transform.GetChild(2).GetComponent<UISprite>().spriteName = "ReturnTB";

            // The label text depends on LGame.CurrentLanguage; only "CH" selects the first text.
            if (LGame.CurrentLanguage == "CH")
                found.transform.GetChild(1).GetComponent<UILabel>().text = "返回";
            else
                found.transform.GetChild(1).GetComponent<UILabel>().text = "Voltar";

            found.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;

            found.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty;
            found.transform.GetChild(5).GetComponent<UILabel>().color = found.transform.GetChild(1).GetComponent<UILabel>().color;

            found.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;

            // Starts at 1 so the reused "return" row at child 0 survives.
            for (int i = 1; i < MaterialGrid.transform.childCount; i++)
                GameObject.Destroy(MaterialGrid.transform.GetChild(i).gameObject);

            // The early return sets materialCount, the cursor and the bar for the single row.
            materialCount = 1;
            SelectMaterialNum = 0;
            MaterialBar.gameObject.SetActive(false);
            return;
        }

        else
        {
            // Usable materials (true) come first. OrderByDescending is a stable sort, so each
            // group keeps ListMaterial's order.
            Materials = Materials.OrderByDescending(m => m.Value).ToList();

            // After an enhancement, the cursor follows the used material. If it became unusable,
            // it moves to the end and is selected with the window on the last 11 rows. If it is
            // still usable but changed index, the cursor jumps to it and the window is rebuilt
            // when the index lies outside it.
            if (!string.IsNullOrEmpty(EnhanceMaterial))
            {
                bool isMaterial = Materials.FirstOrDefault(m => m.Key.ID == EnhanceMaterial).Key != null ? true : false;
                int index = Materials.IndexOf(Materials.FirstOrDefault(m => m.Key.ID == EnhanceMaterial));
                if (isMaterial && index >= 0)
                {
                    if (!Materials.FirstOrDefault(m => m.Key.ID == EnhanceMaterial).Value)
                    {
                        // Adding the entry first and then removing the old index keeps the removal
                        // on the original entry, because that index is below the new last slot.
                        Materials.Add(Materials.FirstOrDefault(m => m.Key.ID == EnhanceMaterial));
                        Materials.RemoveAt(index);
                        SelectMaterialNum = Materials.Count - 1;
                        MaterialBar.value = 1;

                        MaterialMaxIndex = SelectMaterialNum;
                        MaterialMinIndex = MaterialMaxIndex - 10 >= 0 ? MaterialMaxIndex - 10 : 0;
                    }
                    else if (index != SelectMaterialNum)
                    {
                        SelectMaterialNum = index;
                        if (index > MaterialMaxIndex || index < MaterialMinIndex)
                        {
                            // The new window starts one row above the cursor and spans 10 more
                            // rows, clamped to the end. For example, 30 materials at index 20 give
                            // a window of 19 to 29. The bar becomes (20 - 11) / (30 - 11), about
                            // 0.47.
                            MaterialMinIndex = SelectMaterialNum - 1;
                            MaterialMaxIndex = MaterialMinIndex + 10 < Materials.Count ? MaterialMinIndex + 10 : Materials.Count - 1;
                            if (MaterialMaxIndex == Materials.Count - 1)
                                MaterialMinIndex = MaterialMaxIndex - 10 >= 0 ? MaterialMaxIndex - 10 : 0;
                            if (SelectMaterialNum > 11)
                                MaterialBar.value = (SelectMaterialNum - 11) * 1.0f / (Materials.Count - 11);
                        }
                    }
                }
            }

            // Enough rows exist: the first Materials.Count rows are refilled and any extra rows
            // are deactivated, to be destroyed below.
            if (Materials.Count <= MaterialGrid.transform.childCount)
            {
                for (int i = 0; i < MaterialGrid.transform.childCount; i++)
                {
                    GameObject pro = MaterialGrid.transform.GetChild(i).gameObject;
                    if (i < Materials.Count)
                    {
                        var material = Materials[i];
                        IMRoleProps roleProp = material.Key;
                        EProps eProps = LBase.Get<EProps>(roleProp.PropID);
                        bool isCanEnhance = material.Value;

                        pro.transform.parent = MaterialGrid.transform;
                        pro.transform.localScale = new Vector3(1, 1, 1);
                        pro.transform.localPosition = new Vector3(0, propCount * -39, 0);

                        propCount += 1;
                        pro.transform.GetChild(1).GetComponent<UILabel>().text = eProps.Name;
                        // Red marks an unusable material and white a usable one. Update's Enter
                        // handler reads exactly this colour.
                        if (!material.Value)
                            pro.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.745f, 0.01f, 0.01f, 1.0f);
                        else
                            pro.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;

                        // Shows the owned count against the required count, in the label's colour.
                        pro.transform.GetChild(5).GetComponent<UILabel>().text = roleProp.Num + "/" + level;
                        pro.transform.GetChild(5).GetComponent<UILabel>().color = pro.transform.GetChild(1).GetComponent<UILabel>().color;

                        pro.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(roleProp.PropID);
                        pro.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
                        pro.name = string.Empty + roleProp.ID;
                        pro.GetComponent<UIToggle>().value = false;

                        if (!pro.activeInHierarchy)
                        {
                            pro.SetActive(true);
                        }
                    }
                    else
                    {
                        if (pro.activeInHierarchy) pro.SetActive(false);
                    }
                }
            }
            else
            {
                // Too few rows: existing rows are refilled in order and the rest are instantiated
                // from the StrengthenProp prefab.
                for (int i = 0; i < Materials.Count; i++)
                {
                    GameObject pro;

                    if (i < MaterialGrid.transform.childCount)
                        pro = MaterialGrid.transform.GetChild(i).gameObject;
                    else
                        pro = (GameObject)GameObject.Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp"));

                    var material = Materials[i];
                    IMRoleProps roleProp = material.Key;
                    EProps eProps = LBase.Get<EProps>(roleProp.PropID);
                    bool isCanEnhance = material.Value;

                    pro.transform.parent = MaterialGrid.transform;
                    pro.transform.localScale = new Vector3(1, 1, 1);
                    pro.transform.localPosition = new Vector3(0, propCount * -39, 0);

                    propCount += 1;
                    pro.transform.GetChild(1).GetComponent<UILabel>().text = eProps.Name;
                    if (!material.Value)
                        pro.transform.GetChild(1).GetComponent<UILabel>().color = new Color(0.745f, 0.01f, 0.01f, 1.0f);
                    else
                        pro.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;

                    pro.transform.GetChild(5).GetComponent<UILabel>().text = roleProp.Num + "/" + level;
                    pro.transform.GetChild(5).GetComponent<UILabel>().color = pro.transform.GetChild(1).GetComponent<UILabel>().color;

                    pro.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(roleProp.PropID);
                    pro.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
                    pro.name = string.Empty + roleProp.ID;
                    pro.GetComponent<UIToggle>().value = false;

                    if (!pro.activeInHierarchy)
                    {
                        pro.SetActive(true);
                    }
                }
            }

            // Deactivated rows are destroyed. Destroy takes effect at the end of the frame, so
            // childCount still includes them until then.
            var childCount = MaterialGrid.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                if (!MaterialGrid.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    GameObject.Destroy(MaterialGrid.transform.GetChild(i).gameObject);
                }
            }
        }

        // The cursor is clamped into the new list. For example, if the cursor was at 7 and only 5
        // materials remain, it moves to 4.
        materialCount = Materials.Count;
        if (SelectMaterialNum >= materialCount)
            SelectMaterialNum = materialCount - 1;

        MaterialGrid.SetActive(false);
        MaterialGrid.SetActive(true);

        // The bar is shown only from 11 rows upward, matching the equipment list rule.
        if (materialCount < 11)
            MaterialBar.gameObject.SetActive(false);
        else
            MaterialBar.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the name colour from quality: orange for Legend, white for Ordinary, light blue for
    /// any other quality. It returns white for non-equipment templates, missing templates and any
    /// object whose exact type is neither of the two handled types.
    /// </summary>
    public Color GetPropColor(object prop)
    {
        Color color = new Color(1, 1, 1);

        if (prop.GetType() == typeof(IMRoleProps))
        {
            IMRoleProps roleProp = (IMRoleProps)prop;
            EProps eProp = LBase.Get<EProps>(roleProp.PropID);
            if (eProp == null)
                return color;

            if (eProp.Type == PropsType.Equipment)
            {
                if (roleProp.quality == QualityType.Legend)
                    color = new Color(1.0f, 0.588f, 0.023f, 1f);
                else if (roleProp.quality == QualityType.Ordinary)
                    color = new Color(1.0f, 1.0f, 1.0f, 1f);
                else
                    color = new Color(0.537f, 0.812f, 1f, 1f);
            }
        }
        else if (prop.GetType() == typeof(IMRoleEquipment))
        {
            IMRoleEquipment roleEquip = (IMRoleEquipment)prop;
            EProps eProp = LBase.Get<EProps>(roleEquip.PropsID);
            if (eProp == null)
                return color;

            if (eProp.Type == PropsType.Equipment)
            {
                if (roleEquip.Quality == QualityType.Legend)
                    color = new Color(1.0f, 0.588f, 0.023f, 1f);
                else if (roleEquip.Quality == QualityType.Ordinary)
                    color = new Color(1.0f, 1.0f, 1.0f, 1f);
                else
                    color = new Color(0.537f, 0.812f, 1f, 1f);
            }
        }

        return color;
    }

    /// <summary>
    /// Repeats Update's item dispatch to call ErrorTips, then shows the text stored under
    /// "EnhanceErrorInfo_" plus the code. A code of 0 gives the key "EnhanceErrorInfo_0".
    /// </summary>
    public void ShowErrorTip()
    {
        string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
        string mID = MaterialGrid.transform.GetChild(SelectMaterialNum).name;
        int materialID = RoleStatus.PropsList.FirstOrDefault(c => c.ID == mID).PropID;
        int TipsID = 0;

        if (RoleStatus.PropsList.Any(p => p.ID == PropID))
        {
            IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
            TipsID = ErrorTips(false, roleProp, null, materialID);
        }
        else
        {
            IMRoleEquipment roleEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == int.Parse(PropID));
            TipsID = ErrorTips(true, null, roleEquip, materialID);
        }

        errPanel.SetActive(true);
        // The message label is forced to size 20 and child 1's toggle is switched on each time the
        // panel opens.
        errPanel.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
        errPanel.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("EnhanceErrorInfo_" + TipsID);
        errPanel.transform.GetChild(1).GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    ///1.金钱不足 2.材料不足 3强化材料类型不符合 4武器已强化上限 5该属性已强化过禁止再次强化
    /// </summary>
    public int ErrorTips(bool isInBody, IMRoleProps roleProps, IMRoleEquipment roleEquipment, int materialID)
    {
        // Runs the checks in order and returns the first failing code, or 0 if none fails. Gold
        // and material counts are read from the role found through LPlayerStatus.FindPlayerStatus.
        int PropID = 0;
        int level = 0;
        List<IMIntensifyMaterial> IntensifyMaterialLog;

        IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);

        if (isInBody)
        {
            PropID = roleEquipment.PropsID;
            level = roleEquipment.Level;
            IntensifyMaterialLog = roleEquipment.IntensifyMaterialLog;
        }
        else
        {
            PropID = roleProps.PropID;
            IntensifyMaterialLog = roleProps.IntensifyMaterialLog;
            level = roleProps.Level;

            // An inventory stack with Num other than 1 returns 0 at once, so none of the later
            // checks run for it.
            if (roleProps.Num != 1)
            {
                //不能使用其他武器进行强化
                return 0;
            }
        }

        EProps eProps = LBase.Get<EProps>(PropID);
        EProps eMaterial = LBase.Get<EProps>(materialID);

        // Code 3 when the material's intensify value for the item's part is 0. Parts other than
        // Weapon, Body and Boots pass this check.
        if ((eProps.EquippedPart == EquipmentType.Weapon && eMaterial.WeaponIntensify == 0)
            || (eProps.EquippedPart == EquipmentType.Body && eMaterial.ClothesIntensify == 0)
            || (eProps.EquippedPart == EquipmentType.Boots && eMaterial.BootsIntensify == 0))
        {
            return 3;
        }

        int nextLevel = level + 1;

        // Only a next level of exactly 8 (current level 7) returns code 4.
        if (nextLevel == 8)
            return 4;


        float goldBase = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
        float goldLevel = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
        float goldQuality = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
        // Cost is SellPrice * IntensifyGoldBase * IntensifyGoldLevel^nextLevel * (1 +
        // IntensifyGoldQuality)^(Quality - 1), using the template's quality. For example, 100 *
        // 0.5 * 2^3 * 1.1^0 = 400.
        double gold = eProps.SellPrice * goldBase * Mathf.Pow(goldLevel, nextLevel) * Mathf.Pow((1 + goldQuality), (int)eProps.Quality - 1);

        if (role.Gold < gold)
            return 1;


        // Needs 2 * nextLevel of the material, summed over every stack with that template ID.
        // Level 2 to 3 needs 6.
        int MaterialNum = 2 * nextLevel;
        int ownedMaterialCount = role.PropsList.Where(c => c.PropID == materialID).Sum(c => c.Num);
        if (ownedMaterialCount < MaterialNum)
            return 2;


        // At levels 1, 4 and 7, the material's random attribute for the item's part is looked up.
        // Code 5 means the item's intensify log already holds that attribute name.
        if (nextLevel == 1 || nextLevel == 4 || nextLevel == 7)
        {
            EFightRoleAttribute eFightRA = new EFightRoleAttribute();

            ERandomAttribute randomAttribute = null;
            if (eProps.EquippedPart == EquipmentType.Weapon)
                randomAttribute = LBase.Get<ERandomAttribute>(eMaterial.WeaponIntensify);
            else if (eProps.EquippedPart == EquipmentType.Body)
                randomAttribute = LBase.Get<ERandomAttribute>(eMaterial.ClothesIntensify);
            else if (eProps.EquippedPart == EquipmentType.Boots)
                randomAttribute = LBase.Get<ERandomAttribute>(eMaterial.BootsIntensify);

            if (randomAttribute != null && IntensifyMaterialLog.Count(c => c.AttributeName == randomAttribute.AttributeName.ToString()) >= 1)
            {
                return 5;
            }
        }

        return 0;
    }

    /// <summary>
    /// Writes the next level's cost using the ErrorTips formula with level + 1. It uses the
    /// instance's quality and truncates the result to an int for display.
    /// </summary>
    public void SetCost()
    {
        string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
        EProps eProps = null;
        int level = 0;
        // This default is always overwritten, since both branches assign the quality.
        QualityType quality = QualityType.Legend;

        if (RoleStatus.PropsList.Any(p => p.ID == PropID))
        {
            IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
            eProps = LBase.Get<EProps>(roleProp.PropID);
            level = roleProp.Level;
            quality = roleProp.quality;
        }
        else
        {
            IMRoleEquipment roleEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == int.Parse(PropID));
            eProps = LBase.Get<EProps>(roleEquip.PropsID);
            level = roleEquip.Level;
            quality = roleEquip.Quality;
        }

        float goldBase = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
        float goldLevel = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
        float goldQuality = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
        double gold = eProps.SellPrice * goldBase * Mathf.Pow(goldLevel, level + 1) * Mathf.Pow((1 + goldQuality), (int)quality - 1);

        m_Cost.text = string.Empty + ((int)gold);
    }

    /// <summary>
    /// Fills the result labels for the item's part, then starts the effect countdown with every
    /// label hidden; Update reveals them later.
    /// </summary>
    private void ShowEnhanceResult(EProps propInfo)
    {
        // Takes the first EPropsFightAttribute owned by the template with type Props. Only the
        // Weapon and Body branches read it.
        EPropsFightAttribute fightAttribute = LBase.ListAll<EPropsFightAttribute>().FirstOrDefault(c => c.OwnerID == propInfo.ID && c.Type == ModelType.Props);

        if (propInfo.EquippedPart == EquipmentType.Weapon)
        {
            // The weapon line shows Attack / 7 rounded, so Attack 50 gives 7.14, shown as 7. The
            // second line is a fixed 1 % for the CCK key.
            int increaseAtk = Mathf.RoundToInt(fightAttribute.Attack * 1.0f / 7);
            ResultPanel.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + " + " + increaseAtk;
            ResultPanel.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_CCK") + " 1 % ";

            ResultPanel.transform.GetChild(0).GetComponent<UILabel>().color = Color.white;
            ResultPanel.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;

            ResultNum = 2;
            if (!string.IsNullOrEmpty(EnhanceResultInfo))
            {
                ResultNum = 3;
                ResultPanel.transform.GetChild(2).GetComponent<UILabel>().text = EnhanceResultInfo;
                ResultPanel.transform.GetChild(2).GetComponent<UILabel>().color = Color.green;
            }
        }
        else if (propInfo.EquippedPart == EquipmentType.Body)
        {
            // The body lines show LifeLimit * 0.3 and Defend * 0.3 + 2, both truncated. For
            // example, LifeLimit 105 gives 31 and Defend 10 gives 5.
            int increaseHP = (int)(fightAttribute.LifeLimit * 0.3f);
            int increaseDF = (int)(fightAttribute.Defend * 0.3f) + 2;
            ResultPanel.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + " + " + increaseHP;
            ResultPanel.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + " + " + increaseDF;

            ResultPanel.transform.GetChild(0).GetComponent<UILabel>().color = Color.white;
            ResultPanel.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;

            ResultNum = 2;
            if (!string.IsNullOrEmpty(EnhanceResultInfo))
            {
                ResultNum = 3;
                ResultPanel.transform.GetChild(2).GetComponent<UILabel>().text = EnhanceResultInfo;
                ResultPanel.transform.GetChild(2).GetComponent<UILabel>().color = Color.green;
            }
        }
        else if (propInfo.EquippedPart == EquipmentType.Boots)
        {
            // Boots show a fixed DEF + 4 with no lookup, so only one or two lines are revealed.
            ResultPanel.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + " + " + 4;
            ResultPanel.transform.GetChild(0).GetComponent<UILabel>().color = Color.white;

            ResultNum = 1;
            if (!string.IsNullOrEmpty(EnhanceResultInfo))
            {
                ResultNum = 2;
                ResultPanel.transform.GetChild(1).GetComponent<UILabel>().text = EnhanceResultInfo;
                ResultPanel.transform.GetChild(1).GetComponent<UILabel>().color = Color.green;
            }
        }

        ResultPanel.SetActive(true);
        // The 1.3 countdown drives the effect phase in Update. The effect object is child 0 of
        // this transform's child 0.
        effectTime = 1.3f;
        transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        // All three tweens are restarted, even for unused lines, so each label fades in anew once
        // Update activates it.
        ResultPanel.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
        ResultPanel.transform.GetChild(1).GetComponent<TweenAlpha>().ResetToBeginning();
        ResultPanel.transform.GetChild(2).GetComponent<TweenAlpha>().ResetToBeginning();

        ResultPanel.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = true;
        ResultPanel.transform.GetChild(1).GetComponent<TweenAlpha>().enabled = true;
        ResultPanel.transform.GetChild(2).GetComponent<TweenAlpha>().enabled = true;

        ResultPanel.transform.GetChild(1).GetComponent<UILabel>().width = 360;
        ResultPanel.transform.GetChild(2).GetComponent<UILabel>().width = 360;

        // All labels start hidden; Update turns on the first ResultNum of them when the effect
        // phase ends.
        ResultPanel.transform.GetChild(0).gameObject.SetActive(false);
        ResultPanel.transform.GetChild(1).gameObject.SetActive(false);
        ResultPanel.transform.GetChild(2).gameObject.SetActive(false);
    }
}
