// Stand-in for NGUI's UIAnchor: anchors an object to the screen of a camera.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}
