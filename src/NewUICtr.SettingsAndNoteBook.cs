/*
 * Drives NGUI menus for a partial of NewUICtr: the task list, the settings panel, the notebook and
 * its sub-menus, plus small shared helpers. Each handler reaches its widgets through fixed
 * transform child indices under PictureCJAllUI, SettingUI or NoteBookUI, so reordering children in
 * the prefabs changes what these methods touch. The shared fields Operation, Select,
 * EnumOperationSelect and NoteBookGrid record which menu level is active. NoteBookEnter must run
 * before the sub-menu branch of NoteBookEsc or MoveNoteBook, because it stores the grid those use.
 * The settings methods read the current widget state and pass it to LGameSetting and
 * GameSettingManager.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using Lemon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class NewUICtr : MonoBehaviour
{
    #region 任务相关

    /// <summary>
    /// 退出任何的一级界面
    /// </summary>
    public void TJRoleEsc()
    {
        // The object at this fixed child path under PictureCJAllUI holds the per-entry rows that
        // are torn down when leaving the screen.
        GameObject pcnow = PictureCJAllUI.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(3).gameObject;
        // Object.Destroy only takes effect after the current frame's update, so childCount stays
        // the same for the whole loop and every row is visited.
        for (int i = 0; i < pcnow.transform.childCount; i++)
        {
            GameObject chacheToggle = pcnow.transform.GetChild(i).gameObject;
            UnityEngine.Object.Destroy(chacheToggle);
        }
        // The grid's UIGrid component is turned back on after its rows are destroyed.
        PictureCJAllUI.transform.GetChild(1).GetChild(0).GetComponent<UIGrid>().enabled = true;
        // Returning Operation to Common hands input back to the top-level menu handling.
        Operation = EnumOperation.Common;
        // The list's scrollbar is reset to the top, so the next visit starts scrolled to its first
        // row.
        PictureCJAllUI.transform.GetChild(0).gameObject.GetComponent<UIScrollBar>().value = 0;
    }

    /// <summary>
    /// 进入主线界面
    /// </summary>
    public void TJMasterEnter()
    {
        GameObject grid = PictureCJAllUI.transform.GetChild(1).GetChild(3).GetChild(0).gameObject;
        // With an empty main-line grid nothing is pre-selected, but Operation still switches to
        // TJMasterGrid below.
        if (grid.transform.childCount > 0)
        {
            grid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        }
        PictureCJAllUI.transform.GetChild(0).gameObject.GetComponent<UIScrollBar>().value = 0;
        // Set last so that input handling only treats the main-line grid as active once its first
        // entry is toggled and the scroll is reset.
        Operation = EnumOperation.TJMasterGrid;
    }

    /// <summary>
    /// 退出主线界面
    /// </summary>
    public void TJMasterEsc()
    {
        GameObject grid = PictureCJAllUI.transform.GetChild(1).GetChild(3).GetChild(0).gameObject;
        Operation = EnumOperation.Common;
        PictureCJAllUI.transform.GetChild(0).gameObject.GetComponent<UIScrollBar>().value = 0;
        // Every toggle is cleared, not just the selected one, so no row stays highlighted when the
        // grid is entered again.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject assemble = grid.transform.GetChild(i).gameObject;
            assemble.gameObject.GetComponent<UIToggle>().value = false;
        }
    }

    /// <summary>
    /// 切换任务项下
    /// </summary>
    public void MoveTJDown(string GridName)
    {
        GameObject Scrollbar = PictureCJAllUI.transform.GetChild(0).gameObject;
        // GameObject.Find only returns active objects, so the grid named by GridName must be
        // visible when this runs.
        GameObject role = GameObject.Find(GridName);
        // Child 3 of PictureCJAllUI is used only for its world y position, as the lower edge of
        // the visible list area.
        GameObject bottomBound = PictureCJAllUI.transform.GetChild(3).gameObject;
        // The loop stops at the first toggled row; if no row is toggled, nothing changes.
        for (int i = 0; i < role.transform.childCount; i++)
        {
            GameObject Wupin = role.transform.GetChild(i).gameObject;
            if (Wupin.GetComponent<UIToggle>().value == true)
            {
                // Moving down from the last row wraps to the first row and scrolls the list back
                // to the top (value 0).
                if (i == role.transform.childCount - 1)
                {
                    Wupin.GetComponent<UIToggle>().value = false;
                    role.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    Scrollbar.GetComponent<UIScrollBar>().value = 0;
                    break;
                }
                else
                {
                    Wupin.GetComponent<UIToggle>().value = false;
                    GameObject NoUse = role.transform.GetChild(i + 1).gameObject;
                    NoUse.GetComponent<UIToggle>().value = true;
                    // One scroll step is a fraction of the scrollable range that assumes five rows
                    // fit on screen, e.g. 10 rows give 1/(10-5) = 0.2 per step.
                    float ScrollBarNumber = 1f / (role.transform.childCount - 5);
                    // The list only scrolls when the newly selected row's world y is below the
                    // bottom bound, so moves within the visible area keep the scroll where it is.
                    if (role.transform.GetChild(i + 1).transform.position.y < bottomBound.transform.position.y)
                    {
                        Scrollbar.GetComponent<UIScrollBar>().value += ScrollBarNumber;
                    }
                    break;
                }
            }
        }
    }


    /// <summary>
    /// 切换任务项上
    /// </summary>
    public void MoveTJUp(string GridName)
    {
        GameObject Scrollbar = PictureCJAllUI.transform.GetChild(0).gameObject;
        // Mirrors MoveTJDown: the same grid lookup, with child 2 of PictureCJAllUI as the upper
        // bound marker.
        GameObject role = GameObject.Find(GridName);
        GameObject topBound = PictureCJAllUI.transform.GetChild(2).gameObject;
        for (int i = 0; i < role.transform.childCount; i++)
        {
            GameObject Wupin = role.transform.GetChild(i).gameObject;
            if (Wupin.GetComponent<UIToggle>().value == true)
            {
                // Moving up from the first row wraps to the last row and scrolls to the bottom
                // (value 1).
                if (i == 0)
                {
                    Wupin.GetComponent<UIToggle>().value = false;
                    GameObject NoUse = role.transform.GetChild(role.transform.childCount - 1).gameObject;
                    NoUse.GetComponent<UIToggle>().value = true;
                    Scrollbar.GetComponent<UIScrollBar>().value = 1;
                    break;
                }
                else
                {
                    Wupin.GetComponent<UIToggle>().value = false;
                    GameObject NoUse = role.transform.GetChild(i - 1).gameObject;
                    NoUse.GetComponent<UIToggle>().value = true;
                    // Same step size as MoveTJDown, e.g. 8 rows give 1/(8-5) ≈ 0.333.
                    float ScrollBarNumber = 1f / (role.transform.childCount - 5);
                    // A world y above the top bound means the new row is out of view, so the
                    // scrollbar moves back by one step.
                    if (role.transform.GetChild(i - 1).transform.position.y > topBound.transform.position.y)
                    {
                        Scrollbar.GetComponent<UIScrollBar>().value -= ScrollBarNumber;
                    }
                    break;
                }

            }
        }
    }

    #endregion

    #region 设置UI

    /// <summary>
    /// 设置保存
    /// </summary>
    public void SavaSetCtr()
    {
        // The music, sound and feedback levels come from the fill amount of each slider's sprite,
        // a value from 0 to 1.
        float music = SettingUI.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UISprite>().fillAmount;
        float sound = SettingUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount;
        float feedback = SettingUI.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<UISprite>().fillAmount;
        // The resolution is not read from the panel; the current W and H fields are saved
        // unchanged.
        int resWidth = W;
        int resHeight = H;
        bool fullScreen = false;
        // On/off options are stored only as label text, so each one counts as on only when its
        // label equals the localized "NewUICtr_Yes" string.
        if (SettingUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
        {
            fullScreen = true;
        }
        bool Effects = false;
        if (SettingUI.transform.GetChild(1).GetChild(8).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
        {
            Effects = true;
        }
        // Aim assist uses the same label comparison, written as a single expression.
        bool AimingAssist = SettingUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes");
        bool Bullet = false;
        if (SettingUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
        {
            Bullet = true;
        }
        // The "Effects" row (child 8) is stored in the isVBlank setting.
        GameSettingManager.Instance.GameSetting.isVBlank = Effects;
        // The language label text is turned into a language value by LGame.GetLanguageValue, with
        // "CH" passed as the second argument.
        GameSettingManager.Instance.GameSetting.Language = LGame.GetLanguageValue(SettingUI.transform.GetChild(1).GetChild(9).GetChild(0).GetComponent<UILabel>().text, "CH");
        //震动
        GameSettingManager.Instance.GameSetting.IsControllerShaking = SettingUI.transform.GetChild(1).GetChild(10).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("On") ? true : false;

        // Arguments go in the order music, feedback, sound, which differs from the order they were
        // read above; keep that order when editing this call.
        LGameSetting.SaveSetting(music, feedback, sound, resWidth, resHeight, fullScreen
            , AimingAssist, Bullet, QllEnum);       
        // The handle plan from OtherStatus is applied after saving.
        LGameSetting.SetHandlePlan(OtherStatusManager.Instance.OtherStatus.HandlePlan);
        // Plan 0 shows the keyboard tip and any other value shows the controller tip, so exactly
        // one of the two tips is visible afterwards.
        if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
        {
            KeyTip.SetActive(true);
            ControllerTip.SetActive(false);
        }
        else
        {
            KeyTip.SetActive(false);
            ControllerTip.SetActive(true);
        }
    }

    /// <summary>
    /// 按键设置保存
    /// </summary>
    public void SavaButtonCtr()
    {
        // Each of the 14 key rows under SettingUI child 2 keeps its key name in the UIInput at
        // child 1. A value of exactly "SPACE" is rewritten to "Space" before it is stored; any
        // other value is passed to SetInputKey unchanged.
        string up = SettingUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIInput>().value;
        if (up == "SPACE")
        {
            up = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Up, up);
        // Rows are read in panel order, so child index n must match the InputCode passed in the
        // next SetInputKey call; here row 1 is Down.
        string down = SettingUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIInput>().value;
        if (down == "SPACE")
        {
            down = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Down, down);
        string left = SettingUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIInput>().value;
        if (left == "SPACE")
        {
            left = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Left, left);
        string right = SettingUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIInput>().value;
        if (right == "SPACE")
        {
            right = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Right, right);
        string attack1 = SettingUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIInput>().value;
        if (attack1 == "SPACE")
        {
            attack1 = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Attack1, attack1);
        string attack2 = SettingUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIInput>().value;
        if (attack2 == "SPACE")
        {
            attack2 = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Attack2, attack2);
        string jump = SettingUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIInput>().value;
        if (jump == "SPACE")
        {
            jump = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Jump, jump);
        // Rows 7 and 8 map to LeftDodge and RightDodge.
        string dodgeL = SettingUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIInput>().value;
        if (dodgeL == "SPACE")
        {
            dodgeL = "Space";
        }
        LGameSetting.SetInputKey(InputCode.LeftDodge, dodgeL);
        string dodgeR = SettingUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIInput>().value;
        if (dodgeR == "SPACE")
        {
            dodgeR = "Space";
        }
        LGameSetting.SetInputKey(InputCode.RightDodge, dodgeR);
        // Rows 9 to 12 map to Skill1 to Skill4 in order.
        string skill1 = SettingUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIInput>().value;
        if (skill1 == "SPACE")
        {
            skill1 = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Skill1, skill1);
        string skill2 = SettingUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIInput>().value;
        if (skill2 == "SPACE")
        {
            skill2 = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Skill2, skill2);
        string skill3 = SettingUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIInput>().value;
        if (skill3 == "SPACE")
        {
            skill3 = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Skill3, skill3);
        string skill4 = SettingUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIInput>().value;
        if (skill4 == "SPACE")
        {
            skill4 = "Space";
        }
        LGameSetting.SetInputKey(InputCode.Skill4, skill4);
        // Row 13, the last row read, maps to ShortcutUsed.
        string shortcutUsed = SettingUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIInput>().value;
        if (shortcutUsed == "SPACE")
        {
            shortcutUsed = "Space";
        }
        LGameSetting.SetInputKey(InputCode.ShortcutUsed, shortcutUsed);
    }


    #endregion

    #region 笔记本

    /// <summary>
    /// 进入笔记本下的操作、技能、物品、保存栏
    /// </summary>
    public void NoteBookEnter()
    {
        // The "Strengthen" tab has no sub-menu here, so entering it does nothing.
        if (Select == "Strengthen")
        {
            return;
        }
        // Select is the name of the current notebook tab and must match a child name under
        // NoteBookUI child 0; FindChild locates that tab.
        GameObject DangQian = NoteBookUI.transform.GetChild(0).FindChild(Select).gameObject;
        GameObject NoteBook = NoteBookUI.transform.GetChild(0).gameObject;
        // The tab's sub-menu (child 3) and its entry grid (its child 0) are both shown.
        DangQian.transform.GetChild(3).gameObject.SetActive(true);
        DangQian.transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
        // For every tab except InputKey, the first entry is selected and its name becomes
        // EnumOperationSelect.
        if (Select != "InputKey")
        {
            DangQian.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
            EnumOperationSelect = DangQian.transform.GetChild(3).GetChild(0).GetChild(0).gameObject.name;
            GameObject Bottom = NoteBookUI.transform.GetChild(1).GetChild(1).gameObject;
            // The preview sprite at the bottom loads an atlas whose path is "Prefabs/Atlas/"
            // followed by the entry name, and shows the first sprite in it. Every entry name
            // therefore needs a matching atlas resource with at least one sprite.
            Bottom.GetComponent<UISprite>().atlas = RENNETIXResource.Load<UIAtlas>("Prefabs/Atlas/" + EnumOperationSelect);
            Bottom.GetComponent<UISprite>().spriteName = Bottom.GetComponent<UISprite>().atlas.spriteList[0].name;
        }
        // NoteBookGrid stores the open tab so that NoteBookEsc and MoveNoteBook can find its
        // sub-menu later.
        NoteBookGrid = DangQian;
        // Each tab hides the tabs after it so its sub-menu is not covered: Operation hides
        // children 2 to 5, Skill 3 to 5, Iteam 4 to 5, and SaveLoad only 5. InputKey matches no
        // branch, so Operation is left unchanged for it.
        if (Select == "Operation")
        {
            Operation = EnumOperation.NoteBookOperation;
            NoteBook.transform.GetChild(2).gameObject.SetActive(false);
            NoteBook.transform.GetChild(3).gameObject.SetActive(false);
            NoteBook.transform.GetChild(4).gameObject.SetActive(false);
            NoteBook.transform.GetChild(5).gameObject.SetActive(false);
            return;
        }
        if (Select == "Skill")
        {
            Operation = EnumOperation.NoteBookSkill;
            NoteBook.transform.GetChild(3).gameObject.SetActive(false);
            NoteBook.transform.GetChild(4).gameObject.SetActive(false);
            NoteBook.transform.GetChild(5).gameObject.SetActive(false);
            return;
        }
        if (Select == "Iteam")
        {
            Operation = EnumOperation.NoteBookIteam;
            NoteBook.transform.GetChild(4).gameObject.SetActive(false);
            NoteBook.transform.GetChild(5).gameObject.SetActive(false);
            return;
        }
        if (Select == "SaveLoad")
        {
            Operation = EnumOperation.NoteBookSaveLoad;
            NoteBook.transform.GetChild(5).gameObject.SetActive(false);
            return;
        }

    }

    /// <summary>
    /// 退出笔记本
    /// </summary>
    public void NoteBookEsc()
    {
        // Escape works in two levels. At the tab list it leaves the notebook; inside a sub-menu it
        // only goes back to the tab list.
        if (Operation == EnumOperation.NoteBook)
        {
            GameObject NoteBook = NoteBookUI.transform.GetChild(0).gameObject;
            for (int k = 0; k < NoteBook.transform.childCount; k++)
            {
                GameObject tab = NoteBook.transform.GetChild(k).gameObject;
                // All tabs are untoggled so none stays highlighted the next time the notebook
                // opens.
                if (tab.GetComponent<UIToggle>().value == true)
                {
                    tab.GetComponent<UIToggle>().value = false;
                }
            }
            // "UINoteBook" marks the notebook itself as the selection in the parent menu.
            Select = "UINoteBook";
            Operation = EnumOperation.Common;
            return;
        }
        else if (Operation != EnumOperation.NoteBook)
        {
            // Only the first toggled entry in the open sub-menu is cleared, which is enough when
            // at most one entry is toggled.
            for (int i = 0; i < NoteBookGrid.transform.GetChild(3).GetChild(0).childCount; i++)
            {
                GameObject eq = NoteBookGrid.transform.GetChild(3).GetChild(0).GetChild(i).gameObject;
                if (eq.GetComponent<UIToggle>().value == true)
                {
                    eq.GetComponent<UIToggle>().value = false;
                    break;
                }
            }
            NoteBookGrid.transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
            GameObject NoteBook = NoteBookGrid.transform.parent.gameObject;
            // Children 1 to 5 are turned back on, undoing whichever tabs NoteBookEnter hid.
            NoteBook.transform.GetChild(1).gameObject.SetActive(true);
            NoteBook.transform.GetChild(2).gameObject.SetActive(true);
            NoteBook.transform.GetChild(3).gameObject.SetActive(true);
            NoteBook.transform.GetChild(4).gameObject.SetActive(true);
            NoteBook.transform.GetChild(5).gameObject.SetActive(true);
            // The InputKey grid may have been shifted by MoveNoteBook, so it is put back at its
            // origin for the next visit.
            if (NoteBookGrid.name == "InputKey")
            {
                NoteBookGrid.transform.GetChild(3).GetChild(0).localPosition = new Vector3(0, 0, 0);
            }
            Operation = EnumOperation.NoteBook;
            EnumOperationSelect = string.Empty;
            // Removing the atlas blanks the preview, to match the cleared EnumOperationSelect.
            NoteBookUI.transform.GetChild(1).GetChild(1).GetComponent<UISprite>().atlas = null;
            return;
        }


    }

    /// <summary>
    /// 移动笔记本
    /// </summary>
    /// <param name="direction">移动方向</param>
    /// <param name="grid">网格父级</param>
    public void MoveNoteBook(string direction, GameObject grid)
    {
        // Unlike MoveTJUp and MoveTJDown, this does not wrap: on the first entry "Up" finds
        // nothing to do, and any direction other than "Up" is treated as down.
        if (direction == "Up")
        {
            for (int f = 0; f < grid.transform.childCount; f++)
            {
                GameObject eq = grid.transform.GetChild(f).gameObject;
                // A toggled entry only counts as the current one while it is active in the
                // hierarchy.
                if (f != 0 && eq.GetComponent<UIToggle>().value == true && eq.activeInHierarchy == true)
                {
                    eq.GetComponent<UIToggle>().value = false;
                    grid.transform.GetChild(f - 1).GetComponent<UIToggle>().value = true;
                    EnumOperationSelect = grid.transform.GetChild(f - 1).gameObject.name;
                    if (grid.name == "InputKeyGrid")
                    {
                        // The InputKey grid slides down 12 units per step until its local y is no
                        // longer above 0. The 0.1 s DOTween move uses SetUpdate(true), so it still
                        // runs while Time.timeScale is 0.
                        if (grid.transform.localPosition.y > 0)
                        {
                            grid.transform.DOLocalMoveY(grid.transform.localPosition.y - 12, 0.1f, false).SetUpdate(true);
                        }
                    }
                    GameObject Bottom = NoteBookUI.transform.GetChild(1).GetChild(1).gameObject;
                    // The bottom preview is reloaded from the newly selected entry's atlas, the
                    // same way NoteBookEnter does it.
                    Bottom.GetComponent<UISprite>().atlas = RENNETIXResource.Load<UIAtlas>("Prefabs/Atlas/" + EnumOperationSelect);
                    Bottom.GetComponent<UISprite>().spriteName = Bottom.GetComponent<UISprite>().atlas.spriteList[0].name;
                    break;
                }
            }

        }
        else
        {
            for (int f = 0; f < grid.transform.childCount; f++)
            {
                GameObject Equipment = grid.transform.GetChild(f).gameObject;
                // The last entry is skipped as a starting point, so pressing down on it changes
                // nothing.
                if (f != grid.transform.childCount - 1 && Equipment.GetComponent<UIToggle>().value == true && Equipment.activeInHierarchy == true)
                {
                    Equipment.GetComponent<UIToggle>().value = false;
                    grid.transform.GetChild(f + 1).GetComponent<UIToggle>().value = true;
                    EnumOperationSelect = grid.transform.GetChild(f + 1).gameObject.name;
                    if (grid.name == "InputKeyGrid")
                    {
                        // The limit is checked before moving, so the grid can go up to one step
                        // past 156; for example, y 150 moves to 162 and then stops.
                        if (grid.transform.localPosition.y < 156f)
                        {
                            grid.transform.DOLocalMoveY(grid.transform.localPosition.y + 12, 0.1f, false).SetUpdate(true);
                        }
                    }
                    GameObject Bottom = NoteBookUI.transform.GetChild(1).GetChild(1).gameObject;
                    Bottom.GetComponent<UISprite>().atlas = RENNETIXResource.Load<UIAtlas>("Prefabs/Atlas/" + EnumOperationSelect);
                    Bottom.GetComponent<UISprite>().spriteName = Bottom.GetComponent<UISprite>().atlas.spriteList[0].name;
                    break;
                }
            }

        }
    }

    #endregion

    #region 公有方法

    /// <summary>
    /// 拆分字 传入的字符串
    /// </summary>
    /// <returns></returns>
    public string[] Analysis(string c)
    {
        // String.Split keeps empty fields, e.g. "a@@b" gives ["a", "", "b"]. The same array is
        // stored in CommonParas and returned, so a later call replaces what CommonParas refers to.
        CommonParas = c.Split('@');
        return CommonParas;
    }

    /// <summary>
    /// 按冒号拆分传入的字符串
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public string[] MHAnalysis(string c)
    {
        // Works like Analysis but splits on ':' and stores the array in MHString, e.g. "x:y" gives
        // ["x", "y"].
        MHString = c.Split(':');
        return MHString;
    }


    /// <summary>
    /// 获取玩家界面侧边UI
    /// </summary>
    /// <returns></returns>
    public static GameObject UIPlaye()
    {
        // Unity names an instantiated prefab with a "(Clone)" suffix, so this finds the spawned
        // main interface by name and returns null when it is not in the scene or inactive.
        GameObject UINewUICtr = GameObject.Find("MainInterface(Clone)");
        if (UINewUICtr == null)
        {
            return null;
        }
        // The object must carry a NewUICtr component, otherwise GetComponent returns null and
        // reading UIPlayModel throws.
        return UINewUICtr.GetComponent<NewUICtr>().UIPlayModel;
    }

    /// <summary>
    /// 根据道具属性获取颜色
    /// </summary>
    /// <param name="prop"></param>
    /// <returns></returns>
    public Color GetPropColor(object prop)
    {
        // Everything defaults to white: objects that are not exactly IMRoleProps (subclasses fail
        // the GetType check), unknown prop IDs, and props that are not equipment.
        Color color = new Color(1f, 1f, 1f);
        if (prop.GetType() == typeof(IMRoleProps))
        {
            var p = (IMRoleProps)prop;
            var e = LBase.Get<EProps>(p.PropID);
            if (e == null)
                return color;
            if (e.Type == PropsType.Equipment)
            {//装备：
                // Equipment colour depends only on quality: Legend is orange, Ordinary is white,
                // and every other quality is light blue.
                if (p.quality == QualityType.Legend)
                {
                    color = new Color(1f, 0.588f, 0.023f, 1f);
                }
                else if (p.quality == QualityType.Ordinary)
                {
                    color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    color = new Color(0.537f, 0.812f, 1f, 1f);
                }
            }
        }
        return color;
    }

    /// <summary>
    /// 创建一行道具物品对象
    /// </summary>
    /// <param name="roleProp"></param>
    /// <param name="index"></param>
    /// <param name="parentObj"></param>
    /// <returns></returns>
    GameObject CreatePropItem(IMRoleProps roleProp, int index, GameObject parentObj)
    {
        // Rows come from the object pool, keyed by a prefab name that ends in the current
        // language, so each language uses its own row prefab.
        GameObject cacheObj = ObjectPoolManager.Instance.SpawnObject("Prop_" + LGame.CurrentLanguage, parentObj.transform);
        // A null roleProp builds the "return" row instead of an item row. It gets the return icon,
        // a blank count and a hidden new-item marker, and it stays at the parent's origin.
        if (roleProp == null)
        {
            cacheObj.name = "return";
            cacheObj.transform.parent = parentObj.transform;
            cacheObj.transform.localScale = new Vector3(1f, 1f, 1f);
            cacheObj.transform.localPosition = new Vector3(0, 0, 0);
            // Only "CH" gets the Chinese label; every other language gets the alternative text.
            if (LGame.CurrentLanguage == "CH")
            {
                cacheObj.transform.GetChild(0).GetComponent<UILabel>().text = "返回";
            }
            else
            {
                cacheObj.transform.GetChild(0).GetComponent<UILabel>().text = "Voltar";
            }
            cacheObj.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
            cacheObj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(1f, 1f, 1f);
            cacheObj.transform.GetChild(4).GetComponent<UISprite>().spriteName = "ReturnTB";
            cacheObj.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
            cacheObj.transform.GetChild(7).GetComponent<UISprite>().alpha = 0f;
        }
        else
        {
            int PropId = roleProp.PropID;
            EProps prop = LBase.Get<EProps>(PropId);
            // The row object is named after the template ID, and child 2 is named after the owned
            // prop's instance ID, so both can be found again by name.
            cacheObj.name = prop.ID.ToString();
            cacheObj.transform.GetChild(2).name = roleProp.ID;
            cacheObj.transform.GetChild(0).GetComponent<UILabel>().text = prop.Name;
            cacheObj.transform.GetChild(0).GetComponent<UILabel>().color = GetPropColor(roleProp);
            cacheObj.transform.GetChild(4).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(PropId);
            cacheObj.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
            // A prop flagged IsNew shows the marker once; the matching entry in the player's
            // PropsList is then cleared, so the next rebuild shows no marker.
            if (roleProp.IsNew == true)
            {
                cacheObj.transform.GetChild(6).GetComponent<UILabel>().text = "";
                cacheObj.transform.GetChild(7).GetComponent<UISprite>().alpha = 1f;
                var cur = Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(c => c.ID == roleProp.ID);
                if (cur != null)
                {
                    Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(c => c.ID == roleProp.ID).IsNew = false;
                }
            }
            else
            {
                cacheObj.transform.GetChild(7).GetComponent<UISprite>().alpha = 0f;
            }
            cacheObj.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty + roleProp.Num;
            cacheObj.transform.localScale = new Vector3(1f, 1f, 1f);
            // Rows are stacked 40 units apart going down, e.g. index 3 is placed at y = -120.
            cacheObj.transform.localPosition = new Vector3(0f, index * -40f, 0f);
        }

        return cacheObj;
    }

    /// <summary>
    /// 重新刷新任务
    /// </summary>
    public void UpdateTask()
    {
        #region 任务相关
        //#####刷新任务
        //获取
        if (tt == null)
        {
            GameObject picture = GameObject.Find("AllowPic");
            if (picture != null)
            {
                tt = picture.GetComponent<TextTaskTrack>();
            }
        }
        //2、当前角色数据
        IMRole role = this.Player.GetComponent<CharInstanceModel>().RoleStatus;
        List<IMRoleTask> list = new List<IMRoleTask>();
        list.AddRange(role.TaskList);
        // Descending order on IsMain puts main tasks before side tasks. LBase.Get is called once
        // per task, so every task template ID must resolve to a template.
        List<IMRoleTask> listt = role.TaskList.OrderByDescending(t => LBase.Get<ETask>(t.TaskTemplateID).IsMain).ToList();
        //角色进行中的任务
        int TaskUnderwayGridLength = TaskUnderwayGrid.transform.childCount;
        // Every row's marker (child 1) is hidden first. Then only the row whose name equals the
        // tracked non-main task gets the "RWzuizhong" sprite and is shown.
        for (int i = 0; i < TaskUnderwayGridLength; i++)
        {
            GameObject ch = TaskUnderwayGrid.transform.GetChild(i).gameObject;
            ch.transform.GetChild(1).gameObject.SetActive(false);
            if (tt != null && ch.name == tt.NowTrackUnMainTask)
            {
                ch.transform.GetChild(1).GetComponent<UISprite>().spriteName = "RWzuizhong";
                ch.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        // After the markers are updated, the grid's UIGrid is enabled and the grid is placed back
        // at its fixed local position.
        TaskUnderwayGrid.GetComponent<UIGrid>().enabled = true;
        TaskUnderwayGrid.transform.localPosition = new Vector3(65.7f, -50f, 0);

        #endregion
    }

    /// <summary>
    /// 显示无法装备界面
    /// </summary>
    /// <param name="result">错误代码</param>
    void ShowUseEquipmentInvalid(int result)
    {
        UseEquipmentInvalid.SetActive(true);
        // The message text is looked up by a key built from the result code, e.g. result 3 uses
        // "UseEquipmentInvalid_3", so each code needs a localized entry.
        UseEquipmentInvalid.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue($"UseEquipmentInvalid_{ result }");
        // The first option in the dialog is toggled so it starts out selected.
        UseEquipmentInvalid.transform.GetChild(1).GetChild(1).GetComponent<UIToggle>().value = true;
    }
    #endregion

    #region Linq替代
    /// <summary>
    /// 按父节点ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool IsFatherEntry(EMainInterface c)
    {
        // FatherID is parsed again on every call, so a non-numeric value throws a FormatException
        // during the match.
        return c.ID == int.Parse(FatherID);
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aql(EMainInterface c)
    {
        // True when the entry's ID equals the current SelectID.
        return c.ID == SelectID;
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aqm(EMainInterface c)
    {
        // Same check as aql: compares the entry ID with SelectID.
        return c.ID == SelectID;
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aqn(EMainInterface c)
    {
        // Same check: the entry ID equals SelectID.
        return c.ID == SelectID;
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aqo(EMainInterface c)
    {
        // Same check: the entry ID equals SelectID.
        return c.ID == SelectID;
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aqp(EMainInterface c)
    {
        // Same check: the entry ID equals SelectID.
        return c.ID == SelectID;
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aqq(EMainInterface c)
    {
        // Same check: the entry ID equals SelectID.
        return c.ID == SelectID;
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aqr(EMainInterface c)
    {
        // Same check: the entry ID equals SelectID.
        return c.ID == SelectID;
    }

    /// <summary>
    /// 按选中ID匹配主界面项
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool aqs(EMainInterface c)
    {
        // Same check: the entry ID equals SelectID.
        return c.ID == SelectID;
    }

    #endregion
}
