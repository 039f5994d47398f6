// Stand-in for Unity's UnityEngine.RectTransform: the Transform of UI objects; src/ only looks it up with GetComponent, and nothing here makes one.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }
}
