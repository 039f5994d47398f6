// Stand-in for Unity's colliders (Collider, BoxCollider, CapsuleCollider, SphereCollider): shapes that keep their values; nothing collides.
namespace UnityEngine
{
    /// <summary>Base of the collider shapes.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }

        /// <summary>World box of the shape: its centre offset from the transform's position (rotation and scale ignored).</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position + LocalCenter, LocalSize); }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 LocalSize
        {
            get { return Vector3.zero; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalSize
        {
            get { return size; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        /// <summary>Axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalSize
        {
            get
            {
                float d = radius * 2f;
                float h = Mathf.Max(height, d);
                return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalSize
        {
            get { return Vector3.one * (radius * 2f); }
        }
    }
}
