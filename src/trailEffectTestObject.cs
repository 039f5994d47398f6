/*
 * Moves the object on a horizontal circle of radius width around the local position it had at
 * Start, bobbing up and down by height; speed scales how fast the angle advances.
 */
using UnityEngine;

public class trailEffectTestObject : MonoBehaviour {


	public float localTime;
	public float speed = 0.5f;
	public float width = 5.0f;
	public float height = 1.0f;
	public float wiggleFreq = 4.0f;

	public Vector3 centerPosition;
	// Use this for initialization
	void Start () {
	
		centerPosition = transform.localPosition;

	}
	
	// Update is called once per frame
	void Update () {
	
		localTime += (Time.deltaTime * speed);

		Vector3 offset = Vector3.zero;

		offset.x = (Mathf.Sin (localTime) * width);
		offset.z = (Mathf.Cos (localTime) * width);

		// Bobbing uses wiggleFreq times the angle, so with the default of 4 the object rises and
		// falls four times per lap.
		offset.y = (Mathf.Sin (localTime * wiggleFreq) * height);




		transform.localPosition = offset + centerPosition;

	}
}
