/*
 * Calls Explode on the attached FracturedObject once, at start.
 */
using UnityEngine;

public class TestBreakItem : MonoBehaviour {

    void Start() {
        this.gameObject.GetComponent<FracturedObject>().Explode(new Vector3(0, 0, 0), -1000);
    }

    void Update() {

    }
}
