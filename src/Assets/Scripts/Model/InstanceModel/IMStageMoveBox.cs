/*
 * Serializable data for a moving box: its position as three float coordinates, plus the name of
 * its parent object.
 */
using System;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// 移动箱子表现
    /// </summary>
    [Serializable]
    public class IMStageMoveBox : IMObjectBase
    {
        public IMStageMoveBox()
        {}

        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float PositionZ { get; set; }
        public string ParentName { get; set; }
    }
}
