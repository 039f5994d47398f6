// Stand-in for Unity's UnityEngine.Input: answers only what the host pressed (UnityHost.Press/Release/SetAxis), frame by frame.
using System;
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

        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = "";
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return s_Held.Contains(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return s_Down.Contains(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return s_Up.Contains(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>The value the host set with UnityHost.SetAxis (0 when never set).</summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            return v > 0f ? 1f : v < 0f ? -1f : 0f;
        }

        /// <summary>A virtual button is held while the host's axis of that name is non-zero.</summary>
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }

        public static bool GetButtonDown(string buttonName) { return GetAxis(buttonName) != 0f && Prev(buttonName) == 0f; }

        public static bool GetButtonUp(string buttonName) { return GetAxis(buttonName) == 0f && Prev(buttonName) != 0f; }

        public static void ResetInputAxes()
        {
            s_Axes.Clear();
            s_Held.Clear();
        }

        static float Prev(string name)
        {
            float v;
            return s_PrevAxes.TryGetValue(name, out v) ? v : 0f;
        }

        /// <summary>Unity key names: "a", "1", "space", "return", "left shift", "up", "[1]", "joystick button 0", "mouse 0"...</summary>
        static KeyCode KeyFromName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "[+]": return KeyCode.KeypadPlus;
                case "[-]": return KeyCode.KeypadMinus;
                case "[*]": return KeyCode.KeypadMultiply;
                case "[/]": return KeyCode.KeypadDivide;
                case "[.]": return KeyCode.KeypadPeriod;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
            }
            string compact = n.Replace(" ", "");
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
            {
                if (k.ToString().ToLowerInvariant() == compact) return k;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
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
            mousePosition = Vector3.zero;
            inputString = "";
        }
    }
}
