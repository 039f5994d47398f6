/*
 * Runs a lock-picking minigame panel. The player turns one to three dial indicators with Left and
 * Right, switches between them with Attack1, and holds Enter to test whether every indicator rests
 * inside its hidden angular field. Start and SetLockInfo either reload the lock's saved fields or
 * roll new random ones and save them, then place each indicator roughly opposite its field. Update
 * keeps the game paused and runs a timed effect sequence (pressStart, start, success, failure)
 * keyed by currentEffectType and effectTime, and it hands input to UpdateKey only when no effect
 * is running. Progress comes from CulateProcess through angle helpers that share the scratch
 * fields minFieldValue, maxFieldValue and f_middleFieldValue, so GetIndicatorInfo must load the
 * right indicator before those are read.
 */
using Assets.Scripts;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


// 锁
public class LockCtr : MonoBehaviour
{
    /// <summary>
    /// Supplies DoorName (status key and scene object name), Type (indicator count), field (width,
    /// or '|'-separated choices), PropID, FailTime and EventID.
    /// </summary>
    public ELock lockInfo;  // 锁的信息
    public GameObject TeachIcon;   // 教学图标
    public GameObject TeachEnter;   // 教学图标
    public GameObject TeachKey;   // 教学按键图标
    public UISprite suoBody; // 锁的主体图片
    public UISlider process;        // 解锁进度
    /// <summary>
    /// Btn_Start's active state doubles as the mode flag: while it is active, UpdateKey treats
    /// Enter as the start press and ignores rotation, and PlayEffect("start") hides it to begin
    /// play.
    /// </summary>
    public GameObject Btn_Start;    // 开始按钮
    public GameObject Btn_StartSelect;    // 开始选中按钮
    public UILabel propInfo;     // 道具
    public GameObject m_Indicator1;    // 解锁指针1
    public GameObject m_Indicator2;    // 解锁指针2
    public GameObject m_Indicator3;    // 解锁指针3
    public GameObject m_SuccessEffect;    // 成功特效
    public GameObject m_FailureEffect;    // 失败特效
    public GameObject m_PressStartEffect;    // 特效
    public GameObject m_StartEffect;    // 开始特效
    public GameObject m_KeysContent;    // 按键区域容器

    public UILabel m_Left;    // left
    public UILabel m_Right;    // right
    public UILabel m_Switch;    // switch
    public UILabel m_Esc;    // esc
    public UILabel m_Confirm;    // confirm
    /// <summary>
    /// True when the saved status is not triggered; then the fields are rolled randomly and written
    /// back to the map status instead of being reloaded.
    /// </summary>
    private bool isSetLock = false; // 是否机关配置才允许打开
    /// <summary>
    /// Set to 1 once the player rotates or switches indicators while the tutorial icon is shown;
    /// Update then hides the icon.
    /// </summary>
    private int teachEnterCount;    // 回车键教学
    private int teachLeftCount;    // 左键教学
    private int teachRightCount;    // 右键教学
    /// <summary>
    /// Set only after a start press that either consumed the prop or found no matching prop entry;
    /// while it is false, pressStart ends without moving on to start and Btn_Start stays up.
    /// </summary>
    private bool isStartUnlockGame;   // 是否确认花道具开始游戏(避免只是加载道具使用动画)
    /// <summary>
    /// Counts down by Time.deltaTime; while it is positive, Update does nothing beyond effect
    /// handling, so input is blocked during every effect.
    /// </summary>
    private float effectTime = 0; // 特效时间
    /// <summary>
    /// Holds "pressStart", "start", "success" or "failure", or is empty or null when no effect is
    /// pending.
    /// </summary>
    private string currentEffectType;   // 播放特效类型 
    private GameObject SelectIndicator;  // 选择的指针
    /// <summary>
    /// For each indicator, MinField is the upper edge in 0..359 and MaxField = MinField − width,
    /// which may be negative; e.g. min 10 with width 30 gives max −20, so the field spans 340°
    /// through 0° to 10°.
    /// </summary>
    private float m_Indicator1_MinField;    // 解锁指针1值起始范围
    private float m_Indicator1_MaxField;    // 解锁指针1值结束范围
    private float m_Indicator2_MinField;    // 解锁指针2值起始范围
    private float m_Indicator2_MaxField;    // 解锁指针2值结束范围
    private float m_Indicator3_MinField;    // 解锁指针3值起始范围
    private float m_Indicator3_MaxField;    // 解锁指针3值结束范围
    /// <summary>
    /// Degrees added or removed per frame while Left or Right is held; ReculateProcess lowers it to
    /// 1.5 when the last check found progress above half.
    /// </summary>
    private float currentDeltAngle;   // 当前每一次的角度差
    private float defaultAngle = 2;         // 默认每一次的角度差
    /// <summary>
    /// Scratch values shared by the angle helpers; GetIndicatorInfo loads them for one indicator,
    /// and IsInField reloads the selected indicator's values before it returns.
    /// </summary>
    private float minFieldValue;          // 值起始范围
    private float maxFieldValue;          // 值结束范围
    private float middleFieldValue;       // 值的中间范围
    /// <summary>
    /// Start angle from the latest GetIndicatorInfo call made through SetLockInfo or
    /// GetSelectIndicatorStartValue; IsNearMax reads it.
    /// </summary>
    private float f_middleFieldValue;       // 值的中间范围
    private float m_Indicator1_curAngle;    // 检测指针1第一次成功是角度
    private float m_Indicator2_curAngle;    // 检测指针2第一次成功是角度
    private float m_Indicator3_curAngle;    // 检测指针3第一次成功是角度
    private int CurrentSelectIndicatorNum;  // 当前选中的选择指针
    private int IndicatorNum;               // 指针数量
    /// <summary>
    /// Average per-indicator progress in 0..1, rounded to two decimals; it is reset to 0 on every
    /// frame Enter is not held.
    /// </summary>
    private float CurrentProcess;           // 当前指针总进度
    /// <summary>
    /// Target the bar wobbles toward once it has reached CurrentProcess; 0 means no wobble is
    /// running.
    /// </summary>
    private float OscillationValue;         // 摇动值
    /// <summary>
    /// Seconds Enter has been held while progress is strictly between 0 and 1; reaching
    /// lockInfo.FailTime fails the lock, and releasing Enter resets it.
    /// </summary>
    private float currentFailTime;          // 当前失败倒计时
	/// <summary>
	/// Integer in −20..19, because Random.Range excludes the upper int bound; it is rolled once per
	/// opening and added to every field centre to shift each indicator's start angle.
	/// </summary>
	private int randomDelta;              // 解锁允许误差值
    /// <summary>
    /// Kept so CloseSelf can cut the failure sound short.
    /// </summary>
    private GameObject FailureSound;       // 失败声音
    void Start()
    {
        randomDelta = UnityEngine.Random.Range(-20, 20);
        TeachIcon.SetActive(false);
        // When no treasure-box statuses are recorded on the map yet, the Enter tutorial prompt is
        // shown.
        int CurrentLockCount = LMapStatus.FindObjectStatusCount<IMStageTreasureBox>();
        if (CurrentLockCount == 0)
        {
            TeachEnter.SetActive(true);
            TeachKey.SetActive(false);
            TeachIcon.SetActive(true);
        }
        // isSetLock must be set before SetLockInfo runs, because it decides between reloading and
        // rolling the fields.
        IMStageTreasureBox lockStatus = LMapStatus.FindObjectStatus<IMStageTreasureBox>(lockInfo.DoorName, string.Empty);
        if (!lockStatus.IsTrigger)
        {
            isSetLock = true;
        }
        SetLockInfo();
    }


