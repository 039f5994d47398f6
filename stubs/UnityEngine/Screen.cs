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
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    /// <summary>The quality level and vsync, kept.</summary>
    public static class QualitySettings
    {
        private static int level = (int)QualityLevel.Fantastic;

        public static int vSyncCount { get; set; } = 1;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }
}
