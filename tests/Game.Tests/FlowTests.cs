using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Lemon;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    /// <summary>
    /// What the title, gate and UI prefabs hold for the flow between menus and gates, built as the code finds them,
    /// and the statics of that flow kept as a test found them.
    /// </summary>
    internal static class FlowFixture
    {
        /// <summary>The statics the flow sets (gate and game state, pools, gate singletons), read before a test.</summary>
        public static List<Action> KeepStatics()
        {
            Type[] types =
            {
                typeof(LMapStatus), typeof(LGame), typeof(LWeather), typeof(GateController), typeof(MiniMapCtr), typeof(SharedBattleCtr),
                typeof(CharPoolManager), typeof(SkillAreaPoolManager), typeof(EffectPoolManager), typeof(UIPoolManager)
            };
            var restore = new List<Action> { TestGame.KeepStatics(types, listItems: true) };
            foreach (FieldInfo f in typeof(LGateShare).GetFields())
            {
                object value = f.GetValue(LGateShare.Instance);
                restore.Add(() => f.SetValue(LGateShare.Instance, value));
            }
            return restore;
        }

        public static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>Children of parent named names, each with the component (null for none).</summary>
        public static void Children(GameObject parent, Type component, params string[] names)
        {
            foreach (string name in names)
            {
                Child(parent, name, component == null ? Type.EmptyTypes : new[] { component });
            }
        }

        /// <summary>
        /// The title menu (StartScenUI prefab) with the panels the new-game and challenge flows go through. Its
        /// Start (settings panel, save list) is not run: the test calls the panel handler its Update would call.
        /// </summary>
        public static StartUICtr TitleMenu()
        {
            GameObject root = new GameObject("StartUI");
            StartUICtr ctr = root.AddComponent<StartUICtr>();
            ctr.enabled = false;
            Set(ctr, "UISoundCtr", root.AddComponent<UISoundCtr>());
            Set(ctr, "BtnTotalNum", 8);
            ctr.mainFace = Child(root, "mainFace");
            foreach (string button in new[] { "con", "newgame", "loadgame", "options", "exitgame", "btn_dlc", "Btn_AboutMe" })
            {
                GameObject go = Child(ctr.mainFace, button, typeof(UIToggle), typeof(UISprite));
                for (int i = 0; i < 3; i++)
                {
                    Child(go, button + i);
                }
                Set(ctr, button, go);
            }
            ctr.NewGameSelectJieMian = Hidden(Child(root, "NewGameSelect", typeof(TweenAlpha)));
            Children(ctr.NewGameSelectJieMian, typeof(UIToggle), "Normal", "Hard");
            ctr.NewGameSure = Hidden(Child(root, "NewGameSure"));
            Child(ctr.NewGameSure, "Bg");
            GameObject box = Child(ctr.NewGameSure, "Box");
            Child(box, "Question", typeof(UILabel));
            Children(Child(box, "Answers"), typeof(UIToggle), "Inherit", "Fresh");
            ctr.FirstSettingPanel = Hidden(Child(root, "FirstSettingPanel"));
            Children(ctr.FirstSettingPanel, null, "Title", "Bg");
            GameObject plans = Child(ctr.FirstSettingPanel, "Plans");
            Child(plans, "Preview", typeof(UISprite));
            Child(plans, "Caption");
            Children(plans, typeof(UIToggle), "Plan0", "Plan1", "Plan2");
            ctr.FirstSettingComfirm = Hidden(Child(root, "FirstSettingComfirm"));
            Child(ctr.FirstSettingComfirm, "Text");
            Children(Child(ctr.FirstSettingComfirm, "Answers"), typeof(UIToggle), "Yes", "No");

            // The challenge list: twelve entries (level n's label object is named n) in a scroll view.
            ctr.DlcFace = Hidden(Child(root, "DlcFace", typeof(TweenAlpha)));
            GameObject view = Child(ctr.DlcFace, "ScrollView", typeof(UIScrollView));
            view.GetComponent<UIScrollView>().verticalScrollBar = Child(ctr.DlcFace, "ScrollBar", typeof(UIScrollBar)).GetComponent<UIScrollBar>();
            ctr.DlcGrid = Child(view, "DlcGrid");
            for (int i = 1; i <= 12; i++)
            {
                Child(Child(ctr.DlcGrid, "DLCItem" + i, typeof(UIToggle)), i.ToString(), typeof(UILabel));
            }

            // The save slots (the autosave and slot 1), then the yes/no box.
            ctr.loadFace = Hidden(Child(root, "loadFace"));
            Children(ctr.loadFace, null, "Title", "Bg");
            Child(ctr.loadFace, "Fade", typeof(TweenAlpha));
            ctr.LoadGameGrid = Child(ctr.loadFace, "LoadGameGrid");
            Children(ctr.LoadGameGrid, typeof(UIToggle), "AutoSave", "Slot1");
            ctr.confirmFace = Hidden(Child(root, "confirmFace"));
            ctr.yesobj = Child(ctr.confirmFace, "yes", typeof(UIToggle));
            ctr.noobj = Child(ctr.confirmFace, "no", typeof(UIToggle));
            return ctr;
        }

        /// <summary>
        /// What the boot scenes and an earlier gate leave for the next one: the weather rig with the gate camera, the
        /// shared battle object, the menu (MainInterface), the battle UI ("UI Root") and the minimap window. The
        /// minimap's drawing (its prefab's sprites) is left off: its controller is disabled.
        /// </summary>
        public static UIGlobCtr Shared()
        {
            GameObject rig = TestScene.WeatherRig();
            Transform camera = rig.transform.Find("Main Camera");
            camera.gameObject.AddComponent<Animator>();
            camera.Find("SoundListener").gameObject.AddComponent<AudioSource>();
            LWeather.LoadWeather(rig);
            GameObject shared = new GameObject("SharedBattleCtr", typeof(SharedBattleCtr), typeof(EffectMgr));
            UnityEngine.Object.DontDestroyOnLoad(shared);
            NewUICtr menu = Menu();
            UIGlobCtr glob = BattleUI();
            glob.ui = menu.gameObject;
            GameObject miniMap = Child(null, "MiniMapWindow_Mini", typeof(MiniMapCtr));
            miniMap.GetComponent<MiniMapCtr>().enabled = false;
            GameObject panel = Child(miniMap, "MapPanel", typeof(UIPanel));
            Child(Child(Child(panel, "MiniMapPanel", typeof(UIPanel)), "MiniMap", typeof(UISprite)), "PlayerPP", typeof(UISprite));
            UnityEngine.Object.DontDestroyOnLoad(miniMap);
            Set(typeof(MiniMapCtr), "MiniMap", miniMap);
            return glob;
        }

        /// <summary>
        /// The battle UI prefab ("UI Root"): its camera, the global UI controller and the panels it shows (child 3 the
        /// task tracker's, child 24 the mastery notice), the task banners and the achievement notices.
        /// </summary>
        public static UIGlobCtr BattleUI()
        {
            GameObject root = new GameObject("UI Root", typeof(PlayTimer));
            Child(Child(root, "Camera", typeof(Camera)), "UICamera");
            for (int i = 1; i < 25; i++)
            {
                Child(root, "Panel" + i, typeof(UISprite), typeof(TweenAlpha));
            }
            Child(root.transform.GetChild(3).gameObject, "TaskTrack");
            foreach (string name in new[] { "UIMissionsName", "UIMissionsName2", "UIMissionsName3", "UIMissionsName4" })
            {
                GameObject slot = Child(root, name, typeof(UILabel), typeof(TweenAlpha));
                Child(slot, "Bg");
                Child(slot, "Mark", typeof(UISprite));
            }
            UIGlobCtr glob = root.AddComponent<UIGlobCtr>();
            glob.ImageDialogBox = Hidden(Child(root, "ImageDialogBox")).AddComponent<ImageDialogBox>();
            glob.GifDialogBox = Hidden(Child(root, "GifDialogBox")).AddComponent<GifDialogBox>();
            glob.DLCTipObj = Hidden(Child(root, "DLCTip"));
            Child(glob.DLCTipObj, "Bg");
            Child(Child(glob.DLCTipObj, "Time"), "Label", typeof(UILabel));
            glob.DLCTipObj.AddComponent<DLCTipCtr>();
            glob.DLCStartTipObj = Hidden(Child(root, "DLCStartTip", typeof(DlcStartTipCtr)));
            glob.InterationTips = Hidden(Child(root, "InterationTips"));
            glob.BalckPic = Hidden(Child(root, "BalckPic", typeof(UIPanel), typeof(TweenAlpha)));
            TestScene.AchievementNotices(root, 2);
            LGateShare.Instance.BattleUI = root;
            UnityEngine.Object.DontDestroyOnLoad(root);
            return glob;
        }

        /// <summary>
        /// The in-game menu (MainInterface prefab): child 0 the tab grids (ChoiseOneGrid's twelve tabs in the order
        /// Start names them), child 1 the menu camera, child 2 a confirm box, and the pages LateUpdate keeps in step.
        /// </summary>
        public static NewUICtr Menu()
        {
            GameObject ui = new GameObject("MainInterface(Clone)", typeof(UIParticleUnsacleTime));
            GameObject grids = Child(ui, "Grids");
            Child(ui, "MenuCamera");
            Hidden(Child(ui, "Confirm"));
            NewUICtr menu = ui.AddComponent<NewUICtr>();
            menu.ChoiseOneGrid = Child(grids, "ChoiseOneGrid");
            Children(menu.ChoiseOneGrid, typeof(UIToggle), "UIComprehensive", "UIEqment", "UICombatSkills", "UIRole", "UIProp", "UITask",
                "UIStory", "UIData", "UISavaLoad", "UISet", "UIEsc", "UINoteBook");
            menu.ChoiseTwoGrid = Child(grids, "ChoiseTwoGrid");
            menu.ChoiseThreeGrid = Hidden(Child(grids, "ChoiseThreeGrid"));
            menu.SkillYuanHuan = Child(ui, "SkillYuanHuan");
            menu.KeyTip = Child(ui, "KeyTip");
            menu.ControllerTip = Child(ui, "ControllerTip");
            menu.SkillsOptionGrid = Child(ui, "SkillsOptionGrid", typeof(UIGrid));
            menu.PropOperationUI = Hidden(Child(ui, "PropOperationUI", typeof(UISprite)));
            menu.PropIntroduces = Hidden(Child(ui, "PropIntroduces"));
            menu.EqumentFilterUI = Page(ui, "EqumentFilterUI");
            menu.PropUI = Page(ui, "PropUI");
            menu.DNAobj = Hidden(Child(ui, "DNAobj"));
            menu.SkillsDisPlay = Hidden(Child(ui, "SkillsDisPlay"));
            menu.MiniMapWindow = Child(ui, "MiniMapWindow");
            Hidden(Child(menu.MiniMapWindow, "ReturnQueJieMian"));
            menu.TaskPandectUI = Child(ui, "TaskPandectUI");
            menu.TaskUnderwayGrid = Child(menu.TaskPandectUI, "TaskUnderwayGrid");
            menu.TaskALLGrid = Child(menu.TaskPandectUI, "TaskALLGrid");
            Child(menu.TaskPandectUI, "TaskPandectScrollBar", typeof(UIScrollBar));
            ui.SetActive(false);
            LGateShare.Instance.MainUI = ui;
            UnityEngine.Object.DontDestroyOnLoad(ui);
            return menu;
        }

        /// <summary>A list page: child 0 its frame, child 5 its scroll bar.</summary>
        static GameObject Page(GameObject parent, string name)
        {
            GameObject page = Hidden(Child(parent, name));
            Child(page, "Frame", typeof(UISprite));
            Children(page, null, "Part1", "Part2", "Part3", "Part4");
            Child(page, "ScrollBar", typeof(UIScrollBar));
            return page;
        }

        /// <summary>
        /// The role page's attribute panel under the menu, as AttributeNumberUpdate reads it: the level and experience
        /// labels and bar, AttributeNumberMain (children 0 to 17 the stat rows, each with its value label as child 0,
        /// the HP and energy rows' bars as child 3), AttributeNumberSecondary, the item picture, and AttributeIntroduces
        /// (child 0 the type label, 1 the title, 2 to 5 the chips, 6 and 7 the texts).
        /// </summary>
        public static AttributeNumberUpdate AttributePanel(NewUICtr menu)
        {
            menu.AttributeNumberUI = Child(menu.gameObject, "AttributeNumberUI");
            AttributeNumberUpdate panel = menu.AttributeNumberUI.AddComponent<AttributeNumberUpdate>();
            panel.AttributeNumberUILvLable = Child(panel.gameObject, "Lv", typeof(UILabel));
            panel.AttributeNumberUIEXPLable = Child(panel.gameObject, "Exp", typeof(UILabel));
            panel.AttributeNumberUILvSprite = Child(panel.gameObject, "ExpBar", typeof(UISprite));
            panel.AttributeNumberMain = Child(panel.gameObject, "AttributeNumberMain", typeof(UILabel));
            for (int i = 0; i < 18; i++)
            {
                GameObject stat = Child(panel.AttributeNumberMain, "Stat" + i, typeof(UILabel));
                Child(stat, "Value", typeof(UILabel));
                if (i < 2)
                {
                    Children(stat, null, "Icon", "Frame");
                    Child(stat, "Bar", typeof(UISprite));
                }
            }
            panel.AttributeNumberSecondary = Child(panel.gameObject, "AttributeNumberSecondary", typeof(UILabel));
            panel.ItemObjPic = Child(panel.gameObject, "ItemObjPic", typeof(UISprite));
            panel.AttributeIntroduces = Child(panel.gameObject, "AttributeIntroduces");
            Child(Child(panel.AttributeIntroduces, "Type"), "Label", typeof(UILabel));
            Child(Child(panel.AttributeIntroduces, "Title", typeof(UILabel)), "Label", typeof(UILabel));
            for (int i = 2; i < 6; i++)
            {
                Child(Child(panel.AttributeIntroduces, "Chip" + i, typeof(UISprite)), "Label", typeof(UILabel));
            }
            Children(panel.AttributeIntroduces, typeof(UILabel), "Text", "Extra");
            return panel;
        }

        /// <summary>
        /// The items page with one item in its list (PropUI: child 1 the frame, child 3/0 the category pages, the
        /// first "PropGrid" with the item's row named by its ID, child 7 the category tabs) and the item action menu
        /// PropOperationUI (child 1 PropOperationUIGrid with the four actions, child 2 the title, child 3 the picture),
        /// with the yes/no box LateUpdate looks at.
        /// </summary>
        public static void ItemPage(NewUICtr menu, int propsID)
        {
            menu.PropUI.transform.GetChild(1).gameObject.AddComponent<UISprite>();
            GameObject pages = Child(menu.PropUI.transform.GetChild(3).gameObject, "PropTag");
            GameObject row = Child(Child(pages, "PropGrid"), propsID.ToString(), typeof(UIToggle));
            Child(row, "Name", typeof(UILabel)).GetComponent<UILabel>().text = LBase.Get<EProps>(propsID).Name;
            Child(menu.PropUI, "Part6");
            Child(Child(menu.PropUI, "PropType"), "All", typeof(UIToggle));
            Child(menu.PropOperationUI, "Bg");
            Children(Child(menu.PropOperationUI, "PropOperationUIGrid"), null, "PropOperationEquipment", "PropOperationEquipmentSplit",
                "PropOperationEquipmentHotbar", "PropOperationEquipmentDiscard");
            foreach (Transform action in menu.PropOperationUI.transform.GetChild(1))
            {
                action.gameObject.AddComponent<UIToggle>();
                action.gameObject.AddComponent<UILabel>();
            }
            Child(menu.PropOperationUI, "PropOperationTitle", typeof(UILabel));
            Child(Child(menu.PropOperationUI, "Picture", typeof(UISprite)), "Type", typeof(UILabel));
            menu.PropDiscardUI = Hidden(Child(menu.gameObject, "PropDiscardUI"));
        }

        /// <summary>
        /// A gate scene as its file would hold it: the gate root with the models' ResourcePool, the Art and the
        /// gate's own object (GateController, GateAreaTrigger); the gate entered first also has the PlayerBorn.
        /// </summary>
        public static void GateScene(string name, Vector3? playerBorn = null)
        {
            UnityHost.RegisterScene(name, () =>
            {
                GameObject root = new GameObject(name + "Root");
                GameObject model = Child(Child(root, "ResourcePool"), "Lachesis", typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider));
                Child(model, "LandingTrigger1");
                Child(root, "Art");
                GameObject gate = Child(root, name);
                gate.AddComponent<GateController>();
                Child(gate, "GateAreaTrigger", typeof(BoxCollider));
                if (playerBorn != null)
                {
                    GameObject born = Child(gate, "PlayerBorn");
                    born.transform.position = playerBorn.Value;
                    born.AddComponent<PlayerBorn>().m_PlayerPrefab = "Lachesis";
                }
            });
        }

        /// <summary>
        /// The MissionFails prefab with the controller OpenGameOver adds: child 1 the failure panel (background,
        /// Continue, ReturnMain, ReStart), child 2 the save picker (20 slots, children 3 to 5 of each its labels).
        /// </summary>
        public static GameOverCtr GameOverMenu(bool isPassDlc)
        {
            GameObject menu = new GameObject("MissionFails", typeof(UISoundCtr));
            Child(menu, "Camera");
            GameObject failure = Child(menu, "Failure");
            Child(failure, "Bg", typeof(UISprite));
            Children(failure, typeof(UIToggle), "Continue", "ReturnMain");
            Child(failure, "ReStart", typeof(UIToggle), typeof(UISprite));
            SelectSaveDataCtr picker = Hidden(Child(menu, "SelectSaveData")).AddComponent<SelectSaveDataCtr>();
            picker.ConfirmFace = Child(picker.gameObject, "ConfirmFace");
            picker.YesObj = Child(picker.ConfirmFace, "Yes", typeof(UIToggle));
            picker.NoObj = Child(picker.ConfirmFace, "No", typeof(UIToggle));
            GameObject list = Child(picker.gameObject, "List", typeof(TweenAlpha));
            picker.DownPoint = Child(list, "DownPoint");
            picker.UpPoint = Child(list, "UpPoint");
            picker.LoadGameScrollBar = Child(list, "ScrollBar", typeof(UIScrollBar));
            picker.LoadGameGrid = Child(Child(list, "ScrollView", typeof(UIScrollView)), "LoadGameGrid");
            for (int i = 0; i < 20; i++)
            {
                GameObject slot = Child(picker.LoadGameGrid, "Slot" + i, typeof(UIToggle));
                Children(slot, null, "Bg", "Frame");
                Child(slot, "ObjPicture", typeof(UITexture));
                Children(slot, typeof(UILabel), "Name", "explanation", "Time", "completion");
            }
            GameOverCtr ctr = menu.AddComponent<GameOverCtr>();
            ctr.IsPassDlcLevel = isPassDlc;
            TestGame.Run(0.6f);
            return ctr;
        }

        /// <summary>What EnterGate's fade leaves when it ends (where no overlay prefab is registered): the gate to load
        /// next.</summary>
        public static void FadeEndsInto(string gate)
        {
            LMapStatus.StatusID = null;
            LMapStatus.IsFirstGateLoad = true;
            LMapStatus.CurrentGateName = gate;
            LMapStatus.LoadedGateList.Clear();
            LMapStatus.LoadingAndLoadedGateList.Clear();
            LMapStatus.LoadingAndLoadedGateList.Add(gate);
            SceneManager.LoadScene(gate);
        }
    }

    public class FlowTests : IDisposable
    {
        readonly List<Action> statics;

        public FlowTests()
        {
            TestGame.Start();
            statics = FlowFixture.KeepStatics();
            TestGame.Forget<OtherStatusManager>();
            TestGame.Forget<AchievementManager>();
            SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
            LMapStatus.InGateChange = false;
            LMapStatus.IsInDlcLevel = false;
            LMapStatus.IsGameFirstOpened = true;
            LMapStatus.CurrentGateName = "Depulate";
            LGame.Run();
            LGame.IsPaused = false;
        }

        public void Dispose()
        {
            UnityHost.Reset();
            foreach (Action restore in statics)
            {
                restore();
            }
            TestGame.Forget<OtherStatusManager>();
            TestGame.Forget<AchievementManager>();
            SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
        }

        [Fact]
        public void NewGameTakesTheDifficultyAndPadLayoutThenTheOpeningFallsBackToDepulate()
        {
            StartUICtr title = FlowFixture.TitleMenu();
            TestScene.GateEntryPrefabs();
            FlowFixture.GateScene("Depulate", new Vector3(3f, 1f, 0f));
            CharPoolManager.GateID = 0;
            UnityHost.RegisterScene("opening", () =>
            {
                GameObject camera = new GameObject("OpeningCamera", typeof(Camera));
                OpeningScene scene = camera.AddComponent<OpeningScene>();
                scene.MediaPlayer = camera.AddComponent<MediaPlayer>();
                scene.EnterGo = new GameObject("EnterGo").AddComponent<Text>();
            });

            // Title menu: Down to "new game", Enter opens the difficulty list on its first entry.
            TestGame.Key(KeyCode.S, () => TestScene.Call(title, "MainInterface"));
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "MainInterface"));
            Assert.False(title.mainFace.activeSelf);
            Assert.True(title.NewGameSelectJieMian.transform.GetChild(0).GetComponent<UIToggle>().value);

            // Difficulty: Down to the second entry, Enter: difficulty 2; never set up, so the pad layout panel opens.
            TestGame.Key(KeyCode.S, () => TestScene.Call(title, "NewGameSelect"));
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "NewGameSelect"));
            Assert.Equal(2, StatusManager.Instance.GStatus.DifficultyLevel);
            Assert.True(title.FirstSettingPanel.activeSelf);
            Assert.False(title.NewGameSelectJieMian.activeSelf);

            // Layout: Down to layout 1, Enter asks, Enter confirms: the layout and the "set up" flag are saved.
            TestGame.Key(KeyCode.S, () => TestScene.Call(title, "FirstSettingCtr"));
            Transform plans = title.FirstSettingPanel.transform.GetChild(2);
            Assert.Equal("HandlePlan_1", plans.GetChild(0).GetComponent<UISprite>().spriteName);
            Assert.True(plans.GetChild(3).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "FirstSettingCtr"));
            Assert.True(title.FirstSettingComfirm.activeSelf);
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "FirstSettingCtr"));
            Assert.True(TestScene.Get<bool>(title, "startChangeSence"));
            TestGame.Forget<OtherStatusManager>();
            Assert.True(OtherStatusManager.Instance.OtherStatus.isFirstSetting);
            Assert.Equal(1, OtherStatusManager.Instance.OtherStatus.HandlePlan);

            // The countdown's end loads "opening". The video can't be opened, so the scene's fallback runs at once:
            // a fresh game state that keeps the difficulty, and the entry to Depulate.
            TestScene.Call(title, "NewGame");
            TestGame.Run(0.1f);
            Assert.Equal("opening", SceneManager.GetActiveScene().name);
            Assert.Equal(Color.black, UnityEngine.Object.FindObjectOfType<Camera>().backgroundColor);
            Assert.Equal("False", PlayerPrefs.GetString("IsFirstOpenGame"));
            Assert.Equal(2, StatusManager.Instance.GStatus.DifficultyLevel);
            Assert.True(LMapStatus.InGateChange);

            // The entry's fade (the registered overlay) ends in Depulate, whose InitGate makes a new game's player at
            // its PlayerBorn from a new character pool (then stops at the gate's weather prefab, not registered).
            TestGame.Run(1.5f);
            Assert.Equal(("Depulate", null), (SceneManager.GetActiveScene().name, LMapStatus.StatusID));
            Assert.Equal(new Vector3(3f, 1f, 0f), LPlayerStatus.GetCurrentPlayer().transform.position);
            Assert.Equal(2, StatusManager.Instance.GStatus.DifficultyLevel);
            Assert.False(LMapStatus.IsGameFirstOpened);
        }

        [Fact]
        public void FinishingTheGameKeepsTheRoleAndTheNextNewGameCarriesItsGearOverWhenAsked()
        {
            // A game finished on hard with the Hall Blade worn and a tonic in the bag.
            TestPlayer.Create();
            FlowFixture.Shared();
            LPlayerPropsStatus.GetProps(21001, 1, false);
            LPlayerPropsStatus.GetProps(21002, 5, false);
            IMRole finished = LPlayerStatus.GetCurrentPlayerStatus();
            LPlayerPropsStatus.UseProps(finished.PropsList.First(p => p.PropID == 21001).ID, EquipmentSlot.Weapon);
            StatusManager.Instance.GStatus.DifficultyLevel = 2;
            TestScene.Event(GameEventType.GamePassAllGate);
            Assert.True(AchievementManager.Instance.AchievementData.AchievementList.Single(a => a.ID == 21001).IsFinished);
            Assert.Equal("Finished on hard", GameObject.Find("AchievementLable/Achievement0/Name").GetComponent<UILabel>().text);
            TestGame.Forget<OtherStatusManager>();
            Assert.Equal(new[] { 21001 }, OtherStatusManager.Instance.OtherStatus.PassGateIMRole.EquipmentList.Select(e => e.PropsID));

            // Back at the title, a new game: Enter on the difficulty asks whether to carry the gear over, "no"
            // preselected.
            LGateShare.Instance.CloseGate();
            StartUICtr title = FlowFixture.TitleMenu();
            title.NewGameSelectJieMian.SetActive(true);
            title.NewGameSelectJieMian.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "NewGameSelect"));
            Transform answers = title.NewGameSure.transform.GetChild(1).GetChild(1);
            Assert.True(title.NewGameSure.activeSelf);
            Assert.False(answers.GetChild(0).GetComponent<UIToggle>().value);
            Assert.True(answers.GetChild(1).GetComponent<UIToggle>().value);

            // The question takes the keys from the next frame on (LateUpdate notes it is open): Left is "yes", Enter.
            TestScene.Call(title, "LateUpdate");
            TestGame.Key(KeyCode.A, () => TestScene.Call(title, "NewGameChooseJC"));
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "NewGameChooseJC"));
            Assert.True(LGame.InheritEquipment);
            Assert.False(title.NewGameSure.activeSelf);
            Assert.True(TestScene.Get<bool>(title, "startChangeSence"));

            // The new game's player wears the blade and keeps only the equipment of the bag; its attack counts it.
            CharInstanceModel model = TestPlayer.Create().GetComponent<CharInstanceModel>();
            IMRole role = model.RoleStatus;
            Assert.Equal(new[] { 21001 }, role.EquipmentList.Select(e => e.PropsID));
            Assert.DoesNotContain(role.PropsList, p => p.PropID == 21002);
            double withBlade = role.FightAttribute.Attack;
            role.EquipmentList.Clear();
            Assert.Equal(40, withBlade - LPlayerStatus.RecalculateRoleAttribute(role, model, 0).Attack, 3);
        }

        [Fact]
        public void PauseMenuKeyOpensTheMenuAndEachKeyReachesTheHandlerOfTheCurrentMode()
        {
            GameObject player = TestPlayer.Create();
            TestScene.Call(TestPlayer.Gate, "ReadData");
            UIGlobCtr glob = FlowFixture.Shared();
            NewUICtr menu = glob.ui.GetComponent<NewUICtr>();
            TestScene.Child(menu.TaskUnderwayGrid, "Task1", typeof(UIToggle));
            TestScene.Child(menu.TaskUnderwayGrid, "Task2", typeof(UIToggle));
            TestGame.Run(0.1f);

            // The open key: the black overlay and a stopped game this frame, the menu on its equipment tab the next.
            TestGame.Key(KeyCode.Escape);
            Assert.True(menu.gameObject.activeSelf);
            Assert.True(LGame.IsStop);
            Assert.False(player.GetComponent<PlayerController>().enabled);
            Assert.Equal((NewUICtr.EnumOperation.Common, "UIEqment", 7, "2"), (menu.Operation, menu.Select, menu.SelectID, menu.FatherID));
            Assert.True(GameObject.Find("UIEqment").GetComponent<UIToggle>().value);
            Assert.False(menu.transform.GetChild(1).gameObject.activeSelf);
            Assert.False(GameObject.Find("MiniMapWindow_Mini"));
            // Half a second (unscaled) in, the menu camera shows; the overlay is gone after a second more.
            TestGame.Run(1.6f);
            Assert.True(menu.transform.GetChild(1).gameObject.activeSelf);
            Assert.False(glob.BalckPic.activeSelf);

            // Common: the arrows move over the EMainInterface rows, the toggles following.
            TestGame.Key(KeyCode.A);
            Assert.Equal(("UIRole", 2, "2"), (menu.Select, menu.SelectID, menu.FatherID));
            Assert.False(GameObject.Find("UIEqment").GetComponent<UIToggle>().value);
            Assert.True(GameObject.Find("UIRole").GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.S);
            TestGame.Key(KeyCode.S);
            Assert.Equal(("UITask", 4, "4"), (menu.Select, menu.SelectID, menu.FatherID));
            TestGame.Key(KeyCode.W);
            TestGame.Key(KeyCode.S);
            Assert.Equal("UITask", menu.Select);

            // Right on the task tab enters its list; Down now moves in the list, not over the tabs.
            TestGame.Key(KeyCode.D);
            Assert.Equal(NewUICtr.EnumOperation.TaskUnderway, menu.Operation);
            Assert.True(menu.TaskUnderwayGrid.transform.GetChild(0).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.S);
            Assert.Equal("Task2", menu.EnumOperationSelect);
            Assert.Equal("UITask", menu.Select);

            // Cancel in the list goes back to the tabs and leaves the menu open; Cancel on a tab closes it.
            TestGame.Key(KeyCode.Escape);
            Assert.Equal(NewUICtr.EnumOperation.Common, menu.Operation);
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(menu.TaskUnderwayGrid.transform.GetChild(1).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.Escape);
            Assert.False(menu.gameObject.activeSelf);
            Assert.False(LGame.IsStop);
            Assert.True(player.GetComponent<PlayerController>().enabled);
            Assert.Equal(("UIEqment", 7), (menu.Select, menu.SelectID));
            Assert.True(GameObject.Find("MiniMapWindow_Mini").activeSelf);
        }

        [Fact]
        public void TheRolePageAttributePanelShowsThePlayersLevelAndHp()
        {
            TestPlayer.Create();
            NewUICtr menu = FlowFixture.Shared().ui.GetComponent<NewUICtr>();
            AttributeNumberUpdate panel = FlowFixture.AttributePanel(menu);
            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            TestGame.Run(0.1f);
            role.CurHP = 40;

            // The menu opens; the panel in it reads the player at its start and fills its labels on the next frames.
            TestGame.Key(KeyCode.Escape);
            TestGame.Run(0.2f);
            Assert.Equal("Nível " + role.Level, panel.AttributeNumberUILvLable.GetComponent<UILabel>().text);
            Transform hp = panel.AttributeNumberMain.transform.GetChild(0);
            Assert.Equal(("HP", role.CurHP.ToString("f0") + "/" + role.FightAttribute.LifeLimit.ToString("f0")),
                (hp.GetComponent<UILabel>().text, hp.GetChild(0).GetComponent<UILabel>().text));
            Assert.Equal(("Level", "Experience"),
                (panel.AttributeNumberMain.GetComponent<UILabel>().text, panel.AttributeNumberSecondary.GetComponent<UILabel>().text));
        }

        [Fact]
        public void TheArrowKeysMoveOverTheItemActionMenu()
        {
            TestPlayer.Create();
            NewUICtr menu = FlowFixture.Shared().ui.GetComponent<NewUICtr>();
            FlowFixture.ItemPage(menu, 21002);
            TestGame.Run(0.1f);

            // The menu on the items tab, its page shown (the tab's toggle shows it in the prefab): Enter goes into the
            // list, Enter on the tonic opens its action menu on the first action.
            TestGame.Key(KeyCode.Escape);
            TestGame.Key(KeyCode.A);
            TestGame.Key(KeyCode.S);
            menu.PropUI.SetActive(true);
            TestGame.Key(KeyCode.Return);
            TestGame.Key(KeyCode.Return);
            Transform actions = GameObject.Find("PropOperationUIGrid").transform;
            Assert.Equal(("PropOperationEquipment", 74, "3"), (menu.Select, menu.SelectID, menu.FatherID));

            // Down goes to the quick-slot action of a usable item, Up back; there is nothing to the right.
            TestGame.Key(KeyCode.S);
            Assert.Equal(("PropOperationEquipmentHotbar", 76, "3"), (menu.Select, menu.SelectID, menu.FatherID));
            Assert.False(actions.GetChild(0).GetComponent<UIToggle>().value);
            Assert.True(actions.GetChild(2).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.W);
            TestGame.Key(KeyCode.D);
            Assert.Equal(("PropOperationEquipment", 74), (menu.Select, menu.SelectID));
            Assert.True(actions.GetChild(0).GetComponent<UIToggle>().value);
            Assert.False(actions.GetChild(2).GetComponent<UIToggle>().value);

            // Below the quick slot is Discard; Up from there goes back to the quick slot, as the tonic can be used.
            TestGame.Key(KeyCode.S);
            TestGame.Key(KeyCode.S);
            Assert.Equal(("PropOperationEquipmentDiscard", 77), (menu.Select, menu.SelectID));
            TestGame.Key(KeyCode.W);
            Assert.Equal(("PropOperationEquipmentHotbar", 76), (menu.Select, menu.SelectID));
        }

        [Fact]
        public void UsingAnItemRefreshesItsTabWithTheSameItemStillSelected()
        {
            TestPlayer.Create();
            NewUICtr menu = FlowFixture.Shared().ui.GetComponent<NewUICtr>();
            LPlayerPropsStatus.GetProps(21002, 3, false);
            IMRoleProps tonic = LPlayerStatus.GetCurrentPlayerStatus().PropsList.Single(p => p.PropID == 21002);
            // The rows' pool as UIPoolManager makes it from the Prop prefab: 0 name, 1 count, 2 named by the stack,
            // 4 icon, 6 uses, 7 the new mark.
            Set(typeof(ObjectPoolManager), "_Instance", null);
            GameObject prefab = FlowFixture.Hidden(new GameObject("Prop_" + LGame.CurrentLanguage, typeof(UIToggle)));
            FlowFixture.Children(prefab, typeof(UILabel), "Name", "Count");
            FlowFixture.Children(prefab, null, "Stack", "Frame");
            Child(prefab, "Icon", typeof(UISprite));
            Child(prefab, "Bg");
            Child(prefab, "Uses", typeof(UILabel));
            Child(prefab, "New", typeof(UISprite));
            ObjectPoolManager.Instance.AddPool(2, prefab, null);

            // The medicine tab with the tonic's row selected, as the bag's first fill leaves it.
            PropGridUICtr bag = new GameObject("PropGridUI").AddComponent<PropGridUICtr>();
            bag.enabled = false;
            bag.player = LPlayerStatus.GetCurrentPlayer();
            bag.MainInterface = menu.gameObject;
            bag.Father = Child(bag.gameObject, "PropGrid", typeof(UIGrid));
            ((GameObject)Call(bag, "CreateItem", tonic, 0, bag.Father)).GetComponent<UIToggle>().value = true;

            // One tonic used: the tab is rebuilt and the row of the same stack is selected again.
            tonic.Num--;
            Call(bag, "CreatRefish");
            Transform row = bag.Father.transform.GetChild(0);
            Assert.Equal((tonic.ID, "2"), (row.GetChild(2).name, row.GetChild(1).GetComponent<UILabel>().text));
            Assert.True(row.GetComponent<UIToggle>().value);
            Assert.Equal((NewUICtr.EnumOperation.PropGrid, "21002"), (menu.Operation, menu.EnumOperationSelect));
        }

        [Fact]
        public void ZeroHpOpensGameOverWhichClosesTheGateButNotInAChallengeGate()
        {
            GameObject player = TestPlayer.Create();
            UIGlobCtr glob = FlowFixture.Shared();
            glob.roleGameData = new RoleGameData();
            // The HP bar of the battle UI; TopLeft's child 6 is the low-HP overlay.
            GameObject topLeft = TestScene.Child(glob.gameObject, "TopLeft");
            for (int i = 0; i < 7; i++)
            {
                TestScene.Child(topLeft, "Part" + i);
            }
            TestScene.Child(topLeft, "PlayerLv", typeof(UILabel));
            TestScene.Child(topLeft, "PlayerEmpiricalValue", typeof(UILabel));
            TestScene.Child(topLeft, "HPBarLiang", typeof(UISprite), typeof(TweenAlpha));
            HpUIChange bar = TestScene.Child(topLeft, "HPBar", typeof(UIPanel)).AddComponent<HpUIChange>();
            bar.HPBarPanelShow = TestScene.Child(topLeft, "HPBarShow", typeof(UIPanel));
            // The low-HP call: the DialogCrt prefab, and the dialog box it opens from the battle UI's UIPool (a prefab,
            // kept out of the scene) with its head and line.
            UnityHost.RegisterPrefab("Prefabs/UI/DialogCrt", () => new GameObject("DialogCrt"));
            GameObject dialogBox = TestScene.Child(FlowFixture.Hidden(new GameObject("Prefabs")), "DialogBox", typeof(UIAnchor));
            TestScene.Child(dialogBox, "Head", typeof(UISprite));
            TestScene.Child(dialogBox, "DialogLabel", typeof(UILabel));
            glob.gameObject.AddComponent<UIPool>().DialogBox = dialogBox;
            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            TestGame.Run(0.5f);
            Assert.Equal(role.Level.ToString(), GameObject.Find("PlayerLv").GetComponent<UILabel>().text);

            // At 30% of the life limit or less the bar calls for help: TongYong_TK55's line shows in the dialog box.
            role.CurHP = role.FightAttribute.LifeLimit / 5;
            Func<string> line = () => GameObject.Find("DialogLabel") == null ? null : GameObject.Find("DialogLabel").GetComponent<UILabel>().text;
            Assert.True(TestGame.RunUntil(() => line() == "Your body is failing, Lachesis. Heal before you go on.", 2f));

            // In a challenge gate 0 HP is not the end.
            LGame.InChallengeGate = true;
            role.CurHP = 0;
            TestGame.Run(0.5f);
            Assert.NotNull(LGateShare.Instance.BattleUI);

            // Elsewhere it is, 0.2 s on, while the fade is on screen: the gate is closed (battle UI gone, menu
            // hidden, the game's state dropped, the next entry a first one). Its MissionFails prefab is not written,
            // so no menu follows here.
            LGame.InChallengeGate = false;
            Assert.False(LMapStatus.IsGameFirstOpened);
            new GameObject("BlackCtr");
            TestGame.Run(0.1f);
            Assert.NotNull(LGateShare.Instance.BattleUI);
            TestGame.Run(0.2f);
            Assert.Null(LGateShare.Instance.BattleUI);
            Assert.False(glob);
            Assert.False(glob.ui.activeSelf);
            Assert.Empty(StatusManager.Instance.GStatus.RoleStatusList);
            Assert.True(LMapStatus.IsGameFirstOpened);
            Assert.Null(UnityEngine.Object.FindObjectOfType<GameOverCtr>());
        }

        [Fact]
        public void GameOverContinueEntersASaveAndWithoutOneDoesNothing()
        {
            // No save: Enter on Continue loads nothing, and the menu takes further keys.
            GameOverCtr menu = FlowFixture.GameOverMenu(false);
            Assert.True(menu.transform.GetChild(1).GetChild(1).GetComponent<UIToggle>().value);
            Assert.Equal("renwushibai", menu.transform.GetChild(1).GetChild(0).GetComponent<UISprite>().spriteName);
            TestGame.Key(KeyCode.Return);
            TestGame.Run(0.5f);
            Assert.False(LMapStatus.InGateChange);
            TestGame.Key(KeyCode.S);
            Assert.True(menu.transform.GetChild(1).GetChild(2).GetComponent<UIToggle>().value);
            UnityEngine.Object.DestroyImmediate(menu.gameObject);

            // A save made in play, then game over (which closes the gate first): Continue enters the newest save
            // 0.3 s on (which save and gate, the entry's fade would take to its end; its overlay isn't registered here).
            TestPlayer.Create();
            FlowFixture.Shared();
            Assert.NotNull(LMapStatus.SaveGame("SaveGameStatus1"));
            LGateShare.Instance.CloseGate();
            menu = FlowFixture.GameOverMenu(false);
            TestGame.Key(KeyCode.Return);
            Assert.False(LMapStatus.InGateChange);
            TestGame.Run(0.3f);
            Assert.True(LMapStatus.InGateChange);
        }

        [Fact]
        public void GameOverReturnsToTheStartSceneAndAChallengeRestartsAtTheNextLevelOrFromASave()
        {
            UnityHost.RegisterScene("StartScenUI", () => new GameObject("StartScenUILoad"));
            GameOverCtr menu = FlowFixture.GameOverMenu(false);

            // Down to ReturnMain, Enter: the menu fades out and the start scene loads 2 s on.
            TestGame.Key(KeyCode.S);
            Assert.True(menu.transform.GetChild(1).GetChild(2).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.Return);
            TestGame.Run(1.5f);
            Assert.NotEqual("StartScenUI", SceneManager.GetActiveScene().name);
            TestGame.Run(0.6f);
            Assert.Equal("StartScenUI", SceneManager.GetActiveScene().name);

            // A passed challenge level offers only "go on", which enters the next level with the challenge's save.
            LMapStatus.IsInDlcLevel = true;
            LMapStatus.DlcLevelNum = 3;
            LMapStatus.DlcLevelStatusID = "SaveGameStatus1";
            menu = FlowFixture.GameOverMenu(true);
            Transform failure = menu.transform.GetChild(1);
            Assert.Equal("tiaozhanchenggong", failure.GetChild(0).GetComponent<UISprite>().spriteName);
            Assert.Equal("ContinueChallenge", failure.GetChild(3).GetComponent<UISprite>().spriteName);
            Assert.False(failure.GetChild(1).gameObject.activeSelf);
            Assert.True(failure.GetChild(3).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.Return);
            Assert.Equal(4, LMapStatus.DlcLevelNum);
            TestGame.Run(0.3f);
            Assert.True(LMapStatus.InGateChange);

            // A failed one offers "restart": the save picker, its slots filled from the saves; Cancel goes back.
            UnityEngine.Object.DestroyImmediate(menu.gameObject);
            LMapStatus.InGateChange = false;
            TestPlayer.Create();
            FlowFixture.Shared();
            LMapStatus.SaveGame("SaveGameStatus1");
            LGateShare.Instance.CloseGate();
            LMapStatus.IsInDlcLevel = true;
            menu = FlowFixture.GameOverMenu(false);
            failure = menu.transform.GetChild(1);
            GameObject picker = menu.transform.GetChild(2).gameObject;
            Assert.Equal(("tiaozhanshibai", "RestartDLC"), (failure.GetChild(0).GetComponent<UISprite>().spriteName, failure.GetChild(3).GetComponent<UISprite>().spriteName));
            TestGame.Key(KeyCode.Return);
            Assert.True(picker.activeSelf);
            Assert.False(failure.gameObject.activeSelf);
            Transform grid = picker.GetComponent<SelectSaveDataCtr>().LoadGameGrid.transform;
            Assert.Equal("<Vazio>", grid.GetChild(0).Find("Name").GetComponent<UILabel>().text);
            Assert.Equal("Depulate (Salvo-1)", grid.GetChild(1).Find("Name").GetComponent<UILabel>().text);
            TestGame.Key(KeyCode.Escape);
            Assert.False(picker.activeSelf);
            Assert.True(failure.gameObject.activeSelf);

            // Again, and the save: Down to slot 1, Enter, "yes": the level is entered again with it, 0.3 s on.
            TestGame.Key(KeyCode.Return);
            TestGame.Run(1f);
            TestGame.Key(KeyCode.S);
            TestGame.Key(KeyCode.Return);
            Assert.True(picker.GetComponent<SelectSaveDataCtr>().ConfirmFace.activeSelf);
            TestGame.Key(KeyCode.Return);
            Assert.False(LMapStatus.InGateChange);
            TestGame.Run(0.3f);
            Assert.True(LMapStatus.InGateChange);
        }

        [Fact]
        public void EnteringAGateLoadsThePlayerAndTheOpenNeighboursAndTheAreaTriggerChangesGate()
        {
            FlowFixture.Shared();
            TestScene.Set(typeof(GateController), "IsLoadMainUI", true);
            TestScene.Set(typeof(LMapStatus), "IsCreatedGateSharedObjects", false);
            FlowFixture.GateScene("Depulate_Hall", new Vector3(5f, 2f, 0f));
            FlowFixture.GateScene("Depulate_Yard");
            FlowFixture.GateScene("Depulate_Vault");
            GameObject title = TestScene.Child(GameObject.Find("UI Root"), "Titlebox");
            TestScene.Child(title, "TitleboxLabel", typeof(UILabel));

            // The fade of EnterGate ends in the Hall: LoadGate, InitGate and LoadPlayer run, then LoadComplated.
            LMapStatus.InGateChange = true;
            FlowFixture.FadeEndsInto("Depulate_Hall");
            GateController hall = GameObject.Find("Depulate_Hall").GetComponent<GateController>();
            Assert.True(TestGame.RunUntil(() => hall.IsAllLoadComplated, 5f));
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            Assert.Equal("Lachesis_Player", player.name);
            Assert.Equal("Player", player.tag);
            Assert.Equal(new Vector3(5f, 2f, 0f), player.transform.position);
            Assert.Equal(player.transform, LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>().m_TargetTransform);
            Assert.NotNull(hall.transform.Find("GateAreaTrigger").GetComponent<GateAreaTrigger>());
            Assert.False(LGame.IsStop);
            Assert.True(GameObject.Find("MiniMapWindow_Mini").activeSelf);

            // Its neighbours: the Yard loads beside it; the Vault's condition (level 99) is not met, so it stays out.
            Assert.True(TestGame.RunUntil(() => LMapStatus.LoadedGateList.Contains("Depulate_Yard"), 5f));
            Assert.False(LMapStatus.IsFirstGateLoad);
            Assert.Equal(new[] { "Depulate_Hall", "Depulate_Yard" }, LMapStatus.LoadingAndLoadedGateList);
            Assert.Null(GameObject.Find("Depulate_Vault"));
            Assert.Equal(new Vector3(5f, 2f, 0f), player.transform.position);

            // The player walks into the Yard's area: no change while the entry's fade is on, then the Yard is current.
            Collider body = player.GetComponent<Collider>();
            GateAreaTrigger yardArea = GameObject.Find("Depulate_Yard").transform.Find("GateAreaTrigger").GetComponent<GateAreaTrigger>();
            TestScene.Call(yardArea, "OnTriggerEnter", body);
            Assert.Equal("Depulate_Hall", LMapStatus.CurrentGateName);
            LMapStatus.InGateChange = false;
            TestScene.Call(yardArea, "OnTriggerEnter", body);
            Assert.Equal(("Depulate_Yard", "Depulate_Hall"), (LMapStatus.CurrentGateName, LMapStatus.PreviousGateName));
            Assert.Equal("Yard", GameObject.Find("TitleboxLabel").GetComponent<UILabel>().text);

            // At level 99 the Vault opens: back in the Hall, its neighbours are checked again and the Vault loads.
            LPlayerStatus.GetCurrentPlayerStatus().Level = 99;
            TestGame.Run(0.1f);
            TestScene.Call(hall.transform.Find("GateAreaTrigger").GetComponent<GateAreaTrigger>(), "OnTriggerEnter", body);
            Assert.Equal("Depulate_Hall", LMapStatus.CurrentGateName);
            Assert.True(TestGame.RunUntil(() => LMapStatus.LoadedGateList.Contains("Depulate_Vault"), 5f));
            Assert.Equal(new Vector3(5f, 2f, 0f), player.transform.position);
        }

        [Fact]
        public void ReturnToBaseFromTheMapWarpsToTheBaseOfTheRewardedTask()
        {
            GameObject player = TestPlayer.Create();
            UIGlobCtr glob = FlowFixture.Shared();
            NewUICtr menu = glob.ui.GetComponent<NewUICtr>();
            // The map page of the open menu: its return prompt and tips.
            GameObject map = menu.MiniMapWindow;
            MiniMapCtr ctr = map.AddComponent<MiniMapCtr>();
            ctr.enabled = false;
            ctr.IsInMenu = true;
            TestScene.Set(ctr, "gate", TestPlayer.Gate.MyGate);
            GameObject tip = TestScene.Child(map, "MiniMapTip");
            TestScene.Child(tip, "HandMove");
            TestScene.Child(tip, "KeyMove");
            GameObject returnTip = TestScene.Child(map, "ReturnCSDTip");
            TestScene.Child(returnTip, "HandTip");
            TestScene.Child(returnTip, "KeyTip");
            GameObject warning = TestScene.Child(returnTip, "WarningMsg", typeof(UILabel));
            Transform prompt = map.transform.Find("ReturnQueJieMian");
            TestScene.Child(prompt.gameObject, "ReturnQueJYes", typeof(UIToggle));
            TestScene.Child(prompt.gameObject, "ReturnQueJNo", typeof(UIToggle));
            TestGame.Run(0.1f);
            TestGame.Key(KeyCode.Escape);
            TestGame.Run(1.6f);

            // No base yet: the page warns and the return key does nothing.
            TestScene.Call(ctr, "OnEnable");
            Assert.True(warning.activeSelf);
            Assert.Equal("Não tem Base para retornada agora.", warning.GetComponent<UILabel>().text);
            TestGame.Key(KeyCode.U, () => TestScene.Call(ctr, "ReturnToBase"));
            Assert.False(prompt.gameObject.activeSelf);

            // Both early bases rewarded while the follow-up task 15000003 is open: the first base (gate 8) is offered.
            List<IMRoleTask> tasks = LPlayerStatus.GetCurrentPlayerStatus().TaskList;
            IMRoleTask[] early = { new IMRoleTask { TaskTemplateID = 8000003, State = IMRoleTaskState.GetRewards },
                new IMRoleTask { TaskTemplateID = 8000006, State = IMRoleTaskState.GetRewards }, new IMRoleTask { TaskTemplateID = 15000003, State = IMRoleTaskState.Progress } };
            tasks.AddRange(early);
            TestScene.Call(ctr, "OnEnable");
            Assert.False(warning.activeSelf);
            Assert.Equal(8, ((ReturnData)TestScene.Call(ctr, "CheckWarpData")).GateID);
            tasks.RemoveAll(t => early.Contains(t));

            // Task 8000006 rewarded: its base (gate 15) is open. U asks, Enter on "yes" closes the menu and warps.
            LPlayerStatus.GetCurrentPlayerStatus().TaskList.Add(new IMRoleTask { TaskTemplateID = 8000006, State = IMRoleTaskState.GetRewards });
            TestScene.Call(ctr, "OnEnable");
            Assert.False(warning.activeSelf);
            TestGame.Key(KeyCode.U, () => TestScene.Call(ctr, "ReturnToBase"));
            Assert.True(prompt.gameObject.activeSelf);
            Assert.True(prompt.Find("ReturnQueJYes").GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.Return, () => TestScene.Call(ctr, "KeyUpdate"));
            Assert.False(prompt.gameObject.activeSelf);
            Assert.False(menu.gameObject.activeSelf);
            TestGame.Run(0.1f);
            Assert.Equal(15, TestScene.Get<int>(typeof(LMapStatus), "WarpGateID"));
            Assert.Equal(new Vector3(941.27f, 98.36f, 0f), TestScene.Get<Vector3>(typeof(LMapStatus), "WarpGateTargetPosition"));
            Assert.NotNull(glob.roleGameData);
            Assert.False(player.GetComponent<PlayerController>().enabled);
            Assert.True(LMapStatus.InGateChange);
        }

        [Fact]
        public void ChallengeModeOpensAfterAFinishedGameAndItsLevelsOpenOnePastTheClearedOnes()
        {
            // A save from play, then back at the title (the gate closed).
            TestPlayer.Create();
            FlowFixture.Shared();
            LMapStatus.SaveGame("SaveGameStatus1");
            LGateShare.Instance.CloseGate();
            StartUICtr title = FlowFixture.TitleMenu();
            title.mainFace.SetActive(true);
            Func<int, bool> open = level => (bool)TestScene.Call(title, "IsPassDlc", level);

            // The title's fifth entry: no finished game, no challenge list.
            for (int i = 0; i < 4; i++)
            {
                TestGame.Key(KeyCode.S, () => TestScene.Call(title, "MainInterface"));
            }
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "MainInterface"));
            Assert.Equal("NDLC", TestScene.Get<GameObject>(title, "btn_dlc").GetComponent<UISprite>().spriteName);
            Assert.False(title.DlcFace.activeSelf);

            // After one, with levels 1 and 2 cleared: 1 to 3 are open (white), 4 on locked (grey).
            OtherStatusManager.Instance.OtherStatus.PassGateIMRole = new IMRole();
            OtherStatusManager.Instance.OtherStatus.PassDlcList = new List<string> { "Map_DLCLevel_01_1", "Map_DLCLevel_02_2" };
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "MainInterface"));
            Assert.True(title.DlcFace.activeSelf);
            Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(open));
            Assert.Equal(Color.white, title.DlcGrid.transform.GetChild(2).GetComponentInChildren<UILabel>().color);
            Assert.NotEqual(Color.white, title.DlcGrid.transform.GetChild(3).GetComponentInChildren<UILabel>().color);
            // A cleared entry opens the level its last part names, wherever it is in the list.
            OtherStatusManager.Instance.OtherStatus.PassDlcList.Add("Map_DLCLevel_10_50");
            Assert.True(open(50));
            OtherStatusManager.Instance.OtherStatus.PassDlcList.RemoveAt(2);

            // Level 4 is refused; level 3 goes on to the save slots.
            for (int i = 0; i < 3; i++)
            {
                TestGame.Key(KeyCode.S, () => TestScene.Call(title, "DlcMoveCtr"));
            }
            Assert.True(title.DlcGrid.transform.GetChild(3).GetComponent<UIToggle>().value);
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "DlcMoveCtr"));
            Assert.True(title.DlcFace.activeSelf);
            TestGame.Key(KeyCode.W, () => TestScene.Call(title, "DlcMoveCtr"));
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "DlcMoveCtr"));
            Assert.False(title.DlcFace.activeSelf);
            Assert.True(title.loadFace.activeSelf);

            // Slot 1, "yes": the challenge level 3 is entered with that save, 0.3 s on.
            title.LoadGameGrid.transform.GetChild(1).GetComponent<UIToggle>().value = true;
            title.confirmFace.SetActive(true);
            title.yesobj.GetComponent<UIToggle>().value = true;
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "Confirm"));
            Assert.Equal(3, LMapStatus.DlcLevelNum);
            TestGame.Run(0.3f);
            Assert.True(LMapStatus.InGateChange);
        }

        [Fact]
        public void ChallengeEndRecordsEachLevelOnceWithItsCount()
        {
            TestPlayer.Create();
            FlowFixture.Shared();
            LMapStatus.CurrentGateName = "DLCLevel03";
            LMapStatus.IsInDlcLevel = true;
            LMapStatus.DlcLevelNum = 3;
            OtherStatusManager.Instance.OtherStatus.PassDlcList.Add("Map_DLCLevel_01_1");

            // The level's end event, twice: the level is recorded once (and saved) and the count of cleared levels
            // reaches the achievement's 2. On the Tencent platform the count also goes to its leaderboard: the rail
            // stand-in has no platform to take it, and the game goes on.
            TestGame.WithConfig("PlatformName", "tencent", () =>
            {
                TestScene.Event(GameEventType.DLCGameEnd);
                TestScene.Event(GameEventType.DLCGameEnd);
            });
            TestGame.Forget<OtherStatusManager>();
            Assert.Equal(new[] { "Map_DLCLevel_01_1", "Map_DLCLevel_03_3" }, OtherStatusManager.Instance.OtherStatus.PassDlcList);
            IMAchievement challenger = AchievementManager.Instance.AchievementData.AchievementList.Single(a => a.ID == 21002);
            Assert.True(challenger.IsFinished);
            Assert.Equal(2, challenger.Value);
            Assert.False(TencentSDKManager.IsRailInitialize);
        }

        [Fact]
        public void ChallengeTimeLimitCountsDownAndEndsTheLevelInGameOver()
        {
            TestPlayer.Create();
            UIGlobCtr glob = FlowFixture.Shared();
            DLCTipCtr tip = glob.DLCTipObj.GetComponent<DLCTipCtr>();
            LMapStatus.CurrentGateName = "DLCLevel03";
            LMapStatus.IsInDlcLevel = true;

            // The limit event: the countdown shows on the battle UI and runs, in whole seconds left.
            TestScene.Event(GameEventType.SetDLCTime, "2");
            TestGame.Run(0.1f);
            Assert.True(glob.DLCTipObj.activeSelf);
            Assert.Equal("Hora do Desafio: 1s", glob.DLCTipObj.GetComponentInChildren<UILabel>().text);

            // Out of time (under half a second left), with the fade on screen: game over, which closes the gate.
            new GameObject("BlackCtr");
            TestGame.Run(1.2f);
            Assert.NotNull(LGateShare.Instance.BattleUI);
            TestGame.Run(0.5f);
            Assert.True(tip.IsOver);
            Assert.Null(LGateShare.Instance.BattleUI);
        }

        [Fact]
        public void ChallengeGateIsEnteredWithItsTasksAndLeftBackWhereThePlayerWas()
        {
            GameObject player = TestPlayer.Create();
            UIGlobCtr glob = FlowFixture.Shared();
            player.transform.position = new Vector3(12f, 3f, 0f);

            // Entering the Vault's challenge: where the player was is kept, the game saved under its own ID, the
            // challenge's task received (its banner shown), and the warp starts with its motion (whose end, an
            // animation event, goes on to the gate).
            TestScene.Event(GameEventType.EnterChallengeGate, "2103", "1021001");
            Assert.True(LGame.InChallengeGate);
            Assert.Equal((1, new Vector3(12f, 3f, 0f)), (LGame.EnterChallengeGateBeforeGateID, LGame.EnterChallengeGateBeforePlayerPosition));
            Assert.Contains(StatusManager.Instance.GetGameList(), g => g.ID == "ChallengeGateID" && g.MapName == "Depulate");
            Assert.Equal(IMRoleTaskState.Progress, LPlayerStatus.GetCurrentPlayerStatus().TaskList.Single(t => t.TaskTemplateID == 1021001).State);
            Assert.Equal("Survive the trial", GameObject.Find("UIMissionsName").GetComponent<UILabel>().text);
            Assert.NotNull(glob.roleGameData);
            Assert.False(player.GetComponent<PlayerController>().enabled);
            Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Transmit_Start"));
            Assert.Equal(2103, TestScene.Get<int>(typeof(LMapStatus), "WarpGateID"));
            LMapStatus.WarpGatePlayerGo();
            Assert.True(LMapStatus.InGateChange);

            // Leaving it: the warp goes back to the gate and place it was entered from, the task is dropped and the
            // challenge state cleared.
            LMapStatus.InGateChange = false;
            TestScene.Event(GameEventType.ExitChallengeGate);
            Assert.Equal(1, TestScene.Get<int>(typeof(LMapStatus), "WarpGateID"));
            Assert.Equal(new Vector3(12f, 3f, 0f), TestScene.Get<Vector3>(typeof(LMapStatus), "WarpGateTargetPosition"));
            Assert.DoesNotContain(LPlayerStatus.GetCurrentPlayerStatus().TaskList, t => t.TaskTemplateID == 1021001);
            Assert.False(LGame.InChallengeGate);
            Assert.Equal((0, string.Empty), (LGame.EnterChallengeGateBeforeGateID, LGame.EnterChallengeGateTasks));
        }

        [Fact]
        public void ChallengeGateIsLeftBackWhereThePlayerWasAlsoWhenThePlayerIsGone()
        {
            GameObject player = TestPlayer.Create();
            FlowFixture.Shared();
            player.transform.position = new Vector3(12f, 3f, 0f);
            TestScene.Event(GameEventType.EnterChallengeGate, "2103", "1021001");
            LMapStatus.WarpGatePlayerGo();
            LMapStatus.InGateChange = false;

            // The player's character is gone when the challenge is left: the warp back still starts, to the gate and
            // place it was entered from, and the challenge state is cleared.
            UnityEngine.Object.DestroyImmediate(player);
            TestScene.Event(GameEventType.ExitChallengeGate);
            Assert.Equal(1, TestScene.Get<int>(typeof(LMapStatus), "WarpGateID"));
            Assert.Equal(new Vector3(12f, 3f, 0f), TestScene.Get<Vector3>(typeof(LMapStatus), "WarpGateTargetPosition"));
            Assert.DoesNotContain(LPlayerStatus.GetCurrentPlayerStatus().TaskList, t => t.TaskTemplateID == 1021001);
            Assert.False(LGame.InChallengeGate);
        }

        [Fact]
        public void GameEndRecordsTheFinishedGameAndTheEndingSkipsBackToTheTitle()
        {
            // The stat server the game reports to (ServerAddress), on a loopback port of this test's own.
            int port = TestGame.FreePort();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            var stats = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext visit = server.GetContext();
                    stats[visit.Request.QueryString["type"]] = visit.Request.QueryString["intValue"];
                    visit.Response.Close();
                }
            });
            UnityHost.RegisterScene("StartScenUI", () => new GameObject("StartScenUILoad"));
            UnityHost.RegisterScene("ending_EN", () =>
            {
                EnddingCtr ending = new GameObject("Ending", typeof(Animator)).AddComponent<EnddingCtr>();
                ending.SkipTip = new GameObject("SkipTip").AddComponent<Text>();
                ending.ShowSkipTime = 3f;
            });
            try
            {
                TestPlayer.Create();
                FlowFixture.Shared();
                IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
                StatusManager.Instance.GStatus.DifficultyLevel = 1;

                // The last scene's event: the finished game's flags and role are saved, the achievements counted
                // (the hard one only gets the difficulty 1), and the stats of a game finished on normal sent.
                TestGame.WithConfig("ServerAddress", "127.0.0.1:" + port, () => TestScene.Event(GameEventType.GameEndScene));
                TestGame.Forget<OtherStatusManager>();
                Assert.True(OtherStatusManager.Instance.OtherStatus.IsPassGame);
                Assert.Equal(role.Level, OtherStatusManager.Instance.OtherStatus.PassGateIMRole.Level);
                IMAchievement hard = AchievementManager.Instance.AchievementData.AchievementList.Single(a => a.ID == 21001);
                Assert.Equal((1, false), (hard.Value, hard.IsFinished));
                Assert.True(TestGame.RunUntil(() => stats.Count == 3), string.Join(",", stats.Keys));
                Assert.Equal("1", stats["passgame_simple"]);
                Assert.Equal(role.Level.ToString(), stats["passgame_simple_playerlevel"]);
                Assert.Equal("0", stats["passgame_equipmenttotallevel"]);

                // The ending scene (its fade's overlay isn't registered here: loaded as the fade's end would): Enter is
                // taken only once the skip prompt shows, then back to the title.
                SceneManager.LoadScene("ending_" + LGame.CurrentLanguage);
                TestGame.Run(0.1f);
                Text skip = UnityEngine.Object.FindObjectOfType<EnddingCtr>().SkipTip;
                Assert.False(skip.gameObject.activeSelf);
                TestGame.Key(KeyCode.Return);
                Assert.Equal("ending_EN", SceneManager.GetActiveScene().name);
                TestGame.Run(3f);
                Assert.True(skip.gameObject.activeSelf);
                TestGame.Key(KeyCode.Return);
                Assert.Equal("StartScenUI", SceneManager.GetActiveScene().name);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ThanksScreenTakesAKeyAfterTwoSecondsAndClosesTheGameToTheTitle()
        {
            TestPlayer.Create();
            FlowFixture.Shared();
            UnityHost.RegisterScene("StartScenUI", () => new GameObject("StartScenUILoad"));
            // The ThanksGame prefab's screen.
            ThanksPlayCtr thanks = new GameObject("ThanksObj").AddComponent<ThanksPlayCtr>();
            UnityEngine.Object.DontDestroyOnLoad(thanks.gameObject);

            TestScene.Event(GameEventType.ThanksTrial);
            Assert.True(thanks.Open);
            Assert.True(LGame.IsPaused && LGame.InDrama);
            TestGame.Run(1f);
            TestGame.Key(KeyCode.J);
            Assert.True(thanks.Open);
            TestGame.Run(1f);
            TestGame.Key(KeyCode.J);
            Assert.False(LGame.IsPaused || LGame.InDrama);
            Assert.Equal("StartScenUI", SceneManager.GetActiveScene().name);
            Assert.False(thanks);
            Assert.Null(LGateShare.Instance.BattleUI);
            Assert.True(LMapStatus.IsGameFirstOpened);
        }

        [Fact]
        public void TitleAboutPlaysTheCreditsAwayFromTheStartSceneAndExitQuits()
        {
            StartUICtr title = FlowFixture.TitleMenu();
            title.mainFace.SetActive(true);
            GameObject startScene = new GameObject("StartSecene");
            Camera camera = TestScene.Child(startScene, "Camera", typeof(Camera), typeof(AudioListener)).GetComponent<Camera>();
            AboutMeCtr about = new GameObject("AboutMe").AddComponent<AboutMeCtr>();
            about.AboutMeAnimatorCH = TestScene.Child(about.gameObject, "CH", typeof(Animator)).GetComponent<Animator>();
            about.AboutMeAnimatorEN = TestScene.Child(about.gameObject, "EN", typeof(Animator)).GetComponent<Animator>();
            about.AboutMeAnimatorCH.gameObject.SetActive(false);
            about.AboutMeAnimatorEN.gameObject.SetActive(false);

            // Up from "continue" wraps to the last entries: "about" (6) plays the credits in the language's animator
            // with the start scene moved away and its camera and listener off.
            TestGame.Key(KeyCode.W, () => TestScene.Call(title, "MainInterface"));
            TestGame.Key(KeyCode.W, () => TestScene.Call(title, "MainInterface"));
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "MainInterface"));
            Assert.True(about.AboutMeAnimatorEN.gameObject.activeSelf);
            Assert.False(title.mainFace.activeSelf);
            Assert.Equal(new Vector3(-10000f, 0f, 0f), startScene.transform.position);
            Assert.False(camera.enabled || camera.GetComponent<AudioListener>().enabled);
            // The credits' state runs to its end: all is put back.
            TestGame.Run(1.2f);
            Assert.False(about.AboutMeAnimatorEN.gameObject.activeSelf);
            Assert.True(title.mainFace.activeSelf);
            Assert.Equal(Vector3.zero, startScene.transform.position);
            Assert.True(camera.enabled && camera.GetComponent<AudioListener>().enabled);

            // Down to "exit", Enter: the application quits.
            TestGame.Key(KeyCode.S, () => TestScene.Call(title, "MainInterface"));
            Assert.False(UnityHost.QuitRequested);
            TestGame.Key(KeyCode.Return, () => TestScene.Call(title, "MainInterface"));
            Assert.True(UnityHost.QuitRequested);
        }

        [Fact]
        public void TimeChangeSlowsTimeForItsSpanAndAWeatherZoneSetsTheLight()
        {
            GameObject player = TestPlayer.Create();
            FlowFixture.Shared();
            // TimeChange: half speed for a second of real time, then back.
            TestScene.Event(GameEventType.TimeChange, "0.5", "1");
            Assert.Equal(0.5f, Time.timeScale);
            TestGame.Run(0.9f);
            Assert.Equal(0.5f, Time.timeScale);
            TestGame.Run(0.2f);
            Assert.Equal(1f, Time.timeScale);

            // A weather zone: the player's body entering it does nothing; its environment sensor (tagged
            // EnvironmentAware) moves the light to the zone's over its fade, and the weather state saved with the game
            // holds the zone's at once.
            WeatherTrigger zone = new GameObject("WeatherZone").AddComponent<WeatherTrigger>();
            zone.AmbientIntensity = 0.3f;
            zone.SunIntensity = 0.2f;
            zone.FogSetting = new FogSetting { FogMode = FogMode.Linear, FogStartDistance = 5f, FogEndDistance = 50f };
            GameObject sensor = TestScene.Child(player, "EnvironmentSensor", typeof(SphereCollider));
            sensor.tag = "EnvironmentAware";
            TestGame.Run(0.1f);
            TestScene.Call(zone, "OnTriggerEnter", player.GetComponent<Collider>());
            TestGame.Run(0.1f);
            Assert.NotEqual(0.3, StatusManager.Instance.GStatus.WeatherStatus.AmbientLightIntensity, 3);
            TestScene.Call(zone, "OnTriggerEnter", sensor.GetComponent<Collider>());
            TestGame.Run(0.1f);
            Assert.Equal(0.3, StatusManager.Instance.GStatus.WeatherStatus.AmbientLightIntensity, 3);
            Assert.NotEqual(0.3f, RenderSettings.ambientIntensity, 3);
            TestGame.Run(0.5f);
            Assert.Equal(0.3f, RenderSettings.ambientIntensity, 3);
            Assert.Equal(0.2f, LWeather.GetSunObj().GetComponent<Light>().intensity, 3);
            Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
        }

        [Fact]
        public void AnEffectOnRealTimeKeepsItsPaceInSlowMotionAfterAPause()
        {
            TestPlayer.Create();
            FlowFixture.Shared();
            // An effect played unscaled, its legacy clip on itself and on a part: EffectMgr drives both by real time
            // while time is slowed, also after the game was stopped and run again.
            GameObject effect = new GameObject("Burst");
            Animation[] clips = { effect.AddComponent<Animation>(), Child(effect, "Part").AddComponent<Animation>() };
            foreach (Animation clip in clips)
            {
                clip.clip = new AnimationClip { name = "Burst" };
            }
            SharedBattleCtr.GetSharedEffectMgr().AddEffToManager(effect, false);
            LGame.Stop();
            TestGame.Run(0.1f);
            LGame.Run();

            // Half speed; half a second of real time plays half of the one-second clip, on both.
            TestScene.Event(GameEventType.TimeChange, "0.5", "1");
            TestGame.Run(0.5f);
            foreach (Animation clip in clips)
            {
                Assert.InRange(clip["Burst"].normalizedTime, 0.4f, 0.6f);
            }
        }
    }
}
