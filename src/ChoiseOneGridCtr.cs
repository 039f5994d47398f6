/*
 * Each frame, if this object or ChoiseThreeGrid is active in the hierarchy, walks its children and
 * reads each child's UIToggle value. For this object it also polls the UIEnter key-down input.
 */
using UnityEngine;

public class ChoiseOneGridCtr : MonoBehaviour
{
    public GameObject ChoiseThreeGrid;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject child = gameObject.transform.GetChild(i).gameObject;
                // Every child must carry a UIToggle; otherwise GetComponent returns null and
                // reading value throws.
                if (child.GetComponent<UIToggle>().value)
                {
                }
            }
            if (Assets.Scripts.Model.Logic.InputManager.HaveInput(Assets.Scripts.Model.Logic.InputCode.UIEnter, Assets.Scripts.Model.Logic.KeyPressType.Down))
            {
            }
        }
        if (ChoiseThreeGrid.activeInHierarchy)
        {
            for (int i = 0; i < ChoiseThreeGrid.transform.childCount; i++)
            {
                GameObject child = ChoiseThreeGrid.transform.GetChild(i).gameObject;
                if (child.GetComponent<UIToggle>().value)
                {
                }
            }
        }
    }
}
