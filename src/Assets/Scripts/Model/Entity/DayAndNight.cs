namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Time of day an action config applies to.
    /// </summary>
    public enum DayAndNight
    {
        Day,
        Both
    }
}
