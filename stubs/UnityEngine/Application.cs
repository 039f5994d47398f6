// Stand-in for Unity's UnityEngine.Application: paths the host sets (UnityHost.DataPath...), a player that is not the editor, Quit recorded for the host.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get { return UnityHost.DataPath; } }
        public static string persistentDataPath { get { return UnityHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return UnityHost.StreamingAssetsPath; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

        /// <summary>Records the request (UnityHost.QuitRequested) and sends OnApplicationQuit to the scripts once.</summary>
        public static void Quit()
        {
            if (UnityHost.QuitRequested) return;
            UnityHost.QuitRequested = true;
            UnityHost.Broadcast("OnApplicationQuit");
        }

        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(levelName);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }
}
