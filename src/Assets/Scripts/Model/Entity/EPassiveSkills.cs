
/*
 * Holds one passive-skill record as plain get/set properties on an EBase-derived entity, with no
 * logic of its own; only ID, ParentID and Level are integers, and the remaining values apart from
 * the flags are kept as strings, so any parsing is left to whoever reads them.
 */
namespace Assets.Scripts.Model.Entity
{
    public class EPassiveSkills : EBase
    {
        public EPassiveSkills()
        {

        }

        public int ID { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string SkillKinds { get; set; }

        public string SkillInstruct { get; set; }

        public string SkillEnergyNum { get; set; }

        public string SkillCoolTime { get; set; }

        public string SkillDestoryNum { get; set; }

        public string Description { get; set; }

        public int ParentID { get; set; }

        public int Level { get; set; }

        /// <summary>
        /// Kept as a single string rather than a list, so splitting it into separate IDs is up to
        /// the caller.
        /// </summary>
        public string CharStatusIDs { get; set; }
        /// <summary>
        /// 是否绑定技能
        /// </summary>
        public bool IsBodySkill { get; set; }
        /// <summary>
        /// 技能物理按键描述
        /// </summary>
        public string BodySkillKeyDesc { get; set; }
        /// <summary>
        /// 是否隐藏ui显示
        /// </summary>
        public bool IsNoShowUI { get; set; }
    }
}
