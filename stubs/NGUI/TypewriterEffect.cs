// Stand-in for NGUI's TypewriterEffect: reveals the UILabel's text a few characters a second.
// Nothing is drawn, so the label keeps its full text; the effect tracks how much of it is shown.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    UILabel mLabel;
    string mFullText;
    float mShown;

    /// <summary>Characters of the label's text revealed so far.</summary>
    public int shownCharacters
    {
        get { return (int)mShown; }
    }

    /// <summary>True while text is still being revealed.</summary>
    public bool isActive
    {
        get { return mFullText != null && mShown < mFullText.Length; }
    }

    void OnEnable()
    {
        mFullText = null;
    }

    void Update()
    {
        if (mLabel == null) mLabel = GetComponent<UILabel>();
        if (mLabel == null)
        {
            return;
        }
        if (mFullText != mLabel.text)
        {
            // New text: start revealing it from the beginning.
            mFullText = mLabel.text;
            mShown = 0f;
        }
        mShown = System.Math.Min(mFullText.Length, mShown + charsPerSecond * RealTime.deltaTime);
    }

    /// <summary>Shows the whole text at once.</summary>
    public void Finish()
    {
        if (mLabel == null) mLabel = GetComponent<UILabel>();
        if (mLabel != null)
        {
            mFullText = mLabel.text;
            mShown = mFullText.Length;
        }
    }
}
