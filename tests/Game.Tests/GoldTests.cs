using System;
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
    /// Gold and items: the store (buy, sell), paying an NPC, strengthen, dismantle and the smithy. The table rows used:
    /// props 17001 Vendor Blade (weapon, sells at 100), 17002 Iron Ore (weapon strengthen material), 17003 Repair Gel,
    /// 17004 Family Locket (not for sale), 17005 Alloy Plate (smithy product); store 17000 sells the gel at 30;
    /// formula 17301 (3 ore + 1 gel + 150 gold); Config IntensifyGold* 0.5 / 2 / 0.2.
    /// </summary>
    public class GoldTests
    {
        const int Blade = 17001, Ore = 17002, Gel = 17003, Locket = 17004, Plate = 17005;

        [Fact]
        public void StoreBuy_ChargesThePriceForTheAffordableCount()
        {
            IMRole role = GoldFixture.Start(70);
            StoreCtr store = GoldFixture.OpenStore();
            GoldFixture.Select(store, 2, Gel.ToString());

            GoldFixture.Key(store, KeyCode.Return);
            Assert.True(store.tipPanel.activeSelf);
            Assert.Equal("30", store.m_Consume.text);
            GoldFixture.Key(store, KeyCode.RightArrow);
            GoldFixture.Key(store, KeyCode.RightArrow);
            Assert.Equal("2", store.m_SaleNum.text);  // 70 gold buys two at 30
            GoldFixture.Key(store, KeyCode.Return);

            Assert.False(store.tipPanel.activeSelf);
            Assert.Equal(10, role.Gold);
            Assert.Equal(2, GoldFixture.Count(role, Gel));
            string stack = role.PropsList.Single(p => p.PropID == Gel).ID;
            Assert.NotNull(store.myPropGrid.transform.Find(stack));

            // A gel bought heals 20 when used.
            role.CurHP = 10;
            Assert.True(LPlayerPropsStatus.UseProps(stack, EquipmentSlot.None));
            Assert.Equal(30, role.CurHP);
        }

        [Fact]
        public void StoreBuy_RefusedWhenGoldIsShort()
        {
            IMRole role = GoldFixture.Start(20);
            StoreCtr store = GoldFixture.OpenStore();
            GoldFixture.Select(store, 2, Gel.ToString());

            GoldFixture.Key(store, KeyCode.Return);

            Assert.False(store.tipPanel.activeSelf);
            Assert.Equal(20, role.Gold);
            Assert.Equal(0, GoldFixture.Count(role, Gel));
        }

        [Fact]
        public void StoreSell_PaysSellPriceTimesCount_AndOffersOnlySellableItems()
        {
            IMRole role = GoldFixture.Start(0);
            LPlayerPropsStatus.GetProps(Ore, 5, false);
            LPlayerPropsStatus.GetProps(Locket, 1, false);
            StoreCtr store = GoldFixture.OpenStore();
            IMRoleProps ore = role.PropsList.Single(p => p.PropID == Ore);
            IMRoleProps locket = role.PropsList.Single(p => p.PropID == Locket);
            Assert.NotNull(store.myPropGrid.transform.Find(ore.ID));
            Assert.Null(store.myPropGrid.transform.Find(locket.ID));

            GoldFixture.Select(store, 1, ore.ID);
            GoldFixture.Key(store, KeyCode.Return);
            GoldFixture.Key(store, KeyCode.RightArrow);
            GoldFixture.Key(store, KeyCode.RightArrow);
            GoldFixture.Key(store, KeyCode.Return);

            Assert.Equal(30, role.Gold);  // 3 ore at 10
            Assert.Equal(2, GoldFixture.Count(role, Ore));
            Assert.Equal(1, GoldFixture.Count(role, Locket));
        }

        [Fact]
        public void NpcBuyItem_RunsTheSuccessListWhenGoldSuffices_ElseTheFailList()
        {
            IMRole role = GoldFixture.Start(60);
            UILabel dialog = GoldFixture.Subtitles();

            TestScene.Event(GameEventType.BuyItem, LPlayerStatus.GetCurrentPlayer(), "50", "17401", "17402");
            Assert.Equal(10, role.Gold);
            Assert.Equal(2, GoldFixture.Count(role, Gel));
            Assert.Equal("", dialog.text);

            TestScene.Event(GameEventType.BuyItem, LPlayerStatus.GetCurrentPlayer(), "50", "17401", "17402");
            Assert.Equal(10, role.Gold);
            Assert.Equal(2, GoldFixture.Count(role, Gel));
            Assert.Equal("Not enough gold.", dialog.text);
        }

        [Fact]
        public void NpcBuyBuffer_ChargesAndAddsAKnownStatus()
        {
            IMRole role = GoldFixture.Start(100);
            CharInstanceModel model = LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>();
            model.gameObject.layer = (int)ModelLayer.Character;  // as the Lachesis prefab sits (statuses take only characters)

            TestScene.Event(GameEventType.BuyBuffer, LPlayerStatus.GetCurrentPlayer(), "17599", "40");  // no such status: nothing is sold
            Assert.Equal(100, role.Gold);

            TestScene.Event(GameEventType.BuyBuffer, LPlayerStatus.GetCurrentPlayer(), "17501", "40");
            Assert.Equal(60, role.Gold);
            Assert.Contains(model.m_CharStatusResList, s => s.MoldeID == 17501);
        }

        [Fact]
        public void Strengthen_ChargesGoldAndOre_RaisesTheLevel_RollsTheMaterialAttributeAtLevelOne()
        {
            IMRole role = GoldFixture.Start(1000);
            UnityEngine.Random.InitState(1717);
            LPlayerPropsStatus.GetProps(Blade, 1, false);
            LPlayerPropsStatus.GetProps(Ore, 10, false);
            IMRoleProps blade = role.PropsList.Single(p => p.PropID == Blade);
            EnhanceCtr enhance = GoldFixture.Workshop<EnhanceCtr>();
            Assert.Equal(70, blade.Attribute.Attack);

            var materials = LPlayerPropsStatus.ListMaterial(false, blade, null);
            Assert.Equal(Ore, materials.Single().Key.PropID);
            Assert.True(materials.Single().Value);

            // Level 1: 100 x 0.5 x 2^1 gold, 2 ore; attack +70/7, crit +0.01, and the ore's AttackScale is rolled.
            LPlayerPropsStatus.IntensifyEquipment(false, blade, null, Ore);
            blade = role.PropsList.Single(p => p.PropID == Blade);
            Assert.Equal(1, blade.Level);
            Assert.Equal(900, role.Gold);
            Assert.Equal(8, GoldFixture.Count(role, Ore));
            Assert.Equal(80, blade.Attribute.Attack);
            Assert.Equal(0.06f, blade.Attribute.CriticalStrikeOdds, 4);
            Assert.Equal(0.05f, blade.Attribute.AttackScale, 4);
            Assert.Contains("AttackScale_0.05", blade.Attribute.attrList);
            Assert.Equal(new[] { "AttackScale" }, blade.IntensifyLevelMaterialLog);
            Assert.Equal("Attack +5.00%", Get<string>(enhance, "EnhanceResultInfo"));

            // Level 2: 100 x 0.5 x 2^2 gold, 4 ore; no roll.
            LPlayerPropsStatus.IntensifyEquipment(false, blade, null, Ore);
            Assert.Equal(2, blade.Level);
            Assert.Equal(700, role.Gold);
            Assert.Equal(4, GoldFixture.Count(role, Ore));
            Assert.Equal(90, blade.Attribute.Attack);
            Assert.Equal(0.05f, blade.Attribute.AttackScale, 4);
            Assert.Equal(new[] { 2, 4 }, blade.IntensifyMaterialLog.Select(m => m.Num));
        }

        [Fact]
        public void Strengthen_RefusedWithoutEnoughGoldOrOre()
        {
            IMRole role = GoldFixture.Start(99);
            LPlayerPropsStatus.GetProps(Blade, 1, false);
            LPlayerPropsStatus.GetProps(Ore, 10, false);
            IMRoleProps blade = role.PropsList.Single(p => p.PropID == Blade);
            EnhanceCtr enhance = GoldFixture.Workshop<EnhanceCtr>();
            UILabel tip = GoldFixture.EnhanceSelection(enhance, blade.ID, role.PropsList.Single(p => p.PropID == Ore).ID);

            Assert.False(LPlayerPropsStatus.ListMaterial(false, blade, null).Single().Value);
            LPlayerPropsStatus.IntensifyEquipment(false, blade, null, Ore);
            Assert.Equal(0, blade.Level);
            Assert.Equal(99, role.Gold);
            Assert.Equal(10, GoldFixture.Count(role, Ore));
            enhance.ShowErrorTip();
            Assert.True(enhance.errPanel.activeSelf);
            Assert.Equal("Not enough gold.", tip.text);

            role.Gold = 1000;
            role.PropsList.Single(p => p.PropID == Ore).Num = 1;
            Assert.False(LPlayerPropsStatus.ListMaterial(false, blade, null).Single().Value);
            LPlayerPropsStatus.IntensifyEquipment(false, blade, null, Ore);
            Assert.Equal(0, blade.Level);
            Assert.Equal(1000, role.Gold);
            Assert.Equal(1, GoldFixture.Count(role, Ore));
            enhance.ShowErrorTip();
            Assert.Equal("Not enough material.", tip.text);
        }

        [Fact]
        public void Strengthen_SpendingTheLastOreOfTwoRowsLeavesTheCursorOnTheReturnRow()
        {
            IMRole role = GoldFixture.Start(1000);
            LPlayerPropsStatus.GetProps(Blade, 1, false);
            LPlayerPropsStatus.GetProps(Ore, 100, false);
            IMRoleProps blade = role.PropsList.Single(p => p.PropID == Blade);
            IMRoleProps[] ore = role.PropsList.Where(p => p.PropID == Ore).ToArray();
            Assert.Equal(new[] { 1, 99 }, ore.Select(p => p.Num));
            ore[1].Num = 1;

            // The screen's material rows (StrengthenProp: name, icon, worn mark, count), one a stack of ore.
            UnityHost.RegisterPrefab("Prefabs/UI/StrengthenProp", () =>
            {
                GameObject row = new GameObject("StrengthenProp", typeof(UIToggle));
                Child(row, "Bg");
                Child(row, "Name", typeof(UILabel));
                Child(row, "Icon", typeof(UISprite));
                Child(row, "Worn", typeof(UISprite));
                Child(row, "Frame");
                Child(row, "Count", typeof(UILabel));
                return row;
            });
            EnhanceCtr enhance = GoldFixture.Workshop<EnhanceCtr>();
            enhance.EquipmentGrid = Child(enhance.gameObject, "EquipmentGrid");
            Child(enhance.EquipmentGrid, blade.ID);
            enhance.MaterialGrid = Child(enhance.gameObject, "MaterialGrid");
            Set(enhance, "RoleStatus", role);
            Set(enhance, "MaterialBar", Child(enhance.gameObject, "MaterialBar").AddComponent<UIScrollBar>());
            Call(enhance, "CreateMaterials");
            Assert.Equal(new[] { ore[0].ID, ore[1].ID }, Enumerable.Range(0, 2).Select(i => enhance.MaterialGrid.transform.GetChild(i).name));

            // The cursor on the second stack, Enter: level 1 takes both ores and the list is rebuilt with none.
            Set(enhance, "SelectMaterialNum", 1);
            LPlayerPropsStatus.IntensifyEquipment(false, blade, null, Ore);
            Set(enhance, "EnhanceMaterial", ore[1].ID);
            Call(enhance, "CreateMaterials");
            UnityHost.Tick(TestGame.Frame);
            Assert.Equal(1, blade.Level);
            Assert.Equal(1, enhance.MaterialGrid.transform.childCount);
            Assert.Equal("return", enhance.MaterialGrid.transform.GetChild(Get<int>(enhance, "SelectMaterialNum")).name);
        }

        [Fact]
        public void StrengthenPanel_BlanksOnTheReturnRow_ThenShowsTheNextBladeWithItsIconAndNoStaleCritRow()
        {
            IMRole role = GoldFixture.Start(1000);
            LPlayerPropsStatus.GetProps(Blade, 1, false);
            LPlayerPropsStatus.GetProps(21001, 1, false);
            PropDescCtr panel = GoldFixture.PropDescPanel();

            // The Vendor Blade: attack and its 5% crit.
            panel.InitPropData(role.PropsList.Single(p => p.PropID == Blade).ID, false);
            Assert.Equal((1f, 1f), (panel.m_Icon.alpha, panel.m_Attribute2.alpha));

            // The "return" row of the strengthen list blanks the panel.
            panel.InitPropEnhanceData("return", false, "return");
            Assert.Equal(string.Empty, panel.m_PropName.text);
            Assert.Equal(0f, panel.m_Icon.alpha);

            // The Hall Blade has no crit: its icon shows again, the crit row is hidden.
            panel.InitPropData(role.PropsList.Single(p => p.PropID == 21001).ID, false);
            Assert.Equal("Hall Blade", panel.m_PropName.text);
            Assert.Equal((1f, 0f), (panel.m_Icon.alpha, panel.m_Attribute2.alpha));
        }

        [Fact]
        public void Dismantle_ChargesTheLevelCost_ReturnsTheLoggedOre_AndAFreshBlade()
        {
            IMRole role = GoldFixture.Start(1000);
            UnityEngine.Random.InitState(1718);
            LPlayerPropsStatus.GetProps(Blade, 1, false);
            LPlayerPropsStatus.GetProps(Ore, 10, false);
            GoldFixture.Workshop<EnhanceCtr>();
            IMRoleProps blade = role.PropsList.Single(p => p.PropID == Blade);
            Assert.False(LPlayerPropsStatus.DecomposeEquipment(false, blade));  // level 0: nothing to take apart
            LPlayerPropsStatus.IntensifyEquipment(false, blade, null, Ore);
            Assert.Equal(900, role.Gold);
            Assert.Equal(8, GoldFixture.Count(role, Ore));

            role.Gold = 99;
            Assert.False(LPlayerPropsStatus.DecomposeEquipment(false, blade));
            Assert.Equal(1, blade.Level);
            Assert.Equal(8, GoldFixture.Count(role, Ore));

            role.Gold = 900;
            Assert.True(LPlayerPropsStatus.DecomposeEquipment(false, blade));
            Assert.Equal(800, role.Gold);  // 100 x 0.5 x 2^1
            Assert.Equal(10, GoldFixture.Count(role, Ore));
            IMRoleProps fresh = role.PropsList.Single(p => p.PropID == Blade);
            Assert.NotSame(blade, fresh);
            Assert.Equal(0, fresh.Level);
            Assert.Equal(70, fresh.Attribute.Attack);
            Assert.Empty(fresh.IntensifyMaterialLog);
        }

        [Fact]
        public void Smithy_CraftsWithMaterialsAndGold_RefusesWhenEitherIsShort()
        {
            IMRole role = GoldFixture.Start(200);
            LPlayerPropsStatus.GetProps(Ore, 5, false);
            LPlayerPropsStatus.GetProps(Gel, 1, false);
            SmithyCtr smithy = GoldFixture.OpenSmithy(17301);
            UnityEngine.UI.Text tip = smithy.TipKuang.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();

            TestScene.Call(smithy, "CreatProp");
            Assert.Equal("合成成功", tip.text);
            Assert.Equal(1, GoldFixture.Count(role, Plate));
            Assert.Equal(2, GoldFixture.Count(role, Ore));
            Assert.DoesNotContain(role.PropsList, p => p.PropID == Gel);
            Assert.Equal(50, role.Gold);

            TestScene.Call(smithy, "CreatProp");  // closes the tip
            Assert.False(smithy.TipKuang.activeSelf);

            // Missing materials: 2 ore and no gel.
            role.Gold = 1000;
            TestScene.Call(smithy, "CreatProp");
            Assert.True(smithy.TipKuang.activeSelf);
            Assert.NotEqual("合成成功", tip.text);
            Assert.Equal(1, GoldFixture.Count(role, Plate));
            Assert.Equal(1000, role.Gold);

            // Materials there, gold short.
            TestScene.Call(smithy, "CreatProp");  // closes the tip
            LPlayerPropsStatus.GetProps(Ore, 1, false);
            LPlayerPropsStatus.GetProps(Gel, 1, false);
            role.Gold = 149;
            TestScene.Call(smithy, "CreatProp");
            Assert.NotEqual("合成成功", tip.text);
            Assert.Equal(1, GoldFixture.Count(role, Plate));
            Assert.Equal(3, GoldFixture.Count(role, Ore));
            Assert.Equal(149, role.Gold);

            // The confirm dialog is open under the tip, Yes (child 1) chosen. Left moves to No, and Enter on No closes
            // the dialog and the tip; the next Enter opens the dialog again.
            smithy.TanchuKuang.SetActive(true);
            Child(smithy.TanchuKuang, "Title");
            Child(smithy.TanchuKuang, "Yes", typeof(UnityEngine.UI.Toggle), typeof(UnityEngine.UI.Image));
            Child(smithy.TanchuKuang, "No", typeof(UnityEngine.UI.Toggle), typeof(UnityEngine.UI.Image));
            smithy.TanchuKuang.transform.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            smithy.selectTanchu = true;
            TestGame.Key(KeyCode.LeftArrow, () => Call(smithy, "CompoundMoveCtr"));
            Assert.False(smithy.selectTanchu);
            TestGame.Key(KeyCode.Return, () => Call(smithy, "CompoundCtr"));
            Assert.False(smithy.TanchuKuang.activeSelf);
            Assert.False(smithy.TipKuang.activeSelf);
            TestGame.Key(KeyCode.Return, () => Call(smithy, "CompoundCtr"));
            Assert.True(smithy.TanchuKuang.activeSelf);
            Assert.True(smithy.selectTanchu);
        }
    }

    /// <summary>
    /// What the gate scene and the store/workshop screens hold for these jobs. The screens' prefabs are not written,
    /// so each screen is its controller on a GameObject with the objects its methods read; the state its Start and
    /// cursor would set (private fields) is set by name.
    /// </summary>
    internal static class GoldFixture
    {
        /// <summary>The player in a gate: the weather rig (pickup sounds play at its camera), the pickup label
        /// list, and tutorial pop-ups off (the HUD is not built).</summary>
        public static IMRole Start(double gold)
        {
            TestGame.Start();
            // A new game's first open (the other branch of LoadPlayer wants the robot-ball prefab).
            bool firstOpened = LMapStatus.IsGameFirstOpened;
            LMapStatus.IsGameFirstOpened = true;
            TestPlayer.Create();
            LMapStatus.IsGameFirstOpened = firstOpened;
            StatusManager.Instance.GStatus.NotNeedGuide = true;

            LWeather.LoadWeather(TestScene.WeatherRig());
            new GameObject("ItemsLable").AddComponent<ItemsLableCtr>();

            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            role.Gold = gold;
            return role;
        }

        public static int Count(IMRole role, int propID)
        {
            return role.PropsList.Where(p => p.PropID == propID).Sum(p => p.Num);
        }

        /// <summary>The dialog line LPlayerStatus.ShowErrorTip writes into ("SubtitlesObject").</summary>
        public static UILabel Subtitles()
        {
            GameObject subtitles = new GameObject("SubtitlesObject");
            GameObject center = Child(subtitles, "PlotRootCenter");
            Child(center, "Top");
            Child(center, "Side");
            GameObject dialog = Child(center, "MainDialog");
            GameObject label = Child(dialog, "MainDialogLabel");
            for (int i = 1; i < 6; i++)
            {
                Child(dialog, "Frame" + i);
            }
            return label.AddComponent<UILabel>();
        }

        /// <summary>The store screen for store 17000 (its goods and the player's stacks listed by UpdatePropList
        /// from a StoreItemObj row). The controller is disabled: its Start would load the row prefab.</summary>
        public static StoreCtr OpenStore()
        {
            GameObject ui = new GameObject("StoreUI");
            StoreCtr store = ui.AddComponent<StoreCtr>();
            store.enabled = false;
            store.storeID = 17000;
            store.tipPanel = Child(ui, "TipPanel");
            store.errPanel = Child(ui, "ErrPanel");
            store.myPropGrid = Child(ui, "MyPropGrid");
            store.myPropGrid.AddComponent<UIGrid>();
            store.storePropGrid = Child(ui, "StorePropGrid");
            store.storePropGrid.AddComponent<UIGrid>();
            store.bg_my = Child(ui, "bg_my");
            store.bg_store = Child(ui, "bg_store");
            store.m_NumPoint = Child(ui, "NumPoint");
            store.m_SaleNum = Child(ui, "SaleNum").AddComponent<UILabel>();
            store.m_Consume = Child(ui, "Consume").AddComponent<UILabel>();
            store.tipPanel.SetActive(false);
            store.errPanel.SetActive(false);

            GameObject row = Child(ui, "StoreItemObj");
            row.AddComponent<UIToggle>();
            for (int i = 0; i < 8; i++)
            {
                GameObject part = Child(row, "Part" + i);
                if (i == 2)
                {
                    part.AddComponent<UILabel>();
                }
                else if (i == 4 || i == 6 || i == 7)
                {
                    part.AddComponent<UISprite>();
                }
            }
            row.SetActive(false);

            Set(store, "player", GameObject.FindGameObjectWithTag("Player"));
            Set(store, "storeGoodsList", LBase.ListAllObject<EStoreProps>().Where(c => c.StoreID == store.storeID).ToList());
            Set(store, "propBar", Child(ui, "Prop Bar"));
            Set(store, "storeBar", Child(ui, "Store Bar"));
            Set(store, "m_template", row);
            store.UpdatePropList();
            return store;
        }

        /// <summary>The cursor on a row: side 1 the player's stacks (row named by stack ID), 2 the store's goods
        /// (row named by prop ID).</summary>
        public static void Select(StoreCtr store, int side, string rowName)
        {
            Set(store, "targetSideOfMy", side);
            Set(store, "targetPropID", rowName);
        }

        /// <summary>One key press in a frame, then the store's key handling for that frame.</summary>
        public static void Key(StoreCtr store, KeyCode key)
        {
            UnityHost.Press(key);
            UnityHost.Release(key);
            UnityHost.Tick(TestGame.Frame);
            Call(store, "UpdateKey");
        }

        /// <summary>A workshop screen's controller in the scene (IntensifyEquipment reports to the EnhanceCtr it
        /// finds), disabled: its Start would build rows from prefabs.</summary>
        public static T Workshop<T>() where T : MonoBehaviour
        {
            T ctr = new GameObject(typeof(T).Name).AddComponent<T>();
            ctr.enabled = false;
            return ctr;
        }

        /// <summary>The item panel of the strengthen screen: name and level, the four stat rows (children 2 to 5 of
        /// the panel, each with its label), the type icon and text, the description, the extra attributes and the
        /// upgrade-preview block.</summary>
        public static PropDescCtr PropDescPanel()
        {
            PropDescCtr panel = Workshop<PropDescCtr>();
            panel.m_PropName = Child(panel.gameObject, "Name").AddComponent<UILabel>();
            panel.m_Level = Child(panel.gameObject, "Level").AddComponent<UILabel>();
            UISprite[] rows = Enumerable.Range(1, 4).Select(i => Child(panel.gameObject, "Attribute" + i).AddComponent<UISprite>()).ToArray();
            foreach (UISprite row in rows)
            {
                Child(row.gameObject, "Label").AddComponent<UILabel>();
            }
            (panel.m_Attribute1, panel.m_Attribute2, panel.m_Attribute3, panel.m_Attribute4) = (rows[0], rows[1], rows[2], rows[3]);
            panel.m_Icon = Child(panel.gameObject, "Icon").AddComponent<UISprite>();
            panel.m_TypeFlag = Child(panel.gameObject, "Type").AddComponent<UILabel>();
            panel.m_Content = Child(panel.gameObject, "Content").AddComponent<UILabel>();
            panel.m_OtherAttr = Child(panel.gameObject, "OtherAttr").AddComponent<UILabel>();
            panel.m_EnhanceInfo = Child(panel.gameObject, "EnhanceInfo");
            Child(panel.m_EnhanceInfo, "Label").AddComponent<UILabel>();
            return panel;
        }

        /// <summary>The strengthen screen's cursor on an item row and a material row (named by stack ID, as its
        /// rows are), and its refusal panel: the label it writes and the toggle it checks.</summary>
        public static UILabel EnhanceSelection(EnhanceCtr enhance, string equipRow, string materialRow)
        {
            enhance.EquipmentGrid = Child(enhance.gameObject, "EquipmentGrid");
            Child(enhance.EquipmentGrid, equipRow);
            enhance.MaterialGrid = Child(enhance.gameObject, "MaterialGrid");
            Child(enhance.MaterialGrid, materialRow);
            enhance.errPanel = Child(enhance.gameObject, "ErrPanel");
            UILabel tip = Child(enhance.errPanel, "Label").AddComponent<UILabel>();
            Child(enhance.errPanel, "Ok").AddComponent<UIToggle>();
            enhance.errPanel.SetActive(false);
            Set(enhance, "RoleStatus", LPlayerStatus.GetCurrentPlayerStatus());
            return tip;
        }

        /// <summary>The smithy screen with a formula row chosen: the confirm and result panels, and what its Start
        /// and CreatCL read from the tables.</summary>
        public static SmithyCtr OpenSmithy(int formulaID)
        {
            SmithyCtr smithy = Workshop<SmithyCtr>();
            smithy.SmithyID = 17000;
            smithy.TanchuKuang = Child(smithy.gameObject, "TanchuKuang");
            smithy.TipKuang = Child(smithy.gameObject, "TipKuang");
            Child(smithy.TipKuang, "Text").AddComponent<UnityEngine.UI.Text>();
            smithy.TipKuang.SetActive(false);
            smithy.Selectpeifang = "propsFormulaObj_" + formulaID;
            Set(smithy, "Player", GameObject.FindGameObjectWithTag("Player"));
            Set(smithy, "propsFormulaList", LBase.ListAllObject<EPropsFormula>().Where(c => c.ShopID == smithy.SmithyID).ToList());
            Set(smithy, "propsFormulaItemList", LBase.ListAllObject<EPropsFormulaItem>().Where(c => c.FormulaID == formulaID).ToList());
            return smithy;
        }
    }
}
