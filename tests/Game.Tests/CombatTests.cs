using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A gate as its scene holds it for a fight: the ResourcePool with the player's model and the enemies' models
    /// (character layer, a LandingTrigger1 child), PlayerBorn, the weather rig with its Main Camera and the UI root's
    /// UIGlobCtr; then the game's own CharPoolManager.LoadGateCharToPool and LMapStatus.LoadPlayer.
    /// </summary>
    internal static class CombatFixture
    {
        public static GateController Gate;
        static string previousGateName;

        public static GameObject Start(params string[] enemyModels)
        {
            TestGame.Start();
            // The gate entered (GateController sets it when it loads); End puts the previous value back.
            previousGateName = LMapStatus.CurrentGateName;
            LMapStatus.CurrentGateName = "Depulate";
            SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
            CharPoolManager.GateID = 0;
            CharPoolManager.PoolManagerObject = null;

            GameObject root = new GameObject("DepulateRoot");
            GameObject pool = new GameObject("ResourcePool");
            pool.transform.SetParent(root.transform);
            foreach (string name in new[] { "Lachesis" }.Concat(enemyModels))
            {
                GameObject model = new GameObject(name);
                model.layer = (int)ModelLayer.Character;
                model.transform.SetParent(pool.transform);
                // The model's Animator Controller: a state per skill of the role and the base states.
                model.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
                {
                    animationClips = LBase.ListAllObject<ESkills>().Where(k => k.CharName == name).Select(k => k.ClipName)
                        .Concat(new[] { "StandBy", "NPCStandBy", "Born" }).Select(c => new AnimationClip { name = c }).ToArray()
                };
                model.AddComponent<Rigidbody>();
                model.AddComponent<CapsuleCollider>();
                new GameObject("LandingTrigger1").transform.SetParent(model.transform);
            }

            GameObject active = new GameObject("Depulate");
            active.transform.SetParent(root.transform);
            Gate = active.AddComponent<GateController>();
            Gate.enabled = false;
            TestScene.Call(Gate, "ReadData");
            new GameObject("PlayerBorn").AddComponent<PlayerBorn>().m_PlayerPrefab = "Lachesis";

            GameObject weather = TestScene.WeatherRig();
            weather.transform.Find("Main Camera").position = new Vector3(0, 1, -10);
            LWeather.LoadWeather(weather);

            UIGlobCtr ui = new GameObject("UIGlobCtr").AddComponent<UIGlobCtr>();
            ui.enabled = false;
            ui.InterationTips = new GameObject("InterationTips");
            ui.InterationTips.SetActive(false);

            // The player loads as on a new game's first open.
            bool firstOpened = LMapStatus.IsGameFirstOpened;
            LMapStatus.IsGameFirstOpened = true;
            CharPoolManager.LoadGateCharToPool(Gate);
            LMapStatus.LoadPlayer(Gate);
            LMapStatus.IsGameFirstOpened = firstOpened;
            return Land(LPlayerStatus.GetCurrentPlayer());
        }

        public static void End()
        {
            LMapStatus.CurrentGateName = previousGateName;
        }

        /// <summary>An enemy made as the gate makes it: its model spawned from the pool by LMapStatus.CreateChar.</summary>
        public static GameObject Enemy(string role, Vector3 position)
        {
            GameObject enemy = LMapStatus.CreateChar(Gate, role);
            enemy.tag = "NPC";
            enemy.transform.position = position;
            return Land(enemy);
        }

        /// <summary>Stands the character on the ground: what its landing trigger reports while touching the floor (the
        /// stand-in's physics sends no trigger messages).</summary>
        public static GameObject Land(GameObject character)
        {
            character.GetComponent<CharCtr>().GetCharStateParams().m_LandingTriggerState = true;
            return character;
        }
    }

    /// <summary>
    /// A skill state of the character's Animator Controller with its state behaviours (SkillAnimatorStateTrigger,
    /// AnimatorEventTrigger). The Animator stand-in plays states but calls no state behaviour, so this does what Unity's
    /// Animator does: OnStateEnter when the state starts, OnStateUpdate after each frame.
    /// </summary>
    internal sealed class SkillState
    {
        readonly Animator animator;
        readonly StateMachineBehaviour[] behaviours = { new SkillAnimatorStateTrigger(), new AnimatorEventTrigger() };

        public SkillState(GameObject character, string clip)
        {
            animator = character.GetComponent<Animator>();
            animator.Play(clip, 0, 0f);
            foreach (StateMachineBehaviour b in behaviours) b.OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
        }

        public void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += TestGame.Frame)
            {
                UnityHost.Tick(TestGame.Frame);
                foreach (StateMachineBehaviour b in behaviours) b.OnStateUpdate(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
            }
        }
    }

    public class CombatTests : IDisposable
    {
        public void Dispose()
        {
            CombatFixture.End();
        }

        internal static void Tap(KeyCode key)
        {
            UnityHost.Press(key);
            UnityHost.Tick(TestGame.Frame);
            UnityHost.Release(key);
        }

        /// <summary>The rolls LFight.Damage will make after Random.InitState(seed): the critical roll, then the spread.</summary>
        static void Rolls(int seed, out int critical, out float spread)
        {
            UnityEngine.Random.InitState(seed);
            critical = UnityEngine.Random.Range(0, 100);
            spread = UnityEngine.Random.Range(-LConfig.Damage_RandomRange, LConfig.Damage_RandomRange);
            UnityEngine.Random.InitState(seed);
        }

        [Fact]
        public void AttackKeyStartsTheComboSkillAndTheNextKeyContinuesTheCombo()
        {
            GameObject player = CombatFixture.Start();
            TestGame.Run(0.1f);
            CharSkillCtr skills = player.GetComponent<CharSkillCtr>();
            Animator animator = player.GetComponent<Animator>();

            Tap(KeyCode.J);
            Assert.Equal("1", skills.GetCurCommandList());
            Assert.True(animator.GetBool("SkillPrepare"));
            Assert.Equal(22001, animator.GetInteger("SkillID"));

            // On SkillPrepare the Animator enters the skill's state; the next key is matched against the combo group.
            new SkillState(player, "CS_Lachesis_22001");
            Tap(KeyCode.K);
            Assert.Equal("1,2", skills.GetCurCommandList());
            Assert.Equal(22002, animator.GetInteger("SkillID"));
        }

        [Fact]
        public void ASecondAttackKeyBeforeTheSkillStartsIsQueuedAsItsOwnCommand()
        {
            GameObject player = CombatFixture.Start();
            TestGame.Run(0.1f);
            CharSkillCtr skills = player.GetComponent<CharSkillCtr>();

            // The skill is prepared but its state has not started when the next attack key comes (as PlayerController
            // hands it over): it joins the list as a command of its own.
            Tap(KeyCode.J);
            Assert.Equal("1", skills.GetCurCommandList());
            skills.AddSkillCommand(new[] { 1 });
            Assert.Equal("1,1", skills.GetCurCommandList());
        }

        [Fact]
        public void CommandIsRefusedWithoutEnoughMpAndWhileOnCooldown()
        {
            GameObject player = CombatFixture.Start();
            TestGame.Run(0.1f);
            CharSkillCtr skills = player.GetComponent<CharSkillCtr>();
            IMRole role = player.GetComponent<CharInstanceModel>().RoleStatus;

            // The main UI's energy bar flash, which a refused cost lights.
            UISprite mpFlash = new GameObject("MpBarLiang").AddComponent<UISprite>();
            mpFlash.enabled = false;
            mpFlash.gameObject.AddComponent<TweenAlpha>().enabled = false;

            role.CurMP = 10;
            Tap(KeyCode.J);
            Assert.Equal("", skills.GetCurCommandList());
            Assert.False(player.GetComponent<Animator>().GetBool("SkillPrepare"));
            Assert.True(mpFlash.enabled && mpFlash.GetComponent<TweenAlpha>().enabled);

            role.CurMP = 100;
            skills.SkillCastList.First(c => c.SkillID == 22001).CurrentCoolingTime = 1;
            Tap(KeyCode.J);
            Assert.Equal("", skills.GetCurCommandList());

            TestGame.Run(1f);
            Tap(KeyCode.J);
            Assert.Equal("1", skills.GetCurCommandList());
        }

        [Fact]
        public void SkillStateRunsEachEventOnItsFrame()
        {
            GameObject player = CombatFixture.Start();
            TestGame.Run(0.2f);
            IMRole role = player.GetComponent<CharInstanceModel>().RoleStatus;
            IMRoleSkillCast slash = role.SkillCastList.First(c => c.SkillID == 22001);
            role.CurMP = 50;

            // CS_Lachesis_22001's events: EnergyChange -20 on frame 2, TaggerCoolingTime on frame 10 (60 frames a second).
            SkillState state = new SkillState(player, "CS_Lachesis_22001");
            Assert.True(player.GetComponent<CharCtr>().GetCharStateParams().m_InSkill);
            Assert.Equal(50, role.CurMP);
            state.Run(TestGame.Frame * 3);
            Assert.Equal(30, role.CurMP);
            Assert.Equal(0, slash.CurrentCoolingTime);
            state.Run(TestGame.Frame * 3);
            Assert.InRange(slash.CurrentCoolingTime, 3 - TestGame.Frame * 2, 3);
        }

        [Fact]
        public void SkillHitTakesTheFightFormulaOffTheEnemy()
        {
            GameObject player = CombatFixture.Start("Grunt");
            GameObject grunt = CombatFixture.Enemy("Grunt", new Vector3(2, 0, 0));
            TestGame.Run(0.1f);
            IMRole target = grunt.GetComponent<CharInstanceModel>().RoleStatus;
            Assert.Equal(200, target.CurHP);

            int critical;
            float spread;
            Rolls(2201, out critical, out spread);
            // What a skill area's HPChange event does to each receiver: 5 plus twice the attack, as a blade hit.
            SkillEventsAct.HPChange(player, grunt, true, 5, 2f, 22001);

            // Lachesis at level 1: attack 10, no critical strength. Grunt: defence 25, body armour, blade derate 0.25.
            float attack = (10 * 2f + 5) * 1.2f * 1f;           // x the blade-on-body bonus x Damage_AttackCorrection
            float defended = attack * (1 - 25f / (25f + 100f)); // defence rate: def / (def + Damage_LevelDefendCoefficient)
            float typed = defended * (1 + (0 - 0.25f));          // sword add - sword derate
            Assert.Equal(200 - (int)(Mathf.Max(typed, 1f) * (1 + spread)), target.CurHP);

            // A hit whose skill ID has no Skills row (0: an event not run by a skill) ends its handling too.
            int hp = target.CurHP;
            SkillEventsAct.HPChange(player, grunt, true, 5, 2f, 0);
            Assert.True(target.CurHP < hp);
        }

        [Fact]
        public void AWeaponReboundOnAnEnemyWithoutAWeaponReflectsNothingAndTheHitLands()
        {
            GameObject player = CombatFixture.Start("Grunt");
            GameObject grunt = CombatFixture.Enemy("Grunt", new Vector3(2, 0, 0));
            TestGame.Run(0.1f);
            IMRole attacker = player.GetComponent<CharInstanceModel>().RoleStatus;
            IMRole target = grunt.GetComponent<CharInstanceModel>().RoleStatus;
            int attackerHP = attacker.CurHP;

            // A status on the Grunt (which holds no weapon) whose Rebound event reflects its weapon's attack (Paramet3).
            CharStatusRes rebound = new CharStatusRes { MoldeID = Status.GetNewStatusID(grunt), m_AddBufferCount = 1, m_CurLastTime = 10f, SuccessScale = 100, MaxTriggerLayer = 1 };
            rebound.statusFuncEventList = new Dictionary<StatusFuncType, List<EStatusFuncEvent>>
            {
                { StatusFuncType.Rebound, new List<EStatusFuncEvent> { new EStatusFuncEvent { OwnerID = rebound.MoldeID, EventName = StatusFuncType.Rebound, Paramet1 = "0", Paramet3 = "True" } } }
            };
            grunt.GetComponent<CharInstanceModel>().m_CharStatusResList.Add(rebound);

            SkillEventsAct.HPChange(player, grunt, true, 5, 2f, 22001);
            Assert.True(target.CurHP < 200);
            Assert.Equal(attackerHP, attacker.CurHP);
        }

        [Fact]
        public void DamageKeepsItsFloorDefenceAndCriticalBounds()
        {
            GameObject player = CombatFixture.Start("Grunt");
            GameObject grunt = CombatFixture.Enemy("Grunt", new Vector3(2, 0, 0));
            IMRole attacker = player.GetComponent<CharInstanceModel>().RoleStatus;
            IMRole defender = grunt.GetComponent<CharInstanceModel>().RoleStatus;
            float spread = 0;
            bool isCritical;
            // Seeds Random with the first seed whose critical roll and spread are as wanted, and keeps the spread.
            void SeedWhere(Func<int, float, bool> want)
            {
                int roll;
                for (int seed = 1; ; seed++)
                {
                    Rolls(seed, out roll, out spread);
                    if (want(roll, spread)) return;
                }
            }

            // Defence takes at most Damage_MaxDerateScale (90%) and at least Damage_MinDerateScale (10%).
            attacker.FightAttribute.Attack = 1000;
            attacker.FightAttribute.Critical = 0;
            defender.FightAttribute.Defend = 1000000;
            SeedWhere((r, s) => true);
            Assert.Equal((int)(1000f * (1 - 0.9f) * (1 + spread)), LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical));
            defender.FightAttribute.Defend = 0;
            SeedWhere((r, s) => true);
            Assert.Equal((int)(1000f * (1 - 0.1f) * (1 + spread)), LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical));

            // A hit is at least 1 before the spread, so a negative spread still truncates it to 0.
            attacker.FightAttribute.Attack = 1;
            defender.FightAttribute.Defend = 1000000;
            SeedWhere((r, s) => s < 0);
            Assert.Equal(0, LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical));
            SeedWhere((r, s) => s >= 0);
            Assert.Equal(1, LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical));

            // The critical chance is clamped to [Damage_MinCriticalScale, Damage_MaxCriticalScale]: above 1 every roll
            // crits; below 0 only a roll of 0 does (the roll is 0..99 and compared with <=).
            attacker.FightAttribute.Attack = 100;
            attacker.FightAttribute.Critical = 0.5f;
            defender.FightAttribute.Defend = 0;
            attacker.FightAttribute.CriticalStrikeOdds = 5;
            SeedWhere((r, s) => r == 99);
            Assert.Equal((int)(100f * (1 - 0.1f) * 1.5f * (1 + spread)), LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical));
            Assert.True(isCritical);
            attacker.FightAttribute.CriticalStrikeOdds = -5;
            SeedWhere((r, s) => r == 1);
            LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical);
            Assert.False(isCritical);
            SeedWhere((r, s) => r == 0);
            LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical);
            Assert.True(isCritical);

            // On a machine that writes decimals with a comma, the config's decimals are read the same.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                attacker.FightAttribute.Attack = 1000;
                attacker.FightAttribute.Critical = 0;
                attacker.FightAttribute.CriticalStrikeOdds = 0;
                defender.FightAttribute.Defend = 1000000;
                SeedWhere((r, s) => r > 0);
                Assert.Equal((int)(1000f * (1 - 0.9f) * (1 + spread)), LFight.Damage(attacker, defender, 0, 1f, AttackType.Energy, out isCritical));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PoisonTicksWhileItLastsThenEndsAndItsDefenceLossGoes()
        {
            GameObject player = CombatFixture.Start("Grunt", "TrainingHusk");
            GameObject grunt = CombatFixture.Enemy("Grunt", new Vector3(2, 0, 0));
            GameObject husk = CombatFixture.Enemy("TrainingHusk", new Vector3(3, 0, 0));
            TestGame.Run(0.1f);
            CharInstanceModel target = grunt.GetComponent<CharInstanceModel>();

            // Status 22001 (Poison): 1.05 s, every 0.3 s its loop event StatusHpChange takes 3 HP, defence -10 while it
            // lasts, and its end event SelfChangeHP gives 10 back.
            Status.AddStatusToChar(player, grunt, 22001);
            Status.AddStatusToChar(player, husk, 22001);
            Assert.NotNull(Status.GetStatus(grunt, 22001));
            Assert.Equal(15, target.RoleStatus.FightAttribute.Defend);

            TestGame.Run(0.5f);
            Assert.Equal(200 - 2 * 3, target.RoleStatus.CurHP);
            TestGame.Run(0.7f);
            Assert.Null(Status.GetStatus(grunt, 22001));
            Assert.Null(Status.GetStatus(husk, 22001));
            Assert.Equal(200 - 4 * 3 + 10, target.RoleStatus.CurHP);
            Assert.Equal(25, target.RoleStatus.FightAttribute.Defend);
        }

        [Fact]
        public void KilledEnemyGivesItsExperienceAndGoesBackToThePool()
        {
            GameObject player = CombatFixture.Start("Grunt");
            GameObject grunt = CombatFixture.Enemy("Grunt", new Vector3(2, 0, 0));
            TestGame.Run(0.1f);
            IMRole role = player.GetComponent<CharInstanceModel>().RoleStatus;
            int experience = role.Experience;

            // A lethal hit: CharDead rolls the drops (their PropDrowObj prefab does not exist here) and the next frame's
            // CharDeadInvoke gives the Grunt's experience (30) and returns it to the pool.
            grunt.GetComponent<CharInstanceModel>().RoleStatus.CurHP = 1;
            SkillEventsAct.HPChange(player, grunt, true, 5, 2f, 22001);
            Assert.True(grunt.GetComponent<CharCtr>().GetCharStateParams().m_IsDead);
            TestGame.Run(0.1f);

            Assert.Equal(experience + 30, role.Experience);
            Assert.Contains(22001, LPlayerStatus.GetCurrentPlayerStatus().KilledCharIllustratedList);
            Assert.False(grunt.activeSelf);
            Assert.Null(grunt.GetComponent<CharCtr>());
        }

        [Fact]
        public void SpawnedEnemyGuardsThenChoosesItsFightSkillWhenThePlayerComesNear()
        {
            GameObject player = CombatFixture.Start("Grunt");
            NPCBorn born = new GameObject("GruntBorn").AddComponent<NPCBorn>();
            born.transform.position = new Vector3(20, 0, 0);
            born.m_MaybeEnemyList = new[] { "Grunt:lv1:100" };
            born.ActionModel = "";
            born.canCreate = true;
            TestGame.Run(TestGame.Frame);
            GameObject grunt = (GameObject)born.npc[0];
            AIContorller ai = grunt.GetComponent<AIContorller>();
            CombatFixture.Land(grunt);
            Assert.True(grunt.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Born"));

            // The Born clip ends and the Animator Controller goes on to StandBy; the AI loads the Grunt action model.
            // The player is 20 away, beyond the fight model's warn distance (8): the Grunt walks its guard points.
            grunt.GetComponent<Animator>().Play("StandBy");
            TestGame.Run(0.2f);
            Assert.IsType<NPCWalkGuardAction>(ai.imNPC.CurrentAction);
            Assert.Equal("", grunt.GetComponent<CharSkillCtr>().GetCurCommandList());

            // Within range the fight action takes over and picks its special skill (command 3) before the normal one.
            player.transform.position = new Vector3(17, 0, 0);
            TestGame.Run(0.2f);
            Assert.IsType<NPCFightAction>(ai.imNPC.CurrentAction);
            Assert.Equal("3", grunt.GetComponent<CharSkillCtr>().GetCurCommandList());
            Assert.True(grunt.GetComponent<Animator>().GetBool("SkillPrepare"));
        }

        [Fact]
        public void ALauncherWithoutACharacterFiresItsMissileThroughTheSharedCaster()
        {
            CombatFixture.Start();
            UnityHost.RegisterPrefab("Prefabs/Missiles/MissileObjs/Bolt", () => new GameObject("Bolt"));
            // A trap with no CharCtr of its own, 10 from the gate camera: once the camera's range check sees it, it fires
            // object 1 (Bolt: a line of 10 at 5 a second from the trap, leftwards as its prefab sets no direction) with
            // the shared caster, role 8.
            MissileBorn trap = new GameObject("BoltTrap").AddComponent<MissileBorn>();
            trap.transform.position = new Vector3(3, 1, 0);
            trap.AutoBorn = true;
            trap.ObjectList.Add("1:1");
            Assert.True(TestGame.RunUntil(() => GameObject.Find("Bolt(Clone)") != null, 3f));

            GameObject bolt = GameObject.Find("Bolt(Clone)");
            GameObject caster = GameObject.Find("LaunchMissileShareChar");
            Assert.Same(caster, bolt.GetComponent<GameObjectBase>().SkillCaster);
            IMRole casterRole = caster.GetComponent<CharInstanceModel>().RoleStatus;
            Assert.Equal((8, 1, 100), (casterRole.RoleID, casterRole.Level, casterRole.CurHP));
            TestGame.Run(1f);
            Assert.InRange(bolt.transform.position.x, -2.5f, -1.5f);
        }
    }
}
