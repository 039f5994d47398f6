/*
 * Drives a door-like object whose Animator follows an integer StepNum parameter, with CurrentStep
 * equal to MaxSetp counting as open. Start, and later OnEnable calls, run InitStep, which restores
 * the step saved in LMapStatus or falls back to DefaultStep. Step changes the step, records
 * achievements, rescans tasks and saves the new state. Update pushes the step to the Animator,
 * fires DoorOpenedEventList when the open animation is nearly done, advances the door once its
 * linked switches have finished, and shows first-meet guide tips.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// 门对象;
/// </summary>
public class DoorObj : MonoBehaviour
{
    /// <summary>
    /// 当前门是否保存状态；
    /// 当不保存时，对象再次刷新或再次进入场景时，门会自动回到默认状态；
    /// </summary>
    public bool SaveStatus = true;
    /// <summary>
    /// 门对象ID
    /// 目前门的种类有：PasswordDoor和Switch和Treasure
    /// </summary>
    public int ObjId;
    /// <summary>
    /// 总步数；
    /// </summary>
    public int MaxSetp = 1;
    public int DefaultStep;
    /// <summary>
    /// Kind of door; picks the achievement in Step, the guide tip in CheckGuide and, for Treasure,
    /// the end-pose jump in InitStep.
    /// </summary>
    public string Tag;
    /// <summary>
    /// 自动开门的集合
    /// </summary>
    public List<AutoOpenDoor> AutoOpenDoorList = new List<AutoOpenDoor>();
    /// <summary>
    /// Fired in Step when the door leaves its MaxSetp step.
    /// </summary>
    public List<EGateGameEvent> DoorOpeningEventList = new List<EGateGameEvent>();
    /// <summary>
    /// Fired in Update once per arrival at MaxSetp, when layer 0 passes 90 percent of its
    /// animation.
    /// </summary>
    public List<EGateGameEvent> DoorOpenedEventList = new List<EGateGameEvent>();
    private string miniIcon;
    /// <summary>
    /// 是否距离关闭提示；
    /// </summary>
    public bool isCloseTip;

    public int CurrentStep;
    /// <summary>
    /// 是否已经开完门；
    /// </summary>
    private bool IsOpened;
    /// <summary>
    /// Set after Start, so OnEnable re-reads the saved state only on later enables.
    /// </summary>
    private bool IsStarted;
    /// <summary>
    /// 门开或关的最低持续时间，规避一瞬间操作完成；
    /// </summary>
    private float OpendMinLastTime = 0.1f;
    void Start()
    {
        InitStep();
        IsStarted = true;
    }
    /// <summary>
    /// 每帧更新动画；
    /// </summary>
    void Update()
    {
        if (LGame.IsStop) return;
        // Counts down to 0 after each Step; until it does, a state left over from before the step
        // cannot raise the opened events.
        OpendMinLastTime -= Time.deltaTime;
        OpendMinLastTime = Mathf.Max(0, OpendMinLastTime);

        Animator animator = gameObject.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetInteger("StepNum", CurrentStep);
            if (CurrentStep == MaxSetp && !IsOpened && OpendMinLastTime <= 0)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                // IsOpened stays true until Step resets it, so the opened events run once per
                // arrival.
                if (info.normalizedTime > 0.9)
                {
                    IsOpened = true;
                    EventManager.ExcuteAllEvent(DoorOpenedEventList, gameObject);
                }
            }
        }
        #region AutoOpenDoor
        // Switch checks run every 60th frame; an empty list returns here, which also skips
        // CheckGuide on that frame.
        if (Time.frameCount % 60 == 0)
        {
            if (AutoOpenDoorList.Count == 0)
            {
                return;
            }
            // Entries are grouped by target door step, and a group counts only if every switch in
            // it is found, has SwitchObjCtr and reports IsStepComplated for its SwitchStep.
            // Example: two entries for DoorStep 1, with switch A at step 1 and switch B at step 2,
            // move the door to 1 only when both are done.
            var stepGroups = from c in AutoOpenDoorList group c by c.DoorStep;
            foreach (var stepGroup in stepGroups)
            {
                bool IsAuto = true;
                foreach (var autoOpenDoor in stepGroup)
                {
                    if (autoOpenDoor.SwitchObj == null)
                    {
                        // A found switch is cached on its entry; a missing one is searched for
                        // again on each check.
                        autoOpenDoor.SwitchObj = GameObject.Find(autoOpenDoor.SwitchName);
                    }
                    if (autoOpenDoor.SwitchObj != null && autoOpenDoor.SwitchObj.GetComponent<SwitchObjCtr>() != null && autoOpenDoor.SwitchObj.GetComponent<SwitchObjCtr>().IsStepComplated(autoOpenDoor.SwitchStep))
                    {
                        continue;
                    }
                    else
                    {
                        IsAuto = false;
                    }
                }
                // Only forward moves happen here; groups are tried in order of first appearance
                // against the step as already updated, so a higher step reached earlier in the
                // loop stops lower groups.
                if (IsAuto && stepGroup.Key > this.CurrentStep)
                {
                    Step(stepGroup.Key);
                }
            }
        }
        #endregion
        CheckGuide();
    }
    void OnEnable()
    {
        if (IsStarted)
        {
            InitStep();
        }
    }
    /// <summary>
    /// 推进步骤
    /// </summary>
    public void StepAddUp()
    {
        int step = CurrentStep + 1;
        // Wraps past the last step: with MaxSetp 2, a door at step 2 goes to 0.
        if (step > MaxSetp)
        {
            step = 0;
        }
        Step(step);
    }
    /// <summary>
    /// 设置门的操作步骤；
    /// 门的操作步骤是依据动画的步骤进行的；
    /// </summary>
    /// <param name="step"></param>
    public void Step(int step)
    {
        if (CurrentStep == step)
        {
            return;
        }
        // Checked before CurrentStep changes, so the opening events fire when the door was at its
        // last step.
        if (CurrentStep == MaxSetp)
        {
            EventManager.ExcuteAllEvent(DoorOpeningEventList, gameObject);
        }
        Animator animator = gameObject.GetComponent<Animator>();
        if (Tag == "Treasure")
        {
            LAchievement.DoAchievement(AchievementType.OpenBoxNum, 1, 0, this.ObjId.ToString());
        }
        else if (Tag == "PasswordDoor")
        {
            LAchievement.DoAchievement(AchievementType.OpenAllPasswordDoor, 1, 0, this.ObjId.ToString());
        }
        IsOpened = false;
        OpendMinLastTime = 0.1f;
        CurrentStep = step;
        SweepTask();//门状态的改变可以触发任务的多种类型
        animator.SetInteger("StepNum", step);
        IMObjectBase doorStatus = new IMObjectBase();
        doorStatus.Name = gameObject.name;
        doorStatus.Tag = step;
        doorStatus.Type = "Door";
        // State is written with Type "Door" and the step in Tag; InitStep reads it back by
        // GameObject name.
        LMapStatus.ChangeObjectStatus(doorStatus, SaveStatus);
    }
    /// <summary>
    /// 扫描任务，触发任务监听猴改变门状态的需求；
    /// </summary>
    public void SweepTask()
    {
        TaskContext context = new TaskContext();
        context.SetParamsValue(TaskExcuteType.DoorIsOpen.ToString(), this.name);
        // Tasks receive this object's name under the DoorIsOpen key and the current step as
        // OtherInfo.
        context.SetParamsValue("OtherInfo", this.CurrentStep);
        LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.DoorIsOpen);
    }
    public void SetMiniIcon(string name)
    {
        this.miniIcon = name;
    }
    public string GetMiniIcon()
    {
        return this.miniIcon;
    }
    /// <summary>
    /// 检查当前对象是否要新手提示；
    /// </summary>
    private void CheckGuide()
    {
        if (string.IsNullOrEmpty(Tag))
        {
            return;
        }
        // The guide key is "FirstMeet" plus Tag; five known tags get a Chinese text when
        // CurrentLanguage is "CH" and another text otherwise, and any other tag keeps an empty
        // text.
        string type = "FirstMeet" + Tag;
        string TipContent = string.Empty;
        if (type == "FirstMeetKeyDoor")
        {
            if (LGame.CurrentLanguage == "CH")
            {
                TipContent = "钥匙门";
            }
            else
            {
                TipContent = "A porta está trancada";
            }
        }
        else if (type == "FirstMeetViseitDoor")
        {
            if (LGame.CurrentLanguage == "CH")
            {
                TipContent = "探视门";
            }
            else
            {
                TipContent = "A porta está estranha";
            }
        }
        else if (type == "FirstMeetBreakDoor")
        {
            if (LGame.CurrentLanguage == "CH")
            {
                TipContent = "破坏门";
            }
            else
            {
                TipContent = "A porta quebrada";
            }
        }
        else if (type == "FirstMeetPasswordDoor")
        {
            if (LGame.CurrentLanguage == "CH")
            {
                TipContent = "密码锁";
            }
            else
            {
                TipContent = "Portas Codificadas";
            }
        }
        else if (type == "FirstMeetUnlockDoor")
        {
            if (LGame.CurrentLanguage == "CH")
            {
                TipContent = "开锁游戏门";
            }
            else
            {
                TipContent = "A porta foi destrancada";
            }
            // UnlockDoor uses the bare "FirstMeet" key instead of one built from its tag.
            type = "FirstMeet";
        }

        if (LGuide.IsGuide(type))
        {
            return;
        }

        LGuide.MeetGuide(gameObject, type, TipContent);
    }


    /// <summary>
    /// 初始化门的状态；
    /// </summary>
    void InitStep()
    {
        if (LMapStatus.IsHaveObjectStatus(this.transform.gameObject.name, SaveStatus))
        {
            IMObjectBase status = LMapStatus.FindObjectStatus<IMObjectBase>(this.transform.gameObject.name);
            status.Type = "Door";
            CurrentStep = status.Tag;
            // A door restored at its last step is marked opened, so Update does not fire the
            // opened events again.
            if (CurrentStep == MaxSetp)
            {
                IsOpened = true;
            }
        }
        else
        {
            CurrentStep = DefaultStep;
        }
        Animator animator = gameObject.GetComponent<Animator>();
        if (animator == null)
        {
            Debug.Log(gameObject.name + "缺少Animator");
        }
        else
        {
            animator.SetInteger("StepNum", CurrentStep);
            if (this.Tag == "Treasure" || this.GetComponent<SavePointCtr>() != null)
            {
                try
                {
                    // Treasure objects and ones with SavePointCtr start the "Step_N" state at
                    // normalized time 1, e.g. "Step_1", so they show its end pose instead of
                    // replaying it.
                    animator.Play("Step_" + CurrentStep, 0, 1);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex);
                }
            }
        }

        IMObjectBase doorStatus = new IMObjectBase();
        doorStatus.Name = gameObject.name;
        doorStatus.Tag = CurrentStep;
        doorStatus.Type = "Door";
        // The state is saved even when the default step was used, and tasks are rescanned with the
        // restored step.
        LMapStatus.ChangeObjectStatus(doorStatus, SaveStatus);
        SweepTask();
    }
}
