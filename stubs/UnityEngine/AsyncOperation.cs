// Stand-in for Unity's UnityEngine.AsyncOperation and ResourceRequest: a yieldable operation that is done once the engine finishes it.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Marks the operation finished (used by the stand-ins that complete operations).</summary>
        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }
}
