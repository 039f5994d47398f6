namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Unity layers PlayerController.DealDownJump casts against: the scenery on the Default layer
    /// (the same layers 1 << 13 | 1 << 0 that CharCtr's climb check casts against) and the platform
    /// marker below it.
    /// </summary>
    public enum LayerEnum
    {
        BasicScenery = 0,
        PlatForm_BackgroundSolid = 13
    }
}
