/*
 * Handles several menu panels on the NewUICtr component: binding a chosen skill group to one of
 * four configuration slots, closing the skill picker, opening, closing and panning the minimap,
 * moving the selection through the equipment and illustrated lists, playing UI sounds, and
 * emptying pooled list entries. Each panel keeps its selection in its children's UIToggle values.
 * Every handler finds the selected child by scanning for the toggle that is on, and then moves
 * that flag. The Operation field is set on entry and exit so that input reaches the right panel.
 * The minimap pan limits live in fields that are recomputed only when the pan direction changes,
 * controlled by paired flags.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json;
using Assets.Scripts.Model.InstanceModel;

public partial class NewUICtr : MonoBehaviour
{
    /*SkillOption 的确定技能确定锁定*/
    public void SkillOptionCtrChangeSkill()
    {
        /* 选择技能ID */
        GameObject skilselect = this.SkillsOption.transform.GetChild(1).GetChild(1).GetChild(0).gameObject;
        // The configuration slot that was toggled when the player confirmed. After the scan below,
        // the chosen option's name is parsed as a SkillID, and every skill sharing its
        // DisplayGroup is bound to this slot's command ID.
        GameObject selectskillbj = null;              //  选择技能框技能
        GameObject choiseskillobj = null;             //  要选择的技能
        GameObject selectedSlot = null;              // 你选择的技能框 父物体
        // The four slot children, in index order, map to command IDs 3, 4, 9 and 12 in the
        // branches below.
        GameObject notip = this.SkillsConfiguration.transform.GetChild(0).gameObject;

        // Each slot's toggle is turned off. Slots that are not selected also have their label and
        // sprite blanked, and RoleReturn later refills them. If several slots are on, the last one
        // in child order wins.
        for (int i = 0; i < notip.transform.childCount; i++)
        {
            if (notip.transform.GetChild(i).GetComponent<UIToggle>().value)
            {
                selectskillbj = notip.transform.GetChild(i).gameObject;
                // choiseCount is a field, so if no slot is toggled it keeps the index from an
                // earlier call, and that index is re-selected at the end.
                choiseCount = i;
                notip.transform.GetChild(i).GetComponent<UIToggle>().value = false;
                selectedSlot = notip.transform.GetChild(i).gameObject;
            }
            else
            {
                GameObject a = notip.transform.GetChild(i).gameObject;
                a.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                a.transform.GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
            }
        }

        /*当前skill转换skill*/
        for (int i = 0; i < skilselect.transform.childCount; i++)
        {
            // Only the first toggled option is used.
            if (skilselect.transform.GetChild(i).GetComponent<UIToggle>().value)
            {
                // 选择当前的技能未解锁
                if(skilselect.transform.GetChild(i).GetChild(4).gameObject.activeInHierarchy)
                {
                    // When the option's fifth child is showing, the option is locked. The slot's
                    // toggle is switched back on before leaving, so the cursor returns to where it
                    // was and no binding changes.
                    selectedSlot.GetComponent<UIToggle>().value = true;
                    SkillOptionEsc();
                    return;
                }
                choiseskillobj = skilselect.transform.GetChild(i).gameObject;
                break;
            }
        }


        // If either the slot or the option is missing, no binding changes, but the panel is still
        // closed and refreshed below.
        if (selectskillbj != null && choiseskillobj != null)
        {
            // 核心技能
            if (selectskillbj == notip.transform.GetChild(0).gameObject)
            {
                // Skills already holding this slot's command are released to 0 first, so only the
                // new group owns the slot afterwards.
                List<IMRoleSkillCast> NewSkill = RoleStatus.SkillCastList.Where(c => c.CommandID == 3).ToList();     //  新技能-选择
                if (NewSkill.Count != 0)
                {
                    foreach( var it in NewSkill)
                    {
                        it.CommandID = 0;
                    }
                }
                IMRoleSkillCast chosenSkill = RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID ==int.Parse(choiseskillobj.name));      
                // Every skill in the chosen skill's DisplayGroup gets this command and loses its
                // new mark. A group that was bound to another slot moves here, and that slot is
                // left without a group.
                List<IMRoleSkillCast> sameGroupSkills = RoleStatus.SkillCastList.Where(c => c.DisplayGroup == chosenSkill.DisplayGroup).ToList();  // 将同系列的 设定为  鼠标技能

                if (sameGroupSkills.Count != 0)
                {
                    foreach (IMRoleSkillCast item in sameGroupSkills)
                    {
                        item.IsNew = false;
                        item.CommandID = 3;
                    }
                }
            }
            else if (selectskillbj == notip.transform.GetChild(1).gameObject)
            {
                // Same steps as the first slot, using command 4 for the second slot.
                List<IMRoleSkillCast> NewSkill = RoleStatus.SkillCastList.Where(c => c.CommandID == 4).ToList();     //  新技能-选择


                if (NewSkill.Count != 0)
                {
                    foreach (var it in NewSkill)
                    {
                        it.CommandID = 0;
                    }
                }
                IMRoleSkillCast chosenSkill = RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID == int.Parse(choiseskillobj.name));
                List<IMRoleSkillCast> sameGroupSkills = RoleStatus.SkillCastList.Where(c => c.DisplayGroup == chosenSkill.DisplayGroup).ToList();  // 将同系列的 设定为  鼠标技能
                if (sameGroupSkills.Count != 0)
                {
                    foreach (IMRoleSkillCast item in sameGroupSkills)
                    {
                        item.IsNew = false;
                        item.CommandID = 4;
                    }
                }
            }
            else if (selectskillbj == notip.transform.GetChild(2).gameObject)
            {
                // Third slot, command 9.
                List<IMRoleSkillCast> NewSkill = RoleStatus.SkillCastList.Where(c => c.CommandID == 9).ToList();     //  新技能-选择
                if (NewSkill.Count != 0)
                {
                    foreach (var it in NewSkill)
                    {
                        it.CommandID = 0;
                    }
                }
                IMRoleSkillCast chosenSkill = RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID == int.Parse(choiseskillobj.name));
                List<IMRoleSkillCast> sameGroupSkills = RoleStatus.SkillCastList.Where(c => c.DisplayGroup == chosenSkill.DisplayGroup).ToList();  // 将同系列的 设定为  鼠标技能
                if (sameGroupSkills.Count != 0)
                {
                    foreach (IMRoleSkillCast item in sameGroupSkills)
                    {
                        item.IsNew = false;
                        item.CommandID = 9;
                    }
                }
            }
            else if (selectskillbj == notip.transform.GetChild(3).gameObject)
            {

                // Fourth slot, command 12.
                List<IMRoleSkillCast> NewSkill = RoleStatus.SkillCastList.Where(c => c.CommandID == 12).ToList();     //  新技能-选择
                if (NewSkill.Count != 0)
                {
                    foreach (var it in NewSkill)
                    {
                        it.CommandID = 0;
                    }
                }
                IMRoleSkillCast chosenSkill = RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID == int.Parse(choiseskillobj.name));
                List<IMRoleSkillCast> sameGroupSkills = RoleStatus.SkillCastList.Where(c => c.DisplayGroup == chosenSkill.DisplayGroup).ToList();  // 将同系列的 设定为  鼠标技能
                if (sameGroupSkills.Count != 0)
                {
                    foreach (IMRoleSkillCast item in sameGroupSkills)
                    {
                        item.IsNew = false;
                        item.CommandID = 12;
                    }
                }
            }

            
        }
        // Runs for both outcomes: the option grid is tweened away, then its entries are hidden.
        SkillOptionEsc();
        GameObject optionGrid = this.SkillsOption.transform.GetChild(1).GetChild(1).GetChild(0).gameObject;
        for (int i = 0; i < optionGrid.transform.childCount; i++)
        {
            optionGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        this.skillcreatone = false;                                           // 确定ff按钮没有创建
        /*重新读取 */
        this.RoleReturn();
        // The first loop turned every slot toggle off, so after RoleReturn refreshes the slots,
        // the cursor is put back on the slot that was edited.
        notip.transform.GetChild(this.choiseCount).GetComponent<UIToggle>().value = true;               //  重定位在那个选择技能的文框
        Operation = EnumOperation.enumSkillsConfiguration;
    }

    /* 技能配置选择技能UI   返 回  按钮  */
    public void SkillOptionEsc()// return from skillOptionUI
    {
        // Looked up by name on each call, so a GameObject named SkillsOptionGrid must be active in
        // the scene, because GameObject.Find does not see inactive objects.
        GameObject skilselect = GameObject.Find("SkillsOptionGrid");
        Operation = EnumOperation.enumSkillsConfiguration;
        for (int i = 0; i < skilselect.transform.childCount; i++)
        {
            skilselect.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }
        // The configuration panel tweens back to (568, 75) and the option panel tweens out to x =
        // 2000. Only the end points change; each tween's start value stays as set on the
        // component.
        SkillsConfiguration.GetComponent<TweenPosition>().to = new Vector3(568, 75, 0);
        SkillsConfiguration.GetComponent<TweenPosition>().enabled = true;

        SkillsOption.GetComponent<TweenPosition>().to = new Vector3(2000, -110, 0);
        SkillsOption.GetComponent<TweenPosition>().enabled = true;
        SkillsOption.GetComponent<TweenAlpha>().enabled = true;
    }




    /*打开小地图*/
    public void MiniMapUICtr()
    {
        // The controller is added only once, so repeated calls while it exists change nothing.
        if (MiniMapWindow.GetComponent<MiniMapCtr>() == null)
        {
            MiniMapCtr miniMapCtr = MiniMapWindow.AddComponent<MiniMapCtr>();
            miniMapCtr.IsInMenu = true;
        }
    }
    /*退出小地图*/
    public void MiniMapUIEsc()
    {

        // Restores the main menu pieces that the map view hides and returns input to the common
        // menu state.
        Operation = EnumOperation.Common;
        AttributeUI.SetActive(true);
        ProceduresUI.SetActive(true);
        ChoiseOne.SetActive(true);
        MiniMapWindow.SetActive(false);

    }
    public void MiniMapUIEscTeb()
    {
        // Closes the whole menu: player movement is re-enabled, the first child under UI Root is
        // shown, and the menu selection is reset to its first entry.
        Player.GetComponent<PlayerController>().enabled = true;
        GameObject.Find("UI Root").transform.GetChild(0).gameObject.SetActive(true);
        Operation = EnumOperation.Common;
        Select = "UIComprehensive";
        SelectID = 1;
        FatherID = "1";
        PlayUISoundClip("close-ui", 0, "SoundClips/UISoundClips/");
        // All toggles are cleared before the first one is set, so exactly the first tab ends up
        // selected.
        for (int i = 0; i < ChoiseOneGrid.transform.childCount; i++)
        {
            ChoiseOneGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }
        ChoiseOneGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        GameObject uiroot = GameObject.Find("UI Root");     //获取当前UI根节点
        UIGlobCtr UIGlob = uiroot.GetComponent<UIGlobCtr>();//获取UI全局脚本
        // The map is closed through MiniMapCtr only when the global UI flag says it is open, and
        // the flag is then cleared so the next close skips it.
        if (UIGlob.manimapbool == true)
        {
            MiniMapCtr.Open(false);
            UIGlob.manimapbool = false;
        }
        gameObject.SetActive(false);
        tebbool = false;
    }
    /*动态缩小地图*/
    public void MoveMiniUI()
    {
        // Called each frame. Panning happens only in Map mode, moving the map child 5 units per
        // frame while an arrow key is held. Each direction computes its limit once, when it first
        // becomes active after the opposite direction.
        if (Operation == EnumOperation.Map)
        {
            if (InputManager.HaveInput(InputCode.Left, KeyPressType.Press))
            {

                // The x flag is cleared here and set again by a Right press, so the Left limit is
                // recomputed whenever the player switches back from Right.
                if (changesizex)
                {
                    float mapHalfWidth = MiniMapWindow.transform.GetChild(0).GetChild(0).GetComponent<UIPanel>().width / 2;   //小地图宽和长的一半
                    float viewHalfWidth = MiniMapWindow.transform.GetChild(0).GetComponent<UIPanel>().width / 2;
                    float mapX = MiniMapWindow.transform.GetChild(0).GetChild(0).transform.localPosition.x;        //当前小地图的坐标
                    float viewX = MiniMapWindow.transform.GetChild(0).localPosition.x;


                    // After the next two steps, MaxMapRight equals viewX + viewHalfWidth −
                    // mapHalfWidth, the map position at which its right edge meets the view's
                    // right edge. Example: map width 1000, view width 400, viewX 0, mapX 0 gives
                    // 500 − (200 − 0) = 300, then 0 − 300 = −300.
                    MaxMapRight = mapHalfWidth - (viewHalfWidth - (mapX - viewX));                        //计算出边界出死值
                    MapRight = MaxMapRight;
                    MaxMapRight = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x - MaxMapRight;
                    MaxMapLift = mapHalfWidth - (viewHalfWidth - (viewX - mapX));
                    MapLift = MaxMapRight;
                    MaxMapLift = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x + MaxMapRight;



                    changesizex = false;
                    changesizey = true;
                }
                // The check comes before the move, so the map can pass the limit by one 5-unit
                // step, for example from −300 to −305.
                if (MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x >= MaxMapRight)
                {
                    MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition = new Vector3(MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x - 5f, MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y, 0f);
                }

            }
            if (InputManager.HaveInput(InputCode.Right, KeyPressType.Press))
            {
                // Recomputed whenever the player switches from Left to Right, which also replaces
                // the value the Left branch wrote into MaxMapLift.
                if (changesizey)
                {
                    float mapHalfWidth = MiniMapWindow.transform.GetChild(0).GetChild(0).GetComponent<UIPanel>().width / 2;
                    float viewHalfWidth = MiniMapWindow.transform.GetChild(0).GetComponent<UIPanel>().width / 2;
                    float mapX = MiniMapWindow.transform.GetChild(0).GetChild(0).transform.localPosition.x;
                    float viewX = MiniMapWindow.transform.GetChild(0).localPosition.x;

                    MaxMapLift = mapHalfWidth - (viewHalfWidth - (mapX - viewX));
                    MapLift = MaxMapLift;
                    MaxMapLift = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x - MaxMapLift;
                    // Simplifies to mapHalfWidth − viewHalfWidth + viewX, the position at which
                    // the map's left edge meets the view's left edge. With the widths above and
                    // viewX 0 the limit is 300.
                    MaxMapLift = mapHalfWidth - (viewHalfWidth - (viewX - mapX));
                    MapLift = MaxMapLift;
                    MaxMapLift = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x + MaxMapLift;

                    changesizey = false;
                    changesizex = true;
                }
                // Moves right while the map is at or below the limit, so it can overshoot by one
                // step.
                if (MaxMapLift >= MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x)
                {
                    MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition = new Vector3(MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x + 5f, MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y, 0f);
                }

            }

            if (InputManager.HaveInput(InputCode.Up, KeyPressType.Press))
            {
                if (changesizeup)
                {
                    float mapHalfHeight = MiniMapWindow.transform.GetChild(0).GetChild(0).GetComponent<UIPanel>().height / 2;
                    float viewHalfHeight = MiniMapWindow.transform.GetChild(0).GetComponent<UIPanel>().height / 2;

                    float mapY = MiniMapWindow.transform.GetChild(0).GetChild(0).transform.localPosition.y;
                    float viewY = MiniMapWindow.transform.GetChild(0).localPosition.y;

                    // Same derivation on y. MaxMapDown ends as mapHalfHeight − viewHalfHeight +
                    // viewY, where the bottom edges meet. MaxMapUp ends as viewY + viewHalfHeight
                    // − mapHalfHeight, where the top edges meet. Example: map height 800, view
                    // height 300, viewY 0 gives 250 and −250.
                    MaxMapUp = mapHalfHeight - (viewHalfHeight - (mapY - viewY));
                    MapUp = MaxMapUp;
                    MaxMapUp = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y - MaxMapUp;
                    MaxMapDown = mapHalfHeight - (viewHalfHeight - (viewY - mapY));
                    MapDown = MaxMapUp;
                    MaxMapDown = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y + MaxMapDown;


                    changesizeup = false;
                    changesizedown = true;
                }
                // Up raises the map and stops at the bottom-edge limit MaxMapDown.
                if (MaxMapDown >= MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y)
                {
                    MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition = new Vector3(MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x, MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y + 5f, 0f);
                }

            }
            if (InputManager.HaveInput(InputCode.Down, KeyPressType.Press))
            {
                // Recomputes both vertical limits the first time Down is pressed after Up.
                if (changesizedown)
                {
                    float mapHalfHeight = MiniMapWindow.transform.GetChild(0).GetChild(0).GetComponent<UIPanel>().height / 2;
                    float viewHalfHeight = MiniMapWindow.transform.GetChild(0).GetComponent<UIPanel>().height / 2;

                    float mapY = MiniMapWindow.transform.GetChild(0).GetChild(0).transform.localPosition.y;
                    float viewY = MiniMapWindow.transform.GetChild(0).localPosition.y;

                    MaxMapUp = mapHalfHeight - (viewHalfHeight - (mapY - viewY));
                    MapUp = MaxMapUp;
                    MaxMapUp = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y - MaxMapUp;
                    MaxMapDown = mapHalfHeight - (viewHalfHeight - (viewY - mapY));
                    MapDown = MaxMapDown;
                    MaxMapDown = MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y + MaxMapDown;

                    changesizedown = false;
                    changesizeup = true;
                }
                // Down lowers the map until its top edge reaches the view's top, again allowing
                // one 5-unit overshoot.
                if (MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y >= MaxMapUp)
                {
                    MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition = new Vector3(MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.x, MiniMapWindow.transform.GetChild(0).GetChild(0).localPosition.y - 5f, 0f);
                }

            }
        }

    }

    /*装备选择UI  Down键     更改红方块*/
    private void MoveDownEqmentUI()
    {
        // Moves the equipment list's toggle to the next entry and scrolls the grid up a fixed step
        // when the list has more than six entries.
        GameObject skilselect = this.EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
        int childcount = skilselect.transform.childCount;
        for (int i = 0; i < childcount; i++)
        {
            GameObject a = skilselect.transform.GetChild(i).gameObject;
            if (a.GetComponent<UIToggle>().value)
            {
                // The last entry does not wrap. childcount is set to 0, which ends the loop and
                // skips the scroll.
                if (i != (childcount - 1))
                {
                    a.GetComponent<UIToggle>().value = false;
                    a = skilselect.transform.GetChild(i + 1).gameObject;
                    a.transform.GetComponent<UIToggle>().value = true;
                    break;
                }
                childcount = 0;
            }
        }
        // If no entry was toggled, the loop runs to the end, childcount keeps the real count, and
        // the grid still scrolls.
        if (childcount > 6)
        {
            float componentHeight = this.EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).transform.localPosition.y;
            // The step is integer arithmetic. For 10 entries: (10 − 6) × 38 + 72 = 224, and 224 /
            // 10 = 22, truncated before it becomes a float.
            int y = (childcount - 6) * 38 + 72;    /*多少差部*/
            float scrollStep = y / childcount;
            // SetUpdate(true) lets the DOTween move run independently of Time.timeScale, so it
            // still animates while the game is paused.
            this.EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).transform.DOLocalMoveY(componentHeight + scrollStep, 0.1f).SetUpdate(true);
        }
    }

    /*装备选择UI  Up键*/
    private void MoveUpEqmentUI()
    {
        // Mirror of the Down handler, but moving up from the first entry leaves the list. It
        // clears the entry's toggle, returns Operation to Common and selects the panel's own
        // toggle instead of wrapping.
        GameObject skilselect = this.EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
        int childcount = skilselect.transform.childCount;
        for (int i = 0; i < childcount; i++)
        {
            GameObject a = skilselect.transform.GetChild(i).gameObject;
            if (a.GetComponent<UIToggle>().value)
            {
                if (i != 0)
                {
                    a.GetComponent<UIToggle>().value = false;
                    a = skilselect.transform.GetChild(i - 1).gameObject;
                    a.transform.GetComponent<UIToggle>().value = true;
                    break;
                }
                else
                {
                    // Setting childcount to 0 ends the loop and suppresses the scroll when focus
                    // leaves the list.
                    childcount = 0;
                    a.GetComponent<UIToggle>().value = false;

                    Operation = EnumOperation.Common;
                    this.EqumentUI.transform.GetChild(2).GetComponent<UIToggle>().value = true;
                }

            }
        }
        // Uses the same step as Down, subtracted over 0.2 s, so an up and a down press cancel each
        // other's offset.
        if (childcount > 6)
        {
            float componentHeight = this.EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).transform.localPosition.y;
            int y = (childcount - 6) * 38 + 72;
            float scrollStep = y / childcount;
            this.EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).transform.DOLocalMoveY(componentHeight - scrollStep, 0.2f).SetUpdate(true);
        }


    }

    /*UI声音*/
    public GameObject PlayUISoundClip(string soundName, float soundTime = 0f, string address = "SoundClips/UISoundClips/")
    {
        // Builds a one-off sound object under the sound listener and returns it, or null when the
        // clip cannot be loaded.
        GameObject soundEffObj = new GameObject();
        AudioClip soundEffect = Sound.AddAudioSource(soundEffObj, soundName, address);
        // On failure only a log line is written, and the object created above is not parented or
        // named.
        if (soundEffect == null)
        {
            Debug.Log("Load Sound Clip:" + soundName + " failed!");
            return null;
        }
        soundEffObj.transform.parent = LWeather.GetSoundListener().transform;
        soundEffObj.AddComponent<SoundCtr>();
        soundEffObj.name = "SoundEffObj";
        AudioSource soundSource = soundEffObj.GetComponent<AudioSource>();
        // A spatialBlend of 0 makes the sound fully 2D, so its volume does not depend on where the
        // listener is.
        soundSource.spatialBlend = 0f;
        // Effect volume is scaled by the master volume. For example, 0.8 × 0.5 gives 0.4.
        soundSource.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.EffetVolume;
        soundSource.clip = soundEffect;
        // AddAudioSource has already started the clip on this source; it is restarted after
        // soundTime seconds (0 plays at once). A clip that it did not start stays silent.
        if (soundSource.isPlaying)
        {
            soundSource.Stop();
            soundSource.PlayDelayed(soundTime);
        }

        // Callers can keep the object to stop or inspect the sound.
        return soundEffObj;
    }

    /*进入图鉴*/
    public void Illustrated()
    {
        // Entering the panel selects the first entry, if there is one, and scrolls to the top.
        Operation = EnumOperation.Illustrated;
        if (this.CJXQUI.transform.GetChild(0).GetChild(0).childCount > 0)
        {
            this.CJXQUI.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
        }
        this.CJXQUI.transform.GetChild(1).GetComponent<UIScrollBar>().value = 0;          //把滚动条拉到最上面
    }

    /*图鉴 Up键*/
    public void IllustratedUp()
    {
        // The scroll bar is the second child of CJXQUI and the list grid is under the first child.
        // The third child marks the upper edge of the visible area, and entries above it are
        // scrolled into view.
        GameObject scrollBar = this.CJXQUI.transform.GetChild(1).gameObject;
        GameObject grid = this.CJXQUI.transform.GetChild(0).GetChild(0).gameObject;
        GameObject topMark = this.CJXQUI.transform.GetChild(2).gameObject;
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject a = grid.transform.GetChild(i).gameObject;
            if (a.GetComponent<UIToggle>().value)
            {
                // From the first entry the selection wraps to the last. The bar jumps to its end
                // only when there are more than 8 entries, which is more than fit without
                // scrolling.
                if (i == 0)
                {
                    a.GetComponent<UIToggle>().value = false;
                    grid.transform.GetChild(grid.transform.childCount - 1).GetComponent<UIToggle>().value = true;
                    if (grid.transform.childCount > 8)
                    {
                        scrollBar.GetComponent<UIScrollBar>().value = 1f;       //跳到最后一项
                    }
                    break;
                }
                a.GetComponent<UIToggle>().value = false;
                grid.transform.GetChild(i - 1).GetComponent<UIToggle>().value = true;
                // One step covers one entry beyond the 8 visible ones. For 12 entries the step is
                // 1 / 4 = 0.25, so four steps span the whole bar.
                float step = 1f / (grid.transform.childCount - 8);
                // The bar scrolls only when the newly selected entry sits above the top marker in
                // world space, that is, when it is out of view.
                if (grid.transform.GetChild(i - 1).position.y > topMark.transform.position.y)
                {
                    scrollBar.GetComponent<UIScrollBar>().value -= step;
                }
                break;
            }
        }
    }

    /*图鉴 Down键*/
    public void IllustratedDown()
    {
        // Mirror of the Up handler, with the fourth child of CJXQUI marking the lower edge of the
        // visible area.
        GameObject scrollBar = this.CJXQUI.transform.GetChild(1).gameObject;
        GameObject grid = this.CJXQUI.transform.GetChild(0).GetChild(0).gameObject;
        GameObject bottomMark = this.CJXQUI.transform.GetChild(3).gameObject;
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject a = grid.transform.GetChild(i).gameObject;
            if (a.GetComponent<UIToggle>().value)
            {
                // From the last entry the selection wraps to the first, and the bar returns to 0
                // when the list is long enough to scroll.
                if (i == grid.transform.childCount - 1)
                {
                    a.GetComponent<UIToggle>().value = false;
                    grid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    if (grid.transform.childCount > 8)
                    {
                        scrollBar.GetComponent<UIScrollBar>().value = 0f;       //回到第一项
                    }
                    break;
                }
                a.GetComponent<UIToggle>().value = false;
                grid.transform.GetChild(i + 1).GetComponent<UIToggle>().value = true;
                // Same per-entry step as Up. For 12 entries each move past the bottom marker adds
                // 0.25.
                float step = 1f / (grid.transform.childCount - 8);
                if (grid.transform.GetChild(i + 1).position.y < bottomMark.transform.position.y)
                {
                    scrollBar.GetComponent<UIScrollBar>().value += step;
                }
                break;
            }
        }
    }

    /*退出图鉴*/
    public void IllustratedEsc()
    {
        // Leaves the panel with no entry selected and the bar at the top, so the next Illustrated
        // call starts fresh.
        Operation = EnumOperation.Common;
        GameObject grid = this.CJXQUI.transform.GetChild(0).GetChild(0).gameObject;
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            grid.transform.GetChild(i).gameObject.GetComponent<UIToggle>().value = false;
        }
        this.CJXQUI.transform.GetChild(1).GetComponent<UIScrollBar>().value = 0;          //把滚动条拉到最上面
    }

    /*销毁图鉴*/
    public void DestoryIllustrated()
    {
        // An empty grid returns early, and in that case no coroutines are stopped.
        GameObject grid = this.CJXQUI.transform.GetChild(0).GetChild(0).gameObject;
        if (grid.transform.childCount == 0)
        {
            return;
        }
        // Stops every coroutine this component is running, not only ones tied to this grid.
        StopAllCoroutines();
        // Always takes child 0, so the loop ends only if DespawnObject removes the child from the
        // grid right away.
        while (grid.transform.childCount != 0)
        {
            GameObject a = grid.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(a);
        }
        this.CJXQUI.transform.GetChild(1).GetComponent<UIScrollBar>().value = 0;
    }

    /*销毁资料库*/
    public void DestoryMaster()
    {
        // Same emptying steps for the grid under PictureCJAllUI, but no scroll bar is reset here.
        GameObject grid = this.PictureCJAllUI.transform.GetChild(1).GetChild(3).GetChild(0).gameObject;
        if (grid.transform.childCount == 0)
        {
            return;
        }
        StopAllCoroutines();
        while (grid.transform.childCount != 0)
        {
            GameObject a = grid.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(a);
        }
    }
}
