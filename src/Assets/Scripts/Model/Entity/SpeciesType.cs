namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Species of a role (ERole.Species). Zero is any ordinary species.
    /// </summary>
    public enum SpeciesType
    {
        Plant = 1
    }
}
