/*
 * Tracks what stays inside a skill's trigger volume and periodically applies the skill's events to
 * it. OnTriggerStay adds characters, boss parts, breakable items, break objects and layer 14
 * objects to separate lists after side, hit-ability and optional line-of-sight checks, and
 * OnTriggerExit takes most of them out again. Update prunes stale entries, counts down lifetime
 * and interval, picks the targets nearest the caster and hands them to SkillEventsAct. Start
 * destroys the area while m_Father is still null, so Init must set it before the first frame, and
 * every callback does nothing while LGame.IsStop is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Controller;
using DG.Tweening;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using System.Linq;
using Assets.Scripts.Model.Logic;

public class AreaDetectionCtr : MonoBehaviour {
    public GameObject m_Father;
    /// <summary>
    /// Cached by Init and used in every side comparison in OnTriggerStay; while it is null, no
    /// character or boss part is ever added.
    /// </summary>
    private CharCtr m_FatherCharCtr;
    private CharSkillCtr m_FatherSkillCtr;

    private List<GameObject> m_InAreaChar = new List<GameObject>();//保存存在于脚下区域的对象
    /// <summary>
    /// Filled only when m_IsFriendlyEvent is true, by same-side characters and by the owners of
    /// same-side boss parts.
    /// </summary>
    private List<GameObject> m_InAreaFriendlyChar = new List<GameObject>();
    private List<GameObject> m_InAreaBossPart = new List<GameObject>();
    private List<GameObject> m_InAreaItem = new List<GameObject>();
    /// <summary>
    /// Entries stay until the area is gone, because OnTriggerExit does not remove them; each ready
    /// tick calls ExplodeBreak on all of them.
    /// </summary>
    private List<BreakObject> m_InAreaBreakObject = new List<BreakObject>();
    private List<GameObject> m_InAreaDeadBody = new List<GameObject>();
    private int m_CurEffCount = 0;//当前已经产生效果的次数
    public float m_LifeTime;//生存时间，也就是技能的持续时间
    public int m_EffCountLimit;//产生的效果上限，最多造成几次伤害
    /// <summary>
    /// Seconds to wait after a tick that reached at least one target.
    /// </summary>
    public float m_EffInterval;
    /// <summary>
    /// Countdown to the next tick; the 0.02 start delays the first tick by about that many seconds
    /// after spawning.
    /// </summary>
    private float m_LastEffInterval = 0.02f;
    public int m_SceneBreakID = 0;

    private float m_CurrentFrameCount = 0;

    /// <summary>
    /// 伤害区域销毁时是否销毁父物体(技能启动点)
    /// </summary>
    public bool m_IsDestroyParent = false;
    /// <summary>
    /// Chooses the friendly (same side) list over the enemy list for collection, pruning and
    /// targeting.
    /// </summary>
    public bool m_IsFriendlyEvent = false;
    /// <summary>
    /// When true, only targets whose Animator layer 0 state is Knockdown or FloatKnockdownEnd are
    /// kept.
    /// </summary>
    public bool m_IsKnockDownEvent = false;
    public bool m_IsContainsSelfByFriendly = false;//友方范围内是否包含自己
    public bool m_IsIgnoreMirror = false;//是否忽略镜子
    public List<SkillEventAnalysisInfo> m_FullEventInfoList = new List<SkillEventAnalysisInfo>();
    /// <summary>
    /// Shared by the explode path in Update and the shake path in OnTriggerStay, so each
    /// BreakItemCtr is handled at most once per area lifetime.
    /// </summary>
    private List<BreakItemCtr> HaveTriggeredBreakItem = new List<BreakItemCtr>();//已经触发了破坏效果的物体

    /// <summary>
    /// Caps how many of the nearest targets each tick reaches; int.MaxValue passed to Take means no
    /// cap.
    /// </summary>
    public int m_TriggerCountLimit = int.MaxValue; //效果上限
    /// <summary>
    /// When true, enemies are added only after the raycasts in OnTriggerStay find nothing between
    /// the caster and the target.
    /// </summary>
    public bool m_NeedRayJudge = true;
    public Vector3 OldEuler = Vector3.zero;

    /// <summary>
    /// Makes DestoryArea return the object to SkillAreaPoolManager instead of destroying it.
    /// </summary>
    public bool CreateFromPool = false;

    /// <summary>
    /// Copied from the caster's name in Init so the error log in OnTriggerExit can still name it.
    /// </summary>
    public string initName;

    public float LeftLength = 0;
    public float RightLength = 0;
    void Start() {
        if(m_Father == null) {
            DestoryArea();
            return;
        }

        // OldEuler is applied as the local rotation once, at start.
        this.gameObject.transform.localEulerAngles = OldEuler;
    }

    /// <summary>
    /// 更新时需要保证目标依然存在 （和父物体之间的距离）
    /// </summary>
    void Update() {
        // Returning before the countdowns freezes both lifetime and interval during a pause.
        if(LGame.IsStop) {
            return;
        }


        m_CurrentFrameCount++;
        m_LifeTime -= Time.deltaTime;
        m_LastEffInterval -= Time.deltaTime;

        // Entries are gathered first and removed afterwards, because removing inside the index
        // loop would skip the element that follows each removed one.
        ArrayList waitList = new ArrayList();

        if(m_IsFriendlyEvent) {
            for(int i = 0; i < m_InAreaFriendlyChar.Count; i++) {
                if(m_InAreaFriendlyChar[i] == null) {
                    waitList.Add(m_InAreaFriendlyChar[i]);
                }
            }
            for(int i = 0; i < waitList.Count; i++) {
                var chr = waitList[i] as GameObject;
                m_InAreaFriendlyChar.Remove(chr);
            }
        } else {
            for(int i = 0; i < m_InAreaChar.Count; i++) {
                // Unity's overloaded null check catches destroyed objects; enemies whose collider
                // is missing or disabled are dropped as well.
                if(m_InAreaChar[i] == null || m_InAreaChar[i].GetComponent<Collider>() == null || !m_InAreaChar[i].GetComponent<Collider>().enabled) {
                    waitList.Add(m_InAreaChar[i]);
                }
            }
            for(int i = 0; i < waitList.Count; i++) {
                var chr = waitList[i] as GameObject;
                m_InAreaChar.Remove(chr);
            }
        }

        // No return follows, so the rest of this Update still runs in the same frame.
        if(m_LifeTime <= 0) {
            DestoryArea();
        }

        // Once the limit is reached, the area only keeps pruning until its lifetime runs out.
        if(m_CurEffCount >= m_EffCountLimit) {
            return;
        }


        // Items, break objects and layer 14 objects below are also handled only on ready ticks,
        // but they neither consume a count nor reset the interval.
        if(m_LastEffInterval > 0) {
            return;
        }

        // Each item explodes once, pushed away from the caster's position, and the caster's
        // m_IsTouchWall flag is cleared; a failure on one item is caught so the loop goes on.
        if(m_InAreaItem.Count > 0) {
            for(int i = 0; i < m_InAreaItem.Count; i++) {
                var obj = m_InAreaItem[i];
                try {
                    var ctr = obj.GetComponent<BreakItemCtr>();
                    if(HaveTriggeredBreakItem.Contains(ctr)) {
                        continue;
                    }
                    HaveTriggeredBreakItem.Add(ctr);
                    ctr.ExplodeBreak(m_Father.transform.position);
                    if(m_Father.GetComponent<CharCtr>() != null) {
                        m_Father.GetComponent<CharCtr>().GetCharStateParams().m_IsTouchWall = false;
                    }
                } catch { }
            }
        }

        // Unlike items, break objects have no once-only guard and explode on every ready tick.
        if(m_InAreaBreakObject.Count > 0) {
            for(int i = 0; i < m_InAreaBreakObject.Count; i++) {
                m_InAreaBreakObject[i].ExplodeBreak();
            }
        }

        // Reading m_FullEventInfoList[0] requires at least one event; when the status holds for
        // this skill, the target cap is lifted.
        if(Assets.Scripts.Model.Logic.Status.IsInvalidForAllEnemyInArea(m_Father, m_FullEventInfoList[0].SkillID)) {
            m_TriggerCountLimit = int.MaxValue;
        }
        //被击对象筛选
        List<GameObject> realList = new List<GameObject>();
        if(m_IsFriendlyEvent)//加血类
        {
            if(m_InAreaFriendlyChar.Count > 0) {
                // Nearest allies first, cut to the cap.
                realList = m_InAreaFriendlyChar.OrderBy(c => Vector3.Distance(m_Father.transform.position, c.transform.position)).Take(m_TriggerCountLimit).ToList();
            }

            // The caster is appended after the cap, so this list can hold one more than
            // m_TriggerCountLimit.
            if(m_IsContainsSelfByFriendly && !realList.Contains(m_Father)) {
                realList.Add(m_Father);
            }
        } else {
            if(m_InAreaChar.Count > 0) {
                realList = m_InAreaChar.OrderBy(c => Vector3.Distance(m_Father.transform.position, c.transform.position)).Take(m_TriggerCountLimit).ToList();
            }

        }

        if(m_IsKnockDownEvent) {
            // Filtering a copy while looping over realList avoids changing the collection being
            // iterated; every target needs an Animator, or GetComponent<Animator>() here is null.
            List<GameObject> knockedDown = new List<GameObject>();
            knockedDown.AddRange(realList);
            for(int i = 0; i < realList.Count; i++) {
                var animstate = realList[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                if(!animstate.IsName("Knockdown") && !animstate.IsName("FloatKnockdownEnd")) {
                    knockedDown.Remove(realList[i]);
                }
            }
            realList = knockedDown;
        }

        // Destroyed boss parts are dropped here, because OnTriggerExit does not run for them.
        m_InAreaBossPart.RemoveAll(c => c == null);
        bool hasTargets = false;
        if((realList.Count > 0 || m_InAreaBossPart.Count > 0)) {
            List<GameObject> realObjList = new List<GameObject>();
            if(realList.Count > 0) {
                realObjList.AddRange(realList);
            }
            if(m_InAreaBossPart.Count > 0) {
                realObjList.AddRange(m_InAreaBossPart);
            }
            if(realObjList.Count > 0) {
                // Characters and boss parts are sorted and capped again together. Example: cap 2
                // with the caster self-included and allies at 1, 3 and 5 m gives realList = allies
                // at 1 and 3 plus the caster; sorting puts the caster (0 m) first, so Take(2)
                // keeps the caster and the ally at 1 m.
                realObjList = realObjList.OrderBy(c => Vector3.Distance(m_Father.transform.position, c.transform.position)).Take(m_TriggerCountLimit).ToList();

                m_FullEventInfoList.ForEach(e => {
                    // Events are skipped once the caster has ended its skill, but hasTargets is still
                    // set below, so the tick still consumes a count and resets the interval.
                    if(m_Father != null && m_Father.GetComponent<CharCtr>() != null && !m_Father.GetComponent<CharCtr>().GetCharStateParams().m_EndSkillStatus) {
                        SkillEventsAct.ExecuteEvent(e, realObjList, m_Father, this);
                    }
                });
                hasTargets = true;
            }
        }

        // Layer 14 objects are passed to every event on each ready tick, whether or not other
        // targets were found.
        if(m_InAreaDeadBody.Count > 0) {
            m_FullEventInfoList.ForEach(e => SkillEventsAct.DeadBodyExecuteEvent(e, m_Father, m_InAreaDeadBody));
        }
        // A tick without targets leaves m_LastEffInterval at or below zero, so the area tries
        // again on the next frame.
        if(hasTargets) {
            m_CurEffCount++;
            m_LastEffInterval = m_EffInterval;
            // Reaching the limit removes the area early only when m_IsDestroyParent is set;
            // otherwise it waits for m_LifeTime.
            if(m_CurEffCount >= m_EffCountLimit && m_IsDestroyParent == true) {
                DestoryArea();
            }
        }
    }

    /// <summary>
    /// 与产生对象有关，如：英雄，NPC
    /// </summary> 
    /// <param name="Father"></param>
    public void Init(GameObject Father) {
        CharCtr ctr = null;
        CharSkillCtr skillctr = null;
        // A missing component does not throw, because GetComponent returns null and that null is
        // stored. The catch handles a null or destroyed Father and leaves m_Father unset, so Start
        // later destroys the area.
        try {
            ctr = Father.GetComponent<CharCtr>();
            skillctr = Father.GetComponent<CharSkillCtr>();
        } catch {
            if(Father != null) {
                Debug.Log("Can not find CharCtr or CharSkillCtr in GameObject: " + Father.name);
            } else {
                Debug.Log("Can not find CharCtr or CharSkillCtr in GameObject");
            }
            return;
        }

        initName = Father.name;
        m_Father = Father;
        m_FatherCharCtr = ctr;
        m_FatherSkillCtr = skillctr;

    }

    /// <summary>
    /// 触发器的方式
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerStay(Collider other) {

        // Nothing is collected while paused; entries are picked up on the next physics step after
        // the pause ends.
        if(LGame.IsStop) {
            return;
        }


        var layer = other.gameObject.layer;
        var tag = other.gameObject.tag;
        var name = other.gameObject.name;
        // Landing, climbing and character helper triggers are skipped by name, so only real bodies
        // count.
        if(name == "LandingTrigger1" || name == "LandingTrigger2" || name.Contains("ClimbTrigger") || name == "CharColliderTriggerCtr") {//如果是上梯子，下落触发器不进去
            return;
        }
        if(tag == "NPC" || tag == "Player") {
            if(layer == (int)ModelLayer.Character) {
                // Characters lacking either component are logged and ignored.
                if(other.gameObject.GetComponent<CharCtr>() == null || other.gameObject.GetComponent<CharInstanceModel>() == null) {
                    Debug.Log("name :" + other.gameObject.name);
                    return;
                }
                // Slot 1 holds the character this one is grabbing, if any, so a held target is hit
                // along with its holder.
                GameObject[] chrArray = { other.gameObject, null };
                if(other.gameObject.GetComponent<CharCtr>().GraspTheCastTarget != null)
                    chrArray[1] = other.gameObject.GetComponent<CharCtr>().GraspTheCastTarget;

                for(int i = 0; i < chrArray.Length; i++) {
                    if(chrArray[i] == null) {
                        continue;
                    }
                    if(chrArray[i].GetComponent<CharCtr>().roleEntity == null) {
                        continue;
                    }
                    // Enemy skills skip characters whose main body cannot be hit; friendly skills
                    // ignore that flag.
                    if(!m_IsFriendlyEvent && !chrArray[i].GetComponent<CharCtr>().roleEntity.MainBodyCanBeHit) {
                        continue;
                    }
                    if(m_IsFriendlyEvent) {
                        // The caster is never added here; Update adds it through
                        // m_IsContainsSelfByFriendly. Both sides must match and neither may be
                        // NonStandPoint.
                        if(!m_InAreaFriendlyChar.Contains(chrArray[i]) && chrArray[i] != m_Father) {
                            var charModel = chrArray[i].GetComponent<CharInstanceModel>();
                            if(m_FatherCharCtr != null && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>() != null
                                && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum == charModel.RoleStatus.SideNum
                                && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum != CampType.NonStandPoint
                                && charModel.RoleStatus.SideNum != CampType.NonStandPoint) {
                                m_InAreaFriendlyChar.Add(chrArray[i]);
                            }
                        }
                    } else {
                        if(!m_InAreaChar.Contains(chrArray[i]) && chrArray[i] != m_Father) {
                            var charModel = chrArray[i].GetComponent<CharInstanceModel>();
                            // Enemies need a different SideNum, and neither side may be
                            // NonStandPoint.
                            if(m_FatherCharCtr != null && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>() != null && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum != charModel.RoleStatus.SideNum
                                && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum != CampType.NonStandPoint
                                && charModel.RoleStatus.SideNum != CampType.NonStandPoint) {
                                if(!m_NeedRayJudge) {
                                    m_InAreaChar.Add(chrArray[i]);
                                } else {
                                    // The ray runs between collider centres. A rejected target is
                                    // tested again on every physics step while it stays in the
                                    // trigger, but once added it is not tested again.
                                    var startPos = GetColliderMiddle(m_Father);
                                    var endPos = GetColliderMiddle(chrArray[i]);
                                    var direction = Vector3.Normalize((endPos) - (startPos));
                                    float dis = Vector3.Distance(endPos, startPos);
                                    RaycastHit hit;
                                    var ray = new Ray();
                                    ray.origin = startPos;
                                    ray.direction = direction;
                                    bool result = false;
                                    // result becomes true when something blocks the ray: for a
                                    // Player caster a hit on LM_Wall or then LM_Ground, for an NPC
                                    // caster a hit on LM_Ground. m_IsIgnoreMirror skips these
                                    // layer checks.
                                    if(!m_IsIgnoreMirror) {
                                        if(m_Father.tag == "Player") {
                                            result = Physics.Raycast(ray, out hit, dis, 1 << (int)GameLayer.LM_Wall);
                                            if(!result) {
                                                RaycastHit barrierHit;
                                                result = Physics.Raycast(ray, out barrierHit, dis, 1 << (int)GameLayer.LM_Ground);
                                                if(result && barrierHit.collider.gameObject.GetComponent<ObstacleBaseOnSideCtr>() != null
                                                    && barrierHit.collider.gameObject.GetComponent<ObstacleBaseOnSideCtr>().IsMirror()
                                                    && barrierHit.collider.gameObject.GetComponent<ObstacleBaseOnSideCtr>().IsTriggerSkill(m_FullEventInfoList[0].SkillID)) {
                                                    result = true;
                                                }
                                            }
                                        } else if(m_Father.tag == "NPC") {
                                            result = Physics.Raycast(ray, out hit, dis, 1 << (int)GameLayer.LM_Ground);
                                        }
                                    }
                                    if(!result) {
                                        RaycastHit obstacleHit;
                                        // A last raycast with a fixed layer mask must also miss
                                        // before the target is added; DrawLine only draws in the
                                        // Scene view.
                                        result = Physics.Raycast(ray, out obstacleHit, dis, 532481);
                                        Debug.DrawLine(startPos, endPos);
                                        if(!result) {
                                            m_InAreaChar.Add(chrArray[i]);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        // Layer 14 objects other than the caster are queued with no side check.
        if(layer == 14) {
            if(!m_InAreaDeadBody.Contains(other.gameObject) && other.gameObject != m_Father) {
                m_InAreaDeadBody.Add(other.gameObject);
            }
        }
        if(layer == (int)ModelLayer.CharacterPart) {
            CharPartCtr partctr = other.gameObject.GetComponent<CharPartCtr>();
            if(!m_InAreaBossPart.Contains(other.gameObject)) {
                // Parts whose owner is the caster are excluded.
                if((partctr == null && other.gameObject != m_Father && m_Father.layer != (int)ModelLayer.CharacterPart) || (partctr != null && partctr.CharObj != m_Father)) {
                    var charModel = partctr != null ? partctr.CharObj.GetComponent<CharInstanceModel>() : null;
                    if(charModel != null && m_FatherCharCtr != null && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>() != null
                        && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum != CampType.NonStandPoint
                        && charModel.RoleStatus.SideNum != CampType.NonStandPoint) {
                        if(!m_IsFriendlyEvent && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum != charModel.RoleStatus.SideNum) {
                            // Enemy parts are kept only while their CurrentScale is positive. For
                            // a friendly skill, a same-side part adds its owning character to the
                            // friendly list instead of the part itself.
                            if(partctr.CurrentScale>0)
                            m_InAreaBossPart.Add(other.gameObject);
                        } else if(m_IsFriendlyEvent && m_FatherCharCtr.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum == charModel.RoleStatus.SideNum && !m_InAreaFriendlyChar.Contains(partctr.CharObj)) {
                            m_InAreaFriendlyChar.Add(partctr.CharObj);
                        }
                    }

                }
            }

        }

            if(layer == 13) {
                if(other.GetComponent<BreakObject>() != null) {
                    // Break objects are queued only when some event is named BreakObject.
                    if(!m_InAreaBreakObject.Contains(other.GetComponent<BreakObject>()) && m_FullEventInfoList.Any(c => c.EventName == ParmaEventType.BreakObject.ToString())) {
                        m_InAreaBreakObject.Add(other.GetComponent<BreakObject>());
                    }
                }

                // Layer 13 objects without a BreakItemCtr count as platforms and are never queued
                // as items.
                bool isPlatformBreakItem = true; //平台
                if(other.GetComponent<BreakItemCtr>() != null) {
                    isPlatformBreakItem = false;
                }
                if(!m_InAreaItem.Contains(other.gameObject) && !isPlatformBreakItem) {
                    //筛选在关卡破坏范围之内的物体
                    if(m_SceneBreakID != 0) {
                        string itemName = other.gameObject.name;
                        // Example with m_SceneBreakID 5: "BreakItem_3_x" splits into BreakItem, 3,
                        // x and passes because 3 ≤ 5; "BreakItem_7" fails; a name with no
                        // underscore throws on itemInfos[1] and is rejected by the catch.
                        string[] itemInfos = itemName.Split('_');
                        bool isMeetCondition = false;
                        try {
                            int sceneBreakItemRange = int.Parse(itemInfos[1]);
                            if(sceneBreakItemRange <= m_SceneBreakID && itemInfos[0] == "BreakItem") {
                                isMeetCondition = true;
                            }
                        } catch {
                            isMeetCondition = false;
                        }
                        if(isMeetCondition) {
                            m_InAreaItem.Add(other.gameObject);
                        }
                    } else {
                        // With m_SceneBreakID 0, items are never queued; if any event is HPChange,
                        // each item is shaken once instead.
                        if(m_FullEventInfoList.Any(c => c.EventName == ParmaEventType.HPChange.ToString())) {
                            var ctr = other.GetComponent<BreakItemCtr>();
                            if(!HaveTriggeredBreakItem.Contains(ctr)) {
                                HaveTriggeredBreakItem.Add(ctr);
                                ctr.SetShake();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes most of OnTriggerStay; break objects are not removed here.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {

        // Objects leaving during a pause stay in the lists; Update prunes them only if they become
        // destroyed or, for enemies, lose an enabled collider.
        if(LGame.IsStop) {
            return;
        }

            var layer = other.gameObject.layer;
            var tag = other.gameObject.tag;
            var name = other.gameObject.name;
            if (tag == "NPC" || tag == "Player")
            {
                if (layer == (int)ModelLayer.Character)
                {
                    // The grabbed character is removed together with its holder, matching
                    // OnTriggerStay.
                    GameObject[] chrArray = { other.gameObject, null };
                    if(other.gameObject.GetComponent<CharCtr>()!=null&& other.gameObject.GetComponent<CharCtr>().GraspTheCastTarget != null)
                        chrArray[1] = other.gameObject.GetComponent<CharCtr>().GraspTheCastTarget;
                    for (int i = 0; i < chrArray.Length; i++)
                    {
                        if(chrArray[i] == null) {
                            continue;
                        }
                        if (m_IsFriendlyEvent)
                        {
                            if (m_InAreaFriendlyChar.Contains(chrArray[i]) && chrArray[i] != m_Father)
                            {
                                m_InAreaFriendlyChar.Remove(chrArray[i]);
                            }
                        }
                        else
                        {
                            if (m_InAreaChar.Contains(chrArray[i]) && chrArray[i] != m_Father)
                            {
                                m_InAreaChar.Remove(chrArray[i]);
                            }
                        }
                    }
                }
            }

            if (layer == (int)ModelLayer.CharacterPart)
            {
                try {
                    // Parts are kept while the caster itself is on the CharacterPart layer; a
                    // missing caster throws here, and the catch logs the name saved by Init.
                    if (m_InAreaBossPart.Contains(other.gameObject) && m_Father.layer != (int)ModelLayer.CharacterPart)
                    {
                        m_InAreaBossPart.Remove(other.gameObject);
                    }
                }
                catch
                {
                    Debug.Log("error:" + this.name + "  father name:" + initName);
                }
            }

            if (layer == 13)
            {
                // Only the item queue is updated; HaveTriggeredBreakItem keeps the item, so it
                // will not explode again if it re-enters.
                if (m_InAreaItem.Contains(other.gameObject))
                {
                    m_InAreaItem.Remove(other.gameObject);
                }


            }
           
            if(layer == 14) {
                if(m_InAreaDeadBody.Contains(other.gameObject)) {
                    m_InAreaDeadBody.Remove(other.gameObject);
                }
            }
        }

        /// <summary>
        /// Returns the world-space centre of the collider's bounds, or the world origin when there
        /// is no collider.
        /// </summary>
        public static Vector3 GetColliderMiddle(GameObject obj) {
            Collider col = obj.GetComponent<Collider>();
            if(col != null) {
                return col.bounds.center;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// For a target carrying BoosHpCtr, uses the child CharPartCtr whose transform is nearest
        /// the launcher. Example: parts at 4, 2 and 6 m pick the 2 m part, and the centre of that
        /// part's collider is returned.
        /// </summary>
        public static Vector3 GetRealColliderMiddle(GameObject Launcher, GameObject target) {
            GameObject realTarget = target;
            if(target.GetComponent<BoosHpCtr>() != null) {
                CharPartCtr[] charPart = target.GetComponentsInChildren<CharPartCtr>();
                if(charPart.Length > 0) {
                    GameObject posObj = charPart[0].gameObject;
                    float distance = Vector3.Distance(Launcher.transform.position, posObj.transform.position);
                    for(int i = 1; i < charPart.Length; i++) {
                        float distanceTemp = Vector3.Distance(Launcher.transform.position, charPart[i].gameObject.transform.position);
                        if(distanceTemp < distance) {
                            posObj = charPart[i].gameObject;
                            distance = distanceTemp;
                        }
                    }
                    realTarget = posObj;
                }
            }

            Collider col = realTarget.GetComponent<Collider>();
            if(col != null) {
                return col.bounds.center;
            }
            return Vector3.zero;
        }

        public GameObject GetFather() {
            return m_Father;
        }

        /// <summary>
        /// 销毁这个区域，这会删除挂在对象上的所有脚本
        /// </summary>
        public void DestoryArea() {
            // The pool's root object is never destroyed as a parent.
            if(m_IsDestroyParent && transform.parent != null && transform.parent != SkillAreaPoolManager.PoolManagerObject.transform) {
                Destroy(transform.parent.gameObject);
            }
            if(CreateFromPool) {
                SkillAreaPoolManager.Destroy(this.gameObject.transform);
            } else {
                Destroy(gameObject);
            }
        }
    }
