// Stand-in for NGUI's UIRect: the base of widgets and panels, with its alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    float mAlpha = 1f;

    /// <summary>The rect's own alpha (a widget keeps it in its colour).</summary>
    public virtual float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    /// <summary>Anchors the rect to a target with pixel offsets. No layout is computed in the stand-in.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
    }
}
