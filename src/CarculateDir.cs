/*
 * Each frame, stores the unit direction from the parent to this object and copies it into the
 * parent's CarculateDirResult.
 */
using UnityEngine;

public class CarculateDir : MonoBehaviour {
    public Vector3 m_DirResult = Vector3.zero;

    void Start() {
    }
    void Update() {
        m_DirResult = Vector3.Normalize(this.gameObject.transform.position - this.gameObject.transform.parent.position);


        this.gameObject.transform.parent.gameObject.GetComponent<CarculateDirResult>().Result = m_DirResult;
    }
}
