/*
 * Runs a keyboard-driven NGUI screen where the player strengthens equipment with materials or
 * breaks it down for gold. A cursor state moves from the equipment list to a strengthen/decompose
 * button pair and, when strengthening, into a material list built for the chosen item. Update
 * turns Up, Down, Left, Right, Enter and Cancel into these moves and into calls to
 * LPlayerPropsStatus. LateUpdate then redraws the stat preview, the red warning tips chosen by
 * ErrorTips and the material description. List rows are instances of one prefab whose child object
 * names carry their data (definition ID, an equipped flag of "true" or "false", a backpack entry
 * ID), which every cost, count and preview method parses back out of toggleWeapon and
 * toggleMateria. Greateweapon must run before those methods because they dereference toggleWeapon,
 * and RoleStatus is reread from the player before each calculation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using Lemon;
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

public class StrengthenCtr : MonoBehaviour
{
    /// <summary>
    /// Which of the three screen areas the arrow and confirm keys act on. Enter moves weapon to
    /// button, and button to materia when strengthening is chosen; Cancel steps back one area, and
    /// Cancel on weapon closes the screen.
    /// </summary>
    private enum CtrEnum
    {
        weapon,//武器
        materia,//魔核
        button,//强化按钮
    }

    /// <summary>
    /// Set to weapon in Start; each key branch in Update tests it to choose what that key does.
    /// </summary>
    private CtrEnum ctrenum;//光标状态

    public GameObject WeaponPanel;//武器面板
    public GameObject MaterialPanel;//魔核面板
    /// <summary>
    /// Child 0 holds the item name, children 1 to 3 are stat rows whose child 0 shows the current
    /// value and child 1 the next-level increment, and child 4 holds the level text, as written by
    /// ShowAttribute.
    /// </summary>
    public GameObject Attributes;//属性面板
    /// <summary>
    /// PlayerGold and StrengthenGold hold either a whole number formatted with f0 or an empty
    /// string, because ColorGlod parses both back as numbers.
    /// </summary>
    public GameObject PlayerGold;//金币属性
    public GameObject StrengthenGold;//强化金币
    public GameObject StrengthenNum;//魔核数量
    public GameObject StrengthenButton;//强化按钮
    public GameObject DecomposeButton;//分解按钮

    private GameObject Player;//玩家对象
    /// <summary>
    /// Reassigned from the player's CharInstanceModel at the start of most methods, so costs and
    /// levels reflect the state left by the last strengthen or decompose call.
    /// </summary>
    private IMRole RoleStatus;//玩家数据

    /// <summary>
    /// Row currently highlighted in the weapon list. Its child 0 name holds the item definition ID,
    /// its child 1 name is "true" for equipped items, and its child 2 name is the backpack entry ID
    /// for backpack rows. Set by Greateweapon and MoveObjCtr, and cleared by Destoryweapon.
    /// </summary>
    public GameObject toggleWeapon;//选择的武器
    /// <summary>
    /// Row highlighted in the material list, or the placeholder row whose child 0 is named "return"
    /// when no material fits, or null while the material panel is closed. Child 0 name is the
    /// material definition ID and child 4 name its backpack entry ID.
    /// </summary>
    public GameObject toggleMateria;//选择的魔核

    /// <summary>
    /// Set by every key press. LateUpdate re-evaluates the red tips while it is true and clears it
    /// only after a real material is selected and ErrorTips has run, so the early-return cases
    /// recheck every frame.
    /// </summary>
    private bool CheckTips = true;//是否为刷新前置条件
    /// <summary>
    /// Children 0 to 4 show ErrorTips codes 1 to 5. Child 5 shows code 6 or a decompose request on
    /// an equipped item. Child 6 shows a decompose request on an item with no strengthening log.
    /// </summary>
    public GameObject RedTip;//红色提示
    private bool Refsh;//刷新
    /// <summary>
    /// Lets MateriaAttribute rebuild the material description once after the selection or state
    /// changes; MateriaAttribute clears it when it runs.
    /// </summary>
    private bool ChangeMateriaToggle = true;

    /// <summary>
    /// Checked before each key is handled: while child 25 of the UI Root is active, Update returns
    /// at once and the screen ignores input.
    /// </summary>
    private GameObject Root;
    /// <summary>
    /// Marker objects whose world y positions MoveObjCtr compares against the newly selected row to
    /// decide whether to scroll the list.
    /// </summary>
    GameObject uppoint, downpoint;
    // Use this for initialization
    void Start()
    {
        // Greateweapon has to run before ShowAttribute and ShowDecomposeGold here, because both
        // parse the child names of toggleWeapon, which Greateweapon points at the first row.
        Root = GameObject.Find("UI Root");
        Player = LPlayerStatus.GetCurrentPlayer();//获取用户信息
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        Greateweapon();
        ctrenum = CtrEnum.weapon;
        PlayerGold.GetComponent<UILabel>().text = RoleStatus.Gold.ToString("f0");
        ShowAttribute();
        // ShowDecomposeGold gives an empty string unless the decompose toggle is on, and ColorGlod
        // then returns without recoloring.
        StrengthenGold.GetComponent<UILabel>().text = ShowDecomposeGold();
        ColorGlod();

        // Fixed hierarchy positions: the children at indexes 9 and 10 under the screen's second
        // child serve as the upper and lower scroll limits.
        uppoint = transform.GetChild(1).GetChild(0).GetChild(9).gameObject;
        downpoint = transform.GetChild(1).GetChild(0).GetChild(10).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Each key is handled in its own block on its key-down frame. Up moves the selection in
        // the active list and refreshes preview, cost and gold color.
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            // The return leaves Update entirely, so no other key is handled in that frame.
            if (Root != null && Root.transform.GetChild(25).gameObject.activeInHierarchy)
                return;
            if (ctrenum == CtrEnum.weapon)
            {
                // In the weapon list the cost label follows the newly selected row; it stays empty
                // unless decompose is the active toggle.
                MoveObjCtr("Up", WeaponPanel.transform.GetChild(0).gameObject);
                StrengthenGold.GetComponent<UILabel>().text = ShowDecomposeGold();
            }
            else if (ctrenum == CtrEnum.materia)
            {
                MoveObjCtr("Up", MaterialPanel.transform.GetChild(0).gameObject);
                // Inside the material list the label switches to the strengthening cost for the
                // new material, which ShowGold leaves empty for the placeholder row.
                StrengthenGold.GetComponent<UILabel>().text = ShowGold();
                // ShowNum reads only the weapon row's level, so the count is the same for every
                // material row.
                StrengthenNum.GetComponent<UILabel>().text = ShowNum();
                StrengthenNum.transform.parent.gameObject.SetActive(true);
                ChangeMateriaToggle = true;
            }
            // Every Up press refreshes the preview and gold color and sets CheckTips so LateUpdate
            // recomputes the warnings for the new selection. In the button area nothing has moved,
            // but the refresh still runs.
            ShowAttribute();
            ColorGlod();
            CheckTips = true;
            Sound.PlayUISoundClip("browse-menu");
        }
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            if (Root != null && Root.transform.GetChild(25).gameObject.activeInHierarchy)
                return;
            if (ctrenum == CtrEnum.weapon)
            {
                // Same as the Up branch but moving to the next row; StrengthenNum is not rewritten
                // here since ShowNum's result depends only on the weapon row.
                MoveObjCtr("Down", WeaponPanel.transform.GetChild(0).gameObject);
                StrengthenGold.GetComponent<UILabel>().text = ShowDecomposeGold();
            }
            else if (ctrenum == CtrEnum.materia)
            {
                MoveObjCtr("Down", MaterialPanel.transform.GetChild(0).gameObject);
                StrengthenGold.GetComponent<UILabel>().text = ShowGold();
                ChangeMateriaToggle = true;
            }
            ShowAttribute();
            ColorGlod();
            CheckTips = true;
            Sound.PlayUISoundClip("browse-menu");
        }
        // Left and Right both flip between the strengthen and decompose toggles while the cursor
        // is on the buttons. In the lists they only play the sound and request a tip recheck.
        if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            if (Root != null && Root.transform.GetChild(25).gameObject.activeInHierarchy)
                return;
            if (ctrenum == CtrEnum.button)
            {
                if (StrengthenButton.GetComponent<UIToggle>().value)
                {
                    StrengthenButton.GetComponent<UIToggle>().value = false;
                    DecomposeButton.GetComponent<UIToggle>().value = true;
                    // Switching to decompose on an equipped row lights RedTip child 5 in advance,
                    // because Enter refuses to decompose equipped items.
                    if (toggleWeapon.transform.GetChild(1).gameObject.name == "true")
                        RedTip.transform.GetChild(5).gameObject.SetActive(true);
                    else
                        RedTip.transform.GetChild(5).gameObject.SetActive(false);
                }
                else
                {
                    // Switching back to strengthen hides RedTip child 5 whichever row is selected.
                    StrengthenButton.GetComponent<UIToggle>().value = true;
                    DecomposeButton.GetComponent<UIToggle>().value = false;
                    RedTip.transform.GetChild(5).gameObject.SetActive(false);
                    if (toggleWeapon.transform.GetChild(1).gameObject.name == "true")
                        RedTip.transform.GetChild(5).gameObject.SetActive(false);
                    else
                        RedTip.transform.GetChild(5).gameObject.SetActive(false);
                }
                // Refreshed after the flip, so it shows the decompose figure only when decompose
                // became active and is empty otherwise.
                StrengthenGold.GetComponent<UILabel>().text = ShowDecomposeGold();
            }

            CheckTips = true;
            Sound.PlayUISoundClip("browse-menu");

        }
        if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            if (Root != null && Root.transform.GetChild(25).gameObject.activeInHierarchy)
                return;
            if (ctrenum == CtrEnum.button)
            {
                if (StrengthenButton.GetComponent<UIToggle>().value)
                {
                    StrengthenButton.GetComponent<UIToggle>().value = false;
                    DecomposeButton.GetComponent<UIToggle>().value = true;
                    if (toggleWeapon.transform.GetChild(1).gameObject.name == "true")
                        RedTip.transform.GetChild(5).gameObject.SetActive(true);
                    else
                        RedTip.transform.GetChild(5).gameObject.SetActive(false);
                }
                else
                {
                    StrengthenButton.GetComponent<UIToggle>().value = true;
                    DecomposeButton.GetComponent<UIToggle>().value = false;
                    RedTip.transform.GetChild(5).gameObject.SetActive(false);
                    if (toggleWeapon.transform.GetChild(1).gameObject.name == "true")
                        RedTip.transform.GetChild(5).gameObject.SetActive(false);
                }
                StrengthenGold.GetComponent<UILabel>().text = ShowDecomposeGold();
            }

            CheckTips = true;
            Sound.PlayUISoundClip("browse-menu");

        }

        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (Root != null && Root.transform.GetChild(25).gameObject.activeInHierarchy)
                return;
            if (ctrenum == CtrEnum.button)
            {
                // Strengthen chosen: hide the weapon list, build the material list for the
                // selected item and put the cursor on its first row. Greatemateria creates at
                // least one row, the placeholder if nothing fits, so GetChild(0) exists.
                if (StrengthenButton.GetComponent<UIToggle>().value == true)
                {
                    WeaponPanel.SetActive(false);
                    MaterialPanel.SetActive(true);
                    Greatemateria();
                    MaterialPanel.transform.GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
                    toggleMateria = MaterialPanel.transform.GetChild(0).GetChild(0).gameObject;
                    ctrenum = CtrEnum.materia;
                    StrengthenNum.GetComponent<UILabel>().text = ShowNum();
                    StrengthenNum.transform.parent.gameObject.SetActive(true);
                    StrengthenGold.GetComponent<UILabel>().text = ShowGold();
                    ShowAttribute();
                    // Resets the material grid's scroll position to its top.
                    MaterialPanel.transform.GetChild(0).localPosition = new Vector3(25, 170, 0);
                    Sound.PlayUISoundClip("confirm-window");
                }
                else
                {
                    bool isInBody = false;
                    int ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
                    // Equipped items cannot be decomposed from here: the invalid sound plays and
                    // Update returns before any state changes.
                    if (toggleWeapon.transform.GetChild(1).gameObject.name == "true")
                    {
                        Sound.PlayUISoundClip("UI_Click-invalid");
                        return;
                    }
                    else
                    {
                        string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
                        // The backpack entry is found by the ID stored in child 2's name. If
                        // DecomposeEquipment reports false, Update returns and the list is left as
                        // it was.
                        IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
                        if (!LPlayerPropsStatus.DecomposeEquipment(isInBody, IMProps, null))
                            return;
                    }
                    // After a successful decompose the weapon list is rebuilt from fresh data so
                    // the removed item disappears. Destoryweapon clears toggleWeapon and
                    // Greateweapon selects the new first row.
                    Destoryweapon();
                    Greateweapon();
                    DecomposeButton.GetComponent<UIToggle>().value = false;
                    ctrenum = CtrEnum.weapon;
                    WeaponPanel.transform.GetChild(0).localPosition = new Vector3(25, 170, 0);
                    Sound.PlayUISoundClip("Pause");
                    RedTip.transform.GetChild(6).gameObject.SetActive(false);
                }
            }
            else if (ctrenum == CtrEnum.weapon)
            {
                // Confirming a weapon row moves the cursor to the buttons with strengthen
                // preselected, and flags the material description for rebuilding.
                ctrenum = CtrEnum.button;
                StrengthenButton.GetComponent<UIToggle>().value = true;
                ShowAttribute();
                ChangeMateriaToggle = true;
            }
            else if (ctrenum == CtrEnum.materia)
            {
                // A real material row strengthens the selected item; the placeholder row instead
                // returns to the weapon list.
                if (toggleMateria.transform.GetChild(0).name != "return")
                {
                    ChangeMateriaToggle = true;
                    bool isInBody = false;
                    int ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
                    int materialID = int.Parse(toggleMateria.transform.GetChild(0).gameObject.name);
                    // Equipped items are matched to the first equipment entry with that PropsID.
                    // The label is rebuilt after IntensifyEquipment, so it shows the Level read
                    // after that call.
                    if (toggleWeapon.transform.GetChild(1).gameObject.name == "true")
                    {
                        isInBody = true;
                        EProps ep = LBase.Get<EProps>(ID);
                        IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
                        LPlayerPropsStatus.IntensifyEquipment(isInBody, null, IMEquip, materialID);
                        toggleWeapon.GetComponent<UILabel>().text = ep.Name + "([i]等级" + IMEquip.Level.ToString() + "[/i])([i]已装备[/i])";
                    }
                    else
                    {
                        // Backpack items are matched by backpack entry ID rather than definition
                        // ID, so the exact entry shown in the row is the one strengthened.
                        string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
                        IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
                        EProps ep = LBase.Get<EProps>(ID);

                        LPlayerPropsStatus.IntensifyEquipment(isInBody, IMProps, null, materialID);
                        toggleWeapon.GetComponent<UILabel>().text = ep.Name + "([i]等级" + IMProps.Level.ToString() + "[/i])";
                    }
                    // Cost and count are recomputed for the new level, then Refreshmateria
                    // rebuilds the material rows because the material stacks may have shrunk.
                    StrengthenGold.GetComponent<UILabel>().text = ShowGold();
                    StrengthenNum.GetComponent<UILabel>().text = ShowNum();
                    StrengthenNum.transform.parent.gameObject.SetActive(true);
                    Refreshmateria();
                }
                else
                {
                    // Confirming the placeholder tears down the material rows and returns the
                    // cursor to the weapon list with both toggles off.
                    Destorymateria();
                    RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
                    toggleMateria = null;
                    ctrenum = CtrEnum.weapon;
                    MaterialPanel.SetActive(false);
                    WeaponPanel.SetActive(true);
                    StrengthenNum.GetComponent<UILabel>().text = string.Empty;
                    DecomposeButton.GetComponent<UIToggle>().value = false;
                    StrengthenButton.GetComponent<UIToggle>().value = false;
                }
                ShowAttribute();
            }
            // Whatever Enter did, the player data is reread and the gold label updated so spending
            // shows at once; ColorGlod then compares it against the current cost label.
            RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
            PlayerGold.GetComponent<UILabel>().text = RoleStatus.Gold.ToString("f0");
            ColorGlod();
            CheckTips = true;
            Sound.PlayUISoundClip("browse-talent");
            PlayerGold.GetComponent<UILabel>().text = RoleStatus.Gold.ToString("f0");
        }
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            // Root is looked up again if it was not found in Start, then the same input block as
            // the other keys applies.
            if (Root == null)
            {
                Root = GameObject.Find("UI Root");
                if (Root.transform.GetChild(25).gameObject.activeInHierarchy)
                    return;
            }
            else if (Root.transform.GetChild(25).gameObject.activeInHierarchy)
                return;
            
            // Leaving the buttons clears both toggles, the decompose figure and the two
            // decompose-related tips.
            if (ctrenum == CtrEnum.button)
            {
                ctrenum = CtrEnum.weapon;
                StrengthenButton.GetComponent<UIToggle>().value = false;
                DecomposeButton.GetComponent<UIToggle>().value = false;
                StrengthenGold.GetComponent<UILabel>().text = ShowDecomposeGold();
                RedTip.transform.GetChild(5).gameObject.SetActive(false);
                RedTip.transform.GetChild(6).gameObject.SetActive(false);
            }
            else if (ctrenum == CtrEnum.materia)
            {
                // Leaving the material list destroys its rows, resets the cost label to the
                // decompose figure, and clears the count, RedTip children 0 to 4 and the four
                // description labels under child 8, so nothing stale remains when the weapon list
                // is shown again.
                Destorymateria();
                RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
                toggleMateria = null;
                ctrenum = CtrEnum.weapon;
                MaterialPanel.SetActive(false);
                WeaponPanel.SetActive(true);
                StrengthenGold.GetComponent<UILabel>().text = ShowDecomposeGold();
                StrengthenNum.GetComponent<UILabel>().text = string.Empty;
                StrengthenNum.transform.parent.gameObject.SetActive(false);
                RedTip.transform.GetChild(0).gameObject.SetActive(false);
                RedTip.transform.GetChild(1).gameObject.SetActive(false);
                RedTip.transform.GetChild(2).gameObject.SetActive(false);
                RedTip.transform.GetChild(3).gameObject.SetActive(false);
                RedTip.transform.GetChild(4).gameObject.SetActive(false);
                StrengthenButton.GetComponent<UIToggle>().value = false;
                transform.GetChild(1).GetChild(0).GetChild(8).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                transform.GetChild(1).GetChild(0).GetChild(8).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                transform.GetChild(1).GetChild(0).GetChild(8).GetChild(2).GetComponent<UILabel>().text = string.Empty;
                transform.GetChild(1).GetChild(0).GetChild(8).GetChild(3).GetComponent<UILabel>().text = string.Empty;
            }
            else if (ctrenum == CtrEnum.weapon)
            {
                // Cancel on the weapon list closes the screen. It re-enables an object under the
                // menu's pl, removes this screen from the menu's UIList, reactivates the UI Root's
                // first child, calls LGame.Run and destroys this object. Destroy takes effect at
                // the end of the frame, so the refresh calls after this if chain still run once.
                UIGlobCtr menu = FindObjectOfType<UIGlobCtr>() as UIGlobCtr;
                if (menu != null)
                {
                    if (menu.pl != null)
                    {
                        menu.pl.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    }
                    menu.UIList.Remove(gameObject);
                }

                GameObject.Find("UI Root").transform.GetChild(0).gameObject.SetActive(true);
                LGame.Run();
                Destroy(gameObject);
            }
            ShowAttribute();
            ColorGlod();
            CheckTips = true;
            Sound.PlayUISoundClip("back");
        }
    }

    /// <summary>
    /// Runs after Update each frame, so it sees the toggle and selection changes made by that
    /// frame's input.
    /// </summary>
    void LateUpdate()
    {
        // The next-level increments (child 1 of rows 1 to 3) and the level line (row 4) are shown
        // only while strengthen is the active toggle; the tips block below can hide them again.
        if (StrengthenButton.GetComponent<UIToggle>().value == false)
        {
            Attributes.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
            Attributes.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
            Attributes.transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
            Attributes.transform.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            Attributes.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            Attributes.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
            Attributes.transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
            Attributes.transform.GetChild(4).gameObject.SetActive(true);
            // RedTip child 6 is only raised by the decompose checks, so it is hidden whenever
            // strengthen is active.
            RedTip.transform.GetChild(6).gameObject.SetActive(false);
        }
        if (Refsh)
        {
            MaterialPanel.transform.GetChild(0).localPosition = new Vector3(25, 170, 0);
        }

        if (CheckTips)
        {
            // Returns from LateUpdate while no weapon row is selected, which also skips the header
            // label and MateriaAttribute.
            if (toggleWeapon == null)
                return;
            string isInBodyS = toggleWeapon.transform.GetChild(1).gameObject.name;
            int ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
            // With decompose active, an item with no strengthening log gets RedTip child 6 alone
            // and LateUpdate returns. CheckTips stays true, so this is rechecked every frame.
            // Equipped items test the log for null, backpack items test it for zero entries.
            if (DecomposeButton.GetComponent<UIToggle>().value == true)
            {
                if (isInBodyS == "true")
                {
                    if (RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID).IntensifyMaterialLog == null)
                    {
                        RedTip.transform.GetChild(0).gameObject.SetActive(false);
                        RedTip.transform.GetChild(1).gameObject.SetActive(false);
                        RedTip.transform.GetChild(2).gameObject.SetActive(false);
                        RedTip.transform.GetChild(3).gameObject.SetActive(false);
                        RedTip.transform.GetChild(4).gameObject.SetActive(false);
                        RedTip.transform.GetChild(5).gameObject.SetActive(false);
                        RedTip.transform.GetChild(6).gameObject.SetActive(true);
                        return;
                    }
                }
                else
                {
                    string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
                    if (RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID).IntensifyMaterialLog.Count == 0)
                    {
                        RedTip.transform.GetChild(0).gameObject.SetActive(false);
                        RedTip.transform.GetChild(1).gameObject.SetActive(false);
                        RedTip.transform.GetChild(2).gameObject.SetActive(false);
                        RedTip.transform.GetChild(3).gameObject.SetActive(false);
                        RedTip.transform.GetChild(4).gameObject.SetActive(false);
                        RedTip.transform.GetChild(5).gameObject.SetActive(false);
                        RedTip.transform.GetChild(6).gameObject.SetActive(true);
                        return;
                    }
                }
            }
            // No real material chosen (weapon or button area, or the placeholder row): hide the
            // material count and the next-level preview, and return with CheckTips still set.
            if (toggleMateria == null || toggleMateria.transform.GetChild(0).gameObject.name == "return")
            {
                StrengthenNum.SetActive(false);
                Attributes.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                Attributes.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
                Attributes.transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
                Attributes.transform.GetChild(4).gameObject.SetActive(false);
                return;
            }
            StrengthenNum.SetActive(true);
            Attributes.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            Attributes.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
            Attributes.transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
            Attributes.transform.GetChild(4).gameObject.SetActive(true);
            // Cleared only past the early returns, so ErrorTips runs once per key press rather
            // than every frame.
            CheckTips = false;

            // ErrorTips receives the equipped or backpack entry, looked up the same way as
            // elsewhere, and its code picks which single tip among children 0 to 5 is lit.
            int materialID = int.Parse(toggleMateria.transform.GetChild(0).gameObject.name);
            int errorCode = 0;
            if (isInBodyS == "true")
            {
                IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
                errorCode = ErrorTips(true, null, IMEquip, materialID);
            }
            else
            {
                string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
                IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
                errorCode = ErrorTips(false, IMProps, null, materialID);
            }
            // Code n from 1 to 5 lights child n minus 1, code 6 lights child 5, and 0 or any other
            // value hides all six; child 6 is left untouched.
            if (errorCode == 1)
            {
                RedTip.transform.GetChild(0).gameObject.SetActive(true);
                RedTip.transform.GetChild(1).gameObject.SetActive(false);
                RedTip.transform.GetChild(2).gameObject.SetActive(false);
                RedTip.transform.GetChild(3).gameObject.SetActive(false);
                RedTip.transform.GetChild(4).gameObject.SetActive(false);
                RedTip.transform.GetChild(5).gameObject.SetActive(false);
            }
            else if (errorCode == 2)
            {
                RedTip.transform.GetChild(0).gameObject.SetActive(false);
                RedTip.transform.GetChild(1).gameObject.SetActive(true);
                RedTip.transform.GetChild(2).gameObject.SetActive(false);
                RedTip.transform.GetChild(3).gameObject.SetActive(false);
                RedTip.transform.GetChild(4).gameObject.SetActive(false);
                RedTip.transform.GetChild(5).gameObject.SetActive(false);
            }
            else if (errorCode == 3)
            {
                RedTip.transform.GetChild(0).gameObject.SetActive(false);
                RedTip.transform.GetChild(1).gameObject.SetActive(false);
                RedTip.transform.GetChild(2).gameObject.SetActive(true);
                RedTip.transform.GetChild(3).gameObject.SetActive(false);
                RedTip.transform.GetChild(4).gameObject.SetActive(false);
                RedTip.transform.GetChild(5).gameObject.SetActive(false);
            }
            else if (errorCode == 4)
            {
                RedTip.transform.GetChild(0).gameObject.SetActive(false);
                RedTip.transform.GetChild(1).gameObject.SetActive(false);
                RedTip.transform.GetChild(2).gameObject.SetActive(false);
                RedTip.transform.GetChild(3).gameObject.SetActive(true);
                RedTip.transform.GetChild(4).gameObject.SetActive(false);
                RedTip.transform.GetChild(5).gameObject.SetActive(false);
            }
            else if (errorCode == 5)
            {
                RedTip.transform.GetChild(0).gameObject.SetActive(false);
                RedTip.transform.GetChild(1).gameObject.SetActive(false);
                RedTip.transform.GetChild(2).gameObject.SetActive(false);
                RedTip.transform.GetChild(3).gameObject.SetActive(false);
                RedTip.transform.GetChild(4).gameObject.SetActive(true);
                RedTip.transform.GetChild(5).gameObject.SetActive(false);
            }
            else if (errorCode == 6)
            {
                RedTip.transform.GetChild(0).gameObject.SetActive(false);
                RedTip.transform.GetChild(1).gameObject.SetActive(false);
                RedTip.transform.GetChild(2).gameObject.SetActive(false);
                RedTip.transform.GetChild(3).gameObject.SetActive(false);
                RedTip.transform.GetChild(4).gameObject.SetActive(false);
                RedTip.transform.GetChild(5).gameObject.SetActive(true);
            }
            else
            {
                RedTip.transform.GetChild(0).gameObject.SetActive(false);
                RedTip.transform.GetChild(1).gameObject.SetActive(false);
                RedTip.transform.GetChild(2).gameObject.SetActive(false);
                RedTip.transform.GetChild(3).gameObject.SetActive(false);
                RedTip.transform.GetChild(4).gameObject.SetActive(false);
                RedTip.transform.GetChild(5).gameObject.SetActive(false);
            }
        }
        // Row 3's header is filled only when row 3's increment label has text. For the three
        // handled parts, ShowAttribute writes that label only when an extra random attribute
        // applies and clears it otherwise.
        if (!string.IsNullOrEmpty(Attributes.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text))
        {
            Attributes.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "额外附加";
        }
        else
        {
            Attributes.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = string.Empty;
        }
        // Called every frame, but ChangeMateriaToggle limits the actual rebuild to once per
        // selection change.
        MateriaAttribute();
    }
    /// <summary>
    /// 生成装备
    /// </summary>
    private void Greateweapon()
    {
        // Builds one row per item that can be strengthened. Equipped items come first, skipping
        // the EmphasisType1 to 3 and Fashion slots. Backpack props of type Equipment follow,
        // skipping the EmphasisType1 and Fashion parts. i counts across both loops, so each row is
        // placed at y = i * 38 (the third row at 76) before the grid component is enabled.
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        int i = 0;//武器个数
        List<KeyValuePair<IMRoleProps, bool>> listRoleProps = new List<KeyValuePair<IMRoleProps, bool>>();

        for (int u = 0; u < RoleStatus.EquipmentList.Count; u++)//身上装备
        {
            IMRoleEquipment IMRoleEqu = RoleStatus.EquipmentList[u];
            if (IMRoleEqu.Slot != EquipmentSlot.EmphasisType1 && IMRoleEqu.Slot != EquipmentSlot.EmphasisType2 && IMRoleEqu.Slot != EquipmentSlot.EmphasisType3 && IMRoleEqu.Slot != EquipmentSlot.Fashion)//鉴定装备也不能强化
            {
                int NextID = IMRoleEqu.PropsID;
                EProps EProp = LBase.Get<EProps>(NextID);
                GameObject go = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
                go.transform.parent = WeaponPanel.transform.GetChild(0);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(0, i * 38, 0);
                i++;
                // ListMaterial returns material entries paired with a flag. The row's label gets
                // an extra suffix if any flag is true, and stays plain when the list is empty.
                listRoleProps = LPlayerPropsStatus.ListMaterial(true, null, IMRoleEqu);
                bool isHaveIntensifyMaterial = false;
                for (int j = 0; j < listRoleProps.Count; j++)
                {
                    KeyValuePair<IMRoleProps, bool> temp = listRoleProps[j];
                    isHaveIntensifyMaterial = listRoleProps[j].Value;
                    if (isHaveIntensifyMaterial)
                        break;
                }
                if (isHaveIntensifyMaterial)
                {
                    go.GetComponent<UILabel>().text = EProp.Name + "([i]等级" + IMRoleEqu.Level.ToString() + "[/i])([i]已装备[/i])([i]可强化[/i])";
                }
                else
                {
                    go.GetComponent<UILabel>().text = EProp.Name + "([i]等级" + IMRoleEqu.Level.ToString() + "[/i])([i]已装备[/i])";
                }
                go.GetComponent<UILabel>().color = GetPropColor(IMRoleEqu);
                // Equipped rows store the definition ID in child 0 and "true" in child 1. They
                // leave child 2's name as the prefab has it, because they are found by definition
                // ID.
                go.transform.GetChild(0).gameObject.name = NextID.ToString();
                go.transform.GetChild(1).gameObject.name = "true";
                go.transform.GetChild(3).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(NextID);
            }
        }

        for (int j = 0; j < RoleStatus.PropsList.Count; j++)//背包装备
        {
            int NextID = RoleStatus.PropsList[j].PropID;
            EProps EProp = LBase.Get<EProps>(NextID);
            if (EProp.Type == PropsType.Equipment && EProp.EquippedPart != EquipmentType.EmphasisType1 && EProp.EquippedPart != EquipmentType.Fashion)
            {
                GameObject go = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
                go.transform.parent = WeaponPanel.transform.GetChild(0);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(0, i * 38, 0);
                i++;
                listRoleProps = LPlayerPropsStatus.ListMaterial(false, RoleStatus.PropsList[j], null);
                bool isHaveIntensifyMaterial = false;
                for (int k = 0; k < listRoleProps.Count; k++)
                {
                    isHaveIntensifyMaterial = listRoleProps[k].Value;
                    if (isHaveIntensifyMaterial)
                        break;
                }
                if (!isHaveIntensifyMaterial)
                {
                    go.GetComponent<UILabel>().text = EProp.Name + "([i]等级" + RoleStatus.PropsList[j].Level.ToString() + ")[/i]";
                }
                else
                {
                    go.GetComponent<UILabel>().text = EProp.Name + "([i]等级" + RoleStatus.PropsList[j].Level.ToString() + ")[/i]" + "([i]可强化[/i])";
                }
                go.GetComponent<UILabel>().color = GetPropColor(RoleStatus.PropsList[j]);
                // Backpack rows carry "false" in child 1 and the backpack entry ID in child 2,
                // which later lookups use to find this exact entry.
                go.transform.GetChild(0).gameObject.name =  NextID.ToString();
                go.transform.GetChild(1).gameObject.name =  "false";
                go.transform.GetChild(2).gameObject.name =  RoleStatus.PropsList[j].ID;
                go.transform.GetChild(3).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(NextID);
            }

        }
        // The first row is selected and becomes toggleWeapon, so the cursor starts at the top
        // after each rebuild.
        WeaponPanel.transform.GetChild(0).GetComponent<UIGrid>().enabled = true;
        WeaponPanel.transform.GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
        toggleWeapon = WeaponPanel.transform.GetChild(0).GetChild(0).gameObject;
    }

    /// <summary>
    /// 生成魔核
    /// </summary>
    private void Greatemateria()
    {
        // Lists the materials ListMaterial offers for the selected item, one row each at y = i *
        // -38 (the second row at -38); rows whose flag is false are tinted red. Child 0 holds the
        // material definition ID, child 1 is named "false" and shows the stack count, and child 4
        // holds the backpack entry ID used by Refreshmateria.
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        int i = 0;
        bool isInBody = false;
        int ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
        List<KeyValuePair<IMRoleProps, bool>> listRoleProps = new List<KeyValuePair<IMRoleProps, bool>>();
        // Equipped and backpack items are looked up differently, by definition ID or by backpack
        // entry ID, before asking for their material list.
        if (toggleWeapon.transform.GetChild(1).gameObject.name == "true")
        {
            isInBody = true;
            IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
            listRoleProps = LPlayerPropsStatus.ListMaterial(isInBody, null, IMEquip);
        }
        else
        {
            string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
            IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
            listRoleProps = LPlayerPropsStatus.ListMaterial(isInBody, IMProps, null);
        }

        for (int j = 0; j < listRoleProps.Count; j++)
        {
            KeyValuePair<IMRoleProps, bool> kv = listRoleProps[j];
            IMRoleProps roleProp = kv.Key;
            EProps eProp = LBase.Get<EProps>(roleProp.PropID);
            bool isIntensifyMaterial = listRoleProps[j].Value;
            GameObject go = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
            go.transform.parent = MaterialPanel.transform.GetChild(0);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, i * -38, 0);
            i++;
            go.GetComponent<UILabel>().text = eProp.Name;
            if (!isIntensifyMaterial)
                go.GetComponent<UILabel>().color = new Color(190f/255f, 2.55f/255f, 2.55f/255f, 255f/255f);
            go.transform.GetChild(0).gameObject.name = eProp.ID.ToString();
            go.transform.GetChild(1).gameObject.name = "false";
            go.transform.GetChild(1).GetComponent<UILabel>().text = roleProp.Num.ToString();
            go.transform.GetChild(3).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(eProp.ID);
            go.transform.GetChild(4).gameObject.name = roleProp.ID;
        }
        // With no candidate materials, a single placeholder row named "return" is created and
        // selected, and the description and gold labels are cleared. ShowGold, ShowAttribute,
        // MateriaAttribute and Enter test for that name instead of an empty list.
        if (listRoleProps.Count == 0)
        {
            GameObject go = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
            go.transform.parent = MaterialPanel.transform.GetChild(0);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, i * -38, 0);
            go.transform.GetChild(0).gameObject.name = "return";
            go.GetComponent<UIToggle>().value = true;
            toggleMateria = go;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(0).GetComponent<UILabel>().text = string.Empty;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(1).GetComponent<UILabel>().text = string.Empty;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(2).GetComponent<UILabel>().text = string.Empty;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(3).GetComponent<UILabel>().text = string.Empty;
            PlayerGold.GetComponent<UILabel>().text = string.Empty;
            StrengthenGold.GetComponent<UILabel>().text = string.Empty;
        }
        MaterialPanel.transform.GetChild(0).GetComponent<UIGrid>().enabled = true;
        MaterialPanel.transform.GetChild(0).localPosition = new Vector3(25, 170, 0);
    }


    /// <summary>
    /// 刷新强化幻晶石
    /// </summary>
    private void Refreshmateria()
    {
        // Rebuilds the material rows after a strengthen while trying to keep the same selection.
        // It records the selected row's backpack ID, the scroll position and the row count, then
        // destroys and recreates the rows.
        string toggle = toggleMateria.transform.GetChild(4).name;
        Vector3 posi = MaterialPanel.transform.GetChild(0).localPosition;
        int childCount = MaterialPanel.transform.GetChild(0).childCount;
        Destorymateria();
        Greatemateria();
        int exCount = MaterialPanel.transform.GetChild(0).childCount;
        // Same row count: reselect the row whose child 4 name matches the remembered backpack ID.
        // A different count, as when a stack is used up, selects the first row and scrolls to the
        // top instead.
        if (childCount == exCount)
        {
            for (int i = 0; i < exCount; i++)
            {
                GameObject go = MaterialPanel.transform.GetChild(0).GetChild(i).gameObject;

                if (go.transform.GetChild(4).name == toggle)
                {
                    toggleMateria = go;
                    go.GetComponent<UIToggle>().value = true;
                    break;
                }
            }
        }
        else
        {
            MaterialPanel.transform.GetChild(0).GetComponent<UIGrid>().enabled = true;
            MaterialPanel.transform.GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
            toggleMateria = MaterialPanel.transform.GetChild(0).GetChild(0).gameObject;
            MaterialPanel.transform.GetChild(0).localPosition = new Vector3(25, 170, 0);
            toggle = null;
        }

        // toggle is null only after the count changed, so this repeats the reset from the branch
        // above; otherwise the saved scroll position is restored.
        if (toggle == null)
        {
            MaterialPanel.transform.GetChild(0).GetComponent<UIGrid>().enabled = true;
            MaterialPanel.transform.GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
            toggleMateria = MaterialPanel.transform.GetChild(0).GetChild(0).gameObject;
            MaterialPanel.transform.GetChild(0).localPosition = new Vector3(25, 170, 0);
        }
        else
        {
            MaterialPanel.transform.GetChild(0).localPosition = posi;
        }

    }

    /// <summary>
    /// Removes every material row. The loop runs the original child count times and takes child 0
    /// each time. DestroyImmediate detaches it from the hierarchy at once, so the next GetChild(0)
    /// returns the following row, which a deferred Destroy would not.
    /// </summary>
    private void Destorymateria()
    {
        toggleMateria = null;
        for (int i = MaterialPanel.transform.GetChild(0).childCount, j = 0; j < i; j++)
        {
            GameObject go = MaterialPanel.transform.GetChild(0).GetChild(0).gameObject;
            DestroyImmediate(go);
        }
        MaterialPanel.transform.GetChild(0).localPosition = new Vector3(25, 170, 0);
    }

    /// <summary>
    /// Same removal pattern as Destorymateria for the weapon rows, without resetting the scroll
    /// position.
    /// </summary>
    private void Destoryweapon()
    {
        toggleWeapon = null;
        for (int i = WeaponPanel.transform.GetChild(0).childCount, j = 0; j < i; j++)
        {
            GameObject go = WeaponPanel.transform.GetChild(0).GetChild(0).gameObject;
            DestroyImmediate(go);
        }
    }

    /// <summary>
    /// 获取装备颜色
    /// </summary>
    /// <param name="prop"></param>
    /// <returns></returns>
    public Color GetPropColor(object prop)
    {
        // Picks a row color from the item's quality: orange for Legend, white for Ordinary, light
        // blue for any other quality. A missing definition, a non-Equipment type or an argument of
        // any other type gives white.
        Color color = new Color(1, 1, 1);
        // GetType equality means only objects whose runtime type is exactly IMRoleProps or
        // IMRoleEquipment are recognised, not subclasses.
        if (prop.GetType() == typeof(IMRoleProps))
        {
            IMRoleProps IMProp = (IMRoleProps)prop;
            EProps ep = LBase.Get<EProps>(IMProp.PropID);
            if (ep == null)
                return color;
            if (ep.Type == PropsType.Equipment)
            {
                if (IMProp.quality == QualityType.Legend)
                    color = new Color(255f / 255f, 150f / 255f, 6.0f / 255f, 255f / 255f);
                else if (IMProp.quality == QualityType.Ordinary)
                    color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                else
                    color = new Color(137f / 255f, 207f / 255f, 255f / 255f, 255f / 255f);

            }
        }
        else if (prop.GetType() == typeof(IMRoleEquipment))
        {
            IMRoleEquipment IMEquip = (IMRoleEquipment)prop;
            EProps ep = LBase.Get<EProps>(IMEquip.PropsID);
            if (ep == null)
                return color;
            if (ep.Type == PropsType.Equipment)
            {
                if (IMEquip.Quality == QualityType.Legend)
                    color = new Color(255f / 255f, 150f / 255f, 6.0f / 255f, 255f / 255f);
                else if (IMEquip.Quality == QualityType.Ordinary)
                    color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                else
                    color = new Color(137f / 255f, 207f / 255f, 255f / 255f, 255f / 255f);

            }
        }
        return color;
    }

    /// <summary>
    /// 移动光标
    /// </summary>
    /// <param name="direction"></param>
    public void MoveObjCtr(string direction, GameObject grid)
    {
        // Any direction other than "Down" moves up. The loop finds the first selected row and
        // moves the selection one step unless it is already at that end. It then points
        // toggleWeapon or toggleMateria at the new row, depending on whether grid is the weapon
        // grid.
        if (direction == "Down")
        {
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                GameObject go = grid.transform.GetChild(i).gameObject;
                if (go.GetComponent<UIToggle>().value == true && i != grid.transform.childCount - 1)
                {
                    go.GetComponent<UIToggle>().value = false;
                    go = grid.transform.GetChild(i + 1).gameObject;
                    go.GetComponent<UIToggle>().value = true;
                    if (grid == WeaponPanel.transform.GetChild(0).gameObject)
                        toggleWeapon = go;
                    else
                        toggleMateria = go;
                    // Lists of 8 rows or fewer never scroll. With more, if the new row lies below
                    // downpoint, the grid is tweened 38 units up over 0.1 seconds; SetUpdate(true)
                    // runs the tween independently of Time.timeScale, so it still moves when the
                    // time scale is zero.
                    if (grid.transform.childCount > 8)
                    {
                        float y = grid.transform.localPosition.y;
                        if (grid.transform.GetChild(i + 1).position.y < downpoint.transform.position.y)
                        {
                            float gridy = 38;
                            grid.transform.DOLocalMove(new Vector3(25, y + gridy, 0), 0.1f).SetUpdate(true);
                        }
                    }
                    else
                        return;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                GameObject go = grid.transform.GetChild(i).gameObject;
                if (go.GetComponent<UIToggle>().value == true && i != 0)
                {
                    go.GetComponent<UIToggle>().value = false;
                    go = grid.transform.GetChild(i - 1).gameObject;
                    go.GetComponent<UIToggle>().value = true;
                    if (grid == WeaponPanel.transform.GetChild(0).gameObject)
                        toggleWeapon = go;
                    else
                        toggleMateria = go;
                    if (grid.transform.childCount > 8)
                    {
                        // Mirror of the Down case: if the new row is above uppoint the grid moves
                        // 38 units down. The target is computed from the current position, so a
                        // press during an unfinished tween starts from the partial position.
                        if (grid.transform.GetChild(i - 1).position.y > uppoint.transform.position.y)
                        {
                            float gridy = 38;
                            float y = grid.transform.localPosition.y;
                            grid.transform.DOLocalMove(new Vector3(25, y - gridy, 0), 0.1f).SetUpdate(true);
                        }
                    }
                    else
                        return;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Strengthening price for the selected item: SellPrice * IntensifyGoldBase *
    /// IntensifyGoldLevel^(level+1) * (1+IntensifyGoldQuality)^(Quality-1), rounded to a whole
    /// number. With SellPrice 100, base 0.5, level factor 2, level 2, quality factor 0.5 and
    /// Quality 2, that is 100 * 0.5 * 8 * 1.5 = 600.
    /// </summary>
    public string ShowGold()
    {
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        int ID = 0;
        int level = 0;
        if (toggleMateria.transform.GetChild(0).gameObject.name == "return")
        {
            return string.Empty;
        }
        string isInBodyS = toggleWeapon.transform.GetChild(1).gameObject.name;
        int materialID = int.Parse(toggleMateria.transform.GetChild(0).gameObject.name);
        EProps NEPropEP = LBase.Get<EProps>(materialID);
        EProps ep = new EProps();
        // Config values are parsed with the invariant culture so a decimal point reads the same
        // under any system locale.
        float baseNums = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
        float levelNums = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
        float natureNums = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
        if (isInBodyS == "true")
        {
            // Equipped rows take the definition ID from child 0; backpack rows take it from the
            // entry found by backpack ID.
            ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
            IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
            level = IMEquip.Level;

        }
        else
        {
            string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
            IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
            level = IMProps.Level;
            ID = IMProps.PropID;
        }
        ep = LBase.Get<EProps>(ID);

        // Same formula as the affordability check in ErrorTips, which compares gold against the
        // unrounded value.
        double cost = ep.SellPrice * baseNums * Mathf.Pow(levelNums, level + 1) * Mathf.Pow(1 + natureNums, (int)ep.Quality - 1);
        return cost.ToString("f0");
    }
    /// <summary>
    /// Materials needed for the next level: 2 * (level + 1), e.g. 8 for an item at level 3;
    /// ErrorTips requires the same count.
    /// </summary>
    public string ShowNum()
    {
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        int ID = 0;
        int level = 0;
        string isInBodyS = toggleWeapon.transform.GetChild(1).gameObject.name;
        if (isInBodyS == "true")
        {
            ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
            IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
            level = IMEquip.Level;



        }
        else
        {
            string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
            IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
            level = IMProps.Level;

        }
        return ((level + 1) * 2).ToString();
    }
    /// <summary>
    /// Uses the strengthening formula with the level exponent at the current level instead of level
    /// + 1. With the figures from ShowGold at level 2, that is 100 * 0.5 * 4 * 1.5 = 300. The value
    /// is computed either way but returned only while decompose is the active toggle.
    /// </summary>
    public string ShowDecomposeGold()
    {
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        int ID = 0;
        int level = 0;
        string isInBodyS = toggleWeapon.transform.GetChild(1).gameObject.name;
        EProps ep = new EProps();
        float baseNums = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
        float levelNums = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
        float natureNums = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
        if (isInBodyS == "true")
        {
            ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
            IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
            level = IMEquip.Level;

        }
        else
        {
            string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
            IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
            level = IMProps.Level;
            ID = IMProps.PropID;
        }
        ep = LBase.Get<EProps>(ID);
        double cost = ep.SellPrice * baseNums * Mathf.Pow(levelNums, level) * Mathf.Pow(1 + natureNums, (int)ep.Quality - 1);
        if (DecomposeButton.GetComponent<UIToggle>().value == true)
            return cost.ToString("f0");
        else
            return string.Empty;
    }

    /// <summary>
    /// Fills the preview panel for the selected row: name and color in row 0, current stats and
    /// next-level increments in rows 1 and 2, an extra random attribute in row 3 (row 2 for boots)
    /// and the level change in row 4. Base increments come from the first EPropsFightAttribute
    /// owned by the item definition. Parts other than Weapon, Body and Boots leave rows 1 to 4
    /// unchanged.
    /// </summary>
    private void ShowAttribute()
    {
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        //当前物体的ID
        int ID = int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name);
        EProps materialProp = null;
        // The material only matters when a real row is selected; with none, no extra attribute is
        // previewed.
        if (toggleMateria != null && toggleMateria.transform.GetChild(0).name != "return")
            materialProp = LBase.Get<EProps>(int.Parse(toggleMateria.transform.GetChild(0).gameObject.name));
        //当前物体所在位置
        string isInBodyS = toggleWeapon.transform.GetChild(1).gameObject.name;
        ERandomAttribute eRandomAttribute = null;
        //属性名
        EProps ep = LBase.Get<EProps>(ID);
        EPropsFightAttribute AttributeList = LBase.ListAll<EPropsFightAttribute>().FirstOrDefault(c => c.OwnerID == ep.ID && c.Type == ModelType.Props);


        Attributes.transform.GetChild(0).GetComponent<UILabel>().text = ep.Name;
        Attributes.transform.GetChild(0).GetComponent<UILabel>().color = GetPropColor(ID);

        if (ep.EquippedPart == EquipmentType.Weapon)
        {
            string nextLevelAtk = string.Empty;
            string nextLevelCrit = string.Empty;
            string currentAtk = string.Empty;
            string currentCrit = string.Empty;
            float intensifyValue = 0f;
            int nextLevel = 0;

            if (isInBodyS == "true")
            {
                IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
                nextLevel = IMEquip.Level + 1;
                currentAtk = IMEquip.Attribute.Attack.ToString();
                
                // Crit odds are stored as a fraction and shown as a percentage with one decimal,
                // e.g. 0.053 becomes 5.3%.
                currentCrit = ( IMEquip.Attribute.CriticalStrikeOdds * 100 ).ToString("f1") + "%";
                
                // Attack gain per level is a seventh of the base attack rounded to an integer,
                // then printed with two decimals: base 50 gives 7.14, rounded to 7, shown as 7.00.
                // Crit gain is a fixed 1%.
                nextLevelAtk = Mathf.RoundToInt(AttributeList.Attack * 1f / 7f).ToString("f2");
                nextLevelCrit = "1%";
                // An extra random attribute is previewed only when the next level is 1, 4 or 7 and
                // the selected material has a weapon effect. Its amount is chosen by the item's
                // quality, with any quality other than Legend and Ordinary using RareValue.
                switch (nextLevel)
                {
                    case 1:
                    case 4:
                    case 7:
                        if (materialProp != null)
                        {
                            eRandomAttribute = LBase.Get<ERandomAttribute>(materialProp.WeaponIntensify);
                            if (eRandomAttribute != null)
                            {
                                if (IMEquip.Quality == QualityType.Legend)
                                {
                                    intensifyValue = eRandomAttribute.LegendValue;
                                }
                                else if (IMEquip.Quality == QualityType.Ordinary)
                                {
                                    intensifyValue = eRandomAttribute.OrdinaryValue;
                                }
                                else
                                {
                                    intensifyValue = eRandomAttribute.RareValue;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
                IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
                nextLevel = IMProps.Level + 1;
                currentAtk = IMProps.Attribute.Attack.ToString();
                
                currentCrit = ( IMProps.Attribute.CriticalStrikeOdds * 100 ).ToString("f1") + "%";
                
                nextLevelAtk = Mathf.RoundToInt(AttributeList.Attack * 1f / 7f).ToString("f2");
                nextLevelCrit = "1%";
                switch (nextLevel)
                {
                    case 1:
                    case 4:
                    case 7:
                        if (materialProp != null)
                        {
                            eRandomAttribute = LBase.Get<ERandomAttribute>(materialProp.WeaponIntensify);
                            if (eRandomAttribute != null)
                            {
                                if (IMProps.quality == QualityType.Legend)
                                {
                                    intensifyValue = eRandomAttribute.LegendValue;
                                }
                                else if (IMProps.quality == QualityType.Ordinary)
                                {
                                    intensifyValue = eRandomAttribute.OrdinaryValue;
                                }
                                else
                                {
                                    intensifyValue = eRandomAttribute.RareValue;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            Attributes.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK");
            Attributes.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = currentAtk;
            Attributes.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "(+" + nextLevelAtk + ")";

            Attributes.transform.GetChild(2).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_CCK");
            Attributes.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = currentCrit;
            Attributes.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "(+" + nextLevelCrit + ")";
            // A next level of 8 means the item is at level 7. Only the current level is shown, the
            // three increments are cleared, and the method returns before the extra attribute is
            // filled.
            if (nextLevel == 8)
            {
                Attributes.transform.GetChild(4).GetComponent<UILabel>().text = "[i]等级" + (nextLevel - 1).ToString() + "[/i]";
                Attributes.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                return;
            }
            Attributes.transform.GetChild(4).GetComponent<UILabel>().text = "[i]等级" + (nextLevel - 1).ToString() + " -> 等级" + nextLevel + "[/i]";
            // The value text comes from GetAttributeValue applied to the quality-based amount
            // chosen above.
            if (eRandomAttribute != null)
            {
                Attributes.transform.GetChild(3).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue(eRandomAttribute.AttributeName.ToString());
                Attributes.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "(+" + eRandomAttribute.GetAttributeValue(intensifyValue) + ")";
            }
            else
            {
                Attributes.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = string.Empty;
            }

        }
        else if (ep.EquippedPart == EquipmentType.Body)
        {
            string nextLevelLif = string.Empty;
            string nextLevelDef = string.Empty;
            string currentLif = string.Empty;
            string currentDef = string.Empty;
            float intensifyValue = 0f;
            int nextLevel = 0;

            if (isInBodyS == "true")
            {
                IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
                nextLevel = IMEquip.Level + 1;
                currentLif = IMEquip.Attribute.LifeLimit.ToString("f2");
                currentDef = IMEquip.Attribute.Defend.ToString("f2");
                // Body increments are 30% of base life and 30% of base defense plus 2, e.g. base
                // life 200 and defense 10 give +60.00 and +5.00.
                nextLevelLif = (AttributeList.LifeLimit*0.3f).ToString("f2");
                nextLevelDef = (AttributeList.Defend * 0.3f+2).ToString("f2");
                switch (nextLevel)
                {
                    case 1:
                    case 4:
                    case 7:
                        if (materialProp != null)
                        {
                            eRandomAttribute = LBase.Get<ERandomAttribute>(materialProp.ClothesIntensify);
                            if (eRandomAttribute != null)
                            {
                                if (IMEquip.Quality == QualityType.Legend)
                                {
                                    intensifyValue = eRandomAttribute.LegendValue;
                                }
                                else if (IMEquip.Quality == QualityType.Ordinary)
                                {
                                    intensifyValue = eRandomAttribute.OrdinaryValue;
                                }
                                else
                                {
                                    intensifyValue = eRandomAttribute.RareValue;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
                IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
                nextLevel = IMProps.Level + 1;
                currentLif = IMProps.Attribute.LifeLimit.ToString("f2");
                currentDef = IMProps.Attribute.Defend.ToString("f2");
                nextLevelLif = (AttributeList.LifeLimit * 0.3f).ToString("f2");
                nextLevelDef = (AttributeList.Defend * 0.3f + 2).ToString();
                switch (nextLevel)
                {
                    case 1:
                    case 4:
                    case 7:
                        if (materialProp != null)
                        {
                            eRandomAttribute = LBase.Get<ERandomAttribute>(materialProp.ClothesIntensify);
                            if (eRandomAttribute != null)
                            {
                                if (IMProps.quality == QualityType.Legend)
                                {
                                    intensifyValue = eRandomAttribute.LegendValue;
                                }
                                else if (IMProps.quality == QualityType.Ordinary)
                                {
                                    intensifyValue = eRandomAttribute.OrdinaryValue;
                                }
                                else
                                {
                                    intensifyValue = eRandomAttribute.RareValue;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            Attributes.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_HP");
            Attributes.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = currentLif;
            Attributes.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "(+" + nextLevelLif + ")";

            Attributes.transform.GetChild(2).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF");
            Attributes.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = currentDef;
            Attributes.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "(+" + nextLevelDef + ")";
            // At level 7 only the current level is written to row 4; the increment rows keep the
            // text set above.
            if (nextLevel == 8)
            {
                Attributes.transform.GetChild(4).GetComponent<UILabel>().text = "[i]等级" + (nextLevel - 1).ToString() + "[/i]";
            }
            else
            {
                Attributes.transform.GetChild(4).GetComponent<UILabel>().text = "[i]等级" + (nextLevel-1).ToString() + " -> 等级" + nextLevel + "[/i]";
            }
            if (eRandomAttribute != null)
            {
                Attributes.transform.GetChild(3).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue(eRandomAttribute.AttributeName.ToString());
                Attributes.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "(+" + eRandomAttribute.GetAttributeValue(intensifyValue) + ")";
            }
            else
            {
                Attributes.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = string.Empty;
            }
        }
        else if (ep.EquippedPart == EquipmentType.Boots)
        {
            string nextLevelDef = string.Empty;
            string currentDef = string.Empty;
            float intensifyValue = 0f;
            int nextLevel = 0;

            if (isInBodyS == "true")
            {
                IMRoleEquipment IMEquip = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == ID);
                nextLevel = IMEquip.Level + 1;
                currentDef = IMEquip.Attribute.Defend.ToString("f2");
                // Boots gain a fixed 4 defense per level and have no second stat, so their extra
                // attribute uses row 2 with its own header and row 3 is cleared.
                nextLevelDef = 4.ToString("f2");

                switch (nextLevel)
                {
                    case 1:
                    case 4:
                    case 7:
                        if (materialProp != null)
                        {
                            eRandomAttribute = LBase.Get<ERandomAttribute>(materialProp.BootsIntensify);
                            if (eRandomAttribute != null)
                            {
                                if (IMEquip.Quality == QualityType.Legend)
                                {
                                    intensifyValue = eRandomAttribute.LegendValue;
                                }
                                else if (IMEquip.Quality == QualityType.Ordinary)
                                {
                                    intensifyValue = eRandomAttribute.OrdinaryValue;
                                }
                                else
                                {
                                    intensifyValue = eRandomAttribute.RareValue;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                string ListID = toggleWeapon.transform.GetChild(2).gameObject.name;
                IMRoleProps IMProps = RoleStatus.PropsList.FirstOrDefault(c => c.ID == ListID);
                nextLevel = IMProps.Level + 1;
                currentDef = IMProps.Attribute.Defend.ToString();
                nextLevelDef = 4.ToString();

                switch (nextLevel)
                {
                    case 1:
                    case 4:
                    case 7:
                        if (materialProp != null)
                        {
                            eRandomAttribute = LBase.Get<ERandomAttribute>(materialProp.BootsIntensify);
                            if (eRandomAttribute != null)
                            {
                                if (IMProps.quality == QualityType.Legend)
                                {
                                    intensifyValue = eRandomAttribute.LegendValue;
                                }
                                else if (IMProps.quality == QualityType.Ordinary)
                                {
                                    intensifyValue = eRandomAttribute.OrdinaryValue;
                                }
                                else
                                {
                                    intensifyValue = eRandomAttribute.RareValue;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            Attributes.transform.GetChild(1).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF");
            Attributes.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = currentDef;
            Attributes.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "(+" + nextLevelDef + ")";

            if (nextLevel == 8)
            {
                Attributes.transform.GetChild(4).GetComponent<UILabel>().text = "[i]等级" + (nextLevel - 1).ToString() + "[/i]";
            }
            else
            {
                Attributes.transform.GetChild(4).GetComponent<UILabel>().text = "[i]等级" + (nextLevel - 1).ToString() + " -> 等级" + nextLevel + "[/i]";
            }
            if (eRandomAttribute != null)
            {
                Attributes.transform.GetChild(2).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue(eRandomAttribute.AttributeName.ToString());
                Attributes.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "(+" + eRandomAttribute.GetAttributeValue(intensifyValue) + ")";
                Attributes.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "额外附加";
            }
            else
            {
                Attributes.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                Attributes.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = string.Empty;
            }
            Attributes.transform.GetChild(3).GetComponent<UILabel>().text = string.Empty;
            Attributes.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Attributes.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = string.Empty;

        }

    }

    private void ColorGlod()
    {
        // Compares the cost label with the player's gold label and turns the gold red when the
        // cost is higher. If either label is empty, as with the placeholder or with decompose off
        // in the weapon list, the color is left as it was.
        if (string.IsNullOrEmpty(StrengthenGold.GetComponent<UILabel>().text) || string.IsNullOrEmpty(PlayerGold.GetComponent<UILabel>().text))
            return;
        float money = float.Parse(StrengthenGold.GetComponent<UILabel>().text);
        float gold = float.Parse(PlayerGold.GetComponent<UILabel>().text);
        if (money > gold)
            PlayerGold.GetComponent<UILabel>().color = new Color(190f / 255f, 2.55f / 255f, 2.55f / 255f, 255f / 255f);
        else
            PlayerGold.GetComponent<UILabel>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
    }

    private void MateriaAttribute()
    {
        // Writes the selected material's effect for the selected item's part into the description
        // labels under child 8: slots 0 and 1 for a weapon effect, slots 2 and 3 for a body or
        // boots effect. It does nothing until ChangeMateriaToggle is set and a real material is
        // selected, then clears the flag so it runs once per change.
        if (toggleMateria == null || ChangeMateriaToggle == false)
            return;
        if (toggleMateria.transform.GetChild(0).gameObject.name == "return")
            return;
        ChangeMateriaToggle = false;
        EProps materialProp = LBase.Get<EProps>(int.Parse(toggleMateria.transform.GetChild(0).gameObject.name));
        EProps itemProp = LBase.Get<EProps>(int.Parse(toggleWeapon.transform.GetChild(0).gameObject.name));
        int WeaponIntensify = materialProp.WeaponIntensify;
        int ClothesIntensify = materialProp.ClothesIntensify;
        int BootsIntensify = materialProp.BootsIntensify;
        // Only the effect for the item's own part is written and the other slots are cleared, so
        // at most one of the two label pairs has text.
        if (WeaponIntensify != 0 && itemProp.EquippedPart == EquipmentType.Weapon)
        {
            ERandomAttribute ra = LBase.Get<ERandomAttribute>(WeaponIntensify);
            // The display name is the second '_'-separated part of the attribute's Tag, e.g. a Tag
            // of A_B gives B. A Tag of exactly two parts shows raw values; any other count shows
            // them as percentages, so 0.05 becomes 5.0%.
            string nameS = ra.Tag.Split('_')[1];
            nameS = nameS + "(强化武器时)";
            string valuesText = string.Empty;
            if (ra.Tag.Split('_').Length == 2)
            {
                valuesText = "普通+" + ra.OrdinaryValue.ToString() + "、优秀+" + ra.RareValue.ToString() + "、传说+" + ra.LegendValue.ToString();
            }
            else
            {
                valuesText = "普通+" + (ra.OrdinaryValue * 100).ToString("f1") + "%、优秀+" + (ra.RareValue * 100).ToString("f1") + "%、传说+" + (ra.LegendValue * 100).ToString("f1") + "%";
            }
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(0).GetComponent<UILabel>().text = nameS;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(1).GetComponent<UILabel>().text = valuesText;
        }
        else
        {
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(0).GetComponent<UILabel>().text = string.Empty;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(1).GetComponent<UILabel>().text = string.Empty;
        }
        if (ClothesIntensify != 0 && itemProp.EquippedPart == EquipmentType.Body)
        {
            ERandomAttribute ra = LBase.Get<ERandomAttribute>(ClothesIntensify);
            string nameS = ra.Tag.Split('_')[1];
            nameS = nameS + "(强化作战服时)";
            string valuesText = string.Empty;
            if (ra.Tag.Split('_').Length == 2)
            {
                valuesText = "普通+" + ra.OrdinaryValue.ToString() + "、优秀+" + ra.RareValue.ToString() + "、传说+" + ra.LegendValue.ToString();
            }
            else
            {
                valuesText = "普通+" + (ra.OrdinaryValue * 100).ToString("f1") + "%、优秀+" + (ra.RareValue * 100).ToString("f1") + "%、传说+" + (ra.LegendValue * 100).ToString("f1") + "%";
            }
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(2).GetComponent<UILabel>().text = nameS;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(3).GetComponent<UILabel>().text = valuesText;
        }
        else if (BootsIntensify != 0 && itemProp.EquippedPart == EquipmentType.Boots)
        {
            ERandomAttribute ra = LBase.Get<ERandomAttribute>(BootsIntensify);
            string nameS = ra.Tag.Split('_')[1];
            nameS = nameS + "(强化靴子时)";
            string valuesText = string.Empty;
            if (ra.Tag.Split('_').Length == 2)
            {
                valuesText = "普通+" + ra.OrdinaryValue.ToString() + "、优秀+" + ra.RareValue.ToString() + "、传说+" + ra.LegendValue.ToString();
            }
            else
            {
                valuesText = "普通+" + (ra.OrdinaryValue * 100).ToString("f1") + "%、优秀+" + (ra.RareValue * 100).ToString("f1") + "%、传说+" + (ra.LegendValue * 100).ToString("f1") + "%";
            }
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(2).GetComponent<UILabel>().text = nameS;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(3).GetComponent<UILabel>().text = valuesText;
        }
        else
        {
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(2).GetComponent<UILabel>().text = string.Empty;
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(3).GetComponent<UILabel>().text = string.Empty;
        }
        // With the weapon pair empty, the second pair moves up into its place; otherwise it sits
        // below it.
        if (string.IsNullOrEmpty(transform.GetChild(1).GetChild(0).GetChild(8).GetChild(0).GetComponent<UILabel>().text) && string.IsNullOrEmpty(transform.GetChild(1).GetChild(0).GetChild(8).GetChild(1).GetComponent<UILabel>().text))
        {
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(2).localPosition = new Vector3(103.5f, -31.2f, 0);
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(3).localPosition = new Vector3(103.5f, -56.1f, 0);

        }
        else
        {
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(2).localPosition = new Vector3(103.5f, -82.0f, 0);
            transform.GetChild(1).GetChild(0).GetChild(8).GetChild(3).localPosition = new Vector3(103.5f, -107f, 0);
        }
    }

    public int ErrorTips(bool isInBody, IMRoleProps roleProps, IMRoleEquipment roleEquipment, int materialID)
    {
        // Decides whether strengthening with a material is allowed and returns a code for
        // LateUpdate: 0 allowed, 3 material has no effect for this part, 4 item already at level
        // 7, 1 not enough gold, 2 not enough material, 5 this milestone's extra attribute already
        // recorded. Checks run in that order and the first failure wins, so a level 7 item with
        // too little gold reports 4, not 1.
        int ID = 0;
        int level = 0;
        List<IMIntensifyMaterial> list;
        // Gold and materials are read from the status returned by LPlayerStatus.FindPlayerStatus
        // for the current player rather than from RoleStatus.
        IMRole CharStatus = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
        if (isInBody)
        {
            ID = roleEquipment.PropsID;
            level = roleEquipment.Level;
            list = roleEquipment.IntensifyMaterialLog;
        }
        else
        {
            ID = roleProps.PropID;
            list = roleProps.IntensifyMaterialLog;
            level = roleProps.Level;
            // A backpack entry whose Num is not 1 returns 0 before any other check, so no tip is
            // shown for it.
            if (roleProps.Num != 1)
                return 0;
        }
        EProps ep = LBase.Get<EProps>(ID);
        EProps materiaEP = LBase.Get<EProps>(materialID);

        // Code 3 covers only Weapon, Body and Boots; items of other parts pass this check.
        if ((ep.EquippedPart == EquipmentType.Weapon && materiaEP.WeaponIntensify == 0) || (ep.EquippedPart == EquipmentType.Body && materiaEP.ClothesIntensify == 0) || (ep.EquippedPart == EquipmentType.Boots && materiaEP.BootsIntensify == 0))
            return 3;

        int NextLevel = level + 1;
        if (NextLevel == 8)
            return 4;
        float baseNums = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
        float levelNums = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
        float natureNums = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);
        // Same price as ShowGold, unrounded; gold of 599 against a cost of 600 gives code 1.
        double cost = ep.SellPrice * baseNums * Mathf.Pow(levelNums, (NextLevel)) * Mathf.Pow(1 + natureNums, (int)ep.Quality - 1);
        if (CharStatus.Gold < cost)
            return 1;
        int neededCount = 2 * NextLevel;
        // The material count sums Num over every backpack stack of that definition, so two stacks
        // of 3 meet a need of 6.
        int count = CharStatus.PropsList.Where(c => c.PropID == materialID).Sum(c => c.Num);
        if (count < neededCount)
            return 2;
        // At next levels 1, 4 and 7, the material's random attribute for this part is compared by
        // name against the item's strengthening log; one earlier entry with the same AttributeName
        // gives code 5.
        switch (NextLevel)
        {
            case 1:
            case 4:
            case 7:
                ERandomAttribute randomAttribute = null;
                EFightRoleAttribute AttributeList = new EFightRoleAttribute();
                if (ep.EquippedPart == EquipmentType.Weapon)
                    randomAttribute = LBase.Get<ERandomAttribute>(materiaEP.WeaponIntensify);
                else if (ep.EquippedPart == EquipmentType.Body)
                    randomAttribute = LBase.Get<ERandomAttribute>(materiaEP.ClothesIntensify);
                else if (ep.EquippedPart == EquipmentType.Boots)
                    randomAttribute = LBase.Get<ERandomAttribute>(materiaEP.BootsIntensify);
                if (randomAttribute != null && list.Count(c => c.AttributeName == randomAttribute.AttributeName.ToString()) >= 1)
                    return 5;
                break;
            default:
                break;
        }
        return 0;

    }
}
