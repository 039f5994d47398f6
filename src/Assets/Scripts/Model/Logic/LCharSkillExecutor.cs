/*
 * Turns skill data into per-frame event lists and runs them on a character. A static constructor
 * calls LoadTables once, which groups every skill's model events under a key of character, clip,
 * timing frame and emphasis ID. Executor rebuilds that key for the current frame, moves any
 * HPChange event to the front, and passes each event to the handler registered for its EventType
 * until the character's skill-end flag is set. The handlers either push the Rigidbody, call
 * SkillEventsAct.ExecuteEvent directly, or spawn hit areas with an AreaDetectionCtr, from a pool
 * or by cloning boss parts. GetEvent returns the same cached lists without running them.
 */
using System.Text;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using Assets.Scripts.Model.Logic;

/*============================================
* Created Date: 2015/11/30 5:54:22
* Description: 角色特定技能执行器(主要用于执行自定义的角色改变事件)
* Version: 1.0
* ============================================*/
//See LibrarySpace - WAnimationEventParams Class to see the params pattern.//
namespace Assets.Scripts.Model.Logic
{
    public class LCharSkillExecutor
    {
        private static Dictionary<string, List<SkillEventAnalysisInfo>> AllSkillEventTabls;
        /// <summary>
        /// Maps an event's EventType text to its handler; an event whose type is not one of these
        /// five keys is logged and skipped by Executor.
        /// </summary>
        private static Dictionary<string,Action<CharActionCallBacks,SkillEventAnalysisInfo>> EventTypeTabls;

        /// <summary>
        /// Runs before the first use of the class, so the LBase tables for ESkills, ESkillEmphasis
        /// and EModelEvents must already be readable at that point; an exception thrown here makes
        /// the type unusable for the rest of the run.
        /// </summary>
        static LCharSkillExecutor()
        {
            LoadTables();
        }

        /// <summary>
        /// Just load tables
        /// </summary>
        public static void LoadTables()
        {
            // Both tables are replaced with new dictionaries, so calling LoadTables again rebuilds
            // everything from the current data instead of adding duplicates.
            EventTypeTabls = new Dictionary<string, Action<CharActionCallBacks, SkillEventAnalysisInfo>>();
            EventTypeTabls.Add("AddForce",AddForce);
            EventTypeTabls.Add("SkillEvent",SkillEvent);
            EventTypeTabls.Add("SkillEventBaseOnArea",SkillEventBaseOnArea);
            EventTypeTabls.Add("BossEventBaseOnPart",BossEventBaseOnPart);
            EventTypeTabls.Add("GraspTheCast",SkillEventInGraspTheCast);

            AllSkillEventTabls = new Dictionary<string, List<SkillEventAnalysisInfo>>();

            // Each skill's comma-separated EventID list is registered under emphasis 0, then every
            // ESkillEmphasis row for that skill gets its own variant list under its own ID.
            LBase.ListAllObject<ESkills>().ForEach(s =>
            {
                var eventList = s.EventID.Split(',');

                foreach (var ev in eventList)
                {
                    // Skips empty pieces such as the one produced by a trailing comma ("3,5,"
                    // splits into "3", "5", ""); a non-numeric piece makes int.Parse throw and
                    // ends the whole load.
                    if (string.IsNullOrEmpty(ev))
                    {
                        continue;
                    }

                    AddSkillEvent(s.CharName, s.ClipName, s.ID, 0, int.Parse(ev));
                }

                var emphasis = LBase.ListAllObject<ESkillEmphasis>().Where(c => c.SkillID == s.ID).ToList();

                foreach (var e in emphasis)
                {
                    // Works on a copy of the base list. Remove takes out only the first exact
                    // string match and ignores IDs that are not there, and additions are appended,
                    // so base "3,5" with remove "5" and add "8" yields ["3","8"] under the
                    // emphasis ID.
                    var newEventList = new List<string>(eventList);
                    e.RemoveEventIDs.Split(',').ToList().ForEach(r =>
                    {
                        newEventList.Remove(r);
                    });
                    e.AddEventIDs.Split(',').ToList().ForEach(r =>
                    {
                        newEventList.Add(r);
                    });

                    foreach (var ev in newEventList)
                    {
                        if (string.IsNullOrEmpty(ev))
                        {
                            continue;
                        }
                        AddSkillEvent(s.CharName, s.ClipName, s.ID, e.ID, int.Parse(ev));
                    }
                }
            });
        }

