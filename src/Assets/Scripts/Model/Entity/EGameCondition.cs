/*
 * Holds one game-condition record as plain settable properties on top of EBase, pairing a system
 * variable and a compare type with a target value and parameters kept as text.
 */
using System;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 游戏条件表
    /// </summary>
    public class EGameCondition : EBase
    {
        public int ID { get; set; }
        public string Type { get; set; }
        public int OwnerID { get; set; }
        public SystemParams SystemVariable { get; set; }
        public string CompareType { get; set; }
        public string TargetValue { get; set; }
        public string Parameters { get; set; }

    }
}
