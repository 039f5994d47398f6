/*
 * Drama item entity holding one line of a drama: icon, sound, text, colour and order. Its
 * conditions and events are fetched lazily from LObjectIndex by the DramaItem owner type and this
 * item's ID.
 */
using Assets.Scripts.Model.Logic;
using Lemon;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 剧情事件
    /// </summary>
    public class EDramaItem : EBase
    {
        public EDramaItem() { }
        public int ID { get; set; }
        public int DramaID { get; set; }
        public String Icon { get; set; }
        public String Sound { get; set; }
        public String Content { get; set; }
        public String Brackets { get; set; }
        public float ColorR { get; set; }
        public float ColorG { get; set; }
        public float ColorB { get; set; }
        public int IndexID { get; set; }
        public bool ShowSelectedState { get; set; }
        private List<EGateGameCondition> _Conditions;
        private List<EGateGameEvent> _Events;
        [NotDataField]
        public List<EGateGameCondition> Conditions
        {
            get
            {
                // The lookup is cached after the first read, but inside the Unity editor the cache
                // is bypassed and the list is re-queried on every read. The query is keyed on ID,
                // so ID must be set before the first read.
                if (this._Conditions == null || UnityEngine.Application.isEditor)
                {
                    this._Conditions = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.DramaItem, this.ID);
                }
                return this._Conditions;
            }
        }
        [NotDataField]
        public List<EGateGameEvent> Events
        {
            get
            {
                // Uses the same caching rule as Conditions: the list is fetched once, or on every
                // read when running in the editor.
                if (this._Events == null || UnityEngine.Application.isEditor)
                {
                    this._Events = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.DramaItem, this.ID);
                }
                return this._Events;
            }
        }
    }
}
