/*
 * Runs the start menu each frame. It flags a language mismatch, waits for one key press, then
 * passes input to the first open panel in a fixed order: confirm, DLC, load, new-game select,
 * first setting, main, settings. It also counts down the new-game scene change, which blacks out
 * the screen and loads the opening scene. It keeps the DLC level list filled and tinted by pass
 * status. LateUpdate copies whether the new-game confirmation is active into a flag once Update
 * has finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json;
using Lemon;


using XInputDotNetPure;


public partial class StartUICtr : MonoBehaviour {

    void Update()
    {
        // The third child of SetLanguage is the notice label, shown only while the saved language
        // setting differs from the language currently in use.
        Transform NotificationLabel = SetLanguage.transform.GetChild(2);
        if (LGame.CurrentRealLanguage != SingletonBase<GameSettingManager>.Instance.GameSetting.Language)
        {
            NotificationLabel.GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("ChangeLanguageMsg");
            NotificationLabel.gameObject.SetActive(true);
        }
        else
        {
            NotificationLabel.gameObject.SetActive(false);
        }

        NewGameChooseJC();

        if (EnterGateBool)
        {
            // The counter adds RealTime.deltaTime; the flag clears once the total passes 5
            // seconds, and the counter itself is not reset here.
            EnterGateTime += RealTime.deltaTime;
            if (EnterGateTime > 5)
            {
                EnterGateBool = false;
            }
        }

        // While AnyKeyBool is set, the rest of Update is skipped, including panel input and DLC
        // list upkeep.
        if (AnyKeyBool)
        {
            return ;
        }
        else
        {
            // AnyKeyBoolUseOne lets only the first key press start the main face fade and hide the
            // prompt.
            if (  Input.anyKeyDown && AnyKeyBoolUseOne)
            {
                AnyKeyBoolUseOne = false;
                mainFace.GetComponent<TweenAlpha>().enabled = true;
                AnyKeyStartObj.SetActive(false);
            }
        }

        if (StartCtrBool)
        {
            return;
        }

        if (NoPoint && number == 1)
        {
            number = 2;
        }
        if (confirmFace.activeInHierarchy)
        {
            Confirm();
        }
        else if (DlcFace.activeInHierarchy)
        {
            DlcMoveCtr();
        }
        else if (loadFace.activeInHierarchy)
        {
            gameObject.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "MIFBlackPicture";
            // While the load panel's fade tween runs, this return skips everything below it,
            // including panel routing, the scene countdown and the DLC list.
            if (loadFace.transform.GetChild(2).GetComponent<TweenAlpha>().enabled)
            {
                return;
            }
            // Cancel goes back to the DLC panel if the load screen was reached from DLC selection,
            // otherwise to the main face.
            if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
            {
                if (IsSelectDLC)
                {
                    IsSelectDLC = false;
                    DlcFace.SetActive(true);
                    OpenDLCPanel();
                }
                else
                {
                    mainFace.SetActive(true);
                }
                loadFace.SetActive(false);
                UISoundCtr.PlayUISoundClip("back", 0f, "SoundClips/UISoundClips/");

            }
            // Enter is handled only while neither confirm toggle is on, so it does not act again
            // while the dialog is open.
            if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down) && !yesobj.GetComponent<UIToggle>().value && !noobj.GetComponent<UIToggle>().value)
            {
                GameObject SelecthterObj = null;
                // The toggled slot counts as used when any of its children 3 to 5 has label text;
                // an empty slot plays the invalid sound and returns. If no slot is toggled, the
                // loop ends on the last child, which then opens the dialog unchecked.
                for (int i = 0; i < LoadGameGrid.transform.childCount; i++)
                {
                    SelecthterObj = LoadGameGrid.transform.GetChild(i).gameObject;
                    if (SelecthterObj.GetComponent<UIToggle>().value)
                    {
                        if (!string.IsNullOrEmpty(SelecthterObj.transform.GetChild(3).GetComponent<UILabel>().text) ||
                            !string.IsNullOrEmpty(SelecthterObj.transform.GetChild(4).GetComponent<UILabel>().text) ||
                            !string.IsNullOrEmpty(SelecthterObj.transform.GetChild(5).GetComponent<UILabel>().text)
                            )
                        {
                            break;
                        }
                        else
                        {

                            UISoundCtr.PlayUISoundClip("UI_Click-invalid", 0f, "SoundClips/UISoundClips/");
                            return;
                        }
                    }
                }

                // The dialog is placed at the chosen slot, with Yes preselected.
                confirmFace.transform.position = SelecthterObj.transform.position;
                confirmFace.SetActive(true);
                yesobj.GetComponent<UIToggle>().value = true;
                noobj.GetComponent<UIToggle>().value = false;

                UISoundCtr.PlayUISoundClip("confirm", 0f, "SoundClips/UISoundClips/");
            }
        }
        else if (!loadFace.activeInHierarchy)
        {
            gameObject.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "DHbiankuangChange";
        }


        // New-game select only takes input while ChangeTime is at least 0.8. The countdown below
        // lowers ChangeTime, so this input stops soon after the change starts. The main interface
        // ignores the first ten frames after StartFrameCount.
        if (NewGameSelectJieMian.activeInHierarchy && ChangeTime >= 0.8f)
        {
            NewGameSelect();
        }
        else if (FirstSettingPanel.activeInHierarchy)
        {
            FirstSettingCtr();
        }
        else if(mainFace.activeInHierarchy && !confirmFace.activeInHierarchy && Time.frameCount - StartFrameCount >10)
        {
            MainInterface();   
        }
        else if (loadFace.activeInHierarchy && !yesobj.GetComponent<UIToggle>().value && !noobj.GetComponent<UIToggle>().value)
        { //在加载界面，而且  确认选择 界面没出现。
            LoadGameFace();
        }
        else if (setUI.activeInHierarchy)
        {//设置界面
            SetMoveCtr();
            gameObject.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "MIFBlackPicture";
        }
        else
        {
            gameObject.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().spriteName = "DHbiankuangChange";
        }



        if (startChangeSence)
        {
            ChangeTime -= Time.deltaTime;
            // When the countdown reaches 0, the screen goes black and NewGame is invoked by name
            // after 1.1 seconds, so renaming that method breaks the call.
            if (ChangeTime <= 0)
            {
                startChangeSence = false;
                SkillEventsAct.BlackScreen(20, null, true, true, true, null, true, string.Empty, false);
                Invoke("NewGame", 1.1f);
            }
        }

        // The target count is the passed count plus one, raised to at least 12. For example, 3
        // passed gives 12 and 15 passed gives 16. If that one level is present, the count is 50
        // regardless.
        int AllDlcNum = SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList.Count + 1;
        if (AllDlcNum < 12)
        {
            AllDlcNum = 12;
        } //默认12个

        if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList.Contains("Map_DLCLevel_10_50"))
        {
            AllDlcNum = 50;
        }

        int entryCount = DlcGrid.transform.childCount;
        float liangdu = 0.61960785f;
        Color DefuClor = new Color(liangdu, liangdu, liangdu,1);
        // Every existing entry is recoloured each frame: entry i stands for level i+1, white if
        // passed, grey otherwise.
        for (int i = 0; i < entryCount; i++)
        {
            if (IsPassDlc(i+1))
            {
                DlcGrid.transform.GetChild(i).GetComponentInChildren<UILabel>().color = Color.white;
            }
            else
            {
                DlcGrid.transform.GetChild(i).GetComponentInChildren<UILabel>().color = DefuClor;
            }
        }

        // Missing entries are only appended, never removed. Each is stacked 40 units lower than
        // the previous one, and its label object is named with the level number.
        if (entryCount < AllDlcNum)
        {
            GameObject obj = null;
            //生成
            for (int i = entryCount; i < AllDlcNum; i++)
            {
                obj = Instantiate(GameResource.Load("Prefabs/UI/DLCItem")) as GameObject;
                obj.GetComponentInChildren<UILabel>().text = "关卡" + (1 + i);
                if (LGame.CurrentLanguage == "EN")
                {
                    obj.GetComponentInChildren<UILabel>().text = "Nível " + (1 + i);
                }
                obj.GetComponentInChildren<UILabel>().gameObject.name = string.Empty + (1 + i);
                if (IsPassDlc(i + 1))
                {
                    obj.GetComponentInChildren<UILabel>().color = Color.white;
                }
                else
                {
                    obj.GetComponentInChildren<UILabel>().color = DefuClor;
                }
                obj.name = "DLCItem" + (1 + i);
                // Reparenting keeps the world scale, so local scale is reset to one afterwards.
                obj.transform.parent = DlcGrid.transform;
                obj.transform.localPosition = new Vector3(0, -40 * i, 0);
                obj.transform.localScale = Vector3.one;
                // SelectDlcNum is zero-based, matching the loop index.
                if (i == SelectDlcNum)
                {
                    obj.GetComponent<UIToggle>().value = true;
                }
                else
                {
                    obj.GetComponent<UIToggle>().value = false ;
                }
            }
        }
        UIScrollBar scrollBar = (UIScrollBar)DlcGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar;
        // The scroll bar snaps back to the top every frame while the first entry is selected.
        if (SelectDlcNum == 0)
        {
            scrollBar.value = 0;
        }
    }

    private void NewGame()
    {
        SceneManager.LoadSceneAsync("opening");
    }

    void LateUpdate()
    {
        // Records the confirmation state after all Update calls for this frame have run.
        if (NewGameSure.activeInHierarchy)
        {
            NewGameSureIsActive = true;
        }
        else
        {
            NewGameSureIsActive = false;
        }
    }

    private void startChangeSenceCtr()
    {
        // The main face hides, and the new-game select panel appears with its fade on and its
        // first option toggled.
        mainFace.SetActive(false);
        NewGameSelectJieMian.SetActive(true);
        NewGameSelectJieMian.GetComponent<TweenAlpha>().enabled = true;
        NewGameSelectJieMian.transform.GetChild(0).GetComponent<UIToggle>().value = true;
    }
}
