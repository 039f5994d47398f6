namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of prop (EProps.Type).
    /// </summary>
    public enum PropsType
    {
        Props,
        Equipment,
        Book,
        Gold,
        HPLimit,
        Mastery
    }
}
