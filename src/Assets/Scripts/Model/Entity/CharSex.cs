namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Sex of a role (ERole.Sex). The code names no member.
    /// </summary>
    public enum CharSex
    {
    }
}
