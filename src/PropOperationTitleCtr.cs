/*
 * Mirrors the caption of the selected prop tab into this object's label. Each frame it finds the
 * first active child of the scene object named "PropPanel", then the first toggle in that child
 * whose UIToggle value is on, and copies the label of that toggle's first child at font size 18.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;


public class PropOperationTitleCtr : MonoBehaviour {

    void Start () {
	}
    void Update () {
        if (gameObject.activeInHierarchy)
        {
            var PropSelect = GameObject.Find("PropPanel");
            GameObject ToggleGroup = null;
            GameObject Toggle;
            for (int i = 0; i < PropSelect.transform.childCount; i++)
            {
                var obj = PropSelect.transform.GetChild(i).gameObject;
                if (obj.activeInHierarchy)
                {
                    ToggleGroup = obj;
                    break;
                }
            }

            Toggle = null;
            // If no toggle is on, the loop ends with Toggle set to the group's last child, so that
            // child's caption is shown.
            for (int i = 0; i < ToggleGroup.transform.childCount; i++)
            {
                Toggle = ToggleGroup.transform.GetChild(i).gameObject;
                if (Toggle.GetComponent<UIToggle>().value)
                {
                    break;
                }
            }
            gameObject.GetComponent<UILabel>().fontSize = 18;
            gameObject.GetComponent<UILabel>().text = Toggle.transform.GetChild(0).GetComponent<UILabel>().text;
        }
    }
}
