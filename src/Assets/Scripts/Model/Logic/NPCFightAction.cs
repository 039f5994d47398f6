/*
 * Drives an NPC's combat behaviour. Each frame CanAction refreshes the hostility list through
 * WarnDetection and lets the fight run while a target exists or the FindTargetTime grace is left.
 * Action then handles the optional pre-fight run and motion, calls nearby allies of the same side,
 * lines the NPC up with the player's Z, and skips frames in which the character is busy. Otherwise
 * ChangeState picks a skill through GetEnableSkill and sets FightActionState, and ActionByState
 * turns that state into facing, movement or a skill command. The methods share the hostility list,
 * whose first entry is the current target, the cached target position, two skill delay timers and
 * the special-skill rotation fields, so their call order within a frame matters.
 */
using UnityEngine;
using Assets.Scripts.Model.Entity;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.InstanceModel;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Fight action for one NPC, created in the Chase state with execution level Enforce1;
    /// SkillList and HostilityList start empty and are filled from outside or by WarnDetection.
    /// </summary>
    public class NPCFightAction : NPCAction  //NPC战斗
    {
        /// <summary>
        /// Order in this list matters: GetEnableSkill walks it to rotate special skills, and Init
        /// takes the first entry with IsNormal as NormalSkill.
        /// </summary>
        public List<NPCSkillCommands> SkillList;
        /// <summary>
        /// A candidate is added only while its distance to Self is below this value.
        /// </summary>
        public float WarnDistance; //警戒距离
        /// <summary>
        /// Compared with the distance from the current player to Self, not with the distance to
        /// each target; while it is exceeded every entry is pruned and none is added.
        /// </summary>
        public float ChaseDistanceLimit; //追踪距离界限
        public string FightBeforeMotion; //在进入战斗前的动作
        public Vector3 FightBeforeRunTo; //战斗前的跑动到
        /// <summary>
        /// Radius within which characters of the same side and with an AIContorller are handed the
        /// current target when the pre-fight sequence ends.
        /// </summary>
        public float CallDistance = 5;

        /// <summary>
        /// The next four values are the random ranges ChaseOrThink draws from: think pauses of 0.3
        /// to 0.5 seconds and chase runs of 1.5 to 3 seconds.
        /// </summary>
        private float InChaseThinkMinTime = 0.3f;
        private float InChaseThinkMaxTime = 0.5f;
        private float InChaseMinTime = 1.5f;
        private float InChaseMaxTime = 3f;
        /// <summary>
        /// Set to NormalSkill's NextSkillDelayTime when a normal skill ends, then counted down each
        /// frame and clamped at -1; GetEnableSkill offers NormalSkill only once it is at or below
        /// 0.
        /// </summary>
        private float NormalSkillChaseInterval;  //普通技能切换间隔
        private NPCFightActionState FightActionState = NPCFightActionState.Chase;  //战斗状态
        /// <summary>
        /// Tolerance band around a skill's AttackHeight, so an AttackHeight of 2 accepts a height
        /// difference from 1.8 to 2.2.
        /// </summary>
        private float HeightFloat = 0.2f; //高度浮动
        /// <summary>
        /// Delay before another special skill may be picked; counted down and clamped at 0, and set
        /// from the ended skill's NextSkillDelayTime.
        /// </summary>
        private float CurrentSpecialSkillChaseInterval;  //特殊技能切换间隔
        private NPCSkillCommands CurrentSkill;
        /// <summary>
        /// The last non-normal skill used, from which GetEnableSkill rotates to the next special
        /// skill.
        /// </summary>
        private NPCSkillCommands PreSpecialSkill;
        /// <summary>
        /// A chosen skill that GetEnableSkill keeps returning until its TimeOutTime, counted down
        /// in UpdateAction, runs out; ProcessSkillEndEvent also clears it.
        /// </summary>
        private NPCSkillCommands CurrentSpecialSkill;
        /// <summary>
        /// Lifetime given to a newly held special skill. NPCSkillAttack resets it to 6, and each
        /// time a held skill times out it is multiplied by 0.1 with a floor of 1.5, so 6 becomes
        /// 0.6 and then 1.5, and stays 1.5 after that.
        /// </summary>
        private float SkillTimeOut = 6;
        /// <summary>
        /// Next special skill in the rotation; ChangeState falls back to it when GetEnableSkill
        /// returns nothing.
        /// </summary>
        private NPCSkillCommands NextSpecialSkill;
        /// <summary>
        /// Cleared by NPCSkillAttack and by the cooling paths, so the next ProcessSkillEndEvent
        /// applies the ended skill's delay exactly once.
        /// </summary>
        private bool IsChaseSkillEnd = false;

        private NPCSkillCommands NormalSkill;
        /// <summary>
        /// Index 0 is treated as the current target; FindTarget moves a taunting target to the
        /// front.
        /// </summary>
        public List<TargetInfo> HostilityList;  //敌对列表
        private TargetInfo CurrentTarget;
        /// <summary>
        /// Frame number at which each object was last dropped because an obstacle blocked it;
        /// WarnDetection will not re-add that object for 180 frames.
        /// </summary>
        private Dictionary<GameObject, int> justRemoveList = new Dictionary<GameObject, int>(); 
        /// <summary>
        /// Makes EndAction flip the facing only once while Fear lasts; Action clears it again once
        /// a target is found.
        /// </summary>
        private bool isSetFearForward = false;
        /// <summary>
        /// Counted down in UpdateAction; while it is above 0, CanAction stays true and Action waits
        /// instead of ending when no target is found.
        /// </summary>
        public float FindTargetTime = 0;
        /// <summary>
        /// Switches GetEnableSkill from index rotation with prior skills to choosing by the current
        /// horizontal distance.
        /// </summary>
        public bool IsSelectedSkillByDistance;
        /// <summary>
        /// Cached at the start of each Action from the current target, so it keeps the last known
        /// position after the target is lost.
        /// </summary>
        private Vector3 CurrentTargetPosition;
        /// <summary>
        /// Ground point near the player, computed by FindTarget when the target changes; Action
        /// moves toward it while the Z gap to the player is too large.
        /// </summary>
        private Vector3 FindTargetInBattlePosition;
        public NPCFightAction(GameObject self)
            : base(self)
        {
            FightActionState = NPCFightActionState.Chase;
            Type = NPCActionType.Fight;
            ExcuteLevel = NPCActionExcuteLevel.Enforce1;

            SkillList = new List<NPCSkillCommands>();
            HostilityList = new List<TargetInfo>();
        }

        /// <summary>
        /// Clears the current and previous skill. NormalSkill becomes null when SkillList holds no
        /// normal skill.
        /// </summary>
        public override void Init()
        {
            base.Init();
            CurrentSkill = null;
            PreSpecialSkill = null;
            NormalSkill = SkillList.FirstOrDefault(c => c.IsNormal);
        }

        /// <summary>
        /// WarnDetection runs before the drama, pause and gravity checks, so the hostility list is
        /// refreshed even on frames that return false.
        /// </summary>
        public override bool CanAction()
        {
            WarnDetection();
            if (LGame.InDrama || LGame.IsPaused) { return false; }
            if (this.GetCharCtr().GetCharStateParams().m_IsGravity) { return false; }
            // Going back to the spawn point drops every target, so the fight cannot restart until
            // WarnDetection finds a new one.
            if (SelfAICtrNPCData.IsBackToBorn)
            {
                HostilityList.Clear();
                return false; 
            }
            // FindTarget is evaluated first, so it also updates CurrentTarget on frames where only
            // the grace time would keep the action alive.
            return FindTarget() || FindTargetTime > 0;//警戒距离内发现主角则发动攻击
        }

        /// <summary>
        /// Returns true whenever the hostility list is not empty and makes its first entry
        /// CurrentTarget. The battle position is recomputed only when that target's transform
        /// differs from the one last seen.
        /// </summary>
        private bool FindTarget() 
        {
            if (HostilityList.Count > 0)
            {
                // The break right after moving a taunting entry to the front ends the loop before
                // the enumerator steps over the changed list, so only the first taunting target
                // found is promoted.
                foreach (TargetInfo info in HostilityList)
                {
                    try
                    {
                        CharInstanceModel model = info.TargetObj.GetComponent<CharInstanceModel>();
                        if (model != null && model.IsHaveCurrentStatus(StatusFuncType.Taunt))
                        {
                            HostilityList.Remove(info);
                            HostilityList.Insert(0, info);
                            break;
                        }
                    }
                    catch { Debug.Log("Is Null?" + info.TargetObj); }
                }
                CurrentTarget = HostilityList[0];
                if (CurrentTargetObj != CurrentTarget.TargetObj.transform)
                {
                    CurrentTargetObj = CurrentTarget.TargetObj.transform;
                    // Horizontal offset toward the player, capped at tan(20°) times Self's
                    // distance from Z 0. For example, with Self at x 5, z -10 and the player at x
                    // 3, the cap is about 3.64, the gap of 2 is smaller, and the sign flip gives
                    // -2, so the point sits at x 3.
                    float dis = Mathf.Tan(20 * Mathf.Deg2Rad) * Mathf.Abs(Self.transform.position.z);
                    Vector3 playerPos = LPlayerStatus.GetCurrentPlayer().transform.position;
                    if (Self.transform.position.x <= playerPos.x)
                    {
                        if (playerPos.x - Self.transform.position.x < dis)
                        {
                            dis = playerPos.x - Self.transform.position.x;
                        }
                    }
                    else
                    {
                        if (Self.transform.position.x - playerPos.x < dis)
                        {
                            dis = Self.transform.position.x - playerPos.x;
                        }
                        dis = -dis;
                    }
                    Vector3 originPoint = new Vector3(Self.transform.position.x + dis, Self.transform.position.y, 0);
                    // The probe is a vertical ray from 1.7 above to 1.7 below that point, 3.4
                    // long, tested only against layer 0.
                    Vector3 RayOrigin = new Vector3(originPoint.x, originPoint.y + 1.7f, 0);
                    Vector3 RayEnd = new Vector3(originPoint.x, originPoint.y - 1.7f, 0);
                    Vector3 raydataNormalized = Vector3.Normalize(RayEnd - RayOrigin);
                    float raydataDistance = Vector3.Distance(RayEnd, RayOrigin);
                    RaycastHit raycastHit;
                    bool ishit = Physics.Raycast(new Ray { origin = RayOrigin, direction = raydataNormalized }, out raycastHit, raydataDistance, 1);
                    if (ishit)
                    {
                        // On a hit the point keeps the offset x and takes the ground height; on a
                        // miss the player's own position is used instead.
                        FindTargetInBattlePosition = new Vector3(Self.transform.position.x + dis, raycastHit.point.y, 0);
                    }
                    else
                    {
                        FindTargetInBattlePosition = playerPos;
                    }
                }
            }
            else 
            {
                return false;
            }
            return true;            
        }

        /// <summary>
        /// Used only to detect a change of target in FindTarget; EndAction clears it so the next
        /// fight computes a new battle position.
        /// </summary>
        private Transform CurrentTargetObj;
        /// <summary>
        /// While the NPC is feared, under gravity, stopped, frozen or asleep, neither
        /// FindTargetTime nor the held skill's timeout counts down, and base.UpdateAction is not
        /// called.
        /// </summary>
        public override void UpdateAction()
        {
            CharCtr ctr = GetCharCtr();
            CharInstanceModel model = ctr.gameObject.GetComponent<CharInstanceModel>();
            if (model.IsHaveCurrentStatus(StatusFuncType.Fear) || 
                ctr.GetCharStateParams().m_IsGravity || 
                ctr.GetCharStateParams().bLastFreamStop ||
                ctr.GetCharStateParams().bLastFreamFrozen ||
                ctr.GetCharStateParams().m_bSleepStatus)
            { return; }
            FindTargetTime -= Time.deltaTime;
            if (CurrentSpecialSkill != null)
            {
                CurrentSpecialSkill.TimeOutTime -= Time.deltaTime;
            }
            base.UpdateAction();
        }

        public override void Action(IMNPC npcModel)
        {
            base.Action(npcModel);
            if (CurrentTarget != null && CurrentTarget.TargetObj != null)
            {
                CurrentTargetPosition = CurrentTarget.TargetObj.transform.position;
            }
            // Cleared every frame of the fight.
            SelfAICtrNPCData.CanNotBackToBorn = false;
            MoveHeightLastTime -= Time.deltaTime;
            //施法对象不为空
            if (GetCharCtr().GraspTheCastTarget != null) { return; }

            // A FightBeforeRunTo of Vector3.zero means no pre-fight run.
            // FightBeforeMoveToComplated is never cleared in this class, so the run happens at
            // most once for each instance.
            if (FightBeforeRunTo != Vector3.zero && !FightBeforeMoveToComplated)
            {
                if (!IsMoveTo(FightBeforeRunTo))
                {
                    MoveTo(FightBeforeRunTo, MoveType.Run);
                    return;
                }
                else
                {
                    FightBeforeMoveToComplated = true;
                    // Without a pre-fight motion, allies are called on arrival; with one, they are
                    // called when the motion finishes. Each candidate comes from a scene-wide
                    // search, and FindTarget is called again for each, which refreshes
                    // CurrentTarget before it is handed over.
                    if (string.IsNullOrEmpty(FightBeforeMotion))
                    {
                        CharInstanceModel model = Self.GetComponent<CharInstanceModel>();

                        CharInstanceModel[] ims = GameObject.FindObjectsOfType<CharInstanceModel>();
                        foreach (CharInstanceModel _Model in ims)
                        {
                            AIContorller _aiContorller = _Model.GetComponent<AIContorller>();
                            if (Vector3.Distance(_Model.transform.position, SelfAICtr.transform.position) < CallDistance && _Model.RoleStatus.SideNum == model.RoleStatus.SideNum && _aiContorller != null && FindTarget())
                            {
                                _aiContorller.imNPC.AddFightHostility(CurrentTarget);
                            }
                        }
                    }
                }
            }
            // The pre-fight motion is forced every frame except while the animator is in
            // "RunTurn02". Once it completes, the character returns to StandBy, stops, ends any
            // skill, has its rigidbody constraints and animator speed restored, and calls its
            // allies. FightBeforeMotionEnd is reset in EndAction, so the motion replays in each
            // new fight.
            if (!FightBeforeMotionEnd && !string.IsNullOrEmpty(FightBeforeMotion))
            {
                AnimatorStateInfo info = Self.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                if (!info.IsName("RunTurn02"))
                {
                    SelfAICtr.ForcePlayMotion(FightBeforeMotion, NPCAnimatorState.Unknown);
                    if (SelfAICtr.IsMotionComplated(FightBeforeMotion))
                    {
                        FightBeforeMotionEnd = true;
                        SelfAICtr.ForcePlayMotion("StandBy", NPCAnimatorState.Unknown);
                        GetCharCtr().GetCharStateParams().SetMoving(MoveType.None);
                        Self.GetComponent<CharSkillCtr>().OnSkillEnds(null);
                        Self.GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
                        SelfAICtr.PlayMotion(NPCAnimatorState.Unknown);
                        Self.GetComponent<Animator>().speed = 1;

                        CharInstanceModel model = Self.GetComponent<CharInstanceModel>();

                        CharInstanceModel[] ims = GameObject.FindObjectsOfType<CharInstanceModel>();
                        foreach (CharInstanceModel _Model in ims)
                        {
                            AIContorller _aiContorller = _Model.GetComponent<AIContorller>();
                            if (Vector3.Distance(_Model.transform.position, SelfAICtr.transform.position) < CallDistance && _Model.RoleStatus.SideNum == model.RoleStatus.SideNum && _aiContorller != null && FindTarget())
                            {
                                _aiContorller.imNPC.AddFightHostility(CurrentTarget);
                            }
                        }
                    }
                }
            }
            base.Action(npcModel);
            CharCtr ctr = GetCharCtr();
            CharInstanceModel selfModel = ctr.gameObject.GetComponent<CharInstanceModel>();
            // The list is refreshed again here because the pre-fight steps above may run for
            // several frames.
            WarnDetection();
            // With an Aura status, the aura is triggered on every hostile target on every frame
            // the code reaches this point.
            if (selfModel.IsHaveCurrentStatus(StatusFuncType.Aura))
            {
                for (int i = 0; i < HostilityList.Count; i++)
                {
                    Status.TriggerStatus(StatusFuncType.Aura, ctr.gameObject, HostilityList[i].TargetObj, null);
                }
            }
            // With no target, or during drama or pause: once the grace time is over, the action
            // ends and non-plant NPCs run back to their spawn point, unless a death skill is
            // playing. While grace time remains, a static NPC is woken and the frame ends.
            if (!FindTarget() || CurrentTarget == null || CurrentTarget.TargetObj != HostilityList[0].TargetObj
                || LGame.InDrama || LGame.IsPaused)
            {
                if (FindTargetTime <= 0)
                {                    
                    if (!ctr.GetCharStateParams().m_IsInDeadSkill)
                    {
                        EndAction();
                        if (selfModel.RoleStatus.Species != SpeciesType.Plant)
                        {
                            SelfAICtrNPCData.SetWalkTo(SelfAICtrNPCData.BornPosition, MoveType.Run, false);
                        }
                    }
                }
                else 
                {
                    // The wake-up below only runs for a static NPC. It mirrors EnterFightState but
                    // does not play StandBy or fire the enter-fight events.
                    if (!ctr.IsStatic)
                    {
                        return;
                    }
                    ctr.CancelIgnoreCharCollider();
                    ctr.IsStatic = false;
                    ctr.GetCharStateParams().SetMoving(MoveType.None);
                    Self.GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
                    SelfAICtr.PlayMotion(NPCAnimatorState.Unknown);
                    Self.GetComponent<Animator>().speed = 1;
                }
                return;
            }
            isSetFearForward = false;
            if (Self == null || CurrentTarget.TargetObj == null)
            {
                return;
            }
            // When the NPC is more than 0.2 from the player's Z, it first walks onto that plane
            // and does nothing else this frame. Plants skip this and keep their Z.
            float playerZPos = LPlayerStatus.GetCurrentPlayer().transform.position.z;
            float zDistance = Mathf.Abs(Self.transform.position.z - playerZPos);
            if (zDistance > 0.2f && selfModel.RoleStatus.Species != SpeciesType.Plant)
            {
                // Restores an animator speed left at 0, but not while the character is stopped or
                // frozen.
                if (!Self.GetComponent<CharCtr>().GetCharStateParams().bLastFreamStop && !Self.GetComponent<CharCtr>().GetCharStateParams().bLastFreamFrozen && Self.GetComponent<Animator>().speed == 0)
                {
                    
                    Self.GetComponent<Animator>().speed = 1;
                }
                if (selfModel.RoleStatus.Species != SpeciesType.Plant)
                {
                    if (SelfAICtrNPCData.ActionRange == SpaceRange.Air)
                    {
                        // Air units approach at double speed, to the lowest AttackHeight of all
                        // skills above the ground point, plus the target's capsule height if it
                        // has one.
                        SelfAICtrNPCData.AdditionSpeed = 2f;
                        float y = FindTargetInBattlePosition.y + SkillList.Min(c => c.AttackHeight);
                        if (CurrentTarget.TargetObj.GetComponent<CapsuleCollider>() != null) 
                        {
                            y = y + CurrentTarget.TargetObj.GetComponent<CapsuleCollider>().height;
                        }
                        MoveTo(new Vector3(FindTargetInBattlePosition.x, y, playerZPos), MoveType.Run);
                    }
                    else
                    {
                        Vector3 playerPos = FindTargetInBattlePosition;
                        // Land units stop short by the MinAttackDistance of the lowest-index
                        // special skill, on the side they come from. For example, with Self at x
                        // 10, the point at x 4 and a minimum of 2, they run to x 6.
                        NPCSkillCommands skill = SkillList.Where(c => c.IsNormal == false).OrderBy(c => c.Index).FirstOrDefault();
                        if (skill != null)
                        {
                            Vector3 myPos = Self.transform.position;
                            if (myPos.x > playerPos.x)
                            {
                                MoveTo(new Vector3(playerPos.x + skill.MinAttackDistance, playerPos.y, playerPos.z), MoveType.Run);
                            }
                            else
                            {
                                MoveTo(new Vector3(playerPos.x - skill.MinAttackDistance, playerPos.y, playerPos.z), MoveType.Run);
                            }
                        }
                        else 
                        {
                            MoveTo(playerPos, MoveType.Run);
                        }
                    }
                }
                // Character collisions are ignored for 0.3 while crossing depth, and the frame
                // ends without attacking.
                Self.GetComponent<CharCtr>().IgnoreCharCollider(0.3f);
                return;
            }
            else if (selfModel.RoleStatus.Species != SpeciesType.Plant)
            {
                // Within 0.2 of the player's Z, the Z is snapped to the player's value exactly.
                SelfAICtr.gameObject.transform.position = new Vector3(SelfAICtr.gameObject.transform.position.x, SelfAICtr.gameObject.transform.position.y, playerZPos);
            }
            // Undoes the doubled approach speed set for air units.
            SelfAICtrNPCData.AdditionSpeed = 1f;

            if (ctr.IsStatic)
            {
                EnterFightState(ctr);
            }
            AnimatorStateInfo stateInfo = Self.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            // While busy (in a skill, turning, getting up, knocked down, floating, feared,
            // stopped, frozen, disabled, asleep, interrupted or in a death skill), no new decision
            // is made, but one delay timer still ticks: the special-skill delay after a normal
            // skill, otherwise the normal-skill delay.
            if (ctr.GetCharStateParams().m_InSkill || ctr.isPlayRurnTurn() || stateInfo.IsName("Getup") || stateInfo.IsName("Knockdown") || stateInfo.IsName("BoundFloat") ||
                selfModel.IsHaveCurrentStatus(StatusFuncType.Fear) || ctr.GetCharStateParams().m_IsGravity ||
                ctr.GetCharStateParams().bLastFreamStop || ctr.GetCharStateParams().bLastFreamFrozen ||
                ctr.GetCharStateParams().m_IsDisable || ctr.GetCharStateParams().m_BoundFloatLastTime > 0f || ctr.GetCharStateParams().m_bSleepStatus || ctr.IsInterrupt()
                || !string.IsNullOrEmpty(ctr.GetCharStateParams().m_DeadSkill))
            {
                // Because && binds before ||, this reads as Getup in any range, or BoundFloat only
                // for air units; either case zeroes velocity and cancels forced movement.
                if (stateInfo.IsName("Getup") || stateInfo.IsName("BoundFloat") && ctr.roleEntity.ActivityRange == SpaceRange.Air )
                {
                    Self.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    Self.GetComponent<CharCtr>().CancelForceMove(true, true);
                }
                if (CurrentSkill != null && CurrentSkill.IsNormal)
                {
                    CurrentSpecialSkillChaseInterval -= Time.deltaTime;
                    CurrentSpecialSkillChaseInterval = CurrentSpecialSkillChaseInterval < 0 ? 0 : CurrentSpecialSkillChaseInterval;
                }
                else
                {
                    NormalSkillChaseInterval -= Time.deltaTime;
                    NormalSkillChaseInterval = Mathf.Max(-1,NormalSkillChaseInterval);
                }
                //由于当前技能可以打断死亡技能，而又无法打断死亡技能到死亡状态的转换  所以需要在这里进行强制转换
                if (!string.IsNullOrEmpty(ctr.GetCharStateParams().m_DeadSkill) && !stateInfo.IsName(ctr.GetCharStateParams().m_DeadSkill) && !stateInfo.IsName(ctr.GetCharStateParams().m_DeadSkill + "_End"))
                {
                    Self.GetComponent<Animator>().Play(ctr.GetCharStateParams().m_DeadSkill, 0, 0f);
                }                
                return;
            }
            else 
            {
                // A pending skill break is played once; the flag is cleared only when the break
                // state was not already playing.
                if (ctr.GetCharStateParams().m_InSkillBreak)
                {
                    if (!Self.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(ctr.GetCharStateParams().m_SkillBreakName))
                    {
                        Self.GetComponent<Animator>().Play(ctr.GetCharStateParams().m_SkillBreakName, 0);
                        ctr.GetCharStateParams().m_InSkillBreak = false;
                    }                        
                    return;
                }
            }
            // Decision order for a free frame: apply the ended skill's delay, tick the special
            // delay, then choose a state. ChangeState also ticks the normal delay, so both timers
            // advance once per frame here.
            ProcessSkillEndEvent();            
            CurrentSpecialSkillChaseInterval -= Time.deltaTime;
            CurrentSpecialSkillChaseInterval = CurrentSpecialSkillChaseInterval < 0 ? 0 : CurrentSpecialSkillChaseInterval;
            NPCSkillCommands enableSkill = ChangeState(ctr);
            ActionByState(ctr, enableSkill);
        }

        /// <summary>
        /// Runs the same decision steps as Action outside the frame loop and, only if the result is
        /// the Skill state, starts that skill at once through SkillBreak. The arguments differ
        /// depending on whether the role's SkillCastList holds a cast with the same skill ID.
        /// </summary>
        public void DoAiNextCommand()
        {
            CharCtr ctr = GetCharCtr();
            ProcessSkillEndEvent();
            CurrentSpecialSkillChaseInterval -= Time.deltaTime;
            CurrentSpecialSkillChaseInterval = CurrentSpecialSkillChaseInterval < 0 ? 0 : CurrentSpecialSkillChaseInterval;
            NPCSkillCommands enableSkill = ChangeState(ctr);
            if (FightActionState == NPCFightActionState.Skill)
            {
                NPCSkillAttack(enableSkill, ctr);
                IMRoleSkillCast willSkillCast = enableSkill.GetSkillCast(ctr.GetComponent<CharInstanceModel>());
                IMRoleSkillCast cast = ctr.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList
                    .FirstOrDefault(s => s.SkillID == willSkillCast.SkillID);
                if (cast != null)
                {
                    ctr.GetComponent<CharSkillCtr>().SkillBreak(willSkillCast.SkillID, ctr.GetCharStateParams().IsCharForword, 0f, false, false, true, cast.CommandID, false);
                }
                else 
                {
                    ctr.GetComponent<CharSkillCtr>().SkillBreak(willSkillCast.SkillID, ctr.GetCharStateParams().IsCharForword, 0f, true, false, false, 0, false);
                }
                
            }
        }

        /// <summary>
        /// Runs its body once after each attack or cooling skill, then sets the flag. It applies
        /// the ended skill's NextSkillDelayTime to the special delay, or NormalSkill's delay when
        /// the ended skill was normal, and drops any held special skill.
        /// </summary>
        private void ProcessSkillEndEvent()
        {
            if (!IsChaseSkillEnd)
            {
                if (CurrentSkill != null)
                {
                    if (!CurrentSkill.IsNormal)
                    {
                        CurrentSpecialSkillChaseInterval = CurrentSkill.NextSkillDelayTime;
                    }
                    else
                    {
                        NormalSkillChaseInterval = NormalSkill.NextSkillDelayTime;
                    }
                }
                IsChaseSkillEnd = true;
                CurrentSpecialSkill = null;
            }
        }

        /// <summary>
        /// First prunes HostilityList, then scans the player and every object tagged "NPC" for new
        /// entries. Entries removed in this call are not re-added in the same call.
        /// </summary>
        private void WarnDetection()
        {
            CharInstanceModel model = Self.GetComponent<CharInstanceModel>();
            CampType selfSideNum = model.RoleStatus.SideNum;            
            
            List<TargetInfo> willRemoveList = new List<TargetInfo>();
            CharCtr ctr = Self.GetComponent<CharCtr>();
            foreach (TargetInfo info in HostilityList)
            {
                // Drops entries whose object is null, has no CharInstanceModel, is inactive, or
                // when the player is beyond ChaseDistanceLimit from Self.
                if (info == null || info.TargetObj == null || info.TargetObj.GetComponent<CharInstanceModel>() == null
                    || !info.TargetObj.activeInHierarchy)
                {
                    willRemoveList.Add(info);
                    continue;
                }
                if (Vector3.Distance(LPlayerStatus.GetCurrentPlayer().transform.position, Self.transform.position) > ChaseDistanceLimit)
                {
                    willRemoveList.Add(info);
                    continue;
                }
                CharInstanceModel targetModel = info.TargetObj.GetComponent<CharInstanceModel>();
                // Hidden targets are dropped.
                if (targetModel != null && targetModel.IsHaveCurrentStatus(StatusFuncType.Hide))
                {
                    willRemoveList.Add(info);
                    continue;
                }
                // targetModel is not null here because entries without the component were already
                // removed above.
                CampType targetSideNum = targetModel.RoleStatus.SideNum;
                // Targets of the same side, or where either side is NonStandPoint, are never
                // hostile.
                if (targetSideNum == selfSideNum || selfSideNum == CampType.NonStandPoint || targetSideNum == CampType.NonStandPoint)
                {
                    willRemoveList.Add(info);
                    continue;
                }
                CharCtr tarctr = info.TargetObj.GetComponent<CharCtr>();
                // An NPC on the Player side drops targets whose main body cannot be hit.
                if (selfSideNum == CampType.Player && tarctr != null && tarctr.roleEntity != null && !tarctr.roleEntity.MainBodyCanBeHit)
                {
                    willRemoveList.Add(info);
                    continue;
                }
                // Unless the role ignores blocking, a target behind an obstacle is dropped, and
                // the frame is stored so the second pass will not re-add it for 180 frames.
                if (!ctr.roleEntity.FindIgnoreBlock && ctr.CheckObstacle(info.TargetObj))
                {
                    willRemoveList.Add(info);
                    if (!justRemoveList.ContainsKey(info.TargetObj))
                    {
                        justRemoveList.Add(info.TargetObj, Time.frameCount);
                    }
                    else 
                    {
                        justRemoveList[info.TargetObj] = Time.frameCount;
                    } 
                    continue;
                }
            }
            // Entries are removed after the loop because the foreach cannot change the list it is
            // walking; CurrentTarget is cleared if it was among them.
            HostilityList.RemoveAll(c => willRemoveList.Any(b => b == c));
            if (!HostilityList.Any(c => c == CurrentTarget)) 
            {
                CurrentTarget = null;
            }
            // Candidates are every object tagged "NPC" plus the current player.
            GameObject[] objs = GameObject.FindGameObjectsWithTag("NPC");
            List<GameObject> charObjs = objs.ToList();
            charObjs.Add(LPlayerStatus.GetCurrentPlayer());
            for (int i = 0; i < charObjs.Count; i++)
            {
                var charObj = charObjs[i];
                CharInstanceModel charmodel = null;
                CampType targetSideNum = CampType.NonStandPoint;
                // Objects without a CharInstanceModel throw here and are skipped.
                try 
                {
                    charmodel = charObj.GetComponent<CharInstanceModel>();
                    targetSideNum = charmodel.RoleStatus.SideNum;
                }
                catch
                {
                    continue;
                }
                if ((int)targetSideNum < 0)
                {
                    Debug.Log("Invaild TargetSideNum in GameObject: " + charObj.name);
                    continue;
                }
                // Objects whose name contains "_Caster" are never added.
                if (charObj.name.Contains("_Caster"))
                {
                    continue;
                }
                if (selfSideNum == CampType.NonStandPoint)
                {
                    continue;
                }
                if (targetSideNum == CampType.NonStandPoint)
                {
                    continue;
                }
                if (targetSideNum == selfSideNum)
                {
                    continue;
                }
                if (willRemoveList.Any(c => c.TargetObj == charObj))
                {
                    continue;
                }
                // Existing entries get their distance refreshed even when they are outside
                // WarnDistance; distance to Self alone never removes an entry.
                float selfDistance = Vector3.Distance(Self.transform.position, charObj.transform.position);
                float warnDis = Vector3.Distance(LPlayerStatus.GetCurrentPlayer().transform.position, Self.transform.position);
                TargetInfo info = HostilityList.FirstOrDefault(c => c.TargetObj == charObj);
                if (info != null)
                {
                    info.TargetDistance = selfDistance;
                }
                // A new entry needs the candidate within WarnDistance of Self and the player
                // within ChaseDistanceLimit, not hidden, and visible unless the role ignores
                // blocking.
                if (selfDistance < WarnDistance && warnDis <= ChaseDistanceLimit)
                {
                    if (charmodel != null && charmodel.IsHaveCurrentStatus(StatusFuncType.Hide))
                    {
                        continue;
                    }
                    if (info == null)
                    {
                        if (ctr.roleEntity.FindIgnoreBlock || !ctr.CheckObstacle(charObj))
                        {
                            bool add = true;
                            if (justRemoveList.ContainsKey(charObj))
                            {
                                // Re-adding is blocked for 180 frames after an obstacle removal.
                                // Something dropped at frame 1000 can come back from frame 1180,
                                // at which point its record is deleted.
                                if (Time.frameCount - justRemoveList[charObj] < 180)
                                {
                                    add = false;
                                }
                                else 
                                {
                                    justRemoveList.Remove(charObj);
                                }
                            }
                            if (add)
                            {
                                info = new TargetInfo();
                                info.TargetObj = charObj;
                                info.TargetName = charObj.name;
                                info.TargetDistance = Vector3.Distance(charObj.transform.position, Self.transform.position);
                                HostilityList.Add(info);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a target from outside with the same side and Hide rules as WarnDetection, but
        /// always checks for obstacles and applies no distance limit and no 180-frame delay.
        /// Duplicates and objects without a CharInstanceModel are ignored.
        /// </summary>
        public void AddToHostilityList(GameObject target) 
        {
            CharInstanceModel model = target.GetComponent<CharInstanceModel>();
            if (model == null) { return; }
            CampType targetSideNum = model.GetComponent<CharInstanceModel>().RoleStatus.SideNum;
            CampType selfSideNum = Self.GetComponent<CharInstanceModel>().RoleStatus.SideNum;
            TargetInfo info = HostilityList.FirstOrDefault(c => c.TargetObj == target);            
            if (targetSideNum != selfSideNum && selfSideNum != CampType.NonStandPoint &&
                targetSideNum != CampType.NonStandPoint && !model.IsHaveCurrentStatus(StatusFuncType.Hide) &&
                info == null && !Self.GetComponent<CharCtr>().CheckObstacle(target))
            {
                info = new TargetInfo();
                info.TargetObj = target;
                info.TargetName = target.name;
                info.TargetDistance = Vector3.Distance(target.transform.position, Self.transform.position);
                HostilityList.Add(info);
            }
        }

        /// <summary>
        /// Chooses a skill and sets FightActionState. It returns a skill only when the caller
        /// should act on it (Skill or BackToSky, or a cooling skill just treated as ended);
        /// otherwise it returns null after ChaseOrThink.
        /// </summary>
        private NPCSkillCommands ChangeState(CharCtr ctr)
        {
            NormalSkillChaseInterval -= Time.deltaTime;
            NormalSkillChaseInterval = Mathf.Max(-1, NormalSkillChaseInterval);
            
            CharInstanceModel model = ctr.GetComponent<CharInstanceModel>();
            NPCSkillCommands _enableSkill = GetEnableSkill();
            // When GetEnableSkill finds nothing, the precomputed NextSpecialSkill is used for the
            // range and height checks. Plants below still pass only GetEnableSkill's own result.
            NPCSkillCommands enableSkill = _enableSkill == null ? NextSpecialSkill : _enableSkill;
            if (enableSkill == null)
            {
                FightActionState = NPCFightActionState.InThink;
                return null;
            }
            if (model.RoleStatus.Species == SpeciesType.Plant)
            {
                if (SkillOrThink(_enableSkill, ctr))
                {
                    return _enableSkill;
                }
                else
                {
                    return null;
                }
            }
            // A skill that is cooling down, possible for a held or fallback skill, is handled as
            // if it had just been used, so its delay starts without casting.
            if (enableSkill.IsCoolingTime(SelfAICtr.GetComponent<CharInstanceModel>()))
            {
                FightActionState = NPCFightActionState.InThink;
                CurrentSkill = enableSkill;
                if (!CurrentSkill.IsNormal) 
                {
                    PreSpecialSkill = CurrentSkill;
                }
                IsChaseSkillEnd = false;
                ProcessSkillEndEvent();
                return enableSkill;
            }

            // Height above the target minus Self's capsule height. For example, Self at y 5,
            // target at y 1 and a capsule 2 high give 2, which fits an AttackHeight of 2 within
            // the band. Only air units react to a mismatch.
            float subHeight;
            subHeight = Self.transform.position.y - CurrentTargetPosition.y;
            if (Self.GetComponent<CapsuleCollider>() != null)
            {
                subHeight -= Self.GetComponent<CapsuleCollider>().height;
            }
            if (subHeight < enableSkill.AttackHeight - HeightFloat || subHeight > enableSkill.AttackHeight + HeightFloat)
            {
                if (SelfAICtrNPCData.ActionRange == SpaceRange.Air)
                {
                    FightActionState = NPCFightActionState.BackToSky;
                    return enableSkill;
                }
            }

            // Range is measured on x only; the Z plane was aligned earlier in Action.
            float subX = Mathf.Abs(CurrentTargetPosition.x - Self.transform.position.x);
            //判断角色所在距离是否在技能攻击范围内
            //自身的坐标位置减去目标的坐标位置是否小于等于技能的最大施法距离（*****可以在技能里的某个技能里设置施法距离参数）
            if (subX <= enableSkill.MaxAttackDistance && subX >= enableSkill.MinAttackDistance)
            {
                // In range, a false result from SkillOrThink falls through to ChaseOrThink below.
                if (SkillOrThink(_enableSkill, ctr))
                {
                    return _enableSkill;
                }
            }            
            else if (subX > enableSkill.MaxAttackDistance)
            {
                if (SelfAICtrNPCData.ActionRange == SpaceRange.Land)
                {
                    // Since the target is already beyond MaxAttackDistance, this branch only
                    // triggers for skills whose maximum is under 0.3.
                    if (Mathf.Abs(CurrentTargetPosition.x - Self.transform.position.x) < 0.3)
                    {
                        FightActionState = NPCFightActionState.InThink;
                    }
                    else 
                    {
                        FightActionState = NPCFightActionState.Chase;
                    } 
                }
                else 
                {
                    FightActionState = NPCFightActionState.Chase;
                }
            }
            else if (subX < enableSkill.MinAttackDistance)
            {
                // KeepAwayLastTime is reset only here, so it sums every KeepAway frame. An air
                // unit with a single skill attacks anyway once that sum passes 6 seconds.
                FightActionState = NPCFightActionState.KeepAway;
                KeepAwayLastTime += Time.deltaTime;
                if (KeepAwayLastTime > 6 && GetCharCtr().roleEntity.ActivityRange == SpaceRange.Air && SkillList.Count == 1)
                {
                    KeepAwayLastTime = 0;
                    FightActionState = NPCFightActionState.Skill;
                    return enableSkill;
                }
            }
            else
            {
                FightActionState = NPCFightActionState.InThink;
            }
            ChaseOrThink();
            return null;
        }

        private float InChaseOrThinkTime;
        private int ChaseType; //0 不追，1 追击追击<max,2 等待
        /// <summary>
        /// Turns a steady Chase into alternating phases. The first Chase frame thinks for 0.3 to
        /// 0.5 seconds, then the NPC chases for 1.5 to 3 seconds, then thinks again. Any frame
        /// outside Chase resets ChaseType to 0, so the cycle restarts with a pause.
        /// </summary>
        private void ChaseOrThink()
        {
            if (FightActionState == NPCFightActionState.Chase)
            {
                InChaseOrThinkTime -= Time.deltaTime;
                if (ChaseType == 0)
                {
                    FightActionState = NPCFightActionState.InThink;
                    InChaseOrThinkTime = UnityEngine.Random.Range(InChaseThinkMinTime, InChaseThinkMaxTime);
                    ChaseType = 2;
                }
                else if (ChaseType == 1)
                {
                    FightActionState = NPCFightActionState.Chase;
                    if (InChaseOrThinkTime <= 0)
                    {
                        InChaseOrThinkTime = UnityEngine.Random.Range(InChaseThinkMinTime, InChaseThinkMaxTime);
                        ChaseType = 2;
                    }
                }
                else if (ChaseType == 2)
                {
                    FightActionState = NPCFightActionState.InThink;
                    if (InChaseOrThinkTime <= 0)
                    {
                        InChaseOrThinkTime = UnityEngine.Random.Range(InChaseMinTime, InChaseMaxTime);
                        ChaseType = 1;
                    }
                }
            }
            else 
            {
                ChaseType = 0;
            }
        }

        /// <summary>
        /// Enters Skill only when the NPC is not jumping, climbing or grasped and the skill is not
        /// cooling down; land units must also not be floating. A cooling skill is treated as ended
        /// so its delay applies. The result is true exactly when those movement checks and the
        /// cooldown pass.
        /// </summary>
        private bool SkillOrThink(NPCSkillCommands enableSkill, CharCtr ctr)
        {
            if (enableSkill == null)
            {
                FightActionState = NPCFightActionState.InThink;
            }
            else
            {
                Vector3 pos = CurrentTargetPosition - Self.transform.position;
                if (!ctr.GetCharStateParams().m_InJumpping && ctr.GetCharStateParams().m_ClimbingPara == 0 && ctr.GraspTheCastBeforeParent == null && enableSkill.IsCoolingTime(SelfAICtr.GetComponent<CharInstanceModel>())==false)
                {
                    if (SelfAICtrNPCData.ActionRange == SpaceRange.Air)
                    {
                        FightActionState = NPCFightActionState.Skill;
                    }
                    else 
                    {
                        if (ctr.GetCharStateParams().m_FloatPara == 0)
                        {
                            FightActionState = NPCFightActionState.Skill;
                        }
                        else
                        {
                            FightActionState = NPCFightActionState.InThink;
                        }
                    }
                    return true;
                }
                else
                {
                    if (enableSkill.IsCoolingTime(SelfAICtr.GetComponent<CharInstanceModel>()))
                    {
                        FightActionState = NPCFightActionState.InThink;
                        CurrentSkill = enableSkill;
                        if (!CurrentSkill.IsNormal)
                        {
                            PreSpecialSkill = CurrentSkill;
                        }
                        IsChaseSkillEnd = false;
                        ProcessSkillEndEvent();
                    }
                    else
                    {
                        FightActionState = NPCFightActionState.InThink;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 强制对方转入Think状态
        /// </summary>
        public void ForceToThink() 
        {
            if (FightActionState != NPCFightActionState.Chase)
            {
                return;
            }
            InChaseOrThinkTime = UnityEngine.Random.Range(InChaseThinkMinTime, InChaseThinkMaxTime);
            ChaseType = 2;
        }

        /// <summary>
        /// 当前动作状态
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="enableSkill"></param>
        private void ActionByState(CharCtr ctr, NPCSkillCommands enableSkill)
        {
            CharInstanceModel model = ctr.gameObject.GetComponent<CharInstanceModel>();
            Vector3 pos = CurrentTargetPosition - Self.transform.position;
            bool isForword = ctr.GetCharStateParams().IsCharForword;
            if (pos.x >= 0)
            {
                isForword = true;
            }
            else
            {
                isForword = false;
            }
            if (model.RoleStatus.Species == SpeciesType.Plant)
            {
                ctr.SetCharForword(isForword);
                ctr.GetCharStateParams().SetMoving(MoveType.None);
                if (FightActionState == NPCFightActionState.Skill)
                {
                    NPCSkillAttack(enableSkill, ctr);
                }
                return;
            }
            switch (FightActionState)
            {
                case NPCFightActionState.Chase:

                    ctr.SetCharForword(isForword);
                    ctr.GetCharStateParams().SetMoving(MoveType.Run);
                    MoveHeight(ctr,isForword);
                    break;
                // KeepAway runs in the direction facing away from the target.
                case NPCFightActionState.KeepAway:
                    ctr.GetCharStateParams().SetMoving(MoveType.Run);
                    ctr.SetCharForword(!isForword);
                    ctr.CancelForceMove();
                    break;
                case NPCFightActionState.Skill:
                    ctr.SetCharForword(isForword, true);
                    ctr.GetCharStateParams().SetMoving(MoveType.None);//--出招不走动
                    ctr.CancelForceMove();
                    NPCSkillAttack(enableSkill, ctr);
                    break;
                case NPCFightActionState.InThink:
                    ctr.SetCharForword(isForword);
                    ctr.GetCharStateParams().SetMoving(MoveType.None);
                    ctr.CancelForceMove();
                    break;
                // BackToSky adjusts x toward the skill's range and height at the same time; the
                // skill is not null because ChangeState returns it with this state.
                case NPCFightActionState.BackToSky:
                    float subX = Mathf.Abs(pos.x);
                    if (subX > enableSkill.MaxAttackDistance)
                    {
                        ctr.SetCharForword(isForword);
                        ctr.GetCharStateParams().SetMoving(MoveType.Run);
                    }
                    else if (subX < enableSkill.MinAttackDistance) 
                    {
                        ctr.SetCharForword(!isForword);
                        ctr.GetCharStateParams().SetMoving(MoveType.Run);
                    } 
                    else  
                    {
                        ctr.GetCharStateParams().SetMoving(MoveType.None);
                    }
                    MoveHeight(ctr, isForword);
                    break;
                default:
                    ctr.SetCharForword(isForword);
                    ctr.CancelForceMove();
                    break;
            }
        }

        private float MoveHeightLastTime;
        private float KeepAwayLastTime;
        /// <summary>
        /// Keeps an air unit at the attack height of the current skill, or at the lowest
        /// AttackHeight when there is none, by applying a vertical forced move of 0.33333 seconds
        /// up or down at RunSpeed, and cancels it inside the band. Calling GetEnableSkill here also
        /// updates the held-skill and rotation fields.
        /// </summary>
        private void MoveHeight(CharCtr ctr, bool forword)
        {
            NPCSkillCommands skill = GetEnableSkill();            
            if(skill == null)
            {
                skill = NextSpecialSkill;
            }            
            if (SelfAICtrNPCData.ActionRange != SpaceRange.Air)
            {
                return;
            }
            float height = SkillList.Min(c=> c.AttackHeight);
            if (skill != null)
            {
                height = skill.AttackHeight;
            }
            float subHeight = Self.transform.position.y - CurrentTargetPosition.y;
            if (Self.GetComponent<CapsuleCollider>() != null)
            {
                subHeight -= Self.GetComponent<CapsuleCollider>().height;
            }
            MoveHeightLastTime = 0.33333f;
            if (subHeight < height - HeightFloat)
            {
                ctr.SetForceMove((SelfAICtrNPCData.RunSpeed) * MoveHeightLastTime, 0, MoveHeightLastTime, false, CharForceMoveType.Y);
            }
            else if (subHeight > height + HeightFloat)
            {
                ctr.SetForceMove(-(SelfAICtrNPCData.RunSpeed) * MoveHeightLastTime, 0, MoveHeightLastTime, false, CharForceMoveType.Y);
            }
            else 
            {
                ctr.CancelForceMove();
            }
        }

        /// <summary>
        /// Queues the skill command on CharSkillCtr and raises the animator's "SkillPrepare" flag.
        /// It records the skill so the next ProcessSkillEndEvent applies its delay, and resets the
        /// hold time for the next special skill to 6.
        /// </summary>
        private void NPCSkillAttack(NPCSkillCommands skillCommand, CharCtr ctr)
        {
            SkillTimeOut = 6;
            CharSkillCtr skillCtr = Self.GetComponent<CharSkillCtr>();
            if (skillCtr == null)
            {
                Debug.Log("Can not find CharSkillCtr in GameObject:" + Self.name);
                return;
            }
            skillCtr.SetSkillCommand(skillCommand.SkillCommand);
            Self.GetComponent<Animator>().SetBool("SkillPrepare", true);
            CurrentSkill = skillCommand;
            if (!CurrentSkill.IsNormal) 
            {
                PreSpecialSkill = CurrentSkill;
            }
            IsChaseSkillEnd = false;
        }

        /// <summary>
        /// 强制让NPC施放指定的技能
        /// </summary>
        /// <param name="skillCommand"></param>
        /// <param name="ctr"></param>
        public void CastNPCSkill(int skillCommand, CharCtr ctr)
        {
            NPCSkillCommands command = GetSkill(skillCommand);
            if (command == null)
            {
                return;
            }
            WarnDetection();
            if (FindTarget())
            {
                FightActionState = NPCFightActionState.Skill;
                ActionByState(ctr, command);
            }
        }

        /// <summary>
        /// Matches against the decimal string of the number, so "7" matches 7 but "07" does not.
        /// </summary>
        private NPCSkillCommands GetSkill(int skillCommand) 
        {
            NPCSkillCommands enableSkill = null;
            List<NPCSkillCommands> commands = SkillList.Where(c => c.SkillCommand == skillCommand.ToString()).OrderBy(c => c.Index).ToList();
            enableSkill = commands.FirstOrDefault();
            return enableSkill;
        }

        /// <summary>
        /// Returns the skill to use now, or null. Skills blocked by silence and cooling skills are
        /// removed first. Prior skills in range come first, then a held special skill, then the
        /// next special skill in rotation, then NormalSkill, each depending on the two delay
        /// timers. The method also updates the hold, rotation and prior-index fields, so every call
        /// changes state.
        /// </summary>
        private NPCSkillCommands GetEnableSkill()
        {
            float xDistance = Mathf.Abs(CurrentTargetPosition.x - Self.transform.position.x);
            List<NPCSkillCommands> tempList = new List<NPCSkillCommands>();
            List<NPCSkillCommands> selectSkillList = new List<NPCSkillCommands>();
            CharInstanceModel model = Self.GetComponent<CharInstanceModel>();
            if (Status.IsSilenceReboundKnife(Self))
            {
                //拿到沉默buff中包含了多少技能根据技能commond 确认  然后删除列表数据
                for (int i = 0; i < SkillList.Count; i++)
                {
                    // Each SkillCommand must parse as an int here; a skill is removed when the
                    // role has a cast with that CommandID whose info is checked for silence.
                    int id = int.Parse(SkillList[i].SkillCommand);
                    IMRoleSkillCast skillCast = model.RoleStatus.SkillCastList.FirstOrDefault(s => s.CommandID == id);
                    if (skillCast != null && skillCast.GetSkillInfo().IsCheckSilence)
                    {
                        selectSkillList.Add(SkillList[i]);
                    }
                }
            }
            tempList.AddRange(SkillList);
            if (selectSkillList.Count > 0)
            {
                for (int j = 0; j < SkillList.Count; j++)
                {
                    if (selectSkillList.Contains(SkillList[j]))
                    {
                        tempList.Remove(SkillList[j]);
                    }
                }
            }
            tempList = tempList.Where(c =>c.IsCoolingTime(SelfAICtr.GetComponent<CharInstanceModel>()) == false).ToList();
            if (!IsSelectedSkillByDistance)
            {
                if (CurrentSpecialSkillChaseInterval <= 0 || NormalSkillChaseInterval <= 0)
                {
                    // Prior skills cycle by Index among those in range. With indices 2, 5 and 7
                    // and CurrentPriorIndex 5, the result is 7; the next call wraps to 2.
                    List<NPCSkillCommands> skillCanPriorList = tempList.Where(c => c.IsPrior && xDistance >= c.MinAttackDistance && xDistance <= c.MaxAttackDistance
                        && c.IsCoolingTime(SelfAICtr.GetComponent<CharInstanceModel>()) == false).OrderBy(c => c.Index).ToList();
                    if (skillCanPriorList.Count > 0)
                    {
                        //切换优先技能
                        if (skillCanPriorList.Count == 1)
                        {
                            CurrentPriorIndex = skillCanPriorList.First().Index;
                            return skillCanPriorList.First();
                        }
                        else
                        {
                            if (skillCanPriorList.Count(c => c.Index > CurrentPriorIndex) > 0)
                            {
                                NPCSkillCommands sk = skillCanPriorList.FirstOrDefault(c => c.Index > CurrentPriorIndex);
                                CurrentPriorIndex = sk.Index;
                                return sk;
                            }
                            else
                            {
                                CurrentPriorIndex = skillCanPriorList[0].Index;
                                return skillCanPriorList[0];
                            }
                        }
                    }
                }
            }
            if (CurrentSpecialSkill != null)
            {
                // A held skill is returned until its timeout ends. Then it becomes the previous
                // special skill, its delay starts, and the hold time for the next one shrinks.
                if (CurrentSpecialSkill.TimeOutTime > 0)
                {
                    return CurrentSpecialSkill;
                }
                else 
                {
                    PreSpecialSkill = CurrentSpecialSkill;
                    CurrentSpecialSkillChaseInterval = CurrentSpecialSkill.NextSkillDelayTime;
                    CurrentSpecialSkill = null;
                    SkillTimeOut *= 0.1f;
                    if (SkillTimeOut < 1.5f)
                    {
                        SkillTimeOut = 1.5f;
                    }
                }
            }
            NPCSkillCommands skill = null;
            if (CurrentSpecialSkillChaseInterval <= 0)
            {                
                List<NPCSkillCommands> skillList = null;
                if (IsSelectedSkillByDistance)
                {
                    // In distance mode, the in-range skill with the shortest MaxAttackDistance is
                    // picked first.
                    skillList = tempList.Where(c => xDistance >= c.MinAttackDistance && xDistance <= c.MaxAttackDistance).OrderBy(c => c.MaxAttackDistance).ToList();
                }
                else 
                {
                    skillList = tempList.Where(c => !c.IsPrior && !c.IsNormal).OrderBy(c => c.Index).ToList();
                }

                if (skillList.Count == 0)
                {
                    if (NormalSkillChaseInterval <= 0)
                    {
                        skill = NormalSkill;
                    }
                }
                else
                {
                    if (IsSelectedSkillByDistance)
                    {
                        skill = skillList.First();
                    }
                    else 
                    {
                        if (PreSpecialSkill == null)
                        {
                            skill = skillList.First();
                        }
                        else
                        {
                            int index = 0;
                            // The rotation takes the skill after PreSpecialSkill in the available
                            // list, wrapping to the first one.
                            if (skillList.Contains(PreSpecialSkill))
                            {
                                index = skillList.IndexOf(PreSpecialSkill);                                
                                if(index >= skillList.Count - 1){
                                    skill = skillList.First();
                                }else{
                                    skill = skillList[index+1];
                                }
                            }
                            else
                            {
                                // When PreSpecialSkill is not available, for example while cooling
                                // down, SkillList is walked onward from it, wrapping, until an
                                // available skill appears. With SkillList A, B, C, D,
                                // PreSpecialSkill B and only A and D available, the result is D.
                                // The loop ends because the list is not empty and is part of
                                // SkillList.
                                index = SkillList.IndexOf(PreSpecialSkill);
                                NPCSkillCommands temp = null;
                                while (temp == null || !skillList.Contains(temp))
                                {
                                    if (index >= SkillList.Count - 1)
                                    {
                                        index = 0;
                                        temp = SkillList.First();
                                    }
                                    else
                                    {
                                        temp = SkillList[index + 1];
                                        index += 1;
                                    }
                                }
                                skill = temp;
                            }
                        }
                    }                    
                }
            }
            else
            {
                if (NormalSkillChaseInterval <= 0)
                {
                    skill = NormalSkill; 
                }
            }
            if (IsSelectedSkillByDistance)
            {
                if (skill == null)
                {
                    // Distance mode with nothing chosen falls back to the longest-reach skill off
                    // cooldown. Nothing is chosen when every skill is cooling down.
                    skill = tempList.OrderByDescending(c => c.MaxAttackDistance).FirstOrDefault();
                }                
                // In distance mode, any chosen skill, even a normal one, is held with the current
                // timeout, and no next special skill is kept.
                if (skill != null)
                {
                    CurrentSpecialSkill = skill;
                    CurrentSpecialSkill.TimeOutTime = SkillTimeOut;
                }
                NextSpecialSkill = null;
            }
            else 
            {
                // A special skill picked by rotation is held, and the skill after it among the
                // non-prior special skills, wrapping to the first, is stored as the fallback.
                if (skill != null && !skill.IsNormal)
                {
                    CurrentSpecialSkill = skill;
                    CurrentSpecialSkill.TimeOutTime = SkillTimeOut;
                    List<NPCSkillCommands> specials = tempList.Where(c => !c.IsPrior && !c.IsNormal).OrderBy(c => c.Index).ToList();
                    int index = specials.IndexOf(CurrentSpecialSkill);
                    if (index >= specials.Count - 1)
                    {
                        NextSpecialSkill = specials.First();
                    }
                    else
                    {
                        NextSpecialSkill = specials[index+1];
                    }
                }
            }
            return skill;
        }

        /// <summary>
        /// Returns the smallest MaxAttackDistance in SkillList, with 100 as the cap and 0 when the
        /// list is empty.
        /// </summary>
        private float GetSkillMinAttackDistance() 
        {
            float dis = 100;
            if (SkillList.Count == 0)
            {
                dis = 0;
            }
            foreach (NPCSkillCommands command in SkillList)
            {
                if (command.MaxAttackDistance < dis)
                {
                    dis = command.MaxAttackDistance;
                }
            }
            return dis;
        }

        /// <summary>
        /// Index of the prior skill last returned, used to cycle through prior skills.
        /// </summary>
        private int CurrentPriorIndex = 0;
        private bool FightBeforeMotionEnd;
        private bool FightBeforeMoveToComplated;
        /// <summary>
        /// While feared, the action does not end: it only turns the NPC around once and returns.
        /// Otherwise it ends the running skill and any run-turn, ends the base action and fires the
        /// exit-fight events.
        /// </summary>
        public override void EndAction()
        {
            SelfAICtrNPCData.AdditionSpeed = 1f;
            FightBeforeMotionEnd = false;
            CurrentTargetObj = null;
            CharCtr ctr = GetCharCtr();
            CharInstanceModel model = ctr.gameObject.GetComponent<CharInstanceModel>();

            if (model.IsHaveCurrentStatus(StatusFuncType.Fear))
            {
                if (!isSetFearForward)
                {
                    isSetFearForward = true;
                    ctr.SetCharForword(!ctr.GetCharStateParams().IsCharForword);
                }
                return;
            }
            Self.GetComponent<CharSkillCtr>().OnSkillEnds(null);
            if (ctr.isPlayRurnTurn())
            {
                ctr.FinishRunTurn(true);
            }
            base.EndAction();
            EventManager.ExcuteAllEvent<EGateGameEvent>(SelfAICtr.ExitFightEvents, SelfAICtr.gameObject);
        }

        /// <summary>
        /// Takes a static, idle NPC into combat, but only when it is still static. It restores
        /// character collisions unless the role ignores them, unlocks movement, shows StandBy and
        /// fires the enter-fight events.
        /// </summary>
        private void EnterFightState(CharCtr ctr)
        {
            if (!ctr.IsStatic)
            {
                return;
            }
            if (!ctr.roleEntity.IgnoreCharCollider)
            {
                ctr.CancelIgnoreCharCollider();
            }
            ctr.IsStatic = false;
            ctr.GetCharStateParams().SetMoving(MoveType.None);
            Self.GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
            SelfAICtr.PlayMotion(NPCAnimatorState.Unknown);
            Self.GetComponent<Animator>().Play("StandBy");//此处修改原来不播放动作而是抢连贯性直接播放一个站立动作
            Self.GetComponent<Animator>().speed = 1;
            EventManager.ExcuteAllEvent<EGateGameEvent>(SelfAICtr.EnterFightEvents, SelfAICtr.gameObject);
        }
    }
}
