/*
 * Holds a prompt row with an ID, a Tag and a Content text; Content is listed as translatable.
 */
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    public class EPrompt : EBase
    {
        public EPrompt()
        {
        }

        public int ID { get; set; }
        public string Tag { get; set; }
        public string Content { get; set; }
    }
}
