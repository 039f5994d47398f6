namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// What the gameplay camera follows.
    /// </summary>
    public enum CameraPositionChangeState
    {
        Follow,
        FocusObj
    }
}
