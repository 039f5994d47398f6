namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// How a condition compares its value (parsed by name, ignoring case).
    /// </summary>
    public enum CompareType
    {
        Equal,
        NotEqual,
        Greater,
        GreaterAndEqual,
        Less,
        LessAndEqual,
        Contains,
        NotContains,
        BeContained,
        NotBeContained
    }
}
