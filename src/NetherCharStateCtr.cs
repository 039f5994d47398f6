/*
 * Gives a character a countdown lifetime. When the countdown reaches zero, the character dies
 * through its DeadTagger status if it has one, and otherwise through CharCtr.CharDead.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;

public class NetherCharStateCtr : MonoBehaviour
{
    //玩家攻击过
    public bool IsPlayerAttack;
    CharInstanceModel model;

    //生存持续时间
    public float m_LifeTime = 10000;
    //出手频率增加
    public float m_AttackPer = 1.0f;
    //受伤事件增加
    public float m_DamagePer = 1.0f;

    // Use this for initialization
    void Start()
    {
        model = gameObject.GetComponent<CharInstanceModel>();
    }

    // Update is called once per frame
    void Update()
    {
        m_LifeTime -= Time.deltaTime;
        if (m_LifeTime <= 0)
        {
            if(model==null)
            {
                // Fetched again here if it is still null when the lifetime runs out.
                model = gameObject.GetComponent<CharInstanceModel>();
            }
            if(model.IsHaveCurrentStatus(StatusFuncType.DeadTagger))
            {
                //拥有死亡检测,灵魂灭亡
                List<object> parameters = new List<object>();
                parameters.Add(-int.MaxValue);
                // The character is passed as both source and target of the DeadTagger trigger.
                Status.TriggerStatus(StatusFuncType.DeadTagger, gameObject, gameObject, parameters);
            }
            else
            {
                //直接死亡
                gameObject.GetComponent<CharCtr>().CharDead(gameObject, Vector3.zero, 0);
            }
        }
    }
}
