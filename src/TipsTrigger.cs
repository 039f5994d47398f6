/*
 * Shows a configured hint when the current player comes within m_DetectionDistance of this object,
 * and runs the hint's events when the interaction key is pressed. The ETips entity is loaded by
 * m_TipsID in Start and retried in Update. After several gates (gate loading, story, pause, within
 * 20 units of the gate camera), Update marks each entry into range with a fresh token. It then
 * calls TriggerCheck to open the tip, CloseCheck to close it after the player leaves, ObjBodyShine
 * to pulse emission on the named objects, and KeyDown to handle interaction. The static flag
 * InputManager.InTipsRange is shared by every instance and decides whether CloseTips does
 * anything.
 */
using UnityEngine;
using System;
using Assets.Scripts;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model;
using System.Linq;
using Lemon;

public class TipsTrigger : MonoBehaviour
{

    /// <summary>
    /// 0 means no entity is looked up. In that case Update returns early on every frame.
    /// </summary>
    public int m_TipsID = 0;

    public Vector3 m_TipsPosition;
    public float m_DetectionDistance = 1;
    private bool m_IsTrigger = false;
    private bool m_IsEventExcuted = false;
    private bool m_IsSoundOpen = false;

    public ETips tipsEntity;
    /// <summary>
    /// Grace timer set to 0.2 seconds when the tip opens. CloseCheck does not consider closing
    /// until it expires, so a tip stays open for at least that long.
    /// </summary>
    float CurrentLastTime = 0;
    /// <summary>
    /// Cooldown loaded from tipsEntity.IntervalTime when the tip closes. TriggerCheck refuses to
    /// reopen while it is above zero.
    /// </summary>
    public float CurrentIntervalTime = 0;
    /// <summary>
    /// A new GUID for each entry into detection range, cleared on leaving. TriggerComeInSignal
    /// records the entry that last fired, which lets a non-repeating tip fire at most once per
    /// visit.
    /// </summary>
    string ComeInSignal = null;
    string TriggerComeInSignal = null;

    /// <summary>
    /// Shine state: the current emission level, its direction, whether a full up-and-down cycle has
    /// finished, a pause timer and a count of cycles.
    /// </summary>
    bool CurrentIsUp = false;
    float CurrentColor = 0;
    bool IsOneLoop = false;
    float ShineIntervalTime = 0;
    int ShineIntervalCount = 0;

    private GameObject tipsObject;

    void Start()
    {
        if (m_TipsID != 0)
        {
            tipsEntity = LBase.Get<ETips>(m_TipsID);
        }

        if (tipsEntity == null)
        {
            Debug.Log("Tips ID=" + m_TipsID + " 数据对象未知道" + gameObject.name);
            return;
        }
    }

    /// <summary>
    /// Debounce timer for the interaction key. KeyDown sets it to 0.5 seconds, and it counts down
    /// to zero every frame before any early return.
    /// </summary>
    private float EventExcutedIntervalTime = 0;
    // Update is called once per frame
    void Update()
    {
        EventExcutedIntervalTime -= Time.deltaTime;
        if (EventExcutedIntervalTime < 0)
        {
            EventExcutedIntervalTime = 0;
        }

        GateController gateCtr = LMapStatus.GetCurrentGateController();
        if (gateCtr != null)
        {
            if (!gateCtr.IsSelfLoadComplated)
            {
                return;
            }
        }

        if (LGame.InStory)
        {
            CloseTips();
            return;
        }
        if (gameObject == null)
        {
            return;
        }
        if (LGame.IsStop) return;//暂停时 无效

        if (LWeather.GetGateCamera() == null)
            return;

        // Tips farther than 20 units from the gate camera stop here. Their cooldown does not tick
        // down while they are out of range.
        if (Vector3.Distance(transform.position, LWeather.GetGateCamera().transform.position) > 20)
            return;

        CurrentIntervalTime -= Time.deltaTime;

        if (tipsEntity == null && m_TipsID != 0)
        {
            tipsEntity = LBase.Get<ETips>(m_TipsID);
        }

        if (tipsEntity == null)
        {
            return;
        }

        GameObject cur = LPlayerStatus.GetCurrentPlayer();
        if (cur == null)
            return;

        // Generates a token only on the first in-range frame, so the token stays the same for the
        // whole visit.
        if (Vector3.Distance(cur.transform.position, gameObject.transform.position) < m_DetectionDistance)
        {
            if (string.IsNullOrEmpty(ComeInSignal))
            {
                ComeInSignal = System.Guid.NewGuid().ToString();
            }
        }
        else
        {
            ComeInSignal = null;
        }
        TriggerCheck();
        CloseCheck();

        if (m_IsTrigger && !string.IsNullOrEmpty(tipsEntity.SpriteName))
        {
            ObjBodyShine();
        }
        KeyDown();
    }

