// Stand-in for Unity's Screen, QualitySettings and QualityLevel: the display settings as values kept.
namespace UnityEngine
{
    /// <summary>Unity's quality presets, in Unity's order and values.</summary>
    public enum QualityLevel
    {
        Fastest = 0,
        Fast = 1,
        Simple = 2,
        Good = 3,
        Beautiful = 4,
        Fantastic = 5
    }

    /// <summary>The window size; SetResolution keeps what it is given (1920x1080 at first).</summary>
    public static class Screen
    {
        static Screen() { Reset(); }

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        /// <summary>Back to the start values (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
        }
    }

    /// <summary>The quality level and vsync, kept.</summary>
    public static class QualitySettings
    {
        private static int level;

        static QualitySettings() { Reset(); }

        public static int vSyncCount { get; set; }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        /// <summary>Back to the start values (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            level = (int)QualityLevel.Fantastic;
            vSyncCount = 1;
        }
    }
}
