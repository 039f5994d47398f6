using System;
namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// 场景物体状态基类
    /// </summary>
    [System.Serializable]
    public class IMObjectBase
    {
        /// <summary>
        /// 物体名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 物体是否触发
        /// </summary>
        public bool IsTrigger;
        /// <summary>
        /// Kept beside IsTrigger in the saved record; only IsTrigger is set by the object status
        /// code.
        /// </summary>
        public bool IsDead;
        //RandomTreasureBox使用 记录状态
        public int Tag;
        //RandomTreasureBox使用 记录不同种类状态
        public string Type;
        public IMObjectBase()
        {
            IsTrigger = false;
        }
        
    }
}
