namespace Assets.Scripts.Model
{
    /// <summary>
    /// Path a game object (missile) flies along (EGameObject.MoveWay).
    /// </summary>
    public enum MoveWay
    {
        Line,
        BrokenLine,
        Parabola,
        FreeFall,
        Follow,
        GroundRoll,
        RandomInitAngleLine,
        Rotation
    }
}
