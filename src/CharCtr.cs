/*
 * Gives each character a sequential ID and records its capsule collider geometry when it starts.
 * It also turns off physics collisions between characters for a while and turns them back on.
 * Awake assigns m_CharGUID and the knock-motion names. Start resolves roleEntity from m_RoleName,
 * applies the role's standby state, records the capsule's normal size, and ignores collisions with
 * scene objects the role lists. IgnoreCharCollider and CancelIgnoreCharCollider share
 * IgnoreCharColliderList and IgnoreCharColliderLastTime. Both use m_CharGUID as the key into each
 * character's list, so Awake must run before either is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System.Collections;

public partial class CharCtr : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and incremented in Awake, so the first character to wake gets GUID 1
    /// and the next gets 2.
    /// </summary>
    private static int GlobalCharID = 1;

    #region Private Values

    private CharStatesParams m_CharStatesParams = new CharStatesParams();

    /// <summary>
    /// The normal capsule size and center are copied in Start and stay at their defaults when the
    /// object has no CapsuleCollider.
    /// </summary>
    private float m_CharNormalColliderRadius;
    private float m_CharNormalColliderHeight;
    private Vector3 m_CharNormalColliderCenter = Vector3.zero;
    /// <summary>
    /// Only set when a TouchWallTriggerCtr carrying a CapsuleCollider is found on this object or
    /// its children.
    /// </summary>
    private Vector3 m_CharTouchWallColliderCenter = Vector3.zero;

    private List<EffectInfo> m_EffectList = new List<EffectInfo>();
    private List<SoundInfo> m_SoundList = new List<SoundInfo>();

    //隐藏状态标志
    private bool m_bHideStatue = false;
    //闪避状态标志
    private bool m_bDecStatus = false;
    //眩晕状态标志
    public bool m_bStunStatus = false;
    //无敌状态标记
    private bool m_bKnockInvible = false;

    //半透状态标记
    private bool m_IsFadeOut = false;
    //半透恢复自动模式标记
    private bool m_IsFadeOutEnd = false;
    //半透恢复手动模式标记
    private bool m_IsRecoverFadeOut = false;

    public bool m_IsTouchWallCancelMove = false;
    public bool m_IsPlayerEffect = false;

    public bool IsNetherImp = false;
    /*跑动切换方向标志*/
    private bool m_IsRunTurning = false;
    //第八个技能释放，要求角色方向不能发生变化
    public bool m_IsForbidChangeForward = false;

    //让人物变成透明状态
    public bool m_IsInvisiableShader = false;

    #endregion

    #region Public Values

    //人物配置参数
    public float m_IgloreLandingTime = 0.4f;
    public float m_MaxWallJumpDelay = 0.5f;
    public float m_MirrorJumpLastTime = 1.5f;
    public string m_CharDeadPrefabName = String.Empty;
    public float boxPower = 4000;
    [HideInInspector]
    public int pullBoxPower = 6960;
    public float boxMass = 900;

    public bool IsUseGravity = true;

    public float MaxDropSpeed = 10;
    #endregion

    #region Command Record

    public int m_CharGUID;
    public string m_RoleName;
    public float m_ExtraJumpingLimit;
    public float m_MovePower;
    public float m_WalkPower;
    public float m_StandardRunVelocity;
    public float m_MinStepVelocity;
    public float m_StandardClimbVelocity;
    public float m_MinClimbVelocity;
    public float m_FloatMovePow;
    public float m_JumpPower;
    public float m_ClimbForce;

    #endregion

    #region 落地特效参数
    private GameObject currentPart;
    private GameObject m_LandingTrigger;
    private float m_ChangeForwordInSkillLastTime = 0f;
    #endregion

    #region 接口部分参数

    public bool IsStatic = false;

    public string GraspTheCastSkillName = null;
    public GameObject GraspTheCastTarget = null;
    public Transform GraspTheCastBeforeParent = null;

    public bool IsGrasped = false;
    public bool m_IsIngoreBackAndDown = false;

    public int GraspStatusID = 0;
    //下面代码是强制角色播放某个动画的功能 
    //要播的动画的名字
    private string ForcePlayMotionPrevName = String.Empty;
    //强制角色播放某个动画
    public bool InForcePlayMotion = false;
    //播放的动画结束后做的事情
    private Action ForcePlayMotionComplated = null;
    //强制播放的动作是否回到之前的状态， 如果强制播放的动作和本来的状态相同的话，回到之前的上一个状态需要再上一个状态时间加上start到当前时间
    private float ForcePlayMotionPrevTime = 0f;
    //记录上次的触发器是否是都打开的情况。这个触发器指挂载在角色下面的碰撞盒
    private bool AllTriggerIsOpen = false;//如果角色进入不稳定的状态栈或者是特殊的状态栈的时候，把这个触发器关闭。角色设置为Static状态的时候，设置成不稳定状态

    //因为Apartment那个地图特殊，墙边的机关和墙边会有一个碰撞盒，但是有时弹反之后，技能buff转身时候的马镜会抵在墙上出不来，所以写了这段。把机器的模仿碰撞关了
    public GameObject NearMoveBox = null;
    public bool BackHaveCliff;
    public GroundType CurrentGroundType;
    public GameObject CurrentLadder = null;
    public LadderType CurrentLadderType;
    public string CurrentMirrorWallType = null;

    //两个角色碰撞盒无效的剩余时间
    public float IgnoreCharColliderLastTime = 0f;
    private bool InMotionIgnoreCharCollider = false;
    /// <summary>
    /// Keyed by the other character's m_CharGUID. It holds only the characters this one started
    /// ignoring, so the record is one-sided even though Physics.IgnoreCollision affects the pair.
    /// </summary>
    public Dictionary<int, CharCtr> IgnoreCharColliderList = new Dictionary<int, CharCtr>();
    /// <summary>
    /// Filled with five knock-back and knock-down motion names in Awake.
    /// </summary>
    private List<String> MotionIgnoreCharColliderList = new List<string>();

    //新碰撞盒尺寸
    private float BoundingBoxChangeLastTime = 0f;
    private float BoundingBoxChangeHeight = 0f;

    private float StandbyStateChangeTime = 0.1f;
    public float StandbyStateChangeLastTime = 0f;
    //切换的时候 当前的待机动画的速度
    private float StandbyStateOldValue;
    //切换的时候 当前的待机动画的速度
    private float StandbyStateTargetValue;

    private Transform OldParent;

    #endregion

    #region 脚底下触发器完成的事情
    public List<String> GateQue = new List<string>();
    public List<Vector3> vecQue = new List<Vector3>();
    public List<int> LifeQue = new List<int>();
    public List<double> EnergyQue = new List<double>();
    #endregion

    #region 时光飞梭的倒退资源
    /// <summary>
    /// Body时间点
    /// </summary>
    public List<float> BodyTimeList = new List<float>();
    /// <summary>
    /// Body资源
    /// </summary>
    public List<GameObject> BodyObjList = new List<GameObject>();

    /// <summary>
    /// 角色之前释放过来的技能
    /// </summary>
    public List<GameObject> m_CastedMissileList = new List<GameObject>();
    #endregion


    #region KnockDown 方式
    private bool IsPlayDownSound = false;
    #endregion

    private Animator ani;
    private Rigidbody body;
    private CharInstanceModel model;
    public ERole roleEntity;

    private bool IsPlayBorn = false;

    private int BornStatusID = 0;
    private int KnockDownInvincibleStatusID = 0;

    private float OldMass;
    private float ChangeMassLastTime = 0;


    public float CharPreXPosition = 0f;
    public bool InitPlayStandBy = true;

    #region 动态的材质
    
    public List<AddMaterialData> AddMaterialsList = new List<AddMaterialData>();

    private ArrayList m_CharDefaultMaterials = new ArrayList();
    private ArrayList m_CharPartDefaultMaterials = new ArrayList();
    private List<CharMaterialType> m_InvisiableMaterials = new List<CharMaterialType>();

    private float m_MaterialChangeTime = 0;
    private int m_UpdateMaterialType = 0;
    private GameObject bodyInterrupt;
    #endregion

    #region 卡片时光穿梭
    private bool IsPlayTimeStopEffect = false;
    private bool IsPlayTimeStopEndEffect = false;

    private GameObject TimeStopEffect = null;
    #endregion

    #region 角色等级保护

    private ERoleLevel roleLevel;

    #endregion

    private GameObject Killer = null;
    private bool isKillForce = false;

    #region 修正collider
    private float FloatColliderDeltY = 0;
    #endregion

    public Dictionary<string, int> SummonRecord           = new Dictionary<string, int>();
    public Dictionary<string,List<GameObject>> SummonObjRecord = new Dictionary<string, List<GameObject>>();

    #region GrassWind

    private float timeDelta = 3f;

    #endregion

    #region HeartBeat

    private Dictionary<Collider, CrossPlatformCollider> IgnorePlatformColliderDic = new Dictionary<Collider, CrossPlatformCollider>();
    
    #endregion

    #region Custom Freeze
    private GameObject blackObj;
    #endregion

    #region 登梯子最后的状态
    private int ClimbEndState;
    #endregion

    private float LookAtSomeOneAngle;
    private float LookAtSomeOneLastTime = 0f;

    #region 攻击
    private float LastBeHitTime = 0;
    private float MaxLastBeHitTime = 0.0668f;
    #endregion

    private void Awake()
    {
        // Post-increment hands out the current counter value and then bumps it, so IDs are unique
        // within one run.
        m_CharGUID = GlobalCharID++;
        MotionIgnoreCharColliderList.Add("Knockback0");
        MotionIgnoreCharColliderList.Add("Knockback1");
        MotionIgnoreCharColliderList.Add("Knockdown");
        MotionIgnoreCharColliderList.Add("FloatKnockdown");
        MotionIgnoreCharColliderList.Add("FloatKnockdownEnd");
    }

    private void Start()
    {
        // Remembers the parent the transform had at Start.
        OldParent = transform.parent;
        Init();
        // The next line reads StandByType straight away, so m_RoleName must resolve to a role or
        // Start throws here.
        roleEntity = LObjectIndex.GetRoleByRoleName(m_RoleName);
        SetStandbyState((int)roleEntity.StandByType, 0f);

        CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
        if (capsule != null)
        {
            m_CharNormalColliderCenter = capsule.center;
            m_CharNormalColliderRadius = capsule.radius;
            m_CharNormalColliderHeight = capsule.height;

            // The touch-wall center is only looked for when this object has its own capsule.
            TouchWallTriggerCtr touchWall = gameObject.GetComponentInChildren<TouchWallTriggerCtr>();
            if (touchWall != null && touchWall.GetComponent<CapsuleCollider>() != null)
            {
                m_CharTouchWallColliderCenter = touchWall.GetComponent<CapsuleCollider>().center;
            }
        }

        // IgnoreObjectsCollider is a '#'-separated list of object names, so "A#B" is split into
        // "A" and "B". Names that GameObject.Find cannot locate, or objects without a Collider,
        // are skipped without error.
        if (!string.IsNullOrEmpty(roleEntity.IgnoreObjectsCollider) && capsule != null)
        {
            foreach (string objName in roleEntity.IgnoreObjectsCollider.Split('#'))
            {
                GameObject obj = GameObject.Find(objName);
                if (obj == null)
                    continue;

                Collider objCollider = obj.GetComponent<Collider>();
                if (objCollider == null)
                    continue;

                Physics.IgnoreCollision(capsule, objCollider, true);
            }
        }

        // Static characters return before the animator's StandBy flag is set, so their
        // m_LandingTrigger stays null.
        if (IsStatic)
            return;

        gameObject.GetComponent<Animator>().SetInteger("StandBy", 1);
        // FindChild looks under this transform. If no "LandingTrigger1" child exists, reading
        // .gameObject throws, so non-static characters need that child.
        m_LandingTrigger = gameObject.transform.FindChild("LandingTrigger1").gameObject;
    }

    public void CancelIgnoreCharCollider()
    {
        // Roles configured to always ignore character collisions return here. Nothing is restored,
        // and the timer is not cleared either.
        if (roleEntity.IgnoreCharCollider)
            return;

        IgnoreCharColliderLastTime = 0f;

        Dictionary<int, CharCtr> charList = null;
        // A player restores every pair it recorded. Any other character only considers the current
        // player, in a fresh dictionary, so pairs it recorded with other NPCs are left as they
        // are.
        if (gameObject.tag.CompareTo("Player") == 0)
        {
            charList = IgnoreCharColliderList;
        }
        else
        {
            charList = new Dictionary<int, CharCtr>();
            if (LPlayerStatus.GetCurrentPlayer() != null)
            {
                CharCtr player = LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>();
                charList.Add(player.m_CharGUID, player);
            }
        }

        foreach (CharCtr other in charList.Values)
        {
            // Skips entries whose component was destroyed. Their keys are still removed in the
            // loop below.
            if (other == null || other.ToString() == "null")
                continue;

            // A pair's collision only comes back if the other character is not itself still
            // ignoring this one. Both characters must also be active and have capsules. If the
            // other still lists this GUID, its ignore stays in force.
            if (!other.IgnoreCharColliderList.ContainsKey(m_CharGUID)
                && GetComponent<CapsuleCollider>() != null
                && other.GetComponent<CapsuleCollider>() != null
                && gameObject.activeSelf
                && other.gameObject.activeSelf)
            {
                Physics.IgnoreCollision(GetComponent<CapsuleCollider>(), other.GetComponent<CapsuleCollider>(), false);
            }
        }

        // For a player, charList is the same dictionary as IgnoreCharColliderList. Copying the
        // keys with ToList lets them be removed without changing the collection while it is
        // enumerated.
        foreach (int charGuid in charList.Keys.ToList())
        {
            IgnoreCharColliderList.Remove(charGuid);
        }
    }

    /// <summary>
    /// Turns off collisions between this character's capsule and every other active character for
    /// the given time. A lastTime of exactly 0 cancels instead.
    /// </summary>
    public void IgnoreCharCollider(float lastTime)
    {
        if (lastTime == 0f)
        {
            CancelIgnoreCharCollider();
            return;
        }

        // Only stores the duration. Counting it down and calling the cancel happen outside this
        // method.
        IgnoreCharColliderLastTime = lastTime;

        // FindGameObjectsWithTag returns only active objects. Candidates are every "NPC"-tagged
        // object followed by every "Player"-tagged one.
        List<GameObject> charObjects = GameObject.FindGameObjectsWithTag("NPC").ToList();
        List<GameObject> playerObjects = GameObject.FindGameObjectsWithTag("Player").ToList();
        charObjects.AddRange(playerObjects);

        foreach (GameObject charObject in charObjects)
        {
            if (gameObject == charObject)
                continue;

            CharCtr other = charObject.GetComponent<CharCtr>();
            if (other == null)
                continue;

            // Characters already recorded are skipped. A repeated call with a nonzero time
            // therefore only refreshes IgnoreCharColliderLastTime and adds characters that newly
            // qualify.
            if (IgnoreCharColliderList.ContainsKey(other.m_CharGUID))
                continue;

            // Pairs where either side lacks a capsule, has it disabled, or is inactive are not
            // recorded. So a character that becomes active later is not ignored until another call
            // picks it up.
            if (GetComponent<CapsuleCollider>() == null
                || other.GetComponent<CapsuleCollider>() == null
                || !GetComponent<CapsuleCollider>().enabled
                || !other.GetComponent<CapsuleCollider>().enabled
                || !gameObject.activeSelf
                || !other.gameObject.activeSelf)
                continue;

            // Only this character's list gains the entry. The other character's
            // IgnoreCharColliderList is left unchanged.
            IgnoreCharColliderList.Add(other.m_CharGUID, other);
            Physics.IgnoreCollision(GetComponent<CapsuleCollider>(), other.GetComponent<CapsuleCollider>(), true);
        }
    }

    public void NPCIgnoreNPCCollider()
    {
    }
}
