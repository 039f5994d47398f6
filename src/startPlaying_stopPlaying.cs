/*
 * Arms while a collider is inside this trigger; pressing Space then sets the assigned animator's
 * speed to 1, so a paused animation resumes.
 */
using UnityEngine;

public class startPlaying_stopPlaying : MonoBehaviour {

	public Animator anim;

	public bool armed;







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
			StartPlaying();
		}

	}

	void StartPlaying()
	{
		anim.speed = 1.0f;
	}

	void StopPlaying()
	{
		anim.speed = 0;
	}
}
