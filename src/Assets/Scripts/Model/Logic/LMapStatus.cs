/*
 * Tracks which gate (a map area with its own scene) the player is in and moves the player between
 * gates, keeping all of its state in static fields that live across scene loads. EnterGate does a
 * full single-scene load behind a black screen. The warp methods either teleport inside the
 * current gate or fall back to EnterGate. ChangeGate switches the current gate among scenes that
 * are already loaded, then loads the new gate's neighbours additively and discards the gates that
 * are no longer next to it. InitGate sets up a loaded gate: it builds the visit grid, attaches
 * behaviour components to the configured gate objects from their parameter strings, then places or
 * creates the player, camera, battle UI and shared objects. The remaining helpers toggle gate
 * objects by camera distance and conditions, read and write per-object saved status, write save
 * slots, and gather the effect names a gate's roles and events use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.DAL;
using Lemon;
using Lemon.Extensions;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Model.Logic
{
    public class LMapStatus
    {
        /// <summary>
        /// Counter used to give unique names to characters that CreateChar makes without an
        /// explicit object name. It is incremented before use, so the first such object is named
        /// charName + "_new1". Nothing in this class resets it.
        /// </summary>
        public static int NewObjID = 0;

        /// <summary>
        /// Set back to true by EnterGate. While true, InitGate and LoadPlayer load the save, place
        /// the player at the spawn point, build the object indexes and start the gate music. That
        /// work belongs to the first gate of a full scene load only.
        /// </summary>
        public static bool IsFirstGateLoad = true;

        /// <summary>
        /// Save ID handed to EnterGate. When it is non-empty on a first gate load, InitGate loads
        /// that save, LoadPlayer applies it to the player, and InitGate uses it to find the saved
        /// play time.
        /// </summary>
        public static string StatusID = null;

        /// <summary>
        /// Cleared by LoadPlayer the first time it reaches either of its first two branches. It
        /// lets the new-game branch (no save ID) run once per process, which includes generating
        /// the random locks.
        /// </summary>
        public static bool IsGameFirstOpened = true;

        /// <summary>
        /// Gate the player left in the last ChangeGate. EnterGate clears it because a full load has
        /// no previous neighbour.
        /// </summary>
        public static string PreviousGateName = null;

        /// <summary>
        /// Name of the gate the player is in. It is both the gate entity's Name and the name of
        /// that gate's root GameObject, which is how GetCurrentGate and GetCurrentGateController
        /// find them.
        /// </summary>
        public static string CurrentGateName = null;

        /// <summary>
        /// Width and height in world units of one visit-grid cell. CalculateMapGrid uses them to
        /// tile the map and SignalMapGrid uses them to locate the player.
        /// </summary>
        public static readonly float GridWidth = 5;

        public static readonly float GridHeight = 5;

        /// <summary>
        /// Number of cells on each side of the player's cell that SignalMapGrid also marks as
        /// visited. The value 2 gives a 5×5 block.
        /// </summary>
        public static readonly int GrowBoundsGrid = 2;

        /// <summary>
        /// Makes CreateGateSharedObjects build the shared sound, battle and task objects once per
        /// process. Nothing here resets it.
        /// </summary>
        private static bool IsCreatedGateSharedObjects = false;

        /// <summary>
        /// Pending warp state. WarpGateStart writes it so the later callbacks can read it. An ID of
        /// 0 means no warp is pending, and WarpGateEnd treats that as nothing to finish.
        /// </summary>
        private static int WarpGateID = 0;

        /// <summary>
        /// Warp destination. LoadPlayer also reads it after a cross-gate warp's full load. Because
        /// a value of Vector3.zero means "unset", a warp to exactly (0,0,0) falls back to the spawn
        /// point.
        /// </summary>
        private static Vector3 WarpGateTargetPosition = Vector3.zero;

        private static string WarpGateStatusID = null;

        public static bool WarpGateIsPlayEffect = false;

        private static bool WarpGateForceReplace = false;

        public static GameObject Gate_BodyLight = null;

        /// <summary>
        /// Cached gate entity behind GetCurrentGate. It is compared by name on every call, so a
        /// changed CurrentGateName causes a fresh lookup.
        /// </summary>
        private static EGate _CurrentGate = null;

        /// <summary>
        /// Cached root object of the current gate, found by name. EnterGate clears it so a stale
        /// object from the old scene is not reused.
        /// </summary>
        private static GameObject Gate_Root = null;

        /// <summary>
        /// Set by EnterGate before the fade so that ChangeGate ignores area triggers while a full
        /// load is in progress. This class only sets it.
        /// </summary>
        public static bool InGateChange = false;

        /// <summary>
        /// Gate names counted as fully loaded. IsAroundGateLoaded reads it, UnLoadGates removes
        /// entries from it, and EnterGate clears it.
        /// </summary>
        public static List<string> LoadedGateList = new List<string>();

        public static List<GameObject> CreatedObjList = new List<GameObject>();
        
        /// <summary>
        /// Gate names whose additive load has started or finished. BeginLoadGateList skips names
        /// already in it so a scene is never loaded twice. ChangeGate requires the current gate to
        /// be in it.
        /// </summary>
        public static List<string> LoadingAndLoadedGateList = new List<string>();

        /// <summary>
        /// Components copied onto the gate camera from the current gate's Art object. They are kept
        /// so the next MountCameraAfterEffects can remove them before copying a new set.
        /// </summary>
        public static List<Component> CameraAfterEffectList = new List<Component>();

        public static string DlcLevelStatusID = null;

        public static bool IsInDlcLevel = false;

        /// <summary>
        /// DLC level number. InitGate scales the starting item count from it through integer
        /// division by 10.
        /// </summary>
        public static int DlcLevelNum = 1;

        public static EGate GetCurrentGate()
        {
            // The cache is refreshed only when it is empty or names another gate. If no gate
            // entity has the current name, this returns null and the next call looks again.
            if (_CurrentGate == null || _CurrentGate.Name != CurrentGateName)
            {
                List<EGate> gateList = LBase.ListAllObject<EGate>();
                _CurrentGate = gateList.FirstOrDefault(c => c.Name == CurrentGateName);
            }

            return _CurrentGate;
        }

        public static GateController GetCurrentGateController()
        {
            // GameObject.Find only returns active objects, so an inactive gate root yields null
            // here rather than a stale reference.
            if (Gate_Root == null || Gate_Root.name != CurrentGateName)
            {
                Gate_Root = GameObject.Find(CurrentGateName);
            }

            if (Gate_Root == null)
            {
                return null;
            }

            return Gate_Root.GetComponent<GateController>();
        }
        
        /// <summary>
        /// Only the name changes. The cached gate and root are refreshed lazily on the next lookup
        /// because their names no longer match.
        /// </summary>
        public static void SetCurrentStage(string stageName)
        {
            CurrentGateName = stageName;
        }

        public static void EnterGate(string stageName, Vector3 targetPosition, string statusID = null, bool isPlayEffect = false)
        {
            // A non-empty statusID means the game is being loaded from a save. The role data held
            // by the global UI and the battle UI are dropped so that InitGate rebuilds them from
            // the save.
            if (!string.IsNullOrEmpty(statusID))
            {
                if (UIGlobCtr.Instance != null && UIGlobCtr.Instance.roleGameData != null)
                {
                    UIGlobCtr.Instance.roleGameData = null;
                }

                if (LGateShare.Instance.BattleUI != null)
                {
                    GameObject.DestroyObject(LGateShare.Instance.BattleUI);
                    LGateShare.Instance.BattleUI = null;
                }
            }

            // Raised before the fade starts so ChangeGate ignores gate triggers during the
            // transition.
            InGateChange = true;

            // Everything below runs inside the black-screen callback, so the scene swap happens
            // while the screen is covered.
            SkillEventsAct.BlackScreen(1000f, null, true, true, true, () =>
            {
                // Pooled characters belong to the old scene and are destroyed before it is
                // unloaded.
                CharPoolManager.DestroyAll();

                StatusID = statusID;
                PreviousGateName = null;
                // Marking this as the first gate load makes InitGate and LoadPlayer run their
                // one-time setup again for the new scene.
                IsFirstGateLoad = true;
                _CurrentGate = null;

                if (Gate_BodyLight != null)
                {
                    UnityEngine.Object.Destroy(Gate_BodyLight);
                }

                Gate_BodyLight = null;
                Gate_Root = null;

                CurrentGateName = stageName;

                // A single-mode load unloads every additive gate scene, so both lists start over.
                // Seeding the new gate lets ChangeGate's precondition pass and stops
                // BeginLoadGateList from loading it again as a neighbour.
                LoadedGateList.Clear();
                LoadingAndLoadedGateList.Clear();
                LoadingAndLoadedGateList.Add(CurrentGateName);

                SceneManager.LoadSceneAsync(stageName, LoadSceneMode.Single);
            }, true, string.Empty, true);
        }

        /// <summary>
        /// Starts a warp. The parameters are stored in static fields because the rest of the flow
        /// runs in later callbacks and possibly after a scene load. The player is paused until
        /// WarpGateEnd resumes it.
        /// </summary>
        public static void WarpGateStart(int gateID, Vector3 targetPosition, bool isPlayEffect, bool forceReplace, string statusId = null)
        {
            WarpGateStatusID = statusId;

            WarpGateID = gateID;
            WarpGateTargetPosition = targetPosition;
            WarpGateIsPlayEffect = isPlayEffect;
            WarpGateForceReplace = forceReplace;

            GameObject player = LPlayerStatus.GetCurrentPlayer();

            if (player != null)
            {
                player.GetComponent<CharCtr>().Pause();
            }

            // With the effect on, only the start motion is played here and the move is left to a
            // later WarpGatePlayerGo call. Without the effect, the move starts at once.
            if (WarpGateIsPlayEffect)
            {
                player.GetComponent<CharCtr>().ForcePlayMotion("Transmit_Start");
            }
            else
            {
                WarpGatePlayerGo();
            }
        }

        /// <summary>
        /// Performs the move chosen by WarpGateStart. The warp fields are not cleared on the
        /// cross-gate path, so LoadPlayer can still read WarpGateTargetPosition in the new scene.
        /// </summary>
        public static void WarpGatePlayerGo()
        {
            EGate gate = LBase.Get<EGate>(WarpGateID);          
            EGate currentGate = GetCurrentGate();

            // Same gate and no forced reload: the player is teleported inside the current scene
            // instead of reloading it.
            if (gate.ID == currentGate.ID && !WarpGateForceReplace)
            {
                SkillEventsAct.BlackScreen(2f, null, true, true, true, () =>
                {
                    // The camera jumps with the player on x and y but keeps its own z (its depth).
                    // For example, a target of (10,3,0) with the camera at (2,1,-10) moves the
                    // camera to (10,3,-10).
                    Vector3 cameraPosition = LWeather.GetGateCamera().transform.position;
                    LPlayerStatus.GetCurrentPlayer().transform.position = WarpGateTargetPosition;
                    LWeather.GetGateCamera().transform.position = new Vector3(
                        WarpGateTargetPosition.x,
                        WarpGateTargetPosition.y,
                        cameraPosition.z);

                    // Time-shift state is reset and the robot ball re-activated after the
                    // teleport, before the fade opens again and WarpGateEnd clears the warp.
                    LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().ResetTimeShiftStaus();
                    LPlayerStatus.GetCurrentPlayer().GetComponent<PlayerController>().ActiveRobotBall(true);

                    SkillEventsAct.BlackScreenClose(true, 1f, () =>
                    {
                        WarpGateEnd();
                    });
                }, true, string.Empty, false);
            }
            else
            {
                // A different gate, or a forced reload, goes through a full scene load that
                // carries the stored save ID.
                EnterGate(gate.Name, WarpGateTargetPosition, WarpGateStatusID);
            }
        }

        public static void WarpGateEnd()
        {
            // WarpGateID is 0 once a warp has finished or none was started, so repeated calls do
            // nothing.
            if (WarpGateID == 0)
            {
                return;
            }
                
            if (WarpGateIsPlayEffect)
            {
                LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().ForcePlayMotion("Transmit_End");
            }

            // All warp fields are reset before the player resumes, so a stale target position
            // cannot affect a later LoadPlayer.
            WarpGateID = 0;
            WarpGateStatusID = null;
            WarpGateTargetPosition = Vector3.zero;
            WarpGateIsPlayEffect = false;
            WarpGateForceReplace = false;

            LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().Resume();

            // The minimap is reopened after the warp unless a story sequence is running.
            if (!LGame.InStory)
            {
                MiniMapCtr.Open(false);
            }
        }

        /// <summary>
        /// 切换区域
        /// </summary>
        /// <param name="stageName"></param>
        public static void ChangeGate(string stageName)
        {
            // Three guards: no switching during a full load, no switching to the gate the player
            // is already in, and the current gate must be registered as loading or loaded.
            if (InGateChange)
            {
                return;
            }
            if (stageName == CurrentGateName)
            {
                return;
            }
            if (!LoadingAndLoadedGateList.Contains(CurrentGateName))
            {
                return;
            }
            // The names change before UnLoadGates runs. UnLoadGates reads the current gate, so it
            // keeps the new gate's neighbours and discards the rest.
            PreviousGateName = CurrentGateName;
            CurrentGateName = stageName;

            UnLoadGates();

            // The new gate's root is found by name, so its scene must already be present.
            // Neighbours load one per frame and there is no completion callback.
            LoadAroundGate(GetCurrentGateController(), 0, null);

            List<EGate> gateObjectList = LBase.ListAllObject<EGate>();
            EGate newGate = gateObjectList.FirstOrDefault(c => c.Name == CurrentGateName);

            // The title and music come from the entity of the gate just entered.
            Utility.ShowTitle(newGate.UIShowName, 1.5f);
            Sound.PlayBackGroundMusic(newGate.BackgroundMusic, 2, true);

            // The player's object-tip checker is pointed at the new gate after the switch.
            LPlayerStatus.GetCurrentPlayer().GetComponent<CheckObjectTip>().SetCurrentGateObj();
        }

        /// <summary>
        /// Queues the neighbours of a gate for additive loading. A neighbour is skipped when it has
        /// conditions and they fail. Only the first neighbour for each MapName is queued, so two
        /// gates on one map load one scene. loadInterval and the completion action are passed through to
        /// BeginLoadGateList.
        /// </summary>
        public static void LoadAroundGate(GateController gateController, float loadInterval, Action complatedAction)
        {
            EGate gate = LBase.ListAllObject<EGate>().FirstOrDefault(c => c.Name == gateController.name);
            // CanGoGates is a '|'-separated list of gate IDs compared as whole strings. For
            // example, "3|7" selects gates 3 and 7 but not 13. An empty value selects nothing.
            List<EGate> canGoGate = LBase.ListAllObject<EGate>()
               .Where(c => !string.IsNullOrEmpty(gate.CanGoGates) && gate.CanGoGates.Split('|').Contains(c.ID.ToString())).ToList();

            List<string> geteTransformList = new List<string>();
            List<string> added = new List<string>();

            foreach (var g in canGoGate)
            {
                // The first qualifying neighbour of each MapName wins. A later one on the same map
                // is skipped even if the earlier one failed its conditions, because 'added' is
                // only updated after the condition check passes.
                if (added.Contains(g.MapName))
                {
                    continue;
                }
                List<EGameCondition> conditionList = LObjectIndex.ListGameConditionByTypeAndOwnerID(ModelType.Gate, g.ID);

                if (conditionList.Count > 0 && !ConditionsManager.AllConditionsAgreedEx(conditionList))
                {
                    continue;
                }

                geteTransformList.Add(g.Name);

                added.Add(g.MapName);
            }

            // The loading coroutine runs on the gate controller, so Unity stops it if that
            // controller's GameObject is destroyed or deactivated.
            gateController.StartCoroutine(BeginLoadGateList(geteTransformList, loadInterval, complatedAction));
        }

        /// <summary>
        /// Returns false at the first neighbour that is missing from LoadedGateList and whose
        /// conditions pass, and true otherwise. Unlike LoadAroundGate, it does not group neighbours
        /// by MapName, and it passes even an empty condition list to the check.
        /// </summary>
        public static bool IsAroundGateLoaded(GateController gateController)
        {
            EGate gate = LBase.ListAllObject<EGate>().FirstOrDefault(c => c.Name == gateController.name);
            List<EGate> canGoGate = LBase.ListAllObject<EGate>()
               .Where(c => !string.IsNullOrEmpty(gate.CanGoGates) && gate.CanGoGates.Split('|').Contains(c.ID.ToString())).ToList();

            bool allLoaded = true;

            foreach (var g in canGoGate)
            {
                List<EGameCondition> conditionList = LObjectIndex.ListGameConditionByTypeAndOwnerID(ModelType.Gate, g.ID);
                if (!LoadedGateList.Contains(g.Name) && ConditionsManager.AllConditionsAgreedEx(conditionList))
                {
                    allLoaded = false;
                    break;
                }
            }

            return allLoaded;
        }

        /// <summary>
        /// Loads the listed scenes additively, one after another, pausing between loads. The
        /// completion callback is tied to the last entry: it fires after that entry finishes
        /// loading, or right away if the last entry was already known.
        /// </summary>
        public static IEnumerator BeginLoadGateList(List<string> geteTransformList, float loadInterval, Action complatedAction)
        {
            // An empty list completes immediately.
            if (geteTransformList.Count == 0)
            {
                if (complatedAction != null)
                {
                    complatedAction();
                }
            }

            for (int i = 0; i < geteTransformList.Count; i++)
            {
                // A name that is already loading or loaded is skipped. If it is the last entry, it
                // still triggers the callback. For example, with ["A","B"] and B already loaded, A
                // is loaded and the callback fires when the loop reaches B.
                if (LoadingAndLoadedGateList.Contains(geteTransformList[i]))
                {
                    if (i == geteTransformList.Count - 1 && complatedAction != null)
                    {
                        complatedAction();
                    }
                    continue;
                }

                // The name is registered before the load starts, so a second call made while this
                // one is loading skips it.
                LMapStatus.LoadingAndLoadedGateList.Add(geteTransformList[i]);

                var async = SceneManager.LoadSceneAsync(geteTransformList[i], LoadSceneMode.Additive);

                // The load is polled once per frame until Unity reports it done.
                while (async.isDone == false)
                {
                    yield return 0;
                }

                // The callback runs before the pause that follows, so callers do not wait for the
                // final interval.
                if (i == geteTransformList.Count - 1)
                {
                    if (complatedAction != null)
                    {
                        complatedAction();
                    }
                }

                if (async.isDone)
                {
                    // loadInterval is the pause between loads in seconds. A value of 0 waits one frame.
                    if (loadInterval == 0)
                    {
                        yield return 0;
                    }
                    else
                    {
                        yield return new WaitForSeconds(loadInterval);
                    }
                }
            }
        }

        public static void UnLoadGates()
        {
            // Keeps the current gate and every gate its CanGoGates lists. Every other tracked gate
            // is removed by destroying the GateRoot object of its GateController. The scene itself
            // is not unloaded here.
            List<EGate> gateObjectList = LBase.ListAllObject<EGate>();
            List<EGate> canGoGate = gateObjectList.Where(c => !string.IsNullOrEmpty(GetCurrentGate().CanGoGates) && GetCurrentGate().CanGoGates.Split('|').Contains(c.ID.ToString())).ToList();
            List<string> geteTransformList = new List<string>();
            foreach (var g in canGoGate)
            {
                geteTransformList.Add(g.Name);
            }

            // Names are collected first and removed after the loop, because removing from a
            // List<T> while enumerating it throws.
            List<string> willremove = new List<string>();
            foreach (string name in LoadingAndLoadedGateList)
            {
                if (name == CurrentGateName)
                {
                    continue;
                }

                if (!geteTransformList.Contains(name))
                {
                    willremove.Add(name);

                    GameObject gameObject = GameObject.Find(name);

                    // The name may resolve to nothing or to an object without a GateController,
                    // for example while its scene is still loading. It is then only dropped from
                    // the lists.
                    if (gameObject != null && gameObject.GetComponent<GateController>() != null)
                    {
                        GameObject.DestroyObject(gameObject.GetComponent<GateController>().GateRoot);
                    }
                }
            }

            LoadingAndLoadedGateList.RemoveAll(c => willremove.Contains(c));
            LoadedGateList.RemoveAll(c => willremove.Contains(c));
        }

        /// <summary>
        /// Prepares a freshly loaded gate. The order matters: the save is loaded before anything
        /// reads it; objects are mounted before LoadPlayer, which looks for the mounted PlayerBorn;
        /// the player exists before the camera targets it; the UI exists before the shared objects
        /// and the gate opening.
        /// </summary>
        public static void InitGate(GateController gateController, List<int> haveMountObjList)
        {
            // The save is applied only on the first gate of a full load with a save ID, and not
            // during the teaching gate.
            if (!string.IsNullOrEmpty(StatusID) && IsFirstGateLoad && !LTeachGate.Instance.InTeach)
            {
                StatusManager.Instance.LoadAllStatus(StatusID);

                // A DLC level starts with no tasks and a single shortcut key holding item 206. The
                // count uses integer division: levels 1–9 give 5×1 = 5, levels 10–19 give 10, and
                // level 25 gives 15.
                if (IsInDlcLevel)
                {
                    IMRole roleStatus = LPlayerStatus.GetCurrentPlayerStatus();
                    roleStatus.TaskList.Clear();
                    roleStatus.ShortcutKeyList.Clear();
                    roleStatus.ShortcutKeyList.Add(new IMRoleShortcutKey
                    {
                        Key = "Alpha1",
                        IsSelected = true,
                        Num = 5 * (1 + DlcLevelNum / 10),
                        Position = 1,
                        PropsID = 206
                    });
                }
            }

            // The area trigger component is added at most once, so reinitialising a gate does not
            // stack duplicates.
            Transform triggerTran = gateController.transform.Find("GateAreaTrigger");
            if (triggerTran != null)
            {
                if (triggerTran.gameObject.GetComponent<GateAreaTrigger>() == null)
                {
                    triggerTran.gameObject.AddComponent<GateAreaTrigger>();
                }
            }

            // Each stage is timed with DateTime.Now and the elapsed milliseconds are written to
            // the debug log.
            DateTime now = DateTime.Now;
            CalculateMapGrid(gateController);

            Utility.DebugLog("CalculateMapGrid耗时:" + (DateTime.Now - now).TotalMilliseconds);

            now = DateTime.Now;
            // NPC objects are excluded here. They are mounted later by MountAllNPC or
            // SynchronousMountAllNPC.
            MountAllWithOutNPCScript(gateController, haveMountObjList);

            Utility.DebugLog("MountAllWithOutNPCScript耗时:" + (DateTime.Now - now).TotalMilliseconds);

            now = DateTime.Now;
            CharPoolManager.LoadGateCharToPool(gateController);

            Utility.DebugLog("LoadCharToPool耗时:" + (DateTime.Now - now).TotalMilliseconds);

            now = DateTime.Now;
            LoadPlayer(gateController);
            CreateMainCamera(gateController);


            // The battle UI is created only once and then reused across gates. It is named "UI
            // Root" because SaveGame finds it by that name to read its PlayTimer.
            if (LGateShare.Instance.BattleUI == null)
            {
                GameObject BattleUI = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/BattleUI")) as GameObject;
                BattleUI.name = "UI Root";

                GameObject topLeft = BattleUI.transform.Find("TopLeft").gameObject;
                topLeft.GetComponent<CharUICtr>().PlayerObject = LPlayerStatus.GetCurrentPlayer();

                Camera camera = BattleUI.transform.Find("Camera").GetComponent<Camera>();
                camera.enabled = true;

                LGateShare.Instance.BattleUI = BattleUI;

                // The saved play time is restored from the save entry whose ID equals StatusID.
                // Without a match, the timer keeps its initial value.
                List<IMGameTable> games = StatusManager.Instance.GetGameList();
                IMGameTable gameTable = games.FirstOrDefault(c => c.ID == StatusID);

                if (gameTable != null)
                {
                    BattleUI.GetComponent<PlayTimer>().time_All = gameTable.PlayTime;
                }
            }
            else
            {
                // An existing UI is re-shown together with its first child and that child's first
                // child, which may have been hidden earlier.
                LGateShare.Instance.BattleUI.SetActive(true);
                LGateShare.Instance.BattleUI.transform.GetChild(0)
                    .gameObject.SetActive(true);
                LGateShare.Instance.BattleUI.transform.GetChild(0).GetChild(0)
                    .gameObject.SetActive(true);

            }

            Utility.DebugLog("LoadPlayer耗时:" + (DateTime.Now - now).TotalMilliseconds);

            now = DateTime.Now;
            CreateGateSharedObjects(gateController);

            RENNETIXResource.UnLoadAllAssetBundle();


            // The global UI controller is pointed at the main UI held by LGateShare.
            var findUI = UnityEngine.Object.FindObjectOfType<UIGlobCtr>();
            findUI.ui = LGateShare.Instance.MainUI;


            Utility.DebugLog("CreateGateSharedObjects耗时:" + (DateTime.Now - now).TotalMilliseconds);

            now = DateTime.Now;

            LGateShare.Instance.OpenGate();

            // The object indexes and background music are set up only on the first gate of a full
            // load. ChangeGate plays the music for later switches.
            if (IsFirstGateLoad)
            {
                LObjectIndex.InitAllIndex();
                Sound.PlayBackGroundMusic(gateController.MyGate.BackgroundMusic, 2, true);
            }

            Utility.DebugLog("初始化所有对象索引耗时:" + (DateTime.Now - now).TotalMilliseconds);
        }

        /// <summary>
        /// Makes sure the player exists and is positioned, then applies save data through one of
        /// three mutually exclusive branches: loading a save, a brand-new game, or the first gate
        /// after a full load without a save.
        /// </summary>
        public static void LoadPlayer(GateController gateController)
        {
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            // A player is created only when none exists. Since it is marked DontDestroyOnLoad, it
            // normally survives later scene loads and this block runs rarely.
            if (player == null)
            {
                // The PlayerBorn component found here was attached by MountOneScript from a gate
                // object's parameters. Its prefab name is both the character to create and the
                // base of the object name.
                PlayerBorn playerBorn = UnityEngine.Object.FindObjectOfType<PlayerBorn>();
                String _playerPrefab = playerBorn.m_PlayerPrefab;

                player = CreateChar(gateController, _playerPrefab, _playerPrefab + "_Player");
                player.SetActive(true);

                // The player is detached from any parent, because DontDestroyOnLoad below only
                // works on root objects.
                player.transform.parent = null;
                player.transform.rotation = playerBorn.transform.rotation;
                player.tag = "Player";

                CharInstanceModel charInstanceModel = player.GetComponent<CharInstanceModel>();
                if (charInstanceModel != null)
                {
                    charInstanceModel.RoleStatus.SideNum = CampType.Player;

                }

                // 加入玩家操作
                PlayerController playerController = player.GetComponent<PlayerController>();
                if (playerController == null)
                {
                    playerController = player.AddComponent<PlayerController>();
                }
                playerController.FrameNumber = 1;


                player.transform.position = playerBorn.transform.position;

                if (player.GetComponent<CheckObjectTip>() == null)
                {
                    player.AddComponent<CheckObjectTip>();
                }


                UnityEngine.Object.DontDestroyOnLoad(player);


                GameObject mainCamera = LWeather.GetGateCamera();
                if (mainCamera != null)
                {
                    if (mainCamera.GetComponent<GamePlayCameraCtr>() != null)
                    {
                        mainCamera.GetComponent<GamePlayCameraCtr>().m_TargetTransform = player.transform; //设置摄像机跟踪目标为玩家
                    }
                }
                
                // A player status that already exists is attached to the new character, together
                // with its skill cast list.
                IMRole roleStatus = LPlayerStatus.GetCurrentPlayerStatus();
                if (roleStatus != null)
                {
                    charInstanceModel.RoleStatus = roleStatus;
                    player.GetComponent<CharSkillCtr>().SkillCastList = roleStatus.SkillCastList;
                }

                player.GetComponent<CharCtr>().InitCharForword();
            }

            // The DLC save ID is remembered separately from StatusID.
            if (IsInDlcLevel && !string.IsNullOrEmpty(StatusID))
            {
                DlcLevelStatusID = StatusID;
                
            }

            // Save-load branch: the player's stats come from the save, weather and robot ball are
            // restored, status triggers are re-evaluated, the minimap is closed and the player is
            // healed to full.
            if (!string.IsNullOrEmpty(StatusID) && IsFirstGateLoad&&!LTeachGate.Instance.InTeach)
            {
                LPlayerStatus.LoadStatus(player); // 加载玩家属性到GameData.RoleStatusList

                LWeather.LoadWeather(LWeather.GetGateWeatherObj());
                player.GetComponent<PlayerController>().ActiveRobotBall(true);
                  
                Status.RoleStatusTrigger(player, StatusFuncType.AchievementTrigger, false);
                Status.RoleStatusTrigger(player, StatusFuncType.LevelUpTrigger, false);
                Status.RoleStatusTrigger(player, StatusFuncType.CharIllustrationTrigger, false);
                Status.RoleStatusTrigger(player, StatusFuncType.MaterialTrigger, false);
                IsGameFirstOpened = false;
                MiniMapCtr.Close();

                UIGlobCtr ui = UnityEngine.Object.FindObjectOfType<UIGlobCtr>();
                if (ui != null)
                {
                    ui.manimapbool = false;
                    ui.transform.GetChild(0).gameObject.SetActive(true);
                }

                IMRole role = player.GetComponent<CharInstanceModel>().RoleStatus;

                // The player is healed to the LifeLimit of its fight attributes, whatever HP was
                // saved.
                role.CurHP = role.FightAttribute.LifeLimit;
            }
            else if (IsGameFirstOpened)
            {
                IsGameFirstOpened = false;

                LPlayerStatus.LoadStatus(player); // 加载玩家属性到GameData.RoleStatusList

                player.GetComponent<CharInstanceModel>().RoleStatus.MasteryNum = 0;    //isoverwrite的时不能设置属性，现将属性写死

                PlayerBorn playerBorn = UnityEngine.Object.FindObjectOfType<PlayerBorn>();
                player.transform.position = playerBorn.transform.position;

                player.GetComponent<CharCtr>().InitCharForword();
                InitRandomLock();
            }
            else if (IsFirstGateLoad)
            {
                PlayerBorn playerBorn = UnityEngine.Object.FindObjectOfType<PlayerBorn>();
                player.transform.position = playerBorn.transform.position;

                if (WarpGateTargetPosition != Vector3.zero)
                {
                    LPlayerStatus.GetCurrentPlayer().transform.position = WarpGateTargetPosition;
                }

                player.GetComponent<CharCtr>().InitCharForword();

                player.GetComponent<PlayerController>().ActiveRobotBall(true);

            }

            // These steps run on every call, whichever branch ran above, so a reused player is
            // re-registered and its controller re-enabled.
            LGateShare.Instance.Player = player;
            player.GetComponent<PlayerController>().enabled = true;

            LPlayerStatus.RefreshPlayerFigure(player);
        }

        public static void CreateMainCamera(GateController gateController)
        {
            // A weather object is created from its prefab only when none exists, and it is given
            // the name held in LWeather.GateWeatherName.
            if (LWeather.GetGateWeatherObj() == null)
            {
                GameObject UniStormPrefab = RENNETIXResource.Load<GameObject>("Prefabs/Other/UniStormPrefab_C_Basic");
                GameObject weather = GameObject.Instantiate(UniStormPrefab);
                weather.name = LWeather.GateWeatherName;

                weather.SetActive(true);
                LWeather.LoadWeather(weather);
            }

            LWeather.GetGateWeatherObj().SetActive(true);

            // Any camera focus or camera animation left over from the previous gate is cancelled
            // before the camera starts following the player.
            var gamePlayCameraCtr = LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>();
            gamePlayCameraCtr.CancelCameraFocus();
            gamePlayCameraCtr.CancelAnimatorPlay();

            GameObject player = LPlayerStatus.GetCurrentPlayer();
            gamePlayCameraCtr.m_TargetTransform = player.transform;

            // The camera snaps to the player on x and y and keeps its z depth, so the new gate
            // does not start with a camera pan.
            Vector3 cameraPosition = LWeather.GetGateCamera().transform.position;
            Vector3 PlayerPosition = LPlayerStatus.GetCurrentPlayer().transform.position;
            LWeather.GetGateCamera().transform.position = new Vector3(
                PlayerPosition.x, PlayerPosition.y, cameraPosition.z);

            MountCameraAfterEffects(LWeather.GetGateCamera());
        }

        public static void MountCameraAfterEffects(GameObject cameraObj)
        {
            // Copies every MonoBehaviour on the current gate's Art object onto the camera, so each
            // gate can define its own post effects.
            GameObject gameArt = GetCurrentGateController().Art;

            // The previous gate's copies are removed first so effects do not stack across gates.
            // DestroyImmediate removes them at once, before components of the same type are added
            // again in this call.
            foreach (var c in CameraAfterEffectList)
            {
                UnityEngine.Object.DestroyImmediate(c);
            }

            CameraAfterEffectList.Clear();

            foreach (var sourceCom in gameArt.GetComponents<MonoBehaviour>())
            {
                Type type = sourceCom.GetType();
                Component endCom = cameraObj.AddComponent(type);

                AttrCopy(sourceCom, endCom);

                CameraAfterEffectList.Add(endCom);
            }
        }

        /// <summary>
        /// Copies only the fields that Type.GetFields returns, meaning public fields (including
        /// static ones). Properties and non-public serialized fields are not transferred.
        /// </summary>
        private static void AttrCopy(object source, object target)
        {
            foreach (var field in source.GetType().GetFields())
            {
                field.SetValue(target, field.GetValue(source));
            }
        }

        /// <summary>
        /// 创建公有对象，只创建一次
        /// </summary>
        /// <param name="gateController"></param>
        public static void CreateGateSharedObjects(GateController gateController)
        {
            // Shared objects are created once per process and then stored in LGateShare for every
            // gate.
            if (IsCreatedGateSharedObjects)
            {
                return;
            }
            IsCreatedGateSharedObjects = true;

            GameObject player = LPlayerStatus.GetCurrentPlayer();

            GameObject SoundControlCenter = new GameObject();
            SoundControlCenter.name = "SoundCtr";
            SoundControlCenter.AddComponent<GlobalSoundSettings>();

            GameObject gameObject_SharedBattleCtr = new GameObject();
            gameObject_SharedBattleCtr.name = "SharedBattleCtr";
            gameObject_SharedBattleCtr.transform.position = Vector3.zero;
            gameObject_SharedBattleCtr.AddComponent<SharedBattleCtr>();
            gameObject_SharedBattleCtr.AddComponent<EffectMgr>();
            gameObject_SharedBattleCtr.transform.position = Vector3.zero;

            GameObject gameObject_Gate_TaskCtr = new GameObject();
            gameObject_Gate_TaskCtr.name = "Gate_TaskCtr";
            gameObject_Gate_TaskCtr.AddComponent<TaskCtr>();

            LGateShare.Instance.ShareSound = SoundControlCenter;
            LGateShare.Instance.SharedBattle = gameObject_SharedBattleCtr;
            LGateShare.Instance.ShareTask = gameObject_Gate_TaskCtr;
        }

        public static void CalculateMapGrid(GateController gateController)
        {
            // The stage record is matched case-insensitively. A new record is stored with the
            // lower-cased gate name.
            IMStage stage = StatusManager.Instance.GStatus.MapStatusList.FirstOrDefault(
                    c => c.Name.ToLower() == gateController.name.ToLower());

            if (stage == null)
            {
                stage = new IMStage
                {
                    Name = gateController.name.ToLower()
                };

                StatusManager.Instance.GStatus.MapStatusList.Add(stage);
            }

            //如果保存过mapgrid 则不重新计算了
            if (stage.MapGridList.Count != 0)
            {
                return;
            }

            // The grid is laid out from the gate's start position in cells of
            // GridWidth×GridHeight. For example, a start of (0,0), a width of 12 and a height of 5
            // give x = 0, 5, 10 and y = 0, which is three cells. The last column extends past the
            // map edge.
            EGate gate = LBase.ListAllObject<EGate>().FirstOrDefault(c => c.Name == gateController.name);
            Vector3 startPosition = (Vector3)OneParamet
                .GetParametValue(gate.MapStartPosition, "vector3", Vector3.zero);

            for (float x = startPosition.x; x < startPosition.x + gate.MapWidth; x = x + GridWidth)
            {
                for (float y = startPosition.y; y < startPosition.y + gate.MapHeight; y = y + GridHeight)
                {
                    // Cells are added column by column (outer x loop, inner y loop) and stored in
                    // the stage record, so a saved grid is reused on later loads.
                    IMMapGrid mapGrid = new IMMapGrid()
                    {
                        StartX = x,
                        StartY = y,
                        Width = GridWidth,
                        Height = GridHeight
                    };

                    stage.MapGridList.Add(mapGrid);
                }
            }
        }

        /// <summary>
        /// Marks the grid cell holding the player, and a block of cells around it, as visited in
        /// the current stage's record.
        /// </summary>
        public static void SignalMapGrid()
        {
            List<IMStage> stageStatusList = StatusManager.Instance.GStatus.MapStatusList;
            IMStage stage = stageStatusList.FirstOrDefault(
            c => c.Name.ToLower() == CurrentGateName.ToLower());

            if (stage == null)
            {
                return;
            }

            Vector3 playerP = LPlayerStatus.GetCurrentPlayer().transform.position;
            // Containment is half-open: a point exactly on a cell's left or bottom edge belongs to
            // that cell. A player outside every cell marks nothing.
            IMMapGrid mapGrid = stage.MapGridList.FirstOrDefault(c => playerP.x >= c.StartX && playerP.x < c.StartX + GridWidth
                && playerP.y >= c.StartY && playerP.y < c.StartY + GridHeight);

            if (mapGrid != null)
            {
                mapGrid.HaveBeenTo = true;

                if (GrowBoundsGrid > 0)
                {
                    // The bounds span GrowBoundsGrid cells before the cell and GrowBoundsGrid+1
                    // cell widths after its start. For example, with a cell at x=10: minX = 10−10
                    // = 0 and maxX = 10+15 = 25, so cells starting at 0, 5, 10, 15 and 20 are
                    // marked, five per axis.
                    float minX = mapGrid.StartX - GridWidth * GrowBoundsGrid;
                    float maxX = mapGrid.StartX + GridWidth * (GrowBoundsGrid + 1);

                    float minY = mapGrid.StartY - GridHeight * GrowBoundsGrid;
                    float maxY = mapGrid.StartY + GridHeight * (GrowBoundsGrid + 1);

                    var roundGrid = stage.MapGridList.Where(c =>
                                c.StartX >= minX && c.StartX < maxX && c.StartY >= minY && c.StartY < maxY).ToList();

                    roundGrid.ForEach(g =>
                    {
                        g.HaveBeenTo = true;
                    });
                }

            }
        }

        public static void MountAllWithOutNPCScript(GateController gateController, List<int> mountObjList)
        {
            EGate gate = LBase.ListAllObject<EGate>().FirstOrDefault(c => c.Name == gateController.name);

            //关卡对象
            var npcList = LObjectIndex.ListGateObjByGateID(gateController.MyGate.ID)
                .Where(c => c.Type == GateObjectType.NPC)
                .ToList();

            List<EGateObject> gateObjList = LObjectIndex.ListGateObjByGateID(gate.ID)
                .Where(c => !npcList.Any(n => n.Name == c.Name)).ToList();

            foreach (var gobj in gateObjList)
            {
                MountOneScript(gateController, mountObjList, gobj);
            }
        }

        /// <summary>
        /// Attaches the behaviour component for one gate object and configures it from that
        /// object's Paramet strings. The object is looked up by name in the gate's allObjList.
        /// </summary>
        private static void MountOneScript(GateController gateController, List<int> mountObjList, EGateObject gobj)
        {
            // An object ID already in the list, or a name with no scene object, is skipped.
            if (mountObjList.Contains(gobj.ID))
            {
                return;
            }
            if (!gateController.allObjList.ContainsKey(gobj.Name))
            {
                return;
            }
            GameObject gameObject = gateController.allObjList[gobj.Name];
            // The ID is recorded before configuration, so an object whose parameters throw below
            // is not retried on later calls.
            mountObjList.Add(gobj.ID);

            // Any parse or lookup failure is caught and logged with the gate name, object name,
            // type and stack trace, and then the next object is processed. Fields assigned before
            // the failure keep their values.
            try
            {
                switch (gobj.Type)
                {
                    case GateObjectType.Bed:
                        {
                            BedObj bedObj = gameObject.AddComponent<BedObj>();
                            gateController.GateBeds.Add(bedObj);
                            break;
                        }
                    case GateObjectType.MusicTrigger:
                        {
                            break;
                        }

                    case GateObjectType.BreakItem:              
                        // Parameters in order: save flag, HP, effect name, shake time, shake
                        // range, shake falloff, hit sound and break sound. The floats are parsed
                        // with the invariant culture, so "0.5" reads the same under any system
                        // locale.
                        BreakItemCtr breakItemCtr = gameObject.AddComponent<BreakItemCtr>();
                        breakItemCtr.SaveStatus = bool.Parse(gobj.Paramet1);
                        breakItemCtr.HP = int.Parse(gobj.Paramet2);
                        breakItemCtr.EffectName = gobj.Paramet3;
                        breakItemCtr.ShakeTime = float.Parse(gobj.Paramet4, CultureInfo.InvariantCulture);
                        breakItemCtr.ShakeRange = float.Parse(gobj.Paramet5, CultureInfo.InvariantCulture);
                        breakItemCtr.ShakeLostParam = float.Parse(gobj.Paramet6, CultureInfo.InvariantCulture);
                        breakItemCtr.HitSound = gobj.Paramet7;
                        breakItemCtr.BreakSound = gobj.Paramet8;
                        break;

                    case GateObjectType.Chair:
                        {
                            ChairObj chairObj = gameObject.AddComponent<ChairObj>();
                            gateController.GateChairs.Add(chairObj);
                            break;
                        }

                    case GateObjectType.Door:
                        {
                            DoorObj doorObj = gameObject.AddComponent<DoorObj>();
                            doorObj.ObjId = gobj.ID;
                            doorObj.SaveStatus = bool.Parse(gobj.Paramet1);
                            // The auto-open list is parsed by OneParamet, with an empty list as
                            // the default.
                            doorObj.AutoOpenDoorList = (List<AutoOpenDoor>)OneParamet
                                .GetParametValue(gobj.Paramet2, "list<autoopendoor>", new List<AutoOpenDoor>());

                            // Optional parameters are assigned only when present, so an empty
                            // string keeps the component's own default.
                            if (!string.IsNullOrEmpty(gobj.Paramet3))
                            {
                                doorObj.DefaultStep = int.Parse(gobj.Paramet3);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet4))
                            {
                                doorObj.MaxSetp = int.Parse(gobj.Paramet4);
                            }

                            doorObj.SetMiniIcon(gobj.Paramet5);

                            if (!string.IsNullOrEmpty(gobj.Paramet6))
                            {
                                doorObj.Tag = gobj.Paramet6;
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet7))
                            {
                                doorObj.isCloseTip = bool.Parse(gobj.Paramet7);
                            }

                            // Door events are attached in two lists, one for after opening and one
                            // for before opening. The door is also registered in the global door
                            // list.
                            doorObj.DoorOpenedEventList = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.DoorOpened, gobj.ID);
                            doorObj.DoorOpeningEventList = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.DoorBeforOpen, gobj.ID);

                            LGameObjectManager.AllDoorList.Add(gameObject);
                            break;
                        }
                    case GateObjectType.Missile:
                        {
                            GameObjectBase gameObjectBase = gameObject.AddComponent<GameObjectBase>();
                            gameObjectBase.MissileID = int.Parse(gobj.Paramet1);
                            break;
                        }


                    case GateObjectType.Move_Box:
                        {
                            MoveBoxObj moveBoxObj = gameObject.AddComponent<MoveBoxObj>();
                            moveBoxObj.SaveStatus = bool.Parse(gobj.Paramet1);

                            moveBoxObj.FloatSound = gobj.Paramet2;
                            moveBoxObj.LandingSound = gobj.Paramet3;
                            moveBoxObj.MoveSound = gobj.Paramet4;
                            break;
                        }
                    case GateObjectType.NPCBorn:
                        {
                            NPCBorn _component = gameObject.AddComponent<NPCBorn>();
                            _component.sureDestory = bool.Parse(gobj.Paramet1);
                            // Paramet2 is a '|'-separated list of possible spawns.
                            _component.m_MaybeEnemyList = gobj.Paramet2.Split('|');
                            _component.Backword = bool.Parse(gobj.Paramet3);
                            _component.BornTime = float.Parse(gobj.Paramet4, CultureInfo.InvariantCulture);

                            // An empty auto-born flag is written back into the gate object entity
                            // as "false", so later reads of this entity see "false" as well.
                            if (string.IsNullOrEmpty(gobj.Paramet5))
                            {
                                gobj.Paramet5 = "false";
                            }

                            _component.AutoBorn = bool.Parse(gobj.Paramet5);

                            if (!string.IsNullOrEmpty(gobj.Paramet6))
                            {
                                _component.WarnDistance = float.Parse(gobj.Paramet6, CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet7))
                            {
                                _component.ChaseDistanceLimit = float.Parse(gobj.Paramet7, CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet8))
                            {
                                _component.WorkPosition = (Vector3)OneParamet.GetParametValue(gobj.Paramet8, "vector3", Vector3.zero);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet9))
                            {
                                _component.WalkGuardPointList = (List<Vector3>)OneParamet
                                    .GetParametValue(gobj.Paramet9, "list<vector3>", new List<Vector3>());
                            }
                            _component.ActionModel = gobj.Paramet10;
                            _component.DeathEvents = LObjectIndex
                            .ListGateGameEventByTypeAndOwnerID(GateModelType.GateObjDeath, gobj.ID);

                            if (!string.IsNullOrEmpty(gobj.Paramet11))
                            {
                                _component.IsOnlyUseSelfDrop = bool.Parse(gobj.Paramet11);
                            }

                            _component.SelfDropName = gobj.Paramet12;

                            if (!string.IsNullOrEmpty(gobj.Paramet13))
                            {
                                // The flag is inverted: a configured "true" hides the boss health
                                // bar.
                                _component.ShowBossBloodVolume = !bool.Parse(gobj.Paramet13);
                            }

                            gateController.NPCBornList.Add(_component);

                            break;
                        }
                    case GateObjectType.NPCBornTrigger:
                        {
                            NPCBornTrigger _component = gameObject.AddComponent<NPCBornTrigger>();
                            _component.InAreaRandomPos = bool.Parse(gobj.Paramet1);
                            _component.LimitEffCount = int.Parse(gobj.Paramet2);
                            if (!string.IsNullOrEmpty(gobj.Paramet3))
                            {
                                _component.CoolingTime = float.Parse(gobj.Paramet3, CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet4))
                            {
                                _component.InRangeTrigger = bool.Parse(gobj.Paramet4);
                            }
                            break;
                        }
                    
                    case GateObjectType.ObstacleTrigger:
                        {
                            ObstacleTrigger _component = gameObject.AddComponent<ObstacleTrigger>();
                            _component.LeftEffectName = gobj.Paramet1;
                            _component.RightEffectName = gobj.Paramet2;
                            _component.UseLeft = bool.Parse(gobj.Paramet3);
                            _component.UseRight = bool.Parse(gobj.Paramet4);

                            if (!string.IsNullOrEmpty(gobj.Paramet5))
                            {
                                _component.NeedEventTrigger = bool.Parse(gobj.Paramet5);
                            }
                            break;
                        }
                    case GateObjectType.PlayerBorn:
                        {
                            PlayerBorn _component = gameObject.AddComponent<PlayerBorn>();
                            _component.m_PlayerPrefab = gobj.Paramet1;
                            break;
                        }
                    case GateObjectType.Swtich:
                        {
                            SwitchObjCtr _component = gameObject.AddComponent<SwitchObjCtr>();
                            _component.SaveStatus = bool.Parse(gobj.Paramet1);
                            _component.DoorListName = gobj.Paramet2;

                            // The focus values go through OneParamet with zero defaults. The step
                            // value is applied only when present. The switch is registered
                            // globally.
                            _component.IsFocusDoor = bool.Parse(gobj.Paramet3);
                            _component.FocusCameraRelativePos = (Vector3)OneParamet.GetParametValue(gobj.Paramet4, "vector3", Vector3.zero);
                            _component.FocusMoveToTime = (float)OneParamet.GetParametValue(gobj.Paramet5, "float", 0f);
                            _component.FocusTime = (float)OneParamet.GetParametValue(gobj.Paramet6, "float", 0f);
                            _component.MaxSetp = (int)OneParamet.GetParametValue(gobj.Paramet7, "int", 0);
                            if (!string.IsNullOrEmpty(gobj.Paramet8))
                            {
                                _component.DefaultStep = (int)OneParamet.GetParametValue(gobj.Paramet8, "int", 0);
                            }

                            LGameObjectManager.AllSwitchList.Add(gameObject);
                            break;
                        }
                    case GateObjectType.DramaTrigger:
                        {
                            Assets.Scripts.GameObjects.DramaTrigger _component = gameObject.AddComponent<Assets.Scripts.GameObjects.DramaTrigger>();
                            _component.m_DetectionDistance = (float)OneParamet.GetParametValue(gobj.Paramet1, "float", 0f);
                            _component.m_DramaID = (int)OneParamet.GetParametValue(gobj.Paramet2, "int", 0);
                            break;
                        }
                    case GateObjectType.TipsTrigger:
                        {
                            TipsTrigger _component = gameObject.AddComponent<TipsTrigger>();
                            _component.m_DetectionDistance = (float)OneParamet.GetParametValue(gobj.Paramet1, "float", 0f);
                            _component.m_TipsID = (int)OneParamet.GetParametValue(gobj.Paramet2, "int", 0);
                            _component.m_TipsPosition = (Vector3)OneParamet.GetParametValue(gobj.Paramet3, "vector3", Vector3.zero);                        
                            break;
                        }
                    case GateObjectType.DialogBoxTrigger:
                        {
                            DialogBoxTrigger dialogBoxTrigger = gameObject.AddComponent<DialogBoxTrigger>();
                            dialogBoxTrigger.groupName = (string)OneParamet.GetParametValue(gobj.Paramet1, "string", string.Empty);
                            dialogBoxTrigger.SaveStatus = bool.Parse(gobj.Paramet2);
                            dialogBoxTrigger.LazyTime = (float)OneParamet.GetParametValue(gobj.Paramet3, "float", 0);
                            break;
                        }

                    case GateObjectType.Char:
                        {
                            // Paramet1 is the role ID. The character controller starts static so
                            // that it does not act as the game begins.
                            ERole role = LBase.Get<ERole>((int)OneParamet.GetParametValue(gobj.Paramet1, "int", 0));
                            CharCtr charctr = gameObject.AddComponent<CharCtr>(); //创建角色控制脚本
                            charctr.m_RoleName = role.RoleName; //配置角色名
                            charctr.IsStatic = true;    //将角色设置为静态模式，避免游戏开始时触发行为
                            LPlayerStatus.InitRoleData(gameObject);
                            ERoleBaseAttributeList roleConfig = LObjectIndex.GetRoleBaseAttributeByRoleName(role.RoleName);
                            // Without a base-attribute config, the controller keeps its defaults
                            // for the movement values below.
                            if (roleConfig == null)
                            {
                                break;
                            }

                            charctr.m_ExtraJumpingLimit = roleConfig.m_ExtraJumpingLimit;
                            charctr.m_MovePower = roleConfig.m_MovePower;
                            charctr.m_WalkPower = roleConfig.m_WalkPower;
                            charctr.m_StandardRunVelocity = roleConfig.m_StandardRunVelocity;
                            charctr.m_MinStepVelocity = roleConfig.m_MinStepVelocity;
                            charctr.m_StandardClimbVelocity = roleConfig.m_StandardClimbVelocity;
                            charctr.m_MinClimbVelocity = roleConfig.m_MinClimbVelocity;
                            charctr.m_FloatMovePow = roleConfig.m_FloatMovePow;
                            charctr.m_JumpPower = roleConfig.m_JumpPower;
                            charctr.m_ClimbForce = roleConfig.m_ClimbForce;
                            charctr.m_MaxWallJumpDelay = roleConfig.m_MaxWallJumpDelay;
                            charctr.m_CharDeadPrefabName = role.RoleName + "Dead";
                            charctr.m_IsIngoreBackAndDown = roleConfig.m_IsIngoreBackAndDown;
                            break;
                        }
                    case GateObjectType.StoryTrigger:
                        {
                            StoryTrigger _component = gameObject.AddComponent<StoryTrigger>();
                            _component.m_StoryID = (int)OneParamet.GetParametValue(gobj.Paramet2, "int", 0);
                            _component.m_CanTriggerTimes = (int)OneParamet.GetParametValue(gobj.Paramet3, "int", 0);
                            _component.m_CanSkip = (bool)OneParamet.GetParametValue(gobj.Paramet4, "bool", false);
                            break;
                        }
                    case GateObjectType.ObjStatus:
                        {
                            ObjStatus objStatus = gameObject.GetComponent<ObjStatus>();
                            if (objStatus == null)
                            {
                                objStatus = gameObject.AddComponent<ObjStatus>();
                            }
                            objStatus.SaveStatus = (bool)OneParamet.GetParametValue(gobj.Paramet1, "bool", false);

                            if (!string.IsNullOrEmpty(gobj.Paramet2))
                            {
                                objStatus.IsFarDisable = (bool)OneParamet.GetParametValue(gobj.Paramet2, "bool", false);
                            }
                            break;
                        }
                    case GateObjectType.NormalTriger:
                        {
                            NormalTriger normalTriger = gameObject.GetComponent<NormalTriger>();
                            if (normalTriger == null)
                            {
                                normalTriger = gameObject.AddComponent<NormalTriger>();
                            }
                            normalTriger.Load(gobj);
                            break;
                        }
                    case GateObjectType.NPC:
                        {
                            // An NPC object in the scene is only a placeholder. A character is
                            // created at the save's difficulty level, takes over the placeholder's
                            // name, dictionary slot, transform and parent, and then the
                            // placeholder is destroyed.
                            String roleName = gobj.Paramet1;

                            GameObject npcObj = CreateChar(gateController, roleName, gameObject.name, StatusManager.Instance.GStatus.DifficultyLevel);
                            if (npcObj == null)
                            {
                                Debug.Log("创建NPC失败！角色名：" + roleName);
                                break;
                            }

                            npcObj.name = gameObject.name;
                            // The dictionary entry is replaced, so any non-NPC entries with the
                            // same name that are mounted later attach their components to the new
                            // character.
                            gateController.allObjList.Remove(gameObject.name);
                            gateController.allObjList.Add(gameObject.name, npcObj);

                            npcObj.transform.position = gameObject.transform.position;
                            npcObj.transform.rotation = gameObject.transform.rotation;
                            npcObj.transform.localScale = gameObject.transform.localScale;
                            npcObj.tag = "NPC";
                            npcObj.transform.parent = gameObject.transform.parent;

                            npcObj.GetComponent<CharCtr>().InitCharForword();

                            // The placeholder is renamed before Destroy, because Destroy only
                            // takes effect at the end of the frame. Until then, a lookup by the
                            // original name in the same frame could still find the placeholder.
                            gameObject.name = gameObject.name + "_Destroy";
                            UnityEngine.Object.Destroy(gameObject);

                            AIContorller component = npcObj.GetComponent<AIContorller>();
                            // An AI controller that is added here is explicitly enabled. An
                            // existing one keeps its current enabled state.
                            if (component == null)
                            {
                                component = npcObj.AddComponent<AIContorller>();
                                component.enabled = true;
                            }

                            component.SaveStatus = (bool)OneParamet.GetParametValue(gobj.Paramet2, "bool", false);
                            // Paramet3 is trimmed, so it must not be null.
                            component.AppointModel = gobj.Paramet3.Trim();

                            if (!string.IsNullOrEmpty(gobj.Paramet4))
                            {
                                component.LimitHP = float.Parse(gobj.Paramet4, CultureInfo.InvariantCulture);
                            }
                            if (!string.IsNullOrEmpty(gobj.Paramet5))
                            {
                                // The camp and NPC type strings are parsed with Enum.Parse, which
                                // is case-sensitive. An unknown name throws and is caught by the
                                // handler below.
                                component.ChangeSideNum = (CampType)System.Enum.Parse(typeof(CampType), gobj.Paramet5);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet6))
                            {
                                component.WarnDistance = float.Parse(gobj.Paramet6, CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet7))
                            {
                                component.ChaseDistanceLimit = float.Parse(gobj.Paramet7, CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet8))
                            {
                                component.WorkPosition = (Vector3)OneParamet.GetParametValue(gobj.Paramet8, "vector3", Vector3.zero);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet9))
                            {
                                component.WalkGuardPointList = (List<Vector3>)OneParamet
                                    .GetParametValue(gobj.Paramet9, "list<vector3>", new List<Vector3>());
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet11))
                            {
                                component.SelfType = (NpcType)System.Enum.Parse(typeof(NpcType), gobj.Paramet11);
                            }

                            if (!string.IsNullOrEmpty(gobj.Paramet12))
                            {
                                component.IsOnlyUseSelfDrop = bool.Parse(gobj.Paramet12);
                            }

                            component.SelfDropName = gobj.Paramet13;

                            if (!string.IsNullOrEmpty(gobj.Paramet14))
                            {
                                component.InitSideNum = (CampType)System.Enum.Parse(typeof(CampType), gobj.Paramet14);
                            }

                            component.DeathEvents = LObjectIndex
                            .ListGateGameEventByTypeAndOwnerID(GateModelType.GateObjDeath, gobj.ID);

                            component.HPStepEvents = LObjectIndex.
                            ListGateGameEventByTypeAndOwnerID(GateModelType.GateObjHpStep, gobj.ID);

                            component.EnterFightEvents = LObjectIndex
                                .ListGateGameEventByTypeAndOwnerID(GateModelType.CharEnterFight, gobj.ID);

                            component.ExitFightEvents = LObjectIndex
                                .ListGateGameEventByTypeAndOwnerID(GateModelType.CharExitFight, gobj.ID);

                            // The flag is inverted, as in the NPCBorn case.
                            if (!string.IsNullOrEmpty(gobj.Paramet15))
                            {
                                component.ShowBossBloodVolume = !bool.Parse(gobj.Paramet15);
                            }

                            component.GrowthModel = gobj.Paramet16;

                            if (!string.IsNullOrEmpty(gobj.Paramet17))
                            {
                                component.DisableAI = bool.Parse(gobj.Paramet17);
                            }

                            // The character's level is reloaded once all of its configuration is
                            // set.
                            LPlayerStatus.ReloadCharLevel(npcObj);

                            break;
                        }
                    case GateObjectType.SavePoint:
                        {
                            // The save box is found with GameObject.Find by name, not through
                            // allObjList, so only an active object with that name receives the
                            // component.
                            GameObject saveBox = GameObject.Find(gameObject.name);

                            if (saveBox != null)
                            {
                                SavePointCtr savePointCtr = saveBox.AddComponent<SavePointCtr>();
                                savePointCtr.CheckItemIDs = (string)OneParamet.GetParametValue(gobj.Paramet1, "string", string.Empty);
                            }                           

                            break;
                        }
                    case GateObjectType.MonsterLairObj:
                        {
                            MonsterLairObj mlObj = gameObject.AddComponent<MonsterLairObj>();
                            // Paramet1 is a '|'-separated list of spawn entries. Each entry has
                            // '*'-separated fields: frame, x, y, z, character name, count, then
                            // optionally an action model and a warning distance. For example,
                            // "30*1.5*0*0*RoleA*3" spawns three RoleA at (1.5,0,0) at frame 30.
                            foreach (var monster in gobj.Paramet1.Split('|'))
                            {
                                String[] configs = monster.Split('*');

                                var moobj = new MonsterObj()
                                {
                                    BornFrame = configs[0].ToInt(),
                                    BornPosition = new Vector3(float.Parse(configs[1], CultureInfo.InvariantCulture), float.Parse(configs[2], CultureInfo.InvariantCulture), float.Parse(configs[3], CultureInfo.InvariantCulture)),
                                    CharName = configs[4],
                                    Count = configs[5].ToInt()
                                };

                                //有配置AI 模式，否则用缺省的
                                if (configs.Length > 6)
                                {
                                    moobj.ActionModel = configs[6];
                                }

                                //有配置警戒距离，否则用缺省的
                                if (configs.Length > 7)
                                {
                                    moobj.WarningDistance = configs[7].ToInt();
                                }

                                mlObj.MonsterObjs.Add(moobj);
                            }

                            // 50 is passed as ToInt's fallback argument.
                            mlObj.MaxCount = gobj.Paramet2.ToInt(50);
                        }

                        break;
                    case GateObjectType.MissileBorn:
                        {
                            MissileBorn _component = gameObject.AddComponent<MissileBorn>();
                            // Parameters are the destroy flag, a '|'-separated object list, the
                            // spawn delay and the auto-born flag.
                            _component.SureDestory = bool.Parse(gobj.Paramet1);
                            _component.ObjectList = gobj.Paramet2.Split('|').ToList();
                            _component.BornLazyTime = float.Parse(gobj.Paramet3, CultureInfo.InvariantCulture);
                            _component.AutoBorn = bool.Parse(gobj.Paramet4);
                            break;
                        }
                    case GateObjectType.GreetingTrigger:
                        {
                            GreetingTrigger _component = gameObject.AddComponent<GreetingTrigger>();
                            // Parameters are the horizontal trigger distance, the greeting ID and
                            // an optional vertical distance.
                            _component.TriggerDistanceX = float.Parse(gobj.Paramet1, CultureInfo.InvariantCulture);
                            _component.GreetingID = int.Parse(gobj.Paramet2);
                            if (!string.IsNullOrEmpty(gobj.Paramet3))
                            {
                                _component.TriggerDistanceY = float.Parse(gobj.Paramet3, CultureInfo.InvariantCulture);
                            }
                            break;
                        }
                    case GateObjectType.CharGroup:
                        {
                            CharGroupObj _component = gameObject.AddComponent<CharGroupObj>();
                            // The group ID and a float value are handed to SetCharGroup together.
                            _component.SetCharGroup(int.Parse(gobj.Paramet1), float.Parse(gobj.Paramet2, CultureInfo.InvariantCulture));
                            break;
                        }
                }
            }
            catch (Exception e)
            {

                Debug.Log(gateController.gameObject.name + " 关卡，对象" + gobj.Name + "绑定脚本出错" + e.Message + " type " + gobj.Type + " " + e.StackTrace);

            }
        }


        /// <summary>
        /// 根据角色的位置激活对象
        /// </summary>
        /// <param name="gateController"></param>
        /// <param name="allObjList"></param>
        public static void ActiveReachesConditionalObj(GateController gateController, Dictionary<String, GameObject> allObjList)
        {
            // Shows or hides gate objects around the camera in two passes. Objects without saved
            // state are toggled by distance alone. Objects with saved state are also gated by
            // their conditions.
            if (gateController == null)
            {
                return;
            }

            Vector3 cameraPosition = LWeather.GetGateCamera().transform.position;
            // Only x and y matter, so the camera depth is dropped.
            cameraPosition = new Vector3(cameraPosition.x, cameraPosition.y, 0);
            float playHeight = 8f;

            foreach (EGateObject gobj in gateController.NoStateGateObjList)
            {
                if (!allObjList.ContainsKey(gobj.Name))
                {
                    continue;
                }

                GameObject gateObj = allObjList[gobj.Name];
                if (gateObj == null)
                {
                    continue;
                }

                if (LWeather.GetGateCamera() == null)
                {
                    continue;
                }

                // An object counts as far when it is more than 25 units from the camera
                // horizontally (or its role's DisableDistance), or more than 8 units vertically.
                // For example, with the camera at (100,20), an object at (130,22) has dx = 30 > 25
                // and is hidden.
                var disableDistance = 25f;

                if (gateObj.GetComponent<CharCtr>() != null && gateObj.GetComponent<CharCtr>().roleEntity != null)
                {
                    disableDistance = gateObj.GetComponent<CharCtr>().roleEntity.DisableDistance;
                }

                if (UnityEngine.Mathf.Abs(gateObj.transform.position.x- cameraPosition.x) > disableDistance 
                    || UnityEngine.Mathf.Abs(gateObj.transform.position.y - cameraPosition.y) > playHeight)
                {
                    // Moving boxes are never hidden by this pass. An object's running skill is
                    // ended before it is hidden.
                    if (gateObj.activeSelf && gateObj.GetComponent<MoveBoxObj>() == null)
                    {
                        CharSkillCtr skillCtr = gateObj.GetComponent<CharSkillCtr>();

                        if (skillCtr != null)
                        {
                            skillCtr.OnSkillEnds();
                        }

                        NPCBornTrigger nPCBornTrigger = gateObj.GetComponent<NPCBornTrigger>();
                        if (nPCBornTrigger != null)
                        {
                            // A far spawn trigger stays active while any AI controller is still
                            // among its children, so spawned enemies are not hidden along with it.
                            int childNum = nPCBornTrigger.GetComponentsInChildren<AIContorller>().Length;
                            if (childNum > 0)
                            {
                                gateObj.SetActive(true);
                            }
                            else
                            {
                                gateObj.SetActive(false);
                            }


                        }
                        else
                        {
                            gateObj.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (!gateObj.activeSelf)
                    {
                        gateObj.SetActive(true);
                    }
                }
            }

            

            foreach (EGateObject gobj in gateController.StateGateObjList)
            {
                if (!allObjList.ContainsKey(gobj.Name))
                {
                    continue;
                }
                GameObject gateObj = allObjList[gobj.Name];
                if (gateObj == null)
                {
                    continue;
                }

                if (LWeather.GetGateCamera() == null)
                {
                    continue;
                }

                ObjStatus objStatus = gateObj.GetComponent<ObjStatus>();
                bool result = true;

                // An object with ObjStatus whose IsFarDisable is off ignores distance: only its
                // gate-object conditions decide whether it is shown.
                if (objStatus != null && !objStatus.IsFarDisable)
                {
                    var conditionList = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.GateObj, gobj.ID);

                    if (!ConditionsManager.AllConditionsAgreedEx(conditionList.Select(c => (EGameCondition)c).ToList()))
                    {
                        result = false;
                    }
                }
                else
                {
                    // Otherwise distance and conditions must both pass. A far object is hidden
                    // unless it is a moving box or a spawn trigger with live AI children, and
                    // failed conditions hide it in every case.
                    var disableDistance = 25f;

                    if (gateObj.GetComponent<CharCtr>() != null && gateObj.GetComponent<CharCtr>().roleEntity != null)
                    {
                        disableDistance = gateObj.GetComponent<CharCtr>().roleEntity.DisableDistance;
                    }

                    if (UnityEngine.Mathf.Abs(gateObj.transform.position.x - cameraPosition.x) > disableDistance
                    || UnityEngine.Mathf.Abs(gateObj.transform.position.y - cameraPosition.y) > playHeight)
                    {
                        if (gateObj.GetComponent<MoveBoxObj>() == null)
                        {
                            NPCBornTrigger nPCBornTrigger = gateObj.GetComponent<NPCBornTrigger>();
                            if (nPCBornTrigger != null)
                            {
                                int childNum = nPCBornTrigger.GetComponentsInChildren<AIContorller>().Length;
                                if (childNum > 0)
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }


                    }

                    var conditionList = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.GateObj, gobj.ID);

                    if (!ConditionsManager.AllConditionsAgreedEx(conditionList.Select(c => (EGameCondition)c).ToList()))
                    {
                        result = false;
                    }
                }                

                // The active state is changed only when it differs. A running skill is ended
                // before the object is hidden.
                if (gateObj.activeSelf != result)
                {
                    if (!result)
                    {
                        CharSkillCtr skillCtr = gateObj.GetComponent<CharSkillCtr>();

                        if (skillCtr != null)
                        {
                            skillCtr.OnSkillEnds();
                        }
                    }
                    gateObj.SetActive(result);
                }
            }
        }

        /// <summary>
        /// 根据角色的位置激活对象
        /// </summary>
        /// <param name="gateController"></param>
        /// <param name="allObjList"></param>
        public static IEnumerator EnumeratorActiveReachesConditionalObj(GateController gateController, Dictionary<String, GameObject> allObjList)
        {
            if (gateController == null)
            {
                yield return null;
            }

            Vector3 cameraPosition = LWeather.GetGateCamera().transform.position;
            cameraPosition = new Vector3(cameraPosition.x, cameraPosition.y, 0);

            foreach (EGateObject gobj in gateController.NoStateGateObjList)
            {
                if (!allObjList.ContainsKey(gobj.Name))
                {
                    continue;
                }

                GameObject gateObj = allObjList[gobj.Name];
                if (gateObj == null)
                {
                    continue;
                }

                if (LWeather.GetGateCamera() == null)
                {
                    continue;
                }

                if (Vector3.Distance(gateObj.transform.position, cameraPosition) > 10f)
                {
                    if (gateObj.activeInHierarchy)
                    {
                        gateObj.SetActive(false);
                    }
                }
                else
                {
                    if (!gateObj.activeInHierarchy)
                    {
                        gateObj.SetActive(true);
                    }
                }
            }

            foreach (EGateObject gobj in gateController.StateGateObjList)
            {
                if (!allObjList.ContainsKey(gobj.Name))
                {
                    continue;
                }

                GameObject gateObj = allObjList[gobj.Name];
                if (gateObj == null)
                {
                    continue;
                }

                if (LWeather.GetGateCamera() == null)
                {
                    continue;
                }

                ObjStatus objStatus = gateObj.GetComponent<ObjStatus>();
                bool result = true;

                if (objStatus != null && !objStatus.IsFarDisable)
                {
                    var conditionList = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.GateObj, gobj.ID);

                    if (!ConditionsManager.AllConditionsAgreedEx(conditionList.Select(c => (EGameCondition)c).ToList()))
                    {
                        result = false;
                    }
                    else
                    {
                        // A stateful object that passes its conditions is still hidden when its
                        // name starts with any prefix in NameIndex.EnemyBorn_CG2.
                        if (NameIndex.EnemyBorn_CG2.Any(c => gobj.Name.StartsWith(c)))
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    if (Vector3.Distance(gateObj.transform.position, cameraPosition) > 30f)
                    {
                        result = false;
                    }

                    var conditionList = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.GateObj, gobj.ID);

                    if (!ConditionsManager.AllConditionsAgreedEx(conditionList.Select(c => (EGameCondition)c).ToList()))
                    {
                        result = false;
                    }
                }

                if (gateObj.activeSelf != result)
                {

                    if (!result)
                    {
                        CharSkillCtr skillCtr = gateObj.GetComponent<CharSkillCtr>();

                        if (skillCtr != null)
                        {
                            skillCtr.OnSkillEnds();
                        }
                    }

                    gateObj.SetActive(result);
                }
            }

            yield return new WaitForSeconds(1f);
        }

        /// <summary>
        /// 根据角色的位置激活破坏对象
        /// </summary>
        /// <param name="gateController"></param>
        public static void ActiveBreakObj(GateController gateController)
        {
            Vector3 cameraPosition = LWeather.GetGateCamera().transform.position;
            cameraPosition = new Vector3(cameraPosition.x, cameraPosition.y, 0);

            for (int i = 0; i < gateController.GateBreakObj.Count; i++)
            {
                GameObject breakObj = gateController.GateBreakObj[i];
                if (breakObj == null)
                {
                    continue;
                }

                if (Vector3.Distance(breakObj.transform.position, cameraPosition) > 15)
                {
                    if (breakObj.activeInHierarchy)
                    {
                        breakObj.SetActive(false);
                    }
                }
                else
                {
                    if (!breakObj.activeInHierarchy)
                    {
                        breakObj.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// 判断一个对象是否需要存档，是否已死亡
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="saveStatus"></param>
        public static void CheckObjectLife(GameObject obj, bool saveStatus)
        {
            // Does nothing when saving is disabled or the object does not save state. Otherwise
            // the object is destroyed if its saved status is dead.
            if (!StatusManager.Instance.Enable)
            {
                return;
            }

            if (!saveStatus)
            {
                return;
            }
            // FindObjectStatus creates a status entry when none exists, so calling this also
            // records a fresh, not-dead entry for the object in the save.
            IMObjectBase savedStatus = FindObjectStatus<IMObjectBase>(obj.name);
            if (savedStatus != null && savedStatus.IsDead)
            {
                GameObject.Destroy(obj);
            }
        }

        /// <summary>
        /// 判断一个对象是否需要存档，是否已死亡
        /// </summary>
        /// <param name="saveStatus"></param>
        public static void CheckObjectTriggerLife(MonoBehaviour trigger, string name, bool saveStatus, string suffix)
        {
            if (!StatusManager.Instance.Enable)
            {
                return;
            }

            if (!saveStatus)
            {
                return;
            }
            IMObjectBase _IMObjectBase = FindObjectStatus<IMObjectBase>(name, suffix);
            if (_IMObjectBase != null && _IMObjectBase.IsDead)
            {
                // Only the trigger component is removed, not its GameObject. DestroyImmediate
                // removes it in the same frame.
                GameObject.DestroyImmediate(trigger);
            }
        }

        /// <summary>
        /// SuffixType后缀类型为自身类型
        /// </summary>
        /// <param name="objStatus"></param>
        /// <param name="saveStatus"></param>
        public static void ChangeObjectStatus(IMObjectBase objStatus, bool saveStatus, string suffix = "")
        {
            if (!StatusManager.Instance.Enable)
            {
                return;
            }

            if (!saveStatus)
            {
                return;
            }

            // Dispatches on the exact runtime type. Each branch copies the shared fields and the
            // type-specific ones into the stored entry, which is found or created under
            // name+suffix.
            if (objStatus.GetType() == typeof(IMStageMoveBox))
            {
                IMStageMoveBox savedStatus = FindObjectStatus<IMStageMoveBox>(objStatus.Name, suffix);
                if (savedStatus == null)
                {
                    return;
                }

                savedStatus.Name = objStatus.Name + suffix;
                savedStatus.IsTrigger = objStatus.IsTrigger;
                savedStatus.IsDead = objStatus.IsDead;
                savedStatus.Tag = objStatus.Tag;

                savedStatus.PositionX = ((IMStageMoveBox)objStatus).PositionX;
                savedStatus.PositionY = ((IMStageMoveBox)objStatus).PositionY;
                savedStatus.PositionZ = ((IMStageMoveBox)objStatus).PositionZ;
                savedStatus.Type = objStatus.Type;
            }
            else if (objStatus.GetType() == typeof(IMStageTreasureBox))
            {
                IMStageTreasureBox savedStatus = FindObjectStatus<IMStageTreasureBox>(objStatus.Name, suffix);
                if (savedStatus == null)
                {
                    return;
                }

                savedStatus.Name = objStatus.Name + suffix;
                // A stored treasure box is always marked triggered, whatever the incoming flag
                // says.
                savedStatus.IsTrigger = true;
                savedStatus.IsDead = objStatus.IsDead;
                savedStatus.Tag = objStatus.Tag;

                savedStatus.IndicatorNum = ((IMStageTreasureBox)objStatus).IndicatorNum;
                savedStatus.m_Indicator1_MaxField = ((IMStageTreasureBox)objStatus).m_Indicator1_MaxField;
                savedStatus.m_Indicator1_MinField = ((IMStageTreasureBox)objStatus).m_Indicator1_MinField;
                savedStatus.m_Indicator2_MaxField = ((IMStageTreasureBox)objStatus).m_Indicator2_MaxField;
                savedStatus.m_Indicator2_MinField = ((IMStageTreasureBox)objStatus).m_Indicator2_MinField;
                savedStatus.m_Indicator3_MaxField = ((IMStageTreasureBox)objStatus).m_Indicator3_MaxField;
                savedStatus.m_Indicator3_MinField = ((IMStageTreasureBox)objStatus).m_Indicator3_MinField;
                savedStatus.Type = objStatus.Type;
            }
            else
            {
                IMObjectBase savedStatus = FindObjectStatus<IMObjectBase>(objStatus.Name, suffix);
                if (savedStatus == null)
                {
                    return;
                }

                savedStatus.Name = objStatus.Name + suffix;
                savedStatus.IsTrigger = objStatus.IsTrigger;
                savedStatus.IsDead = objStatus.IsDead;
                savedStatus.Tag = objStatus.Tag;
                savedStatus.Type = objStatus.Type;
            }
        }

        /// <summary>
        /// Read-only check: unlike FindObjectStatus, it creates no stage or entry. The name is
        /// matched case-insensitively and without a suffix, in all three status lists.
        /// </summary>
        public static bool IsHaveObjectStatus(string objName, bool saveStatus = true)
        {
            if (!StatusManager.Instance.Enable)
            {
                return false;
            }

            if (!saveStatus)
            {
                return false;
            }

            EGateObject gobj = LObjectIndex.GetGateObjectByName(objName);
            if (gobj == null)
            {
                return false;
            }
            EGate gate = LBase.Get<EGate>(gobj.GateID);
            if (gate == null)
            {
                return false;
            }

            string gateName = gate.Name;
            if (string.IsNullOrEmpty(gateName))
            {
                Debug.Log("StatusManager Call IsHaveObjectStatus _CurrentMapName is NULL");
                return false;
            }

            if (!StatusManager.Instance.GStatus.MapStatusList.Any(
                c => c.Name.ToLower() == gateName.ToLower()))
            {
                return false;
            }

            IMStage stage = StatusManager.Instance.GStatus.MapStatusList.FirstOrDefault(
                c => c.Name.ToLower() == gateName.ToLower());


            if (stage.ObjectStatusList.Any(c => c.Name.ToLower() == objName.ToLower()))
            {
                return true;
            }

            if (stage.MoveBoxStatusList.Any(c => c.Name.ToLower() == objName.ToLower()))
            {
                return true;
            }

            if (stage.TreasureBoxInfoList.Any(c => c.Name.ToLower() == objName.ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// SuffixType后缀类型为自身类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objName"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        public static T FindObjectStatus<T>(string objName, string suffix = "") where T : IMObjectBase, new()
        {

            EGateObject gobj = LObjectIndex.GetGateObjectByName(objName);
            if (gobj == null)
            {
                return null;
            }
            EGate gate = LBase.Get<EGate>(gobj.GateID);
            if (gate == null)
            {
                return null;
            }

            string gateName = gate.Name;
            if (string.IsNullOrEmpty(gateName))
            {
                Debug.Log("StatusManager Call IsHaveObjectStatus _CurrentMapName is NULL");
                return null;
            }

            if (!StatusManager.Instance.GStatus.MapStatusList.Any(
                c => c.Name.ToLower() == gateName.ToLower()))
            {
                StatusManager.Instance.GStatus.MapStatusList.Add(new IMStage()
                {
                    Name = gateName
                });
            }

            IMStage stage = StatusManager.Instance.GStatus.MapStatusList.FirstOrDefault(
                c => c.Name.ToLower() == gateName.ToLower());

            // Lookup is case-insensitive but the entry is stored with the original case. For
            // example, "Box01" with suffix "_A" is looked up as "box01_a" and stored as "Box01_A".
            string statusName = (objName + suffix).ToLower();
            string saveName = objName + suffix;

            // The type argument selects the list: move boxes, treasure boxes, or the plain object
            // list for every other type.
            if (typeof(T) == typeof(IMStageMoveBox))
            {
                if (!stage.MoveBoxStatusList.Any(c => c.Name.ToLower() == statusName))
                {
                    stage.MoveBoxStatusList.Add(new IMStageMoveBox()
                    {
                        Name = saveName
                    });
                }

                return stage.MoveBoxStatusList.FirstOrDefault(c => c.Name.ToLower() == statusName) as T;
            }

            if (typeof(T) == typeof(IMStageTreasureBox))
            {
                if (!stage.TreasureBoxInfoList.Any(c => c.Name.ToLower() == statusName))
                {
                    stage.TreasureBoxInfoList.Add(new IMStageTreasureBox()
                    {
                        Name = saveName
                    });
                }

                return stage.TreasureBoxInfoList.FirstOrDefault(c => c.Name.ToLower() == statusName) as T;
            }

            if (!stage.ObjectStatusList.Any(c => c.Name.ToLower() == statusName))
            {
                stage.ObjectStatusList.Add(new IMObjectBase()
                {
                    Name = saveName
                });
            }

            return (T)(object)stage.ObjectStatusList.FirstOrDefault(c => c.Name.ToLower() == statusName);
        }

        /// <summary>
        /// Totals the entries of the list chosen by T across all stages in the save.
        /// </summary>
        public static int FindObjectStatusCount<T>() where T : IMObjectBase, new()
        {
            int count = 0;

            int stageCount = StatusManager.Instance.GStatus.MapStatusList.Count;
            for (int i = 0; i < stageCount; i++)
            {
                IMStage stage = StatusManager.Instance.GStatus.MapStatusList[i];

                if (typeof(T) == typeof(IMStageMoveBox))
                {
                    count += stage.MoveBoxStatusList.Count;
                }
                else if (typeof(T) == typeof(IMStageTreasureBox))
                {
                    count += stage.TreasureBoxInfoList.Count;
                }
                else
                {
                    count += stage.ObjectStatusList.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// 初始化一个角色
        /// </summary>
        /// <param name="gateController"></param>
        /// <param name="objName"></param>
        /// <returns></returns>
        public static GameObject CreateObj(GateController gateController, string objName)
        {
            // Characters come from the pool. Each one created is also kept in CreatedObjList.
            GameObject charObj = CharPoolManager.CreateChar(objName);
            if (charObj != null)
            {
                CreatedObjList.Add(charObj);
            }
            return charObj;
        }

        /// <summary>
        /// 初始化一个角色
        /// </summary>
        /// <param name="gateController"></param>
        /// <param name="charName"></param>
        /// <returns></returns>
        public static GameObject CreateChar(GateController gateController, string charName, string objName = null, int level = 1)
        {
            GameObject charObj = CreateObj(gateController, charName);

            if (charObj == null)
            {
                return null;
            }

            if (charObj.GetComponent<CharSkillCtr>() == null)
            {
                charObj.AddComponent<CharSkillCtr>();
            }

            if (charObj.GetComponent<CharActionCallBacks>() == null)
            {
                charObj.AddComponent<CharActionCallBacks>();
            }

            CharCtr charCtr = charObj.GetComponent<CharCtr>();
            // Init runs only on a controller added here. A pooled object's existing controller is
            // not initialised again.
            if (charCtr == null)
            {
                charCtr = charObj.AddComponent<CharCtr>();
                charCtr.Init();
            }

            var roleConfig = LObjectIndex.GetRoleBaseAttributeByRoleName(charName);
            charCtr.m_RoleName = roleConfig.RoleName;
            charCtr.m_ExtraJumpingLimit = roleConfig.m_ExtraJumpingLimit;
            charCtr.m_MovePower = roleConfig.m_MovePower;
            charCtr.m_WalkPower = roleConfig.m_WalkPower;
            charCtr.m_StandardRunVelocity = roleConfig.m_StandardRunVelocity;
            charCtr.m_MinStepVelocity = roleConfig.m_MinStepVelocity;
            charCtr.m_StandardClimbVelocity = roleConfig.m_StandardClimbVelocity;
            charCtr.m_MinClimbVelocity = roleConfig.m_MinClimbVelocity;
            charCtr.m_FloatMovePow = roleConfig.m_FloatMovePow;
            charCtr.m_JumpPower = roleConfig.m_JumpPower;
            charCtr.m_ClimbForce = roleConfig.m_ClimbForce;
            charCtr.m_MaxWallJumpDelay = roleConfig.m_MaxWallJumpDelay;
            charCtr.m_CharDeadPrefabName = charName + "Dead";
            charCtr.m_IsIngoreBackAndDown = roleConfig.m_IsIngoreBackAndDown;

            // A given object name is used as is. Otherwise a unique name is built from the
            // counter, for example "RoleA_new3".
            if (!string.IsNullOrEmpty(objName))
            {
                charObj.name = objName;
            }
            else
            {
                NewObjID += 1;
                charObj.name = charName + "_new" + NewObjID;
            }

            LPlayerStatus.InitRoleData(charObj, level);

            List<CharPartCtr> parts = charObj.GetComponentsInChildren<CharPartCtr>().ToList();


            parts.ForEach(p =>
            {
                p.Init();
            });

            if (!charObj.activeSelf)
            {
                charObj.SetActive(true);
            }

            return charObj;
        }

        /// <summary>
        /// PointNum无后台档0-4
        /// </summary>
        /// <param name="PointNum"></param>
        public static IMGameTable SaveStatus(int PointNum)
        {
            String saveid = string.Empty;
            if (PointNum == 0)
            {
                saveid = "AutoSaveGameStatus";
            }
            else
            {
                saveid = "SaveGameStatus" + PointNum.ToString(); //存档
            }

            return SaveGame(saveid);
        }

        /// <summary>
        /// 保存游戏存档
        /// </summary>
        /// <param name="id"></param>
        public static IMGameTable SaveGame(string id)
        {
            // No save is written without a player, without a player status, or when current HP is
            // exactly 0.
            if (LPlayerStatus.GetCurrentPlayer() == null || LPlayerStatus.GetCurrentPlayerStatus()==null||LPlayerStatus.GetCurrentPlayerStatus().CurHP==0)
            {
                return null;
            }

            var gameList = StatusManager.Instance.GetGameList();

            List<IMGameTable> filePathInfo = gameList.OrderByDescending(c => c.SaveTime).ToList();

            // An existing save entry with this ID is overwritten. Otherwise a new entry is
            // created.
            IMGameTable _save = StatusManager.Instance.GetGameList().FirstOrDefault(c => c.ID == id);
            if (_save == null)
            {
                _save = new IMGameTable
                {
                    ID = id
                };

                filePathInfo.Insert(0, _save);
            }

            _save.Screenshot = _save.ID + ".png";
            string fileObsulutePath = Utility.GeWriteAblePath() + "PlayerPrefs/" + _save.Screenshot;//图片路径
            // A 250×154 screenshot from the gate camera is written under PlayerPrefs/, named after
            // the save ID.
            Utility.CaptureCamera(LWeather.GetGateCamera().GetComponent<Camera>(), new Rect(0, 0, 250, 154), fileObsulutePath);

            _save.MapName = CurrentGateName;
            // HP and level come from the first role status in the save data.
            IMRole roleStatus = StatusManager.Instance.GStatus.RoleStatusList.FirstOrDefault();
            if (roleStatus != null)
            {
                _save.PlayerHp = roleStatus.CurHP;
                _save.PlayerLevel = roleStatus.Level;
            }

            _save.SaveTime = DateTime.Now;
            // The play time is read from the battle UI created in InitGate under the name "UI
            // Root" and truncated to whole seconds.
            GameObject uiroot = GameObject.Find("UI Root");
            _save.PlayTime = (int)uiroot.GetComponent<PlayTimer>().time_All;


            if (!StatusManager.Instance.SaveAllStatus(_save))
            {
                Debug.Log("Save Game Data Faild!");
                return null;
            }

            // The save list is fetched again after a successful write.
            StatusManager.Instance.GetGameList();

            return _save;
        }

        /// <summary>
        /// Mounts every NPC immediately, in one frame. After each NPC, the non-NPC entries sharing
        /// its name are mounted; these attach to the newly created character because its allObjList
        /// slot has replaced the placeholder.
        /// </summary>
        public static void SynchronousMountAllNPC(GateController gateController)
        {
            //关卡对象
            var npcList = LObjectIndex.ListGateObjByGateID(gateController.MyGate.ID)
                .Where(c => c.Type == GateObjectType.NPC)
                .ToList();

            for (int i = 0; i < npcList.Count; i++)
            {
                MountOneScript(gateController, gateController.m_HaveMountObjList,
                    npcList[i]);

                var getPrefabObjList = LObjectIndex.ListGateObjByGateID(gateController.MyGate.ID)
                    .Where(c => c.Name == npcList[i].Name && c.Type != GateObjectType.NPC)
                    .ToList();

                for (int k = 0; k < getPrefabObjList.Count; k++)
                {
                    MountOneScript(gateController, gateController.m_HaveMountObjList,
                    getPrefabObjList[k]);
                }
            }
        }

        public static void MountAllNPC(GateController gateController)
        {
            //关卡对象
            var npcList = LObjectIndex.ListGateObjByGateID(gateController.MyGate.ID)
                .Where(c => c.Type == GateObjectType.NPC)
                .ToList();

            // Same work as SynchronousMountAllNPC, run as a coroutine on the gate controller so
            // that one NPC is mounted every 0.1 seconds.
            gateController.StartCoroutine(MountAllNPCCoroutine(gateController, npcList));
        }

        private static IEnumerator MountAllNPCCoroutine(GateController gateController, List<EGateObject> npcList)
        {
            for (int i = 0; i < npcList.Count; i++)
            {
                DateTime now = DateTime.Now;

                MountOneScript(gateController, gateController.m_HaveMountObjList,
                    npcList[i]);

                var getPrefabObjList = LObjectIndex.ListGateObjByGateID(gateController.MyGate.ID)
                    .Where(c => c.Name == npcList[i].Name && c.Type != GateObjectType.NPC)
                    .ToList();

                for (int k = 0; k < getPrefabObjList.Count; k++)
                {
                    MountOneScript(gateController, gateController.m_HaveMountObjList,
                    getPrefabObjList[k]);
                }

                // Any NPC that took over 100 ms to mount is logged with its time.
                if ((DateTime.Now - now).TotalMilliseconds > 100)
                {
                    Debug.Log("加载NPC:" + npcList[i].Name + "耗时:" + (DateTime.Now - now).TotalMilliseconds);
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// 初始化随机密码
        /// </summary>
        private static void InitRandomLock()
        {
            List<ERandomLock> list = LBase.ListAll<ERandomLock>();
            foreach (ERandomLock item in list)
            {
                IMRandomLock randomLock = new IMRandomLock();
                randomLock.EntityID = item.ID;
                randomLock.Num1 = UnityEngine.Random.Range(0, 10);
                randomLock.Num2 = UnityEngine.Random.Range(0, 10);
                randomLock.Num3 = UnityEngine.Random.Range(0, 10);
                randomLock.Num4 = UnityEngine.Random.Range(0, 10);
                StatusManager.Instance.GStatus.RandomLockList.Add(randomLock);
            }
        }

        /// <summary>
        /// Gathers the effect names used by a gate's roles, gate events and story events, and logs
        /// the total size of the matching preload entries. Returns the distinct names joined with
        /// '|', or an empty string when there are none.
        /// </summary>
        public static string AnalyzeEffectResource(int gateid, string gatename)
        {
            List<string> effects = new List<string>();

            List<string> roleList = ListRoleList(gateid);

            for (int j = 0; j < roleList.Count; j++)
            {
                // The role with this exact name is left out of the skill-effect scan.
                if (roleList[j] == "Lachesis")
                {
                    continue;
                }
                effects.AddRange(ListRoleSkillEffectList(roleList[j]));
            }

            // Events belong to a gate by ID range. Gate g owns IDs from g×GateStep up to, but not
            // including, (g+1)×GateStep.
            List<EGateGameEvent> gateEvents = LBase.ListAll<EGateGameEvent>().Where(d => d.ID >= (gateid * EditorGlobal.GateStep) && d.ID < ((gateid + 1) * EditorGlobal.GateStep)).ToList();

            for (int i = 0; i < gateEvents.Count; i++)
            {
                if (gateEvents[i].EventName == GameEventType.PlayEffectBindObj)
                {
                    effects.Add(gateEvents[i].Paramet2);
                }
                else if (gateEvents[i].EventName == GameEventType.PlayEffectOnPosition)
                {
                    effects.Add(gateEvents[i].Paramet2);
                }
            }

            List<EStoryEvent> storyEvents = LBase.ListAll<EStoryEvent>().Where(d => d.ID >= (gateid * EditorGlobal.GateStep) && d.ID < ((gateid + 1) * EditorGlobal.GateStep)).ToList();

            for (int i = 0; i < storyEvents.Count; i++)
            {
                if (storyEvents[i].EventName == GameEventType.PlayEffectBindObj)
                {
                    effects.Add(storyEvents[i].Paramet2);
                }
                else if (storyEvents[i].EventName == GameEventType.PlayEffectOnPosition)
                {
                    effects.Add(storyEvents[i].Paramet2);
                }
            }

            effects = effects.Distinct().ToList();

            // Preload entries are matched by the last '/' segment of their name and must be of
            // type "Effect". Only their sizes are summed for the log.
            var gateEffects = DBase.ListAllFromFile<EPreloadEffect>().Where(c => effects.Contains(c.Name.Split('/').LastOrDefault())
             && c.Type == "Effect").ToList();

            var rmList = effects.Where(c => !gateEffects.Any(b => b.Name.Split('/').LastOrDefault() == c)).ToList();

            float totalSize = gateEffects.Sum(c => c.Size);

            Debug.Log(gatename + "总大小:" + totalSize);

            if (effects.Count == 0)
            {
                return string.Empty;
            }

            // For example, ["a","b"] is returned as "a|b".
            return effects.Aggregate((a, next) => (a + "|" + next));
        }

        /// <summary>
        /// 遍历NPC表，得到关卡的NPC、BOSS名称
        /// </summary>
        public static List<string> ListRoleList(int gateid)
        {
            List<string> npcNameList = new List<string>();

            List<EGateObject> gobjList = LBase.ListAll<EGateObject>()
                .Where(c => c.GateID == gateid && (c.Type == GateObjectType.NPC
                || c.Type == GateObjectType.NPCBorn || c.Type == GateObjectType.MonsterLairObj)).ToList();

            foreach (var gobj in gobjList)
            {
                if (gobj.Type == GateObjectType.PlayerBorn)
                {
                    string npcName = gobj.Paramet1;
                    npcNameList.Add(npcName);
                }
                
                else if (gobj.Type == GateObjectType.NPC)
                {
                    string npcName = gobj.Paramet1;
                    npcNameList.Add(npcName);
                }
                else if (gobj.Type == GateObjectType.NPCBorn)
                {
                    string[] bornInfoArr = gobj.Paramet2.Split('|');

                    foreach (var bornInfo in bornInfoArr)
                    {
                        if (string.IsNullOrEmpty(bornInfo))
                        {
                            continue;
                        }

                        string npcName = bornInfo.Split(':')[0];
                        if (string.IsNullOrEmpty(npcName))
                        {
                            continue;
                        }

                        npcNameList.Add(npcName);
                    }
                }
                else if (gobj.Type == GateObjectType.MonsterLairObj)
                {
                    string[] bornInfoArr = gobj.Paramet1.Split('|');

                    foreach (var bornInfo in bornInfoArr)
                    {
                        if (string.IsNullOrEmpty(bornInfo))
                        {
                            continue;
                        }

                        string npcName = bornInfo.Split('*')[4];
                        if (string.IsNullOrEmpty(npcName))
                        {
                            continue;
                        }

                        npcNameList.Add(npcName);
                    }
                }
            }

            return npcNameList;
        }

        /// <returns>返回角色技能使用到的特效名列表</returns>
        public static List<string> ListRoleSkillEffectList(string roleName)
        {
            List<string> effects = new List<string>();
            List<string> eventIds = new List<string>();
            List<ESkills> list = LObjectIndex.GetSkillByCharName(roleName);


            for (int i = 0; i < list.Count; i++)
            {
                eventIds.AddRange(list[i].EventID.Split(',').ToList());
            }

            List<ESkillEmphasis> esList = LSkillEmphasis.ListByRoleName(roleName);
            for (int i = 0; i < esList.Count; i++)
            {
                eventIds.AddRange(esList[i].AddEventIDs.Split(',').ToList());
            }

            List<EModelEvents> skillEvents = LBase.ListAll<EModelEvents>().Where(c => eventIds.Contains(c.ID.ToString())).ToList();
            List<string> missileNameList = new List<string>();

            for (int i = 0; i < skillEvents.Count; i++)
            {
                if (skillEvents[i].Paramet1 == ParmaEventType.PlayEffectBindObj.ToString())
                {
                    effects.Add(skillEvents[i].Paramet3);
                }
                else if (skillEvents[i].Paramet1 == ParmaEventType.PlayEffectByPos.ToString())
                {
                    effects.Add(skillEvents[i].Paramet3);
                }
                else if (skillEvents[i].Paramet1 == ParmaEventType.PlayObstacleEffect.ToString())
                {
                    effects.Add(skillEvents[i].Paramet3);
                }
                else if (skillEvents[i].Paramet1 == ParmaEventType.LaunchMissile.ToString())
                {
                    missileNameList.Add(skillEvents[i].Paramet3);

                    //将武器数据添加到特效预加载这张表内
                    EGameObject mObj = LBase.ListAll<EGameObject>().FirstOrDefault(c => c.ObjectName == skillEvents[i].Paramet3);
                    if (mObj != null)
                    {
                        List<EGameObjectEvent> missileObjEvent = LBase.ListAll<EGameObjectEvent>()
                            .Where(c => c.ObjectID == mObj.ID && c.EventName == ParmaEventType.LaunchMissile).ToList();

                        for (int j = 0; j < missileObjEvent.Count; j++)
                        {
                            //发射中有2个特效，一个为武器名一个为特效名
                            missileNameList.Add(missileObjEvent[j].EventParam2);
                        }
                    }

                }
            }

            // For every missile object, its own effect name and the effect names of its
            // effect-playing events are added. The result may contain duplicates, which
            // AnalyzeEffectResource removes.
            List<EGameObject> missileList = LBase.ListAll<EGameObject>().Where(c => missileNameList.Contains(c.ObjectName)).ToList();

            for (int i = 0; i < missileList.Count; i++)
            {
                effects.Add(missileList[i].EffectsName); //添加武器的特效

                List<EGameObjectEvent> missileEvent = LBase.ListAll<EGameObjectEvent>().Where(c => c.ObjectID == missileList[i].ID)
                    .ToList();
                for (int j = 0; j < missileEvent.Count; j++)
                {
                    if (missileEvent[j].EventName == ParmaEventType.PlayEffectBindObj)
                    {
                        effects.Add(missileEvent[j].EventParam2);
                    }
                    else if (missileEvent[j].EventName == ParmaEventType.PlayEffectByPos)
                    {
                        effects.Add(missileEvent[j].EventParam2);
                    }
                    else if (missileEvent[j].EventName == ParmaEventType.PlayObstacleEffect)
                    {
                        effects.Add(missileEvent[j].EventParam2);
                    }
                }
            }
            return effects;
        }

    }
}
