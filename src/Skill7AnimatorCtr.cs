/*
 * Drives a toggle-controlled menu. When this object's UIToggle turns on, four items under child
 * 0/0/0 are tweened outward with DOTween. When it turns off, the items are tweened back, every
 * item toggle is cleared and the highlight children are hidden. movepoint makes each transition
 * fire once rather than every frame. On certain up or down input while the toggle is off, it hides
 * each item's child 5 and reactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using Assets.Scripts.Model.Logic;

public class Skill7AnimatorCtr : MonoBehaviour {
    /// <summary>
    /// Start sets this to this object, so the tween paths below resolve against this object's own
    /// hierarchy.
    /// </summary>
    public GameObject child;
    public GameObject obj1, obj2, obj3, obj4, obj5;
    /// <summary>
    /// This is true once the outward tweens have started and false after the return tweens; it
    /// starts false.
    /// </summary>
    public bool movepoint;

    void Start()
    {
        child = gameObject;
        movepoint = false;
        // Turning the object off and on makes Unity run OnDisable and then OnEnable on its
        // components once more after startup.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
	void Update () {
        if (gameObject.activeInHierarchy)
        {
            if (gameObject.GetComponent<UIToggle>().value && movepoint == false)
            {
                // Offsets are added to the item's current local position when the tween is
                // created, and z is forced to 0. For example, an item at (100, 40) moves to (80,
                // 45) over 0.1 seconds. The false argument turns off DOTween's snapping to whole
                // numbers.
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).transform.localPosition.x - 20f, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).transform.localPosition.y + 5f, 0), 0.1f, false);
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).transform.localPosition.x, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).transform.localPosition.y - 15f, 0), 0.2f, false);
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).transform.localPosition.x, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).transform.localPosition.y + 15f, 0), 0.2f, false);
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(3).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(3).transform.localPosition.x + 10f, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(3).transform.localPosition.y - 20f, 0), 0.15f, false);
                movepoint = true;
            }
            else if (gameObject.GetComponent<UIToggle>().value == false && movepoint == true)
            {
                // Each return offset is the exact negative of the outward one, so the round trip
                // ends at the start position only if the outward tween had finished when this one
                // is created.
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).transform.localPosition.x + 20, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).transform.localPosition.y - 5, 0), 0.1f, false);
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).transform.localPosition.x, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).transform.localPosition.y + 15f, 0), 0.1f, false);
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).transform.localPosition.x, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(2).transform.localPosition.y - 15f, 0), 0.1f, false);
                child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(3).transform.DOLocalMove(new Vector3(child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(3).transform.localPosition.x - 10f, child.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(3).transform.localPosition.y + 20f, 0), 0.1f, false);
                movepoint = false;
                // This clears the open state: this object's child 6 is hidden and every item
                // toggle is set off, so the highlight loop below also hides each item's child 6.
                child.transform.GetChild(6).gameObject.SetActive(false);

                for (int i = 0; i < gameObject.transform.GetChild(0).GetChild(0).GetChild(0).childCount; i++)
                {
                    GameObject menuItem = gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).gameObject;
                    menuItem.transform.GetChild(6).gameObject.SetActive(false);
                    menuItem.GetComponent<UIToggle>().value = false;
                }
            }

            //选中灰色
            for (int i = 0; i < gameObject.transform.GetChild(0).GetChild(0).GetChild(0).childCount; i++)
            {
                GameObject menuItem = gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).gameObject;
                // This loop runs every frame after the branch above, so items cleared there lose
                // their child 6 in the same frame.
                if (menuItem.GetComponent<UIToggle>().value)
                {
                    menuItem.transform.GetChild(6).gameObject.SetActive(true);
                }
                else
                {
                    menuItem.transform.GetChild(6).gameObject.SetActive(false);
                }
            }

            // The condition is InputCode.Down with KeyPressType.Down, or InputCode.Up with
            // KeyPressType.Up, as InputManager reports them.
            if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down) || InputManager.HaveInput(InputCode.Up, KeyPressType.Up))
            {
                // This acts only while this menu's toggle is off; while it is on, the input leaves
                // each item's child 5 as it is.
                if (gameObject.GetComponent<UIToggle>().value == false)
                {
                    GameObject fatherPoint = gameObject.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
                    for (int i = 0; i < fatherPoint.transform.childCount; i++)
                    {
                        GameObject obj = fatherPoint.transform.GetChild(i).gameObject;
                        if (obj.activeInHierarchy)
                        {
                            if (obj.transform.GetChild(5).gameObject.activeInHierarchy)
                            {
                                obj.transform.GetChild(5).gameObject.SetActive(false);
                            }
                        }
                    }
                    // This repeats the off-and-on cycle from Start, running OnDisable and OnEnable
                    // on this object's components again.
                    gameObject.SetActive(false);
                    gameObject.SetActive(true);
                }
            }

        }
    }
}
