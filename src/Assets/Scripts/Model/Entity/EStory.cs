/*
 * Holds a story row with its ID, its Name and a MaxLiftFrame count.
 */
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    public class EStory : EBase
    {
        public EStory()
        {
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public int MaxLiftFrame { get; set; }
    }
}
