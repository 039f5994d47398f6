namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Use of an ordinary prop (EProps.UseType).
    /// </summary>
    public enum PropUseType
    {
        Materials,
        Medicine,
        Others
    }
}
