// Stand-in for NGUI's UIKeyNavigation: the objects selected by the up and down keys.
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
    public GameObject onUp;

    public GameObject onDown;
}
