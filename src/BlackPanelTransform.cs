using UnityEngine;

/// <summary>
/// Scrolls the panel's clip offset horizontally by speed each frame, with no frame-time scaling,
/// and jumps back to -3000 after reaching 1500.
/// </summary>
public class BlackPanelTransform : MonoBehaviour
{
    UIPanel up;
    float os;
    public float speed;
    // Use this for initialization
    void Start()
    {
        up = gameObject.GetComponent<UIPanel>();
        os = -3000;
    }

    // Update is called once per frame
    void Update()
    {
        os = os + speed;
        up.clipOffset = new Vector2(os, 0);
        // The wrap is tested after the offset is applied, so a frame at 1500 or beyond is drawn
        // once before the reset.
        if (os >= 1500)
        {
            os = -3000;
        }
    }
}
