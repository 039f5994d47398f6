/*
 * Sets up the start menu when the scene begins. It hides the first-setting panel and caches
 * settings-panel widgets by fixed child positions under setUI. It fills each key-binding field
 * from the stored bindings and builds one load-game entry for the autosave and for each of slots 1
 * to 19. It then picks the save behind the continue button, sets the music volume and lays out the
 * DLC button for the current platform. Finally it writes the localized labels and schedules
 * AnyKeyStart to run nine seconds later.
 */
using System;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using XInputDotNetPure;
using DG.Tweening;
using UnityEngine;
using Lemon;
public partial class StartUICtr : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        FirstSettingPanel.SetActive(false);
        // setUI's child 0 holds the three tab headers, child 1 the eleven option rows (indices 0
        // to 10), child 2 the fourteen key-binding rows (0 to 13), and child 4 is SettingSB. Child
        // 3 is not read. Every reference depends on the scene's child order, so reordering or
        // inserting children under setUI silently binds the wrong objects.
        SetSD = setUI.transform.GetChild(0).GetChild(0).gameObject;
        SetCtr = setUI.transform.GetChild(0).GetChild(1).gameObject;
        SetSB = setUI.transform.GetChild(0).GetChild(2).gameObject;
        MasterVolume = setUI.transform.GetChild(1).GetChild(0).gameObject;
        EffectVolume = setUI.transform.GetChild(1).GetChild(1).gameObject;
        MusicVolume = setUI.transform.GetChild(1).GetChild(2).gameObject;
        ResolutionRatio = setUI.transform.GetChild(1).GetChild(3).gameObject;
        SSAO = setUI.transform.GetChild(1).GetChild(4).gameObject;
        MotionBlur = setUI.transform.GetChild(1).GetChild(5).gameObject;
        Renderer = setUI.transform.GetChild(1).GetChild(6).gameObject;
        FullScreen = setUI.transform.GetChild(1).GetChild(7).gameObject;
        SetVBlank = setUI.transform.GetChild(1).GetChild(8).gameObject;
        SetLanguage = setUI.transform.GetChild(1).GetChild(9).gameObject;
        SetControllerShaking = setUI.transform.GetChild(1).GetChild(10).gameObject;
        SettingUp = setUI.transform.GetChild(2).GetChild(0).gameObject;
        SettingDown = setUI.transform.GetChild(2).GetChild(1).gameObject;
        SettingLift = setUI.transform.GetChild(2).GetChild(2).gameObject;
        SettingRight = setUI.transform.GetChild(2).GetChild(3).gameObject;
        SettingCloseCombat = setUI.transform.GetChild(2).GetChild(4).gameObject;
        SettingRemoteAttack = setUI.transform.GetChild(2).GetChild(5).gameObject;
        SettingJump = setUI.transform.GetChild(2).GetChild(6).gameObject;
        SettingQBlink = setUI.transform.GetChild(2).GetChild(7).gameObject;
        SettingEBlink = setUI.transform.GetChild(2).GetChild(8).gameObject;
        SettingSkill02 = setUI.transform.GetChild(2).GetChild(9).gameObject;
        SettingSkill03 = setUI.transform.GetChild(2).GetChild(10).gameObject;
        SettingSkill04 = setUI.transform.GetChild(2).GetChild(11).gameObject;
        // SettingSkill01 is the last skill row (index 12), after SettingSkill02 to SettingSkill04
        // at indices 9 to 11.
        SettingSkill01 = setUI.transform.GetChild(2).GetChild(12).gameObject;
        SettingUseProp = setUI.transform.GetChild(2).GetChild(13).gameObject;
        SettingSB = setUI.transform.GetChild(4).gameObject;
        // H is also the flag for an unset resolution: a stored value of 0 is replaced with
        // 1920x1080 further down.
        H = SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioH;
        W = SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioW;
        #region UInput
        // Each binding row's input field is its child 1. The character limit is set to the length
        // of the current key name, and the value shows that name in upper case. For example, a
        // binding of "space" gives a limit of 5 and the text "SPACE".
        SettingUp.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Up).Length;
        SettingUp.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Up).ToUpper();
        SettingDown.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Down).Length;
        SettingDown.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Down).ToUpper();
        SettingLift.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Left).Length;
        SettingLift.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Left).ToUpper();
        SettingRight.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Right).Length;
        SettingRight.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Right).ToUpper();
        SettingCloseCombat.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Attack1).Length;
        SettingCloseCombat.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Attack1).ToUpper();
        SettingRemoteAttack.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Attack2).Length;
        SettingRemoteAttack.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Attack2).ToUpper();
        SettingJump.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Jump).Length;
        SettingJump.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Jump).ToUpper();
        SettingQBlink.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.LeftDodge).Length;
        SettingQBlink.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.LeftDodge).ToUpper();
        SettingEBlink.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.RightDodge).Length;
        SettingEBlink.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.RightDodge).ToUpper();
        // The skill rows are offset from the input codes: SettingSkill02, 03 and 04 take Skill1,
        // Skill2 and Skill3, and SettingSkill01 takes Skill4.
        SettingSkill02.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Skill1).Length;
        SettingSkill02.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill1).ToUpper();
        SettingSkill03.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Skill2).Length;
        SettingSkill03.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill2).ToUpper();
        SettingSkill04.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Skill3).Length;
        SettingSkill04.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill3).ToUpper();
        SettingSkill01.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.Skill4).Length;
        SettingSkill01.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.Skill4).ToUpper();
        SettingUseProp.transform.GetChild(1).GetComponent<UIInput>().characterLimit = LGameSetting.GetInputKey(InputCode.ShortcutUsed).Length;
        SettingUseProp.transform.GetChild(1).GetComponent<UIInput>().value = LGameSetting.GetInputKey(InputCode.ShortcutUsed).ToUpper();
        #endregion
        // Records the frame on which Start ran.
        StartFrameCount = Time.frameCount;
        UISoundCtr = this.gameObject.GetComponent<UISoundCtr>();
        // GameObject.Find matches only active objects by name, so these menu buttons must be
        // active when the scene starts or the fields stay null.
        con = GameObject.Find("continue");
        newgame = GameObject.Find("newgame");
        loadgame = GameObject.Find("loadgame");
        options = GameObject.Find("options");
        exitgame = GameObject.Find("exitgame");
        ChangeTime = 1;
        // Each slot is looked up by its ID in the saved-game list, which is fetched again for
        // every slot. FirstOrDefault yields null when the slot has no save, and CreateItem
        // receives that value with the slot index: 0 for the autosave, 1 to 19 for the numbered
        // saves.
        var autosave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "AutoSaveGameStatus");
        CreateItem(autosave, 0);
        var GameFile1 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus1");
        CreateItem(GameFile1, 1);
        var GameFile2 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus2");
        CreateItem(GameFile2, 2);
        var GameFile3 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus3");
        CreateItem(GameFile3, 3);
        var GameFile4 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus4");
        CreateItem(GameFile4, 4);
        var GameFile5 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus5");
        CreateItem(GameFile5, 5);
        var GameFile6 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus6");
        CreateItem(GameFile6, 6);
        var GameFile7 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus7");
        CreateItem(GameFile7, 7);
        var GameFile8 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus8");
        CreateItem(GameFile8, 8);
        var GameFile9 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus9");
        CreateItem(GameFile9, 9);
        var GameFile10 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus10");
        CreateItem(GameFile10, 10);
        var GameFile11 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus11");
        CreateItem(GameFile11, 11);
        var GameFile12 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus12");
        CreateItem(GameFile12, 12);
        var GameFile13 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus13");
        CreateItem(GameFile13, 13);
        var GameFile14 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus14");
        CreateItem(GameFile14, 14);
        var GameFile15 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus15");
        CreateItem(GameFile15, 15);
        var GameFile16 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus16");
        CreateItem(GameFile16, 16);
        var GameFile17 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus17");
        CreateItem(GameFile17, 17);
        var GameFile18 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus18");
        CreateItem(GameFile18, 18);
        var GameFile19 = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus19");
        CreateItem(GameFile19, 19);
       // Refreshes the scroll view that contains the grid after all entries have been created.
       LoadGameGrid.transform.parent.gameObject.GetComponent<UIScrollView>().UpdatePosition();
        // Selects the first entry's toggle only when the grid has children, because GetChild(0)
        // throws on an empty transform.
        if (LoadGameGrid.transform.childCount > 0)
        {
            LoadGameGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        }
        // Only H is checked. Any stored width is replaced together with the height, and the
        // default is written back to the settings as well as to the local fields.
        if (H == 0)
        {
            W = 1920;
            H = 1080;
            SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioH = 1080;
            SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioW = 1920;
        }
        // Copies the stored graphics quality.
        QllEnum =SingletonBase<GameSettingManager>.Instance.GameSetting.GraphicsQuality;
         // The continue target is the autosave if one exists, otherwise the first of slots 1 to 9
         // that has a save, tried in order. Slots 10 to 19 are not consulted here. For example,
         // with no autosave, slots 1 and 2 empty and slot 3 filled, slot 3 is chosen.
         var continueSave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "AutoSaveGameStatus");
        if (continueSave == null)
        {
         continueSave= SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus1");
         }
        if (continueSave==null)
        {
            continueSave= SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus2");
        }
        if(continueSave==null)
        {
            continueSave= SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus3");
        }
        if (continueSave == null)
        {
            continueSave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus4");
        }
        if (continueSave == null)
        {
            continueSave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus5");
        }
        if (continueSave == null)
        {
            continueSave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus6");
        }
        if (continueSave == null)
        {
            continueSave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus7");
        }
        if (continueSave == null)
        {
            continueSave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus8");
        }
        if (continueSave == null)
        {
            continueSave = SingletonBase<StatusManager>.Instance.GetGameList().FirstOrDefault(c => c.ID == "SaveGameStatus9");
        }
        
        // With no candidate save, the continue button is hidden and NoPoint is set.
        if (continueSave == null)
        {
            con.SetActive(false);
            NoPoint = true;
        }
        // Called with true and a duration of 0.
        SkillEventsAct.BlackScreenClose(true, 0);
        GameObject StartSecene = GameObject.Find("StartSecene");
        // The menu music is the AudioSource on the second child of the object named StartSecene.
        AudioSource _Music =StartSecene.transform.GetChild(1).GetComponent<AudioSource>();
         // The music level is the main volume multiplied by the music volume. For example, 0.8
         // times 0.5 gives 0.4.
         _Music.volume = (float)((SingletonBase<GameSettingManager>.Instance.GameSetting.MainVolume) * (SingletonBase<GameSettingManager>.Instance.GameSetting.MusicVolume));
        // The DLC button is shown only on the steam and tencent platform names. Its sprite and the
        // visibility of its child 2 depend on whether PassGateIMRole is set: when it is null, the
        // "NDLC" sprite is used and child 2 is shown.
        if (LConfig.PlatformName == "steam" || LConfig.PlatformName == "tencent")
        {
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassGateIMRole != null)
            {
                btn_dlc.GetComponent<UISprite>().spriteName = "DLC";
                btn_dlc.transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                btn_dlc.GetComponent<UISprite>().spriteName = "NDLC";
                btn_dlc.transform.GetChild(2).gameObject.SetActive(true);
            }
            btn_dlc.SetActive(true);
            // BtnTotalNum counts the menu buttons, including the DLC button here and excluding it
            // in the other branch.
            BtnTotalNum = 8;
        }
        else
        {
            btn_dlc.SetActive(false);
            BtnTotalNum = 7;
            // Without the DLC button, the About and Exit buttons move to fixed local heights of
            // -250 and -297.
            Btn_AboutMe.transform.localPosition = new Vector3(0, -250f, 0);
            exitgame.transform.localPosition = new Vector3(0, -297, 0);
        }
        // The dialog's yes and no labels sit at child 1 of each of the two buttons under child
        // 1/child 1. The question label is child 1/child 0. All three texts come from localization
        // keys.
        NewGameSure.transform.GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<UILabel>().text= LOtherLanguageInfo.GetValue("NewUICtr_Yes");
        NewGameSure.transform.GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetComponent<UILabel>().text= LOtherLanguageInfo.GetValue("NewUICtr_No");
        NewGameSure.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text= LOtherLanguageInfo.GetValue("askInheritEquipment");
        // Shows the name of the stored language, passing the "LanguageCH" text as the second
        // argument.
        SetLanguage.transform.GetChild(0).GetComponent<UILabel>().text = LGame.GetLanguageText(SingletonBase<GameSettingManager>.Instance.GameSetting.Language, LOtherLanguageInfo.GetValue("LanguageCH"));
        // The label shows the localized On or Off text for the stored controller-shaking flag.
        if (SingletonBase<GameSettingManager>.Instance.GameSetting.IsControllerShaking == true)
        {
            SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("On");
        }
        else
        {
            SetControllerShaking.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("Off");
        }
        // The version label is found by the child name "versionnumber" under mainFace.
        mainFace.transform.Find("versionnumber").GetComponent<UILabel>().text = LConfig.Version;
        // Invoke looks the method up by its string name, so renaming AnyKeyStart is not caught at
        // compile time. The delay is nine seconds of scaled time.
        Invoke("AnyKeyStart", 9f);
    }
}
