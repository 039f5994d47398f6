using UnityEngine;

/// <summary>
/// Replays the red damage fade each time uesbool is set.
/// </summary>
public class HpChangeRedPictureCtr : MonoBehaviour {

    public bool uesbool = false;
    TweenAlpha ta;
    // Use this for initialization
    void Start () {
        ta = this.gameObject.GetComponent<TweenAlpha>();
	}
	
	// Update is called once per frame
	void Update () {
	    // The flag is cleared at once, so one set gives exactly one restart, however many frames
	    // later it is read.
	    if(uesbool)
        {
            uesbool = false;
            ta.enabled = true;
            ta.ResetToBeginning();
        }
	}
}
