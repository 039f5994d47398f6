/*
 * Runs a timed side object under a parent that blocks characters, can remove opposing projectiles,
 * and can act as a mirror that answers player skills. Init stores the settings and samples the
 * caster's facing. Update counts the life time down, destroys the parent at zero, and cleans up
 * after a mirror response once the triggering character leaves two named clips. OnTriggerEnter
 * sorts colliders into characters, character parts, projectiles and skill areas. Mirror hits pass
 * through TriggerEvent, which picks the front or back event by side, and TriggerMirrorEvent, which
 * gates on cooldowns, extends the life time, turns this object and spawns events through Event.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;

public class ObstacleBaseOnSideCtr : MonoBehaviour
{
    /// <summary>
    /// Seconds left before the parent is destroyed; TriggerMirrorEvent adds 2 and the cleanup in
    /// Update takes 2 away again.
    /// </summary>
    public float time = 0;

    /// <summary>
    /// Parent whose GameObjectBase holds the extra life time flag, and which OnDestroy may destroy.
    /// </summary>
    private GameObject m_Father = null;
    private GameObject Caster;
    private int SideLayer;
    private bool isClearMissle = false;
    /// <summary>
    /// Caster's facing, read once in Init and never refreshed, so later turns of the caster do not
    /// change which event or placement is chosen.
    /// </summary>
    private bool m_Forward = false;
    private bool isFollowFather = false;

    private List<GameObject> CharInAreaList=new List<GameObject>();//镜鬼范围内的角色

    private bool m_IsMirror = false;
    private string MirrorFrontTriggerEvent;
    private string MirrorBackTriggerEvent;
    /// <summary>
    /// Skill IDs held as text and tested by substring, so a skill ID of 12 also counts when the
    /// text holds 112.
    /// </summary>
    private string MirrorTriggerSkillIDs;
    private float FrontCoolTime;
    private float BackCoolTime;
    /// <summary>
    /// Cooldowns count down in Update and are clamped at -1; zero or below means ready.
    /// </summary>
    private float currFrontCoolTime;
    private float currBackCoolTime;
    private string DestoryEvent;
    /// <summary>
    /// Area that set off the current mirror response, destroyed by TriggerMirrorEvent.
    /// </summary>
    private GameObject targetArea;
    private bool isDelete = false;
    /// <summary>
    /// isTrigger arms the cleanup in Update, and isDelete keeps that cleanup from running more than
    /// once per response.
    /// </summary>
    private bool isTrigger = false;
    /// <summary>
    /// Character whose skill last set off the mirror; its playing animation decides when cleanup
    /// runs.
    /// </summary>
    private GameObject triggerChar;
    /// <summary>
    /// Objects spawned by Event, ended by the cleanup in Update and by OnDestroy.
    /// </summary>
    public List<GameObject> list = new List<GameObject>(); 
	// Use this for initialization
	void Start ()
    {
        
	}

    /// <summary>
    /// Must run before the mirror can respond, since TriggerEvent, TriggerMirrorEvent and Event
    /// read the caster, facing, IDs and parent stored here.
    /// </summary>
    public void Init(GameObject father,GameObject launcher, float Time, int layer, bool ClearMissle, bool isMirror,string frontEvent,string backEvent,string skillIDs,
        float fCoolTime,float bCoolTime,bool isFollow,string destoryEvent)
    {
        time = Time;
        SideLayer = layer;
        isClearMissle = ClearMissle;
        Caster = launcher;
        // The launcher must carry CharCtr; its facing is sampled only here.
        m_Forward = launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword;
        m_IsMirror = isMirror;
        MirrorBackTriggerEvent = backEvent;
        MirrorFrontTriggerEvent = frontEvent;
        MirrorTriggerSkillIDs  = skillIDs;
        FrontCoolTime = fCoolTime;
        BackCoolTime = bCoolTime;

        m_Father = father;
        isFollowFather = isFollow;
        DestoryEvent = destoryEvent;
    }


    /// <summary>
    /// 是否为镜鬼
    /// </summary>
    /// <returns></returns>
    public bool IsMirror()
    {
        return m_IsMirror;
    }

    public bool IsTriggerSkill(int skillID) 
    {
        return MirrorTriggerSkillIDs.Contains(string.Empty + skillID);
    }


	// Update is called once per frame
	void Update () {

        // While the game is stopped, neither the life time nor the cooldowns advance.
        if (LGame.IsStop) return;

        time -= Time.deltaTime;
        if (time <= 0)
        {
            // Destroying the parent also destroys this child object, so OnDestroy runs next.
            Destroy(this.transform.parent.gameObject);
            return;
        }

        string triggerCharCurrPlayAnim = string.Empty;
        if (triggerChar != null) 
        {
            triggerCharCurrPlayAnim = triggerChar.GetComponent<CharCtr>().GetCurrentPlayingAnimationClip();
        }

        //巡游神技能播放时不消失
        if (isTrigger && triggerCharCurrPlayAnim != "CS_Lachesis_10091" && triggerCharCurrPlayAnim != "CS_Lachesis_10091_End" && !isDelete)
        {
            // Runs once per mirror response, as soon as the triggering character is playing
            // neither named clip, and first ends every spawned area and effect.
            for (int i = 0; i < list.Count; i++)
            {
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
                    if (!list[i].GetComponent<EffectCtr>().IsDestory())
                    {
                        list[i].GetComponent<EffectCtr>().lasttime = 0;
                    }
                }
            }
            // Takes back the 2 seconds TriggerMirrorEvent added: 5 seconds left at the trigger
            // becomes 7, and cleanup at 6 leaves 4.
            time = time - 2;

            // Both cooldowns are cleared so the mirror can respond again at once.
            currBackCoolTime = 0f;
            currFrontCoolTime = 0;

            // Clearing the flag lets the next response extend the life time again.
            m_Father.GetComponent<GameObjectBase>().ExtraLifeTime = 0f;

            isDelete = true;
        }

        currBackCoolTime -= Time.deltaTime;
        // Clamping at -1 stops the values drifting further negative while idle.
        currBackCoolTime = Mathf.Max(-1f,currBackCoolTime);
        currFrontCoolTime -= Time.deltaTime;
        currFrontCoolTime = Mathf.Max(-1f, currFrontCoolTime);
	}


    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.layer == (int)ModelLayer.Character)
        {

            CharInstanceModel charinstancemodel;
            charinstancemodel = coll.GetComponent<CharInstanceModel>();
            // A character collider may lack CharInstanceModel, and then its parent's is used.
            if (charinstancemodel == null) 
            {
                //增加阿贝尔水球检测
                charinstancemodel = coll.transform.parent.gameObject.GetComponent<CharInstanceModel>();
            }
            if (charinstancemodel != null)
            {
                // The parent's collider stops colliding with this character, so characters pass
                // through.
                Physics.IgnoreCollision(transform.parent.gameObject.GetComponent<Collider>(), charinstancemodel.gameObject.GetComponent<Collider>(), true);
                // Only characters whose object name contains the current player's name are
                // recorded, each once.
                if (!CharInAreaList.Contains(charinstancemodel.gameObject) && charinstancemodel.gameObject.name.Contains(LPlayerStatus.CurrentPlayer))
                {
                    CharInAreaList.Add(charinstancemodel.gameObject);
                }
            }  
        }
        //镜鬼忽略角色无敌碰撞
        if (coll.gameObject.layer == (int)ModelLayer.CharacterPart || coll.gameObject.layer == 24)
        {
            CharInstanceModel partOwnerModel = null;
            if (coll.gameObject.layer == 24)
            { 
               // A layer 24 collider is matched by name: the child of its parent named like it
               // without "_Obs" supplies the CharPartCtr.
               var charpart = Assets.Scripts.Utility.FindChild(coll.transform.parent, coll.name.Replace("_Obs", ""));
                if (charpart != null && charpart.GetComponent<CharPartCtr>() != null)
                {
                    partOwnerModel = charpart.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
            }
            else 
            {
                partOwnerModel = coll.gameObject.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
            }
            if (partOwnerModel != null)
            {
                // Parts of a character holding the InvalidMirror status pass through the parent's
                // collider.
                if (partOwnerModel.IsHaveCurrentStatus(StatusFuncType.InvalidMirror))
                {
                    Physics.IgnoreCollision(transform.parent.gameObject.GetComponent<Collider>(), coll, true);
                }
            }
        }


        if (isClearMissle)
        {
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

                // Because && binds before ||, a ground object removes projectiles whose caster is
                // not tagged "Player", and a wall object removes those whose caster is not tagged
                // "NPC".
                if (gameObject.layer == (int)GameLayer.LM_Ground && Obj.GetComponent<GameObjectBase>().SkillCaster.tag != "Player" ||
                    gameObject.layer == (int)GameLayer.LM_Wall && Obj.GetComponent<GameObjectBase>().SkillCaster.tag != "NPC")
                {
                    // Boomerang and mirror-ignoring projectiles are kept.
                    if (!Obj.GetComponent<GameObjectBase>().GetMissleInfo().IsBoomerang && !Obj.GetComponent<GameObjectBase>().GetMissleInfo().IsIgnoreMirror)
                    {
                        Destroy(Obj);
                    }

                }
            }
        }
            
        if (m_IsMirror)
        {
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
                // Only a ground-layer mirror answers projectiles, and only those cast by a
                // "Player"-tagged caster; the projectile itself stays.
                if (gameObject.layer == (int)GameLayer.LM_Ground && Obj.GetComponent<GameObjectBase>().SkillCaster.tag == "Player")
                {
                    TriggerEvent(Obj.GetComponent<GameObjectBase>().CastedSkillID, Obj.GetComponent<GameObjectBase>().SkillCaster);
                }
            }

            // Skill areas on layer 9 are handled unless their name contains either excluded
            // string.
            if (coll.gameObject.layer == 9 && !coll.gameObject.name.Contains("Lachesis10091_B") && !coll.gameObject.name.Contains("Lachesis10091_1"))
            {
                try
                {
                    // Needs at least one event entry, a ground-layer mirror and an area owner
                    // tagged "Player"; a missing AreaDetectionCtr or owner throws, and the catch
                    // logs the collider name.
                    if (coll.gameObject.GetComponent<AreaDetectionCtr>().m_FullEventInfoList.Count>0 && gameObject.layer == (int)GameLayer.LM_Ground && coll.gameObject.GetComponent<AreaDetectionCtr>().m_Father.tag == "Player")
                    {
                        CharCtr Object = coll.gameObject.GetComponent<AreaDetectionCtr>().m_Father.GetComponent<CharCtr>();
                        if (Object == null)
                        {
                            return;
                        }
                        Vector3 Position = coll.gameObject.GetComponent<AreaDetectionCtr>().transform.parent.position;
                        // The area's parent x is tested against a band 0.4 either side of this
                        // object. With this at x = 10, an area at 10.5 is refused when the owner's
                        // IsCharForword is true, one at 9.5 when it is false, and 9.6 to 10.4
                        // always passes.
                        float min = gameObject.transform.position.x - 0.4f;
                        float max = gameObject.transform.position.x + 0.4f;
                        if (Position.x > max && Object.GetCharStateParams().IsCharForword)
                        {
                            return;
                        }
                        else if (Position.x < min && !Object.GetCharStateParams().IsCharForword)
                        {
                            return;
                        }
                        // Stored so TriggerMirrorEvent can destroy the area that set it off.
                        targetArea = coll.gameObject;
                        TriggerEvent(coll.gameObject.GetComponent<AreaDetectionCtr>().m_FullEventInfoList[0].SkillID, Object.gameObject);
                    }
                }
                catch
                {
                    UnityEngine.Debug.Log("  name=" + coll.name);
                }
             
            }

        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.layer == (int)ModelLayer.Character)
        {
            CharInstanceModel charinstancemodel;
            charinstancemodel = coll.GetComponent<CharInstanceModel>();
            if (charinstancemodel == null)
            {
                //增加阿贝尔水球检测
                charinstancemodel = coll.transform.parent.gameObject.GetComponent<CharInstanceModel>();
            }
            if (charinstancemodel != null)
            {
                if (CharInAreaList.Contains(charinstancemodel.gameObject))
                {
                    CharInAreaList.Remove(charinstancemodel.gameObject);
                }
            }
        }
    }
	   
    public void TriggerEvent(int skillID,GameObject launcher) 
    {
        // Only a ground-layer object with a non-empty ID list answers, and only for listed skills.
        if (SideLayer == (int)GameLayer.LM_Ground && !string.IsNullOrEmpty(MirrorTriggerSkillIDs) && MirrorTriggerSkillIDs.Contains(string.Empty + skillID))
        {

            if (launcher == null)
            {
                return;
            }
            // dis is positive when the launcher is left of the parent. With the parent at x = 5
            // and the launcher at x = 3, dis is 2, so the back event fires when m_Forward is true
            // and the front event when it is false; a launcher level with or right of the parent
            // flips this.
            float dis = this.transform.parent.position.x - launcher.transform.position.x;
            if (dis > 0)
            {
                if (m_Forward)
                {

                    TriggerMirrorEvent(launcher, MirrorBackTriggerEvent);
                }
                else
                {
                    TriggerMirrorEvent(launcher,MirrorFrontTriggerEvent);
                }

            }
            else
            {
                if (m_Forward)
                {
                    TriggerMirrorEvent(launcher, MirrorFrontTriggerEvent);
                }
                else
                {
                    TriggerMirrorEvent(launcher, MirrorBackTriggerEvent);
                }
            }
        }
    }

    private void TriggerMirrorEvent(GameObject Launcher,string eventName)
    {
        // Both cooldowns must be ready whichever event is chosen, so either one running blocks
        // both.
        if ((eventName == MirrorBackTriggerEvent && currBackCoolTime <= 0 && currFrontCoolTime <= 0) ||
            (eventName == MirrorFrontTriggerEvent && currFrontCoolTime <= 0 && currBackCoolTime <= 0))
        {
            // Only the area path in OnTriggerEnter sets targetArea, so a projectile-driven trigger
            // reaching this point has no area to read and skips this step.
            if (targetArea != null)
            {
                GameObject lancher = targetArea.GetComponent<AreaDetectionCtr>().m_Father;
                targetArea.GetComponent<AreaDetectionCtr>().DestoryArea();
                targetArea = null;
            }

            // The life time grows by 2 only while ExtraLifeTime is zero, and cleanup in Update
            // resets it, so repeated responses before cleanup add nothing.
            if (m_Father.GetComponent<GameObjectBase>() != null)
            {
                if (m_Father.GetComponent<GameObjectBase>().ExtraLifeTime == 0)
                {
                    time = time + 2;
                    m_Father.GetComponent<GameObjectBase>().ExtraLifeTime = 2;
                }
            }
            
            triggerChar = Launcher;
            bool isMirrorEvent = false;

            if (eventName == MirrorFrontTriggerEvent)
            {
                isMirrorEvent = true;
            }

            // Front and back events turn this object to opposite Y rotations, and m_Forward swaps
            // which one gets 180 degrees.
            if (isMirrorEvent)
            {
                if (m_Forward)
                {
                    this.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
                else
                {
                    this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
            }
            else
            {
                if (m_Forward)
                {
                    this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                else
                {
                    this.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
            }

            if (!string.IsNullOrEmpty(eventName))
            {
                // Events are looked up under the launcher's role name, while spawned areas still
                // belong to Caster.
                var eventsInfo = LCharSkillExecutor.GetEvent(Launcher.GetComponent<CharCtr>().m_RoleName, eventName, 0, 1);
                if (eventsInfo == null || eventsInfo.Count == 0)
                {
                    // Returning here keeps the life time extension and rotation but starts no
                    // cooldown and arms no cleanup.
                    return;
                }

                foreach (var paramsinfo in eventsInfo)
                {
                    Event(paramsinfo, paramsinfo.BaseOnArea, isMirrorEvent, null, false, true);
                }

                // Only the cooldown of the event just fired is set, yet the check above still lets
                // it block the other event.
                if (eventName == MirrorBackTriggerEvent)
                {
                    currBackCoolTime = BackCoolTime;
                }
                else
                {
                    currFrontCoolTime = FrontCoolTime;
                }
                isTrigger = true;
                isDelete = false;
            }
        }
    }

    /// <summary>
    /// forward carries whether the front event fired, and isMirrorEvent selects the side placement
    /// below.
    /// </summary>
    private void Event(SkillEventAnalysisInfo paramsinfo, bool isRange, bool forward, List<SkillEventAnalysisInfo> paramsInfos = null, bool isfollow = true, bool isMirrorEvent = false)
    {
        GameObject go = null;
        if (isRange)
        {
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
                go.transform.SetParent(transform);
                go.transform.localPosition = pos;
            }
            else
            {
                if (isMirrorEvent)
                {
                    Vector3 scale = go.transform.localScale;

                    // A mirror area is shifted by half its prefab's x scale. With this object at x
                    // = 4 and a scale of 3 the offset is 1.5: a front event with m_Forward true
                    // puts the area at 2.5, a back event at 5.5, and m_Forward false swaps the
                    // two.
                    float offset = scale.x / 2;

                    if (forward)
                    {
                        if (m_Forward)
                        {
                            go.transform.position = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);
                        }
                        else
                        {
                            go.transform.position = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
                        }
                    }
                    else
                    {
                        if (m_Forward)
                        {
                            go.transform.position = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
                        }
                        else
                        {
                            go.transform.position = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);
                        }
                    }
                }
                else
                {
                    // Non-mirror areas, such as those from the destroy event, sit on this object.
                    go.transform.position = this.transform.position;
                }
            }
            if (Caster.name.Contains("_Caster"))
            {
                // A caster whose name contains "_Caster" must carry LifeTimeCtr, and its life time
                // is raised to at least the area's.
                Caster.GetComponent<LifeTimeCtr>().m_LifeTime = Mathf.Max(paramsinfo.AreaParams.m_LifeTime, Caster.GetComponent<LifeTimeCtr>().m_LifeTime);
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

            if (paramsInfos != null)
            {
                ctr.m_FullEventInfoList = paramsInfos;
            }
            else 
            {
                ctr.m_FullEventInfoList.Add(paramsinfo);
            }


            // Tracked so the cleanup in Update and OnDestroy can end it.
            list.Add(go);
        }
        else
        {
            // Events without an area run directly through SkillEventsAct, with this object passed
            // alongside the caster.
            SkillEventsAct.ExecuteEvent(paramsinfo, null, this.gameObject, Caster.GetComponent<CharCtr>(), Caster);
        }
    }


    void OnDestroy()
    {
        // The destroy event runs before the tracked areas are cleared. Areas it spawns are added
        // to the list but are not removed in the same pass.
        int trackedCount = list.Count;
        if (!string.IsNullOrEmpty(DestoryEvent))
        {
            try
            {
                // Uses the caster's role name; any exception here is logged with the event and
                // caster names.
                var eventsInfo = LCharSkillExecutor.GetEvent(Caster.GetComponent<CharCtr>().m_RoleName, DestoryEvent, 0, 1);
                if (eventsInfo == null || eventsInfo.Count == 0)
                {
                    // This return leaves OnDestroy, so the area cleanup and parent destruction
                    // below are skipped when the destroy event has no entries.
                    return;
                }

                foreach (var paramsinfo in eventsInfo)
                {
                    // Areas from the destroy event are placed on this object rather than shifted
                    // to a side.
                    Event(paramsinfo, paramsinfo.BaseOnArea, false, null, false);
                }
            }
            catch
            {
                UnityEngine.Debug.Log("Mirror 销毁事件出错：" + DestoryEvent + "   发起人：" + Caster.name);
            }
        }
        for (int i = 0; i < trackedCount; i++)
        {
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
                if (!list[i].GetComponent<EffectCtr>().IsDestory())
                {
                    list[i].GetComponent<EffectCtr>().lasttime = 0;
                }
            }
        }

        // With isFollow set, the parent is destroyed along with this object unless it carries
        // CharCtr.
        if (isFollowFather)
        {
            if (m_Father.GetComponent<CharCtr>() == null)
            {
                Destroy(m_Father);
            }
        }
    }

}
