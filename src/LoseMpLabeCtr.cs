using UnityEngine;

/// <summary>
/// Clears the label text after it has been shown for more than 3 seconds.
/// </summary>
public class LoseMpLabeCtr : MonoBehaviour {


    public float ShowTime;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (ShowTime <= 3)
	    {
	        // RealTime keeps counting while timeScale is 0, so the label still clears during
	        // pauses.
	        ShowTime += RealTime.deltaTime;
	    }
	    else
	    {
            this.gameObject.GetComponent<UILabel>().text = string.Empty;
	    }
	}
}
