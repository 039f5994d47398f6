/*
 * Performs platform-dependent startup and then moves on to the Logo scene. On the steam platform,
 * it creates a persistent achievements object, maps the client language to CH or EN, and loads
 * Logo immediately. On other platforms, it shows UiPanel and waits for OnComplatedFH to load Logo.
 * Between these steps, it loads achievements, hides the cursor, caps the frame rate at 60, loads
 * weather and settings, and starts a visit-log coroutine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;
using Lemon;
using Steamworks;
using RenderHeads.Media.AVProVideo;
public class LogoHFScene : MonoBehaviour
{
    public GameObject WeatherObj;

    public UIPanel UiPanel;

    // Use this for initialization
    void Start()
    {
        //如果是发行版本
        if (Assets.Scripts.Model.Logic.LConfig.PlatformName == "steam")
        {

            GameObject obj = new GameObject();
            obj.name = "gameToStreamAchievements";
            obj.AddComponent<GameToSteamAchievements>();

            // DontDestroyOnLoad keeps this object alive through the scene changes that follow.
            GameObject.DontDestroyOnLoad(obj);
            //加载本地化信息
            string language = SteamApps.GetCurrentGameLanguage();
            // Only schinese maps to CH; any other value, such as english, maps to EN.
            if (language == "schinese")
            {
                language = "CH";
            }
            else
            {
                language = "EN";
            }
            Assets.Scripts.Model.Logic.LGameSetting.SetPlatformLanguage(language);
        }
        else if (Assets.Scripts.Model.Logic.LConfig.PlatformName == "tencent")
        {
            TencentSDKManager tencentManager = TencentSDKManager.Instance;
        }

        //加载成就数据库
        try
        {
            // Any exception thrown here is swallowed by the empty catch, so startup continues.
            Assets.Scripts.Model.Logic.LAchievement.AchievementNum();
            SingletonBase<AchievementManager>.Instance.Save();
        }
        catch
        {
        }

        Cursor.visible = false;
        Application.targetFrameRate = 60;
        Assets.Scripts.Model.Logic.LWeather.LoadWeather(WeatherObj);

        LGameSetting.ReadSetting();

        StartCoroutine(LSerialNumber.VisitLog());

        if (Assets.Scripts.Model.Logic.LConfig.PlatformName == "steam")
        {
            //steam版直接跳过番茄
            UiPanel.gameObject.SetActive(false);
            SceneManager.LoadScene("Logo");
        }
        else
        {
            UiPanel.gameObject.SetActive(true);
        }
    }
    public void OnComplatedFH()
    {
        SceneManager.LoadScene("Logo");
    }
}
