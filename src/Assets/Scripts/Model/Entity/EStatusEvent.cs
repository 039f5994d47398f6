/*
 * Defines a status event as an EGameEvent whose Copy method builds a new instance field by field,
 * so assigning new values to the copy's IndexID, EventName, Type or Paramet1 through Paramet20
 * leaves the source event unchanged.
 */
using System;

namespace Assets.Scripts.Model.Entity
{
    public class EStatusEvent : EGameEvent
    {
        public EStatusEvent()
        {
        }

        /// <summary>
        /// Only the fields listed below are carried over; any other member keeps its default in the
        /// copy, and reference-typed values end up shared with the source rather than duplicated.
        /// </summary>
        public EStatusEvent Copy()
        {
            var sevent = new EStatusEvent();
            sevent.IndexID = this.IndexID;
            sevent.EventName = this.EventName;
            sevent.Paramet1 = this.Paramet1;
            sevent.Paramet2 = this.Paramet2;
            sevent.Paramet3 = this.Paramet3;
            sevent.Paramet4 = this.Paramet4;
            sevent.Paramet5 = this.Paramet5;
            sevent.Paramet6 = this.Paramet6;
            sevent.Paramet7 = this.Paramet7;
            sevent.Paramet8 = this.Paramet8;
            sevent.Paramet9 = this.Paramet9;
            sevent.Paramet10 = this.Paramet10;
            sevent.Paramet11 = this.Paramet11;
            sevent.Paramet12 = this.Paramet12;
            sevent.Paramet13 = this.Paramet13;
            sevent.Paramet14 = this.Paramet14;
            sevent.Paramet15 = this.Paramet15;
            sevent.Paramet16 = this.Paramet16;
            sevent.Paramet17 = this.Paramet17;
            sevent.Paramet18 = this.Paramet18;
            sevent.Paramet19 = this.Paramet19;
            sevent.Paramet20 = this.Paramet20;
            sevent.Type = this.Type;
            return sevent;
        }
    }
}
