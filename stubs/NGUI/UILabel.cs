// Stand-in for NGUI's UILabel: a text widget that keeps its text, font size, alignment and gradient.
using UnityEngine;

public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize { get; set; } = 16;

    public NGUIText.Alignment alignment { get; set; }

    public Color gradientTop { get; set; } = Color.white;

    public Color gradientBottom { get; set; } = new Color(0.7f, 0.7f, 0.7f);
}
