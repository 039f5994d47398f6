// Stand-in for Unity's UnityEngine.Application: paths the host sets (UnityHost.DataPath...), a player that is not the editor, Quit recorded for the host.
namespace UnityEngine
{
    public static class Application
    {
        static Application() { Reset(); }

        public static string dataPath { get { return UnityHost.DataPath; } }
        public static string persistentDataPath { get { return UnityHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return UnityHost.StreamingAssetsPath; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }

        /// <summary>Records the request (UnityHost.QuitRequested) and sends OnApplicationQuit to the scripts once.</summary>
        public static void Quit()
        {
            if (UnityHost.QuitRequested) return;
            UnityHost.QuitRequested = true;
            UnityHost.Broadcast("OnApplicationQuit");
        }

        /// <summary>Back to the start values (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            targetFrameRate = -1;
        }
    }
}
