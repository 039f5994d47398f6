// Stand-in for Unity's audio types (AudioClip, AudioSource, AudioListener and their enums): nothing is heard; values are kept.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Linear = 1,
        Custom = 2
    }

    public enum AudioSourceCurveType
    {
        CustomRolloff = 0
    }

    /// <summary>A sound asset; a placeholder clip is silent and zero seconds long unless a length is set.</summary>
    public class AudioClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public float length { get; set; }
    }

    /// <summary>The ear of the scene: global volume and pause.</summary>
    public class AudioListener : Behaviour
    {
        static AudioListener() { Reset(); }

        public static float volume { get; set; }

        public static bool pause { get; set; }

        /// <summary>Back to the start values (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            volume = 1f;
            pause = false;
        }
    }

    /// <summary>Keeps its settings; isPlaying is true from Play until Stop or Pause.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying { get; private set; }

        private bool paused;

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        /// <summary>Plays after a delay; the stand-in counts it as playing at once.</summary>
        public void PlayDelayed(float delay)
        {
            Play();
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPlaying = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                isPlaying = true;
                paused = false;
            }
        }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
        {
        }
    }
}
