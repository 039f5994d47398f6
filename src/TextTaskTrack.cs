using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// The task tracker on "AllowPic". It keeps the tracked main task (TaskID) and side task
/// (UnMainTaskID) as template IDs in text, finds where the step each task is on takes place from
/// the step's GuideInfo ("x*y*z"), and turns this arrow from the player towards that place.
/// </summary>
public class TextTaskTrack : MonoBehaviour
{
    public static TextTaskTrack Instance;

    /// <summary>
    /// Tracked main task; empty when none.
    /// </summary>
    public string TaskID = string.Empty;

    /// <summary>
    /// Tracked side task; empty when none.
    /// </summary>
    public string UnMainTaskID = string.Empty;

    /// <summary>
    /// The task most recently pointed at, main or side.
    /// </summary>
    public string NowTrackTask = string.Empty;

    /// <summary>
    /// The side task marked as tracked in the task menu.
    /// </summary>
    public string NowTrackUnMainTask = string.Empty;

    /// <summary>
    /// The current player's tasks, refreshed every frame.
    /// </summary>
    public List<IMRoleTask> ListTasks = new List<IMRoleTask>();

    /// <summary>
    /// Whether the arrow turns towards the tracked target.
    /// </summary>
    public bool useTargetbool = false;

    /// <summary>
    /// Set by the task menu: tracking a task under way.
    /// </summary>
    public bool underway = false;

    /// <summary>
    /// Set by the task menu: tracking a task to hand in.
    /// </summary>
    public bool finish = false;

    private Vector3 m_MainTargetPosition = Vector3.zero;

    private Vector3 m_UnMainTargetPosition = Vector3.zero;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Update()
    {
        GameObject player = LPlayerStatus.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        CharInstanceModel model = player.GetComponent<CharInstanceModel>();
        if (model == null || model.RoleStatus == null)
        {
            return;
        }
        ListTasks = model.RoleStatus.TaskList;

        if (!useTargetbool)
        {
            return;
        }
        // The main task's target comes first; the side task's is used when there is none.
        Vector3 target = FindTargetPosition(true);
        if (target == Vector3.zero)
        {
            target = FindTargetPosition(false);
        }
        if (target == Vector3.zero)
        {
            return;
        }
        // Measured from -x like the minimap's arrow, so the arrow points from the player to the
        // target.
        float angle = angle_360(new Vector3(-1, 0, 0), player.transform.position - target);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    /// <summary>
    /// Looks up the current step of the tracked main task again.
    /// </summary>
    public void FindTargetTaskUnderway()
    {
        m_MainTargetPosition = FindStepPosition(TaskID);
    }

    /// <summary>
    /// Looks up the current step of the tracked side task again.
    /// </summary>
    public void FindUnMainTargetTaskUnderway()
    {
        m_UnMainTargetPosition = FindStepPosition(UnMainTaskID);
    }

    /// <summary>
    /// The place of the tracked main (isMainTask) or side task's current step, or Vector3.zero
    /// when that task is not tracked or has no place to show.
    /// </summary>
    public Vector3 FindTargetPosition(bool isMainTask)
    {
        if (isMainTask)
        {
            return string.IsNullOrEmpty(TaskID) ? Vector3.zero : m_MainTargetPosition;
        }
        return string.IsNullOrEmpty(UnMainTaskID) ? Vector3.zero : m_UnMainTargetPosition;
    }

    /// <summary>
    /// Angle in degrees, 0 up to 360, turning counter-clockwise from from to to in the x-y plane.
    /// </summary>
    public static float angle_360(Vector3 from, Vector3 to)
    {
        float angle = Vector3.Angle(from, to);
        // The z part of the cross product is negative when to lies clockwise of from.
        if (from.x * to.y - from.y * to.x < 0)
        {
            angle = 360f - angle;
        }
        return angle;
    }

    /// <summary>
    /// The GuideInfo place of the first step of the player's task that is not met yet (met:
    /// progress equal to the step's target, as LPlayerTaskStatus.TaskComplate compares, which
    /// also passes over a step with no progress entry), or Vector3.zero.
    /// </summary>
    private Vector3 FindStepPosition(string taskID)
    {
        if (string.IsNullOrEmpty(taskID))
        {
            return Vector3.zero;
        }
        int templateID = int.Parse(taskID);
        IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
        if (role == null)
        {
            return Vector3.zero;
        }
        IMRoleTask task = role.TaskList.FirstOrDefault(c => c.TaskTemplateID == templateID);
        ETask template = LBase.Get<ETask>(templateID);
        if (task == null || template == null)
        {
            return Vector3.zero;
        }
        foreach (ETaskExcute step in template.ExcuteList)
        {
            IMRoleTaskExcute progress = task.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == step.ID);
            if (progress == null || (progress.TargetNum == step.TargetNum
                && string.Equals(progress.TargetValue, step.TargetValue, StringComparison.OrdinalIgnoreCase)))
            {
                continue;
            }
            return ParseGuideInfo(step.GuideInfo);
        }
        return Vector3.zero;
    }

    private static Vector3 ParseGuideInfo(string guideInfo)
    {
        if (string.IsNullOrEmpty(guideInfo))
        {
            return Vector3.zero;
        }
        string[] guideParts = guideInfo.Split(new string[] { "*" }, StringSplitOptions.None);
        if (guideParts.Length < 3)
        {
            return Vector3.zero;
        }
        return new Vector3(float.Parse(guideParts[0], CultureInfo.InvariantCulture), float.Parse(guideParts[1], CultureInfo.InvariantCulture), float.Parse(guideParts[2], CultureInfo.InvariantCulture));
    }
}
