/*
 * Moves a controller-style selection cursor through the main menu tabs and their list grids by
 * switching UIToggle values on and off, and keeps several scroll bars in step with the cursor.
 * CommonRight and CommonLift follow the Right and Lift links stored in EMainInterface records from
 * one tab to the next, and update the shared fields Select, SelectID, FatherID and SameSelect.
 * EnumDown and EnumUp move the highlighted entry inside a named grid, wrapping at either end, and
 * nudge a scroll bar by rules that depend on the grid. LoadUp and LoadDown do the same for save
 * and load lists, storing the new index in PointNum and the bar position in barvalue. The task
 * helpers switch Operation into or out of the task list modes. Every grid method expects exactly
 * one child whose toggle is on; when no child is on, nothing in the grid changes.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Lemon;
using Newtonsoft.Json;
using System;

using DG.Tweening;
using XInputDotNetPure;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public partial class NewUICtr : MonoBehaviour
{
    /// <summary>
    /// Looks up the EMainInterface record for ID and applies side effects for some tabs before
    /// moving. UIRole resets SameSelect. UISavaLoad opens the save and load UI instead of moving.
    /// UITask enters the underway task grid if it has entries, otherwise the all-tasks grid, and
    /// then still goes on to the Right move. If no record matches ID, data is null and reading
    /// data.Name throws.
    /// </summary>
    public void CommonRight(Int32 ID)
    {
        EMainInterface data = EMainInterface.FirstOrDefault(c => c.ID == ID);
        String nowname = data.Name;
        if(nowname == "UIRole")
        {
            SameSelect = "UIEqment";
        }
        if(nowname == "UISavaLoad")
        {
            SaveLoadUIEnter();
            return;   
        }
        if(nowname == "UITask")
        {
            GameObject UnderwayGrid = GameObject.Find("TaskUnderwayGrid");
            GameObject ALLGrid = GameObject.Find("TaskALLGrid");
            if(UnderwayGrid.transform.childCount != 0)
            {
                TaskUnderEnterFunction(0);
            }
            else if(ALLGrid.transform.childCount != 0)
            {
                TaskUnderEnterFunction(1);
            }
        }
        // Right holds the neighbour's ID as text, and int.Parse throws on anything non-numeric. An
        // empty Right means there is no tab to the right, and the method ends without moving.
        if(data.Right != String.Empty)
        {
            SelectID = int.Parse(data.Right);
            EMainInterface nextData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
            String nextname = nextData.Name;
            // SelectID has already been replaced at this point. If either tab object is missing
            // from the scene, the method logs and returns, leaving Select and FatherID at their
            // old values.
            GameObject nowTag = GameObject.Find(nowname);
            if(nowTag == null)
            {
                Debug.Log("Mmove Right nowname:" + nowname);
                return;   
            }
            GameObject nextTag = GameObject.Find(nextname);
            if(nextTag == null)
            {
                Debug.Log("Mmove Right nextname:" + nextname);
                return;   
            }
            // Turns the old tab's toggle off before turning the new one on, so that exactly one
            // tab is highlighted.
            nowTag.GetComponent<UIToggle>().value = false;
            nextTag.GetComponent<UIToggle>().value = true;
            Select = nextname;
            FatherID = nextData.FatherID;
            // Takes the third child (index 2) of the new tab's grandparent and, through the true
            // argument, reaches every UIInput below it, including inactive ones. Each one is
            // deselected, disabled and untoggled so that no text input keeps focus after the tab
            // change.
            UIInput[] ChoiseThreeInputList = nextTag.transform.parent.parent.GetChild(2).GetComponentsInChildren<UIInput>(true);
            foreach(UIInput TTUI in ChoiseThreeInputList)
            {
                TTUI.isSelected = false;
                TTUI.enabled = false;
                TTUI.GetComponent<UIToggle>().value = false;
            }
            return;   
        }
    }
    
    /// <summary>
    /// Chooses one of three paths. In group "8" it follows the Lift link. In the intensive-skills
    /// special case it follows Lift and refreshes FatherID. Otherwise it follows Lift when allowed,
    /// or falls back to fixed targets. The first two paths return at once and never reach the save
    /// and load check at the end.
    /// </summary>
    public void CommonLift(Int32 ID)
    {
        // In group "7" this resets SameSelect to UIEqment before moving, unless the
        // intensive-skills mode is active.
        if(FatherID == "7" && SameSelect != "UIIntensiveSkills")
        {
            SameSelect = "UIEqment";
        }
        // FatherID is not updated on this path, so the cursor is still treated as being in group
        // "8" after the move. Lift is parsed without an empty check.
        if(FatherID == "8")
        {
            EMainInterface data = EMainInterface.FirstOrDefault(c => c.ID == ID);
            String nowname = data.Name;
            // data and liftData are the same record, found by two identical lookups.
            EMainInterface liftData = EMainInterface.FirstOrDefault(c => c.ID == ID);
            SelectID = int.Parse(liftData.Lift);
            EMainInterface nextData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
            String nextname = nextData.Name;
            GameObject nowTag = GameObject.Find(nowname);
            GameObject nextTag = GameObject.Find(nextname);
            nowTag.GetComponent<UIToggle>().value = false;
            nextTag.GetComponent<UIToggle>().value = true;
            Select = nextname;
            return;   
        }
        // Covers UIIntensiveSkills at SelectID 9 in group "2" while SameSelect is also
        // UIIntensiveSkills. The generic branch below refuses to move in that mode, so the Lift
        // link is followed here instead, and FatherID is taken from the destination record.
        if(Select == "UIIntensiveSkills" && SelectID == 9 &&FatherID == "2" && SameSelect == "UIIntensiveSkills")
        {
            EMainInterface data = EMainInterface.FirstOrDefault(c => c.ID == ID);
            String nowname = data.Name;
            EMainInterface liftData = EMainInterface.FirstOrDefault(c => c.ID == ID);
            SelectID = int.Parse(liftData.Lift);
            EMainInterface nextData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
            String nextname = nextData.Name;
            GameObject nowTag = GameObject.Find(nowname);
            GameObject nextTag = GameObject.Find(nextname);
            nowTag.GetComponent<UIToggle>().value = false;
            nextTag.GetComponent<UIToggle>().value = true;
            Select = nextname;
            EMainInterface fatherData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
            FatherID = fatherData.FatherID;
            return;   
        }
        else
        {
            EMainInterface data = EMainInterface.FirstOrDefault(c => c.ID == ID);
            String nowname = data.Name;
            EMainInterface liftData = EMainInterface.FirstOrDefault(c => c.ID == ID);
            // The generic move needs a non-empty Lift and must not be in intensive-skills mode.
            // FatherID is reloaded from the destination so that later calls branch on the new
            // group.
            if(liftData.Lift != String.Empty && SameSelect != "UIIntensiveSkills")
            {
                SelectID = int.Parse(liftData.Lift);
                EMainInterface nextData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
                String nextname = nextData.Name;
                GameObject nowTag = GameObject.Find(nowname);
                GameObject nextTag = GameObject.Find(nextname);
                nowTag.GetComponent<UIToggle>().value = false;
                nextTag.GetComponent<UIToggle>().value = true;
                Select = nextname;
                EMainInterface fatherData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
                FatherID = fatherData.FatherID;
            }
            else if(Select == "UICombatSkills" && SameSelect == "UIIntensiveSkills")
            {
                EMainInterface combatSkillsData = EMainInterface.FirstOrDefault(c => c.ID == ID);
                SelectID = int.Parse(combatSkillsData.Lift);
                EMainInterface nextData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
                String nextname = nextData.Name;
                GameObject nowTag = GameObject.Find(nowname);
                GameObject nextTag = GameObject.Find(nextname);
                nowTag.GetComponent<UIToggle>().value = false;
                nextTag.GetComponent<UIToggle>().value = true;
                Select = nextname;
                EMainInterface fatherData = EMainInterface.FirstOrDefault(c => c.ID == SelectID);
                FatherID = fatherData.FatherID;
            }
            else if(Select == "EqumentUIPassiveSkills")
            {
                EqumentUI.transform.GetChild(2).GetComponent<UIToggle>().value = false;
                UIEqment.GetComponent<UIToggle>().value = true;
                Select = "UIEqment";
                SelectID = 7;
                FatherID = "2";
            }
            else if(Select == "UICombatSkills")
            {
                return;   
            }
            else
            {
                GameObject nowTag = GameObject.Find(Select);
                GameObject nextTag = GameObject.Find("UITask");
                nowTag.GetComponent<UIToggle>().value = false;
                nextTag.GetComponent<UIToggle>().value = true;
                Select = "UITask";
                SelectID = 4;
                FatherID = "4";
            }
        }
        // Only the last group of branches reaches this check. When the move lands on UISavaLoad,
        // the three-choice grid is hidden.
        if(Select == "UISavaLoad")
        {
            ChoiseThreeGrid.SetActive(false);   
        }
        return;
    }
    
    /// <summary>
    /// If SkillDetailedGrid has any entries, this switches Operation to that grid's mode and
    /// highlights its first entry. With an empty grid, nothing changes.
    /// </summary>
    public void CommonEnterFunction()
    {
        GameObject SkillDetailedGrid = GameObject.Find("SkillDetailedGrid");
        if(SkillDetailedGrid.transform.childCount != 0)
        {
            Operation = EnumOperation.SkillDetailedGrid;
            SkillDetailedGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        }
    }
    
    /// <summary>
    /// Finds the first child whose toggle is on, turns it off and turns on the next child, wrapping
    /// from the last child to the first. EnumOperationSelect records the new entry's name. When
    /// ScrollBarName is given, a wrap sends the bar to 0, and any other step may move the bar by a
    /// rule chosen by GridName.
    /// </summary>
    public void EnumDown(String GridName, String ScrollBarName = null)
    {
        GameObject grid = GameObject.Find(GridName);
        // The browse sound plays on every call, even when no child is toggled and nothing moves.
        PlayUISoundClip("browse-menu", 0f,"SoundClips/UISoundClips/");
        if(ScrollBarName != null)
        {
            
            UIScrollBar scrollbar = GameObject.Find(ScrollBarName).GetComponent<UIScrollBar>();            
            
            for(Int32 i = 0;i < grid.transform.childCount;i++)
            {
                GameObject entry = grid.transform.GetChild(i).gameObject;
                if(entry.GetComponent<UIToggle>().value == true)
                {
                    entry.GetComponent<UIToggle>().value = false;
                    // Wrap example: with 5 children and index 4 on, index 0 becomes the selected
                    // entry and the bar returns to 0, the top.
                    if(i == grid.transform.childCount - 1)
                    {
                        grid.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = grid.transform.GetChild(0).gameObject.gameObject.name;
                        scrollbar.value = 0f;
                    }
                    else
                    {
                        grid.transform.GetChild(i + 1).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = grid.transform.GetChild(i + 1).gameObject.name;
                        // The step size counts the entries of both task grids together. The bar
                        // moves by two steps only when the new entry lies below the marker object
                        // at child 5 of TaskPandectUI. Example: 3 underway plus 7 other tasks
                        // gives an interval of 0.1, so the bar moves 0.2.
                        if(GridName == "TaskUnderwayGrid")
                        {
                            GameObject bottom = TaskPandectUI.transform.GetChild(5).gameObject;
                            GameObject ALLGrid = GameObject.Find("TaskALLGrid");
                            Single interval = 1f / (grid.transform.childCount + ALLGrid.transform.childCount);
                            if(grid.transform.GetChild(i+1).position.y < bottom.transform.position.y)
                            {
                                scrollbar.value = scrollbar.value + interval * 2f;
                            }
                        }
                        else if(GridName == "TaskALLGrid")
                        {
                            GameObject bottom = TaskPandectUI.transform.GetChild(5).gameObject;
                            GameObject UnderwayGrid = GameObject.Find("TaskUnderwayGrid");
                            Single interval = 1f / (grid.transform.childCount + UnderwayGrid.transform.childCount);
                            if(grid.transform.GetChild(i+1).position.y < bottom.transform.position.y)
                            {
                                scrollbar.value = scrollbar.value + interval * 2f;
                            }
                        }
                        else if(GridName == "EqumentFilterGrid")
                        {
                            // The filter grid scrolls only once it has more than 14 entries and
                            // the new entry falls below the marker at child 9. Each step is
                            // 1/(count−15); for example, 20 entries gives 0.2.
                            GameObject bottom = EqumentFilterUI.transform.GetChild(9).gameObject;
                            if(grid.transform.GetChild(i+1).position.y < bottom.transform.position.y && grid.transform.childCount > 14)
                            {
                                Single interval = 1f / (grid.transform.childCount - 15);
                                scrollbar.value = scrollbar.value + interval;
                            }
                        }
                        else if(GridName == "PropGrid" || GridName == "MatPropGrid" || GridName == "OthPropGrid" || GridName == "EquPropGrid" || GridName == "BookPropGrid")
                        {
                            // The property grids follow the same more-than-14 rule, using PropUI
                            // child 9 as the bottom marker.
                            GameObject bottom = PropUI.transform.GetChild(9).gameObject;
                            if(grid.transform.GetChild(i+1).position.y < bottom.transform.position.y && grid.transform.childCount > 14)
                            {
                                Single interval = 1f / (grid.transform.childCount - 15);
                                scrollbar.value = scrollbar.value + interval;
                            }
                        }
                        else if(GridName == "SkillsOptionGrid")
                        {
                            // The skills grid scrolls only with more than 11 entries, measured
                            // against a marker nested three levels deep. Each step is
                            // 1/(count−11); for example, 16 entries gives 0.2.
                            GameObject bottom = SkillsGriddingUI.transform.GetChild(1).GetChild(1).GetChild(3).gameObject;
                            if(grid.transform.GetChild(i+1).position.y < bottom.transform.position.y && grid.transform.childCount > 11)
                            {
                                Single interval = 1f / (grid.transform.childCount - 11f);
                                scrollbar.value = scrollbar.value + interval;
                            }
                        }
                        else
                        {
                            // Any other grid scrolls only while barSize is 0.89 or less. The step
                            // is 1/(count−1), so moving through every entry takes the bar from 0
                            // to 1. For example, 6 entries gives 0.2 per step.
                            if(scrollbar.barSize <= 0.89f)
                            {
                                Single interval = 1f / (grid.transform.childCount - 1f);
                                scrollbar.value = scrollbar.value + interval;
                            }
                        }
                    }
                    // Stops after the first entry that was on. Without this stop, the loop would
                    // reach the entry it just turned on and move again.
                    break;
                }
            }
        }
        else
        {
            // Without a scroll bar, the move uses the same wrap-around rule with no scrolling.
            for(Int32 j = 0;j < grid.transform.childCount;j++)
            {
                GameObject entry = grid.transform.GetChild(j).gameObject;
                if(entry.GetComponent<UIToggle>().value == true)
                {
                    entry.GetComponent<UIToggle>().value = false;
                    if(j == grid.transform.childCount - 1)
                    {
                        grid.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = grid.transform.GetChild(0).gameObject.gameObject.name;
                    }
                    else
                    {
                        grid.transform.GetChild(j + 1).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = grid.transform.GetChild(j + 1).gameObject.name;
                    }
                    break;
                }
            }
        }
        return;
    }
    
    /// <summary>
    /// Mirrors EnumDown: it turns on the previous child and wraps from the first child to the last.
    /// Scrolling upward is measured against top marker objects, such as TaskPandectUI child 4 and
    /// PropUI or EqumentFilterUI child 8, and the new entry must lie above them.
    /// </summary>
    public void EnumUp(String GridName, String ScrollBarName = null)
    {
        GameObject grid = GameObject.Find(GridName);
        PlayUISoundClip("browse-menu", 0f,"SoundClips/UISoundClips/");
        if(ScrollBarName != null)
        {
            
            UIScrollBar scrollbar = GameObject.Find(ScrollBarName).GetComponent<UIScrollBar>();            
            
            for(Int32 i = 0;i < grid.transform.childCount;i++)
            {
                GameObject entry = grid.transform.GetChild(i).gameObject;
                if(entry.GetComponent<UIToggle>().value == true)
                {
                    entry.GetComponent<UIToggle>().value = false;
                    if(i > 0)
                    {
                        grid.transform.GetChild(i - 1).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = grid.transform.GetChild(i - 1).gameObject.name;
                        if(GridName == "TaskUnderwayGrid")
                        {
                            GameObject top = TaskPandectUI.transform.GetChild(4).gameObject;
                            GameObject ALLGrid = GameObject.Find("TaskALLGrid");
                            Single interval = 1f / (grid.transform.childCount + ALLGrid.transform.childCount);
                            // Same combined-count step as in EnumDown, but subtracted. Example: 4
                            // plus 6 task entries gives a 0.1 interval, so the bar moves up by
                            // 0.2.
                            if(grid.transform.GetChild(i - 1).position.y > top.transform.position.y)
                            {
                                scrollbar.value = scrollbar.value - interval * 2f;
                            }
                        }
                        else if(GridName == "TaskALLGrid")
                        {
                            GameObject top = TaskPandectUI.transform.GetChild(4).gameObject;
                            GameObject UnderwayGrid = GameObject.Find("TaskUnderwayGrid");
                            Single interval = 1f / (grid.transform.childCount + UnderwayGrid.transform.childCount);
                            if(grid.transform.GetChild(i - 1).position.y > top.transform.position.y)
                            {
                                scrollbar.value = scrollbar.value - interval * 2f;
                            }
                        }
                        else if(GridName == "PropGrid" || GridName == "MatPropGrid" || GridName == "OthPropGrid" || GridName == "EquPropGrid" || GridName == "BookPropGrid")
                        {
                            GameObject top = PropUI.transform.GetChild(8).gameObject;
                            if(grid.transform.GetChild(i - 1).position.y > top.transform.position.y && grid.transform.childCount > 14)
                            {
                                Single interval = 1f / (grid.transform.childCount - 15f);
                                scrollbar.value = scrollbar.value - interval;
                            }
                        }
                        else if(GridName == "EqumentFilterGrid")
                        {
                            GameObject top = EqumentFilterUI.transform.GetChild(8).gameObject;
                            if(grid.transform.GetChild(i - 1).position.y > top.transform.position.y && grid.transform.childCount > 14)
                            {
                                Single interval = 1f / (grid.transform.childCount - 15);
                                scrollbar.value = scrollbar.value - interval;
                            }
                        }
                        else if(GridName == "SkillsOptionGrid")
                        {
                            GameObject top = SkillsGriddingUI.transform.GetChild(1).GetChild(1).GetChild(2).gameObject;
                            if(grid.transform.GetChild(i - 1).position.y > top.transform.position.y && grid.transform.childCount > 11)
                            {
                                Single interval = 1f / (grid.transform.childCount - 11);
                                scrollbar.value = scrollbar.value - interval;
                            }
                        }
                        else
                        {
                            if(scrollbar.barSize <= 0.89f)
                            {
                                Single interval = 1f / (grid.transform.childCount - 1f);
                                scrollbar.value = scrollbar.value - interval;
                            }
                        }
                    }
                    else if(i == 0)
                    {
                        if(GridName == "TaskUnderwayGrid")
                        {
                            grid = GameObject.Find("TaskALLGrid");
                            GameObject bottom = TaskPandectUI.transform.GetChild(5).gameObject;
                            if(grid.transform.childCount - 1 >= 0)
                            {
                                grid.transform.GetChild(grid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;
                                EnumOperationSelect = grid.transform.GetChild(grid.transform.childCount - 1).gameObject.name;
                                if(grid.transform.GetChild(grid.transform.childCount - 1).position.y < bottom.transform.position.y)
                                {
                                    scrollbar.value = 1f;
                                }
                                Operation= EnumOperation.TaskALL;
                            }
                            else
                            {
                                entry.GetComponent<UIToggle>().value = true;
                            }
                            // Returns early so that the wrap below cannot also select the last
                            // underway entry.
                            return;
                        }
                        else if(GridName == "PropGrid" || GridName == "MatPropGrid" || GridName == "OthPropGrid" || GridName == "EquPropGrid" || GridName == "BookPropGrid" || GridName == "FashionPropGrid")
                        {
                            // The bar jumps to 1, the bottom, only when the grid is long enough to
                            // scroll under the same thresholds used for stepping.
                            if(grid.transform.childCount > 14)
                                scrollbar.value = 1f;
                        }
                        else if(GridName == "EqumentFilterGrid")
                        {
                            if(grid.transform.childCount > 14)
                                scrollbar.value = 1f;
                        }
                        else if(GridName == "SkillsOptionGrid")
                        {
                            if(grid.transform.childCount > 11)
                                scrollbar.value = 1f;
                        }
                        else
                        {
                            scrollbar.value = 1f;
                        }
                        // For every grid except the underway tasks, the last child of the same
                        // grid becomes the selection.
                        grid.transform.GetChild(grid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = grid.transform.GetChild(grid.transform.childCount - 1).gameObject.name;
                    }
                    break;
                }
            }
        }
        else
        {
            // Without a scroll bar, the move wraps from the first entry to the last with no
            // scrolling.
            for(Int32 j = 0;j < grid.transform.childCount;j++)
            {
                GameObject entry = grid.transform.GetChild(j).gameObject;
                if(entry.GetComponent<UIToggle>().value == true)
                {
                    entry.GetComponent<UIToggle>().value = false;
                    if(j > 0)
                    {
                        grid.transform.GetChild(j - 1).gameObject.GetComponent<UIToggle>().value = true;
                        EnumOperationSelect = grid.transform.GetChild(j - 1).gameObject.name;
                    }
                    else
                    {
                        if(j == 0)
                        {
                            grid.transform.GetChild(grid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;
                            EnumOperationSelect = grid.transform.GetChild(grid.transform.childCount - 1).gameObject.name;
                        }
                    }
                    break;
                }
            }
        }
        return;
    }
    
    /// <summary>
    /// Moves the selection up in a save or load list and stores the new index in PointNum. The bar
    /// moves up by a fixed 0.0626 when the new entry lies above the marker at the grandparent's
    /// child 2. Moving up from the lowest allowed index wraps to the last entry and sets the bar to
    /// 1.
    /// </summary>
    public void LoadUp(String Grid, String ScrollBar)
    {
        GameObject grid = GameObject.Find(Grid);
        GameObject scrollbar = GameObject.Find(ScrollBar);
        Single num = grid.transform.parent.parent.GetChild(2).position.y;
        UIScrollBar scroll = scrollbar.GetComponent<UIScrollBar>();
        // oldGame is the lowest index the cursor can reach. In SaveGameGrid, index 0 is skipped,
        // so moving up from index 1 wraps to the last entry.
        Int32 oldGame = 0;
        if(Grid == "SaveGameGrid")
        {
            oldGame = 1;
        }
        for(Int32 i = 0;i < grid.transform.childCount;i++)
        {
            GameObject entry = grid.transform.GetChild(i).gameObject;
            if(entry.GetComponent<UIToggle>().value == true)
            {
                entry.GetComponent<UIToggle>().value = false;
                if(i > oldGame)
                {
                    grid.transform.GetChild(i - 1).gameObject.GetComponent<UIToggle>().value = true;
                    if(grid.transform.GetChild(i - 1).position.y > num)
                    {
                        scroll.value = scroll.value - 0.0626f;
                    }
                    PointNum = i - 1;
                }
                else if(i == oldGame)
                {
                    grid.transform.GetChild(grid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;
                    scroll.value = 1f;
                    PointNum = grid.transform.childCount - 1;
                }
                // barvalue keeps the bar position after every move that found a selected entry,
                // including wraps.
                barvalue = scroll.value;
                break;
            }
        }
        return;
    }
    
    /// <summary>
    /// Mirrors LoadUp. The bar moves down by 0.0626 when the new entry lies below the marker at the
    /// grandparent's child 3. At the last entry it wraps to index 1 in SaveGameGrid and to index 0
    /// in other grids, and resets the bar to 0.
    /// </summary>
    public void LoadDown(String Grid, String ScrollBar)
    {
        GameObject grid = GameObject.Find(Grid);
        GameObject scrollbar = GameObject.Find(ScrollBar);
        Single num = grid.transform.parent.parent.GetChild(3).position.y;
        UIScrollBar scroll = scrollbar.GetComponent<UIScrollBar>();
        for(Int32 i = 0;i < grid.transform.childCount;i++)
        {
            GameObject entry = grid.transform.GetChild(i).gameObject;
            if(entry.GetComponent<UIToggle>().value == true)
            {
                entry.GetComponent<UIToggle>().value = false;
                if(i == grid.transform.childCount - 1)
                {
                    // Wrapping to index 1 keeps SaveGameGrid's index 0 out of reach, which matches
                    // the oldGame floor in LoadUp.
                    if(Grid != "SaveGameGrid")
                    {
                        PointNum = 0;
                        grid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
                    }
                    else
                    {
                        PointNum = 1;
                        grid.transform.GetChild(1).GetComponent<UIToggle>().value = true;
                    }
                    scroll.value = 0f;
                }
                else
                {
                    grid.transform.GetChild(i + 1).gameObject.GetComponent<UIToggle>().value = true;
                    if(grid.transform.GetChild(i + 1).position.y < num)
                    {
                        scroll.value = scroll.value + 0.0626f;
                    }
                    PointNum = i + 1;
                }
                barvalue = scroll.value;
                break;
            }
        }
        return;
    }
    
    /// <summary>
    /// Leaves the underway task list by returning Operation to Common, clearing EnumOperationSelect
    /// and turning off every underway entry. TaskALLGrid toggles are not touched.
    /// </summary>
    public void TaskUnderwayLift()
    {
        Operation = EnumOperation.Common;
        EnumOperationSelect = string.Empty;
        for(Int32 i = 0;i < TaskUnderwayGrid.transform.childCount;i++)
        {
            TaskUnderwayGrid.transform.GetChild(i).gameObject.GetComponent<UIToggle>().value = false;
        }
    }
    
    /// <summary>
    /// A value of 0 enters underway mode on its first entry and scrolls TaskPandectScrollBar to the
    /// top. A value of 1 enters all-tasks mode on its first entry without moving the bar. Any other
    /// value does nothing. The chosen grid must have at least one child, which CommonRight checks
    /// before calling.
    /// </summary>
    public void TaskUnderEnterFunction(Int32 i)
    {
        if(i == 0)
        {
            Operation = EnumOperation.TaskUnderway;
            GameObject UnderWay;
            UnderWay = TaskUnderwayGrid.transform.GetChild(0).gameObject;
            UnderWay.GetComponent<UIToggle>().value = true;
            EnumOperationSelect = UnderWay.gameObject.name;
            GameObject scrollbar = GameObject.Find("TaskPandectScrollBar");
            scrollbar.GetComponent<UIScrollBar>().value = 0f;
        }
        else if(i == 1)
        {
            Operation = EnumOperation.TaskALL;
            TaskALLGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            EnumOperationSelect = TaskALLGrid.transform.GetChild(0).name;
        }
    }
}
