/*
 * Drives a non-player character, or a player whose control a story action has taken, frame by
 * frame. Start fills imNPC with the born position, speeds and action range, then loads an action
 * model. Update runs LNPCAI.ActionExcute, either freely or along a guide-action string.
 * FixedUpdate turns imNPC's look-at point and animator state into facing, rigidbody velocity and
 * manual gravity. Story scripts enter through ObjAction, and CancelHandControl either restores the
 * Raw* guide settings or hands a player back to its PlayerController.
 */
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class AIContorller : MonoBehaviour
{
    public bool IsTalk;
    /// <summary>
    /// When IsGuideMode is true, Update runs the GuideActions string instead of letting the AI
    /// choose. A false IsGuideModeStart makes the next Update discard the current action and start
    /// the string anew. IsGuideModeLoop refills the string once it has been consumed.
    /// </summary>
    public bool IsGuideMode = false;
    public bool IsGuideModeLoop = true;
    public string GuideActions;
    public bool IsGuideModeStart;
    /// <summary>
    /// Working copy of GuideActions, passed by ref to LNPCAI.ActionExcute, which may shorten it; an
    /// empty value ends a non-looping guide sequence.
    /// </summary>
    private string CurrentGuideActions;
    /// <summary>
    /// Name of the model last passed to LoadActionModel; ChangeActionModel returns early when the
    /// chosen name equals it, so a model is reloaded only when the choice changes.
    /// </summary>
    private string CurrentActionModel;
    /// <summary>
    /// Non-empty while a story action holds control; Update then switches CharCtr to the drama
    /// controller every frame.
    /// </summary>
    public string StoryActionID;
    public IMNPC imNPC = new IMNPC();
    /// <summary>
    /// False between Born() and the end of the "Born" animator state; during that time Update and
    /// FixedUpdate do no AI work, and Start skips the first model load.
    /// </summary>
    private bool IsAfterBorn = true;
    /// <summary>
    /// When set, this name replaces the action-config selection in ChangeActionModel.
    /// </summary>
    public string AppointModel;
    public float LimitHP;
    /// <summary>
    /// Applied to RoleStatus.SideNum in Start unless it is None; with SaveStatus it is applied only
    /// when no saved status exists yet.
    /// </summary>
    public CampType InitSideNum = CampType.None;
    public Assets.Scripts.Model.CampType ChangeSideNum;
    /// <summary>
    /// Enables restoring saved status in Start, saving status every 120th frame, and reporting
    /// position changes in FixedUpdate.
    /// </summary>
    public bool SaveStatus;
    public float WarnDistance;
    public float ChaseDistanceLimit;
    /// <summary>
    /// Set by ObjAction for a "WalkTo" action and reapplied through imNPC.SetWalkTo after every
    /// model load, so a model change keeps the destination.
    /// </summary>
    public Vector3? WalkToTarget;
    public MoveType WalkToMoveType;
    public NpcType SelfType;
    public bool IsOnlyUseSelfDrop;
    public string SelfDropName;
    public string GrowthModel;
    public Vector3 WorkPosition = Vector3.zero;
    /// <summary>
    /// Mirrors the current point of the first WalkGuard action, refreshed every Update.
    /// </summary>
    public Vector3 CurrentWalkGuardTarget;
    public List<Vector3> WalkGuardPointList = new List<Vector3>();
    /// <summary>
    /// Makes Update and FixedUpdate return at their first check.
    /// </summary>
    public bool DisableAI;
    public bool ShowBossBloodVolume = true;
    public List<EGateGameEvent> DeathEvents = new List<EGateGameEvent>();
    public List<EGateGameEvent> HPStepEvents = new List<EGateGameEvent>();
    public List<EGateGameEvent> EnterFightEvents = new List<EGateGameEvent>();
    public List<EGateGameEvent> ExitFightEvents = new List<EGateGameEvent>();
    /// <summary>
    /// Copies of the guide settings taken at the end of Start; CancelHandControl puts them back for
    /// non-player characters after SetHandControl overwrote the live fields.
    /// </summary>
    private bool RawIsGuideMode;
    private bool RawIsGuideModeLoop;
    private string RawGuideActions;
    private bool RawIsGuideModeStart;
    public bool AfterHandIsAIControl;
    public bool AfterStoryActionAutoToStandby;
    /// <summary>
    /// True while the Confuse status has moved this character to the Player side, so Update knows
    /// to restore the side once the status ends.
    /// </summary>
    private bool m_IsConfuse;
    public Action OnComplatedEvent;
    /// <summary>
    /// Role entity cached by ChangeActionModel; a failed lookup stays null and is retried on the
    /// next call.
    /// </summary>
    private Assets.Scripts.Model.Entity.ERole role;
    /// <summary>
    /// While set, Update stops right after the stuck-skill check and FixedUpdate zeroes velocity,
    /// so a forced animation plays without AI or movement.
    /// </summary>
    private bool InForcePlayMotionState;
    /// <summary>
    /// Last position sent to LPlayerStatus; FixedUpdate sends a position only when it differs.
    /// </summary>
    private Vector3 CurrentPosition;
    /// <summary>
    /// Frame of the last OnEnable; Update waits until more than two frames have passed before
    /// forcing the drama controller.
    /// </summary>
    private float EnableFrame;
    public int CurrentFightActionID;
    public bool IsNpcBorn;

    /// <summary>
    /// Starts a one-shot, non-looping guide sequence running actionName. Clearing IsGuideModeStart
    /// makes the next Update drop the AI's current action before it runs the sequence.
    /// </summary>
    public void SetHandControl(string storyActionID, string actionName, bool afterHandIsAIControl)
    {
        this.IsGuideMode = true;
        this.IsGuideModeLoop = false;
        this.GuideActions = actionName;
        this.IsGuideModeStart = false;
        this.StoryActionID = storyActionID;
        this.AfterHandIsAIControl = afterHandIsAIControl;
    }

    /// <summary>
    /// Ends a story action's control. A player has guide mode cleared, and with cancelPlayer its
    /// PlayerController is re-enabled, this component is destroyed, and movement, skill, rigidbody
    /// and animator are reset to standby. Other characters get their Raw* guide settings back. In
    /// both cases any unfinished current action is ended first.
    /// </summary>
    public void CancelHandControl(bool cancelPlayer = true)
    {
        if (base.GetComponent<PlayerController>() != null)
        {
            this.IsGuideMode = false;
            this.IsGuideModeLoop = false;
            this.GuideActions = string.Empty;
            this.IsGuideModeStart = false;
            this.StoryActionID = null;
        }
        else
        {
            this.IsGuideMode = this.RawIsGuideMode;
            this.IsGuideModeLoop = this.RawIsGuideModeLoop;
            this.GuideActions = this.RawGuideActions;
            this.IsGuideModeStart = this.RawIsGuideModeStart;
            this.StoryActionID = null;
        }
        if ((this.imNPC.CurrentAction != null) && (this.imNPC.CurrentAction.State != NPCActionState.End))
        {
            this.imNPC.CurrentAction.EndAction();
        }
        if (base.GetComponent<PlayerController>() != null)
        {
            if (cancelPlayer)
            {
                base.GetComponent<PlayerController>().enabled = true;
                // Object.Destroy takes effect only after the current frame's update, so the reset
                // lines below still run on this instance.
                UnityEngine.Object.Destroy(this);
                base.GetComponent<CharCtr>().GetCharStateParams().StandbyState = 0f;
                base.GetComponent<CharCtr>().StandbyStateChangeLastTime = 0f;
                base.GetComponent<CharCtr>().IsStatic = false;
                base.GetComponent<CharCtr>().RecoverInitMovePower();
                base.GetComponent<CharCtr>().GetCharStateParams().SetMoving(MoveType.None);
                base.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
                // Players keep rotation and Z position frozen, while ChangeActionModel's init
                // freezes only rotation.
                base.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
                // Sets NPCState to Unknown, a state in which FixedUpdate zeroes velocity and
                // returns for as long as this component still exists.
                this.PlayMotion(NPCAnimatorState.Unknown);
                base.GetComponent<Animator>().Play("NPCStandBy");
                base.GetComponent<Animator>().speed = 1f;
                base.GetComponent<CharCtr>().CancelIgnoreCharCollider();
            }
        }
        if (base.GetComponent<PlayerController>() != null)
        {
            base.GetComponent<CharCtr>().ChangeToSelfController(false);
        }
        else
        {
            base.GetComponent<CharCtr>().ChangeToDramaController(false);
        }
    }

    public void SetForcePlayMotionState()
    {
        this.InForcePlayMotionState = true;
    }

    public void CancelForcePlayMotionState()
    {
        this.InForcePlayMotionState = false;
    }

    /// <summary>
    /// Runs before Start: marks the character static, scales its move power by a random factor and
    /// hands it to the drama controller.
    /// </summary>
    private void Awake()
    {
        base.GetComponent<CharCtr>().IsStatic = true;
        this.NPCRandomMoveSpeed();
        base.GetComponent<CharCtr>().ChangeToDramaController(true);
    }

    private void OnEnable()
    {
        this.EnableFrame = Time.frameCount;
        CharCtr charCtr = base.GetComponent<CharCtr>();
        if (charCtr == null)
        {
            return;
        }
        // A moving character whose role does not ignore character colliders has collider ignoring
        // cancelled. Any other character starts with an empty ignore list and ignoring set with
        // float.MaxValue.
        if (!charCtr.IsStatic && !charCtr.roleEntity.IgnoreCharCollider)
        {
            charCtr.CancelIgnoreCharCollider();
        }
        else
        {
            charCtr.IgnoreCharColliderList.Clear();
            charCtr.IgnoreCharCollider(float.MaxValue);
        }
    }

    private void Start()
    {
        // Gravity is applied by hand in FixedUpdate for land characters, so the rigidbody's own
        // gravity is turned off.
        base.gameObject.GetComponent<Rigidbody>().useGravity = false;
        CharCtr charCtr = base.GetComponent<CharCtr>();

        if (this.SaveStatus)
        {
            // A saved status replaces the prefab values. A saved HP of zero or below sends the
            // character back through CharPoolManager.DestroyChar.
            if (LPlayerStatus.IsHavePlayerStatus(base.name))
            {
                LPlayerStatus.LoadStatus(base.gameObject);
                if (base.GetComponent<CharInstanceModel>().RoleStatus.isRecoverMotion && !string.IsNullOrEmpty(base.GetComponent<CharInstanceModel>().RoleStatus.RecoverMotionName))
                {
                    base.gameObject.GetComponent<Animator>().Play(base.GetComponent<CharInstanceModel>().RoleStatus.RecoverMotionName, 0);
                }
                if (base.GetComponent<CharInstanceModel>().RoleStatus.CurHP <= 0)
                {
                    CharPoolManager.DestroyChar(base.gameObject);
                }
            }
            else
            {
                // First appearance: registers the current status so that later frames can save
                // into it.
                LPlayerStatus.ChangeStatus(base.GetComponent<CharInstanceModel>().RoleStatus, this.SaveStatus);
                if (this.InitSideNum != CampType.None)
                {
                    base.GetComponent<CharInstanceModel>().RoleStatus.SideNum = this.InitSideNum;
                }
            }
            base.GetComponent<CharCtr>().InitCharForword();
            LPlayerStatus.ChangePlayerPosition(this.name, base.gameObject.transform.position, base.GetComponent<CharCtr>().GetCharStateParams().IsCharForword);
        }
        else if (this.InitSideNum != CampType.None)
        {
            base.GetComponent<CharInstanceModel>().RoleStatus.SideNum = this.InitSideNum;
        }
        this.imNPC.AICtr = this;
        this.imNPC.BornPosition = base.gameObject.transform.position;
        // Move and walk speeds are divided by 461. FixedUpdate uses the results, multiplied by
        // AdditionSpeed, directly as velocity magnitudes.
        this.imNPC.RunSpeed = base.GetComponent<CharCtr>().GetMoveSpeed() / 461f;
        this.imNPC.WalkSpeed = base.GetComponent<CharCtr>().GetWalkSpeed() / 461f;

        this.imNPC.BornRotation = base.gameObject.transform.localRotation;
        ERole eRole = LBase.Get<ERole>(base.GetComponent<CharInstanceModel>().RoleStatus.RoleID);
        this.imNPC.ActionRange = eRole.ActivityRange;
        // Skipped while a Born animation is pending; Update loads the model once the Born state
        // has ended.
        if (this.IsAfterBorn)
        {
            this.ChangeActionModel(true);
        }
        charCtr.IgnoreCharCollider(float.MaxValue);
        // Snapshot of the guide settings as they stand at Start, which CancelHandControl restores
        // for non-player characters.
        this.RawIsGuideMode = this.IsGuideMode;
        this.RawIsGuideModeLoop = this.IsGuideModeLoop;
        this.RawGuideActions = this.GuideActions;
        this.RawIsGuideModeStart = this.IsGuideModeStart;
        ERoleBaseAttributeList roleBaseAttributeByRoleName = LObjectIndex.GetRoleBaseAttributeByRoleName(eRole.RoleName);
        // A positive dead-status ID from the role's base attributes is added with this character
        // as both source and target.
        if (roleBaseAttributeByRoleName.m_DeadStatusID > 0)
        {
            Status.AddStatusToChar(base.gameObject, base.gameObject, roleBaseAttributeByRoleName.m_DeadStatusID, 0, 0);
        }
    }

    /// <summary>
    /// Per-frame AI tick. A pause, a map change or DisableAI stops it at once. The forced-motion
    /// and Born checks also halt it. After those come saving, controller correction, sleep,
    /// confusion and finally the AI step.
    /// </summary>
    private void Update()
    {
        if (this.DisableAI) return;
        if (LGame.IsStop) return;
        if (LMapStatus.InGateChange) return;

        CharCtr charCtr = base.GetComponent<CharCtr>();
        CharSkillCtr charSkillCtr = base.GetComponent<CharSkillCtr>();

        // A skill lasting more than 5 seconds is ended, unless the playing clip's name starts with
        // "CS_".
        if (charSkillCtr.InSkillLastTime > 5f)
        {
            if (!charCtr.GetCurrentPlayingAnimationClip().StartsWith("CS_"))
            {
                charSkillCtr.OnSkillEnds(null, false, false);
            }
        }

        if (this.InForcePlayMotionState)
        {
            return;
        }

        if (!IsAfterBorn)
        {
            // Once the animator has left the Born state, the character counts as born and its
            // first action model is loaded.
            if (!base.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Born"))
            {
                this.IsAfterBorn = true; this.ChangeActionModel(true);
            }
            return;
        }
        // On every 120th frame, copies the name and position into RoleStatus and saves it.
        if (this.SaveStatus && ((Time.frameCount % 120) == 0))
        {
            base.GetComponent<CharInstanceModel>().RoleStatus.Name = base.gameObject.name;
            base.GetComponent<CharInstanceModel>().RoleStatus.PositionX = base.gameObject.transform.position.x;
            base.GetComponent<CharInstanceModel>().RoleStatus.PositionY = base.gameObject.transform.position.y;
            base.GetComponent<CharInstanceModel>().RoleStatus.PositionZ = base.gameObject.transform.position.z;
            LPlayerStatus.ChangeStatus(base.GetComponent<CharInstanceModel>().RoleStatus, this.SaveStatus);
        }
        // The check against EnableFrame skips the first two frames after enabling; after that, a
        // story action or being the current player forces the drama controller.
        if ((base.GetComponent<Animator>() != null) && (Time.frameCount - EnableFrame) > 2f)
        {
            if (!string.IsNullOrEmpty(this.StoryActionID))
            {
                base.GetComponent<CharCtr>().ChangeToDramaController(false);
            }
            else if (base.gameObject == LPlayerStatus.GetCurrentPlayer())
            {
                base.GetComponent<CharCtr>().ChangeToDramaController(false);
            }
        }
        GameObject currentPlayer = LPlayerStatus.GetCurrentPlayer();
        if (currentPlayer == null)
        {
            return;
        }
        // A character with a SavePointCtr is never driven by this AI.
        if (base.GetComponent<SavePointCtr>() != null)
        {
            return;
        }
        // A sleeping character holds still, unless CharCtr reports an interrupt, and runs no AI.
        if (base.GetComponent<CharCtr>().GetCharStateParams().m_bSleepStatus)
        {
            if ((base.GetComponent<Rigidbody>() != null) && !base.GetComponent<CharCtr>().IsInterrupt())
            {
                base.GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
            return;
        }
        // Every 10th frame refreshes the colliders ignored between NPCs.
        if (Time.frameCount % 10 == 0)
        {
            base.GetComponent<CharCtr>().NPCIgnoreNPCCollider();
        }
        // Confuse moves the character to the Player side. When the status ends, the side is reset
        // from LPlayerStatus base info for the role ID, which can differ from an InitSideNum
        // override.
        if (base.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.Confuse))
        {
            base.GetComponent<CharInstanceModel>().RoleStatus.SideNum = CampType.Player;
            this.m_IsConfuse = true;
        }
        else if (this.m_IsConfuse)
        {
            base.GetComponent<CharInstanceModel>().RoleStatus.SideNum = LPlayerStatus.GetBaseInfo(base.GetComponent<CharInstanceModel>().RoleStatus.RoleID).SideNum;
            this.m_IsConfuse = false;
        }
        // Only the first action of type WalkGuard is mirrored into CurrentWalkGuardTarget.
        NPCWalkGuardAction action = (NPCWalkGuardAction)this.imNPC.ActionList.FirstOrDefault(c => c.Type == NPCActionType.WalkGuard);
        if (action != null)
        {
            this.CurrentWalkGuardTarget = action.CurrentPoint;
        }
        if (!this.IsGuideMode)
        {
            LNPCAI.ActionExcute(this.imNPC);
        }
        else
        {
            if (!this.IsGuideModeStart)
            {
                this.imNPC.CurrentAction = null;
                this.IsGuideModeStart = true;
                this.CurrentGuideActions = this.GuideActions;
            }
            // ActionExcute may consume the guide string through ref. When looping, an emptied
            // string is refilled from GuideActions; otherwise it stays empty.
            LNPCAI.ActionExcute(this.imNPC, ref this.CurrentGuideActions);
            if (this.IsGuideModeLoop && string.IsNullOrEmpty(this.CurrentGuideActions))
            {
                this.CurrentGuideActions = this.GuideActions;
            }
        }
    }

    /// <summary>
    /// Turns imNPC state into physics each step: returning an NPC to its born position, reselecting
    /// the model every 60th frame, turning toward CurrentLookAt, setting run or walk velocity, and
    /// adding gravity for land characters.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.DisableAI) return;
        if (LGame.IsStop) return;
        // A positive SharedBattleCtr.FixWaitTime pauses all AI physics.
        if (SharedBattleCtr.FixWaitTime > 0) return;
        if (!this.IsAfterBorn)
        {
            return;
        }

        Rigidbody rigidbody = base.gameObject.GetComponent<Rigidbody>();
        if (this.InForcePlayMotionState || base.GetComponent<CharCtr>().GetCharStateParams().bLastFreamStop || base.GetComponent<CharCtr>().GetCharStateParams().bLastFreamFrozen)
        {
            rigidbody.velocity = Vector3.zero;
            return;
        }

        if (this.SaveStatus && (this.CurrentPosition != base.transform.position))
        {
            this.CurrentPosition = base.transform.position;
            LPlayerStatus.ChangePlayerPosition(base.gameObject.name, this.CurrentPosition, base.GetComponent<CharCtr>().GetCharStateParams().IsCharForword);
        }
        GameObject currentPlayer = LPlayerStatus.GetCurrentPlayer();
        if (currentPlayer == null)
        {
            return;
        }
        float distance = Vector3.Distance(currentPlayer.transform.position, base.gameObject.transform.position);

        // An NPC flagged CanNotBackToBorn is placed back at its born position once the player is
        // over 20 units away and the NPC is more than 0.5 units from that point; the flag is then
        // cleared.
        if (((distance > 20f) && this.imNPC.CanNotBackToBorn) && (Vector3.Distance(base.gameObject.transform.position, this.imNPC.BornPosition) > 0.5f))
        {
            base.gameObject.transform.position = this.imNPC.BornPosition;
            this.imNPC.CanNotBackToBorn = false;
        }
        // Reselects the model every 60th frame so that a change in which body parts are dead can
        // switch models; ChangeActionModel returns early when nothing changed.
        if (Time.frameCount % 60 == 0)
        {
            this.ChangeActionModel(false);
        }

        // Idle and work-transition states hold still, except during a fight action, whose velocity
        // is left untouched.
        if ((this.imNPC.NPCAnimatorState == NPCAnimatorState.Unknown) || (this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCWorkBegin) || (this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCWorkEnd))
        {
            if ((this.imNPC.CurrentAction as NPCFightAction) != null)
            {

            }
            else
            {
                rigidbody.velocity = Vector3.zero;
            }
            return;
        }

        CharCtr charCtr = base.gameObject.GetComponent<CharCtr>();
        if ((charCtr.GetCharStateParams().m_bSleepStatus || charCtr.GetCharStateParams().bLastFreamStop) || charCtr.GetCharStateParams().bLastFreamFrozen) return;

        Vector3 toLookAt = Vector3.zero;


        // Without a look-at point toLookAt stays zero, so the run or walk velocity below becomes
        // zero on X and Z.
        if (this.imNPC.CurrentLookAt.HasValue)
        {
            toLookAt = new Vector3(this.imNPC.CurrentLookAt.Value.x, this.imNPC.CurrentLookAt.Value.y, this.imNPC.CurrentLookAt.Value.z) - base.gameObject.transform.position;
        }
        ERole eRole = LBase.Get<ERole>(base.GetComponent<CharInstanceModel>().RoleStatus.RoleID);

        // Plants that do not need to turn are never rotated.
        if ((eRole != null) && ((eRole.Species == SpeciesType.Plant) && !eRole.NeedTurn))
        {

        }
        else
        {
            if (this.imNPC.CurrentLookAt.HasValue)
            {
                // Vector3.Angle gives 0 to 180 measured from +X, and a target more than 0.2 units
                // further along +Z is mirrored to 360 minus that angle. Example: a target straight
                // along +Z gives 90, which becomes 270.
                float targetYaw = Vector3.Angle(toLookAt, Vector3.right);
                if (this.imNPC.CurrentLookAt.Value.z > base.gameObject.transform.position.z)
                {
                    if ((this.imNPC.CurrentLookAt.Value.z - base.gameObject.transform.position.z) > 0.2f)
                    {
                        targetYaw = 360f - targetYaw;
                    }
                }

                // targetYaw is never negative, so only 0 to 90 sets forward to true. For example,
                // 90 (a target along -Z) gives true, while 180 (along -X) and 270 (along +Z) give
                // false.
                if (Mathf.Abs(targetYaw) > 90f)
                {
                    charCtr.SetCharForword(false, false, false, false);
                }
                else
                {
                    charCtr.SetCharForword(true, false, false, false);
                }

                float currentYaw = base.gameObject.transform.localEulerAngles.y;
                if (currentYaw != targetYaw)
                {
                    // Yaw eases toward the target by a factor of deltaTime times 5 each step and
                    // snaps to the target once it is within 1 degree.
                    float lerpedYaw = Mathf.LerpAngle(currentYaw, targetYaw, Time.deltaTime * 5f);
                    if (Math.Abs(currentYaw - targetYaw) < 1f)
                    {
                        base.gameObject.transform.localEulerAngles = new Vector3(0f, targetYaw, 0f);
                    }
                    else
                    {
                        base.gameObject.transform.localEulerAngles = new Vector3(0f, lerpedYaw, 0f);
                    }
                }
            }
        }

        if (eRole.Species != SpeciesType.Plant)
        {
            // In the NPCRun or NPCWalk state, velocity points at the look-at point, and walk speed
            // replaces run speed whenever MoveType is Walk.
            if ((this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCRun) || (this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCWalk))
            {
                Vector3 velocity = (toLookAt.normalized * this.imNPC.RunSpeed) * this.imNPC.AdditionSpeed;
                if (this.imNPC.MoveType == MoveType.Walk)
                {
                    velocity = (toLookAt.normalized * this.imNPC.WalkSpeed * this.imNPC.AdditionSpeed);
                }
                Vector3 velocityX = Vector3.Project(velocity, Vector3.right);
                // Land characters keep the rigidbody's current Y velocity so gravity carries on,
                // while Air characters take Y from the look-at direction.
                Vector3 velocityY = new Vector3(0f, rigidbody.velocity.y, 0f);
                if (this.imNPC.ActionRange == Assets.Scripts.Model.SpaceRange.Air)
                {
                    velocityY = Vector3.Project(velocity, Vector3.up);
                }
                Vector3 velocityZ = Vector3.Project(velocity, Vector3.forward);
                rigidbody.velocity = new Vector3(velocityX.x, velocityY.y, velocityZ.z);
            }
            else if (charCtr.GetCharStateParams().m_LandingTriggerState)
            {
                rigidbody.velocity = Vector3.zero;
            }
        }
        // Land non-plants receive a force of mass times gravity.y each step while running or
        // walking, or while off the landing trigger; this replaces the gravity Start turned off.
        if ((this.imNPC.ActionRange == Assets.Scripts.Model.SpaceRange.Land) && eRole.Species != SpeciesType.Plant)
        {
            if ((this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCRun) || (this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCWalk))
            {
                rigidbody.AddForce(0f, rigidbody.mass * Physics.gravity.y, 0f);
            }
            else if (!charCtr.GetCharStateParams().m_LandingTriggerState)
            {
                rigidbody.AddForce(0f, rigidbody.mass * Physics.gravity.y, 0f);
            }
        }
    }

    /// <summary>
    /// Only static characters copy CharCtr's HandController value into the animator, after the
    /// frame's other updates.
    /// </summary>
    private void LateUpdate()
    {
        CharCtr charCtr = base.GetComponent<CharCtr>();
        if (!base.GetComponent<CharCtr>().IsStatic)
        {
            return;
        }
        Animator animator = base.gameObject.GetComponent<Animator>();
        animator.SetInteger("HandController", charCtr.GetCharStateParams().m_HandController);
    }

    /// <summary>
    /// Overwrites the disable duration in the state params, replacing any time that remains.
    /// </summary>
    public void AddControlDisable(float time)
    {
        base.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_DisableLastTime = time;
    }

    public void NPCRandomMoveSpeed()
    {
        CharCtr charCtr = base.gameObject.GetComponent<CharCtr>();
        if (charCtr == null)
        {
            Debug.Log("Can not find CharCtr in GameObject:" + base.gameObject.name);
        }
        // Scales move power by a random 0.85 to 1.15 and truncates the result; for example, 200 at
        // 0.9 gives 180.
        charCtr.m_MovePower = (int)(UnityEngine.Random.Range(0.85f, 1.15f) * charCtr.m_MovePower);
    }

    /// <summary>
    /// True only when layer 0 is in motionName and normalizedTime has reached 1, that is, after at
    /// least one full play.
    /// </summary>
    public bool IsMotionComplated(string motionName)
    {
        Animator animator = base.gameObject.GetComponent<Animator>();
        AnimatorStateInfo currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);

        if (currentAnimatorStateInfo.IsName(motionName))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks only layer 0's current state, not the target of a transition.
    /// </summary>
    public bool IsMotionPlay(string motionName)
    {
        Animator animator = base.gameObject.GetComponent<Animator>();
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(motionName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the enum value into the animator's NPCState integer; any state other than run or walk
    /// also zeroes velocity.
    /// </summary>
    public void PlayMotion(NPCAnimatorState motionState)
    {
        this.imNPC.NPCAnimatorState = motionState;
        if ((this.imNPC.NPCAnimatorState != NPCAnimatorState.NPCRun) && (this.imNPC.NPCAnimatorState != NPCAnimatorState.NPCWalk))
        {
            base.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        base.GetComponent<Animator>().SetInteger("NPCState", (int)this.imNPC.NPCAnimatorState);
    }

    /// <summary>
    /// Like PlayMotion, but also plays the clip directly. A StandBy request while NPCWalk or NPCRun
    /// plays leaves the change to NPCState. Without normalizedTime, a different state restarts at 0
    /// and the same state is played without a time. Errors are logged, not thrown.
    /// </summary>
    public void ForcePlayMotion(string motionName, NPCAnimatorState state, float? normalizedTime = new float?())
    {
        Animator animator = base.gameObject.GetComponent<Animator>();
        this.imNPC.NPCAnimatorState = state;
        animator.SetInteger("NPCState", (int)this.imNPC.NPCAnimatorState);
        if ((this.imNPC.NPCAnimatorState != NPCAnimatorState.NPCRun) && (this.imNPC.NPCAnimatorState != NPCAnimatorState.NPCWalk))
        {
            base.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        try
        {
            AnimatorStateInfo currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);

            if (motionName == NPCAnimatorState.NPCStandBy.ToString() && (currentAnimatorStateInfo.IsName("NPCWalk") || currentAnimatorStateInfo.IsName("NPCRun")))
            {
            }
            else if (!normalizedTime.HasValue)
            {
                if (!currentAnimatorStateInfo.IsName(motionName))
                {
                    animator.Play(motionName, 0, 0f);
                }
                else
                {
                    animator.Play(motionName);
                }
            }
            else
            {
                animator.Play(motionName, 0, normalizedTime.Value);
            }
        }
        catch (Exception exception)
        {
            Debug.Log(animator.name + "缺少动画状态 " + motionName + " error:" + exception.Message + " " + exception.StackTrace);
        }
    }

    /// <summary>
    /// Chooses a behaviour model: AppointModel if set, otherwise the first matching action config,
    /// otherwise the role name. It loads the model only when the name differs from
    /// CurrentActionModel, and init first resets the character to static, not moving and with no
    /// skill.
    /// </summary>
    public void ChangeActionModel(bool init)
    {
        CharCtr charCtr = base.gameObject.GetComponent<CharCtr>();
        if (charCtr != null)
        {
            if (this.role == null)
            {
                this.role = LObjectIndex.GetRoleByRoleName(charCtr.m_RoleName);
            }
            if (this.role == null)
            {
                return;
            }
            string appointModel = charCtr.m_RoleName;
            if (!string.IsNullOrEmpty(this.AppointModel))
            {
                appointModel = this.AppointModel;
            }
            else
            {
                List<ActionConfig> list = this.role.GetActionConfigList();
                // Fixed to Day, so a config marked Night alone is never chosen.
                DayAndNight tempDayNight = DayAndNight.Day;
                IMRole role = base.GetComponent<CharInstanceModel>().RoleStatus;

                ActionConfig first = list.FirstOrDefault(c => ((c.DayAndNight == tempDayNight || c.DayAndNight == DayAndNight.Both) && this.PartLifeOtherDead(c.LifeCharParts)));

                if (first != null)
                {
                    appointModel = first.ModelName;
                }
            }
            if (string.IsNullOrEmpty(appointModel) || (this.CurrentActionModel == appointModel))
            {
                return;
            }
            if (init)
            {
                charCtr.IsStatic = true;
                charCtr.GetCharStateParams().SetMoving(MoveType.None);
                base.gameObject.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
                base.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                base.gameObject.GetComponent<Animator>().speed = 1f;
            }
            try
            {
                // A failed load is only logged; the name is still recorded below, so the same
                // model is not retried every 60 frames.
                this.imNPC.LoadActionModel(this, appointModel);
            }
            catch (Exception exception)
            {
                Debug.Log(base.gameObject.name + "对象加载行为" + appointModel + "失败！" + exception.StackTrace);
            }
            this.CurrentActionModel = appointModel;
            if (this.WalkToTarget.HasValue)
            {
                this.imNPC.SetWalkTo(this.WalkToTarget.Value, this.WalkToMoveType, false);
            }
        }
    }


    /// <summary>
    /// True when every child part named in lifeParts is alive and every other part is dead.
    /// Example: with A alive and B dead, [A] matches and [A, B] does not. It returns true when
    /// there are no child parts.
    /// </summary>
    private bool PartLifeOtherDead(List<string> lifeParts)
    {
        CharPartCtr[] charParts = base.GetComponentsInChildren<CharPartCtr>();
        for (int i = 0; i < charParts.Length; i++)
        {
            if (lifeParts.Contains(charParts[i].CharPartEntity.PartBox))
            {
                if (charParts[i].IsDead)
                {
                    return false;
                }
            }
            else if (!charParts[i].IsDead)
            {
                return false;
            }
        }

        return true;
    }

    public void Stop()
    {
        // If the animator is still in NPCWalk or NPCRun, ForcePlayMotion skips Play and only the
        // NPCState integer changes.
        if ((this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCRun) || (this.imNPC.NPCAnimatorState == NPCAnimatorState.NPCWalk))
        {
            this.ForcePlayMotion(NPCAnimatorState.NPCStandBy.ToString(), NPCAnimatorState.NPCStandBy, new float?());
        }
    }

    /// <summary>
    /// Starts the Born animation and suspends the AI until Update sees layer 0 leave that state; an
    /// error from Play is logged.
    /// </summary>
    public void Born()
    {
        this.IsAfterBorn = false;
        Animator animator = base.GetComponent<Animator>();
        if (animator != null)
        {
            try
            {
                animator.Play("Born", 0);
            }
            catch
            {
                Debug.Log("Born animator error");
            }
        }
    }

    /// <summary>
    /// Entry point for story actions. A player object without this component gets one, with its
    /// PlayerController disabled; any other object without it is only logged. The method then
    /// clears timeout, disable and standby state, stores the callback and starts one-shot guide
    /// mode with signal as StoryActionID.
    /// </summary>
    public static void ObjAction(GameObject obj, string actionName, string par, MoveType moveType, string signal, bool afterHandIsAIControl, bool autoToStandby, Action complatedEvent = null)
    {

        AIContorller controller = obj.GetComponent<AIContorller>();
        if (controller == null)
        {
            if (obj.GetComponent<PlayerController>() != null)
            {
                obj.GetComponent<PlayerController>().enabled = false;
                controller = obj.AddComponent<AIContorller>();
            }
            else
            {
                Debug.Log("ObjAction Can not find AIContorller from Obj " + obj.name);
                return;
            }
        }
        controller.AfterStoryActionAutoToStandby = autoToStandby;
        controller.OnComplatedEvent = complatedEvent;
        controller.enabled = true;
        controller.GetComponent<CharCtr>().GetCharStateParams().TimeOut = false;
        controller.GetComponent<CharCtr>().GetCharStateParams().m_IsDisable = false;
        controller.GetComponent<CharCtr>().SetStandbyState(0f, new float?());
        controller.GetComponent<Animator>().SetFloat("StandbyState", 0f);
        controller.SetHandControl(signal, actionName, afterHandIsAIControl);

        if (actionName == "WalkTo")
        {
            // par has the form "x*y*z"; for example, "1.5*0*3" walks to (1.5, 0, 3). float.Parse
            // uses the invariant culture and throws on malformed or missing parts.
            controller.WalkToTarget = new Vector3?(new Vector3(float.Parse(par.Split(new char[] { '*' })[0], CultureInfo.InvariantCulture), float.Parse(par.Split(new char[] { '*' })[1], CultureInfo.InvariantCulture), float.Parse(par.Split(new char[] { '*' })[2], CultureInfo.InvariantCulture)));
            controller.WalkToMoveType = moveType;
            controller.imNPC.SetWalkTo(controller.WalkToTarget.Value, controller.WalkToMoveType, false);
        }
    }
}
