/*
 * Holds the settings of one gate as plain auto-properties on top of EBase: map, display name,
 * music, weather, difficulty and effect data. It has no behaviour of its own.
 */
using System;

namespace Assets.Scripts.Model.Entity
{
    
    public class EGate : EBase
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string MapName { get; set; }

        public string UIShowName { get; set; }

        public string BackgroundMusic { get; set; }

        public string Description { get; set; }

        public string MapStartPosition { get; set; }

        public float MapWidth { get; set; }

        public float MapHeight { get; set; }

        public int WeatherID { get; set; }

        /// <summary>
        /// CanGoGates, EditorPosition, MapStartPosition and EffectList are kept as raw strings, and
        /// nothing here parses them.
        /// </summary>
        public string CanGoGates { get; set; }

        public string EditorPosition { get; set; }

        public IsNotSetDateWeaher Type { get; set; }

        public float AttackDifficulty { get; set; }

        public float DefendDifficulty { get; set; }

        public float LifeDifficulty { get; set; }

        public string EffectList { get; set; }
    }
}
