using UnityEngine;

/// <summary>
/// Scrolls the panel's clip offset horizontally by speed each frame, with no frame-time scaling,
/// and jumps back to -3000 after reaching 1500.
/// </summary>
public class BlackPanelTransform : MonoBehaviour
{
    UIPanel panel;
    float offsetX;
    public float speed;
    // Use this for initialization
    void Start()
    {
        panel = gameObject.GetComponent<UIPanel>();
        offsetX = -3000;
    }

    // Update is called once per frame
    void Update()
    {
        offsetX = offsetX + speed;
        panel.clipOffset = new Vector2(offsetX, 0);
        // The wrap is tested after the offset is applied, so a frame at 1500 or beyond is drawn
        // once before the reset.
        if (offsetX >= 1500)
        {
            offsetX = -3000;
        }
    }
}
