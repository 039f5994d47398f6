/*
 * Static helpers on Status that read the status-function events currently on a character and act
 * on them. Each event's parameters arrive as strings in Paramet1–Paramet3 and are parsed in a way
 * that depends on its StatusFuncType. Most helpers fetch events through
 * GetCurrentStatusFuncEventList, while the enable/disable pair reads them straight from a given
 * CharStatusRes. The shared state they change lives on CharInstanceModel.RoleStatus (kill counts,
 * skill enable flags) and on CharStatusRes fields (cooldown, stack count, extra-status marker).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;
using Assets.Scripts.Model.Entity;

namespace Assets.Scripts.Model.Logic
{
    public partial class Status
    {
        //统计杀人，按照阵营
        public static void TriggerStatisticsKillCharByCamp(GameObject Launcher, GameObject killedObj)
        {
            // Only counts when the killer holds a StatisticsKillCharByCamp event, and only for
            // victims that have a CharInstanceModel.
            if (Launcher == null) return;

            List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.StatisticsKillCharByCamp, Launcher);
            if (eventList.Count > 0)
            {
                CharInstanceModel killerModel = Launcher.GetComponent<CharInstanceModel>();
                CharInstanceModel killedModel = killedObj.GetComponent<CharInstanceModel>();
                if (killedModel != null)
                {
                    killerModel.RoleStatus.KilledCharCount++;
                    var role = LBase.Get<ERole>(killedModel.RoleStatus.RoleID);
                    // Finds the level row that matches the victim's current level in its role's
                    // level model, and takes the drop model from it.
                    var model = LObjectIndex.ListRoleLevelByModelName(role.LevelMode).FirstOrDefault(c => c.Level == killedModel.RoleStatus.Level);
                    // Kills are grouped by the victim's SideNum, with one KillCharCampInfo per
                    // camp in the killer's list.
                    if (killerModel.RoleStatus.KilledCharCampList.Any(c => c.Camp == killedModel.RoleStatus.SideNum))
                    {
                        var campKillInfo = killerModel.RoleStatus.KilledCharCampList.FirstOrDefault(c => c.Camp == killedModel.RoleStatus.SideNum);
                        campKillInfo.KillNum += 1;
                        var dropInfo = campKillInfo.DropInfo;
                        if (string.IsNullOrEmpty(dropInfo))
                            dropInfo = model.DropModel;
                        else
                        {
                            // DropInfo is a '|'-joined set of distinct drop models. For example,
                            // "A" plus a kill dropping "B" becomes "A|B", and a further "A" leaves
                            // it unchanged.
                            var oldDrops = dropInfo.Split('|');
                            if (!oldDrops.Contains(model.DropModel))
                                dropInfo += "|" + model.DropModel;
                        }
                        campKillInfo.DropInfo = dropInfo;
                    }
                    else
                    {
                        var info = new Model.InstanceModel.KillCharCampInfo();
                        info.Camp = killedModel.RoleStatus.SideNum;
                        info.KillNum = 1;
                        info.DropInfo = model.DropModel;
                        killerModel.RoleStatus.KilledCharCampList.Add(info);
                    }
                }
            }
        }

        //判断是否技能里的状态才触发
        public static bool IsTriggerStatusBySkillID(GameObject Launcher, StatusFuncType type, int skillID)
        {
            // Paramet1 holds '|'-separated skill IDs, and the match is an exact string compare.
            // For example, "101|205" matches 205 but not 20. Events with an empty Paramet1 never
            // match.
            bool isFind = false;

            List<EStatusFuncEvent> list = GetCurrentStatusFuncEventList(type, Launcher);
            foreach (EStatusFuncEvent eStatus in list)
            {
                if (!string.IsNullOrEmpty(eStatus.Paramet1))
                {
                    string[] skillArray = eStatus.Paramet1.Split('|');
                    if (skillArray.Contains(string.Empty + skillID))
                    {
                        isFind = true;
                        break;
                    }
                }
            }

            return isFind;
        }

        /// <summary>
        /// Returns Paramet2 of the first AddMissileNum event whose Paramet1 equals skillID. Matches
        /// are not summed, and the result is 0 when none match. Both parameters must parse as
        /// integers, or int.Parse throws.
        /// </summary>
        public static int TriggerAddMissileNum(GameObject Launcher, int skillID)
        {
            List<EStatusFuncEvent> list = GetCurrentStatusFuncEventList(StatusFuncType.AddMissileNum, Launcher);
            foreach (EStatusFuncEvent eStatus in list)
            {
                var triggerID = int.Parse(eStatus.Paramet1);;
                if (triggerID == skillID)
                {
                    return int.Parse(eStatus.Paramet2);
                }
            }

            return 0;
        }
        
        //获取新的技能特效名称
        public static string GetNewEffectName(GameObject Launcher, string oldName)
        {
            // The first event whose Paramet1 equals oldName supplies the replacement in Paramet2.
            // Without a match, the name is returned unchanged.
            List<EStatusFuncEvent> list = GetCurrentStatusFuncEventList(StatusFuncType.ReplaceSkillEffect, Launcher);
            foreach (EStatusFuncEvent eStatus in list)
            {
                if (eStatus.Paramet1 == oldName)
                    return eStatus.Paramet2;
            }

            return oldName;
        }

        /// <summary>
        /// Adds up Paramet2 over every event whose Paramet1 is 0 (any skill) or equals skillID. For
        /// example, events (0, 0.1), (7, 0.2) and (8, 0.5) give 0.3 for skill 7. The invariant
        /// culture makes "0.1" parse the same way under any locale.
        /// </summary>
        public static float GetWeaponAttackScale(GameObject Launcher, int skillID)
        {
            float totalScale = 0;
            List<EStatusFuncEvent> list = GetCurrentStatusFuncEventList(StatusFuncType.SkillRelatedWeaponAttack, Launcher);
            foreach (EStatusFuncEvent eStatus in list)
            {
                int eventSkillID = int.Parse(eStatus.Paramet1);
                float value = float.Parse(eStatus.Paramet2, CultureInfo.InvariantCulture);
                if (eventSkillID == 0 || skillID == eventSkillID)
                {
                    totalScale += value;
                }
            }
            return totalScale;
        }

        //开启技能
        public static void TriggerEnableSkill(GameObject Launcher, CharStatusRes cRes)
        {
            // Reads the EnableSkill events of this status only, not every status on the launcher.
            // A skill ID of 0 is skipped, and matching against the launcher's cast list is by
            // skill code.
            if (IsHaveCurStatusFunc(StatusFuncType.EnableSkill, cRes))
            {
                List<EStatusFuncEvent> list = cRes.statusFuncEventList[StatusFuncType.EnableSkill];
                foreach (EStatusFuncEvent eStatus in list)
                {
                    int skillID = int.Parse(eStatus.Paramet1);
                    if (skillID != 0)
                    {
                        ESkills mSkill = LBase.Get<ESkills>(skillID);
                        var item = Launcher.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList.Find(s => s.SkillCode == mSkill.GetSkillCode());
                        if (item != null && item.IsEnable == false)
                        {
                            item.IsEnable = true;
                        }
                    }
                }
            }
        }

        //关闭技能
        public static void RemoveEnableSkill(GameObject Launcher, CharStatusRes cRes)
        {
            // Mirrors TriggerEnableSkill, but is gated by IsHaveCurStatusFuncInEnd and turns the
            // same skills off again.
            if (IsHaveCurStatusFuncInEnd(StatusFuncType.EnableSkill, cRes))
            {
                List<EStatusFuncEvent> list = cRes.statusFuncEventList[StatusFuncType.EnableSkill];
                foreach (EStatusFuncEvent eStatus in list)
                {
                    int skillID = int.Parse(eStatus.Paramet1);
                    if (skillID != 0)
                    {
                        ESkills mSkill = LBase.Get<ESkills>(skillID);
                        var item = Launcher.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList.Find(s => s.SkillCode == mSkill.GetSkillCode());
                        if (item != null && item.IsEnable == true)
                        {
                            item.IsEnable = false;
                        }
                    }
                }
            }
        }

        //更新骨骼特效的层次数量比例
        private static void UpdateBoneEffect(GameObject Receiver, CharStatusRes cRes)
        {
            // Updates the status's bone effects, skipping any effect whose name appears in
            // HitEffect. Each effect's lasttime is set to 1000 and its layer rate to stacks /
            // MaxTriggerLayer. For example, 3 stacks of 5 gives 0.6, and the float casts keep that
            // division from truncating to 0.
            if (Receiver.GetComponent<CharCtr>() != null)
            {
                List<GameObject> EffectList = Receiver.GetComponent<CharCtr>().GetStatusEffect(cRes.MoldeID);
                foreach (GameObject eff in EffectList)
                {
                    if (cRes.HitEffect == null || !cRes.HitEffect.Contains(eff.name))
                    {
                        eff.GetComponent<EffectCtr>().lasttime = 1000f;
                        eff.GetComponent<EffectCtr>().UpdateLayerRateCountOnBone((float)cRes.m_AddBufferCount / (float)cRes.GetModel().MaxTriggerLayer);
                    }
                }
            }
        }

        //多少局时间使用快捷键
        public static void TriggerUseShortcutKey(GameObject Launcher)
        {
            // Requires an active launcher that has a CharInstanceModel and a UseShortcutKey
            // status. Each event's owning status is then run as a StatusTrigger on the launcher
            // itself.
            if (Launcher && Launcher.activeInHierarchy && Launcher.GetComponent<CharInstanceModel>() != null && Launcher.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.UseShortcutKey))
            {
                //取得当前事件列表
                List<EStatusFuncEvent> eStatusList = GetCurrentStatusFuncEventList(StatusFuncType.UseShortcutKey, Launcher);
                for (var index = 0; index < eStatusList.Count; index++)
                {
                    //执行事件
                    ExcuteStatusEvent(ModelType.StatusTrigger, eStatusList[index].OwnerID, Launcher, 0);
                }
            }
        }

        //连击触发状态
        public static void ComboHitTrigger(GameObject Launcher, GameObject Recevier, int curSkillID)
        {
            //召唤兽的状态都由父类承受
            if (Launcher.GetComponent<ReplisomeObj>() != null)
                return;
            // Each ComboHitTrigger event is first filtered by IsExecuteEvent and then mapped to
            // its status instance on the launcher.
            List<EStatusFuncEvent> list = GetCurrentStatusFuncEventList(StatusFuncType.ComboHitTrigger, Launcher);
            if (list.Count == 0) return;
            for (int index = 0; index < list.Count; ++index)
            {
                if (!IsExecuteEvent(list[index], Launcher))
                    continue;
                CharStatusRes cRes = GetCurrentCharStatusInfo(list[index], Launcher);
                bool isAutoReset = false;
                // bool.TryParse leaves isAutoReset false when Paramet3 is missing or not a
                // boolean.
                bool.TryParse(list[index].Paramet3, out isAutoReset);
                // A true Paramet3 (isAutoReset) bypasses only the skill match; the cRes null check
                // and the cooldown still apply. A CasterSkillID of 0 matches any skill.
                if (cRes != null && cRes.TriggerDelayTime <= 0 && ((cRes.CasterSkillID > 0 && cRes.CasterSkillID == curSkillID) || cRes.CasterSkillID == 0 || isAutoReset))
                {
                    // Applies the owning status to the receiver, then restarts the cooldown from
                    // the model's TriggerDelayTime. A remaining use count above zero is then
                    // reduced by one.
                    ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Recevier, 0);
                    cRes.TriggerDelayTime = cRes.GetModel().TriggerDelayTime;
                    if (cRes.m_CurLastCount > 0)
                    {
                        cRes.m_CurLastCount--;
                    }
                }
            }
        }

        //清除所有减益状态
        public static void ClearAllDebuffer(GameObject Launcher)
        {
            // Clears every status that GetStatusForType returns for the flag true, one by one by
            // model ID.
            List<CharStatusRes> list = GetStatusForType(Launcher, true);
            foreach (CharStatusRes cRes in list)
            {
                ClearCurrentStatus(cRes.MoldeID, Launcher);
            }

            // The blindness and flicker screen effects are closed only for the local player's
            // object, matched by name.
            if (Launcher.name == LPlayerStatus.CurrentPlayer)
            {
                OccoecatioCtr.CloseOccoecatio();
                FlickerCtr.CloseFlicker();
            }
        }

        //检查是否有损血添加与反馈效果
        public static void CheckHPChange(GameObject launcher)
        {
            CharInstanceModel cModel = launcher.GetComponent<CharInstanceModel>();
            if (cModel == null)
                return;
            if (cModel.IsHaveCurrentStatus(StatusFuncType.LoseHP))
            {
                float minHPRate = 0;
                int statusID = 0;
                int addStatus = 0;
                var list = GetCurrentStatusFuncEventList(StatusFuncType.LoseHP, launcher);
                // Chooses the LoseHP event with the smallest Paramet1 threshold. The first value
                // seeds minHPRate, and on a tie the later event wins, because temp == value is
                // still true. Paramet2 names the status to stack.
                for (int i = 0; i < list.Count; i++)
                {
                    float value = float.Parse(list[i].Paramet1, CultureInfo.InvariantCulture);
                    int eventAddStatus = int.Parse(list[i].Paramet2);
                    if (minHPRate == 0)
                    {
                        minHPRate = value;
                    }
                    float temp = Mathf.Min(value, minHPRate);
                    if (temp == value)
                    {
                        minHPRate = temp;
                        statusID = list[i].OwnerID;
                        addStatus = eventAddStatus;
                    }
                }
                // curRate is the fraction of life lost, and addCount is how many whole thresholds
                // it covers. For example, LifeLimit 1000, CurHP 650 and threshold 0.1 give 0.35 /
                // 0.1, so 3 stacks.
                float curRate = 1 - (float)cModel.RoleStatus.CurHP / (float)cModel.RoleStatus.FightAttribute.LifeLimit;
                int addCount = (int)(curRate / minHPRate);
                CharStatusRes cStatus = GetStatus(launcher, statusID);

                // m_ExtrasStatusID on the owning status records which extra status it has already
                // stacked, with 0 meaning none yet. On the first pass the full addCount is added.
                if (cStatus.m_ExtrasStatusID == 0)
                {
                    while (addCount > 0)
                    {
                        addCount--;
                        AddStatusToChar(launcher, launcher, addStatus, 0, 0);
                    }
                    cStatus.m_ExtrasStatusID = addStatus;
                }
                else
                {
                    // When the stacked status still exists, it is topped up by the missing stacks,
                    // or its count is lowered straight to addCount. At zero stacks the marker is
                    // cleared and the remaining time is set to 0.
                    CharStatusRes stackedStatus = GetStatus(launcher, addStatus);
                    if (stackedStatus != null)
                    {
                        if (stackedStatus.m_AddBufferCount < addCount)
                        {
                            int difCount = addCount - stackedStatus.m_AddBufferCount;
                            while (difCount > 0)
                            {
                                difCount--;
                                AddStatusToChar(launcher, launcher, addStatus, 0, 0);
                            }
                        }
                        else
                        {
                            stackedStatus.m_AddBufferCount = addCount;
                        }
                        if (stackedStatus.m_AddBufferCount == 0)
                        {
                            cStatus.m_ExtrasStatusID = 0;
                            stackedStatus.m_CurLastTime = 0;
                        }
                    }
                    else
                    {
                        // When the stacked status has gone, the stacks are re-added from zero and
                        // the marker is set again.
                        while (addCount > 0)
                        {
                            addCount--;
                            AddStatusToChar(launcher, launcher, addStatus, 0, 0);
                        }
                        cStatus.m_ExtrasStatusID = addStatus;
                    }
                }
            }
        }

        /// <summary>
        /// Each AddUseQECount event counts for one extra use, so the result is the number of such
        /// events. The launcher must have a CharInstanceModel.
        /// </summary>
        public static int GetUseExtraQENum(GameObject launcher)
        {
            int value = 0;
            if (launcher.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.AddUseQECount))
            {
                var list = GetCurrentStatusFuncEventList(StatusFuncType.AddUseQECount, launcher);
                value = list.Count;
            }

            return value;
        }
    }
}
