namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of role (ERole.Type). Zero is an ordinary character, neither player nor boss.
    /// </summary>
    public enum CharType
    {
        Player = 1,
        Boss = 2
    }
}
