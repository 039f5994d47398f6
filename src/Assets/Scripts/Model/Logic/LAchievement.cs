/*
 * Records achievement progress and reports unlocks. DoAchievement matches each configured
 * EAchievement definition of the given type to a progress record in AchievementManager's data,
 * creating the record if it is missing. It then advances the record by a rule chosen per type,
 * pushes the new value as a platform stat when it has grown, and on completion shows a tip and
 * unlocks the platform achievement. Every call ends by recounting the achievements that track how
 * many others are finished, then saving. ClearAchievement resets unfinished progress for one type,
 * and ShowAchievementTips places the unlock message into a free on-screen label slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public class LAchievement
    {
        /// <summary>
        /// The parameters are used differently by each type: val is an increment, an absolute value
        /// or a measured amount; other is a key for distinct-item types; propid serves only
        /// GetUselessPropsNum. While a DLC level is active, every type except PassDLC is ignored.
        /// </summary>
        public static void DoAchievement(AchievementType type, int val = 1,int propid =0,string other = null)
        {
            if (LMapStatus.IsInDlcLevel && type != AchievementType.PassDLC)
            {
                return;
            }
            List<EAchievement> targetTypel = LBase.Query<EAchievement>(c => c.Type == type);
            foreach (EAchievement target in targetTypel)
            {
                IMAchievement achievement = AchievementManager.Instance.AchievementData.AchievementList.FirstOrDefault(c => c.ID == target.ID);
                if (achievement == null)
                {
                    // New records start with IsNew set; AchievementNum creates its records without
                    // it.
                    achievement = new IMAchievement {ID = target.ID, IsFinished = false,IsNew = true};
                    AchievementManager.Instance.AchievementData.AchievementList.Add(achievement);
                }
                // A finished record is never changed again, so it cannot unlock twice.
                if (achievement.IsFinished) continue;
                // Kept so that the platform stat is pushed only when this call raised Value.
                int oldValue = achievement.Value;
                switch (target.Type)
                {
                    case AchievementType.GetGlodNum:
                    case AchievementType.DeadNum:
                    case AchievementType.BreakKing:
                        // Counter types add val and clamp at the target. For example, with a
                        // target of 100, a Value of 95 and a val of 10, Value becomes 105, is then
                        // set to 100, and the record is marked finished.
                        achievement.Value += val;
                        if (achievement.Value >= target.Value)
                        {
                            achievement.Value = target.Value;
                            achievement.IsFinished = true;
                        }
                        break;
                    case AchievementType.OpenBoxNum:
                    case AchievementType.GetBookNum:
                    case AchievementType.OpenMasteryOneLayer:
                    case AchievementType.OpenMasteryTwoLayer:
                        // StringValue holds the keys already counted, separated by '|'. A key in
                        // other that is already listed adds nothing, so repeating an item never
                        // counts twice. For example, with "3|7", an other of "7" leaves the record
                        // as it is, while "9" gives "3|7|9" and adds val.
                        List<string> strResults = new List<string>();
                        if (!string.IsNullOrEmpty(achievement.StringValue))
                        {
                            strResults = achievement.StringValue.Split('|').ToList();
                        }
                        if (!strResults.Contains(other))
                        {
                            if (string.IsNullOrEmpty(achievement.StringValue))
                            {
                                achievement.StringValue = other;
                            }
                            else
                            {
                                achievement.StringValue += "|" + other;
                            }
                            achievement.Value += val;
                            if (achievement.Value >= target.Value)
                            {
                                achievement.Value = target.Value;
                                achievement.IsFinished = true;
                            }
                        }
                        break;
                    case AchievementType.GetUselessPropsNum:
                        // Same distinct-key rule as above, but the key is propid as text.
                        List<string> uselessPropResults = new List<string>();
                        if (!string.IsNullOrEmpty(achievement.StringValue))
                        {
                            uselessPropResults = achievement.StringValue.Split('|').ToList();
                        }
                        if (!uselessPropResults.Contains(propid.ToString()))
                        {
                            if (string.IsNullOrEmpty(achievement.StringValue))
                            {
                                achievement.StringValue = propid.ToString();
                            }
                            else
                            {
                                achievement.StringValue += "|" + propid;
                            }

                            // PickPropsList is shared by all achievements rather than kept per
                            // record, and it holds each prop id once.
                            if (!AchievementManager.Instance.AchievementData.PickPropsList.Contains(propid))
                            {
                                AchievementManager.Instance.AchievementData.PickPropsList.Add(propid);
                            }

                            achievement.Value += val;
                            if (achievement.Value >= target.Value)
                            {
                                achievement.Value = target.Value;
                                achievement.IsFinished = true;
                            }
                        }
                        break;
                    case AchievementType.GetEquipment:
                    case AchievementType.OpenMasteryOne:
                    case AchievementType.UpgradeLevel:
                    case AchievementType.PassGateLevel:
                    case AchievementType.PassDLC:
                        // Value is overwritten with val rather than added to, and the record
                        // finishes only when val equals target.Value exactly. For example, a
                        // target of 10 with a val of 11 leaves it open.
                        achievement.Value = val;
                        if(achievement.Value == target.Value)
                            achievement.IsFinished = true;
                        break;
                    case AchievementType.OpenMasterySystem:
                        // target.Value selects the masteries whose MasteryNum equals it. The
                        // record finishes when the current player has opened all of them, which
                        // includes the case where none match. Value is not touched here, so no
                        // platform stat is pushed for this type.
                        List<ESkillMastery> masteryList = LBase.Query<ESkillMastery>(c=>c.MasteryNum == target.Value);
                        bool isFinish = true;
                        foreach (ESkillMastery mastery in masteryList)
                        {
                            if (!LPlayerStatus.GetCurrentPlayerStatus().OpenMasteryList.Contains(mastery.ID))
                            {
                                isFinish = false;
                                break;
                            }
                        }
                        if(isFinish)
                            achievement.IsFinished = true;
                        break;
                    case AchievementType.OpenAllPasswordDoor:
                        // The set of doors to open is every Door gate object whose Paramet6 is
                        // "PasswordDoor", compared by ID as text.
                        List<string> idList =
                            LBase.ListAll<EGateObject>()
                                .Where(c => c.Type == GateObjectType.Door && c.Paramet6 == "PasswordDoor")
                                .Select(c => c.ID.ToString())
                                .ToList();
                        // Unlike the distinct-key types, other is appended without a duplicate
                        // check. Completion then needs every password door ID to appear somewhere
                        // in the list.
                        if (string.IsNullOrEmpty(achievement.StringValue))
                        {
                            achievement.StringValue = other;
                        }
                        else
                        {
                            achievement.StringValue += "|" + other;
                        }
                        bool isFinished = true;
                        List<string> finishIds = achievement.StringValue.Split('|').ToList();
                        foreach (string id in idList)
                        {
                            if (!finishIds.Contains(id))
                            {
                                isFinished = false;
                                break;
                            }
                        }

                        if (isFinished)
                        {
                            achievement.Value = target.Value;
                            achievement.IsFinished = true;
                        }
                        break;
                    case AchievementType.PassGameTime:
                        // Finishes when the recorded game time length is at or under the target,
                        // which is an upper limit here.
                        if (StatusManager.Instance.GStatus.GameTimeLength <= target.Value)
                        {
                            achievement.Value = target.Value;achievement.IsFinished = true;
                        }
                        break;
                    case AchievementType.PassGameDeadTimes:
                        // Death counts are kept per game ID. A game with no entry counts as zero
                        // deaths, so it passes any target of zero or more.
                        int deadTime = 0;
                        if (AchievementManager.Instance.AchievementData.GameDeadTimes.ContainsKey(
                            StatusManager.Instance.GStatus.ID))
                        {
                            deadTime =
                                AchievementManager.Instance.AchievementData.GameDeadTimes[
                                    StatusManager.Instance.GStatus.ID];
                        }
                        if (deadTime <= target.Value)
                        {
                            achievement.Value = target.Value;
                            achievement.IsFinished = true;
                        }
                        break;
                    case AchievementType.GetMasteryNum:
                        // A game with no entry counts as zero masteries.
                        int masteryNum = 0;
                        if (AchievementManager.Instance.AchievementData.GameMasteryNum.ContainsKey(
                            StatusManager.Instance.GStatus.ID))
                        {
                            masteryNum =
                                AchievementManager.Instance.AchievementData.GameMasteryNum[
                                    StatusManager.Instance.GStatus.ID];
                        }
                        if (masteryNum >= target.Value)
                        {
                            achievement.Value = target.Value;
                            achievement.IsFinished = true;
                        }
                        break;
                    case AchievementType.PassGameUsed:
                        int avgUsedNum = 0;
                        if (AchievementManager.Instance.AchievementData.GameUsedProps.ContainsKey(
                            StatusManager.Instance.GStatus.ID))
                        {
                            avgUsedNum =
                                AchievementManager.Instance.AchievementData.GameUsedProps[
                                    StatusManager.Instance.GStatus.ID];
                        }
                        // Strictly less than: a prop-use count equal to the target does not
                        // finish.
                        if (avgUsedNum < target.Value)
                        {
                            achievement.Value = target.Value; achievement.IsFinished = true;
                        }
                        break;
                    case AchievementType.OneHurt:
                        // val is the measured hurt. It must exceed the target strictly here, while
                        // S5TotalHurt below also accepts equality.
                        if (val > target.Value)
                        {
                            achievement.Value = target.Value; achievement.IsFinished = true;
                        }
                        break;
                    case AchievementType.S5TotalHurt:
                        if (val >= target.Value)
                        {
                            achievement.Value = target.Value;
                            achievement.IsFinished = true;
                        }
                        break;
                }
                // A stat is reported only when Value rose during this call, and only on the steam
                // or tencent platforms for definitions that have a StatID.
                if (achievement.Value > oldValue)
                {
                    if (LConfig.PlatformName == "steam" || LConfig.PlatformName == "tencent")
                    {
                        if (!string.IsNullOrEmpty(target.StatID))
                        {
                            try
                            {
                                List<EAchievement> targets = LBase.ListAllObject<EAchievement>();
                                List<int> ids = targets.Where(c => c.StatID == target.StatID).Select(c => c.ID).ToList();
                                int maxValue = 0;
                                var tIMModels = AchievementManager.Instance.AchievementData.AchievementList.Where(c => ids.Contains(c.ID));
                                if (tIMModels.Count() > 0)
                                {
                                    maxValue = tIMModels.Max(c => c.Value);
                                }

                                if (LConfig.PlatformName == "steam")
                                {
                                    // The stat receives this record's clamped Value. Platform
                                    // errors are caught and logged, so a failed stat call does not
                                    // stop the loop or the save.
                                    Steamworks.SteamUserStats.SetStat(target.StatID, achievement.Value);
                                }
                                else if (LConfig.PlatformName == "tencent")
                                {
                                    TencentSDKManager.Instance.SetStat(target.StatID, achievement.Value);
                                }
                            }
                            catch (Exception ex)
                            {
                                UnityEngine.Debug.Log("set stat error :" + ex.StackTrace);
                            }
                        }
                    }


                }
                // Reached only for records that finished during this call, because records already
                // finished were skipped above.
                if (achievement.IsFinished)
                {
                    // Lets role statuses bound to AchievementTrigger react to each unlock.
                    Status.RoleStatusTrigger(LPlayerStatus.GetCurrentPlayer(), StatusFuncType.AchievementTrigger, true);
                    List<EAchievement> targets = LBase.ListAllObject<EAchievement>();
                    var tdata = targets.FirstOrDefault(c=>c.ID == achievement.ID);
                    if (tdata != null)
                    {
                        ShowAchievementTips(tdata.Name);
                    }
                    if (LConfig.PlatformName == "steam")
                    {
                        try
                        {
                            // The platform achievement name is built from the definition ID. On
                            // steam, StoreStats is called right after so that the unlock and any
                            // stat set before it are committed.
                            Steamworks.SteamUserStats.SetAchievement("ACHIEVEMENT_" + target.ID);
                            Steamworks.SteamUserStats.StoreStats();
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.Log("Set Achievement error :" + e.StackTrace);
                        }

                    }
                    else if (LConfig.PlatformName == "tencent")
                    {
                        TencentSDKManager.Instance.SetAchievement("ACHIEVEMENT_" + target.ID);

                    }
                }
            }
            // Must run after the loop so that unlocks made in this call count toward the
            // AchievementNum targets, and before Save, because AchievementNum does not save on its
            // own.
            AchievementNum();
            AchievementManager.Instance.Save();
        }

        /// <summary>
        /// Silently does nothing when there is no global UI controller or no free slot, so the tip
        /// is simply lost.
        /// </summary>
        private static void ShowAchievementTips(string msg)
        {
            if (UIGlobCtr.Instance == null)
            {
                return;
            }
            // Each child of AchievementLable is a tip slot whose third child holds the UILabel. A
            // slot counts as free while that label's text is empty.
            var alabel = UIGlobCtr.Instance.transform.Find("AchievementLable").gameObject;
            GameObject target = null;
            for (int i = 0; i < alabel.transform.childCount; i++)
            {
                Transform child = alabel.transform.GetChild(i);
                UILabel label = child.GetChild(2).GetComponent<UILabel>();
                if (string.IsNullOrEmpty(label.text))
                {
                    target = child.gameObject;
                    break;
                }
            }
            if(target == null)
                return;
            // Setting non-empty text marks the slot as taken, so the next tip goes to another free
            // slot.
            target.SetActive(true);
            target.GetComponent<TweenAlpha>().enabled = true;
            target.GetComponent<TweenScale>().enabled = true;
            var tipLabel = target.transform.GetChild(2).GetComponent<UILabel>();
            tipLabel.text = msg;
        }

        /// <summary>
        /// Only unfinished records are reset: both the counter and the key list in StringValue are
        /// cleared, and unlocked achievements stay unlocked. Definitions with no progress record
        /// are skipped rather than created.
        /// </summary>
        public static void ClearAchievement(AchievementType type)
        {
            List<EAchievement> targetTypel = LBase.Query<EAchievement>(c => c.Type == type);
            foreach (EAchievement target in targetTypel)
            {
                IMAchievement achievement = AchievementManager.Instance.AchievementData.AchievementList.FirstOrDefault(c => c.ID == target.ID);
                if (achievement == null)
                    continue;
                if (achievement.IsFinished)
                    continue;
                achievement.Value = 0;
                achievement.StringValue = string.Empty;
            }
            AchievementManager.Instance.Save();
        }

        /// <summary>
        /// Returns the manager's progress list as it is, with no filtering and no copy made here.
        /// </summary>
        public static List<IMAchievement> AchievementList()
        {
            return AchievementManager.Instance.AchievementData.AchievementList;
        }

        /// <summary>
        /// Sets the Value of each AchievementNum record to the count of finished records. For
        /// example, with 12 finished and targets of 10 and 20, the first finishes with a Value of
        /// 10 and the second shows 12.
        /// </summary>
        public static void AchievementNum()
        {
            List<EAchievement> targetTypel = LBase.Query<EAchievement>(c => c.Type == AchievementType.AchievementNum);
            // The count is taken once, before the loop. An AchievementNum record that finishes in
            // this pass therefore does not raise the count seen by the others until the next call.
            int finishedCount = AchievementManager.Instance.AchievementData.AchievementList.Count(c => c.IsFinished);
            foreach (EAchievement target in targetTypel)
            {
                IMAchievement achievement =
                    AchievementManager.Instance.AchievementData.AchievementList.FirstOrDefault(
                        c => c.ID == target.ID);
                if(achievement == null)
                {
                    achievement = new IMAchievement {ID = target.ID, IsFinished = false};
                    AchievementManager.Instance.AchievementData.AchievementList.Add(achievement);
                }
                if (achievement.IsFinished)
                    continue;
                achievement.Value = finishedCount;
                if (finishedCount >= target.Value)
                {
                    achievement.IsFinished = true;achievement.Value = target.Value;
                    // Only the tip is shown here. The role-status trigger and the platform unlock
                    // used by DoAchievement are not applied on this path.
                    ShowAchievementTips(target.Name);
                }
            }
        }
    }
}
