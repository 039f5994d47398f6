// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a 0..1 value (and a scroll bar's bar size).
public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Clamp01(value); }
    }

    internal static float Clamp01(float v)
    {
        return v < 0f ? 0f : (v > 1f ? 1f : v);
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
        set { mSize = Clamp01(value); }
    }
}
