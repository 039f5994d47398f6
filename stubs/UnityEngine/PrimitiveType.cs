// Stand-in for Unity's UnityEngine.PrimitiveType (the shapes GameObject.CreatePrimitive makes), with Unity's values.
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cube = 3
    }
}
