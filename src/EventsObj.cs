/*
 * Plays a story's timed events. SetStory sets a lifetime from the story's frame count. Update
 * turns elapsed time into a frame number and fires each new frame's events once. The object
 * destroys itself after its lifetime, and firing frame 0's events on destroy.
 */
using Assets.Scripts;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class EventsObj : MonoBehaviour
{
    private int m_StoryID;
    private float MaxLiftTime;
    private int LastFrameExcuted;
    private float CurrentLifeTime;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        CurrentLifeTime += Time.deltaTime;
        var lastFrameNum = LastFrameExcuted;
        // Example: with a frame time of 0.1 s and 0.35 s elapsed, playFrame is 3; if the last
        // frame run was 1, the loop runs frames 2 and 3 in order, so a slow update skips none.
        var playFrame = (int)Mathf.Floor(CurrentLifeTime / Utility.GetStandardFrameTime());
        for (int i = lastFrameNum + 1; i <= playFrame; i++)
        {
            LastFrameExcuted = i;
            ExcuteEvent(i);
        }
        if (CurrentLifeTime > MaxLiftTime)
        {
            Destroy(gameObject);
        }
    }

    public void SetStory(int storyid)
    {
        m_StoryID = storyid;
        var story = LBase.Get<EStory>(m_StoryID);
        if (story != null)
        {
            // If the story is not found, MaxLiftTime stays 0 and the object is destroyed on its
            // first update.
            MaxLiftTime = Utility.GetStandardFrameTime() * story.MaxLiftFrame;
        }

    }

    void ExcuteEvent(int frame)
    {
        var eventlist = LObjectIndex.ListStoryEventByOwnerIDAndFrame(m_StoryID, frame);
        if (eventlist.Count == 0)
        {
            return;
        }
        EventManager.ExcuteAllEvent(eventlist, gameObject);
    }

    void OnDestroy()
    {
        ExcuteEvent(0);
    }


}
