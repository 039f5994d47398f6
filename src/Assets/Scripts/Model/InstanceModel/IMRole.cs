/*
 * Holds one character's saved state: identity, camps, HP and MP, level, gold, map position,
 * progress counters, and lists of tasks, props, equipment, skills, masteries and kills. The
 * constructor gives every list and the dictionary an empty instance and assigns a fresh GUID as
 * the ID. HP changes run from AddCurHP into ChangeCurHP. ChangeCurHP clamps the value to the range
 * 0 to LifeLimit, lets the status logic react when the role is the current player, and fires an
 * AI-controlled object's pending HP-step events once HP falls below its threshold. GetWillHP
 * predicts the same HP without those side effects, and Copy builds a partial clone.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model.DAL;
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    ///     游戏角色
    /// </summary>
    [Serializable]
    public class IMRole : IMObjectBase
    {
        #region 公共字段

        /// <summary>
        ///     玩家ID
        /// </summary>
        public string ID;

        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleID;

        /// <summary>
        ///     玩家种类
        /// </summary>
        public SpeciesType Species;

        /// <summary>
        ///     玩家昵称
        /// </summary>
        public string NickName;

        /// <summary>
        ///     所属阵营
        /// </summary>
        public CampType SideNum;

        /// <summary>
        ///     剧情阵营
        /// </summary>
        public CampType DramaCamp;


        /// <summary>
        ///     生命值
        /// </summary>
        public int CurHP;

        /// <summary>
        ///     法力值
        /// </summary>
        public double CurMP;

        /// <summary>
        ///     等级
        /// </summary>
        public int Level;

        /// <summary>
        ///     经验值
        /// </summary>
        public int Experience;

        /// <summary>
        ///     金钱
        /// </summary>
        public double Gold;

        /// <summary>
        ///     所在地图
        /// </summary>
        public string CurrentMap;

        /// <summary>
        ///     玩家X轴坐标
        /// </summary>
        public double PositionX;

        /// <summary>
        ///     玩家y轴坐标
        /// </summary>
        public double PositionY;

        /// <summary>
        ///     玩家Z轴坐标
        /// </summary>
        public double PositionZ;

        /// <summary>
        ///     玩家是否向前
        /// </summary>
        public bool IsForword;


        /// <summary>
        /// 角色熟练度的值
        /// </summary>
        public int MasteryNum;


        /// <summary>
        /// 是否能二段跳
        /// </summary>
        public bool CanTwiceJump;

        /// <summary>
        /// 能否执行QE转换近远身武器
        /// </summary>
        public bool CanExcutorQE;

        /// <summary>
        /// 是否能恢复动作
        /// </summary>
        public bool isRecoverMotion;

        /// <summary>
        /// 恢复动作的名称
        /// </summary>
        public string RecoverMotionName;

        /// <summary>
        /// 每次角色升级+1
        /// </summary>
        public int LevelUpCount;

        /// <summary>
        /// 角色任务完成一次+1
        /// </summary>
        public int CharIllustrationCount;

        /// <summary>
        /// 角色任务完成一次+1,但是领取奖励后就会–1
        /// </summary>
        public int CharIllustrationAddCount;

        /// <summary>
        /// 成就完成一次+1,但是领取奖励后就会–1
        /// </summary>
        public int AchievementCount;

        /// <summary>
        /// 每次获得材料+1,但是使用后就会–1
        /// </summary>
        public int MaterialAddCount;

        /// <summary>
        /// 材料增加后对应的状态ID
        /// </summary>
        public int MaterialAddStatusID;


        /// <summary>
        /// 角色击杀其他人物一次+1
        /// </summary>
        public int KilledCharCount;

        /// <summary>
        ///     角色属性
        /// </summary>
        public IMRoleAttribute FightAttribute;

        public int OtherAddHPLimit;

        /// <summary>
        ///     任务清单
        /// </summary>
        public List<IMRoleTask> TaskList;

        /// <summary>
        ///     道具清单
        /// </summary>
        public List<IMRoleProps> PropsList;

        /// <summary>
        ///     快捷键清单
        /// </summary>
        public List<IMRoleShortcutKey> ShortcutKeyList;

        /// <summary>
        ///     装备清单
        /// </summary>
        public List<IMRoleEquipment> EquipmentList;

        /// <summary>
        ///     技能清单
        /// </summary>
        public List<IMRoleSkillCast> SkillCastList;


        /// <summary>
        ///     好感度
        /// </summary>
        public List<IMRoleFavorability> RoleFavorabilityList;

        /// <summary>
        /// 被动技能ID
        /// </summary>
        public List<int> PassiveSkillsList;


        /// <summary>
        /// 角色属性信息
        /// </summary>
        public List<int> FightAttributeList;

        /// <summary>
        /// 角色开放的熟练度
        /// </summary>
        public List<int> OpenMasteryList;

        /// <summary>
        /// The passive chosen when an open mastery was opened, by mastery ID (masteries with
        /// choosable passives only).
        /// </summary>
        public Dictionary<int, int> MasteryChosenPassive;

        public List<int> SelectedDramaItemList;

        public List<InteractionCooling> InteractionCoolingList;


        /// <summary>
        /// 角色击杀角色图鉴
        /// </summary>
        public List<int> KilledCharIllustratedList;

        /// <summary>
        /// 一次性的角色材料ID
        /// </summary>
        public List<int> MaterialList;

        /// <summary>
        /// 角色击杀其他阵营角色一次+1
        /// </summary>
        public List<KillCharCampInfo> KilledCharCampList;

        /// <summary>
        /// 角色装备的被动技能
        /// </summary>
        public List<int> EquipmentPassiveSkillsList;



        #endregion

        #region 方法

        /// <summary>
        /// Every collection is created here, so callers can add to any list or to
        /// MasteryChosenPassive without null checks. Scalar counters such as LevelUpCount, Gold and
        /// Experience keep their default of 0. CurHP starts at 1, not 0. Each call makes a new GUID
        /// string, so every instance, including one made by Copy, gets its own ID.
        /// </summary>
        public IMRole()
        {
            CurHP = 1;
            ID = Guid.NewGuid().ToString();
            FightAttribute = new IMRoleAttribute();
            TaskList = new List<IMRoleTask>();
            PropsList = new List<IMRoleProps>();
            ShortcutKeyList = new List<IMRoleShortcutKey>();
            EquipmentList = new List<IMRoleEquipment>();
            SkillCastList = new List<IMRoleSkillCast>();
            RoleFavorabilityList = new List<IMRoleFavorability>();
            OpenMasteryList = new List<int>();
            MasteryChosenPassive = new Dictionary<int, int>();
            PassiveSkillsList = new List<int>();
            FightAttributeList = new List<int>();
            SelectedDramaItemList = new List<int>();
            InteractionCoolingList = new List<InteractionCooling>();
            KilledCharIllustratedList = new List<int>();
            MaterialList = new List<int>();
            KilledCharCampList = new List<KillCharCampInfo>();
            EquipmentPassiveSkillsList = new List<int>();
        }

        /// <summary>
        /// Applies a relative HP change, where a negative addHP means damage. The scene object is
        /// found by matching its name to Name. The LoseLife status is triggered only when that
        /// object exists, the change is negative and the character currently has that status, so
        /// healing never triggers it. The sum is then passed to ChangeCurHP, for example CurHP 80
        /// with addHP -30 gives ChangeCurHP(50).
        /// </summary>
        public void AddCurHP(int addHP)
        {
            GameObject obj = GameObject.Find(Name);
            if (obj != null && addHP < 0 && obj.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.LoseLife))
            {
                // Runs before CurHP is updated, so the trigger sees the HP from before the hit.
                Status.TriggerLoseLife(obj, addHP);
            }
            this.ChangeCurHP(this.CurHP + addHP);
        }

        /// <summary>
        /// Sets HP to an absolute value and then applies the clamps, the current-player status
        /// check and the AI HP-step rules in that order.
        /// </summary>
        public void ChangeCurHP(int curHP)
        {
            this.CurHP = curHP;
            // The lower clamp runs first and the upper clamp second. For example, with LifeLimit
            // 200, an input of -10 becomes 0 and an input of 250 becomes 200.
            if (this.CurHP < 0)
            {
                this.CurHP = 0;
            }
            if (this.CurHP > this.FightAttribute.LifeLimit)
            {
                this.CurHP = this.FightAttribute.LifeLimit;
            }
            // Matches by name: the status check runs only when this role's Name equals the name of
            // the current player object. It runs before the AI step below, so it sees the clamped
            // value before any raise to 1.
            if (LPlayerStatus.GetCurrentPlayer() != null && this.Name == LPlayerStatus.GetCurrentPlayer().name)
            {
                Status.CheckHPChange(LPlayerStatus.GetCurrentPlayer());
            }
            GameObject obj = GameObject.Find(Name);
            if (obj != null)
            {
                AIContorller aiContorller = obj.GetComponent<AIContorller>();
                // The threshold is LifeLimit times the controller's LimitHP. For example,
                // LifeLimit 1000 and LimitHP 0.5 give a threshold of 500, so any HP below 500
                // enters this branch.
                if (aiContorller != null && CurHP < FightAttribute.LifeLimit * aiContorller.LimitHP)
                {
                    // With no pending step events the method returns here, and the clamped HP
                    // stands even if it is 0.
                    if (aiContorller.HPStepEvents.Count == 0) return;

                    // On the pass that fires the step events, HP is raised to at least 1. A hit
                    // from 600 down to -50 therefore clamps to 0 and then ends at 1.
                    if (CurHP < 1)
                    {
                        CurHP = 1;
                    }
                    EventManager.ExcuteAllEvent<EGateGameEvent>(aiContorller.HPStepEvents, null);
                    // Clearing the list makes these events fire only once. Later drops below the
                    // threshold then stop at the early return above.
                    aiContorller.HPStepEvents.Clear();
                }
            }
        }

        /// <summary>
        /// Partial clone: only the fields assigned below are carried over. ID is a new GUID from
        /// the constructor. Other lists such as TaskList and PropsList start empty, and counters
        /// such as Gold and Experience start at 0.
        /// </summary>
        public IMRole Copy()
        {
            var role = new IMRole();
            role.CanExcutorQE = this.CanExcutorQE;
            role.CanTwiceJump = this.CanTwiceJump;
            role.CurHP = this.CurHP;
            role.CurMP = this.CurMP;
            role.CurrentMap = this.CurrentMap;
            role.DramaCamp = this.DramaCamp;
            role.RoleID = this.RoleID;
            role.SideNum = this.SideNum;
            // SkillCastList and EquipmentList are assigned by reference, so the clone and the
            // source share the same List objects, and adding to one shows in the other.
            role.SkillCastList = this.SkillCastList;
            role.Species = this.Species;
            role.Tag = this.Tag;
            role.Name = this.Name;
            role.FightAttribute = this.FightAttribute;
            role.Level = this.Level;
            role.PositionX = this.PositionX;
            role.PositionY = this.PositionY;
            role.PositionZ = this.PositionZ;
            role.NickName = this.NickName;
            role.IsDead = this.IsDead;
            role.IsForword = this.IsForword;
            role.EquipmentList = this.EquipmentList;
            return role;
        }

        /// <summary>
        /// Predicts the HP that ChangeCurHP(CurHP + changHP) would leave, using the same clamps and
        /// the same floor of 1. It does not trigger LoseLife, does not notify player status, and
        /// does not run or clear the step events. CurHP itself is left unchanged.
        /// </summary>
        public int GetWillHP(int changHP)
        {
            int curHP = this.CurHP + changHP;
            if (curHP < 0)
            {
                curHP = 0;
            }
            if (curHP > this.FightAttribute.LifeLimit)
            {
                curHP = this.FightAttribute.LifeLimit;
            }
            GameObject obj = GameObject.Find(Name);
            if (obj != null)
            {
                AIContorller aiContorller = obj.GetComponent<AIContorller>();
                if (aiContorller != null && curHP < FightAttribute.LifeLimit * aiContorller.LimitHP)
                {
                    // No pending step events means no floor of 1, so the clamped value, possibly
                    // 0, is returned, matching the early return in ChangeCurHP.
                    if (aiContorller.HPStepEvents.Count == 0) return curHP;

                    if (curHP < 1)
                    {
                        curHP = 1;
                    }
                }
            }
            return curHP;
        }

        #endregion
    }
}
