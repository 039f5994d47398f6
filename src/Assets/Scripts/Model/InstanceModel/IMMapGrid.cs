using System;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// 地图摄象剪辑区描述
    /// </summary>
    [Serializable]
    public class IMMapGrid
    {

        /// <summary>
        /// Parameterless constructor kept for serialization.
        /// </summary>
        public IMMapGrid()
        {
        }

        /// <summary>
        /// 剪辑区ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// X坐标起始位置
        /// </summary>
        public float StartX { get; set; }


        /// <summary>
        /// Y坐标起始位置
        /// </summary>
        public float StartY { get; set; }


        /// <summary>
        /// 矩形块宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 矩形块高度
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Records whether this camera region has been visited; nothing here sets it.
        /// </summary>
        public bool HaveBeenTo { get; set; }
    }
}
