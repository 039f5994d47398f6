namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of illustration entry. Zero is any other kind.
    /// </summary>
    public enum IllustratedType
    {
        Monster = 1
    }
}
