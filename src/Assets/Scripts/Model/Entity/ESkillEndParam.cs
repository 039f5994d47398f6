using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 技能结束时欲存储的参数 
    /// </summary>
    public class ESkillEndParam:EBase
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 存储的具体动画片段名称
        /// </summary>
        public string ClipName
        {
            get;
            set;
        }

        /// <summary>
        /// 储存的具体角色名称
        /// </summary>
        public string CharName
        {
            get;
            set;
        }

        /// <summary>
        /// 储存的具体参数
        /// </summary>
        public float EndParam
        {
            // Stored as a float, so any value saved when a skill ends must fit a single number
            // tied to ClipName and CharName.
            get;
            set;
        }
    }
}
