/*
 * Shows this UILabel and the SkillGropRed sprite with their alpha tweens running while the
 * UIToggle on this object's grandparent is on. While it is off, it hides both and rewinds their
 * tweens, checking the toggle every frame.
 */
using UnityEngine;

public class SkillGropLableCtr : MonoBehaviour {
    public GameObject SkillGropRed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (this.gameObject.transform.parent.parent.GetComponent<UIToggle>().value == true)
        {
            this.gameObject.GetComponent<UILabel>().enabled = true;
            this.gameObject.GetComponent<TweenAlpha>().enabled = true;
            SkillGropRed.GetComponent<UISprite>().enabled = true;
            SkillGropRed.GetComponent<TweenAlpha>().enabled = true;
        }
        else
        {
            this.gameObject.GetComponent<UILabel>().enabled = false;
            // The tween is rewound before it is disabled, so the fade starts again from its first
            // value the next time the toggle turns on.
            this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            this.gameObject.GetComponent<TweenAlpha>().enabled = false;
            SkillGropRed.GetComponent<UISprite>().enabled = false;
            SkillGropRed.GetComponent<TweenAlpha>().ResetToBeginning();
            SkillGropRed.GetComponent<TweenAlpha>().enabled = false;
        }
	}
}
