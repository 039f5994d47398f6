/*
 * Fades a black sprite out once Hide is called. It waits HideLazyTime in unscaled seconds, then
 * lowers alpha by the elapsed seconds until it reaches zero, restores audio volume and destroys
 * the object.
 */
using UnityEngine;

public class BlackScreenCtr : MonoBehaviour {
    public UISprite UISprite;
    private bool IsHide;
    public float HideLazyTime = 1.0f;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!IsHide)
        {
            return;
        }
        HideLazyTime -= Time.unscaledDeltaTime;
        if (HideLazyTime > 0)
        {
            return;
        }
        UISprite.alpha -= Time.unscaledDeltaTime;
	    if (UISprite.alpha <= 0)
	    {
	        AudioListener.volume = 1;
            Destroy(gameObject);
        }
	}
    public void Hide()
    {
        IsHide = true;

    }
}
