/*
 * Builds and tears down the task, prop and story menus, and handles their back buttons, inside a
 * NGUI screen controller. ShowTask reads the player's task list and creates one TaskItem row per
 * task: in-progress and completed tasks go into TaskUnderwayGrid, rewarded and failed ones into
 * TaskALLGrid. Each row is named after its task template ID, and the entry methods copy that name
 * into EnumOperationSelect. usreTrackUnderway and usreTrackFinsh later read EnumOperationSelect as
 * the task to track or submit, so it must hold such an ID when they run. The Story*Function
 * methods fill a grid and push the later headers down, and the matching *Lift methods destroy the
 * rows, put the headers back and reset Operation to Common.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class NewUICtr : MonoBehaviour
{
    //添加任务
    public void ShowTask()
    {
        // The tracker component is looked up lazily on the object named AllowPic and cached in tt.
        // If that object is absent, tt stays null and the tracking marker below is simply skipped.
        if (tt == null)
        {
            GameObject TaskTrackObj= GameObject.Find("AllowPic");
            if(TaskTrackObj!=null)
            {
                tt = TaskTrackObj.GetComponent<TextTaskTrack>();
            }
        }
        IMRole RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

        // The list is copied so that sorting and filtering never touch RoleStatus.TaskList itself.
        var tasks = new List<IMRoleTask>();
        tasks.AddRange(RoleStatus.TaskList);
        // Ordering by descending bool puts main tasks (true) before side tasks (false).
        tasks = tasks.OrderByDescending(t => (LBase.Get<ETask>(t.TaskTemplateID).IsMain)).ToList();

        var showTask = new List<IMRoleTask>(tasks);
        // Only Completed and Progress tasks are kept, ordered by descending enum value of State.
        showTask = showTask.Where(t => t.State == IMRoleTaskState.Completed || t.State == IMRoleTaskState.Progress).OrderByDescending(t=>t.State).ToList();
        // LINQ ordering is stable, so re-sorting by IsMain keeps the state order inside the main
        // group and inside the side group. Main tasks end up first, each group still ordered by
        // state.
        showTask = showTask.OrderByDescending(t => (LBase.Get<ETask>(t.TaskTemplateID).IsMain)).ToList();
        int taskCount = showTask.Count;
        for (int i = 0; i < taskCount; i++)
        {
            // A fresh row is created for each task. Rows from an earlier call are not removed
            // here, so DestoryTask is expected to clear the grids first.
            GameObject obj = GameObject.Instantiate(GameResource.Load("Prefabs/UI/TaskItem")) as GameObject;

            ETask task = LBase.Get<ETask>(showTask[i].TaskTemplateID);

            obj.transform.GetChild(0).GetComponent<UILabel>().text = task.Name;
            // Child 1 is the marker sprite. It starts hidden and is shown only for the side task
            // that tt currently tracks.
            obj.transform.GetChild(1).gameObject.SetActive(false);  //干掉标记创建的时候的
            if (tt != null)
            {
                if (task.IsMain == false)
                {
                    // tt.NowTrackUnMainTask holds a template ID as a string, so the ID is compared
                    // through ToString().
                    if (showTask[i].TaskTemplateID.ToString() == tt.NowTrackUnMainTask)
                    {
                        obj.transform.GetChild(1).GetComponent<UISprite>().spriteName = "RWzuizhong";
                        obj.transform.GetChild(1).gameObject.SetActive(true);
                    }
                }
            }
            // Side tasks get the colour (39,255,180)/255 and main tasks get (255,150,6)/255. The
            // second loop reuses the same two colours for rewarded tasks.
            if (task.IsMain == false)
            {
                obj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(39 / 255.0f, 255.0F / 255.0f, 180 / 255.0F);
            }
            else
            {
                obj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(255 / 255.0f, 150 / 255.0f, 6 / 255.0F);
            }

            obj.transform.parent = TaskUnderwayGrid.transform;
            // Rows are stacked 40 units apart going down; for example the third row (i = 2) sits
            // at y = -80. The UIGrid enabled below may reposition them.
            obj.transform.localPosition = new Vector3(0, i * (-40.0f), 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            // The row name is the template ID. TaskALLFunction and the toggles copy this name into
            // EnumOperationSelect, and usreTrackFinsh parses it back with int.Parse.
            obj.name = showTask[i].TaskTemplateID.ToString();
        }
        // This reuses the IsMain-sorted full list and keeps only GetRewards and Failure tasks,
        // ordered ascending by State. Stable sorting keeps main-first order inside each state.
        tasks =
            tasks.Where(t => t.State == IMRoleTaskState.GetRewards || t.State == IMRoleTaskState.Failure).OrderBy(t => t.State)
                .ToList();
        taskCount = tasks.Count;
        for (int i = 0; i < taskCount; i++)
        {
            if (tasks[i].State == IMRoleTaskState.GetRewards || tasks[i].State == IMRoleTaskState.Failure)
            {
                GameObject obj = GameObject.Instantiate(GameResource.Load("Prefabs/UI/TaskItem")) as GameObject;
                ETask task = LBase.Get<ETask>(tasks[i].TaskTemplateID);
                obj.transform.GetChild(0).GetComponent<UILabel>().text = task.Name;
                // Finished rows always show the marker sprite: RWX for a failed task and RWgou for
                // a rewarded one.
                obj.transform.GetChild(1).gameObject.SetActive(true);
                if (tasks[i].State == IMRoleTaskState.Failure)
                {
                    // Failed tasks are drawn in pure red whether they are main or side.
                    obj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(255f / 255, 0, 0, 255.0f / 255.0f);
                    obj.transform.GetChild(1).GetComponent<UISprite>().spriteName = "RWX";
                }
                else
                {
                    if (task.IsMain == false)
                    {
                        obj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(39 / 255.0f, 255.0F / 255.0f, 180 / 255.0F);
                    }
                    else
                    {
                        obj.transform.GetChild(0).GetComponent<UILabel>().color = new Color(255 / 255.0f, 150 / 255.0f, 6 / 255.0F);
                    }
                    obj.transform.GetChild(1).GetComponent<UISprite>().spriteName = "RWgou";
                }
                obj.name = tasks[i].TaskTemplateID.ToString();
                obj.transform.parent = TaskALLGrid.transform;
                obj.transform.localPosition = new Vector3(0, i * (-40.0f), 0);
                obj.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        // Enabling the UIGrid components lets NGUI lay out the newly added children.
        TaskALLGrid.GetComponent<UIGrid>().enabled = true;
        TaskUnderwayGrid.GetComponent<UIGrid>().enabled = true;
        // After the rows are added, the in-progress grid is moved back to a fixed origin and the
        // overview scrollbar is reset to the top.
        TaskUnderwayGrid.transform.localPosition = new Vector3(65.7f,  -50, 0);
        GameObject.Find("TaskPandectScrollBar").GetComponent<UIScrollBar>().value = 0;
    }

    //删除任务
    public void DestoryTask()
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
        // during this loop and every child gets visited. The rows still count as children until
        // that frame ends.
        for (int i = 0; i < TaskUnderwayGrid.transform.childCount; i++)
        {
            Destroy(TaskUnderwayGrid.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < TaskALLGrid.transform.childCount; i++)
        {
            Destroy(TaskALLGrid.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Turns on the tracking toggle and its child-1 sprite. TaskTrackEsc undoes both.
    /// </summary>
    public void TaskTrackUseUnderway()
    {
        TaskTrack.GetComponent<UIToggle>().value = true;
        TaskTrack.transform.GetChild(1).GetComponent<UISprite>().enabled = true;
    }

    //进度追踪
    public void usreTrackUnderway()
    {
        // tt is resolved the same way as in ShowTask. If the AllowPic object cannot be found,
        // nothing is changed.
        if (tt == null)
        {
            GameObject TaskTrackObj = GameObject.Find("AllowPic");
            if (TaskTrackObj != null)
            {
                tt = TaskTrackObj.GetComponent<TextTaskTrack>();
            }
        }
        if (tt == null)
        {
            return;
        }



        // Sets the tracker flags for in-progress tracking. usreTrackFinsh sets underway and finish
        // the other way round.
        tt.useTargetbool = true;
        tt.finish = false;
        tt.underway = true;
        // Acts as a toggle. Choosing the side task that is already tracked clears both tracking
        // IDs; any other selection becomes the tracked task and its target is searched for.
        if (tt.NowTrackUnMainTask == EnumOperationSelect)
        {
            tt.UnMainTaskID = string.Empty;
            tt.NowTrackUnMainTask = string.Empty;
        }
        else
        {
            tt.UnMainTaskID = EnumOperationSelect;
            tt.NowTrackUnMainTask = EnumOperationSelect;
            tt.FindUnMainTargetTaskUnderway();
        }
        // UpdateTask runs after the tracker state changes.
        UpdateTask();
    }

    //提交并完成
    public void usreTrackFinsh()
    {
        // Unlike usreTrackUnderway, this method does not look tt up, so ShowTask or
        // usreTrackUnderway must already have cached it.
        if (tt == null)
        {
            return;
        }
        // Control goes back to the player, and the first child of UI Root is reactivated before
        // this menu object is hidden at the end of the method.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().enabled = true;
        GameObject.Find("UI Root").transform.GetChild(0).gameObject.SetActive(true);
        // EnumOperationSelect must be a numeric template ID, as the task rows are named. A name
        // such as Story_1 would make int.Parse throw a FormatException. Main tasks go through
        // TaskID and FindTargetTaskUnderway, side tasks through UnMainTaskID and
        // FindUnMainTargetTaskUnderway.
        if (LBase.Get<ETask>(int.Parse(EnumOperationSelect)).IsMain == true)
        {
            tt.TaskID = EnumOperationSelect;
            tt.FindTargetTaskUnderway();
        }
        else
        {
            tt.UnMainTaskID = EnumOperationSelect;
            tt.FindUnMainTargetTaskUnderway();
        }
        // These flags are set after the Find call, so the find runs with the flag values left by
        // earlier calls.
        tt.useTargetbool = true;
        tt.underway = false;
        tt.finish = true;
        gameObject.SetActive(false);
    }



    //追踪的UI返回
    public void TaskTrackEsc()
    {
        // Returns from the tracking view to the TaskUnderway operation and turns off what
        // TaskTrackUseUnderway turned on.
        Operation = EnumOperation.TaskUnderway;

        TaskTrack.GetComponent<UIToggle>().value = false;
        TaskTrack.transform.GetChild(1).GetComponent<UISprite>().enabled = false;
    }

    //点击任务菜单的任务栏功能
    public void TaskALLFunction()
    {
        // With no finished tasks the grid is empty, and Operation and the selection stay
        // unchanged.
        if (TaskALLGrid.transform.childCount != 0)
        {
            Operation = EnumOperation.TaskALL;

            Transform child = TaskALLGrid.transform.GetChild(0);
            GameObject childObj = child.gameObject;
            childObj.GetComponent<UIToggle>().value = true;
            // The first row's name, which is a template ID, becomes the current selection.
            EnumOperationSelect = childObj.gameObject.name;
        }
    }

    //任务一级返回
    public void TaskALLLift()
    {
        Operation = EnumOperation.Common;
        EnumOperationSelect = string.Empty;
        // Clears every toggle in the finished-task grid so no row stays highlighted after leaving
        // the list.
        for (int i = 0; i < TaskALLGrid.transform.childCount; i++)
        {
            TaskALLGrid.transform.GetChild(i).gameObject.GetComponent<UIToggle>().value = false;
        }
    }


    //点击道具栏
    public void PropUIFunction()
    {
        // Operation and the selection change only when PropGrid has at least one item. The toggle
        // at child 0 of PropUI's child 7 is turned on in every case.
        GameObject PropGridObj = GameObject.Find("PropGrid");
        if (PropGridObj.transform.childCount > 0)
        {
            Operation = EnumOperation.PropGrid;

            PropGridObj.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            EnumOperationSelect = PropGridObj.transform.GetChild(0).gameObject.name;

            // PropUI's child 5 is treated as the scrollbar and child 7 as the group of prop-type
            // toggles. These indices depend on the prefab's child order.
            PropUI.transform.GetChild(5).GetComponent<UIScrollBar>().value = 0;
        }
        PropUI.transform.GetChild(7).gameObject.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
    }

    //道具栏返回
    public void PropUILift()
    {
        Operation = EnumOperation.Common;

        GameObject PropPanel = GameObject.Find("PropPanel");

        GameObject UI = null;

        for (int i = 0; i < PropPanel.transform.childCount; i++)
        {
            if (PropPanel.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                UI = PropPanel.transform.GetChild(i).gameObject;
                PropPanel.transform.GetChild(0).gameObject.SetActive(true);
                UI.SetActive(false);
                break;
            }
        }

        // UI is the page found above; this loop needs an active page to have been found. Every
        // toggle on that page is switched off.
        for (int i = 0; i < UI.transform.childCount; i++)
        {
            if (UI.transform.GetChild(i).GetComponent<UIToggle>().value)
            {
                UI.transform.GetChild(i).GetComponent<UIToggle>().value = false;
            }
        }

        
        GameObject PropType = PropUI.transform.GetChild(7).gameObject;
        for (int i = 0; i < PropType.transform.childCount; i++)
        {
            PropType.transform.GetChild(i).gameObject.GetComponent<UIToggle>().value = false;
        }

        PropPanel.transform.GetChild(0).gameObject.SetActive(true);

        GameObject.Find("UIProp").GetComponent<UIToggle>().value = true;
        PropUI.transform.GetChild(5).GetComponent<UIScrollBar>().value = 0;

        // Puts the selection back on the UIProp tab, which has SelectID 3 and FatherID "3".
        Select = "UIProp";
        SelectID = 3;
        FatherID = "3";

        Operation = EnumOperation.Common;

        EnumOperationSelect = string.Empty;
    }

    //点击剧情任务
    public void StoryTaskFunction()
    {
        Operation = EnumOperation.StoryTask;

        GameObject _StoryTaskGrid = GameObject.Find("StoryTaskGrid");

        // Adds 17 Task_1 rows named Story_1 to Story_17, spaced 36 units apart. Story_1 is toggled
        // on and becomes EnumOperationSelect.
        for (int i = 0; i < 17; i++)
        {
            GameObject _Obj = GameObject.Instantiate(GameResource.Load("Prefabs/UI/Task_1")) as GameObject;

            _Obj.transform.parent = _StoryTaskGrid.transform;
            _Obj.transform.localPosition = new Vector3(0, i * (-36.0f), 0);
            _Obj.transform.localScale = new Vector3(1, 1, 1);
            _Obj.name = "Story_" + (i + 1).ToString();

            // i == 0 alone decides this, because each row is parented to the grid before the check
            // and childCount is never zero at that point.
            if (i == 0 || _StoryTaskGrid.transform.childCount == 0)
            {
                _Obj.GetComponent<UIToggle>().value = true;
                EnumOperationSelect = _Obj.name;
            }
        }
        _StoryTaskGrid.GetComponent<UIGrid>().enabled = true;

        GameObject StoryMasterObj = GameObject.Find("StoryMaster");
        GameObject StorySkillsObj = GameObject.Find("StorySkills");
        GameObject StoryRoutineObj = GameObject.Find("StoryRoutine");

        // The arrow sprite's rotation is set to (0,0,180,0) while the list is open and back to
        // (0,0,0,0) by StoryTaskLift.
        GameObject.Find("StoryTaskSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 180, 0);
        // The later headers are pushed below the new rows. With an empty grid and 17 rows,
        // StoryMaster moves to -50 - 17*36 - 10 = -672, StorySkills to -722 and StoryRoutine to
        // -772. Any rows still waiting for deferred destruction would add to childCount.
        StoryMasterObj.transform.localPosition = new Vector3(0, -50.0f - _StoryTaskGrid.transform.childCount * 36 - 10, 0);
        StorySkillsObj.transform.localPosition = new Vector3(0, -100.0f - _StoryTaskGrid.transform.childCount * 36 - 10, 0);
        StoryRoutineObj.transform.localPosition = new Vector3(0, -150.0f - _StoryTaskGrid.transform.childCount * 36 - 10, 0);

        _StoryTaskGrid.transform.localPosition = new Vector3(-6, -48, 0);
    }


    //点击剧情主线
    public void StoryMasterFunction()
    {
        Operation = EnumOperation.StoryMaster;

        GameObject _StoryMasterGrid = GameObject.Find("StoryMasterGrid");

        // Same pattern with 5 rows. Only StorySkills and StoryRoutine lie below this header, so
        // only they are moved.
        for (int i = 0; i < 5; i++)
        {
            GameObject _Obj = GameObject.Instantiate(GameResource.Load("Prefabs/UI/Task_1")) as GameObject;

            _Obj.transform.parent = _StoryMasterGrid.transform;
            _Obj.transform.localPosition = new Vector3(0, i * (-36.0f), 0);
            _Obj.transform.localScale = new Vector3(1, 1, 1);
            _Obj.name = "Story_" + (i + 1).ToString();

            if (i == 0 || _StoryMasterGrid.transform.childCount == 1)
            {
                _Obj.GetComponent<UIToggle>().value = true;
                EnumOperationSelect = _Obj.name;
            }
        }
        _StoryMasterGrid.GetComponent<UIGrid>().enabled = true;

        _StoryMasterGrid.transform.localPosition = new Vector3(-6, -48, 0);

        GameObject StorySkillsObj = GameObject.Find("StorySkills");
        GameObject StoryRoutineObj = GameObject.Find("StoryRoutine");

        GameObject.Find("StoryMasterSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 180, 0);
        // With 5 rows, StorySkills moves to -100 - 180 - 10 = -290 and StoryRoutine to -340.
        StorySkillsObj.transform.localPosition = new Vector3(0, -100.0f - _StoryMasterGrid.transform.childCount * 36 - 10, 0);
        StoryRoutineObj.transform.localPosition = new Vector3(0, -150.0f - _StoryMasterGrid.transform.childCount * 36 - 10, 0);
    }

    //点击剧情支线
    public void StorySkillsFunction()
    {
        Operation = EnumOperation.StorySkills;

        GameObject _StorySkillsGrid = GameObject.Find("StorySkillsGrid");

        // Creates 25 rows. Only StoryRoutine lies below, and it moves to -150 - 25*36 - 10 =
        // -1060.
        for (int i = 0; i < 25; i++)
        {
            GameObject _Obj = GameObject.Instantiate(GameResource.Load("Prefabs/UI/Task_1")) as GameObject;

            _Obj.transform.parent = _StorySkillsGrid.transform;
            _Obj.transform.localPosition = new Vector3(0, i * (-36.0f), 0);
            _Obj.transform.localScale = new Vector3(1, 1, 1);
            _Obj.name = "Story_" + (i + 1).ToString();
            if (i == 0 || _StorySkillsGrid.transform.childCount == 1)
            {
                _Obj.GetComponent<UIToggle>().value = true;
                EnumOperationSelect = _Obj.name;
            }
        }
        _StorySkillsGrid.GetComponent<UIGrid>().enabled = true;
        _StorySkillsGrid.transform.localPosition = new Vector3(-6, -48, 0);

        GameObject.Find("StoryRoutine").transform.localPosition = new Vector3(0, -150.0f - _StorySkillsGrid.transform.childCount * 36 - 10, 0);
        GameObject.Find("StorySkillsSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 180, 0);
    }

    //点击剧情日常
    public void StoryRoutineFunction()
    {
        Operation = EnumOperation.StoryRoutine;

        GameObject _StoryRoutine = GameObject.Find("StoryRoutineGrid");

        // Five rows. StoryRoutine is the last header, so no other header is moved.
        for (int i = 0; i < 5; i++)
        {
            GameObject _Obj = GameObject.Instantiate(GameResource.Load("Prefabs/UI/Task_1")) as GameObject;

            _Obj.transform.parent = _StoryRoutine.transform;
            _Obj.transform.localPosition = new Vector3(0, i * (-36.0f), 0);
            _Obj.transform.localScale = new Vector3(1, 1, 1);
            _Obj.name = "Story_" + (i + 1).ToString();

            if (i == 0 || _StoryRoutine.transform.childCount == 0)
            {
                _Obj.GetComponent<UIToggle>().value = true;
                EnumOperationSelect = _Obj.name;
            }
        }
        _StoryRoutine.GetComponent<UIGrid>().enabled = true;

        _StoryRoutine.transform.localPosition = new Vector3(-6, -48, 0);

        GameObject.Find("StoryRoutineSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 180, 0);
    }

    //剧情任务一级返回
    public void StoryTaskLift()
    {
        // Closes the story task list. The rows are destroyed at frame end, the three headers
        // return to their default positions -50, -100 and -150, and the story scrollbar goes back
        // to the top.
        GameObject _StoryTaskGrid = GameObject.Find("StoryTaskGrid");

        for (int i = 0; i < _StoryTaskGrid.transform.childCount; i++)
        {
            Destroy(_StoryTaskGrid.transform.GetChild(i).gameObject);
        }

        GameObject StoryMasterObj = GameObject.Find("StoryMaster");
        GameObject StorySkillsObj = GameObject.Find("StorySkills");
        GameObject StoryRoutineObj = GameObject.Find("StoryRoutine");

        GameObject.Find("StoryTaskSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 0, 0);
        StoryMasterObj.transform.localPosition = new Vector3(0, -50.0f, 0);
        StorySkillsObj.transform.localPosition = new Vector3(0, -100.0f, 0);
        StoryRoutineObj.transform.localPosition = new Vector3(0, -150.0f, 0);
        GameObject.Find("StoryAllScrollBar").GetComponent<UIScrollBar>().value = 0;

        // Reposition runs while the destroyed rows still exist, because Destroy is deferred.
        // Leaving the grid enabled lets it lay out again later.
        _StoryTaskGrid.GetComponent<UIGrid>().Reposition();
        _StoryTaskGrid.GetComponent<UIGrid>().enabled = true;

        Operation = EnumOperation.Common;

        EnumOperationSelect = string.Empty;
    }

    //剧情主线一级返回
    public void StoryMasterLift()
    {
        // Same close-down for the main-story list. All three headers are reset even though this
        // list only moved the two below it.
        GameObject _StoryMasterGrid = GameObject.Find("StoryMasterGrid");

        for (int i = 0; i < _StoryMasterGrid.transform.childCount; i++)
        {
            Destroy(_StoryMasterGrid.transform.GetChild(i).gameObject);
        }

        GameObject StoryMasterObj = GameObject.Find("StoryMaster");
        GameObject StorySkillsObj = GameObject.Find("StorySkills");
        GameObject StoryRoutineObj = GameObject.Find("StoryRoutine");

        GameObject.Find("StoryMasterSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 0, 0);
        StoryMasterObj.transform.localPosition = new Vector3(0, -50.0f, 0);
        StorySkillsObj.transform.localPosition = new Vector3(0, -100.0f, 0);
        StoryRoutineObj.transform.localPosition = new Vector3(0, -150.0f, 0);

        GameObject.Find("StoryAllScrollBar").GetComponent<UIScrollBar>().value = 0;

        _StoryMasterGrid.GetComponent<UIGrid>().Reposition();
        _StoryMasterGrid.GetComponent<UIGrid>().enabled = true;

        Operation = EnumOperation.Common;

        EnumOperationSelect = string.Empty;
    }

    //剧情支线一级返回
    public void StorySkillsLift()
    {
        // Same close-down for the side-story list. It resets the arrow, all header positions and
        // the scrollbar, then clears Operation and the selection.
        GameObject _StorySkillsGrid = GameObject.Find("StorySkillsGrid");

        for (int i = 0; i < _StorySkillsGrid.transform.childCount; i++)
        {
            Destroy(_StorySkillsGrid.transform.GetChild(i).gameObject);
        }

        GameObject StoryMasterObj = GameObject.Find("StoryMaster");
        GameObject StorySkillsObj = GameObject.Find("StorySkills");
        GameObject StoryRoutineObj = GameObject.Find("StoryRoutine");

        GameObject.Find("StorySkillsSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 0, 0);
        StoryMasterObj.transform.localPosition = new Vector3(0, -50.0f, 0);
        StorySkillsObj.transform.localPosition = new Vector3(0, -100.0f, 0);
        StoryRoutineObj.transform.localPosition = new Vector3(0, -150.0f, 0);
        GameObject.Find("StoryAllScrollBar").GetComponent<UIScrollBar>().value = 0;

        _StorySkillsGrid.GetComponent<UIGrid>().Reposition();
        _StorySkillsGrid.GetComponent<UIGrid>().enabled = true;


        Operation = EnumOperation.Common;

        EnumOperationSelect = string.Empty;
    }

    //剧情日常任务一级返回
    public void StoryRoutineLift()
    {
        // Same close-down for the daily list. Only StoryRoutineSpriteUpDown is rotated back, and
        // the headers are reset to their defaults.
        GameObject _StoryRoutine = GameObject.Find("StoryRoutineGrid");

        for (int i = 0; i < _StoryRoutine.transform.childCount; i++)
        {
            Destroy(_StoryRoutine.transform.GetChild(i).gameObject);
        }

        GameObject StoryMasterObj = GameObject.Find("StoryMaster");
        GameObject StorySkillsObj = GameObject.Find("StorySkills");
        GameObject StoryRoutineObj = GameObject.Find("StoryRoutine");

        GameObject.Find("StoryRoutineSpriteUpDown").transform.localRotation = new Quaternion(0, 0, 0, 0);
        StoryMasterObj.transform.localPosition = new Vector3(0, -50.0f, 0);
        StorySkillsObj.transform.localPosition = new Vector3(0, -100.0f, 0);
        StoryRoutineObj.transform.localPosition = new Vector3(0, -150.0f, 0);

        GameObject.Find("StoryAllScrollBar").GetComponent<UIScrollBar>().value = 0;

        _StoryRoutine.GetComponent<UIGrid>().Reposition();
        _StoryRoutine.GetComponent<UIGrid>().enabled = true;

        Operation = EnumOperation.Common;

        EnumOperationSelect = string.Empty;
    }
}
