using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Assets.Scripts;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The scenes behind the invitation check, as Unity's scene files would hold them: a GameObject with the scene's
    /// script and the objects its fields point at.
    /// </summary>
    internal static class BootFixture
    {
        public static void RegisterScenes()
        {
            UnityHost.RegisterScene("Logo_fh", () =>
            {
                // The weather rig LWeather keeps for the whole game: sun, light shafts, the gate camera and its listener.
                GameObject weather = TestScene.WeatherRig(settings: true);
                weather.name = "Weather";

                LogoHFScene scene = new GameObject("LogoHFScene").AddComponent<LogoHFScene>();
                scene.WeatherObj = weather;
                scene.UiPanel = new GameObject("UI Root").AddComponent<UIPanel>();
            });
            UnityHost.RegisterScene("Logo", () =>
            {
                LogoScene scene = new GameObject("LogoScene").AddComponent<LogoScene>();
                scene.Logo = new GameObject("Logo").AddComponent<UISprite>();
            });
            UnityHost.RegisterScene("Logo_ug", () => new GameObject("LogoUGScene").AddComponent<LogoUGScene>());
            UnityHost.RegisterScene("GateLoading", () =>
            {
                GateLoadingCtr ctr = new GameObject("GateLoadingCtr").AddComponent<GateLoadingCtr>();
                ctr.text = new GameObject("Label").AddComponent<UILabel>();
                ctr.CutImage = new GameObject("CutImage").AddComponent<UISprite>();
                ctr.CutTip = new GameObject("CutTip").AddComponent<UILabel>();
            });
            UnityHost.RegisterScene("StartScenUI", () =>
            {
                StartScenUILoad scene = new GameObject("StartScenUILoad").AddComponent<StartScenUILoad>();
                scene.AniCH = new GameObject("AniCH");
                scene.AniEN = new GameObject("AniEN");
            });
        }

        /// <summary>
        /// Runs a test of the logo scene with the managers read afresh from this test's saves, then puts back what the
        /// scene changes in the game's statics that outlive a test (the weather state).
        /// </summary>
        public static void KeepingStatics(Action test)
        {
            IMStageWeather weather = StatusManager.Instance.GStatus.WeatherStatus;
            TestGame.Forget<AchievementManager>();
            TestGame.Forget<GameSettingManager>();
            try
            {
                test();
            }
            finally
            {
                TestGame.Forget<AchievementManager>();
                TestGame.Forget<GameSettingManager>();
                StatusManager.Instance.GStatus.WeatherStatus = weather;
            }
        }

        /// <summary>LObjectIndex's built indexes: index name ("ERole_RoleName") to the objects it holds.</summary>
        public static Dictionary<string, int> IndexedCounts()
        {
            var index = TestScene.Get<Dictionary<string, Dictionary<string, List<object>>>>(typeof(LObjectIndex), "objectIndex");
            return index.ToDictionary(i => i.Key, i => i.Value.Values.Sum(v => v.Count));
        }
    }

    public class BootTests
    {
        [Fact]
        public void GateLoadingFillsTheIndexAndThePoolsThenOpensStartScenUI()
        {
            TestGame.Start();
            BootFixture.RegisterScenes();
            LObjectIndex.ClearAll();
            SkillAreaPoolManager.IsLoadComplated = false;
            try
            {
                SceneManager.LoadScene("GateLoading");
                GateLoadingCtr ctr = UnityEngine.Object.FindObjectOfType<GateLoadingCtr>();
                var shown = new List<string>();
                Assert.True(TestGame.RunUntil(() =>
                {
                    if (ctr != null) shown.Add(ctr.text.text);
                    return SceneManager.GetActiveScene().name == "StartScenUI";
                }, 30f), string.Join(",", shown.Distinct()));

                // The progress shown only grew, from the index stage (under 50 %) to the sound stage (80 % on).
                List<int> percents = shown.Select(t => int.Parse(t.Replace(" %", ""))).ToList();
                Assert.Equal(percents.OrderBy(p => p), percents);
                Assert.InRange(percents.First(), 0, 49);
                Assert.InRange(percents.Last(), 80, 100);

                // Every one of the 33 indexes was built, each over every row of its shipped table (a row whose key
                // field is empty would leave its index empty).
                Dictionary<string, int> indexed = BootFixture.IndexedCounts();
                Assert.Equal(33, indexed.Count);
                foreach (var index in indexed)
                {
                    Type entity = typeof(LObjectIndex).Assembly.GetType("Assets.Scripts.Model.Entity." + index.Key.Split('_')[0]);
                    var rows = (IList)typeof(LBase).GetMethod("ListAllObject").MakeGenericMethod(entity).Invoke(null, null);
                    Assert.True(rows.Count == index.Value, index.Key + ": " + index.Value + " of " + rows.Count + " rows");
                }
                Assert.True(indexed["ERole_RoleName"] > 0);

                // The pools outlive the loading scene; the start menu scene replaced the rest.
                Assert.NotNull(GameObject.Find(EffectPoolManager.SharePoolManagerName));
                Assert.NotNull(GameObject.Find(SkillAreaPoolManager.PoolManagerName));
                Assert.NotNull(GameObject.Find("RENNETIX_SoundPoolManager"));
                Assert.Null(GameObject.Find("GateLoadingCtr"));
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<StartScenUILoad>());
            }
            finally
            {
                LObjectIndex.ClearAll();
                SkillAreaPoolManager.IsLoadComplated = false;
            }
        }

        [Fact]
        public void LogoHFSceneSavesTheAchievementCountAndAppliesTheSettingsThenTheLogosLeadToGateLoading()
        {
            TestGame.Start();
            BootFixture.RegisterScenes();
            // The visit-log server: answers on loopback, at a port of this test's own.
            int port = TestGame.FreePort();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            var visit = server.GetContextAsync();
            try
            {
                BootFixture.KeepingStatics(() => TestGame.WithConfig("ServerAddress", "127.0.0.1:" + port, () =>
                {
                    // The saves a player has: two achievements finished, display and sound settings of their own.
                    var achievements = new AchievementManager();
                    achievements.AchievementData.AchievementList.Add(new IMAchievement { ID = 14901, IsFinished = true });
                    achievements.AchievementData.AchievementList.Add(new IMAchievement { ID = 14902, IsFinished = true });
                    achievements.Save();
                    var settings = new GameSettingManager();
                    settings.GameSetting.ResolutionRatioW = 1280;
                    settings.GameSetting.ResolutionRatioH = 720;
                    settings.GameSetting.FullScreen = true;
                    settings.GameSetting.GraphicsQuality = QualityLevel.Good;
                    settings.GameSetting.isVBlank = false;
                    settings.GameSetting.MainVolume = 0.8;
                    settings.GameSetting.MusicVolume = 0.5;
                    settings.GameSetting.SSHO = false;
                    settings.GameSetting.DynamicFuzzy = true;
                    settings.Save();

                    SceneManager.LoadScene("Logo_fh");
                    TestGame.Run(0.1f);

                    // The visit is logged at the server Config names, with this machine's name.
                    Assert.True(TestGame.RunUntil(() => visit.IsCompleted), "no visit log");
                    Assert.Equal("/Visit/VisitLog", visit.Result.Request.Url.AbsolutePath);
                    Assert.Equal(Environment.MachineName + "-" + Environment.UserName, visit.Result.Request.QueryString["machineInfo"]);
                    visit.Result.Response.Close();

                    // The "finish 2 achievements" row (14000) counted the two finished ones, and was saved.
                    IMAchievement count = new AchievementManager().AchievementData.AchievementList.Single(a => a.ID == 14000);
                    Assert.True(count.IsFinished);
                    Assert.Equal(2, count.Value);

                    // The saved settings reached the screen, the quality, the music and the camera effects.
                    Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
                    Assert.Equal((int)QualityLevel.Good, QualitySettings.GetQualityLevel());
                    Assert.Equal(0, QualitySettings.vSyncCount);
                    GameObject camera = GameObject.Find("Weather/Main Camera");
                    Assert.Equal(0.4f, camera.transform.Find("SoundListener").GetComponent<AudioSource>().volume, 3);
                    Assert.False(camera.GetComponent<SSAOPro>().enabled);
                    Assert.True(camera.GetComponent<ImageEffect_RadialBlur>().enabled);

                    // Not a Steam build: the scene's own logo plays; its animation's end event moves on.
                    Assert.True(UnityEngine.Object.FindObjectOfType<LogoHFScene>().UiPanel.gameObject.activeSelf);
                    Assert.Equal("Logo_fh", SceneManager.GetActiveScene().name);
                    UnityEngine.Object.FindObjectOfType<LogoHFScene>().OnComplatedFH();
                    TestGame.Run(0.1f);
                    Assert.Equal("logo_EN", UnityEngine.Object.FindObjectOfType<LogoScene>().Logo.spriteName);
                    UnityEngine.Object.FindObjectOfType<LogoScene>().OnComplated();
                    TestGame.Run(0.1f);
                    UnityEngine.Object.FindObjectOfType<LogoUGScene>().OnComplated();
                    TestGame.Run(0.1f);
                    Assert.Equal("GateLoading", SceneManager.GetActiveScene().name);
                    Assert.NotNull(UnityEngine.Object.FindObjectOfType<GateLoadingCtr>());
                    // The weather rig is kept for the gates to come.
                    Assert.NotNull(GameObject.Find("Weather/Main Camera"));
                }));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SteamAndTencentBranchesRunWithTheirPlatformsNotRunning()
        {
            // Steam: the achievement bridge is kept, the (unknown) Steam language falls back to EN and is saved, and
            // the scene goes straight on to the next logo.
            TestGame.Start();
            BootFixture.RegisterScenes();
            BootFixture.KeepingStatics(() => TestGame.WithConfig("PlatformName", "steam", () =>
            {
                SceneManager.LoadScene("Logo_fh");
                TestGame.Run(0.1f);
                Assert.Equal("Logo", SceneManager.GetActiveScene().name);
                Assert.NotNull(GameObject.Find("gameToStreamAchievements").GetComponent<GameToSteamAchievements>());
                Assert.Equal("EN", new GameSettingManager().GameSetting.PlatformLanguage);
            }));

            // Tencent: the Rail manager starts, its initialisation fails, and the game neither quits nor stops.
            TestGame.Start();
            BootFixture.RegisterScenes();
            BootFixture.KeepingStatics(() => TestGame.WithConfig("PlatformName", "tencent", () =>
            {
                SceneManager.LoadScene("Logo_fh");
                TestGame.Run(0.1f);
                Assert.NotNull(GameObject.Find("TencentSDKManager"));
                Assert.False(TencentSDKManager.IsRailInitialize);
                Assert.False(UnityHost.QuitRequested);
                Assert.True(UnityEngine.Object.FindObjectOfType<LogoHFScene>().UiPanel.gameObject.activeSelf);
                Assert.Equal("Logo_fh", SceneManager.GetActiveScene().name);
            }));
        }
    }
}
