// Stand-in for Unity's RenderSettings (with FogMode and UnityEngine.Rendering.AmbientMode): the scene's fog and ambient light as values kept.
namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Flat = 3
    }
}

namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        ExponentialSquared = 3
    }

    /// <summary>Fog and ambient light settings, starting at Unity's defaults.</summary>
    public static class RenderSettings
    {
        static RenderSettings() { Reset(); }

        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; }
        public static Rendering.AmbientMode ambientMode { get; set; }
        public static FogMode fogMode { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }

        /// <summary>Back to the start values (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            ambientIntensity = 1f;
            ambientMode = Rendering.AmbientMode.Skybox;
            fogMode = FogMode.ExponentialSquared;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }
}
