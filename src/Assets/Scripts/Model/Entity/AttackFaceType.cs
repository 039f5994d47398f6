namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Style of floating number, passed as int to SkillEventsAct.HpFace: 2 orange damage, 3 green
    /// heal.
    /// </summary>
    public enum AttackFaceType
    {
        DamageHeavy = 2,
        Reply = 3
    }
}
