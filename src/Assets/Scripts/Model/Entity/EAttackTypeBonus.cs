using Lemon;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 攻击类型加成表
    /// </summary>
    public class EAttackTypeBonus : EBase
    {
        /// <summary>
        /// The ArmorType member names Body, Armor and Shield are matched by name in
        /// ERandomAttribute for localised text.
        /// </summary>
        public EAttackTypeBonus()
        {
        }

        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 护甲类型
        /// </summary>
        public ArmorType ArmorType { get; set; }

        public AttackType AttackType { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public float Value { get; set; }
    }
}
