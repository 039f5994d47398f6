namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// One entry of a loot drop table.
    /// </summary>
    public class EDropModel : EBase
    {
        public EDropModel() { }

        /// <summary>
        /// Weight is relative to other entries of the same table; MinNum and MaxNum bound the drop
        /// count.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 对应的模型名字
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// 道具ID
        /// </summary>
        public int PropsID { get; set; }

        /// <summary>
        /// 权重
        /// </summary>
        public int Weight { get; set; }

        /// <summary>
        /// 最大掉落次数
        /// </summary>
        public int MaxNum { get; set; }

        /// <summary>
        /// 最小掉落次数
        /// </summary>
        public int MinNum { get; set; }

        /// <summary>
        /// 最大掉落品阶
        /// </summary>
        public int MaxQuality { get; set; }

        /// <summary>
        /// 是否一定会掉落
        /// </summary>
        public bool IsMustDrop { get; set; }
    }
}
