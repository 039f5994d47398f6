/*
 * Controls a switch whose Animator follows an integer StepNum parameter and whose step is saved in
 * LMapStatus under the object's name. Step sets CurrentStep and applies it through AtOnceStep,
 * either at once or, for a focus switch, after the camera has moved toward FocusCameraRelativePos.
 * AtOnceStep saves the state and calls Step on every door named in DoorListName. DoorObj polls
 * IsStepComplated to decide whether to open on its own.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 开关对象控制；
/// </summary>
public class SwitchObjCtr : MonoBehaviour
{
    /// <summary>
    /// 当前对象是否是聚焦门；
    /// 聚焦门指的是，当前开关如果被打开，会自动聚焦到关联的门；
    /// 如果不是聚焦门，当前对象被开关只会开关关联的门，不会有聚焦效果；
    /// </summary>
    public bool IsFocusDoor = false;
    /// <summary>
    /// 聚焦相对坐标
    /// </summary>
    public Vector3 FocusCameraRelativePos = new Vector3(0, 2f, -5f);
    /// <summary>
    /// 聚焦移动到时间
    /// </summary>
    public float FocusMoveToTime = 1;
    /// <summary>
    /// 聚焦时间，
    /// 聚焦时间不包含聚焦移动时间，是指移动完成后还要聚焦多久；
    /// </summary>
    public float FocusTime = 1;
    /// <summary>
    /// 当前对象是否保存状态；
    /// 当不保存时，对象再次刷新或再次进入场景时，对象会自动回到默认状态；
    /// </summary>
    public bool SaveStatus = true;
    /// <summary>
    /// 最大步骤；
    /// </summary>
    public int MaxSetp;
    /// <summary>
    /// 默认动作
    /// </summary>
    public int DefaultStep;
    public int CurrentStep;
    /// <summary>
    /// 当前步骤计时；
    /// </summary>
    private float StepLazyTime = 0f;
    /// <summary>
    /// 操作门的集合
    /// 关联门的名称，多个门使用|（竖线）分割；
    /// </summary>
    public string DoorListName = string.Empty;
    // Use this for initialization
    void Start()
    {
        // A restored step goes through AtOnceStep, so linked doors receive it again; a fresh start
        // only sets the Animator and saves DefaultStep.
        if (LMapStatus.IsHaveObjectStatus(this.gameObject.name, SaveStatus))
        {
            IMObjectBase status = LMapStatus.FindObjectStatus<IMObjectBase>(this.gameObject.name);
            status.Type = "Switch";
            CurrentStep = status.Tag;
            AtOnceStep();
        }
        else
        {
            CurrentStep = DefaultStep;
            Animator animator = gameObject.GetComponent<Animator>();
            animator.SetInteger("StepNum", CurrentStep);
            IMObjectBase obj = new IMObjectBase();
            obj.Name = gameObject.name;
            obj.Tag = CurrentStep;
            obj.Type = "Switch";
            LMapStatus.ChangeObjectStatus(obj, SaveStatus);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (LGame.IsStop) return;
        // StepLazyTime counts down to 0 and keeps IsStepComplated false for 0.5 seconds after each
        // Step.
        StepLazyTime -= Time.deltaTime;
        if (StepLazyTime < 0)
        {
            StepLazyTime = 0;
        }
        // Every 60th frame runs the guide check instead of pushing the step to the Animator.
        if (Time.frameCount % 60 == 0)
        {
            CheckGuide();
        }
        else
        {
            Animator animator = gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetInteger("StepNum", CurrentStep);
            }
        }
    }
    /// <summary>
    /// 推进开关步骤
    /// </summary>
    public void StepAddUp()
    {
        int step = CurrentStep + 1;
        // Wraps to 0 after MaxSetp: with MaxSetp 3, step 3 goes to 0.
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
        CurrentStep = step;
        StepLazyTime = 0.5f;
        if (!IsFocusDoor)//如果不是聚焦门，则立即开门
        {
            AtOnceStep();
        }
        else
        {
            //镜头聚集
            GamePlayCameraCtr cameracrt = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GamePlayCameraCtr>();
            // Move speed is the distance from the camera to FocusCameraRelativePos, taken as a
            // point, over FocusMoveToTime: 10 units in the default 1 second gives 10 per second.
            // The focus lasts the move time plus the hold time, 2 seconds by default.
            float distance = Vector3.Distance(cameracrt.transform.position, FocusCameraRelativePos);
            float minMoveSpeed = distance / FocusMoveToTime;
            cameracrt.SetCameraFocus(FocusCameraRelativePos, FocusMoveToTime + FocusTime, true, minMoveSpeed);
            // CurrentStep is already set, but the Animator, saved state and doors change only
            // after the move time has passed.
            StartCoroutine(WaiteStep(FocusMoveToTime));
        }
    }
    IEnumerator WaiteStep(float time)
    {
        yield return new WaitForSeconds(time);
        AtOnceStep();
    }
    private void AtOnceStep()
    {
        Animator animator = gameObject.GetComponent<Animator>();
        animator.SetInteger("StepNum", CurrentStep);
        IMObjectBase obj = new IMObjectBase();
        obj.Name = gameObject.name;
        obj.Tag = CurrentStep;
        obj.Type = "Switch";
        LMapStatus.ChangeObjectStatus(obj, SaveStatus);
        if (string.IsNullOrEmpty(DoorListName))
        {
            return;
        }
        // Door names are split on '|', so "DoorA|DoorB" steps both doors to this switch's step.
        string[] arr = DoorListName.Split("|".ToCharArray());
        foreach (var item in arr)
        {
            GameObject DoorObj = GameObject.Find(item);
            if (DoorObj != null && DoorObj.GetComponent<DoorObj>() != null)
            {
                DoorObj.GetComponent<DoorObj>().Step(CurrentStep);
            }
            else
            {
                // A name with no DoorObj found in the scene is saved with IsTrigger set and always
                // persisted, whatever SaveStatus is.
                obj = new IMObjectBase();
                obj.Name = item;
                obj.IsTrigger = true;
                LMapStatus.ChangeObjectStatus(obj, true);
            }
        }
    }

    /// <summary>
    /// 检查新手提示；
    /// </summary>
    private void CheckGuide()
    {
        // Only switches with more than one step show the multistep guide tip.
        if (this.MaxSetp <= 1)
        {
            return;
        }
        if (LGuide.IsGuide("FirstMeetMultistepSwitch"))
        {
            return;
        }

        LGuide.MeetGuide(gameObject, "FirstMeetMultistepSwitch", LOtherLanguageInfo.GetValue("FirstMeetMultistepSwitch"));

    }
    /// <summary>
    /// 当前对象操作步骤是否操作完毕；
    /// </summary>
    /// <param name="step"></param>
    /// <returns></returns>
    public bool IsStepComplated(int step)
    {
        // Complete means the switch is at the asked step, its 0.5 second delay has passed and
        // layer 0 has played to its end; e.g. right after Step(2), IsStepComplated(2) is false for
        // at least 0.5 seconds.
        if (this.CurrentStep != step)
        {
            return false;
        }
        if (StepLazyTime > 0)
        {
            return false;
        }

        Animator animator = gameObject.GetComponent<Animator>();
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            return false;
        }
        return true;
    }
}
