// Stand-in for NGUI's TypewriterEffect: reveals the UILabel's text a few characters at a time. Nothing is drawn,
// so the label always holds its whole text and there is nothing to reveal or finish.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    /// <summary>Shows the whole text at once (it always is).</summary>
    public void Finish()
    {
    }
}
