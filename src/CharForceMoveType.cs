/// <summary>
/// Axis a forced move acts along (CharCtr.SetForceMove).
/// </summary>
public enum CharForceMoveType
{
    X,
    Y
}
