/*
 * Data record pairing a RoleName with a RelatedName under an ID.
 */
namespace Assets.Scripts.Model.Entity
{
    public class ESkillRelatedRole : EBase
    {
        public int ID { get; set; }
        public string RoleName { get; set; }
        public string RelatedName { get; set; }
    }
}