    /// <summary>
    /// 触发检测
    /// </summary>
    private void TriggerCheck()
    {
        if (m_IsTrigger)
            return;

        GameObject cur = LPlayerStatus.GetCurrentPlayer();
        if (cur == null)
            return;

        if (CurrentIntervalTime > 0)
            return;

        if (LGame.InDrama)//剧情不允许触发
            return;


        CharInstanceModel charInstance = cur.GetComponent<CharInstanceModel>();
        CharInstanceModel tipsOwner = GetComponent<CharInstanceModel>();

        // Skips triggering when the player and the owner both have camps, neither is
        // NonStandPoint, and the camps differ.
        if (charInstance != null && tipsOwner != null
            && charInstance.RoleStatus.SideNum != CampType.NonStandPoint
            && tipsOwner.RoleStatus.SideNum != CampType.NonStandPoint
            && charInstance.RoleStatus.SideNum != tipsOwner.RoleStatus.SideNum)
        {
            return;
        }

        if ((Vector3.Distance(cur.transform.position, gameObject.transform.position) < m_DetectionDistance) && !m_IsTrigger)
        {
            //条件检察
            if (!ConditionsManager.AllConditionsAgreedEx((tipsEntity.Conditions.Select(c => c as EGameCondition).ToList())))
            {
                return;
            }
            // Example: the player enters, the tip fires, and TriggerComeInSignal is set to token
            // A. After closing and the cooldown, if the player is still inside, ComeInSignal is
            // still A, so a tip without ScopeIsRepeat stays shut until the player leaves and
            // re-enters with a new token.
            if (!tipsEntity.ScopeIsRepeat && TriggerComeInSignal == ComeInSignal)
            {
                return;
            }

            //HP嘴巴字幕显示检测
            GameObject objSub = GameObject.Find("SubtitlesObject");
            // Only one subtitle or tip box can be open at a time, because both are found globally
            // by object name.
            if (objSub != null)
            {
                //正在显示嘴巴字幕 则不允许嘴巴字幕触发
                if (tipsEntity.ShowType == TipsShowType.Subtitles)
                {
                    return;
                }
            }

            //TIPS框显示检测
            GameObject tipsBox = GameObject.Find("Tipbox(Clone)");
            if (tipsBox != null)
            {
                //正在显示TIPS框 则不允许TIPS框触发
                if (tipsEntity.ShowType == TipsShowType.Tips)
                {
                    return;
                }
            }

            // Resets the per-trigger flags before opening, so the sound can play again and the key
            // action is armed again.
            TriggerComeInSignal = ComeInSignal;
            m_IsTrigger = true;
            m_IsEventExcuted = false;
            m_IsSoundOpen = false;
            CurrentLastTime = 0.2f;
            OpenTips();
        }
    }

