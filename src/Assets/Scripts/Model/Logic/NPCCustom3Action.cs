/*
 * NPC action that loops a begin motion until its timer runs out, then waits for the end motion
 * before finishing. Init clears the flag and picks a random duration between MinLastTime and
 * MaxLastTime. The first Action call only starts the motion; later calls restart it whenever
 * nothing is playing. EndAction or BreakAction then run across calls until the end motion
 * completes.
 */
using UnityEngine;
namespace Assets.Scripts.Model.Logic
{
    public class NPCCustom3Action: NPCAction
    {
        private bool IsActioning;
        public float MaxLastTime = 6f;
        public float MinLastTime = 3f;
        public NPCCustom3Action(GameObject self) : 
                base(self)
        {
            this.ExcuteLevel = NPCActionExcuteLevel.Normal;
        }
        public override void Init()
        {
            base.Init();
            this.IsActioning = false;
            // Random.Range with float bounds picks a value between them, e.g. somewhere from 3 to
            // 6 seconds with the default fields.
            this.CurrentLastTime = UnityEngine.Random.Range(this.MinLastTime, this.MaxLastTime);
        }
        public override bool CanAction()
        {
            return true;
        }
        public override void Action(IMNPC npcModel)
        {
            base.Action(npcModel);
            // The first call only starts the motion and returns, so the timer is first checked on
            // the next call.
            if (!this.IsActioning)
            {
                this.SelfAICtr.ForcePlayMotion(this.MotionNameBegin, NPCAnimatorState.Unknown);
                this.IsActioning = true;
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
                this.SelfAICtr.ForcePlayMotion(this.MotionNameBegin, NPCAnimatorState.Unknown);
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
                this.State = NPCActionState.Break;
                return;
            }
            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCWorkEnd);
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                this.IsActioning = false;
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
                this.IsActioning = false;
                base.EndAction();
                return;
            }

            // 播放完成，回到Idle
            this.SelfAICtr.PlayMotion(NPCAnimatorState.NPCWorkEnd);
            if (this.SelfAICtr.IsMotionComplated(this.MotionNameEnd))
            {
                this.IsActioning = false;
                base.EndAction();
            }
        }
    }
}
