/*
 * Story event entity that adds a Frame number to the EGameEvent fields.
 */
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 剧情事件
    /// </summary>
    public class EStoryEvent : EGameEvent
    {
        public EStoryEvent() { }
        public int Frame { get; set; }
    }
}
