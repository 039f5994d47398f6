/*
 * Holds one configured event: an event function, twenty string parameters, eleven typed range
 * parameters and a timing value. GetEventParamData and GetRangeParamData each build a new string
 * list from those fields, store it in ParamList or RangeList and return it. The stored lists
 * therefore match the fields only as of the last call. Copy builds a new instance and assigns the
 * configuration fields one by one.
 */
using Assets.Scripts.Model.Logic;
using Lemon;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    public class EModelEvents : EBase
    {
        /// <summary>
        /// Sets range defaults that differ from the type defaults: RangeParam6 starts at
        /// int.MaxValue and RangeParam9 at true. RangeParam7 and RangeParam8 are set to false,
        /// which they would be without these lines.
        /// </summary>
        public EModelEvents()
        {
            this.RangeParam6 = int.MaxValue;
            this.RangeParam7 = false;
            this.RangeParam8 = false;
            this.RangeParam9 = true;
        }

        /// <summary>
        /// 主键
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 对应EModel的ID
        /// 对应EMapTrigger的EModelID
        /// </summary>
        public int IndexID { get; set; }
        /// <summary>
        /// 方法ID
        /// </summary>
        public EventFunctionType FunctionName { get; set; }
        /// <summary>
        /// 创建参数列表
        /// </summary>
        [NotDataField]
        public static ParmaEventType Paramets { get; set; }
        /// <summary>
        /// 执行对象
        /// </summary>
        [NotDataField]
        public forwadType ToWard { get; set; }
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
        /// <summary>
        /// 范围参数
        /// RangeParam1
        /// RangeParam2,
        /// RangeParam3,
        /// RangeParam4,
        /// RangeParam5,
        /// RangeParam6,
        /// RangeParam7,
        /// RangeParam8,
        /// RangeParam9,
        /// EventTimingLine,
        /// </summary>
        public string RangeParam1 { get; set; }
        /// <summary>
        /// RangeParam2 to RangeParam11 are typed values, not strings. GetRangeParamData turns each
        /// into text with ToString, so the floats here and in RangeParam4 use the current culture's
        /// number format; 1.5 may come out as "1,5".
        /// </summary>
        public float RangeParam2 { get; set; }
        public int RangeParam3 { get; set; }
        public float RangeParam4 { get; set; }
        public int RangeParam5 { get; set; }
        /// <summary>
        /// Starts at int.MaxValue from the constructor, which GetRangeParamData renders as
        /// "2147483647".
        /// </summary>
        public int RangeParam6 { get; set; }
        public bool RangeParam7 { get; set; }
        public bool RangeParam8 { get; set; }
        public bool RangeParam9 { get; set; }
        public string RangeParam10 { get; set; }
        public bool RangeParam11 { get; set; }
        /// <summary>
        /// Not included in the list GetRangeParamData builds; Copy carries it over.
        /// </summary>
        public int EventTimingLine { get; set; }
        /// <summary>
        /// 参数列表
        /// </summary>
        [NotDataField]
        public List<string> ParamList { get; set; }
        /// <summary>
        /// 范围参数列表
        /// </summary>
        [NotDataField]
        public List<string> RangeList { get; set; }
        /// <summary>
        /// 获取事件参数
        /// </summary>
        /// <returns></returns>
        public List<string> GetEventParamData()
        {
            // Replaces ParamList with a new list on every call, so a list returned by an earlier
            // call is no longer the one held in ParamList.
            this.ParamList = new List<string>();
            // Paramet1 goes through ToString, so it must be non-null here. Paramet2 to Paramet20
            // are added as they are, so a null one becomes a null entry. The list always has 20
            // entries, index 0 holding Paramet1 and index 19 Paramet20.
            this.ParamList.Add(this.Paramet1.ToString());
            this.ParamList.Add(this.Paramet2);
            this.ParamList.Add(this.Paramet3);
            this.ParamList.Add(this.Paramet4);
            this.ParamList.Add(this.Paramet5);
            this.ParamList.Add(this.Paramet6);
            this.ParamList.Add(this.Paramet7);
            this.ParamList.Add(this.Paramet8);
            this.ParamList.Add(this.Paramet9);
            this.ParamList.Add(this.Paramet10);
            this.ParamList.Add(this.Paramet11);
            this.ParamList.Add(this.Paramet12);
            this.ParamList.Add(this.Paramet13);
            this.ParamList.Add(this.Paramet14);
            this.ParamList.Add(this.Paramet15);
            this.ParamList.Add(this.Paramet16);
            this.ParamList.Add(this.Paramet17);
            this.ParamList.Add(this.Paramet18);
            this.ParamList.Add(this.Paramet19);
            this.ParamList.Add(this.Paramet20);
            return this.ParamList;
        }
        /// <summary>
        /// 获取范围参数
        /// </summary>
        /// <returns></returns>
        public List<string> GetRangeParamData()
        {
            // Builds a new 11-entry list on each call, index 0 holding RangeParam1 and index 10
            // RangeParam11. For a fresh instance it gives RangeParam6 as "2147483647", RangeParam7
            // and RangeParam8 as "False" and RangeParam9 as "True".
            this.RangeList = new List<string>();
            // RangeParam1 is added as it is and may be a null entry. RangeParam10 goes through
            // ToString and must be non-null.
            this.RangeList.Add(this.RangeParam1);
            this.RangeList.Add(this.RangeParam2.ToString());
            this.RangeList.Add(this.RangeParam3.ToString());
            this.RangeList.Add(this.RangeParam4.ToString());
            this.RangeList.Add(this.RangeParam5.ToString());
            this.RangeList.Add(this.RangeParam6.ToString());
            this.RangeList.Add(this.RangeParam7.ToString());
            this.RangeList.Add(this.RangeParam8.ToString());
            this.RangeList.Add(this.RangeParam9.ToString());
            this.RangeList.Add(this.RangeParam10.ToString());
            this.RangeList.Add(this.RangeParam11.ToString());
            return this.RangeList;
        }
        /// <summary>
        /// 拷贝EModelEvent.
        /// </summary>
        /// <returns></returns>
        public EModelEvents Copy()
        {
            // The new instance starts with the constructor defaults, and the assignments below
            // overwrite each field they name. ParamList and RangeList stay unset on the copy until
            // its Get methods are called.
            EModelEvents emodelevent = new EModelEvents();
            emodelevent.ID = this.ID;
            emodelevent.FunctionName = this.FunctionName;
            emodelevent.ToWard = this.ToWard;
            // Strings are immutable, so sharing the same string references keeps the copy
            // independent of later assignments to the source's properties.
            emodelevent.Paramet1 = this.Paramet1;
            emodelevent.Paramet2 = this.Paramet2;
            emodelevent.Paramet3 = this.Paramet3;
            emodelevent.Paramet4 = this.Paramet4;
            emodelevent.Paramet5 = this.Paramet5;
            emodelevent.Paramet6 = this.Paramet6;
            emodelevent.Paramet7 = this.Paramet7;
            emodelevent.Paramet8 = this.Paramet8;
            emodelevent.Paramet9 = this.Paramet9;
            emodelevent.Paramet10 = this.Paramet10;
            emodelevent.Paramet11 = this.Paramet11;
            emodelevent.Paramet12 = this.Paramet12;
            emodelevent.Paramet13 = this.Paramet13;
            emodelevent.Paramet14 = this.Paramet14;
            emodelevent.Paramet15 = this.Paramet15;
            emodelevent.Paramet16 = this.Paramet16;
            emodelevent.Paramet17 = this.Paramet17;
            emodelevent.Paramet18 = this.Paramet18;
            emodelevent.Paramet19 = this.Paramet19;
            emodelevent.Paramet20 = this.Paramet20;
            emodelevent.RangeParam1 = this.RangeParam1;
            emodelevent.RangeParam2 = this.RangeParam2;
            emodelevent.RangeParam3 = this.RangeParam3;
            emodelevent.RangeParam4 = this.RangeParam4;
            emodelevent.RangeParam5 = this.RangeParam5;
            emodelevent.RangeParam6 = this.RangeParam6;
            emodelevent.RangeParam7 = this.RangeParam7;
            emodelevent.RangeParam8 = this.RangeParam8;
            emodelevent.RangeParam9 = this.RangeParam9;
            emodelevent.RangeParam10 = this.RangeParam10;
            emodelevent.RangeParam11 = this.RangeParam11;
            emodelevent.EventTimingLine = this.EventTimingLine;
            return emodelevent;
        }
    }
}
