// Stand-in for Unity's UnityEngine.Time: frame time values that advance only through UnityHost.Tick.
namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;
        internal static bool s_InFixedStep;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
        }


        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
        }

        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            // This advances only by the ticked seconds, whereas Unity's realtimeSinceStartup
            // follows the wall clock.
            realtimeSinceStartup += seconds;
            // Nothing caps the frame time here, whereas Unity limits deltaTime to
            // Time.maximumDeltaTime.
            s_DeltaTime = seconds * s_TimeScale;
            time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_DeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_InFixedStep = false;
            time = unscaledTime = realtimeSinceStartup = unscaledDeltaTime = fixedTime = 0f;
            frameCount = 0;
        }
    }
}
