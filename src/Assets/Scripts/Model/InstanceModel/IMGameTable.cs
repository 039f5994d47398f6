using System;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// Serializable summary of one save slot: map, tag, save time, play time, player level and HP,
    /// with the screenshot kept as a string.
    /// </summary>
    [Serializable]
    /// <summary>
    /// 关卡文件指针实体。
    /// </summary>
    public class IMGameTable
    {
        public IMGameTable() { }
        #region Properties
        /// <summary>
        /// 标识。
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 地图名称。
        /// </summary>
        public string MapName { get; set; }
        /// <summary>
        /// 标签。
        /// </summary>
        public string Tag { get; set; }
        /// <summary>
        /// 保存时间。
        /// </summary>
        public DateTime SaveTime { get; set; }
        /// <summary>
        /// 游戏时间。
        /// </summary>
        public int PlayTime { get; set; }
        /// <summary>
        /// 玩家角色等级。
        /// </summary>
        public int PlayerLevel { get; set; }
        /// <summary>
        /// 玩家角色生命值。
        /// </summary>
        public int PlayerHp { get; set; }
        /// <summary>
        /// 屏幕截图。
        /// </summary>
        public string Screenshot { get; set; }
        /// <summary>
        /// 游戏完成度（百分比）。
        /// </summary>
        public int CompletionDegree { get; set; }

        #endregion
    }
}
