/*
 * NPC action that plays the motion named by ActionName for a random duration between MinLastTime
 * and MaxLastTime (3 to 6 seconds by default), then ends through the base class.
 */
using UnityEngine;
namespace Assets.Scripts.Model.Logic
{
    public class NPCCustomAction : NPCAction
    {
        public string ActionName;
        private bool IsInAction;
        public float MaxLastTime = 6f;
        public float MinLastTime = 3f;
        public NPCCustomAction(GameObject self) :
            base(self)
        {
            this.ExcuteLevel = NPCActionExcuteLevel.Normal;
        }
        public override void Init()
        {
            base.Init();
            this.IsInAction = false;
            this.CurrentLastTime = UnityEngine.Random.Range(this.MinLastTime, this.MaxLastTime);
        }
        public override bool CanAction()
        {
            return true;
        }

        public override void Action(IMNPC npcModel)
        {
            base.Action(npcModel);
            // On the first call this sets the flag, rerolls the duration and starts the motion
            // with an extra 0f argument. The duration rolled here replaces the one Init picked.
            if (!this.IsInAction)
            {
                this.IsInAction = true;
                this.CurrentLastTime = UnityEngine.Random.Range(this.MinLastTime, this.MaxLastTime);
                this.SelfAICtr.ForcePlayMotion(ActionName, NPCAnimatorState.Unknown, 0f);
            }
            if (this.CurrentLastTime <= 0)
            {
                this.EndAction();
                return;
            }
            // Every call that has not ended force-plays the motion again, with no check on whether
            // it is already playing.
            this.SelfAICtr.ForcePlayMotion(ActionName, NPCAnimatorState.Unknown);
        }
        public override void EndAction()
        {
            base.EndAction();
        }
    }
}
