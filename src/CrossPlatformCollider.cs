/*
 * Pairs a Collider with a frame value stored as a float.
 */
using UnityEngine;

public class CrossPlatformCollider  {

    public Collider Collider { get; set; }

    public float CurrentColliderFrame { get; set; }
}
