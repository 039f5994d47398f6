using UnityEngine;

/// <summary>
/// Shows this sprite only while the SkillName label has text; nothing is changed while the object
/// is inactive.
/// </summary>
public class SkillsExplainCtr : MonoBehaviour {
    public GameObject SkillName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (gameObject.activeInHierarchy) {
            if (!string.IsNullOrEmpty(SkillName.GetComponent<UILabel>().text))
            {
                gameObject.GetComponent<UISprite>().enabled = true;
            }
            else {
                gameObject.GetComponent<UISprite>().enabled = false;
            }
        }
	}
}
