/*
 * Holds a direction that a child CarculateDir overwrites every frame.
 */
using UnityEngine;

public class CarculateDirResult : MonoBehaviour {
    public Vector3 Result = Vector3.zero;
    void Start() {

    }
    void Update() {

    }
}