        /// <summary>
        /// Event IDs with no EModelEvents row are dropped silently. The key uses the event's
        /// EventTimingLine, so a skill's events are bucketed by the frame they fire on; an ID
        /// listed twice is added twice and runs twice.
        /// </summary>
        private static void AddSkillEvent(string charName, string actionName, int skillid, int emphasisID, int eventID)
        {
            var ev = LBase.Get<EModelEvents>(eventID);
            if (ev == null)
            {
                return;
            }
            var key = charName + "_" + actionName + "_" + ev.EventTimingLine + "_" + emphasisID;

            if (!AllSkillEventTabls.ContainsKey(key))
            {
                AllSkillEventTabls.Add(key,new List<SkillEventAnalysisInfo>());
            }

            AllSkillEventTabls[key].Add(new SkillEventAnalysisInfo(skillid, ev));
        }

        /// <summary>
        /// 事件取得或触发器4个参数描述:
        /// ParameName表示技能实体事件字段编号(比如说用来取值:11;比如用来做判定or触发器:21)
        /// EventType表示触发器的事件类型(11:AddForce)
        /// EventParams表示出发器的参数个数(1;1;1),数字用分号来分割
        /// ParamVal表示出发器的触发值(Vector(1;0;0),float,interger)数值定义,用分号来分割
        /// 事件触发器描述：
        /// Executor用来触发事件
        /// </summary>
        public static void Executor(CharActionCallBacks charAction,string roleName, string skillName, int emphasisID = 0, int frame = 1)
        {
            // Must match the key format built in AddSkillEvent exactly; frame has to equal the
            // event's EventTimingLine for anything to be found.
            var finalkey = new StringBuilder();
            finalkey.Append(roleName).Append("_").Append(skillName).Append("_").Append(frame).Append("_")
                .Append(emphasisID);
            var key = finalkey.ToString();

            if (!AllSkillEventTabls.ContainsKey(key))
            {
                return;
            }

            List<SkillEventAnalysisInfo> events = AllSkillEventTabls[key];

            // Puts the first HPChange event ahead of the rest: its Index is reset to 0 and every
            // other event's Index is raised by one. Index lives on the cached objects, so the
            // others keep growing on every call, e.g. starting from [A 0, H 0, B 0] the first call
            // gives H 0, A 1, B 1 and the next gives A 2, B 2.
            for (var i = 0; i < events.Count; i++)
            {
                if (events[i].EventName == ParmaEventType.HPChange.ToString())
                {
                    events[i].Index = 0;
                    for (var j = 0; j < events.Count; j++)
                    {
                        if (events[i] != events[j])
                        {
                            events[j].Index++;
                        }
                    }

                    break;
                }
            }

            // OrderBy is stable, so events with equal Index keep the order in which LoadTables
            // added them.
            foreach (var skilleventAnalysisInfo in events.OrderBy(c => c.Index))
            {
                if (!EventTypeTabls.ContainsKey(skilleventAnalysisInfo.EventType))
                {
                    Debug.Log("没有找到事件类型" + skilleventAnalysisInfo.EventType);
                    continue;
                }

                try
                {
                    // Checked before each event, so a handler that sets m_EndSkillStatus stops the
                    // remaining events of this frame; if this check or the handler throws, the
                    // error is logged with the key and the loop moves on to the next event.
                    if (charAction.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_EndSkillStatus)
                    {
                        break;
                    }

                    var eventBeginTime = DateTime.Now;
                    EventTypeTabls[skilleventAnalysisInfo.EventType](charAction, skilleventAnalysisInfo);
                }
                catch (Exception ex)
                {
                    Debug.Log("执行事件出错" + skilleventAnalysisInfo.EventType + "  " + key + " " + skilleventAnalysisInfo.EventName + " " + ex.StackTrace);
                }
            }

        }

