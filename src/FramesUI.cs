/*
 * Shows a frame-rate readout that F3 toggles on and off. It counts frames over half-second windows
 * of real time and colors the label by the result.
 */
using UnityEngine;

public class FramesUI : MonoBehaviour
{
    private const float fpsMeasurePeriod = 0.5f;
    private const string display = "{0} FPS";
    private int m_FpsAccumulator = 0;
    private float m_FpsLastPeriod;
    private int m_CurrentFps;
    private UILabel m_GuiText;

    private bool IsShow;
    void Start()
    {
        m_FpsLastPeriod = Time.realtimeSinceStartup;
        m_GuiText = GetComponent<UILabel>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F3))
        {
            IsShow = !IsShow;
            // Clearing on hide leaves no stale figure. Counting pauses while hidden, so the first
            // window after showing again spans the hidden time.
            if(!IsShow)
                m_GuiText.text = string.Empty;
        }

        if(!IsShow)
            return;

        m_FpsAccumulator++;

        var now = Time.realtimeSinceStartup;
        if (now > m_FpsLastPeriod + fpsMeasurePeriod)
        {
            // Example: 30 frames over 0.6 s gives 50, which is not above 50, so the label turns
            // red at size 35.
            m_CurrentFps = (int)(m_FpsAccumulator / (now - m_FpsLastPeriod));
            m_FpsAccumulator = 0;
            m_FpsLastPeriod = now;
            if (m_CurrentFps > 50)
            {
                m_GuiText.fontSize = 28;
                m_GuiText.color = new Color(1f, 1f, 1f);
            }
            else
            {
                m_GuiText.fontSize = 35;
                m_GuiText.color = new Color(1f, 0f, 0f);
            }
            m_GuiText.text = string.Format(display, m_CurrentFps);
        }
    }
}
