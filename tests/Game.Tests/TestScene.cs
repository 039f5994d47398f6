using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// What the fixtures build a scene from: named children as a prefab holds them, the weather rig, the achievement
    /// notices; the private members the code keeps, reached by name; events run as the tables' rows run them.
    /// </summary>
    public static class TestScene
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>A new object named name with the components, under parent (none for null).</summary>
        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            return go;
        }

        /// <summary>
        /// The weather rig LWeather.LoadWeather takes (LWeather.GateWeatherName): the sun with its light, the sun
        /// shafts, the gate camera "Main Camera" (Camera, GlobalFog, GamePlayCameraCtr) and its "SoundListener". With
        /// settings, also what LGameSetting applies the saved settings to: the camera's SSAOPro and
        /// ImageEffect_RadialBlur, the listener's AudioSource.
        /// </summary>
        public static GameObject WeatherRig(bool settings = false)
        {
            GameObject rig = new GameObject(LWeather.GateWeatherName);
            Child(rig, "Sun").AddComponent<Light>();
            Child(rig, "SunShafts");
            GameObject camera = Child(rig, "Main Camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<GlobalFog>();
            if (settings)
            {
                camera.AddComponent<SSAOPro>();
                camera.AddComponent<ImageEffect_RadialBlur>();
            }
            camera.AddComponent<GamePlayCameraCtr>();
            GameObject listener = Child(camera, "SoundListener");
            if (settings)
            {
                listener.AddComponent<AudioSource>();
            }
            return rig;
        }

        /// <summary>
        /// The prefabs a gate entry goes through, registered as the host's part holds them: the black-screen overlay
        /// (what BlackCtr finds: "Blacks", the "Color" sprite, "Loaging" with its label, "CutImage", "CutTip"), the
        /// main interface a gate loads first (a blank model) and the robot ball, a blank model (its Animator and
        /// "light" child; the code adds its scripts).
        /// </summary>
        public static void GateEntryPrefabs()
        {
            UnityHost.RegisterPrefab("Prefabs/UI/BlackCtr_" + LGame.CurrentLanguage, () =>
            {
                GameObject overlay = new GameObject("BlackCtr");
                Child(overlay, "Blacks");
                Child(overlay, "Color", typeof(UISprite));
                Child(Child(overlay, "Loaging"), "Label", typeof(UILabel));
                Child(overlay, "CutImage", typeof(UISprite));
                Child(overlay, "CutTip", typeof(UILabel));
                return overlay;
            });
            UnityHost.RegisterPrefab("Prefabs/UI/MainInterface_" + LGame.CurrentLanguage, () => new GameObject("MainInterface"));
            UnityHost.RegisterPrefab("Prefabs/Other/Lachesis_1009", () =>
            {
                GameObject ball = new GameObject("Lachesis_1009", typeof(Animator));
                Child(ball, "light");
                return ball;
            });
        }

        /// <summary>
        /// The minimap prefab, registered: what MiniMapCtr finds, MapPanel/MiniMapPanel/MiniMap (panels, the map sprite
        /// with the player's mark) and the frame MapBGKuang (child 1 its black-screen cover).
        /// </summary>
        public static void MiniMapPrefab()
        {
            UnityHost.RegisterPrefab("Prefabs/UI/MiniMapUIRoot_" + LGame.CurrentLanguage, () =>
            {
                GameObject root = new GameObject("MiniMapUIRoot");
                GameObject panel = Child(Child(root, "MapPanel", typeof(UIPanel)), "MiniMapPanel", typeof(UIPanel));
                Child(Child(panel, "MiniMap", typeof(UISprite)), "PlayerPP", typeof(UISprite));
                GameObject frame = Child(root, "MapBGKuang");
                Child(frame, "Frame");
                Child(frame, "Cover");
                return root;
            });
        }

        /// <summary>
        /// The battle UI's achievement notices, "AchievementLable" under root: hidden slots, each with its fades
        /// (LAchievement switches them on as it shows a notice), and the label as child 2.
        /// </summary>
        public static GameObject AchievementNotices(GameObject root, int slots)
        {
            GameObject notices = Child(root, "AchievementLable");
            for (int i = 0; i < slots; i++)
            {
                GameObject slot = Child(notices, "Achievement" + i);
                slot.AddComponent<TweenAlpha>().enabled = false;
                slot.AddComponent<TweenScale>().enabled = false;
                Child(slot, "Bg");
                Child(slot, "Icon");
                Child(slot, "Name").AddComponent<UILabel>();
                slot.SetActive(false);
            }
            return notices;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Any).Invoke(target, args);
        }

        /// <summary>The field of target, or for a Type the static field.</summary>
        public static T Get<T>(object target, string field)
        {
            Type type = target as Type ?? target.GetType();
            return (T)type.GetField(field, Any).GetValue(target is Type ? null : target);
        }

        public static void Set(object target, string field, object value)
        {
            Type type = target as Type ?? target.GetType();
            type.GetField(field, Any).SetValue(target is Type ? null : target, value);
        }

        /// <summary>Runs one event through EventManager, as a table row's event runs.</summary>
        public static void Event(GameEventType type, params string[] parameters)
        {
            Event(type, null, parameters);
        }

        /// <summary>Runs one event through EventManager with its sender, as a table row's event runs.</summary>
        public static void Event(GameEventType type, GameObject sender, params string[] parameters)
        {
            EventManager.ExcuteEvent(new OneEvent { Name = type, Params = parameters.ToList(), Sender = sender });
        }
    }
}
