namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Unity layers of a character body (8) and a character part (12).
    /// </summary>
    public enum ModelLayer
    {
        Character = 8,
        CharacterPart = 12
    }
}
