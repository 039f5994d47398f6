namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 技能强势版本配置
    /// </summary>
    public class ESkillEmphasis : EBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 对应的技能ID
        /// </summary>
        public int SkillID { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 添加的技能ID
        /// </summary>
        public string AddEventIDs { get; set; }

        /// <summary>
        /// 移除的技能ID
        /// </summary>
        public string RemoveEventIDs { get; set; }

        /// <summary>
        /// 新技能时间
        /// </summary>
        public double NewSkillCoolingTime { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }
    }
}
