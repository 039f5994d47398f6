/*
 * Holds a row that ties a prompt ID and a name to three input codes, plus an event type for prompt
 * keys.
 */
using Assets.Scripts.Model.Logic;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    public class EPromptKey : EBase
    {
        public EPromptKey()
        {
        }

        public int ID { get; set; }

        public int PromptID { get; set; }

        public string Name { get; set; }

        public InputCode InputCode1 { get; set; }

        public InputCode InputCode2 { get; set; }

        public InputCode InputCode3 { get; set; }
    }

    /// <summary>
    /// Adds no members to EGameEvent, so it differs from it only by type.
    /// </summary>
    public class EPromptKeyEvent : EGameEvent
    {
        public EPromptKeyEvent()
        {
        }
    }
}
