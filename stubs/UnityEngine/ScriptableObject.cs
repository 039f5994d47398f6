// Stand-in for Unity's UnityEngine.ScriptableObject: a plain Object base for data assets (StateMachineBehaviour derives from it).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
