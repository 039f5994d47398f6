/*
 * Persistent task controller, also reachable through the static Instance. A once-a-second listener
 * runs the task sweeps, and Update tracks total game time and saves achievement data periodically.
 * The mini-map key opens the task page in two steps: Update checks the guards, clears the task
 * grids and sets Creat, then LateUpdate in the same frame shows and configures the page and stops
 * the game. OpenSaveGame separately jumps straight to the save-game page.
 */
using Assets.Scripts.Model;
using Lemon;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class TaskCtr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static TaskCtr Instance { get; set; }

    /// <summary>
    /// Set by Update on an accepted mini-map key press and consumed once by LateUpdate.
    /// </summary>
    private bool Creat = false;
    /// <summary>
    /// Incremented once per unblocked listener tick, so it counts roughly the seconds the listener
    /// has run.
    /// </summary>
    public float PlayerKillWithTime = 0;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        // Starts immediately and repeats every second.
        InvokeRepeating("TaskListener", 0, 1);
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs before the IsStop check, so game time keeps counting while the game is stopped.
        SingletonBase<StatusManager>.Instance.GStatus.GameTimeLength += Time.deltaTime;
        SingletonBase<AchievementManager>.Instance.AchievementData.TotalGameTime += Time.deltaTime;

        // Every 18000 frames, about five minutes at 60 frames per second.
        if (Time.frameCount%18000 == 0)
        {
            SingletonBase<AchievementManager>.Instance.Save();
        }

        if (LGame.IsStop)
        {
            return;
        }

        if (InputManager.HaveInput(InputCode.MiniMap, KeyPressType.Down))
        {
            if (LGame.IsPaused)
            {
                return;
            }
            // The page does not open during a drama, while a command line or the DLC start tip is
            // up, or while the player is in a skill.
            if (LGame.InDrama || CommandLineCtr._CommandLineCtr != null || UIGlobCtr.Instance.DLCStartTipObj.activeInHierarchy)
            {
                return;
            }
            var player = LPlayerStatus.GetCurrentPlayer();

            if (player.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_InSkill == true)
            {
                return;
            }

            var canvasObj = GameObject.Find("UI Root");
            var noice = canvasObj.transform.GetChild(0).gameObject;
            noice.SetActive(false);
            var uiObj = canvasObj.GetComponent<UIGlobCtr>().ui;

            if (uiObj.activeInHierarchy)
            {
                return;
            }

            var TaskALLGrid = uiObj.GetComponent<NewUICtr>().TaskALLGrid;

            // Destroy defers removal, so childCount stays the same during the loop and every child
            // is visited.
            for (int R = 0; R < TaskALLGrid.transform.childCount; R++)
            {
                GameObject go = TaskALLGrid.transform.GetChild(R).gameObject;
                Destroy(go);
            }

            var TaskUnderwayGrid = uiObj.GetComponent<NewUICtr>().TaskUnderwayGrid;
            for (int R = 0; R < TaskUnderwayGrid.transform.childCount; R++)
            {
                GameObject go = TaskUnderwayGrid.transform.GetChild(R).gameObject;
                Destroy(go);
            }

            uiObj.GetComponent<NewUICtr>().tebbool = true;

            if (uiObj.activeInHierarchy)
            {
                return;
            }
            MiniMapCtr.Close();
            Creat = true;
        }

    }

    private void LateUpdate()
    {
        if (LGame.IsStop)
        {
            return;
        }

        if (!Creat)
        {
            return;
        }
        Creat = false;
        var canvasObj = GameObject.Find("UI Root");
        var ui = canvasObj.GetComponent<UIGlobCtr>().ui;
        ui.SetActive(true);

        var newUICtr = ui.GetComponent<NewUICtr>();

        newUICtr.Operation = NewUICtr.EnumOperation.Common;
        // Clears the toggle of the previously selected entry, found by matching SelectID to an
        // EMainInterface record and looking up a GameObject by its Name.
        EMainInterface selectedEntry = LBase.ListAll<EMainInterface>().FirstOrDefault(c => c.ID == newUICtr.SelectID);
        var obj = GameObject.Find(selectedEntry.Name);
        if (obj != null && obj.GetComponent<UIToggle>() != null)
        {
            obj.GetComponent<UIToggle>().value = false;
        }

        newUICtr.Select = "UITask";
        // The task page uses ID 4, and its tab is the sixth child (index 5) of ChoiseOneGrid.
        newUICtr.SelectID = 4;
        newUICtr.FatherID = "4";
        newUICtr.PlayUISoundClip("open-ui", 0, "SoundClips/UISoundClips/");
        newUICtr.ChoiseOneGrid.transform.GetChild(5).gameObject.GetComponent<UIToggle>().value = true;
        newUICtr.MiniMapWindow.SetActive(true);
        newUICtr.TaskPandectUI.SetActive(true);
        newUICtr.TaskDetailsUI.SetActive(true);
        newUICtr.showTaskBool = true;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.GetComponent<PlayerController>().enabled = false;

        var minimap = newUICtr.MiniMapWindow.GetComponent<MiniMapCtr>();
        // Only a newly added MiniMapCtr is marked as in-menu; an existing one is left as it is.
        if (minimap == null)
        {
            minimap = newUICtr.MiniMapWindow.AddComponent<MiniMapCtr>();
            minimap.IsInMenu = true;
        }
        canvasObj.GetComponent<UIGlobCtr>().manimapbool = true;
        LGame.Stop();
    }

    private void TaskListener()
    {
        if (LGame.IsStop)
        {
            return;
        }

        if (LMapStatus.InGateChange)
        {
            return;
        }

        PlayerKillWithTime++;
        TaskContext context = new TaskContext();
        // The sweeps share one context and run in this order: failures, then receiving, then
        // execution checks for four task types.
        LPlayerTaskStatus.TaskFailureSweep(context);
        LPlayerTaskStatus.TaskReceiveSweep(context);
        LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.FinishTask);
        LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.GetProps);
        LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.ArriveAtAPlace);
        LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.PlayerNotHurtWithTime);
        // Added only before the last sweep, so just the kill-with-time clear sweep can read this
        // controller from the context.
        context.SetParamsValue("TaskCtr", this);
        LPlayerTaskStatus.TaskExcuteClearSweep(context, TaskExcuteType.PlayerKillWithTimeAndNum);
    }

    public void ShowReward()
    {

    }

    /// <summary>
    /// 打开游戏进度
    /// </summary>
    public static void OpenSaveGame()
    {
        // Fades in from the black overlay, ends any drama, and resumes with globCtr.pl before
        // destroying it. It then shows the save-game page and stops the game.
        GameObject canvasObj = GameObject.Find("UI Root");
        // Hides the first child of UI Root, as the mini-map path does.
        canvasObj.transform.GetChild(0).gameObject.SetActive(false);
        UIGlobCtr globCtr = canvasObj.GetComponent<UIGlobCtr>();
        globCtr.BalckPic.SetActive(true);
        globCtr.BalckPic.GetComponent<TweenAlpha>().ResetToBeginning();
        globCtr.BalckPic.GetComponent<UIPanel>().alpha = 1;
        globCtr.BalckPic.GetComponent<TweenAlpha>().enabled = true;
        globCtr.TimeDelayBool = true;
        LGame.SetDrama(false);
        LGame.Resume(globCtr.pl);
        Destroy(globCtr.pl);
        globCtr.pl = null;
        globCtr.manimapbool = true;
        GameObject ui = canvasObj.GetComponent<UIGlobCtr>().ui;
        NewUICtr newUICtr = ui.GetComponent<NewUICtr>();

        newUICtr.Select = "SavaGame";
        newUICtr.SelectID = 79;
        newUICtr.FatherID = "78";
        newUICtr.Operation = NewUICtr.EnumOperation.SaveGameGrid;
        ui.SetActive(true);
        // Clears every first-row tab, then selects the first tab of ChoiseThreeGrid to show the
        // save-game view.
        for (int i = 0; i < newUICtr.ChoiseOneGrid.transform.childCount; i++)
        {
            var tab = newUICtr.ChoiseOneGrid.transform.GetChild(i).gameObject;
            tab.GetComponent<UIToggle>().value = false;
        }
        newUICtr.ChoiseThreeGrid.SetActive(true);
        newUICtr.ChoiseThreeGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        newUICtr.SaveLoadUI.SetActive(false);
        newUICtr.PropAttributeNumberUI.SetActive(false);
        newUICtr.EqumentFilterUI.SetActive(false);
        newUICtr.SaveGameUI.SetActive(true);
        // Restores the save list's scroll position from barvalue.
        newUICtr.SaveGameUI.transform.GetChild(0).GetComponent<UIScrollBar>().value = newUICtr.barvalue;
        MiniMapCtr.Close();
        LGame.Stop();
        LPlayerStatus.GetCurrentPlayer().GetComponent<PlayerController>().enabled = false;
    }

}
