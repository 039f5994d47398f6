/*
 * Handles a gate trigger zone that Load configures from an EGateObject's string parameters. Load
 * needs to run before Start, because Start reads SaveStatus and CanTrigerTimes to restore or set
 * the remaining trigger count. OnTriggerStay calls EnterTrigger, which admits one occupant that
 * passes the tag, layer, name and gate-condition checks. Update then counts down DelayTime and
 * calls TriggerEvent, which runs the gate's events and uses up one trigger. If no stay callback
 * arrives for more than 10 frames, ExitTrigger runs the exit events. While the current player is
 * the occupant, its PlayerController stays disabled until the event fires or the occupant leaves,
 * unless IsNotDiablePlayerAndDrag is set.
 */
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;
using System.Linq;

public class NormalTriger : MonoBehaviour {

    public int Layer;
    public string Tag = string.Empty;
    public bool SaveStatus = true;
    //触发次数
    public int CanTrigerTimes = 1;
    public float DelayTime;
    //是否不禁用主角和角色吸附
    public bool IsNotDiablePlayerAndDrag = false;



    /// <summary>
    /// Triggers left; it is saved into the map status Tag when SaveStatus is on.
    /// </summary>
    private int CurrentTrigerTimes;

    private EGateObject GateObj;

    /// <summary>
    /// Set once the event has fired for the current occupant, so it fires once per entry; a second
    /// trigger needs the occupant to leave and enter again.
    /// </summary>
    private bool isTriggerEvent;

    private float CurrentDelayTime;

    /// <summary>
    /// Frame of the latest OnTriggerStay, used to detect leaving without OnTriggerExit.
    /// </summary>
    private int LastEnterFrame;

    private GameObject TriggerObj;

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="gateObj"></param>
    public void Load(EGateObject gateObj)
    {
        GateObj = gateObj;
        Tag = gateObj.Paramet1;
        // Parameters 2 to 4 are parsed unchecked and must hold valid int or bool text; parameters
        // 5 and 6 may be empty and then keep their defaults.
        Layer = int.Parse(gateObj.Paramet2);
        CanTrigerTimes = int.Parse(gateObj.Paramet3);
        SaveStatus = bool.Parse(gateObj.Paramet4);
        if (!string.IsNullOrEmpty(gateObj.Paramet5))
        {
            // The invariant culture makes "1.5" read as one and a half seconds whatever the device
            // locale.
            DelayTime = float.Parse(gateObj.Paramet5, CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(gateObj.Paramet6))
        {
            IsNotDiablePlayerAndDrag = bool.Parse(gateObj.Paramet6);
        }
    }

    private void Start()
    {
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }
        boxCollider.isTrigger = true;
        gameObject.layer = (int)GameLevel.ObstacleTrigger;
        // A saved status restores the remaining count; zero or less removes this component but
        // keeps the collider.
        if (LMapStatus.IsHaveObjectStatus(transform.gameObject.name, SaveStatus))
        {
            IMObjectBase mobjectBase = LMapStatus.FindObjectStatus<IMObjectBase>(transform.gameObject.name, string.Empty);
            CurrentTrigerTimes = mobjectBase.Tag;
            if (mobjectBase.Tag <= 0)
            {
                Destroy(this);
            }
        }
        else
        {
            CurrentTrigerTimes = CanTrigerTimes;
        }
    }
    private void Update()
    {
        if (LGame.IsStop) return;
        if (TriggerObj != null)
        {
            // A stay callback missed for more than 10 frames counts as leaving; e.g. last seen at
            // frame 100, the exit runs at frame 111.
            if (Time.frameCount - LastEnterFrame > 10)
            {
                ExitTrigger();
            }
            if (isTriggerEvent == false)
            {
                CurrentDelayTime -= Time.deltaTime;
                // While the delay runs, an airborne player is pushed down at 50 units per second
                // every frame.
                if (LPlayerStatus.GetCurrentPlayer() == TriggerObj && IsNotDiablePlayerAndDrag == false)
                {
                    CharCtr sp = TriggerObj.GetComponent<CharCtr>();
                    CharStatesParams charparam = sp.GetCharStateParams();
                    if (charparam.m_JumpTimes > 0 || charparam.m_FloatPara > 0)
                    {
                        sp.GetComponent<Rigidbody>().velocity = new Vector3(0, -50, 0);
                    }
                }

                if (CurrentDelayTime <= 0)
                {
                    TriggerEvent();
                }
            }
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // Any collider still inside refreshes the timestamp, not only the occupant.
        if (TriggerObj != null)
        {
            LastEnterFrame = Time.frameCount;
        }
        else
        {
            EnterTrigger(other);
        }
    }


    private void TriggerEvent()
    {
        Debug.Log("TriggerEvent.....");
        isTriggerEvent = true;

        if (LPlayerStatus.GetCurrentPlayer() == TriggerObj && IsNotDiablePlayerAndDrag == false)
        {
            CharCtr sp = TriggerObj.GetComponent<CharCtr>();
            CharStatesParams charparam = sp.GetCharStateParams();
            // The player is re-enabled only outside pause and story, so those states keep control
            // off.
            if (LGame.IsPaused == false && LGame.InStory == false)
            {
                TriggerObj.GetComponent<PlayerController>().enabled = true;
                Debug.Log("打开主角.....");
            }
        }
        CurrentTrigerTimes--;



        if (SaveStatus)
        {
            IMObjectBase obj = new IMObjectBase();
            obj.Name = this.transform.gameObject.name;
            obj.Tag = CurrentTrigerTimes;
            LMapStatus.ChangeObjectStatus(obj, SaveStatus, string.Empty);
        }

        List<EGateGameEvent> events = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.GateObj, GateObj.ID).ToList();
        EventManager.ExcuteAllEvent(events, gameObject, TriggerObj);
        if (CurrentTrigerTimes <= 0)
        {
            // Only this script is removed once the count runs out.
            Destroy(this);
        }
    }


