/*
 * Greeting entity for story dialogue: the owner and character who speak, the greeting text, its
 * sound and a GreetTime float.
 */
using System;
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 游戏剧情打招呼
    /// </summary>
    public class EGreeting : EBase
    {
        public EGreeting() { }
        public int ID { get; set; }
        public int OwnerID { get; set; }
        public String CharName { get; set; }
        public float GreetTime { get; set; }
        public String Context { get; set; }
        public String Sound { get; set; }
    }
}
