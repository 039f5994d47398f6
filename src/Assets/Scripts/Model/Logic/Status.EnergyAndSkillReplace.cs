/*
 * Applies status-driven combat effects to a character GameObject at specific moments: taking
 * damage, casting or replacing a skill, dealing damage, killing an enemy and picking up items.
 * Each static method fetches the character's active status events of one StatusFuncType, filters
 * them with IsExecuteEvent and parses their string parameters (Paramet1 onward) into thresholds,
 * ratios and skill ids. Effects are applied by changing shared state in place: CharStatusRes
 * fields such as m_CurLastTime, m_CountCoolingTime, m_isTrigger, TriggerValidTime and
 * m_CurLastCount, the RoleStatus values, and the per-distance hit counters in the CharCtr state
 * params. TriggerReplaceSkillWaitingTime and ReplaceSkill work as a pair: the first arms a
 * ReplaceSkill status when a listed skill is cast, and the second uses that armed state to swap
 * the next cast for another skill. Most methods return early when the GameObject has no
 * CharInstanceModel.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public partial class Status
    {
        #region 受到伤害扣血量时的效果
        /// <summary>
        /// 受到伤害扣血量时的效果
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="changeHP"></param>
        public static void TriggerLoseLife(GameObject launcher, int changeHP)
        {
            // Without a CharInstanceModel there are no statuses and no life limit to compare the
            // hit against, so the hit is ignored.
            var charModel = launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return;
            // These three locals track one winning event: across every LoseLife status, the
            // executable event with the smallest nonzero threshold fraction, together with its
            // status and the status id it adds.
            int skillid = 0;
            float LoseLifeHP = 0;
            CharStatusRes loseLifeStatus = null;
            // Whole statuses are returned here, so each status's own LoseLife events are read from
            // its statusFuncEventList.
            var statusList = GetCharStatusInfo(StatusFuncType.LoseLife, launcher);
            if (statusList.Count > 0)
            {
                foreach (var status in statusList)
                {
                    var loseLifeEvent = status.statusFuncEventList[StatusFuncType.LoseLife];
                    foreach (var e in loseLifeEvent)
                    {
                        if (IsExecuteEvent(e, launcher))
                        {
                            // Paramet1 is the damage threshold as a fraction of LifeLimit and is
                            // parsed culture-invariantly, so "0.2" reads the same on every locale.
                            // Paramet2 is the status id added when the threshold is reached.
                            float param1 = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
                            int param2 = int.Parse(e.Paramet2);
                            // Zero means nothing has been chosen yet, so the first executable
                            // event is taken and later events replace it only with a lower
                            // threshold. For example, thresholds 0.3 then 0.1 leave 0.1. An event
                            // whose Paramet1 is 0 never counts as chosen.
                            if (LoseLifeHP == 0f)
                            {
                                LoseLifeHP = param1;
                                loseLifeStatus = status;
                                skillid = param2;
                            }
                            else if (LoseLifeHP > param1)
                            {
                                LoseLifeHP = param1;
                                loseLifeStatus = status;
                                skillid = param2;
                            }
                        }
                    }
                }
            }
            // No executable event, or a chosen threshold of zero, means nothing can trigger.
            if (loseLifeStatus == null || LoseLifeHP == 0f)
                return;

            // The threshold becomes absolute HP. For example, LifeLimit 1000 × 0.2 = 200. The
            // check below compares the absolute value of changeHP, so a negative HP change of -250
            // fires. The status's cooldown must also have counted down to zero or below.
            float changeblood = charModel.RoleStatus.FightAttribute.LifeLimit * LoseLifeHP;
            //计算扣血量是否大于最大生命值的百分比并且伤害数值小于0是损失生命值
            if (Mathf.Abs(changeHP) >= changeblood && loseLifeStatus.m_CountCoolingTime <= 0f)
            {
                // Restarting the cooldown from the model's CountCoolingTime stops this status from
                // firing again until that counter runs down.
                loseLifeStatus.m_CountCoolingTime = loseLifeStatus.GetModel().CountCoolingTime;
                // m_ExtrasStatusID is filled only once. A nonzero value set earlier is kept.
                if (loseLifeStatus.m_ExtrasStatusID == 0)
                    loseLifeStatus.m_ExtrasStatusID = skillid;
                // The character is both source and target of the added status.
                AddStatusToChar(launcher, launcher, skillid, 0, 0);
            }
        }
        #endregion

        /// <summary>
        /// 改变技能伤害范围
        /// </summary>
        /// <param name="areaObj"></param>
        /// <param name="charModel"></param>
        /// <returns></returns>
        public static GameObject GetNewAreaObj(GameObject areaObj, CharInstanceModel charModel)
        {
            // GameObject is a reference type, so newAreaObj is the same object as areaObj, and the
            // scale change below modifies the caller's object rather than a copy.
            GameObject newAreaObj = areaObj;
            int increase = 0;
            // Only ExpandSkillRange events are read. Each one names an area object in Paramet1 and
            // a whole-number width increase in Paramet2.
            var eventList = GetCurrentStatusFuncEventList(StatusFuncType.ExpandSkillRange, charModel.gameObject);
            if (eventList.Count > 0)
            {
                foreach (var e in eventList)
                {
                    if (IsExecuteEvent(e, charModel.gameObject))
                    {
                        // Both the plain name and the "(Clone)" suffix that Unity's Instantiate
                        // appends are accepted. An event naming "Slash" therefore matches an
                        // instance called "Slash(Clone)".
                        if (areaObj.name == e.Paramet1 || areaObj.name == e.Paramet1 + "(Clone)")
                        {
                            // Only the largest matching increase is used; they are not summed.
                            // Increases of 1 and 3 give 3.
                            increase = Mathf.Max(increase, int.Parse(e.Paramet2));
                        }
                    }
                }
            }
            // Only the X scale grows, by whole units. For example, (2,1,1) with increase 3 becomes
            // (5,1,1). Because the scale is modified in place, each further call on the same
            // object widens it again.
            if (increase > 0)
            {
                newAreaObj.transform.localScale = new Vector3(newAreaObj.transform.localScale.x + increase, newAreaObj.transform.localScale.y, newAreaObj.transform.localScale.z);
            }
            return newAreaObj;
        }

        /// <summary>
        /// 状态持续时间增加
        /// </summary>
        /// <param name="Launcher"></param>
        public static void GetStatusAddTime(GameObject Launcher,int skillId = 0)
        {
            // Without a CharInstanceModel there is no status list to lengthen.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return;

            #region 概率延长状态时间

            //获取全部参数功能带持续时间的状态后进行计算
            if (charModel.IsHaveCurrentStatus(StatusFuncType.AddStatusTime))
            {
                // Keys are "<target func type>_<parent status id>" and values are "<ratio>_<flat
                // add time>". Keeping one entry per key means only the best AddStatusTime event
                // for each target kind is applied.
                Dictionary<string, string> statAddTimeDics = new Dictionary<string, string>();

                // The events are collected once, and each event that passes IsExecuteEvent
                // competes for its key.
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.AddStatusTime, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    var e = eventList[i];

                    //判断是否执行增加时间功能
                    if (!IsExecuteEvent(e, Launcher))
                        continue;

                    // An empty Paramet1 names no target function, so the event is skipped. A
                    // non-empty value must be a StatusFuncType name, because Enum.Parse throws on
                    // any other text.
                    if (!string.IsNullOrEmpty(e.Paramet1))
                    {
                        //当前功能中的延长选项功能对应的枚举
                        var currentStatusFuncType = (StatusFuncType)Enum.Parse(typeof(StatusFuncType), e.Paramet1);
                        // Paramet2 is the flat number of seconds to add. It is stored second in
                        // the value string and read back as addTime below.
                        float ratio1 = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);

                        // Paramet3 is the proportional extension ratio. TryParse leaves it at 0
                        // when the text is bad, so such an event only adds flat time.
                        float currentRatio = 0f;
                        if (!string.IsNullOrEmpty(e.Paramet3))
                            float.TryParse(e.Paramet3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out currentRatio);

                        // Paramet4 optionally limits the extension to one parent status id. A
                        // value of 0 means any status that carries the target function.
                        int parentStatusId = 0;
                        if (!string.IsNullOrEmpty(e.Paramet4))
                            int.TryParse(e.Paramet4, out parentStatusId);

                        var keyStr = currentStatusFuncType + "_" + parentStatusId;
                        // On a duplicate key, the higher ratio wins; on an equal ratio, the higher
                        // flat time wins. For example, a stored "0.2_1" meeting ratio 0.2 with
                        // time 3 becomes "0.2_3".
                        if (statAddTimeDics.ContainsKey(keyStr))
                        {
                            var currentInfo = statAddTimeDics[keyStr];
                            var currentInfoArray = currentInfo.Split('_');

                            // These values were written by float-to-string concatenation, so they
                            // are read back with the current culture on both sides.
                            var preRatio = float.Parse(currentInfoArray[0]);
                            var preRatio1 = float.Parse(currentInfoArray[1]);

                            if (currentRatio > preRatio)
                            {
                                statAddTimeDics[keyStr] = currentRatio + "_" + ratio1;
                            }
                            else if (currentRatio == preRatio)
                            {
                                if (ratio1 > preRatio1)
                                    statAddTimeDics[keyStr] = currentRatio + "_" + ratio1;
                            }
                        }
                        else
                        {
                            // The first event for a key is stored as is and becomes the baseline
                            // for later comparisons.
                            statAddTimeDics.Add(keyStr, currentRatio + "_" + ratio1);
                        }
                    }
                }

                // Entries are applied in dictionary order. The break at the end of the parent-id
                // branch leaves this whole loop, while the break in the other branch only leaves
                // the inner status loop.
                foreach (var dic in statAddTimeDics)
                {
                    // The key is split back into the target type name and the parent id written
                    // above.
                    var info = dic.Key.Split('_');
                    var parentStatusId = int.Parse(info[1]);
                    var funcType = (StatusFuncType)Enum.Parse(typeof(StatusFuncType), info[0]);
                    if (parentStatusId > 0)
                    {
                        // With a parent id, only that single status is considered, and only if it
                        // still carries the target function.
                        var tempStatus = GetStatus(Launcher, parentStatusId);

                        // m_IsGetAddTime marks a status that has already been extended, so each
                        // status is lengthened at most once.
                        if (tempStatus != null && !tempStatus.m_IsGetAddTime && IsHaveCurStatusFunc(funcType, tempStatus))
                        {
                            var realInfo = dic.Value.Split('_');
                            var ratio = float.Parse(realInfo[0]);
                            var addTime = float.Parse(realInfo[1]);
                            // New time = old × (1 + ratio) + addTime. For example, 10 s with ratio
                            // 0.5 and addTime 2 becomes 17 s.
                            tempStatus.m_CurLastTime = tempStatus.m_CurLastTime * (1 + ratio) + addTime;
                            tempStatus.m_IsGetAddTime = true;
                            // This break ends the loop over all entries, so no later entry is
                            // applied after a parent-targeted extension succeeds.
                            break;
                        }
                    }
                    else
                    {
                        // Without a parent id, the first status in list order that carries the
                        // function and has not yet been extended receives the time.
                        for (int i = 0; i < charModel.m_CharStatusResList.Count; i++)
                        {
                            var status = charModel.m_CharStatusResList[i];
                            if (!status.m_IsGetAddTime && IsHaveCurStatusFunc(funcType, status))
                            {
                                var realInfo = dic.Value.Split('_');
                                var ratio = float.Parse(realInfo[0]);
                                var addTime = float.Parse(realInfo[1]);
                                status.m_CurLastTime = status.m_CurLastTime * (1 + ratio) + addTime;
                                status.m_IsGetAddTime = true;
                                // This break only leaves the status loop, so the next dictionary
                                // entry is still processed.
                                break;
                            }
                        }
                    }
                }
            }
            #endregion
        }


        /// <summary>
        /// 受到不同攻击距离受击次数超过一定量时触发
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="type"></param>
        public static void TriggerInjuredCountToDefend(GameObject Launcher, AttackDistanceType type)
        {
            // Without a CharInstanceModel there are no InjuredCount statuses to check.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return;

            if (charModel.IsHaveCurrentStatus(StatusFuncType.InjuredCount))
            {
                // Paramet1 is the hit-count threshold, Paramet4 an optional AttackDistanceType
                // name, Paramet2 a skill string to execute, and Paramet3 a defend skill id.
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.InjuredCount, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    var curEvent = eventList[i];

                    //条件
                    var condition = int.Parse(curEvent.Paramet1);

                    //攻击距离类型
                    var AttackType = curEvent.Paramet4;

                    //总受击次数
                    var totalCount = 0;

                    // The hit counters live in the CharCtr state params and are reset below when
                    // an event fires.
                    var charParam = Launcher.GetComponent<CharCtr>().GetCharStateParams();
                    // An empty Paramet4 sums all four distance counters. Otherwise the event
                    // counts only when its type name equals the incoming hit's type, and then it
                    // reads that counter alone. A mismatch leaves totalCount at 0, which skips the
                    // event.
                    if (string.IsNullOrEmpty(AttackType))
                    {
                        totalCount = charParam.m_NormalDisInjuredCount + charParam.m_NearDisInjuredCount + charParam.m_FarDisInjuredCount +
                                     charParam.m_SpecialDisInjuredCount;
                    }
                    else if (AttackType == type.ToString())
                    {
                        switch (type)
                        {
                            case AttackDistanceType.Normal:
                                totalCount = charParam.m_NormalDisInjuredCount;
                                break;
                            case AttackDistanceType.Far:
                                totalCount = charParam.m_FarDisInjuredCount;
                                break;
                            case AttackDistanceType.Near:
                                totalCount = charParam.m_NearDisInjuredCount;
                                break;
                            case AttackDistanceType.Special:
                                totalCount = charParam.m_SpecialDisInjuredCount;
                                break;
                        }
                    }
                    // A count of zero never triggers, even when the threshold is zero or negative.
                    if (totalCount > 0)
                    {
                        //目前受到不同距离攻击伤害次数>=配置值
                        if (totalCount >= condition)
                        {
                            // The execution check runs only after the threshold is met. If it
                            // fails, the counters stay intact for the next event or the next hit.
                            if (!IsExecuteEvent(curEvent, Launcher))
                                continue;

                            // The counters this event used go back to zero: all four for a summed
                            // event, otherwise only the counter of the hit's distance type.
                            if (string.IsNullOrEmpty(AttackType))
                            {
                                charParam.m_NormalDisInjuredCount = 0;
                                charParam.m_FarDisInjuredCount = 0;
                                charParam.m_NearDisInjuredCount = 0;
                                charParam.m_SpecialDisInjuredCount = 0;
                            }
                            else
                            {
                                switch (type)
                                {
                                    case AttackDistanceType.Normal:
                                        charParam.m_NormalDisInjuredCount = 0;
                                        break;
                                    case AttackDistanceType.Far:
                                        charParam.m_FarDisInjuredCount = 0;
                                        break;
                                    case AttackDistanceType.Near:
                                        charParam.m_NearDisInjuredCount = 0;
                                        break;
                                    case AttackDistanceType.Special:
                                        charParam.m_SpecialDisInjuredCount = 0;
                                        break;
                                }
                            }


                            // Paramet2 is passed to LCharSkillExecutor together with the
                            // character's role name.
                            if (!string.IsNullOrEmpty(curEvent.Paramet2))
                            {
                                LCharSkillExecutor.Executor(Launcher.GetComponent<CharActionCallBacks>(), Launcher.GetComponent<CharCtr>().m_RoleName, curEvent.Paramet2,
                                    0, 1);
                            }

                            if (!string.IsNullOrEmpty(curEvent.Paramet3))
                            {
                                // Paramet3 interrupts into a defend skill only when the id is
                                // positive, no defend skill is currently recorded and the skill is
                                // not silenced.
                                var tigSkillId = int.Parse(curEvent.Paramet3);
                                var currentDefendSkill = Launcher.GetComponent<CharCtr>().GetCharStateParams().m_CurrentDefendSkill;
                                if (tigSkillId > 0 && string.IsNullOrEmpty(currentDefendSkill) && !IsSilenceSkill(Launcher, tigSkillId))
                                {
                                    // SkillBreak reports whether the skill actually started. Only
                                    // then is its clip name stored in m_CurrentDefendSkill, and
                                    // while that is non-empty further defend skills are blocked.
                                    var sureExec = Launcher.GetComponent<CharSkillCtr>().SkillBreak(tigSkillId,
                                        Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, 0f, false, false, false, 0);
                                    if (sureExec)
                                    {
                                        var skill = LBase.Get<ESkills>(tigSkillId);
                                        Launcher.GetComponent<CharCtr>().GetCharStateParams().m_CurrentDefendSkill = skill.ClipName;
                                    }
                                }
                            }

                            // Only the first event that passes both the threshold and the
                            // execution check fires for each hit.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 状态触发（满足特定威力消耗）
        /// </summary>
        /// <param name="charModel"></param>
        /// <returns></returns>
        public static bool TriggerEnergyTransform(GameObject Launcher)
        {
            // Without a CharInstanceModel nothing can be transformed, so false is returned.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return false;

            if (charModel.IsHaveCurrentStatus(StatusFuncType.EnergyTransform))
            {
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.EnergyTransform, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    var curEvent = eventList[i];
                    // Paramet1 is an ESkills id. It serves as the skill-table key, the key into
                    // skillInfoList and the key of the transform record.
                    var energyType = int.Parse(curEvent.Paramet1);					//目标身上能量类型(转化基数)
                    // The owning status is looked up per event, and the execution check here is
                    // made on that status rather than on the event.
                    var currentStatus = GetCurrentCharStatusInfo(curEvent, Launcher);			//状态信息
                    if (!IsExecuteEvent(currentStatus))
                        continue;

                    // Paramet2 through Paramet15 must all hold numbers, because float.Parse throws
                    // on empty or bad text. Paramet17 is the only one treated as optional.
                    var addTime = float.Parse(curEvent.Paramet2, CultureInfo.InvariantCulture);			//触发状态时间
                    var attackAdd = float.Parse(curEvent.Paramet3, CultureInfo.InvariantCulture);			//攻击增加基数
                    var defendAdd = float.Parse(curEvent.Paramet4, CultureInfo.InvariantCulture);			//防御增加基数
                    var criticalstrike = float.Parse(curEvent.Paramet5, CultureInfo.InvariantCulture);	   //命中增加基数
                    var critical = float.Parse(curEvent.Paramet6, CultureInfo.InvariantCulture);			   //暴击增加基数
                    var tolerance = float.Parse(curEvent.Paramet7, CultureInfo.InvariantCulture);           //韧性增加基数
                    var sunder = float.Parse(curEvent.Paramet8, CultureInfo.InvariantCulture);              //无视抗性增加基数
                    var penetrate = float.Parse(curEvent.Paramet9, CultureInfo.InvariantCulture);           //破防增加基数
                    var swordDamageAdd = float.Parse(curEvent.Paramet10, CultureInfo.InvariantCulture);     //剑属性增伤增加基数
                    var blowDamageAdd = float.Parse(curEvent.Paramet11, CultureInfo.InvariantCulture);      //根属性增伤增加基数
                    var energyDamageAdd = float.Parse(curEvent.Paramet12, CultureInfo.InvariantCulture);    //气属性增伤增加基数
                    var swordDamageDerate = float.Parse(curEvent.Paramet13, CultureInfo.InvariantCulture);  //剑属性减伤增加基数
                    var blowDamageDerate = float.Parse(curEvent.Paramet14, CultureInfo.InvariantCulture);   //根属性减伤增加基数
                    var energyDamageDerate = float.Parse(curEvent.Paramet15, CultureInfo.InvariantCulture); //气属性减伤增加基数

                    bool triggerAllEnergyType = false;

                    //特殊处理，是否触发目标角色当前所有能量,兼容老版本，超出索引按照false处理。
                    if (!string.IsNullOrEmpty(curEvent.Paramet17))
                    {
                        // bool.Parse accepts "True" or "False" in any letter case and throws on
                        // other text.
                        triggerAllEnergyType = bool.Parse(curEvent.Paramet17);
                    }

                    var skillInfo = LBase.Get<ESkills>(energyType);
                    // hpChangePer is the energy amount divided by 100, and it scales every bonus
                    // base and the added status time.
                    float hpChangePer = 0f;

                    // In all-energy mode the amount is current MP plus any stored value for this
                    // skill. For example, CurMP 40 + stored 20 gives 0.6. Otherwise the skill's
                    // fixed EnergyValue is used, so 50 gives 0.5.
                    if (triggerAllEnergyType)
                    {
                       //计算转换增加的数值按照威力的百分比
                        if (charModel.skillInfoList.ContainsKey(energyType))
                        {
                            hpChangePer = (float)(charModel.RoleStatus.CurMP + charModel.skillInfoList[energyType]) / 100f;
                        }
                        else
                        {
                            hpChangePer = (float)charModel.RoleStatus.CurMP / 100f;
                        }
                    }
                    else
                    {
                        //计算转换增加的数值按照威力的百分比
                        hpChangePer = skillInfo.EnergyValue / 100f;
                    }

                    // There is one transform record per energy skill id. A new record gets a Guid
                    // ID, which the status points to through m_TransformID, and keeps Paramet16 as
                    // m_AddBufferSkill.
                    var transFormInfo = charModel.GetEnergyTransformInfo(energyType);
                    if (transFormInfo == null)
                    {
                        transFormInfo = new CharStatusEventTransformRes();
                        charModel.m_CharEnergyTransformList.Add(transFormInfo);
                        transFormInfo.ID = Guid.NewGuid().ToString();
                        transFormInfo.m_SkillID = energyType;
                        transFormInfo.m_AddBufferSkill = curEvent.Paramet16;
                    }

                    //如果之前目标身上能量消耗等于0或者目标身上能量变化大于0时并且之前消耗大于当前能量，重新填充转换基数
                    if (transFormInfo.m_transformMP == 0 ||
                        (charModel.RoleStatus.CurMP > 0 &&
                        (transFormInfo.m_transformMP > charModel.RoleStatus.CurMP)))
                    {
                        // This block runs when the record's base is 0 (for example, a new record),
                        // or when MP is positive but below the recorded base. For example, a base
                        // of 80 with CurMP 30 refills. Otherwise the earlier bonuses stay and only
                        // the trigger event below runs.
                        if (triggerAllEnergyType)
                        {
                            //剩余所有的值
                            if (charModel.skillInfoList.ContainsKey(energyType))
                            {
                                // The recorded base is current MP plus the stored value for this
                                // skill.
                                transFormInfo.m_transformMP = (float)(charModel.RoleStatus.CurMP + charModel.skillInfoList[energyType]);

                                //本技能需要消耗掉所有的当前能量，兼容之前转换剩余威力增益功能的拆分，之前转换剩余能量的状态此属性一直为零
                                if (skillInfo.EnergyValue > 0 && charModel.skillInfoList[energyType] > 0)
                                {
                                    // CurMP is zeroed only when both the skill's EnergyValue and
                                    // the stored value are positive. Otherwise MP is left
                                    // untouched.
                                    charModel.RoleStatus.CurMP = 0;
                                }
                            }
                            else
                            {
                                transFormInfo.m_transformMP = (float)(charModel.RoleStatus.CurMP);
                            }

                            if (charModel.skillInfoList.ContainsKey(energyType))
                            {
                                // This runs after CurMP may have been zeroed. It receives the base
                                // truncated to int and the stored value for this skill.
                                TriggerMoreEnergyConsume(charModel.gameObject, (int)transFormInfo.m_transformMP, true, (int)charModel.skillInfoList[energyType]);
                            }
                        }

                        //计算转换增加的数值按照威力的百分比
                        transFormInfo.m_AttackTransformAdd = attackAdd * hpChangePer;
                        // Each bonus is its configured base × hpChangePer and replaces the
                        // previous value rather than adding to it. The status time also grows by
                        // addTime × hpChangePer; for example, 5 s × 0.6 = 3 s.
                        transFormInfo.m_DefendTransformAdd = defendAdd * hpChangePer;
                        transFormInfo.m_CriticalStrikeTransformAdd = criticalstrike * hpChangePer;
                        transFormInfo.m_CriticalTransformAdd = critical * hpChangePer;
                        transFormInfo.m_ToleranceTransformAdd = tolerance * hpChangePer;
                        transFormInfo.m_SunderTransformAdd = sunder * hpChangePer;
                        transFormInfo.m_PenetrateTransformAdd = penetrate * hpChangePer;
                        transFormInfo.m_SwordDamageAddTransformAdd = swordDamageAdd * hpChangePer;
                        transFormInfo.m_BlowDamageAddTransformAdd = blowDamageAdd * hpChangePer;
                        transFormInfo.m_EnergyDamageAddTransformAdd = energyDamageAdd * hpChangePer;
                        transFormInfo.m_SwordDamageDerateTransformAdd = swordDamageDerate * hpChangePer;
                        transFormInfo.m_BlowDamageDerateTransformAdd = blowDamageDerate * hpChangePer;
                        transFormInfo.m_EnergyDamageDerateTransformAdd = energyDamageDerate * hpChangePer;
                        transFormInfo.m_HpChangePer = hpChangePer;

                        //状态持续时间
                        currentStatus.m_CurLastTime += addTime * hpChangePer;
                        // Linking the status to the record by ID lets other code find the bonuses
                        // belonging to this status.
                        currentStatus.m_TransformID = transFormInfo.ID;
                    }

                    // The trigger events fire whether or not the record was refilled. The method
                    // returns true at the first status that passes the execution check, so later
                    // events are not examined.
                    ExcuteStatusTriggerEvent(StatusFuncType.EnergyTransform, Launcher);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 被动状态技能替换
        /// </summary>
        /// <param name="Launcher">技能发送者</param>
        /// <params name="skillID">正在释放的技能ID</params>
        /// <returns></returns>
        public static int ReplaceSkill(GameObject Launcher, int skillID, bool isCombo, bool IsTrigger)
        {
            // Returning 0 here, rather than skillID, signals that there is no character model.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return 0;

            //是否执行当前技能开关
            bool isExecCurSkill = false;
            // skill starts as the requested id. The method returns either that id or a replacement
            // nextSkill.
            int skill = skillID;
            if (charModel.IsHaveCurrentStatus(StatusFuncType.ReplaceSkill))
            {
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.ReplaceSkill, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    var e = eventList[i];

                    // Paramet1 is an optional '#'-separated list of prerequisite skill ids.
                    // Paramet2 is the skill to replace, Paramet3 the replacement, and Paramet4 a
                    // duration that this method reads but does not apply.
                    string[] preSkillIDArray = new string[0];
                    if (!string.IsNullOrEmpty(e.Paramet1))
                        preSkillIDArray = e.Paramet1.Split('#');

                    //当前技能
                    var curSkill = int.Parse(e.Paramet2);

                    //需要触发状态的技能
                    var nextSkill = int.Parse(e.Paramet3);

                    //替换技能持续时间(0表示持续时间同当前技能持续时间)
                    var validTime = float.Parse(e.Paramet4, CultureInfo.InvariantCulture);

                    // Events with a non-positive id are ignored, and only those whose Paramet2
                    // equals the cast skill go further.
                    if (nextSkill > 0 && curSkill > 0)
                    {
                        if (curSkill == skillID)
                        {
                            // The cast record of the skill being replaced supplies the CommandID
                            // passed to SkillBreak.
                            var currentSkill = charModel.RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == curSkill);
                            var bufferStatus = GetCurrentCharStatusInfo(e, Launcher);

                            //自身已经处于该触发技能的佮技能状态
                            if(Launcher.GetComponent<CharSkillCtr>().GetCurrentSkillID(null,false) == nextSkill)
                            {
                                // If the character is already performing nextSkill, the
                                // replacement is reported without using up the status.
                                isExecCurSkill = true;
                                skill = nextSkill;
                            }
                            else
                            {
                                // The status must be armed by TriggerReplaceSkillWaitingTime
                                // (m_isTrigger) and still have a positive TriggerValidTime.
                                if (bufferStatus.m_isTrigger && bufferStatus.TriggerValidTime > 0)
                                {
                                    if (preSkillIDArray.Length > 0)
                                    {
                                        // A prerequisite is satisfied when it has been cast since
                                        // its counter was last reset, or when it has no cast
                                        // record at all.
                                        for (int j = 0; j < preSkillIDArray.Length; j++)
                                        {
                                            var preSkill = int.Parse(preSkillIDArray[j]);

                                            var tempPreSkillInfo = charModel.RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == preSkill);

                                            if ((tempPreSkillInfo != null && tempPreSkillInfo.CastCount > 0) || tempPreSkillInfo == null)
                                            {
                                                // While the character is mid-skill, only a triggered
                                                // call may break into nextSkill. Outside a skill,
                                                // any call may. A mid-skill call that is not
                                                // triggered still reports the replacement without
                                                // starting it.
                                                if ((Launcher.GetComponent<CharCtr>().GetCharStateParams().m_InSkill && IsTrigger) || !Launcher.GetComponent<CharCtr>().GetCharStateParams().m_InSkill)
                                                {
                                                    // The remaining TriggerValidTime is passed as the
                                                    // duration of the replacement skill.
                                                    var sureExec = Launcher.GetComponent<CharSkillCtr>().SkillBreak(nextSkill,
                                                        Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, bufferStatus.TriggerValidTime, false,
                                                        false, true, currentSkill.CommandID, isCombo, true);
                                                    if (sureExec)
                                                    {
                                                        // On success, the prerequisite's cast count is
                                                        // reset, so it must be cast again before the next
                                                        // replacement.
                                                        isExecCurSkill = true;

                                                        //触发新的次数计数
                                                        if (tempPreSkillInfo != null)
                                                            tempPreSkillInfo.CastCount = 0;

                                                        // The status model's StatusTrigger events fire once
                                                        // for each successful replacement.
                                                        ExcuteStatusEvent(ModelType.StatusTrigger, bufferStatus.MoldeID, Launcher, 0);

                                                        // One charge is used up; a count already at 0 stays
                                                        // at 0.
                                                        if (bufferStatus.m_CurLastCount > 0)
                                                            bufferStatus.m_CurLastCount -= 1;

                                                        // The armed flag is cleared when charges remain or
                                                        // the status has a passive skill id, which means it
                                                        // must be re-armed. Zeroing TriggerValidTime makes
                                                        // the armed check fail until the status is armed
                                                        // again.
                                                        if (bufferStatus.m_CurLastCount > 0 || bufferStatus.PassiveSkillID > 0)
                                                            bufferStatus.m_isTrigger = false;

                                                        bufferStatus.TriggerValidTime = 0f;
                                                        // The first prerequisite that leads to a successful
                                                        // break ends the search.
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    isExecCurSkill = true;
                                                }
                                            }
                                        }
                                    }
                                    else if (IsTrigger)
                                    {
                                        // With no prerequisites, only a triggered call starts the
                                        // replacement. The bookkeeping is the same, except there
                                        // is no cast count to reset.
                                        var sureExec = Launcher.GetComponent<CharSkillCtr>().SkillBreak(nextSkill,
                                            Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, bufferStatus.TriggerValidTime, false,
                                            false, true, currentSkill.CommandID, isCombo);
                                        if (sureExec)
                                        {
                                            isExecCurSkill = true;
                                            ExcuteStatusEvent(ModelType.StatusTrigger, bufferStatus.MoldeID, Launcher, 0);

                                            if (bufferStatus.m_CurLastCount > 0)
                                                bufferStatus.m_CurLastCount -= 1;

                                            if (bufferStatus.m_CurLastCount > 0 || bufferStatus.PassiveSkillID > 0)
                                                bufferStatus.m_isTrigger = false;

                                            bufferStatus.TriggerValidTime = 0f;
                                        }
                                    }
                                    else
                                    {
                                        // A call that is not triggered and has no prerequisites
                                        // reports the replacement without starting it.
                                        isExecCurSkill = true;
                                    }
                                }
                            }

                            if (isExecCurSkill)
                            {
                                // The first event that sets isExecCurSkill decides the result, and
                                // the loop ends there.
                                skill = nextSkill;
                                break;
                            }
                        }
                    }
                }
            }

            return skill;
        }

        /// <summary>
        /// 主动技能触发状态触发(状态中配置的主动技能)
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="skillName"></param>
        public static void TriggerReplaceSkillWaitingTime(GameObject Launcher, string skillName)
        {
            // Without a CharInstanceModel there is no ReplaceSkill status to arm.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return;

            if (charModel.IsHaveCurrentStatus(StatusFuncType.ReplaceSkill))
            {
                int skillId = 0;
                // The cast skill is resolved through the motion list key "<skillName>_<real role
                // name>". An unknown name, or an id of 0, ends the call.
                var roleName = Launcher.GetComponent<CharCtr>().GetRealRoleName();
                if (LSkills.AllMotionList(false).ContainsKey(skillName + "_" + roleName))
                {
                    var skill = LSkills.AllMotionList(false)[skillName + "_" + roleName];
                    if (skill != null)
                    {
                        skillId = skill.ID;
                    }
                }
                if (skillId == 0)
                    return;

                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.ReplaceSkill, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    var e = eventList[i];

                    //替换技能持续时间(0表示持续时间同当前技能持续时间)
                    var validTime = float.Parse(e.Paramet4, CultureInfo.InvariantCulture);

                    // Paramet4 becomes TriggerValidTime when the status is armed.
                    var bufferStatus = GetCurrentCharStatusInfo(e, Launcher);
                    if (bufferStatus != null)
                    {
                        // Statuses that are already armed are left alone, so repeated casts do not
                        // reset their remaining time.
                        if (!bufferStatus.m_isTrigger)
                        {
                            if (!string.IsNullOrEmpty(e.Paramet1))
                            {
                                // With a prerequisite list, casting any listed skill arms the
                                // status and stops the search. Array Contains compares whole
                                // elements, so "12" does not match "123".
                                string[] IdArrary = e.Paramet1.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                if (IdArrary.Contains(string.Empty + skillId))
                                {
                                    bufferStatus.m_isTrigger = true;
                                    bufferStatus.TriggerValidTime = validTime;
                                    break;
                                }
                            }
                            else
                            {
                                // Without a list, any cast other than the replacement skill itself
                                // arms the status, and the loop goes on to arm other events too.
                                if (e.Paramet3 != string.Empty + skillId)
                                {
                                    bufferStatus.m_isTrigger = true;
                                    bufferStatus.TriggerValidTime = validTime;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 主角击杀敌方时触发
        /// </summary>
        /// <param name="Launcher"></param>
        public static void TriggerKillEnemy(GameObject Launcher)
        {
            // Without a CharInstanceModel there are no KillEnemy statuses to fire.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return;

            if (charModel.IsHaveCurrentStatus(StatusFuncType.KillEnemy))
            {
                // All KillEnemy trigger handling is delegated to ExcuteStatusTriggerEvent.
                ExcuteStatusTriggerEvent(StatusFuncType.KillEnemy, Launcher);
            }
        }

        /// <summary>
        /// 触发自身血量转换伤害加成
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="currentDamage"></param>
        /// <returns></returns>
        public static int TriggerHPTransformDamage(GameObject Launcher, int currentDamage)
        {
            // Without a model the damage passes through unchanged.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return currentDamage;

            if (charModel.IsHaveCurrentStatus(StatusFuncType.SelfMoreHPTransformDamage))
            {
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.SelfMoreHPTransformDamage, Launcher);
                // minHP tracks the smallest nonzero HP-fraction threshold among executable events,
                // and transformHPBasedValue holds that event's multiplier.
                float minHP = 0f;
                float transformHPBasedValue = 0f;
                for (int i = 0; i < eventList.Count; i++)
                {
                    var e = eventList[i];

                    //判断是否执行伤害加成功能
                    if (!IsExecuteEvent(e, Launcher))
                        continue;

                    // Paramet1 is the HP fraction above which the bonus starts, and Paramet2 is
                    // the multiplier applied to the excess.
                    var param1 = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
                    var param2 = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);

                    if (minHP == 0f || minHP > param1)
                    {
                        minHP = param1;
                        transformHPBasedValue = param2;
                    }
                }

                // A minHP of 0 means no executable event was found, so the damage is returned
                // unchanged.
                if(minHP > 0f)
                {
                    var selfCurHP = (float)charModel.RoleStatus.CurHP / (float)charModel.RoleStatus.FightAttribute.LifeLimit;
                    if (selfCurHP > minHP)
                    {
                        // Bonus = (HP fraction − threshold) × multiplier, and the added amount is
                        // truncated to int. For example, HP at 0.9 with threshold 0.5 and
                        // multiplier 0.5 gives 0.2, so 100 damage becomes 120.
                        var currentRatio = (selfCurHP - minHP) * transformHPBasedValue;
                        currentDamage += (int)(currentDamage * currentRatio);
                    }
                }
                
            }

            return currentDamage;
        }

        /// <summary>
        /// 触发技能威力节省
        /// </summary>
        /// <param name="Launcher">技能发送者</param>
        /// <param name="skillID">技能ID</param>
        /// <returns></returns>
        public static bool TriggerEnergyConservation(GameObject Launcher, int skillID, bool isCheck)
        {
            // Without a model, no energy saving applies.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return false;

            if (charModel.IsHaveCurrentStatus(StatusFuncType.EnergyConservation))
            {
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.EnergyConservation, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    var e = eventList[i];

                    //判断是否执行技能威力功能
                    if (!IsExecuteEvent(e, Launcher))
                        continue;

                    //技能 多个用#
                    var param1 = e.Paramet1;

                    // An empty Paramet1 makes the event apply to every skill.
                    if (string.IsNullOrEmpty(param1))
                    {
                        // When isCheck is true the method only queries. When it is false, one
                        // charge of the owning status is used up.
                        if (!isCheck)
                        {
                            var loseMpStatus = GetCurrentCharStatusInfo(e, Launcher);
                            if (loseMpStatus != null)
                            {
                                loseMpStatus.m_CurLastCount -= 1;
                            }
                        }
                        return true;
                    }
                    else
                    {
                        // The skill id's text is searched for in the raw Paramet1 string.
                        if (param1.Contains(skillID.ToString()))
                        {
                            if (!isCheck)
                            {
                                var loseMpStatus = GetCurrentCharStatusInfo(e, Launcher);
                                if (loseMpStatus != null)
                                {
                                    loseMpStatus.m_CurLastCount -= 1;
                                }
                            }
                            return true;
                        }
                        else
                        {
                            // The first executable event decides the result. A list that does not
                            // match returns false without looking at later events.
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 触发目标血量低于一定量增加自身伤害
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="currentDamage"></param>
        /// <returns></returns>
        public static int TriggerTargetLowerHPIncreaseDamage(GameObject Launcher, GameObject Recevier, int currentDamage)
        {
            // Both attacker and receiver need a model; otherwise the damage is returned unchanged.
            var charModel = Launcher.GetComponent<CharInstanceModel>();
            if (charModel == null)
                return currentDamage;

            var recevierModel = Recevier.GetComponent<CharInstanceModel>();
            if (recevierModel == null)
                return currentDamage;

            if (charModel.IsHaveCurrentStatus(StatusFuncType.TargetLowerHPIncreaseDamage))
            {
                // The target's current HP as a fraction of its LifeLimit is compared with each
                // event's threshold.
                var targetHp = (float)recevierModel.RoleStatus.CurHP / (float)recevierModel.RoleStatus.FightAttribute.LifeLimit;
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.TargetLowerHPIncreaseDamage, Launcher);
                if (eventList.Count > 0)
                {
                    for (int i = 0; i < eventList.Count; i++)
                    {
                        var e = eventList[i];

                        //判断是否执行伤害加成功能
                        if (!IsExecuteEvent(e, Launcher))
                            continue;

                        // Paramet1 is the HP-fraction threshold, and Paramet2 a damage factor that
                        // is multiplied by 100 below.
                        var hpCondition = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);  //血量条件
                        var damageAdd = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);    //伤害增加

                        damageAdd *= 100;
                        //先判断是否符合血量条件
                        if (targetHp < hpCondition)
                        {
                            // The ratio is |damage| / target LifeLimit × factor×100, capped at
                            // threshold × factor×100. For example, LifeLimit 1000, damage 50,
                            // threshold 0.3 and factor 0.02 give 0.05 × 2 = 0.1, under the cap of
                            // 0.6, so 50 becomes 55.
                            var tempRatio = (float)Mathf.Abs(currentDamage) / (float)recevierModel.RoleStatus.FightAttribute.LifeLimit;
                            tempRatio *= damageAdd;

                            var maxAdd = hpCondition * damageAdd;
                            if (tempRatio > maxAdd)
                                tempRatio = maxAdd;

                            currentDamage += (int)(currentDamage * tempRatio);

                            // After a bonus is applied, the character's
                            // TargetLowerHPIncreaseDamage event list is cleared.
                            ClearCurrentStatusFuncEventList(StatusFuncType.TargetLowerHPIncreaseDamage, Launcher);
                        }
                    }
                }
            }

            return currentDamage;
        }

        /// <summary>
        /// 增加快捷键物品个数
        /// </summary>
        public static void TriggerAddHotBarNum(GameObject Launcher)
        {
            // This runs only for the current player and not during the first gate load.
            if (Launcher == LPlayerStatus.GetCurrentPlayer() && LMapStatus.IsFirstGateLoad == false)
            {
                var role = Launcher.GetComponent<CharInstanceModel>().RoleStatus;
                for (int i = 0; i < role.ShortcutKeyList.Count; i++)
                {
                    // Each shortcut slot is paired with its inventory entry by PropID. Slots with
                    // no matching entry are skipped.
                    var roleProps = role.PropsList.FirstOrDefault(c => c.PropID == role.ShortcutKeyList[i].PropsID);
                    if (roleProps != null)
                    {
                        var prop = LBase.Get<EProps>(role.ShortcutKeyList[i].PropsID);
                        // The slot capacity is the prop table's ShortcutMaxNum plus 2.
                        int shortMaxNum = prop.ShortcutMaxNum + 2; //最大数量
                        if (role.ShortcutKeyList[i].Num < shortMaxNum)
                        {
                            // Up to two items move from inventory into the slot, or one if two
                            // would exceed the cap. For example, with cap 5 a slot holding 4 gets
                            // 1, and a slot holding 2 gets 2. A single remaining item is moved on
                            // its own.
                            if (roleProps.Num > 1)
                            {
                                if ((role.ShortcutKeyList[i].Num + 2) > shortMaxNum)
                                {
                                    role.ShortcutKeyList[i].Num += 1;
                                    roleProps.Num -= 1;
                                }
                                else
                                {
                                    role.ShortcutKeyList[i].Num += 2;
                                    roleProps.Num -= 2;
                                }
                            }
                            else if (roleProps.Num == 1)
                            {
                                role.ShortcutKeyList[i].Num += 1;
                                roleProps.Num -= 1;
                            }
                        }
                        if (roleProps.Num <= 0)
                        {
                            // An emptied inventory entry is removed. This is safe because the loop
                            // runs over ShortcutKeyList, not PropsList.
                            role.PropsList.Remove(roleProps);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 触发拾取道具
        /// </summary>
        public static void TriggerPickProp()
        {
            // Only the current player is checked, so the pick-up triggers never fire for other
            // characters.
            var player = LPlayerStatus.GetCurrentPlayer();
            if (player != null && player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.PickProp))
            {
                ExcuteStatusTriggerEvent(StatusFuncType.PickProp, player);
            }
        }
    }
}
