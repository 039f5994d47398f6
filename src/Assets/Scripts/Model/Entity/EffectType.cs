namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Type of an effect attached to a character, passed as int to CharCtr.AddEffect: 1 hit effect,
    /// 2 status effect (CharCtr.GetEffectList(2)).
    /// </summary>
    public enum EffectType
    {
        EffectTypeHitEffect = 1,
        EffectTypeSkilStatus = 2
    }
}
