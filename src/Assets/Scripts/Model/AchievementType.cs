namespace Assets.Scripts.Model
{
    /// <summary>
    /// What an achievement counts (EAchievement.Type, read by name from the table).
    /// </summary>
    public enum AchievementType
    {
        AchievementNum,
        BreakKing,
        DeadNum,
        GetBookNum,
        GetEquipment,
        GetGlodNum,
        GetMasteryNum,
        GetUselessPropsNum,
        OneHurt,
        OpenAllPasswordDoor,
        OpenBoxNum,
        OpenMasteryOne,
        OpenMasteryOneLayer,
        OpenMasterySystem,
        OpenMasteryTwoLayer,
        PassDLC,
        PassGameDeadTimes,
        PassGameTime,
        PassGameUsed,
        PassGateLevel,
        S5TotalHurt,
        UpgradeLevel
    }
}
