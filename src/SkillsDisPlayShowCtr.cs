/*
 * Each frame, shows children 0 and 2 when the label on child 1 has text, and hides them when that
 * text is null or empty.
 */
using UnityEngine;

public class SkillsDisPlayShowCtr : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        string LabelName = string.Empty;
        LabelName = gameObject.transform.GetChild(1).GetComponent<UILabel>().text;
        // Checked every frame, so the two children follow the label as soon as it changes.
        if (!string.IsNullOrEmpty(LabelName))
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
            gameObject.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(2).gameObject.SetActive(false);
        }
	}
}
