/*
 * Plain record holding an entity ID and four integer values, with no behaviour of its own.
 */
using Newtonsoft.Json;

namespace Assets.Scripts.Model.InstanceModel
{
    public class IMRandomLock
    {
        public IMRandomLock() { }
        public int EntityID { get; set; }

        public int Num1 { get; set; }

        public int Num2 { get; set; }

        public int Num3 { get; set; }

        public int Num4 { get; set; }
    }
}
