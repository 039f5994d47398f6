/*
 * Each frame, once the sprite has faded to zero alpha, resets the popup's scale, tweens and text,
 * then deactivates it.
 */
using UnityEngine;

public class AchievementCtr : MonoBehaviour {

	
	void Start () {
		
	}
	
	
	void Update () {
        // Exact float comparison, so this fires only when alpha reaches exactly 0.
        if (gameObject.GetComponent<UISprite>().alpha == 0)
        {
            gameObject.transform.localScale = new Vector3(1, 0,1);
            gameObject.GetComponent<TweenScale>().ResetToBeginning();
            gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            gameObject.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty;
            gameObject.SetActive(false);
        }
	}
}
