/*
 * Clears a UILabel five seconds after it shows text. Time accumulates only while the text is
 * non-empty, and LateUpdate holds an empty label at zero alpha with its TweenAlpha rewound.
 */
using UnityEngine;

public class MissionsLableCtr : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    float time;
    // Update is called once per frame
    void Update()
    {
        if (!string.IsNullOrEmpty(this.gameObject.GetComponent<UILabel>().text))
        {
            // The timer is not reset when other code clears the text, so a later message can
            // vanish sooner.
            time += Time.deltaTime;
        }
        if (time >= 5)
        {
            this.gameObject.GetComponent<UILabel>().text = string.Empty;
            this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            time = 0;
        }
    }
    private void LateUpdate()
    {
        if (string.IsNullOrEmpty(this.gameObject.GetComponent<UILabel>().text))
        {
            this.gameObject.GetComponent<UILabel>().alpha = 0;
            this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        }
    }
}
