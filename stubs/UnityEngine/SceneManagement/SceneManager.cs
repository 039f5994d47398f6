// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): scenes are builders the host registers with UnityHost.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        /// <summary>Single: destroys every root object not marked DontDestroyOnLoad, then runs the scene's builder.
        /// Called during a frame it happens at the end of that frame (as in Unity); from the host at once.</summary>
        public static void LoadScene(string sceneName) { UnityHost.LoadScene(sceneName, LoadSceneMode.Single, false); }

        /// <summary>Loads at the end of the current (or next) frame; the operation is done after that.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return UnityHost.LoadScene(sceneName, LoadSceneMode.Single, true); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return UnityHost.LoadScene(sceneName, mode, true); }

        public static Scene GetActiveScene() { return new Scene { m_Name = UnityHost.s_ActiveScene }; }
    }
}
