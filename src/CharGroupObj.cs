/*
 * Plays a character-group story as a frame-indexed timeline while the current player stays within
 * a set distance. SetCharGroup picks the story and derives its lifetime from the record's frame
 * count. Update then advances a clock and fires the events scheduled for each standard frame
 * passed since the last run. A game stop, a missing player, leaving range or passing the lifetime
 * resets the clock, so playback restarts at frame one.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using Assets.Scripts.Model.InstanceModel;

public class CharGroupObj : MonoBehaviour
{
    int m_StoryID;
    float MaxLiftTime;
    float m_EnableDistance = 10;
    int LastFrameExcuted;
    float CurrentLifeTime;
    void Start()
    {
        
    }
    void Update()
    {
        if (LGame.IsStop)
        {
            ClearState();
            return;
        }
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            ClearState();
            return;
        }
        if (Vector3.Distance(transform.position, LPlayerStatus.GetCurrentPlayer().transform.position) > m_EnableDistance)
        {
            ClearState();
            return;
        }
        CurrentLifeTime += Time.deltaTime;
        int startFrame = LastFrameExcuted;
        // If the standard frame time were 0.02 s, then 0.1 s elapsed gives endFrame 5, so frames 1
        // to 5 each run once even when several fall in one Update.
        int endFrame = (int)Mathf.Floor(CurrentLifeTime / Utility.GetStandardFrameTime());
        for (int i = startFrame + 1; i <= endFrame; i++)
        {
            LastFrameExcuted = i;
            ExcuteEvent(i);
        }
        if (CurrentLifeTime > MaxLiftTime)
        {
            ClearState();
        }
    }
    public void SetCharGroup(int storyid,float enableDistance)
    {
        m_StoryID = storyid;
        m_EnableDistance = enableDistance;
        ECharGroup eCharGroup = LBase.Get<ECharGroup>(m_StoryID);
        // With no record, MaxLiftTime stays at its previous value, or 0, which resets the timeline
        // after the first Update.
        if (eCharGroup != null)
        {
            MaxLiftTime = Utility.GetStandardFrameTime() * eCharGroup.MaxLiftFrame;
        }
    }
    void ExcuteEvent(int frame)
    {
        List<ECharGroupEvent> eventList = LObjectIndex.ListCharGroupEventByOwnerIDAndFrame(m_StoryID, frame);
        if (eventList.Count == 0)
        {
            return;
        }
        EventManager.ExcuteAllEvent<ECharGroupEvent>(eventList, gameObject);
    }
    void ClearState()
    {

        CurrentLifeTime = 0;
        LastFrameExcuted = 0;
    }
}
