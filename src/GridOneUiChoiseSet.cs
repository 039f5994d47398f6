using UnityEngine;

public class GridOneUiChoiseSet : MonoBehaviour {

    float time;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (this.gameObject.activeInHierarchy)
        {
            time += Time.deltaTime;
        }

        // Hides this object after it has been shown for one second and resets the timer for the
        // next activation.
        if(time>=1)
        {
            time = 0;
            this.gameObject.SetActive(false);
        }
	}
}
