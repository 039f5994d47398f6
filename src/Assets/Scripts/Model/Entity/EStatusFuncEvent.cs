/*
 * Stores one status function event: which StatusFuncType it runs, its Index, an owner ID, and up
 * to twenty raw string parameters. GetAllParamet gathers the parameters into a list in fixed order
 * for reading by position. Copy makes a new instance with the same event kind, index and
 * parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 效果效果事件
    /// </summary>
    public class EStatusFuncEvent : EBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            // Copy does not carry this over, unlike Index.
            get;
            set;
        }

        /// <summary>
        /// index
        /// </summary>
        public int Index
        {
            get;
            set;
        }


        /// <summary>
        /// OwnerID
        /// </summary>
        public int OwnerID
        {
            get;
            set;
        }

        /// <summary>
        /// 效果加载时的内容
        /// </summary>
        public StatusFuncType EventName
        {
            get;
            set;
        }

        
        /// <summary>
        /// Parameters are stored as strings with no parsing or checks here. Paramet1 becomes index
        /// 0 in GetAllParamet's list and Paramet20 becomes index 19.
        /// </summary>
        public string Paramet1
        {
            get;
            set;
        }

        
        public string Paramet2
        {
            get;
            set;
        }

        
        public string Paramet3
        {
            get;
            set;
        }

        
        public string Paramet4
        {
            get;
            set;
        }

        
        public string Paramet5
        {
            get;
            set;
        }

        
        public string Paramet6
        {
            get;
            set;
        }

        
        public string Paramet7
        {
            get;
            set;
        }

        
        public string Paramet8
        {
            get;
            set;
        }

        
        public string Paramet9
        {
            get;
            set;
        }

        
        public string Paramet10
        {
            get;
            set;
        }

        
        public string Paramet11
        {
            get;
            set;
        }

        
        public string Paramet12
        {
            get;
            set;
        }

        
        public string Paramet13
        {
            get;
            set;
        }

        
        public string Paramet14
        {
            get;
            set;
        }

        
        public string Paramet15
        {
            get;
            set;
        }

        
        public string Paramet16
        {
            get;
            set;
        }

        
        public string Paramet17
        {
            get;
            set;
        }

        
        public string Paramet18
        {
            get;
            set;
        }

        
        public string Paramet19
        {
            get;
            set;
        }

        
        public string Paramet20
        {
            get;
            set;
        }

        /// <summary>
        /// Always returns a new list of exactly 20 entries, ordered Paramet1 to Paramet20. Unset
        /// parameters appear as null rather than being skipped, so every position stays fixed.
        /// Changing the list does not change the properties.
        /// </summary>
        public List<string> GetAllParamet()
        {
            List<string> tmp = new List<string>();
            tmp.Add(Paramet1);
            tmp.Add (Paramet2);
            tmp.Add (Paramet3);
            tmp.Add (Paramet4);
            tmp.Add (Paramet5);
            tmp.Add (Paramet6);
            tmp.Add (Paramet7);
            tmp.Add (Paramet8);
            tmp.Add (Paramet9);
            tmp.Add (Paramet10);
            tmp.Add (Paramet11);
            tmp.Add (Paramet12);
            tmp.Add (Paramet13);
            tmp.Add (Paramet14);
            tmp.Add (Paramet15);
            tmp.Add (Paramet16);
            tmp.Add (Paramet17);
            tmp.Add (Paramet18);
            tmp.Add (Paramet19);
            tmp.Add (Paramet20);
            return tmp;
        }

        /// <summary>
        /// Copies Index, EventName and all twenty parameters into a new instance; ID and OwnerID
        /// are not copied and stay 0 in the result. Strings are immutable, so setting a parameter
        /// on either object later does not affect the other.
        /// </summary>
        public EStatusFuncEvent Copy()
        {
            EStatusFuncEvent tmp = new EStatusFuncEvent ();
            tmp.Index = Index;
            tmp.EventName = EventName;
            tmp.Paramet1 = Paramet1;
            tmp.Paramet2 = Paramet2;
            tmp.Paramet3 = Paramet3;
            tmp.Paramet4 = Paramet4;
            tmp.Paramet5 = Paramet5;
            tmp.Paramet6 = Paramet6;
            tmp.Paramet7 = Paramet7;
            tmp.Paramet8 = Paramet8;
            tmp.Paramet9 = Paramet9;
            tmp.Paramet10 = Paramet10;
            tmp.Paramet11 = Paramet11;
            tmp.Paramet12 = Paramet12;
            tmp.Paramet13 = Paramet13;
            tmp.Paramet14 = Paramet14;
            tmp.Paramet15 = Paramet15;
            tmp.Paramet16 = Paramet16;
            tmp.Paramet17 = Paramet17;
            tmp.Paramet18 = Paramet18;
            tmp.Paramet19 = Paramet19;
            tmp.Paramet20 = Paramet20;
            return tmp;

        }
    }
}
