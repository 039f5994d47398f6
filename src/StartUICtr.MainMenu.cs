/*
 * Runs the start screen's main menu and save-slot list by polling input once per call.
 * MainInterface keeps a 1-based cursor in number and wraps it against BtnTotalNum. It checks one
 * menu UIToggle, moves a highlight child between buttons when the cursor changes, and on UIEnter
 * continues the newest save, opens the load, settings, DLC or about screens, or quits.
 * LoadGameFace steps the checked toggle through the children of LoadGameGrid with wraparound and
 * nudges its scroll bar, and CreateItem fills one grid child from a save record or marks it empty.
 * The fields number, EffectUse, ChoiseGamaObj and EnterGateBool carry menu state between calls.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Assets.Scripts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class StartUICtr : MonoBehaviour
{
    /// <summary>
    /// Handles one tick of the main menu in a fixed order: cursor movement, then the visuals for
    /// the cursor, then the confirm action, so a confirm in the same tick as a move acts on the
    /// moved cursor. Valid cursor values are 1 to BtnTotalNum-1. With BtnTotalNum 8 that is seven
    /// entries including the DLC button; with 7 the DLC entry is left out and About and Exit move
    /// up to 5 and 6.
    /// </summary>
    void MainInterface()
    {
        #region   向上向下
        // Wrapping is applied at the start of the next tick, not right after a key press: with
        // BtnTotalNum 8, Down on entry 7 leaves number at 8 for the rest of this tick, where no
        // branch below matches, and the next tick turns it into 1.
        if(number >= BtnTotalNum)
        {
            number = 1;
        }

        // Up from entry 1 gives 0, which likewise matches nothing this tick and becomes the last
        // entry, BtnTotalNum-1, on the next tick.
        if(number < 1)
        {
            number = BtnTotalNum-1;
        }

        // Up and Down each play the browse sound; if both are pressed in one tick their steps
        // cancel out and the sound plays twice.
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            number = number - 1;
            // When NoPoint is set, entry 1 is skipped: Up from 2 goes straight to 0, so the next
            // tick wraps to the last entry instead of landing on 1.
            if (NoPoint && number == 1)
            {
                number = number - 1;
            }

            //播放UI音效              
            UISoundCtr.PlayUISoundClip("browse-menu", 0f, "SoundClips/UISoundClips/");
        }
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            number = number + 1;
            //播放UI音效          
            UISoundCtr.PlayUISoundClip("browse-menu", 0f, "SoundClips/UISoundClips/");

        }
        // Catches the other ways of reaching entry 1 while NoPoint is set, such as Down past the
        // last entry wrapping to 1 at the top, and moves the cursor on to 2.
        if (NoPoint && number == 1)
        {
            number = 2;
        }
        #endregion

        #region 常规情况下
        #region 改变菜单图片
        // Each branch sets all seven toggles so only the chosen button stays checked. The
        // highlight child at index 1 is swapped only when number differs from EffectUse, the
        // cursor of the previous tick, so holding still does not re-toggle it. ChoiseGamaObj is
        // null before the first selection, hence the null check.
        if (number == 1)
        {
            con.GetComponent<UIToggle>().value = true;
            newgame.GetComponent<UIToggle>().value = false;
            loadgame.GetComponent<UIToggle>().value = false;
            options.GetComponent<UIToggle>().value = false;
            exitgame.GetComponent<UIToggle>().value = false;
            btn_dlc.GetComponent<UIToggle>().value = false;
            Btn_AboutMe.GetComponent<UIToggle>().value = false;
            if (EffectUse != number)
            {
                if (ChoiseGamaObj != null)
                {
                    ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(false);
                }
                ChoiseGamaObj = con;
                ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (number == 2)
        {
            con.GetComponent<UIToggle>().value = false;
            newgame.GetComponent<UIToggle>().value = true;
            loadgame.GetComponent<UIToggle>().value = false;
            options.GetComponent<UIToggle>().value = false;
            exitgame.GetComponent<UIToggle>().value = false;
            btn_dlc.GetComponent<UIToggle>().value = false;
            Btn_AboutMe.GetComponent<UIToggle>().value = false;
            if (EffectUse != number)
            {
                if (ChoiseGamaObj != null)
                {
                    ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(false);
                }
                ChoiseGamaObj = newgame;
                ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (number == 3)
        {
            con.GetComponent<UIToggle>().value = false;
            newgame.GetComponent<UIToggle>().value = false;
            loadgame.GetComponent<UIToggle>().value = true;
            options.GetComponent<UIToggle>().value = false;
            exitgame.GetComponent<UIToggle>().value = false;
            btn_dlc.GetComponent<UIToggle>().value = false;
            Btn_AboutMe.GetComponent<UIToggle>().value = false;
            if (EffectUse != number)
            {
                if (ChoiseGamaObj != null)
                {
                    ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(false);
                }
                ChoiseGamaObj = loadgame;
                ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (number == 4)
        {
            con.GetComponent<UIToggle>().value = false;
            newgame.GetComponent<UIToggle>().value = false;
            loadgame.GetComponent<UIToggle>().value = false;
            options.GetComponent<UIToggle>().value = true;
            exitgame.GetComponent<UIToggle>().value = false;
            btn_dlc.GetComponent<UIToggle>().value = false;
            Btn_AboutMe.GetComponent<UIToggle>().value = false;
            if (EffectUse != number)
            {
                if (ChoiseGamaObj != null)
                {
                    ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(false);
                }
                ChoiseGamaObj = options;
                ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
            else if (BtnTotalNum == 8 && number == 5)
        {
            // Entry 5 means the DLC button only when BtnTotalNum is 8; with 7 the same value falls
            // to the About branch below.
            con.GetComponent<UIToggle>().value = false;
            newgame.GetComponent<UIToggle>().value = false;
            loadgame.GetComponent<UIToggle>().value = false;
            options.GetComponent<UIToggle>().value = false;
            exitgame.GetComponent<UIToggle>().value = false;
            btn_dlc.GetComponent<UIToggle>().value = true;
            Btn_AboutMe.GetComponent<UIToggle>().value = false;
            if (EffectUse != number)
            {
                if (ChoiseGamaObj != null)
                {
                    ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(false);
                }
                ChoiseGamaObj = btn_dlc;
                ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (BtnTotalNum == 8 && number == 6 || BtnTotalNum == 7 && number == 5)
        {
            // The About and Exit entries sit one position lower when the DLC button is absent, so
            // each condition lists both layouts.
            con.GetComponent<UIToggle>().value = false;
            newgame.GetComponent<UIToggle>().value = false;
            loadgame.GetComponent<UIToggle>().value = false;
            options.GetComponent<UIToggle>().value = false;
            exitgame.GetComponent<UIToggle>().value = false;
            btn_dlc.GetComponent<UIToggle>().value = false;
            Btn_AboutMe.GetComponent<UIToggle>().value = true;
            if (EffectUse != number)
            {
                if (ChoiseGamaObj != null)
                {
                    ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(false);
                }
                ChoiseGamaObj = Btn_AboutMe;
                ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (BtnTotalNum == 8 && number == 7 || BtnTotalNum == 7 && number == 6)
        {
            con.GetComponent<UIToggle>().value = false;
            newgame.GetComponent<UIToggle>().value = false;
            loadgame.GetComponent<UIToggle>().value = false;
            options.GetComponent<UIToggle>().value = false;
            exitgame.GetComponent<UIToggle>().value = true;
            btn_dlc.GetComponent<UIToggle>().value = false;
            Btn_AboutMe.GetComponent<UIToggle>().value = false;
            if (EffectUse != number)
            {
                if (ChoiseGamaObj != null)
                {
                    ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(false);
                }
                ChoiseGamaObj = exitgame;
                ChoiseGamaObj.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        #endregion

        #region 设置DLC
        // Runs every tick whatever the cursor is, even when BtnTotalNum is 7. Once PassGateIMRole
        // is set, the button shows sprite "DLC" with its child 2 hidden; otherwise it shows "NDLC"
        // with child 2 shown.
        if (OtherStatusManager.Instance.OtherStatus.PassGateIMRole != null)
        {
            btn_dlc.GetComponent<UISprite>().spriteName = "DLC";
            btn_dlc.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            btn_dlc.GetComponent<UISprite>().spriteName = "NDLC";
            btn_dlc.transform.GetChild(2).gameObject.SetActive(true);
        }
        #endregion

        // Recorded after the visuals so the next tick can tell whether the cursor moved and the
        // highlight must be swapped.
        EffectUse = number;

        #endregion

        #region 决定
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            // Continue: the in-memory status is cleared before the save list is read, and the
            // record with the latest SaveTime is loaded by its MapName and ID. With no saves,
            // nothing happens and no sound plays.
            if (number == 1)
            {
                StatusManager.Instance.ClearMemoryAllStatus();
                IMGameTable newestGame = StatusManager.Instance.GetGameList().OrderByDescending(c => c.SaveTime).FirstOrDefault();//找到存档列表中最新的进入游戏。

                // EnterGateBool is set before the coroutine starts, so repeated Enter presses
                // while loading cannot start a second load; nothing in this method resets it.
                if (newestGame != null && !EnterGateBool)
                {
                    EnterGateBool = true;

                //播放UI音效
                UISoundCtr.PlayUISoundClip("Gamestart", 0f, "SoundClips/UISoundClips/");
                    StartCoroutine(CoroutineLoadEnter(newestGame.MapName, Vector3.zero, newestGame.ID));
                }   
            }
            else if (number == 2)
            {
                startChangeSenceCtr();
                //播放UI音效
                UISoundCtr.PlayUISoundClip("confirm", 0f, "SoundClips/UISoundClips/");
            }
            else if (number == 3)
            {
                #region 加载存档
                mainFace.SetActive(false);
                // The fade on the load panel's child 2 is rewound before being enabled so it
                // replays from the start each time the panel opens.
                loadFace.transform.GetChild(2).GetComponent<TweenAlpha>().ResetToBeginning();
                loadFace.transform.GetChild(2).GetComponent<TweenAlpha>().enabled = true;
                loadFace.SetActive(true);
                //播放UI音效
                UISoundCtr.PlayUISoundClip("confirm", 0f, "SoundClips/UISoundClips/");
                #endregion
            }
            else if (number == 4)
            {
                #region 设置
                mainFace.SetActive(false);
                loadFace.SetActive(false);
                setUI.SetActive(true);
                //初始化界面控件默认值
                setUI.transform.GetChild(0).GetChild(0).GetComponent<UIToggle>().value = true;
                // Settings always open on the first tab with MoveSetNum 0 and setenum Common,
                // whatever was selected on the last visit.
                MoveSetNum = 0;
                setenum = SetEnum.Common;

                // Each stored volume is written straight to its bar's fillAmount, so a stored 0.5
                // shows a half-filled bar. Rows under child 1: 0 main, 1 effect, 2 music volume, 3
                // resolution, 4 SSHO, 5 DynamicFuzzy, 6 graphics quality, 7 full screen, 8
                // isVBlank.
                float vol = (float)GameSettingManager.Instance.GameSetting.MainVolume;
                setUI.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UISprite>().fillAmount = vol;

                float effectVolume = (float)GameSettingManager.Instance.GameSetting.EffetVolume;
                setUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount = effectVolume;

                float musicVolume = (float)GameSettingManager.Instance.GameSetting.MusicVolume;
                setUI.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<UISprite>().fillAmount = musicVolume;

                int width = GameSettingManager.Instance.GameSetting.ResolutionRatioW;
                int height = GameSettingManager.Instance.GameSetting.ResolutionRatioH;
                // Resolution is shown as width and height joined by a slash; for example, 1920 and
                // 1080 give "1920/1080".
                setUI.transform.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = width.ToString() + "/" + height.ToString();

                // Boolean settings show the localized yes or no text from LOtherLanguageInfo.
                if (GameSettingManager.Instance.GameSetting.SSHO)
                {
                    setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<UILabel>().text =LOtherLanguageInfo.GetValue("NewUICtr_No");
                }

                if (GameSettingManager.Instance.GameSetting.DynamicFuzzy)
                {
                    setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(5).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_No");
                }

                if (GameSettingManager.Instance.GameSetting.FullScreen)
                {
                    setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Yes");
                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(7).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_No");
                }
                if (GameSettingManager.Instance.GameSetting.isVBlank)
                {
                    setUI.transform.GetChild(1).GetChild(8).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Yes");

                }
                else
                {
                    setUI.transform.GetChild(1).GetChild(8).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_No");
                }
                // Six QualityLevel values have a label; any other value leaves the label's
                // previous text in place.
                QualityLevel quality = GameSettingManager.Instance.GameSetting.GraphicsQuality;
                if (quality == QualityLevel.Simple)
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =LOtherLanguageInfo.GetValue("NewUICtr_Simple");
                }
                else if (quality == QualityLevel.Good)
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =LOtherLanguageInfo.GetValue("NewUICtr_Good");	//хорошо

                }
                else if (quality == QualityLevel.Fast)
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =LOtherLanguageInfo.GetValue("NewUICtr_Fast");
                }
                else if (quality == QualityLevel.Fastest)
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Fastest");
                }
                else if (quality == QualityLevel.Beautiful)
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("NewUICtr_Beautiful");
                }
                else if (quality == QualityLevel.Fantastic)
                {
                    setUI.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<UILabel>().text =LOtherLanguageInfo.GetValue("NewUICtr_Fantastic");
                }

                // Under child 2, each row's child 1 input field shows one action's key binding,
                // upper-cased. Rows 0 to 12 run Up, Down, Left, Right, Attack1, Attack2, Jump,
                // LeftDodge, RightDodge, then Skill1 to Skill4.
                setUI.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Up).ToUpper();
                setUI.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Down).ToUpper();
                setUI.transform.GetChild(2).GetChild(2).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Left).ToUpper();
                setUI.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Right).ToUpper();
                setUI.transform.GetChild(2).GetChild(4).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Attack1).ToUpper();
                setUI.transform.GetChild(2).GetChild(5).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Attack2).ToUpper();
                setUI.transform.GetChild(2).GetChild(6).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Jump).ToUpper();
                setUI.transform.GetChild(2).GetChild(7).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.LeftDodge).ToUpper();
                setUI.transform.GetChild(2).GetChild(8).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.RightDodge).ToUpper();
                setUI.transform.GetChild(2).GetChild(9).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill1).ToUpper();
                setUI.transform.GetChild(2).GetChild(10).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill2).ToUpper();
                setUI.transform.GetChild(2).GetChild(11).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill3).ToUpper();
                setUI.transform.GetChild(2).GetChild(12).GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill4).ToUpper();
                // Called only after every field has been written from the stored settings.
                SetShow();
                //播放UI音效
                UISoundCtr.PlayUISoundClip("confirm", 0f, "SoundClips/UISoundClips/");
                #endregion
            }
            else if (BtnTotalNum == 8 && number == 5)
            {
                #region 相关信息
                //当通关下一关进去后执行
                if (OtherStatusManager.Instance.OtherStatus.PassGateIMRole != null)
                {
                    // The DLC panel opens only once PassGateIMRole is set; otherwise Enter on this
                    // entry does nothing, not even a sound. SelectDlcNum is reset to 0 before
                    // OpenDLCPanel runs, and the fade is enabled last.
                    mainFace.SetActive(false);
                    DlcFace.SetActive(true);
                    SelectDlcNum = 0;
                    OpenDLCPanel();
                    DlcFace.GetComponent<TweenAlpha>().enabled = true;
                }
                #endregion
            }
            else if (BtnTotalNum == 8 && number == 6 || BtnTotalNum == 7 && number == 5)
            {
                #region 关于我
                // About: the StartSecene object is moved 10000 units along negative x, and its
                // cameras and audio listener are switched off while AboutMeCtr plays; the callback
                // then undoes each step. The lookup by name expects that object to exist in the
                // scene.
                GameObject StartSecene = GameObject.Find("StartSecene");
                StartSecene.transform.position = new Vector3(-10000f, 0f, 0f);
                Camera[] cameraList = StartSecene.GetComponentsInChildren<Camera>();
                foreach (var camera in cameraList)
                {
                    camera.enabled = false;
                }
                // The true argument makes the search include inactive children, so a listener on a
                // disabled child is still found and is enabled by the callback.
                AudioListener audioListener = StartSecene.GetComponentInChildren<AudioListener>(true);
                if (audioListener != null)
                {
                    audioListener.enabled = false;
                }

                mainFace.SetActive(false);
                AboutMeCtr aboutMe = FindObjectOfType<AboutMeCtr>();
                // The callback uses the same cameraList and audioListener captured here, so
                // exactly these components are switched back on. The scene returns to the origin
                // rather than to whatever position it had before.
                aboutMe.Play(() =>
                {
                    StartSecene.transform.position = Vector3.zero;
                    foreach (var camera in cameraList)
                    {
                        camera.enabled = true;
                    }
                    if (audioListener != null)
                    {
                        audioListener.enabled = true;
                    }
                    mainFace.SetActive(true);
                });
                #endregion
            }
            else if (BtnTotalNum == 8 && number == 7 || BtnTotalNum == 7 && number == 6)
            {
                #region 退出游戏
                // In the Unity editor Application.Quit has no effect; it ends only a built player.
                Application.Quit();	//Выход из игры
                #endregion
            }
        }
        #endregion

    }

    /// <summary>
    /// Enters the stage through LoadGate with the slot's status ID, so the save is restored. The
    /// position and the effect flag are accepted but not read.
    /// </summary>
    IEnumerator CoroutineLoadEnter(string stageName, Vector3 targetPosition, string statusID = null, bool isPlayEffect = false)
    {
        // LoadGate's enumerator is returned as is, so StartCoroutine runs it directly as this
        // coroutine.
        return LoadGate(stageName, statusID);
    }

    #region 加载存档
    /// <summary>
    /// Moves the selection in the save-slot grid by one step per Up or Down press; the checked
    /// UIToggle is the selection. The loop stops at the first checked child, so if none is checked
    /// no toggle changes, though the browse sound still plays.
    /// </summary>
    void LoadGameFace()
    {
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            GameObject Grid = LoadGameGrid;
            // Detail, child 2 of the load panel's child 2, serves as a position marker: when the
            // newly checked slot lies below it, the scroll bar advances 0.063 for that step.
            GameObject Detail = this.loadFace.transform.GetChild(2).GetChild(2).gameObject;
            for (int i = 0; i < Grid.transform.childCount; i++)
            {
                GameObject CoutObj = Grid.transform.GetChild(i).gameObject;
                if (CoutObj.GetComponent<UIToggle>().value == true)
                {
                    CoutObj.GetComponent<UIToggle>().value = false;
                    // Down on the last slot wraps to slot 0 and resets the scroll bar to its start
                    // value 0.
                    if (i == Grid.transform.childCount - 1)
                    {
                        Grid.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                        LoadGameScrollBar.GetComponent<UIScrollBar>().value = 0;
                    }
                    else
                    {
                        Grid.transform.GetChild(i + 1).gameObject.GetComponent<UIToggle>().value = true;
                        Vector3 detailPosition = Detail.transform.position;
                        if (detailPosition.y > Grid.transform.GetChild(i + 1).position.y)
                            LoadGameScrollBar.GetComponent<UIScrollBar>().value += 0.063f;
                    }
                    break;
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            GameObject Grid = LoadGameGrid;
            // Up compares against a different marker, child 1 of the load panel's child 2: when
            // the newly checked slot lies above it, the scroll bar moves back 0.063.
            GameObject Detail = this.loadFace.transform.GetChild(2).GetChild(1).gameObject;
            for (int i = 0; i < Grid.transform.childCount; i++)
            {
                GameObject CoutObj = Grid.transform.GetChild(i).gameObject;
                if (CoutObj.GetComponent<UIToggle>().value == true)
                {
                    CoutObj.GetComponent<UIToggle>().value = false;
                    if (i > 0)
                    {
                        Grid.transform.GetChild(i - 1).gameObject.GetComponent<UIToggle>().value = true;
                        Vector3 detailPosition = Detail.transform.position;
                        if (detailPosition.y < Grid.transform.GetChild(i - 1).position.y)
                            LoadGameScrollBar.GetComponent<UIScrollBar>().value -= 0.063f;
                    }
                    else if (i == 0)
                    {
                        // Up on slot 0 wraps to the last slot and sets the scroll bar to its end
                        // value 1.
                        Grid.transform.GetChild(Grid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;
                        LoadGameScrollBar.GetComponent<UIScrollBar>().value = 1f;
                    }
                    break;
                }
            }
        }
        else
        {
            // Without Up or Down nothing changes and no sound plays.
            return;
        }
        //播放UI音效
        UISoundCtr.PlayUISoundClip("browse-menu", 0f, "SoundClips/UISoundClips/");
    }

    /// <summary>
    /// 此方法用于创建一个存档物体。
    /// </summary>
    /// <param name="saveStatus">存档对象。</param>
    /// <param name="Point">当前是第几个位置读取存档。</param>
    public void CreateItem(IMGameTable saveStatus, int Point)
    {
        // Point is both the child index in LoadGameGrid and the number shown in the slot name;
        // slot 0 is the automatic save.
        GameObject Loadgame = LoadGameGrid.transform.GetChild(Point).gameObject;

        // The slot name switches only for language "EN": Point 3 gives "Salvo-3" there and "存档槽3"
        // for every other language. Point 0 overrides both with the automatic-save name.
        string playerNumber = "存档槽" + Point;
        if (LGame.CurrentLanguage == "EN")
        {
            playerNumber = "Salvo-"+Point;
        }
        if (Point == 0)
        {
            playerNumber = "自动存档";
            if (LGame.CurrentLanguage == "EN")
                playerNumber = "Salvamento Automático";
        }

        if (saveStatus != null)
        {
            // The slot title comes from the EGate whose Name matches the save's MapName, or from
            // the MapName when none matches.
            EGate MapData = LBase.ListAll<EGate>().FirstOrDefault(c => c.Name == saveStatus.MapName);
            Loadgame.name = "SaveItem_" + (MapData != null ? MapData.Name : saveStatus.MapName);
            string levelLabel = string.Empty;
            string hpLabel = string.Empty;
            string saveTimeLabel = string.Empty;
            string playTimeLabel = string.Empty;

            // Field labels switch only for language "CH"; every other language, "EN" included,
            // gets the alternate labels.
            if (LGame.CurrentLanguage == "CH")
            {
                levelLabel = " 等级: ";
            }
            else
            {
                levelLabel = " Nível: ";
            }

            if (LGame.CurrentLanguage == "CH")
            {
                hpLabel = " 生命值: ";
            }
            else
            {
                hpLabel = " Vida: ";
            }

            if (LGame.CurrentLanguage == "CH")
            {
                saveTimeLabel = " 时间: ";
            }
            else
            {
                saveTimeLabel = " Data e Hora: ";
            }

            if (LGame.CurrentLanguage == "CH")
            {
                playTimeLabel = " 游戏进行时间: ";
            }
            else
            {
                playTimeLabel = " Tempo de Jogo: ";
            }

            Loadgame.transform.FindChild("Name").gameObject.GetComponent<UILabel>().fontSize = 20;
            // The title is the matched gate's UIShowName, or the raw MapName if none matched,
            // followed by the slot name in parentheses.
            Loadgame.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = (MapData != null ? MapData.UIShowName : saveStatus.MapName) + " (" + playerNumber + ")";
            Loadgame.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().fontSize = 20;
            // The details line joins level, HP and play time, with PlayTimer.GetTime formatting
            // PlayTime.
            Loadgame.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().text = levelLabel + saveStatus.PlayerLevel + "    "
                + hpLabel + saveStatus.PlayerHp + "     " + playTimeLabel + PlayTimer.GetTime(saveStatus.PlayTime);
            Loadgame.transform.FindChild("Time").gameObject.GetComponent<UILabel>().fontSize = 20;
            Loadgame.transform.FindChild("Time").gameObject.GetComponent<UILabel>().alignment = NGUIText.Alignment.Center;//修改存档时间左对齐是文本居中
            // The save time is formatted as year-month-day and 24-hour time to the second.
            Loadgame.transform.FindChild("Time").gameObject.GetComponent<UILabel>().text = saveTimeLabel + saveStatus.SaveTime.ToString("yyyy-MM-dd HH:mm:ss");
            // A screenshot is loaded only when the record names one. The file is read in a
            // coroutine from the PlayerPrefs folder under the writable path, and the callback sets
            // the texture on the item passed in, so the slot shows its picture only after loading
            // finishes.
            if (!string.IsNullOrEmpty(saveStatus.Screenshot))
            {
                string picturePath = Utility.GeWriteAblePath() + "PlayerPrefs/" + saveStatus.Screenshot;
                StartCoroutine(Utility.LoadTextureFromLocal(picturePath, Loadgame, (t, item) =>
                {
                    item.transform.FindChild("ObjPicture").gameObject.GetComponent<UITexture>().mainTexture = t;
                }));
            }
        }
        else
        {
            // An empty slot gets a fresh GUID in its object name, so each empty slot's name
            // differs. Its text fields are cleared and its picture is hidden.
            Loadgame.name = "SaveItem_" + Guid.NewGuid().ToString();
            if (LGame.CurrentLanguage == "CH")
            {
                // For "CH" the empty title keeps the slot name; for other languages it is just
                // "<Vazio>" at font size 20.
                Loadgame.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = "<空> (" + playerNumber + ")";                
            }
            else
            {
                Loadgame.transform.FindChild("Name").gameObject.GetComponent<UILabel>().fontSize = 20;
                Loadgame.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text = "<Vazio>";
            }
            Loadgame.transform.FindChild("explanation").gameObject.GetComponent<UILabel>().text = string.Empty;
            Loadgame.transform.FindChild("Time").gameObject.GetComponent<UILabel>().text = string.Empty;
            Loadgame.transform.FindChild("completion").gameObject.GetComponent<UILabel>().text = string.Empty;
            Loadgame.transform.FindChild("ObjPicture").gameObject.SetActive(false);
        }
    }
    #endregion
}
