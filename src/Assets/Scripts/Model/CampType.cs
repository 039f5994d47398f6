namespace Assets.Scripts.Model
{
    /// <summary>
    /// Camp a character belongs to (IMRole.SideNum, DramaCamp). Player to NonStandPoint follow the
    /// favorability slots campType1 to campType10 of IMCampFavorability, Monster takes slot campType
    /// (value 0, the default), and None is negative, which NPCFightAction skips as no valid side.
    /// </summary>
    public enum CampType
    {
        None = -1,
        Monster = 0,
        Player = 1,
        ZYZX = 2,
        ZEJY = 3,
        QHZR = 4,
        LWTWSZWD = 5,
        HTXGS = 6,
        BBLZT = 7,
        LWTWS = 8,
        CCZ = 9,
        NonStandPoint = 10
    }
}
