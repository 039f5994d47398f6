using System;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What a program start begins without: the managers that read the settings files once, InputManager's key table
    /// built from them, LGame's chosen language and the weather rig (the engine's display and audio values start
    /// afresh with UnityHost.Reset). Begin() keeps what they held and starts the game fresh; NextStart() is a restart
    /// over the same persistent folder; disposing the scope puts back what was kept.
    /// </summary>
    internal static class SettingsFixture
    {
        // InputManager first: reading it runs its static constructor, which makes OtherStatusManager.Instance.
        static readonly Type[] GameCaches =
        {
            typeof(InputManager), typeof(SingletonBase<GameSettingManager>), typeof(SingletonBase<OtherStatusManager>),
            typeof(SingletonBase<StatusManager>), typeof(SingletonBase<AchievementManager>),
            typeof(LGame), typeof(LWeather),
        };

        public static IDisposable Begin()
        {
            Action kept = TestGame.KeepStatics(GameCaches);
            NextStart();
            return new Restore(kept);
        }

        /// <summary>A restart: the game's caches empty (the engine's values are put back by UnityHost.Reset, which
        /// a restart within a test calls first).</summary>
        public static void NextStart()
        {
            foreach (Type singleton in GameCaches.Where(t => t.IsGenericType))
            {
                TestScene.Set(singleton, "instance", null);
            }
            TestScene.Set(typeof(LGame), "_CurrentRealLanguage", null);
            // InputManager builds its key table once, in its static constructor. Reflection's Invoke of a type
            // initializer does not run it a second time, so its body is called again.
            DynamicMethod rerun = new DynamicMethod("RerunInputManagerCctor", null, Type.EmptyTypes,
                typeof(InputManager).Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, typeof(InputManager).TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
    }

    public class SettingsTests
    {
        static readonly InputCode[] KeyRows =
        {
            InputCode.Up, InputCode.Down, InputCode.Left, InputCode.Right, InputCode.Attack1, InputCode.Attack2,
            InputCode.Jump, InputCode.LeftDodge, InputCode.RightDodge, InputCode.Skill1, InputCode.Skill2,
            InputCode.Skill3, InputCode.Skill4, InputCode.ShortcutUsed,
        };

        [Fact]
        public void StartMenuSettingsAreSavedAndAppliedAtTheNextStart()
        {
            TestGame.Start();
            using (SettingsFixture.Begin())
            {
                // The start menu's settings panel as the player left it (child 1: option rows; child 2: key rows).
                GameObject setUI = new GameObject("setUI");
                TestScene.Child(setUI, "Tabs");
                GameObject options = TestScene.Child(setUI, "Options");
                float[] volumes = { 0.8f, 0.3f, 0.5f }; // master, effect, music
                // Rows 3-10: resolution, SSAO, motion blur, quality, full screen, vsync, language, vibration.
                string[] labels =
                {
                    "1600/900", "NewUICtr_No", "NewUICtr_Yes", "NewUICtr_Good", "NewUICtr_Yes", "NewUICtr_No",
                    "LanguageEN_CHSound", "On",
                };
                for (int i = 0; i < 11; i++)
                {
                    GameObject value = TestScene.Child(TestScene.Child(options, "Row" + i), "Value");
                    if (i < 3)
                    {
                        value.AddComponent<UISprite>().fillAmount = volumes[i];
                    }
                    else
                    {
                        value.AddComponent<UILabel>().text = i == 3 ? labels[0] : LOtherLanguageInfo.GetValue(labels[i - 3]);
                    }
                }
                GameObject keys = TestScene.Child(setUI, "Keys");
                foreach (InputCode code in KeyRows)
                {
                    GameObject row = TestScene.Child(keys, code.ToString());
                    TestScene.Child(row, "Name");
                    TestScene.Child(row, "Input").AddComponent<UIInput>().value =
                        code == InputCode.Jump ? "X" : LGameSetting.GetInputKey(code).ToUpper();
                }
                StartUICtr menu = new GameObject("StartUI").AddComponent<StartUICtr>();
                menu.setUI = setUI;
                TestScene.Set(menu, "SetVBlank", options.transform.GetChild(8).gameObject);
                TestScene.Set(menu, "SetLanguage", options.transform.GetChild(9).gameObject);
                TestScene.Set(menu, "W", 1600);
                TestScene.Set(menu, "H", 900);
                TestScene.Set(menu, "QllEnum", QualityLevel.Good);
                TestScene.Set(menu, "SelectPlan", 2);
                // The vibration row writes its choice straight into the settings.
                GameSettingManager.Instance.GameSetting.IsControllerShaking = true;

                menu.SavaSetCtr();
                menu.SavaSetButton();

                Assert.True(File.Exists(TestGame.Prefs("GameSetting.prefs")));
                Assert.True(File.Exists(TestGame.Prefs("OtherStatus.prefs")));

                // The next start: LogoHFScene loads the weather rig and applies the saved settings.
                UnityHost.Reset();
                SettingsFixture.NextStart();
                LogoHFScene logo = new GameObject("LogoHF").AddComponent<LogoHFScene>();
                logo.WeatherObj = TestScene.WeatherRig(settings: true);
                logo.UiPanel = new GameObject("UiPanel").AddComponent<UIPanel>();
                UnityHost.Tick(TestGame.Frame);

                Assert.Equal((1600, 900, true), (Screen.width, Screen.height, Screen.fullScreen));
                Assert.Equal((int)QualityLevel.Good, QualitySettings.GetQualityLevel());
                Assert.Equal(0, QualitySettings.vSyncCount);
                GameObject camera = logo.WeatherObj.transform.Find("Main Camera").gameObject;
                Assert.Equal(0.8f * 0.5f, camera.transform.Find("SoundListener").GetComponent<AudioSource>().volume, 4);
                Assert.False(camera.GetComponent<SSAOPro>().enabled);
                Assert.True(camera.GetComponent<ImageEffect_RadialBlur>().enabled);
                Assert.Equal(0.3, GameSettingManager.Instance.GameSetting.EffetVolume, 4);
                Assert.Equal("EN_CHSound", LGame.CurrentRealLanguage);
                Assert.True(GameSettingManager.Instance.GameSetting.IsControllerShaking);

                // Layout 2 puts the left dodge on the right stick; the Jump row now answers X.
                Assert.Equal(2, OtherStatusManager.Instance.OtherStatus.HandlePlan);
                UnityHost.SetAxis("Axis4", -1f);
                UnityHost.Press(KeyCode.X);
                UnityHost.Tick(TestGame.Frame);
                Assert.True(InputManager.HaveInput(InputCode.LeftDodge));
                Assert.True(InputManager.HaveInput(InputCode.Jump, KeyPressType.Down));
            }
        }

        [Fact]
        public void RebindingAKeyIsAnsweredAtOnceAndSaved()
        {
            TestGame.Start();
            using (SettingsFixture.Begin())
            {
                // A digit typed into the Jump row is stored as the keypad key.
                LGameSetting.SetInputKey(InputCode.Jump, "5");

                UnityHost.Press(KeyCode.Keypad5);
                UnityHost.Tick(TestGame.Frame);
                Assert.True(InputManager.HaveInput(InputCode.Jump, KeyPressType.Down));
                Assert.Equal("5", LGameSetting.GetInputKey(InputCode.Jump));

                UnityHost.Release(KeyCode.Keypad5);
                UnityHost.Press(KeyCode.Space);
                UnityHost.Tick(TestGame.Frame);
                Assert.False(InputManager.HaveInput(InputCode.Jump));

                // Only the settable keyboard entry moves; the pad's jump button stays.
                UnityHost.Press(KeyCode.JoystickButton0);
                UnityHost.Tick(TestGame.Frame);
                Assert.True(InputManager.HaveInput(InputCode.Jump));

                Assert.Equal("Keypad5", new OtherStatusManager().OtherStatus.KeyCodeList
                    .First(c => c.Code == InputCode.Jump).InputList.First(c => c.CanSet).Name);
            }
        }

        [Fact]
        public void MissingOrEmptySettingsFilesGiveTheDefaults()
        {
            TestGame.Start();
            // A settings file left empty by a write cut short, and no key bindings saved at all.
            Directory.CreateDirectory(Path.GetDirectoryName(TestGame.Prefs("GameSetting.prefs")));
            File.WriteAllText(TestGame.Prefs("GameSetting.prefs"), "");
            using (SettingsFixture.Begin())
            {
                LGameSetting.ReadSetting();

                Assert.Equal((1366, 768, false), (Screen.width, Screen.height, Screen.fullScreen));
                Assert.Equal((int)QualityLevel.Fantastic, QualitySettings.GetQualityLevel());
                Assert.Equal(1, QualitySettings.vSyncCount);
                Assert.Equal(1.0, GameSettingManager.Instance.GameSetting.MainVolume);
                Assert.Equal("EN", LGame.CurrentRealLanguage);
                Assert.Equal("EN", GameSettingManager.Instance.GameSetting.Language);

                // Keyboard layout shown (plan 0), with plan 1's pad buttons bound as well.
                Assert.Equal(0, OtherStatusManager.Instance.OtherStatus.HandlePlan);
                Assert.Equal("Space", LGameSetting.GetCurrentInputKey(InputCode.Jump));
                UnityHost.Press(KeyCode.Space);
                UnityHost.Press(KeyCode.JoystickButton5);
                UnityHost.Tick(TestGame.Frame);
                Assert.True(InputManager.HaveInput(InputCode.Jump));
                Assert.True(InputManager.HaveInput(InputCode.Skill2));
            }
        }
    }
}
