/*
 * Accumulates play time each frame unless paused and keeps a formatted "HH:MM:SS" copy in
 * time_return. PauseTimer and ContinueGame toggle the flag and also set Time.timeScale to 0 or 1.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using UnityEngine;

public class PlayTimer : MonoBehaviour
{
    public float time_All;

    public string time_return;

    public bool isPauseTime;

    public bool refsh;

    private void Start()
    {
    }

    private void Update()
    {
        if (isPauseTime == false)
        {
            StartTimer();
        }
    }

    private void GameTime()
    {
        // Seeds the total from the first saved game entry's PlayTime, or 0 when the list is empty.
        List<IMGameTable> IMGameTable = SingletonBase<StatusManager>.Instance.GetGameList();
        if (IMGameTable.Count > 0)
        {
            time_All = IMGameTable[0].PlayTime;
        }
        else
        {
            time_All = 0;
        }
    }

    private void StartTimer()
    {

        time_All += RealTime.deltaTime;
        time_return = GetTime(time_All);

    }

    public void ContinueGame()
    {
        isPauseTime = false;
        Time.timeScale = 1;
    }

    public void PauseTimer()
    {
        isPauseTime = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Example: 3725.4 s gives hour 1 as "01:", minute 125.4/60 truncated to 2 as "02:", and second
    /// 5.4 truncated to 5 as "05", so "01:02:05". Values under 10 get a leading zero; hours above
    /// 99 print all their digits.
    /// </summary>
    public static string GetTime(float time)
    {
        return GetHour(time) + GetMinute(time) + GetSecond(time);
    }

    public static string GetHour(float time)
    {
        int hour = (int)(time / 3600);
        string strH;
        if (hour < 10)
        {
            strH = "0" + hour.ToString() + ":";
        }
        else
            strH = hour.ToString() + ":";
        return strH;
    }

    public static string GetMinute(float time)
    {
        int Minute = (int)((time % 3600) / 60);
        string strM;
        if (Minute < 10)
        {
            strM = "0" + Minute.ToString() + ":";
        }
        else
            strM = Minute.ToString() + ":";
        return strM;
    }

    public static string GetSecond(float time)
    {
        int Second = (int)((time % 3600) % 60);
        string strS;
        if (Second < 10)
        {
            strS = "0" + Second.ToString();
        }
        else
            strS = Second.ToString();
        return strS;
    }
}
