/*
 * Tests the player's items, equipment, quick bar, levelling, masteries, skill keys and drops, each
 * inside the scene CharacterFixture builds. Every test opens CharacterFixture.Begin in a using
 * block. Begin starts the test game, makes a new player at the test gate, loads the weather rig
 * and the HUD pickup list, and returns a disposable that puts back LWeather's statics and
 * LMapStatus.CurrentGateName. The other helpers build only the objects a test needs (quick bar,
 * skill menu, husk, drop), with names and child orders matching the positions the game code reads.
 * The tests then call the game's status classes and events directly and advance frames with
 * TestGame.Run so that timed work can finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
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
    /// The gate scene around the player for the character's jobs: the weather rig (gate camera and sound listener, which
    /// pickups and sounds use) and the HUD's pickup list "ItemsLable". The player has switched the tutorial pop-ups
    /// off. Dispose puts back what it changed of the game's statics: LWeather's cached rig, LMapStatus.CurrentGateName.
    /// </summary>
    internal static class CharacterFixture
    {
        /// <summary>
        /// Hands out the player and its status through out parameters. The returned IDisposable
        /// must be disposed, or the changed statics leak into later tests.
        /// </summary>
        public static IDisposable Begin(out GameObject player, out IMRole role)
        {
            // The action returned here puts back LWeather's statics as they are at this moment. It
            // is taken before TestGame.Start and LoadWeather run, so calling it undoes the rig
            // cached below.
            Action weatherCache = TestGame.KeepStatics(new[] { typeof(LWeather) });
            string gateName = LMapStatus.CurrentGateName;
            // Restore is built before anything changes. That lets the catch below undo a setup
            // that throws halfway, because the caller never receives the disposable in that case.
            Restore restore = new Restore(() =>
            {
                LMapStatus.CurrentGateName = gateName;
                weatherCache();
            });
            try
            {
                TestGame.Start();
                // A new game: TestPlayer.Create makes the player through LoadPlayer's first-opening branch.
                LMapStatus.IsGameFirstOpened = true;
                player = TestPlayer.Create();
                // This is the status object the game itself changes, so the tests read its fields
                // after each game call instead of holding copies.
                role = LPlayerStatus.GetCurrentPlayerStatus();
                // The gate the scene is (EnterGate names it before loading the scene).
                LMapStatus.CurrentGateName = TestPlayer.Gate.name;
                StatusManager.Instance.GStatus.NotNeedGuide = true;

                // LoadWeather caches this rig in LWeather's statics, which is why Begin saved
                // those statics first.
                LWeather.LoadWeather(TestScene.WeatherRig(settings: true));
                // The name is spelled as it stands because PickupTags finds the object by that
                // exact name.
                new GameObject("ItemsLable").AddComponent<ItemsLableCtr>();
                // Once setup succeeds, undoing the changes is the caller's job through the using
                // block.
                return restore;
            }
            catch
            {
                // Undoes whatever setup already changed, then lets the original exception reach
                // the test.
                restore.Dispose();
                throw;
            }
        }

        /// <summary>The pickup lines the HUD has queued.</summary>
        public static List<string> PickupTags()
        {
            // Each queued line has the form seen in the chest test, for example "Husk Shard
            // +3#Prop_Meterials#0": the name with the count, then the sprite, then further fields.
            return GameObject.Find("ItemsLable").GetComponent<ItemsLableCtr>().InitList.Cast<string>().ToList();
        }

        /// <summary>Bag entries of the item, in bag order.</summary>
        public static List<IMRoleProps> Bag(IMRole role, int propsID)
        {
            // Where keeps bag order, and a stack can sit in more than one entry. The tests call
            // Single on the result to assert that exactly one entry exists.
            return role.PropsList.Where(p => p.PropID == propsID).ToList();
        }

        /// <summary>
        /// The HUD's quick bar as its prefab holds it: six icons (a sprite, and a count label as child 1) in IconObj,
        /// the clip panel at child 2/0, the fight cameras it resets and UIMissionsName for its use sound.
        /// </summary>
        public static HotbarCtr Hotbar()
        {
            GameObject fight = new GameObject("CameraFightRoot");
            // Both fight cameras need a Camera component, since the quick bar resets them.
            fight.AddComponent<Camera>();
            Child(fight, "CameraFight").AddComponent<Camera>();
            // An empty object is enough here; the game only looks it up by name for the use sound.
            new GameObject("UIMissionsName");
            GameObject bar = new GameObject("Hotbar");
            GameObject icons = Child(bar, "IconObj");
            for (int i = 0; i < 6; i++)
            {
                // Icon1 is the second icon. The quick-bar test reads slot position 1 from it.
                GameObject icon = Child(icons, "Icon" + i);
                icon.AddComponent<UISprite>();
                Child(icon, "Frame");
                // Frame is created first, so Count becomes child 1. The quick-bar test reads it as
                // Icon1.GetChild(1).
                Child(icon, "Count").AddComponent<UILabel>();
            }
            // Back sits between IconObj (child 0) and Clip, which puts Clip at child 2 as the
            // summary's path 2/0 requires.
            Child(bar, "Back");
            Child(Child(bar, "Clip"), "Panel").AddComponent<UIPanel>();
            return bar.AddComponent<HotbarCtr>();
        }

        /// <summary>
        /// A training husk, made as the gate's NPCBorn makes its enemies: its model in the gate's ResourcePool, the
        /// pool built again for it, LMapStatus.CreateChar, the NPC tag.
        /// </summary>
        public static GameObject Husk()
        {
            // The model sits under the gate's ResourcePool and carries the name that CreateChar is
            // given below.
            GameObject model = Child(TestPlayer.Gate.GateRoot.transform.Find("ResourcePool").gameObject, "TrainingHusk");
            model.AddComponent<Animator>();
            model.AddComponent<Rigidbody>();
            model.AddComponent<CapsuleCollider>();
            // GateID is cleared so that LoadGateCharToPool builds the pool again, now including
            // the model just added.
            CharPoolManager.GateID = 0;
            CharPoolManager.LoadGateCharToPool(TestPlayer.Gate);
            // The third argument names this instance; the first name picks the model from the
            // pool.
            GameObject husk = LMapStatus.CreateChar(TestPlayer.Gate, "TrainingHusk", "TrainingHusk_1");
            husk.tag = "NPC";
            return husk;
        }

        /// <summary>
        /// The main menu's skill pages as NewUICtr reads them: the mastery grid (cells named by
        /// SkillGriddingCtr from their child 1 "tier#location"), the skill slots (child 0 of SkillsConfiguration),
        /// the skill option list SkillsOptionGrid (an entry per skill ID; its child 4 shows the lock) and the two
        /// notices.
        /// </summary>
        public static NewUICtr SkillMenu(IMRole role, params int[] optionSkills)
        {
            // The name matches an instantiated prefab's name.
            NewUICtr ui = new GameObject("MainInterface(Clone)").AddComponent<NewUICtr>();
            ui.RoleStatus = role;
            ui.SkillsGriddingGrid = new GameObject("SkillsGriddingGrid");
            // Title takes child 0, so the two cells are children 1 and 2. Select and the asserts
            // use those indices.
            Child(ui.SkillsGriddingGrid, "Title");
            // The names read as "tier#location": "1#1" is tier 1, location 1, and "2#1" is tier 2,
            // location 1.
            foreach (string place in new[] { "1#1", "2#1" })
            {
                GameObject cell = Child(ui.SkillsGriddingGrid, "Cell" + place);
                cell.AddComponent<UISprite>();
                cell.AddComponent<UIToggle>();
                GameObject line = Child(cell, "Line");
                Child(line, "Lit");
                Child(line, "Spark").AddComponent<ParticleSystem>();
                // Line is already child 0, so the place name lands at child 1, where
                // SkillGriddingCtr reads it. The grid test later expects child 2 ("ID") to be
                // renamed to the mastery's ID, and child 5 ("Lock") to be renamed "Close" once the
                // mastery is open.
                foreach (string name in new[] { place, "ID", "Skill", "Choice", "Lock" })
                {
                    Child(cell, name);
                }
            }
            ui.SkillsConfiguration = new GameObject("SkillsConfiguration");
            ui.SkillsConfiguration.AddComponent<TweenPosition>();
            // Slots is the first child, so it is child 0 of SkillsConfiguration, as the summary
            // states.
            GameObject slots = Child(ui.SkillsConfiguration, "Slots");
            // Four slots. Select(slots, 3) picks the fourth, which the skill-key test calls slot 4
            // (command 12).
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Child(slots, "Slot" + i);
                slot.AddComponent<UIToggle>();
                Child(slot, "Name").AddComponent<UILabel>();
                Child(slot, "Frame");
                Child(slot, "Icon").AddComponent<UISprite>();
            }
            Child(ui.SkillsConfiguration, "Passives");
            Child(Child(Child(ui.SkillsConfiguration, "Effects"), "View"), "Grid").AddComponent<UIGrid>();
            Child(Child(Child(ui.SkillsConfiguration, "Gridding"), "View"), "Grid").AddComponent<UIGrid>();
            ui.SkillsOption = new GameObject("SkillsOption");
            ui.SkillsOption.AddComponent<TweenPosition>();
            ui.SkillsOption.AddComponent<TweenAlpha>();
            Child(ui.SkillsOption, "Title");
            GameObject list = Child(ui.SkillsOption, "List");
            Child(list, "Bar");
            ui.SkillsOptionGrid = Child(Child(list, "View"), "SkillsOptionGrid");
            ui.SkillsOptionGrid.AddComponent<UIGrid>();
            // Option children are named by skill ID and kept in argument order. SkillMenu(role,
            // 18001, 18002) therefore puts Rising Cut at index 0 and Falling Cut at index 1.
            foreach (int skill in optionSkills)
            {
                GameObject option = Child(ui.SkillsOptionGrid, skill.ToString());
                option.AddComponent<UIToggle>();
                for (int i = 0; i < 5; i++)
                {
                    Child(option, "Part" + i);
                }
                // Part4 is the lock marker. Hiding it leaves every option unlocked until a test
                // shows it.
                option.transform.GetChild(4).gameObject.SetActive(false);
            }
            ui.CombatSkillsEffectPropNum0UI = new GameObject("Num0UI");
            // Back takes child 0, so Text is child 1, the label the grid test reads as the notice.
            Child(ui.CombatSkillsEffectPropNum0UI, "Back");
            Child(ui.CombatSkillsEffectPropNum0UI, "Text").AddComponent<UILabel>();
            Child(ui.CombatSkillsEffectPropNum0UI, "Ok").AddComponent<UIToggle>();
            // Both notices start hidden. The grid test checks activeSelf to see whether the game
            // opened one.
            ui.CombatSkillsEffectPropNum0UI.SetActive(false);
            ui.CombatSkillsEffectPropDiscardUI = new GameObject("DiscardUI");
            Child(ui.CombatSkillsEffectPropDiscardUI, "Back");
            Child(ui.CombatSkillsEffectPropDiscardUI, "Text");
            // Unlike Num0UI, the discard notice's Ok sits one level deeper, under Buttons.
            Child(Child(ui.CombatSkillsEffectPropDiscardUI, "Buttons"), "Ok").AddComponent<UIToggle>();
            ui.CombatSkillsEffectPropDiscardUI.SetActive(false);
            return ui;
        }

        /// <summary>Selects the one child of the list (a toggle) at index.</summary>
        public static void Select(GameObject list, int index)
        {
            // Sets every toggle, true only at index, so whatever was selected before is cleared.
            // Children without a toggle, such as a Title at 0, are skipped but still count in the
            // index: Select(grid, 1) picks Cell1#1.
            for (int i = 0; i < list.transform.childCount; i++)
            {
                UIToggle toggle = list.transform.GetChild(i).GetComponent<UIToggle>();
                if (toggle != null)
                {
                    toggle.value = i == index;
                }
            }
        }

        /// <summary>A dropped item as CreatDropProps places it: a PropsTrigger, listed in the player's CheckObjectTip.</summary>
        public static GameObject Drop(GameObject player, int propsID, QualityType quality, int num, Vector3 position)
        {
            GameObject drop = new GameObject("Drop" + propsID);
            drop.transform.position = position;
            // The drop is listed in the player's CheckObjectTip. The pickup test expects it to
            // leave this list once taken.
            player.GetComponent<CheckObjectTip>().m_InAreaPropObjs.Add(drop);
            PropsTrigger trigger = drop.AddComponent<PropsTrigger>();
            trigger.PropsID = propsID;
            trigger.Quality = quality;
            trigger.Num = num;
            return drop;
        }
    }

    public class CharacterTests
    {
        /// <summary>
        /// Item IDs in the test data. The same numbers also appear below as skill, mastery and
        /// passive IDs.
        /// </summary>
        const int Draught = 18001, Tonic = 18002, IronBlade = 18003, SteelBlade = 18004, Shard = 18005;

        [Fact]
        public void UsingADraughtRunsItsEventsAndSpendsOneFromTheStack()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                LPlayerPropsStatus.GetProps(Draught, 2, false);
                // Each draught adds 30 HP: 10 becomes 40 here, and 70 after the second use.
                role.CurHP = 10;
                string entry = CharacterFixture.Bag(role, Draught).Single().ID;

                // EquipmentSlot.None is passed because a draught is used, not worn.
                Assert.True(LPlayerPropsStatus.UseProps(entry, EquipmentSlot.None));
                Assert.Equal(40, role.CurHP);
                Assert.Equal(1, CharacterFixture.Bag(role, Draught).Single().Num);

                // The last one empties the stack, which leaves the bag.
                Assert.True(LPlayerPropsStatus.UseProps(entry, EquipmentSlot.None));
                Assert.Equal(70, role.CurHP);
                Assert.Empty(CharacterFixture.Bag(role, Draught));
                // The entry ID no longer exists once the stack is empty, so using it fails.
                Assert.False(LPlayerPropsStatus.UseProps(entry, EquipmentSlot.None));

                // "297" names item 297 itself, not a bag entry: used that way (isUseCYD) it runs its conditions and
                // events (it has none) with nothing to spend.
                Assert.True(LPlayerPropsStatus.UseProps("297", EquipmentSlot.None, true));
            }
        }

        [Fact]
        public void AnItemWhoseConditionFailsIsNotUsedNorSpent()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                // The tonic asks for level 3; the player is level 1.
                LPlayerPropsStatus.GetProps(Tonic, 1, false);
                role.CurHP = 10;
                IMRoleProps tonic = CharacterFixture.Bag(role, Tonic).Single();

                // A failed condition leaves both HP and the stack as they were.
                Assert.False(LPlayerPropsStatus.UseProps(tonic.ID, EquipmentSlot.None));
                Assert.Equal(10, role.CurHP);
                Assert.Equal(1, tonic.Num);

                role.Level = 3;
                Assert.True(LPlayerPropsStatus.UseProps(tonic.ID, EquipmentSlot.None));
                // The tonic adds 60 HP: 10 becomes 70, and its single unit leaves the bag.
                Assert.Equal(70, role.CurHP);
                Assert.Empty(CharacterFixture.Bag(role, Tonic));
            }
        }

        [Fact]
        public void EquippingOverAnEquippedSlotSwapsThePassivesAndTheAttributesAndBagsTheOldBlade()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                // The Rare quality given here is checked again when the blade comes back to the
                // bag.
                LPlayerPropsStatus.GetProps(IronBlade, 1, false, QualityType.Rare);
                LPlayerPropsStatus.GetProps(SteelBlade, 1, false);
                // A new player's life limit is 100.
                Assert.Equal(100, role.FightAttribute.LifeLimit);

                Assert.True(LPlayerPropsStatus.UseProps(CharacterFixture.Bag(role, IronBlade).Single().ID, EquipmentSlot.Weapon));
                Assert.Equal(IronBlade, role.EquipmentList.Single(e => e.Slot == EquipmentSlot.Weapon).PropsID);
                Assert.Empty(CharacterFixture.Bag(role, IronBlade));
                Assert.Equal(new[] { 18001 }, role.PassiveSkillsList);
                Assert.Equal(new[] { 18001 }, role.EquipmentPassiveSkillsList);
                // The iron blade adds 20 life: 100 becomes 120.
                Assert.Equal(120, role.FightAttribute.LifeLimit);

                Assert.True(LPlayerPropsStatus.UseProps(CharacterFixture.Bag(role, SteelBlade).Single().ID, EquipmentSlot.Weapon));
                Assert.Equal(SteelBlade, role.EquipmentList.Single().PropsID);
                Assert.Equal(new[] { 18002 }, role.PassiveSkillsList);
                Assert.Equal(new[] { 18002 }, role.EquipmentPassiveSkillsList);
                // The steel blade adds 50. The iron blade's 20 is taken off first, so the total is
                // 100 + 50 = 150, not 170.
                Assert.Equal(150, role.FightAttribute.LifeLimit);
                // The iron blade is back in the bag as it was worn.
                IMRoleProps back = CharacterFixture.Bag(role, IronBlade).Single();
                Assert.Equal(QualityType.Rare, back.quality);
                // A returned item is not flagged as new, unlike a fresh pickup.
                Assert.False(back.IsNew);
                Assert.Equal(20, back.Attribute.LifeLimit);
            }
        }
    
        [Fact]
        public void TheQuickBarUsesItsItemOnTheKeyWithAGapOfOneAndAHalfSeconds()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                LPlayerPropsStatus.GetProps(Draught, 3, false);
                LPlayerShortcutKeyStatus.SetShortcutKey("H", CharacterFixture.Bag(role, Draught).Single().ID, 1);
                // The whole stack moved to slot 1.
                Assert.Empty(CharacterFixture.Bag(role, Draught));
                IMRoleShortcutKey slot = role.ShortcutKeyList.Single();
                Assert.Equal((Draught, 3, 1), (slot.PropsID, slot.Num, slot.Position));
                CharacterFixture.Hotbar();
                UILabel count = GameObject.Find("Icon1").transform.GetChild(1).GetComponent<UILabel>();
                // One frame lets the quick bar draw its count.
                TestGame.Run(0.1f);
                Assert.Equal("3", count.text);

                // Each use runs the draught's +30 HP (the player also regenerates meanwhile).
                role.CurHP = 10;
                PressUseKey();
                // 10 + 30 = 40. The upper bound of 45 leaves room for the regeneration during the
                // press's 0.1 s frame.
                Assert.InRange(role.CurHP, 40, 45);
                Assert.Equal(2, slot.Num);

                // Pressed again within the gap: nothing.
                TestGame.Run(0.5f);
                int hp = role.CurHP;
                PressUseKey();
                // The upper bound allows one point of regeneration; the count stays at 2.
                Assert.InRange(role.CurHP, hp, hp + 1);
                Assert.Equal("2", count.text);

                // The next press comes about 1.7 s after the first use, past the gap, so it uses
                // one more draught.
                TestGame.Run(1f);
                hp = role.CurHP;
                PressUseKey();
                Assert.InRange(role.CurHP, hp + 30, hp + 31);
                Assert.Equal("1", count.text);
            }
        }

        /// <summary>
        /// The key stays down for one 0.1 s run so the game sees it held during a frame. It is then
        /// released, so the next press counts as a new one.
        /// </summary>
        static void PressUseKey()
        {
            UnityHost.Press(KeyCode.H);
            TestGame.Run(0.1f);
            UnityHost.Release(KeyCode.H);
        }

        [Fact]
        public void TheQuickBarTakesNoEquipmentAndAReplacedItemGoesBackToTheBag()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                LPlayerPropsStatus.GetProps(IronBlade, 1, false);
                // The slot position comes last. Equipment is refused, so the shortcut list stays
                // empty and the blade stays in the bag.
                LPlayerShortcutKeyStatus.SetShortcutKey("H", CharacterFixture.Bag(role, IronBlade).Single().ID, 1);
                Assert.Empty(role.ShortcutKeyList);
                Assert.Single(CharacterFixture.Bag(role, IronBlade));

                LPlayerPropsStatus.GetProps(Draught, 2, false);
                LPlayerPropsStatus.GetProps(Tonic, 1, false);
                LPlayerShortcutKeyStatus.SetShortcutKey("H", CharacterFixture.Bag(role, Draught).Single().ID, 1);
                // The tonic replaces the draught in slot 1. The two draughts go back to the bag as
                // one stack of 2.
                LPlayerShortcutKeyStatus.SetShortcutKey("H", CharacterFixture.Bag(role, Tonic).Single().ID, 1);
                IMRoleShortcutKey slot = role.ShortcutKeyList.Single();
                Assert.Equal((Tonic, 1), (slot.PropsID, slot.Num));
                Assert.Equal(2, CharacterFixture.Bag(role, Draught).Single().Num);
                Assert.Empty(CharacterFixture.Bag(role, Tonic));
            }
        }
    
        [Fact]
        public void KillingAHuskGivesItsExperienceAndOneLevelWithAMasteryPoint()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                GameObject husk = CharacterFixture.Husk();
                role.CurHP = 50;
                // A new player: level 1, no experience, no mastery points, life limit 100.
                Assert.Equal((1, 0, 0, 100), (role.Level, role.Experience, role.MasteryNum, role.FightAttribute.LifeLimit));

                // The player is passed as the killer, so it receives the husk's experience.
                husk.GetComponent<CharCtr>().CharDead(player);
                TestGame.Run(0.1f);

                // 250 experience reaches level 2 (200), not level 3 (450).
                Assert.Equal(250, role.Experience);
                Assert.Equal(2, role.Level);
                Assert.Equal(1, role.MasteryNum);
                Assert.Equal(120, role.FightAttribute.LifeLimit);
                // Levelling refills HP to the new limit: 50 becomes 120.
                Assert.Equal(120, role.CurHP);
            }
        }

        [Fact]
        public void ExperienceFromAnEventStopsAtTheLastLevel()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                TestScene.Event(GameEventType.AddPlayerExp, player, "150");
                Assert.Equal((1, 150), (role.Level, role.Experience));
                // 150 + 61 = 211 passes 200, so the role reaches level 2. That level-up gives the
                // one mastery point checked at the end.
                TestScene.Event(GameEventType.AddPlayerExp, player, "61");
                Assert.Equal((2, 211), (role.Level, role.Experience));
                TestScene.Event(GameEventType.AddPlayerExp, player, "1");
                Assert.Equal((2, 212), (role.Level, role.Experience));

                // Level 3 is the role's last RoleLevel row.
                role.Level = 3;
                TestScene.Event(GameEventType.AddPlayerExp, player, "1000");
                // 212 + 1000 = 1212 experience with no level above 3, so the level and the points
                // stay as they were.
                Assert.Equal((3, 1212, 1), (role.Level, role.Experience, role.MasteryNum));
            }
        }
    
        [Fact]
        public void TheOpenSkillEventOpensATierAndReclaimingItGivesEverythingBack()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                // "1" is the tier to open; each "skill*command" pair binds a skill to a command
                // key.
                TestScene.Event(GameEventType.OpenSkill, player, "1", "18001*Skill1|18002*Skill3");

                // Both tier-1 masteries, in Location order: 1 + 2 of the 38 points the event grants.
                Assert.Equal(new[] { 18001, 18002 }, role.OpenMasteryList);
                // 38 granted, minus the two masteries costing 1 and 2, leaves 35.
                Assert.Equal(35, role.MasteryNum);
                IMRoleSkillCast rising = role.SkillCastList.Single(c => c.SkillID == 18001);
                IMRoleSkillCast falling = role.SkillCastList.Single(c => c.SkillID == 18002);
                Assert.Equal(((int)MartialCommandEnum.CE_Skill1, true), (rising.CommandID, rising.IsEnable));
                Assert.Equal(((int)MartialCommandEnum.CE_Skill3, true), (falling.CommandID, falling.IsEnable));
                // The Skill3 key (I) casts the skill the event bound to Skill3, on the ground.
                CombatFixture.Land(player);
                CombatTests.Tap(KeyCode.I);
                Assert.Equal(18002, player.GetComponent<Animator>().GetInteger("SkillID"));
                // Blade Basics' passive, and the last of Blade Focus' choices.
                Assert.Equal(new[] { 18003, 18005 }, role.PassiveSkillsList);
                Assert.True(role.CanTwiceJump);
                Assert.Equal(new[] { 18001 }, role.FightAttributeList);
                // Fight attribute 18001 adds 30 life and 3 attack to the base 100 and 10.
                Assert.Equal((130, 13), (role.FightAttribute.LifeLimit, role.FightAttribute.Attack));

                // Iron Skin, of tier 2, gives Keen Eye, the choice Blade Focus didn't take.
                Assert.True(LSkillMastery.OpenMastery(role, 18003, 18004));

                TestScene.Event(GameEventType.ReclaimOneMastery, player, "1");
                Assert.Equal(new[] { 18003 }, role.OpenMasteryList);
                // Reclaiming tier 1 gives back its 1 + 2 points: 33 becomes 36.
                Assert.Equal(36, role.MasteryNum);
                Assert.False(rising.IsEnable);
                Assert.False(role.SkillCastList.Single(c => c.SkillID == 18002).IsEnable);
                Assert.Equal(new[] { 18004 }, role.PassiveSkillsList);
                Assert.False(role.CanTwiceJump);
                Assert.Empty(role.FightAttributeList);
                Assert.Equal((100, 10), (role.FightAttribute.LifeLimit, role.FightAttribute.Attack));
            }
        }

        [Fact]
        public void TheMasteryGridOpensOnlyWithPointsLeftAndItsPrerequisiteOpen()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                NewUICtr ui = CharacterFixture.SkillMenu(role);
                ui.SkillGriddingCtr();
                GameObject grid = ui.SkillsGriddingGrid;
                UILabel notice = ui.CombatSkillsEffectPropNum0UI.transform.GetChild(1).GetComponent<UILabel>();
                // The grid menu renamed child 2 of each cell to its mastery ID: Blade Basics is
                // 18001 and Iron Skin is 18003.
                Assert.Equal("18001", grid.transform.GetChild(1).GetChild(2).name);
                Assert.Equal("18003", grid.transform.GetChild(2).GetChild(2).name);

                // A new player has no points.
                CharacterFixture.Select(grid, 1);
                ui.OpenSkillGridding();
                Assert.Equal("Not enough mastery points.", notice.text);
                Assert.Empty(role.OpenMasteryList);

                // Points, but Iron Skin needs Blade Basics first.
                LPlayerStatus.ChangeMastery(2);
                CharacterFixture.Select(grid, 2);
                ui.OpenSkillGridding();
                Assert.Equal("Open the mastery before this one first.", notice.text);

                CharacterFixture.Select(grid, 1);
                ui.OpenSkillGridding();
                Assert.Equal(new[] { 18001 }, role.OpenMasteryList);
                // Blade Basics costs 1: 2 becomes 1.
                Assert.Equal(1, role.MasteryNum);
                Assert.Equal("Close", grid.transform.GetChild(1).GetChild(5).name);

                // Iron Skin costs 2 and one point is left.
                notice.text = "";
                CharacterFixture.Select(grid, 2);
                ui.OpenSkillGridding();
                Assert.Equal("Not enough mastery points.", notice.text);
                Assert.Equal(new[] { 18001 }, role.OpenMasteryList);

                // An open mastery offers to be given back instead.
                CharacterFixture.Select(grid, 1);
                // Selecting an open mastery opens the discard notice instead, and no points change
                // until it is confirmed.
                ui.OpenSkillGridding();
                Assert.True(ui.CombatSkillsEffectPropDiscardUI.activeSelf);
                Assert.Equal(1, role.MasteryNum);
            }
        }

        [Fact]
        public void ChoosingASkillForAKeyRewritesTheKeyOfItsWholeDisplayGroup()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                // An empty binding list leaves the skills on keys 9 and 12, as asserted below.
                TestScene.Event(GameEventType.OpenSkill, player, "1", "");
                IMRoleSkillCast rising = role.SkillCastList.Single(c => c.SkillID == 18001);
                IMRoleSkillCast falling = role.SkillCastList.Single(c => c.SkillID == 18002);
                // Rising Cut also has an entry cast from the air, in its display group, new to the player.
                IMRoleSkillCast risingAir = new IMRoleSkillCast { SkillID = 18001, CastRange = SpaceRange.Air, ComboType = "Air:18001", CommandID = 0, DisplayGroup = rising.DisplayGroup, IsNew = true };
                role.SkillCastList.Add(risingAir);
                Assert.Equal((9, 12), (rising.CommandID, falling.CommandID));

                NewUICtr ui = CharacterFixture.SkillMenu(role, 18001, 18002);
                GameObject slots = ui.SkillsConfiguration.transform.GetChild(0).gameObject;

                // A locked skill can't be chosen: nothing changes and the slot stays selected.
                ui.SkillsOptionGrid.transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
                CharacterFixture.Select(slots, 3);
                CharacterFixture.Select(ui.SkillsOptionGrid, 1);
                ui.SkillOptionCtrChangeSkill();
                Assert.Equal((9, 12, 0), (rising.CommandID, falling.CommandID, risingAir.CommandID));
                Assert.True(slots.transform.GetChild(3).GetComponent<UIToggle>().value);

                // Slot 4 (command 12) takes Rising Cut: both its entries, and Falling Cut loses the key.
                CharacterFixture.Select(slots, 3);
                CharacterFixture.Select(ui.SkillsOptionGrid, 0);
                ui.SkillOptionCtrChangeSkill();
                // Command 12 moves to both Rising Cut entries; Falling Cut, which held 12, drops
                // to 0.
                Assert.Equal((12, 0, 12), (rising.CommandID, falling.CommandID, risingAir.CommandID));
                Assert.False(risingAir.IsNew);
                Assert.True(slots.transform.GetChild(3).GetComponent<UIToggle>().value);
                // The menu returns to the slot page afterwards.
                Assert.Equal(NewUICtr.EnumOperation.enumSkillsConfiguration, ui.Operation);
            }
        }
    
        [Fact]
        public void OpeningAChestRollsItsFirstDropModelsIntoTheBag()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                // A fixed seed makes the rolls, and therefore the asserts below, repeatable.
                UnityEngine.Random.InitState(1801);
                GameObject chest = new GameObject("Chest");
                // Two of the three models: the shard cache and the blade cache (at most Rare); the urn is not rolled.
                TestScene.Event(GameEventType.TreasureBox, chest, "2", "HuskChest|BladeCache|EmptyUrn");
                TestGame.Run(1.4f);
                // Nothing has arrived at 1.4 s; by 1.6 s the drops are in, so the delay falls
                // between the two.
                Assert.Empty(role.PropsList);

                TestGame.Run(0.2f);
                Assert.Equal(3, CharacterFixture.Bag(role, Shard).Single().Num);
                Assert.Equal(QualityType.Rare, CharacterFixture.Bag(role, IronBlade).Single().quality);
                Assert.Equal(new[] { "Husk Shard  +3#Prop_Meterials#0", "Iron Blade  +1#Prop_Weapon_Rare#1#1" }, CharacterFixture.PickupTags());
            }
        }

        [Fact]
        public void AnEmptyDropRollGivesNothing()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                UnityEngine.Random.InitState(1802);
                // The urn's only entry drops between 0 and 0 shards.
                Assert.Empty(LPlayerStatus.OneModelDropProps("EmptyUrn"));

                TestScene.Event(GameEventType.TreasureBox, new GameObject("Urn"), "1", "EmptyUrn");
                TestGame.Run(1.6f);
                Assert.Empty(role.PropsList);
                Assert.Empty(CharacterFixture.PickupTags());
            }
        }

        [Fact]
        public void AHuskDropsOneOfItsWeightedEntriesWithinItsCounts()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                UnityEngine.Random.InitState(1803);
                // 200 rolls of the husk's drop model.
                var rolls = Enumerable.Range(0, 200).Select(i => LPlayerStatus.OneModelDropProps("TrainingHusk")).ToList();

                Assert.All(rolls, roll => Assert.Single(roll));
                Assert.All(rolls.Where(r => r.ContainsKey(Shard)), r => Assert.InRange(r[Shard], 1, 2));
                Assert.All(rolls.Where(r => r.ContainsKey(IronBlade)), r => Assert.Equal(1, r[IronBlade]));
                // Weights 10 and 10: each entry comes up about half the time.
                Assert.InRange(rolls.Count(r => r.ContainsKey(IronBlade)), 70, 130);
                // Shows the upper count of 2 is reached, not only 1.
                Assert.Contains(rolls, r => r.ContainsKey(Shard) && r[Shard] == 2);
            }
        }

        [Fact]
        public void ADropIsPickedUpOnceThePlayerIsInRangeAfterItsDelay()
        {
            using (CharacterFixture.Begin(out GameObject player, out IMRole role))
            {
                // 1.5 units away: inside the 2-unit pickup range.
                GameObject near = CharacterFixture.Drop(player, IronBlade, QualityType.Rare, 1, player.transform.position + new Vector3(1.5f, 0, 0));
                // 6 units away: outside it.
                GameObject far = CharacterFixture.Drop(player, Shard, QualityType.Ordinary, 2, player.transform.position + new Vector3(6f, 0, 0));
                // Still inside the pickup delay, so nothing is taken yet.
                TestGame.Run(0.5f);
                Assert.Empty(role.PropsList);

                TestGame.Run(1f);
                Assert.Equal(QualityType.Rare, CharacterFixture.Bag(role, IronBlade).Single().quality);
                // Compared with == because a destroyed object only equals null through
                // UnityEngine.Object's == operator.
                Assert.True(near == null);
                Assert.DoesNotContain(near, player.GetComponent<CheckObjectTip>().m_InAreaPropObjs);
                // The shard lies out of the 2-unit range.
                Assert.Empty(CharacterFixture.Bag(role, Shard));
                Assert.True(far != null);

                player.transform.position = far.transform.position;
                // The delay has passed already, so one frame in range is enough to pick the shards
                // up.
                TestGame.Run(0.1f);
                Assert.Equal(2, CharacterFixture.Bag(role, Shard).Single().Num);
            }
        }
    }
}
