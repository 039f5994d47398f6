/*
 * Holds the persisted player settings that GameSettingManager round-trips as JSON. The constructor
 * sets the defaults. Json.NET keeps these for any property missing from a saved file, because it
 * runs this constructor before assigning the values it finds.
 */
using System;
using UnityEngine;
using Assets.Scripts.Model.DAL;

namespace Assets.Scripts.Model.InstanceModel
{
    [Serializable]
    public class IMGameSetting
    {
        public IMGameSetting()
        {
            MainVolume = 1;
            MusicVolume = 1;
            EffetVolume = 1;
            // The default window size is 1366 by 768, not full screen.
            ResolutionRatioW = 1366;
            ResolutionRatioH = 768;
            FullScreen = false;
            SSHO = true;
            DynamicFuzzy = false;
            GraphicsQuality = QualityLevel.Fantastic;
            isVBlank = true;
            PlatformLanguage = string.Empty;
            IsControllerShaking = false;
        }
        public double MainVolume { get; set; }
        public double MusicVolume { get; set; }
        public double EffetVolume { get; set; }
        public int ResolutionRatioW { get; set; }
        public int ResolutionRatioH { get; set; }
        public bool FullScreen { get; set; }
        public bool SSHO { get; set; }
        public bool DynamicFuzzy { get; set; }
        public QualityLevel GraphicsQuality { get; set; }
        public bool isVBlank { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until it is assigned or loaded.
        /// </summary>
        public string Language { get; set; }
        public bool IsControllerShaking { get; set; }

        public string PlatformLanguage { get; set; }
    }
}
