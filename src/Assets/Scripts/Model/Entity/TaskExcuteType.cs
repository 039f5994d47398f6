/*
 * Names the kinds of task step, numbered implicitly from 0 for ArriveAtAPlace to 15 for UseProps.
 */
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of task step (ETaskExcute.ExcuteType).
    /// </summary>
    public enum TaskExcuteType
    {
        /// <summary>
        /// Members are listed alphabetically, so adding a kind in name order shifts the value of
        /// every kind after it.
        /// </summary>
        ArriveAtAPlace,
        DoorIsOpen,
        DramaHappened,
        FinishTask,
        GetProps,
        KillMonster,
        PlayerKillWithTargetState,
        PlayerKillWithTimeAndNum,
        PlayerNotHurtWithTime,
        PlayerUseSkill,
        PlayerUseSkillHit,
        PlayerUseSkillHitWithTargetDown,
        PlayerUseSkillHitWithTargetState,
        PlayerUseSkillWithState,
        TipsHappened,
        UseProps
    }
}