    /// <summary>
    /// 脱离检测状态，却保持Tips呼出状态
    /// </summary>
    private void CloseCheck()
    {
        // The grace timer counts down every frame, triggered or not.
        CurrentLastTime -= Time.deltaTime;
        if (m_IsTrigger && CurrentLastTime <= 0)
        {
            // Takes the first object tagged "Player" for this check, whereas TriggerCheck uses
            // LPlayerStatus.GetCurrentPlayer.
            GameObject[] objs = GameObject.FindGameObjectsWithTag("Player");
            GameObject obj = objs.FirstOrDefault();
            if (obj == null)
                return;

            CharInstanceModel charInstance = obj.GetComponent<CharInstanceModel>();
            CharInstanceModel tipsOwner = GetComponent<CharInstanceModel>();

            bool isSameCamp = false;
            // isSameCamp becomes true under exactly the condition that blocks triggering in
            // TriggerCheck.
            if (charInstance != null && tipsOwner != null
            && charInstance.RoleStatus.SideNum != CampType.NonStandPoint
            && tipsOwner.RoleStatus.SideNum != CampType.NonStandPoint
            && charInstance.RoleStatus.SideNum != tipsOwner.RoleStatus.SideNum)
            {
                isSameCamp = true;
            }

            //不是势力，并且可重复触发，并且间隔为0  
            if (!isSameCamp && tipsEntity.IsRepeat && (tipsEntity.IntervalTime == 0) && Vector3.Distance(obj.transform.position, gameObject.transform.position) < m_DetectionDistance)
            {
                m_IsEventExcuted = false;
                return;
            }
            m_IsTrigger = false;
            CurrentIntervalTime = tipsEntity.IntervalTime;
            // The component is looked up by the type name string "AudioClip".
            if (gameObject.GetComponent("AudioClip") != null)
            {
                Destroy(gameObject.GetComponent("AudioClip"));
            }
            CloseTips();
        }
    }

