namespace Assets.Scripts.Model
{
    /// <summary>
    /// Kind of device input an InputItem reads.
    /// </summary>
    public enum InputType
    {
        Key,
        Button,
        Axis
    }
}
