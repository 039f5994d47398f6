/*
 * Holds one object placed in a gate, linked to its gate through GateID. Besides a GateObjectType
 * it carries twenty string parameters whose meaning is not fixed here, so the object's type
 * decides how a reader interprets them.
 */
using System;

namespace Assets.Scripts.Model.Entity
{
    
    public class EGateObject : EBase
    {
        public int ID { get; set; }

        public int GateID { get; set; }

        public string Name { get; set; }

        public GateObjectType Type { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Paramet1 through Paramet20 are all plain strings with no default value set here. Any
        /// conversion to numbers or other types has to happen in the code that reads them.
        /// </summary>
        public string Paramet1 { get; set; }

        public string Paramet2 { get; set; }

        public string Paramet3 { get; set; }

        public string Paramet4 { get; set; }

        public string Paramet5 { get; set; }

        public string Paramet6 { get; set; }

        public string Paramet7 { get; set; }

        public string Paramet8 { get; set; }

        public string Paramet9 { get; set; }

        public string Paramet10 { get; set; }

        public string Paramet11 { get; set; }

        public string Paramet12 { get; set; }

        public string Paramet13 { get; set; }

        public string Paramet14 { get; set; }

        public string Paramet15 { get; set; }

        public string Paramet16 { get; set; }

        public string Paramet17 { get; set; }

        public string Paramet18 { get; set; }

        public string Paramet19 { get; set; }

        public string Paramet20 { get; set; }
    }
}
