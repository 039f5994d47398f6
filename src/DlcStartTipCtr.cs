/*
 * Shows a two-stage popup when a DLC level opens. Open pauses the game, fills the level label,
 * replays the info tweens and sets a 2 second countdown, which Update reduces by
 * Utility.GetStandardFrameTime. When the countdown runs out, the info panel gives way to the
 * effect object for 2.5 more seconds. After that the game resumes and the popup hides itself.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

/// <summary>
/// dlc开启弹窗控制
/// </summary>
public class DlcStartTipCtr : MonoBehaviour
{
    public UILabel m_LevelNum;
    public GameObject GoEffect;
    public GameObject LevelInfo;
    private float waitTime = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //DLC引导
        waitTime -= Assets.Scripts.Utility.GetStandardFrameTime();
        if (waitTime <= 0)
        {
            // GoEffect's active state marks the stage: inactive means the info stage just ended,
            // and active means the effect stage did.
            if (GoEffect.activeInHierarchy)
            {
                LGame.Run();
                this.gameObject.SetActive(false);
                //dlc可以使用了，且可以使用的时间有限（指折扣时间）
                if (UIGlobCtr.Instance.IsHaveLimitTime)
                {
                    // The limited-time tip appears only after the popup closes, and only when
                    // UIGlobCtr reports a time limit.
                    UIGlobCtr.Instance.DLCTipObj.SetActive(true);
                }
            }
            else
            {
                LevelInfo.SetActive(false);
                GoEffect.SetActive(true);
                waitTime = 2.5f;
            }
        }
    }

    public void Open()
    {
        LGame.Stop();
        // Only the exact value "CH" selects the Chinese label; any other language gets the other
        // one.
        if (LGame.CurrentLanguage == "CH")
        {
            m_LevelNum.text = "[i]关卡 " + LMapStatus.DlcLevelNum + "[/i]";
        }
        else
        {
            m_LevelNum.text = "[i]Nível " + LMapStatus.DlcLevelNum + "[/i]";
        }
        // Tweens are reset before they are enabled, so each Open replays them from the start
        // instead of leaving them finished.
        m_LevelNum.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        m_LevelNum.gameObject.GetComponent<TweenAlpha>().enabled = true;
        LevelInfo.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
        LevelInfo.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = true;
        LevelInfo.transform.GetChild(0).GetComponent<TweenPosition>().ResetToBeginning();
        LevelInfo.transform.GetChild(0).GetComponent<TweenPosition>().enabled = true;
        LevelInfo.transform.GetChild(1).GetComponent<TweenAlpha>().ResetToBeginning();
        LevelInfo.transform.GetChild(1).GetComponent<TweenAlpha>().enabled = true;
        LevelInfo.transform.GetChild(1).GetComponent<TweenPosition>().ResetToBeginning();
        LevelInfo.transform.GetChild(1).GetComponent<TweenPosition>().enabled = true;
        GoEffect.SetActive(false);
        LevelInfo.SetActive(true);
        waitTime = 2f;
    }

}
