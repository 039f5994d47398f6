// Stand-in for NGUI's TweenColor: tweens the colour of the object's UIWidget.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;

    public Color to = Color.white;

    UIWidget mWidget;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mWidget == null) mWidget = GetComponent<UIWidget>();
        if (mWidget != null)
        {
            mWidget.color = from + (to - from) * factor;
        }
    }
}
