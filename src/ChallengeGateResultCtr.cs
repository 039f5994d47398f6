/*
 * Drives the end-of-challenge result panel: Show pauses the game, opens the panel with the retry
 * toggle selected and, on failure, changes the title label. Update lets Left or Right flip between
 * the two toggles (children 2 and 3), and Enter runs the chosen action. Retry clears the gate's
 * tasks, heals the player and warps them back to the spawn point, then issues the same tasks
 * again. Leave heals the player and raises the exit event. Both end in Close, which resumes the
 * game and hides the panel.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Lemon;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeGateResultCtr : MonoBehaviour {
    // 单例
    public static ChallengeGateResultCtr Instance { get; set; }

    /// <summary>
    /// 创建实例
    /// </summary>
    void Awake()
    {
        Instance = this;
        // The panel starts hidden and stays so until Show activates it; Instance remains set while
        // hidden.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            // 切换选项
            if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down) || InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
            {
                // There are only two toggles, so any Left or Right press swaps which one is on,
                // e.g. retry on becomes leave on.
                UIToggle toggelRetry = gameObject.transform.GetChild(2).gameObject.GetComponent<UIToggle>();
                UIToggle toggelLeave = gameObject.transform.GetChild(3).gameObject.GetComponent<UIToggle>();

                if (toggelRetry.value)
                {
                    toggelRetry.value = false;
                    toggelLeave.value = true;
                }
                else
                {
                    toggelRetry.value = true;
                    toggelLeave.value = false;
                }
            }

            // 确认选项
            if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
            {
                UIToggle toggelRetry = gameObject.transform.GetChild(2).gameObject.GetComponent<UIToggle>();
                UIToggle toggelLeave = gameObject.transform.GetChild(3).gameObject.GetComponent<UIToggle>();

                if (toggelRetry.value)
                {
                    OnBtnRetry();
                }
                else
                {
                    OnBtnLeave();
                }
            }
        }
    }

    /// <summary>
    /// 显示结果
    /// </summary>
    public void Show(bool isSucceed)
    {
        LGame.Pause(gameObject, false, true);

        gameObject.SetActive(true);
        gameObject.transform.GetChild(2).GetComponent<UIToggle>().value = true;
        if (!isSucceed)
        {
            gameObject.transform.GetChild(1).GetComponent<UILabel>().text = "挑战失败";
        }
    }

    /// <summary>
    /// 隐藏结果
    /// </summary>
    public void Close()
    {
        LGame.Resume(gameObject, false, false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 再试一次
    /// </summary>
    public void OnBtnRetry()
    {
        //清除跳转图文面板的任务的数据
        TextTaskTrack.Instance.TaskID = string.Empty;
        TextTaskTrack.Instance.UnMainTaskID = string.Empty;

        // 继续挑战,清空任务列表
        IMRole roleInfo = LPlayerStatus.GetCurrentPlayerStatus();
        // EnterChallengeGateTasks is a '|'-separated list of task template IDs, e.g. "101|102",
        // and each part must parse as an int or int.Parse throws. Matching tasks are removed so
        // the ReceiveTasks event below can add them afresh. IDs with no matching task are skipped.
        string[] taskIds = LGame.EnterChallengeGateTasks.Split('|');
        foreach (string taskId in taskIds)
        {
            IMRoleTask task = roleInfo.TaskList.FirstOrDefault<IMRoleTask>(t => t.TaskTemplateID == int.Parse(taskId));
            if (task == null)
            {
                continue;
            }

            roleInfo.TaskList.Remove(task);
        }

        // 继续挑战，满血
        roleInfo.CurHP = roleInfo.FightAttribute.LifeLimit;
        
        // 传送回出生点
        PlayerBorn playerBorn = FindObjectOfType<PlayerBorn>();
        // Restarts the current gate at the PlayerBorn object's position, so a PlayerBorn must
        // exist in the scene.
        LMapStatus.WarpGateStart(LMapStatus.GetCurrentGate().ID, playerBorn.gameObject.transform.position, false, true);

        //添加任务
        OneEvent e = new OneEvent();
        e.Name = GameEventType.ReceiveTasks;
        // The same task string that was used for removal above is passed back, so the player
        // receives the identical task set again.
        e.Params.Add(LGame.EnterChallengeGateTasks);
        EventManager.ExcuteEvent(e);

        Close();
    }

    /// <summary>
    /// 离开副本
    /// </summary>
    public void OnBtnLeave()
    {
        //清除跳转图文面板的任务的数据
        TextTaskTrack.Instance.TaskID = string.Empty;
        TextTaskTrack.Instance.UnMainTaskID = string.Empty;

        IMRole roleInfo = LPlayerStatus.GetCurrentPlayerStatus();
        // 离开挑战离开，满血
        roleInfo.CurHP = roleInfo.FightAttribute.LifeLimit;
        
        OneEvent e = new OneEvent();
        e.Name = GameEventType.ExitChallengeGate;
        EventManager.ExcuteEvent(e);

        Close();
    }
}
