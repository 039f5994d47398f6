// Stand-in for NGUI's UIGrid: lays its active children out in a row of cells; enabling it repositions on the next Update.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;

    public float cellHeight = 200f;

    void Update()
    {
        Reposition();
        enabled = false;
    }

    /// <summary>Puts each active child at its cell's local position, in child order (NGUI's default horizontal
    /// arrangement without wrapping: src/ sets neither).</summary>
    public void Reposition()
    {
        int x = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
            }
        }
    }
}
