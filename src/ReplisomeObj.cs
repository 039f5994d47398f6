/*
 * Spawns a temporary copy of a character that replays that character's skills, then removes
 * itself. GenerateReplisome rolls a creation chance, caps a player launcher at three copies,
 * clones the target through LMapStatus.CreateChar and fills the public and private fields. Unity's
 * Start then runs before the first Update, so every field Start reads must already be set. Start
 * copies the target's role status, places and skins the copy, picks its first skill, computes its
 * base fight attributes and registers it with the launcher. Update then drives a per-type state
 * machine each frame until DestoryObj unregisters the copy and returns it to the pool.
 */
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The public fields are inputs set by GenerateReplisome. The private flags (isStart, isEnd,
/// isExcuteSkill, isInterrupt, WaitTime) are the phase state that Update moves through for types 1,
/// 2 and 4.
/// </summary>
public class ReplisomeObj : MonoBehaviour {

    /// <summary>
    /// 分身种类:1.自身释放2.伴随攻击3.替身攻击4.咏唱
    /// </summary>
    public int ReplisomeType = 1;
    /// <summary>
    /// Read only by Start for type 4. It is cleared when the first listed skill has AttackDistance
    /// Far, and that choice selects which of two shared materials is applied.
    /// </summary>
    public bool isNearAttackReplisome=true;
    public GameObject Target;
    /// <summary>
    /// Counted down in Update only for type 4 (outside recovery and interrupt) and for types other
    /// than 1, 2 and 4. GenerateReplisome may set it to 0 to retire an old copy, and
    /// Status.GetReplisomeAddTime can extend it once.
    /// </summary>
    public float LifeTime;
    /// <summary>
    /// GenerateReplisome already mirrors x when the target faces left, so a positive x here means
    /// in front of the target.
    /// </summary>
    public Vector3 BornOffset;
    public string BornEffect;
    public string PersistEffect;
    public string DisappearEffect;
    /// <summary>
    /// Toggled by ChangeForward only when isRealMove holds the original request, so a copy created
    /// without movement never starts moving.
    /// </summary>
    public bool IsCanMove;
    /// <summary>
    /// Skill codes separated by '#'. Start splits them into skills and parses each with int.Parse,
    /// so every entry must be numeric; two codes joined by '#' give two entries.
    /// </summary>
    public string DefaultSkill;
    /// <summary>
    /// Handle kept so DestoryObj can stop the persistent effect if it is still alive.
    /// </summary>
    private GameObject PersistEffectObj;
    /// <summary>
    /// Owner of the copy. It lists it through AddReplisome/RemoveReplisome, and its replisome
    /// states scale life (3), attack (1) and damage (2).
    /// </summary>
    public GameObject ReplisomeLauncher;
    public string TargetRoleName;
    //重新执行落地技能的结束动作
    public bool isExcuteEndMotion;
    //自适配规则，分身发动者是否是玩家自身，如果是，属性取快照
    public bool isPlayerAttack;
    /// <summary>
    /// Refreshed every Update from the target's ChangeAttackType status, and reset to empty when
    /// that status is absent.
    /// </summary>
    public string ChangeAttackType;

    /// <summary>
    /// Set by GenerateReplisome and combined with the launcher's state in
    /// GetAttackPer/GetDamagePer.
    /// </summary>
    private float attackDeratePer;
    private float damagePer;
    /// <summary>
    /// Seconds left in the current wait phase. While it is above zero, Update watches for the end
    /// clip of CurrentMotion. A continued broken skill raises it to 2.
    /// </summary>
    private float WaitTime = 1f;
    /// <summary>
    /// Clip name of the skill being played. Its end clip is found by appending "_End" when the name
    /// lacks "End".
    /// </summary>
    private string CurrentMotion;
    //不能循环释放的招式
    private string NotExcuteSkills;
    /// <summary>
    /// Nearest reachable enemy or part found by FindNearEnemy, or null when none qualifies.
    /// </summary>
    private GameObject AttackTarget;
    /// <summary>
    /// Base for the spawn position: its x is added to BornOffset.x and its y caps the height.
    /// </summary>
    private Vector3 BehavierPosition;

    /// <summary>
    /// Computed once in Start and handed out by GetBaseFightAttribute; null until Start has run.
    /// </summary>
    private IMRoleAttribute BaseFightAttribute;

    private string[] skills;
    /// <summary>
    /// Index of the next skill to play. ExcuteNextSkill wraps it to 0 at skills.Length, so the list
    /// cycles.
    /// </summary>
    private int skillIndex;
    /// <summary>
    /// True while the current skill clip is expected to play. Update clears it when the clip
    /// finishes or another state takes over.
    /// </summary>
    private bool isStart;

    /// <summary>
    /// Type 2 only: set once the end clip appears after the skill phase. From then on the copy is
    /// destroyed when that clip nears its end.
    /// </summary>
    private bool isEnd;
    /// <summary>
    /// Type 2 only: whether the skill phase has begun. The first end clip seen before it is set
    /// only marks the start.
    /// </summary>
    private bool isExcuteSkill;

    private Animator ani;
    private AnimatorStateInfo aniState;
    /// <summary>
    /// Keeps the movement request from GenerateReplisome, so ChangeForward knows whether it may
    /// change IsCanMove.
    /// </summary>
    private bool isRealMove;
    /// <summary>
    /// Ensures the launcher's lifetime bonus is added at most once.
    /// </summary>
    private bool isAddTime;

    /// <summary>
    /// Set while CharCtr reports an interrupt. When the interrupt ends, the skill cycle restarts
    /// from the first skill.
    /// </summary>
    private bool isInterrupt;

    // Use this for initialization
    private void Start() {
        // Target and ReplisomeLauncher must be set before this runs, because each is dereferenced
        // without a null check.
        CharInstanceModel charInstance = this.GetComponent<CharInstanceModel>();
        CharCtr charCtr = this.GetComponent<CharCtr>();
        CharCtr TargetCharCtr = Target.GetComponent<CharCtr>();
        // The Newtonsoft JSON round trip gives the copy its own IMRole object, so the Name,
        // SideNum, HP and attack written below change only the copy's status.
        string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(Target.GetComponent<CharInstanceModel>().RoleStatus);
        charInstance.RoleStatus = Newtonsoft.Json.JsonConvert.DeserializeObject<IMRole>(jsonString);
        string DefaultRoleName = charCtr.m_RoleName;
        this.gameObject.name += "_Goust";

        // Worked example: BornOffset.x 1.5, BehavierPosition (2, 3.5), launcher y 2 gives position
        // (3.5, 2, 0). Type 3 replaces this position further down.
        this.gameObject.transform.position = new Vector3(this.BornOffset.x + BehavierPosition.x, Mathf.Min(ReplisomeLauncher.transform.position.y, BehavierPosition.y), 0);
        charCtr.GetCharStateParams().m_ClimbingPara = 0;
        charCtr.GetCharStateParams().m_ClimbingPara = 0;
        // The copy faces like the target. Type 2 instead uses the target's BreakSkillForward, the
        // facing recorded with its interrupted skill.
        charCtr.GetCharStateParams().IsCharForword = TargetCharCtr.GetCharStateParams().IsCharForword;

        if (this.ReplisomeType == 2) {
            this.isExcuteEndMotion = true;
            charCtr.GetCharStateParams().IsCharForword = TargetCharCtr.GetCharStateParams().BreakSkillForward;
        }

        // Facing is applied as rotation: forward is yaw 0, otherwise the model is turned 180
        // degrees about Y.
        if (charCtr.GetCharStateParams().IsCharForword) {
            this.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
        } else {
            this.gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
        }


        // Resets invisibility and shows the meshes, so the copy is visible even if the source was
        // hidden when cloned.
        charCtr.GetCharStateParams().m_InvisiableShaderTime = 0;
        charCtr.VisiableSkinnedMesh();

        // A copy of the current player loses its input and tip components so it does not act as
        // the player. Without a given skill, the fallback code depends on whether the target is
        // floating (m_FloatPara > 0), which also turns gravity off.
        if (this.Target.name == LPlayerStatus.CurrentPlayer) {
            if (this.gameObject.GetComponent<PlayerController>() != null)
                GameObject.Destroy(this.gameObject.GetComponent<PlayerController>());
            if (this.gameObject.GetComponent<CheckObjectTip>() != null)
                GameObject.Destroy(this.gameObject.GetComponent<CheckObjectTip>());
            if (string.IsNullOrEmpty(DefaultSkill)) {
                if (TargetCharCtr.GetCharStateParams().m_FloatPara > 0) {
                    charCtr.SetUseGravity(false);
                    DefaultSkill = "10041";
                } else {
                    DefaultSkill = "10014";
                }
            }
        }
        this.skills = DefaultSkill.Split('#');
        this.skillIndex = 0;

        // Strips effect objects carried over from the cloned character before new effects are
        // attached.
        EffectCtr[] FightingEffects = this.gameObject.transform.GetComponentsInChildren<EffectCtr>();
        foreach (EffectCtr effect in FightingEffects) {
            Destroy(effect.gameObject);
        }
        charCtr.IgnoreCharCollider(100);
        if (ReplisomeType == 3) {
            AIContorller ai = this.gameObject.GetComponent<AIContorller>();
            if (ai == null) {
                ai = this.gameObject.AddComponent<AIContorller>();
                ai.imNPC.LoadActionModel(ai, TargetRoleName);
                this.gameObject.tag = "NPC";
            }
            this.gameObject.transform.position = ReplisomeLauncher.transform.position + new Vector3(BornOffset.x, 0, 0);
            charInstance.RoleStatus.SideNum = ReplisomeLauncher.GetComponent<CharInstanceModel>().RoleStatus.SideNum;
            ai.GetComponent<CharInstanceModel>().RoleStatus.SideNum = ReplisomeLauncher.GetComponent<CharInstanceModel>().RoleStatus.SideNum;
            if (isPlayerAttack)
            {
                ai.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Attack = LPlayerStatus.GetCurrentPlayerStatus().FightAttribute.Attack;
            }
        }

        charInstance.RoleStatus.Name = this.gameObject.name;
        // Types 1, 2 and 4 are reskinned: the default material is the role name plus "_fensheng".
        // Type 4 instead uses one of two shared materials chosen by the range of its first skill.
        if (ReplisomeType == 1 || ReplisomeType == 2 || ReplisomeType == 4) {
            string matName = DefaultRoleName + "_fensheng";
            if (ReplisomeType == 4) {
                ESkills skill = LObjectIndex.GetSkillByCode(int.Parse(skills[skillIndex]));
                if (skill.AttackDistance == AttackDistanceType.Far) {
                    isNearAttackReplisome = false;
                }
                if (isNearAttackReplisome) {
                    matName = "jinzhan_fenshen";
                } else {
                    matName = "yuancfengshen";
                }
            }
            charCtr.UpdateAllSkinnedMesh(matName);
        }

        // Picks the first skill. Type 1 takes skills[0] and advances the index. Type 2 with a
        // break name containing "CS" continues the target's interrupted skill. Every other type 2
        // or 4 case takes the skill at skillIndex.
        ESkills skillModel = null;
        if (ReplisomeType == 1) {
            skillModel = RandomSkill();
        } else if (ReplisomeType == 2 || ReplisomeType == 4) {
            string BreakSkillName = TargetCharCtr.GetCharStateParams().BreakSkillName;
            if (ReplisomeType == 2 && !string.IsNullOrEmpty(BreakSkillName) && BreakSkillName.Contains("CS")) {
                skillModel = LObjectIndex.GetSkillByClipName(BreakSkillName);
                // An end clip is mapped back to its skill, so the copy replays the whole skill
                // rather than just its ending.
                if (BreakSkillName.Contains("End")) {
                    // Only the exact trailing "_End" suffix is removed.
                    skillModel = LObjectIndex.GetSkillByClipName(BreakSkillName.EndsWith("_End") ? BreakSkillName.Substring(0, BreakSkillName.Length - 4) : BreakSkillName);
                }

                // Fixed codes are always added to the exclusion list. If the continued skill's
                // code appears in it, the copy falls back to its listed skill.
                if (string.IsNullOrEmpty(NotExcuteSkills)) {
                    NotExcuteSkills = "30031#30041#30051#30061";
                } else {
                    NotExcuteSkills += "#30031#30041#30051#30061";
                }
                if (!string.IsNullOrEmpty(NotExcuteSkills)) {
                    if (NotExcuteSkills.Contains(skillModel.GetSkillCode().ToString())) {
                        skillModel = LObjectIndex.GetSkillByCode(int.Parse(skills[skillIndex]));
                    }
                }
            } else {
                skillModel = LObjectIndex.GetSkillByCode(int.Parse(skills[skillIndex]));
            }
        }

        // When every lookup failed, skillModel stays null: nothing plays and isStart stays false,
        // so Update goes straight to the idle checks.
        if (skillModel != null) {
            if (ReplisomeType == 1) {
                this.GetComponent<Animator>().Play(skillModel.ClipName);
            } else if (ReplisomeType == 2 || ReplisomeType == 4) {
                string BreakSkillName = TargetCharCtr.GetCharStateParams().BreakSkillName;
                // Continuing a broken skill clears the target's BreakSkillName and frame.
                // GenerateReplisome refuses type 2 when that name is empty, so the same
                // interrupted skill is not copied twice.
                if (ReplisomeType == 2 && !string.IsNullOrEmpty(BreakSkillName) && BreakSkillName.Contains("CS")) {
                    this.WaitTime = 2;
                    this.GetComponent<Animator>().Play(skillModel.ClipName, 0, 0f);
                    TargetCharCtr.GetCharStateParams().BreakSkillName = null;
                    TargetCharCtr.GetCharStateParams().BreakSkillFrame = 0;
                    this.GetComponent<CharSkillCtr>().SetInSkill(true);
                } else if (ReplisomeType == 2) {
                    this.isExcuteSkill = true;
                    this.GetComponent<Animator>().Play(skillModel.ClipName, 0, 0f);
                    this.GetComponent<CharSkillCtr>().SetInSkill(true);
                } else {
                    // Type 4 starts through ExcuteNextSkill, which plays skills[skillIndex] and
                    // advances the index.
                    ExcuteNextSkill();
                }
            }
            this.CurrentMotion = skillModel.ClipName;
            this.isStart = true;
        }

        ani = this.GetComponent<Animator>();

        // Existing effects are removed before the born and persistent effects are attached, so
        // only these two remain.
        charCtr.RemoveAllEffect();

        if (!string.IsNullOrEmpty(BornEffect)) {
            Effect.PlayEffectByBindObj(BornEffect, gameObject);
        }
        if (!string.IsNullOrEmpty(PersistEffect)) {
            PersistEffectObj = Effect.PlayEffectByBindObj(PersistEffect, gameObject);
        }

        IMRole targetRole = Target.GetComponent<CharInstanceModel>().RoleStatus;
        EFightRoleAttribute attribute = null;

        // Table attributes for the target's role. The level list comes from the target AI's
        // GrowthModel when it has one, otherwise from the role's base info, and it must contain a
        // row for the target's current level.
        attribute = LObjectIndex.GetFightRoleAttributeByTypeAndOwnerID(ModelType.Role, targetRole.RoleID);
        ERole baseInfo = LPlayerStatus.GetBaseInfo(targetRole.RoleID);
        List<ERoleLevel> list = null;
        AIContorller targetAI = Target.GetComponent<AIContorller>();
        if (targetAI != null && !string.IsNullOrEmpty(targetAI.GrowthModel)) {
            list = LObjectIndex.ListRoleLevelByModelName(targetAI.GrowthModel);
        } else {
            list = baseInfo.LevelModelList;
        }
        ERoleLevel levelInfo = list.FirstOrDefault(c => c.Level == targetRole.Level);

        attribute.LifeLimit = levelInfo.HPMax + charInstance.RoleStatus.OtherAddHPLimit;
        attribute.Attack = levelInfo.BaseAttack;
        attribute.Defend = levelInfo.BaseDefend;
        attribute.Tolerance = levelInfo.Tolerance;
        attribute.Sunder = levelInfo.Sunder;

        // Equipment attributes are summed, then passed through Status.TriggerEquipmentAdd for
        // status-driven bonuses, before being added to the level attributes.
        EFightRoleAttribute otherAttribute = new EFightRoleAttribute();
        foreach (IMRoleEquipment equip in targetRole.EquipmentList) {
            otherAttribute += equip.Attribute.ConvertToEntity(0);
        }
        otherAttribute = Status.TriggerEquipmentAdd(Target, otherAttribute);
        attribute += otherAttribute;
        // After conversion, attack, defence, life limit and both critical values are replaced with
        // the target's live values. Only the remaining fields keep the table-plus-equipment
        // result.
        this.BaseFightAttribute = attribute.ConvertToStatus();
        this.BaseFightAttribute.Attack = targetRole.FightAttribute.Attack;
        this.BaseFightAttribute.Defend = targetRole.FightAttribute.Defend;
        this.BaseFightAttribute.LifeLimit = targetRole.FightAttribute.LifeLimit;
        this.BaseFightAttribute.CriticalStrikeOdds = targetRole.FightAttribute.CriticalStrikeOdds;
        this.BaseFightAttribute.Critical = targetRole.FightAttribute.Critical;

        // When the target carries status 267, its attack bonus is divided back out. With
        // AttackPerent 0.1 and 3 stacks, 1300 / 1.3 = 1000. With no scale row, AddAttribute stays
        // 1 and the attack is halved.
        CharStatusRes buff = this.Target.GetComponent<CharInstanceModel>().m_CharStatusResList.FirstOrDefault(s => s.MoldeID == 267);
        if (buff != null) {
            float AddAttribute = 1f;
            EStatusAttributeScale status = LBase.ListAll<EStatusAttributeScale>().FirstOrDefault(s => s.OwnerID == 267);
            if (status != null) {
                AddAttribute = status.AttackPerent * buff.m_AddBufferCount;
            }
            BaseFightAttribute.Attack = (int)(BaseFightAttribute.Attack / (AddAttribute + 1f));
            charInstance.RoleStatus.FightAttribute.Attack = BaseFightAttribute.Attack;
        }
        BaseFightAttribute.AttackScale = 0;

        // Life limit is multiplied by 1 plus the launcher's replisome state 3, so 1000 with a
        // state of 0.5 becomes 1500. HP then starts full and MP at 100.
        charInstance.RoleStatus.FightAttribute.LifeLimit = (int)(charInstance.RoleStatus.FightAttribute.LifeLimit * (Status.GetReplisomeState(ReplisomeLauncher, 3) + 1f));
        charInstance.RoleStatus.CurHP = charInstance.RoleStatus.FightAttribute.LifeLimit;
        charInstance.RoleStatus.CurMP = 100;
        BaseFightAttribute.LifeLimit = charInstance.RoleStatus.FightAttribute.LifeLimit;
        // Registration with the launcher. DestoryObj undoes it only while the launcher is active.
        ReplisomeLauncher.GetComponent<CharInstanceModel>().AddReplisome(this.gameObject);

        charCtr.ChangeToSelfController(false);

        //实体类AIModel的避免放在此处
        if (Target.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.AllEnemyTriggerInArea)) {
            Status.AddStatusForPassiveSkill(gameObject, 201);
        }
    }


    /// <summary>
    /// Returns the skill at skillIndex. The index advances only when the lookup succeeds, so a
    /// failed code is not skipped.
    /// </summary>
    private ESkills RandomSkill() {
        ESkills ret = null;
        ret = LObjectIndex.GetSkillByCode(int.Parse(skills[skillIndex]));
        if (ret != null) {
            skillIndex++;
        }
        return ret;
    }


    /// <summary>
    /// Cycles through skills: with three codes the indices run 0, 1, 2, 0. It removes the previous
    /// clip's skill effects, plays the new clip from time 0 and marks the character as in a skill.
    /// A failed lookup leaves everything unchanged.
    /// </summary>
    public void ExcuteNextSkill() {
        if (skillIndex == skills.Length) {
            skillIndex = 0;
        }

        ESkills ret = LObjectIndex.GetSkillByCode(int.Parse(skills[skillIndex]));
        if (ret != null) {
            GetComponent<CharSkillCtr>().RemoveSkillEffect(CurrentMotion);
            CurrentMotion = ret.ClipName;
            this.GetComponent<Animator>().Play(ret.ClipName, 0, 0);
            this.GetComponent<CharSkillCtr>().SetInSkill(true);
            skillIndex++;
        }
    }

    /// <summary>
    /// Collects Player and NPC tagged objects. A candidate must not contain "Caster" in its name,
    /// must have CharInstanceModel and CharCtr, must be on a different side that is not
    /// NonStandPoint, must not be Invincible, must be within 10 units, and must not be blocked by
    /// layers 0 or 24.
    /// </summary>
    private void FindNearEnemy() {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        GameObject[] NPCs = GameObject.FindGameObjectsWithTag("NPC");

        List<GameObject> enemyList = new List<GameObject>(players);
        enemyList.AddRange(NPCs);

        if (enemyList.Count == 0) {
            this.AttackTarget = null;
            return;
        }

        List<GameObject> atTargets = new List<GameObject>();

        for (int i = 0; i < enemyList.Count; i++) {
            if (enemyList[i].name.Contains("Caster")) {
                continue;
            }
            if (enemyList[i].GetComponent<CharInstanceModel>() == null) {
                continue;
            }
            if (enemyList[i].GetComponent<CharCtr>() == null) {
                continue;
            }
            if (enemyList[i].GetComponent<CharCtr>() != null && enemyList[i].GetComponent<CharCtr>().roleEntity != null) {
                //主角不复制的角色，直接取其中一个部位的坐标来计算
                if (!enemyList[i].GetComponent<CharCtr>().roleEntity.MainBodyCanBeHit) {
                    CharPartCtr[] partCtrs = enemyList[i].GetComponentsInChildren<CharPartCtr>();
                    for (int j = 0; j < partCtrs.Length; j++) {
                        if (partCtrs[j].CurrentScale > 0 && enemyList[i].GetComponent<CharInstanceModel>().RoleStatus.SideNum != CampType.NonStandPoint && enemyList[i].GetComponent<CharInstanceModel>().RoleStatus.SideNum != this.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum && !enemyList[i].GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.Invincible) && Vector3.Distance(this.gameObject.transform.position, partCtrs[j].gameObject.transform.position) < 10f) {

                            Vector3 start;
                            Vector3 end;
                            start = AreaDetectionCtr.GetColliderMiddle(this.gameObject);
                            end = AreaDetectionCtr.GetColliderMiddle(partCtrs[j].gameObject);

                            Vector3 dir = Vector3.Normalize(end - start);
                            float lenght = Vector3.Distance(end, start);
                            RaycastHit hit;
                            // The mask combines layers 0 and 24. For parts, a hit on a collider
                            // whose name contains "_Obs" still counts as a clear line; the
                            // main-body branch below has no such exception.
                            bool ray = Physics.Raycast(new Ray() { origin = start, direction = dir }, out hit, lenght, (1 << 24) + (1 << 0));
                            if (!ray) {
                                atTargets.Add(partCtrs[j].gameObject);
                            } else {
                                if (hit.collider.gameObject.name.Contains("_Obs")) {
                                    atTargets.Add(partCtrs[j].gameObject);
                                }
                            }

                            break;
                        }
                    }
                } else {
                    if (enemyList[i].GetComponent<CharInstanceModel>().RoleStatus.SideNum != CampType.NonStandPoint && enemyList[i].GetComponent<CharInstanceModel>().RoleStatus.SideNum != this.gameObject.GetComponent<CharInstanceModel>().RoleStatus.SideNum && !enemyList[i].GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.Invincible) && Vector3.Distance(this.gameObject.transform.position, enemyList[i].gameObject.transform.position) < 10f) {

                        Vector3 start;
                        Vector3 end;
                        start = AreaDetectionCtr.GetColliderMiddle(this.gameObject);
                        end = AreaDetectionCtr.GetColliderMiddle(enemyList[i].gameObject);

                        Vector3 dir = Vector3.Normalize(end - start);
                        float lenght = Vector3.Distance(end, start);
                        bool ray = Physics.Raycast(new Ray() { origin = start, direction = dir }, lenght, (1 << 24) + (1 << 0));
                        if (!ray) {
                            atTargets.Add(enemyList[i].gameObject);
                        }
                    }
                }
            } else {
                Debug.Log("error :" + enemyList[i].name);
            }
        }
        // Nearest candidate wins. A strict less-than keeps the earlier entry on equal distances.
        GameObject targetRes = null;
        if (atTargets.Count > 0) {
            float lenght = 0;

            for (int i = 0; i < atTargets.Count; i++) {
                float thisdis = Vector3.Distance(this.gameObject.transform.position, atTargets[i].transform.position);
                if (targetRes == null) {
                    lenght = thisdis;
                    targetRes = atTargets[i];
                } else {
                    if (thisdis < lenght) {
                        lenght = thisdis;
                        targetRes = atTargets[i];
                    }
                }
            }
        }
        if (targetRes != null) {
            this.AttackTarget = targetRes;
        } else {
            this.AttackTarget = null;
        }

    }

    /// <summary>
    /// Called every Update except for type 2, so the enemy search runs each frame. It faces the
    /// target when the horizontal gap exceeds 0.8 and stops movement inside that gap. With no
    /// target, facing and IsCanMove stay as they were.
    /// </summary>
    void ChangeForward() {
        this.FindNearEnemy();

        if (this.AttackTarget != null && this.AttackTarget.activeInHierarchy) {
            Vector3 targetArea = AttackTarget.transform.position;
            if (Mathf.Abs(targetArea.x - this.gameObject.transform.position.x) > 0.8f) {
                if (isRealMove)
                    IsCanMove = true;
                Vector3 atTargetArea = this.AttackTarget.transform.position;
                if (atTargetArea.x > this.gameObject.transform.position.x) {
                    this.gameObject.GetComponent<CharCtr>().SetCharForword(true);
                } else {
                    this.gameObject.GetComponent<CharCtr>().SetCharForword(false);
                }

            } else {
                if (isRealMove)
                    IsCanMove = false;
            }
        }
    }

    private void Update() {
        if (LGame.IsStop)
            return;
        if (this.ani == null) {
            this.ani = this.gameObject.GetComponent<Animator>();
        }

        Status.ClearCurrentStatusFuncEventList(StatusFuncType.Hide, gameObject);

        // While the launcher is a caster object, its remaining life is pushed back to 10 whenever
        // it drops to 1 or less, so it outlives the copy. DestoryObj sets it to 1 afterwards.
        if (ReplisomeLauncher.name.Contains("_Caster") && ReplisomeLauncher.GetComponent<LifeTimeCtr>().m_LifeTime <= 1) {
            ReplisomeLauncher.GetComponent<LifeTimeCtr>().m_LifeTime = 10;
        }

        if (Target.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.ChangeAttackType)) {
            this.ChangeAttackType = (string)Status.TriggerStatusByReturnValue(StatusFuncType.ChangeAttackType, Target);
        } else {
            this.ChangeAttackType = string.Empty;
        }

        if (ReplisomeType != 2) {
            ChangeForward();
        }

        // A positive bonus is added once, and isAddTime then stops further checks; a zero bonus is
        // checked again on later frames.
        if (!isAddTime) {
            float addTime = Status.GetReplisomeAddTime(this.ReplisomeLauncher, gameObject);
            if (addTime > 0) {
                this.LifeTime += addTime;
                isAddTime = true;
            }
        }

        // Types 1, 2 and 4 follow the animation state machine below. Any other type, including 3,
        // only counts LifeTime down at the end.
        if (ReplisomeType == 1 || ReplisomeType == 2 || ReplisomeType == 4) {
            aniState = ani.GetCurrentAnimatorStateInfo(0);
            // Getting up from Ukemi past 60% restarts the skill cycle from the first skill.
            if (this.aniState.IsName("Ukemi") && this.aniState.normalizedTime >= 0.6f) {
                this.gameObject.GetComponent<CharCtr>().IgnoreCharCollider(100);
                this.isStart = true;
                this.WaitTime = 0;
                skillIndex = 0;
                ExcuteNextSkill();
            } else if (this.gameObject.GetComponent<CharCtr>().IsInterrupt()) {
                this.WaitTime = 0;
                isInterrupt = true;
                this.gameObject.GetComponent<CharCtr>().IgnoreCharCollider(100);
                skillIndex = 0;
                
            } else {
                if (isInterrupt) {
                    isInterrupt = false;
                    isStart = true;
                    ExcuteNextSkill();
                }

                if (ReplisomeType == 4) {
                    this.LifeTime -= Time.deltaTime;
                    if (this.LifeTime <= 0) {
                        this.DestoryObj();
                    }
                }

                // Wait phase. With CurrentMotion "Atk" the watched clip is "Atk_End"; a name
                // already containing "End" is used as it is.
                if (WaitTime > 0) {
                    this.WaitTime -= Time.deltaTime;
                    string endSkillName = CurrentMotion;
                    if (!endSkillName.Contains("End"))
                        endSkillName += "_End";
                    if (aniState.IsName(endSkillName)) {
                        // Type 2: an end clip seen before the skill phase only marks it started.
                        // The first end clip after it sets isEnd with a further 0.3 s wait.
                        if (ReplisomeType == 2) {
                            if (!this.isExcuteSkill) {
                                this.WaitTime = 0;
                                this.isStart = true;
                                this.isExcuteSkill = true;
                            } else {
                                if (!this.isEnd) {
                                    this.isEnd = true;
                                    this.WaitTime = 0.3f;
                                }
                            }
                        }
                        // Type 4 chains straight into the next skill as soon as the end clip
                        // plays.
                        if (ReplisomeType == 4) {
                            this.WaitTime = 0;
                            this.isStart = true;
                            ExcuteNextSkill();
                        }
                    }
                } else {
                    // After isEnd, the copy is destroyed once its end clip reaches 85%, or at once
                    // if another state is playing.
                    if (isEnd) {
                        string skillName = CurrentMotion;
                        if (!skillName.Contains("End"))
                            skillName += "_End";
                        if (aniState.IsName(skillName)) {
                            float endTime = 0.85f;
                            if (aniState.normalizedTime >= endTime) {
                                this.DestoryObj();
                            }
                        } else if (!aniState.IsName(skillName)) {
                            this.DestoryObj();
                        }
                    } else {
                        if (isStart) {
                            // The skill phase ends when the clip has run once (normalizedTime ≥ 1)
                            // or another state replaced it.
                            if ((aniState.IsName(CurrentMotion) && (aniState.normalizedTime) >= 1f) || (!aniState.IsName(this.CurrentMotion))) {
                                isStart = false;
                                if (ReplisomeType == 1) {
                                    this.WaitTime = 1;
                                } else if (ReplisomeType == 2) {
                                    // Type 2 waits 0.5 s for an end motion only when one is wanted
                                    // and the copy is not floating; otherwise it is destroyed
                                    // here.
                                    if (isExcuteEndMotion) {
                                        this.WaitTime = 0.5f;
                                        if (this.GetComponent<CharCtr>().GetCharStateParams().m_FloatPara > 0) {
                                            this.DestoryObj();
                                        }
                                    } else {
                                        this.DestoryObj();
                                    }

                                } else if (ReplisomeType == 4) {
                                    this.WaitTime = 1;
                                }
                            }
                        } else {
                            // Idle: type 4 casts its next skill on StandBy, while other types are
                            // destroyed after StandBy completes one loop.
                            if (ReplisomeType == 4) {
                                if (aniState.IsName("StandBy")) {
                                    this.WaitTime = 0;
                                    this.isStart = true;
                                    this.ExcuteNextSkill();
                                }
                            } else {
                                if (aniState.IsName("StandBy") && aniState.normalizedTime >= 1f) {
                                    this.DestoryObj();
                                }
                            }
                        }
                    }
                }
            }
        } else {
            this.LifeTime -= Time.deltaTime;
            if (this.LifeTime <= 0) {
                this.DestoryObj();
            }
        }
    }

    /// <summary>
    /// Teardown: restores the meshes, removes effects and detection areas, fires DeadTagger,
    /// unregisters from the launcher, and plays the disappear effect and stops the persistent one.
    /// </summary>
    public void DestoryObj() {
        GetComponent<CharCtr>().RecoverSkinnedMesh();
        this.gameObject.GetComponent<CharCtr>().RemoveAllEffect();

        AreaDetectionCtr[] listArea = this.gameObject.GetComponentsInChildren<AreaDetectionCtr>();
        foreach (AreaDetectionCtr area in listArea) {
            area.DestoryArea();
        }

        if (this.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.DeadTagger)) {
            List<System.Object> objList = new List<object>();
            objList.Add(0);//可能产生别的效果
            Status.TriggerStatus(StatusFuncType.DeadTagger, this.gameObject, null, objList);
        }
        if (ReplisomeLauncher.activeInHierarchy) {
            ReplisomeLauncher.GetComponent<CharInstanceModel>().RemoveReplisome(this.gameObject);
        }
        if (!string.IsNullOrEmpty(DisappearEffect)) {
            Effect.PlayEffectByBindObj(DisappearEffect, gameObject, false, true);
        }

        if (PersistEffectObj != null && PersistEffectObj.GetComponent<EffectCtr>() != null&& !PersistEffectObj.GetComponent<EffectCtr>().IsDestory()) {
            PersistEffectObj.GetComponent<EffectCtr>().DestoryThisEff();
        }

        // With missiles still in flight, the character is kept through ChangeChar and only this
        // component is removed. Otherwise the character goes back to the pool, and a launcher with
        // LifeTimeCtr is set to expire after 1.
        if (this.GetComponent<CharCtr>().m_CastedMissileList.Count > 0) {
            this.GetComponent<CharCtr>().ChangeChar();
            Destroy(this);
        } else if (ReplisomeLauncher.GetComponent<LifeTimeCtr>() != null) {
            ReplisomeLauncher.GetComponent<LifeTimeCtr>().m_LifeTime = 1;
            CharPoolManager.DestroyChar(this.gameObject);
        } else {
            Destroy(this);
            CharPoolManager.DestroyChar(this.gameObject);
        }
    }

    void FixedUpdate() {
        if (LGame.IsStop)
            return;
    }

    public float GetAttackPer() {
        // The launcher's replisome state 1 is added: 0.2 + 0.1 gives 0.3.
        float attackPer = this.attackDeratePer + Status.GetReplisomeState(this.ReplisomeLauncher, 1);
        return attackPer;
    }

    public float GetDamagePer() {
        // The launcher's replisome state 2 is subtracted: 0.5 - 0.2 gives 0.3.
        float damagePer = this.damagePer - Status.GetReplisomeState(this.ReplisomeLauncher, 2);
        return damagePer;
    }

    public IMRoleAttribute GetBaseFightAttribute() {
        return this.BaseFightAttribute;
    }
    /// <summary>
    /// 生成角色替身
    /// </summary>
    /// <param name="Launcher">替身发射者</param>
    /// <param name="behavierPosition">替身行为初始坐标</param>
    /// <param name="target">替身对象</param>
    /// <param name="bornOffset">相对于替身发射者的位置偏移</param>
    /// <param name="lifetime">替身的实体时间</param>
    /// <param name="bornEffect">生成时带的特效</param>
    /// <param name="persistEffect">持续时间带的特效</param>
    /// <param name="disappearEffect">消失时带的特效</param>
    /// <param name="isCanMove">是否自动转向使之适应方向，并可运动</param>
    /// <param name="type">替身种类:1.自身释放2.伴随攻击3.替身攻击4.咏唱</param>
    /// <param name="defaultSkill">默认攻击招式</param>
    /// <param name="CreatePercent">创建概率</param>
    /// <param name="attackPer">攻击修正</param>
    /// <param name="isEndMotion">是否要执行角色落地后的结束动作</param>
    /// <param name="damagePer">受到伤害修正</param>
    public static void GenerateReplisome(GameObject Launcher, Vector3 behavierPosition, GameObject target, Vector3 bornOffset, float lifetime = 1.0f, string bornEffect = "", string persistEffect = "", string disappearEffect = "", bool isCanMove = false, int type = 1, string defaultSkill = "", int CreatePercent = 100, float attackPer = 0, bool isEndMotion = false, float damagePer = 0,string NotExcuteSkills="", bool isPlayerAttack=false)
    {
        // Random.Range with ints returns 0 to 99, so CreatePercent 100 always passes, 30 passes 31
        // times in 100, and 0 passes only on 0.
        int number = UnityEngine.Random.Range(0, 100);
        if (number <= CreatePercent) {
            // A type 2 copy needs the target's interrupted skill name and is skipped without it.
            if (type == 2) {
                if (string.IsNullOrEmpty(target.GetComponent<CharCtr>().GetCharStateParams().BreakSkillName)) {
                    return;
                }
            }
            // A launcher whose name matches the current player is capped at three copies. Among
            // the first three, the lowest LifeTime is set to 0, with ties going to the later
            // entry. Only types whose Update counts LifeTime down end from that.
            if (Launcher.name == LPlayerStatus.CurrentPlayer) {
                List<GameObject> list = Launcher.GetComponent<CharInstanceModel>().GetReplisomeList();
                list.RemoveAll(c => c == null);
                if (list.Count >= 3) {
                    GameObject leastLifeCopy = list[0];
                    float minLifeTime = list[0].GetComponent<ReplisomeObj>().LifeTime;
                    leastLifeCopy = minLifeTime < list[1].GetComponent<ReplisomeObj>().LifeTime ? leastLifeCopy : list[1];
                    minLifeTime = leastLifeCopy.GetComponent<ReplisomeObj>().LifeTime;
                    leastLifeCopy = minLifeTime < list[2].GetComponent<ReplisomeObj>().LifeTime ? leastLifeCopy : list[2];
                    leastLifeCopy.GetComponent<ReplisomeObj>().LifeTime = 0;
                }
            }
            GameObject clone = LMapStatus.CreateChar(LMapStatus.GetCurrentGateController(), target.GetComponent<CharCtr>().m_RoleName, null, 1);

            if (clone == null) {
                Debug.Log("创建角色分身失败！角色名：" + target.GetComponent<CharCtr>().m_RoleName);
                return;
            }
            // AddComponent does not run Start immediately, so the fields assigned below are in
            // place before Start reads them.
            ReplisomeObj ComponentReplisome = clone.AddComponent<ReplisomeObj>();
            ComponentReplisome.Target = target;
            ComponentReplisome.LifeTime = lifetime;
            clone.tag = target.tag;
            // Offset (1.5, 0, 0) becomes (-1.5, 0, 0) when the target faces left.
            if (target.GetComponent<CharCtr>().GetCharStateParams().IsCharForword) {
                ComponentReplisome.BornOffset = bornOffset;
            } else {
                ComponentReplisome.BornOffset = new Vector3(-bornOffset.x, bornOffset.y, bornOffset.z);
            }

            ComponentReplisome.ReplisomeLauncher = Launcher;
            ComponentReplisome.BornEffect = bornEffect;
            ComponentReplisome.PersistEffect = persistEffect;
            ComponentReplisome.DisappearEffect = disappearEffect;
            ComponentReplisome.ReplisomeType = type;
            // isRealMove keeps the request unchanged, while IsCanMove is what ChangeForward
            // toggles.
            ComponentReplisome.isRealMove = isCanMove;
            ComponentReplisome.IsCanMove = isCanMove;
            ComponentReplisome.DefaultSkill = defaultSkill;
            ComponentReplisome.TargetRoleName = target.GetComponent<CharCtr>().m_RoleName;
            ComponentReplisome.isExcuteEndMotion = isEndMotion;
            ComponentReplisome.attackDeratePer = attackPer;
            ComponentReplisome.damagePer = damagePer;
            ComponentReplisome.NotExcuteSkills = NotExcuteSkills;

            ComponentReplisome.BehavierPosition = behavierPosition;
            ComponentReplisome.isPlayerAttack = isPlayerAttack;

            // A clone whose name contains the current player's role name gets the player's figure
            // refreshed onto it.
            if (clone.name.Contains(LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().m_RoleName)) {
                LPlayerStatus.RefreshPlayerFigure(clone);
            }

        }
    }

}
