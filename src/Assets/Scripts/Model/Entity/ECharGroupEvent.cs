/*
 * Character-group event entity that extends EGameEvent with a Frame number and can produce a
 * field-by-field duplicate of itself through Copy.
 */
using Assets.Scripts.Model.Logic;
using System;
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 角色组事件
    /// </summary>
    public class ECharGroupEvent : EGameEvent
    {
        public ECharGroupEvent() { }
        public int Frame { get; set; }
        /// <summary>
        /// Builds a new instance and assigns the inherited identity fields, Frame, EventName and
        /// all twenty Paramet values from this one. If any of these is a reference type, the copy
        /// points at the same object as the source. A field added to this class or its base must
        /// also be assigned here, or the copy will keep that field's default.
        /// </summary>
        public ECharGroupEvent Copy()
        {
            var eCharGroupEvent = new ECharGroupEvent();
            eCharGroupEvent.ID = this.ID;
            eCharGroupEvent.IndexID = this.IndexID;
            eCharGroupEvent.Type = this.Type;
            eCharGroupEvent.OwnerID = this.OwnerID;
            eCharGroupEvent.Frame = this.Frame;
            eCharGroupEvent.EventName = this.EventName;
            eCharGroupEvent.Paramet1 = this.Paramet1;
            eCharGroupEvent.Paramet2 = this.Paramet2;
            eCharGroupEvent.Paramet3 = this.Paramet3;
            eCharGroupEvent.Paramet4 = this.Paramet4;
            eCharGroupEvent.Paramet5 = this.Paramet5;
            eCharGroupEvent.Paramet6 = this.Paramet6;
            eCharGroupEvent.Paramet7 = this.Paramet7;
            eCharGroupEvent.Paramet8 = this.Paramet8;
            eCharGroupEvent.Paramet9 = this.Paramet9;
            eCharGroupEvent.Paramet10 = this.Paramet10;
            eCharGroupEvent.Paramet11 = this.Paramet11;
            eCharGroupEvent.Paramet12 = this.Paramet12;
            eCharGroupEvent.Paramet13 = this.Paramet13;
            eCharGroupEvent.Paramet14 = this.Paramet14;
            eCharGroupEvent.Paramet15 = this.Paramet15;
            eCharGroupEvent.Paramet16 = this.Paramet16;
            eCharGroupEvent.Paramet17 = this.Paramet17;
            eCharGroupEvent.Paramet18 = this.Paramet18;
            eCharGroupEvent.Paramet19 = this.Paramet19;
            eCharGroupEvent.Paramet20 = this.Paramet20;

            return eCharGroupEvent;
        }
    }
}
