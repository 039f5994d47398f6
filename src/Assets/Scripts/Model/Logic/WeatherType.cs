namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Weather of a stage; its name is matched with the children of the gate camera's "Player" node.
    /// </summary>
    public enum WeatherType
    {
        None
    }
}
