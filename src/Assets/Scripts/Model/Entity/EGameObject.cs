using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 游戏对象定义。
    /// </summary>
    public class EGameObject : EBase
    {
        // Methods
        public EGameObject()
        {
        }

        // Properties
        /// <summary>
        /// 游戏对象编号。
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 游戏对象名称。。
        /// </summary>
        public string ObjectName { get; set; }
        /// <summary>
        /// 游戏对象特效名称。
        /// </summary>
        public string EffectsName { get; set; }
        /// <summary>
        /// 游戏对象特效存活时间。
        /// </summary>
        public int LifeFrame { get; set; }
        /// <summary>
        /// 游戏对象移动方式。
        /// </summary>
        public MoveWay MoveWay { get; set; }
        /// <summary>
        /// 游戏对象移动速度。
        /// </summary>
        public double MoveSpeed { get; set; }
        /// <summary>
        /// 游戏对象移动重力。
        /// </summary>
        public float Gravity { get; set; }
        /// <summary>
        /// 游戏对象移动目标。
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// 游戏对象是否是回旋镖。
        /// </summary>
        public bool IsBoomerang { get; set; }

        /// <summary>
        /// 游戏对象碰撞后是否是回旋镖。
        /// </summary>
        public bool IsCollisionBoomerang { get; set; }

        /// <summary>
        /// 高速回拨时延时
        /// </summary>
        public float MoveBackDelayTime { get; set; }

        /// <summary>
        /// 是否需要角度匹配
        /// </summary>
        public bool IsAutoRatation { get; set; }

        /// <summary>
        /// 投射物是否吃镜像反转
        /// </summary>
        public bool IsIgnoreMirror { get; set; }

        /// <summary>
        /// 接近人X方向时间
        /// </summary>
        public float NearPlayerXTime { get; set; }

        /// <summary>
        /// 投射物初始位置是否以释放者为中心
        /// </summary>
        public bool IsSetStartPosBaseOnMissileCaster { get; set; }

        /// <summary>
        /// 射物随机速度
        /// </summary>
        public string RandomMoveSpeed { get; set; }

        /// <summary>
        /// Cache for Events, filled on first read.
        /// </summary>
        private List<EGameObjectEvent> _Events;

        [NotDataField]
        public List<EGameObjectEvent> Events
        {
            // In the editor the list is reloaded on every read, so edited event data shows at
            // once. In a player it loads once per instance, and a later change to ID does not
            // refresh it.
            get
            {
                if (_Events == null || UnityEngine.Application.isEditor)
                {
                    // FUNCTION: 拿到游戏事件。
                    _Events = LObjectIndex.ListGameObjectEventByObjectID(ID);
                }// end if.

                return _Events;
            }
        }
    }
}
