/*
 * Adds, refreshes, looks up and clears the timed status entries (CharStatusRes) kept in a
 * character's CharInstanceModel.m_CharStatusResList, and plays their visual effects. Most lookups
 * accept either the character object or one of its parts, and resolve a part to its owner through
 * CharPartCtr.CharObj. AddStatusToChar is the main path: it filters the receiver by layer, loads
 * the ECharStatusModel, and passes it to the private overload. That overload either refreshes an
 * entry that is still running or rolls to create a new one. A new entry is fully set up before it
 * is appended, and its side effects (silence, skill emphasis, damage, layers, attributes, effects)
 * run only after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// 增加角色状态
    /// </summary>
    public partial class Status
    {
        //清除指定状态
        public static void ClearCurrentStatus(int modelID, GameObject Receiver)
        {
            // The model may sit on the receiver itself or, when the receiver is a body part, on
            // the owning character; if neither has it, the call logs and does nothing.
            CharInstanceModel charInstanceModel = Receiver.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                if (Receiver.GetComponent<CharPartCtr>() != null)
                {
                    charInstanceModel = Receiver.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (charInstanceModel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                    return;
                }
            }

            // Only the first entry with this model ID is cleared. It is not removed from the list:
            // its remaining time is set to zero, which the expiry checks in this file (such as
            // GetCurrentCharStatusInfo and the refresh branch of AddStatusToChar) treat as
            // inactive.
            CharStatusRes curStatus = charInstanceModel.m_CharStatusResList.FirstOrDefault(s => s.MoldeID == modelID);
            if (curStatus != null)
            {
                // An entry created by a passive skill also has that passive skill removed, so the
                // two do not outlive each other.
                if (curStatus.PassiveSkillID > 0)
                {
                    LPlayerStatus.RemovePassiveSkills(curStatus.PassiveSkillID);
                }
                curStatus.m_CurLastTime = 0.0f;
            }
        }

        /// <summary>
        /// Returns the first entry whose model ID matches, whether or not its time has run out, or
        /// null when there is no match or no CharInstanceModel can be found.
        /// </summary>
        public static CharStatusRes GetStatus(GameObject Recevier, int statusID)
        {
            CharStatusRes cStatsRes = null;
            CharInstanceModel CharModel = Recevier.GetComponent<CharInstanceModel>();
            if (CharModel == null)
            {
                if (Recevier.GetComponent<CharPartCtr>() != null)
                {
                    CharModel = Recevier.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (CharModel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Recevier.name);
                    return cStatsRes;
                }
            }
            for (int i = 0; i < CharModel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cStatRes = CharModel.m_CharStatusResList[i];
                if (cStatRes.MoldeID == statusID)
                {
                    cStatsRes = cStatRes;
                    break;
                }
            }
            return cStatsRes;
        }


        //获得角色某一种类的状态
        public static List<CharStatusRes> GetStatusForType(GameObject Recevier, bool isDebuff)
        {
            // Entries with a model are split by isBuff. Entries without a model are counted as
            // buffs only, so with isDebuff true they never appear and with isDebuff false they
            // always do.
            List<CharStatusRes> cStatsRes = new List<CharStatusRes>();
            CharInstanceModel CharModel = Recevier.GetComponent<CharInstanceModel>();
            if (CharModel == null)
            {
                if (Recevier.GetComponent<CharPartCtr>() != null)
                {
                    CharModel = Recevier.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (CharModel == null)
                {
                    return cStatsRes;
                }
            }
            for (int i = 0; i < CharModel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cStatRes = CharModel.m_CharStatusResList[i];
                if (cStatRes.GetModel() != null)
                {
                    if (isDebuff)
                    {
                        if (cStatRes.GetModel().isBuff == false)
                        {
                            cStatsRes.Add(cStatRes);
                        }
                    }
                    else
                    {
                        if (cStatRes.GetModel().isBuff == true)
                        {
                            cStatsRes.Add(cStatRes);
                        }
                    }
                }
                else
                {
                    if (!isDebuff)
                    {
                        //是被动技能里执行判断的状态
                        cStatsRes.Add(cStatRes);
                    }
                }
            }
            return cStatsRes;
        }

        /// <summary>
        /// 根据状态ID查找当前角色拥有这类状态的功能ID列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Receiver"></param>
        /// <param name="statusID"></param>
        /// <returns></returns>
        public static List<EStatusFuncEvent> GetCurrentStatusFuncEventListForStatusID(StatusFuncType type, GameObject Receiver, int statusID)
        {
            List<EStatusFuncEvent> funcEventList = new List<EStatusFuncEvent>();
            CharInstanceModel CharModel = Receiver.GetComponent<CharInstanceModel>();
            if (CharModel == null)
            {
                if (Receiver.GetComponent<CharPartCtr>() != null)
                {
                    CharModel = Receiver.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (CharModel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                    return funcEventList;
                }
            }

            // Several entries can share one model ID, for example a passive-skill copy next to a
            // normal one, or an expired entry next to a fresh one. Events of the requested type
            // are gathered from all of them, and expiry is not checked.
            List<CharStatusRes> statusResList = CharModel.m_CharStatusResList.Where(l => l.MoldeID == statusID).ToList();

            for (int i = 0; i < statusResList.Count; i++)
            {
                CharStatusRes statusRes = statusResList[i];
                List<Assets.Scripts.Model.Entity.EStatusFuncEvent> funcEventLists = null;
                if (statusRes.statusFuncEventList.ContainsKey(type))
                {
                    funcEventLists = statusRes.statusFuncEventList[type];
                    funcEventList.AddRange(funcEventLists);
                }
            }
            return funcEventList;
        }

        /// <summary>
        /// 获得当前角色状态信息的功能ID列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="Receiver"></param>
        /// <returns></returns>
        public static List<CharStatusRes> GetCharStatusInfo(StatusFuncType type, GameObject Receiver)
        {
            // Unlike the other lookups, this reads CharInstanceModel directly from Receiver and
            // does not redirect from a body part. Entries are kept when IsHaveCurStatusFunc
            // accepts them for the type, and remaining time is not filtered here, so callers check
            // m_CurLastTime themselves.
            CharInstanceModel CharModel = Receiver.GetComponent<CharInstanceModel>();
            List<CharStatusRes> cStatsRes = new List<CharStatusRes>();
            CharStatusRes status = null;
            for (int i = 0; i < CharModel.m_CharStatusResList.Count; i++)
            {
                status = CharModel.m_CharStatusResList[i];
                if (IsHaveCurStatusFunc(type, status))
                    cStatsRes.Add(status);
            }
            return cStatsRes;
        }

        /// <summary>
        /// 根据状态功能ID查找当前角色状态信息的功能
        /// </summary>
        /// <param name="statusEvent"></param>
        /// <param name="Receiver"></param>
        /// <returns></returns>
        public static CharStatusRes GetCurrentCharStatusInfo(EStatusFuncEvent statusEvent, GameObject Receiver)
        {
            CharInstanceModel CharModel = Receiver.GetComponent<CharInstanceModel>();
            // An event is mapped back to its status through OwnerID. Only an entry that is still
            // running is returned, so an expired entry with the same ID is skipped in favour of a
            // live one.
            return CharModel.m_CharStatusResList.FirstOrDefault(c => c.MoldeID == statusEvent.OwnerID && c.m_CurLastTime > 0.0f);
        }

        public static void AddStatusForPassiveSkill(GameObject Recevier, int passiveSkillID)
        {
            EPassiveSkills passiveSkills = LBase.Get<EPassiveSkills>(passiveSkillID);
            // CharStatusIDs is a '|'-separated list of status IDs. Empty pieces are skipped, so
            // "12||15|" applies 12 and 15. The character acts as both launcher and receiver, with
            // no skill ID.
            foreach (string s in passiveSkills.CharStatusIDs.Split('|'))
            {
                if (s.Equals(string.Empty))
                {
                    continue;
                }
                // int.Parse throws on any piece that is not a whole number, and the remaining IDs
                // are then not applied.
                AddStatusToChar(Recevier, Recevier, int.Parse(s), 0, passiveSkillID);
            }
        }

        /// <summary>
        /// 角色增加状态
        /// </summary>
        /// <param name="Launcher">状态发出者</param>
        /// <param name="Receiver">状态受用者</param>
        /// <param name="ID"></param>
        /// <param name="skillID"></param>
        /// <param name="PassiveSkillID">被动技能ID</param>
        public static void AddStatusToChar(GameObject Launcher, GameObject Receiver, int ID, int skillID = 0, int PassiveSkillID = 0)
        {
            if (Receiver == null) return;
            // Only objects on the Character or CharacterPart layers can receive statuses. A part
            // is replaced by its owning character, so the entry always lands on the character's
            // own list.
            if (Receiver.layer != (int)ModelLayer.Character && Receiver.layer != (int)ModelLayer.CharacterPart)
            {
                return;
            }
            if (Receiver.layer == (int)ModelLayer.CharacterPart)
            {
                Receiver = Receiver.GetComponent<CharPartCtr>().CharObj;
            }
            ECharStatusModel Model = LBase.Get<ECharStatusModel>(ID);

            if (Model == null)
            {
                Debug.Log("Invalid CharState ID: " + ID);
                return;
            }
            // The private overload takes the passive skill ID before the skill ID, the reverse of
            // this method's parameters.
            AddStatusToChar(Launcher, Receiver, Model, PassiveSkillID, skillID);
            // This runs after every call that reaches it, whether or not the overload actually
            // added or refreshed anything. It fires only when the current player applies a status
            // to someone else.
            if (Launcher.name == LPlayerStatus.CurrentPlayer && Launcher != Receiver)
            {
                TriggerCastStatusChangeTime(ID, Receiver);
            }
        }

        private static void AddStatusToChar(GameObject Launcher, GameObject Receiver, ECharStatusModel Model, int PassiveSkillID, int skillID)
        {
            CharInstanceModel charInstanceModel = Receiver.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                return;
            }

            // A debuff is blocked on an Invincible receiver unless the launcher has
            // InvalidInvincible. Buffs always pass this gate. The launcher must carry a
            // CharInstanceModel.
            if (Launcher.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.InvalidInvincible) == false &&
                    charInstanceModel.IsHaveCurrentStatus(StatusFuncType.Invincible) == true && Model.isBuff == false)
            {
                return;
            }

            #region 增加角色状态判断
            // A non-empty m_DeadSkill blocks debuffs on the receiver, while buffs can still be
            // applied.
            if (!string.IsNullOrEmpty(Receiver.GetComponent<CharCtr>().GetCharStateParams().m_DeadSkill) && Model.isBuff == false)
            {
                return;
            }
            // The model's direction rule (see JudgeFoward) must hold between launcher and
            // receiver. DirectionType.None always passes.
            if (JudgeFoward(Launcher, Receiver, Model.isJudgeFoward) == false)
            {
                return;
            }
            #endregion

            bool isAdd = false;
            //如果有此状态，且状态未过时，则不添加
            for (int i = 0; i < charInstanceModel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cStatRes = charInstanceModel.m_CharStatusResList[i];
                // Only the first entry with the same model and passive skill ID is examined,
                // because of the break below. If that entry came from a passive skill or has
                // expired, isAdd stays false and a new entry is rolled for and appended. The old
                // entry stays in the list.
                if (cStatRes.MoldeID == Model.ID && PassiveSkillID == cStatRes.PassiveSkillID)
                {
                    if (PassiveSkillID == 0 && cStatRes.m_CurLastTime > 0.0f)
                    {
                        // While the add cooldown is still running, a re-application leaves the
                        // entry untouched but still counts as present (isAdd = true), so no second
                        // copy is made.
                        if (cStatRes.m_CurrentAddStatusCoolingTime <= 0.0f)
                        {
                            cStatRes.m_CurrentAddStatusCoolingTime = Model.AddStatusCoolingTime;
                            // A non-stacking status only has its use count and count cooldown
                            // reset. Its layer stays as it is.
                            if (Model.IsOverlying == false)
                            {
                                //刷新状态数量
                                cStatRes.m_CurLastCount = Model.LastCount;
                                cStatRes.m_CountCoolingTime = 0;
                            }
                            else
                            {
                                cStatRes.m_CurLastCount = Model.LastCount;
                                if (PassiveSkillID == 0)
                                {
                                    // A stacking status either copies its layer count from the
                                    // related status, when that status is present, or gains one
                                    // layer. Either way the count is capped at MaxTriggerLayer.
                                    // For example, with a cap of 3, a layer count of 2 becomes 3,
                                    // and a further refresh tries 4 and is clamped back to 3.
                                    if (Model.RelatedStatusID > 0)
                                    {
                                        CharStatusRes cStatusCasterDamege = GetStatus(Receiver, Model.RelatedStatusID);
                                        if (cStatusCasterDamege != null)
                                        {
                                            cStatRes.m_AddBufferCount = cStatusCasterDamege.m_AddBufferCount;
                                        }
                                    }
                                    else
                                    {
                                        cStatRes.m_AddBufferCount++;
                                    }
                                    cStatRes.m_AddBufferCount = Mathf.Min(cStatRes.m_AddBufferCount, cStatRes.MaxTriggerLayer);
                                    //更新属性
                                    charInstanceModel.RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(charInstanceModel.RoleStatus, charInstanceModel);
                                    //添加层数
                                    TriggerLayerEvent(Receiver, cStatRes);
                                }
                            }
                            if (Model.isRelatedHideStaus == true)
                            {
                                //获取隐身状态时间
                                float hideTime = 0.0f;
                                // The time is taken from the last running Hide status in list
                                // order, because the loop does not stop at the first match. If
                                // none is running, the refreshed entry gets zero time. The
                                // new-entry path below rejects that case instead.
                                List<CharStatusRes> statusList = GetCharStatusInfo(StatusFuncType.Hide, Receiver);
                                for (int k = 0; k < statusList.Count; k++)
                                {
                                    if (statusList[k].m_CurLastTime > 0.0f)
                                    {
                                        hideTime = statusList[k].m_CurLastTime;
                                    }
                                }
                                cStatRes.m_CurLastTime = hideTime;
                            }
                            else
                            {
                                cStatRes.m_CurLastTime = Model.LastTime;
                            }
                            // A refresh recomputes the caster damage and rebinds the effect, just
                            // as a fresh application does.
                            TriggerStatusCasterDamege(Launcher, Receiver, cStatRes);
                            if (cStatRes.effPositionType == EffectPlayPositionType.BoneNode)
                            {
                                UpdateBoneEffect(Receiver, cStatRes);
                            }
                            else
                            {
                                UpdateStatusEffect(Receiver, cStatRes);
                            }
                        }
                        isAdd = true;
                    }
                    break;
                }
            }

            //计算概率
            int totalAddBuffTolerance = 0;
            if (Model.IsRelatedCombo)
            {
                // For combo-related statuses, resistance grows with the receiver's combo count. A
                // model that has a ComboCount event counts one more hit.
                int comboCount = GetCharComboCount(Receiver);
                //多段伤害中最后一段才触发四硬概率增加
                List<EStatusFuncEvent> EStatusFunc = LObjectIndex.ListStatusFuncByModelID(Model.ID);
                for (int l = 0; l < EStatusFunc.Count; l++)
                {
                    if (EStatusFunc[l].EventName == StatusFuncType.ComboCount)
                    {
                        //多段伤害最后一段
                        comboCount++;
                        break;
                    }
                }
                // For example, Tolerance 10, ComboTolerance 5, combo 3 plus 1, and launcher Sunder
                // 2 gives 10 + 20 + 2 = 32. A MaxComboTolerance of 30 lowers that to 30. The
                // non-combo branch below has no cap.
                totalAddBuffTolerance = Model.Tolerance + Model.ComboTolerance * comboCount + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder;
                if (totalAddBuffTolerance > Model.MaxComboTolerance)
                {
                    totalAddBuffTolerance = Model.MaxComboTolerance;
                }
            }
            else
            {
                totalAddBuffTolerance = Model.Tolerance + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder;
            }
            // With integer arguments, Unity's Random.Range excludes the upper bound, so the roll
            // is 1 to 99. An AddSuccessScale of 99 or more therefore always passes, and 0 never
            // does.
            int randPercent = UnityEngine.Random.Range(1, 100);

            // A new entry is created only when no live copy was found, when the total tolerance is
            // strictly greater than the receiver's own Tolerance, and when the roll succeeds. For
            // example, a total of 30 against a receiver Tolerance of 30 fails.
            if (!isAdd && totalAddBuffTolerance > charInstanceModel.RoleStatus.FightAttribute.Tolerance && randPercent <= Model.AddSuccessScale)
            {
                CharStatusRes NewRes = new CharStatusRes();
                NewRes.MoldeID = Model.ID;
                NewRes.m_CurLastTime = Model.LastTime;
                NewRes.FightAttribute = Model.FightAttribute;
                NewRes.PassiveSkillID = PassiveSkillID;
                NewRes.m_CurLastCount = Model.LastCount;
                NewRes.m_CountCoolingTime = 0.0f;
                NewRes.m_AddBufferCount = 1;
                NewRes.SuccessScale = Model.SuccessScale;
                NewRes.m_isTrigger = false;
                NewRes.TriggerDelayTime = 0.0f;
                // MaxTriggerLayer is raised to at least 1, so the layer clamps here and in the
                // refresh branch never go below one layer.
                NewRes.MaxTriggerLayer = Mathf.Max(Model.MaxTriggerLayer, 1);
                NewRes.m_IsDerateStatus = Model.IsDerateStatus;
                NewRes.m_effectPriority = Model.EffectPriority;
                NewRes.effPositionType = Model.EffectPlayPosition;
                NewRes.resModel = Model;
                NewRes.StatusCaster = Launcher;
                NewRes.CasterSkillID = skillID;
                NewRes.m_CurrentAddStatusCoolingTime = Model.AddStatusCoolingTime;

                #region 增加触发功能开始
                // The model's function events are grouped by EventName. This lets
                // IsHaveCurStatusFunc and the lookups above find them by type without rescanning
                // the index.
                List<EStatusFuncEvent> statusFuncEventList = LObjectIndex.ListStatusFuncByModelID(Model.ID);
                NewRes.statusFuncEventList = new Dictionary<StatusFuncType, List<EStatusFuncEvent>>();
                for (int s = 0; s < statusFuncEventList.Count; s++)
                {
                    if (NewRes.statusFuncEventList.ContainsKey(statusFuncEventList[s].EventName))
                    {
                        NewRes.statusFuncEventList[statusFuncEventList[s].EventName].Add(statusFuncEventList[s]);
                    }
                    else
                    {
                        List<EStatusFuncEvent> funcEvents = new List<EStatusFuncEvent>();
                        funcEvents.Add(statusFuncEventList[s]);
                        NewRes.statusFuncEventList.Add(statusFuncEventList[s].EventName, funcEvents);
                    }
                }

                NewRes.StatusScale = LBase.ListAll<EStatusAttributeScale>().FirstOrDefault(s => s.OwnerID == Model.ID);
                #endregion
                // A second TimeStop status is refused while one is already active. Because the
                // entry is not yet in the list, returning here leaves no trace of it.
                if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.TimeStop))
                {
                    if (IsHaveCurStatusFunc(StatusFuncType.TimeStop, NewRes))
                    {
                        return;
                    }
                }

                //层数继承
                if (Model.RelatedStatusID > 0)
                {
                    // Layer inheritance requires the related status to be present, otherwise the
                    // whole add is dropped. The inherited layer is capped at max(MaxTriggerLayer,
                    // 1). For example, a related status with 5 layers and a cap of 3 yields 3.
                    CharStatusRes cStatusCasterDamege = GetStatus(Receiver, Model.RelatedStatusID);
                    if (cStatusCasterDamege != null)
                    {
                        if (cStatusCasterDamege.m_AddBufferCount > Mathf.Max(Model.MaxTriggerLayer, 1))
                        {
                            NewRes.m_AddBufferCount = Mathf.Max(Model.MaxTriggerLayer, 1);
                        }
                        else
                        {
                            NewRes.m_AddBufferCount = cStatusCasterDamege.m_AddBufferCount;
                        }

                    }
                    else
                    {
                        return;
                    }
                }
                //继承隐身状态时间
                if (Model.isRelatedHideStaus == true)
                {
                    //获取隐身状态时间
                    float hideTime = 0.0f;
                    // As in the refresh branch, the last running Hide entry supplies the time.
                    // Here, no running Hide status cancels the add.
                    List<CharStatusRes> statusList = GetCharStatusInfo(StatusFuncType.Hide, Receiver);
                    for (int k = 0; k < statusList.Count; k++)
                    {
                        if (statusList[k].m_CurLastTime > 0.0f)
                        {
                            hideTime = statusList[k].m_CurLastTime;
                        }
                    }
                    if (hideTime > 0.0f)
                    {
                        NewRes.m_CurLastTime = hideTime;
                    }
                    else
                    {
                        return;
                    }
                }

                //继承状态时间
                if (Model.RelatedTimeStatusID > 0)
                {
                    // This runs after the Hide step, so when both apply, the related status's
                    // remaining time wins, even if that entry has already expired. A missing
                    // related status cancels the add.
                    CharStatusRes cStatusCasterDamege = GetStatus(Receiver, Model.RelatedTimeStatusID);
                    if (cStatusCasterDamege != null)
                    {
                        NewRes.m_CurLastTime = cStatusCasterDamege.m_CurLastTime;
                    }
                    else
                    {
                        return;
                    }
                }

                #region 增加能量增量时间
                TriggerEnergyTransformTime(Receiver, NewRes, skillID);
                #endregion

                #region 移除动作索引栏数值
                // Injury counters are reset only by the first InjuredCount status. Paramet4 picks
                // one counter by name, and an empty value resets all four. Any other text resets
                // none.
                if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.InjuredCount) == false && IsHaveCurStatusFunc(StatusFuncType.InjuredCount, NewRes))
                {
                    List<EStatusFuncEvent> statusFuncs = NewRes.statusFuncEventList[StatusFuncType.InjuredCount];
                    for (int x = 0; x < statusFuncs.Count; x++)
                    {
                        if (string.IsNullOrEmpty(statusFuncs[x].Paramet4))
                        {
                            Receiver.GetComponent<CharCtr>().GetCharStateParams().m_NormalDisInjuredCount = 0;
                            Receiver.GetComponent<CharCtr>().GetCharStateParams().m_FarDisInjuredCount = 0;
                            Receiver.GetComponent<CharCtr>().GetCharStateParams().m_NearDisInjuredCount = 0;
                            Receiver.GetComponent<CharCtr>().GetCharStateParams().m_SpecialDisInjuredCount = 0;
                        }
                        else
                        {
                            switch (statusFuncs[x].Paramet4)
                            {
                                case "Normal":
                                    Receiver.GetComponent<CharCtr>().GetCharStateParams().m_NormalDisInjuredCount = 0;
                                    break;
                                case "Far":
                                    Receiver.GetComponent<CharCtr>().GetCharStateParams().m_FarDisInjuredCount = 0;
                                    break;
                                case "Near":
                                    Receiver.GetComponent<CharCtr>().GetCharStateParams().m_NearDisInjuredCount = 0;
                                    break;
                                case "Special":
                                    Receiver.GetComponent<CharCtr>().GetCharStateParams().m_SpecialDisInjuredCount = 0;
                                    break;
                            }
                        }

                    }

                }
                #endregion

                #region 触发增加UI活动技能数
                // The hot bar grows only when no AddHotBarNum status is already present, so
                // stacking such statuses does not add slots again.
                if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.AddHotBarNum) == false)
                {
                    if (IsHaveCurStatusFunc(StatusFuncType.AddHotBarNum, NewRes))
                    {
                        TriggerAddHotBarNum(Receiver);
                    }
                }
                #endregion

                // Sampled before the Add, so the silence trigger below fires only when the
                // receiver was not already silenced.
                bool isSilence = charInstanceModel.IsHaveCurrentStatus(StatusFuncType.Silence);
                charInstanceModel.m_CharStatusResList.Add(NewRes);

                //触发沉默状态
                if (isSilence == false && IsHaveCurStatusFunc(StatusFuncType.Silence, NewRes))
                {
                    // If the skill being cast is one the silence covers, it is ended and the base
                    // layer is forced back to the StandBy animation.
                    if (IsSilenceSkill(Receiver, Receiver.GetComponent<CharSkillCtr>().GetCurrentSkillID()))
                    {
                        Receiver.GetComponent<CharSkillCtr>().OnSkillEnds();
                        Receiver.GetComponent<Animator>().Play("StandBy", 0);
                    }
                }

                //触发技能强调
                List<EStatusFuncEvent> currentFuncEvent = GetCurrentStatusFuncEventListForStatusID(StatusFuncType.SelfSkillEmphasis, Receiver, Model.ID);
                // The events come from every entry with this model ID, which now includes NewRes.
                // Each one is passed to SelfSkillEmphasis.
                foreach (EStatusFuncEvent statusFuncEvent in currentFuncEvent)
                {
                    SelfSkillEmphasis(statusFuncEvent, Receiver);
                }

                // Caster damage is skipped for self-applied statuses (see
                // TriggerStatusCasterDamege). The layer event then fires with the starting layer
                // count set above.
                TriggerStatusCasterDamege(Launcher, Receiver, NewRes);
                TriggerLayerEvent(Receiver, NewRes);

                #region 免疫技能CD
                // The scale's skill is looked up by ID and its cast count is reset to zero. A
                // skill not in SkillCastList is skipped.
                if (NewRes.StatusScale != null && NewRes.StatusScale.SkillID > 0)
                {
                    Assets.Scripts.Model.InstanceModel.IMRoleSkillCast imSkillCast = charInstanceModel.RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == NewRes.StatusScale.SkillID);
                    if (imSkillCast != null)
                    {
                        imSkillCast.CastCount = 0;
                    }
                }
                #endregion

                //增加属性
                charInstanceModel.RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(charInstanceModel.RoleStatus, charInstanceModel);
                // Attributes are recomputed first, so the new entry's FightAttribute counts. The
                // effect is then started with layer count 1. For BoneNode effects,
                // PlayStatusEffect looks the entry up with GetStatus, which works only because the
                // entry was appended above.
                PlayStatusEffect(Receiver, Model.Effects, Model.ID, Model.EffectPlayPosition, 1, false);
                if (NewRes.effPositionType == EffectPlayPositionType.BoneNode)
                {
                    UpdateBoneEffect(Receiver, NewRes);
                }
                else
                {
                    UpdateStatusEffect(Receiver, NewRes);
                }
                // With the new effect in place, position effects are compared by priority again.
                ComparePositionEffectPriority(Receiver);
                //增加能量（判断能量增量状态）
                if (IsHaveCurStatusFunc(StatusFuncType.EnergyTransform, NewRes))
                {
                    TriggerEnergyTransform(Receiver);
                }

                //触发替代技能
                if (IsHaveCurStatusFunc(StatusFuncType.ReplaceSkill, NewRes) == true)
                {
                    TriggerReplaceSkillWaitingTime(Receiver, Receiver.GetComponent<CharCtr>().GetCurrentPlayingAnimationClip());
                }

                //更新技能可释放状态
                TriggerEnableSkill(Receiver, NewRes);

                #region 触发任务状态

                //接受任务
                RoleStatusAdd(Receiver, StatusFuncType.LevelUpTrigger, NewRes);
                RoleStatusAdd(Receiver, StatusFuncType.AchievementTrigger, NewRes);
                RoleStatusAdd(Receiver, StatusFuncType.CharIllustrationTrigger, NewRes);
                RoleStatusAdd(Receiver, StatusFuncType.MaterialTrigger, NewRes);
                #endregion

                #region 增加QE可释放次数

                // UIGlobCtr.Instance may be missing, for example when there is no UI, and in that
                // case the count is simply not refreshed.
                if (IsHaveCurStatusFunc(StatusFuncType.AddUseQECount, NewRes) && UIGlobCtr.Instance != null)
                {
                    UIGlobCtr.Instance.QEInfoObj.UpdateCount(Receiver);
                }
                #endregion

            }
            // This runs after every path that gets past the early returns, including refreshes and
            // failed rolls, but not after the cancelled adds above.
            GetStatusAddTime(Receiver, skillID);

        }

        /// <summary>
        /// 获取新状态ID
        /// </summary>
        public static int GetNewStatusID(GameObject Launcher)
        {
            // Starts one above the highest configured status ID and steps up past any ID already
            // used by an entry on the launcher. For example, a configured maximum of 500 with
            // entries 501 and 502 present returns 503.
            int newID = LBase.ListAllObject<ECharStatusModel>().Max(c => c.ID) + 1;
            CharStatusRes FindRes = Launcher.GetComponent<CharInstanceModel>().m_CharStatusResList.FirstOrDefault(s => s.MoldeID == newID);
            while (FindRes != null)
            {
                newID += 1;
                FindRes = Launcher.GetComponent<CharInstanceModel>().m_CharStatusResList.FirstOrDefault(s => s.MoldeID == newID);
            }
            return newID;
        }

        public static void TriggerStatusCasterDamege(GameObject Launcher, GameObject Receiver, CharStatusRes cRes)
        {
            // A status applied to oneself never gets caster damage. Otherwise LFight.Damage is run
            // with zero base, scale 1 and Special attack type between the two role statuses. Its
            // result is stored as InitDamage, and the death flag is not used here.
            if (Launcher == Receiver)
            {
                return;
            }
            bool isDie = false;
            cRes.InitDamage = LFight.Damage(Launcher.GetComponent<CharInstanceModel>().RoleStatus, Receiver.GetComponent<CharInstanceModel>().RoleStatus, 0, 1f, AttackType.Special, out isDie);
        }

        private static bool ExcuteStatusEvent(ModelType type, int statusID, GameObject Receiver, int layerCount = 0)
        {
            List<EStatusEvent> events = null;
            string eventType = type.ToString();
            // Trigger and loop events are also filtered by layer count. Every other event type is
            // matched by type name and owner status only. Returns true only when at least one
            // event was found and run.
            if (type == ModelType.StatusTrigger || type == ModelType.StatusLoopEvent)
            {
                events = LObjectIndex.ListStatusEventByEventTypeAndOwnerIdAndLayer(eventType, statusID, layerCount);
            }
            else
            {
                events = LObjectIndex.ListStatusEventByEventTypeAndOwnerId(eventType, statusID);
            }
            if (events.Count > 0)
            {
                EventManager.ExcuteAllEvent(events, Receiver);
                return true;
            }
            return false;
        }

        public static bool IsJudgeForward(StatusFuncType type, GameObject Launcher, GameObject Recevier)
        {
            // Only the first matching status of the launcher decides the direction rule. A first
            // entry without a model falls back to None, which passes. A launcher with no matching
            // status returns false.
            List<CharStatusRes> funcList = GetCharStatusInfo(type, Launcher);

            DirectionType needForward = DirectionType.None;
            if (funcList.Count > 0 && funcList[0].GetModel() != null)
            {
                needForward = funcList[0].GetModel().isJudgeFoward;
            }
            if (funcList.Count > 0 && JudgeFoward(Launcher, Recevier, needForward) == true)
            {
                return true;
            }
            return false;
        }

        public static bool JudgeFoward(GameObject Launcher, GameObject Recevier, DirectionType needForward)
        {
            // A status on oneself, or a None requirement, always passes.
            if (Launcher == Recevier || (int)needForward == 0)
            {
                return true;
            }
            CharCtr LauncherStateParams = Launcher.GetComponent<CharCtr>();
            CharCtr RecevierStateParams = Recevier.GetComponent<CharCtr>();
            // The sign of the receiver's x minus the launcher's x picks the branch. When both
            // share the same x, val is 0, so any rule other than None fails.
            float val = Recevier.transform.position.x - Launcher.transform.position.x;
            bool isLauncherForword = LauncherStateParams.GetCharStateParams().IsCharForword;
            bool isRecevierForword = RecevierStateParams.GetCharStateParams().IsCharForword;

            //播放回身时的特殊处理
            if (LauncherStateParams.isPlayRurnTurn())
            {
                isLauncherForword = !isLauncherForword;
            }
            if (RecevierStateParams.isPlayRurnTurn())
            {
                isRecevierForword = !isRecevierForword;
            }


            if (val > 0)
            {
                // Forward holds here only when the launcher's flag is set and the receiver's is
                // not. For example, receiver x 5, launcher x 2, launcher flag true and receiver
                // flag false: Forward passes and Backward fails.
                if (needForward == DirectionType.Forward)
                {

                    if (isLauncherForword == true && isRecevierForword == false)
                    {
                        return true;
                    }
                }
                // Backward is the exact opposite of the Forward condition on the same side, so on
                // a given side exactly one of the two passes.
                if (needForward == DirectionType.Backward)
                {
                    if (isLauncherForword == true && isRecevierForword == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else if (val < 0)
            {
                // This mirrors the positive side with both flags inverted: Forward needs the
                // launcher's flag cleared and the receiver's set.
                if (needForward == DirectionType.Forward && isLauncherForword == false)
                {
                    if (isRecevierForword == true)
                    {
                        return true;
                    }
                }
                if (needForward == DirectionType.Backward)
                {
                    if (isLauncherForword == false && isRecevierForword == true)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            // Reached when the condition for the given direction is not met, when val is 0, or for
            // any DirectionType value other than Forward or Backward.
            return false;
        }

        public static void PlayStatusEffect(GameObject Recevier, string EffectName, int statusID, EffectPlayPositionType type, int layerCount, bool isHitEffect = false)
        {
            // A missing name, or the literal "name", means the status has no effect to play, and
            // the hit-effect bookkeeping below is skipped as well.
            if (string.IsNullOrEmpty(EffectName) || EffectName == "name")
            {
                return;
            }
            // This effect name is played at the receiver's world position rather than bound to it.
            if (EffectName == "JS_3")
            {
                Effect.PlayEffectByWorldPos(EffectName, Recevier.transform.position, null, true, true, statusID);
            }
            else if (type == EffectPlayPositionType.Top) //角色头顶特效（该特效根据头顶图名字播放）
            {
                // Top and Bottom/NoPriority both bind to the HeWithPoint bone. The Bottom variant
                // passes the extra 0f and false arguments.
                Effect.PlayEffectByBindObj(EffectName, Recevier, true, true, null, (int)CharBone.HeWithPoint, statusID);
            }
            else if (type == EffectPlayPositionType.Bottom || type == EffectPlayPositionType.NoPriority)
            {
                Effect.PlayEffectByBindObj(EffectName, Recevier, true, true, null, (int)CharBone.HeWithPoint, statusID, 0f, false);
            }
            else if (type == EffectPlayPositionType.Middle) //角色的中下部 受角色翻转的影响
            {
                Effect.PlayEffectbyCharPart(EffectName, Recevier, true, layerCount, statusID);
            }
            else if (type == EffectPlayPositionType.BoneNode)//角色的骨骼节点
            {
                // BoneNode needs the status entry to exist already, because the bone list comes
                // from its model. Callers must add the entry before playing the effect.
                CharStatusRes cStatsRes = GetStatus(Recevier, statusID);
                string bonesNode = cStatsRes.GetModel().BoneName;
                if (!string.IsNullOrEmpty(bonesNode))
                {
                    // Effects and bones are both '#'-separated and paired by index, and the last
                    // effect is reused for any extra bones. For example, effects "a#b" with bones
                    // "x#y#z" play a on x, b on y and b on z. Effects beyond the bone count are
                    // not played.
                    string[] effectNames = EffectName.Split('#');
                    string[] bonesNames = bonesNode.Split('#');
                    if (effectNames.Length > 1)
                    {
                        for (int i = 0; i < bonesNames.Length; i++)
                        {
                            string bindBone = bonesNames[i];
                            if (i >= effectNames.Length)
                            {
                                Effect.PlayEffectByBindObj(effectNames[effectNames.Length - 1], Recevier, true, true, bindBone, 2, statusID, 0f, false);
                            }
                            else
                            {
                                Effect.PlayEffectByBindObj(effectNames[i], Recevier, true, true, bindBone, 2, statusID, 0f, false);
                            }
                        }
                    }
                    else
                    {
                        // A single effect name is played on every listed bone.
                        foreach (string s in bonesNames)
                        {
                            string bindBone = s;
                            Effect.PlayEffectByBindObj(EffectName, Recevier, true, true, bindBone, 2, statusID, 0f, false);
                        }
                    }

                }
            }

            if (isHitEffect == true)
            {
                //如果此状态可以作为击中但是和其他状态一起播放的，则保存在命中特效里
                CharStatusRes cStatsRes = GetStatus(Recevier, statusID);
                //命中特效限定只能是简易特效
                if (cStatsRes.HitEffect == null)
                {
                    cStatsRes.HitEffect = new List<string>();
                }
                cStatsRes.HitEffect.Add(EffectName);
            }
        }
    }
}
