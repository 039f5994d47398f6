// Stand-in for NGUI's UIPanel: keeps its alpha, clip region and clip offset.
using UnityEngine;

public class UIPanel : UIRect
{
    /// <summary>Clip centre (x, y) and size (z, w), before the offset.</summary>
    public Vector4 baseClipRegion { get; set; } = new Vector4(0f, 0f, 300f, 200f);

    /// <summary>How far the clipped view has been scrolled.</summary>
    public Vector2 clipOffset { get; set; }

    /// <summary>The clip region moved by the clip offset.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector4 r = baseClipRegion;
            return new Vector4(r.x + clipOffset.x, r.y + clipOffset.y, r.z, r.w);
        }
    }

    public float width
    {
        get { return baseClipRegion.z; }
    }

    public float height
    {
        get { return baseClipRegion.w; }
    }
}
