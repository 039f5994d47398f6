using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Lemon.Security;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    /// <summary>
    /// What a gate scene and its prefabs hold for saving and loading: the player (on the Character layer, as its model
    /// is), the gate's Art, the robot ball, the weather rig with the gate camera, the shared battle object, the battle
    /// UI "UI Root" (its camera, play timer, UIGlobCtr, save tip) and the slot pages. Disposing puts back the statics
    /// the gate entry and the loads change.
    /// </summary>
    internal sealed class SaveScene : IDisposable
    {
        public GameObject Player;
        public UIGlobCtr Glob;
        List<Action> gateStatics = new List<Action>();

        public static SaveScene Enter(float playTime = 125f)
        {
            TestGame.Start();
            LMapStatus.StatusID = null;
            LMapStatus.IsFirstGateLoad = true;
            LMapStatus.IsGameFirstOpened = true;
            LMapStatus.InGateChange = false;
            LMapStatus.CurrentGateName = "Depulate";
            SaveScene scene = new SaveScene();
            scene.Player = TestPlayer.Create();
            scene.Player.layer = (int)ModelLayer.Character;

            GameObject rig = TestScene.WeatherRig();
            rig.transform.Find("Main Camera").gameObject.AddComponent<Animator>();
            LWeather.LoadWeather(rig);
            Child(TestPlayer.Gate.transform.parent.gameObject, "Art");
            new GameObject("Lachesis_1009");

            GameObject shared = new GameObject("SharedBattleCtr");
            shared.AddComponent<SharedBattleCtr>();
            shared.AddComponent<EffectMgr>();

            GameObject uiRoot = new GameObject("UI Root");
            Child(Child(uiRoot, "Camera"), "UICamera", typeof(Camera));
            uiRoot.AddComponent<PlayTimer>().time_All = playTime;
            scene.Glob = uiRoot.AddComponent<UIGlobCtr>();
            scene.Glob.enabled = false;
            scene.Glob.SaveTipObj = Child(uiRoot, "SaveTip");
            scene.Glob.SaveTipObj.SetActive(false);
            scene.Glob.roleGameData = new RoleGameData();
            LGateShare.Instance.BattleUI = uiRoot;
            return scene;
        }

        public void Dispose()
        {
            gateStatics.ForEach(restore => restore());
            LMapStatus.StatusID = null;
            LMapStatus.IsFirstGateLoad = true;
            LMapStatus.IsGameFirstOpened = true;
            LMapStatus.InGateChange = false;
            LMapStatus.CurrentGateName = null;
            LGateShare.Instance.BattleUI = null;
            LGame.Run();
            StatusManager.Instance.ClearMemoryAllStatus();
        }

        /// <summary>
        /// What entering a slot's gate goes through, as the host's part holds it: the prefabs
        /// (TestScene.GateEntryPrefabs) and Depulate's scene; the statics its load sets are put back on Dispose.
        /// </summary>
        public void GateEntry()
        {
            gateStatics = FlowFixture.KeepStatics();
            TestScene.GateEntryPrefabs();
            FlowFixture.GateScene("Depulate", Vector3.zero);
        }

        /// <summary>The player after the slot's gate has loaded it: where it stands, its gold, HP and life limit.</summary>
        public static (Vector3, double, int, int) Loaded()
        {
            IMRole role = LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus;
            return (LPlayerStatus.GetCurrentPlayer().transform.position, role.Gold, role.CurHP, role.FightAttribute.LifeLimit);
        }

        /// <summary>The menu (MainInterface prefab) with its save and load pages.</summary>
        public NewUICtr Menu()
        {
            GameObject ui = new GameObject("MainInterface(Clone)");
            NewUICtr menu = ui.AddComponent<NewUICtr>();
            menu.SaveGameUI = Page(ui, "SaveGameUI", "SaveGameGrid");
            menu.SaveLoadUI = Page(ui, "SaveLoadUI", "LoadGameGrid");
            Glob.ui = ui;
            return menu;
        }

        /// <summary>A slot page: child 0 its scroll bar, then the grid of 20 slots.</summary>
        public static GameObject Page(GameObject parent, string name, string gridName)
        {
            GameObject page = Child(parent, name);
            Child(page, "ScrollBar").AddComponent<UIScrollBar>();
            GameObject view = Child(page, "ScrollView");
            view.AddComponent<UIScrollView>();
            GameObject grid = Child(view, gridName);
            for (int i = 0; i < 20; i++)
            {
                GameObject item = Child(grid, "SaveItem" + i);
                item.AddComponent<UIToggle>();
                item.AddComponent<UISprite>();
                Child(item, "Select");
                Child(item, "ObjPicture").AddComponent<UITexture>();
                foreach (string label in new[] { "Name", "explanation", "Time", "completion" })
                {
                    Child(item, label).AddComponent<UILabel>();
                }
            }
            return page;
        }

        public static Transform Slot(string gridName, int slot)
        {
            return GameObject.Find(gridName).transform.GetChild(slot);
        }

        public static IMGame ReadSave(string id)
        {
            return JsonConvert.DeserializeObject<IMGame>(CryptoHelper.HttpBase64Decode(File.ReadAllText(TestGame.Prefs(id + "_GStatus.prefs"))));
        }
    }

    public class SaveTests
    {
        [Fact]
        public void SavingOnTheSavePageThenLoadingTheSlotRestoresThePlayerAndTheMap()
        {
            using SaveScene scene = SaveScene.Enter();
            scene.GateEntry();
            NewUICtr menu = scene.Menu();
            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            role.Gold = 340;
            role.CurHP = 7;
            scene.Player.transform.position = new Vector3(12f, 3f, 0f);
            LWeather.ChangeAmbientLightIntensity(0.3f, 0);

            // The save page as TaskCtr.OpenSaveGame leaves it; slot 1 chosen, Enter.
            menu.Operation = NewUICtr.EnumOperation.SaveGameGrid;
            menu.SaveLoadUI.SetActive(false);
            SaveScene.Slot("SaveGameGrid", 1).GetComponent<UIToggle>().value = true;
            TestGame.Key(KeyCode.Return);

            Assert.True(File.Exists(TestGame.Prefs("SaveGameStatus1.png")));
            IMGame onDisk = SaveScene.ReadSave("SaveGameStatus1");
            Assert.Equal(12.0, onDisk.RoleStatusList.Single().PositionX);
            IMGameTable slot = StatusManager.Instance.GetGameList().Single();
            Assert.Equal(("SaveGameStatus1", "Depulate", 7, 125, "SaveGameStatus1.png"),
                (slot.ID, slot.MapName, slot.PlayerHp, slot.PlayTime, slot.Screenshot));
            Assert.Contains("Depulate", SaveScene.Slot("SaveGameGrid", 1).Find("Name").GetComponent<UILabel>().text);

            // Play goes on; then the load page, slot 1, Enter: after 0.3 s the menu closes, the gate closes and the
            // slot's gate is entered with its ID (EnterGate drops the role data only for a save).
            role.Gold = 5;
            scene.Player.transform.position = new Vector3(40f, 0f, 0f);
            LWeather.ChangeAmbientLightIntensity(0.9f, 0);
            menu.SaveGameUI.SetActive(false);
            menu.SaveLoadUI.SetActive(true);
            menu.PointNum = 1;
            menu.SaveLoadUIEnter();
            TestGame.Key(KeyCode.Return);
            TestGame.Run(0.4f);
            Assert.False(menu.gameObject.activeSelf);
            Assert.True(LMapStatus.InGateChange);
            Assert.Null(scene.Glob.roleGameData);

            // EnterGate's fade (the registered overlay) ends in the slot's gate, whose InitGate loads the player from
            // the save with the robot ball (then stops at the battle UI prefab, not registered).
            TestGame.Run(1.5f);
            Assert.Equal(("SaveGameStatus1", "Depulate"), (LMapStatus.StatusID, LMapStatus.CurrentGateName));
            (Vector3 position, double gold, int hp, int lifeLimit) = SaveScene.Loaded();
            Assert.Equal((new Vector3(12f, 3f, 0f), 340.0, lifeLimit), (position, gold, hp));
            Assert.Equal(0.3f, RenderSettings.ambientIntensity);
            Assert.False(LMapStatus.IsGameFirstOpened);
        }

        [Fact]
        public void TheSavePointHealsAndSavesToTheAutosaveSlotOncePerFrameGap()
        {
            using SaveScene scene = SaveScene.Enter();
            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            role.CurHP = 10;
            GameObject point = new GameObject("SavePoint");
            point.AddComponent<SavePointCtr>().CheckItemIDs = string.Empty;

            point.transform.position = scene.Player.transform.position + new Vector3(2.5f, 0f, 0f);
            TestGame.Run(0.2f);
            Assert.Empty(StatusManager.Instance.GetGameList());

            point.transform.position = scene.Player.transform.position + new Vector3(1f, 0f, 0f);
            UnityHost.Tick(TestGame.Frame);
            Assert.Equal("AutoSaveGameStatus", StatusManager.Instance.GetGameList().Single().ID);
            Assert.True(SaveScene.ReadSave("AutoSaveGameStatus").RoleStatusList.Single().CurHP < role.FightAttribute.LifeLimit);
            Assert.True(scene.Glob.SaveTipObj.activeSelf);
            TestGame.Run(1.2f);
            Assert.Equal(role.FightAttribute.LifeLimit, role.CurHP);

            // Within the 3600-frame gap the point neither heals nor saves again.
            File.Delete(TestGame.Prefs("AutoSaveGameStatus_GStatus.prefs"));
            role.CurHP = 10;
            TestGame.Run(1f);
            Assert.False(File.Exists(TestGame.Prefs("AutoSaveGameStatus_GStatus.prefs")));
            Assert.True(role.CurHP < role.FightAttribute.LifeLimit);
        }

        [Fact]
        public void TheSlotListKeepsOneEntryPerSlotRefusesADeadPlayerAndTheGameOverScreenLoadsTheChosenSlot()
        {
            using SaveScene scene = SaveScene.Enter(playTime: 60f);
            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            PlayTimer timer = GameObject.Find("UI Root").GetComponent<PlayTimer>();
            role.CurHP = 30;
            LMapStatus.SaveStatus(2);
            role.CurHP = 20;
            timer.time_All = 90f;
            LMapStatus.SaveStatus(0);
            role.CurHP = 10;
            LMapStatus.SaveStatus(2);
            role.CurHP = 0;
            Assert.Null(LMapStatus.SaveStatus(3));

            var slots = StatusManager.Instance.GetGameList().OrderBy(c => c.ID).ToList();
            Assert.Equal(new[] { "AutoSaveGameStatus", "SaveGameStatus2" }, slots.Select(c => c.ID));
            Assert.Equal(new[] { 20, 10 }, slots.Select(c => c.PlayerHp));
            Assert.Equal(new[] { 90, 90 }, slots.Select(c => c.PlayTime));
            Assert.True(slots[1].SaveTime > slots[0].SaveTime);
            Assert.False(File.Exists(TestGame.Prefs("SaveGameStatus3_GStatus.prefs")));
            // The autosave's map has since been renamed: no gate has its name any more.
            slots[0].MapName = "Depulate_Old";
            StatusManager.Instance.SaveGameList(slots[0]);

            // The game-over load screen lists them (slot n is grid child n) and loads the chosen one.
            GameObject screen = new GameObject("SelectSaveData");
            screen.SetActive(false);
            SelectSaveDataCtr select = screen.AddComponent<SelectSaveDataCtr>();
            GameObject page = SaveScene.Page(screen, "LoadPage", "LoadGameGrid");
            select.LoadGameGrid = page.transform.GetChild(1).GetChild(0).gameObject;
            select.LoadGameScrollBar = page.transform.GetChild(0).gameObject;
            select.DownPoint = TestScene.Child(page, "DownPoint");
            select.UpPoint = TestScene.Child(page, "UpPoint");
            page.AddComponent<TweenAlpha>().enabled = false;
            select.ConfirmFace = TestScene.Child(screen, "ConfirmFace");
            select.YesObj = TestScene.Child(select.ConfirmFace, "Yes");
            select.YesObj.AddComponent<UIToggle>();
            select.NoObj = TestScene.Child(select.ConfirmFace, "No");
            select.NoObj.AddComponent<UIToggle>();
            screen.SetActive(true);
            UnityHost.Tick(TestGame.Frame);

            Func<int, string> shown = i => SaveScene.Slot("LoadGameGrid", i).Find("explanation").GetComponent<UILabel>().text;
            Assert.Contains("10", shown(2));
            Assert.Contains("20", shown(0));
            Assert.StartsWith("Depulate_Old", SaveScene.Slot("LoadGameGrid", 0).Find("Name").GetComponent<UILabel>().text);
            Assert.Equal(string.Empty, shown(1));
            TestGame.Key(KeyCode.DownArrow);
            TestGame.Key(KeyCode.Return);
            Assert.False(select.ConfirmFace.activeSelf);
            TestGame.Key(KeyCode.DownArrow);
            TestGame.Key(KeyCode.Return);
            Assert.True(SaveScene.Slot("LoadGameGrid", 2).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.Return);
            TestGame.Run(0.4f);
            Assert.True(select.isLoad);
            Assert.True(LMapStatus.InGateChange);
            Assert.Null(scene.Glob.roleGameData);
        }

        [Fact]
        public void ContinueOnTheStartMenuEntersTheNewestSlotWithItsID()
        {
            using SaveScene scene = SaveScene.Enter();
            scene.GateEntry();
            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            LMapStatus.SaveStatus(1);
            role.Gold = 120;
            role.CurHP = 55;
            scene.Player.transform.position = new Vector3(8f, 1f, 0f);
            LMapStatus.SaveStatus(0);
            // A new run: no player (gone at the end of the next frame) until the gate's LoadPlayer makes one.
            UnityEngine.Object.Destroy(scene.Player);
            GameObject battleUI = LGateShare.Instance.BattleUI;

            // The start menu's main face with "continue" selected (what Start finds by name), then Enter.
            GameObject menu = new GameObject("StartUI");
            StartUICtr start = menu.AddComponent<StartUICtr>();
            start.enabled = false;
            Func<string, GameObject> button = name =>
            {
                GameObject b = TestScene.Child(menu, name);
                b.AddComponent<UIToggle>();
                b.AddComponent<UISprite>();
                TestScene.Child(b, "Label");
                TestScene.Child(b, "Effect");
                TestScene.Child(b, "Lock");
                return b;
            };
            foreach (string field in new[] { "con", "newgame", "loadgame", "options", "exitgame" })
            {
                TestScene.Set(start, field, button(field));
            }
            start.btn_dlc = button("btn_dlc");
            start.Btn_AboutMe = button("Btn_AboutMe");
            TestScene.Set(start, "UISoundCtr", menu.AddComponent<UISoundCtr>());

            UnityHost.Press(KeyCode.Return);
            UnityHost.Tick(TestGame.Frame);
            TestScene.Call(start, "MainInterface");
            Assert.True(start.EnterGateBool);
            Assert.Empty(StatusManager.Instance.GStatus.RoleStatusList);
            TestGame.Run(0.4f);

            Assert.True(LMapStatus.InGateChange);
            Assert.Null(scene.Glob.roleGameData);
            Assert.True(battleUI == null);

            // The overlay fades in (1 s) and EnterGate's callback loads the slot's gate, whose InitGate loads the
            // player from the save, the robot ball beside it and HP refilled (then stops at the battle UI prefab, not
            // registered).
            TestGame.Run(1.5f);
            Assert.Equal(("AutoSaveGameStatus", "Depulate"), (LMapStatus.StatusID, LMapStatus.CurrentGateName));
            Assert.NotNull(GameObject.Find("BlackCtr"));
            Assert.NotNull(GameObject.Find("Lachesis_1009"));
            (Vector3 position, double gold, int hp, int lifeLimit) = SaveScene.Loaded();
            Assert.Equal((new Vector3(8f, 1f, 0f), 120.0, lifeLimit), (position, gold, hp));
            Assert.True(lifeLimit > 55);
        }

        [Fact]
        public void DamagedFilesAreHandledAsTheCodeSays()
        {
            using SaveScene scene = SaveScene.Enter();
            LMapStatus.SaveStatus(1);

            // An empty slot file leaves the state in memory as it is.
            File.WriteAllText(TestGame.Prefs("SaveGameStatus1_GStatus.prefs"), string.Empty);
            IMGame before = StatusManager.Instance.GStatus;
            StatusManager.Instance.LoadAllStatus("SaveGameStatus1");
            Assert.Same(before, StatusManager.Instance.GStatus);

            // A damaged slot list fails the next save before anything is written, and stays as it was.
            File.WriteAllText(TestGame.Prefs("GameStatusTable.prefs"), "%%not base64%%");
            Assert.Throws<FormatException>(() => LMapStatus.SaveStatus(2));
            Assert.False(File.Exists(TestGame.Prefs("SaveGameStatus2_GStatus.prefs")));
            Assert.Equal("%%not base64%%", File.ReadAllText(TestGame.Prefs("GameStatusTable.prefs")));

            // A damaged achievement file is logged and replaced by empty data.
            File.WriteAllText(TestGame.Prefs("Achievement.prefs"), CryptoHelper.HttpBase64Encode("{\"IllustratedList\":[1,"));
            Assert.Empty(new AchievementManager().AchievementData.IllustratedList);
        }

        [Fact]
        public void AchievementDataIsSavedTheSameWayAndReadAtTheNextStart()
        {
            using SaveScene scene = SaveScene.Enter();
            OneEvent picture = new OneEvent();
            picture.Params.Add("16001");
            EventProcessor.AddPicture(picture);
            try
            {
                string json = CryptoHelper.HttpBase64Decode(File.ReadAllText(TestGame.Prefs("Achievement.prefs")));
                Assert.Contains(16001, JsonConvert.DeserializeObject<IMAchievementData>(json).IllustratedList);
                Assert.Contains(16001, new AchievementManager().AchievementData.IllustratedList);
            }
            finally
            {
                AchievementManager.Instance.AchievementData.IllustratedList.Remove(16001);
            }
        }
    }
}
