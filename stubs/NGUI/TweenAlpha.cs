// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's UIRect (widget or panel).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    UIRect mRect;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
        if (mRect != null)
        {
            mRect.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}
