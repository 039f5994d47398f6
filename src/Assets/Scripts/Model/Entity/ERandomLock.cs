/*
 * Entity record derived from EBase that pairs an integer ID with a string Tag.
 */
namespace Assets.Scripts.Model.Entity
{
    public class ERandomLock : EBase
    {
        public int ID
        {
            get;
            set;
        }
        public string Tag
        {
            get;
            set;
        }
    }
}
