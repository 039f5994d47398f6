/*
 * Drives a mini-map UI that mirrors the current gate. It places sprite markers for the player,
 * tracked task targets, NPCs and other gate objects on a background sprite, scrolls that sprite so
 * the player stays in view, and lays fog tiles over grid cells. Open creates or reactivates one
 * shared root and calls ChangeMap, which rebuilds the per-gate category lists, marker children and
 * fog tiles. Update runs input handling every frame but refreshes markers only every sixth frame.
 * ShowPosition turns world positions into map pixels, caching marker transforms by name in
 * picList. With IsInMenu set, keys or the right stick pan the map, and a confirm prompt can warp
 * the player to a destination chosen from task state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using Lemon;

public class MiniMapCtr : MonoBehaviour
{
    /// <summary>
    /// Name given to the instantiated root. Close finds the root again through GameObject.Find with
    /// this name.
    /// </summary>
    private static string ObjName = "MiniMapWindow_Mini";

    /// <summary>
    /// Multiplier from world units to mini-map pixels. For example, an object 3.5 units right of
    /// the gate's MapStartPosition lands 35 px from the map's left edge.
    /// </summary>
    private float Scale = 10f;

    /// <summary>
    /// Shared root kept across scene loads by Open. While it exists, Open reuses it instead of
    /// instantiating again.
    /// </summary>
    private static GameObject MiniMap;

    /// <summary>
    /// When set, Update deactivates the root's first child on every frame. The rest of Update still
    /// runs.
    /// </summary>
    public bool HideBoolMap;

    private UISprite bgMap;

    /// <summary>
    /// viewArea is the clipping panel "MapPanel", and its finalClipRegion size is the viewport.
    /// miniMapPanel sits inside it and is moved to scroll the map.
    /// </summary>
    private UIPanel viewArea;
    private UIPanel miniMapPanel;

    private GameObject allowPic;
    private GameObject playerPic;

    /// <summary>
    /// Guide arrows created by UpdateTaskPP. They are stored here so each kind is created once and
    /// then reused on later refreshes.
    /// </summary>
    private GameObject MainTaskFlag;
    private GameObject UnmainTaskFlag;

    /// <summary>
    /// Gate the map was last built for. Null makes the next ChangeMap call rebuild even when the
    /// gate ID is unchanged.
    /// </summary>
    private EGate gate;
    /// <summary>
    /// Category lists built by ChangeMap from the gate's object records. Update walks them and
    /// looks up each live object by Name in the gate controller's allObjList.
    /// </summary>
    private List<EGateObject> gateNPCList;
    private List<EGateObject> gateTreasureChestList;
    private List<EGateObject> gateDoorList;
    private List<EGateObject> gateBookList;
    private List<EGateObject> gateBreakItemList;
    private List<EGateObject> gateElevaterList;
    private List<EGateObject> gateSavePointList;
    private List<EGateObject> gateTransformList;

    /// <summary>
    /// The background sprite's GameObject. CreatMapBlack parents every fog tile under it.
    /// </summary>
    public GameObject Mapobj;
    private IMStage stageIM;
    private GameObject mainInterface;
    private GameObject ShowPool;
    /// <summary>
    /// Grid cells from the saved status of the current gate. checkSetActive refetches them
    /// periodically so HaveBeenTo changes show up.
    /// </summary>
    private List<IMMapGrid> mapGridList;
    private string MapNameChick;

    /// <summary>
    /// Fog tile per grid cell, keyed by the cell ID that CreatMapBlack sets to the cell's list
    /// index.
    /// </summary>
    private Dictionary<int, GameObject> blackList = new Dictionary<int, GameObject>();

    /// <summary>
    /// Marker transforms keyed by marker name, such as "PlayerPP", "MainTaskTrackPP" or "MiniMap"
    /// plus an object name. An entry can point to a destroyed object; lookups treat that as stale
    /// and drop it.
    /// </summary>
    private Dictionary<string, Transform> picList = new Dictionary<string, Transform>();

    /// <summary>
    /// Player marker position in map pixels. MoveMapController uses it as the starting point for
    /// panning.
    /// </summary>
    private Vector2 PlayerPosition = Vector2.zero;

    /// <summary>
    /// Fade state per guide arrow. A positive value raises alpha by 0.1 per UpdateTaskPP call up to
    /// 1, a negative value lowers it to 0, and zero leaves it alone. The state resets to zero once
    /// alpha reaches either end.
    /// </summary>
    private int MainTaskFadeType = 0;
    private int BranchTaskFadeType = 0;

    private UIAtlas doorAtlas;
    /// <summary>
    /// Frame object whose second child is shown only while UIGlobCtr.Instance.BlackOpen is true.
    /// </summary>
    private GameObject MapBGKuang;

    /// <summary>
    /// Turns on panning, the return-to-base prompt and the input tips. ShowMoveTip reads it in
    /// Start and OnEnable, so it must be set before the root is enabled for the tips to match.
    /// </summary>
    [HideInInspector]
    public bool IsInMenu = false;

    /// <summary>
    /// Set once the user pans the map. While this and IsInMenu are both true, ShowPosition stops
    /// recentring on the player.
    /// </summary>
    public bool MapMoveInControlModel;

    /// <summary>
    /// Destination last chosen by CheckWarpData. WarpTo reads it after the delayed Invoke.
    /// </summary>
    private ReturnData returnData;
    /// <summary>
    /// Blocks a second warp until OnEnable resets it.
    /// </summary>
    private bool IsExcuteReturnToBase;

    private void Start()
    {
        // Shows the tips for the current input scheme. OnEnable also calls it whenever the root is
        // reactivated.
        ShowMoveTip();
    }

    #region 任务追踪指引

    private GameObject GetTaskTrackPP(string name)
    {
        // Looks up a marker child of bgMap by name, using picList as a cache. If the cached object
        // has been destroyed, the entry is dropped and null is returned without searching again. A
        // found child is cached on first lookup.
        GameObject obj = null;
        if (picList.ContainsKey(name))
        {
            if(picList[name] == null)
            {
                picList.Remove(name);
                return null;
            }
            obj = picList[name].gameObject;
        }
        else
        {
            var p = bgMap.transform.Find(name);
            if (p != null)
            {
                obj = p.gameObject;
                picList.Add(name, obj.transform);
            }
        }
        return obj;
    }
    private void Update()
    {
        // Hides the first child but does not return, so markers and input handling keep updating
        // underneath.
        if (HideBoolMap)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }

        // Nothing below can run without a player that has CharCtr. The marker loops also read the
        // player's CharInstanceModel.
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return;
        }
        if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>() == null)
        {
            return;
        }
        // These run on every frame, before the BlackOpen and frame-count early-outs. The key-down
        // checks in ReturnToBase are true only on the frame of the press, so throttling them would
        // drop presses.
        MoveMapController();
        ReturnToBase();
        KeyUpdate();
        
        if (MapBGKuang == null)
        {
            MapBGKuang = transform.Find("MapBGKuang").gameObject;
        }
        // While BlackOpen is true, only the frame's second child is shown and every marker update
        // is skipped.
        if (UIGlobCtr.Instance.BlackOpen)
        {
            if(MapBGKuang != null && MapBGKuang.transform.GetChild(1).gameObject.activeInHierarchy == false)
            {
                MapBGKuang.transform.GetChild(1).gameObject.SetActive(true);
            }
            return;
        }
        if (MapBGKuang != null && MapBGKuang.transform.GetChild(1).gameObject.activeInHierarchy == true)
        {
            MapBGKuang.transform.GetChild(1).gameObject.SetActive(false);
        }
        // Markers refresh only on frames whose number is a multiple of 6, such as 6, 12 and 18.
        if (Time.frameCount%6 != 0)
        {
            return;
        }
        GateController gateController = LMapStatus.GetCurrentGateController();

        if (gateController == null)
        {
            return;
        }
        // Returns at once when the gate ID has not changed, so the full rebuild happens only on a
        // gate switch or after ClearMap.
        ChangeMap(gateController.MyGate);
        
        if (gate == null || viewArea == null || miniMapPanel == null)
        {
            return;
        }

        // Updates fog tile visibility before any markers are drawn.
        checkSetActive();

        #region 主角指引

        GameObject charObj = LPlayerStatus.GetCurrentPlayer();
        if (charObj != null)
        {
            // Drawn first each refresh, which adds "PlayerPP" to picList. ShowPosition copies that
            // entry's atlas whenever it creates a new marker. This call also scrolls the map to
            // the player.
            ShowObj(charObj, bgMap, gate, "PlayerPP", "Playerbiaoshi");
        }

        #endregion

        #region 任务指引
        if (allowPic == null)
        {
            // Found by name and then cached. It stays null, and the task icons stay closed, while
            // no "AllowPic" object is active.
            allowPic = GameObject.Find("AllowPic");
        }
        if (allowPic != null)
        {

            TextTaskTrack textTaskTrack = allowPic.GetComponent<TextTaskTrack>();
            if (textTaskTrack != null)
            {

                // TaskID holds a task template ID as text and is parsed for the ETask lookup.
                // FindTargetPosition returns Vector3.zero when no target is found, and that hides
                // the icon.
                if (!string.IsNullOrEmpty(textTaskTrack.TaskID))
                {
                    Vector3 targetPosition = textTaskTrack.FindTargetPosition(true);
                    if (targetPosition == Vector3.zero)
                    {
                        CloseTaskIcon("MainTaskTrackPP", MainTaskFlag);
                    }
                    else
                    {
                        ShowPosition(targetPosition, bgMap, gate, "MainTaskTrackPP", "MainLineTaskFlag");
                        // UpdateTaskPP may create the arrow, so its return value is stored back to
                        // keep the same object on later refreshes.
                        MainTaskFlag = UpdateTaskPP(bgMap, LBase.Get<ETask>(Int32.Parse(textTaskTrack.TaskID)),MainTaskFlag,true);

                    }

                }
                else
                {
                    CloseTaskIcon("MainTaskTrackPP", MainTaskFlag);
                }

                // Same flow as the main task, using the branch marker "TaskTrackPP" and
                // FindTargetPosition(false).
                if (!string.IsNullOrEmpty(textTaskTrack.UnMainTaskID))
                {
                    Vector3 targetPosition = textTaskTrack.FindTargetPosition(false);
                    if (targetPosition == Vector3.zero)
                    {
                        CloseTaskIcon("TaskTrackPP", UnmainTaskFlag);
                    }
                    else
                    {
                        ShowPosition(targetPosition, bgMap, gate, "TaskTrackPP", "BranchLineTaskFlag");
                        UnmainTaskFlag = UpdateTaskPP(bgMap, LBase.Get<ETask>(Int32.Parse(textTaskTrack.UnMainTaskID)),UnmainTaskFlag, false);
                    }

                }
                else
                {
                    CloseTaskIcon("TaskTrackPP", UnmainTaskFlag);
                }
            }
            else
            {
               
                // Without a TextTaskTrack component there is nothing to track, so both task
                // markers and arrows are hidden.
                CloseTaskIcon("MainTaskTrackPP", MainTaskFlag);
                CloseTaskIcon("TaskTrackPP", UnmainTaskFlag);
            }

        }
        else
        {
            // With no AllowPic object both task markers and arrows are hidden.
            CloseTaskIcon("MainTaskTrackPP", MainTaskFlag);
            CloseTaskIcon("TaskTrackPP", UnmainTaskFlag);
        }
        #endregion

        #region NPC

        // Names missing from allObjList are skipped, so their markers stay as they were. A marker
        // is removed when its object is null or inactive, or when Paramet10 is set and parses to
        // false.
        for (int i = 0; i < gateNPCList.Count; i++)
        {
            string miniMapObj = "MiniMap" + gateNPCList[i].Name;

            if (gateController.allObjList.ContainsKey(gateNPCList[i].Name))
            {
                var realMapobj = gateController.allObjList[gateNPCList[i].Name];

                if (realMapobj == null)
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }
                if (!realMapobj.activeSelf)
				{
                    HideObj(bgMap, miniMapObj);
                    continue;
				}
                // An empty Paramet10 means the NPC is shown. bool.Parse accepts only "true" or
                // "false" in any letter case and throws on any other text.
                if (!string.IsNullOrEmpty(gateNPCList[i].Paramet10) && !bool.Parse(gateNPCList[i].Paramet10))
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }
                string icon = string.Empty;
                // The NPC counts as an enemy when both characters have CharInstanceModel, their
                // SideNum differs and the NPC's side is not CampType.NonStandPoint. The enemy icon
                // wins over every other icon.
                if (charObj.GetComponent<CharInstanceModel>() != null && realMapobj.GetComponent<CharInstanceModel>() != null &&
                    charObj.GetComponent<CharInstanceModel>().RoleStatus.SideNum != realMapobj.GetComponent<CharInstanceModel>().RoleStatus.SideNum && realMapobj.GetComponent<CharInstanceModel>().RoleStatus.SideNum != CampType.NonStandPoint)
                {
                    icon = "Enemy";
                }
                else
                {
                    // Icon precedence for non-enemies: task NPC, then save point, then store or
                    // make NPCs by AIContorller.SelfType. Any other case falls through to the
                    // default icon.
                    if (CharCtr.IsTaskNpc(realMapobj))
                    {
                        icon = "TaskNPC";
                    }
                    else if (realMapobj.GetComponent<SavePointCtr>() != null)
                    {
                        icon = "SavePoint";
                    }
                    else if (realMapobj.GetComponent<AIContorller>() != null)
                    {
                        if (realMapobj.GetComponent<AIContorller>().SelfType == NpcType.Store)
                        {
                            icon = "StoreNPC";
                        }
                        else if (realMapobj.GetComponent<AIContorller>().SelfType == NpcType.Make)
                        {
                            icon = "MakedNPC";
                        }
                    }
                }

                if (string.IsNullOrEmpty(icon))
                {
                    // The default icon is always filled in, so the following check always passes
                    // and every listed live NPC gets a marker.
                    icon = "NPCbiaoshi";
                }

                if (!string.IsNullOrEmpty(icon))
                {
                    ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, icon);
                }
            }

        }

        #endregion

        #region 宝箱,书本 (默认隐藏)

        // Treasure chests and books are drawn only while the player has the
        // VisiableTreasureBoxOnMiniMap status function. Otherwise their markers are removed.
        if (Status.IsHaveCurrentStatusFunc(StatusFuncType.VisiableTreasureBoxOnMiniMap, LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>()))
        {
            for (int i = 0; i < gateTreasureChestList.Count; i++)
            {
                string miniMapObj = "MiniMap" + gateTreasureChestList[i].Name;

                if (gateController.allObjList.ContainsKey(gateTreasureChestList[i].Name))
                {
                    GameObject realMapobj = gateController.allObjList[gateTreasureChestList[i].Name];
                    if (realMapobj == null)
                    {
                        HideObj(bgMap, miniMapObj);
                        continue;
                    }
                    // Requires a DoorObj on every treasure chest. CurrentStep 0 uses
                    // "BXOpenbiaoshi" and any other step uses "BXbiaoshi".
                    if (realMapobj.GetComponent<DoorObj>().CurrentStep == 0)
                    {
                        ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "BXOpenbiaoshi");
                    }
                    else
                    {
                        ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "BXbiaoshi");
                    }
                }
            }

            for (int i = 0; i < gateBookList.Count; i++)
            {
                string miniMapObj = "MiniMap" + gateBookList[i].Name;

                if (gateController.allObjList.ContainsKey(gateBookList[i].Name))
                {
                    var realMapobj = gateController.allObjList[gateBookList[i].Name];
                   
                    if (realMapobj == null)
                    {
                        HideObj(bgMap, miniMapObj);
                        continue;
                    }
                    if (!realMapobj.activeSelf)
                    {
                        HideObj(bgMap, miniMapObj);
                        continue;
                    }
                    ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "Bookbiaoshi");
                }
            }
        }
        else
        {
            // Removes the markers of chests and books whose live objects still exist while the
            // status function is absent.
            for (int i = 0; i < gateTreasureChestList.Count; i++)
            {
                string miniMapObj = "MiniMap" + gateTreasureChestList[i].Name;

                if (gateController.allObjList.ContainsKey(gateTreasureChestList[i].Name))
                {
                    if (gateController.allObjList[gateTreasureChestList[i].Name] != null)
                    {
                        HideObj(bgMap, miniMapObj);
                    }
                }
            }
            for (int i = 0; i < gateBookList.Count; i++)
            {
                string miniMapObj = "MiniMap" + gateBookList[i].Name;

                if (gateController.allObjList.ContainsKey(gateBookList[i].Name))
                {
                    if (gateController.allObjList[gateBookList[i].Name] != null)
                    {
                        HideObj(bgMap, miniMapObj);
                    }
                }
            }
        }

        #endregion

        #region 门
        // A door shows "Door" while its DoorObj.CurrentStep is below 1. An object without DoorObj,
        // or a door at step 1 or more, shows "DoorOpen".
        for (int i = 0; i < gateDoorList.Count; i++)
        {
            string miniMapObj = "MiniMap" + gateDoorList[i].Name;
            if (gateController.allObjList.ContainsKey(gateDoorList[i].Name))
            {
                var realMapobj = gateController.allObjList[gateDoorList[i].Name];
                if (realMapobj == null)
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }

                DoorObj door = realMapobj.GetComponent<DoorObj>();
                if (door != null && door.CurrentStep < 1)
                {
                    ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "Door", true);

                }
                else
                {
                    ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "DoorOpen", true);
                }
            }
        }
        #endregion
        #region 可破坏物
        // ChangeMap already kept only break items whose Paramet10 is true, so every live entry
        // here gets a marker.
        for (int i = 0; i < gateBreakItemList.Count; i++)
        {
            string miniMapObj = "MiniMap" + gateBreakItemList[i].Name;
            if (gateController.allObjList.ContainsKey(gateBreakItemList[i].Name))
            {
                var realMapobj = gateController.allObjList[gateBreakItemList[i].Name];
                if (realMapobj == null)
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }
                ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "BreakItem", true);
            }
        }
        #endregion
        
        #region 电梯
        // Elevators come from Door records with Paramet6 "Elevator". Their markers are removed
        // while the object is inactive.
        for (int i = 0; i < gateElevaterList.Count; i++)
        {
            string miniMapObj = "MiniMap" + gateElevaterList[i].Name;
            if (gateController.allObjList.ContainsKey(gateElevaterList[i].Name))
            {
                var realMapobj = gateController.allObjList[gateElevaterList[i].Name];
                if (realMapobj == null)
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }
                if (!realMapobj.activeSelf)
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }
                ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "Elevater", true);
            }
        }
        #endregion

        #region 存档点
        // Save point markers are drawn whether or not the object is active.
        for (int i = 0; i < gateSavePointList.Count; i++)
        {
            string miniMapObj = "MiniMap" + gateSavePointList[i].Name;
            if (gateController.allObjList.ContainsKey(gateSavePointList[i].Name))
            {
                var realMapobj = gateController.allObjList[gateSavePointList[i].Name];
                if (realMapobj == null)
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }

                ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "SavePoint", true);
            }
        }
        #endregion

        #region 传送点
        // Teleport markers use the list of objects whose name contains "Transfer".
        for (int i = 0; i < gateTransformList.Count; i++)
        {
            string miniMapObj = "MiniMap" + gateTransformList[i].Name;
            if (gateController.allObjList.ContainsKey(gateTransformList[i].Name))
            {
                var realMapobj = gateController.allObjList[gateTransformList[i].Name];
                if (realMapobj == null)
                {
                    HideObj(bgMap, miniMapObj);
                    continue;
                }

                ShowPosition(realMapobj.transform.position, bgMap, gate, miniMapObj, "Transform", true);
            }
        }
        #endregion
        // Writes the gate's display name only when the root has exactly eight children and the
        // seventh one is named "MapName".
        if (gameObject.transform.childCount == 8 && gameObject.transform.GetChild(6).gameObject.name == "MapName")
        {
            gameObject.transform.GetChild(6).GetComponent<UILabel>().text = LMapStatus.GetCurrentGate().UIShowName;
        }
    }

    public void CloseTaskIcon(string name,GameObject TaskFlag)
    {
        // Disables the sprites instead of destroying them, so UpdateTaskPP and ShowPosition can
        // show the same objects again. If the cached marker was destroyed, only the arrow is
        // handled.
        GameObject target = GetTaskTrackPP(name);
        if (target != null)
        {

            if (target.GetComponent<UISprite>().enabled)
            {
                target.GetComponent<UISprite>().enabled = false;
            }

        }

        if (TaskFlag != null)
        {
            TaskFlag.GetComponent<UISprite>().enabled = false;
        }


    }
    #endregion






    //背景地图,显示地图范围Rect,gate,角色对象
    private void AutoMoveMap(UISprite bgMap, EGate gate, UIPanel viewArea, int x, int y)
    {
        // Scrolls miniMapPanel so that map pixel (x, y) is centred in the viewport, clamping at
        // the map edges. The panel's local origin is the map centre, which is why the offsets are
        // measured from half the map size.
        if (gate == null || viewArea == null || miniMapPanel == null)
        {
            return;
        }

        int miniMapWidth = (int)(gate.MapWidth * Scale);
        int miniMapHeigth = (int)(gate.MapHeight * Scale);

        float vWidth;
        float vHeight;
        Vector4 rect = viewArea.finalClipRegion;

        vWidth = rect.z;
        vHeight = viewArea.finalClipRegion.w;

        int viewClipX = 0;
        int viewClipY = 0;

        // Example: a gate 200 units wide gives 2000 px, with a 400 px viewport. For x=100 (below
        // 200), viewClipX = (2000-400)/2 = 800, which pins the left edge. For x=1000 it is
        // 1000-1000 = 0, centred. For x=1900 it is -800. The middle case gives 800 at x=200, so
        // the scroll does not jump at the boundary.
        if (x < vWidth / 2)
        {
            viewClipX = (miniMapWidth - (int)vWidth) / 2;
        }
        else if (miniMapWidth - x < vWidth / 2)
        {
            viewClipX = -(miniMapWidth - (int)vWidth) / 2;
        }
        else
        {
            viewClipX = miniMapWidth / 2 - x;
        }

        if (y < vHeight / 2)
        {
            viewClipY = (miniMapHeigth - (int)vHeight) / 2;
        }
        else if (miniMapHeigth - y < vHeight / 2)
        {
            viewClipY = -(miniMapHeigth - (int)vHeight) / 2;
        }
        else
        {
            viewClipY = miniMapHeigth / 2 - y;
        }
        // While the main interface object is active, the map is shifted down by 80 px.
        if (mainInterface != null)
        {
            if (mainInterface.activeInHierarchy == true)
            {
                viewClipY -= 80;
            }
        }
        miniMapPanel.transform.localPosition = new Vector3(viewClipX, viewClipY, 0);
    }

    public static void Open(bool clear = false)
    {
        // Does nothing during the teaching gate or when there is no current gate controller.
        if (LTeachGate.Instance.InTeach)
            return;

        GateController gateController = LMapStatus.GetCurrentGateController();

        if (gateController == null)
        {
            return;
        }

        if (MiniMap == null)
        {
            // The first call builds the root from a prefab chosen by the current language and
            // attaches this controller.
            MiniMap = Instantiate(RENNETIXResource.Load("Prefabs/UI/MiniMapUIRoot_" + LGame.CurrentLanguage)) as GameObject;
            MiniMap.name = ObjName;
            MiniMap.AddComponent<MiniMapCtr>();
        }
        else
        {
            if (clear)
            {
                // Clearing sets gate to null, so the ChangeMap call below rebuilds even for the
                // same gate ID.
                MiniMap.GetComponent<MiniMapCtr>().ClearMap();
            }

            MiniMap.SetActive(true);
        }

        LGateShare.Instance.MiniMap = MiniMap;

        // Keeps the root across scene loads so that later Open calls reuse it.
        DontDestroyOnLoad(MiniMap);

        MiniMap.GetComponent<MiniMapCtr>().ChangeMap(LMapStatus.GetCurrentGateController().MyGate);
    }

    public static void Close()
    {

        // GameObject.Find returns only active objects, so closing an already inactive root has no
        // effect.
        GameObject obj = GameObject.Find(ObjName);

        if (obj != null)
        {
            obj.SetActive(false);

        }
    }

    /// <summary>
    /// Rebuilds all per-gate data: the object lists by category, the background sprite, the marker
    /// children and the fog grid. The gate is always read from the current gate controller, not
    /// from newGate; newGate is only used for the early-out.
    /// </summary>
    private void ChangeMap(EGate newGate)
    {
        // Same gate ID means the lists, markers and fog are already built for this gate.
        if (gate != null && gate.ID == newGate.ID)
        {
            return;
        }

        gate = LMapStatus.GetCurrentGateController().MyGate;

        // Splits the gate's object records into categories by Type, by Paramet6 tags and by
        // substrings of Name. Books and teleports are chosen by name alone, so one record can
        // appear in more than one list.
        gateNPCList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Type == GateObjectType.NPC).ToList();

        gateTreasureChestList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Type == GateObjectType.Door && c.Paramet6 == "Treasure").ToList();

        // Plain doors exclude every Paramet6 tag that is drawn elsewhere or is not drawn as a
        // door.
        gateDoorList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Type == GateObjectType.Door
            && c.Paramet6 != "Treasure" 
            && c.Paramet6 != "Elevator"
            && c.Paramet6 != "SavePoint" 
            && c.Paramet6 != "NotDoor"
            && c.Paramet6 != "MultistepDoor"
            ).ToList();

        gateBookList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Name.Contains("Book")).ToList();
        gateTransformList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Name.Contains("Transfer")).ToList();

        // bool.Parse throws if a break item's Paramet10 holds anything other than "true" or
        // "false".
        gateBreakItemList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Type == GateObjectType.BreakItem && !string.IsNullOrEmpty(c.Paramet10) && bool.Parse(c.Paramet10)).ToList();

        gateElevaterList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Type == GateObjectType.Door && c.Paramet6 == "Elevator").ToList();

        gateSavePointList = LMapStatus.GetCurrentGateController().GateObjList.Where(c => c.Type == GateObjectType.SavePoint).ToList();

        // Each gate has its own atlas named after the gate. If it is missing, the message is
        // logged and the previous atlas stays, while the sprite name still changes.
        UIAtlas uiAtlas = RENNETIXResource.Load<UIAtlas>("Prefabs/Atlas/MiniMap_" + gate.Name);
        //Viewport
        viewArea = transform.Find("MapPanel").GetComponent<UIPanel>();

        //Map
        miniMapPanel = transform.Find("MapPanel").Find("MiniMapPanel").GetComponent<UIPanel>();
        bgMap = transform.Find("MapPanel").Find("MiniMapPanel").Find("MiniMap").gameObject.GetComponent<UISprite>();
        Mapobj = bgMap.gameObject;
        if (uiAtlas == null)
        {
            Debug.Log("not find MiniMap atlas" + gate.Name);
        }
        else
        {
            bgMap.atlas = uiAtlas;
        }

        bgMap.spriteName = "MiniMap_" + gate.Name;

        // Sizes the background to the gate image's native pixel size.
        bgMap.MakePixelPerfect();

        // The cache is cleared because the destroy loop below removes most of the objects it
        // points to.
        picList.Clear();
        var doorpp = bgMap.transform.Find("DoorPP");
        if (doorpp != null)
        {
            doorAtlas = doorpp.gameObject.GetComponent<UISprite>().atlas;
        }
        // Destroys every child except the player and branch task markers, which removes the old
        // gate's markers and fog tiles. Destroy takes effect at the end of the frame, so
        // childCount and the indices stay stable during this forward loop.
        for (int i = 0; i < bgMap.transform.childCount; i++)
        {
            var child = bgMap.transform.GetChild(i);
            if (child.name == "PlayerPP" || child.name == "TaskTrackPP")
            {
                continue;
            }
            Destroy(child.gameObject);
        }

        // Cleared before CreatMapBlack adds the new tiles, because Dictionary.Add throws on
        // duplicate IDs.
        blackList.Clear();
        CreatMapBlack();
    }

    public void ClearMap()
    {
        gate = null;
    }

    private void ShowObj(GameObject realMapObj, UISprite miniMap, EGate gate, string miniMapObj, string icon)
    {

        // Places the marker through ShowPosition. For a character, it then faces the marker right,
        // or flips it 180 degrees around Y when IsCharForword is false.
        UISprite obj = ShowPosition(realMapObj.transform.position, miniMap, gate, miniMapObj, icon);
        if (obj != null && realMapObj.GetComponent<CharCtr>() != null)
        {
            if (realMapObj.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
            {
                obj.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                obj.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
        }
    }

    private void HideObj(UISprite miniMap, string miniMapObj)
    {

        // Destroys the marker but keeps its picList key. The next ShowPosition for that name finds
        // the stale entry, drops it and returns null, and the call after that creates a new
        // marker.
        if (!picList.ContainsKey(miniMapObj))
        {
            return;
        }
        if (picList[miniMapObj] != null)
        {
            GameObject.Destroy(picList[miniMapObj].gameObject);
        }
        else
        {
            picList.Remove(miniMapObj);
        }
    }

    private UISprite ShowPosition(Vector3 realMapObjPosition, UISprite miniMap, EGate gate, string miniMapObj, string icon, bool isDoor = false)
    {

        // Converts the world position into pixels from the map's bottom-left. Example: start (10,
        // 5), object (13.5, 7.2) gives an offset of (3.5, 2.2), which becomes (35, 22) after
        // scaling by 10 and truncating to int.
        Vector3 start = (Vector3)OneParamet.GetParametValue(gate.MapStartPosition, "vector3", Vector3.zero);

        float offsetX = realMapObjPosition.x - start.x;
        float offsetY = realMapObjPosition.y - start.y;

        int miniMapObjX = (int)(offsetX * Scale);
        int miniMapObjY = (int)(offsetY * Scale);

        // Only the player marker drives scrolling. Auto-centring stops while the user has panned
        // inside the menu, so manual panning is not undone.
        if (miniMapObj == "PlayerPP")
        {
            if (!MapMoveInControlModel || !IsInMenu)
            {
                PlayerPosition = new Vector2(miniMapObjX, miniMapObjY);
                AutoMoveMap(bgMap, gate, viewArea, miniMapObjX, miniMapObjY);
            }
        }

        UISprite obj = null;
        // A stale cache entry is dropped and null is returned this time. The next call finds or
        // creates the marker again.
        if (picList.ContainsKey(miniMapObj))
        {
            if (picList[miniMapObj] != null)
            {
                obj = picList[miniMapObj].gameObject.GetComponent<UISprite>();
            }
            else
            {
                picList.Remove(miniMapObj);
            }

        }
        else
        {
            // Reuses an existing child with this name, which keeps prefab markers such as
            // "PlayerPP", or creates a new sprite at depth 4.
            var marker = miniMap.transform.Find(miniMapObj);
            if (marker == null)
            {
                GameObject go = new GameObject();
                obj = go.AddComponent<UISprite>();
                go.name = miniMapObj;
                go.transform.parent = miniMap.gameObject.transform;
				
                // Needs "PlayerPP" already in picList. Update draws the player marker before any
                // other marker, which puts it there.
                obj.atlas = picList["PlayerPP"].GetComponent<UISprite>().atlas;
                obj.depth = 4;
                marker = go.transform;
            }
            else
            {
                obj = marker.gameObject.GetComponent<UISprite>();
            }
            picList.Add(miniMapObj, marker);
        }

        if (obj == null)
        {
            return null;
        }




        // Anchor offsets from the map's edges. Example: on a 2000x600 map, a 20x20 marker at (35,
        // 22) gets left 25, bottom 12, right -1955 and top -(600-22-20+5) = -563.
        int left = (miniMapObjX - obj.width / 2);
        int bottom = (miniMapObjY - obj.height / 2);
        int right = -(miniMap.width - miniMapObjX - obj.width / 2);
        int top = -(miniMap.height - miniMapObjY - obj.height + 5);

        obj.spriteName = icon;
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);
        obj.SetAnchor(miniMap.gameObject, left, bottom, right, top);

        // After anchoring, MakePixelPerfect sizes the marker to its sprite's native size.
        obj.MakePixelPerfect();

        return obj;
    }

    private void CreatMapBlack()
    {
        // Cached here for AutoMoveMap's 80 px shift and for checkSetActive's choice of culling.
        mainInterface = GameObject.Find("MainInterface(Clone)");
        ShowPool = new GameObject();
        ShowPool.transform.position = Mapobj.transform.position;
        // Returns early, leaving blackList empty, when there is no EGate record or saved status
        // for the current gate name. The saved status is matched by name ignoring case.
        EGate gate = LBase.ListAll<EGate>().FirstOrDefault(c => c.Name == LMapStatus.CurrentGateName);
        if (gate == null)
        {
            return;
        }

        stageIM = StatusManager.Instance.GStatus.MapStatusList.FirstOrDefault(c => c.Name.ToLower() == LMapStatus.CurrentGateName.ToLower());
        if (stageIM == null)
        {
            return;
        }
        // Multiplier for tile size: each fog tile is twice the pixel size of its grid cell and
        // stays centred on the cell.
        int i = 2;
        Vector3 start = (Vector3)OneParamet.GetParametValue(gate.MapStartPosition, "vector3", Vector3.zero);

        UISprite map = this.Mapobj.GetComponent<UISprite>();
        GameObject panel = Mapobj.transform.parent.gameObject;
        UIPanel clipPanel = panel.GetComponent<UIPanel>();
        // Sets the clip region to the full map size plus 10 px, keeping the existing centre.
        clipPanel.baseClipRegion = new Vector4(clipPanel.baseClipRegion.x, clipPanel.baseClipRegion.y, gate.MapWidth * Scale + 10, gate.MapHeight * Scale + 10);
        this.Mapobj.transform.parent = panel.transform;
        // The factor 5 is half of Scale, so the offset is zero when the sprite's pixel size equals
        // the gate size times Scale.
        float mapOffsetX = map.width / 2 - gate.MapWidth * 5;
        float mapOffsetY = map.height / 2 - gate.MapHeight * 5;
        this.Mapobj.transform.localPosition = new Vector3(0, 0, 0);
        this.Mapobj.transform.localPosition = new Vector3(Mapobj.transform.localPosition.x + mapOffsetX, Mapobj.transform.localPosition.y + mapOffsetY, 0);
        for (int u = 0; u < stageIM.MapGridList.Count; u++)
        {
            // Overwrites each cell's ID with its list index, which makes the blackList keys and
            // tile names match what checkSetActive looks up.
            stageIM.MapGridList[u].ID = u;
            float gridOffsetX = stageIM.MapGridList[u].StartX - start.x;
            int gridWidth = (int)(stageIM.MapGridList[u].Width * Scale);
            float gridOffsetY = stageIM.MapGridList[u].StartY - start.y;
            int gridHeight = (int)(stageIM.MapGridList[u].Height * Scale);
            bool haveBeenTo = stageIM.MapGridList[u].HaveBeenTo;
            int gridPixelX = (int)(gridOffsetX * Scale);
            int gridPixelY = (int)(gridOffsetY * Scale);
            GameObject nBlack = null;
            nBlack = Instantiate(GameResource.Load("Prefabs/UI/MapBlack")) as GameObject;
            nBlack.transform.parent = this.Mapobj.transform;
            nBlack.GetComponent<UISprite>().width = gridWidth * i;
            nBlack.GetComponent<UISprite>().height = gridHeight * i;
            nBlack.GetComponent<UISprite>().depth = 5;
            nBlack.transform.GetChild(0).GetComponent<UISprite>().width = gridWidth * i;
            nBlack.transform.GetChild(0).GetComponent<UISprite>().height = gridHeight * i;
            nBlack.transform.localScale = new Vector3(1, 1, 1);
            // Converts the cell centre from bottom-left pixels to centre-origin local coordinates.
            // Example: a 4x3 cell at (12, 6) with start (10, 5) gives 40x30 px at (20, 10). The
            // tile is 80x60 and centred at (40 - map.width/2, 25 - map.height/2).
            nBlack.transform.localPosition = new Vector3((gridPixelX + gridWidth / 2) - map.width / 2, (gridPixelY + gridHeight / 2) - map.height / 2);
            nBlack.transform.GetChild(0).GetComponent<UISprite>().depth = 5;
            nBlack.name = stageIM.MapGridList[u].ID.ToString();
            // Visited cells start fully transparent.
            if (haveBeenTo)
            {
                nBlack.GetComponent<UISprite>().alpha = 0f;
            }
            blackList.Add(stageIM.MapGridList[u].ID, nBlack);
        }
        // Toggling the map object off and on runs OnDisable and OnEnable on it and on its active
        // children, including the tiles just added.
        this.Mapobj.SetActive(false);
        this.Mapobj.SetActive(true);

        mapGridList = StatusManager.Instance.GStatus.MapStatusList.FirstOrDefault(c => c.Name.ToLower() == LMapStatus.CurrentGateName.ToLower()).MapGridList;
    }
    private void checkSetActive()
    {
        if (this.playerPic == null)
        {
            playerPic = GameObject.Find("PlayerPP").gameObject;
        }
        if (Time.frameCount % 10 == 0)
        {
            // Refetches the saved grid cells to pick up new HaveBeenTo flags. This method only
            // runs on Update frames that are multiples of 6, so the refetch happens on frames that
            // are multiples of 30.
            mapGridList = StatusManager.Instance.GStatus.MapStatusList.FirstOrDefault(c => c.Name.ToLower() == LMapStatus.CurrentGateName.ToLower()).MapGridList;
        }
        Vector3 playerPicPos = playerPic.transform.localPosition;
        for (int i = 0; i < mapGridList.Count; i++)
        {
            bool have = mapGridList[i].HaveBeenTo;
            GameObject nblack = this.blackList[mapGridList[i].ID];
            // Without the main interface, tiles more than 500 px horizontally or 200 px vertically
            // from the player marker are deactivated. Example: with the player at x=1000, a tile
            // at x=1600 is hidden and one at x=1400 is shown. With the main interface present,
            // every tile stays active.
            if (!mainInterface)
            {
                Vector3 tilePos = nblack.transform.localPosition;
                if (tilePos.x < playerPicPos.x - 500 || tilePos.x > playerPicPos.x + 500 || tilePos.y < playerPicPos.y - 200 || tilePos.y > playerPicPos.y + 200)
                {
                    if (nblack.activeInHierarchy)
                    {
                        this.blackList[mapGridList[i].ID].SetActive(false);
                    }
                }
                else
                {
                    if (!nblack.activeInHierarchy)
                    {
                        this.blackList[mapGridList[i].ID].SetActive(true);
                    }
                }
            }
            else
            {
                if (nblack.activeInHierarchy == false)
                {
                    this.blackList[mapGridList[i].ID].SetActive(true);
                }
            }
            // For visited cells, the tile's TweenAlpha is enabled.
            if (have == true)
            {
                TweenAlpha nta = nblack.GetComponent<TweenAlpha>();
                if (nta != null)
                {
                    nta.enabled = true;
                }
            }
        }
    }

    private GameObject UpdateTaskPP(UISprite miniMap,ETask taskInfo,GameObject TaskFlag,bool isMainTask)
    {




        // Places a guide arrow that points from the viewport edge toward an off-screen task
        // marker, and hides the arrow once the target is in view. Nothing changes while AllowPic
        // is inactive. The arrow is returned, possibly newly created.
        if (allowPic.activeInHierarchy)
        {
            Vector4 rect = viewArea.finalClipRegion;

            float vWidth = rect.z;
            float vHeight = viewArea.finalClipRegion.w;

            GameObject playerPos = miniMap.transform.Find("PlayerPP").gameObject;
            playerPos.transform.localScale = new Vector3(1f, 1f, 1f);
            string name = "TaskTrackPP";
            string prefix = string.Empty;
            if (isMainTask)
            {
                prefix = "Main";
            }
            // The main task uses "MainTaskTrackPP" and the branch task uses "TaskTrackPP". Both
            // markers were positioned by ShowPosition just before this call.
            var target = miniMap.transform.Find(prefix + name);
            if(target == null)
            {
                return null;
            }
            GameObject targetObj = target.gameObject;

            // The vector from the target marker to the player marker. The viewport is treated as
            // centred on the player.
            Vector3 targetPos = playerPos.transform.localPosition - targetObj.transform.localPosition;

            string GuideIconName = "MainLineTaskGuide_1";
            if (!taskInfo.IsMain)
            {
                GuideIconName = "BranchLineTaskGuide_1";
            }
            if (TaskFlag == null)
            {
               // Uses the TaskGuideFlag prefab when it loads. Otherwise a bare sprite is built
               // with the target marker's atlas at depth 10.
               var obj = RENNETIXResource.Load("Prefabs/UI/TaskGuideFlag");
                if (obj != null)
                {
                    TaskFlag = Instantiate(obj) as GameObject;
                }
                else
                {
                    TaskFlag = new GameObject();

                    TaskFlag.AddComponent<UISprite>();
                    TaskFlag.GetComponent<UISprite>().atlas = targetObj.GetComponent<UISprite>().atlas;
                    TaskFlag.GetComponent<UISprite>().depth = 10;
                }
                TaskFlag.name = prefix + "TaskFlag";
                TaskFlag.transform.parent = miniMap.gameObject.transform;
                TaskFlag.transform.localScale = new Vector3(1f,1f,1f);

            }

            // Sizes the arrow from the guide sprite's entry in the player marker's atlas.
            UISpriteData spriteData = picList["PlayerPP"].GetComponent<UISprite>().atlas.spriteList.FirstOrDefault(s => s.name == GuideIconName);
           

            if (spriteData != null)
            {
                TaskFlag.GetComponent<UISprite>().width = spriteData.width;
                TaskFlag.GetComponent<UISprite>().height = spriteData.height;
            }

            Vector3 removePos = new Vector3();
            //超过界限
            if (Mathf.Abs(targetPos.x) > vWidth / 2)
            {
                // Example: viewport 400 wide, arrow 20 wide, player x 1000, target x 600. Then
                // targetPos.x = 400 > 200, removePos.x = 400-200+10 = 210, and the arrow lands at
                // 600+210 = 810, just inside the left edge.
                removePos.x += targetPos.x > 0 ? targetPos.x - vWidth / 2 + TaskFlag.GetComponent<UISprite>().width / 2 : (targetPos.x < 0 ? targetPos.x + vWidth / 2 - TaskFlag.GetComponent<UISprite>().width / 2 : 0);

            }

            if (Mathf.Abs(targetPos.y) > vHeight / 2)
            {
                removePos.y += targetPos.y > 0 ? targetPos.y - vHeight / 2 : (targetPos.y < 0 ? targetPos.y + vHeight / 2 - TaskFlag.GetComponent<UISprite>().height : 0);
            }



            // When only one axis is outside the viewport, the other axis is scaled along the same
            // line. In the example, with targetPos.y 100, removePos.y = 210/400*100 = 52.5.
            if (removePos.x == 0 && removePos.y != 0)
            {
                removePos.x = removePos.y / targetPos.y * targetPos.x;
            }

            if (removePos.y == 0 && removePos.x != 0)
            {
                removePos.y = removePos.x / targetPos.x * targetPos.y;
            }

            // When the target is inside the viewport, removePos equals targetPos, so the arrow
            // lands exactly on the player marker. The distance check below then hides it.
            if (removePos.y == 0 && removePos.x == 0)
            {
                removePos = targetPos;
            }

            TaskFlag.GetComponent<UISprite>().spriteName = GuideIconName;

            TaskFlag.transform.localPosition = targetObj.transform.localPosition + removePos;
            // Rotates the arrow by the angle TextTaskTrack.angle_360 returns between the negative
            // X axis and targetPos.
            float angel = TextTaskTrack.angle_360(new Vector3(-1, 0, 0), targetPos);
            TaskFlag.transform.rotation = Quaternion.Euler(0, 0, angel);


            TaskFlag.GetComponent<UISprite>().MakePixelPerfect();
            TaskFlag.transform.localScale = new Vector3(1f, 1f, 1f);
            // A newly shown arrow with alpha below 1 starts fading in. TweenAlpha is paused so it
            // does not interfere with the fade.
            if (!TaskFlag.GetComponent<UISprite>().enabled)
            {
                TaskFlag.GetComponent<UISprite>().enabled = true;
                if (TaskFlag.GetComponent<UISprite>().alpha < 1)
                {
                    if (isMainTask)
                    {
                        MainTaskFadeType = 1;
                    }
                    else
                    {
                        BranchTaskFadeType = 1;
                    }

                    if (TaskFlag.GetComponent<TweenAlpha>() != null)
                    {
                        TaskFlag.GetComponent<TweenAlpha>().enabled = false;
                    }
                }

            }

            // An arrow sitting exactly on the player means the target is on screen, so the arrow
            // is hidden with alpha 0.
            if (Vector3.Distance(TaskFlag.transform.localPosition, playerPos.transform.localPosition) == 0)
            {
                if (TaskFlag.GetComponent<UISprite>().enabled)
                {
                    TaskFlag.GetComponent<UISprite>().enabled = false;
                    TaskFlag.GetComponent<UISprite>().alpha = 0;
                }
            }

            if (isMainTask)
            {
                // Raises alpha by 0.1 per call, capped at 1. From 0 this takes about ten calls,
                // which is about sixty frames at Update's refresh rate.
                if (MainTaskFadeType > 0)
                {
                    TaskFlag.GetComponent<UISprite>().alpha += 0.1f;
                    TaskFlag.GetComponent<UISprite>().alpha = Mathf.Min(1, TaskFlag.GetComponent<UISprite>().alpha);
                }
                else if (MainTaskFadeType < 0)
                {
                    TaskFlag.GetComponent<UISprite>().alpha -= 0.1f;
                    TaskFlag.GetComponent<UISprite>().alpha = Mathf.Max(0, TaskFlag.GetComponent<UISprite>().alpha);
                }
            }
            else
            {

                if (BranchTaskFadeType > 0)
                {
                    TaskFlag.GetComponent<UISprite>().alpha += 0.1f;
                    TaskFlag.GetComponent<UISprite>().alpha = Mathf.Min(1, TaskFlag.GetComponent<UISprite>().alpha);
                }
                else if (BranchTaskFadeType < 0)
                {
                    TaskFlag.GetComponent<UISprite>().alpha -= 0.1f;
                    TaskFlag.GetComponent<UISprite>().alpha = Mathf.Max(0, TaskFlag.GetComponent<UISprite>().alpha);
                }
            }
            // At either end of the fade, the fade state is cleared and TweenAlpha is resumed. An
            // arrow at alpha 0 is disabled.
            if (TaskFlag.GetComponent<UISprite>().alpha == 0 || TaskFlag.GetComponent<UISprite>().alpha == 1)
            {
                if (isMainTask) {
                    if(Mathf.Abs(MainTaskFadeType) > 0)
                    {
                        MainTaskFadeType = 0;
                    }
                }else if (!isMainTask)
                {
                    if (Mathf.Abs(BranchTaskFadeType) > 0)
                    {
                        BranchTaskFadeType = 0;
                    }
                }

                if(TaskFlag.GetComponent<UISprite>().alpha == 0)
                {
                    TaskFlag.GetComponent<UISprite>().enabled = false;
                }


                if (TaskFlag.GetComponent<TweenAlpha>() != null)
                {
                    TaskFlag.GetComponent<TweenAlpha>().enabled = true;
                }


                
            }
            // While the arrow is hidden, the target marker itself shows the main or branch task
            // flag instead.
            if (!TaskFlag.GetComponent<UISprite>().enabled)
            {
                string TaskIconName = "MainLineTaskFlag";
                if (!taskInfo.IsMain)
                {
                    TaskIconName = "BranchLineTaskFlag";
                }
                targetObj.GetComponent<UISprite>().spriteName = TaskIconName;
                targetObj.GetComponent<UISprite>().enabled = true;
                targetObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        return TaskFlag;
    }

    #region 键盘控制

    private void OnEnable()
    {
        // Each activation starts with auto-centring on and the warp guard cleared.
        MapMoveInControlModel = false;
        IsExcuteReturnToBase = false;
        ShowMoveTip();
    }
    //根据当前的操作模式显示状态栏中的提示
    private void ShowMoveTip()
    {
        // Tips are set only in menu mode. HandlePlan 0 selects the keyboard tips, and any other
        // value selects the controller tips.
        if (IsInMenu)
        {
            Transform HandMove = transform.Find("MiniMapTip").Find("HandMove");
            Transform KeyMove = transform.Find("MiniMapTip").Find("KeyMove");

            if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
            {
                HandMove.gameObject.SetActive(false);
                KeyMove.gameObject.SetActive(true);
            }
            else
            {
                HandMove.gameObject.SetActive(true);
                KeyMove.gameObject.SetActive(false);
            }

            Transform HandTip = transform.Find("ReturnCSDTip").Find("HandTip");
            Transform KeyTip = transform.Find("ReturnCSDTip").Find("KeyTip");
            Transform WarningMsg = transform.Find("ReturnCSDTip").Find("WarningMsg");


            // CheckWarpData also stores its result in returnData as a side effect. The warning is
            // shown when no destination qualifies.
            if (CheckWarpData() == null)
            {             
                WarningMsg.gameObject.SetActive(true);
            }
            else
            {
                WarningMsg.gameObject.SetActive(false);
            }
            UILabel WarningLab = WarningMsg.GetComponent<UILabel>();
            // Inside a global obstacle trigger, the warning is forced visible with one text.
            // Otherwise a different text is set, but visibility stays as CheckWarpData decided.
            // The text is chosen by whether the language is "CH".
            if (ObstacleTrigger.IsGlobalTriggerEnter)
            {
                WarningMsg.gameObject.SetActive(true);
                if (LGame.CurrentLanguage == "CH")
                {
                    WarningLab.text = "当前无法返回据点";
                }
                else
                {
                    WarningLab.text = "Não tem Base para retornada agora";
                }
            }
            else
            {
                if (LGame.CurrentLanguage == "CH")
                {
                    WarningLab.text = "当前无据点可返回";
                }
                else
                {
                    WarningLab.text = "Não tem Base para retornada agora.";
                }
            }

            if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
            {
                HandTip.gameObject.SetActive(false);
                KeyTip.gameObject.SetActive(true);

            }
            else
            {
                HandTip.gameObject.SetActive(true);
                KeyTip.gameObject.SetActive(false);
            }
        }
    }

    private void MoveMapController()
    {
        // Pans only in menu mode and after the map has been built.
        if (gate == null || viewArea == null || miniMapPanel == null)
        {
            return;
        }
        if (!IsInMenu)
        {
            return;
        }
        int x = (int)PlayerPosition.x;
        int y = (int)PlayerPosition.y;

        int miniMapWidth = (int)(gate.MapWidth * Scale);
        int miniMapHeigth = (int)(gate.MapHeight * Scale);

        float vWidth;
        float vHeight;
        Vector4 rect = viewArea.finalClipRegion;

        vWidth = rect.z;
        vHeight = viewArea.finalClipRegion.w;

        // Clamps the pan centre to where the viewport fits inside the map before moving. Example:
        // viewport 400 wide on a 2000 px map keeps x within 200..1800, so x=100 becomes 200 and L
        // moves it to 230.
        if (x < vWidth / 2)
        {
            x = (int)(vWidth / 2);
        }

        if (miniMapWidth - x < vWidth / 2)
        {
            x = miniMapWidth - (int)(vWidth / 2);
        }

        if (y < vHeight / 2)
        {
            y = (int)(vHeight / 2);
        }

        if (miniMapHeigth - y < vHeight / 2)
        {
            y = miniMapHeigth - (int)(vHeight / 2);
        }


        Vector3 viewClip = Vector3.zero;
        if (miniMapPanel != null)
        {
            viewClip = miniMapPanel.transform.localPosition;
        }



        // HandlePlan 0 uses the I, J, K and L keys. Any other value uses the right stick axes
        // "Axis4" and "Axis5" with a 0.5 dead zone. Each held direction moves 10 px vertically or
        // 30 px horizontally, and the moves add up within the same frame.
        if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
        {
            //Up
            if (Input.GetKey(KeyCode.I))
            {
                MapMoveInControlModel = true;
                y += 10;
                // Uses LMapStatus.GetCurrentGate() rather than the cached gate for sizing.
                AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);

            }
            //Left
            if (Input.GetKey(KeyCode.J))
            {
                MapMoveInControlModel = true;
                x -= 30;
                AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);

            }
            //Right
            if (Input.GetKey(KeyCode.L))
            {
                MapMoveInControlModel = true;
                x += 30;
                AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);

            }
            //Down
            if (Input.GetKey(KeyCode.K))
            {
                MapMoveInControlModel = true;
                y -= 10;
                AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);

            }
        }
        else
        {
            // right joystick 
            float r_joy_x = Input.GetAxis("Axis4");
            float r_joy_y = Input.GetAxis("Axis5");

            if (Mathf.Abs(r_joy_y) > 0.5f)
            {
                if (r_joy_y < 0)                                                           //Down
                {
                    MapMoveInControlModel = true;
                    y -= 10;
                    AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);
                }

                if (r_joy_y > 0)                                                           //Up
                {
                    MapMoveInControlModel = true;
                    y += 10;
                    AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);
                }
            }

            if (Mathf.Abs(r_joy_x) > 0.5f)
            {
                if (r_joy_x < 0)                                                           //Left
                {
                    MapMoveInControlModel = true;
                    x -= 30;
                    AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);
                }

                if (r_joy_x > 0)                                                           //Right
                {
                    MapMoveInControlModel = true;
                    x += 30;
                    AutoMoveMap(bgMap, LMapStatus.GetCurrentGate(), viewArea, x, y);
                }
            }

        }



        // PlayerPosition is updated only when the panel actually moved, so the next frame
        // continues panning from here. ShowPosition does not overwrite it while panning mode is on
        // in the menu.
        if (miniMapPanel != null && viewClip != miniMapPanel.transform.localPosition)
        {
            PlayerPosition = new Vector2(x, y);
        }

    }

    private void ReturnToBase()
    {
        // Opens the confirm prompt on the press frame of U (HandlePlan 0) or joystick button 5.
        // This happens only in menu mode, while the warning is hidden and the prompt is closed.
        if (gate == null)
        {
            return;
        }
        if (!IsInMenu) {
            return;
        }
        Transform WarningTip = transform.Find("ReturnCSDTip").Find("WarningMsg");
        if (WarningTip.gameObject.activeInHierarchy)
        {
            return;
        }

        Transform ReturnQue = transform.Find("ReturnQueJieMian");

        if (ReturnQue.gameObject.activeInHierarchy)
        {
            return;
        }



        if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
        {
            if (Input.GetKeyDown(KeyCode.U))
            {
                ShowPromp();
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                ShowPromp();
            }
        }
        



    }

    private void ShowPromp()
    {
        // Opens the prompt with Yes selected.
        Transform ReturnQue = transform.Find("ReturnQueJieMian");

        ReturnQue.gameObject.SetActive(true);
        UIToggle ReturnQueJYes = ReturnQue.Find("ReturnQueJYes").GetComponent<UIToggle>();
        UIToggle ReturnQueJNo = ReturnQue.Find("ReturnQueJNo").GetComponent<UIToggle>();
        ReturnQueJYes.value = true;
        ReturnQueJNo.value = false;
    }

    private void HidePromp()
    {
        Transform ReturnQue = transform.Find("ReturnQueJieMian");

        ReturnQue.gameObject.SetActive(false);
    }

    private void ExcuteReturnToBase()
    {
        // The guard is set before the destination check, so a failed attempt also blocks further
        // attempts until OnEnable.
        if (IsExcuteReturnToBase)
        {
            return;
        }
        IsExcuteReturnToBase = true;

        ReturnData data = CheckWarpData();
        if (data != null)
        {
            // Closes the UI first, then runs WarpTo 0.05 s later. Invoke finds the method by its
            // string name, so renaming WarpTo would stop the warp.
            UIGlobCtr.Instance.CloseUI();
            Invoke("WarpTo", 0.05f);
        }

    }

    private ReturnData CheckWarpData()
    {
        // The list order is the priority order. The first task listed that is in GetRewards state,
        // and is not skipped by the two rules below, supplies the destination.
        List<KeyValuePair<int, ReturnData>> returnTaskIDToWorpData = new List<KeyValuePair<int, ReturnData>>();
        returnTaskIDToWorpData.Add(new KeyValuePair<int, ReturnData>(21000001, new ReturnData(21, 2797.4f, 125.37f, 0f)));
        returnTaskIDToWorpData.Add(new KeyValuePair<int, ReturnData>(14000003, new ReturnData(12, 1924.72f, 72.99f, 0f)));
        returnTaskIDToWorpData.Add(new KeyValuePair<int, ReturnData>(8000006, new ReturnData(15, 941.27f, 98.36f, 0f)));
        returnTaskIDToWorpData.Add(new KeyValuePair<int, ReturnData>(8000003, new ReturnData(8, 940.61f, 98.35f, 0f)));

        IMRole currentPlayerStatus = LPlayerStatus.GetCurrentPlayerStatus();

        foreach (KeyValuePair<int, ReturnData> item in returnTaskIDToWorpData)
        {
            var task = currentPlayerStatus.TaskList.FirstOrDefault(c => c.TaskTemplateID == item.Key);

            if (task != null && task.State == IMRoleTaskState.GetRewards)
            {
                // Task 8000003 is skipped once 8000006 is also rewarded and qualifies, so the later
                // entry for the same area takes over.
                if (task.TaskTemplateID == 8000003)
                {
                    var nextTask = currentPlayerStatus.TaskList.FirstOrDefault(c => c.TaskTemplateID == 8000006);
                    var laterTask = currentPlayerStatus.TaskList.FirstOrDefault(c => c.TaskTemplateID == 15000003);
                    if (nextTask != null && nextTask.State == IMRoleTaskState.GetRewards
                        && (laterTask == null || laterTask.State == IMRoleTaskState.GetRewards))
                    {
                        continue;
                    }
                }
                // Task 8000006 is skipped while task 15000003 is in the list and not yet rewarded.
                // Example: with 8000003 and 8000006 rewarded and 15000003 present but unrewarded,
                // 8000006 is skipped. 8000003 is then kept, because its skip rule needs 15000003
                // absent or rewarded, so its data is returned.
                if (task.TaskTemplateID == 8000006)
                {
                    var laterTask = currentPlayerStatus.TaskList.FirstOrDefault(c => c.TaskTemplateID == 15000003);
                    if (laterTask != null && laterTask.State != IMRoleTaskState.GetRewards)
                    {
                        continue;
                    }
                }

                returnData = item.Value;
                return returnData;
            }
        }
        return null;
    }

    private void WarpTo()
    {
        // Sends a WarpGate event whose parameters are the gate ID and the position as "x*y*z".
        // Invariant culture keeps a period as the decimal mark, for example "941.27*98.36*0".
        OneEvent warpEvent = new OneEvent();
        warpEvent.Name = GameEventType.WarpGate;
        warpEvent.Params.Add(returnData.GateID.ToString());
        warpEvent.Params.Add(returnData.Position.x.ToString(CultureInfo.InvariantCulture) + "*" + returnData.Position.y.ToString(CultureInfo.InvariantCulture) + "*" + returnData.Position.z.ToString(CultureInfo.InvariantCulture));
        EventManager.ExcuteEvent(warpEvent);
    }

    private void KeyUpdate()
    {
        // While the prompt is open, Left selects Yes, Right selects No, UIEnter closes it and
        // returns to base if Yes is selected, and UICancel closes it. The else-if chain handles at
        // most one of these per frame.
        if (!IsInMenu)
        {
            return;
        }
        Transform ReturnQue = transform.Find("ReturnQueJieMian");

        if (ReturnQue.gameObject.activeInHierarchy)
        {
            UIToggle ReturnQueJYes = ReturnQue.Find("ReturnQueJYes").GetComponent<UIToggle>();
            UIToggle ReturnQueJNo = ReturnQue.Find("ReturnQueJNo").GetComponent<UIToggle>();
            if (InputManager.HaveInput(InputCode.Left, KeyPressType.Press))
            {
                ReturnQueJNo.value = false;
                ReturnQueJYes.value = true;
            }
            else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Press))
            {
                ReturnQueJNo.value = true;
                ReturnQueJYes.value = false;
            }
            else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Press))
            {
                HidePromp();
                if (ReturnQueJYes.value)
                {
                    ExcuteReturnToBase();

                }
            }
            else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Press))
            {
                HidePromp();
            }
        }


    }

    #endregion
}
