// Stand-in for NGUI's UIBasicSprite: the base of UISprite and UITexture, with its fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    /// <summary>How much of the sprite is shown, 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
