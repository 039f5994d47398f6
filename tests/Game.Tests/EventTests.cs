using System;
using System.Collections.Generic;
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
    /// What a gate scene holds for its events and narrative: the player, the weather rig with the gate camera, and
    /// "UI Root" with its UIPool. The UI prefabs are not written, so the screens the code instantiates from UIPool
    /// are built here under an inactive holder (as prefabs they are not in the scene), named and ordered as the
    /// code finds them. UIGlobCtr's own menus are not part of these jobs, so it is kept disabled.
    /// </summary>
    internal static class EventFixture
    {
        public static GameObject Player;
        public static ItemsLableCtr PickLabels;
        public static UIGlobCtr Glob;
        public static UIPool Pool;

        public static IMRole Role { get { return LPlayerStatus.GetCurrentPlayerStatus(); } }

        static string gateName;

        public static void Start()
        {
            TestGame.Start();
            gateName = LMapStatus.CurrentGateName;
            UnityEngine.Random.InitState(2020);
            ResetStatics();
            Player = TestPlayer.Create();
            // On the ground: the stand-in sends no trigger messages, so the landing trigger is kept from reporting
            // the player in the air.
            Player.transform.Find("LandingTrigger1").GetComponent<LandingTriggerCtr>().enabled = false;
            Player.GetComponent<CharCtr>().GetCharStateParams().m_LandingTriggerState = true;

            LWeather.LoadWeather(TestScene.WeatherRig());

            GameObject root = new GameObject("UI Root");
            Glob = root.AddComponent<UIGlobCtr>();
            Glob.enabled = false;
            Pool = root.AddComponent<UIPool>();
            // LGame.Pause switches off UI Root's first grandchild's camera; DialogCrt anchors its box to "Camera".
            GameObject uiCamera = Child(root, "Camera");
            uiCamera.AddComponent<Camera>();
            Child(uiCamera, "UICamera").AddComponent<Camera>();
            Glob.SkipTip = Child(root, "SkipTip");
            Glob.InterationTips = Child(root, "InterationTips");
            Glob.InterationTips.SetActive(false);
            Child(root, "AchievementLable");
            // The labels EventProcessor.ShowPickPropTag queues (GetGold shows "Moedas +N##"); kept as queued.
            PickLabels = new GameObject("ItemsLable").AddComponent<ItemsLableCtr>();
            PickLabels.enabled = false;

            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            Pool.PlotRoot = PlotRoot(Child(prefabs, "PlotRoot"));
            Pool.PlotRootGridAll = Child(prefabs, "PlotRootGridAll");
            Child(Child(Pool.PlotRootGridAll, "PlotRootScrollList"), "PlotRootGrid").AddComponent<UIGrid>();
            Child(Pool.PlotRootGridAll, "PlotRootScrollListScrollBar").AddComponent<UIScrollBar>();
            Pool.Content = Child(prefabs, "Content");
            Pool.Content.AddComponent<UIButton>();
            Pool.Content.AddComponent<UIKeyNavigation>();
            Child(Pool.Content, "Label").AddComponent<UILabel>();
            Child(Pool.Content, "Sprite");
            Child(Pool.Content, "Icon").AddComponent<UISprite>();
            Child(Pool.Content, "Brackets").AddComponent<UILabel>();
            Pool.DialogBox = Child(prefabs, "DialogBox");
            Pool.DialogBox.AddComponent<UIAnchor>();
            Child(Pool.DialogBox, "Head").AddComponent<UISprite>();
            Child(Pool.DialogBox, "DialogLabel").AddComponent<UILabel>();
            Pool.StorySayUI = Child(prefabs, "StorySayUI");
            Child(Pool.StorySayUI, "Back");
            GameObject front = Child(Pool.StorySayUI, "Front");
            Child(front, "Frame");
            Child(Child(front, "Bottom"), "Labels");
            Pool.StoryLabel = Child(prefabs, "StoryLabel");
            Pool.StoryLabel.AddComponent<UILabel>();
            Pool.StoryLabel.AddComponent<TweenAlpha>();
        }

        /// <summary>No current gate controller: MiniMapCtr.Open, which the end of a drama or a story calls, then does
        /// nothing (for a current gate it instantiates the minimap prefab, TestScene.MiniMapPrefab).</summary>
        public static void LeaveGate()
        {
            LMapStatus.SetCurrentStage(string.Empty);
        }

        /// <summary>Makes Depulate the current gate, loaded: its GateController has read its object lists and its map
        /// grid is laid out (as the gate's load does, GateController.ReadData and LMapStatus.CalculateMapGrid) and it
        /// reports itself loaded. Finish puts the current gate back.</summary>
        public static void EnterGate()
        {
            LMapStatus.SetCurrentStage(TestPlayer.Gate.name);
            TestScene.Call(TestPlayer.Gate, "ReadData");
            LMapStatus.CalculateMapGrid(TestPlayer.Gate);
            TestPlayer.Gate.IsSelfLoadComplated = true;
        }

        /// <summary>Leaves the game's statics these jobs set as they were found.</summary>
        public static void Finish()
        {
            LMapStatus.SetCurrentStage(gateName);
            ResetStatics();
        }

        /// <summary>The statics of LGame these jobs set (pause, stop, drama and story state), back to a fresh game's.</summary>
        static void ResetStatics()
        {
            LGame.IsStop = false;
            LGame.IsPaused = false;
            LGame.InDrama = false;
            LGame.InStory = false;
            LGame.StoryID = 0;
            LGame.CurrentTipsObj = null;
            LGame.CurrentTargetObj = null;
            CommandLineCtr._CommandLineCtr = null;
            InputManager.InTipsRange = false;
        }

        /// <summary>The dialogue panel: PlotRootCenter/MainDialog holds the line, the speaker's name and the key hints.</summary>
        static GameObject PlotRoot(GameObject plotRoot)
        {
            GameObject center = Child(plotRoot, "PlotRootCenter");
            Child(Child(center, "HeadInfo"), "HeadBar");
            Child(center, "PRTalkNamePic");
            GameObject dialog = Child(center, "MainDialog");
            dialog.AddComponent<UISprite>();
            Child(dialog, "MainDialogLabel").AddComponent<UILabel>();
            Child(dialog, "Face").AddComponent<UISprite>();
            Child(dialog, "NickName").AddComponent<UILabel>();
            Child(dialog, "KeyboardTips");
            Child(dialog, "NickNameSton");
            Child(dialog, "PadTips");
            return plotRoot;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                UnityHost.Tick(TestGame.Frame);
            }
        }
    }

    public class EventTests : IDisposable
    {
        public void Dispose()
        {
            EventFixture.Finish();
        }

        [Fact]
        public void GateEventRowsRunThroughEventManagerInIndexOrderWithTheirParameters()
        {
            EventFixture.Start();
            double gold = EventFixture.Role.Gold;

            // The rows a lock or a drama owns: GetGold 100 (IndexID 2) and GetGold -30 (IndexID 1).
            List<EGateGameEvent> rows = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.Drama, 1020020);
            EventManager.ExcuteAllEvent(rows, null);

            Assert.Equal(gold + 70, EventFixture.Role.Gold);
            Assert.Equal(new object[] { "Moedas -30##", "Moedas +100##" }, EventFixture.PickLabels.InitList.Cast<object>());
        }

        [Fact]
        public void TheInteractionKeyRunsATipsEventsWithThePlayerInRangeAndItsConditionsMet()
        {
            EventFixture.Start();
            // The tips sit in the current gate (KeyDown ends by activating its objects).
            EventFixture.EnterGate();
            GameObject terminal = new GameObject("Terminal");
            terminal.transform.position = new Vector3(5, 0, 0);
            TipsTrigger tip = terminal.AddComponent<TipsTrigger>();
            tip.m_TipsID = 1020001;
            tip.m_DetectionDistance = 1.5f;
            // The vault's tip waits for PlayerGold GreaterAndEqual 100000.
            GameObject vault = new GameObject("Vault");
            vault.transform.position = new Vector3(-5, 0, 0);
            TipsTrigger vaultTip = vault.AddComponent<TipsTrigger>();
            vaultTip.m_TipsID = 1020002;
            vaultTip.m_DetectionDistance = 1.5f;
            double gold = EventFixture.Role.Gold;

            EventFixture.Frames(2);
            TestGame.Key(KeyCode.Return);
            Assert.Equal(gold, EventFixture.Role.Gold);
            Assert.Null(GameObject.Find("SubtitlesObject"));

            EventFixture.Player.transform.position = new Vector3(4.5f, 0, 0);
            EventFixture.Frames(1);
            Assert.Equal("Press Enter to use the terminal", Subtitle());
            TestGame.Key(KeyCode.Return);
            Assert.Equal(gold + 25, EventFixture.Role.Gold);
            Assert.Same(terminal, LGame.CurrentTipsObj);

            EventFixture.Player.transform.position = new Vector3(-4.5f, 0, 0);
            EventFixture.Frames(2);
            Assert.Null(GameObject.Find("SubtitlesObject"));
            TestGame.Key(KeyCode.Return);
            Assert.Equal(gold + 25, EventFixture.Role.Gold);

            EventFixture.Role.Gold = 100000;
            EventFixture.Frames(1);
            Assert.Equal("Only the rich may open the vault", Subtitle());
            TestGame.Key(KeyCode.Return);
            Assert.Equal(100000 + 99, EventFixture.Role.Gold);
        }

        [Fact]
        public void APlayerHeldByATriggerZoneGetsControlBackWhenLeavingItBeforeTheEventsFire()
        {
            EventFixture.Start();
            EventFixture.EnterGate();
            TestPlayer.Gate.IsAllLoadComplated = true;
            // A zone of the gate's objects (GateObjectType.NormalTriger): the player's tag and layer, one use, unsaved,
            // its events a second after entry.
            NormalTriger zone = new GameObject("HoldZone").AddComponent<NormalTriger>();
            zone.Load(new EGateObject { ID = 1020099, Paramet1 = "Player", Paramet2 = "8", Paramet3 = "1", Paramet4 = "False", Paramet5 = "1" });
            EventFixture.Frames(1);
            PlayerController input = EventFixture.Player.GetComponent<PlayerController>();

            // Entry holds the player: no input until the events fire.
            Call(zone, "OnTriggerStay", EventFixture.Player.GetComponent<Collider>());
            Assert.False(input.enabled);

            // Out of the zone (no stay for more than 10 frames) before the second is up: control comes back.
            EventFixture.Frames(12);
            Assert.True(input.enabled);
        }

        static string Subtitle()
        {
            return GameObject.Find("SubtitlesObject").transform.Find("PlotRootCenter/MainDialog/MainDialogLabel").GetComponent<UILabel>().text;
        }

        [Fact]
        public void ADialogueShowsItsLineStepsOnEnterAndAChoiceRunsItsEvents()
        {
            EventFixture.Start();
            EventFixture.LeaveGate();
            new GameObject("Clotho");
            double gold = EventFixture.Role.Gold;

            // The vault's drama waits for PlayerGold GreaterAndEqual 100000: it does not open.
            OneEvent vault = new OneEvent { Name = GameEventType.TipsEventSay };
            vault.Params.Add("1020003");
            EventManager.ExcuteEvent(vault);
            Assert.Null(GameObject.Find("PlotRoot(Clone)"));

            OneEvent say = new OneEvent { Name = GameEventType.TipsEventSay };
            say.Params.Add("1020001");
            EventManager.ExcuteEvent(say);
            EventFixture.Frames(2);

            GameObject plot = GameObject.Find("PlotRoot(Clone)");
            Transform dialog = plot.transform.Find("PlotRootCenter/MainDialog");
            Assert.Equal("Halt. The gate is closed.", dialog.Find("MainDialogLabel").GetComponent<UILabel>().text);
            Assert.Equal("Clotho", dialog.Find("NickName").GetComponent<UILabel>().text);
            Assert.True(LGame.InDrama);

            // Enter runs the line's events (GetGold 5) and moves on to its NextID, which offers two choices.
            TestGame.Key(KeyCode.Return);
            EventFixture.Frames(15);
            Assert.Equal(gold + 5, EventFixture.Role.Gold);
            Assert.Equal("Pay thirty coins to pass?", dialog.Find("MainDialogLabel").GetComponent<UILabel>().text);
            Transform grid = GameObject.Find("PlotRootGrid").transform;
            Assert.Equal(new[] { "Pay", "Leave" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetChild(0).GetComponent<UILabel>().text));
            Assert.Equal("(30 coins)", grid.GetChild(0).GetChild(3).GetComponent<UILabel>().text);

            // Enter on the selected choice, "Pay": GetGold -30, then EscPlot closes the dialogue.
            TestGame.Key(KeyCode.Return);
            EventFixture.Frames(2);
            Assert.Equal(gold + 5 - 30, EventFixture.Role.Gold);
            Assert.Contains(1020001, EventFixture.Role.SelectedDramaItemList);
            Assert.Null(GameObject.Find("PlotRoot(Clone)"));
            Assert.False(LGame.InDrama);
            Assert.False(LGame.IsPaused);
        }

        [Fact]
        public void CommunicationNpcLinesAndKeyPromptsShowTheirRows()
        {
            EventFixture.Start();
            // ShowCommunication names the ETelnetDialog group; DialogCrt (the DialogCrt prefab's script) plays it.
            OneEvent call = new OneEvent { Name = GameEventType.ShowCommunication };
            call.Params.Add("Call20");
            EventManager.ExcuteEvent(call);
            GameObject phone = new GameObject("DialogCrt(Clone)");
            phone.AddComponent<DialogCrt>().dialogtagnu = EventFixture.Glob.DialogGroupName;
            var shown = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                UnityHost.Tick(TestGame.Frame);
                GameObject label = GameObject.Find("DialogLabel");
                if (label != null && !shown.Contains(label.GetComponent<UILabel>().text))
                {
                    shown.Add(label.GetComponent<UILabel>().text);
                }
            }
            Assert.Equal(new[] { "Can you hear me?", "The code is on the wall." }, shown);
            Assert.Null(GameObject.Find("DialogBox(Clone)"));
            EventFixture.Frames(1);
            Assert.True(phone == null);

            // NpcSay draws a line of its group by weight (the weight-0 line is never drawn) and shows it for its length.
            new GameObject("Clotho");
            OneEvent npc = new OneEvent { Name = GameEventType.NpcSay };
            npc.Params.AddRange(new[] { "20001", "Clotho", "true" });
            EventManager.ExcuteEvent(npc);
            EventFixture.Frames(1);
            UILabel npcLine = GameObject.Find("StoryLabel(Clone)").GetComponent<UILabel>();
            Assert.Equal("Welcome to Depulate.", npcLine.text);
            TestGame.Run(0.8f);
            Assert.False(npcLine == null);
            TestGame.Run(0.6f);
            Assert.True(npcLine == null);

            // ShowPrompt shows the key of EPrompt's content and stops the game until a row of EPromptKey is held.
            GameObject prompt = new GameObject("PromptObj");
            prompt.SetActive(false);
            TestScene.Child(prompt, "Back");
            GameObject keys = TestScene.Child(TestScene.Child(TestScene.Child(prompt, "Front"), "Keys"), "Key");
            TestScene.Child(keys, "One").AddComponent<UISprite>();
            GameObject two = TestScene.Child(keys, "Two");
            two.AddComponent<UISprite>();
            TestScene.Child(two, "Action").AddComponent<UILabel>();
            TestScene.Child(two, "Second").AddComponent<UISprite>();
            EventFixture.Glob.PromptObjCtr = prompt.AddComponent<PromptObjCtr>();
            double gold = EventFixture.Role.Gold;

            OneEvent show = new OneEvent { Name = GameEventType.ShowPrompt };
            show.Params.Add("1020001");
            EventManager.ExcuteEvent(show);
            Assert.True(prompt.activeSelf);
            Assert.True(LGame.IsStop);
            Assert.Equal("J", two.GetComponent<UISprite>().spriteName);
            Assert.Equal("Ataque com Espada", two.transform.GetChild(0).GetComponent<UILabel>().text);

            TestGame.Key(KeyCode.K);
            Assert.True(prompt.activeSelf);
            TestGame.Key(KeyCode.J);
            Assert.False(prompt.activeSelf);
            Assert.False(LGame.IsStop);
            Assert.Equal(gold + 15, EventFixture.Role.Gold);
        }

        [Fact]
        public void TurnOnLightGivesTheRobotLampPassiveOnceAndTurnOffLightTakesItBack()
        {
            EventFixture.Start();

            // Passive 30 is the robot's lamp; turning it on again does not add it twice.
            TestScene.Event(GameEventType.TurnOnLight);
            TestScene.Event(GameEventType.TurnOnLight);
            Assert.Equal(1, EventFixture.Role.PassiveSkillsList.Count(id => id == 30));

            TestScene.Event(GameEventType.TurnOffLight);
            Assert.DoesNotContain(30, EventFixture.Role.PassiveSkillsList);
        }

        [Fact]
        public void AStoryRunsItsEventsAtTheirFramesAndEnterSkipsToTheEnd()
        {
            EventFixture.Start();
            // In the gate: the story's end reopens the minimap (its prefab registered) before the frame-0 events.
            EventFixture.EnterGate();
            TestScene.MiniMapPrefab();
            new GameObject("SharedBattle").AddComponent<SharedBattleCtr>();
            double gold = EventFixture.Role.Gold;

            // Story 1020001 lasts 600 frames (60 a second): GetGold 10 at frame 10, 20 at frame 30, 5 at frame 0 (the end).
            OneEvent begin = new OneEvent { Name = GameEventType.BeginStory };
            begin.Params.AddRange(new[] { "1020001", "0", "true" });
            EventManager.ExcuteEvent(begin);
            Assert.True(EventFixture.Glob.SkipTip.activeSelf);

            EventFixture.Frames(4);   // frame 8
            Assert.True(LGame.InStory);
            Assert.Equal(gold, EventFixture.Role.Gold);
            EventFixture.Frames(2);   // frame 12
            Assert.Equal(gold + 10, EventFixture.Role.Gold);
            EventFixture.Frames(8);   // frame 28
            Assert.Equal(gold + 10, EventFixture.Role.Gold);
            EventFixture.Frames(2);   // frame 32
            Assert.Equal(gold + 30, EventFixture.Role.Gold);

            // Enter speeds the rest (about 9.5 s of story) up to end within about 1.5 s.
            TestGame.Key(KeyCode.Return);
            Assert.False(EventFixture.Glob.SkipTip.activeSelf);
            TestGame.Run(1.6f);
            Assert.Null(GameObject.Find("StoryObj"));
            Assert.False(LGame.InStory);
            Assert.Equal(gold + 35, EventFixture.Role.Gold);
            Assert.True(GameObject.Find("MiniMapWindow_Mini").activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void AStoryWithEnglishTextAndChineseVoiceRunsItsFrameEvents()
        {
            EventFixture.Start();
            EventFixture.EnterGate();
            TestScene.MiniMapPrefab();
            double gold = EventFixture.Role.Gold;
            // The language as the settings menu leaves it (SettingsTests): the story's length and its frames' events
            // come from the voice language's tables, Story_CH and StoryEvent_CH, its lines from StoryEvent_EN.
            string language = LGame.CurrentRealLanguage;
            TestScene.Set(typeof(LGame), "_CurrentRealLanguage", "EN_CHSound");
            try
            {
                OneEvent begin = new OneEvent { Name = GameEventType.BeginStory };
                begin.Params.Add("1020001");
                EventManager.ExcuteEvent(begin);

                EventFixture.Frames(6);   // frame 12
                Assert.True(LGame.InStory);
                Assert.Equal(gold + 10, EventFixture.Role.Gold);
                TestGame.Run(1f);
                Assert.False(LGame.InStory);
                Assert.Equal(gold + 35, EventFixture.Role.Gold);
            }
            finally
            {
                TestScene.Set(typeof(LGame), "_CurrentRealLanguage", language);
            }
        }

        [Fact]
        public void TheCodeLockRunsItsEventsForTheSeededCodeAndNotForAWrongOne()
        {
            // A new game (TestPlayer loads one) seeds each ERandomLock row with four random digits (LMapStatus.LoadPlayer).
            EventFixture.Start();
            IMRandomLock seeded = StatusManager.Instance.GStatus.RandomLockList.Single(l => l.EntityID == 20001);
            string code = "" + seeded.Num1 + seeded.Num2 + seeded.Num3 + seeded.Num4;
            string wrong = string.Concat(code.Select(c => (char)('0' + (c - '0' + 1) % 10)));

            new GameObject("GateDoor");
            CodeLockCtr codeLock = CodeLockPanel();
            // What OpenCodeLock passes on from its parameters: the ERandomLock ID, the drama events' owner, the object
            // they run on.
            codeLock.SetLockInfo(20001, 1020010, "GateDoor");
            EventFixture.Glob.UIList.Add(codeLock.gameObject);
            double gold = EventFixture.Role.Gold;
            EventFixture.Frames(1);
            Assert.True(LGame.IsPaused);

            Enter(codeLock, wrong);
            Assert.True(codeLock.FailureEffect.activeSelf);
            Assert.Equal("", codeLock.Code());
            TestGame.Run(1.2f);
            Assert.Equal(gold, EventFixture.Role.Gold);
            Assert.False(codeLock == null);

            Enter(codeLock, code);
            Assert.True(codeLock.SuccessEffect.activeSelf);
            TestGame.Run(1.2f);
            Assert.Equal(gold + 500, EventFixture.Role.Gold);
            Assert.True(codeLock == null);
            Assert.Empty(EventFixture.Glob.UIList);
            Assert.False(LGame.IsPaused);
        }

        /// <summary>Selects each digit's key (as the arrow keys would), presses Enter on it, then on Ok.</summary>
        static void Enter(CodeLockCtr codeLock, string digits)
        {
            foreach (string key in digits.Select(c => c.ToString()).Concat(new[] { "Ok" }))
            {
                codeLock.NumObjFather.transform.Find(key).GetComponent<UIToggle>().value = true;
                TestGame.Key(KeyCode.Return);
            }
        }

        /// <summary>The CodedLock prefab's panel: keys named for what they enter, four labels each with its marker.</summary>
        static CodeLockCtr CodeLockPanel()
        {
            GameObject panel = new GameObject("CodedLock(Clone)");
            TestScene.Child(panel, "Camera");
            CodeLockCtr codeLock = panel.AddComponent<CodeLockCtr>();
            codeLock.NumObjFather = TestScene.Child(panel, "Keys");
            var keys = new Dictionary<string, GameObject>();
            foreach (string name in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "Close", "Ok" })
            {
                keys[name] = TestScene.Child(codeLock.NumObjFather, name);
                keys[name].AddComponent<UIToggle>().group = 20;
            }
            codeLock.NumObj_1 = keys["1"]; codeLock.NumObj_2 = keys["2"]; codeLock.NumObj_3 = keys["3"];
            codeLock.NumObj_4 = keys["4"]; codeLock.NumObj_5 = keys["5"]; codeLock.NumObj_6 = keys["6"];
            codeLock.NumObj_7 = keys["7"]; codeLock.NumObj_8 = keys["8"]; codeLock.NumObj_9 = keys["9"];
            codeLock.NumObj_0 = keys["0"]; codeLock.NumObj_close = keys["Close"]; codeLock.NumObj_ok = keys["Ok"];
            codeLock.LableFather = TestScene.Child(panel, "Labels");
            var labels = Enumerable.Range(1, 4).Select(i =>
            {
                GameObject label = TestScene.Child(codeLock.LableFather, "Lable" + i);
                label.AddComponent<UILabel>();
                TestScene.Child(label, "Marker").SetActive(false);
                return label;
            }).ToArray();
            codeLock.Lable1 = labels[0]; codeLock.Lable2 = labels[1]; codeLock.Lable3 = labels[2]; codeLock.Lable4 = labels[3];
            codeLock.SuccessEffect = TestScene.Child(panel, "SuccessEffect");
            codeLock.FailureEffect = TestScene.Child(panel, "FailureEffect");
            codeLock.SuccessEffect.SetActive(false);
            codeLock.FailureEffect.SetActive(false);
            return codeLock;
        }

        [Fact]
        public void TheTimingLockRunsItsEventsWhenEnterIsHeldWithTheDialInItsField()
        {
            EventFixture.Start();
            // The door sits in the current gate, whose status keeps the lock's dials.
            EventFixture.EnterGate();
            new GameObject("VaultDoor");
            LockCtr timingLock = TimingLockPanel();
            // OpenLock's parameters: lock type (dials - 1), fail time, prop (0: none), field width, drama event ID.
            timingLock.lockInfo = new ELock { Type = (LockType)0, FailTime = 3, PropID = 0, field = "40", EventID = 1020011, DoorName = "VaultDoor" };
            EventFixture.Glob.UIList.Add(timingLock.gameObject);
            double gold = EventFixture.Role.Gold;
            EventFixture.Frames(1);

            // Enter on the start button, then the start effect; the dial's field is kept in the door's status.
            TestGame.Key(KeyCode.Return);
            TestGame.Run(1.5f);
            Assert.True(timingLock.process.gameObject.activeSelf);
            IMStageTreasureBox field = LMapStatus.FindObjectStatus<IMStageTreasureBox>("VaultDoor");
            float middle = Mathf.Repeat((field.m_Indicator1_MinField + field.m_Indicator1_MaxField) / 2f, 360f);

            UnityHost.Press(KeyCode.RightArrow);
            Assert.True(TestGame.RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(timingLock.m_Indicator1.transform.eulerAngles.z, middle)) < 2.5f, 10f));
            UnityHost.Release(KeyCode.RightArrow);
            EventFixture.Frames(1);

            UnityHost.Press(KeyCode.Return);
            Assert.True(TestGame.RunUntil(() => timingLock.m_SuccessEffect.activeSelf, 10f));
            Assert.Equal(gold + 700, EventFixture.Role.Gold);
            // Enter still held through the success effect: the panel closes and the events ran once.
            TestGame.Run(1.2f);
            UnityHost.Release(KeyCode.Return);
            Assert.Equal(gold + 700, EventFixture.Role.Gold);
            Assert.True(timingLock == null);
            Assert.False(LGame.IsPaused);
        }

        /// <summary>The SuoUI prefab's panel: the dials (each with its pointer), the bar, the buttons and key hints.</summary>
        static LockCtr TimingLockPanel()
        {
            GameObject panel = new GameObject("SuoUI(Clone)");
            LockCtr timingLock = panel.AddComponent<LockCtr>();
            Func<string, GameObject> child = name => TestScene.Child(panel, name);
            Func<string, UILabel> label = name => child(name).AddComponent<UILabel>();
            timingLock.TeachIcon = child("TeachIcon");
            timingLock.TeachEnter = child("TeachEnter");
            timingLock.TeachKey = child("TeachKey");
            timingLock.suoBody = child("Body").AddComponent<UISprite>();
            timingLock.process = child("Process").AddComponent<UISlider>();
            timingLock.Btn_Start = child("Btn_Start");
            timingLock.Btn_StartSelect = child("Btn_StartSelect");
            timingLock.propInfo = label("PropInfo");
            GameObject[] dials = Enumerable.Range(1, 3).Select(i =>
            {
                GameObject dial = child("Indicator" + i);
                dial.AddComponent<UISprite>();
                TestScene.Child(dial, "Pointer").AddComponent<UISprite>();
                return dial;
            }).ToArray();
            timingLock.m_Indicator1 = dials[0]; timingLock.m_Indicator2 = dials[1]; timingLock.m_Indicator3 = dials[2];
            timingLock.m_SuccessEffect = child("SuccessEffect");
            timingLock.m_FailureEffect = child("FailureEffect");
            timingLock.m_PressStartEffect = child("PressStartEffect");
            timingLock.m_StartEffect = child("StartEffect");
            timingLock.m_KeysContent = child("Keys");
            timingLock.m_Left = label("Left"); timingLock.m_Right = label("Right"); timingLock.m_Switch = label("Switch");
            timingLock.m_Esc = label("Esc"); timingLock.m_Confirm = label("Confirm");
            foreach (GameObject effect in new[] { timingLock.m_SuccessEffect, timingLock.m_FailureEffect, timingLock.m_PressStartEffect, timingLock.m_StartEffect })
            {
                effect.SetActive(false);
            }
            return timingLock;
        }

        [Fact]
        public void AConsoleLineRunsItsEventAndAnUnknownEventNameLeavesTheConsoleOpen()
        {
            EventFixture.Start();
            new GameObject("SharedBattle").AddComponent<SharedBattleCtr>();
            double gold = EventFixture.Role.Gold;

            // The console as CommandLineCtr.Togge leaves it open: the game stopped, the panel's input selected.
            UIInput input = OpenConsole();
            input.value = "Teleport 3";
            TestGame.Key(KeyCode.Return);
            Assert.NotNull(CommandLineCtr._CommandLineCtr);
            Assert.Equal(gold, EventFixture.Role.Gold);
            Assert.True(LGame.IsStop);

            // Escape closes it (SharedBattleCtr).
            TestGame.Key(KeyCode.Escape);
            Assert.Null(CommandLineCtr._CommandLineCtr);
            Assert.False(LGame.IsStop);

            input = OpenConsole();
            input.value = "GetGold 40";
            TestGame.Key(KeyCode.Return);
            Assert.Equal(gold + 40, EventFixture.Role.Gold);
            Assert.Null(CommandLineCtr._CommandLineCtr);
            Assert.True(input == null);
            Assert.False(LGame.IsStop);
            Assert.True(EventFixture.Player.GetComponent<PlayerController>().enabled);
        }

        static UIInput OpenConsole()
        {
            LGame.Stop();
            GameObject panel = new GameObject("CommandLinePanel(Clone)");
            CommandLineCtr console = panel.AddComponent<CommandLineCtr>();
            console.InputCtr = TestScene.Child(panel, "Input").AddComponent<UIInput>();
            console.InputCtr.isSelected = true;
            CommandLineCtr._CommandLineCtr = console;
            EventFixture.Player.GetComponent<PlayerController>().enabled = false;
            return console.InputCtr;
        }
    }
}
