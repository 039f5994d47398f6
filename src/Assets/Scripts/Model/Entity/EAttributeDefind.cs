/*
 * Configuration record pairing an integer index with a random attribute type and that attribute's
 * definition text.
 */
namespace Assets.Scripts.Model.Entity
{
    public class EAttributeDefind : EBase
    {
        /// <summary>
        /// 配置索引
        /// </summary>
        public int ID { get; set; }

        public RandomAttributeType AttrType { get; set; }

        /// <summary>
        /// 属性定义
        /// </summary>
        public string AttrDefind { get; set; }

    }
}
