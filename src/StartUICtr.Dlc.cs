/*
 * Drives part of the start screen's menus: the fading "press any key" prompt, the scrolling list
 * of extra levels, and the first-time control-scheme panel. DlcMoveCtr and FirstSettingCtr each
 * react only to keys reported as pressed down at the moment of the call, and they change shared
 * fields such as SelectDlcNum, UpDlcNum, SelectDlcGateNum, IsSelectDLC and startChangeSence.
 * OpenDLCPanel builds or recolours the rows under DlcGrid, and DlcMoveCtr then moves the selection
 * across those rows. Both decide whether a level is open by asking IsPassDlc, which reads
 * PassDlcList on the OtherStatusManager singleton.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Lemon;
using System;
using Assets.Scripts.Model.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model;
using System.Collections.Generic;
using Assets.Scripts.Model.DAL;

public partial class StartUICtr : MonoBehaviour
{
    public void StartCtrBoolChange()
    {
        StartCtrBool = false;
    }

    public void AnyKeyStart()
    {
        AnyKeyBool = false;
        // The old TweenAlpha is removed with DestroyImmediate, not Destroy, so it is gone before
        // AddComponent runs. The GetComponent calls below then find the fresh component, which
        // restarts from alpha 1 with these settings.
        DestroyImmediate(AnyKeyStartObj.GetComponent<TweenAlpha>());
        AnyKeyStartObj.AddComponent<TweenAlpha>();
        AnyKeyStartObj.GetComponent<TweenAlpha>().duration = 1.5f;
        AnyKeyStartObj.GetComponent<TweenAlpha>().from = 1;
        AnyKeyStartObj.GetComponent<TweenAlpha>().to = 0;
        // PingPong keeps the prompt fading 1 to 0 and back again, taking 1.5 seconds each way,
        // until the component is replaced.
        AnyKeyStartObj.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
        AnyKeyStartObj.GetComponent<TweenAlpha>().enabled = true;
    }

    public void DlcMoveCtr()
    {
        var Scrollbar = (UIScrollBar)DlcGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar;
        // The list shows 12 rows, so the bar is sized by the rows hidden beyond them. With 20 rows
        // the size is 1/8 = 0.125, which the next line raises to the 0.15 minimum.
        Scrollbar.barSize = 1.0f / (DlcGrid.transform.childCount - 12);
        Scrollbar.barSize = Mathf.Max(0.15f, Scrollbar.barSize);
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            // UpDlcNum holds the index where a run of upward moves began, and 0 means no run is
            // recorded. Any Down press clears it.
            if(UpDlcNum == 0)
            {
                UpDlcNum = SelectDlcNum;
            }
            SelectDlcNum -= 1;

            // Moving up from the first row wraps to the last row, scrolls to the bottom, and
            // starts a new upward run from there.
            if (SelectDlcNum < 0)
            {
                SelectDlcNum = DlcGrid.transform.childCount - 1;
                Scrollbar.value = 1.0f;
                UpDlcNum = SelectDlcNum;
            }
            else
            {
                // The view scrolls up only after the selection has climbed 12 or more rows from
                // where the run began. For example, starting at row 20, the press that reaches row
                // 8 moves the bar back by one step.
                if(UpDlcNum - SelectDlcNum >= 12)
                {
                    Scrollbar.value -= 1.0f / (DlcGrid.transform.childCount - 12);
                }
            }

            this.UISoundCtr.PlayUISoundClip("browse-menu", 0.0f, "SoundClips/UISoundClips/");
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            UpDlcNum = 0;
            SelectDlcNum += 1;

            // Moving down from the last row wraps to row 0. The branch below then sets the scroll
            // value back to the top.
            if (SelectDlcNum == DlcGrid.transform.childCount)
            {
                SelectDlcNum = 0;
            }

            // Rows 12 and beyond lie below the visible window, so each press there scrolls down by
            // one step of 1/(rows − 12). With 20 rows that step is 0.125.
            if (SelectDlcNum >= 12)
            {
                Scrollbar.value += 1.0f / (DlcGrid.transform.childCount - 12);
            }
            else
            {
                Scrollbar.value = 0.0f;
            }

            this.UISoundCtr.PlayUISoundClip("browse-menu", 0.0f, "SoundClips/UISoundClips/");
        }

        // Only the selected row's toggle is left on. SelectDlcGateNum takes that row label's
        // object name, which OpenDLCPanel sets to the 1-based level number as text.
        for (int i = 0; i < DlcGrid.transform.childCount; i++)
        {
            if (i == SelectDlcNum)
            {
                SelectDlcGateNum = DlcGrid.transform.GetChild(i).GetComponentInChildren<UILabel>().gameObject.name;
                DlcGrid.transform.GetChild(i).GetComponent<UIToggle>().value = true;
            }
            else
            {
                DlcGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
            }
        }

        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            DlcFace.SetActive(false);
            mainFace.SetActive(true);
            // The panel's fade is rewound so that it plays again the next time the panel is shown.
            DlcFace.GetComponent<TweenAlpha>().ResetToBeginning();
            this.UISoundCtr.PlayUISoundClip("back", 0.0f, "SoundClips/UISoundClips/");
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            // Levels can be entered up to one past the number already cleared, or when IsPassDlc
            // opens them. With 3 cleared, indices 0 through 3 (levels 1–4) are allowed.
            int PassDLCCount = SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList.Count + 1;
            if(SelectDlcNum < PassDLCCount || IsPassDlc(SelectDlcNum + 1))
            {
                // The level screen is not opened here. IsSelectDLC is raised and the loading face
                // is shown with the fade on its third child restarted.
                IsSelectDLC = true;
                DlcFace.SetActive(false);
                loadFace.transform.GetChild(2).GetComponent<TweenAlpha>().ResetToBeginning();
                loadFace.transform.GetChild(2).GetComponent<TweenAlpha>().enabled = true;
                loadFace.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Coroutine that waits 0.3 seconds, then enters the named stage at the world origin, passing
    /// statusID and false to LMapStatus.EnterGate.
    /// </summary>
    IEnumerator LoadGate(string stageName,string statusID)
    {
        yield return new WaitForSeconds(0.3f);
        LMapStatus.EnterGate(stageName, Vector3.zero, statusID,false);
    }

    /// <summary>
    /// levelNum is 1-based. An entry matches when its last '_'-separated part equals the number, so
    /// "Map_DLCLevel_10_50" splits to a last part of "50" and opens level 50. An empty PassDlcList
    /// still opens level 1 through the check below.
    /// </summary>
    bool IsPassDlc(int levelNum)
    {
        bool IsPass = false;
        foreach(string str in SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList)
        {
            string[] strs = str.Split('_');

            if (strs[strs.Length - 1] == string.Empty + levelNum)
            {
                IsPass = true;
                break;
            }
        }

        // The level just after the count of cleared entries is always open. With 3 entries, level
        // 4 passes even if no entry ends in "_4".
        if(!IsPass && levelNum == SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList.Count + 1)
        {
            IsPass = true;
        }

        return IsPass;
    }

    /// <summary>
    /// Makes sure the level list has enough rows, and colours each label white when IsPassDlc opens
    /// that level or grey when it does not.
    /// </summary>
    public void OpenDLCPanel()
    {
        Color UnSelectColor = new Color(158.0f / 255, 158.0f / 255, 158.0f / 255, 1);

        // One row more than the cleared count, but never fewer than 12. The entry checked below
        // raises the count to 50.
        int generateCount = SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList.Count + 1; ;
        if (generateCount < 12)
        {
            generateCount = 12;
        }

        if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList.Contains("Map_DLCLevel_10_50"))
        {
            generateCount = 50;
        }

        int dlcGidCount = DlcGrid.transform.childCount;

        // Rows that already exist are only recoloured, so calling this again never removes rows;
        // it only appends rows up to generateCount.
        for (int i = 0; i < dlcGidCount; i++)
        {
            if (IsPassDlc(i + 1))
            {
                DlcGrid.transform.GetChild(i).GetComponentInChildren<UILabel>().color = Color.white;
            }
            else
            {
                DlcGrid.transform.GetChild(i).GetComponentInChildren<UILabel>().color = UnSelectColor;
            }
        }

        if (dlcGidCount < generateCount)
        {
            for (int i = dlcGidCount; i < generateCount; i++)
            {
                var dlcItem = Instantiate(GameResource.Load("Prefabs/UI/DLCItem")) as GameObject;
                // The default label text is replaced below when the language is EN. Row i shows
                // number i + 1.
                dlcItem.GetComponentInChildren<UILabel>().text = "关卡" + (1 + i);

                if(LGame.CurrentLanguage == "EN")
                {
                    dlcItem.GetComponentInChildren<UILabel>().text = "Nível " + (1 + i);
                }

                // The label's object name carries the bare level number. DlcMoveCtr copies it into
                // SelectDlcGateNum.
                dlcItem.GetComponentInChildren<UILabel>().gameObject.name = string.Empty + (1 + i);
                if (IsPassDlc(i + 1))
                {
                    dlcItem.GetComponentInChildren<UILabel>().color = Color.white;
                }
                else
                {
                    dlcItem.GetComponentInChildren<UILabel>().color = UnSelectColor;
                }
                dlcItem.name = "DLCItem" + (1 + i);
                dlcItem.transform.parent = DlcGrid.transform;
                // Each row sits 40 units below the one before it, so row 3 is at y = −120.
                dlcItem.transform.localPosition = new Vector3(0, (-40) * i, 0);
                dlcItem.transform.localScale = Vector3.one;

                if(i == SelectDlcNum)
                {
                    dlcItem.GetComponent<UIToggle>().value = true;
                }
                else
                {
                    dlcItem.GetComponent<UIToggle>().value = false;
                }
            }
        }

        var Scrollbar = (UIScrollBar)DlcGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar;
        // The scroll position is reset to the top only when the first row is selected, so any
        // other selection keeps its position.
        if (SelectDlcNum == 0)
        {
            Scrollbar.value = 0;
        }
    }

    /// <summary>
    /// Spells a number from 0 to 999 in words, choosing the word set by LGame.CurrentLanguage. For
    /// 345, hundred = 3, ten = 4 and one = 5, and the EN result is "THREE HUNDRED FORTY FIVE". For
    /// 0 every part is skipped, giving an empty string.
    /// </summary>
    string NumToString(int num)
    {
        string result = string.Empty;
        string[] hundreds = null;
        string[] tens = null;
        string[] tens1 = null;
        string hunStr = null;

        if (LGame.CurrentLanguage == "CH")
        {
            hundreds = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九" };
            tens = new string[] { "十", "二十", "三十", "四十", "五十", "六十", "七十", "八十", "九十" };
            hunStr = "百";
        }
        else
        {
            hundreds = new string[] { "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };
            tens = new string[] { "TEN", "ELEVEN", "TWELF", "THIRTEEN", "FOURTEEN", "FIFTEEN", "SIXTEEN", "SEVETEEN", "EIGHTEEN", "NIGHTEEN" };
            tens1 = new string[] { "TWENTY", "THRITY", "FORTY", "FIFTY", "SIXTY", "SEVENTY", "EIGHTY", "NINETY" };
            hunStr = "HUNDRED";
        }

        // Every digit above the hundreds is dropped by the division, since the hundreds word list
        // holds only nine entries.
        int hundred = num / 100;
        int ten = (num % 100) / 10;
        int one = (num % 100) % 10;

        if (hundred > 0)
        {
            if(LGame.CurrentLanguage == "EN")
            {
                result = hundreds[hundred - 1] + " " + hunStr;
            }
            else
            {
                result = hundreds[hundred - 1] + hunStr;
            }
        }

        bool noOne = true;
        if(ten > 0)
        {
            if(LGame.CurrentLanguage == "EN")
            {
                // In English, numbers from 10 to 19 have their own words indexed by the ones
                // digit, so 13 gives tens[3]. noOne is cleared so that the ones digit is not added
                // a second time.
                if (ten < 2)
                {
                    result = result + " " + tens[one];
                    noOne = false;
                }
                else
                {
                    result = result + " " + tens1[ten-2];
                }
            }
            else
            {
                result = result + string.Empty + tens[ten - 1];
            }
        }

        if(one > 0)
        {
            if (noOne)
            {
                if(LGame.CurrentLanguage == "EN")
                {
                    result = result + " " + hundreds[one - 1];
                }
                else
                {
                    result = result + string.Empty + hundreds[one - 1];
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Runs the control-scheme panel together with its confirm dialog. While the dialog is open, Up
    /// and Down are ignored and Left and Right switch between the dialog's two toggles.
    /// </summary>
    void FirstSettingCtr()
    {
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            // Cancel closes the dialog first. Only when the dialog is already closed does it leave
            // the panel and return to NewGameSelectJieMian.
            if (FirstSettingComfirm.activeInHierarchy)
            {
                FirstSettingComfirm.SetActive(false);
            }
            else if (FirstSettingPanel.activeInHierarchy)
            {
                FirstSettingPanel.SetActive(false);
                NewGameSelectJieMian.SetActive(true);
            }
            this.UISoundCtr.PlayUISoundClip("back", 0.0f, "SoundClips/UISoundClips/");
        }

        if (FirstSettingComfirm.activeInHierarchy)
        {
            if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down) ||
                    InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
            {
                if (FirstSettingComfirm.transform.GetChild(1).GetChild(0).GetComponent<UIToggle>().value)
                {
                    FirstSettingComfirm.transform.GetChild(1).GetChild(0).GetComponent<UIToggle>().value = false;
                    FirstSettingComfirm.transform.GetChild(1).GetChild(1).GetComponent<UIToggle>().value = true;
                }
                else
                {
                    FirstSettingComfirm.transform.GetChild(1).GetChild(0).GetComponent<UIToggle>().value = true;
                    FirstSettingComfirm.transform.GetChild(1).GetChild(1).GetComponent<UIToggle>().value = false;
                }

                this.UISoundCtr.PlayUISoundClip("browse-menu", 0.0f, "SoundClips/UISoundClips/");
            }
        }

        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            // Returning here also skips the Enter handling below for this call.
            if (FirstSettingComfirm.activeInHierarchy)
            {
                return;
            }

            // The three scheme toggles are children 2, 3 and 4 of the panel's third child, and
            // child 0 is a sprite named for the chosen scheme. Moving down wraps from 2 to 0, and
            // the sprite suffix follows the new index: leaving index 1 selects child 4 and
            // "HandlePlan_2". If no toggle is on, only the sound plays.
            for (int i = 0; i < 3; i++)
            {
                GameObject Toggle = FirstSettingPanel.transform.GetChild(2).GetChild(i + 2).gameObject;

                if (Toggle.GetComponent<UIToggle>().value)
                {
                    Toggle.GetComponent<UIToggle>().value = false;

                    if (i == 2)
                    {
                        Toggle = FirstSettingPanel.transform.GetChild(2).GetChild(2).gameObject;
                        FirstSettingPanel.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "HandlePlan_0";
                    }
                    else
                    {
                        Toggle = FirstSettingPanel.transform.GetChild(2).GetChild(i + 3).gameObject;
                        FirstSettingPanel.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "HandlePlan_" + (i + 1);
                    }

                    Toggle.GetComponent<UIToggle>().value = true;
                    break;
                }
            }

            this.UISoundCtr.PlayUISoundClip("browse-menu", 0.0f, "SoundClips/UISoundClips/");
        }

        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            if (FirstSettingComfirm.activeInHierarchy)
            {
                return;
            }

            // Moving up is the mirror of the loop above. Leaving index 0 wraps to child 4 and
            // "HandlePlan_2", while leaving index 1 selects child 2 and "HandlePlan_0".
            for (int i = 0; i < 3; i++)
            {
                GameObject Toggle = FirstSettingPanel.transform.GetChild(2).GetChild(i + 2).gameObject;

                if (Toggle.GetComponent<UIToggle>().value)
                {
                    Toggle.GetComponent<UIToggle>().value = false;

                    if (i == 0)
                    {
                        Toggle = FirstSettingPanel.transform.GetChild(2).GetChild(4).gameObject;
                        FirstSettingPanel.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "HandlePlan_2";
                    }
                    else
                    {
                        Toggle = FirstSettingPanel.transform.GetChild(2).GetChild(i + 1).gameObject;
                        FirstSettingPanel.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "HandlePlan_" + (i - 1);
                    }

                    Toggle.GetComponent<UIToggle>().value = true;
                    break;
                }
            }

            this.UISoundCtr.PlayUISoundClip("browse-menu", 0.0f, "SoundClips/UISoundClips/");
        }

        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (FirstSettingComfirm.activeInHierarchy)
            {
                // Saving happens only when the dialog's first toggle is on. Any other choice just
                // closes the dialog.
                if (FirstSettingComfirm.transform.GetChild(1).GetChild(0).GetComponent<UIToggle>().value)
                {
                    string HandlePlanStr = FirstSettingPanel.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName;
                    // The scheme number is read back from the sprite name, so "HandlePlan_2" gives
                    // 2. This relies on the sprite names set by the Up and Down handlers.
                    int HandlePlanNumber = int.Parse(HandlePlanStr.Split('_')[1]);

                    SingletonBase<OtherStatusManager>.Instance.OtherStatus.isFirstSetting = true;
                    LGameSetting.SetHandlePlan(HandlePlanNumber);

                    // The scene change is not started here. startChangeSence is raised after
                    // isFirstSetting is marked true and the scheme is stored.
                    startChangeSence = true;
                    this.UISoundCtr.PlayUISoundClip("Gamestart", 0.0f, "SoundClips/UISoundClips/");
                }
                else
                {
                    FirstSettingComfirm.SetActive(false);
                    this.UISoundCtr.PlayUISoundClip("browse-menu", 0.0f, "SoundClips/UISoundClips/");
                }
            }
            else
            {
                this.UISoundCtr.PlayUISoundClip("browse-menu", 0.0f, "SoundClips/UISoundClips/");

                FirstSettingComfirm.SetActive(true);

                // The dialog always opens with its first toggle selected.
                FirstSettingComfirm.transform.GetChild(1).GetChild(0).GetComponent<UIToggle>().value = true;
                FirstSettingComfirm.transform.GetChild(1).GetChild(1).GetComponent<UIToggle>().value = false;
            }
        }
    }
}
