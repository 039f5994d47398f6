/*
 * Pulls nearby enemy characters toward a moving point for a limited time, then releases them and
 * can fire follow-up skill events. Init sets the caster, pull strength, target limit, speed and
 * lifetime. OnTriggerStay captures qualifying characters into objList and marks them with
 * m_IsGravity. LateUpdate re-reads the current position and issues X and Y force moves toward it
 * for each captured target, while Update counts LifeTime down and destroys the object at zero.
 * OnDestroy clears the targets' flags, cancels force moves on floated targets, runs the caster's
 * events for SkillName, removes damageArea and unregisters from the caster's missile list.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GravityCtr : MonoBehaviour
{
    /// <summary>
    /// Destroyed together with this object in OnDestroy.
    /// </summary>
    public GameObject damageArea;			//伤害检测区域
    private Vector3 StartPosition;           //起始位置
    private int Resistibility;              //抗力
    private CampType casterSide;           //释放者阵营
    private float StartScaleZ = 0.3f;
    private float ForwardDefendRange;           //向前朝向的判定距离
    private float BackwardDefendRange;          //向后朝向的判定距离
    private int MaxNum;                     //最大目标数
    /// <summary>
    /// Filled in OnTriggerStay up to MaxNum entries, and walked by LateUpdate each frame and by
    /// OnDestroy at the end.
    /// </summary>
    private List<GameObject> objList = new List<GameObject>();            //受到引力控制的目标
    private float MoveSpeed = 1;
    private bool CasterForward = true;
    private float LifeTime;
    private GameObject Caster;
    private string SkillName;
    public float CharGravityTime;
    // Use this for initialization
    void Start()
    {
        StartPosition = transform.position;
        StartScaleZ = transform.localScale.z;   //引力所在的碰撞模型的Z缩放值，首先设定为0.3
    }
    /// <summary>
    /// 传递信息到控制器上
    /// </summary>
    /// <param name="resistibility">拉扯力</param>
    public void Init(GameObject caster, int resistibility, Vector3 bindObj, CampType side, int max, float forwardRange, float backwardRange, float speed, bool forward, float time, string skillName, float charGravityTime)
    {
        Caster = caster;
        Resistibility = resistibility;
        gameObject.transform.position = bindObj;
        casterSide = side;
        MaxNum = max;
        ForwardDefendRange = forwardRange;
        BackwardDefendRange = backwardRange;
        MoveSpeed = speed;
        CasterForward = forward;
        LifeTime = time;
        SkillName = skillName;
        CharGravityTime = charGravityTime;
        objList.Clear();
    }

    void Update()
    {
        if (LGame.IsStop)
            return;
        float damageTime = Time.deltaTime;
        GameObject player = LPlayerStatus.GetCurrentPlayer();
        // When the caster is tagged Player and the current player has TimeStop, the frame time is
        // divided by timeScale so the lifetime runs on unscaled time. For example, a deltaTime of
        // 0.002 at timeScale 0.1 counts as 0.02.
        if (Caster != null && Caster.tag == "Player" && player != null && player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
        {
            damageTime /= Time.timeScale;
        }
        LifeTime -= damageTime;             //计算时间
        if (LifeTime <= 0)
            Destroy(gameObject);
    }
    void LateUpdate()
    {
        if (LGame.IsStop || LGame.InStory || LGame.InDrama)
            return;
        // Refreshing the centre each frame lets the pull follow this object as it moves.
        StartPosition = gameObject.transform.position;
        for (int i = 0; i < objList.Count; i++)
        {
            GameObject go = objList[i];
            if (go != null)
            {
                CastTarget(go);
            }
        }
    }
    void CastTarget(GameObject target)
    {
        // A captured target that has become inactive ends the whole effect, not just its own
        // entry.
        if (target == null || !target.activeInHierarchy)
        {
            DestroyObject(gameObject);
            return;
        }
        Vector3 targetPosition = target.transform.position;
        CapsuleCollider targertCol = target.GetComponent<CapsuleCollider>();
        // Adding half the capsule height aims the pull at the body's middle rather than at its
        // base.
        if (targertCol != null)
            targetPosition += new Vector3(0, targertCol.height / 2, 0);
        // Worked case: a centre at x 5 and a target at x 3 give tempDis 2; tempHigh is found the
        // same way from y.
        float tempDis = StartPosition.x - targetPosition.x;         //距离中心点的水平距离(负表示目标在引力左边,正数表示在引力右边)
        float tempHigh = StartPosition.y - targetPosition.y;         //不目标的间隔
        CharCtr charCtr = target.GetComponent<CharCtr>();

        //目标没有朝向
        if (!charCtr.GetCharStateParams().IsCharForword)            //目标没有朝向
        {
            // When the target has no facing, the sign is flipped: tempDis 2 becomes -2, and -2
            // becomes 2.
            if (tempDis < 0)    //在自己左边
                tempDis = Mathf.Abs(tempDis);         //只拉向左边
            else
                tempDis = -Mathf.Abs(tempDis);        //只拉向右边
        }
        if (charCtr != null)
        {
            //执行强制位移
            if (Mathf.Abs(tempDis) >= 0.5f)
                charCtr.SetForceMove(tempDis, MoveSpeed, CharGravityTime, false, CharForceMoveType.X, true);
            
            if (Mathf.Abs(tempHigh) >= 0.5f)
                charCtr.SetForceMove(tempHigh, MoveSpeed, CharGravityTime, false, CharForceMoveType.Y, true);
            // A non-player target that is floating has its current skill ended and the Float
            // animation forced on layer 0 if it is not already playing.
            if (charCtr.gameObject.name != LPlayerStatus.CurrentPlayer &&   //如果目标不是玩家，并且目标被浮空
                charCtr.GetCharStateParams().m_FloatPara > 0 )
            {
                if (!target.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Float")) //为了保险，播放浮空动画
                {
                    target.GetComponent<CharSkillCtr>().OnSkillEnds();
                    target.GetComponent<Animator>().Play("Float", 0);
                }
            }                
        }

    }
    void OnDestroy()
    {
        for (int i = 0; i < objList.Count; i++)
        {
            GameObject go = objList[i];
            if (go == null || !go.activeInHierarchy)
                continue;

            // The gravity flag is cleared only once the target's own m_GravityLastTime has run
            // out; otherwise it stays set.
            if (go.GetComponent<CharCtr>().GetCharStateParams().m_GravityLastTime <= 0)
            {
                go.GetComponent<CharCtr>().GetCharStateParams().m_IsGravity = false;
            }
            if (go.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_FloatPara > 0) //如果被浮空，因为重力相关的强制位移为负无穷大级别所以，其理所应当的结束强制位移
            {
                go.GetComponent<CharCtr>().CancelForceMove(true, true);                    //消除强制位移
            }
        }
        if (Caster != null && !string.IsNullOrEmpty(SkillName))
        {
            // Fetches the caster's events for SkillName with arguments 0 and 1, then runs them in
            // Index order, each one only while the caster's m_EndSkillStatus is false.
            List<SkillEventAnalysisInfo> events = LCharSkillExecutor.GetEvent(Caster.GetComponent<CharCtr>().m_RoleName, SkillName, 0, 1);
            // A null or empty result returns straight away, so the damageArea and missile-list
            // steps below are skipped in that case.
            if (events == null || events.Count == 0)
                return;         //已经没有了，不用释放

            foreach (var e in events.OrderBy(c => c.Index))
            {
                if (!Caster.GetComponent<CharCtr>().GetCharStateParams().m_EndSkillStatus)
                    Event(e, e.BaseOnArea, null, false);
            }
        }
        if (damageArea != null)
        {
            Destroy(damageArea);
        }
        // Unregisters this object from the caster's m_CastedMissileList.
        if (Caster != null && Caster.GetComponent<CharCtr>().m_CastedMissileList.Contains(this.gameObject))
        {
            Caster.GetComponent<CharCtr>().m_CastedMissileList.Remove(gameObject);
        }

    }
    void OnTriggerStay(Collider other)
    {
        if (LGame.IsStop)
            return;

        // Only objects tagged Player or NPC on the Character layer can be captured, and each one
        // only once.
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "NPC")
        {
            if (other.gameObject.layer == (int)ModelLayer.Character && !objList.Contains(other.gameObject))     //如果是角色的身体（非部件）、并且还没有被引力影响
            {
                // m_IsGravity is stored on the target, so a character already held by any gravity
                // object is refused, and a Tolerance above Resistibility resists the pull.
                CharCtr otherChar = other.gameObject.GetComponent<CharCtr>();
                CharInstanceModel otherModel = other.gameObject.GetComponent<CharInstanceModel>();

                //数量最大不足，没有被引力影响，目标抗力不大于自己，目标是敌人，非中立，没有死亡技能
                if (objList.Count < MaxNum && !otherChar.GetCharStateParams().m_IsGravity 
                                           && otherModel.RoleStatus.FightAttribute.Tolerance <= Resistibility
                                           && otherModel.RoleStatus.SideNum != casterSide && otherModel.RoleStatus.SideNum != CampType.NonStandPoint
                                           && string.IsNullOrEmpty(otherChar.GetCharStateParams().m_DeadSkill)
                                           )
                {
                    //如果目标的无敌Buff类型没有无敌状态，或目标是无敌但施法者拥有无敌无效状态
                    if (!otherModel.IsHaveCurrentStatus(StatusFuncType.Invincible) || (otherModel.IsHaveCurrentStatus(StatusFuncType.Invincible) && Caster.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.InvalidInvincible)))
                    {
                        if (otherChar.roleEntity != null && otherChar.roleEntity.Species != SpeciesType.Plant)  //植物不能被吸附
                        {
                            // After capture, the flag is set and m_GravityLastTime ends up equal
                            // to CharGravityTime.
                            objList.Add(other.gameObject);
                            otherChar.GetCharStateParams().m_IsGravity = true;
                            otherChar.GetCharStateParams().m_GravityLastTime = 0;
                            if (otherChar.GetCharStateParams().m_GravityLastTime <= 0)
                            {
                                otherChar.GetCharStateParams().m_GravityLastTime = CharGravityTime;
                            }
                        }
                    }
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (LGame.IsStop)
            return;

        if (other.gameObject.tag == "Player" || other.gameObject.tag == "NPC")
        {
            if (other.gameObject.layer == (int)ModelLayer.Character && objList.Contains(other.gameObject))
            {
              
            }
        }
    }

    /// <summary>
    /// 引力也用事件的方式执行结束事件
    /// </summary>
    /// <param name="paramsinfo"></param>
    /// <param name="isRange"></param>
    private void Event(SkillEventAnalysisInfo paramsinfo, bool isRange, List<SkillEventAnalysisInfo> paramsInfos = null, bool isfollow = true)
    {
        GameObject areaobj = null;
        if (isRange)
        {
            // The area prefab is loaded by name from Prefabs/SkillArea; if it is missing, the
            // failure is logged and the event is dropped.
            areaobj = GameObject.Instantiate(RENNETIXResource.Load("Prefabs/SkillArea/" + paramsinfo.AreaParams.m_AreaName)) as GameObject;
            if (areaobj == null)
            {
                Debug.Log("Can not find SkillArea Object named: " + paramsinfo.AreaParams.m_AreaName);
                return;
            }
        }
        if (isRange)
        {
            Vector3 position = areaobj.transform.position;
            // A following area is parented here and keeps the prefab's position as a local offset.
            // Otherwise that offset is added once to this object's current position and the area
            // stays where it was placed; OnDestroy passes false.
            if (isfollow)
            {
                areaobj.transform.parent = transform;
                areaobj.transform.localPosition = position;
            }
            else
            {
                areaobj.transform.position = this.transform.position + position;
            }
            AreaDetectionCtr areaCtr = areaobj.AddComponent<AreaDetectionCtr>();
            areaCtr.Init(Caster);
            areaCtr.m_LifeTime = paramsinfo.AreaParams.m_LifeTime;
            areaCtr.m_EffCountLimit = paramsinfo.AreaParams.m_LimitEffCount;
            areaCtr.m_EffInterval = paramsinfo.AreaParams.m_EffInterval;
            areaCtr.m_SceneBreakID = paramsinfo.AreaParams.m_SceneBreakParam;
            areaCtr.m_IsDestroyParent = paramsinfo.AreaParams.m_IsDestroyParent;
            areaCtr.m_TriggerCountLimit = paramsinfo.AreaParams.m_TriggerCountLimit;
            // Areas created here always skip the ray check.
            areaCtr.m_NeedRayJudge = false;
            areaCtr.m_IsFriendlyEvent = paramsinfo.AreaParams.m_IsFriendlyEvent;
            areaCtr.m_IsKnockDownEvent = paramsinfo.AreaParams.m_IsKnockDownEvent;
            areaCtr.m_IsContainsSelfByFriendly = paramsinfo.AreaParams.m_IsContainsSelfByFriendly;

            // OnDestroy passes null, so the area receives only this one event.
            if (paramsInfos != null)
            {
                areaCtr.m_FullEventInfoList = paramsInfos;
            }
            else
            {
                areaCtr.m_FullEventInfoList.Add(paramsinfo);
            }
        }
        else
        {
            // A non-range event runs immediately, with this object as its source.
            SkillEventsAct.ExecuteEvent(paramsinfo, null, gameObject, Caster.GetComponent<CharCtr>(), Caster);
        }


    }
}
