/*
 * Shows the assigned movie on this object's material and plays it once, unlooped.
 */
using UnityEngine;

public class EndMovieCtr : MonoBehaviour {

    public MovieTexture movTexture;
    
	// Use this for initialization
	void Start () {
        GetComponent<Renderer>().material.mainTexture = movTexture;
        movTexture.loop = false;
        movTexture.Play();
    }
}
