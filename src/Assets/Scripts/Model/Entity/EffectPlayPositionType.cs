namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Where a status effect plays on a character (ECharStatusModel.EffectPlayPosition).
    /// </summary>
    public enum EffectPlayPositionType
    {
        Top,
        Middle,
        Bottom,
        BoneNode,
        NoPriority
    }
}
