/*
 * While a collider is inside this trigger, pressing Space spawns a copy of the assigned effect at
 * this object's position plus spawnPosition, rotated by the Euler angles in spawnRotation.
 */
using UnityEngine;

public class effectSpawnVolume : MonoBehaviour {

	public Transform effectToSpawn;

	public bool armed;

	public Vector3 spawnPosition = Vector3.zero;
	public Vector3 spawnRotation = Vector3.zero;



	void OnTriggerEnter(Collider other)
	{
		armed = true;
	}
	
	void OnTriggerExit(Collider other)
	{
		armed = false;
	}

	// Update is called once per frame
	void Update () {
	
		if(armed && Input.GetKeyDown(KeyCode.Space))
		{
			Instantiate(effectToSpawn, transform.position + spawnPosition,Quaternion.Euler (spawnRotation));
		}
	
	}
}
