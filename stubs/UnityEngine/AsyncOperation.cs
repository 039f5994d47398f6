// Stand-in for Unity's UnityEngine.AsyncOperation and ResourceRequest: a yieldable operation that is done once the engine finishes it.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }
}
