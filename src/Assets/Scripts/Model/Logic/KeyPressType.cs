namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Phase of a key press InputManager asks about.
    /// </summary>
    public enum KeyPressType
    {
        None,
        Down,
        Press,
        Up
    }
}
