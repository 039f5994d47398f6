// Stand-in for NGUI's UIScrollView: holds its scroll bar; no content bounds are computed in the stand-in.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar verticalScrollBar;

    /// <summary>Moves the content to match the scroll bars. Nothing is laid out in the stand-in.</summary>
    public void UpdatePosition()
    {
    }
}
