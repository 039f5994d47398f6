namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Item quality. The lowest is 1: prices use (int)Quality - 1, and a drop model's MaxQuality
    /// caps it as a number.
    /// </summary>
    public enum QualityType
    {
        Ordinary = 1,
        Rare = 2,
        Legend = 3
    }
}