    /// <summary>
    /// Sets the shared in-range flag and frame before any check. The flag is therefore true even
    /// when the entity is missing or the main interface blocks display, which lets CloseTips still
    /// clear it later.
    /// </summary>
    public void OpenTips()
    {
        InputManager.InTipsRange = true;
        InputManager.OutTipsRangeFrame = Time.frameCount;

        if (tipsEntity == null)
        {
            return;
        }
        //打开商店时 不可打开
        if (GameObject.Find("MainInterface(Clone)") != null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(tipsEntity.Content))
        {
            if (tipsEntity.ShowType == TipsShowType.Tips)
            {
                Utility.ShowTips(tipsEntity.Content);
            }
            else if (tipsEntity.ShowType == TipsShowType.Subtitles)
            {
                // Reuses an existing subtitles object, or instantiates the PlotRoot prefab from
                // the UIPool on "UI Root" and hides the speaker name picture.
                GameObject obj = GameObject.Find("SubtitlesObject");
                if (obj == null)
                {
                    GameObject rootObj = GameObject.Find("UI Root").gameObject;
                    UIPool pool = rootObj.GetComponent<UIPool>();
                    GameObject plotRootPrefab = pool.PlotRoot;
                    obj = GameObject.Instantiate(plotRootPrefab);
                    obj.name = "SubtitlesObject";
                    GameObject lblname = GameObject.Find("PRTalkNamePic");
                    lblname.SetActive(false);
                }

                // Fixed child index paths into the plot prefab. They depend on the prefab's
                // hierarchy order.
                GameObject keyboardTips = obj.gameObject.transform.GetChild(0).GetChild(2).GetChild(3).gameObject;
                GameObject padTips = obj.gameObject.transform.GetChild(0).GetChild(2).GetChild(5).gameObject;
                // HandlePlan 0 shows the keyboard hint and any other value shows the pad hint.
                if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)//0RightHand 右手
                {
                    keyboardTips.SetActive(true);
                    padTips.SetActive(false);
                }
                else//1LeftHand 左手
                {
                    keyboardTips.SetActive(false);
                    padTips.SetActive(true);
                }

                Transform plotContent = obj.transform.FindChild("PlotRootCenter/MainDialog/MainDialogLabel");
                plotContent.GetComponent<UILabel>().fontSize = 18;
                plotContent.GetComponent<UILabel>().text = tipsEntity.Content;
                // Removes any TypewriterEffect so the tip text appears at once instead of being
                // typed out.
                if (plotContent.GetComponent<TypewriterEffect>() != null)
                {
                    //预防性操作
                    Destroy(plotContent.GetComponent<TypewriterEffect>());
                }
            }
        }
        // Plays the sound once per trigger, because TriggerCheck resets m_IsSoundOpen before each
        // open.
        if (!m_IsSoundOpen && !string.IsNullOrEmpty(tipsEntity.Sound))
        {
            Sound.SayTips(tipsEntity.Sound);
            m_IsSoundOpen = true;
        }
    }

    public void CloseTips()
    {
        // Returns without doing anything when the shared flag is already false. Once any instance
        // has closed, the other instances' CloseTips calls also skip the cleanup below.
        if (InputManager.InTipsRange == false)
        {
            return;
        }

        InputManager.InTipsRange = false;
        InputManager.OutTipsRangeFrame = Time.frameCount;
        ObjBodyDeShine();
        // Destroys the tip box and subtitles object that are found globally by name, whichever
        // instance created them.
        GameObject tipsBox = GameObject.Find("Tipbox(Clone)");
        if (tipsBox != null)
        {
            Destroy(tipsBox);
        }
        GameObject objSub = GameObject.Find("SubtitlesObject");
        if (objSub != null)
        {
            Destroy(objSub);
        }

        //脱离时 标签音效减小触 发中断剧情音效
        if (gameObject.GetComponent<AudioSource>() != null)
        {
            gameObject.GetComponent<AudioSource>().volume = 0.5f;
        }
    }

    private void KeyDown()
    {
        if (this == null || gameObject == null)
            return;

        // Keypress 0 disables interaction entirely.
        if (tipsEntity.Keypress != 0)
        {
            if (InputManager.HaveInput(InputCode.GameInteraction, KeyPressType.Down))
            {
                // Acts only once per trigger, while the tip is open, and only when no teleport,
                // shop, story, store UI, popup, drama, float state or debounce blocks it.
                if (m_IsEventExcuted == false && m_IsTrigger == true)
                {
                    GameObject player = LPlayerStatus.GetCurrentPlayer();
                    if (player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Transmit_Start")) //传送中
                        return;

                    GameObject mainInter = GameObject.Find("MainInterface(Clone)");
                    if (mainInter != null)//打开商城界面时
                    {
                        return;
                    }
                    GameObject storyObj = GameObject.Find("StoryObj");
                    if (storyObj != null)//强制上传或与NPC对话时不允许显示
                    {
                        return;
                    }
                    GameObject storeUi = GameObject.Find("StoreUI(Clone)");
                    if (storeUi != null)//打开商店
                    {
                        return;
                    }
                    UIGlobCtr gCtr = GameObject.FindObjectOfType<UIGlobCtr>(); //当前有弹出UI时 不允许交互
                    if (gCtr.UIList.Count > 0)
                    {
                        return;
                    }
                    if (LGame.InDrama)//剧情不允许触发
                        return;

                    if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().GetCharStateParams().m_FloatPara > 0) //乱流中不可触发
                    {
                        return;
                    }
                    if (EventExcutedIntervalTime > 0)
                    {
                        return;
                    }
                    // Starts the debounce and closes the tip before running events, so any UI the
                    // events open is not destroyed by this tip's cleanup.
                    EventExcutedIntervalTime = 0.5f;
                    CloseTips();
                    m_IsEventExcuted = true;
                    LGame.CurrentTipsObj = gameObject;
                    LGame.CurrentTargetObj = LPlayerStatus.GetCurrentPlayer();
                    // Conditions are checked again at key time, and an empty list always lets the
                    // events run.
                    if (tipsEntity.Conditions.Count == 0 || (tipsEntity.Conditions.Count > 0 && ConditionsManager.AllConditionsAgreedEx(tipsEntity.Conditions.Select(c => c as EGameCondition).ToList())))
                    {
                        EventManager.ExcuteAllEvent(tipsEntity.Events, gameObject);
                    }

                    // Reports a TipsHappened task sweep with this tip's ID whether or not the
                    // events ran.
                    TaskContext cont = new TaskContext();
                    cont.SetParamsValue(TaskExcuteType.TipsHappened.ToString(), tipsEntity.ID);
                    LPlayerTaskStatus.TaskExcuteSweep(cont, TaskExcuteType.TipsHappened);

                    //状态条件变化激活或非激活物体及事件激活
                    GateController gateCtr = LMapStatus.GetCurrentGateController();
                    if (gateCtr != null)
                    {
                        LMapStatus.ActiveReachesConditionalObj(gateCtr, gateCtr.allObjList);
                    }

                    // Removes only this component. OnDestroy then calls CloseTips.
                    if (!tipsEntity.IsRepeat)
                    {
                        Destroy(this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets emission to black on every Standard-shader material under each named object. A name
    /// that finds no object stops the loop, so names after it are not reset.
    /// </summary>
    void ObjBodyDeShine()
    {

        if (tipsEntity == null)
        {
            Debug.Log("not find tips id:" + m_TipsID + " from obj:" + gameObject.name);
            return;
        }

        if (string.IsNullOrEmpty(tipsEntity.SpriteName))
        {
            return;
        }

        string[] objNames = tipsEntity.SpriteName.Split('|');
        for (int idx = 0; idx < objNames.Length; idx++)
        {
            string objname = objNames[idx];
            if (string.IsNullOrEmpty(objname))
            {
                continue;
            }

            GameObject obj = GameObject.Find(objname);
            if (obj == null)
            {
                return;
            }
            MeshRenderer[] renders = obj.GetComponentsInChildren<MeshRenderer>();
            foreach (var item in renders)
            {
                foreach (var mat in item.materials)
                {
                    if (mat.shader.name.Contains("Standard"))
                    {
                        CurrentColor = 0;
                        mat.SetColor("_EmissionColor", Color.black);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs once per frame while triggered. The emission rises by 0.015 from 0 until it passes 0.3
    /// (21 steps, 0.315), then falls back to 0, which is about 42 frames per cycle. After 3 cycles
    /// it pauses for 7 seconds.
    /// </summary>
    void ObjBodyShine()
    {
        float Step = 0.015f;
        float MaxColor = 0.3f;
        ShineIntervalTime -= Time.deltaTime;
        if (ShineIntervalTime > 0)
        {
            return;
        }

        if (CurrentColor > MaxColor)
        {
            CurrentIsUp = false;
            IsOneLoop = true;
        }

        if (CurrentColor <= 0)
        {
            CurrentIsUp = true;
            if (IsOneLoop)
            {
                IsOneLoop = false;
                ShineIntervalCount++;
                if (ShineIntervalCount >= 3)
                {
                    ShineIntervalCount = 0;
                    ShineIntervalTime = 7;
                }
            }
        }

        if (CurrentIsUp)
        {
            CurrentColor += Step;
        }
        else
        {
            CurrentColor -= Step;
        }

        // SpriteName holds object names separated by '|', and empty segments are skipped.
        string[] objNames = tipsEntity.SpriteName.Split('|');
        for (int idx = 0; idx < objNames.Length; idx++)
        {
            string objname = objNames[idx];
            if (string.IsNullOrEmpty(objname))
            {
                continue;
            }

            GameObject obj = GameObject.Find(objname);
            if (obj == null)
            {
                return;
            }
            MeshRenderer[] renders = obj.GetComponentsInChildren<MeshRenderer>();
            foreach (var item in renders)
            {
                // Disabled renderers keep whatever emission they already had.
                if (!item.enabled)
                    continue;

                foreach (var mat in item.materials)
                {
                    if (mat.shader.name.Contains("Standard"))
                    {
                        mat.SetColor("_EmissionColor", new Color(CurrentColor, CurrentColor, CurrentColor));
                    }
                }
            }
        }
    }

    void OnDisable()
    {
        // Closes the tip 0.16 seconds after the component is disabled.
        Invoke("CloseTips", 0.16f);
    }

    void OnDestroy()
    {
        // Destroying this component while the shared flag is still true closes whatever tip box or
        // subtitles are showing.
        CloseTips();
    }
}
