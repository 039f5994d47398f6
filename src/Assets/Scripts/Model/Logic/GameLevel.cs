namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Unity layer of trigger zones: 21, the layer StoryTrigger, DialogBoxTrigger and WeatherTrigger
    /// put their trigger boxes on.
    /// </summary>
    public enum GameLevel
    {
        ObstacleTrigger = 21
    }
}
