/*
 * Makes an object say a random greeting when the current player enters a horizontal and vertical
 * box around it. Start loads the greetings for GreetingID. Update counts down the playing
 * greeting's duration, then checks distance. isGreeting stays set until the player leaves the
 * horizontal band, so each approach greets once. While the countdown runs, it also blocks a new
 * greeting.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using System.Linq;

public class GreetingTrigger : MonoBehaviour
{
    public int GreetingID;

    List<EGreeting> greetingList = new List<EGreeting>();

    public float TriggerDistanceX = 1;

    public float TriggerDistanceY = 1;
    //对话时间
    float greetTime;
    //判断是否说话
    bool isGreeting;
    //等待结束倒数
    float waitTime;
    GameObject player;
    void Start()
    {
        player = LPlayerStatus.GetCurrentPlayer();
        if (GreetingID != 0)
        {
            greetingList.Clear();
            greetingList = LObjectIndex.ListGreetingByOwnerID(GreetingID);
        }
    }
    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }

        if (player == null)
        {
            return;
        }

        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;

            // Clamping at -1 stops the countdown drifting far below zero; any value at or below
            // zero counts as idle.
            waitTime = Mathf.Max(-1f, waitTime);


            //计算等待剩余时间
            if (waitTime <= 0)
            {
                //说话结束
                FinishGreeting();
            }

        }

        CheckTriggerDistance();

    }

    private void CheckTriggerDistance()
    {
        if (Mathf.Abs(player.transform.position.x - gameObject.transform.position.x) < TriggerDistanceX)
        {//横向检测
            if (waitTime <= 0)
            {
                if (!isGreeting)
                {
                    if (Mathf.Abs(player.transform.position.y - gameObject.transform.position.y) < TriggerDistanceY)
                    {//竖向检测


                        isGreeting = true;

                        TriggerGreeting();
                        // If TriggerGreeting returned early, greetTime keeps its previous value,
                        // which is 0 before any greeting.
                        waitTime = greetTime;

                    }
                }
            }

        }
        else
        {
            // Leaving the horizontal band removes the greeting object and re-arms the trigger for
            // the next approach.
            FinishGreeting();
            isGreeting = false;
        }
    }

    private void FinishGreeting()
    {
        if (isGreeting == true)
        {
            GameObject DialogObj = GameObject.Find("GreetingObject");
            if (DialogObj != null)
            {
                Destroy(DialogObj);
            }
        }

    }
    void TriggerGreeting()
    {
        GameObject sys_dialog = GameObject.Find("DialogBox(Clone)");
        GameObject rpg_dialog = GameObject.Find("DialogCrt(Clone)");
        // No greeting plays while either dialog box is open, and because isGreeting is already
        // set, there is no retry until the player leaves.
        if (sys_dialog != null || rpg_dialog != null)
        {
            return;
        }
        if (greetingList == null || greetingList.Count == 0)
        {
            return;
        }
        int random = Random.Range(0, greetingList.Count);
        EGreeting eGreeting = greetingList[random];
        // A greeting without a sound lasts a default 2 seconds.
        greetTime = 2;
        if (!string.IsNullOrEmpty(eGreeting.Sound))
        {
            greetTime = SoundTime(eGreeting.Sound);
            Sound.SayGreet(eGreeting.Sound, gameObject);
        }
    }


    /// <summary>
    /// Returns the clip length in seconds from SoundClips/Greeting/, or 1 second if the clip cannot
    /// be loaded.
    /// </summary>
    public static float SoundTime(string AudioClip)
    {

        AudioClip clip = Sound.GetAudioClip("SoundClips/Greeting/" + AudioClip);
        if (clip == null)
        {
            return 1f;
        }
        return clip.length;
    }
}
