/*
 * Holds the state and scene references for the in-game menu: the first-level tabs, the skill route
 * and gridding screens, task tracking, achievements and save/load. Start runs once. It reads
 * resolution and graphics quality, keeps the object across scene loads, hides the first child of
 * "UI Root", and loads the EMainInterface and EAchievement lists. It takes the role status from
 * the Player-tagged object, caches the twelve first-level tab objects by child index, and shows
 * keyboard or controller tips. Cached fields stay null until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Lemon;
using Assets.Scripts.Model.InstanceModel;
using XInputDotNetPure;
using Assets.Scripts.Model.DAL;
using DG.Tweening;

public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// 这个是弹窗的一个界面跟随控制器
    /// </summary>

    //以下是主界面上的参数
    private bool BoolOne = false;
     public EnumOperation Operation;
     public string EnumOperationSelect;
     /// <summary>
     /// Starts as "UIComprehensive", the same text as the name of the field that Start fills from
     /// ChoiseOneGrid child 0.
     /// </summary>
     public string Select = "UIComprehensive";
     public int SelectID = 1;
     public string FatherID = "1";
     
     public string SameSelect = "Eqment";
     public string SkillSelect = string.Empty;
     private bool itemsbool = true;
     private bool CreatFles = true;//背包里的道具只生成一次
     private bool CreatLoad = true;//存档页面
     private bool skillcreatone = false;//技能页面用
     public int HelpMoveNum = 1;
     private List<GameObject> _Itemlist = new List<GameObject>();
     private List<GameObject> DNAInSenceObj = new List<GameObject>();
     private List<GameObject> NeidianObj = new List<GameObject>();

    //技能路线XXGameObj
     private List<GameObject> XianObj = new List<GameObject>();//技能脉络路线XX（孔的连线）
     private List<GameObject> DingweiObj = new List<GameObject>();//技能脉络类型1-11外部种类
    //1肺 2大肠 3胃 4脾 5心 6小肠 7肾 8膀胱 9心包 10三焦 11胆 12肝 13任 14督 15冲 16带 17阴跷 18阳跷 19阴维 20阳维
    //技能库：技能(ESkills,表ID1-14大日子.里左五是与路线对应的技能，面板的流派种类是4大类18小类)-技能-ESkillsMastery-RoleStatus-技能
     private List<ESkills> useOpenEsList = new List<ESkills>();

     private bool EqumentUIBool = true;

     public bool SkillsConfigurationBool = true;
     /// <summary>
     /// Start sets this to 99 again, so a value set in the Inspector is overwritten once Start
     /// runs.
     /// </summary>
     public int MoveNum = 99;

    //技能格挡以下参数
     public bool SkillGriddingCtrBool = true;
     private float MoveSkillGridding = 0.3f;

    //游戏主菜单设置界面
     private bool SettingShowRead = true;//第一次打开设置时用，如果没打开过，第一次选不可进入的时候会报错。

     #region 一级菜单
     public GameObject AttributeUI;
     public GameObject ProceduresUI;
     public GameObject AttributeNumberUI;
     public GameObject EqumentUI;
     public GameObject SkillsEffect;
     public GameObject ChoiseOne;
     public GameObject ChoiseOneGrid;
     public GameObject SkillsConfiguration;
     public GameObject SkillsDNASelectSprite;
     public GameObject SkillsOption;
     public GameObject SkillsDisPlay;
     public GameObject SkillsGKUI;
     public GameObject SkillGame;
     public GameObject CombatSkillsEffect;
     public GameObject CombatSkillsEffectPropNum0UI;
     public GameObject CombatSkillsEffectPropDiscardUI;
     public GameObject ChoiseTwoGrid;
     public GameObject ChoiseThreeGrid;
     public GameObject PropEqumentUI;
     public GameObject PropUI;
     public GameObject PropOperationUI;
     public GameObject PropDiscardUI;
     public GameObject PropAttributeNumberUI;
     public GameObject TaskPandectUI;
     public GameObject TaskUnderwayGrid;
     public GameObject TaskALLGrid;
     public GameObject TaskPandectUIGrid;
     public GameObject TaskDetailsUI;
     public GameObject StoryDetailsUI;
     public GameObject StoryAllUI;
     public GameObject PictureCJAllUI;
     public GameObject PictureDetailsUI;
     public GameObject CJXQUI;
     public GameObject SkillsStrengthenUI;
     public GameObject EqumentFilterUI;
     public GameObject SaveLoadUI;
     public GameObject SaveGameUI;
     #endregion
     /// <summary>
     /// 游戏中的玩家
     /// </summary>
     public GameObject Player;
     public GameObject AttributeIntroduces;
     public GameObject PropIntroduces;
     public GameObject StorySchedule;
     public GameObject TaskTrack;
     
     public GameObject CombatSkillsEffectDNAName;
     public GameObject SkillDNAOne;
     public GameObject SkillDNATwo;
     public GameObject SkillDNAThree;
     public GameObject CombatSkillsEffectDNAPanel;
     public GameObject DNAobj;
     public GameObject MiniMapWindow;
     public GameObject SoundObj;
     public GameObject MapName;

     public GameObject DNAzudang1;
     public GameObject DNAzudang2;
     public GameObject DNAzudang3;

     public GameObject ItemShowUI;
     public GameObject SkillsOptionGrid;
     /// <summary>
     /// Holds SkillYuanHuan's local rotation as it was when Start ran.
     /// </summary>
     private Quaternion ringStartRotation;
     public GameObject BlackPicture;

     public GameObject SkillYuanHuan;

     public GameObject DNAHuanObj;

     public GameObject ElementObj;
     public GameObject ElementKuang;
     public GameObject ElemnetXian;
     public GameObject ElemnetXian1;
     public GameObject ElementObjNum;
     public GameObject ColorObj;
     public GameObject DNAColor;
     public GameObject ElementAll;

     public GameObject SettingUI;
     public GameObject SkillsGriddingUI;
     public GameObject SkillsGriddingGrid;
     public GameObject NoteBookUI;
     public GameObject EscSureUI;
     //保存取出来的游戏实例内容
     private List<IMGameTable> _SaveGameList;

     public int PointSkill = 0;

     #region 做过修改的参数
     private string PropWhat;
     /// <summary>
     /// Start replaces any Inspector contents with the list returned by LBase.ListAllObject.
     /// </summary>
     public List<EMainInterface> EMainInterface;//控制模型位置大小
     public TextTaskTrack tt;
     public EProps props;
     public ETask task;

     private int selectedPropID;
     private string[] CommonParas;
     private string[] MHString;
     public bool showTaskBool = false;//是否显示任务追踪的图片旗帜 true为可见
     private bool showPropBool;//是否显示左上角的绿色物品提示框 true为可见
     private string NowTrackTask;
     #endregion
     #region 技能
     private List<ESkillMastery> skillMasterylist = new List<ESkillMastery>();

     /// <summary>
     /// Start reads this from the Player's CharInstanceModel component, replacing any earlier
     /// value.
     /// </summary>
     public IMRole RoleStatus;//任务完成之后的人物状态控制器

     /// <summary>
     /// Start takes this from RoleStatus.OpenMasteryList, so it is only set once RoleStatus is
     /// known.
     /// </summary>
     private List<int> OpenMasteryList;
     private GameObject choiseskill;
     private int choiseCount = 0;
     private bool refsh;
     #endregion
     public int currentItemIndex = 0;//公共类index
     #region 脉络中用到的参数
     public int DNANum;
     public int MoveCount;
     private bool Movehelpbool;
     private float MaxMapRight;
     private float MapRight;

     private float MaxMapLift;
     private float MapLift;

     private bool changesizex;
     private bool changesizey = false;

     private float MaxMapUp;
     private float MapUp;

     private float MaxMapDown;
     private float MapDown;

     private bool changesizeup = false;
     private bool changesizedown = false;
     #endregion
     public bool tebbool = false;

     private GameObject UIComprehensive;
     private GameObject UIEqment;
     private GameObject UICombatSkills;
     private GameObject UIRole;
     private GameObject UIProp;
     private GameObject UITask;
     private GameObject UIStory;
     private GameObject UIData;
     private GameObject UISavaLoad;
     private GameObject UISet;
     private GameObject UIEsc;
     private GameObject UINoteBook;
     private GameObject uicamera;

     public float TimeInDNAMove;
     private bool TimeInDNABool;
     private bool TimeInDNA160240Bool;
     private float AnimatorHuanTime;
     private bool AnimatorHuanBool;

     private float DNAMoveElementChangeTime;
     private bool DNAMoveElementBool;
     private bool ColorChangeBool;

     #region 成就部分参数
     private bool ChoisePictureDetailsUI;
     /// <summary>
     /// Start fills this from LBase.ListAllObject&lt;EAchievement&gt;; before that it is null.
     /// </summary>
     private List<EAchievement> EachievementList;
     #endregion
     #region 小青提示系统参数
     private bool DNAMoveTwoBool;
     private bool DNAMoveTreeBool;
     private bool DNAMoveTwoBool02;
     private bool DNAMoveTreeBool02;
     private bool DNAMoveTwoBool03;
     private bool DNAMoveTreeBool03;
    #endregion

    #region 资源控制技能路线图片切换
     public UIAtlas skillColor;//技能路线的颜色
     public UIAtlas skillBlack;//技能路线的黑色

     public UIAtlas skillGriddingColor;//格挡界面左侧的颜色图标
     public UIAtlas skillGriddingBlack;//格挡界面左侧的黑色图标
     /// <summary>
     /// Start fills QllEnum, H and W from GameSettingManager's GameSetting.
     /// </summary>
     private QualityLevel QllEnum;
     private int H;
     private int W;
     #endregion
     private bool MoveSkillBool = false;
     private bool reScroll = false;
     private float reScrolltime;
     private GameObject NoteBookGrid;

     #region 记录小地图小窗口显示名称，并触发卷轴特效
     public GameObject UIPlayModel;
     public GameObject UIModel;
     #endregion
     public GameObject uisence;

     private int UpCtrTJ;
     private int DownCtrTJ;
     private int UpNumTJ;
     private int DownNumTJ;
     private bool UpTJBool;
     private bool DownBool;

     private Color lightcolor;
     private bool LightBool;

     public int PointNum = 0;

     public float barvalue;
     public bool BlackOpen = false;
     public RuntimeAnimatorController OldAnimator;
     /// <summary>
     /// 操作方案 0是键盘 1是手柄
     /// </summary>
     private int SelectHandlePlan = 0;
     
     public GameObject ControllerTip;
     public GameObject KeyTip;
     public GameObject UseEquipmentInvalid;
     public int BookIndex;
     private float PressUpTime;
     private float PressDownTime;
     /// <summary>
     /// Half a second, kept beside the up and down press timestamps and flags below.
     /// </summary>
     private float PressTime = 0.5f;
     private bool IsUpPressDown;
     private bool IsDownPressDown;
     #region start 技法面板
     private void Start()
     {
         // Resolution height and width are copied into int fields once here. Later changes to
         // GameSetting do not reach H and W unless they are assigned again.
         H = SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioH;
         W = SingletonBase<GameSettingManager>.Instance.GameSetting.ResolutionRatioW;
         // The GameObject holding this component is not destroyed when a new scene loads, so the
         // references cached below stay in use across scenes.
         DontDestroyOnLoad(gameObject);
         // If "UI Root" is missing, Find returns null and .transform throws. If it has no
         // children, GetChild(0) throws. Either exception is caught and logged, and Start goes on
         // without a camera object.
         try
         {
             uicamera = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
             uicamera.SetActive(false);
         }
         catch
         {
             Debug.Log("Can not find Camera");
         }

         EMainInterface = LBase.ListAllObject<EMainInterface>();
         // The lines below need a Player-tagged object with a CharInstanceModel. If none exists,
         // the next line throws and the rest of Start does not run.
         Player = GameObject.FindGameObjectWithTag("Player");
         RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
         OpenMasteryList = RoleStatus.OpenMasteryList;
         GameObject TaskTrackObj = GameObject.Find("AllowPic");//通过AllowPic找用来储存完成任务的地方，以确保能提成正在完成的任务
         // If no object named AllowPic is found, tt keeps whatever it held before, such as an
         // Inspector assignment.
         if (TaskTrackObj != null)
         {
             tt = TaskTrackObj.GetComponent<TextTaskTrack>();
         }

         // The twelve tab fields depend on the order of ChoiseOneGrid's children, 0 through 11.
         // Reordering them in the scene changes which object each field points to. A grid with
         // fewer than twelve children makes GetChild throw.
         UIComprehensive = ChoiseOneGrid.transform.GetChild(0).gameObject;
         UIEqment = ChoiseOneGrid.transform.GetChild(1).gameObject;
         UICombatSkills = ChoiseOneGrid.transform.GetChild(2).gameObject;
         UIRole = ChoiseOneGrid.transform.GetChild(3).gameObject;
         UIProp = ChoiseOneGrid.transform.GetChild(4).gameObject;
         UITask = ChoiseOneGrid.transform.GetChild(5).gameObject;
         UIStory = ChoiseOneGrid.transform.GetChild(6).gameObject;
         UIData = ChoiseOneGrid.transform.GetChild(7).gameObject;
         UISavaLoad = ChoiseOneGrid.transform.GetChild(8).gameObject;
         UISet = ChoiseOneGrid.transform.GetChild(9).gameObject;
         UIEsc = ChoiseOneGrid.transform.GetChild(10).gameObject;
         UINoteBook = ChoiseOneGrid.transform.GetChild(11).gameObject;

         MoveNum = 99;//proceduers高度  
         // Taken after the tab caching, so it records the ring's rotation at startup before any
         // menu code turns it.
         ringStartRotation = SkillYuanHuan.transform.localRotation;

         EachievementList = LBase.ListAllObject<EAchievement>();

         // Reset here so the gridding control flag is true after startup whatever the Inspector
         // held.
         SkillGriddingCtrBool = true;

         // Passes the UIPlayModel object to LPlayerStatus so the player figure is refreshed once
         // at startup.
         LPlayerStatus.RefreshPlayerFigure(UIPlayModel);
         QllEnum = SingletonBase<GameSettingManager>.Instance.GameSetting.GraphicsQuality;

        // A HandlePlan of 0 shows only the keyboard tip. Any other value shows only the controller
        // tip and also resizes the gridding labels below.
        if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
        {
            KeyTip.SetActive(true);
            ControllerTip.SetActive(false);
        }
        else
        {
            KeyTip.SetActive(false);
            ControllerTip.SetActive(true);
            #region 调整格挡界面国语神通描述
            // Each label sits at SkillsGriddingUI child 3, child 0, then child n, child 0, for n
            // from 1 to 5. Label 1 only gets font size 20. Label 2 gets width 310, right aligned.
            // Labels 3 to 5 get width 220, left aligned. The keyboard plan keeps the prefab
            // values.
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(1).GetChild(0).GetComponent<UILabel>().fontSize = 20;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetComponent<UILabel>().fontSize = 20;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetComponent<UILabel>().width = 310;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(2).GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().fontSize = 20;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().width = 220;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(4).GetChild(0).GetComponent<UILabel>().fontSize = 20;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(4).GetChild(0).GetComponent<UILabel>().width = 220;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(4).GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(5).GetChild(0).GetComponent<UILabel>().fontSize = 20;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(5).GetChild(0).GetComponent<UILabel>().width = 220;
            SkillsGriddingUI.transform.GetChild(3).GetChild(0).GetChild(5).GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
            #endregion
        }
     }
     #endregion
}
