using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    /// <summary>
    /// What a gate scene holds for quests: the player, the task controller, the four notice slots
    /// (label and fade, child 0 a background, child 1 the main/side mark), "UI Root" with its camera at
    /// child 0, the tracker "AllowPic" at child 3/0 and the achievement notices, and the pickup label.
    /// Achievements are read again from this test's own folder.
    /// </summary>
    internal static class QuestFixture
    {
        public static GameObject Player;
        public static TextTaskTrack Tracker;
        public static ItemsLableCtr Items;

        public static void Start(bool withTaskCtr = true)
        {
            TestGame.Start();
            // AchievementManager reads its file once, when first used: make it read this test's.
            TestGame.Forget<AchievementManager>();
            LGame.IsStop = false;
            LMapStatus.InGateChange = false;
            LMapStatus.IsInDlcLevel = false;
            // A new game each time (LoadPlayer clears it).
            LMapStatus.IsGameFirstOpened = true;
            Player = TestPlayer.Create();

            GameObject root = new GameObject("UI Root");
            Child(root, "Camera").AddComponent<Camera>();
            GameObject notices = Child(root, "Notices");
            Child(root, "Bars");
            Tracker = Child(Child(root, "TaskTrack"), "AllowPic").AddComponent<TextTaskTrack>();
            foreach (string name in new[] { "UIMissionsName", "UIMissionsName2", "UIMissionsName3", "UIMissionsName4" })
            {
                GameObject slot = Child(notices, name);
                slot.AddComponent<UILabel>();
                slot.AddComponent<TweenAlpha>().enabled = false;
                Child(slot, "Bg").AddComponent<UISprite>();
                Child(slot, "Mark").AddComponent<UISprite>();
            }
            // The achievement notices: slots under "AchievementLable" whose third child is the label.
            root.AddComponent<UIGlobCtr>().enabled = false;
            TestScene.AchievementNotices(root, 3);
            // Only its queue is read: the popups it would build are prefabs.
            Items = new GameObject("ItemsLable").AddComponent<ItemsLableCtr>();
            Items.enabled = false;

            if (withTaskCtr)
            {
                new GameObject("Gate_TaskCtr").AddComponent<TaskCtr>();
            }
            // One frame: the task controller starts listening, the tracker reads the player's tasks.
            TestGame.Run(TestGame.Frame);
        }

        public static IMRoleTask Task(int id)
        {
            return LPlayerStatus.GetCurrentPlayerStatus().TaskList.SingleOrDefault(t => t.TaskTemplateID == id);
        }

        /// <summary>The mark of the notice slot that shows this name with this mark, or null.</summary>
        public static UISprite Notice(string name, string mark)
        {
            return new[] { "UIMissionsName", "UIMissionsName2", "UIMissionsName3", "UIMissionsName4" }
                .Select(GameObject.Find)
                .Where(s => s.GetComponent<UILabel>().text == name)
                .Select(s => s.transform.GetChild(1).GetComponent<UISprite>())
                .FirstOrDefault(m => m.enabled && m.spriteName == mark);
        }

        public static DoorObj Door(string name, int maxStep, string tag = null, int objId = 0)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Animator>();
            DoorObj door = go.AddComponent<DoorObj>();
            door.MaxSetp = maxStep;
            door.Tag = tag;
            door.ObjId = objId;
            return door;
        }

        /// <summary>How many achievement notices show this name.</summary>
        public static int AchievementNotices(string name)
        {
            return GameObject.Find("AchievementLable").GetComponentsInChildren<UILabel>(true).Count(l => l.text == name);
        }

        public static IMAchievement Achievement(int id)
        {
            return AchievementManager.Instance.AchievementData.AchievementList.SingleOrDefault(a => a.ID == id);
        }

        public static void End()
        {
            LMapStatus.IsInDlcLevel = false;
            UnityHost.Reset();
            TestGame.Forget<AchievementManager>();
        }
    }

    public class QuestTests
    {
        [Fact]
        public void ReceivedTaskIsTrackedAdvancedByTheListenerAndHandedOverForItsReward()
        {
            QuestFixture.Start();
            try
            {
                IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
                double gold = role.Gold;

                TestScene.Event(GameEventType.ReceiveTasks, "1019001");
                IMRoleTask task = QuestFixture.Task(1019001);
                Assert.Equal(IMRoleTaskState.Progress, task.State);
                Assert.NotNull(QuestFixture.Notice("Reach the east gate", "RWMain"));
                Assert.Equal("1019001", QuestFixture.Tracker.TaskID);
                Assert.Equal(new Vector3(100, 0, 0), QuestFixture.Tracker.FindTargetPosition(true));

                // The listener checks the place every second: far from it, nothing moves.
                TestGame.Run(2f);
                Assert.Equal(IMRoleTaskState.Progress, task.State);

                QuestFixture.Player.transform.position = new Vector3(98, 0, 0);
                TestGame.Run(1f);
                Assert.Equal(IMRoleTaskState.Completed, task.State);
                Assert.Equal("100*0*0|3", task.ExcuteList.Single().TargetValue);
                // No step left to point at.
                Assert.Equal(Vector3.zero, QuestFixture.Tracker.FindTargetPosition(true));

                TestScene.Event(GameEventType.HandoverTask, "1019001");
                Assert.Equal(IMRoleTaskState.GetRewards, task.State);
                Assert.Equal(gold + 50, role.Gold);
                Assert.Contains(QuestFixture.Items.InitList.Cast<string>(), s => s.Contains("+50"));

                // Handing it over opens the next task, received by the listener's next sweep.
                TestGame.Run(1f);
                Assert.Equal(IMRoleTaskState.Progress, QuestFixture.Task(1019002).State);
                Assert.NotNull(QuestFixture.Notice("Open the old chest", "RWUnMain"));

                // The tasks are part of the save.
                StatusManager.Instance.SaveAllStatus(new IMGameTable { ID = "QuestSave" });
                StatusManager.Instance.ClearMemoryAllStatus();
                StatusManager.Instance.LoadAllStatus("QuestSave");
                List<IMRoleTask> saved = LPlayerStatus.GetCurrentPlayerStatus().TaskList;
                Assert.Equal(IMRoleTaskState.GetRewards, saved.Single(t => t.TaskTemplateID == 1019001).State);
                Assert.Equal("100*0*0|3", saved.Single(t => t.TaskTemplateID == 1019001).ExcuteList.Single().TargetValue);
                Assert.Equal(IMRoleTaskState.Progress, saved.Single(t => t.TaskTemplateID == 1019002).State);
            }
            finally
            {
                QuestFixture.End();
            }
        }

        [Fact]
        public void DoorTaskWaitsForItsConditionAndMovesOnlyWhenItsOwnDoorReachesItsStep()
        {
            QuestFixture.Start();
            try
            {
                IMRole role = LPlayerStatus.GetCurrentPlayerStatus();

                // "Open the old chest" is offered only once "Reach the east gate" is handed over.
                TestScene.Event(GameEventType.ReceiveTasks, "1019002");
                Assert.Null(QuestFixture.Task(1019002));
                TestScene.Event(GameEventType.ReceiveTasks, "1019001");
                TestScene.Event(GameEventType.FinishTask, "1019001");
                TestScene.Event(GameEventType.HandoverTask, "1019001");
                TestGame.Run(1f);
                IMRoleTask task = QuestFixture.Task(1019002);
                Assert.Equal(IMRoleTaskState.Progress, task.State);
                double gold = role.Gold;

                DoorObj otherDoor = QuestFixture.Door("EastGate", 2);
                DoorObj chest = QuestFixture.Door("OldChest", 2);
                otherDoor.Step(2);
                chest.Step(1);
                Assert.Equal(IMRoleTaskState.Progress, task.State);
                Assert.Equal(string.Empty, task.ExcuteList.Single().TargetValue);

                // Its own door at its step: completed and, handed over by itself, rewarded.
                chest.Step(2);
                Assert.Equal(IMRoleTaskState.GetRewards, task.State);
                Assert.Equal(gold + 30, role.Gold);
            }
            finally
            {
                QuestFixture.End();
            }
        }

        [Fact]
        public void SkillHitStepCountsOnlyHitsOfItsOwnSkill()
        {
            QuestFixture.Start(withTaskCtr: false);
            try
            {
                TestScene.Event(GameEventType.ReceiveTasks, "1019005");
                IMRoleTask task = QuestFixture.Task(1019005);
                CharCtr dummy = new GameObject("Dummy").AddComponent<CharCtr>();
                // What SkillEventsAct.HPChange hands the sweep when the player's skill hits.
                TaskContext Hit(int skillId)
                {
                    TaskContext context = new TaskContext();
                    context.SetParamsValue("skillid", skillId);
                    context.SetParamsValue("enemyModel", dummy.GetComponent<CharInstanceModel>());
                    context.SetParamsValue("enemyChar", dummy);
                    return context;
                }

                LPlayerTaskStatus.TaskExcuteSweep(Hit(22002), TaskExcuteType.PlayerUseSkillHit);
                Assert.Equal(IMRoleTaskState.Progress, task.State);
                LPlayerTaskStatus.TaskExcuteSweep(Hit(22001), TaskExcuteType.PlayerUseSkillHit);
                Assert.Equal(IMRoleTaskState.Completed, task.State);
            }
            finally
            {
                QuestFixture.End();
            }
        }

        [Fact]
        public void TaskFailsWhenItsTimeRunsOutIsNotTakenAgainAndARewardedTaskNeverFails()
        {
            QuestFixture.Start();
            try
            {
                IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
                double gold = role.Gold;
                TestScene.Event(GameEventType.ReceiveTasks, "1019003|1019004");
                IMRoleTask bridge = QuestFixture.Task(1019003);
                IMRoleTask report = QuestFixture.Task(1019004);
                Assert.Equal("1019003", QuestFixture.Tracker.UnMainTaskID);

                // Three sweeps are allowed; the fourth fails it and runs its failure event.
                TestGame.Run(2.5f);
                Assert.Equal(IMRoleTaskState.Progress, bridge.State);
                TestGame.Run(2f);
                Assert.Equal(IMRoleTaskState.Failure, bridge.State);
                Assert.Equal(gold - 20, role.Gold);
                Assert.NotNull(QuestFixture.Notice("Reach the bridge", "RWX"));
                Assert.Equal(string.Empty, QuestFixture.Tracker.UnMainTaskID);
                // Its follow-up waits for the bridge task to be completed, which a failed one never is.
                Assert.Equal(IMRoleTaskState.Progress, report.State);

                TestScene.Event(GameEventType.ReceiveTasks, "1019003");
                Assert.Equal(IMRoleTaskState.Failure, QuestFixture.Task(1019003).State);

                TestScene.Event(GameEventType.FinishTask, "1019004");
                Assert.Equal(IMRoleTaskState.Completed, report.State);
                TestScene.Event(GameEventType.HandoverTask, "1019004");
                TestScene.Event(GameEventType.TasksFailed, "1019004");
                Assert.Equal(IMRoleTaskState.GetRewards, report.State);
                Assert.Equal(gold - 20 + 10, role.Gold);
            }
            finally
            {
                QuestFixture.End();
            }
        }

        [Fact]
        public void EveryTaskOfTheEventIsReceivedWhenTheSceneHasNoTracker()
        {
            QuestFixture.Start();
            try
            {
                // The task panel holds no tracker: the first task still gets its banner, and the ones after it are
                // received all the same.
                Object.DestroyImmediate(QuestFixture.Tracker);
                TestScene.Event(GameEventType.ReceiveTasks, "1019003|1019004");
                Assert.NotNull(QuestFixture.Notice("Reach the bridge", "RWUnMain"));
                Assert.Equal(IMRoleTaskState.Progress, QuestFixture.Task(1019003).State);
                Assert.NotNull(QuestFixture.Task(1019004));
                Assert.Equal(IMRoleTaskState.Progress, QuestFixture.Task(1019004).State);
            }
            finally
            {
                QuestFixture.End();
            }
        }

        [Fact]
        public void OpeningChestsCountsTheAchievementOncePerChestAndSavesIt()
        {
            QuestFixture.Start(withTaskCtr: false);
            try
            {
                DoorObj first = QuestFixture.Door("ChestA", 1, "Treasure", 1019101);
                DoorObj second = QuestFixture.Door("ChestB", 1, "Treasure", 1019102);

                first.Step(1);
                IMAchievement chests = QuestFixture.Achievement(19001);
                Assert.Equal(1, chests.Value);
                Assert.False(chests.IsFinished);
                first.Step(0);
                first.Step(1);
                Assert.Equal(1, chests.Value);

                second.Step(1);
                Assert.Equal(2, chests.Value);
                Assert.True(chests.IsFinished);
                Assert.Equal(1, QuestFixture.AchievementNotices("Treasure hunter"));

                // Saved at once: a fresh manager reads it back from the file.
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs", "Achievement.prefs")));
                TestGame.Forget<AchievementManager>();
                IMAchievement saved = QuestFixture.Achievement(19001);
                Assert.True(saved.IsFinished);
                Assert.Equal("1019101|1019102", saved.StringValue);
            }
            finally
            {
                QuestFixture.End();
            }
        }

        [Fact]
        public void ReachedAchievementStaysAsItIsAndDlcLevelsCountNothing()
        {
            QuestFixture.Start(withTaskCtr: false);
            try
            {
                LMapStatus.IsInDlcLevel = true;
                new GameObject("Crate0").AddComponent<BreakObject>().ExplodeBreak();
                Assert.Null(QuestFixture.Achievement(19002));

                LMapStatus.IsInDlcLevel = false;
                for (int i = 1; i <= 3; i++)
                {
                    new GameObject("Crate" + i).AddComponent<BreakObject>().ExplodeBreak();
                }
                IMAchievement crates = QuestFixture.Achievement(19002);
                Assert.Equal(3, crates.Value);
                Assert.True(crates.IsFinished);
                Assert.Equal(1, QuestFixture.AchievementNotices("Crate breaker"));

                // Reached: a fourth crate neither counts nor announces it again.
                new GameObject("Crate4").AddComponent<BreakObject>().ExplodeBreak();
                Assert.Equal(3, crates.Value);
                Assert.Equal(1, QuestFixture.AchievementNotices("Crate breaker"));
            }
            finally
            {
                QuestFixture.End();
            }
        }
    }
}
