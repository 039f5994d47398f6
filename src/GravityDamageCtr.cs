/*
 * Fires configured damage events for a caster whenever a projectile or skill area touches this
 * object. Init parses a table from skill ID to event name and stores the caster. OnTriggerEnter
 * reads the skill ID from whatever entered and passes it to TriggerEvent. TriggerEvent looks up
 * the event name, and TriggerDamageEvent and Event then either run each event directly or spawn a
 * configured skill area. Spawned areas are kept in list so OnDestroy can end them. Init must run
 * before any trigger, or the table is empty and nothing fires.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using System;

public class GravityDamageCtr : MonoBehaviour
{

    public GameObject Caster;

    /// <summary>
    /// Objects spawned by Event; OnDestroy ends each one that is still alive.
    /// </summary>
    public List<GameObject> list = new List<GameObject>();

    /// <summary>
    /// Maps a skill ID to the event name fired when that skill's projectile or area touches this
    /// object.
    /// </summary>
    private Dictionary<int, string> skillDamageInfoList = new Dictionary<int, string>();

    // Use this for initialization
    void Start()
    {

    }

    public void Init(string skillInfo, GameObject launcher)
    {
        if (!string.IsNullOrEmpty(skillInfo))
        {
            // Entries are split on '|' and each holds an ID and an event name joined by '#', so
            // "101#Boom|102#Pull" yields 101 to "Boom" and 102 to "Pull". A non-numeric ID, an
            // entry without '#', or an ID already in the table makes this throw.
            string[] array = skillInfo.Split('|');

            foreach (var skillinfo in array)
            {
                string[] values = skillinfo.Split('#');

                skillDamageInfoList.Add(int.Parse(values[0]), values[1]);
            }
        }

        Caster = launcher;
    }

    void OnTriggerEnter(Collider coll)
    {
        // The collider either carries GameObjectBase itself or is a child trigger whose parent
        // carries it, and in the second case the parent is used.
        if (coll.gameObject.GetComponent<GameObjectBase>() != null || coll.gameObject.GetComponent<CollisionDestroyTrigger>() != null)
        {
            GameObject Obj = null;
            if (coll.gameObject.GetComponent<GameObjectBase>() != null)
            {
                Obj = coll.gameObject;
            }
            else if (coll.gameObject.GetComponent<CollisionDestroyTrigger>() != null)
            {
                Obj = coll.transform.parent.gameObject;
            }
            TriggerEvent(Obj.GetComponent<GameObjectBase>().CastedSkillID);
        }

        // One collider can pass both checks and fire two events; for an area on layer 9 only the
        // skill ID of its first event entry is used.
        if (coll.gameObject.layer == 9)
        {
            if (coll.gameObject.GetComponent<AreaDetectionCtr>() != null && coll.gameObject.GetComponent<AreaDetectionCtr>().m_FullEventInfoList.Count > 0)
            {
                TriggerEvent(coll.gameObject.GetComponent<AreaDetectionCtr>().m_FullEventInfoList[0].SkillID);
            }
        }
    }

    public void TriggerEvent(int skillID)
    {
        // Unmapped skill IDs are ignored, and a destroyed caster also stops the event because its
        // role name is read below.
        if (skillDamageInfoList.ContainsKey(skillID))
        {
            if (Caster == null)
            {
                return;
            }
            TriggerDamageEvent(skillDamageInfoList[skillID]);
        }
    }

    private void TriggerDamageEvent(string eventName)
    {
        if (!string.IsNullOrEmpty(eventName))
        {
            var eventsInfo = LCharSkillExecutor.GetEvent(Caster.GetComponent<CharCtr>().m_RoleName, eventName, 0, 1);
            if (eventsInfo == null || eventsInfo.Count == 0)
            {
                return;
            }

            foreach (var paramsinfo in eventsInfo)
            {
                // Passing isfollow false places a spawned area at this object's position without
                // parenting it here.
                Event(paramsinfo, paramsinfo.BaseOnArea, null, false);
            }
        }
    }

    private void Event(SkillEventAnalysisInfo paramsinfo, bool isRange, List<SkillEventAnalysisInfo> paramsInfos = null, bool isfollow = true)
    {
        GameObject go = null;
        if (isRange)
        {
            // The prefab is loaded by area name; when it is missing, the name is logged and the
            // event is dropped.
            go = Instantiate(RENNETIXResource.Load("Prefabs/SkillArea/" + paramsinfo.AreaParams.m_AreaName)) as GameObject;

            if (go == null)
            {
                UnityEngine.Debug.Log("Can not find SkillArea Object named: " + paramsinfo.AreaParams.m_AreaName);
                return;
            }
        }

        if (isRange)
        {
            Vector3 pos = go.transform.position;

            if (isfollow)
            {
                // A following area becomes a child and keeps the prefab's own position as its
                // local offset from this object.
                go.transform.SetParent(transform);
                go.transform.localPosition = pos;
            }
            else
            {
                go.transform.position = this.transform.position;
            }

            AreaDetectionCtr ctr = go.AddComponent<AreaDetectionCtr>();
            ctr.Init(Caster);
            ctr.m_LifeTime = paramsinfo.AreaParams.m_LifeTime;
            ctr.m_EffCountLimit = paramsinfo.AreaParams.m_LimitEffCount;
            ctr.m_EffInterval = paramsinfo.AreaParams.m_EffInterval;
            ctr.m_SceneBreakID = paramsinfo.AreaParams.m_SceneBreakParam;
            ctr.m_IsDestroyParent = paramsinfo.AreaParams.m_IsDestroyParent;
            ctr.m_TriggerCountLimit = paramsinfo.AreaParams.m_TriggerCountLimit;
            ctr.m_NeedRayJudge = false;
            ctr.m_IsFriendlyEvent = paramsinfo.AreaParams.m_IsFriendlyEvent;
            ctr.m_IsKnockDownEvent = paramsinfo.AreaParams.m_IsKnockDownEvent;
            ctr.m_IsContainsSelfByFriendly = paramsinfo.AreaParams.m_IsContainsSelfByFriendly;

            // A shared list passed in becomes the area's event list, otherwise the area gets a
            // single entry; TriggerDamageEvent passes null.
            if (paramsInfos != null)
            {
                ctr.m_FullEventInfoList = paramsInfos;
            }
            else
            {
                ctr.m_FullEventInfoList.Add(paramsinfo);
            }

            list.Add(go);
        }
        else
        {
            SkillEventsAct.ExecuteEvent(paramsinfo, null, this.gameObject, Caster.GetComponent<CharCtr>(), Caster);
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Entries already destroyed elsewhere compare equal to null and are skipped.
            if (list[i] == null)
            {
                continue;
            }
            if (list[i].GetComponent<AreaDetectionCtr>() != null)
            {
                list[i].GetComponent<AreaDetectionCtr>().DestoryArea();
            }
            else if (list[i].GetComponent<EffectCtr>() != null)
            {
                // Effects that are not already ending get lasttime set to zero.
                if (!list[i].GetComponent<EffectCtr>().IsDestory())
                {
                    list[i].GetComponent<EffectCtr>().lasttime = 0;
                }
            }
        }
    }
}
