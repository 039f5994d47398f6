/*
 * Shows a "Saving" sprite for about one second each time this object is enabled, then deactivates
 * the object. Enabling it again restarts the countdown.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class SaveTipCtr : MonoBehaviour {

    GameObject Grid;
    float limitTime = 1;

	void Start () {
        limitTime = 1f;
        Grid = gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).gameObject;
        Grid.SetActive(true);
        Grid.GetComponent<UISprite>().spriteName = "Saving";
    }

    void OnEnable()
    {
        limitTime = 1f;
        // Unity calls OnEnable before Start on the first activation, so Grid may still be unset
        // here.
        if (Grid == null)
            Grid = gameObject.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).gameObject;

        Grid.GetComponent<UISprite>().spriteName = "Saving";
    }

    void Update () {
        limitTime -= Time.deltaTime;
        if (limitTime <= 0)
            gameObject.SetActive(false);
    }
}