    private void EnterTrigger(Collider other)
    {
        if (TriggerObj != null)
        {
            return;
        }

        // Entry is refused until the gate controller reports loading complete; the check repeats
        // on later stay callbacks.
        if (LMapStatus.GetCurrentGateController() != null && LMapStatus.GetCurrentGateController().IsAllLoadComplated == false)
        {
            return;
        }

        if (LGame.IsStop) return;
        if (other.gameObject.tag != Tag)
        {
            return;
        }
        if (other.gameObject.layer != Layer)
        {
            return;
        }
        if (other.gameObject.name.Contains("_Goust"))
        {
            return;
        }

        // Each gate condition is cast to EGameCondition, and all of them must pass.
        List<EGateGameCondition> conditions = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.GateObj, GateObj.ID);
        if (!ConditionsManager.AllConditionsAgreedEx(conditions.Select(c => (EGameCondition)c).ToList()))
        {
            return;
        }

        Debug.Log("TriggerEnter.....");
        isTriggerEvent = false;
        LastEnterFrame = Time.frameCount;
        TriggerObj = other.gameObject;
        // The delay restarts on each entry; a DelayTime of 0 fires on the next Update.
        CurrentDelayTime = DelayTime;
        if (LPlayerStatus.GetCurrentPlayer() == TriggerObj && IsNotDiablePlayerAndDrag == false)
        {
            CharCtr sp = other.gameObject.GetComponent<CharCtr>();
            CharStatesParams charparam = sp.GetCharStateParams();
            // The player loses input on entry, and its move state, forced movement and speed are
            // cleared, with a downward push if it is airborne.
            other.gameObject.GetComponent<PlayerController>().enabled = false;
            Debug.Log("禁用主角.....");
            sp.GetCharStateParams().SetMoving(MoveType.None);
            sp.CancelForceMove(true, true);
            if (charparam.m_JumpTimes > 0 || charparam.m_FloatPara > 0)
            {
                sp.GetComponent<Rigidbody>().velocity = new Vector3(0, -50, 0);
            }
            else
            {
                sp.GetComponent<Rigidbody>().velocity = Vector3.zero;
                Debug.Log("清主角速度.....");
            }
        }
    }

    private void ExitTrigger()
    {
        // Control is returned here only if the event never fired, since TriggerEvent already
        // re-enabled it.
        if (isTriggerEvent == false && TriggerObj != null && LPlayerStatus.GetCurrentPlayer() == TriggerObj && IsNotDiablePlayerAndDrag == false)
        {
            if (LGame.IsPaused == false && LGame.InStory == false)
            {
                TriggerObj.GetComponent<PlayerController>().enabled = true;
            }
        }
        // Clearing the occupant lets the next stay callback run EnterTrigger again.
        TriggerObj = null;
        Debug.Log("TriggerExit.....");
        List<EGateGameEvent> events = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.GateObjExit, GateObj.ID).ToList();
        EventManager.ExcuteAllEvent(events, gameObject);
    }
}
