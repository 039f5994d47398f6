/*
 * Runs the start menu's settings screen, acting on at most one key press per call: the press moves
 * a numeric highlight code, edits one option's value, or answers the save dialog. A move only
 * assigns MoveSetNum and then calls SetShow, which turns that code into one lit toggle and, for
 * some codes, a different visible page. An edit writes into GameSettingManager's GameSetting and
 * into the row's label, bar or input together, so that the screen and the setting agree. The label
 * text and the bar fill also act as state: the next press, and SavaSetCtr at save time, read them
 * back to learn the current value. The dialog under panel child 3 either calls SavaSetCtr and then
 * SavaSetButton, or refills the key fields from the stored bindings; both paths clear the cached
 * row toggles, set MoveSetNum to -1 and go back to the main face, and those cached fields are
 * assigned in SetShow, so SetShow must have run first.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using Lemon;
using UnityEngine;
using XInputDotNetPure;

public partial class StartUICtr : MonoBehaviour
{
    /// <summary>
    /// Handles one settings-screen input per call. The else-if chain means Up wins over Down, Down
    /// over Left, and so on, so a single frame never applies two directions. When setenum is
    /// Common, arrows move the highlight (MoveSetNum) and Enter starts editing the highlighted row.
    /// Any other setenum value means one option is being edited: Left and Right change its value,
    /// and Enter or Cancel return to Common.
    /// </summary>
    private void SetMoveCtr()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            // As with Down, the sound plays before the setenum check. In an edit mode or in
            // SettingSure, Up changes nothing else, so neither the value being edited nor the
            // dialog's two choices react to Up.
            UISoundCtr.PlayUISoundClip("browse-menu");
            // The Up and Down maps are hand-written per row rather than computed. When a row is
            // added or moved, both maps and the Left and Right maps must be edited together, or
            // the highlight can reach a number that no branch moves away from.
            if (setenum == SetEnum.Common)
            {
                // Rows 0 and 2 both go up to 45, which closes the left column into a loop: 2, 3,
                // 4, 5, 7, 8, 9, 25, 35, 45 and back to 2, matching the Down map.
                if (MoveSetNum == 0)
                {
                    // No Up or Down branch ever assigns 0. Once the highlight leaves row 0, it can
                    // get back there only through Left or Right, from row 1, from row 23 or from
                    // the layout rows 26 to 28.
                    MoveSetNum = 45;
                    // Every move calls SetShow right after the assignment, because SetShow reads
                    // MoveSetNum to pick the one toggle to light and the page to show. Changing
                    // the number without the call would leave the old row lit on screen.
                    SetShow();
                }
                else if (MoveSetNum == 2)
                {
                    // Row 2 is master volume, the first adjustable row. Up from it wraps to the
                    // bottom of the ring instead of climbing to the tab at 0, so repeated Up
                    // presses give 2, 45, 35, 25, 9 and so on.
                    MoveSetNum = 45;
                    SetShow();
                }
                else if (MoveSetNum == 3)
                {
                    // Codes 2, 3 and 4 are master, effect and music volume, the same order SetShow
                    // uses for display children 0, 1 and 2, so Up from effect lands on master.
                    MoveSetNum = 2;
                    SetShow();
                }
                else if(MoveSetNum == 4)
                {
                    // Music volume (4) goes up to effect volume (3).
                    MoveSetNum = 3;
                    SetShow();
                }
                else if (MoveSetNum == 5)
                {
                    // Resolution (5) goes up to music volume (4).
                    MoveSetNum = 4;
                    SetShow();
                }
                else if (MoveSetNum == 6)
                {
                    // Row 6 still has its own Up branch, so a highlight that is already on 6 can
                    // leave it and go to resolution.
                    MoveSetNum = 5;
                    SetShow();
                }
                else if (MoveSetNum == 7)
                {
                    // Up from motion blur (7) jumps to resolution (5), and Down from 5 jumps to 7,
                    // so the Up and Down ring steps over code 6 in both directions.
                    MoveSetNum = 5;
                    SetShow();
                }
                else if (MoveSetNum == 8)
                {
                    // Renderer quality (8) goes up to motion blur (7).
                    MoveSetNum = 7;
                    SetShow();
                }
                else if (MoveSetNum == 9)
                {
                    // Full screen (9) goes up to renderer quality (8).
                    MoveSetNum = 8;
                    SetShow();
                }
                else if (MoveSetNum == 1)
                {
                    // Row 1 goes up into the key-binding column at 18, and 10 goes up to 23. So
                    // the top row and the binding column connect at both ends.
                    MoveSetNum = 18;
                    // Because 18 lies in the range 10 to 22, SetShow switches to the key page
                    // (panel child 2) on this move and hides the layout page that row 1 had shown.
                    SetShow();
                }
                else if (MoveSetNum == 10)
                {
                    // Code 23 is the tab that SetShow handles by turning off every key-binding
                    // input. Stepping up from the first binding therefore also stops key capture
                    // on all fields, not only on row 10.
                    MoveSetNum = 23;
                    SetShow();
                }
                else if (MoveSetNum == 11)
                {
                    // Inside 10 to 22, Up takes one away on each press, for example 15 to 14.
                    // SetShow maps code c to key-page row c − 10, so the highlight climbs one
                    // visible row at a time.
                    MoveSetNum = 10;
                    SetShow();
                }
                else if (MoveSetNum == 12)
                {
                    MoveSetNum = 11;
                    SetShow();
                }
                else if (MoveSetNum == 13)
                {
                    MoveSetNum = 12;
                    SetShow();
                }
                else if (MoveSetNum == 14)
                {
                    MoveSetNum = 13;
                    SetShow();
                }
                else if (MoveSetNum == 15)
                {
                    MoveSetNum = 14;
                    SetShow();
                }
                else if (MoveSetNum == 16)
                {
                    MoveSetNum = 15;
                    SetShow();
                }
                else if (MoveSetNum == 17)
                {
                    MoveSetNum = 16;
                    SetShow();
                }
                else if (MoveSetNum == 18)
                {
                    // Up from 18 reaches 17. Code 18 is also the row where Up from tab 1 lands, so
                    // the key column is entered in its middle from that side.
                    MoveSetNum = 17;
                    SetShow();
                }
                else if (MoveSetNum == 19)
                {
                    MoveSetNum = 18;
                    SetShow();
                }
                else if (MoveSetNum == 20)
                {
                    MoveSetNum = 19;
                    SetShow();
                }
                else if (MoveSetNum == 21)
                {
                    MoveSetNum = 20;
                    SetShow();
                }
                else if (MoveSetNum == 22)
                {
                    MoveSetNum = 21;
                    SetShow();
                }
                else if (MoveSetNum == 24)
                {
                    // The use-item row (24) goes up to the last skill row (22). In the Up and Down
                    // order, 24 therefore sits directly after 22 even though its code is not 23.
                    MoveSetNum = 22;
                    SetShow();
                }
                else if (MoveSetNum == 25)
                {
                    // Up from 25 goes back to full screen (9). The three extra display rows 25, 35
                    // and 45 follow 9 in the ring even though their codes are not consecutive.
                    MoveSetNum = 9;
                    SetShow();
                }
                else if (MoveSetNum == 26)
                {
                    // The layout rows loop upwards as 26, 28, 27, 26, the reverse of the Down
                    // loop. The preview sprite follows each step, because SetShow renames it from
                    // the new code.
                    MoveSetNum = 28;
                    SetShow();
                }
                else if (MoveSetNum == 27)
                {
                    MoveSetNum = 26;
                    SetShow();
                }
                else if (MoveSetNum == 28)
                {
                    MoveSetNum = 27;
                    SetShow();
                }
                else if (MoveSetNum == 35)
                {
                    // Language (35) goes up to the vertical-blank row (25).
                    MoveSetNum = 25;
                    SetShow();
                }
                else if (MoveSetNum == 45)
                {
                    // Controller vibration (45) goes up to language (35).
                    MoveSetNum = 35;
                    SetShow();
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            // The browse sound plays on every Down press, even while an option is being edited and
            // the highlight does not move.
            UISoundCtr.PlayUISoundClip("browse-menu");
            if (setenum == SetEnum.Common)
            {
                if (MoveSetNum == 0)
                {
                    // Down from tab 0 enters the display page at master volume. SetShow then shows
                    // panel child 1 and hides the key page and the layout page.
                    MoveSetNum = 2;
                    SetShow();
                }
                else if (MoveSetNum == 2)
                {
                    MoveSetNum = 3;
                    SetShow();
                }
                else if (MoveSetNum == 3)
                {
                    MoveSetNum = 4;
                    SetShow();
                }
                else if (MoveSetNum == 4)
                {
                    MoveSetNum = 5;
                    SetShow();
                }
                else if (MoveSetNum == 5)
                {
                    MoveSetNum = 7;
                    SetShow();
                }
                else if (MoveSetNum == 6)
                {
                    // Code 6 goes down to 7, the same row that Down from 5 reaches.
                    MoveSetNum = 7;
                    SetShow();
                }
                else if (MoveSetNum == 7)
                {
                    MoveSetNum = 8;
                    SetShow();
                }
                else if (MoveSetNum == 8)
                {
                    MoveSetNum = 9;
                    SetShow();
                }
                else if (MoveSetNum == 9)
                {
                    // After full screen, Down moves on to 25, then 35, then 45, and from 45 the
                    // existing wrap returns to 2.
                    MoveSetNum = 25;
                    SetShow();
                }
                else if (MoveSetNum == 25)
                {
                    // Code 25 goes down to language (35).
                    MoveSetNum = 35;
                    SetShow();
                }
                else if (MoveSetNum == 35)
                {
                    MoveSetNum = 45;
                    SetShow();
                }
                else if (MoveSetNum == 45)
                {
                    // Down from the last row of the left column (45) wraps to 2, the first
                    // adjustable row. Row 0 is reached only by Up or by Left and Right.
                    MoveSetNum = 2;
                    SetShow();
                }
                else if (MoveSetNum == 1)
                {
                    // Down from row 1 lands on the row for the current control plan, not on a
                    // fixed row. Only rows 26, 27 and 28 are handled elsewhere, so this relies on
                    // HandlePlan being 0, 1 or 2. For example, plan 1 gives 26 + 1 = 27.
                    MoveSetNum = 26 + OtherStatusManager.Instance.OtherStatus.HandlePlan;
                    // For codes 26 to 28, SetShow only moves the layout toggle and renames the
                    // preview sprite. No page switch happens, so the layout page that row 1 showed
                    // stays visible.
                    SetShow();
                }
                else if (MoveSetNum == 10)
                {
                    // Down steps one code at a time from 10 to 22, which is one key-page row per
                    // press.
                    MoveSetNum = 11;
                    SetShow();
                }
                else if (MoveSetNum == 11)
                {
                    MoveSetNum = 12;
                    SetShow();
                }
                else if (MoveSetNum == 12)
                {
                    MoveSetNum = 13;
                    SetShow();
                }
                else if (MoveSetNum == 13)
                {
                    MoveSetNum = 14;
                    SetShow();
                }
                else if (MoveSetNum == 14)
                {
                    MoveSetNum = 15;
                    SetShow();
                }
                else if (MoveSetNum == 15)
                {
                    MoveSetNum = 16;
                    SetShow();
                }
                else if (MoveSetNum == 16)
                {
                    MoveSetNum = 17;
                    SetShow();
                }
                else if (MoveSetNum == 17)
                {
                    MoveSetNum = 18;
                    SetShow();
                }
                else if (MoveSetNum == 18)
                {
                    MoveSetNum = 19;
                    SetShow();
                }
                else if (MoveSetNum == 19)
                {
                    MoveSetNum = 20;
                    SetShow();
                }
                else if (MoveSetNum == 20)
                {
                    MoveSetNum = 21;
                    SetShow();
                }
                else if (MoveSetNum == 21)
                {
                    MoveSetNum = 22;
                    SetShow();
                }
                else if (MoveSetNum == 22)
                {
                    // In the binding column, 22 goes down to 24 and 24 goes down to 19. The last
                    // binding therefore leads back into the middle of the column, not to its top.
                    MoveSetNum = 24;
                    SetShow();
                }
                else if (MoveSetNum == 24)
                {
                    MoveSetNum = 19;
                    SetShow();
                }
                else if (MoveSetNum == 23)
                {
                    // Down from tab 23 enters the first binding row (10). The inputs that SetShow
                    // disabled on 23 stay disabled until Enter on a row enables that row's input
                    // again.
                    MoveSetNum = 10;
                    SetShow();
                }
                else if (MoveSetNum == 26)
                {
                    // Layout 0 (26) goes down to layout 1 (27). SelectPlan follows as code − 26
                    // inside SetShow.
                    MoveSetNum = 27;
                    SetShow();
                }
                else if (MoveSetNum == 27)
                {
                    MoveSetNum = 28;
                    SetShow();
                }
                else if (MoveSetNum == 28)
                {
                    // Rows 26 to 28 form their own loop for Up and Down, so the highlight stays
                    // among them until Left or Right leaves.
                    MoveSetNum = 26;
                    // Wrapping from 28 to 26 also renames the preview sprite back to the layout-0
                    // picture.
                    SetShow();
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            // For Left and Right, the browse sound plays only in Common mode. Each editing branch
            // plays its own sound.
            if (setenum == SetEnum.Common)
            {
                UISoundCtr.PlayUISoundClip("browse-menu");
                // Rows 0, 1 and 23 form a three-way loop. Left goes 0, 23, 1, 0 and Right goes the
                // opposite way, so each direction undoes the other.
                if (MoveSetNum == 0)
                {
                    // Left from tab 0 goes to tab 23, so SetShow shows the key page and disables
                    // every key input at the same time.
                    MoveSetNum = 23;
                    SetShow();
                }
                else if (MoveSetNum == 23)
                {
                    // Left from 23 goes to tab 1. SetShow shows the layout page for it, reloads
                    // SelectPlan from the saved HandlePlan and checks that plan's toggle.
                    MoveSetNum = 1;
                    SetShow();
                }
                else if (MoveSetNum == 1)
                {
                    // Left from tab 1 returns to tab 0. SetShow again reloads SelectPlan from
                    // HandlePlan and brings back the display page.
                    MoveSetNum = 0;
                    SetShow();
                }
                else if (MoveSetNum == 10)
                {
                    // In the binding grid, Left and Right swap between paired entries: 10 and 19,
                    // 11 and 20, 12 and 21, 13 and 22.
                    MoveSetNum = 19;
                    SetShow();
                }
                else if (MoveSetNum == 19)
                {
                    MoveSetNum = 10;
                    SetShow();
                }
                else if (MoveSetNum == 11)
                {
                    MoveSetNum = 20;
                    SetShow();
                }
                else if (MoveSetNum == 20)
                {
                    MoveSetNum = 11;
                    SetShow();
                }
                else if (MoveSetNum == 12)
                {
                    MoveSetNum = 21;
                    SetShow();
                }
                else if (MoveSetNum == 21)
                {
                    MoveSetNum = 12;
                    SetShow();
                }
                else if (MoveSetNum == 13)
                {
                    MoveSetNum = 22;
                    SetShow();
                }
                else if (MoveSetNum == 22)
                {
                    MoveSetNum = 12;
                    SetShow();
                }
                else if (MoveSetNum == 24)
                {
                    // Right from 14 reaches 24 and Left from 24 returns to 14. Right has no branch
                    // for 24, so Right on the use-item row does nothing.
                    MoveSetNum = 14;
                    SetShow();
                }
                else if (MoveSetNum == 26 || MoveSetNum == 27 || MoveSetNum == 28)
                {
                    // From any of rows 26 to 28, Left returns to row 0 and Right returns to row
                    // 23. The row reached does not depend on which of the three was highlighted.
                    MoveSetNum = 0;
                    // Leaving by Left sends SetShow through its branch for 0, which reloads
                    // SelectPlan from the saved plan, so the layout reached by moving among 26 to
                    // 28 is not kept.
                    SetShow();
                }
            }
            else if (setenum == SetEnum.MasterVolumeEnum)
            {
                // The lower bound is checked before the 0.1 step, so the value stops at the first
                // step that reaches 0 or below. Steps of 0.1 in a double are not exact, so the
                // stored value may sit slightly off a tenth.
                if (GameSettingManager.Instance.GameSetting.MainVolume > 0)
                {
                    GameSettingManager.Instance.GameSetting.MainVolume -= 0.1;
                    // An active object named StartSecene must exist, with an AudioSource on its
                    // second child. GameObject.Find returns null otherwise, and the next line then
                    // fails on the null reference.
                    var obj = GameObject.Find("StartSecene");
                    var musicSource = obj.transform.GetChild(1).GetComponent<AudioSource>();
                    // The menu music's AudioSource volume is main volume times music volume. For
                    // example, 0.8 × 0.5 = 0.4. It is recomputed after both main and music
                    // changes, and it must be, because either factor changes the product.
                    musicSource.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.MusicVolume;
                    // The bar's fill moves by the same 0.1 as the setting but is not computed from
                    // it. The bar matches the value only if the two started in step.
                    setUI.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UISprite>().fillAmount -= 0.1f;
                }
                // On Left, the adjust sound plays even when the value is already at its floor.
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.EffectVolumeEnum)
            {
                // Effect volume uses the same 0.1 step and the same check for a value above 0 as
                // master volume.
                if (GameSettingManager.Instance.GameSetting.EffetVolume > 0)
                {
                    // Effect volume only updates the setting and its bar. No playing source is
                    // adjusted here.
                    GameSettingManager.Instance.GameSetting.EffetVolume -= 0.1;                
                    // SavaSetCtr later saves each volume from these bar fill amounts, not from
                    // GameSetting, so the bar value is what gets written when the dialog confirms.
                    setUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount -= 0.1f;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.MusicVolumeEnum)
            {
                if (GameSettingManager.Instance.GameSetting.MusicVolume > 0)
                {
                    GameSettingManager.Instance.GameSetting.MusicVolume -= 0.1;
                    // Music changes look up the menu's AudioSource the same way master changes do
                    // and recompute the same product of the two volumes.
                    var obj = GameObject.Find("StartSecene");
                    var musicSource = obj.transform.GetChild(1).GetComponent<AudioSource>();
                    musicSource.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.MusicVolume;
                    // Display child 2 is the music bar. SavaSetCtr reads it as the music value
                    // even though the music row comes third in display order.
                    setUI.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<UISprite>().fillAmount -= 0.1f;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.SSAOEnum)
            {
                // The current on/off state is read back from the label's text and compared with
                // the localized string. The label must hold text from the same language table for
                // the toggle to flip correctly.
                if(setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    // GameSetting.SSHO holds the new state, while SavaSetCtr reads this label's
                    // text again at save time to decide what SSAO value to save.
                    setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    // The label and the setting are changed together. Left and Right both just
                    // invert, so either direction toggles.
                    GameSettingManager.Instance.GameSetting.SSHO = false;
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    GameSettingManager.Instance.GameSetting.SSHO = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.MotionBlurEnum)
            {
                // The motion-blur row is display child 5. Its label is flipped and
                // GameSetting.DynamicFuzzy is set to match, using the same localized Yes and No
                // strings.
                if (setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    GameSettingManager.Instance.GameSetting.DynamicFuzzy = false;
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    GameSettingManager.Instance.GameSetting.DynamicFuzzy = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.FullScreenEnum)
            {
                // The full-screen row is display child 7. SavaSetCtr works out the fullScreen
                // value it saves from this same label's text.
                if (setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    GameSettingManager.Instance.GameSetting.FullScreen = false;
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    GameSettingManager.Instance.GameSetting.FullScreen = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.SetVBlank)
            {
                // This toggle is found through the SetVBlank object, not through setUI's child
                // path, while Enter and Cancel clear the toggle through setUI child 8. Both must
                // refer to the same row.
                if (SetVBlank.transform.GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    SetVBlank.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    GameSettingManager.Instance.GameSetting.isVBlank = false;
                }
                else
                {
                    SetVBlank.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    // SavaSetCtr reads this label again and writes isVBlank back into GameSetting
                    // just before saving, so the label and the field end up equal.
                    GameSettingManager.Instance.GameSetting.isVBlank = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.SetLanguage)
            {
                // This list is built inline for Left, while Right uses LGame.GetLanguageList().
                // Left and Right step in opposite directions through the same order only if both
                // lists hold the same pairs in the same order.
                var languageList = new List<KeyValuePair<string, string>>();
                // Each pair holds a key to look up in LOtherLanguageInfo for the label text and a
                // code stored in GameSetting.Language. The order here is EN, CH, CH_ENSound,
                // EN_CHSound.
                languageList.Add(new KeyValuePair<string, string>("LanguageEN", "EN"));
                languageList.Add(new KeyValuePair<string, string>("LanguageCH", "CH"));
                languageList.Add(new KeyValuePair<string, string>("LanguageCH_ENSound", "CH_ENSound"));
                languageList.Add(new KeyValuePair<string, string>("LanguageEN_CHSound", "EN_CHSound"));


                // SetLanguage is display child 9, cached in SetShow. SavaSetCtr later converts
                // this label's text back into a code, so the text written here decides what
                // language is saved.
                var uiMaxLabel = SetLanguage.transform.GetChild(0).GetComponent<UILabel>();
                for (int i = 0; i < languageList.Count; i++)
                {
                    var temp = languageList[i];
                    // The match is made on the localized display name. If the label matches no
                    // entry, nothing changes, but the sound still plays.
                    if (uiMaxLabel.text == LOtherLanguageInfo.GetValue(temp.Key))
                    {
                        // Steps back one entry and wraps from the first entry to the last. With
                        // four entries, index 0 becomes 3.
                        var index = i - 1;
                        // For example, if the label shows the CH entry at index 1, Left computes
                        // index 0 and the label switches to the EN entry.
                        if (index < 0)
                        {
                            index = languageList.Count - 1;
                        }
                        var vaule = languageList[index];
                        uiMaxLabel.text = LOtherLanguageInfo.GetValue(vaule.Key);
                        // The setting stores the short code, the pair's Value, while the label
                        // shows the localized name of the Key.
                        GameSettingManager.Instance.GameSetting.Language = vaule.Value;
                        // Without the break, a wrap from index 0 to the last index would be
                        // matched again later in this same loop and stepped back a second time.
                        break;
                    }
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.SetControllerShaking)
            {
                // Controller rumble uses the "On" and "Off" keys, not the Yes and No keys used by
                // the other toggles.
                if (SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("On"))
                {
                    // The rumble label is child 0 of the SetControllerShaking row. SavaSetCtr
                    // passes no rumble value to SaveSetting; the value is kept on
                    // GameSetting.IsControllerShaking.
                    SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("Off");
                    GameSettingManager.Instance.GameSetting.IsControllerShaking = false;
                }
                else
                {
                    SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("On");
                    GameSettingManager.Instance.GameSetting.IsControllerShaking = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.RendererEnum)
            {
                // Left walks quality backwards through Fantastic, Beautiful, Good, Simple, Fast,
                // Fastest and wraps from Fastest to Fantastic. Right walks the same ring forwards.
                if(setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Fastest"))
                {
                    // Only the branch whose name matches the label runs. A label that matches none
                    // of the six names leaves both the quality and QllEnum unchanged, but the
                    // sound below still plays.
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Fantastic");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Fantastic;
                    // QllEnum is kept equal to the setting in every branch, so both hold the same
                    // level after each press.
                    QllEnum = QualityLevel.Fantastic;
                }
                else if(setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Fast"))

                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Fastest");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Fastest;
                    QllEnum = QualityLevel.Fastest;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Simple"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Fast");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Fast;
                    QllEnum = QualityLevel.Fast;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Good"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Simple");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Simple;
                    QllEnum = QualityLevel.Simple;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Beautiful"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Good");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Good;
                    QllEnum = QualityLevel.Good;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Fantastic"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Beautiful");
                    // SavaSetCtr passes QllEnum to SaveSetting as the quality level, so the value
                    // set here is the one that gets saved.
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Beautiful;
                    QllEnum = QualityLevel.Beautiful;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.ResolutionRatioEnum)
            {
                // The current resolution is found by matching the label text against every entry
                // in the list. A label that matches none leaves the resolution unchanged.
                var resolutionlist = LGame.GetResolution();
                // The resolution label is child 0 of display row 3, which is the same child whose
                // toggle Enter sets to mark the row as being edited.
                var uiMaxLabel = setUI.transform.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>();
                for (int i = 0; i < resolutionlist.Count; i++)
                {
                    var temp = resolutionlist[i];
                    // The label format is width, slash, height, for example "1920/1080". The text
                    // written below must keep this format or the next press will find no match.
                    if (uiMaxLabel.text == temp.Key + "/" + temp.Value)
                    {
                        // Steps back with wraparound. The first entry goes to the last.
                        var index = i - 1;
                        // For example, with three entries in the list and the label matching index
                        // 0, Left picks index 2.
                        if (index < 0)
                        {
                            index = resolutionlist.Count - 1;
                        }
                        var vaule = resolutionlist[index];
                        uiMaxLabel.text = vaule.Key + "/" + vaule.Value;
                        // GameSetting's width and height are set here, and W and H are set below.
                        // SavaSetCtr passes W and H to SaveSetting, so both pairs must change
                        // together.
                        GameSettingManager.Instance.GameSetting.ResolutionRatioW = vaule.Key;
                        GameSettingManager.Instance.GameSetting.ResolutionRatioH = vaule.Value;
                        // W and H mirror the stored resolution so other code in this class can
                        // read them without going through GameSetting.
                        W = vaule.Key;
                        H = vaule.Value;
                        // The break ends the search once the new text is written. For Left, the
                        // new text could be matched again only after a wrap to the last entry.
                        break;
                    }
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.SettingSure)
            {
                // The confirm dialog holds two toggles, children 0 and 1, and exactly one of them
                // is on. Left and Right both just swap them.
                if (setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value)
                {
                    // The dialog lives under panel child 3, with its two choices at children 1, 1,
                    // 0 and 1, 1, 1 below it. Enter reads the first of these to decide whether to
                    // save.
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value =
                        false;
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(1).GetComponent<UIToggle>().value =
                        true;
                    this.UISoundCtr.PlayUISoundClip("browse-menu");
                }
                else
                {
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(1).GetComponent<UIToggle>().value =
                        false;
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value = true;
                    // If neither toggle is on, this else branch runs, so Left always ends with
                    // child 0 on.
                    this.UISoundCtr.PlayUISoundClip("browse-menu");
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            if (setenum == SetEnum.Common)
            {
                this.UISoundCtr.PlayUISoundClip("browse-menu");
                if (MoveSetNum == 0)
                {
                    // Right from tab 0 goes to tab 1, which SetShow shows as the layout page with
                    // the saved plan checked.
                    MoveSetNum = 1;
                    SetShow();
                }
                else if(MoveSetNum == 1)
                {
                    // Right from tab 1 goes to tab 23, the entry to the key page.
                    MoveSetNum = 23;
                    SetShow();
                }
                else if (MoveSetNum == 23)
                {
                    // Right from 23 returns to tab 0, which closes the three-step tab loop.
                    MoveSetNum = 0;
                    SetShow();
                }
                else if (MoveSetNum == 10)
                {
                    MoveSetNum = 19;
                    SetShow();
                }
                else if (MoveSetNum == 19)
                {
                    MoveSetNum = 10;
                    SetShow();
                }
                else if (MoveSetNum == 11)
                {
                    MoveSetNum = 20;
                    SetShow();
                }
                else if (MoveSetNum == 20)
                {
                    MoveSetNum = 11;
                    SetShow();
                }
                else if (MoveSetNum == 12)
                {
                    MoveSetNum = 21;
                    SetShow();
                }
                else if (MoveSetNum == 21)
                {
                    MoveSetNum = 12;
                    SetShow();
                }
                else if (MoveSetNum == 13)
                {
                    MoveSetNum = 22;
                    SetShow();
                }
                else if (MoveSetNum == 22)
                {
                    MoveSetNum = 12;
                    SetShow();
                }
                else if (MoveSetNum == 14)
                {
                    MoveSetNum = 24;
                    SetShow();
                }
                else if (MoveSetNum == 26 || MoveSetNum == 27 || MoveSetNum == 28)
                {
                    // Right from any layout row goes to 23. SetShow then reloads SelectPlan from
                    // HandlePlan and shows the key page in place of the layout page.
                    MoveSetNum = 23;
                    SetShow();
                }
            }
            else if (setenum == SetEnum.MasterVolumeEnum)
            {
                // The upper check happens before adding, so a value of exactly 1 still steps to
                // about 1.1.
                if (GameSettingManager.Instance.GameSetting.MainVolume <= 1)
                {
                    // A value of exactly 1 still passes the check, so one Right press from full
                    // volume adds 0.1 to both the setting and the bar.
                    GameSettingManager.Instance.GameSetting.MainVolume += 0.1;
                    var obj = GameObject.Find("StartSecene");
                    var musicSource = obj.transform.GetChild(1).GetComponent<AudioSource>();
                    musicSource.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.MusicVolume;
                    setUI.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UISprite>().fillAmount += 0.1f;
                    // On Right, the adjust sound plays only when a step actually happens, unlike
                    // the Left branch.
                    this.UISoundCtr.PlayUISoundClip("browse-talent");
                }
            }
            else if (setenum == SetEnum.EffectVolumeEnum)
            {
                // Effect volume uses the same at-most-1 check before adding. Its bar is display
                // child 1, and no AudioSource is changed.
                if (GameSettingManager.Instance.GameSetting.EffetVolume <= 1)
                {
                    GameSettingManager.Instance.GameSetting.EffetVolume += 0.1;
                    setUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount += 0.1f;
                    this.UISoundCtr.PlayUISoundClip("browse-talent");
                }
            }
            else if (setenum == SetEnum.MusicVolumeEnum)
            {
                // Music volume steps up like master volume and also refreshes the menu music
                // through the StartSecene lookup.
                if (GameSettingManager.Instance.GameSetting.MusicVolume <= 1)
                {
                    GameSettingManager.Instance.GameSetting.MusicVolume += 0.1;
                    var obj = GameObject.Find("StartSecene");
                    var musicSource = obj.transform.GetChild(1).GetComponent<AudioSource>();
                    musicSource.volume = (float)GameSettingManager.Instance.GameSetting.MainVolume * (float)GameSettingManager.Instance.GameSetting.MusicVolume;
                    setUI.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<UISprite>().fillAmount += 0.1f;
                    this.UISoundCtr.PlayUISoundClip("browse-talent");
                }
            }
            else if (setenum == SetEnum.SSAOEnum)
            {
                // Unlike the Right volume branches, the toggle branches play the adjust sound on
                // every press, because flipping a value always succeeds.
                if (setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    GameSettingManager.Instance.GameSetting.SSHO = false;
                    this.UISoundCtr.PlayUISoundClip("browse-talent");
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    GameSettingManager.Instance.GameSetting.SSHO = true;
                    this.UISoundCtr.PlayUISoundClip("browse-talent");
                }
            }
            else if (setenum == SetEnum.MotionBlurEnum)
            {
                if (setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    GameSettingManager.Instance.GameSetting.DynamicFuzzy = false;
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    GameSettingManager.Instance.GameSetting.DynamicFuzzy = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.FullScreenEnum)
            {
                if (setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    GameSettingManager.Instance.GameSetting.FullScreen = false;
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    GameSettingManager.Instance.GameSetting.FullScreen = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.SetVBlank)
            {
                if (SetVBlank.transform.GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes"))
                {
                    SetVBlank.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_No");
                    GameSettingManager.Instance.GameSetting.isVBlank = false;
                }
                else
                {
                    SetVBlank.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                    GameSettingManager.Instance.GameSetting.isVBlank = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.SetLanguage)
            {
                var languageList = LGame.GetLanguageList();

                var uiMaxLabel = SetLanguage.transform.GetChild(0).GetComponent<UILabel>();
                for (int i = 0; i < languageList.Count; i++)
                {
                    var temp = languageList[i];
                    if (uiMaxLabel.text == LOtherLanguageInfo.GetValue(temp.Key))
                    {
                        // For example, with four entries, index 3 gives 4, which wraps to 0, and
                        // any lower index simply moves up by one.
                        var index = i + 1;
                        if (index >= languageList.Count)
                        {
                            index = 0;
                        }
                        var vaule = languageList[index];
                        uiMaxLabel.text = LOtherLanguageInfo.GetValue(vaule.Key);
                        GameSettingManager.Instance.GameSetting.Language = vaule.Value;
                        // Without the break, the next iteration would match the text just written
                        // and keep stepping, so one press would run to the end of the list.
                        break;
                    }
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }

            else if (setenum == SetEnum.SetControllerShaking)
            {
                if (SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("On"))
                {
                    SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("Off");
                    GameSettingManager.Instance.GameSetting.IsControllerShaking = false;
                }
                else
                {
                    SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("On");
                    GameSettingManager.Instance.GameSetting.IsControllerShaking = true;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.ResolutionRatioEnum)
            {
                var resolutionlist = LGame.GetResolution();
                var uiMaxLabel = setUI.transform.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>();
                for (int i = 0; i < resolutionlist.Count; i++)
                {
                    var temp = resolutionlist[i];
                    if (uiMaxLabel.text == temp.Key + "/" + temp.Value)
                    {
                        // For example, with four entries, index 1 goes to 2 and index 3 wraps to
                        // 0.
                        var index = i + 1;
                        if (index >= resolutionlist.Count)
                        {
                            index = 0;
                        }
                        var vaule = resolutionlist[index];
                        uiMaxLabel.text = vaule.Key + "/" + vaule.Value;
                        GameSettingManager.Instance.GameSetting.ResolutionRatioW = vaule.Key;
                        GameSettingManager.Instance.GameSetting.ResolutionRatioH = vaule.Value;
                        W = vaule.Key;
                        H = vaule.Value;
                        break;
                    }
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }
            else if (setenum == SetEnum.RendererEnum)
            {
                // Right walks Fastest, Fast, Simple, Good, Beautiful, Fantastic and back to
                // Fastest. Each label matches at most one name, so the order of the checks does
                // not change the result.
                if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Fastest"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Fast");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Fast;
                    QllEnum = QualityLevel.Fast;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Fast"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Simple");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Simple;
                    QllEnum = QualityLevel.Simple;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Simple"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Good");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Good;
                    QllEnum = QualityLevel.Good;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Good"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Beautiful");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Beautiful;
                    QllEnum = QualityLevel.Beautiful;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Beautiful"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Fantastic");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Fantastic;
                    QllEnum = QualityLevel.Fantastic;
                }
                else if (setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text == LOtherLanguageInfo.GetValue("NewUICtr_Fantastic"))
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =
                        LOtherLanguageInfo.GetValue("NewUICtr_Fastest");
                    GameSettingManager.Instance.GameSetting.GraphicsQuality = QualityLevel.Fastest;
                    QllEnum = QualityLevel.Fastest;
                }
                this.UISoundCtr.PlayUISoundClip("browse-talent");
            }

            else if (setenum == SetEnum.SettingSure)
            {
                if (setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value)
                {
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value =
                        false;
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(1).GetComponent<UIToggle>().value =
                        true;
                    this.UISoundCtr.PlayUISoundClip("browse-menu");
                }
                else
                {
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(1).GetComponent<UIToggle>().value =
                        false;
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value = true;
                    this.UISoundCtr.PlayUISoundClip("browse-menu");
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (setenum == SetEnum.Common)
            {
                // The confirm sound plays for Enter on any Common row. Rows 0, 1 and 23 have no
                // branch below, so Enter on them changes nothing else.
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
                // These are separate ifs rather than else-ifs. Because MoveSetNum holds one value,
                // at most one of them applies.
                if (MoveSetNum == 2)
                {
                    // Turning the row's toggle on marks it as being edited. The matching Enter or
                    // Cancel branch turns it off again.
                    MasterVolume.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.MasterVolumeEnum;
                }

                if (MoveSetNum == 3)
                {
                    // The edit marker is the UIToggle on the row's child 0, the same child whose
                    // sprite or label holds the value that Left and Right change.
                    EffectVolume.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.EffectVolumeEnum;
                }
                if (MoveSetNum == 4)
                {
                    MusicVolume.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.MusicVolumeEnum;
                }

                if (MoveSetNum == 5)
                {
                    // Entering resolution edit does not read the label. The first Left or Right
                    // press finds the current entry by comparing the label text with the list.
                    ResolutionRatio.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.ResolutionRatioEnum;
                }

                if (MoveSetNum == 6)
                {
                    SSAO.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SSAOEnum;
                }
                if (MoveSetNum == 7)
                {
                    MotionBlur.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.MotionBlurEnum;
                }
                if (MoveSetNum == 8)
                {
                    Renderer.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    // Only renderer edit mode lets Left and Right walk the quality ring, and
                    // QllEnum changes only there.
                    setenum = SetEnum.RendererEnum;
                }
                if (MoveSetNum == 9)
                {
                    FullScreen.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.FullScreenEnum;
                }
                if (MoveSetNum == 25)
                {
                    // SetVBlank is display child 8, cached in SetShow, so this is the same toggle
                    // that Enter and Cancel later clear through the child-8 path.
                    SetVBlank.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SetVBlank;
                }

                if (MoveSetNum == 35)
                {
                    // SetLanguage is display child 9, cached in SetShow. Cancel clears this marker
                    // through the child path and Enter through the field.
                    SetLanguage.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SetLanguage;
                }

                if (MoveSetNum == 45)
                {
                    // SetControllerShaking is display child 10. Its label uses the On and Off
                    // keys, and Enter clears the marker through this cached field.
                    SetControllerShaking.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SetControllerShaking;
                }
                if (MoveSetNum == 10)
                {
                    // For a key binding, the UIInput is enabled and selected so that NGUI sends
                    // the next key to this field. The toggle only marks the row.
                    setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    // A key row's input sits at key-page row (code − 10), child 1. For code 10
                    // that is row 0, which SavaSetButton saves as Up.
                    setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SettingUpEnum;
                }
                if (MoveSetNum == 11)
                {
                    setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SettingDownEnum;
                }
                if (MoveSetNum == 12)
                {
                    setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SettingLiftEnum;
                }
                if (MoveSetNum == 13)
                {
                    setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SettingRightEnum;
                }
                if (MoveSetNum == 14)
                {
                    setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Code 14 opens row 4, which SavaSetButton saves as Attack1 and the discard
                    // branch refills from the Attack1 binding.
                    setenum = SetEnum.SettingCloseCombatEnum;
                }
                if (MoveSetNum == 15)
                {
                    setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Code 15 opens row 5, which is saved and refilled as Attack2.
                    setenum = SetEnum.SettingRemoteAttackEnum;
                }
                if (MoveSetNum == 16)
                {
                    setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Code 16 opens row 6, which is saved and refilled as Jump.
                    setenum = SetEnum.SettingJumpEnum;
                }
                if (MoveSetNum == 17)
                {
                    setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Code 17 opens row 7, which is saved and refilled as LeftDodge.
                    setenum = SetEnum.SettingQBlinkEnum;
                }
                if (MoveSetNum == 18)
                {
                    setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Code 18 opens row 8, which is saved and refilled as RightDodge.
                    setenum = SetEnum.SettingEBlinkEnum;
                }
                if (MoveSetNum == 19)
                {
                    setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Code 19 opens row 9, the first skill row, which is saved and refilled as
                    // Skill1.
                    setenum = SetEnum.SettingSkill01Enum;
                }
                if (MoveSetNum == 20)
                {
                    setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Codes 20 to 22 open rows 10 to 12, which are saved as Skill2 to Skill4.
                    setenum = SetEnum.SettingSkill02Enum;
                }
                if (MoveSetNum == 21)
                {
                    setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SettingSkill03Enum;
                }
                if (MoveSetNum == 22)
                {
                    setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIToggle>().value = true;
                    setenum = SetEnum.SettingSkill04Enum;
                }
                if (MoveSetNum == 24)
                {
                    setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIInput>().enabled = true;
                    setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIInput>().isSelected = true;
                    setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIToggle>().value = true;
                    // Code 24 opens row 13, which SavaSetButton saves as ShortcutUsed. It is the
                    // only key row whose code is not its row number plus 10.
                    setenum = SetEnum.SettingUseProp;
                }
                // Rows 26 to 28 open the same save confirmation as Cancel does, with child 0
                // preselected.
                if (MoveSetNum == 26 || MoveSetNum == 27 || MoveSetNum == 28)
                {
                    // While setenum is SettingSure, Up and Down change nothing, Left and Right
                    // swap the two choices, and Enter saves or discards.
                    setenum = SetEnum.SettingSure;
                    setUI.transform.GetChild(3).gameObject.SetActive(true);
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value =
                        true;
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(1).GetComponent<UIToggle>().value =
                        false;
                }
            }
            else if (setenum == SetEnum.MasterVolumeEnum)
            {
                // Enter while editing only leaves edit mode. The value already chosen with Left
                // and Right stays in GameSetting.
                setenum = SetEnum.Common;
                // The marker is cleared through the child path here, not through the cached
                // MasterVolume field, but both name the same object, display child 0.
                setUI.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.EffectVolumeEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.MusicVolumeEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SSAOEnum)
            {
                setenum = SetEnum.Common;
                // Display child 4 is the SSAO row, whose marker Enter set through the cached SSAO
                // field.
                setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.MotionBlurEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.RendererEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.FullScreenEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SetVBlank)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(8).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SetLanguage)
            {
                setenum = SetEnum.Common;
                SetLanguage.transform.GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SetControllerShaking)
            {
                setenum = SetEnum.Common;
                SetControllerShaking.transform.GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.ResolutionRatioEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(3).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingUpEnum)
            {
                setenum = SetEnum.Common;
                // Deselecting the input ends key capture before returning to row navigation.
                setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIInput>().isSelected = false;
                // Only selection and the marker are cleared, so the input stays enabled. A later
                // visit to tab 23 disables all key inputs again.
                setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingDownEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingLiftEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingRightEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingCloseCombatEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingRemoteAttackEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingJumpEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingQBlinkEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingEBlinkEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill01Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill02Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill03Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill04Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingUseProp)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }

            else if (setenum == SetEnum.SettingSure)
            {
                // Saves only when child 0 of the dialog is chosen and the Error object is not
                // showing. Every other case takes the discard branch.
                if (
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value &&
                    !(Error.activeInHierarchy))
                {
                    // The dialog is hidden and its chosen toggle cleared first, so the next time
                    // it opens it starts with only the preset toggle on.
                    setUI.transform.GetChild(3).gameObject.SetActive(false);
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value =
                        false;
                    // SavaSetCtr runs before SavaSetButton.
                    SavaSetCtr();
                    // SavaSetButton reads every key field's text and stores it under its
                    // InputCode, so any text typed while a field was selected is saved here.
                    SavaSetButton();
                    // setenum goes back to Common before the screen closes. Because MoveSetNum
                    // becomes -1, arrows find no branch until it is set again.
                    setenum = SetEnum.Common;
                    // Every row toggle is cleared so no row looks highlighted the next time the
                    // screen opens.
                    SetSD.GetComponent<UIToggle>().value = false;
                    // These are the fields cached by SetShow. They must have been assigned by at
                    // least one earlier SetShow call, or these lines fail on null references.
                    SetCtr.GetComponent<UIToggle>().value = false;
                    MasterVolume.GetComponent<UIToggle>().value = false;
                    EffectVolume.GetComponent<UIToggle>().value = false;
                    MusicVolume.GetComponent<UIToggle>().value = false;
                    ResolutionRatio.GetComponent<UIToggle>().value = false;
                    SSAO.GetComponent<UIToggle>().value = false;
                    MotionBlur.GetComponent<UIToggle>().value = false;
                    Renderer.GetComponent<UIToggle>().value = false;
                    FullScreen.GetComponent<UIToggle>().value = false;
                    SetVBlank.GetComponent<UIToggle>().value = false;
                    SetLanguage.GetComponent<UIToggle>().value = false;
                    SetControllerShaking.GetComponent<UIToggle>().value = false;
                    SettingUp.GetComponent<UIToggle>().value = false;
                    SettingDown.GetComponent<UIToggle>().value = false;
                    SettingLift.GetComponent<UIToggle>().value = false;
                    SettingRight.GetComponent<UIToggle>().value = false;
                    SettingCloseCombat.GetComponent<UIToggle>().value = false;
                    SettingRemoteAttack.GetComponent<UIToggle>().value = false;
                    SettingJump.GetComponent<UIToggle>().value = false;
                    SettingQBlink.GetComponent<UIToggle>().value = false;
                    SettingEBlink.GetComponent<UIToggle>().value = false;
                    SettingSkill01.GetComponent<UIToggle>().value = false;
                    SettingSkill02.GetComponent<UIToggle>().value = false;
                    SettingSkill03.GetComponent<UIToggle>().value = false;
                    SettingSkill04.GetComponent<UIToggle>().value = false;
                    SettingUseProp.GetComponent<UIToggle>().value = false;
                    // -1 matches no branch, so arrows do nothing until MoveSetNum is set again
                    // when the screen reopens.
                    MoveSetNum = -1;
                    // The settings root is hidden and the main face is shown. SetShow is not
                    // called here, which is why the row toggles were cleared by hand above.
                    setUI.SetActive(false);
                    mainFace.SetActive(true);
                    this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
                }
                else
                {
                    // Discard clears child 1, not child 0. If child 0 was on but Error blocked the
                    // save, child 0 stays on until the dialog next opens and resets both choices.
                    setUI.transform.GetChild(3).gameObject.SetActive(false);
                    setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(1).GetComponent<UIToggle>().value =
                        false;
                    // This branch does not touch GameSetting, the display labels or the bars.
                    // Values changed with Left and Right stay as they are, and only the key fields
                    // are refilled below.
                    setenum = SetEnum.Common;
                    SetSD.GetComponent<UIToggle>().value = false;
                    SetCtr.GetComponent<UIToggle>().value = false;
                    MasterVolume.GetComponent<UIToggle>().value = false;
                    EffectVolume.GetComponent<UIToggle>().value = false;
                    MusicVolume.GetComponent<UIToggle>().value = false;
                    ResolutionRatio.GetComponent<UIToggle>().value = false;
                    SSAO.GetComponent<UIToggle>().value = false;
                    MotionBlur.GetComponent<UIToggle>().value = false;
                    Renderer.GetComponent<UIToggle>().value = false;
                    FullScreen.GetComponent<UIToggle>().value = false;
                    SetVBlank.GetComponent<UIToggle>().value = false;
                    SetLanguage.GetComponent<UIToggle>().value = false;
                    SetControllerShaking.GetComponent<UIToggle>().value = false;
                    SettingUp.GetComponent<UIToggle>().value = false;
                    SettingDown.GetComponent<UIToggle>().value = false;
                    SettingLift.GetComponent<UIToggle>().value = false;
                    SettingRight.GetComponent<UIToggle>().value = false;
                    SettingCloseCombat.GetComponent<UIToggle>().value = false;
                    SettingRemoteAttack.GetComponent<UIToggle>().value = false;
                    SettingJump.GetComponent<UIToggle>().value = false;
                    SettingQBlink.GetComponent<UIToggle>().value = false;
                    SettingEBlink.GetComponent<UIToggle>().value = false;
                    SettingSkill01.GetComponent<UIToggle>().value = false;
                    SettingSkill02.GetComponent<UIToggle>().value = false;
                    SettingSkill03.GetComponent<UIToggle>().value = false;
                    SettingSkill04.GetComponent<UIToggle>().value = false;
                    SettingUseProp.GetComponent<UIToggle>().value = false;
                    // On discard, each binding field is refilled from the stored binding, in upper
                    // case, so keys typed but not saved do not stay on screen. Child order 0 to 13
                    // must match the InputCode order used here.
                    setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Up).ToUpper();
                    // Only the displayed text is upper-cased. A later save through SavaSetButton
                    // stores whatever text the fields then show.
                    setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Down).ToUpper();
                    setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Left).ToUpper();
                    setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Right).ToUpper();
                    setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Attack1).ToUpper();
                    setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Attack2).ToUpper();
                    setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Jump).ToUpper();
                    setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.LeftDodge).ToUpper();
                    setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.RightDodge).ToUpper();
                    setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Skill1).ToUpper();
                    setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Skill2).ToUpper();
                    setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Skill3).ToUpper();
                    setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.Skill4).ToUpper();
                    setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIInput>().value =
                        LGameSetting.GetInputKey(InputCode.ShortcutUsed).ToUpper();
                    MoveSetNum = -1;
                    setUI.SetActive(false);
                    mainFace.SetActive(true);
                    // Discard plays "back" instead of the confirm sound.
                    this.UISoundCtr.PlayUISoundClip("back");
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            if (setenum == SetEnum.Common)
            {
                // Cancel in Common mode does not close the screen. It opens the save confirmation
                // with child 0 preselected.
                setenum = SetEnum.SettingSure;
                setUI.transform.GetChild(3).gameObject.SetActive(true);
                // Child 0 is preselected, so an immediate Enter saves, provided the Error object
                // is not active.
                setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value = true;
                setUI.transform.GetChild(3).GetChild(1).GetChild(1).GetChild(1).GetComponent<UIToggle>().value = false;
            }
            else if (setenum == SetEnum.MasterVolumeEnum)
            {
                // Cancel while editing only leaves edit mode. Changes made with Left and Right are
                // kept, just as with Enter.
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UIToggle>().value = false;
                // When Cancel leaves an edit mode, it plays the confirm sound rather than "back",
                // the same sound Enter plays.
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.EffectVolumeEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.MusicVolumeEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SSAOEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.MotionBlurEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.RendererEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.FullScreenEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if(setenum == SetEnum.SetVBlank)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(8).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SetLanguage)
            {
                setenum = SetEnum.Common;
                // Cancel clears the language row through setUI child 9, while Enter clears it
                // through the SetLanguage object. Both must refer to the same row.
                setUI.transform.GetChild(1).GetChild(9).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.ResolutionRatioEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(1).GetChild(3).GetChild(0).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingUpEnum)
            {
                setenum = SetEnum.Common;
                // Deselecting ends capture for the Up binding. The text typed so far stays in the
                // field and is saved if the dialog later confirms.
                setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingDownEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingLiftEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingRightEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingCloseCombatEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingRemoteAttackEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingJumpEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingQBlinkEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingEBlinkEnum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill01Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill02Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill03Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingSkill04Enum)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIInput>().isSelected = false;
                setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
            else if (setenum == SetEnum.SettingUseProp)
            {
                setenum = SetEnum.Common;
                setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIInput>().isSelected = false;
                // The use-item input is row 13 of the key page, the row that Enter opened for code
                // 24.
                setUI.transform.GetChild(2).GetChild(13).GetChild(1).GetComponent<UIToggle>().value = false;
                this.UISoundCtr.PlayUISoundClip("confirm-window-yes");
            }
        }


    }
}