    // 更新锁的数据
    void Update()
    {
        // While LGame.IsStop is set, nothing advances, not even the effect timers.
        if (LGame.IsStop)
        {
            return;
        }

        // Re-pauses every frame so the world stays frozen while the panel is open; CloseSelf
        // resumes it.
        if (LGame.IsPaused == false)
        {
            LGame.Pause(LPlayerStatus.GetCurrentPlayer(), true);
        }
        if (teachEnterCount == 1 && TeachIcon.activeInHierarchy)
        {
            TeachIcon.SetActive(false);
        }
        effectTime -= Time.deltaTime;
        // A failure effect runs for 0.8 s; once 0.4 s or less remains, all indicators are redrawn
        // red on each frame.
        if (currentEffectType == "failure")
        {
            if (effectTime > 0 && effectTime <= 0.4f)
            {
                SetSelectIndicator(0, null, true);
            }
        }
        // Input is ignored until the running effect finishes.
        if (effectTime > 0)
        {
            return;
        }
        if (effectTime <= 0)
        {
            // pressStart either chains into start when the unlock game was confirmed, or ends and
            // leaves Btn_Start visible for another try; the return skips input for this frame.
            if (currentEffectType == "pressStart")
            {
                currentEffectType = string.Empty;
                m_PressStartEffect.SetActive(false);
                Btn_StartSelect.SetActive(false);
                if (isStartUnlockGame)
                {
                    PlayEffect("start");
                }
                return;
            }
            else if (currentEffectType == "start")
            {
                // After start ends, the progress bar is shown and input falls through to UpdateKey
                // in the same frame.
                currentEffectType = null;
                process.gameObject.SetActive(true);
                m_StartEffect.SetActive(false);
            }
            else if (currentEffectType == "success" || currentEffectType == "failure")
            {
                CloseSelf();// 尝试解锁过后关闭界面
                return;
            }
        }
        UpdateKey();
    }

