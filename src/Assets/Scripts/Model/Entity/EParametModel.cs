using System.Collections.Generic;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 参数模板: describes the parameters an event model takes, found by Group and ModelName.
    /// Paramet1 to Paramet20 each describe one parameter slot, in the same order as the
    /// Paramet columns of the event tables.
    /// </summary>
    public class EParametModel : EBase
    {
        public int ID { get; set; }

        public string Group { get; set; }

        public string ModelName { get; set; }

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

        /// <summary>
        /// The number of parameter slots the template describes: the described slots, counted
        /// up to the last one that is not empty.
        /// </summary>
        public int GetRealParametCount()
        {
            List<string> list = new List<string>
            {
                Paramet1, Paramet2, Paramet3, Paramet4, Paramet5,
                Paramet6, Paramet7, Paramet8, Paramet9, Paramet10,
                Paramet11, Paramet12, Paramet13, Paramet14, Paramet15,
                Paramet16, Paramet17, Paramet18, Paramet19, Paramet20
            };
            int count = list.Count;
            while (count > 0 && string.IsNullOrEmpty(list[count - 1]))
            {
                count--;
            }
            return count;
        }
    }
}
