using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;

// 角色cs脚本：状态参数、朝向、控制器切换、特效与音效、召唤、攀爬、受击和对话朝向
public partial class CharCtr : MonoBehaviour
{
    #region 常量

    /// <summary>
    /// AddEffect types: skill effects carry the skill ID, status effects the status ID.
    /// </summary>
    private const int SkillEffectType = (int)EffectType.EffectTypeHitEffect;
    private const int StatusEffectType = (int)EffectType.EffectTypeSkilStatus;

    /// <summary>
    /// HandController values of the animator: the character's own (fight) state machine and the
    /// drama (NPC) one. CharStatesParams starts on the own one.
    /// </summary>
    private const int SelfHandController = 1;
    private const int DramaHandController = 0;

    //受击闪白材质
    private const string HitMaterialName = "BeHit";
    //无敌时身上的特效
    private const string InvincibleEffectName = "BodyInterrupt";
    //技能中允许转向的时间窗口
    private const float ChangeForwordInSkillWindow = 0.2f;
    //对话转身用时
    private const float LookAtSomeOneTurnTime = 0.3f;
    //地面和墙的层
    private const int GroundLayerMask = 1 << (int)LayerEnum.PlatForm_BackgroundSolid | 1 << (int)LayerEnum.BasicScenery;

    #endregion

    #region 初始化

    /// <summary>
    /// Caches the Animator, Rigidbody and CharInstanceModel the other parts use, so a character
    /// added at runtime (LMapStatus.CreateChar) can be driven before its first Update.
    /// </summary>
    public void Init()
    {
        ani = GetComponent<Animator>();
        body = GetComponent<Rigidbody>();
        model = GetComponent<CharInstanceModel>();
    }

    /// <summary>
    /// The flags, timers and counters this character carries. It is the same object for the
    /// character's whole life, so callers may keep it.
    /// </summary>
    public CharStatesParams GetCharStateParams()
    {
        return m_CharStatesParams;
    }

    /// <summary>
    /// Finds the instance model of a character, or of the character a part (CharPartCtr) belongs
    /// to. Null when there is none.
    /// </summary>
    public static CharInstanceModel GetCharInstanceModel(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        CharInstanceModel charModel = obj.GetComponent<CharInstanceModel>();
        CharPartCtr part = obj.GetComponent<CharPartCtr>();
        if (charModel == null && part != null && part.CharObj != null)
        {
            charModel = part.CharObj.GetComponent<CharInstanceModel>();
        }
        return charModel;
    }

    /// <summary>
    /// The role name the skill tables are keyed by: a copy (ReplisomeObj) uses the role it copies,
    /// every other character its own m_RoleName.
    /// </summary>
    public string GetRealRoleName()
    {
        ReplisomeObj replisome = GetComponent<ReplisomeObj>();
        if (replisome != null && !string.IsNullOrEmpty(replisome.TargetRoleName))
        {
            return replisome.TargetRoleName;
        }
        return m_RoleName;
    }

