/*
 * Plain record, not derived from EBase, holding a material ID, a count and an attribute name.
 */
namespace Assets.Scripts.Model.InstanceModel
{
    public class IMIntensifyMaterial
    {
        public int MaterialID { get; set; }
        public int Num { get; set; }
        public string AttributeName { get; set; }
    }
}
