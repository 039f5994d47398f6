namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Stand-by state value of CharStatesParams.StandbyState; 1 is sitting.
    /// </summary>
    public enum StandbyStateType
    {
        Sit = 1
    }
}
