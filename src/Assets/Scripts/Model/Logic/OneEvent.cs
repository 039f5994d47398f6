/*
 * Carries one event occurrence to its handler: the event type, string parameters from data, extra
 * runtime objects, the sender and status-related fields. The two getters convert a parameter by
 * index using invariant culture and fall back to default(T) on a missing index or a failed
 * conversion.
 */
namespace Assets.Scripts.Model.Logic
{
    using Assets.Scripts.Model.Logic.Event;
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using UnityEngine;

    public class OneEvent
    {
        public GameEventType Name { get; set; }

        public List<string> Params { get; set; }

        public List<object> OtherPars { get; set; }

        public string ID { get; set; }

        public int MasterID { get; set; }

        public bool isPropEvent { get; set; }

        public bool IsLoopEvent { get; set; }

        public GameObject Sender;

        public OneEvent()
        {
            this.Params = new List<string>();
            this.OtherPars = new List<object>();
            // Each instance gets a fresh GUID string, so two events built from the same record
            // still have different IDs.
            this.ID = Guid.NewGuid().ToString();
        }

        public T GetOtherParamsValue<T>(int index)
        {
            // A negative index passes this test, but the indexer then throws inside the try block
            // and the catch returns default(T).
            if (index >= this.OtherPars.Count)
            {
                return default(T);
            }
            try
            {
                return (T) Convert.ChangeType(this.OtherPars[index], typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                return default(T);
            }
        }

        public T GetParamsValue<T>(int index)
        {
            if (index >= this.Params.Count)
            {
                return default(T);
            }
            try
            {
                // Invariant culture makes "1.5" become 1.5f as a float on any machine locale.
                // Example: "abc" read as int fails to convert and returns 0.
                return (T) Convert.ChangeType(this.Params[index], typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                return default(T);
            }
        }
    }
}
