namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Owner type of attribute and event rows (EFightRoleAttribute.Type, EStatusFightAttribute.Type).
    /// </summary>
    public enum ModelType
    {
        CharPartDeath,
        DropModel,
        Gate,
        Props,
        Role,
        Status,
        StatusEnd,
        StatusLoopEvent,
        StatusTrigger
    }
}