    // 设置锁的信息
    void SetLockInfo()
    {
        // Sprite names combine a state prefix with HandlePlan; the key-hint labels are shown and
        // tinted blue only for HandlePlan 0, and PlayEffect tints them red on failure.
        suoBody.spriteName = "Normal_" + OtherStatusManager.Instance.OtherStatus.HandlePlan;
        m_KeysContent.SetActive(false);
        if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
        {
            m_KeysContent.SetActive(true);
            Color color = new Color(73.0f / 255.0f, 154.0f / 255.0f, 1, 1);
            m_Esc.color = color;
            m_Confirm.color = color;
            m_Left.color = color;
            m_Right.color = color;
            m_Switch.color = color;
        }
        // Restores the 2° step and an empty bar; the bar stays hidden until the start effect ends.
        currentDeltAngle = defaultAngle;

        CurrentProcess = 0;
        process.value = 0;
        Btn_Start.SetActive(true);
        Btn_StartSelect.SetActive(false);
        process.gameObject.SetActive(false);
        if (!isSetLock)
        {
            // When no status exists here, IndicatorNum and the fields keep their default of 0, so
            // none of the indicator branches below runs.
            if (LMapStatus.IsHaveObjectStatus(lockInfo.DoorName))
            {
                IMStageTreasureBox CurrentLockStatus = LMapStatus.FindObjectStatus<IMStageTreasureBox>(lockInfo.DoorName, string.Empty);
                IndicatorNum = CurrentLockStatus.IndicatorNum;
                m_Indicator1_MaxField = CurrentLockStatus.m_Indicator1_MaxField;
                m_Indicator1_MinField = CurrentLockStatus.m_Indicator1_MinField;
                m_Indicator2_MaxField = CurrentLockStatus.m_Indicator2_MaxField;
                m_Indicator2_MinField = CurrentLockStatus.m_Indicator2_MinField;
                m_Indicator3_MaxField = CurrentLockStatus.m_Indicator3_MaxField;
                m_Indicator3_MinField = CurrentLockStatus.m_Indicator3_MinField;
            }
        }
        else
        {
            // Type is used as a zero-based count: a hash code of 0 gives one indicator and 2 gives
            // three, while any result outside 1..3 skips every indicator branch.
            IndicatorNum = lockInfo.Type.GetHashCode() + 1;
        }
        if (IndicatorNum == 1)
        {
            m_Indicator1.SetActive(true);
            m_Indicator2.SetActive(false);
            m_Indicator3.SetActive(false);
            if (isSetLock)
            {
                RandomIndicatorField(1);
            }
            // Each indicator starts at its field centre plus randomDelta, turned 180°; e.g. field
            // 10..−20 has centre −5, wrapped to 355, and with randomDelta 5 this gives 360 − 180 =
            // 180°.
            f_middleFieldValue = GetIndicatorInfo(1);
            m_Indicator1.transform.eulerAngles = new Vector3(0, 0, f_middleFieldValue);
        }
        else if (IndicatorNum == 2)
        {
            m_Indicator1.SetActive(true);
            m_Indicator2.SetActive(true);
            m_Indicator3.SetActive(false);
            if (isSetLock)
            {
                RandomIndicatorField(1);
                RandomIndicatorField(2);
            }
            f_middleFieldValue = GetIndicatorInfo(1);
            m_Indicator1.transform.eulerAngles = new Vector3(0, 0, f_middleFieldValue);
            f_middleFieldValue = GetIndicatorInfo(2);
            m_Indicator2.transform.eulerAngles = new Vector3(0, 0, f_middleFieldValue);
        }
        else if (IndicatorNum == 3)
        {
            m_Indicator1.SetActive(true);
            m_Indicator2.SetActive(true);
            m_Indicator3.SetActive(true);
            if (isSetLock)
            {
                RandomIndicatorField(1);
                RandomIndicatorField(2);
                RandomIndicatorField(3);
            }
            f_middleFieldValue = GetIndicatorInfo(1);
            m_Indicator1.transform.eulerAngles = new Vector3(0, 0, f_middleFieldValue);
            f_middleFieldValue = GetIndicatorInfo(2);
            m_Indicator2.transform.eulerAngles = new Vector3(0, 0, f_middleFieldValue);
            f_middleFieldValue = GetIndicatorInfo(3);
            m_Indicator3.transform.eulerAngles = new Vector3(0, 0, f_middleFieldValue);
        }
        // Indicator 1 is selected first in every case, which also loads its scratch fields through
        // GetSelectIndicatorStartValue.
        SetSelectIndicator(1, m_Indicator1, false);
        // The count shown is read before any prop is used; UpdateKey rewrites the label after a
        // prop is consumed.
        if (lockInfo.PropID > 0)
        {
            if (LGame.CurrentLanguage == "CH")
            {
                propInfo.text = "需要消耗道具: " + LPlayerPropsStatus.GetPropName(lockInfo.PropID) + "(" + LPlayerPropsStatus.GetPropNum(lockInfo.PropID) + ")";
            }
            else
            {
                propInfo.text = "Use props:" + LPlayerPropsStatus.GetPropName(lockInfo.PropID) + "(" + LPlayerPropsStatus.GetPropNum(lockInfo.PropID) + ")";
            }

        }
        else
        {
            propInfo.text = string.Empty;
        }
        // 如果配置了锁就默认为配置单位
        if (isSetLock && !string.IsNullOrEmpty(lockInfo.DoorName))
        {
            // Saving the rolled fields lets the reload branch above restore the same fields
            // instead of rolling new ones.
            IMStageTreasureBox lockStatus = new IMStageTreasureBox();
            lockStatus.Name = lockInfo.DoorName;
            lockStatus.IndicatorNum = IndicatorNum;
            lockStatus.m_Indicator1_MaxField = m_Indicator1_MaxField;
            lockStatus.m_Indicator1_MinField = m_Indicator1_MinField;
            lockStatus.m_Indicator2_MaxField = m_Indicator2_MaxField;
            lockStatus.m_Indicator2_MinField = m_Indicator2_MinField;
            lockStatus.m_Indicator3_MaxField = m_Indicator3_MaxField;
            lockStatus.m_Indicator3_MinField = m_Indicator3_MinField;
            LMapStatus.ChangeObjectStatus(lockStatus, true, string.Empty);
        }
    }


