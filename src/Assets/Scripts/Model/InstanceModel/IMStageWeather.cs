/*
 * Serializable snapshot of a scene's time of day, climate and lighting state. Vector-like values
 * are kept as '*'-separated "x*y*z" strings, the layout the vector3 case of
 * OneParamet.GetParametValue reads. These are the sun position, sun rotation, sun shafts position
 * and camera offset. Colors are also kept as strings. The constructor seeds only lighting and
 * camera defaults, so time, climate and fog settings start at their type defaults.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.InstanceModel
{
    [Serializable]
    /// <summary>
    /// 场景天气类。
    /// </summary>
    public class IMStageWeather
    {
        /// <summary>
        /// Intensities start at 1 and colors at empty strings. FogMode, the fog distances, FogColor
        /// and CameraBackground are left unset, so they hold 0 or null until assigned.
        /// </summary>
        public IMStageWeather()
        {
            RobotLampIsOpen = false;
            AmbientLightIntensity = 1;
            SunLightIntensity = 1;
            SunLightColor = string.Empty;
            AmbientLightColor = string.Empty;
            WeatherType = WeatherType.None;
            // Default sun rotation and position as "x*y*z" text; a reader using the vector3 layout
            // needs exactly three '*'-separated parts.
            SunRotation = "15.57271*-161.0726*-147.2712";
            SunPosition = "1765.757*112.6682*-4.765371";
            SunShaftsPosition = "0*0*0";
            CameraClearFlags = CameraClearFlags.Skybox;
            // Defaults to 0, 2.2, 0 in the same string layout.
            CameraOffset = "0*2.2*0";
        }
        #region 时间
        public int CurrentMinute { get; set; }

        public int CurrentHour { get; set; }

        /// <summary>
        /// 当前时间：天。
        /// </summary>
        public int CurrentDay { get; set; }
        /// <summary>
        /// 当前时间：月。
        /// </summary>
        public double CurrentMonth { get; set; }
        /// <summary>
        /// 当前时间：年。
        /// </summary>
        public double CurrentYear { get; set; }
        #endregion
        #region 气候
        public int CurrentWeather { get; set; }

        public int CurrentTemperature { get; set; }

        public bool IsTimeStoped { get; set; }

        /// <summary>
        /// Day and night lengths are doubles with no unit set here, and both start at 0.
        /// </summary>
        public double DayLength { get; set; }

        public double NightLength { get; set; }
          #region 灯光

        /// <summary>
        /// 灯光水晶是否开启。 关闭时夜晚。
        /// </summary>		
        public bool RobotLampIsOpen { get; set; }
        /// <summary>
        /// 环境光亮度。
        /// </summary>		
        public double AmbientLightIntensity { get; set; }
        /// <summary>
        /// 阳光亮度。
        /// </summary>		
        public double SunLightIntensity { get; set; }
        /// <summary>
        /// 阳光颜色。
        /// </summary>		
        public string SunLightColor { get; set; }
        /// <summary>
        /// 环境光颜色。
        /// </summary>		
        public string AmbientLightColor { get; set; }
        /// <summary>
        /// 场景天气类型。
        /// </summary>		
        public WeatherType WeatherType { get; set; }
        /// <summary>
        /// 太阳位置。
        /// </summary>
        public string SunPosition { get; set; }
        /// <summary>
        /// 太阳角度。
        /// </summary>		
        public string SunRotation { get; set; }
        /// <summary>
        /// 设置雾的种类。
        /// </summary>		
        public FogMode FogMode { get; set; }
        /// <summary>
        /// 设置雾的浓度。
        /// </summary>		
        public double FogDensity { get; set; }
        /// <summary>
        /// 正常雾模式下，设置雾开始距离。
        /// </summary>
        public double FogStartDistance { get; set; }
        /// <summary>
        /// 正常雾模式下，设置雾终止距离。
        /// </summary>
        public double FogEndDistance { get; set; }
        /// <summary>
        /// 雾透明距离。
        /// </summary>
        public double ShowStartDistance { get; set; }
        /// <summary>
        /// 雾颜色。
        /// </summary>		
        public string FogColor { get; set; }
        /// <summary>
        /// 摄像机清除模式。
        /// </summary>
        public CameraClearFlags CameraClearFlags { get; set; }
        /// <summary>
        /// 摄像机背景。
        /// </summary>
        public string CameraBackground { get; set; }
          #endregion
        /// <summary>
        /// Sun出口
        /// </summary>
        public string SunShaftsPosition { get; set; }

        public string CameraOffset { get; set;}

        #endregion
    }
}
