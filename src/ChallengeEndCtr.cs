/*
 * Plays a timed ending in four stages held in Process: Act1, then Act2, then the children of Act3
 * one by one, then Act4, which waits for a key to load StartScenUI. WaitTime counts down by
 * Utility.GetStandardFrameTime each frame and advances stages 1 and 2 when it runs out. Stage 3 is
 * ended by its own per-child timer, IconTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeEndCtr : MonoBehaviour
{
    public GameObject Act1;
    public GameObject Act2;
    public GameObject Act3;
    public GameObject Act4;
    GameObject Icon1;
    GameObject Icon2;
    GameObject Icon3;
    GameObject Icon4;
    GameObject Icon5;

    private float WaitTime = 7;
    private int Process = 1;
    private bool press = false;
    private int iconNum = 0;
    private float IconTime = 15;
    private float fadeTime = 4;
    private float startAlpha = 0;
    // Use this for initialization
    void Start()
    {
     }

    // Update is called once per frame
    void Update()
    {
        WaitTime -= Assets.Scripts.Utility.GetStandardFrameTime();
        if (Process == 3)
        {
            IconTime -= Assets.Scripts.Utility.GetStandardFrameTime();
            if (IconTime <= 0)
            {
                Act3.transform.GetChild(iconNum).gameObject.SetActive(false);
                ++iconNum;
                // Act3 needs five children, each with a UILabel and a TweenAlpha, plus a first
                // child with a TweenScale. After the fifth child, stage 4 begins with a wait of 3.
                if (iconNum < 5)
                {
                    Act3.transform.GetChild(iconNum).GetComponent<TweenAlpha>().ResetToBeginning();
                    Act3.transform.GetChild(iconNum).GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
                    Act3.transform.GetChild(iconNum).gameObject.SetActive(true);
                    IconTime = 15;
                }
                else
                {
                    WaitTime = 3;
                    Process = 4;
                    Act3.SetActive(false);
                    Act4.GetComponent<TweenAlpha>().ResetToBeginning();
                    Act4.SetActive(true);
                }
            }
            else
            {
                // Time spent on the current child is 15 - IconTime. Its label fades in over the
                // first fadeTime (4) and fades out from 11 on, changing alpha by 1/(60 × 4) =
                // 1/240 each frame.
                if (15 - IconTime <= fadeTime)
                {
                    Act3.transform.GetChild(iconNum).GetComponent<UILabel>().alpha += (1f / (60f * fadeTime));
                }
                if (15 - IconTime >= 11)
                {
                    Act3.transform.GetChild(iconNum).GetComponent<UILabel>().alpha -= (1f / (60f * fadeTime));
                }
            }

        }
        if(WaitTime > 0)
            return;

        if (Process == 1)
        {
            WaitTime = 7;
            Process = 2;
            Act1.SetActive(false);
            Act2.GetComponent<TweenAlpha>().ResetToBeginning();
            Act2.SetActive(true);
        }
        else if (Process == 2)
        {
            // 75 is five children times 15 each, the length of stage 3.
            WaitTime = 15*5;
            Process = 3;
            Act2.SetActive(false);
            Act3.SetActive(true);
            iconNum = 0;
            Act3.transform.GetChild(iconNum).gameObject.SetActive(true);
        }
        else if (Process == 4)
        {
            // press stops a held or repeated key from loading the scene a second time.
            if(Input.anyKeyDown && press == false)
            {
                press = true;
                SceneManager.LoadScene("StartScenUI");
            }
        }
    }
}
