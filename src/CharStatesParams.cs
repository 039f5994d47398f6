/*
 * Holds one character's mutable state for movement, climbing, skills, status effects, buffs and
 * death as public fields that other code reads and writes directly. SetMoving is the only member
 * with logic. The initializers here set the values a new instance starts with.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using PathologicalGames;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Most fields start at zero, false or null, but not all of them: m_HandController starts at 1,
/// several facing flags start true, and m_BoundFloatLastTime starts at -1.
/// </summary>
public class CharStatesParams
{

	public bool m_InJumpping = false; //正在跳跃的状态执行，用于限制在跳跃技能中禁止移动
	public bool m_IsHoldingEdge = false; //是否是抓住沿状态
    public float m_IgnoreHoldingEdgeTime = 0f; //过渡状态中无视抓沿状态
	public bool m_IsGravity = false; //是否受重力(删除PlayerStates和CloserStates中的Gravity变量)
	public float m_GravityLastTime = 0f;

    public bool m_EndSkillStatus = false; //SkillState是否结束表示

	public int m_HandController = 1; //左手操作(点击鼠标不断释放技能或一次释放技能)
	public bool m_bSleepStatus = false; //休眠状态(方向键移动或鼠标移动摄像头可脱离休眠状态，配合Idle动作)

    /// <summary>
    /// Starts as an empty string, not null, so string calls on it work before any defend skill is
    /// set.
    /// </summary>
    public string m_CurrentDefendSkill = string.Empty; //角色当前防御技能

    public bool IsCharForword = true;   //腿的朝向
    //成功被移动、防御技能跳跃后恢复状态(人物位于地面时位置恢复策略会失效，只有mesh替换动画播完才会)
    public bool m_needFadeRecover = false;

    public int m_NormalDisInjuredCount = 0;  //记录移动类技能碰到普通盾牌次数，用于控制释放次数
    public int m_FarDisInjuredCount = 0;     //记录移动类技能碰到远程盾牌次数，用于控制释放次数
    public int m_NearDisInjuredCount = 0;    //记录移动类技能碰到近战盾牌次数，用于控制释放次数
    public int m_SpecialDisInjuredCount = 0;
    public int m_DeadHP = 0;                //实体死亡判定血量

    #region 连击技

    //连击技连击次数
    public int m_JumpTimes = 0;

    #endregion

    #region 攀爬侧边

    public float m_LastWallJumpDelay = 0f;           //墙壁跳和跳跃之间间隔两帧
    public float m_LastLeaveHoldingDelay = 0f;          //放手攀爬后落地前间隔13帧
    public bool m_WallJumpTriggerState;
    /// <summary>
    /// One flag per climb trigger; the array is allocated here, so indices 0 and 1 are valid from
    /// the start.
    /// </summary>
    public bool[] m_ClimbTriggerState = new bool[2];
    public bool m_LastClimbCharForword = true;
    public bool m_LastFreamCharForword = true;

    #endregion

    #region 轻功落地

    //轻功落地变量初始化使用trigger，后面为飞行状态
    public int m_ClimbingPara = 0;           //行走格挡运动参数
    public int m_ClimbMovingPara = 0;        //行走格挡方向参数
    public int m_ClimbEnd = 0;               //脱离墙壁挂机表示
    public int m_FloatPara = 0;              //漂浮状态
    public int m_RunTurn;                    //奔跑掉头
    public int m_JumpCrushWall = 0;          //飞行状态中如果检测下方紧挨墙面进行落地碰撞检测
    public bool m_IsJumpCrushWallTriggered = false;
    public int m_JumpFromWall = 0;           //角色从墙壁或装置上跳跃脱离
    public float m_MoveSpeedAbs = 0;
    public bool m_InSkill = false;           //控制技能执行中不要释放另外技能
    public bool m_InSkillBreak = false;      //技能执行中被打断表示
    public string m_SkillBreakName;          //技能打断skillName
    public bool m_IsDisable = false;         //角色受虚弱控制状态
    public float m_DisableLastTime = 0f;        //受虚弱效果影响时间间隔

    public int m_LockPosLastFream = 0;        //控制技能中角色锁定位置，伴随移动按键会存在角色移动的bug
    public float m_LaunchIllusionLastTime = 0f;   //两次衍生之间间隔0.2

    public float m_IllusionLifeTime = 0f;         //分身存活时长 3秒
    public int m_LaunchIllusionFreamInterval = 0;       //建立两个分身之间间隔时间必须为两帧//2秒内

    public float m_LastIgloreLandingTime = 0f;              //连续碰撞地面削弱移动速度

    //off default
    public string BreakSkillName;
    public float BreakSkillFrame;
    public bool BreakSkillForward;
    #endregion

    #region 砝码机

    public float m_SkillNameSaveTime = 0f;          //记录上一个技能名的时间，用于判断是否是出招阶段
    public string m_PreSkillName;                   //记录前一技能名
    public string m_CurSkillName;                   //记录当前技能名

    public int MoveBoxPrepare = 0;                      //移动前准备工作
    public bool PushBox = false;                        //推状态条件满足
    public bool PullBox = false;                        //拉状态条件满足

    #endregion

    #region Climb

    //记录开始攀钩的时间，用于判断放手时间(传参用math.fmin处理)
    public float m_HoldEdgeLastTime = 0f;

    public GameObject m_ClimbTrigger1TouchObj = null;

    //添加背包后特殊处理跳跃动画状态
    public bool m_StartInterupt = false;
    public bool m_IsTouchWall = false;
    public int m_TouchWallType = 0;

    //跳一落地播放trigger动画后有个飞行状态
    public bool m_LandingTriggerState = false;

    public bool m_LandingCharPart = false;


    #endregion

    #region 控制Bound动作

    /// <summary>
    /// Starts at -1 where the other time fields start at 0.
    /// </summary>
    public float m_BoundFloatLastTime = -1;
    public float m_BoundFloatTargetHeight = 0;

	#endregion

	#region 动作卡顿时间

	public bool TimeOut = false;
    public bool TimeOutPlayStandBy = true;

	#endregion

	#region 判断一次技能

	public bool JumpOneSkillChr = true;
    public bool JumpOneSkill = false;

	#endregion

	#region 静止时间

	public float StopTime = 0f;
    /// <summary>
    /// StopAction and m_BlackStopAction both default to "StandBy", not to an empty string.
    /// </summary>
    public string StopAction = "StandBy";

	#endregion

	#region 僵直时间

	public bool bLastFreamStop = false;

    #endregion

    #region 冰冻时间

    public bool bLastFreamFrozen = false;

    #endregion

    #region 挂起时间

    public bool m_bLastFreamBound = false;

	#endregion

	#region 睡眠时间

	public bool m_StopSleepTime = false;

	#endregion

	#region 黑化时间

    public bool m_CanBlack = true;
    public float m_BlackTime = 0f;
    public float m_BlackStopTime = 0f;
    public string m_BlackStopAction = "StandBy";
    /// <summary>
    /// Starts at 1 where the other black-state times start at 0.
    /// </summary>
    public float m_BlackRecoverTime = 1f;

    #endregion

    #region 恐惧时间
    public bool m_bLastFreamFear = false;

    public float m_ForbidChangeForwardTime = 0;

    public float m_InvisiableShaderTime = 0;

    #endregion

    #region Buff

    public float m_SpecialCountCoolingTime = 0f;           //玛尔斯等召唤类buff
    public float m_SpecialCountCoolingDeltaTime = 0f;

    public float m_CurrentSpecialCountCoolingTime = 0f;
    public float m_CurrentSpecialCountCoolingDeltaTime = 0f;
    public int m_CurrentSpecialCount = 0;

    /// <summary>
    /// Both add intervals start at 0.1, not 0.
    /// </summary>
    public float m_LastEnergyAddInterval = 0.1f;
    public float m_LastLifeAddInterval = 0.1f;
    #endregion

    public float GroundTiltAngle = 0f;
    public bool PassRunStop = false;

    //Add On 运动状态
    public CharForceMoveState MoveState = new CharForceMoveState();
    public float StandbyState = 0f;

    public bool m_IsMoving; //是否移动
    /// <summary>
    /// Compares the enum's underlying value: any type above zero sets m_IsMoving, and zero or below
    /// clears it. m_IsWalk is set to true only for Walk, and this method never sets it back to
    /// false, so a later non-walk call leaves it unchanged.
    /// </summary>
    public void SetMoving(Assets.Scripts.Model.MoveType moveType)
    {
        if (moveType > 0)
        {
            m_IsMoving = true;
        }
        else
        {
            m_IsMoving = false;
        }
        if (moveType == Assets.Scripts.Model.MoveType.Walk)
        {
            m_IsWalk = true;
        }
    }
    public bool m_IsSlingCatch; //是否被弹弓碰撞住
    public bool m_IsSlingCatchDead; //是否被弹弓引爆炮弹碰撞住
    public bool m_IsContinueJump; //是否持续按着2键
    public bool m_IsWalk;//是否走动状态
    public Vector3 MoveDir;//移动的方向

    public bool m_IsDead; //角色是否死亡
    public bool m_IsInDeadSkill; //角色是否处于被击中状态

    public bool m_IsEnterTimeStop; //冰冻无敌术是否进入冻结状态
    public string m_DeadSkill; //角色死亡技能
    public bool m_IsExcuteSpecialDeadSkill; //角色执行死亡技能
    public int m_DeadStatus; //角色死亡状态
    public bool m_IsDeadInvincible; //角色处于死亡无敌状态
    public bool m_IsValidHPInDeadSkill; //角色死亡技能是否处于不死状态
}
