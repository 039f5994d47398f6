namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 任务步骤. A step is met when the player's progress holds exactly TargetValue and
    /// TargetNum. Gate-scoped like ETask.
    /// </summary>
    public class ETaskExcute : EBase
    {
        public int ID { get; set; }

        /// <summary>
        /// 所属任务 ID.
        /// </summary>
        public int TaskID { get; set; }

        public string Description { get; set; }

        public TaskExcuteType ExcuteType { get; set; }

        /// <summary>
        /// 目标的数值, kept as a string whatever the kind of target.
        /// </summary>
        public string TargetValue { get; set; }

        /// <summary>
        /// 目标的数量.
        /// </summary>
        public int TargetNum { get; set; }

        /// <summary>
        /// Where the step's target is, as "x*y*z"; read by the task tracker.
        /// </summary>
        public string GuideInfo { get; set; }

        /// <summary>
        /// Extra data whose form depends on ExcuteType, e.g. "center|radius" for KillMonster.
        /// </summary>
        public string OtherInfo { get; set; }
    }
}
