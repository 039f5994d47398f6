// Stand-in for Unity's Animator (with AnimatorStateInfo, AnimatorUpdateMode, RuntimeAnimatorController): keeps parameters and the state last played.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2
    }

    /// <summary>An animator controller asset; the stand-in holds no clips.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>What an Animator layer is playing: the state's name and how far it is.</summary>
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime, float length)
        {
            this.stateName = stateName ?? string.Empty;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        /// <summary>Time in the state as a fraction of its length (past 1 once it has run through).</summary>
        public float normalizedTime { get; }

        /// <summary>State length in seconds.</summary>
        public float length { get; }

        /// <summary>Stand-in states don't loop.</summary>
        public bool loop
        {
            get { return false; }
        }

        /// <summary>True for the state's name or a "Layer.Name" path ending in it.</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(stateName) || name == null)
            {
                return false;
            }
            return name == stateName || name.EndsWith("." + stateName);
        }
    }

    /// <summary>
    /// Keeps the parameters set on it and, per layer, the state last played. A state lasts
    /// StateLength seconds; its normalizedTime advances with Time (scaled, or unscaled for
    /// AnimatorUpdateMode.UnscaledTime) times speed.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>Length in seconds of every stand-in state (there are no clips to measure).</summary>
        const float StateLength = 1f;

        private struct PlayedState
        {
            public string Name;
            public float StartNormalized;
            public float StartClock;
        }

        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Dictionary<int, PlayedState> layers = new Dictionary<int, PlayedState>();
        private float speedValue = 1f;
        private AnimatorUpdateMode updateModeValue = AnimatorUpdateMode.Normal;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool isInitialized
        {
            get { return true; }
        }

        public float speed
        {
            get { return speedValue; }
            set
            {
                Rebase();
                speedValue = value;
            }
        }

        public AnimatorUpdateMode updateMode
        {
            get { return updateModeValue; }
            set
            {
                Rebase();
                updateModeValue = value;
            }
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        public int GetInteger(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        /// <summary>
        /// Plays the state on the layer (-1 means layer 0). Without a normalizedTime the state
        /// already playing goes on; otherwise the state starts at that time (0 by default).
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0)
            {
                layer = 0;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (GetLayer(layer).Name == stateName)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            layers[layer] = new PlayedState { Name = stateName, StartNormalized = normalizedTime, StartClock = Clock() };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            PlayedState state = GetLayer(layerIndex);
            return new AnimatorStateInfo(state.Name, Normalized(state), StateLength);
        }

        private PlayedState GetLayer(int layer)
        {
            PlayedState state;
            if (!layers.TryGetValue(layer, out state))
            {
                state = new PlayedState { Name = string.Empty, StartClock = Clock() };
                layers[layer] = state;
            }
            return state;
        }

        private float Clock()
        {
            return updateModeValue == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;
        }

        private float Normalized(PlayedState state)
        {
            return state.StartNormalized + (Clock() - state.StartClock) * speedValue / StateLength;
        }

        /// <summary>Restarts each layer's clock from where it is, before speed or clock change.</summary>
        private void Rebase()
        {
            foreach (int layer in new List<int>(layers.Keys))
            {
                PlayedState state = layers[layer];
                layers[layer] = new PlayedState { Name = state.Name, StartNormalized = Normalized(state), StartClock = Clock() };
            }
        }
    }

    /// <summary>Base of scripts attached to animator states; the stand-in never calls them.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