    /// <summary>
    /// True when the NPC carries a TipsTrigger whose hint is the target of a TipsHappened step
    /// that a task in progress has not met yet, so talking to it moves a task on.
    /// </summary>
    public static bool IsTaskNpc(GameObject npc)
    {
        if (npc == null)
        {
            return false;
        }
        TipsTrigger tips = npc.GetComponent<TipsTrigger>();
        IMRole player = LPlayerStatus.GetCurrentPlayerStatus();
        if (tips == null || player == null || player.TaskList == null)
        {
            return false;
        }
        string tipsID = (tips.tipsEntity != null ? tips.tipsEntity.ID : tips.m_TipsID).ToString();
        foreach (IMRoleTask task in player.TaskList)
        {
            if (task == null || task.State != IMRoleTaskState.Progress)
            {
                continue;
            }
            foreach (ETaskExcute step in LPlayerTaskStatus.GetTaskExcuteType(TaskExcuteType.TipsHappened, task.TaskTemplateID))
            {
                if (string.IsNullOrEmpty(step.TargetValue) || step.TargetValue.ToLower() != tipsID.ToLower())
                {
                    continue;
                }
                // A met step has the template's target copied into its status (see
                // LPlayerTaskStatus.TaskExcute).
                IMRoleTaskExcute stepStatus = task.ExcuteList == null ? null : task.ExcuteList.FirstOrDefault(e => e != null && e.TaskTemplateStepID == step.ID);
                if (stepStatus == null || stepStatus.TargetValue != step.TargetValue)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion

    #region 朝向

    /// <summary>
    /// Takes the facing from the rotation the character was placed with (a y angle near 0 faces
    /// right, near 180 faces left), snaps the rotation to that side and records it as last frame's
    /// facing too, so no run-turn starts.
    /// </summary>
    public void InitCharForword()
    {
        bool forword = IsRotationForword();
        m_CharStatesParams.IsCharForword = forword;
        m_CharStatesParams.m_LastFreamCharForword = forword;
        m_IsRunTurning = false;
        ApplyForwordRotation(forword);
    }

    /// <summary>
    /// Turns the character to face right (true) or left and returns whether it now faces that
    /// way. Unless isForce, a character may not turn while changing facing is forbidden or while it
    /// is paralysed, frozen or bound. isSkillTurn marks a turn made by the character's own skill
    /// (a QE break, a skill's SetForward event): during a skill it opens the short window in which
    /// the player may still steer. The rotation follows at once, except for characters that turn
    /// with a run-turn (bosses), whose rotation PlayRunTurnMotion brings round, and static
    /// characters, whose AIContorller turns them gradually; isImmediately turns those at once too.
    /// </summary>
    public bool SetCharForword(bool isForword, bool isForce = false, bool isSkillTurn = false, bool isImmediately = false)
    {
        if (!isForce)
        {
            bool isForbid = m_IsForbidChangeForward || m_CharStatesParams.m_ForbidChangeForwardTime > 0
                || m_CharStatesParams.bLastFreamStop || m_CharStatesParams.bLastFreamFrozen || m_CharStatesParams.m_bLastFreamBound;
            if (isForbid)
            {
                return m_CharStatesParams.IsCharForword == isForword;
            }
        }

        m_CharStatesParams.IsCharForword = isForword;
        if (isSkillTurn && m_CharStatesParams.m_InSkill)
        {
            m_ChangeForwordInSkillLastTime = ChangeForwordInSkillWindow;
        }
        if (isImmediately || (!IsStatic && !IsRunTurnRole()))
        {
            m_IsRunTurning = false;
            ApplyForwordRotation(isForword);
        }
        return true;
    }

    /// <summary>
    /// 1 while the window for changing facing during a skill is open, otherwise 0.
    /// </summary>
    public int GetCanCanChangeForwordInSkillTime()
    {
        return m_ChangeForwordInSkillLastTime > 0 ? 1 : 0;
    }

    /// <summary>
    /// True while a run-turn is playing.
    /// </summary>
    public bool isPlayRurnTurn()
    {
        if (m_IsRunTurning)
        {
            return true;
        }
        Animator animator = GetComponent<Animator>();
        return animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName("RunTurn02");
    }

    /// <summary>
    /// Called each frame for characters that turn with a run-turn. When the facing and the
    /// rotation disagree, RunTurn02 plays and FinishRunTurn sets the rotation once it ends; with
    /// isRunTurn false the rotation is set at once instead. Nothing starts while a turn or a skill
    /// is playing.
    /// </summary>
    private void PlayRunTurnMotion(bool isRunTurn)
    {
        if (m_IsRunTurning || m_CharStatesParams.m_InSkill)
        {
            return;
        }
        if (IsRotationForword() == m_CharStatesParams.IsCharForword)
        {
            return;
        }
        Animator animator = GetComponent<Animator>();
        if (!isRunTurn || animator == null)
        {
            ApplyForwordRotation(m_CharStatesParams.IsCharForword);
            return;
        }
        m_IsRunTurning = true;
        animator.Play("RunTurn02", 0, 0f);
    }

    /// <summary>
    /// Bosses turn with RunTurn02, except plants that don't need to turn; the same test as Update.
    /// </summary>
    private bool IsRunTurnRole()
    {
        if (roleEntity == null || roleEntity.Type != CharType.Boss)
        {
            return false;
        }
        return !(roleEntity.Species == SpeciesType.Plant && roleEntity.NeedTurn == false);
    }

    private bool IsRotationForword()
    {
        float y = transform.localEulerAngles.y % 360f;
        if (y < 0)
        {
            y += 360f;
        }
        return y < 90f || y > 270f;
    }

    private void ApplyForwordRotation(bool isForword)
    {
        if (isForword)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, -180, 0);
        }
    }

    #endregion

    #region 动作

    /// <summary>
    /// The name of the clip the base layer is playing, or an empty string.
    /// </summary>
    public string GetCurrentPlayingAnimationClip()
    {
        Animator animator = GetComponent<Animator>();
        if (animator == null)
        {
            return string.Empty;
        }
        return Utility.GetAnimatorCurrentStateName(animator, animator.GetCurrentAnimatorStateInfo(0));
    }

    /// <summary>
    /// Hands the animator to the character's own (fight) state machine through the HandController
    /// parameter. Nothing happens when it already has it, unless isAlwaysBlend: then the standby of
    /// that state machine is played again as well.
    /// </summary>
    public void ChangeToSelfController(bool isAlwaysBlend = false)
    {
        ChangeHandController(SelfHandController, "StandBy", isAlwaysBlend);
    }

    /// <summary>
    /// Hands the animator to the drama (NPC) state machine; see ChangeToSelfController.
    /// </summary>
    public void ChangeToDramaController(bool isAlwaysBlend = false)
    {
        ChangeHandController(DramaHandController, "NPCStandBy", isAlwaysBlend);
    }

    private void ChangeHandController(int handController, string standByState, bool isAlwaysBlend)
    {
        if (m_CharStatesParams.m_HandController == handController && !isAlwaysBlend)
        {
            return;
        }
        m_CharStatesParams.m_HandController = handController;
        Animator animator = GetComponent<Animator>();
        if (animator == null)
        {
            return;
        }
        animator.SetInteger("HandController", handController);
        if (isAlwaysBlend)
        {
            animator.Play(standByState, 0, 0f);
        }
    }

    /// <summary>
    /// Sets the standby pose the animator's StandbyState blends to. Update moves the value there
    /// over changeTime seconds (the last time given when null); a time of zero or less sets it at
    /// once. Asking again for the target already set does not restart the blend.
    /// </summary>
    public void SetStandbyState(float state, float? changeTime = null)
    {
        bool isAtOnce = changeTime.HasValue && changeTime.Value <= 0;
        if (state == StandbyStateTargetValue && !isAtOnce)
        {
            return;
        }
        if (state != StandbyStateTargetValue)
        {
            IsPlayDownSound = false;
        }
        StandbyStateOldValue = m_CharStatesParams.StandbyState;
        StandbyStateTargetValue = state;
        if (isAtOnce)
        {
            StandbyStateChangeLastTime = 0;
            m_CharStatesParams.StandbyState = state;
            return;
        }
        if (changeTime.HasValue)
        {
            StandbyStateChangeTime = changeTime.Value;
        }
        StandbyStateChangeLastTime = StandbyStateChangeTime;
    }

    /// <summary>
    /// Plays motionName on the base layer (a motion already playing goes on from where it is) and
    /// calls complated once it has played through (see Update). fadeLength is the blend the motion
    /// was asked with; the motion starts at once.
    /// </summary>
    public void ForcePlayMotion(string motionName, float fadeLength = 0f, Action complated = null)
    {
        Animator animator = GetComponent<Animator>();
        if (animator == null || string.IsNullOrEmpty(motionName))
        {
            return;
        }
        InForcePlayMotion = true;
        ForcePlayMotionComplated = complated;
        animator.Play(motionName, 0);
    }

    /// <summary>
    /// Ends any forced motion and stands the character still in the standby of the state machine
    /// it is on; TimeOut may play standby again.
    /// </summary>
    public void PlayStandBy()
    {
        InForcePlayMotion = false;
        ForcePlayMotionComplated = null;
        m_CharStatesParams.TimeOutPlayStandBy = true;
        m_CharStatesParams.SetMoving(MoveType.None);
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play(m_CharStatesParams.m_HandController == DramaHandController ? "NPCStandBy" : "StandBy", 0, 0f);
        }
    }

