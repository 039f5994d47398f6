namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Unity layers of the skill barriers that carry ObstacleBaseOnSideCtr (25 for the player's,
    /// 26 for the others', see SkillEventsAct.EventMethod).
    /// </summary>
    public enum GameLayer
    {
        LM_Ground = 25,
        LM_Wall = 26
    }
}
