// Stand-in for Unity's UnityEngine.Input: answers only what the host pressed (UnityHost.Press/Release/SetAxis), frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<KeyCode, bool>> s_Pending = new List<KeyValuePair<KeyCode, bool>>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly Dictionary<string, float> s_PrevAxes = new Dictionary<string, float>();
        static readonly Dictionary<string, float> s_PendingAxes = new Dictionary<string, float>();

        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        /// <summary>The value the host set with UnityHost.SetAxis (0 when never set).</summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>A virtual button is held while the host's axis of that name is non-zero.</summary>
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }

        public static bool GetButtonDown(string buttonName) { return GetAxis(buttonName) != 0f && Prev(buttonName) == 0f; }

        public static bool GetButtonUp(string buttonName) { return GetAxis(buttonName) == 0f && Prev(buttonName) != 0f; }

        static float Prev(string name)
        {
            float v;
            return s_PrevAxes.TryGetValue(name, out v) ? v : 0f;
        }

        // ---- host side ----
        internal static void Press(KeyCode key) { s_Pending.Add(new KeyValuePair<KeyCode, bool>(key, true)); }
        internal static void Release(KeyCode key) { s_Pending.Add(new KeyValuePair<KeyCode, bool>(key, false)); }
        internal static void SetAxis(string name, float value) { s_PendingAxes[name] = value; }

        /// <summary>Applies what the host did since the last frame. A release of a key pressed in the same
        /// gap waits one frame, so a press+release shows as down (held) then up.</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            List<KeyValuePair<KeyCode, bool>> later = new List<KeyValuePair<KeyCode, bool>>();
            foreach (KeyValuePair<KeyCode, bool> e in s_Pending)
            {
                if (e.Value)
                {
                    if (s_Held.Add(e.Key)) s_Down.Add(e.Key);
                }
                else if (s_Down.Contains(e.Key))
                {
                    later.Add(e);
                }
                else if (s_Held.Remove(e.Key))
                {
                    s_Up.Add(e.Key);
                }
            }
            s_Pending.Clear();
            s_Pending.AddRange(later);
            s_PrevAxes.Clear();
            foreach (KeyValuePair<string, float> e in s_Axes) s_PrevAxes[e.Key] = e.Value;
            foreach (KeyValuePair<string, float> e in s_PendingAxes) s_Axes[e.Key] = e.Value;
            s_PendingAxes.Clear();
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Pending.Clear();
            s_Axes.Clear();
            s_PrevAxes.Clear();
            s_PendingAxes.Clear();
        }
    }
}
