namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Skill event function (EModelEvents.FunctionName), the keys of
    /// LCharSkillExecutor.EventTypeTabls.
    /// </summary>
    public enum EventFunctionType
    {
        AddForce,
        SkillEvent,
        SkillEventBaseOnArea,
        BossEventBaseOnPart,
        GraspTheCast
    }
}
