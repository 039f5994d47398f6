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
        /// Copies the base event fields plus Frame; new fields have to be added by hand.
        /// </summary>
        public ECharGroupEvent Copy()
        {
            var eGameObjectEvent = new ECharGroupEvent();
            eGameObjectEvent.ID = this.ID;
            eGameObjectEvent.IndexID = this.IndexID;
            eGameObjectEvent.Type = this.Type;
            eGameObjectEvent.OwnerID = this.OwnerID;
            eGameObjectEvent.Frame = this.Frame;
            eGameObjectEvent.EventName = this.EventName;
            eGameObjectEvent.Paramet1 = this.Paramet1;
            eGameObjectEvent.Paramet2 = this.Paramet2;
            eGameObjectEvent.Paramet3 = this.Paramet3;
            eGameObjectEvent.Paramet4 = this.Paramet4;
            eGameObjectEvent.Paramet5 = this.Paramet5;
            eGameObjectEvent.Paramet6 = this.Paramet6;
            eGameObjectEvent.Paramet7 = this.Paramet7;
            eGameObjectEvent.Paramet8 = this.Paramet8;
            eGameObjectEvent.Paramet9 = this.Paramet9;
            eGameObjectEvent.Paramet10 = this.Paramet10;
            eGameObjectEvent.Paramet11 = this.Paramet11;
            eGameObjectEvent.Paramet12 = this.Paramet12;
            eGameObjectEvent.Paramet13 = this.Paramet13;
            eGameObjectEvent.Paramet14 = this.Paramet14;
            eGameObjectEvent.Paramet15 = this.Paramet15;
            eGameObjectEvent.Paramet16 = this.Paramet16;
            eGameObjectEvent.Paramet17 = this.Paramet17;
            eGameObjectEvent.Paramet18 = this.Paramet18;
            eGameObjectEvent.Paramet19 = this.Paramet19;
            eGameObjectEvent.Paramet20 = this.Paramet20;

            return eGameObjectEvent;
        }
    }
}
