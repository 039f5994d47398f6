/*
 * Shows screen-space hint icons over nearby interactive objects in the current level: climbable
 * and hang objects, doors and switches, treasures, props, save points and several kinds of NPC.
 * SetCurrentGateObj, run from Start, caches the cameras, the player, the UI root and the current
 * gate controller's object roots and lists, and collects existing "_Tip" objects under the UI root
 * into pools. Each frame Update hides stray tips and hides everything while any UI panel is open;
 * otherwise it runs CheckScreenObj and CheckNPCObj, which fill per-category in-range lists by
 * distance and trigger rules. Each pair of object list and tip list then goes through CheckObj,
 * which grows a pool of tip icons, projects each object to the screen and places its tip, using
 * raycasts to hide ladder and interaction tips whose view is blocked. Update then opens or closes
 * the shared interaction prompt.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Assets.Scripts;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model;

/// <summary>
/// 屏幕可交互对象显示提示
///
/// </summary>
public class CheckObjectTip : MonoBehaviour
{
    /// <summary>
    /// Player object from LPlayerStatus; distance tests and raycasts read its position, and the
    /// ladder and interaction paths need it to carry a CapsuleCollider and a CharCtr.
    /// </summary>
    private GameObject Player;
    /// <summary>
    /// Camera whose WorldToScreenPoint turns object positions into the pixel coordinates that
    /// CheckObj tests and places.
    /// </summary>
    private GameObject MainCamera;
    /// <summary>
    /// UI摄像机
    /// </summary>
    private GameObject UICamera;
    /// <summary>
    /// UI根节点
    /// </summary>
    private GameObject UIRoot;

    /// <summary>
    /// Its UIList count decides whether tips are shown at all: any entry makes Update hide every
    /// tip and skip detection for the frame.
    /// </summary>
    private UIGlobCtr UICtr;

    /// <summary>
    /// 当前场景已存在的场景物体
    /// </summary>
    public List<GameObject> m_InAreaPropObjs = new List<GameObject>();

    /// <summary>
    /// 当前场景的门控制器
    /// </summary>
    private GateController gateController;

    /// <summary>
    /// 处于屏幕区域内的场景物体
    /// </summary>
    private List<GameObject> m_InAreaClimbObjs = new List<GameObject>();
    /// <summary>
    /// Objects on layer 19 within objectCheckRadius, shown with the "holdEdge" sprite.
    /// </summary>
    private List<GameObject> m_InAreaHoldingEdgeObjs = new List<GameObject>();
    /// <summary>
    /// Doors and switches within npcCheckRadius that passed the DoorObj step check and
    /// IsCanTriggerTips; rebuilt every frame.
    /// </summary>
    private List<GameObject> m_InAreaDoorObjs = new List<GameObject>();
    private List<GameObject> m_InAreaMoveBoxObjs = new List<GameObject>();

    /// <summary>
    /// 处于屏幕区域内的场景标签
    /// </summary>
    private List<GameObject> m_InAreaClimbTips = new List<GameObject>();
    /// <summary>
    /// In CheckObj, index i of a tip list is paired with index i of its object list; tips beyond
    /// the object count are hidden, not destroyed.
    /// </summary>
    private List<GameObject> m_InAreaHoldingEdgeTips = new List<GameObject>();
    private List<GameObject> m_InAreaPropTips = new List<GameObject>();
    private List<GameObject> m_InAreaDoorTips = new List<GameObject>();

    //所有宝箱物体
    private List<GameObject> m_InAreaTreasureObjs = new List<GameObject>();
    /// <summary>
    /// Treasure tips are created from the interaction template because treasures are checked with
    /// the "interaction" icon name.
    /// </summary>
    private List<GameObject> m_InAreaTreasureTips = new List<GameObject>();

    //当前场景所有场景物体
    private GameObject ClimbRootObj;
    /// <summary>
    /// Taken from the gate controller's "Door" child; when it is null, door detection is skipped.
    /// </summary>
    private GameObject DoorRootObj;
    /// <summary>
    /// This is the gate controller's "Prop" child; only its children whose names contain "Treasure"
    /// are kept as treasures.
    /// </summary>
    private GameObject TreasureRootObj;

    //可激活物体物体检测半径
    private float objectCheckRadius = 8f;
    //Npc感应检测半径
    private float npcCheckRadius = 3f;

    //场景中所有的存档点
    private List<EGateObject> AllSavePointList = new List<EGateObject>();
    //场景中所有的不可移动的NPC
    private List<EGateObject> AllNpcList = new List<EGateObject>();
    /// <summary>
    /// Rebuilt each frame in CheckNPCObj: the active scene objects that AllNpcList entries resolve
    /// to by name through gateController.allObjList.
    /// </summary>
    private List<GameObject> AllNPC = new List<GameObject>();

    /// <summary>
    /// Save points within npcCheckRadius whose DoorObj CurrentStep is negative.
    /// </summary>
    private List<GameObject> m_InAreaSaveObjs = new List<GameObject>();
    private List<GameObject> m_InAreaSaveTips = new List<GameObject>();

    //处理任务的NPC
    private List<GameObject> m_InAreaTaskNPCObjs = new List<GameObject>();
    private List<GameObject> m_InAreaTaskNPCTips = new List<GameObject>();

    //制作拜访NPC
    private List<GameObject> m_InAreaMakedNPCObjs = new List<GameObject>();
    private List<GameObject> m_InAreaMakedNPCTips = new List<GameObject>();

    //互动NPC
    private List<GameObject> m_InAreaInteractionNPCObjs = new List<GameObject>();
    private List<GameObject> m_InAreaInteractionNPCTips = new List<GameObject>();

    //商店购买NPC
    private List<GameObject> m_InAreaStoreNPCObjs = new List<GameObject>();
    private List<GameObject> m_InAreaStoreNPCTips = new List<GameObject>();

    /// <summary>
    /// NPCs whose AIContorller SelfType is Collector, shown with the "Collector" sprite.
    /// </summary>
    private List<GameObject> m_InAreaCollectorNPCObjs = new List<GameObject>();
    private List<GameObject> m_InAreaCollectorNPCTips = new List<GameObject>();

    //额外的攀爬障碍物背景
    private GameObject m_Template_R;
    /// <summary>
    /// m_Template_R is the prefab for "interaction" tips, which keep the template's own sprite;
    /// m_Template is used for every other tip and has its spriteName set.
    /// </summary>
    private GameObject m_Template;

    //额外的攀爬障碍物背景物体
    private List<Transform> m_OtherClimbs = new List<Transform>();

    /// <summary>
    /// Every tip CheckObj has ever positioned; Update scans it to hide stray or duplicate tips, and
    /// to hide every tip while a UI panel is open. Entries may be destroyed objects, hence the
    /// truthiness checks before use.
    /// </summary>
    private List<Transform> m_AllTips = new List<Transform>();

    #region Unity类方法
    void Start()
    {
        // All scene lookups happen here once; Update does nothing until this has found the UI
        // root.
        SetCurrentGateObj();
    }

    /// <summary>
    /// 设置当前场景可提示物体
    /// </summary>
    public void SetCurrentGateObj()
    {
        // Templates are loaded once on demand; CreateIcon repeats the same check so it also works
        // when called before this method.
        if(m_Template_R == null)
        {
            m_Template_R = RENNETIXResource.Load("Prefabs/UI/ScreenObjTip_R") as GameObject;
        }
        if(m_Template == null)
        {
            m_Template = RENNETIXResource.Load("Prefabs/UI/ScreenObjTip") as GameObject;
        }

        //屏幕对象根节点为空
        DoorRootObj = null;
        ClimbRootObj = null;
        TreasureRootObj = null;

        //获取主相机
        MainCamera = LWeather.GetGateCamera();
        //获取UIRoot
        UIRoot = GameObject.Find("UI Root");
        if(UIRoot != null)
        {
            // The UI camera is taken as the first child of the first child of "UI Root", so that
            // hierarchy order must stay fixed.
            UICamera = UIRoot.transform.GetChild(0).transform.GetChild(0).gameObject;
        }
        //获取玩家游戏对象
        Player = LPlayerStatus.GetCurrentPlayer();
        UICtr = FindObjectOfType<UIGlobCtr>();
        //获取当前场景门控制器
        gateController = LMapStatus.GetCurrentGateController();
        //寻找ClimbObject根物体
        Transform ClimbObjecRoot = gateController.transform.parent.Find("Art/ClimbObject");
        if (ClimbObjecRoot != null)
        {
            ClimbRootObj = ClimbObjecRoot.gameObject;
        }

        //寻找额外的攀爬障碍
        List<Transform> climbObjs = Utility.FindAllChildContainName(gateController.ActiveObjects.transform, "Climb");
        // Only matches on layer 11 are kept, so they are treated like ladders in CheckScreenObj;
        // they are checked there only when ClimbRootObj exists.
        foreach (var c in climbObjs)
        {
            if(c.gameObject.layer == 11)
            {
                m_OtherClimbs.Add(c);
            }
        }

        //寻找DoorObj根物体
        Transform DoorObjRoot = gateController.transform.Find("Door");
        if (DoorObjRoot != null)
            DoorRootObj = DoorObjRoot.gameObject;
        //寻找TreasureObj根物体
        Transform PropObjRoot = gateController.transform.Find("Prop");
        if (PropObjRoot != null)
            TreasureRootObj = PropObjRoot.gameObject;

        AllNpcList.Clear();
        // NPC and save point entries are filtered from GateObjList here; their scene objects are
        // resolved by Name through allObjList every frame.
        AllNpcList = gateController.GateObjList.Where(c => c.Type == GateObjectType.NPC).ToList();

        AllSavePointList = gateController.GateObjList.Where(c => c.Type == GateObjectType.SavePoint).ToList();

        m_InAreaPropObjs.Clear();
        // GetComponentsInChildren with true includes inactive children, so tips that were created
        // earlier and hidden are found again and go back into their pools.
        Transform[] tip = UIRoot.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < tip.Length; i++)
        {
            if(tip[i].gameObject.name.Contains("_Tip") )
            {
                tip[i].gameObject.SetActive(false);

                // Tips are sorted by the first matching name fragment in the order Door, Climb,
                // Hang, Item, Treasure; a tip named "ClimbDoor_Tip" goes to the door pool. A
                // "_Tip" object that matches none of these is hidden but not pooled.
                if(tip[i].gameObject.name.Contains("Door") && !m_InAreaDoorTips.Contains(tip[i].gameObject))
                {
                    m_InAreaDoorTips.Add(tip[i].gameObject);
                }
                else if (tip[i].gameObject.name.Contains("Climb") && !m_InAreaClimbTips.Contains(tip[i].gameObject))
                {
                    m_InAreaClimbTips.Add(tip[i].gameObject);
                }
                else if (tip[i].gameObject.name.Contains("Hang") && !m_InAreaHoldingEdgeObjs.Contains(tip[i].gameObject))
                {
                    m_InAreaHoldingEdgeObjs.Add(tip[i].gameObject);
                }
                else if (tip[i].gameObject.name.Contains("Item") && !m_InAreaPropTips.Contains(tip[i].gameObject))
                {
                    m_InAreaPropTips.Add(tip[i].gameObject);
                }
                else if (tip[i].gameObject.name.Contains("Treasure") && !m_InAreaTreasureTips.Contains(tip[i].gameObject))
                {
                    m_InAreaTreasureTips.Add(tip[i].gameObject);
                    tip[i].gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion

    void Update()
    {
        // Nothing below runs until SetCurrentGateObj has found the UI root.
        if (UIRoot == null || UIRoot.ToString() == "null") return;

        #region 消除标示伪对象
        // Any active tip that its pool does not hold is added back to the pool and hidden;
        // CheckObj shows it again later in the frame if it is still needed.
        for (int i = 0; i < m_AllTips.Count; i++)
        {
            var tip = m_AllTips[i];
            if (tip && tip.gameObject.activeInHierarchy)
            {
                if (tip.gameObject.name.Contains("Door") && !m_InAreaDoorTips.Contains(tip.gameObject))
                {
                    m_InAreaDoorTips.Add(tip.gameObject);
                    tip.gameObject.SetActive(false);
                }
                else if (tip.gameObject.name.Contains("Climb") && !m_InAreaClimbTips.Contains(tip.gameObject))
                {
                    m_InAreaClimbTips.Add(m_AllTips[i].gameObject);
                    tip.gameObject.SetActive(false);
                }
                else if (tip.gameObject.name.Contains("Hang") && !m_InAreaHoldingEdgeTips.Contains(tip.gameObject))
                {
                    m_InAreaHoldingEdgeTips.Add(tip.gameObject);
                    tip.gameObject.SetActive(false);
                }
                else if (tip.gameObject.name.Contains("Item") && !m_InAreaPropTips.Contains(tip.gameObject))
                {
                    m_InAreaPropTips.Add(tip.gameObject);
                    tip.gameObject.SetActive(false);
                }
                else if (tip.gameObject.name.Contains("Treasure") && !m_InAreaTreasureTips.Contains(tip.gameObject))
                {
                    m_InAreaTreasureTips.Add(tip.gameObject);
                    tip.gameObject.SetActive(false);
                }
                else if (!m_InAreaMakedNPCTips.Contains(tip.gameObject) && !m_InAreaStoreNPCObjs.Contains(tip.gameObject) && !m_InAreaInteractionNPCTips.Contains(tip.gameObject) && !m_InAreaTaskNPCObjs.Contains(tip.gameObject) && !m_InAreaCollectorNPCObjs.Contains(tip.gameObject))
                {
                    // For tips held by none of the checked lists, a tip is hidden when another
                    // active tip has the same name, so one icon per target remains. A single tip
                    // is hidden when no active object is named like the tip without "_Tip"; this
                    // relies on CheckObj naming each tip objectName + "_Tip".
                    var activeSameNameTipCount = m_AllTips.Where(t => t && t.name == tip.name && t.gameObject.activeInHierarchy).ToList().Count;
                    if (activeSameNameTipCount > 1)
                    {
                        tip.gameObject.SetActive(false);
                    }
                    else
                    {
                        var targetobj = GameObject.Find(tip.name.Replace("_Tip", string.Empty));
                        if (!targetobj)
                        {
                            tip.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        #endregion

        //检测是否有UI
        if ( UICtr != null && UICtr.UIList.Count > 0 )
        {
            // While any UI panel is listed, every tracked tip is hidden and detection is skipped,
            // so the object lists keep their previous contents.
            for (int i = 0; i < m_AllTips.Count; i++)
            {
                var tip = m_AllTips[i];
                if (tip && tip.gameObject.activeInHierarchy)
                {
                    tip.gameObject.SetActive(false);
                }
            }
            return;
        }

        //检测处于屏幕区域内的对象
        CheckScreenObj();

        //检查处于范围内需要互动的NPC
        CheckNPCObj();

        // Only interaction NPCs, task NPCs, doors and treasures open the shared interaction
        // prompt; store, maker and collector NPCs and save points do not. The prompt is closed
        // only when it is active and all four lists are empty.
        if(m_InAreaInteractionNPCObjs.Count > 0 || m_InAreaTaskNPCObjs.Count > 0 || m_InAreaDoorObjs.Count > 0 || m_InAreaTreasureObjs.Count > 0)
        {
            UIGlobCtr.Instance.OpenInterationTip();
        }
        else if(UIGlobCtr.Instance.InterationTips.activeInHierarchy && m_InAreaInteractionNPCObjs.Count == 0 && m_InAreaTaskNPCObjs.Count == 0 && m_InAreaDoorObjs.Count == 0 && m_InAreaTreasureObjs.Count == 0)
        {
            UIGlobCtr.Instance.InterationTips.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the NPC category lists and gathers the active NPCs. Each NPC within npcCheckRadius is
    /// put into at most one category, and each category is then synced with its tip pool through
    /// CheckObj.
    /// </summary>
    private void CheckNPCObj()
    {
        //清空可用npc
        m_InAreaInteractionNPCObjs.Clear();
        m_InAreaStoreNPCObjs.Clear();
        m_InAreaMakedNPCObjs.Clear();
        m_InAreaTaskNPCObjs.Clear();
        m_InAreaCollectorNPCObjs.Clear();

        AllNPC.Clear();
        // NPCs are gathered only when UICtr exists and no UI is open; if UICtr is null, AllNPC
        // stays empty and no NPC tips are shown.
        if (UICtr != null && UICtr.UIList.Count == 0)
        {
            for (int i = 0; i < AllNpcList.Count; i++)
            {
                // Entries with no match in allObjList are skipped, so the dictionary lookup below
                // cannot fail on a missing key.
                if (!gateController.allObjList.ContainsKey(AllNpcList[i].Name)) continue;

                GameObject npc = gateController.allObjList[AllNpcList[i].Name];
                if (npc != null && npc.activeInHierarchy)
                {
                    AllNPC.Add(npc);           
                }
            }
        }
        for (int i = 0; i < AllNPC.Count; i++)
        {
            //判断npc是否处于指定范围
            if (Vector3.Distance(Player.transform.position, new Vector3(AllNPC[i].transform.position.x, AllNPC[i].transform.position.y, 0)) <= npcCheckRadius)
            {
                // Categories are tried in order. Task NPCs come first, kept only if a TipsTrigger
                // can fire; then AIContorller SelfType Store, Make and Collector; last, any other
                // AIContorller NPC whose TipsTrigger can fire. A task NPC whose trigger cannot
                // fire gets no tip, and a non-task NPC without AIContorller is ignored.
                if (CharCtr.IsTaskNpc(AllNPC[i]))
                {
                    if (IsCanTriggerTips(AllNPC[i]))
                    {
                        m_InAreaTaskNPCObjs.Add(AllNPC[i]);

                    }
                }
                else if (AllNPC[i].GetComponent<AIContorller>() != null)
                {
                    if (!m_InAreaTaskNPCObjs.Contains(AllNPC[i]) && AllNPC[i].GetComponent<AIContorller>().SelfType == NpcType.Store)
                    {
                        m_InAreaStoreNPCObjs.Add(AllNPC[i]);

                    }
                    else if (!m_InAreaTaskNPCObjs.Contains(AllNPC[i]) && !m_InAreaStoreNPCObjs.Contains(AllNPC[i]) && AllNPC[i].GetComponent<AIContorller>().SelfType == NpcType.Make)
                    {
                        m_InAreaMakedNPCObjs.Add(AllNPC[i]);
                    }
                    else if (!m_InAreaTaskNPCObjs.Contains(AllNPC[i]) && !m_InAreaStoreNPCObjs.Contains(AllNPC[i]) && !m_InAreaMakedNPCObjs.Contains(AllNPC[i]) && AllNPC[i].GetComponent<AIContorller>().SelfType == NpcType.Collector)
                    {
                        m_InAreaCollectorNPCObjs.Add(AllNPC[i]);
                    }
                    else if (!m_InAreaTaskNPCObjs.Contains(AllNPC[i]) && !m_InAreaCollectorNPCObjs.Contains(AllNPC[i])&& !m_InAreaStoreNPCObjs.Contains(AllNPC[i]) && !m_InAreaMakedNPCObjs.Contains(AllNPC[i]) && AllNPC[i].GetComponent<TipsTrigger>() != null)
                    {
                        if (IsCanTriggerTips(AllNPC[i]))
                            m_InAreaInteractionNPCObjs.Add(AllNPC[i]);
                    }
                }
            }
        }

        // The third argument is the sprite name that the category's tips show.
        CheckObj(m_InAreaMakedNPCObjs, m_InAreaMakedNPCTips, "MakedNPC");
        CheckObj(m_InAreaTaskNPCObjs, m_InAreaTaskNPCTips, "TaskTargetNPC");
        CheckObj(m_InAreaStoreNPCObjs, m_InAreaStoreNPCTips, "Store");
        CheckObj(m_InAreaCollectorNPCObjs, m_InAreaCollectorNPCTips, "Collector");
        CheckObj(m_InAreaInteractionNPCObjs, m_InAreaInteractionNPCTips, "InteractionNPC");

    }

    /// <summary>
    /// 检测处于屏幕区域内的对象
    /// </summary>
    private void CheckScreenObj()
    {
        //清空检测物体
        m_InAreaTreasureObjs.Clear();
        // These lists are rebuilt from scratch each frame; the NPC lists are cleared separately in
        // CheckNPCObj.
        m_InAreaDoorObjs.Clear();
        m_InAreaHoldingEdgeObjs.Clear();
        m_InAreaClimbObjs.Clear();
        m_InAreaSaveObjs.Clear();

        #region 添加处于检测范围内的对象
        // Climb checks run only when "Art/ClimbObject" exists, and this includes the extra climbs
        // in m_OtherClimbs.
        if (ClimbRootObj != null)
        {
            //循环遍历物体
            for (int i = 0; i < ClimbRootObj.transform.childCount; i++)
            {
                GameObject climbObj = ClimbRootObj.transform.GetChild(i).gameObject;
                //处理倾斜物体
                float yPos = climbObj.transform.position.y;
                // The y used for distance is moved half of localScale.y toward the player, so the
                // nearer end of a tall object is measured. For an object at y 10 with scale y 6, a
                // player at y 20 gives yPos 13 and a player at y 0 gives yPos 7.
                if (Player.transform.position.y > yPos)
                {
                    yPos += climbObj.transform.localScale.y / 2;
                }
                else
                {
                    yPos -= climbObj.transform.localScale.y / 2;
                }
                //如果物体位于玩家X，Y轴检测范围内，添加到可检测标签列表
                if (Vector3.Distance(Player.transform.position, new Vector3(climbObj.transform.position.x, yPos, climbObj.transform.position.z)) <= objectCheckRadius)
                {
                    // Layer 11 objects become ladders and layer 19 objects become hang edges;
                    // children on any other layer are ignored.
                    if (climbObj.layer == 11)
                    {
                        m_InAreaClimbObjs.Add(climbObj);
                    }
                    if (climbObj.layer == 19)
                    {
                        m_InAreaHoldingEdgeObjs.Add(climbObj);
                    }
                }
            }
            //额外的攀爬障碍
            for (int i = 0; i < m_OtherClimbs.Count; i++)
            {
                GameObject climbObj = m_OtherClimbs[i].gameObject;

                // Inactive extra climbs are skipped by activeSelf; root children get no active
                // check at all.
                if (!climbObj.activeSelf) continue;

                //处理倾斜物体
                float yPos = climbObj.transform.position.y;
                if (Player.transform.position.y > yPos)
                {
                    yPos += climbObj.transform.localScale.y / 2;
                }
                else
                {
                    yPos -= climbObj.transform.localScale.y / 2;
                }
                //如果物体位于玩家X，Y轴检测范围内，添加到可检测标签列表
                if (Vector3.Distance(Player.transform.position, new Vector3(climbObj.transform.position.x, yPos, climbObj.transform.position.z)) <= objectCheckRadius)
                {
                    if (climbObj.layer == 11)
                    {
                        m_InAreaClimbObjs.Add(climbObj);
                    }
                    if (climbObj.layer == 19)
                    {
                        m_InAreaHoldingEdgeObjs.Add(climbObj);
                    }
                }
            }
        }
        if (DoorRootObj != null)
        {
            // Doors use the shorter NPC radius (npcCheckRadius) while treasures use objectCheckRadius.
            JudgeInAreaObjs(DoorRootObj, m_InAreaDoorObjs, npcCheckRadius);
            ArrayList triggerableDoors = new ArrayList();
            for (int i = 0; i < m_InAreaDoorObjs.Count; i++)
            {
                // A door root child may carry DoorObj itself or only on its children; in the
                // latter case the first child DoorObj whose isCloseTip is false is used.
                DoorObj obj = m_InAreaDoorObjs[i].GetComponent<DoorObj>();
                if (obj == null)
                {
                    var comobjs = m_InAreaDoorObjs[i].GetComponentsInChildren<DoorObj>();
                    for (int j = 0; j < comobjs.Length; j++)
                    {
                        if (!comobjs[j].isCloseTip)
                        {
                            obj = comobjs[j];
                            break;
                        }
                    }
                }

                // Children with neither a usable DoorObj nor a SwitchObjCtr are dropped; for a
                // switch, the root child itself stays the tip target.
                if (obj == null && m_InAreaDoorObjs[i].GetComponent<SwitchObjCtr>() == null)
                    continue;
                
                //门对象
                GameObject go = m_InAreaDoorObjs[i];
                if (obj != null)
                {
                    // Doors that suppress tips, or whose CurrentStep equals MaxSetp, get no tip;
                    // otherwise the tip targets the DoorObj's own object, which may be a child.
                    if (obj.isCloseTip || obj.CurrentStep == obj.MaxSetp)
                        continue;
                    go = obj.gameObject;
                }

                // zZero makes IsCanTriggerTips measure against the object at z 0, matching the z
                // handling in JudgeInAreaObjs.
                if (IsCanTriggerTips(go, true))
                {
                    triggerableDoors.Add(go);
                }
            }
            // The list is replaced with only the triggerable targets, so CheckObj and Update's
            // prompt check see the filtered set.
            m_InAreaDoorObjs.Clear();
            for (int i = 0; i < triggerableDoors.Count; i++)
            {
                m_InAreaDoorObjs.Add(triggerableDoors[i] as GameObject);
            }
        }
        if (TreasureRootObj != null)
        {
            JudgeInAreaObjs(TreasureRootObj, m_InAreaTreasureObjs, objectCheckRadius);

            ArrayList triggerableTreasures = new ArrayList();
            for (int i = 0; i < m_InAreaTreasureObjs.Count; i++)
            {
                // Only children with "Treasure" in their name count, so other props under the same
                // root never get a treasure tip.
                if (!m_InAreaTreasureObjs[i].name.Contains("Treasure"))
                    continue;
                
                // "Boss" treasures qualify only when their Animator's layer 0 is in state "Step_1"
                // with normalizedTime at least 0.8; until then they are skipped.
                if (m_InAreaTreasureObjs[i].name.Contains("Boss"))
                {
                    if (!(m_InAreaTreasureObjs[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Step_1")
                        && m_InAreaTreasureObjs[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Step_1")
                        && m_InAreaTreasureObjs[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8f))
                        continue;                    
                }

                if (IsCanTriggerTips(m_InAreaTreasureObjs[i], true))
                {
                    triggerableTreasures.Add(m_InAreaTreasureObjs[i]);
                }
            }
            m_InAreaTreasureObjs.Clear();
            for (int i = 0; i < triggerableTreasures.Count; i++)
            {
                m_InAreaTreasureObjs.Add(triggerableTreasures[i] as GameObject);
            }
        }
       
        // Save points are resolved by name through allObjList and must carry a DoorObj; only those
        // with a negative CurrentStep get a tip.
        for (int i = 0; i < AllSavePointList.Count; i++)
        {
            if (!gateController.allObjList.ContainsKey(AllSavePointList[i].Name)) continue;

            GameObject npc = gateController.allObjList[AllSavePointList[i].Name];
            if (npc != null && npc.activeInHierarchy)
            {
                //判断npc是否处于指定范围
                if (Vector3.Distance(Player.transform.position, new Vector3(npc.transform.position.x, npc.transform.position.y, 0)) <= npcCheckRadius)
                {
                    if (npc.GetComponent<DoorObj>().CurrentStep < 0)
                    {
                        m_InAreaSaveObjs.Add(npc);
                    }                
                }
            }
        }
        #endregion

        //检测场景物体列表
        CheckObj(m_InAreaClimbObjs, m_InAreaClimbTips, "ladder");
        CheckObj(m_InAreaHoldingEdgeObjs, m_InAreaHoldingEdgeTips, "holdEdge");
        //检测道具提示
        if (m_InAreaPropObjs.Count > 0)
        {
            // CheckObj is called once over the whole prop list, then each tip is given its own
            // prop's first child name as the sprite.
            CheckObj(m_InAreaPropObjs, m_InAreaPropTips, m_InAreaPropObjs[0].transform.GetChild(0).gameObject.name);
            // CheckObj names and places the prop tips using the first prop's icon name, which also
            // decides the position offset for all of them. Each tip's sprite is then replaced with
            // its own prop's first child name, so every prop needs at least one child. This class
            // only clears the public m_InAreaPropObjs.
            for (int i = 0; i < m_InAreaPropObjs.Count; i++)
            {
                m_InAreaPropTips[i].GetComponent<UISprite>().spriteName = m_InAreaPropObjs[i].transform.GetChild(0).gameObject.name;
            }
        }
        else
        {
            // With no props, CheckObj is not called, so the pooled prop tips are hidden here
            // directly.
            for (int i = 0; i < m_InAreaPropTips.Count; i++)
            {
                m_InAreaPropTips[i].gameObject.SetActive(false);
            }
        }       
        // Doors and treasures share the "interaction" icon name, which selects the interaction
        // template, keeps its sprite and turns on the raycast visibility check in CheckObj.
        CheckObj(m_InAreaDoorObjs, m_InAreaDoorTips, "interaction");
        CheckObj(m_InAreaTreasureObjs, m_InAreaTreasureTips, "interaction");
        CheckObj(m_InAreaSaveObjs, m_InAreaSaveTips, "savePoint");
    }

    /// <summary>
    /// 判断满足距离要求的物体
    /// </summary>
    /// <param name="RootObj">物体根节点</param>
    /// <param name="list">添加的列表</param>
    /// <param name="distance">检测范围</param>
    private void JudgeInAreaObjs(GameObject RootObj, List<GameObject> list, float distance)
    {
        // Adds each active direct child whose x,y lie within distance of the player, with the
        // child's z taken as 0. It appends without clearing, so callers clear the list first.
        for (int i = 0; i < RootObj.transform.childCount; i++)
        {
            GameObject obj = RootObj.transform.GetChild(i).gameObject;
            if (obj.activeInHierarchy)
            {
                if (Vector3.Distance(Player.transform.position, new Vector3(obj.transform.position.x, obj.transform.position.y, 0)) <= distance)
                {
                        list.Add(obj);
                }
            }
        }
    }

    /// <summary>
    /// 检测标签列表、物体列表合法性
    /// </summary>
    /// <param name="objList">物体列表</param>
    /// <param name="tipList">标签列表</param>
    /// <param name="IconName">标签图标名称</param>
    private void CheckObj(List<GameObject> objList, List<GameObject> tipList, string IconName)
    {
        //判断顺序不可颠倒
        for (int i = 0; i < tipList.Count; i++)
        {
            // Entries whose objects were destroyed are removed before counting, so the pool size
            // below reflects live tips only.
            if (!tipList[i])
            {
                DestroyImmediate(tipList[i]);
            }
        }
        tipList.RemoveAll(c => c.gameObject == null);

        // The pool only grows. With 3 objects and 1 live tip, 2 new hidden icons are created; with
        // 1 object and 3 tips, tips 1 and 2 are hidden and kept for later frames.
        int missingTipCount = objList.Count - tipList.Count;
        if (missingTipCount > 0)
        {
            //如果对象数大于标签数，增加相应数量的标签
            for (int i = 0; i < missingTipCount; i++)
            {
                GameObject obj = CreateIcon(IconName);
                tipList.Add(obj);
            }
        }
        else
        {
            //反之，隐藏未使用的标签
            for (int i = objList.Count; i < tipList.Count; i++)
            {
                if (tipList[i].gameObject.activeInHierarchy)
                {                  
                    tipList[i].gameObject.SetActive(false);
                }
            }
        }

        //重置标签
        for (int i = 0; i < objList.Count; i++)
        {
            // posOffset is a MainCamera screen position. The NPC tag is checked before the icon
            // name, so any NPC-tagged object gets the 2.2 offset whatever its category. If no
            // branch applies, posOffset stays zero, which passes the bounds test and puts the tip
            // at the lower-left corner.
            Vector3 posOffset = Vector3.zero; ;
            if(objList[i].tag == "NPC")
            {
                //npc 对应icon
                posOffset = GetObjCenter(objList[i], 0, 2.2f);
            }
            else if (IconName == "holdEdge")
            {
                posOffset = GetObjCenter(objList[i], 0, 0.4f);
            }
            else if (IconName == "Icon_YS" || IconName == "Icon_Other" || IconName == "Icon_Wepon" || IconName == "Icon_Close" || IconName == "Icon_Shose" || IconName == "Icon_Chip" || IconName == "Icon_Food")
            {
                posOffset = GetObjCenter(objList[i], 0, 0.5f);
            }
            else if (IconName == "interaction")
            {
                // Door targets are placed above their collider by GetDoorObjOffset; switches and
                // treasures are placed at fixed heights above their pivot.
                if (objList[i].GetComponent<DoorObj>() != null  && !objList[i].name.Contains("Treasure"))
                {
                    //门对象对应Icon
                    posOffset = GetDoorObjOffset(objList[i], 0);
                }
                else if (objList[i].GetComponent<SwitchObjCtr>() != null)
                {
                    //机关对象对应Icon
                    posOffset = GetObjCenter(objList[i], 0, 0.5f);
                }
                else if(objList[i].name.Contains("Treasure"))
                {
                    //宝箱为屁屁小偷造型虽然是门
                    posOffset = GetObjCenter(objList[i], 0, 0.6f);
                }
            }
            else if(IconName == "savePoint")
            {
                posOffset = GetObjCenter(objList[i], 0, 1.5f);

            }
            else if(IconName == "ladder")
            {
                posOffset = GetLadderObjOffset(objList[i], 0.35f);
            }

            #region 标记
            // Interaction tips keep the sprite of the ScreenObjTip_R template.
            if (IconName != "interaction")
            {
                tipList[i].GetComponent<UISprite>().spriteName = IconName;
            }
            // Update strips this "_Tip" suffix to find the target by name, so the two must stay in
            // step.
            tipList[i].gameObject.name = objList[i].name + "_Tip";
            if(!m_AllTips.Contains(tipList[i].transform))
            {
                m_AllTips.Add(tipList[i].transform);
            }
            
            //判断标签是否在摄像机矩形区域中
            if (posOffset.x >= 0 && posOffset.x <= UICamera.GetComponent<Camera>().pixelWidth && posOffset.y >= 0 && posOffset.y <= UICamera.GetComponent<Camera>().pixelHeight)
            {
                //取到摄像机区域对应UI的位置
                Vector3 pos = UICamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(posOffset.x, posOffset.y, 0));
                // This runs only when posOffset lies inside the UI camera's pixel width and
                // height; otherwise the tip is hidden. The pixel point is converted to world space
                // through the UI camera at depth 0, which places the tip over its object.
                tipList[i].gameObject.transform.position = pos;

                if (IconName == "ladder")
                {
                    // While m_FloatPara is positive and the player is not holding an edge, ladders
                    // less than 3 units away horizontally lose their tip. While climbing, only the
                    // tip of CurrentLadder is hidden.
                    if (Player.GetComponent<CharCtr>().GetCharStateParams().m_FloatPara > 0 && !Player.GetComponent<CharCtr>().GetCharStateParams().m_IsHoldingEdge)
                    {
                        if (Mathf.Abs(Player.transform.position.x - objList[i].transform.position.x) < 3)
                        {
                            tipList[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            tipList[i].gameObject.SetActive(true);
                        }
                    }
                    else if (Player.GetComponent<CharCtr>().GetCharStateParams().m_ClimbingPara > 0 && Player.GetComponent<CharCtr>().CurrentLadder != null)
                    {
                        if (Player.GetComponent<CharCtr>().CurrentLadder == objList[i])
                        {
                            tipList[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            tipList[i].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        tipList[i].gameObject.SetActive(true);
                    }

                    //阶梯位于人物之上id隐藏
                    if (tipList[i].gameObject.activeInHierarchy)
                    {
                        // The occlusion ray starts above this component's position by the capsule
                        // height. It points at the ladder's nearer end, or straight sideways when
                        // that height is within the ladder's span, and its length is the
                        // horizontal gap to the ladder.
                        Ray ray = new Ray();
                        ray.origin = gameObject.transform.position + new Vector3(0, Player.GetComponent<CapsuleCollider>().height, 0);

                        Vector3 targetpos;
                        if (ray.origin.y < objList[i].transform.position.y)
                        {
                            if (ray.origin.y < objList[i].transform.position.y - objList[i].transform.localScale.y / 2)
                            {
                                targetpos = new Vector3(objList[i].transform.position.x, objList[i].transform.position.y - objList[i].transform.localScale.y / 2, objList[i].transform.position.z) - ray.origin;
                            }
                            else
                            {
                                targetpos = new Vector3(objList[i].transform.position.x - Player.transform.position.x, 0);
                            }
                        }
                        else
                        {
                            if (ray.origin.y > objList[i].transform.position.y + objList[i].transform.localScale.y / 2)
                            {
                                targetpos = new Vector3(objList[i].transform.position.x, objList[i].transform.position.y + objList[i].transform.localScale.y / 2, objList[i].transform.position.z) - ray.origin;
                            }
                            else
                            {
                                targetpos = new Vector3(objList[i].transform.position.x - Player.transform.position.x, 0);
                            }
                        }

                        ray.direction = targetpos;
                        RaycastHit hitInfo;
                        bool findobj = Physics.Raycast(ray, out hitInfo, Mathf.Abs(objList[i].transform.position.x - Player.transform.position.x), 8193);
                        if (findobj)
                        {
                            float currentDis = Mathf.Abs(objList[i].transform.position.x - Player.transform.position.x);
                            float hitToPlayer = Mathf.Abs(hitInfo.collider.gameObject.transform.position.x - Player.transform.position.x);
                            float hitToLadder = Mathf.Abs(hitInfo.collider.gameObject.transform.position.x - objList[i].transform.position.x);
                            // A hit hides the tip only if the hit object lies between player and
                            // ladder and more than 1 unit from the ladder. With the player at x 0
                            // and the ladder at x 10, a hit at x 4 gives 10 > 4, 10 > 6 and 6 > 1,
                            // so the tip is hidden; a hit at x 9.5 leaves it shown.
                            if (hitInfo.collider.gameObject != objList[i] && currentDis > hitToPlayer && currentDis > hitToLadder && hitToLadder > 1)
                            {
                                tipList[i].gameObject.SetActive(false);
                            }
                        }

                    }
                }
                else if(IconName == "interaction")
                {
                    // Interaction tips start visible; a straight ray from the player's head to a
                    // point 0.5 above the target decides the rest, and a miss leaves the tip
                    // shown.
                    tipList[i].gameObject.SetActive(true);

                    Ray ray = new Ray();
                    Vector3 oringiPos = Player.transform.position + Vector3.up * Player.GetComponent<CapsuleCollider>().height;
                    Vector3 targetpos = objList[i].transform.position + Vector3.up * 0.5f;
                    ray.origin = oringiPos;
                    ray.direction = targetpos - oringiPos;
                    RaycastHit hitInfo;
                    bool findobj = Physics.Raycast(ray, out hitInfo, Vector3.Distance(targetpos, oringiPos), 8193);
                    if (findobj)
                    {
                        // The tip stays visible when the ray hits the target or a direct child of
                        // it. It also stays when target and player differ by less than 0.5 in
                        // height and the hit lies beyond the target, on the side away from the
                        // player.
                        if (hitInfo.collider.gameObject == objList[i])
                        {
                            continue;
                        }
                        else if ((hitInfo.collider.gameObject.transform.parent != null && hitInfo.collider.gameObject.transform.parent.gameObject == objList[i]))
                        {
                            continue;
                        }
                        else if (Mathf.Abs(objList[i].transform.position.y - Player.transform.position.y) < 0.5f && ( (targetpos.x > Player.transform.position.x && hitInfo.collider.gameObject.transform.position.x > targetpos.x) || (targetpos.x < Player.transform.position.x && hitInfo.collider.gameObject.transform.position.x < targetpos.x)))
                        {
                            continue;
                        }

                        // When the direct ray is blocked, an L-shaped path is tried. For a target
                        // above the player it goes up from the feet to the target's height, then
                        // across; otherwise it goes across at head height to the target's x, then
                        // to the target. A hit on the first leg hides the tip, as does a hit on
                        // the second leg by anything other than the target or its direct child.
                        if (objList[i].transform.position.y > Player.transform.position.y)
                        {
                            oringiPos = Player.transform.position;
                            targetpos = new Vector3(Player.transform.position.x, objList[i].transform.position.y, Player.transform.position.z);
                            ray.origin = oringiPos;
                            ray.direction = targetpos - oringiPos;
                            bool firstLegHit = Physics.Raycast(ray, Vector3.Distance(targetpos, oringiPos), 8193);
                            if (firstLegHit)
                            {
                                tipList[i].gameObject.SetActive(false);
                                continue;
                            }
                            else
                            {
                                oringiPos = new Vector3(Player.transform.position.x, objList[i].transform.position.y, Player.transform.position.z);
                                targetpos = targetpos = objList[i].transform.position + Vector3.up * 0.5f; ;
                                ray.origin = oringiPos;
                                ray.direction = targetpos - oringiPos;
                                bool secondLegHit = Physics.Raycast(ray, out hitInfo, Vector3.Distance(targetpos, oringiPos), 8193);
                                if (secondLegHit)
                                {
                                    if (hitInfo.collider.gameObject != objList[i] && (hitInfo.collider.gameObject.transform.parent == null || hitInfo.collider.gameObject.transform.parent.gameObject != objList[i]))
                                    {
                                        tipList[i].gameObject.SetActive(false);
                                        continue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            oringiPos = oringiPos;
                            targetpos = new Vector3(objList[i].transform.position.x, oringiPos.y, oringiPos.z);
                            ray.origin = oringiPos;
                            ray.direction = targetpos - oringiPos;
                            bool firstLegHit = Physics.Raycast(ray, Vector3.Distance(targetpos, oringiPos), 8193);
                            if (firstLegHit)
                            {
                                tipList[i].gameObject.SetActive(false);
                                continue;
                            }
                            else
                            {
                                oringiPos = targetpos;
                                targetpos = targetpos = objList[i].transform.position + Vector3.up * 0.5f; ;
                                ray.origin = oringiPos;
                                ray.direction = targetpos - oringiPos;
                                bool secondLegHit = Physics.Raycast(ray, out hitInfo, Vector3.Distance(targetpos, oringiPos), 8193);
                                if (secondLegHit)
                                {
                                    if (hitInfo.collider.gameObject != objList[i] && (hitInfo.collider.gameObject.transform.parent == null || hitInfo.collider.gameObject.transform.parent.gameObject != objList[i]))
                                    {
                                        tipList[i].gameObject.SetActive(false);
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // All other icon kinds are shown whenever they fall inside the screen.
                    tipList[i].gameObject.SetActive(true);
                }

            }
            else
            {
                // Off-screen tips are hidden but stay in the pool for reuse.
                tipList[i].gameObject.SetActive(false);
            }
            #endregion
        }
    }

    /// <summary>
    /// 实例化提示图标
    /// </summary>
    /// <param name="name">图标名称</param>
    /// <returns></returns>
    private GameObject CreateIcon(string name)
    {
        // Builds one pooled tip: interaction tips come from m_Template_R with their own sprite,
        // and all others from m_Template with the given sprite name and identity rotation. Every
        // icon is parented to UIRoot on layer 5 at unit scale and starts hidden, so CheckObj alone
        // decides when it shows.
        if (m_Template_R == null)
        {
            m_Template_R = RENNETIXResource.Load("Prefabs/UI/ScreenObjTip_R") as GameObject;
        }
        if (m_Template == null)
        {
            m_Template = RENNETIXResource.Load("Prefabs/UI/ScreenObjTip") as GameObject;
        }

        GameObject icon = null;
        if (name == "interaction")
        {
            icon = Instantiate(m_Template_R);
        }
        else
        {
            icon = Instantiate(m_Template);
            icon.GetComponent<UISprite>().spriteName = name;
            icon.transform.localRotation = Quaternion.identity;
        }
        icon.transform.parent = UIRoot.transform;
        icon.layer = 5;
        icon.transform.localScale = Vector3.one;
        icon.SetActive(false);
        return icon;
    }

    /// <summary>
    /// 获取梯子对象Icon位置
    /// </summary>
    /// <param name="Obj">对象</param>
    /// <param name="yOffset">y轴偏移量</param>
    /// <returns>偏移后位置</returns>
    private Vector3 GetLadderObjOffset(GameObject Obj, float yOffset)
    {
        // The ladder is treated as centred on its position with height localScale.y, and the
        // player's head height is position y plus capsule height. For a ladder at (5,10) with
        // scale (1,6) and a player at (0,0) with height 2: the head at 2 is below the bottom at 7,
        // so y = 7 + 0.35 = 7.35; the head is not above the top at 13 and the player is to the
        // left, so x = 5 - 1 = 4.
        Vector3 offsetPos = Vector3.zero;
        float xPos = 0f;
        {
            //判断主角是否在梯子的上方还是下方，决定提示显示的位置
            float characterHeight = Player.transform.position.y + Player.GetComponent<CapsuleCollider>().height;
            float ladderPos = 0f;
            //根据主角是否在梯子的上方还是下方，决定提示显示的位置
            if (characterHeight < Obj.transform.position.y)
            {
                if (characterHeight < Obj.transform.position.y - Obj.transform.localScale.y / 2)
                {
                    ladderPos = Obj.transform.position.y - Obj.transform.localScale.y / 2 + yOffset;
                }
                else
                {
                    ladderPos = characterHeight;
                }
            }
            else
            {
                if (characterHeight > Obj.transform.position.y + Obj.transform.localScale.y / 2 )
                {
                    ladderPos = Obj.transform.position.y + Obj.transform.localScale.y / 2 + yOffset;
                }
                else
                {
                    ladderPos = characterHeight;
                }
            }

            // Above the ladder's top, the tip is centred on the ladder; otherwise it is moved by
            // localScale.x to the player's side.
            if (characterHeight > Obj.transform.position.y + Obj.transform.localScale.y / 2)
            {
                xPos = Obj.transform.position.x;
            }
            else
            {
                if (Player.transform.position.x > Obj.transform.position.x)
                {
                    xPos = Obj.transform.position.x + Obj.transform.localScale.x;
                }
                else
                {
                    xPos = Obj.transform.position.x - Obj.transform.localScale.x;
                }
            }

            Vector3 pos = new Vector3(xPos, ladderPos, Obj.transform.position.z);
            // The result is a MainCamera pixel position, which CheckObj tests against the screen
            // bounds.
            offsetPos = MainCamera.GetComponent<Camera>().WorldToScreenPoint(pos);
        }
        return offsetPos;
    }

    /// <summary>
    /// 获取门对象Icon位置
    /// </summary>
    /// <param name="Obj">对象</param>
    /// <param name="yOffset">y轴偏移量</param>
    /// <returns>偏移后位置</returns>
    private Vector3 GetDoorObjOffset(GameObject Obj, float yOffset)
    {
        // Uses the first BoxCollider found on the object or its children: y is the object's y plus
        // size.y plus half of center.y plus yOffset, in the collider's local units. A door at y 0
        // with size.y 3 and center.y 1 and a yOffset of 0 gives y 3.5; without a collider, y is
        // the object's y plus localScale.y.
        Vector3 offsetPos = Vector3.zero;
        float xPos = 0f;
        float yPos = 0f;
        {
            BoxCollider boxcol = Obj.GetComponentInChildren<BoxCollider>();
            if (boxcol != null)
            {
                yPos = Obj.transform.position.y + boxcol.size.y + boxcol.center.y / 2 + yOffset;
            }
            else
            {
                yPos = Obj.transform.position.y + Obj.transform.localScale.y;
            }
            xPos = Obj.transform.position.x;

            Vector3 pos = new Vector3(xPos, yPos, Obj.transform.position.z);
            offsetPos = MainCamera.GetComponent<Camera>().WorldToScreenPoint(pos);
        }
        return offsetPos;
    }

    /// <summary>
    /// 获取游戏对象Icon的位置
    /// </summary>
    /// <param name="Obj">对象</param>
    /// <param name="yOffset">y轴偏移量</param>
    /// <returns>偏移后位置</returns>
    private Vector3 GetObjOffset(GameObject Obj, float yOffset)
    {
        // Places the point above the object's top (y plus half of localScale.y plus yOffset) and
        // beside it by localScale.x on the player's side, then projects it with MainCamera.
        Vector3 offsetPos = Vector3.zero;
        float xPos = 0f;
        float yPos = 0f;
        yPos = Obj.transform.position.y + Obj.transform.localScale.y / 2 + yOffset;
        if (Player.transform.position.x > Obj.transform.position.x)
        {
            xPos = Obj.transform.position.x + Obj.transform.localScale.x;
        }
        else
        {
            xPos = Obj.transform.position.x - Obj.transform.localScale.x;
        }
        Vector3 pos = new Vector3(xPos, yPos, Obj.transform.position.z);
        offsetPos = MainCamera.GetComponent<Camera>().WorldToScreenPoint(pos);
        return offsetPos;
    }

    /// <summary>
    /// Offsets are added to the pivot position, not to a bounds centre, and the result is projected
    /// to screen pixels with MainCamera.
    /// </summary>
    private Vector3 GetObjCenter(GameObject Obj, float xOffset, float yOffset)
    {
        Vector3 offsetPos = Vector3.zero;
        Vector3 pos = new Vector3(Obj.transform.position.x + xOffset, Obj.transform.position.y + yOffset, Obj.transform.position.z);
        offsetPos = MainCamera.GetComponent<Camera>().WorldToScreenPoint(pos);
        return offsetPos;
    }

    /// <summary>
    /// Only the first TipsTrigger that has a tipsEntity, no running interval and at least one event
    /// is judged. A failed condition check moves on to the next trigger, but once a trigger is
    /// fully judged the loop breaks, so later triggers are ignored. Returns false when no trigger
    /// qualifies.
    /// </summary>
    private bool IsCanTriggerTips(GameObject Obj, bool zZero = false)
    {
        var canTrigger = false;

        var tips = Obj.GetComponents<TipsTrigger>();
        for (int i = 0; i < tips.Length; i++)
        {
            if(tips[i].tipsEntity == null) continue;

            if (tips[i].CurrentIntervalTime > 0) continue;

            if (tips[i].tipsEntity.Events.Count == 0) continue;

            if (tips[i].tipsEntity.Conditions.Count != 0)
            {
                if (tips[i].tipsEntity.Conditions.Count > 0)
                {
                    // A trigger whose conditions are not all met is skipped, and the next
                    // TipsTrigger is judged instead.
                    if (!ConditionsManager.AllConditionsAgreedEx(tips[i].tipsEntity.Conditions.Select(c => (EGameCondition)c).ToList())) continue;
                }
            }

            var hasTalk = false;
            for (int j = 0; j < tips[i].tipsEntity.Events.Count; j++)
            {
                // Among say events, the first whose EDrama (id parsed from Paramet1) exists and
                // has all its conditions met lets the trigger fire; Paramet1 must parse as an
                // integer or int.Parse throws.
                if (tips[i].tipsEntity.Events[j].EventName == GameEventType.TipsEventSay)
                {
                    hasTalk = true;

                    int targetID = int.Parse(tips[i].tipsEntity.Events[j].Paramet1);
                    var drama = LBase.Get<EDrama>(targetID);
                    if(drama != null)
                    {
                        if (ConditionsManager.AllConditionsAgreedEx(drama.Conditions.Select(c => (EGameCondition)c).ToList()))
                        {
                            canTrigger = true;
                            break;
                        }
                    }
                }
            }

            // This reads as (canTrigger && hasTalk) || !hasTalk: triggers without say events go
            // straight to the distance test, while triggers with say events need a matching drama
            // first. The object must then be closer than the trigger's m_DetectionDistance, which
            // is a strict comparison.
            if(canTrigger && hasTalk || !hasTalk)
            {
                float zPos = Obj.transform.position.z;
                if (zZero)
                {
                    zPos = 0;
                }

                if (Vector3.Distance(Player.transform.position, new Vector3(Obj.transform.position.x, Obj.transform.position.y, zPos)) < tips[i].m_DetectionDistance)
                {
                    canTrigger = true;
                }
                else
                {
                    canTrigger = false;
                }
            }
            break;
        }
        return canTrigger;
    }
}