    // 随机设置解锁值范围
    void RandomIndicatorField(int selectNum)
    {
        int fieldWidth = 0;
        // Upper edge in 0..359; later indicators reroll until their upper edge differs from the
        // earlier ones' upper edges, although the fields may still overlap.
        int randValue = UnityEngine.Random.Range(0, 360);

        if (selectNum == 2)
        {
            while (randValue == m_Indicator1_MinField)
            {
                randValue = UnityEngine.Random.Range(0, 360);
            }
        }
        else if (selectNum == 3)
        {
            while (randValue == m_Indicator1_MinField || randValue == m_Indicator2_MinField)
            {
                randValue = UnityEngine.Random.Range(0, 360);
            }
        }


        string[] widths;
        int widthIndex;

        // With a '|' list, one width is picked at random; int.Parse throws on any entry that is
        // not an integer.
        if (lockInfo.field.Contains("|"))
        {
            widths = lockInfo.field.Split('|');
            widthIndex = UnityEngine.Random.Range(0, widths.Length);
            fieldWidth = int.Parse(widths[widthIndex]);
        }
        else
        {
            fieldWidth = int.Parse(lockInfo.field);
        }

        // Abs makes a negative width act like its magnitude, so max never exceeds min; e.g. 10 −
        // 30 = −20.
        int randMaxField = randValue - Mathf.Abs(fieldWidth);
        if (selectNum == 1)
        {
            m_Indicator1_MinField = randValue;
            m_Indicator1_MaxField = randMaxField;

        }
        else if (selectNum == 2)
        {
            m_Indicator2_MinField = randValue;
            m_Indicator2_MaxField = randMaxField;
        }
        else if (selectNum == 3)
        {
            m_Indicator3_MinField = randValue;
            m_Indicator3_MaxField = randMaxField;
        }
    }

    // 设置选中的指针
    void SetSelectIndicator(int selectNum, GameObject selectObj, bool isFail)
    {
        // isFail only recolours all three indicators red and keeps the current selection; Update
        // calls it with selectNum 0 and null during failure.
        if (isFail)
        {
            m_Indicator1.GetComponent<UISprite>().spriteName = "redCircle";
            m_Indicator2.GetComponent<UISprite>().spriteName = "redCircle";
            m_Indicator3.GetComponent<UISprite>().spriteName = "redCircle";
            m_Indicator1.transform.GetChild(0).GetComponent<UISprite>().spriteName = "red_zz";
            m_Indicator2.transform.GetChild(0).GetComponent<UISprite>().spriteName = "red_zz";
            m_Indicator3.transform.GetChild(0).GetComponent<UISprite>().spriteName = "red_zz";
        }
        else
        {
            // Selecting also loads the new indicator's scratch fields and f_middleFieldValue, then
            // marks only the selected needle yellow and the rest blue.
            SelectIndicator = selectObj;
            CurrentSelectIndicatorNum = selectNum;
            GetSelectIndicatorStartValue(selectNum);
            m_Indicator1.transform.GetChild(0).GetComponent<UISprite>().spriteName = "blue_zz";
            m_Indicator2.transform.GetChild(0).GetComponent<UISprite>().spriteName = "blue_zz";
            m_Indicator3.transform.GetChild(0).GetComponent<UISprite>().spriteName = "blue_zz";
            if (selectNum == 1)
            {
                m_Indicator1.transform.GetChild(0).GetComponent<UISprite>().spriteName = "yellow_zz";
            }
            else if (selectNum == 2)
            {
                m_Indicator2.transform.GetChild(0).GetComponent<UISprite>().spriteName = "yellow_zz";
            }
            else if (selectNum == 3)
            {
                m_Indicator3.transform.GetChild(0).GetComponent<UISprite>().spriteName = "yellow_zz";
            }
        }

    }

