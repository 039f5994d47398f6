/*
 * Draws links from a caster to a list of targets and then evens out their hit points. After Init,
 * Update moves one effect node per target from the caster's spine anchor to that target's, taking
 * connTime seconds. Once every live node has arrived, the caster gains the targets' summed HP
 * divided by the target count plus one, and each live target's HP moves toward that same value.
 * The links then shrink through LighteningScript.lineScale over about connBackTime seconds, after
 * which the component destroys itself and OnDestroy removes the nodes and the anchor. m_TargetObjs
 * and m_ConnNode are matched by index.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;

public class LifeConnectionCtr : MonoBehaviour
{
    private GameObject m_Father;
    private List<GameObject> m_TargetObjs;
    private string EffName;
    /// <summary>
    /// Seconds a link takes to travel from the caster to its target.
    /// </summary>
    private float connTime = 0.5f;
    /// <summary>
    /// Seconds the links take to shrink away after HP is shared. Init replaces this value when it
    /// is given a positive time.
    /// </summary>
    private float connBackTime = 3f;
	//挂载连接效果的节点名称
    private string PointName = "Bip001 Spine2";

    /// <summary>
    /// One link node per target, at the same index as its target in m_TargetObjs.
    /// </summary>
    private List<GameObject> m_ConnNode;
	//施放者的挂载点
    private GameObject OriginNode;

    //记录已经经过的时间
    private float currentConnTime;

    private bool isBack;

    /// <summary>
    /// Update does nothing until Init has set up the nodes and targets.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// connBackTime time to back disappear
    /// </summary>
    private float DeltBack;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (!isInit)
        {
            return;
        }
        if (!this.gameObject.activeSelf)
        {
            Destroy(this);
        }
        currentConnTime += Time.deltaTime;
        bool isTargetDie = true;
        if (!isBack)
        {
            for (int i = 0; i < m_TargetObjs.Count; i++)
            {
                if (m_TargetObjs[i] && m_TargetObjs[i].activeSelf)
                {
                    Vector3 _Pos = Utility.FindChild(m_TargetObjs[i].transform, PointName).position;
                    // Lerp clamps its factor at 1, so with connTime 0.5 a node reaches its target
                    // 0.5 s after Init and then follows it.
                    m_ConnNode[i].transform.position = Vector3.Lerp(OriginNode.transform.position, _Pos, currentConnTime / connTime);
                    // A node still short of its target keeps this phase running. Dead or inactive
                    // targets never hold it back, so if every target is gone the HP step runs at
                    // once.
                    if (Vector3.Distance(m_ConnNode[i].transform.position, _Pos) > 0)
                    {
                        isTargetDie = false;
                    }
                }
                else
                {
                    Destroy(m_ConnNode[i]);
                }
            }
            if (isTargetDie)
            {
                //计算相加的生命值
                int _AddHP = 0;
                int _TargetCount = 0;
                for (int i = 0; i < m_TargetObjs.Count; i++)
                {
                    if (m_TargetObjs[i] && m_TargetObjs[i].activeSelf)
                    {
                        _TargetCount++;
                        _AddHP += m_TargetObjs[i].GetComponent<CharInstanceModel>().RoleStatus.CurHP;
                    }
                }
                // The caster's own HP is not in the sum but counts in the divisor, and the cast
                // truncates. For example, targets with 200 and 700 HP give 900 / 3 = 300, so the
                // caster gains 300, the first target gets +100 and the second gets -400.
                _AddHP = (int)((float)_AddHP / (_TargetCount + 1));
                //先处理父亲身上的生命
                m_Father.GetComponent<CharInstanceModel>().RoleStatus.AddCurHP(_AddHP);
                //触发特效，以及仇恨效果
                SkillEventsAct.HpFace((int)AttackFaceType.Reply, m_Father.transform.position, _AddHP);
                if (!string.IsNullOrEmpty(EffName))
                {
                    Effect.PlayEffectByBindObj(EffName, m_Father, true, false, PointName);
                }
                //处理目标身上的生命值
                for (int i = 0; i < m_TargetObjs.Count; i++)
                {
                    if (m_TargetObjs[i] && m_TargetObjs[i].activeSelf)
                    {
                        // Each target moves to the shared value, so the change is positive for
                        // targets below it and negative for those above it.
                        int _Add = _AddHP - m_TargetObjs[i].GetComponent<CharInstanceModel>().RoleStatus.CurHP;
                        // A change that would leave the target at zero or less is not applied
                        // directly. It is passed to the DeadTagger status only when the target has
                        // that status.
                        if (m_TargetObjs[i].GetComponent<CharInstanceModel>().RoleStatus.GetWillHP(_Add) <= 0)
                        {
                            List<object> _Parame = new List<object>();
                            _Parame.Add(_Add);

                            if (m_TargetObjs[i].GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.DeadTagger))
                            {
                                //如果拥有将死预判状态
                                Status.TriggerStatus(StatusFuncType.DeadTagger, m_TargetObjs[i], m_TargetObjs[i], _Parame);
                            }
                        }
                        else
                        {
                            m_TargetObjs[i].GetComponent<CharInstanceModel>().RoleStatus.AddCurHP(_Add);
                        }
                        if (_Add > 0)
                        {
                            //加玩家加血效果
                            SkillEventsAct.HpFace((int)AttackFaceType.Reply, m_TargetObjs[i].transform.position, _Add);
                        }
                        else
                        {
                            //我方吸血效果
                            SkillEventsAct.HpFace((int)AttackFaceType.DamageHeavy, m_TargetObjs[i].transform.position, _Add);
                        }
                        if (!string.IsNullOrEmpty(EffName))
                        {
                            Effect.PlayEffectByBindObj(EffName, m_TargetObjs[i], true, false, PointName);
                        }
                    }
                }
                // Switching to the return phase with a reset timer makes the HP exchange happen
                // only once.
                isBack = true;
                currentConnTime = 0.0f;
            }
        }
        else
        {
            for (int i = 0; i < m_TargetObjs.Count; i++)
            {
                if (m_TargetObjs[i] && m_TargetObjs[i].activeSelf)
                {
                    m_ConnNode[i].transform.position = Utility.FindChild(m_TargetObjs[i].transform, PointName).position;
                    // Each frame subtracts DeltBack from the link's lineScale while the node stays
                    // on the target's anchor.
                    m_ConnNode[i].GetComponent<LighteningScript>().lineScale -= DeltBack;
                    if (m_ConnNode[i].GetComponent<LighteningScript>().lineScale > 0)
                    {
                        isTargetDie = false;
                    }
                }
                else
                {
                    Destroy(m_ConnNode[i]);
                }
            }
            // When every live link has shrunk to zero or below, or no target is left, the
            // component removes itself and OnDestroy clears the nodes.
            if (isTargetDie)
            {
                Destroy(this);
            }
        }
	}

    void OnDestroy()
    {
        if (m_ConnNode != null)
        {
            for (int i = 0; i < m_ConnNode.Count; i++)
            {
                Destroy(m_ConnNode[i]);
            }
        }
        if (OriginNode)
        {
            Destroy(OriginNode);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="launcher">施放者</param>
    /// <param name="objList">目标者</param>
    public void Init(GameObject launcher, List<GameObject> objList, string effName, float time)
    {
        if (time > 0)
        {
            connBackTime = time;
        }
        EffName = effName;
        m_Father = launcher;
        //构建射击点
        OriginNode = new GameObject();
        OriginNode.name = "OriginNode";
        // The anchor is parented under the caster's named bone so the links start from it as the
        // caster moves.
        OriginNode.transform.parent = Utility.FindChild(launcher.transform, PointName);
        OriginNode.transform.localPosition = Vector3.zero;

        m_ConnNode = new List<GameObject>();
        m_TargetObjs = objList;
        for (int i = 0; i < objList.Count; i++)
        {
            GameObject node = Instantiate(RENNETIXResource.Load("Prefabs/Effects/Bone point/Node")) as GameObject;
            node.transform.position = OriginNode.transform.position;
            // Each node's lightning effect points back to the anchor, and every node starts at the
            // anchor's position.
            node.GetComponent<LighteningScript>().target = OriginNode;
            node.name = "end" + i;
            node.SetActive(true);
            m_ConnNode.Add(node);
        }
        // Assumes objList is not empty and that every node starts with the same lineScale.
        // The per-frame step assumes 60 frames per second, e.g. a scale of 1 over 3 s gives 1/180
        // per frame.
        DeltBack = m_ConnNode[0].GetComponent<LighteningScript>().lineScale / (connBackTime * 60);

        isInit = true;
    }
}
