/*
 * Declares only fields: public scene references, floats and flags that Unity can set in the
 * inspector, plus private references, counters and flags kept on the component between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Scripts.Model.InstanceModel;
using XInputDotNetPure;
using Object = System.Object;

public partial class StartUICtr : MonoBehaviour
{
    StartUICtr.SetEnum setenum;
    #region 一些参数
    //记录当前选中的item
    private int MoveSetNum = -1;
    public float time;
    private GameObject con, newgame, loadgame, options, exitgame, teachergame;
    /// <summary>
    /// The list starts empty rather than null, so items can be added or counted without a null
    /// check.
    /// </summary>
    private List<GameObject> _Itemlist=new List<GameObject>();//做保存当前上下item的储层
    /// <summary>
    /// All three flags start true before any method changes them.
    /// </summary>
    public bool StartCtrBool = true, AnyKeyBool = true, AnyKeyBoolUseOne = true;
    private bool startChangeSence;
    private float ChangeTime;
    private int currentItemIndex;
    public GameObject mainFace, loadFace, setUI, confirmFace, yesobj, noobj, LoadGameScrollBar, LoadGameGrid, NewGameSelectJieMian, AnyKeyStartObj, btn_dlc;
    public GameObject DlcFace, DlcGrid;
    private UIScrollBar usb;
    private string[] CommonParas;
    private List<IMGameTable> _SaveGameList;
    /// <summary>
    /// Starts at 1 rather than the default 0.
    /// </summary>
    private int number = 1;
    private int BtnTotalNum = 6;//按下开始游戏键到有详细内容时的前面按钮的数量
    private UISoundCtr UISoundCtr;
    private int StartFrameCount;
    private GameObject ChoiseGamaObj;
    /// <summary>
    /// SelectPlan starts at -1, like MoveSetNum, a value no list index can take; EffectUse defaults
    /// to 0.
    /// </summary>
    private int SelectPlan = -1, EffectUse;
    private GameObject SetSD, SetCtr, SetSB,  MasterVolume, EffectVolume, MusicVolume, ResolutionRatio, 
        SSAO, MotionBlur,Renderer, FullScreen,SetVBlank, SetLanguage, SetControllerShaking;
    private GameObject SettingUp, SettingDown, SettingLift, SettingRight, SettingCloseCombat, SettingRemoteAttack, SettingJump, SettingQBlink, SettingEBlink, 
        SettingSkill01, SettingSkill02, SettingSkill03, SettingSkill04, SettingSB, SettingUseProp;
    private bool NoPoint;
    int H, W;
    private QualityLevel QllEnum;
    public bool EnterGateBool;
    public float EnterGateTime;
    public GameObject Error;
    #endregion
        /// <summary>
        /// Until assigned, both counters are 0, IsSelectDLC is false and SelectDlcGateNum is null.
        /// </summary>
        private int SelectDlcNum, UpDlcNum;
        private bool IsSelectDLC;
        private string SelectDlcGateNum;
        public GameObject NewGameSure;
        private bool NewGameSureIsActive;
        public GameObject FirstSettingPanel, FirstSettingComfirm;
        public GameObject Btn_AboutMe;
}
