/*
 * Describes a role's configuration and the stat rows for its levels. ERole stores model, camp,
 * visibility and combat settings. It fetches its fight attributes and level list lazily through
 * LObjectIndex, keyed by ID and LevelMode. GetActionConfigList parses the packed ActionMode string
 * into ActionConfig entries. ERoleLevel is a plain row of stats for one level.
 */
using Assets.Scripts.Model.Logic;
using Lemon;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    public class ERole : EBase
    {
        /// <summary>
        /// Defaults: player camp, hittable main body, turning enabled, hidden beyond 30 units. The
        /// model strings start empty rather than null, so checks such as IsNullOrEmpty in
        /// GetActionConfigList see an empty value.
        /// </summary>
        public ERole()
        {
            MainBodyCanBeHit = true;
            DisableDistance = 30f;
            NeedTurn = true;
            DramaCamp = CampType.Player;
            LevelMode = string.Empty;
            ActionMode = string.Empty;
            HairModel = string.Empty;
            HeadModel = string.Empty;
            LowerBodyModel = string.Empty;
            UpperBodyModel = string.Empty;
            WeaponModel = string.Empty;
        }
        public int ID { get; set; }
        public string RoleName { get; set; }
        public string NickName { get; set; }
        public string Tag { get; set; }
        /// <summary>
        /// 性别（0:女，1:男）
        /// </summary>
        public CharSex Sex { get; set; }
        /// <summary>
        /// 1:英雄，2:敌人，4:怪兽
        /// </summary>
        public CampType SideNum { get; set; }
        /// <summary>
        /// 阵营
        /// -1、玩家阵营（友方）--主角//CampType.Player
        /// 0、无属性人  //CampType.Neutral 
        /// 1、异种族阵营（敌对）//CampType.ALIEN 
        /// 2、TD敌对阵营//CampType.TD 
        /// 3、精灵阵营（敌对）//CampType.Ghost 
        /// 5、物品交互阵营//CampType.Object
        /// </summary>
        public CampType DramaCamp { get; set; }
        /// <summary>
        /// 忽略角色碰撞（是否穿人）0不开启（只穿任务非主角）1开启（穿任何人） 
        /// </summary>
        public bool IgnoreCharCollider{get;set;}
        /// <summary>
        /// 忽略角色碰撞类型（与对象）
        /// 1、比如地刺就不应该无法通过；
        /// 2、比如放一个路灯就可以把他挡住
        /// </summary>
        public string IgnoreObjectsCollider { get; set; }
        public string Avatar { get; set; }
        /// <summary>
        /// 打败该对象所获得的经验
        /// </summary>
        public int DeadExperience { get; set; }
        /// <summary>
        /// 用于保存模型头型相关信息
        /// </summary>
        public string HairModel { get; set; }
        /// <summary>
        /// 用于保存模型头型相关信息
        /// </summary>
        public string HeadModel { get; set; }
        /// <summary>
        /// 用于保存模型上身相关信息
        /// </summary>
        public string UpperBodyModel { get; set; }
        /// <summary>
        /// 用于保存模型下身相关信息
        /// </summary>
        public string LowerBodyModel { get; set; }
        /// <summary>
        /// 用于保存武器相关信息
        /// </summary>
        public string WeaponModel { get; set; }
        /// <summary>
        /// 用于保存脚本相关信息
        /// </summary>
        public string LevelMode { get; set; }
        /// <summary>
        /// 用于保存模型行为相关信息
        /// </summary>
        public string ActionMode { get; set; }
        /// <summary>
        /// 角色类型
        /// </summary>
        public CharType Type { get; set; }
        /// <summary>
        /// 种族类型
        /// </summary>
        public SpeciesType Species { get; set; }
        /// <summary>
        /// 该角色是否需要朝向
        /// </summary>
        public bool NeedTurn { get; set; }
        /// <summary>
        /// 角色活动范围
        /// </summary>
        public SpaceRange ActivityRange { get; set; }


        /// <summary>
        /// 角色死亡后立马消失(如果没有靠近就会自动隐藏,注意这是优先级最高的
        /// </summary>
        public bool CrateDead {get;set;}

        /// <summary>
        /// 角色出生就带的武器部件
        /// </summary>
        public string InitEquipment { get; set; }

        /// <summary>
        /// 多少米不可见,模型消失,为0就一直可见
        /// </summary>
        public float DisableDistance { get; set; }



        /// <summary>
        /// 主体部分可打击的部分(肉)
        /// </summary>
        public bool MainBodyCanBeHit { get; set; }
      

        /// <summary>
        /// 关卡内无友军时,靠近身体消失攻击
        /// </summary>
        public StandByType StandByType { get; set; }


        /// <summary>
        /// 模型在Edit下面的碰撞半径大小
        /// </summary>
        public float VisableBodySize { get; set; }

        /// <summary>
        /// 图鉴ID
        /// </summary>
        public int IllustratedID { get; set; }
        /// <summary>
        /// 红色激光扫描Boss 的时候忽略障碍物射击
        /// </summary>
        public bool FindIgnoreBlock { get; set; }
        /// <summary>
        /// 背景音乐
        /// </summary>
        public string MeetBackgroundMusic { get; set; }
        /// <summary>
        /// Boos遇见玩家的距离
        /// </summary>
        public float MeetBossDistance { get; set; }
        /// <summary>
        /// 角色战斗属性
        /// </summary>
        private EFightRoleAttribute _FightAttribute;
        [NotDataField]
        public EFightRoleAttribute FightAttribute
        {
            get
            {
                // Outside the editor the lookup is cached after the first non-null result. In the
                // editor LObjectIndex is queried on every access. The key is ID, so in a build,
                // changing ID after the first read keeps the old cached value.
                if (_FightAttribute == null || UnityEngine.Application.isEditor)
                {
                    _FightAttribute = LObjectIndex.GetFightRoleAttributeByTypeAndOwnerID(ModelType.Role, ID);
                }
                return _FightAttribute;
            }
        }

        /// <summary>
        /// 角色等级数据
        /// </summary>
        private List<ERoleLevel> _LevelModelList;
        [NotDataField]
        public List<ERoleLevel> LevelModelList
        {
            get
            {
                // Same caching rule as FightAttribute, keyed by LevelMode instead of ID. A null
                // lookup result is retried on the next access.
                if (_LevelModelList == null || UnityEngine.Application.isEditor)
                {
                    _LevelModelList = LObjectIndex.ListRoleLevelByModelName(LevelMode);
                }
                return _LevelModelList;
            }
        }

        /// <summary>
        /// 默认操作模型
        /// </summary>
        /// <returns></returns>
        public List<ActionConfig> GetActionConfigList()
        {
            List<ActionConfig> lstConfig = new List<ActionConfig>();
            // A null or empty ActionMode returns an empty list.
            if (!string.IsNullOrEmpty(ActionMode))
            {
                string[] actions = ActionMode.Split('|');
                foreach (var action in actions)
                {
                    // Each '|'-separated entry needs three '*'-separated fields: day/night value,
                    // parts, model name. Fewer fields throw IndexOutOfRangeException, and a first
                    // field Enum.Parse cannot match throws ArgumentException. For example,
                    // "0*a#b*M1|1**M2" gives two configs: value 0 with parts [a, b] and model M1,
                    // then value 1 with no parts and model M2.
                    string[] fields = action.Split('*');
                    ActionConfig config = new ActionConfig()
                    {
                        DayAndNight = (DayAndNight)Enum.Parse(typeof(DayAndNight), fields[0]),
                        ModelName = fields[2],
                    };
                    // An empty parts field gives an empty list, not the one-element list holding
                    // an empty string that Split would return.
                    if (string.IsNullOrEmpty(fields[1]))
                        config.LifeCharParts = new List<string>();
                    else
                        config.LifeCharParts = fields[1].Split('#').ToList();
                    lstConfig.Add(config);
                }
            }
            return lstConfig;
        }


    }

    /// <summary>
    /// One level's stats. ERole.LevelModelList gets its rows by passing its LevelMode to
    /// LObjectIndex.
    /// </summary>
    public class ERoleLevel : EBase
    {
        public ERoleLevel()
        {
        }
        /// <summary>
        /// 自增
        /// </summary>
        public int ID { get; set; }
        public string ModelName { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// 该等级所需经验值
        /// </summary>
        public int Exp { get; set; }
        public int HPMax { get; set; }
        /// <summary>
        /// 基础攻击力
        /// </summary>
        public int BaseAttack { get; set; }
        /// <summary>
        /// 基础防御力
        /// </summary>
        public int BaseDefend { get; set; }
        /// <summary>
        /// 被动技能点
        /// 被动技能可携带数量
        /// </summary>
        public int PassiveSkillCapPoint { get; set; }
        /// <summary>
        /// 生命回复速率
        /// </summary>
        public float HPRevertSpeed { get; set; }
        /// <summary>
        /// 魔法值回复速率
        /// </summary>
        public float MPRevertSpeed { get; set; }
        /// <summary>
        /// 抵抗力
        /// </summary>
        public int Tolerance { get; set; }
        /// <summary>
        /// 抗撕裂
        /// </summary>
        public int Sunder { get; set; }

        /// <summary>
        /// 掉落物模型
        /// </summary>
        public string DropModel { get; set; }
    }
}
