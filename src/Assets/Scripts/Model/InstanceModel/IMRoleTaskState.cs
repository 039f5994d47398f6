namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// State of a received task (IMRoleTask.State). GoingOn is the same state as Progress.
    /// </summary>
    public enum IMRoleTaskState
    {
        Progress = 0,
        Completed = 1,
        GetRewards = 2,
        Failure = 3,
        GoingOn = Progress
    }
}
