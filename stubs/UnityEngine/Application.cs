// Stand-in for Unity's UnityEngine.Application: paths the host sets (UnityHost.DataPath...), a player that is not the editor, Quit recorded for the host.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get { return UnityHost.DataPath; } }
        public static string persistentDataPath { get { return UnityHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return UnityHost.StreamingAssetsPath; } }
        public static string temporaryCachePath { get { return System.IO.Path.GetTempPath(); } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return ""; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

        /// <summary>Records the request (UnityHost.QuitRequested) and sends OnApplicationQuit to the scripts once.</summary>
        public static void Quit()
        {
            if (UnityHost.QuitRequested) return;
            UnityHost.QuitRequested = true;
            UnityHost.Broadcast("OnApplicationQuit");
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(levelName);
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string levelName)
        {
            SceneManagement.SceneManager.LoadScene(levelName);
        }

        [Obsolete("Use SceneManager.GetActiveScene().name")]
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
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
