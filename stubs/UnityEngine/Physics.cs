// Stand-in for Unity's physics queries (Physics, RaycastHit, Collision, ContactPoint, PhysicMaterial, ForceMode, CollisionDetectionMode): nothing is simulated, queries find nothing.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public enum CollisionDetectionMode
    {
        ContinuousDynamic = 2
    }

    /// <summary>A friction/bounce asset; holds nothing.</summary>
    public class PhysicMaterial : Object
    {
    }

    /// <summary>What a ray hit; the stand-in's queries never fill one.</summary>
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    /// <summary>One contact of a Collision.</summary>
    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }

    /// <summary>Collision message data; the stand-in sends no collision messages.</summary>
    public class Collision
    {
        public GameObject gameObject { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    /// <summary>Scene queries: no colliders are simulated, so every ray and overlap finds nothing.</summary>
    public static class Physics
    {
        static Physics() { Reset(); }

        public static Vector3 gravity { get; set; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return new RaycastHit[0];
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
        }

        /// <summary>Back to the start values (UnityHost.Reset).</summary>
        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