    /// <summary>
    /// Holds the character (a warp): input is off, moves stop and TimeOut freezes it in standby
    /// unless a forced motion plays. Resume undoes it.
    /// </summary>
    public void Pause()
    {
        PlayerController controller = GetComponent<PlayerController>();
        if (controller != null)
        {
            controller.enabled = false;
        }
        m_CharStatesParams.SetMoving(MoveType.None);
        CancelForceMove();
        m_CharStatesParams.TimeOut = true;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
        }
    }

    public void Resume()
    {
        PlayerController controller = GetComponent<PlayerController>();
        if (controller != null)
        {
            controller.enabled = true;
        }
        m_CharStatesParams.TimeOut = false;
    }

    #endregion

    #region 移动与重力

    /// <summary>
    /// Run speed in game units (FixedUpdate divides by 461 for world units a second): the move
    /// power raised by the MoveSpeed attribute, so 2000 with 0.2 gives 2400.
    /// </summary>
    public float GetMoveSpeed()
    {
        return m_MovePower * GetMoveSpeedScale();
    }

    /// <summary>
    /// Walk speed in game units, raised by the MoveSpeed attribute like the run speed.
    /// </summary>
    public float GetWalkSpeed()
    {
        return m_WalkPower * GetMoveSpeedScale();
    }

    /// <summary>
    /// A box is pushed or pulled at walking pace.
    /// </summary>
    public float GetPushPullSpeed()
    {
        return GetWalkSpeed();
    }

    private float GetMoveSpeedScale()
    {
        CharInstanceModel charModel = GetComponent<CharInstanceModel>();
        if (charModel == null || charModel.RoleStatus == null || charModel.RoleStatus.FightAttribute == null)
        {
            return 1f;
        }
        return 1 + charModel.RoleStatus.FightAttribute.MoveSpeed;
    }

    /// <summary>
    /// Turns the hand-made gravity of UseGravity on or off.
    /// </summary>
    public void SetUseGravity(bool isUseGravity)
    {
        IsUseGravity = isUseGravity;
    }

    /// <summary>
    /// Adds one physics step of gravity to the fall speed while IsUseGravity, in the character's
    /// own time, and caps the fall at MaxDropSpeed.
    /// </summary>
    private void UseGravity()
    {
        if (!IsUseGravity)
        {
            return;
        }
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb == null || rb.isKinematic)
        {
            return;
        }
        float timeScale = GetTimeScale();
        float fallSpeed = rb.velocity.y + Physics.gravity.y * Time.deltaTime / timeScale;
        float maxDropSpeed = MaxDropSpeed / timeScale;
        if (fallSpeed < -maxDropSpeed)
        {
            fallSpeed = -maxDropSpeed;
        }
        rb.velocity = new Vector3(rb.velocity.x, fallSpeed, rb.velocity.z);
    }

    /// <summary>
    /// Measures the slope under the feet from two rays down, one ahead and one behind, as an angle
    /// in degrees: positive uphill in the facing direction, 0 on flat ground, in the air or below
    /// 5 degrees.
    /// </summary>
    private void CheckGroundTiltAngle()
    {
        float angle = 0f;
        if (m_CharStatesParams.m_FloatPara == 0)
        {
            float dir = m_CharStatesParams.IsCharForword ? 1f : -1f;
            Vector3 origin = transform.position + new Vector3(0, 0.5f, 0);
            RaycastHit frontHit;
            RaycastHit backHit;
            if (RaycastDown(origin + new Vector3(dir * 0.2f, 0, 0), out frontHit) && RaycastDown(origin - new Vector3(dir * 0.2f, 0, 0), out backHit))
            {
                Vector3 slope = frontHit.point - backHit.point;
                angle = Vector3.Angle(new Vector3(Mathf.Abs(slope.x), slope.y, 0), Vector3.right);
                if (slope.y < 0)
                {
                    angle = -angle;
                }
                if (Mathf.Abs(angle) < 5f)
                {
                    angle = 0f;
                }
            }
        }
        m_CharStatesParams.GroundTiltAngle = angle;
    }

    private bool RaycastDown(Vector3 origin, out RaycastHit hit)
    {
        Ray ray = new Ray();
        ray.origin = origin;
        ray.direction = Vector3.down;
        return Physics.Raycast(ray, out hit, 1.5f, GroundLayerMask);
    }

    /// <summary>
    /// Sets the capsule height the player uses for lastTime seconds (see FixedUpdate).
    /// </summary>
    public void SetBoundingBox(float lastTime, float height)
    {
        BoundingBoxChangeLastTime = lastTime;
        BoundingBoxChangeHeight = height;
    }

    /// <summary>
    /// Gives the body targetMass for lastTime seconds; Update puts the mass from before back when
    /// the time runs out. A change while one runs keeps the mass from before the first.
    /// </summary>
    public void ChangeMass(float targetMass, int lastTime)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            return;
        }
        if (ChangeMassLastTime <= 0)
        {
            OldMass = rb.mass;
        }
        rb.mass = targetMass;
        ChangeMassLastTime = lastTime;
    }

    /// <summary>
    /// True when an obstacle (ground or wall layer) lies between this character and the target:
    /// at least obstacleNum colliders that belong to neither.
    /// </summary>
    public bool CheckObstacle(GameObject target, int obstacleNum = 1)
    {
        if (target == null)
        {
            return false;
        }
        Vector3 from = GetMiddle(gameObject);
        Vector3 dir = GetMiddle(target) - from;
        float distance = dir.magnitude;
        if (distance <= 0)
        {
            return false;
        }
        int count = 0;
        foreach (RaycastHit hit in Physics.RaycastAll(from, dir.normalized, distance, GroundLayerMask))
        {
            if (hit.collider == null || hit.collider.isTrigger)
            {
                continue;
            }
            // A character may sit under the same root as the ground and walls, so only the two
            // characters' own hierarchies are left out.
            if (hit.transform.IsChildOf(transform) || hit.transform.IsChildOf(target.transform))
            {
                continue;
            }
            count++;
        }
        return count >= obstacleNum;
    }

    private static Vector3 GetMiddle(GameObject obj)
    {
        if (obj.GetComponent<Collider>() == null)
        {
            return obj.transform.position;
        }
        return AreaDetectionCtr.GetColliderMiddle(obj);
    }

    #endregion

    #region 攀爬与墙跳

    /// <summary>
    /// 1 while the character jumps off a wall, 0 otherwise; LateUpdate passes it to the animator.
    /// </summary>
    public void SetJumpFromWallState(int state)
    {
        m_CharStatesParams.m_JumpFromWall = state;
    }

    /// <summary>
    /// Whether the wall trigger touches a jumpable wall; Update starts the wall-jump window from it.
    /// </summary>
    public void SetCWallJumpTriggerState(bool state)
    {
        m_CharStatesParams.m_WallJumpTriggerState = state;
    }

    /// <summary>
    /// The facing the character touched the wall with; a wall jump needs the same facing.
    /// </summary>
    public void SetLastClimbTriggerDir(bool isForword)
    {
        m_CharStatesParams.m_LastClimbCharForword = isForword;
    }

    /// <summary>
    /// Opens the window in which a jump is a wall jump for m_MaxWallJumpDelay seconds.
    /// </summary>
    private void SetLastWallJumpDelay()
    {
        m_CharStatesParams.m_LastWallJumpDelay = m_MaxWallJumpDelay;
    }

    /// <summary>
    /// The climb-up from a ledge (ClimbEnd) begins: the body is held still while it plays.
    /// </summary>
    public void ClimbEndBegin()
    {
        ClimbEndState = 1;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// The climb-up has ended; ClimbEndCheckUpdate sets the character on the ledge next frame.
    /// </summary>
    public void ClimbEndEnd()
    {
        if (ClimbEndState == 1)
        {
            ClimbEndState = 2;
        }
    }

    private void ClimbEndCheckUpdate()
    {
        if (ClimbEndState == 1)
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.velocity = Vector3.zero;
            }
        }
        else if (ClimbEndState == 2)
        {
            FinishClimbEnd();
        }
    }

    /// <summary>
    /// Stands the character on top of the ledge it held, just past its edge, and lets go of the
    /// edge; grabbing it again is blocked for a moment.
    /// </summary>
    private void FinishClimbEnd()
    {
        ClimbEndState = 0;
        GameObject ledge = m_CharStatesParams.m_ClimbTrigger1TouchObj;
        if (ledge != null)
        {
            CapsuleCollider capsule = GetComponent<CapsuleCollider>();
            float radius = capsule != null ? capsule.radius : 0f;
            float top = ledge.transform.position.y + 0.5f * ledge.transform.localScale.y;
            float x;
            if (m_CharStatesParams.IsCharForword)
            {
                x = ledge.transform.position.x - 0.5f * ledge.transform.localScale.x + radius;
            }
            else
            {
                x = ledge.transform.position.x + 0.5f * ledge.transform.localScale.x - radius;
            }
            transform.position = new Vector3(x, top, transform.position.z);
        }
        m_CharStatesParams.m_IsHoldingEdge = false;
        m_CharStatesParams.m_IgnoreHoldingEdgeTime = 0.3f;
        m_CharStatesParams.m_HoldEdgeLastTime = -1;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
        }
    }

    #endregion

    #region 每帧检查

    /// <summary>
    /// The trigger boxes under the character (wall and climb sensors) are closed while it is
    /// static and opened again when it moves by itself. The landing trigger and the hit parts stay
    /// as they are.
    /// </summary>
    private void CloseOrOpenTrigger()
    {
        bool isOpen = !IsStatic;
        if (isOpen == AllTriggerIsOpen)
        {
            return;
        }
        AllTriggerIsOpen = isOpen;
        foreach (Collider col in GetComponentsInChildren<Collider>(true))
        {
            if (!col.isTrigger || col.gameObject == gameObject)
            {
                continue;
            }
            if (col.GetComponent<CharPartCtr>() != null || col.GetComponent<LandingTriggerCtr>() != null)
            {
                continue;
            }
            col.enabled = isOpen;
        }
    }

    /// <summary>
    /// While a knockback or knockdown motion plays, the character passes through other characters.
    /// The ignore is taken only when no timed ignore runs, and cancelled when the motion ends.
    /// </summary>
    private void CheckInMotionIgnoreCharCollider()
    {
        Animator animator = GetComponent<Animator>();
        if (animator == null || roleEntity == null)
        {
            return;
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        bool isInMotion = MotionIgnoreCharColliderList.Any(c => info.IsName(c));
        if (isInMotion && !InMotionIgnoreCharCollider && IgnoreCharColliderLastTime <= 0)
        {
            InMotionIgnoreCharCollider = true;
            IgnoreCharCollider(1000f);
        }
        else if (!isInMotion && InMotionIgnoreCharCollider)
        {
            InMotionIgnoreCharCollider = false;
            CancelIgnoreCharCollider();
        }
    }

    /// <summary>
    /// The current player shows a body effect while invincible; Update removes it once the status
    /// is gone.
    /// </summary>
    private void PlayerInvincibleEffect()
    {
        if (m_IsPlayerEffect || gameObject != LPlayerStatus.GetCurrentPlayer())
        {
            return;
        }
        m_IsPlayerEffect = true;
        GameObject prefab = RENNETIXResource.Load("Prefabs/Effects/" + InvincibleEffectName) as GameObject;
        if (prefab == null)
        {
            return;
        }
        bodyInterrupt = Instantiate(prefab);
        bodyInterrupt.transform.parent = transform;
        bodyInterrupt.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Keeps a shadow copy of the body in its current pose at its current place for lifeTime
    /// seconds (Update removes it). The copy holds only the meshes: scripts, animators,
    /// colliders and sounds are stripped.
    /// </summary>
    private void LauchIllusion(float lifeTime)
    {
        if (lifeTime <= 0)
        {
            return;
        }
        GameObject illusion = new GameObject(name + "_Illusion");
        illusion.transform.position = transform.position;
        illusion.transform.rotation = transform.rotation;
        illusion.transform.localScale = transform.lossyScale;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (!child.activeSelf || child.GetComponent<EffectCtr>() != null || child.GetComponentInChildren<Renderer>() == null)
            {
                continue;
            }
            GameObject copy = Instantiate(child);
            copy.transform.parent = illusion.transform;
            copy.transform.localPosition = child.transform.localPosition;
            copy.transform.localRotation = child.transform.localRotation;
            copy.transform.localScale = child.transform.localScale;
        }
        foreach (MonoBehaviour script in illusion.GetComponentsInChildren<MonoBehaviour>(true))
        {
            DestroyImmediate(script);
        }
        foreach (Animator animator in illusion.GetComponentsInChildren<Animator>(true))
        {
            DestroyImmediate(animator);
        }
        foreach (Collider col in illusion.GetComponentsInChildren<Collider>(true))
        {
            DestroyImmediate(col);
        }
        foreach (AudioSource source in illusion.GetComponentsInChildren<AudioSource>(true))
        {
            DestroyImmediate(source);
        }
        BodyObjList.Add(illusion);
        BodyTimeList.Add(lifeTime);
    }

    /// <summary>
    /// Starts leaving shadow copies (see LauchIllusion) every frameInterval frames for
    /// illusionTime seconds; each copy lasts fadeTime seconds.
    /// </summary>
    public void ContinuingIllusion(float illusionTime, int frameInterval, float fadeTime)
    {
        m_CharStatesParams.m_LaunchIllusionLastTime = illusionTime;
        m_CharStatesParams.m_LaunchIllusionFreamInterval = Mathf.Max(1, frameInterval);
        m_CharStatesParams.m_IllusionLifeTime = fadeTime;
    }

    #endregion

    #region 受击

    /// <summary>
    /// The character was hit: its body flashes with the hit material for MaxLastBeHitTime seconds
    /// of real time.
    /// </summary>
    public void OnBeHit()
    {
        LastBeHitTime = MaxLastBeHitTime;
        AddMaterialData hitMaterial = AddMaterialsList.FirstOrDefault(m => m.name == HitMaterialName && m.objects == gameObject);
        if (hitMaterial != null)
        {
            hitMaterial.time = MaxLastBeHitTime;
            return;
        }
        if (RENNETIXResource.Load("DynamicArtRes/" + HitMaterialName) as Material == null)
        {
            return;
        }
        AddMaterials(HitMaterialName, MaxLastBeHitTime, gameObject);
    }

    /// <summary>
    /// Counts the hit flash down in real time, so it also ends while the game is stopped.
    /// </summary>
    private void OnBeHitUpdate()
    {
        if (LastBeHitTime <= 0)
        {
            return;
        }
        LastBeHitTime -= Time.unscaledDeltaTime;
        if (LastBeHitTime <= 0)
        {
            ClearHitMaterial();
        }
    }

    /// <summary>
    /// Ends the hit flash at once.
    /// </summary>
    public void ClearHitMaterial()
    {
        LastBeHitTime = 0;
        if (AddMaterialsList.Any(m => m.name == HitMaterialName))
        {
            RemoveMaterials(HitMaterialName);
        }
    }

    /// <summary>
    /// Takes the hit flash material off every renderer under obj, whether or not it has a CharCtr
    /// (a pooled character is cleaned this way).
    /// </summary>
    public static void ClearHitMaterial(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        foreach (SkinnedMeshRenderer renderer in obj.GetComponentsInChildren<SkinnedMeshRenderer>(true))
        {
            RemoveHitMaterial(renderer);
        }
        foreach (MeshRenderer renderer in obj.GetComponentsInChildren<MeshRenderer>(true))
        {
            RemoveHitMaterial(renderer);
        }
    }

    private static void RemoveHitMaterial(Renderer renderer)
    {
        Material[] materials = renderer.materials;
        Material[] kept = materials.Where(m => m == null || !m.name.StartsWith(HitMaterialName)).ToArray();
        if (kept.Length != materials.Length)
        {
            renderer.materials = kept;
        }
    }

    /// <summary>
    /// Adds an overlay material to the whole body for changeTime seconds.
    /// </summary>
    public void BodyAddMaterial(string materialName, float changeTime)
    {
        AddMaterials(materialName, changeTime, gameObject);
    }

    /// <summary>
    /// Shows or hides the character's meshes. Hiding runs through the invisible-shader timer, so
    /// UpdateStateTime keeps them hidden until Visable(true).
    /// </summary>
    public void Visable(bool isVisable)
    {
        if (isVisable)
        {
            m_CharStatesParams.m_InvisiableShaderTime = 0;
            VisiableSkinnedMesh();
        }
        else
        {
            m_CharStatesParams.m_InvisiableShaderTime = float.MaxValue;
            InvisiableSkinnedMesh();
        }
    }

    /// <summary>
    /// The character cannot be hurt for lastTime seconds, plus what AddIterruptInvincibleTime
    /// statuses add. After a knockdown (isKnockDown) the invincibility lasts at least a second and
    /// Update keeps it until the character has got up; a second knockdown renews the same status.
    /// </summary>
    public void AddInterruptInvincibleStatus(bool isKnockDown, float lastTime)
    {
        CharInstanceModel charModel = GetComponent<CharInstanceModel>();
        if (charModel == null)
        {
            return;
        }
        float time = lastTime + Status.TriggerAddIterruptInvincibleTime(gameObject);
        if (!isKnockDown)
        {
            if (time > 0)
            {
                AddInvincibleStatus(charModel, time);
            }
            return;
        }
        time = Mathf.Max(time, 1f);
        CharStatusRes current = KnockDownInvincibleStatusID > 0 ? Status.GetStatus(gameObject, KnockDownInvincibleStatusID) : null;
        if (current != null)
        {
            current.m_CurLastTime = Mathf.Max(current.m_CurLastTime, time);
        }
        else
        {
            KnockDownInvincibleStatusID = AddInvincibleStatus(charModel, time);
        }
        m_bKnockInvible = true;
    }

    private int AddInvincibleStatus(CharInstanceModel charModel, float lastTime)
    {
        CharStatusRes status = new CharStatusRes();
        status.MoldeID = Status.GetNewStatusID(gameObject);
        status.m_AddBufferCount = 1;
        status.m_CurLastTime = lastTime;
        status.SuccessScale = 100;
        status.MaxTriggerLayer = 1;
        status.FightAttribute = new EStatusFightAttribute();
        status.statusFuncEventList = new Dictionary<StatusFuncType, List<EStatusFuncEvent>>();
        EStatusFuncEvent func = new EStatusFuncEvent();
        func.OwnerID = status.MoldeID;
        func.EventName = StatusFuncType.Invincible;
        status.statusFuncEventList.Add(StatusFuncType.Invincible, new List<EStatusFuncEvent> { func });
        charModel.m_CharStatusResList.Add(status);
        return status.MoldeID;
    }

    /// <summary>
    /// True while a hit reaction (an interrupt or a knockback) plays.
    /// </summary>
    public bool IsInterrupt()
    {
        Animator animator = GetComponent<Animator>();
        if (animator == null)
        {
            return false;
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        return info.IsName("Interupt0") || info.IsName("Interupt1") || info.IsName("CrouchInterupt") || info.IsName("FloatInterupt")
            || info.IsName("Knockback0") || info.IsName("Knockback1") || info.IsName("KnockbackEnd0") || info.IsName("KnockbackEnd1");
    }

    /// <summary>
    /// Lets go of the character this one holds (see SkillEventsAct.GraspTheCastBegin): the target
    /// gets its parent, physics, colliders, control and flags back and the holder loses its grab
    /// status. With a motion name the target is then thrown through SkillEventsAct.GraspTheCast
    /// with that motion, force, distance, move time, disable time and direction.
    /// </summary>
    public void GraspTheCastEnd(GameObject launcher, string motionName, int interuptForce = 0, float distance = 0f, float moveTime = 0f,
        float disableTime = 0f, string attForward = "None", bool isReflectForward = false)
    {
        GameObject target = GraspTheCastTarget;
        GraspTheCastTarget = null;
        GraspTheCastSkillName = null;
        if (GraspStatusID > 0)
        {
            Status.ClearCurrentStatus(GraspStatusID, gameObject);
            GraspStatusID = 0;
        }
        if (target == null)
        {
            return;
        }
        CharCtr targetCtr = target.GetComponent<CharCtr>();
        if (targetCtr == null)
        {
            return;
        }
        target.transform.parent = targetCtr.GraspTheCastBeforeParent;
        targetCtr.GraspTheCastBeforeParent = null;
        target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, transform.position.z);
        targetCtr.ApplyForwordRotation(targetCtr.GetCharStateParams().IsCharForword);
        Rigidbody rb = target.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = false;
            rb.velocity = Vector3.zero;
        }
        foreach (Collider col in target.GetComponentsInChildren<Collider>(true))
        {
            col.enabled = true;
        }
        if (target.GetComponent<PlayerController>() != null)
        {
            target.GetComponent<PlayerController>().enabled = true;
        }
        if (target.GetComponent<AIContorller>() != null)
        {
            target.GetComponent<AIContorller>().enabled = true;
        }
        targetCtr.IsStatic = false;
        targetCtr.IsGrasped = false;
        targetCtr.GetCharStateParams().TimeOut = false;
        targetCtr.GetCharStateParams().TimeOutPlayStandBy = true;
        targetCtr.GetCharStateParams().m_IsDisable = false;

        if (!string.IsNullOrEmpty(motionName))
        {
            SkillEventsAct.GraspTheCast(launcher, target, motionName, interuptForce, distance, moveTime, disableTime, attForward, isReflectForward);
        }
    }

    /// <summary>
    /// Gives every bone of to the local pose of the bone of the same name under from, so a corpse
    /// starts in the pose the character died in.
    /// </summary>
    private void CopySkeletonPosition(GameObject from, GameObject to)
    {
        Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
        foreach (Transform bone in from.GetComponentsInChildren<Transform>(true))
        {
            if (bone != from.transform && !bones.ContainsKey(bone.name))
            {
                bones.Add(bone.name, bone);
            }
        }
        foreach (Transform bone in to.GetComponentsInChildren<Transform>(true))
        {
            Transform source;
            if (bone != to.transform && bones.TryGetValue(bone.name, out source))
            {
                bone.localPosition = source.localPosition;
                bone.localRotation = source.localRotation;
            }
        }
    }

    #endregion

    #region 对话朝向

    /// <summary>
    /// Turns the character toward target over a short time, for a talk. With isOnly180 it only
    /// turns to the target's side (left or right); otherwise it faces the target in depth too.
    /// </summary>
    public void LookAtSomeOneTalk(GameObject target, bool isOnly180 = true)
    {
        if (target == null)
        {
            return;
        }
        Vector3 dir = target.transform.position - transform.position;
        float angle;
        if (isOnly180 || (Mathf.Abs(dir.x) < 0.0001f && Mathf.Abs(dir.z) < 0.0001f))
        {
            angle = dir.x >= 0 ? 0f : 180f;
        }
        else
        {
            // Measured from +X like AIContorller's look-at: a target more than 0.2 deeper in Z
            // gives 360 minus the angle.
            angle = Vector3.Angle(new Vector3(dir.x, 0, dir.z), Vector3.right);
            if (dir.z > 0.2f)
            {
                angle = 360f - angle;
            }
        }
        LookAtSomeOneAngle = angle;
        LookAtSomeOneLastTime = LookAtSomeOneTurnTime;
        m_CharStatesParams.IsCharForword = angle < 90f || angle > 270f;
    }

    /// <summary>
    /// Ends a talk turn and puts the character back to facing left or right.
    /// </summary>
    public void CancelLookAtSomeOne()
    {
        LookAtSomeOneLastTime = 0;
        ApplyForwordRotation(m_CharStatesParams.IsCharForword);
    }

    /// <summary>
    /// Turns a little further toward the talk angle each frame, in real time, so the turn also runs
    /// while the game is stopped.
    /// </summary>
    private void LookAtSomeOneTalkUpdate()
    {
        if (LookAtSomeOneLastTime <= 0)
        {
            return;
        }
        float deltaTime = Time.unscaledDeltaTime;
        LookAtSomeOneLastTime -= deltaTime;
        float y;
        if (LookAtSomeOneLastTime <= 0)
        {
            LookAtSomeOneLastTime = 0;
            y = LookAtSomeOneAngle;
        }
        else
        {
            y = Mathf.LerpAngle(transform.localEulerAngles.y, LookAtSomeOneAngle, deltaTime / (LookAtSomeOneLastTime + deltaTime));
        }
        transform.localEulerAngles = new Vector3(0, y, 0);
    }

    #endregion

    #region 特效

    /// <summary>
    /// Records an effect the character carries: a skill effect (EffectTypeHitEffect, ID the skill)
    /// ends with its skill, a status effect (EffectTypeSkilStatus, ID the status) with its status.
    /// delayTime is how long the effect may outlive its skill.
    /// </summary>
    public void AddEffect(int skillID, float delayTime, GameObject effObj, int effType)
    {
        if (effObj == null)
        {
            return;
        }
        ClearEndedEffects();
        m_EffectList.RemoveAll(e => e.effObj == effObj);
        m_EffectList.Add(new EffectInfo { skillID = skillID, delayTime = delayTime, effObj = effObj, effType = effType });
    }

    /// <summary>
    /// The recorded effects of one type that still play.
    /// </summary>
    public List<EffectInfo> GetEffectList(int effType)
    {
        ClearEndedEffects();
        return m_EffectList.Where(e => e.effType == effType).ToList();
    }

    /// <summary>
    /// The effect objects a status put on the character.
    /// </summary>
    public List<GameObject> GetStatusEffect(int statusID)
    {
        ClearEndedEffects();
        return m_EffectList.Where(e => e.effType == StatusEffectType && e.skillID == statusID).Select(e => e.effObj).ToList();
    }

    /// <summary>
    /// Ends the effects a skill put on the character when the skill ends. An interrupted skill cuts
    /// them (after their delay, if any); a skill that ran out cuts only those with a delay, after
    /// it, and leaves the others to their own lifetime.
    /// </summary>
    public void RemoveEffect(int skillID, bool isInterrupt)
    {
        ClearEndedEffects();
        foreach (EffectInfo info in m_EffectList.Where(e => e.effType == SkillEffectType && e.skillID == skillID).ToList())
        {
            if (isInterrupt || info.delayTime > 0)
            {
                EndEffect(info.effObj, info.delayTime);
                m_EffectList.Remove(info);
            }
        }
    }

    /// <summary>
    /// Ends the recorded effects of that name at once.
    /// </summary>
    public void RemoveEffect(string effectName)
    {
        ClearEndedEffects();
        foreach (EffectInfo info in m_EffectList.Where(e => IsEffectNamed(e.effObj, effectName)).ToList())
        {
            EndEffect(info.effObj, 0f);
            m_EffectList.Remove(info);
        }
    }

    /// <summary>
    /// Ends the effects of a status at once; with an effect name, only those of that name.
    /// </summary>
    public void RemoveStatusEffect(int statusID, string effectName = null)
    {
        ClearEndedEffects();
        foreach (EffectInfo info in m_EffectList.Where(e => e.effType == StatusEffectType && e.skillID == statusID
            && (string.IsNullOrEmpty(effectName) || IsEffectNamed(e.effObj, effectName))).ToList())
        {
            EndEffect(info.effObj, 0f);
            m_EffectList.Remove(info);
        }
    }

    /// <summary>
    /// Leaves the named effects where they are in the world: they are taken off the character and
    /// no longer end with its skill.
    /// </summary>
    public void RemoveEffectToStay(string effectName)
    {
        ClearEndedEffects();
        foreach (EffectInfo info in m_EffectList.Where(e => IsEffectNamed(e.effObj, effectName)).ToList())
        {
            info.effObj.transform.parent = null;
            m_EffectList.Remove(info);
        }
    }

    /// <summary>
    /// Ends every effect the character carries, its invincibility effect included.
    /// </summary>
    public void RemoveAllEffect()
    {
        foreach (EffectInfo info in m_EffectList)
        {
            if (info != null && info.effObj != null)
            {
                EndEffect(info.effObj, 0f);
            }
        }
        m_EffectList.Clear();
        if (bodyInterrupt != null)
        {
            Destroy(bodyInterrupt);
            bodyInterrupt = null;
        }
        m_IsPlayerEffect = false;
    }

    /// <summary>
    /// Drops records of effects that have ended, or whose pooled object now serves another caster.
    /// </summary>
    private void ClearEndedEffects()
    {
        m_EffectList.RemoveAll(e => e == null || e.effObj == null || IsEffectEnded(e));
    }

    private static bool IsEffectEnded(EffectInfo info)
    {
        EffectCtr ctr = info.effObj.GetComponent<EffectCtr>();
        return ctr != null && (ctr.IsDestory() || ctr.CasterId != info.skillID);
    }

    private static bool IsEffectNamed(GameObject effObj, string effectName)
    {
        if (effObj == null || string.IsNullOrEmpty(effectName))
        {
            return false;
        }
        return effObj.name.StartsWith(effectName);
    }

    /// <summary>
    /// Ends an effect after delayTime seconds (through its own lifetime), or at once.
    /// </summary>
    private static void EndEffect(GameObject effObj, float delayTime)
    {
        EffectCtr ctr = effObj.GetComponent<EffectCtr>();
        if (ctr == null)
        {
            Destroy(effObj, Mathf.Max(0, delayTime));
            return;
        }
        if (ctr.IsDestory())
        {
            return;
        }
        if (delayTime > 0)
        {
            ctr.lasttime = Mathf.Min(ctr.lasttime, delayTime);
            return;
        }
        ctr.DestoryThisEff();
    }

    #endregion

    #region 音效

    /// <summary>
    /// Records a sound a skill started on the character; delayTime is how long it may go on after
    /// the skill is interrupted.
    /// </summary>
    public void AddSoundEffect(int skillID, float delayTime, GameObject soundObj)
    {
        if (soundObj == null)
        {
            return;
        }
        m_SoundList.RemoveAll(s => s == null || s.soundObj == null);
        m_SoundList.Add(new SoundInfo { skillID = skillID, delayTime = delayTime, soundObj = soundObj });
    }

    /// <summary>
    /// Ends the sounds of a skill with the skill. An interrupted skill cuts them after their delay;
    /// a skill that really ended lets them play out; otherwise (the skill goes on into its next
    /// part) they keep playing and stay recorded.
    /// </summary>
    public void RemoveSoundEffect(int skillID, bool isInterrupt, bool isRealSkillEnd)
    {
        m_SoundList.RemoveAll(s => s == null || s.soundObj == null);
        if (!isInterrupt && !isRealSkillEnd)
        {
            return;
        }
        foreach (SoundInfo info in m_SoundList.Where(s => s.skillID == skillID).ToList())
        {
            if (isInterrupt)
            {
                StopSound(info.soundObj, info.delayTime);
            }
            m_SoundList.Remove(info);
        }
    }

    /// <summary>
    /// Stops every sound the character's skills started.
    /// </summary>
    public void RemoveAllSoundEffect()
    {
        foreach (SoundInfo info in m_SoundList)
        {
            if (info != null && info.soundObj != null)
            {
                StopSound(info.soundObj, 0f);
            }
        }
        m_SoundList.Clear();
    }

    /// <summary>
    /// Removes a sound object after delayTime seconds (a moment at least): through SoundCtr when
    /// its countdown has not started, otherwise directly.
    /// </summary>
    private static void StopSound(GameObject soundObj, float delayTime)
    {
        float time = Mathf.Max(delayTime, 0.01f);
        SoundCtr ctr = soundObj.GetComponent<SoundCtr>();
        if (ctr != null && ctr.lasttime <= 0)
        {
            ctr.lasttime = time;
            return;
        }
        Destroy(soundObj, time);
    }

    #endregion

    #region 召唤

    /// <summary>
    /// Counts one more summon of impName by this character.
    /// </summary>
    public void Summon(string impName)
    {
        int num;
        SummonRecord.TryGetValue(impName, out num);
        SummonRecord[impName] = num + 1;
    }

    /// <summary>
    /// How many impName this character has summoned.
    /// </summary>
    public int GetSummonNum(string impName)
    {
        int num;
        SummonRecord.TryGetValue(impName, out num);
        return num;
    }

    /// <summary>
    /// Records a summoned object under its key (skill, frame and imp name, "1001_3_Imp").
    /// </summary>
    public void SummonObj(string key, GameObject imp)
    {
        if (imp == null)
        {
            return;
        }
        List<GameObject> list;
        if (!SummonObjRecord.TryGetValue(key, out list))
        {
            list = new List<GameObject>();
            SummonObjRecord.Add(key, list);
        }
        if (!list.Contains(imp))
        {
            list.Add(imp);
        }
    }

    /// <summary>
    /// How many summons recorded under key are still alive.
    /// </summary>
    public int GetSummonObjNum(string key)
    {
        List<GameObject> list;
        if (!SummonObjRecord.TryGetValue(key, out list))
        {
            return 0;
        }
        list.RemoveAll(o => !IsSummonAlive(o));
        return list.Count;
    }

    /// <summary>
    /// How many summons of impName are still alive, over every key that ends with it.
    /// </summary>
    public int GetSummonObjNumByName(string impName)
    {
        int num = 0;
        foreach (string key in SummonObjRecord.Keys.ToList())
        {
            if (key == impName || key.EndsWith("_" + impName))
            {
                num += GetSummonObjNum(key);
            }
        }
        return num;
    }

    private static bool IsSummonAlive(GameObject obj)
    {
        if (obj == null || !obj.activeInHierarchy)
        {
            return false;
        }
        CharCtr ctr = obj.GetComponent<CharCtr>();
        return ctr == null || !ctr.GetCharStateParams().m_IsDead;
    }

    #endregion
}
