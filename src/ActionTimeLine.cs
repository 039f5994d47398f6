using Assets.Scripts;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// 动作的时间轴
/// </summary>
public class ActionTimeLine : MonoBehaviour
{

    /// <summary>
    /// 动作的ID
    /// </summary>
    private int m_ActionID;
    /// <summary>
    /// 这个动作的最大存活时间
    /// </summary>
    float MaxLiftTime;
    /// <summary>
    /// 已经经过的帧数，上次经过的帧数
    /// </summary>
    private int LastFrameExcuted = 0;
    /// <summary>
    /// 当前动作存活的时间
    /// </summary>
    float CurrentLifeTime = 0;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, lifetime does not grow, so frames and expiry freeze.
        if (LGame.IsStop)
        {
            return;
        }
        //更新动作的存活时间
        CurrentLifeTime += Time.deltaTime;

        int ExcutedFrame = LastFrameExcuted;

        // With the 1/60 s standard frame time, 0.07 s elapsed gives frame 4.
        int NeedExcuteFrame = (int)Mathf.Floor(CurrentLifeTime / Utility.GetStandardFrameTime());


        //判断这个动作已经经过了几帧了开始走事件
        for (int i = ExcutedFrame + 1; i <= NeedExcuteFrame; i++)
        {
            LastFrameExcuted = i;
            ExcuteEvent(i);
        }

        //到达最大生存时间后销毁自身这个timeLine不挂载任何逻辑
        if (CurrentLifeTime > MaxLiftTime)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 设置动作
    /// </summary>
    /// <param name="actionid">动作ID</param>
    /// <param name="lifeTime">动作播放时间</param>
    public void SetAction(int actionid, float lifeTime)
    {
        m_ActionID = actionid;
        this.MaxLiftTime = lifeTime;
    }

    /// <summary>
    /// 执行某一帧的事件
    /// </summary>
    /// <param name="frame"></param>
    private void ExcuteEvent(int frame)
    {
        var list = LObjectIndex.ListActionEventByOwnerIDAndFrame(m_ActionID, frame);
        if (list.Count == 0)
        {
            return;
        }


        EventManager.ExcuteAllEvent(list, this.gameObject);
    }

    void OnDestroy()
    {

        // Without a gate camera this returns early, so frame 0 events are skipped too.
        if (LWeather.GetGateCamera() == null)
        {
            return;
        }
        GamePlayCameraCtr ctr = LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>();
        if (ctr != null)
        {
            ctr.ClearState();
        }
        // Frame 0 events run only here, on destroy.
        ExcuteEvent(0);


    }
}
