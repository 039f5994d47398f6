namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Passed as the effect type to Effect.PlayEffectByBindObj for status effects; 2 is the status
    /// effect type that CharCtr.GetEffectList(2) and GetStatusEffect look up.
    /// </summary>
    public enum CharBone
    {
        HeWithPoint = 2
    }
}
