/*
 * Fills a task-details panel for whichever task id the NewUICtr on the same object has selected,
 * reading the current player's task list. Update checks the selection every frame, but it rebuilds
 * the labels only when the selection differs from the cached TaskID. It then loads the task
 * template, its step list and the role's own progress, and joins each step into a "description
 * progress/target" line. GetTaskPropNum supplies each step's progress, and Analysis splits a
 * step's guide text into guideParts.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Missiondetails : MonoBehaviour
{
    public GameObject TaskTrackLabel;
    public GameObject TaskNameLabel;
    public GameObject TaskDescribeLabel;
    public GameObject TaskTargetLabel;
    public GameObject TaskRewardLabel;
    public GameObject Player;
    public GameObject TaskTrack;
    public bool useTaskTrack = false;
    public NewUICtr tnc;
    /// <summary>
    /// Target text for the selected task, cleared and rebuilt on each refresh.
    /// </summary>
    string ETaskExcutesDescription = string.Empty;
    /// <summary>
    /// Counts refreshes that happen while the TaskTrack toggle is enabled; pressing UIEnter sets
    /// useTaskTrack only while this count is exactly 2.
    /// </summary>
    int number;
    public List<IMRoleTask> ListTasks;
    public List<EGateObject> listobj;
    public ETask Etasks;
    public IMRoleTask imrolet;
    public List<ETaskExcute> ListExcute;
    public ETaskExcute ete;
    /// <summary>
    /// Id of the task last shown; comparing it with tnc.EnumOperationSelect means the labels are
    /// rebuilt only when the selection changes, not every frame.
    /// </summary>
    string TaskID;
    // Use this for initialization
    void Start()
    {
        tnc = this.gameObject.GetComponent<NewUICtr>();
    }
    string[] guideParts = null;
    // Update is called once per frame
    void Update()
    {
        Player = LPlayerStatus.GetCurrentPlayer();
        if (Player == null)
        {
            return;
        }
        ListTasks = Player.GetComponent<CharInstanceModel>().RoleStatus.TaskList;
        // useTaskTrack is only ever set to true here, never reset.
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down) && number == 2 && tnc.TaskDetailsUI.activeInHierarchy)
        {
            useTaskTrack = true;
        }
        if (this.gameObject.activeInHierarchy && TaskID != tnc.EnumOperationSelect && tnc.TaskDetailsUI.activeInHierarchy)
        {
            if (TaskTrack.GetComponent<UIToggle>().enabled == true)
            {
                number++;
            }
            TaskTrackLabel.GetComponent<UILabel>().text = string.Empty;
            TaskNameLabel.GetComponent<UILabel>().text = string.Empty;
            TaskDescribeLabel.GetComponent<UILabel>().text = string.Empty;
            TaskTargetLabel.GetComponent<UILabel>().text = string.Empty;
            TaskRewardLabel.GetComponent<UILabel>().text = string.Empty;
            ETaskExcutesDescription = string.Empty;
            // The id is stored before the empty check, so an empty selection clears the labels
            // once and is then skipped on later frames.
            TaskID = tnc.EnumOperationSelect;
            if (string.IsNullOrEmpty(TaskID))
            {
                return;
            }
            // int.Parse throws if the selected id is not integer text.
            ListExcute = LObjectIndex.ListTaskExcuteByTaskID(int.Parse(TaskID));
            Etasks = LBase.Get<ETask>(int.Parse(TaskID));
            imrolet = ListTasks.FirstOrDefault(b => b.TaskTemplateID == int.Parse(TaskID));
            ete = ListExcute.FirstOrDefault(b => b.TaskID == int.Parse(TaskID));
            if (!string.IsNullOrEmpty(ete.GuideInfo))
            {
                Analysis(ete.GuideInfo);
            }
            TaskDescribeLabel.GetComponent<UILabel>().text = Etasks.Description;
            for (int i = 0; i < ListExcute.Count; i++)
            {
                // A step with no matching entry in the role's ExcuteList adds nothing to the
                // target text.
                var roleExcute = imrolet.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == ListExcute[i].ID);
                if (roleExcute != null)
                {
                    int progressNum = GetTaskPropNum(ListExcute[i], roleExcute);
                    int targetNum = ListExcute[i].TargetNum;
                    // Progress is capped at the target, so 7 collected against a target of 5 shows
                    // "5/5".
                    if (progressNum > targetNum)
                    {
                        progressNum = targetNum;
                    }
                    // Later steps are joined with two spaces, for example "Kill wolves  3/5  Find
                    // herb  1/1".
                    if (i > 0)
                    {
                        ETaskExcutesDescription = ETaskExcutesDescription + "  " + ListExcute[i].Description + "  " + progressNum + "/" + targetNum;
                    }
                    else
                    {
                        ETaskExcutesDescription = ListExcute[i].Description + "  " + progressNum + "/" + targetNum;
                    }
                }
            }
            TaskTargetLabel.GetComponent<UILabel>().text = ETaskExcutesDescription;
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {

        }
    }
    /// <summary>
    /// Splits on "*" and keeps the parts in guideParts; empty parts are kept because of
    /// StringSplitOptions.None.
    /// </summary>
    public string[] Analysis(string guideInfo)
    {
        guideParts = guideInfo.Split(new string[] { "*" }, StringSplitOptions.None);
        return guideParts;
    }
    /// <summary>
    /// Returns the role's recorded count for the step, except for GetProps steps, which recount the
    /// inventory. Those add up Num over every prop entry whose PropID equals the parsed
    /// TargetValue, so stacks of 3 and 4 give 7, and no match gives 0.
    /// </summary>
    private int GetTaskPropNum(ETaskExcute taskExcute, IMRoleTaskExcute roleExcute)
    {
        var progressNum = roleExcute.TargetNum;
        if (taskExcute.ExcuteType == TaskExcuteType.GetProps)
        {
            var propList = Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.Where(c => c.PropID == int.Parse(taskExcute.TargetValue)).ToList();
            progressNum = propList.Count == 0 ? 0 : propList.MySum(c => c.Num);
        }
        return progressNum;
    }
}
