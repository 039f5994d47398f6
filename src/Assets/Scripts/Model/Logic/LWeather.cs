/*
 * Drives a scene's weather look (ambient and sun light, fog, sun and light-shaft placement, camera
 * clearing and offset, and which weather-effect object is active) from the shared IMStageWeather
 * record held in StatusManager, and keeps that record in step with every change. LoadWeather has
 * to run first: it caches child objects of the weather prefab in static fields, builds a record
 * from the live render settings if none exists, then replays every stored value through the Change
 * methods with zero duration. Each Change method writes its value into the record and then applies
 * it to Unity, either at once or as a DOTween tween over the given seconds. Colors are stored as
 * "#RRGGBBAA" strings and vectors as invariant-culture "x*y*z" strings.
 */
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using DG.Tweening;
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public class LWeather
    {
        public static string GateWeatherName = "Gate_UniStormPrefab_C_Basic";

        /// <summary>
        /// Static references into the weather prefab, filled by LoadWeather and read by every
        /// Change method, so none of those methods can be called before LoadWeather has found them.
        /// </summary>
        private static GameObject GateWeatherObj;
        private static GameObject SunObj;
        private static GameObject SunShaftsObj;
        private static GameObject GateCameraObj;
        private static GameObject SoundListener;
        /// <summary>
        /// Holds the object returned for the lamp on or off sound. A sound is only started while
        /// this is null.
        /// </summary>
        private static GameObject LightSoundObj;

        public static GameObject GetGateWeatherObj()
        {
            return GateWeatherObj;
        }

        public static GameObject GetGateCamera()
        {
            return GateCameraObj;
        }

        public static GameObject GetSoundListener()
        {
            return SoundListener;
        }

        public static GameObject GetSunObj()
        {
            return SunObj;
        }

        /// <summary>
        /// Only deactivates the prefab. The cached references stay set and still point at the
        /// inactive objects.
        /// </summary>
        public static void UnLoadGateWeatherObj()
        {
            if (GateWeatherObj != null)
            {
                GateWeatherObj.SetActive(false);
            }
        }

        /// <summary>
        /// 初始化天气
        /// </summary>
        public static void LoadWeather(GameObject gateWeatherObj)
        {

            // Null input returns early, before any of the child lookups below run.
            GateWeatherObj = gateWeatherObj;

            Object.DontDestroyOnLoad(GateWeatherObj);

            if (GateWeatherObj == null)
            {
                return;
            }
            // Children are found by exact name, so renaming "Sun", "SunShafts", "Main Camera" or
            // the camera's "SoundListener" child in the prefab makes these lookups fail.
            SunObj = GateWeatherObj.transform.Find("Sun").gameObject;
            SunShaftsObj = GateWeatherObj.transform.Find("SunShafts").gameObject;
            GateCameraObj = GateWeatherObj.transform.Find("Main Camera").gameObject;
            SoundListener = GateCameraObj.transform.Find("SoundListener").gameObject;

            // Pauses all audio through AudioListener.pause; it stays paused until a caller passes
            // true.
            OpenOrCloseSoundListener(false);

            IMStageWeather weatherStatus = GetWeatherState();
            // With no saved record, the current scene lighting and fog are captured, so the replay
            // below leaves the scene as it is. Fields not set here keep whatever IMStageWeather
            // gives them by default.
            if (weatherStatus == null)
            {
                weatherStatus = new IMStageWeather();

                //AmbientLight
                weatherStatus.AmbientLightIntensity = RenderSettings.ambientIntensity;
                weatherStatus.AmbientLightColor = "#" + ColorUtility.ToHtmlStringRGBA(RenderSettings.ambientLight);

                //SunLight
                weatherStatus.SunLightIntensity = SunObj.GetComponent<Light>().intensity;
                weatherStatus.SunLightColor = "#" + ColorUtility.ToHtmlStringRGBA(SunObj.GetComponent<Light>().color);

                //Fog
                weatherStatus.FogMode = RenderSettings.fogMode;
                weatherStatus.FogDensity = RenderSettings.fogDensity;
                weatherStatus.FogStartDistance = RenderSettings.fogStartDistance;
                weatherStatus.FogEndDistance = RenderSettings.fogEndDistance;
                weatherStatus.FogColor = "#" + ColorUtility.ToHtmlStringRGBA(RenderSettings.fogColor);
                weatherStatus.ShowStartDistance = GetGateCamera().GetComponent<GlobalFog>().startDistance;

                // The record is stored before the Change calls below, because each of them writes
                // into GetWeatherState() and most do not check it for null.
                StatusManager.Instance.GStatus.WeatherStatus = weatherStatus;

            }

            //AmbientLight
            ChangeAmbientLightIntensity((float)weatherStatus.AmbientLightIntensity, 0);

            //SunLight
            ChangeSunLightIntensity((float)weatherStatus.SunLightIntensity, 0);

            // Unlike the light methods, this takes no duration and may play the lamp sound while
            // loading.
            OpenOrCloseRobotLamp(weatherStatus.RobotLampIsOpen);

            Color sunlightColor;
            // TryParseHtmlString's success result is not checked here, nor for the ambient, fog
            // and camera colors below.
            ColorUtility.TryParseHtmlString(weatherStatus.SunLightColor, out sunlightColor);
            ChangeSunLightColor(sunlightColor, 0);


            Color ambientLightColor;
            ColorUtility.TryParseHtmlString(weatherStatus.AmbientLightColor, out ambientLightColor);
            ChangeAmbientLightColor(ambientLightColor, 0);


            //WeatherType
            ChangeWeatherType(weatherStatus.WeatherType);

            //Sun Position
            Vector3 sunPosition = (Vector3)OneParamet.GetParametValue(weatherStatus.SunPosition, "vector3", Vector3.zero);
            // Reads back the "x*y*z" strings written by ChangeSunTransform, passing Vector3.zero
            // as the default for GetParametValue.
            Vector3 sunRotation = (Vector3)OneParamet.GetParametValue(weatherStatus.SunRotation, "vector3", Vector3.zero);
            ChangeSunTransform(sunPosition, sunRotation);

            //Sun Shaft Position
            Vector3 sunShaftPosition = (Vector3)OneParamet.GetParametValue(weatherStatus.SunShaftsPosition, "vector3", Vector3.zero);
            // A stored zero vector makes ChangeSunShaftsPosition return, leaving the shafts where
            // the prefab placed them.
            ChangeSunShaftsPosition(sunShaftPosition);

            //Fog
            Color fogColor;
            ColorUtility.TryParseHtmlString(weatherStatus.FogColor, out fogColor);
            ChangeFog(weatherStatus.FogMode, (float)weatherStatus.FogDensity, (float)weatherStatus.FogStartDistance,
                (float)weatherStatus.FogEndDistance, fogColor, (float)weatherStatus.ShowStartDistance, 0);

            //Camera
            Color cameraBackgroundColor;
            ColorUtility.TryParseHtmlString(weatherStatus.CameraBackground, out cameraBackgroundColor);
            ChangeCamera(weatherStatus.CameraClearFlags, cameraBackgroundColor);

            //CameraOffset
            Vector3 cameraOffset = (Vector3)OneParamet.GetParametValue(weatherStatus.CameraOffset, "vector3", Vector3.zero);
            ChangeCameraOffset(cameraOffset);
        }

        /// <summary>
        /// 改变环境光强度
        /// </summary>
        public static void ChangeAmbientLightIntensity(float intensity, float duration)
        {
            // The early return comes before the record is written. If the scene already shows the
            // requested value, the record is left unchanged. During a tween it compares against
            // the value in progress, not the target.
            if (RenderSettings.ambientIntensity == intensity)
            {
                return;
            }
            GetWeatherState().AmbientLightIntensity = intensity;

            // Switches ambient lighting to a single flat color, the mode in which
            // RenderSettings.ambientLight is the color used.
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            // A duration of exactly zero applies at once. Any other value tweens from the current
            // value to the target over that many seconds.
            if (duration == 0)
            {
                RenderSettings.ambientIntensity = intensity;
            }
            else
            {
                DOTween.To(() => RenderSettings.ambientIntensity, (x) =>
                {
                    RenderSettings.ambientIntensity = x;
                }, intensity, duration);
            }
        }

        /// <summary>
        /// 改变环境光颜色
        /// </summary>
        public static void ChangeAmbientLightColor(Color color, float duration)
        {
            if (RenderSettings.ambientLight == color)
            {
                return;
            }
            GetWeatherState().AmbientLightColor = "#" + ColorUtility.ToHtmlStringRGBA(color);

            if (duration == 0)
            {
                RenderSettings.ambientLight = color;
            }
            else
            {
                DOTween.To(() => RenderSettings.ambientLight, (x) =>
                {
                    RenderSettings.ambientLight = x;
                }, color, duration);
            }
        }

        /// <summary>
        /// 修改机器人的灯是否打开
        /// </summary>
        public static void OpenOrCloseRobotLamp(bool isopen)
        {
            // Returns silently before LoadWeather has created the record.
            if (GetWeatherState() == null)
            {
                return;
            }
            GetWeatherState().RobotLampIsOpen = isopen;
            if (isopen)
            {
                // The "on" sound plays only when passive skill 30 is not yet in the player's list,
                // so it plays on a real off-to-on change. The "off" branch mirrors this and plays
                // only when 30 is present.
                if (LPlayerStatus.GetCurrentPlayerStatus() != null && !LPlayerStatus.GetCurrentPlayerStatus().PassiveSkillsList.Contains(30) && LightSoundObj == null)
                {
                    LightSoundObj = Sound.PlayUISoundClip("AlphaOpenLight", 0f, "SoundClips/");
                }

                // Remove-then-add runs even when 30 was already present. The list then ends with
                // the add just made, not with an older entry.
                LPlayerStatus.RemovePassiveSkills(30);
                LPlayerStatus.AddPassiveSkills(30);
            }
            else
            {
                if (LPlayerStatus.GetCurrentPlayerStatus() != null && LPlayerStatus.GetCurrentPlayerStatus().PassiveSkillsList.Contains(30) && LightSoundObj == null)
                {
                    LightSoundObj = Sound.PlayUISoundClip("AlphaCloseLight", 0f, "SoundClips/");
                }
                LPlayerStatus.RemovePassiveSkills(30);
            }
        }

        /// <summary>
        /// 改变太阳光强度
        /// </summary>
        public static void ChangeSunLightIntensity(float intensity, float duration)
        {
            // Uses the cached sun object directly, so this throws if LoadWeather has not found
            // "Sun".
            Light sunLight = SunObj.GetComponent<Light>();
            if (sunLight.intensity == intensity)
            {
                return;
            }
            GetWeatherState().SunLightIntensity = intensity;
            if (duration == 0)
            {
                sunLight.intensity = intensity;
            }
            else
            {
                DOTween.To(() => sunLight.intensity, (x) =>
                {
                    sunLight.intensity = x;
                }, intensity, duration);
            }
        }

        /// <summary>
        /// 改变太阳光颜色
        /// </summary>
        public static void ChangeSunLightColor(Color color, float duration)
        {
            Light sunLight = SunObj.GetComponent<Light>();
            if (sunLight.color == color)
            {
                return;
            }
            GetWeatherState().SunLightColor = "#" + ColorUtility.ToHtmlStringRGBA(color);
            if (duration == 0)
            {
                sunLight.color = color;
            }
            else
            {
                DOTween.To(() => sunLight.color, (x) =>
                {
                    sunLight.color = x;
                }, color, duration);
            }
        }

        /// <summary>
        /// 改变太阳变换（位置和角度）
        /// </summary>
        public static void ChangeSunTransform(Vector3 position, Vector3 rotation)
        {
            // Position and rotation are saved as local values with "*" between the parts, for
            // example (1.5, 2, 0) becomes "1.5*2*0". InvariantCulture keeps the decimal point a
            // dot whatever the system locale.
            GetWeatherState().SunPosition = position.x.ToString(CultureInfo.InvariantCulture) + "*" + position.y.ToString(CultureInfo.InvariantCulture) + "*" + position.z.ToString(CultureInfo.InvariantCulture);
            GetWeatherState().SunRotation = rotation.x.ToString(CultureInfo.InvariantCulture) + "*" + rotation.y.ToString(CultureInfo.InvariantCulture) + "*" + rotation.z.ToString(CultureInfo.InvariantCulture);
            SunObj.transform.localPosition = position;
            // Unlike the light methods there is no equality check or tween; the transform is set
            // at once.
            SunObj.transform.localEulerAngles = rotation;
        }

        /// <summary>
        /// 改变光轴的位置
        /// </summary>
        /// <param name="position"></param>
        public static void ChangeSunShaftsPosition(Vector3 position)
        {
            // Zero is taken to mean "no position". Here the record is not written and the shafts
            // are not moved.
            if (position == Vector3.zero)
            {
                return;
            }
            GetWeatherState().SunShaftsPosition = position.x.ToString(CultureInfo.InvariantCulture) + "*" + position.y.ToString(CultureInfo.InvariantCulture) + "*" + position.z.ToString(CultureInfo.InvariantCulture);
            // Sets the world position, whereas the sun uses its local position.
            SunShaftsObj.transform.position = position;
        }

        /// <summary>
        /// 改变天气类型
        /// </summary>
        public static void ChangeWeatherType(WeatherType weatherType)
        {
            if (GetGateCamera() == null)
            {
                return;
            }
            // Weather effects are children of the camera's "Player" child. Each guard below
            // returns without touching the record.
            Transform WeatherTran = GetGateCamera().transform.Find("Player");
            if (WeatherTran == null)
            {
                return;
            }
            if (GetWeatherState() == null)
            {
                return;
            }
            GetWeatherState().WeatherType = weatherType;
            // Exactly the child whose name equals the enum member's name is enabled, and every
            // other child is disabled. If no child matches, all of them end up disabled.
            for (int i = 0; i < WeatherTran.childCount; ++i)
            {
                Transform obj = WeatherTran.GetChild(i);
                if (obj.name == weatherType.ToString())     //改这个名字之前把这个地方也同步一下
                {
                    obj.gameObject.SetActive(true);
                }
                else
                {
                    obj.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 改变雾
        /// </summary>
        public static void ChangeFog(FogMode fogMode, float fogDensity, float fogStartDistance, float fogEndDistance, Color fogColor, float showStartDistance, float duration)
        {
            // The record is written first and with no equality check, so it always holds the
            // target even while a tween is running.
            GetWeatherState().FogMode = fogMode;
            GetWeatherState().FogDensity = fogDensity;
            GetWeatherState().FogStartDistance = fogStartDistance;
            GetWeatherState().FogEndDistance = fogEndDistance;
            GetWeatherState().FogColor = "#" + ColorUtility.ToHtmlStringRGBA(fogColor);

            GetWeatherState().ShowStartDistance = showStartDistance;

            if (duration == 0)
            {
                RenderSettings.fogMode = fogMode;
                RenderSettings.fogDensity = fogDensity;
                RenderSettings.fogStartDistance = fogStartDistance;
                RenderSettings.fogEndDistance = fogEndDistance;
                RenderSettings.fogColor = fogColor;
                GetGateCamera().GetComponent<GlobalFog>().startDistance = showStartDistance;
            }
            else
            {
                // Fog mode is an enum that cannot be tweened, so it changes at once. Density,
                // distances, color and the GlobalFog start distance each get their own tween of
                // the same length.
                RenderSettings.fogMode = fogMode;
                DOTween.To(() => RenderSettings.fogDensity, (x) =>
                {
                    RenderSettings.fogDensity = x;
                }, fogDensity, duration);

                DOTween.To(() => RenderSettings.fogStartDistance, (x) =>
                {
                    RenderSettings.fogStartDistance = x;
                }, fogStartDistance, duration);

                DOTween.To(() => RenderSettings.fogEndDistance, (x) =>
                {
                    RenderSettings.fogEndDistance = x;
                }, fogEndDistance, duration);

                DOTween.To(() => RenderSettings.fogColor, (x) =>
                {
                    RenderSettings.fogColor = x;
                }, fogColor, duration);

                // The tween closures capture this component, so they keep driving it even if the
                // camera's components are swapped later.
                GlobalFog glogalFog = GetGateCamera().GetComponent<GlobalFog>();
                DOTween.To(() => glogalFog.startDistance, (x) =>
                {
                    glogalFog.startDistance = x;
                }, showStartDistance, duration);
            }
        }

        /// <summary>
        /// 改变摄像机显示效果
        /// </summary>
        public static void ChangeCamera(CameraClearFlags cameraClearFlags, Color cameraBackground)
        {
            // Applied to the camera at once, with no tween and no equality check.
            GetWeatherState().CameraClearFlags = cameraClearFlags;
            GetWeatherState().CameraBackground = "#" + ColorUtility.ToHtmlStringRGBA(cameraBackground);
            GetGateCamera().GetComponent<Camera>().clearFlags = cameraClearFlags;
            GetGateCamera().GetComponent<Camera>().backgroundColor = cameraBackground;
        }

        public static void ChangeCameraOffset(Vector3 offset)
        {
            GetWeatherState().CameraOffset = offset.x.ToString(CultureInfo.InvariantCulture) + "*" + offset.y.ToString(CultureInfo.InvariantCulture) + "*" + offset.z.ToString(CultureInfo.InvariantCulture);
            // The stored string uses the same "x*y*z" form that LoadWeather parses back for
            // CameraOffset.
            GetGateCamera().GetComponent<GamePlayCameraCtr>().SetMiddleOffset(offset);
        }

        /// <summary>
        /// Returns the shared record, which is null until LoadWeather creates it or a saved status
        /// provides one.
        /// </summary>
        public static IMStageWeather GetWeatherState()
        {
            return StatusManager.Instance.GStatus.WeatherStatus;
        }
        /// <summary>
        /// 暂停或播放声音
        /// </summary>
        /// <param name="isOpen"></param>
        public static void OpenOrCloseSoundListener(bool isOpen)
        {
            // AudioListener.pause is global, so this pauses or resumes every listener, not only
            // the SoundListener child.
            if (isOpen)
            {
                AudioListener.pause = false;
            }
            else
            {
                AudioListener.pause = true;
            }
        }
    }
}
