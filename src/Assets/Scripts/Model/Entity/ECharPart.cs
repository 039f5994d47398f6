/*
 * Plain data record, derived from EBase, holding a part's ID, owning CharID, name, damage scale,
 * life cap, node and box strings, material type and one flag.
 */
namespace Assets.Scripts.Model.Entity
{
    public class ECharPart : EBase
    {
        public int ID { get; set; }

        public int CharID { get; set; }

        public string Name { get; set; }

        public float DamageScale { get; set; }

        public float MaxLife { get; set; }

        public string BoneNode { get; set; }
        public string PartBox { get; set; }

        public string MaterialType { get; set; }

        public bool IsNotTriggerLanding { get; set; }
    }
}
