/*
 * Action event entity that adds a Frame number to the EGameEvent fields.
 */
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 动作事件
    /// </summary>
    public class EActionEvent : EGameEvent
    {
        public EActionEvent() { }
        public int Frame { get; set; }
    }
}
