/*
 * Shows a challenge countdown on a UILabel and opens the loss screen when it runs out. Start and
 * OnEnable both find the label and reset the flags. Because limitTime is decreased in place, a
 * re-enabled object resumes from what is left. Update subtracts frame time and redraws the text.
 * GetTimeInfo sets IsTimeEnd as a side effect, which Update turns into GameOver and deactivation.
 */
using Lemon;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

public class DLCTipCtr : MonoBehaviour
{
    GameObject Grid;

    /// <summary>
    /// Remaining seconds, clamped at zero by Update.
    /// </summary>
    public float limitTime = 1;

    public bool IsOver=false;

    bool IsTimeEnd = false;

    // Use this for initialization
    void Start()
    {
        // The label must sit on the first child of the second child, or GetChild throws.
        Grid = transform.GetChild(1).GetChild(0).gameObject;
        Grid.SetActive(true);
        UpdateTimeInfo();
        IsOver = false;
        IsTimeEnd = false;
    }

    void OnEnable()
    {
        Grid = transform.GetChild(1).GetChild(0).gameObject;
        Grid.SetActive(true);
        UpdateTimeInfo();
        IsOver = false;
        IsTimeEnd = false;
    }


    /// <summary>
    /// 更新倒计时
    /// </summary>
    void UpdateTimeInfo()
    {
        if (LGame.CurrentLanguage == "CH")
        {
            Grid.GetComponent<UILabel>().text = "挑战时间: " + GetTimeInfo();
        }
        else
        {
            Grid.GetComponent<UILabel>().text = "Hora do Desafio: " + GetTimeInfo();
        }
    }


    string GetTimeInfo()
    {

        int h = 0;
        int m = 0;
        int s = 0;
        float remainingSeconds = 0;
        // Hours are split only above 3600, so exactly 3600 shows as 60 minutes. Example: 3725.4
        // gives h=1 and 125.4 left, then m=2 and 5.4 left, shown as "1h2m5s".
        if (limitTime > 3600)
        {
            h = (int)(limitTime / 3600f);
            remainingSeconds = limitTime % 3600;
        }
        else
        {
            remainingSeconds = limitTime;
        }
        if (remainingSeconds > 60)
        {
            m = (int)(remainingSeconds / 60f);
            remainingSeconds = remainingSeconds % 60;
        }
        s = SkillEventsAct.FloatToInt(remainingSeconds);
        // The end test uses the FloatToInt value, while the text truncates with an int cast.
        if (h == 0 && m == 0 && s <= 0)
        {
            IsTimeEnd = true;
        }
        string text = string.Empty;
        if (LGame.CurrentLanguage == "CH")
        {
            if (h > 0)
            {
                text = h + "时" + m + "分" + (int)remainingSeconds + "秒";
            }
            else if (m > 0)
            {
                text = m + "分" + (int)remainingSeconds + "秒";
            }
            else
            {
                text = (int)remainingSeconds + "秒";
            }
        }
        else
        {
            if (h > 0)
            {
                text = h + "h" + m + "m" + (int)remainingSeconds + "s";
            }
            else if (m > 0)
            {
                text = m + "m" + (int)remainingSeconds + "s";
            }
            else
            {
                text = (int)remainingSeconds + "s";
            }
        }
        return text;
    }

    // Update is called once per frame
    void Update()
    {
        limitTime -= Time.deltaTime;
        limitTime = Mathf.Max(0, limitTime);
        this.UpdateTimeInfo();
        // IsOver stops GameOver from running twice.
        if (IsTimeEnd && !IsOver)
        {
            GameOver();
            this.gameObject.SetActive(false);
        }
    }

    void GameOver()
    {
        IsOver = true;
        var blackCtr = GameObject.Find("BlackCtr");
        // With no BlackCtr object present, it fades to black for 1.5 seconds and opens the loss
        // screen in the callback; otherwise it opens the screen at once.
        if(blackCtr==null)
            SkillEventsAct.BlackScreen(1.5f, null, true, true, false, () => { GameOverCtr.OpenGameOver(false); }, true);
        else
            GameOverCtr.OpenGameOver(false);
    }

    void GameSucess()
    {
        var blackCtr = GameObject.Find("BlackCtr");
        if (blackCtr == null)
            SkillEventsAct.BlackScreen(1.5f, null, true, true, false, () => { GameOverCtr.OpenGameOver(true); }, true);
        else
            GameOverCtr.OpenGameOver(true);
    }

}
