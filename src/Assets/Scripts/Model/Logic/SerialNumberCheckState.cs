namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Progress of the invitation-code check shown by LaunchScene.
    /// </summary>
    public enum SerialNumberCheckState
    {
        Loading,
        Checking,
        NetError,
        CheckError,
        Succeed
    }
}