    // 获取指针中心值范围
    float GetIndicatorInfo(int selectNum)
    {
        // Writes minFieldValue, maxFieldValue and middleFieldValue as a side effect; a selectNum
        // outside 1..3 reuses whatever range was loaded last.
        float returnV = 0;
        if (selectNum == 1)
        {
            minFieldValue = m_Indicator1_MinField;
            maxFieldValue = m_Indicator1_MaxField;
        }
        else if (selectNum == 2)
        {
            minFieldValue = m_Indicator2_MinField;
            maxFieldValue = m_Indicator2_MaxField;
        }
        else if (selectNum == 3)
        {
            minFieldValue = m_Indicator3_MinField;
            maxFieldValue = m_Indicator3_MaxField;
        }
        // The centre is wrapped once into 0..360 before the offset is applied.
        middleFieldValue = (minFieldValue + maxFieldValue) / 2.0f;
        middleFieldValue = GetRealMiddleValue();
        // Adding or subtracting 180 keeps the result within 0..360: centre plus delta lies in
        // −20..378, so results fall in 160..359 or 0..198.
        if (middleFieldValue + randomDelta >= 180)
        {
            returnV = middleFieldValue + randomDelta - 180;
        }
        else
        {
            returnV = middleFieldValue + randomDelta + 180;
        }
        return returnV;
    }

    // 更新整个解锁进度
    void UpdateProcess(bool isAdd)
    {
        // Called with true only while Enter is held and progress has just been recomputed; false
        // drains the bar.
        if (isAdd)
        {
            // First phase: the bar climbs 0.01 per frame up to CurrentProcess; e.g. going from 0
            // to 0.6 takes 60 frames.
            if (process.value < CurrentProcess && OscillationValue == 0)
            {
                process.value += 0.01f;
                process.value = Mathf.Min(CurrentProcess, process.value);
            }
            else if (CurrentProcess > 0 && CurrentProcess < 1)
            {
                // Second phase, for partial progress only: the bar wobbles 0.01 around
                // CurrentProcess at 0.005 per frame, e.g. 0.6 → 0.61 → 0.59 → 0.61.
                if (OscillationValue == 0)
                {
                    OscillationValue = CurrentProcess + 0.01f;
                }

                if (process.value < OscillationValue)
                {
                    process.value += 0.005f;
                    process.value = Mathf.Min(OscillationValue, process.value);
                }
                else if (process.value > OscillationValue)
                {
                    process.value -= 0.005f;
                    process.value = Mathf.Max(OscillationValue, process.value);
                }
                // Exact equality is reachable because the Min and Max clamps above land the bar
                // exactly on the target.
                if (process.value == OscillationValue)
                {
                    if (OscillationValue > CurrentProcess)
                    {
                        OscillationValue = CurrentProcess - 0.01f;
                    }
                    else
                    {
                        OscillationValue = CurrentProcess + 0.01f;
                    }
                }
                // Time spent wobbling counts toward FailTime; progress of exactly 0 or 1 skips
                // this branch, so neither builds up fail time.
                currentFailTime += Time.deltaTime;
                if (currentFailTime >= lockInfo.FailTime)
                {
                    PlayEffect("failure");
                }
            }
        }
        else
        {
            // Releasing Enter cancels the wobble and the fail timer and drains the bar by 0.03 per
            // frame.
            currentFailTime = 0;
            OscillationValue = 0;
            if (process.value > 0)
            {
                process.value -= 0.03f;
                process.value = Mathf.Max(0, process.value);
            }
        }
    }

    // 重新计算扇区进度
    void ReculateProcess()
    {
        // Indicators beyond IndicatorNum contribute 0; e.g. two indicators at 1 and 0.5 give 0.75.
        float process1 = 0;
        float process2 = 0;
        float process3 = 0;
        process1 = CulateProcess(1);
        if (IndicatorNum > 1)
        {
            process2 = CulateProcess(2);
        }
        if (IndicatorNum > 2)
        {
            process3 = CulateProcess(3);
        }

        CurrentProcess = (process1 + process2 + process3) / IndicatorNum;
        CurrentProcess = float.Parse(CurrentProcess.ToString("F2"));

        // Above half progress the step becomes 1.5°, because Min caps 2.05 straight down to 1.5
        // when starting from the 2° default; any other progress restores 2°.
        if (CurrentProcess > 0.5f && CurrentProcess < 1)
        {
            currentDeltAngle += 0.05f;
            currentDeltAngle = Mathf.Min(1.5f, currentDeltAngle);
        }
        else if (currentDeltAngle > defaultAngle)
        {
            currentDeltAngle -= 0.03f;
            currentDeltAngle = Mathf.Max(defaultAngle, currentDeltAngle);
        }
        else
        {
            currentDeltAngle = defaultAngle;
        }
    }

    // 重新计算当前指针进度
    float CulateProcess(int indicatorNum)
    {
        // Unity reports eulerAngles.z in 0..360, the same range as the wrapped field edges.
        float currentIndicatorAngle = 0;
        if (indicatorNum == 1)
        {
            currentIndicatorAngle = m_Indicator1.transform.eulerAngles.z;
        }
        else if (indicatorNum == 2)
        {
            currentIndicatorAngle = m_Indicator2.transform.eulerAngles.z;
        }
        else if (indicatorNum == 3)
        {
            currentIndicatorAngle = m_Indicator3.transform.eulerAngles.z;
        }
        float returnV = 0;
        // An indicator inside its field counts as fully done.
        if (IsInField(currentIndicatorAngle, indicatorNum))
        {
            returnV = 1;
        }
        else
        {
            // The start value must be fetched here: it reloads this indicator's scratch fields and
            // f_middleFieldValue, which IsNearMax and GetStandardAngle read after IsInField has
            // restored the selected indicator's values.
            float startValue = GetSelectIndicatorStartValue(indicatorNum);
            bool isMax = IsNearMax(currentIndicatorAngle, startValue);
            float curAngle = GetCurrentDeltAngle(currentIndicatorAngle, startValue, isMax);
            float standardAngle = GetStandardAngle(startValue, isMax);
            // Progress is the share travelled along the arc from the start to the nearer field
            // edge; e.g. field 10..−20 with start 175: at 260 it is 85/165 ≈ 0.52 toward the 340
            // edge, and at 100 it is 75/165 ≈ 0.45 toward the 10 edge.
            returnV = curAngle / standardAngle;
            returnV = float.Parse(returnV.ToString("F2"));
        }
        return returnV;
    }


