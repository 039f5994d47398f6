/*
 * Drives a six-slot item hotbar drawn in an NGUI panel. Each frame, roleHotbar reads the current
 * player's shortcut-key list and fills the icon sprites and count labels for one to three entries,
 * blanking the bar for any other count. When an entry's count reaches zero, it removes that entry
 * and resets the layout. Update handles two keys: one uses the entry at UsePostion after a
 * 1.5-second cooldown, and the other rotates the selection while DOTween slides every icon one
 * slot left, wrapping the leftmost icon to the right end. ChangePostionAndScaleBool lets
 * roleHotbar ask the next Update to snap all icons back to their rest slots.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using DG.Tweening;

public class HotbarCtr : MonoBehaviour
{
    /// <summary>
    /// Reassigned at the start of every Update from LPlayerStatus.GetCurrentPlayer(), so the tag
    /// lookup in Start only matters until the first frame.
    /// </summary>
    GameObject player;

    /// <summary>
    /// Taken from the player's CharInstanceModel by roleHotbar. Update reads it after roleHotbar
    /// has run for the frame, so it holds whatever the last call that found a player assigned.
    /// </summary>
    IMRole RoleStatus;
    /// <summary>
    /// Value handed to UseShortcutKey. It follows the selected entry's Position, and -1 marks the
    /// blank slot of the wide two-entry layout. It starts at 1 and goes back to 1 when the last
    /// entry is removed.
    /// </summary>
    int UsePostion = 1;

    /// <summary>
    /// Each icon keeps the same content by name while it moves between the rest slots x = -146,
    /// -102, -53, -13, 30, 73 at y = 7. Only -102 is drawn at full scale. Child 1 of each icon
    /// holds its count UILabel.
    /// </summary>
    GameObject Icon0, Icon1, Icon2, Icon3, Icon4, Icon5;
    /// <summary>
    /// Item records fetched with LBase.Get by the entries' PropsID. Only their Icon sprite name is
    /// read here.
    /// </summary>
    EProps ep_1, ep_2, ep_3;
    int id_1, id_2, id_3;

    /// <summary>
    /// Entry counts as text. They are written straight into the labels, and the zero checks in
    /// roleHotbar compare them with "0".
    /// </summary>
    string count1, count2, count3;
    /// <summary>
    /// NGUI panel whose baseClipRegion (centre x, centre y, width, height) is set to width 142 for
    /// the six-slot layouts and width 94 for the one-entry and four-slot layouts.
    /// </summary>
    GameObject IconPanl;
    /// <summary>
    /// Parent whose children the switch loops walk. Each child is matched against the slot windows
    /// by its local x, so only children resting at a known slot move.
    /// </summary>
    GameObject IconObjALL;

    /// <summary>
    /// When true, the next Update snaps all icons to their rest slots and clears the flag. It
    /// starts true so the first frame lays out the bar, and roleHotbar sets it after removing an
    /// entry. It is public, so other code can request the same reset.
    /// </summary>
    public bool ChangePostionAndScaleBool = true;
    /// <summary>
    /// Seconds since the last use, compared with 1.5 as the use cooldown. Starting at 1.5 lets the
    /// very first press through.
    /// </summary>
    float UseTime = 1.5f;

    // Use this for initialization
    void Start()
    {
        // Scene lookups by name and tag. GameObject.Find returns null for a missing or inactive
        // object, so each of these objects must exist and be active when Start runs, or the member
        // access that follows throws.
        GameObject cameraFight = GameObject.Find("CameraFight");
        GameObject cameraFightParent = cameraFight.transform.parent.gameObject;
        // Each camera is switched off and straight back on within this call, so both end up
        // enabled whatever their state before.
        cameraFight.GetComponent<Camera>().enabled = false;
        cameraFight.GetComponent<Camera>().enabled = true;

        cameraFightParent.GetComponent<Camera>().enabled = false;
        cameraFightParent.GetComponent<Camera>().enabled = true;

        player = GameObject.FindGameObjectWithTag("Player");
        Icon0 = GameObject.Find("Icon0").gameObject;
        Icon1 = GameObject.Find("Icon1").gameObject;
        Icon2 = GameObject.Find("Icon2").gameObject;
        Icon3 = GameObject.Find("Icon3").gameObject;
        Icon4 = GameObject.Find("Icon4").gameObject;
        Icon5 = GameObject.Find("Icon5").gameObject;
        IconObjALL = GameObject.Find("IconObj").gameObject;
        // Depends on hierarchy order: the clipping panel must stay the first child of this
        // object's third child.
        IconPanl = gameObject.transform.GetChild(2).GetChild(0).gameObject;
    }


    void Update()
    {
        // Refreshed every frame so a switch of controlled character is picked up. roleHotbar
        // returns early while this is null.
        player = LPlayerStatus.GetCurrentPlayer();
        if (gameObject.activeInHierarchy)
        {
            // The flag is cleared before the reset so that roleHotbar, called later in this same
            // frame, can set it again for the next frame.
            if (ChangePostionAndScaleBool)
            {
                ChangePostionAndScaleBool = false;
                ChangePostionAndScale();
            }
            // Runs before input handling, so the list counts checked below already reflect this
            // frame, including any entry roleHotbar just removed for reaching zero.
            roleHotbar();


            // UsePostion is passed through unchanged, including -1 while the blank slot of the
            // wide two-entry layout is selected.
            if (InputManager.HaveInput(InputCode.ShortcutUsed, KeyPressType.Down) && RoleStatus.ShortcutKeyList.Count > 0 && UseTime >= 1.5f && !LGame.InDrama && !LGame.InStory && !LGame.IsPaused && !LGame.IsStop)
            {
                LPlayerShortcutKeyStatus.UseShortcutKey(UsePostion);
                // The UI sound player lives on the UIMissionsName object. It is added on the first
                // use if absent, so later presses reuse the same component.
                GameObject obj = GameObject.Find("UIMissionsName");
                UISoundCtr uISoundCtr = obj.gameObject.GetComponent<UISoundCtr>();
                if (uISoundCtr == null)
                {
                    uISoundCtr = obj.gameObject.AddComponent<UISoundCtr>();
                }
                uISoundCtr.PlayUISoundClip("UI_props-use", 0.0f, "SoundClips/UISoundClips/");
                // Restarts the cooldown. The counter at the end of Update climbs back to 1.5 over
                // 1.5 seconds.
                UseTime = 0.0f;
            }

            // Switching checks only drama and story, so it still works while paused or stopped. It
            // has no cooldown; the DOComplete calls in the loops below absorb rapid presses.
            if (InputManager.HaveInput(InputCode.ShortcutSwitch, KeyPressType.Down) && !LGame.InDrama && !LGame.InStory)

            {
                // With two entries, a second entry at Position 1 or 2 gives a four-slot cycle of
                // the two items. Any other Position gives a six-slot cycle with a blank slot after
                // each pair.
                if (RoleStatus.ShortcutKeyList.Count == 2)
                {
                    IMRoleShortcutKey sortcutcey1 = RoleStatus.ShortcutKeyList[0];
                    IMRoleShortcutKey sortcutcey2 = RoleStatus.ShortcutKeyList[1];
                    if (sortcutcey2.Position == 2 || sortcutcey2.Position == 1)
                    {
                        // Narrow clip for the four-slot cycle, matching what roleHotbar sets for
                        // this case.
                        IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(14, 0, 94, 46);

                        // Toggles between the two entries. If neither is selected, the first
                        // becomes selected.
                        if (sortcutcey1.IsSelected)
                        {
                            sortcutcey1.IsSelected = false;
                            sortcutcey2.IsSelected = true;
                            UsePostion = sortcutcey2.Position;
                        }

                        else
                        {
                            sortcutcey2.IsSelected = false;
                            sortcutcey1.IsSelected = true;
                            UsePostion = sortcutcey1.Position;
                        }
                        // Shifts every icon one slot left. The icon at -146 jumps to -13, the end
                        // of the four-slot cycle, and the rest tween left in 0.15 s; the one
                        // reaching -102 grows to scale 1. Traced from rest: Icon0 goes -146 to
                        // -13, Icon1 goes -102 to -146, Icon2 goes -53 to -102 at full scale, and
                        // Icon3 goes -13 to -53. Icon4 and Icon5, at 30 and 73, match no window
                        // and stay put.
                        for (int i = 0; i < IconObjALL.transform.childCount; i++)
                        {
                            GameObject iconobj = IconObjALL.transform.GetChild(i).gameObject;
                            iconobj.transform.DOComplete();

                            // Slots are matched by a ±1 window around their rest x (-146, -102,
                            // -53, -13, 30, 73), because DOTween can leave a float a hair off its
                            // target. Any tween still running from an earlier switch is completed
                            // first, so every icon rests inside a window here.
                            if ((iconobj.transform.localPosition.x <= -145.0f) && (iconobj.transform.localPosition.x >= -147.0f))
                            {
                                // The wrapping icon jumps without a tween, and it keeps the 0.7
                                // scale it had at -146.
                                iconobj.transform.localPosition = new Vector3(-13, 7, 0);
                                continue;

                            }
                            if ((iconobj.transform.localPosition.x <= -101.0f) && (iconobj.transform.localPosition.x >= -103.0f))
                            {
                                iconobj.transform.DOLocalMoveX(-146, 0.15f);

                                iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);
                                continue;
                            }
                            if ((iconobj.transform.localPosition.x <= -52.0f) && (iconobj.transform.localPosition.x >= -54.0f))
                            {
                                iconobj.transform.DOLocalMoveX(-102, 0.15f);
                                iconobj.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f);
                                continue;
                            }
                            if ((iconobj.transform.localPosition.x <= -12.0f) && (iconobj.transform.localPosition.x >= -14.0f))
                            {
                                iconobj.transform.DOLocalMoveX(-53, 0.15f);
                                iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);
                                continue;
                            }


                        }
                    }

                    else
                    {
                        // Wide clip for the six-slot cycle, which roleHotbar fills as second
                        // entry, first entry, blank, repeated.
                        IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(38, 0, 142, 46);

                        // Three-step rotation: first selected, then nothing selected with
                        // UsePostion -1 (the blank icon at centre), then second selected, then
                        // first again. If neither is selected and UsePostion is not -1, the first
                        // is selected.
                        if (sortcutcey1.IsSelected)
                        {
                            sortcutcey1.IsSelected = false;
                            sortcutcey2.IsSelected = false;
                            UsePostion = -1;
                        }
                        else if (UsePostion == -1)
                        {
                            sortcutcey2.IsSelected = true;
                            sortcutcey1.IsSelected = false;
                            UsePostion = sortcutcey2.Position;
                        }
                        else
                        {
                            sortcutcey2.IsSelected = false;
                            sortcutcey1.IsSelected = true;
                            UsePostion = sortcutcey1.Position;
                        }
                        // The same left shift, run over six slots. The icon at -146 wraps to 73,
                        // and the ones at 30 and 73 tween to -13 and 30. Traced from rest with the
                        // first entry selected: Icon2, left blank by roleHotbar, reaches -102 just
                        // as UsePostion becomes -1.
                        for (int i = 0; i < IconObjALL.transform.childCount; i++)
                        {
                            GameObject iconobj = IconObjALL.transform.GetChild(i).gameObject;
                            iconobj.transform.DOComplete();

                            if ((iconobj.transform.localPosition.x <= -145.0f) && (iconobj.transform.localPosition.x >= -147.0f))
                            {
                                // Jumps to the right end of the six-slot cycle, still at scale
                                // 0.7.
                                iconobj.transform.localPosition = new Vector3(73, 7, 0);
                                continue;

                            }
                            if ((iconobj.transform.localPosition.x <= -101.0f) && (iconobj.transform.localPosition.x >= -103.0f))
                            {
                                iconobj.transform.DOLocalMoveX(-146, 0.15f);

                                iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);
                                continue;
                            }
                            if ((iconobj.transform.localPosition.x <= -52.0f) && (iconobj.transform.localPosition.x >= -54.0f))
                            {
                                iconobj.transform.DOLocalMoveX(-102, 0.15f);
                                iconobj.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f);
                                continue;
                            }
                            if ((iconobj.transform.localPosition.x <= -12.0f) && (iconobj.transform.localPosition.x >= -14.0f))
                            {
                                iconobj.transform.DOLocalMoveX(-53, 0.15f);
                                iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);
                                continue;
                            }
                            // The 1 * factors leave the bounds at 31 and 29, a ±1 window around
                            // the rest slot 30.
                            if ((iconobj.transform.localPosition.x <= (1 * 31.0f)) && (iconobj.transform.localPosition.x >= (1 * 29.0f)))
                            {

                                iconobj.transform.DOLocalMoveX(-13, 0.15f);

                                iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);

                                continue;
                            }
                            // Last window checked, so no continue follows.
                            if ((iconobj.transform.localPosition.x <= (1 * 74.0f)) && (iconobj.transform.localPosition.x >= (1 * 72.0f)))
                            {

                                iconobj.transform.DOLocalMoveX(30, 0.15f);

                                iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);
                            }


                        }
                    }

                }
                // A separate if rather than else-if. The two-entry branch above never changes the
                // list, so at most one of the two branches runs per press.
                if (RoleStatus.ShortcutKeyList.Count == 3)
                {
                    // Three entries always use the wide six-slot cycle.
                    IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(38, 0, 142, 46);
                    IMRoleShortcutKey sortcutcey1 = RoleStatus.ShortcutKeyList[0];
                    IMRoleShortcutKey sortcutcey2 = RoleStatus.ShortcutKeyList[1];
                    IMRoleShortcutKey sortcutcey3 = RoleStatus.ShortcutKeyList[2];

                    // Cycles first, then second, then third, then back to first. If none is
                    // selected, the selection is left as it is, but the icons below still shift.
                    if (sortcutcey1.IsSelected)
                    {
                        sortcutcey1.IsSelected = false;
                        sortcutcey2.IsSelected = true;
                        sortcutcey3.IsSelected = false;
                        UsePostion = sortcutcey2.Position;
                    }

                    else if (sortcutcey2.IsSelected)
                    {
                        sortcutcey2.IsSelected = false;
                        sortcutcey1.IsSelected = false;
                        sortcutcey3.IsSelected = true;
                        UsePostion = sortcutcey3.Position;
                    }
                    else if (sortcutcey3.IsSelected)
                    {
                        sortcutcey1.IsSelected = true;
                        sortcutcey2.IsSelected = false;
                        sortcutcey3.IsSelected = false;
                        UsePostion = sortcutcey1.Position;
                    }

                    // The same six-slot shift as the wide two-entry case. From rest with the first
                    // entry selected, Icon2 (showing the second entry) moves to -102 as the second
                    // becomes selected.
                    for (int i = 0; i < IconObjALL.transform.childCount; i++)
                    {
                        GameObject iconobj = IconObjALL.transform.GetChild(i).gameObject;
                        iconobj.transform.DOComplete();
                        if ((iconobj.transform.localPosition.x <= -145.0f) && (iconobj.transform.localPosition.x >= -147.0f))
                        {
                            iconobj.transform.localPosition = new Vector3(73, 7, 0);
                            continue;

                        }
                        if ((iconobj.transform.localPosition.x <= -101.0f) && (iconobj.transform.localPosition.x >= -103.0f))
                        {
                            iconobj.transform.DOLocalMoveX(-146, 0.15f);

                            iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);
                            continue;
                        }
                        if ((iconobj.transform.localPosition.x <= -52.0f) && (iconobj.transform.localPosition.x >= -54.0f))
                        {
                            iconobj.transform.DOLocalMoveX(-102, 0.15f);
                            iconobj.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f);
                            continue;
                        }
                        if ((iconobj.transform.localPosition.x <= -12.0f) && (iconobj.transform.localPosition.x >= -14.0f))
                        {

                            iconobj.transform.DOLocalMoveX(-53, 0.15f);

                            iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);

                            continue;
                        }
                        if ((iconobj.transform.localPosition.x <= (1 * 31.0f)) && (iconobj.transform.localPosition.x >= (1 * 29.0f)))
                        {

                            iconobj.transform.DOLocalMoveX(-13, 0.15f);

                            iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);

                            continue;
                        }
                        if ((iconobj.transform.localPosition.x <= (1 * 74.0f)) && (iconobj.transform.localPosition.x >= (1 * 72.0f)))
                        {

                            iconobj.transform.DOLocalMoveX(30, 0.15f);

                            iconobj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.15f);
                        }
                    }
                }

            }

        }
        // The counter stops growing once it passes 1.6, so it stays bounded while idle.
        // RealTime.deltaTime is NGUI's unscaled frame time, so the cooldown also runs when the
        // time scale is zero.
        if (UseTime <= 1.6f)
        {
            UseTime += RealTime.deltaTime;
        }
    }

    /// <summary>
    /// Snaps all six icons to their rest slots: Icon1 at the -102 centre at scale 1, the others at
    /// 0.7. roleHotbar repeats this same reset inline wherever it removes an entry.
    /// </summary>
    void ChangePostionAndScale()
    {

        Icon0.transform.localPosition = new Vector3(-146, 7, 0);
        Icon1.transform.localPosition = new Vector3(-102, 7, 0);
        Icon2.transform.localPosition = new Vector3(-53, 7, 0);
        Icon3.transform.localPosition = new Vector3(-13, 7, 0);
        Icon4.transform.localPosition = new Vector3(30, 7, 0);
        Icon5.transform.localPosition = new Vector3(73, 7, 0);

        Icon0.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Icon1.transform.localScale = new Vector3(1f, 1f, 1f);
        Icon2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Icon5.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    /// <summary>
    /// Syncs icon content with RoleStatus.ShortcutKeyList every frame, writing each sprite and
    /// label by icon name so the content travels with the icon as it moves. When an entry's count
    /// is zero, it removes and deselects that entry, selects another, blanks and resets every icon,
    /// and sets ChangePostionAndScaleBool. The next call then fills the icons for the smaller list.
    /// At most one entry is removed per call.
    /// </summary>
    void roleHotbar()
    {
        // With no player, or a player without CharInstanceModel, the bar and RoleStatus keep their
        // previous contents.
        if (player == null) { return; }
        if (player.GetComponent<CharInstanceModel>() == null) { return; }

        RoleStatus = player.GetComponent<CharInstanceModel>().RoleStatus;
        // With one entry, only Icon1, at the centre slot, shows it; no repeated copies are drawn,
        // and the narrow clip is used.
        if (RoleStatus.ShortcutKeyList.Count == 1)
        {
            IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(14, 0, 94, 46);
            IMRoleShortcutKey sortcutcey1 = RoleStatus.ShortcutKeyList[0];
            id_1 = RoleStatus.ShortcutKeyList[0].PropsID;
            ep_1 = LBase.Get<EProps>(id_1);
            count1 = sortcutcey1.Num.ToString();

            Icon1.GetComponent<UISprite>().spriteName = ep_1.Icon;

            Icon1.transform.GetChild(1).GetComponent<UILabel>().text = count1;

            Icon0.GetComponent<UISprite>().spriteName = "";
            Icon0.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon2.GetComponent<UISprite>().spriteName = "";
            Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon3.GetComponent<UISprite>().spriteName = "";
            Icon3.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon4.GetComponent<UISprite>().spriteName = "";
            Icon4.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon5.GetComponent<UISprite>().spriteName = "";
            Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";

            // The last entry is emptied, so the list becomes empty and UsePostion returns to 1.
            // The next call takes the final else branch, which keeps the bar blank.
            if (sortcutcey1.Num == 0)
            {
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon1.GetComponent<UISprite>().spriteName = "";
                sortcutcey1.IsSelected = false;
                RoleStatus.ShortcutKeyList.Remove(sortcutcey1);
                Icon0.GetComponent<UISprite>().spriteName = "";
                Icon0.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon1.GetComponent<UISprite>().spriteName = "";
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon2.GetComponent<UISprite>().spriteName = "";
                Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon3.GetComponent<UISprite>().spriteName = "";
                Icon3.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon4.GetComponent<UISprite>().spriteName = "";
                Icon4.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon5.GetComponent<UISprite>().spriteName = "";
                Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";

                Icon0.transform.localPosition = new Vector3(-146, 7, 0);
                Icon1.transform.localPosition = new Vector3(-102, 7, 0);
                Icon2.transform.localPosition = new Vector3(-53, 7, 0);
                Icon3.transform.localPosition = new Vector3(-13, 7, 0);
                Icon4.transform.localPosition = new Vector3(30, 7, 0);
                Icon5.transform.localPosition = new Vector3(73, 7, 0);

                Icon0.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon1.transform.localScale = new Vector3(1f, 1f, 1f);
                Icon2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon5.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                UsePostion = 1;
                ChangePostionAndScaleBool = true;
            }

        }
        else if (RoleStatus.ShortcutKeyList.Count == 2)
        {
            // Both entries are read before the layout is chosen, because both carousel layouts
            // place copies of each.
            IMRoleShortcutKey sortcutcey2 = RoleStatus.ShortcutKeyList[1];
            id_2 = RoleStatus.ShortcutKeyList[1].PropsID;
            ep_2 = LBase.Get<EProps>(id_2);
            count2 = sortcutcey2.Num.ToString();

            IMRoleShortcutKey sortcutcey1 = RoleStatus.ShortcutKeyList[0];
            id_1 = RoleStatus.ShortcutKeyList[0].PropsID;
            ep_1 = LBase.Get<EProps>(id_1);
            count1 = sortcutcey1.Num.ToString();

            // Same Position test as the switch code in Update, so the layout written here matches
            // the cycle the switch will run: from -146 to -13, second, first, second, first.
            if (sortcutcey2.Position == 2 || sortcutcey2.Position == 1)
            {
                IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(14, 0, 94, 46);
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = count1;
                Icon1.GetComponent<UISprite>().spriteName = ep_1.Icon;
                Icon2.transform.GetChild(1).GetComponent<UILabel>().text = count2;
                Icon2.GetComponent<UISprite>().spriteName = ep_2.Icon;
                Icon0.GetComponent<UISprite>().spriteName = ep_2.Icon;
                Icon0.transform.GetChild(1).GetComponent<UILabel>().text = count2;
                Icon3.GetComponent<UISprite>().spriteName = ep_1.Icon;
                Icon3.transform.GetChild(1).GetComponent<UILabel>().text = count1;
            }

            else
            {
                // Six slots from -146: second, first, blank, second, first, blank. Icon2 and Icon5
                // are the blanks that line up with the -1 selection state.
                IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(38, 0, 142, 46);
                Icon0.GetComponent<UISprite>().spriteName = ep_2.Icon;
                Icon0.transform.GetChild(1).GetComponent<UILabel>().text = count2;
                Icon1.GetComponent<UISprite>().spriteName = ep_1.Icon;
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = count1;
                Icon2.GetComponent<UISprite>().spriteName = "";
                Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon3.GetComponent<UISprite>().spriteName = ep_2.Icon;
                Icon3.transform.GetChild(1).GetComponent<UILabel>().text = count2;
                Icon4.GetComponent<UISprite>().spriteName = ep_1.Icon;
                Icon4.transform.GetChild(1).GetComponent<UILabel>().text = count1;
                Icon5.GetComponent<UISprite>().spriteName = "";
                Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";
            }
            // The second entry is checked first, so if both counts are 0, only the second is
            // removed here. The next call then sees one entry with Num 0 and removes it too,
            // leaving the list empty.
            if (count2 == "0" || count1 == "0")
            {
                if (count2 == "0")
                {
                    RoleStatus.ShortcutKeyList.Remove(sortcutcey2);
                    sortcutcey2.IsSelected = false;
                    sortcutcey1.IsSelected = true;
                    UsePostion = sortcutcey1.Position;
                }
                else
                {
                    RoleStatus.ShortcutKeyList.Remove(sortcutcey1);
                    sortcutcey1.IsSelected = false;
                    sortcutcey2.IsSelected = true;
                    UsePostion = sortcutcey2.Position;
                }
                Icon0.GetComponent<UISprite>().spriteName = "";
                Icon0.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon1.GetComponent<UISprite>().spriteName = "";
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon2.GetComponent<UISprite>().spriteName = "";
                Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon3.GetComponent<UISprite>().spriteName = "";
                Icon3.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon4.GetComponent<UISprite>().spriteName = "";
                Icon4.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon5.GetComponent<UISprite>().spriteName = "";
                Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";
                // The narrow clip is set here; on the next call, the one-entry branch sets the
                // same narrow clip for the remaining entry.
                IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(14, 0, 94, 46);
                Icon0.transform.localPosition = new Vector3(-146, 7, 0);
                Icon1.transform.localPosition = new Vector3(-102, 7, 0);
                Icon2.transform.localPosition = new Vector3(-53, 7, 0);
                Icon3.transform.localPosition = new Vector3(-13, 7, 0);
                Icon4.transform.localPosition = new Vector3(30, 7, 0);
                Icon5.transform.localPosition = new Vector3(73, 7, 0);

                Icon0.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon1.transform.localScale = new Vector3(1f, 1f, 1f);
                Icon2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon5.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                ChangePostionAndScaleBool = true;

            }
        }
        else if (RoleStatus.ShortcutKeyList.Count == 3)
        {
            // The six-slot cycle from -146 reads third, first, second, repeated, so the entry that
            // follows the centre one always sits at -53.
            IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(38, 0, 142, 46);
            IMRoleShortcutKey sortcutcey3 = RoleStatus.ShortcutKeyList[2];
            id_3 = RoleStatus.ShortcutKeyList[2].PropsID;
            ep_3 = LBase.Get<EProps>(id_3);
            count3 = sortcutcey3.Num.ToString();

            IMRoleShortcutKey sortcutcey2 = RoleStatus.ShortcutKeyList[1];
            id_2 = RoleStatus.ShortcutKeyList[1].PropsID;
            ep_2 = LBase.Get<EProps>(id_2);
            count2 = sortcutcey2.Num.ToString();

            IMRoleShortcutKey sortcutcey1 = RoleStatus.ShortcutKeyList[0];
            id_1 = RoleStatus.ShortcutKeyList[0].PropsID;
            ep_1 = LBase.Get<EProps>(id_1);
            count1 = sortcutcey1.Num.ToString();

            // Icon0 and Icon3 carry the third entry, Icon1 and Icon4 the first, and Icon2 and
            // Icon5 the second, three apart so the wrap from -146 to 73 keeps the order.
            Icon0.GetComponent<UISprite>().spriteName = ep_3.Icon;
            Icon0.transform.GetChild(1).GetComponent<UILabel>().text = count3;
            Icon1.GetComponent<UISprite>().spriteName = ep_1.Icon;
            Icon1.transform.GetChild(1).GetComponent<UILabel>().text = count1;
            Icon2.GetComponent<UISprite>().spriteName = ep_2.Icon;
            Icon2.transform.GetChild(1).GetComponent<UILabel>().text = count2;
            Icon3.GetComponent<UISprite>().spriteName = ep_3.Icon;
            Icon3.transform.GetChild(1).GetComponent<UILabel>().text = count3;
            Icon4.GetComponent<UISprite>().spriteName = ep_1.Icon;
            Icon4.transform.GetChild(1).GetComponent<UILabel>().text = count1;
            Icon5.GetComponent<UISprite>().spriteName = ep_2.Icon;
            Icon5.transform.GetChild(1).GetComponent<UILabel>().text = count2;
            // Counts are checked from the last entry back, and only the first zero found is
            // removed in this call. Removing the third or second entry selects the first; removing
            // the first selects the second.
            if (count3 == "0")
            {
                UsePostion = sortcutcey1.Position;
                sortcutcey1.IsSelected = true;
                RoleStatus.ShortcutKeyList.Remove(sortcutcey3);
                sortcutcey3.IsSelected = false;
                Icon0.GetComponent<UISprite>().spriteName = "";
                Icon0.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon1.GetComponent<UISprite>().spriteName = "";
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon2.GetComponent<UISprite>().spriteName = "";
                Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon3.GetComponent<UISprite>().spriteName = "";
                Icon3.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon4.GetComponent<UISprite>().spriteName = "";
                Icon4.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon5.GetComponent<UISprite>().spriteName = "";
                Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";
                // Narrow clip for now; once two entries remain, the next call picks the clip from
                // the remaining second entry's Position.
                IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(14, 0, 94, 46);
                Icon0.transform.localPosition = new Vector3(-146, 7, 0);
                Icon1.transform.localPosition = new Vector3(-102, 7, 0);
                Icon2.transform.localPosition = new Vector3(-53, 7, 0);
                Icon3.transform.localPosition = new Vector3(-13, 7, 0);
                Icon4.transform.localPosition = new Vector3(30, 7, 0);
                Icon5.transform.localPosition = new Vector3(73, 7, 0);

                Icon0.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon1.transform.localScale = new Vector3(1f, 1f, 1f);
                Icon2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon5.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                // Makes the next Update snap the layout again before the two-entry branch refills
                // the icons.
                ChangePostionAndScaleBool = true;

            }
            else if (count2 == "0")
            {
                UsePostion = sortcutcey1.Position;
                sortcutcey1.IsSelected = true;
                RoleStatus.ShortcutKeyList.Remove(sortcutcey2);
                sortcutcey2.IsSelected = false;
                IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(14, 0, 94, 46);
                Icon0.GetComponent<UISprite>().spriteName = "";
                Icon0.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon1.GetComponent<UISprite>().spriteName = "";
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon2.GetComponent<UISprite>().spriteName = "";
                Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon3.GetComponent<UISprite>().spriteName = "";
                Icon3.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon4.GetComponent<UISprite>().spriteName = "";
                Icon4.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon5.GetComponent<UISprite>().spriteName = "";
                Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon0.transform.localPosition = new Vector3(-146, 7, 0);
                Icon1.transform.localPosition = new Vector3(-102, 7, 0);
                Icon2.transform.localPosition = new Vector3(-53, 7, 0);
                Icon3.transform.localPosition = new Vector3(-13, 7, 0);
                Icon4.transform.localPosition = new Vector3(30, 7, 0);
                Icon5.transform.localPosition = new Vector3(73, 7, 0);

                Icon0.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon1.transform.localScale = new Vector3(1f, 1f, 1f);
                Icon2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon5.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                ChangePostionAndScaleBool = true;
            }
            else if (count1 == "0")
            {
                // The first entry is the one removed, so the second becomes the selected entry and
                // the source of UsePostion.
                UsePostion = sortcutcey2.Position;
                sortcutcey2.IsSelected = true;
                RoleStatus.ShortcutKeyList.Remove(sortcutcey1);
                sortcutcey1.IsSelected = false;
                IconPanl.GetComponent<UIPanel>().baseClipRegion = new Vector4(14, 0, 94, 46);
                Icon0.GetComponent<UISprite>().spriteName = "";
                Icon0.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon1.GetComponent<UISprite>().spriteName = "";
                Icon1.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon2.GetComponent<UISprite>().spriteName = "";
                Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon3.GetComponent<UISprite>().spriteName = "";
                Icon3.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon4.GetComponent<UISprite>().spriteName = "";
                Icon4.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon5.GetComponent<UISprite>().spriteName = "";
                Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";
                Icon0.transform.localPosition = new Vector3(-146, 7, 0);
                Icon1.transform.localPosition = new Vector3(-102, 7, 0);
                Icon2.transform.localPosition = new Vector3(-53, 7, 0);
                Icon3.transform.localPosition = new Vector3(-13, 7, 0);
                Icon4.transform.localPosition = new Vector3(30, 7, 0);
                Icon5.transform.localPosition = new Vector3(73, 7, 0);

                Icon0.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon1.transform.localScale = new Vector3(1f, 1f, 1f);
                Icon2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                Icon5.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                ChangePostionAndScaleBool = true;
            }
        }
        else
        {
            Icon0.GetComponent<UISprite>().spriteName = "";
            Icon0.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon1.GetComponent<UISprite>().spriteName = "";
            Icon1.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon2.GetComponent<UISprite>().spriteName = "";
            Icon2.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon3.GetComponent<UISprite>().spriteName = "";
            Icon3.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon4.GetComponent<UISprite>().spriteName = "";
            Icon4.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon5.GetComponent<UISprite>().spriteName = "";
            Icon5.transform.GetChild(1).GetComponent<UILabel>().text = "";
            Icon0.transform.localPosition = new Vector3(-146, 7, 0);
            Icon1.transform.localPosition = new Vector3(-102, 7, 0);
            Icon2.transform.localPosition = new Vector3(-53, 7, 0);
            Icon3.transform.localPosition = new Vector3(-13, 7, 0);
            Icon4.transform.localPosition = new Vector3(30, 7, 0);
            Icon5.transform.localPosition = new Vector3(73, 7, 0);

            Icon0.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            Icon1.transform.localScale = new Vector3(1f, 1f, 1f);
            Icon2.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            Icon3.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            Icon4.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            Icon5.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }
}
