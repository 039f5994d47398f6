/*
 * Flags duplicate entries among a list of text inputs. Each child of this object holds a UIInput
 * on its second child, and ErrorObj is shown whenever two of those values are equal and hidden
 * otherwise. Update runs fourteen identical checks, one for each child index from 0 to 13, and
 * each counts how many children hold the same value as that child. The first check that finds a
 * match shows ErrorObj and returns, skipping the rest; a check without a match hides ErrorObj and
 * moves on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingSameCtr : MonoBehaviour {

    /// <summary>
    /// This is the indicator shown while two inputs share a value. It must be assigned, because
    /// every check calls SetActive on it.
    /// </summary>
    public GameObject ErrorObj;

	void Start () {

	}

	void Update () {
	    if (gameObject.activeInHierarchy)
        {
            // number includes the child under test, which always matches its own value, so 1 means
            // unique and 2 means a duplicate exists.
            int number = 0;
            // This is the check for child 0: its value is compared with every child's value, child
            // 0 included.
            string tipStr = gameObject.transform.GetChild(0).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                // This is plain ordinal string equality, so case and spaces matter: "Jump" and
                // "jump" are distinct, while two empty inputs count as equal and show the error.
                if (thisStr==tipStr)
                {
                    number++;
                }
                // Scanning stops at the second match, because the result cannot change after that.
                if (number>=2)
                {
                    break;
                }
            }

            // Worked case: with values A, B, A, child 0 matches at i = 0 and i = 2, so number
            // reaches 2 and the loop breaks before any later child is read.
            if (number>=2)
            {
                ErrorObj.SetActive(true);
                // Returning keeps ErrorObj visible for this frame; otherwise a later check whose
                // own child is unique would hide it again.
                return;
            }
            else
            {
                // Hiding here is provisional: a later check in the same frame can still show
                // ErrorObj, and only the state left at the end of Update is drawn.
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 1. Any duplicate pair involving child 0 has already
            // returned above, so reaching this point means child 0 is unique.
            string tipStr = gameObject.transform.GetChild(1).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 2. Each check scans the whole list, so a pair such as
            // children 2 and 5 is caught here, before the check for child 5 runs.
            string tipStr = gameObject.transform.GetChild(2).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 3. When all values differ, every check counts exactly 1
            // and sets ErrorObj inactive, fourteen times per frame.
            string tipStr = gameObject.transform.GetChild(3).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 4. GetChild needs its index to be below childCount, so
            // with fewer than fourteen children the call fails at the first missing index.
            string tipStr = gameObject.transform.GetChild(4).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 5. Each child also needs a second child carrying a
            // UIInput, because every value is read through GetChild(1).
            string tipStr = gameObject.transform.GetChild(5).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 6. Values are read again every frame, so the indicator
            // follows an input's value on the frame after it changes.
            string tipStr = gameObject.transform.GetChild(6).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 7. It matches the checks above and differs only in the
            // index passed to GetChild.
            string tipStr = gameObject.transform.GetChild(7).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 8. For example, with fifteen children where only child
            // 14 repeats child 8, this check finds the pair, because the inner loop runs over all
            // children.
            string tipStr = gameObject.transform.GetChild(8).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 9. A child past index 13 never supplies the reference
            // value, but it is still compared within each of these checks.
            string tipStr = gameObject.transform.GetChild(9).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 10. When there is no duplicate, the frame performs
            // fourteen full scans, fourteen times childCount comparisons in all.
            string tipStr = gameObject.transform.GetChild(10).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            string tipStr = gameObject.transform.GetChild(11).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            string tipStr = gameObject.transform.GetChild(12).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

        if (gameObject.activeInHierarchy)
        {
            int number = 0;
            // This is the check for child 13, the last one. If it finds no match, ErrorObj stays
            // hidden this frame, since every earlier check also found none.
            string tipStr = gameObject.transform.GetChild(13).GetChild(1).GetComponent<UIInput>().value;
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var thisStr = gameObject.transform.GetChild(i).GetChild(1).GetComponent<UIInput>().value;
                if (thisStr == tipStr)
                {
                    number++;
                }
                if (number >= 2)
                {
                    break;
                }
            }

            if (number >= 2)
            {
                ErrorObj.SetActive(true);
                return;
            }
            else
            {
                ErrorObj.SetActive(false);
            }
        }

    }
}
