namespace Assets.Scripts.Model.Entity
{
    using System.Collections.Generic;

    /// <summary>
    /// 动作配置信息
    /// </summary>
    public class ActionConfig
    {
        /// <summary>
        /// 不论是玩家和敌人默认都是白天状态，只有是特殊boss或者是敌人才有晚上情况
        /// </summary>
        public DayAndNight DayAndNight { get; set; }

        /// <summary>
        /// 生命角色相关配置信息
        /// </summary>
        public List<string> LifeCharParts { get; set; }

        /// <summary>
        /// 模型名称
        /// </summary>
        public string ModelName { get; set; }
    }
}
