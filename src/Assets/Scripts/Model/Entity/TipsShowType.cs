namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// How a tip is shown (ETips.ShowType).
    /// </summary>
    public enum TipsShowType
    {
        Tips,
        Subtitles
    }
}
