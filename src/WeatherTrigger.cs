/*
 * Applies a stored set of light, sun, fog and camera settings through LWeather when an
 * environment-aware collider enters this volume. The trigger callbacks only set or clear
 * IsOnTriggerEnter. Update compares it with OldIsOnTriggerEnter and applies the settings once when
 * it turns true, so frames spent inside do not reapply them. Exiting clears the flag and restores
 * nothing.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// Serializable so Unity edits and saves these fog values as part of WeatherTrigger.
/// </summary>
[System.Serializable]
public class FogSetting {

    public FogMode FogMode;
    public float FogDensity;
    public float FogStartDistance;
    public float FogEndDistance;
    public float ShowStartDistance;
    public Color FogColor;
}

public class WeatherTrigger : MonoBehaviour
{

    public Color AmbientLightColor;
    public Color SunLightColor;

    public float AmbientIntensity;
    public float SunIntensity;
    /// <summary>
    /// Seconds given to each animated change; lamp, weather type, sun transform, sun shafts and
    /// camera take no duration.
    /// </summary>
    public float ChangeDuration = 0.5f;
    public bool RobotLampIsOpen;
    public WeatherType WeatherType;

    public Vector3 SunPosition;
    public Vector3 SunRotation;
    public FogSetting FogSetting = null;

    public Vector3 SunShaftsPosition;

    public CameraClearFlags CameraClearFlags = CameraClearFlags.Skybox;
    public Color CameraBackground = Color.black;

    private bool IsOnTriggerEnter = false;
    private bool OldIsOnTriggerEnter = false;

    void Start()
    {
        var box = this.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = this.gameObject.AddComponent<BoxCollider>();
        }
        box.isTrigger = true;

        this.gameObject.layer = (int)GameLevel.ObstacleTrigger;
    }

    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }

        // Example: enter sets the flag and the next Update applies. Exit clears it and Update only
        // records the change. Entering again applies again.
        if (OldIsOnTriggerEnter != IsOnTriggerEnter)
        {
            OldIsOnTriggerEnter = IsOnTriggerEnter;

            if (IsOnTriggerEnter)
            {
                // Loads the level's weather object first when no weather state is active yet and
                // one is available.
                if (LWeather.GetWeatherState() == null && LWeather.GetGateWeatherObj() != null)
                {
                    LWeather.LoadWeather(LWeather.GetGateWeatherObj());
                }

                LWeather.ChangeAmbientLightIntensity(AmbientIntensity, ChangeDuration);
                LWeather.ChangeSunLightIntensity(SunIntensity, ChangeDuration);
                LWeather.OpenOrCloseRobotLamp(RobotLampIsOpen);
                LWeather.ChangeSunLightColor(SunLightColor, ChangeDuration);
                LWeather.ChangeAmbientLightColor(AmbientLightColor, ChangeDuration);
                LWeather.ChangeWeatherType(WeatherType);

                LWeather.ChangeSunTransform(this.SunPosition, this.SunRotation);
                LWeather.ChangeSunShaftsPosition(SunShaftsPosition);
                LWeather.ChangeFog(FogSetting.FogMode, FogSetting.FogDensity, FogSetting.FogStartDistance, FogSetting.FogEndDistance, FogSetting.FogColor, FogSetting.ShowStartDistance, ChangeDuration);
                LWeather.ChangeCamera(CameraClearFlags, CameraBackground);
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (LGame.IsStop)
        {
            return;
        }

        // Filtering uses the collider's root. Anything under CharManager, a root named with
        // "_Goust", or a root with ReplisomeObj is ignored, and only the EnvironmentAware tag sets
        // the flag.
        var parent = collider.gameObject.transform.root;
        if (parent != null && parent.name == "CharManager")
        {
            return;
        }

        if (parent != null && parent.name.Contains("_Goust"))
        {
            return;
        }

        // 不针对替身进行判定
        if (parent != null && parent.GetComponent<ReplisomeObj>() != null)
        {
            return;
        }

        if (collider.gameObject.tag == "EnvironmentAware")
        {
            IsOnTriggerEnter = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (LGame.IsStop)
        {
            return;
        }

        // Any collider leaving clears the flag without the entry filters.
        IsOnTriggerEnter = false;
    }
}
