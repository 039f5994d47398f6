/*
 * Holds one skill-mastery row: display texts, icon and video paths, costs, prerequisite and
 * mission IDs, and attached skills and passives. Seven of its string fields appear in the
 * translatable field list: Name, Description, SkillKinds, SkillInstruct, OtherName, OtherType and
 * OtherDescription.
 */
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    public class ESkillMastery:EBase
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string AttachIcon { get; set; }

        public string SkillKinds { get; set; }

        public string SkillInstruct { get; set; }

        /// <summary>
        /// Energy, cool-down and destroy counts are stored as text, not as numbers.
        /// </summary>
        public string SkillEnergyNum { get; set; }

        public string SkillCoolTime { get; set; }

        public string SkillDestoryNum { get; set; }

        public string Description { get; set; }

        public string Video { get; set; }

        public string RoleName { get; set; }

        public int MasteryNum { get; set; }

        public int Location { get; set; }

        public int PrepositionID { get; set; }

        public int ConsumeValue { get; set; }

        public int MissionID { get; set; }

        public string SkillID { get; set; }

        public int CommandID { get; set; }

        public string ChoosablePassivity { get; set; }

        public string AttachPassivity { get; set; }

        public bool DoubleJump { get; set; }

        public bool AddRoleAttribute { get; set; }

        public string OtherName { get; set; }
        /// <summary>
        /// 由Language表翻译而来
        /// </summary>
        public string OtherType { get; set; }

        public string OtherDescription { get; set; }
    }
}
