using System;
using System.Collections.Generic;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 游戏事件；
    /// 例如：
    /// 播放提示,关闭提示
    /// 播放剧情,关闭剧情
    /// 播放动画
    /// </summary>
    public class EGameEvent : EBase
    {
        #region 数据字段
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 自增序号
        /// </summary>
        public int IndexID { get; set; }
        /// <summary>
        /// 事件归属类型；
        /// 例如，条件可用于drama,tips等关联到此事件；
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 归属ID
        /// </summary>
        public int OwnerID { get; set; }

        /// <summary>
        /// 事件枚举类型名称；
        /// 代码中构建了枚举类；
        /// </summary>
        public GameEventType EventName { get; set; }

        /// <summary>
        /// 参数1
        /// </summary>
        public string Paramet1 { get; set; }

        /// <summary>
        /// 参数2
        /// </summary>
        public string Paramet2 { get; set; }

        /// <summary>
        /// 参数3
        /// </summary>
        public string Paramet3 { get; set; }

        /// <summary>
        /// 参数4
        /// </summary>
        public string Paramet4 { get; set; }

        /// <summary>
        /// 参数5
        /// </summary>
        public string Paramet5 { get; set; }

        /// <summary>
        /// 参数6
        /// </summary>
        public string Paramet6 { get; set; }

        /// <summary>
        /// 参数7
        /// </summary>
        public string Paramet7 { get; set; }

        /// <summary>
        /// 参数8
        /// </summary>
        public string Paramet8 { get; set; }

        /// <summary>
        /// 参数9
        /// </summary>
        public string Paramet9 { get; set; }

        /// <summary>
        /// 参数10
        /// </summary>
        public string Paramet10 { get; set; }

        /// <summary>
        /// 参数11
        /// </summary>
        public string Paramet11 { get; set; }

        /// <summary>
        /// 参数12
        /// </summary>
        public string Paramet12 { get; set; }

        /// <summary>
        /// 参数13
        /// </summary>
        public string Paramet13 { get; set; }

        /// <summary>
        /// 参数14
        /// </summary>
        public string Paramet14 { get; set; }

        /// <summary>
        /// 参数15
        /// </summary>
        public string Paramet15 { get; set; }

        /// <summary>
        /// 参数16
        /// </summary>
        public string Paramet16 { get; set; }

        /// <summary>
        /// 参数17
        /// </summary>
        public string Paramet17 { get; set; }
        /// <summary>
        /// 参数18
        /// </summary>
        public string Paramet18 { get; set; }

        /// <summary>
        /// 参数19
        /// </summary>
        public string Paramet19 { get; set; }

        /// <summary>
        /// 参数20
        /// </summary>
        public string Paramet20 { get; set; }
        #endregion

        /// <summary>
        /// 获取所有参赛集合
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllParamet()
        {
            // Always 20 entries in order, unset ones as null, so index i is Paramet(i+1).
            List<string> list = new List<string>();
            list.Add(Paramet1);
            list.Add(Paramet2);
            list.Add(Paramet3);
            list.Add(Paramet4);
            list.Add(Paramet5);
            list.Add(Paramet6);
            list.Add(Paramet7);
            list.Add(Paramet8);
            list.Add(Paramet9);
            list.Add(Paramet10);
            list.Add(Paramet11);
            list.Add(Paramet12);
            list.Add(Paramet13);
            list.Add(Paramet14);
            list.Add(Paramet15);
            list.Add(Paramet16);
            list.Add(Paramet17);
            list.Add(Paramet18);
            list.Add(Paramet19);
            list.Add(Paramet20);
            return list;
        }
    }
}
