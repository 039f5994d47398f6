/*
 * Three concrete NPC behaviours built on NPCAction: walking to a point, talking, and idling
 * through a set of stand-by motions. Each constructor fixes the motion name, NPCActionType and
 * execution level. CanAction says whether the behaviour can be chosen, Action does its work on
 * each call and reads Time.deltaTime, and EndAction clears per-run fields before handing over to
 * the base. The walk shares flags such as IsBackToBorn and CanNotBackToBorn through
 * SelfAICtrNPCData, while talk and stand drive animation through SelfAICtr.ForcePlayMotion.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// 寻路行为
    /// </summary>
    public class NPCWalkToAction : NPCAction
    {
        /// <summary>
        /// Set by the caller to start a walk; CanAction is true only while it has a value, and
        /// EndAction clears it.
        /// </summary>
        public Vector3? TargetPoint = null;
        public MoveType MoveType;
        private Vector3? PrePosition = null;
        /// <summary>
        /// Seconds left until the next stuck check; counts down by Time.deltaTime on each Action
        /// call.
        /// </summary>
        private float PrePositionTime = 3.0f;
        public NPCWalkToAction(GameObject self)
            : base(self)
        {
            MotionName = "NPCWalk";
            Type = NPCActionType.WalkTo;
            ExcuteLevel = NPCActionExcuteLevel.Normal;
        }

        public override void Init()
        {
            base.Init();
        }

        public override bool CanAction()
        {
            if (TargetPoint.HasValue)
            {
                return true;
            }
            return false;
        }


        public override void Action(IMNPC npcModel)
        {
            // Cleared on every call, so CanNotBackToBorn stays true only after the call that found
            // the NPC stuck.
            SelfAICtrNPCData.CanNotBackToBorn = false;
            if (!TargetPoint.HasValue)
            {
                EndAction();
                SelfAICtrNPCData.IsBackToBorn = false;
                return;
            }
            base.Action(npcModel);
            // The first check only records the position; later checks compare it with the position
            // about 3 seconds earlier. Example: going from (0,0,0) to (0.2,0,0) in that time is
            // under 0.3 units, so the walk ends and CanNotBackToBorn is set.
            if (PrePositionTime <= 0)
            {
                if (PrePosition.HasValue && Vector3.Distance(SelfAICtr.gameObject.transform.position, PrePosition.Value) < 0.3f)
                {
                    EndAction();
                    SelfAICtrNPCData.IsBackToBorn = false;
                    SelfAICtrNPCData.CanNotBackToBorn = true;
                    return;
                }
                else
                {
                    PrePositionTime = 3.0f;
                    PrePosition = SelfAICtr.gameObject.transform.position;
                }
            }
            else
            {
                PrePositionTime -= Time.deltaTime;
            }
            if (IsMoveTo(TargetPoint.Value))
            {
                if (SelfAICtrNPCData.IsBackToBorn)
                {
                    SelfAICtrNPCData.IsBackToBorn = false;
                }
                // EndAction nulls TargetPoint, so the reached point is copied first for the check
                // below.
                Vector3? reachedPoint = TargetPoint;
                EndAction();
                // Reaching the born position right after a Fight action sets current HP back to
                // the LifeLimit attribute.
                if (reachedPoint == SelfAICtrNPCData.BornPosition && SelfAICtrNPCData.PreviousAction != null && SelfAICtrNPCData.PreviousAction.Type == NPCActionType.Fight)
                {
                    CharInstanceModel instanceModel = Self.GetComponent<CharInstanceModel>();
                    if (instanceModel != null)
                    {
                        instanceModel.RoleStatus.ChangeCurHP(instanceModel.RoleStatus.FightAttribute.LifeLimit);
                    }
                }
                return;
            }
            MoveTo(TargetPoint.Value, this.MoveType);
        }

        /// <summary>
        /// 中止当前行为
        /// </summary>
        public override void BreakAction()
        {
            //如果是回到出生点状态，则不允许中断行为
            if (SelfAICtrNPCData.IsBackToBorn)
            {
                return;
            }
            base.BreakAction();
        }

        public override void EndAction()
        {
            // Clearing PrePosition makes the next walk's first stuck check only record a fresh
            // position.
            TargetPoint = null;
            PrePosition = null;
            SelfAICtrNPCData.CurrentLookAt = null;
            SelfAICtrNPCData.NPCAnimatorState = NPCAnimatorState.Unknown;
            base.EndAction();
        }
    }

    /// <summary>
    /// 交互形式--对话行为；
    /// </summary>
    public class NPCTalkAction : NPCAction
    {
        /// <summary>
        /// Talk request flag set from outside; CanAction returns it and EndAction clears it, so
        /// each request runs one talk.
        /// </summary>
        public bool IsTalk = false;
        private bool IsInTalk = false;
        public NPCTalkAction(GameObject self)
            : base(self)
        {
            MotionName = "NPCTalk";
            Type = NPCActionType.Talk;
            ExcuteLevel = NPCActionExcuteLevel.Enforce3;
        }
        public override void Init()
        {
            base.Init();
            IsInTalk = false;
        }
        public override bool CanAction()
        {
            return this.IsTalk;
        }


        public override void Action(IMNPC npcModel)
        {
            base.Action(npcModel);
            // IsInTalk, reset in Init, limits the look-at and the ForcePlayMotion call with the
            // extra 0f argument to the first Action call of a talk.
            if (!IsInTalk)
            {
                IsInTalk = true;
                // The NPC turns to the player only outside guide mode and when it is not itself
                // the current player.
                if (!SelfAICtr.IsGuideMode && Self != LPlayerStatus.GetCurrentPlayer())
                {
                    SelfAICtrNPCData.LookAtPlayer();
                }
                SelfAICtr.ForcePlayMotion(this.MotionName, NPCAnimatorState.NPCTalk, 0f);
            }
            SelfAICtr.ForcePlayMotion(this.MotionName, NPCAnimatorState.NPCTalk);
            if (SelfAICtr.IsMotionComplated(this.MotionName))
            {
                EndAction();
            }
        }

        public override void EndAction()
        {
            IsTalk = false;
            base.EndAction();
        }
    }
    /// <summary>
    /// 行为序列；
    /// 当前对象休闲状态行为类，例如打坐，跳舞等；
    /// </summary>
    public class NPCStandAction : NPCAction
    {
        /// <summary>
        /// 空闲时做的动作
        /// </summary>
        private string CurrentMotion;
        /// <summary>
        /// 多长时间后由站立变成随机休闲 ：最长6秒
        /// </summary>
        public float MaxLastTime = 6f;

        /// <summary>
        /// 多长时间后由站立变成随机休闲 ：最短3秒
        /// </summary>
        public float MinLastTime = 3f;

        /// <summary>
        /// Motions the idle behaviour draws from; CurrentMotionList is the copy used up during a
        /// round.
        /// </summary>
        public List<string> MotionList = new List<string>();
        private List<string> CurrentMotionList = new List<string>();

        public NPCStandAction(GameObject self)
            : base(self)
        {
            this.MotionList.Add("NPCStandBy");
            this.MotionList.Add("NPCXiuXian1");
            this.MotionList.Add("NPCXiuXian2");
            Type = NPCActionType.Stand;
            ExcuteLevel = NPCActionExcuteLevel.Normal;
        }
        public override void Init()
        {
            base.Init();
            CurrentMotion = string.Empty;
            // Picks an idle duration between MinLastTime and MaxLastTime, 3 to 6 seconds by
            // default.
            CurrentLastTime = Random.Range(MinLastTime, MaxLastTime);
            CurrentMotionList = new List<string>(MotionList);
        }
        public override bool CanAction()
        {
            // Only objects with an Animator can idle, since Leisure reads its layer 0 state on
            // every call.
            Animator animator = Self.GetComponent<Animator>();
            if (animator == null)
            {
                return false;
            }
            return true;
        }


        public override void Action(IMNPC npcModel)
        {
            base.Action(npcModel);
            Leisure(npcModel);
        }

        /// <summary>
        /// 闲散状态的行为状态方法
        /// </summary>
        private void Leisure(IMNPC npcModel)
        {
            //如果任务表现为死亡则跳过站立
            if (!string.IsNullOrEmpty(Self.GetComponent<CharCtr>().GetCharStateParams().m_DeadSkill))
            {
                return;
            }
            Animator animator = Self.GetComponent<Animator>();
            // With no motion chosen, the plain StandBy state is left alone and anything else draws
            // a motion; with a motion chosen, the next is drawn once it has played through
            // (normalizedTime 1), and it is forced again if the animator has left it.
            var aniinfo = animator.GetCurrentAnimatorStateInfo(0);
            //如果当前动作为空
            if (string.IsNullOrEmpty(CurrentMotion))
            {
                if (aniinfo.IsName("StandBy"))
                {
                    return;
                }
                else
                {
                    PlayMotion();
                }
            }
            else
            {
                //显示当前动作
                if (aniinfo.IsName(CurrentMotion) && aniinfo.normalizedTime >= 1f)
                {
                    PlayMotion();
                }
                else if (!aniinfo.IsName(CurrentMotion))
                {
                    SelfAICtr.ForcePlayMotion(CurrentMotion, NPCAnimatorState.NPCStandBy, null);
                }
            }
        }

        /// <summary>
        /// Draws without repeats until the round's list is empty, so the three defaults each play
        /// once in random order. An empty list ends the behaviour if CurrentLastTime has run out,
        /// otherwise it is refilled from MotionList.
        /// </summary>
        private void PlayMotion()
        {
            if (CurrentMotionList.Count == 0)
            {
                if (CurrentLastTime <= 0)
                {
                    EndAction();
                    return;
                }
                CurrentMotion = string.Empty;
                CurrentMotionList = new List<string>(MotionList);
            }
            int index = Random.Range(0, CurrentMotionList.Count);
            CurrentMotion = CurrentMotionList[index];
            CurrentMotionList.Remove(CurrentMotion);
            SelfAICtr.ForcePlayMotion(CurrentMotion, NPCAnimatorState.NPCStandBy, null);
        }
    }
}