    // 更新整个锁的键盘检测
    void UpdateKey()
    {
        // Cancel closes the panel without playing any effect.
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("back", 0);
            CloseSelf();
        }
        // Enter is read as held, so every frame it stays down re-tests the lock; rotation and
        // switching are read only on frames when Enter is not held.
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Press))
        {

            // While Btn_Start is up, Enter is the start press: the pressStart effect begins at
            // once, and any prop is consumed afterward.
            if (Btn_Start.activeInHierarchy)
            {
                PlayEffect("pressStart");
                // The player's prop list is searched by lockInfo.PropID; a match is used through
                // the Body slot and the label is refreshed with the reduced count.
                IMRoleProps lockProp = LPlayerStatus.GetCurrentPlayerStatus().PropsList.FirstOrDefault(c => c.PropID == lockInfo.PropID);

                if (lockProp != null)
                {
                    // If UseProps fails, isStartUnlockGame stays false and the start button
                    // remains for another press.
                    if (lockInfo.PropID > 0 && LPlayerPropsStatus.UseProps(lockProp.ID, EquipmentSlot.Body, false))
                    {
                        if (LGame.CurrentLanguage == "CH")
                        {
                            propInfo.text = "需要消耗道具: " + LPlayerPropsStatus.GetPropName(lockInfo.PropID) + "(" + LPlayerPropsStatus.GetPropNum(lockInfo.PropID) + ")";
                        }
                        else
                        {
                            propInfo.text = "Use props:" + LPlayerPropsStatus.GetPropName(lockInfo.PropID) + "(" + LPlayerPropsStatus.GetPropNum(lockInfo.PropID) + ")";
                        }

                        isStartUnlockGame = true;
                        if (TeachIcon.activeInHierarchy)
                        {
                            TeachEnter.SetActive(false);
                            TeachKey.SetActive(true);
                        }
                    }

                }
                else
                {
                    // When no entry matches, nothing is consumed, the prop line is cleared and the
                    // game starts.
                    if (TeachIcon.activeInHierarchy)
                    {
                        TeachEnter.SetActive(false);
                        TeachKey.SetActive(true);
                    }
                    propInfo.text = string.Empty;
                    isStartUnlockGame = true;

                }
            }
            else
            {
                // Play mode: each held frame recomputes progress and advances the bar.
                Sound.PlayUISoundClip("browse-menu", 0);
                ReculateProcess();
                UpdateProcess(true);

                // Both the bar and the average must reach 0.99, so a near-full average passes;
                // e.g. three indicators at 1, 1 and 0.97 average 0.99.
                if (process.value >= 0.99f && CurrentProcess >= 0.99f)
                {
                    m_Indicator1_curAngle = m_Indicator1.transform.eulerAngles.z;
                    m_Indicator2_curAngle = m_Indicator2.transform.eulerAngles.z;
                    m_Indicator3_curAngle = m_Indicator3.transform.eulerAngles.z;
                    PlayEffect("success");
                    UIGlobCtr.Instance.transform.GetChild(0).GetChild(0).GetComponent<Camera>().enabled = true;
                }
            }
        }
        else
        {
            // Not holding Enter zeroes progress so the bar drains.
            CurrentProcess = 0;
            UpdateProcess(false);
            // Left turns the selected needle up by currentDeltAngle on each held frame and Right
            // turns it down; while Btn_Start is up, the return here also skips the remaining
            // checks.
            if (InputManager.HaveInput(InputCode.Left, KeyPressType.Press))
            {
                if (Btn_Start.activeInHierarchy)
                {
                    return;
                }
                if (TeachIcon.activeInHierarchy)
                {
                    teachEnterCount = 1;
                }
                Sound.PlayUISoundClip("LockDoor_locking_1", 0);
                SelectIndicator.transform.eulerAngles = new Vector3(0, 0, SelectIndicator.transform.eulerAngles.z + currentDeltAngle);
            }
            if (InputManager.HaveInput(InputCode.Right, KeyPressType.Press))
            {
                if (Btn_Start.activeInHierarchy)
                {
                    return;
                }
                if (TeachIcon.activeInHierarchy)
                {
                    teachEnterCount = 1;
                }
                Sound.PlayUISoundClip("LockDoor_locking_1", 0);
                SelectIndicator.transform.eulerAngles = new Vector3(0, 0, SelectIndicator.transform.eulerAngles.z - currentDeltAngle);
            }
            // Attack1 cycles the selection 1 → 2 → 3 → 1 within IndicatorNum; with one indicator
            // the selection stays on 1.
            if (InputManager.HaveInput(InputCode.Attack1, KeyPressType.Down))
            {
                if (Btn_Start.activeInHierarchy)
                {
                    return;
                }
                if (TeachIcon.activeInHierarchy)
                {
                    teachEnterCount = 1;
                }
                if (m_Indicator1 == SelectIndicator)
                {
                    if (IndicatorNum > 1)
                    {
                        SetSelectIndicator(2, m_Indicator2, false);

                    }
                }
                else if (m_Indicator2 == SelectIndicator)
                {
                    if (IndicatorNum == 3)
                    {
                        SetSelectIndicator(3, m_Indicator3, false);
                    }
                    else
                    {
                        SetSelectIndicator(1, m_Indicator1, false);
                    }

                }
                else if (m_Indicator3 == SelectIndicator)
                {

                    SetSelectIndicator(1, m_Indicator1, false);
                }
                Sound.PlayUISoundClip("browse-menu", 0);
            }
        }
    }

    // 关闭自己
    void CloseSelf()
    {
        // Shortens a failure sound that is still playing so it ends soon after the panel goes.
        if (FailureSound != null && FailureSound.GetComponent<SoundCtr>() != null)
        {
            FailureSound.GetComponent<SoundCtr>().lasttime = 0.1f;
        }
        // Resume undoes the pause that Update keeps applying, and the panel is removed from
        // UIGlobCtr's list before it is destroyed.
        LGame.Resume(LPlayerStatus.GetCurrentPlayer());
        UIGlobCtr.Instance.UIList.Remove(this.gameObject);

        UIGlobCtr.Instance.transform.GetChild(0).GetChild(0).GetComponent<Camera>().enabled = true;
        Destroy(this.gameObject);
    }

    // 获取指针起始值
    float GetSelectIndicatorStartValue(int selectNum)
    {
        // Also refreshes the shared scratch fields and f_middleFieldValue for selectNum, which the
        // helpers called afterward rely on.
        f_middleFieldValue = GetIndicatorInfo(selectNum);
        float theMiddleValue = f_middleFieldValue;
        if (theMiddleValue < 0)//小于0就+360度
        {
            theMiddleValue = theMiddleValue + 360;
        }
        return theMiddleValue;
    }

    // 获取真实maxField的值
    float GetRealMaxValue()  // 最大值
    {
        // Wraps the shared edge once into 0..360; e.g. −20 becomes 340.
        float theValue = maxFieldValue;
        if (maxFieldValue < 0)//小于0就+360度
        {
            theValue = maxFieldValue + 360;
        }
        return theValue;
    }

    float GetRealMinValue()  // 最小值
    {
        float theValue = minFieldValue;
        if (minFieldValue < 0)//小于0就+360度
        {
            theValue = minFieldValue + 360;
        }
        return theValue;
    }

    /// <summary>
    /// GetIndicatorInfo calls this right after it sets middleFieldValue.
    /// </summary>
    float GetRealMiddleValue()  // 中间值
    {
        float theValue = middleFieldValue;
        if (middleFieldValue < 0)//小于0就+360度
        {
            theValue = middleFieldValue + 360;
        }
        return theValue;
    }

    // 计算是否指针越过最大值(比最小值更接近最大值为true)
    bool IsNearMax(float value, float startValue)
    {
        bool returnV = false;
        float mDetal = 0;
        // mDetal is the upward distance from value to the max edge, wrapping at 360; the two
        // branches differ only when value equals the edge, giving 0 in the first and 360 in the
        // second.
        if (f_middleFieldValue >= 90 && f_middleFieldValue <= 270)
        {
            if (GetRealMaxValue() >= value)
            {
                mDetal = Mathf.Abs(GetRealMaxValue() - value);
            }
            else
            {
                mDetal = 360 - value + GetRealMaxValue();
            }
        }
        else
        {
            if (GetRealMaxValue() <= value)
            {
                mDetal = 360 - value + GetRealMaxValue();
            }
            else
            {
                mDetal = Mathf.Abs(GetRealMaxValue() - value);
            }

        }
        float curAngle = GetCurrentDeltAngle(value, startValue, true);
        float standardAngle = GetStandardAngle(startValue, true);
        float realDelta = curAngle + mDetal;
        // True only when start-to-value plus value-to-max equals start-to-max exactly, i.e. value
        // lies on the upward arc from the start to the max edge; in the example above, 85 + 80 =
        // 165.
        if (realDelta == standardAngle)
        {
            returnV = true;
        }

        return returnV;
    }

    // 指针是否在范围内
    bool IsInField(float value, int indicatorNum)
    {
        bool returnV = false;
        GetIndicatorInfo(indicatorNum);
        // For a field crossing 0°, e.g. 10..−20, the indicator is inside when 0 < value ≤ 10 or
        // value ≥ 340.
        if (minFieldValue > 0 && maxFieldValue < 0)
        {
            if ((value <= minFieldValue && value > 0) || (value >= 180 && value >= GetRealMaxValue()))
            {
                returnV = true;
            }
        }
        else if (minFieldValue < 0 && maxFieldValue < 0)
        {
            // Otherwise the indicator is inside when value lies between the wrapped max and min
            // edges, inclusive; e.g. 70..100.
            if (value <= GetRealMinValue() && value >= GetRealMaxValue())
            {
                returnV = true;
            }
        }
        else
        {
            if (value <= GetRealMinValue() && value >= GetRealMaxValue())
            {
                returnV = true;
            }
        }
        // Restores the selected indicator's scratch fields, which would otherwise be left set for
        // the indicator just tested.
        GetIndicatorInfo(CurrentSelectIndicatorNum);
        return returnV;
    }

    // 获取起始位置和结束位置相差标准角度
    float GetStandardAngle(float startValue, bool isMax)
    {
        float returnV = 0;
        // Upward distance from the start to the max edge, wrapping at 360; e.g. 175 to 340 is 165.
        if (GetRealMaxValue() >= startValue)
        {
            returnV = Mathf.Abs(GetRealMaxValue() - startValue);
        }
        else
        {
            returnV = GetRealMaxValue() + (360 - startValue);
        }
        // For the min side, the rest of the circle minus the field width is used; e.g. 360 − 165 −
        // 30 = 165, measured down from 175 to 10.
        if (isMax == false)
        {
            returnV = 360 - returnV - Mathf.Abs(maxFieldValue - minFieldValue);
        }
        return returnV;
    }

    // 获取起始位置和当前位置差角度
    float GetCurrentDeltAngle(float value, float startValue, bool isMax)
    {
        float returnV = 0;
        // A start of exactly 0 takes the shorter way round: 350 gives 10.
        if (startValue == 0)
        {
            returnV = value;
            if (value >= 180)
            {
                returnV = 360 - value;
            }
        }
        else if (isMax)
        {
            // Upward travel from the start, wrapping; e.g. start 175 and value 260 give 85.
            if (value >= startValue)
            {
                returnV = Mathf.Abs(value - startValue);
            }
            else
            {
                returnV = value + (360 - startValue);
            }
        }
        else
        {
            // Downward travel from the start, wrapping; e.g. start 175 and value 100 give 75.
            if (value <= startValue)
            {
                returnV = Mathf.Abs(value - startValue);
            }
            else
            {
                returnV = startValue + (360 - value);
            }
        }
        return Mathf.Abs(returnV);
    }

    // 播放效果
    void PlayEffect(string type)
    {
        // Each effect sets effectTime, 1 s unless overridden below, and Update counts it down
        // before acting on currentEffectType.
        currentEffectType = type;
        effectTime = 1;
        if (type == "success")
        {
            // Runs the Drama gate events owned by lockInfo.EventID against the scene object with
            // the door's name; GameObject.Find returns null when no such active object exists.
            if (!string.IsNullOrEmpty(lockInfo.DoorName))
            {
                var gameObjectOnMap = GameObject.Find(lockInfo.DoorName);
                // 获取所有的剧情配置后开启一个剧情
                List<EGateGameEvent> TheGateGameEvents = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.Drama, lockInfo.EventID).ToList();
                EventManager.ExcuteAllEvent(TheGateGameEvents, gameObjectOnMap);
            }
            Sound.PlayUISoundClip("LockDoor_Open", 0);
            process.gameObject.SetActive(false);
            m_SuccessEffect.SetActive(true);
        }
        else if (type == "failure")
        {
            // The sound object is kept so CloseSelf can cut it short; 0.8 s gives Update 0.4 s of
            // red needles before the panel closes.
            FailureSound = Sound.PlayUISoundClip("UI_Click-invalid", 0, "SoundClips/UISoundClips/", true);
            effectTime = 0.8f;
            process.gameObject.SetActive(false);
            m_FailureEffect.SetActive(true);
            suoBody.spriteName = "Failure_" + OtherStatusManager.Instance.OtherStatus.HandlePlan;
            if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
            {
                Color color = new Color(173.0f / 255.0f, 36.0f / 255.0f, 36.0f / 255.0f, 1);
                m_Esc.color = color;
                m_Confirm.color = color;
                m_Left.color = color;
                m_Right.color = color;
                m_Switch.color = color;
            }
        }
        else if (type == "pressStart")
        {
            Sound.PlayUISoundClip("browse-menu", 0);
            // A brief 0.3 s flash of the selected start button before Update decides whether to
            // chain into start.
            effectTime = 0.3f;
            Btn_StartSelect.SetActive(true);
            m_PressStartEffect.SetActive(true);
            Utility.EffectBegin(m_PressStartEffect, false);
        }
        else if (type == "start")
        {
            Sound.PlayUISoundClip("browse-menu", 0);
            m_PressStartEffect.SetActive(false);
            // Hiding Btn_Start is what switches UpdateKey from start mode to play mode.
            Btn_Start.SetActive(false);
            m_StartEffect.SetActive(true);
        }
    }
}
