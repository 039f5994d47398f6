// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a 0..1 value (and a scroll bar's bar size).
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
    float mSize = 1f;

    /// <summary>The part of the content in view, 0 to 1.</summary>
    public float barSize
    {
        get { return mSize; }
        set { mSize = Mathf.Clamp01(value); }
    }
}
