// Stand-in for NGUI's UIWidget: colour, size, depth and texture that it keeps (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    /// <summary>The alpha is the colour's.</summary>
    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width { get; set; } = 100;

    public int height { get; set; } = 100;

    public int depth { get; set; }

    public virtual Texture mainTexture { get; set; }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>Sizes the widget to its content's pixel size where it has one.</summary>
    public virtual void MakePixelPerfect()
    {
    }
}
