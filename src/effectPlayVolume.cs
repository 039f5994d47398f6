/*
 * A trigger volume arms while a collider is inside; pressing Space while armed plays the assigned
 * particle system, clearing existing particles first if it is already playing.
 */
using UnityEngine;

public class effectPlayVolume : MonoBehaviour {

	public ParticleSystem effectToPlay;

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
			if(effectToPlay.isPlaying )
			{
				effectToPlay.Clear();
				effectToPlay.Play();
			}
			else
			{
				effectToPlay.Play();
			}
		}

	}
}
