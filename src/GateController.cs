/*
 * Loads one gate and then keeps it up to date. Start shows the loading screen and loads the main
 * UI once per run. The LoadGate coroutine then runs its stages in a fixed order: read the gate
 * records, create the design and scene objects under this object, index children by name, load
 * music, initialise through LMapStatus, activate objects and NPCs, collect breakables, and build
 * the effect pool. LoadComplated resumes the game and closes the black screen. MyGate, set by
 * ReadData, and allObjList, built by DeleteAUXChar, are used by every later stage and by Update.
 * Update copies loadingPercent to the loading screen, and after loading it refreshes conditional
 * objects, breakables and NPC spawn points every tenth frame.
 */
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GateController : MonoBehaviour
{
    public EGate MyGate;

    /// <summary>
    /// The parent must have a child named "Art". If it does not, Find returns null and reading
    /// gameObject throws.
    /// </summary>
    public GameObject Art
    {
        get
        {
            return gameObject.transform.parent.Find("Art").gameObject;
        }
    }
    /// <summary>
    /// Despite its name, this returns the parent's "ActiveGameObjects" child.
    /// </summary>
    public GameObject Terrain
    {
        get
        {
            return gameObject.transform.parent.Find("ActiveGameObjects").gameObject;
        }
    }
    /// <summary>
    /// The design and scene objects created in LoadGate are parented under this object.
    /// </summary>
    public GameObject ActiveObjects
    {
        get
        {
            return gameObject;
        }
    }

    public GameObject GateRoot
    {
        get
        {
            return gameObject.transform.parent.gameObject;
        }
    }

    public List<int> m_HaveMountObjList = new List<int>();
    /// <summary>
    /// Maps a name to an object for every transform under ActiveObjects, including inactive ones
    /// and ActiveObjects itself, except "assistModel_Editor". If two objects share a name, the
    /// first one found is kept.
    /// </summary>
    public Dictionary<string, GameObject> allObjList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Filled by AddBreakObject with every active BreakObject and BreakItemCtr in the loaded
    /// scenes, not only this gate's.
    /// </summary>
    public List<GameObject> GateBreakObj = new List<GameObject>();
    public List<BedObj> GateBeds = new List<BedObj>();
    public List<ChairObj> GateChairs = new List<ChairObj>();

    public List<EGateObject> GateObjList;

    public List<EGateObject> StateGateObjList;
    /// <summary>
    /// Holds the gate records whose Name matches no ObjStatus record.
    /// </summary>
    public List<EGateObject> NoStateGateObjList = new List<EGateObject>();

    public bool IsSelfLoadComplated;
    /// <summary>
    /// Both flags are set only in LoadComplated. Update does its periodic refresh only once
    /// IsAllLoadComplated is true.
    /// </summary>
    public bool IsAllLoadComplated = false;

    public List<NPCBorn> NPCBornList = new List<NPCBorn>(); //NPC出生点列表

    /// <summary>
    /// Maps a music name to its clip. It is filled by LoadBGMusic and GetBGMusic; names whose clip
    /// is not found are never stored.
    /// </summary>
    private Dictionary<string, AudioClip> BGMusicCacheList = new Dictionary<string, AudioClip>();

    public DateTime preTime;
    private GameObject EffectManager;
    /// <summary>
    /// This flag is static, so it outlives each controller and the main UI is instantiated only
    /// once.
    /// </summary>
    private static bool IsLoadMainUI = false;
    private BlackCtr BlackCtr;
    private int loadingPercent = 0;

    void Start()
    {
        GameObject BlackCtrGo = GameObject.Find("BlackCtr");
        if (BlackCtrGo != null)
        {
            BlackCtr = BlackCtrGo.GetComponent<BlackCtr>();
            BlackCtr.ShowCut = true;
            BlackCtr.ShowBFB = true;
        }
        // LoadGate starts only after the main UI exists, either now or inside the async callback
        // of LoadMainUI.
        if (!IsLoadMainUI)
            LoadMainUI();
        else
            StartCoroutine(LoadGate());
    }

    void LoadMainUI()
    {
        GameResource.LoadAsync(this, "Prefabs/UI/MainInterface", typeof(GameObject), (obj) =>
        {
            // The instance is kept inactive and survives scene loads through DontDestroyOnLoad.
            // LGateShare keeps a reference to it.
            GameObject go = (GameObject)GameObject.Instantiate(obj);
            go.name = "MainInterface(Clone)";
            go.SetActive(false);
            GameObject.DontDestroyOnLoad(go);
            IsLoadMainUI = true;
            LGateShare.Instance.MainUI = go;
            StartCoroutine(LoadGate());
        });
    }

    /// <summary>
    /// Loads the gate in stages, yielding briefly between them so the loading screen can redraw;
    /// loadingPercent is the percentage shown; after object creation it goes 5, 6 (neighbours queued), 8.
    /// </summary>
    IEnumerator LoadGate()
    {
        // The flag is static, so it is reset on every gate load and set again only when this
        // object's name contains "DLCLevel".
        LMapStatus.IsInDlcLevel = false;
        if (gameObject.name.Contains("DLCLevel"))
        {
            LMapStatus.IsInDlcLevel = true;
        }

        // This must run first, because MyGate.Name and MyGate.ID are used by every later stage.
        ReadData();

        //加载关卡的美术模型和场景模型+索引列表
        GameObject GateDesignUpdate = RENNETIXResource.CreateGateDesignUpdate(MyGate.Name);
        if (GateDesignUpdate != null)
            GateDesignUpdate.transform.parent = ActiveObjects.transform;

        GameObject GateSceneUpdate = RENNETIXResource.CreateGateSceneUpdate(MyGate.Name);
        if (GateSceneUpdate != null)
            GateSceneUpdate.transform.parent = ActiveObjects.transform;

        // loadingPercent is copied to the loading screen in Update each frame.
        loadingPercent = 1;
        yield return new WaitForSeconds(0.04f);
        CreateSkillAreaPool();
        UIPoolManager.LoadPoolManager();

        loadingPercent = 2;
        yield return new WaitForSeconds(0.02f);
        DeleteAUXChar();

        loadingPercent = 3;
        yield return new WaitForSeconds(0.02f);
        LoadDebugOrTeachData();

        loadingPercent = 4;
        yield return new WaitForSeconds(0.02f);
        LoadBGMusic();

        loadingPercent = 5;
        yield return new WaitForSeconds(0.02f);
        CreateGateObj();
        // Asset bundles are unloaded once the gate objects have been created; LoadComplated
        // unloads them again.
        RENNETIXResource.UnLoadAllAssetBundle();

        // The first gate of an entry queues its neighbours once its own InitGate is done.
        loadingPercent = 6;
        yield return new WaitForSeconds(0.02f);
        LoadAroundGate();

        loadingPercent = 8;
        yield return new WaitForSeconds(0.02f);
        ActiveAndMountAllNPC();

        loadingPercent = 9;
        yield return new WaitForSeconds(0.02f);
        AddBreakObject();

        loadingPercent = 10;
        yield return new WaitForSeconds(0.02f);
        CreateEffectPool();
    }

    void ReadData()
    {
        preTime = DateTime.Now;
        // This object's name must equal an EGate Name. Otherwise FirstOrDefault gives null and
        // MyGate.ID throws on the next line.
        MyGate = LBase.ListAllObject<EGate>().FirstOrDefault(c => c.Name == this.name);
        GateObjList = LObjectIndex.ListGateObjByGateID(MyGate.ID);
        StateGateObjList = GateObjList.Where(c => c.Type == GateObjectType.ObjStatus).ToList(); //状态物体列
        // Matching is by Name, so a record that shares a name with any ObjStatus record is also
        // left out.
        NoStateGateObjList = GateObjList.Where(c => !StateGateObjList.Any(b => b.Name == c.Name)).ToList(); //不需要激活的物体列
        Utility.DebugLog("加载数据耗时:" + (DateTime.Now - preTime).TotalMilliseconds);
    }

    void CreateSkillAreaPool()
    {
        preTime = DateTime.Now;
        SkillAreaPoolManager.LoadToPool(null);
        Utility.DebugLog("加载技能范围缓存耗时:" + (DateTime.Now - preTime).TotalMilliseconds);
    }

    void DeleteAUXChar()
    {
        preTime = DateTime.Now;
        allObjList.Clear();
        List<GameObject> assistModel_Editors = new List<GameObject>();

        // Passing true includes inactive objects. Editor helpers are gathered first and destroyed
        // after the loop, and DestroyImmediate removes them before any later stage runs.
        Transform[] trf = ActiveObjects.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trf)
        {
            if (t.name == "assistModel_Editor")
            {
                assistModel_Editors.Add(t.gameObject);
            }
            else
            {
                if (!allObjList.ContainsKey(t.gameObject.name))
                    allObjList.Add(t.gameObject.name, t.gameObject);
            }
        }

        assistModel_Editors.ForEach(g => GameObject.DestroyImmediate(g));
        Utility.DebugLog("删除模型记录对象耗时:" + (DateTime.Now - preTime).TotalMilliseconds);
    }

    void LoadDebugOrTeachData()
    {
        // An empty CurrentGateName marks the first gate of a session. The gate lists are reset,
        // and the flag that LoadAroundGate uses is set.
        if (string.IsNullOrEmpty(LMapStatus.CurrentGateName))
        {
            LMapStatus.IsFirstGateLoad = true;
            LMapStatus.CurrentGateName = this.name;
            LMapStatus.LoadedGateList.Clear();
            LMapStatus.LoadingAndLoadedGateList.Clear();
            LMapStatus.LoadingAndLoadedGateList.Add(LMapStatus.CurrentGateName);
        }

        //激活教学关卡
        if (LTeachGate.Instance.InTeach) //如果是进入教学关卡
        {
            // Only direct children are checked. For example, "TeachGate_3" yields index 3 and
            // stays active only if CurrentTeachIndex is 3. int.Parse throws when the part after
            // the first underscore is not a number.
            for (int i = 0; i < ActiveObjects.transform.childCount; i++)
            {
                Transform trans = ActiveObjects.transform.GetChild(i);
                if (trans.gameObject.name.StartsWith("TeachGate_"))
                {
                    int index = int.Parse(trans.gameObject.name.Split('_')[1]);
                    if (index == LTeachGate.Instance.CurrentTeachIndex) //如果是进入当前教学关卡
                    {
                        trans.gameObject.SetActive(true);
                    }
                    else
                    {
                        trans.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    void LoadBGMusic()
    {
        preTime = DateTime.Now;
        List<string> musicNameList = new List<string>();
        if (!string.IsNullOrEmpty(MyGate.BackgroundMusic))
        {
            musicNameList.Add(MyGate.BackgroundMusic);
        }

        // Gathers the gate's own music plus the meet music of each Boss role in the gate, each
        // name once. Clips that are not found are skipped.
        List<string> roleNameList = LMapStatus.ListRoleList(MyGate.ID);
        for (int i = 0; i < roleNameList.Count; i++)
        {
            ERole role = LObjectIndex.GetRoleByRoleName(roleNameList[i]);
            if (role != null && role.Type == CharType.Boss && !string.IsNullOrEmpty(role.MeetBackgroundMusic) && !musicNameList.Contains(role.MeetBackgroundMusic))
            {
                musicNameList.Add(role.MeetBackgroundMusic);
            }
        }
        for (int i = 0; i < musicNameList.Count; i++)
        {
            string name = musicNameList[i];
            AudioClip clip = Sound.GetAudioClip("SoundClips/BackGroundMusic/" + name);
            if (clip != null)
                BGMusicCacheList.Add(name, clip);
        }
        Utility.DebugLog("加载背景音效耗时:" + (DateTime.Now - preTime).TotalMilliseconds);
    }

    void CreateGateObj()
    {
        preTime = DateTime.Now;
        LMapStatus.InitGate(this, m_HaveMountObjList);
        Utility.DebugLog("初始化关卡总耗时（参考）:" + (DateTime.Now - preTime).TotalMilliseconds);
    }

    void LoadAroundGate()
    {
        if (LMapStatus.IsFirstGateLoad)
        {
            // The flag is cleared before the call, so gates loaded as neighbours do not load their
            // own neighbours.
            LMapStatus.IsFirstGateLoad = false;
            LMapStatus.LoadAroundGate(this, 0, () => {});
        }
    }

    void ActiveAndMountAllNPC()
    {
        //日志（活跃和禁用物体测的耗时）
        preTime = DateTime.Now;
        LMapStatus.ActiveReachesConditionalObj(this, allObjList);
        // The gate is recorded as loaded only after its conditional objects have been activated.
        LMapStatus.LoadedGateList.Add(MyGate.Name);
        Utility.DebugLog("激活和禁用物体耗时" + (DateTime.Now - preTime).TotalMilliseconds);

        //日志（生成NPC的耗时）
        preTime = DateTime.Now;
        LMapStatus.SynchronousMountAllNPC(this);
        Utility.DebugLog("生成NPC耗时" + (DateTime.Now - preTime).TotalMilliseconds);
    }

    void CreateEffectPool()
    {
        if( EffectPoolManager.NeedCreateAndLoadEffect(MyGate.ID) )
        {
            preTime = DateTime.Now;
            EffectManager = EffectPoolManager.CreateGateEffectSource(this, MyGate.ID, (p) => {
                // Maps effect progress p (0–100) onto 10–100 with integer maths. For example, p =
                // 50 gives 10 + 4500/100 = 55, and p = 1 gives 10 + 0 = 10.
                loadingPercent = 10 + 90 * p / 100;
                if (p == 100)
                {
                    Utility.DebugLog("加载特效资源，创建特效缓存模型耗时" + (DateTime.Now - preTime).TotalMilliseconds);
                    // LoadComplated runs one second after effect loading reaches 100. When no
                    // effects are needed, it is called at once instead.
                    Invoke("LoadComplated", 1f);
                }
            });
        }
        else
            LoadComplated();
    }

    void LoadComplated()
    {
        // This relies on EffectManager, which CreateEffectPool assigns whenever this check is
        // true.
        if(EffectPoolManager.NeedCreateAndLoadEffect(MyGate.ID))
        {
            preTime = DateTime.Now;
            EffectPoolManager.CreateGatePool(MyGate.ID, EffectManager.transform);
            Utility.DebugLog("创建特效缓存耗时" + (DateTime.Now - preTime).TotalMilliseconds);
        }
        IsSelfLoadComplated = true;
        IsAllLoadComplated = true;
        LGame.Resume(null, true, true);
        MiniMapCtr.Open(true);
        // The current player must have a CheckObjectTip component.
        LPlayerStatus.GetCurrentPlayer().GetComponent<CheckObjectTip>().SetCurrentGateObj();
        RENNETIXResource.UnLoadAllAssetBundle();
        // The rest runs in the callback passed to BlackScreenClose, with a 1.5 argument.
        SkillEventsAct.BlackScreenClose(true, 1.5f, () =>
        {
            LMapStatus.WarpGateEnd();

            LMapStatus.InGateChange = false;
            LGame.Pause(gameObject, true, true, null);
            LGame.Resume(gameObject, true, true);

            if (LMapStatus.IsInDlcLevel && UIGlobCtr.Instance != null)
            {
                UIGlobCtr.Instance.OpneDLCStartTip();
            }

            //加载进来后添加UIPanelCtr中缓存的Buff信息
            if (UIGlobCtr.Instance != null && UIGlobCtr.Instance.roleGameData != null)
            {
                CharInstanceModel charIns = LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>();
                charIns.m_CharStatusResList = UIGlobCtr.Instance.roleGameData.m_CharStatusResList;
                foreach (CharStatusRes r in charIns.m_CharStatusResList)
                {
                    Status.PlayStatusEffect(LPlayerStatus.GetCurrentPlayer(), r.resModel.Effects, r.MoldeID, r.resModel.EffectPlayPosition, r.m_AddBufferCount, false);
                }

                charIns.skillInfoList = UIGlobCtr.Instance.roleGameData.skillInfoList;
                charIns.SetNoMotionSkillCoolingTimeInfoList(UIGlobCtr.Instance.roleGameData.allNoMotionSkillCoolingTimeList);
                UIGlobCtr.Instance.roleGameData = null;
            }
        });
    }

    void AddBreakObject()
    {
        // FindObjectsOfType returns only active objects, so breakables that are inactive at this
        // stage are not collected.
        BreakObject[] breakObjects = FindObjectsOfType<BreakObject>();
        for (int i = 0; i < breakObjects.Length; i++)
        {
            GateBreakObj.Add(breakObjects[i].gameObject);
        }

        BreakItemCtr[] breakItems = FindObjectsOfType<BreakItemCtr>();
        for (int i = 0; i < breakItems.Length; i++)
        {
            GateBreakObj.Add(breakItems[i].gameObject);
        }

    }

    void Update()
    {
        // Progress is copied before the IsStop check, so the loading screen keeps updating while
        // the game is stopped.
        if(BlackCtr != null)
        {
            BlackCtr.BFB = loadingPercent;
        }
        if (LGame.IsStop)
            return;
        if (LPlayerStatus.GetCurrentPlayer() == null)
            return;
        // The refresh runs on frames whose count divides by 10, such as 30 and 40 but not 31. Each
        // run starts new coroutines.
        if (Time.frameCount % 10 == 0 && IsAllLoadComplated)
        {
            StartCoroutine(LMapStatus.EnumeratorActiveReachesConditionalObj(this, allObjList));
            LMapStatus.ActiveBreakObj(this);
            StartCoroutine(NPCBornBrushList());
        }

    }

    /// <summary>
    /// Checks spawn points in about 20 batches. With 100 points, index is 5, so it waits 0.016 s
    /// after points 0, 5, …, 95, which is 20 waits. With fewer than 40 points, index is 1 and it
    /// waits after every point. Null entries are skipped without a wait.
    /// </summary>
    IEnumerator NPCBornBrushList()
    {
        int count = NPCBornList.Count;
        int index = count / 20;
        if (index < 1)
            index = 1;
        for (int i = 0; i < count; i++)
        {
            NPCBorn nb = NPCBornList[i];
            if (nb == null)
                continue;
            nb.CheckRange();
            if (i % index == 0)
                yield return new WaitForSeconds(0.016f);
        }
    }

    /// <summary>
    /// Returns the cached clip when there is one; otherwise it loads and caches the clip. A missing
    /// clip returns null and is not cached, so the next call tries to load it again.
    /// </summary>
    public AudioClip GetBGMusic(string name)
    {
        if (BGMusicCacheList.ContainsKey(name))
            return BGMusicCacheList[name];
        AudioClip clip = Sound.GetAudioClip("SoundClips/BackGroundMusic/" + name);
        if (clip != null)
        {
            BGMusicCacheList.Add(name, clip);
            return clip;
        }
        return null;
    }
}
