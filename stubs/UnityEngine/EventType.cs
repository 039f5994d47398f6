// Stand-in for Unity's UnityEngine.EventType (IMGUI event kinds): src/ only names the type in a parameter, so no member is declared.
namespace UnityEngine
{
    public enum EventType
    {
    }
}