        /// <summary>
        /// 处理AddForce
        /// </summary>
        private static void AddForce(CharActionCallBacks charAction, SkillEventAnalysisInfo paramsinfo)
        {
            //param1--forceX
            //param2--foreY
            //param3--forceZ
            //param4--forcePow
            var bCharFacingRight = true;
            // Any exception while reading the Rigidbody, the CharCtr or its facing flag ends the
            // handler before any force is applied.
            Rigidbody rbody = null;
            try
            {
                rbody = charAction.gameObject.GetComponent<Rigidbody>();
                var charCtr = charAction.gameObject.GetComponent<CharCtr>();
                bCharFacingRight = charCtr.GetCharStateParams().IsCharForword;
            }
            catch
            {
                Debug.Log("There's no Rididbody component on item: " + charAction.gameObject.name + " !!");
                return;
            }

            try
            {
                // Parameters are positional: 0 to 2 form the direction vector, 3 is an integer
                // power, 4 a direction word and 5 an optional duration read only when more than
                // five values exist.
                var forceX = paramsinfo.GetEventParams<float>(0);
                var forceY = paramsinfo.GetEventParams<float>(1);
                var forceZ = paramsinfo.GetEventParams<float>(2);
                var forcePow = paramsinfo.GetEventParams<int>(3);
                var forceDir = paramsinfo.GetEventParams<string>(4);
                var forceTime = 0f;
                if (paramsinfo.EventParams.Count > 5)
                {
                    forceTime = paramsinfo.GetEventParams<float>(5);
                }
                Vector3 finalForce = new Vector3(forceX, forceY, forceZ);
                var finalForcePow = forcePow;
                // "Forword" keeps X when facing right and negates it when facing left, "Backword"
                // does the reverse, and "World" or any other word leaves the vector as given; e.g.
                // (5,2,0) with "Forword" while facing left becomes (-5,2,0).
                if (paramsinfo.EventParams.Count > 4 && forceDir == "Forword")
                {
                    if (!bCharFacingRight)
                    {
                        finalForce = new Vector3(-1 * forceX, forceY, forceZ);
                    }
                }
                else if (paramsinfo.EventParams.Count > 4 && forceDir == "Backword")
                {
                    if (bCharFacingRight)
                    {
                        finalForce = new Vector3(-1 * forceX, forceY, forceZ);
                    }
                }
                else if (paramsinfo.EventParams.Count > 4 && forceDir == "World")
                {
                   
                }

                // With six or more parameters the force is also queued on m_UnceasingForceAdding
                // with its power, direction and duration, in addition to the one-off push below.
                if (paramsinfo.EventParams.Count > 5)
                {
                    UnceasingForceInfo ufinfo = new UnceasingForceInfo();
                    ufinfo.ForcePow = forcePow;
                    ufinfo.Dir = finalForce;
                    ufinfo.lasttime = forceTime;
                    ufinfo.Powerobj = charAction.gameObject;
                    charAction.m_UnceasingForceAdding.Add(ufinfo);
                }

                // Cancels any forced move on the CharCtr and zeroes velocity so the impulse starts
                // from rest instead of adding to the current motion.
                charAction.gameObject.GetComponent<CharCtr>().CancelForceMove(true,true);

                rbody.velocity = Vector3.zero;

                // For a Player under TimeStop the power is divided by Time.timeScale and
                // truncated, e.g. 300 at a scale of 0.5 becomes 600, and the character's
                // m_IsEnterTimeStop flag is cleared.
                if (charAction.gameObject.tag == "Player" && charAction.gameObject.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
                {
                    finalForcePow = (int)(finalForcePow / Time.timeScale);
                    charAction.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_IsEnterTimeStop = false;
                }
                
                // Uses Rigidbody.AddForce with its default ForceMode.Force, scaling the direction
                // vector by the integer power.
                rbody.AddForce(finalForce * finalForcePow);
            }
            catch
            {
                Debug.Log("Invalid params in animator event!");
            }
        }

        /// <summary>
        /// 处理SkillEvent
        /// </summary>
        private static void SkillEvent(CharActionCallBacks charAction, SkillEventAnalysisInfo paramsinfo)
        {
            // Objects on layer 10 are ignored by this handler.
            if (charAction.gameObject.layer == 10)
            {
                return;
            }
            if (paramsinfo == null)
            {
                Debug.Log("Faild to analysis params with str");
                return;
            }

            // Events carrying AreaParams are rejected here; they must be typed
            // SkillEventBaseOnArea to be spawned as areas.
            if (paramsinfo.AreaParams != null)
            {
                Debug.Log("This Event:" + paramsinfo.EventName + " need not have a AreaParams: " +
                          paramsinfo.AreaParams.m_AreaName);
                return;
            }

            // No target list is passed; the caster object and its callbacks are given as the
            // source.
            SkillEventsAct.ExecuteEvent(paramsinfo, null, charAction.gameObject, charAction,null);
        }

        /// <summary>
        /// 处理SkillEventBaseOnArea
        /// </summary>
        private static void SkillEventBaseOnArea(CharActionCallBacks charAction, SkillEventAnalysisInfo paramsinfo)
        {
            if (charAction.gameObject.layer == 10)
            {
                return;
            }
            if (paramsinfo == null)
            {
                Debug.Log("Faild to analysis params with str: ");

                return;
            }

            if (paramsinfo.AreaParams == null)
            {
                Debug.Log("There's no AreaParams in EventParams: " + paramsinfo.EventID);
                return;
            }

            // m_ParentNode chooses where areas attach: empty means the character root; "X#Y" finds
            // child X, then creates one area under every descendant named Y; a name without '#'
            // creates one area under every matching child of the root. If X is not found, nothing
            // is created and nothing is logged.
            if (!string.IsNullOrEmpty(paramsinfo.AreaParams.m_ParentNode))
            {
                if (paramsinfo.AreaParams.m_ParentNode.Contains("#"))
                {
                    var para = paramsinfo.AreaParams.m_ParentNode.Split('#');
                    var parent = Utility.FindChild(charAction.transform, para[0]);
                    if (parent != null)
                    {
                        var children = Utility.FindAllChild(parent, para[1]);
                        for (var i = 0; i < children.Count; i++)
                        {
                            CreateArea(charAction, paramsinfo, children[i]);
                        }
                    }
                }
                else
                {
                    var children = Utility.FindAllChild(charAction.gameObject.transform, paramsinfo.AreaParams.m_ParentNode);
                    for (var i = 0; i < children.Count; i++)
                    {
                        CreateArea(charAction, paramsinfo, children[i]);
                    }
                }
            }
            else
            {
                CreateArea(charAction, paramsinfo, charAction.gameObject.transform);
            }
        }

        /// <summary>
        /// Spawns one pooled hit area under parentTransform and configures its AreaDetectionCtr
        /// from the event's AreaParams.
        /// </summary>
        private static void CreateArea(CharActionCallBacks charAction,SkillEventAnalysisInfo paramsinfo,Transform parentTransform)
        {
            var obj = SkillAreaPoolManager.Create(paramsinfo.AreaParams.m_AreaName);


            if (obj == null)
            {
                Debug.Log("Can not find SkillArea Object named: " + paramsinfo.AreaParams.m_AreaName);
                return;
            }
            // The pooled object's position and local rotation are read before reparenting and
            // written back as local values, so its offset becomes relative to the parent, e.g. a
            // position of (1,0,0) places it one unit along the parent's local X axis.
            var touchTempPos = obj.transform.position;
            var touchTempEuler = obj.transform.localEulerAngles;
            obj.transform.parent = parentTransform;
            obj.transform.localPosition = touchTempPos;
            obj.transform.localEulerAngles = touchTempEuler;
            //扩大技能范围
            var imObject = charAction.gameObject.GetComponent<CharInstanceModel>();
            // With ExpandSkillRange active the object is swapped for whatever Status.GetNewAreaObj
            // returns, and the detection component is added to that returned object.
            if (imObject != null && imObject.IsHaveCurrentStatus(StatusFuncType.ExpandSkillRange))
            {
                obj = Status.GetNewAreaObj(obj, imObject);
            }

            // OldEuler keeps the rotation taken before reparenting, and Init receives the caster
            // as the area's owner; the remaining fields are copied one to one from AreaParams.
            var comp = obj.AddComponent<AreaDetectionCtr>();
            comp.OldEuler = touchTempEuler;
            comp.Init(charAction.gameObject);
            comp.m_LifeTime = paramsinfo.AreaParams.m_LifeTime;
            comp.m_EffCountLimit = paramsinfo.AreaParams.m_LimitEffCount;
            comp.m_EffInterval = paramsinfo.AreaParams.m_EffInterval;
            comp.m_SceneBreakID = paramsinfo.AreaParams.m_SceneBreakParam;
            comp.m_TriggerCountLimit = paramsinfo.AreaParams.m_TriggerCountLimit;
            comp.m_IsFriendlyEvent = paramsinfo.AreaParams.m_IsFriendlyEvent;
            comp.m_IsKnockDownEvent = paramsinfo.AreaParams.m_IsKnockDownEvent;
            comp.m_NeedRayJudge = paramsinfo.AreaParams.m_IsNeedRayJudge;
            comp.m_IsContainsSelfByFriendly = paramsinfo.AreaParams.m_IsContainsSelfByFriendly;

            // Mirror handling defaults to off and follows the skill's IsIgnoreMirror when the
            // ESkills row exists.
            comp.m_IsIgnoreMirror = false;
            var skill = LBase.Get<ESkills>(paramsinfo.SkillID);
            if (skill != null)
            {
                comp.m_IsIgnoreMirror = skill.IsIgnoreMirror;
            }
            // Adds the same cached event object stored in AllSkillEventTabls, not a copy.
            comp.m_FullEventInfoList.Add(paramsinfo);

            comp.CreateFromPool = true;
        }

        /// <summary>
        /// Works like SkillEvent but hands ExecuteEvent a one-element target list holding the
        /// CharCtr's GraspTheCastTarget.
        /// </summary>
        private static void SkillEventInGraspTheCast(CharActionCallBacks charAction, SkillEventAnalysisInfo paramsinfo)
        {
            if (charAction.gameObject.layer == 10)
            {
                return;
            }
            if (paramsinfo == null)
            {
                Debug.Log("Faild to analysis params with str");
                return;
            }

            if (paramsinfo.AreaParams != null)
            {
                Debug.Log("This Event:" + paramsinfo.EventName + " need not have a AreaParams: " +
                          paramsinfo.AreaParams.m_AreaName);
                return;
            }

            if (charAction.gameObject.GetComponent<CharCtr>() == null)
            {
                Debug.Log("GraspTheCast must is CharCtr" + paramsinfo.EventID);
                return;
            }
            var gameObjs = new List<GameObject>();
            gameObjs.Add(charAction.gameObject.GetComponent<CharCtr>().GraspTheCastTarget);

            SkillEventsAct.ExecuteEvent(paramsinfo, gameObjs, charAction.gameObject, charAction, null);
        }

        /// <summary>
        /// 处理BossEventBaseOnPart
        /// </summary>
        private static void BossEventBaseOnPart(CharActionCallBacks charAction, SkillEventAnalysisInfo paramsinfo)
        {
            if (charAction.gameObject.layer == 10)
            {
                return;
            }

            // Requires an area-based event with at least one parameter; AreaParams.m_AreaName
            // holds boss part names separated by '#'.
            if (!paramsinfo.BaseOnArea)
            {
                Debug.Log("Invalid Params in BossEventBaseOnPart which with params of: " + paramsinfo.EventID);
                return;
            }

            if (paramsinfo.EventParams.Count < 1)
            {
                Debug.Log("Invalid Params in BossEventBaseOnPart which with params of: " + paramsinfo.EventID);
                return;
            }

            var partObjectNames = paramsinfo.AreaParams.m_AreaName;

            var lifeTime = paramsinfo.AreaParams.m_LifeTime;
            var effCountLimit = paramsinfo.AreaParams.m_LimitEffCount;
            var effInterval = paramsinfo.AreaParams.m_EffInterval;
            var sceneBreakID = paramsinfo.AreaParams.m_SceneBreakParam;
            var pushParma = paramsinfo.GetEventParams<string>(0);

            var parts = partObjectNames.Split('#');

            foreach (var partName in parts)
            {
                GameObject charpart = null;

                // Searches every CharPartCtr under the character for each name; when several parts
                // share a name the last one found wins. A missing name logs and returns, so parts
                // listed after it are skipped while clones already made stay.
                var charparts = charAction.gameObject.GetComponentsInChildren<CharPartCtr>();

                for (var i = 0; i < charparts.Length; i++)
                {
                    if (charparts[i].CharPartEntity == null)
                    {
                        continue;
                    }
                    if (charparts[i].CharPartEntity.Name == partName)
                    {
                        charpart = charparts[i].gameObject;
                    }
                }

                if (charpart == null)
                {
                    Debug.Log("Can not find BossPart: " + partName + "  eventName: " + paramsinfo.EventModelID + "_" +paramsinfo.SkillID);
                    return;
                }

                // The clone goes to layer 9, loses its CharPartCtr (Destroy takes effect at the
                // end of the frame), and is placed under the original's parent with the same world
                // position and local rotation and scale, so it overlaps the part exactly.
                var obj = GameObject.Instantiate(charpart);
                obj.layer = 9;
                if (obj.GetComponent<CharPartCtr>() != null)
                {
                    GameObject.Destroy(obj.GetComponent<CharPartCtr>());
                }
                obj.transform.SetParent(charpart.transform.parent, false);

                obj.transform.position = charpart.transform.position;

                obj.transform.localRotation = charpart.transform.localRotation;
                

                obj.transform.localScale = charpart.transform.localScale;


                var comp = obj.AddComponent<AreaDetectionCtr>();
                comp.OldEuler = charpart.transform.localEulerAngles;
                // The owner passed to Init is the original part's CharObj. Ray judging and
                // CreateFromPool are not set here, so they keep the component's defaults.
                comp.Init(charpart.GetComponent<CharPartCtr>().CharObj);
                comp.m_LifeTime = lifeTime;
                comp.m_EffCountLimit = effCountLimit;
                comp.m_EffInterval = effInterval;
                comp.m_SceneBreakID = sceneBreakID;
                comp.m_TriggerCountLimit = paramsinfo.AreaParams.m_TriggerCountLimit;
                comp.m_IsFriendlyEvent = paramsinfo.AreaParams.m_IsFriendlyEvent;
                comp.m_IsKnockDownEvent = paramsinfo.AreaParams.m_IsKnockDownEvent;
                comp.m_IsContainsSelfByFriendly = paramsinfo.AreaParams.m_IsContainsSelfByFriendly;

                comp.m_IsIgnoreMirror = false;
                var skill = LBase.Get<ESkills>(paramsinfo.SkillID);
                if (skill != null)
                {
                    comp.m_IsIgnoreMirror = skill.IsIgnoreMirror;
                }
                comp.m_FullEventInfoList.Add(paramsinfo);
                
            }
        }

        /// <summary>
        /// 根据技能信息和帧数获得相对应的事件列表
        /// </summary>
        /// <param name="roleName"></param>
        /// <param name="skillName"></param>
        /// <param name="emphasisID"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static List<SkillEventAnalysisInfo> GetEvent(string roleName, string skillName, int emphasisID, int frame)
        {
            // Builds the same key as Executor, returns null rather than an empty list when nothing
            // is registered, and applies the same HPChange reordering.
            string key = roleName + "_" + skillName + "_" + frame + "_" + emphasisID;

            if (!AllSkillEventTabls.ContainsKey(key))
            {
                return null;
            }

            List<SkillEventAnalysisInfo> events = AllSkillEventTabls[key];

            for (var i = 0; i < events.Count; i++)
            {
                if (events[i].EventName == ParmaEventType.HPChange.ToString())
                {
                    events[i].Index = 0;
                    for (var j = 0; j < events.Count; j++)
                    {
                        if (events[i] != events[j])
                        {
                            events[j].Index++;
                        }
                    }

                    break;
                }
            }

            // Returns the cached list itself, unsorted; the caller has to order by Index to get
            // HPChange first, and changes to the list alter the shared table.
            return events;
        }
    }
}
