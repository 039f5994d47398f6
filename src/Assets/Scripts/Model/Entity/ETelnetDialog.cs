using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 终端会话表
    /// </summary>
    public class ETelnetDialog : EBase
    {
        /// <summary>
        /// Only Text is listed in LanguageTable; Group, Tag, Icon and Sound are not translatable
        /// fields.
        /// </summary>
        public ETelnetDialog()
        {
        }

        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 组Tag
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// CharName has no LanguageTable entry, so it is not a translatable field.
        /// </summary>
        public string CharName { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// 声音路径
        /// </summary>
        public string Sound { get; set; }

        /// <summary>
        /// 会话内容
        /// </summary>
        public string Text { get; set; }
    }
}
