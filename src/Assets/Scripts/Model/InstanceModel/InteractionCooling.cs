/*
 * Pairs a character interaction type with a cooling value as a serializable record with no
 * behavior of its own.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Lemon;
using System;

namespace Assets.Scripts.Model.InstanceModel
{
    [Serializable]
    public class InteractionCooling
    { 
        /// <summary>
        /// 交互类型
        /// </summary>
        public CharInteractionType Type { set; get; }

        /// <summary>
        /// 交互冷却
        /// </summary>
        public double Cooling { set; get; }
    }
}
