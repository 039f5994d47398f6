// Stand-in for Unity's legacy animation types (Animation, AnimationState, AnimationClip, AnimationCurve, Keyframe): plain value holders.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An animation clip asset; the stand-in holds no curves.</summary>
    public class AnimationClip : Object
    {
    }

    /// <summary>The playback state of one clip on an Animation; keeps what is set on it.</summary>
    public class AnimationState
    {
        /// <summary>Playback position as a fraction of the clip.</summary>
        public float normalizedTime { get; set; }

        /// <summary>Clip length in seconds (a stand-in clip lasts one second).</summary>
        public float length { get; set; } = 1f;
    }

    /// <summary>Legacy Animation component: a default clip and a state per clip name.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>The default clip (none unless set).</summary>
        public AnimationClip clip { get; set; }

        /// <summary>The state of the named clip, made on first use.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        /// <summary>Whether Play was called (nothing is sampled).</summary>
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        /// <summary>Applies the states' poses: nothing to draw here.</summary>
        public void Sample()
        {
        }
    }

    /// <summary>One key of an AnimationCurve.</summary>
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    /// <summary>A curve of keys, kept sorted by time.</summary>
    public class AnimationCurve
    {
        private readonly List<Keyframe> keyList = new List<Keyframe>();

        /// <summary>Adds the key in time order and returns its index.</summary>
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < keyList.Count && keyList[index].time < key.time)
            {
                index++;
            }
            keyList.Insert(index, key);
            return index;
        }
    }
}
