// Stand-in for NGUI's UITexture: a widget that shows a texture (mainTexture) through a UV rect.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}
