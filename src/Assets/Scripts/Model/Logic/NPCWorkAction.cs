/*
 * Four NPC behaviours built on NPCAction: working at a fixed spot, lying on a free bed, sitting on
 * a free chair, and following a named object. Each uses the same cycle: CanAction decides whether
 * the behaviour may start, and Action is called repeatedly to walk to the target and start a begin
 * motion. EndAction or BreakAction are then called until the end motion finishes. The bed and
 * chair actions share state with the map through the IsBeTaken flag on BedObj and ChairObj: they
 * set it when the NPC lies or sits down and clear it when the action ends. After a completed run
 * they wait ActionIdleLastTime before CanAction allows them again.
 */
using UnityEngine;
namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    ///     NPC工作行为
    ///     <summary>
    public class NPCWorkAction: NPCAction
    {
        /// <summary>
        ///     是否正在工作
        /// <summary>
        private bool IsWorking;
        /// <summary>
        ///     最大的工作CD时间
        /// <summary>
        public float MaxLastTime = 6f;
        /// <summary>
        ///     最小的工作CD时间
        /// <summary>
        public float MinLastTime = 3f;
        /// <summary>
        ///     工作位置
        /// <summary>
        public Vector3 WorkPosition = Vector3.zero;
        /// <summary>
        /// Sets the fixed motion name and type; MotionNameBegin and MotionNameEnd, used below, are
        /// not set in this class.
        /// </summary>
        public NPCWorkAction(GameObject self) : 
                base(self)
        {
            this.MotionName = "NPCWork";
            this.Type = NPCActionType.Work;
            this.ExcuteLevel = NPCActionExcuteLevel.Normal;
        }
        /// <summary>
        /// Clears the working flag and rolls a first duration. Action rolls again when work
        /// actually starts, so this class's own timer check never reads this first value.
        /// </summary>
        public override void Init()
        {
            base.Init();
            this.IsWorking = false;
            // 随机CD时间
            this.CurrentLastTime = UnityEngine.Random.Range(this.MinLastTime, this.MaxLastTime);
        }
        public override bool CanAction()
        {
            return true;
        }
        /// <summary>
        /// Works in three stages across successive calls. First it walks until the NPC is at
        /// WorkPosition, then it starts the begin motion with a fresh random duration. Finally it
        /// loops until CurrentLastTime reaches zero and hands over to EndAction.
        /// </summary>
        public override void Action(IMNPC npcModel)
        {
            base.Action(npcModel);
            // 是否移动到指定工作位置
            if (!this.IsMoveTo(this.WorkPosition))
            {
                // The walk is reissued on each call until IsMoveTo reports arrival. WorkPosition
                // is the world origin unless something assigns it.
                this.MoveTo(this.WorkPosition, MoveType.Walk);
                return;
            }
            if (!this.IsWorking)
            {
                // 随机工作时间
                this.CurrentLastTime = UnityEngine.Random.Range(this.MinLastTime,this.MaxLastTime);
                // 播放工作开始动作
                this.SelfAICtr.ForcePlayMotion(this.MotionNameBegin, NPCAnimatorState.NPCWorkBegin);
                // The flag keeps the duration from being rerolled on every call; rerolling each
                // call would stop the timer from ever reaching zero.
                this.IsWorking = true;
                return;
            }
            // 动作结束
            if (this.CurrentLastTime <= 0)
            {
                this.EndAction();
                return;
            }
            // 循环播放
            if ((!this.SelfAICtr.IsMotionPlay(this.MotionNameBegin) && !this.SelfAICtr.IsMotionPlay(this.MotionName)))
            {
                // The begin motion is restarted only when neither the begin nor the loop motion is
                // playing, so a motion in progress is not cut off every frame.
                this.SelfAICtr.ForcePlayMotion(this.MotionNameBegin, NPCAnimatorState.NPCWorkBegin);
            }
        }
        /// <summary>
        ///     中断行为
        /// <summary>
        public override void BreakAction()
        {
            // 重置当前动作为结束动作
            if (!this.SelfAICtr.IsMotionPlay(this.MotionName) && !this.SelfAICtr.IsMotionPlay(this.MotionNameEnd))
            {
                // Neither the loop nor the end motion is playing, so there is nothing to wind down
                // and the action breaks at once.
                this.State = NPCActionState.Break;
                return;
            }
            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCWorkEnd);
            // PlayMotion is requested on every call, but State changes only after the end motion
            // has completed, so this method is expected to run again until then.
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                this.IsWorking = false;
                this.State = NPCActionState.Break;
            }
        }
        /// <summary>
        ///     结束行为
        /// <summary>
        public override void EndAction()
        {
            // 重置当前动作为结束动作
            if (!this.SelfAICtr.IsMotionPlay(this.MotionName) && !this.SelfAICtr.IsMotionPlay(this.MotionNameEnd))
            {
                // Same early exit as BreakAction, except that it clears the flag and finishes
                // through base.EndAction.
                this.IsWorking = false;
                base.EndAction();
                return;
            }
            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCWorkEnd);
            // Finishing waits for the end motion. A call to Action in the meantime finds
            // CurrentLastTime still at or below zero and comes straight back here.
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                this.IsWorking = false;
                base.EndAction();
            }
        }
    }
    /// <summary>
    ///     NPC躺床行为
    ///     <summary>
    public class NPCLayDownAction: NPCAction
    {
        /// <summary>
        ///     是否正在躺床
        /// <summary>
        private bool IsLayDown;
        /// <summary>
        ///     躺的床
        /// <summary>
        private GameObject LayBedObj;
        /// <summary>
        ///     躺在床上的时间
        /// <summary>
        public float LayLastTime = 3f;
        /// <summary>
        ///     当前躺在床上的时间
        /// <summary>
        private float CurrentLayTime;
        /// <summary>
        ///     视野范围
        /// <summary>
        public float LineOfSight = 5F;
        /// <summary>
        ///     当前空闲时间
        /// <summary>
        private float CurrentIdleLastTime;
        /// <summary>
        ///     动作空闲时间
        /// <summary>
        public float ActionIdleLastTime = 30f;
        /// <summary>
        /// The lie-down ends either when LayLastTime has run down at the bed or when an end or
        /// break completes the end motion.
        /// </summary>
        public NPCLayDownAction(GameObject self) : 
                base(self)
        {
            this.MotionName = "NPCLayDown";
            this.Type = NPCActionType.LayDown;
            this.ExcuteLevel = NPCActionExcuteLevel.Normal;
        }
        /// <summary>
        /// Clears the held bed and resets the lie timer to LayLastTime. CurrentIdleLastTime is left
        /// alone, so a cooldown started by a completed EndAction carries over into the next run.
        /// </summary>
        public override void Init()
        {
            base.Init();
            this.IsLayDown = false;
            this.LayBedObj = null;
            this.CurrentLayTime = this.LayLastTime;
        }
        public override void UpdateAction()
        {
            base.UpdateAction();
            // The cooldown counts down on every update, including while the action runs. It keeps
            // going below zero, which CanAction treats the same as zero.
            this.CurrentIdleLastTime -= Time.deltaTime;
        }
        public override bool CanAction()
        {
            // A fresh instance has CurrentIdleLastTime at 0 and may start at once. After a
            // completed lie-down it must wait ActionIdleLastTime, 30 seconds by default.
            if (this.CurrentIdleLastTime > 0)
            {
                return false;
            }
            // 是否有可躺的床在视野范围
            var selfTarget = this.FindTarget();
            if (selfTarget == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The bed is looked up again on each call. Once LayBedObj is set, FindTarget returns it
        /// directly, so the NPC stays with that bed even if it leaves LineOfSight.
        /// </summary>
        public override void Action(IMNPC npcModel)
        {
            // 是否有可躺的床在视野范围
            var selfTarget = this.FindTarget();
            if (selfTarget == null)
            {
                // FindTarget returns null only when no live bed is held and no free one is in
                // range. There is no IsBeTaken flag to clear, so State is set to End directly.
                this.State = NPCActionState.End;
                return;
            }
            // 行为目标坐标
            var pos = new Vector3(selfTarget.transform.position.x, this.Self.transform.position.y, selfTarget.transform.position.z);
            // base.Action runs only after a target is confirmed, so the no-bed path above ends
            // without calling it.
            base.Action(npcModel);
            // 是否移动到指定躺位置
            if (!this.IsMoveTo(pos))
            {
                this.MoveTo(pos, MoveType.Walk);
                return;
            }
            // 躺床动作
            if (!this.IsLayDown)
            {
                // The bed is claimed before the motion starts, so any FindTarget search, including
                // other NPCs', skips it. The claim is released in EndAction or BreakAction.
                // GetComponent is not null-checked because FindTarget only returns objects taken
                // from BedObj components.
                this.LayBedObj = selfTarget;
                // 设置床的状态
                var bedObj = selfTarget.GetComponent<BedObj>();
                // 床被躺的标
                bedObj.IsBeTaken = true;
                // 看着床
                this.SelfAICtrNPCData.CurrentLookAt = selfTarget.transform.position + selfTarget.transform.right;
                // 播放开始躺床动作
                this.SelfAICtr.ForcePlayMotion(this.MotionNameBegin, NPCAnimatorState.NPCLayDownBegin);
                // Setting the flag makes the claim, look-at and begin motion happen only on the
                // first call at the bed.
                this.IsLayDown = true;
            }
            // 躺的时间CD
            this.CurrentLayTime -= Time.deltaTime;
            // The lie timer runs only once the NPC is at the bed, starting on that first call.
            // With LayLastTime at 3, EndAction begins after roughly three seconds of calls.
            if (this.CurrentLayTime <= 0)
            {
                this.EndAction();
                return;
            }
            // 循环躺床一段时间
            var animatorComponent = this.SelfAICtr.GetComponent<Animator>();
            if (animatorComponent != null)
            {
                var currInfo = animatorComponent.GetCurrentAnimatorStateInfo(0);
                if (currInfo.IsName(this.MotionNameBegin) == false)
                {
                    if (animatorComponent.GetCurrentAnimatorStateInfo(0).IsName(this.MotionNameEnd) == false)
                    {
                        this.SelfAICtr.ForcePlayMotion(this.MotionName, NPCAnimatorState.NPCLayDownBegin);
                    }
                }
            }
        }
        /// <summary>
        ///     中断行为
        /// <summary>
        public override void BreakAction()
        {
            // 重置当前动作为结束动作
            if (!this.SelfAICtr.IsMotionPlay(this.MotionName) && !this.SelfAICtr.IsMotionPlay(this.MotionNameEnd))
            {
                // The null check covers a break that happens before the NPC reached a bed;
                // otherwise the claimed bed is freed.
                if (this.LayBedObj != null)
                {
                    this.LayBedObj.GetComponent<BedObj>().IsBeTaken = false;
                }
                this.IsLayDown = false;
                this.State = NPCActionState.Break;
                return;
            }
            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCLayDownEnd);
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                // The bed is released only after the end motion completes, so it stays taken while
                // the NPC is still getting up.
                this.LayBedObj.GetComponent<BedObj>().IsBeTaken = false;
                this.IsLayDown = false;
                this.State = NPCActionState.Break;
            }
        }
        /// <summary>
        ///     结束行为
        /// <summary>
        public override void EndAction()
        {
            // 重置当前动作为结束动作
            if (!this.SelfAICtr.IsMotionPlay(this.MotionName) && !this.SelfAICtr.IsMotionPlay(this.MotionNameEnd))
            {
                // Same release as in BreakAction, but the action finishes through base.EndAction
                // without starting the cooldown or sending the NPC home.
                if (this.LayBedObj != null)
                {
                    this.LayBedObj.GetComponent<BedObj>().IsBeTaken = false;
                }
                this.IsLayDown = false;
                base.EndAction();
                return;
            }
            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCLayDownEnd);
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                // Only this completed path starts the ActionIdleLastTime cooldown and walks the
                // NPC back to BornPosition; the early exit above does neither.
                this.LayBedObj.GetComponent<BedObj>().IsBeTaken = false;
                this.IsLayDown = false;
                base.EndAction();
                // 重置空闲时间CD
                this.CurrentIdleLastTime = this.ActionIdleLastTime;
                // 返回出生地
                this.SelfAICtrNPCData.SetWalkTo(this.SelfAICtrNPCData.BornPosition, MoveType.Walk, false);
                // Cleared last, so that FindTarget searches for a free bed next time instead of
                // returning this one.
                this.LayBedObj = null;
            }
        }
        /// <summary>
        ///     是否找到游戏对象
        /// <summary>
        public GameObject FindTarget()
        {
            // 如果躺床对象还没有结束，继续
            if (this.LayBedObj != null)
            {
                // A held bed is returned without checking distance or IsBeTaken; this is what
                // keeps the NPC bound to the bed it already claimed.
                return this.LayBedObj;
            }
            // 地图里边是否有床
            foreach (var bedObj in LMapStatus.GetCurrentGateController().GateBeds)
            {
                // Returns the first untaken bed within LineOfSight in GateBeds order, not the
                // nearest one. For example, with beds 4 and 2 units away listed in that order, the
                // one at 4 is chosen.
                if (bedObj.IsBeTaken == false)
                {
                    // 是否在视野范围内
                    var dis = Vector3.Distance(this.Self.transform.position, bedObj.transform.position);
                    if (dis <= this.LineOfSight)
                    {
                        return bedObj.gameObject;
                    }
                }
            }
            // Null means no bed is held and none is free within range, which makes CanAction
            // return false and Action end.
            return null;
        }
    }
    /// <summary>
    ///     NPC坐椅子行为
    ///     <summary>
    public class NPCSitDownAction: NPCAction
    {
        /// <summary>
        ///     是否正在坐椅子
        /// <summary>
        private bool IsSitDown;
        /// <summary>
        ///     坐的椅子
        /// <summary>
        private GameObject SiteChairObj;
        /// <summary>
        ///     坐在椅子上的时间
        /// <summary>
        public float SiteLastTime = 10f;
        /// <summary>
        ///     当前坐在椅子上的时间
        /// <summary>
        private float CurrentSiteTime;
        /// <summary>
        ///     视野范围
        /// <summary>
        public float LineOfSight = 5F;
        /// <summary>
        ///     当前空闲时间
        /// <summary>
        private float CurrentIdleLastTime;
        /// <summary>
        ///     动作空闲时间
        /// <summary>
        public float ActionIdleLastTime = 30f;
        /// <summary>
        /// Mirrors NPCLayDownAction using chairs (ChairObj, GateChairs), with a longer default hold
        /// of SiteLastTime at 10 seconds.
        /// </summary>
        public NPCSitDownAction(GameObject self) : 
                base(self)
        {
            this.MotionName = "NPCSitDown";
            this.Type = NPCActionType.SitDown;
            this.ExcuteLevel = NPCActionExcuteLevel.Normal;
        }
        /// <summary>
        /// As in the bed action, the cooldown is not reset here, so a previous completed sit still
        /// blocks CanAction until the cooldown expires.
        /// </summary>
        public override void Init()
        {
            base.Init();
            this.IsSitDown = false;
            this.SiteChairObj = null;
            this.CurrentSiteTime = this.SiteLastTime;
        }
        public override void UpdateAction()
        {
            base.UpdateAction();
            // The cooldown counts down every update and may go negative; CanAction only checks
            // whether it is above zero.
            this.CurrentIdleLastTime -= Time.deltaTime;
        }
        public override bool CanAction()
        {
            if (this.CurrentIdleLastTime > 0)
            {
                return false;
            }
            // 是否有可坐的椅子在视野范围
            var selfTarget = this.FindTarget();
            if (selfTarget == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Once a chair is held, FindTarget keeps returning it, so the NPC does not switch to
        /// another chair partway through.
        /// </summary>
        public override void Action(IMNPC npcModel)
        {
            // 是否有可坐的椅子在视野范围
            var selfTarget = this.FindTarget();
            if (selfTarget == null)
            {
                this.State = NPCActionState.End;
                return;
            }
            // 行为目标坐标
            var pos = new Vector3(selfTarget.transform.position.x, this.Self.transform.position.y, selfTarget.transform.position.z);
            base.Action(npcModel);
            // 是否移动到指定坐的位置
            if (!this.IsMoveTo(pos))
            {
                this.MoveTo(pos, MoveType.Walk);
                return;
            }
            // 坐的动作
            if (!this.IsSitDown)
            {
                // The chair is claimed by setting IsBeTaken on its ChairObj, which makes every
                // FindTarget search skip it until it is released.
                this.SiteChairObj = selfTarget;
                // 设置椅子的坐的状态
                var chairObj = selfTarget.GetComponent<ChairObj>();
                // 标记坐
                chairObj.IsBeTaken = true;
                // 看着椅子
                this.SelfAICtrNPCData.CurrentLookAt = selfTarget.transform.position + selfTarget.transform.right;
                // 播放开始坐动作
                this.SelfAICtr.ForcePlayMotion(this.MotionNameBegin, NPCAnimatorState.NPCSitDownBegin);
                this.IsSitDown = true;
            }
            // 坐的时间CD
            this.CurrentSiteTime -= Time.deltaTime;
            // With the default 10 seconds, EndAction begins after about ten seconds of calls at
            // the chair. It is then re-entered on each call until the end motion completes.
            if (this.CurrentSiteTime <= 0)
            {
                this.EndAction();
                return;
            }
            // 循环坐一段时间
            var animatorComponent = this.SelfAICtr.GetComponent<Animator>();
            if (animatorComponent != null)
            {
                var currInfo = animatorComponent.GetCurrentAnimatorStateInfo(0);
                if (currInfo.IsName(this.MotionNameBegin) == false)
                {
                    if (animatorComponent.GetCurrentAnimatorStateInfo(0).IsName(this.MotionNameEnd) == false)
                    {
                        this.SelfAICtr.ForcePlayMotion(this.MotionName, NPCAnimatorState.NPCSitDownBegin);
                    }
                }
            }
        }
        /// <summary>
        ///     中断行为
        /// <summary>
        public override void BreakAction()
        {
            // 重置当前动作为结束动作
            if (!this.SelfAICtr.IsMotionPlay(this.MotionName) && !this.SelfAICtr.IsMotionPlay(this.MotionNameEnd))
            {
                if (this.SiteChairObj != null)
                {
                    this.SiteChairObj.GetComponent<ChairObj>().IsBeTaken = false;
                }
                this.IsSitDown = false;
                this.State = NPCActionState.Break;
                return;
            }
            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCSitDownEnd);
            // The chair stays taken until the end motion has completed.
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                this.SiteChairObj.GetComponent<ChairObj>().IsBeTaken = false;
                this.State = NPCActionState.Break;
                this.IsSitDown = false;
            }
        }
        /// <summary>
        ///     结束行为
        /// <summary>
        public override void EndAction()
        {
            // 重置当前动作为结束动作
            if (!this.SelfAICtr.IsMotionPlay(this.MotionName) && !this.SelfAICtr.IsMotionPlay(this.MotionNameEnd))
            {
                if (this.SiteChairObj != null)
                {
                    this.SiteChairObj.GetComponent<ChairObj>().IsBeTaken = false;
                }
                this.IsSitDown = false;
                base.EndAction();
                return;
            }
            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCSitDownEnd);
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                // On the completed path the chair is released and the action finishes. Then the
                // cooldown (30 seconds by default) starts and the NPC walks back to BornPosition.
                this.SiteChairObj.GetComponent<ChairObj>().IsBeTaken = false;
                base.EndAction();
                this.IsSitDown = false;
                // 重置空闲时间CD
                this.CurrentIdleLastTime = this.ActionIdleLastTime;
                // 返回出生地
                this.SelfAICtrNPCData.SetWalkTo(this.SelfAICtrNPCData.BornPosition, MoveType.Walk, false);
                // Cleared so the next search looks for a free chair again.
                this.SiteChairObj = null;
            }
        }
        /// <summary>
        ///     是否找到游戏对象
        /// <summary>
        public GameObject FindTarget()
        {
            // 如果坐椅子动作还没有结束，继续
            if (this.SiteChairObj != null)
            {
                return this.SiteChairObj;
            }
            // 地图里边是否有椅子
            foreach (var chairObj in LMapStatus.GetCurrentGateController().GateChairs)
            {
                // The first free chair within LineOfSight in GateChairs order is chosen, not the
                // nearest one.
                if (chairObj.IsBeTaken == false)
                {
                    // 是否在视野范围内
                    var dis = Vector3.Distance(this.Self.transform.position, chairObj.transform.position);
                    if (dis <= this.LineOfSight)
                    {
                        return chairObj.gameObject;
                    }
                }
            }
            // No held chair and no free chair in range: CanAction returns false and Action ends.
            return null;
        }
    }
    /// <summary>
    ///     NPC跟随角色行为
    ///     <summary>
    public class NPCFollowAction: NPCAction
    {
        /// <summary>
        ///     跟随对象
        /// <summary>
        private GameObject TargetObj;
        /// <summary>
        ///     跟随对象的名字,需要这样指定名字为"/GameRole/#3#unitychan"
        /// <summary>
        public string FollowTargetName = string.Empty;
        /// <summary>
        ///     与目标的位置
        /// <summary>
        public float FollowDistance = 2f;
        /// <summary>
        ///     战斗时的跟随距离
        /// <summary>
        public float FightFollowRange = 8f;
        public NPCFollowAction(GameObject self) : 
                base(self)
        {
            this.Type = NPCActionType.Follow;
            // Uses the Enforce2 execution level, unlike the Normal level the other actions in this
            // file set.
            this.ExcuteLevel = NPCActionExcuteLevel.Enforce2;
        }
        public override void Init()
        {
            base.Init();
        }
        /// <summary>
        /// The target is looked up by name with GameObject.Find on every check, so a target that is
        /// inactive or renamed is not followed.
        /// </summary>
        public override bool CanAction()
        {
            // 没有跟随的对象就不移动了
            if (string.IsNullOrEmpty(this.FollowTargetName))
            {
                return false;
            }
            // 查找跟随的对象
            this.TargetObj = GameObject.Find(this.FollowTargetName);
            // 如果跟随对象为空，不跟随了
            if (this.TargetObj == null)
            {
                return false;
            }
            // 如果和目标的距离小于距离给出的最大距离，则不跟随,如果和目标距离大于给出的最大距离，则需要跟随
            var maxFollowDistance = this.FollowDistance;
            // While the current action is a fight, the start threshold widens from FollowDistance
            // (2) to FightFollowRange (8). The NPC then breaks off only when it is more than 8
            // units away.
            if (this.SelfAICtrNPCData.CurrentAction != null && this.SelfAICtrNPCData.CurrentAction.Type == NPCActionType.Fight)
            {
                maxFollowDistance = this.FightFollowRange;
            }
            // This check has a side effect. An NPC farther away than FightFollowRange is first
            // moved onto that range, keeping its own height, and only then is the distance
            // measured. For example, an NPC 20 units away ends up about 8 units away.
            this.SetMaxPosition();
            var targetDis = Vector3.Distance(this.Self.transform.position, this.TargetObj.transform.position);
            // The comparison is strictly greater, so at exactly the threshold the NPC does not
            // start following.
            if (targetDis > maxFollowDistance)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each call re-finds the target and clamps the distance. It then picks a point
        /// FollowDistance away along world x, stores that point as the born position and runs
        /// there. Arriving restores HP and ends the action.
        /// </summary>
        public override void Action(IMNPC npcModel)
        {
            base.Action(npcModel);
            // 查找跟随的对象
            this.TargetObj = GameObject.Find(this.FollowTargetName);
            // 如果跟随对象为空，不跟随了
            if (this.TargetObj == null)
            {
                // The target has gone, so the action ends without moving.
                this.State = NPCActionState.End;
                return;
            }
            // 重新设置跟随最大距离
            this.SetMaxPosition();
            var position = Vector3.zero;
            // 在人物后边
            if (this.TargetObj.transform.localEulerAngles.y >= 90 && this.TargetObj.transform.localEulerAngles.y <= 270)
            {
                // When the target's y rotation is between 90 and 270 degrees, the point lies
                // FollowDistance along +x; otherwise it lies along −x. For example, a target at x
                // 10 facing 180 gives x 12, and facing 0 gives x 8. Only x is offset; z stays the
                // target's.
                position = new Vector3(this.TargetObj.transform.position.x + this.FollowDistance, this.TargetObj.transform.position.y, this.TargetObj.transform.position.z);
            }
            // 在人物前边
            else
            {
                position = new Vector3(this.TargetObj.transform.position.x - this.FollowDistance, this.TargetObj.transform.position.y, this.TargetObj.transform.position.z);
            }
            // 跟随移动的坐标作为出生点
            npcModel.BornPosition = position;
            // 面向方向也要设置下
            npcModel.BornRotation = this.Self.transform.localRotation;
            // 是否移动到指定跟随位置
            if (this.IsMoveTo(position))
            {
                // BornPosition was just set to the follow point. Code that later walks the NPC
                // back to BornPosition, as the bed and chair EndAction do, therefore sends it to
                // this spot.
                var instanceModel = this.Self.GetComponent<CharInstanceModel>();
                // HP is restored only if the NPC has a CharInstanceModel; either way the action
                // ends on arrival.
                if (instanceModel != null)
                {
                    // 回血
                    LPlayerStatus.RestoreHP(instanceModel.RoleStatus.RoleID);
                }
                this.EndAction();
                return;
            }
            // Not there yet, so the NPC runs rather than walks and the check repeats on the next
            // call.
            this.MoveTo(position, MoveType.Run);
        }
        /// <summary>
        ///     根据指定的参数重置跟随坐标
        /// <summary>
        public void SetMaxPosition()
        {
            // This moves the NPC instantly instead of walking it. If it is farther than
            // FightFollowRange, it is placed on the line from the target towards itself at that
            // range, keeping its own y. For example, a target at the origin, an NPC at (20, 0, 0)
            // and a range of 8 give (8, 0, 0). TargetObj must already be set, so callers run this
            // only after a successful Find.
            var targetDis = Vector3.Distance(this.Self.transform.position, this.TargetObj.transform.position);
            if (targetDis > this.FightFollowRange)
            {
                var vector = this.Self.transform.position - this.TargetObj.transform.position;
                vector = vector.normalized * this.FightFollowRange;
                var targetPos = this.TargetObj.transform.position + vector;
                this.Self.transform.position = new Vector3(targetPos.x, this.Self.transform.position.y, targetPos.z);
            }
        }
    }
}
