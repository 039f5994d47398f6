/***********************
 * 
 * QE技能控制器
 * 
 */

using UnityEngine;
using System.Collections.Generic;

using Assets.Scripts.Model.Logic;
public class QEInfoCtr : MonoBehaviour
{
    /// <summary>
    /// Charge markers in display order. Entries at or above Count are deactivated, and null entries
    /// are skipped.
    /// </summary>
    public List<UISprite> PointList;

    public GameObject UseEffect;
    public GameObject RecoverEffect;

    //最大数量
    private int Count = 3;

    //数量恢复时间
    private float CountDeltTime = 4f;


    /// <summary>
    /// A fixed step of 1/60 per Update call, so timers count frames, not real time. The 4 second
    /// recovery takes 240 frames at any frame rate, and it stays 0 until UpdateCount runs, so
    /// timers do not advance before then.
    /// </summary>
    private float updateDeltaTime;

    //当前数量
    private int m_CurrentCount;

    //使用间隔
    private float UseCoolingTime = 0.65f;


    //============当前时间====================
    private float CurrentCountTime;

    //当前使用闪避时间
    private float CurrentUseCoolingTime;


    //特效时间
    private float EffectTime;

    void Start()
    {
        
    }

    /// <summary>
    /// 参数初始化
    /// </summary>
    /// <param name="Player"></param>
    public void InitInfo(GameObject Player)
    {
        if (Player == null)
        {
            return;
        }


        //特效隐藏
        RecoverEffect.SetActive(false);
        UseEffect.SetActive(false);



        //最大值
        UpdateCount(Player);
        
    }

    void Update()
    {

        //如果游戏暂停或者切换场景中
        if (LGame.IsStop || LMapStatus.InGateChange)
        {
            // While the game is stopped or changing gates, no timer advances and no charge
            // recovers.
            return;
        }

        float oldTime = CurrentCountTime;
        CurrentCountTime -= updateDeltaTime;
        // Timers are clamped at -1 so they never run down without limit, while a value of 0 or
        // below still counts as expired.
        CurrentCountTime = UnityEngine.Mathf.Max(-1, CurrentCountTime);


        CurrentUseCoolingTime -= updateDeltaTime;
        CurrentUseCoolingTime = UnityEngine.Mathf.Max(-1, CurrentUseCoolingTime);


        EffectTime -= updateDeltaTime;
        EffectTime = UnityEngine.Mathf.Max(-1, EffectTime);



        if (EffectTime <= 0)
        {
            RecoverEffect.SetActive(false);
            UseEffect.SetActive(false);
        }


        //数量回复
        if (oldTime > 0 && CurrentCountTime <= 0)
        {
            m_CurrentCount++;
            EffectTime = 1f;


            // The cap keeps the count at or below Count, and the recover effect is placed on
            // marker m_CurrentCount - 1.
            m_CurrentCount = UnityEngine.Mathf.Min(m_CurrentCount, Count);

            //===========================================
            //恢复特效
            //===========================================
            RecoverEffect.transform.position = PointList[m_CurrentCount - 1].transform.position;



            RecoverEffect.SetActive(true);

            SetPointInfo();
            // The timer restarts only while charges are missing. With Count 3 and 1 charge, 2
            // charges return after 240 frames and 3 after 480, and then the timer stays expired.
            if (m_CurrentCount < Count)
            {

                CurrentCountTime = CountDeltTime;
            }
        }
        

    }


    /// <summary>
    /// 更新闪避次数
    /// 因为增加道具效果和地位减少
    /// </summary>
    /// <param name="Player">玩家</param>
    public void UpdateCount(GameObject Player)
    {
        updateDeltaTime = 1f / 60f;
        // The maximum is 3 plus the player's extra charges, and the count refills to that maximum
        // with the recovery timer cleared.
        Count = (3 + Status.GetUseExtraQENum(Player));
        m_CurrentCount = Count;
        CurrentCountTime = 0;
        SetPointInfo();
    }

    /// <summary>
    /// 设置小球信息
    /// </summary>
    private void SetPointInfo()
    {
        for (int i = 0; i < PointList.Count; i++)
        {
            UISprite point = PointList[i];

            if (!point)
            {
                continue;
            }


            // With Count 4 and 2 charges, markers 0 and 1 are drawn, markers 2 and 3 stay active
            // with their sprites disabled, and any later markers are deactivated.
            if (i >= Count)
            {
                //大于总数秘书
                point.gameObject.SetActive(false);
            }
            else
            {
                if (i >= m_CurrentCount)
                {
                    //小于总数大于现有数量
                    point.enabled = false;
                }
                else
                {
                    point.enabled = true;
                }

                point.gameObject.SetActive(true);


            }

        }
    }

    /// <summary>
    /// 使用QE
    /// 
    /// 改变状态
    /// </summary>
    public void UseQE()
    {

        if (RecoverEffect.activeInHierarchy)
        {
            RecoverEffect.SetActive(false);

        }

        if(UseEffect.activeInHierarchy)
        {
            UseEffect.SetActive(false);
        }

        // Needs at least one charge, because the effect is placed at marker m_CurrentCount - 1.
        // IsCanUseQE returning false at zero is what keeps this index valid.
        UseEffect.transform.position = PointList[m_CurrentCount - 1].transform.position;
        UseEffect.SetActive(true);
        EffectTime = 1f;


        m_CurrentCount--;


        // A running recovery timer is not reset, so uses in quick succession do not delay the
        // charge already recovering.
        if (CurrentCountTime <= 0)
        {
            CurrentCountTime = CountDeltTime;
        }


        // Blocks further use for 0.65 seconds, which is about 39 Update calls at the fixed 1/60
        // step.
        CurrentUseCoolingTime = UseCoolingTime;

        SetPointInfo();
    }


    /// <summary>
    /// QE是否可用
    /// </summary>
    /// <returns></returns>
    public bool IsCanUseQE()
    {

        if (CurrentUseCoolingTime > 0)
        {
            return false;
        }


        if (m_CurrentCount == 0)
        {
            return false;
        }

        return true;
    }
}
