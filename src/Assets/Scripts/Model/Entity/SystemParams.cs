/*
 * Names the system variables a game condition can read, numbered implicitly from 0.
 */
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// System variable a game condition reads (EGameCondition.SystemVariable).
    /// </summary>
    public enum SystemParams
    {
        /// <summary>
        /// Members are in alphabetical order, from 0 here to 15 for UnreceivedTask, so inserting
        /// one renumbers those after it.
        /// </summary>
        FailedTask,
        FinishTasks,
        HandoverTasks,
        IsEffectLoadComplated,
        IsInteractionCooling,
        IsTriggerKillChar,
        OpenDoors,
        OpenSwitchs,
        PlayerDramaCamp,
        PlayerGold,
        PlayerLevel,
        PlayerProps,
        ReceivedTask,
        SceneObjs,
        StoryID,
        UnreceivedTask
    }
}
