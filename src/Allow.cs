/*
 * Shows this object's UISprite as an off-screen pointer toward gualObj, measured from the object
 * named "Lachesis_Player". Each Update projects gualObj to screen space. A mostly vertical offset
 * from the player checks the top and bottom screen edges, and any other offset checks the left and
 * right edges. The sprite is rotated toward the edge the target lies past, or hidden while the
 * target is on screen.
 */
using UnityEngine;

public class Allow : MonoBehaviour {
    public GameObject gualObj;
    public GameObject palyer;
    bool isRendering;
    float lastTime;
    float curtTime;

    void Start() {

    }
    void Update() {
        if (gualObj == null)
            return;
        if (palyer == null)
            palyer = GameObject.Find("Lachesis_Player");

        Vector2 targetpos = Camera.main.WorldToScreenPoint(gualObj.transform.position);

        float offsetY = this.gualObj.transform.position.y - palyer.transform.position.y;

        float offsetX = this.gualObj.transform.position.x - palyer.transform.position.x;

        // A zero vertical offset makes the ratio infinite or NaN, neither of which is below 0.6,
        // so the left/right branch is used; offsets (2, 5) give 0.4 and take the up/down branch.
        float xToYRatio = Mathf.Abs(offsetX) / Mathf.Abs(offsetY);
        if (xToYRatio < 0.6f) {
            //上/下
            if (targetpos.y > Screen.height) {
                this.gameObject.GetComponent<UISprite>().enabled = true;
                this.gameObject.transform.eulerAngles = new Vector3(0, 0, -90);
            } else if (targetpos.y < 0) {
                this.gameObject.GetComponent<UISprite>().enabled = true;
                this.gameObject.transform.eulerAngles = new Vector3(0, 0, 90);
            } else {
                this.gameObject.GetComponent<UISprite>().enabled = false;
            }
        } else {
            //左/右
            if (targetpos.x > Screen.width) {
                this.gameObject.GetComponent<UISprite>().enabled = true;
                this.gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
            } else if (targetpos.x < 0) {
                this.gameObject.GetComponent<UISprite>().enabled = true;
                this.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            } else {
                this.gameObject.GetComponent<UISprite>().enabled = false;
            }
        }

    }
    void OnWillRenderObject() {
        curtTime = Time.time;
    }
}
