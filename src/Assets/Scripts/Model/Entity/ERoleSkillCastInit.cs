/*
 * Data record, derived from EBase, that ties a role name to a skill, with its cast range, combo
 * type, index, command, cast type and jump check.
 */
namespace Assets.Scripts.Model.Entity
{
    public class ERoleSkillCastInit : EBase
    {
        public ERoleSkillCastInit()
        {
            // Entries start enabled, so a record is switched off only when IsEnable is explicitly
            // set to false.
            IsEnable = true;
        }

        public int ID { get; set; }
        public string RoleName { get; set; }
        public SpaceRange CastRange { get; set; }
        public string ComboType { get; set; }
        public int IndexID { get; set; }
        public int CommandID { get; set; }
        public int SkillID { get; set; }
        public SkillCastType CastType { get; set; }
        public bool IsEnable { get; set; }
        public bool IsLianZhao { get; set; }
        public CheckJumpState JumpType { get; set; }
    }
}
