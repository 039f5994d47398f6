namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 角色行为模型
    /// </summary>
    public class ECharActionModel : EBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 模型名称
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// 当前模型是否是引导模式；
        /// 当前模型的引导模式，包含当前行为中所有行为为最高优先行为；
        /// 此条件由IsGuideModel判断；
        /// </summary>
        public bool IsGuideMode { get; set; }

        /// <summary>
        /// 当前模型是否引导循环；
        /// </summary>
        public bool IsGuideModeLoop { get; set; }

        /// <summary>
        /// 引导行为集合；
        /// </summary>
        public string GuidModelActions { get; set; }
    }
}
