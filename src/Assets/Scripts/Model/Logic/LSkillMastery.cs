using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Mastery (talent) rules. A role opens a mastery by spending its ConsumeValue from the role's
    /// unspent MasteryNum, once the mastery named by PrepositionID is open. An open mastery grants
    /// its skills (SkillID), its passives (AttachPassivity and the chosen one of
    /// ChoosablePassivity), the double jump and its role attribute. ReclaimMastery takes back a
    /// whole tier and refunds its points.
    /// </summary>
    public class LSkillMastery
    {
        /// <summary>
        /// Opens the mastery for the role. It fails, changing nothing, when the mastery is unknown
        /// or already open, its prerequisite is not open, the role has too few points, or the
        /// mastery has choosable passives and choosePassiveID is not one of them (masteries
        /// without choosable passives are opened with 0).
        /// </summary>
        public static bool OpenMastery(IMRole role, int masteryID, int choosePassiveID)
        {
            ESkillMastery mastery = LBase.Get<ESkillMastery>(masteryID);
            if (role == null || mastery == null)
            {
                return false;
            }
            if (role.OpenMasteryList.Contains(mastery.ID))
            {
                return false;
            }
            // PrepositionID 0 means the mastery has no prerequisite.
            if (mastery.PrepositionID != 0 && !role.OpenMasteryList.Contains(mastery.PrepositionID))
            {
                return false;
            }
            if (role.MasteryNum < mastery.ConsumeValue)
            {
                return false;
            }
            List<int> choosable = SplitIDs(mastery.ChoosablePassivity);
            if (choosable.Count > 0 && !choosable.Contains(choosePassiveID))
            {
                return false;
            }

            role.MasteryNum -= mastery.ConsumeValue;
            role.OpenMasteryList.Add(mastery.ID);

            foreach (int skillID in SplitIDs(mastery.SkillID))
            {
                EnableSkill(role, skillID, mastery.CommandID);
            }

            List<int> passives = SplitIDs(mastery.AttachPassivity);
            if (choosable.Count > 0)
            {
                passives.Add(choosePassiveID);
                role.MasteryChosenPassive[mastery.ID] = choosePassiveID;
            }
            foreach (int passiveID in passives)
            {
                // The live player gets the passive and its status through LPlayerStatus; a role
                // without a live character only gets it listed. Unknown passives are skipped.
                if (GetRolePlayer(role) != null)
                {
                    LPlayerStatus.AddPassiveSkills(passiveID);
                }
                else if (LBase.Get<EPassiveSkills>(passiveID) != null)
                {
                    role.PassiveSkillsList.Add(passiveID);
                }
            }

            if (mastery.DoubleJump)
            {
                role.CanTwiceJump = true;
            }
            if (mastery.AddRoleAttribute)
            {
                // The mastery's attribute is the EFightRoleAttribute row with the mastery's ID.
                role.FightAttributeList.Add(mastery.ID);
                RecalculateAttribute(role);
            }

            // OpenMasteryOne is reached by opening the mastery whose ID is the goal; the layer
            // achievements count the distinct masteries opened in tiers 1 and 2; OpenMasterySystem
            // checks whether a whole tier is open.
            LAchievement.DoAchievement(AchievementType.OpenMasteryOne, mastery.ID);
            if (mastery.MasteryNum == 1)
            {
                LAchievement.DoAchievement(AchievementType.OpenMasteryOneLayer, 1, 0, mastery.ID.ToString());
            }
            else if (mastery.MasteryNum == 2)
            {
                LAchievement.DoAchievement(AchievementType.OpenMasteryTwoLayer, 1, 0, mastery.ID.ToString());
            }
            LAchievement.DoAchievement(AchievementType.OpenMasterySystem);
            return true;
        }

        /// <summary>
        /// Closes every open mastery of the given tier (ESkillMastery.MasteryNum) of the current
        /// player, refunding its points and taking back what it granted.
        /// </summary>
        public static void ReclaimMastery(int masteryNum)
        {
            IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
            if (role == null)
            {
                return;
            }
            List<ESkillMastery> masteryList = LBase.Query<ESkillMastery>(c => c.MasteryNum == masteryNum && role.OpenMasteryList.Contains(c.ID));
            if (masteryList.Count == 0)
            {
                return;
            }

            foreach (ESkillMastery mastery in masteryList)
            {
                role.OpenMasteryList.Remove(mastery.ID);
                role.MasteryNum += mastery.ConsumeValue;

                foreach (int skillID in SplitIDs(mastery.SkillID))
                {
                    foreach (IMRoleSkillCast skillCast in role.SkillCastList.Where(c => c.SkillID == skillID))
                    {
                        skillCast.IsEnable = false;
                    }
                }

                // One copy of each granted passive is removed, and of the passive chosen when it
                // was opened; another mastery's copies stay.
                foreach (int passiveID in SplitIDs(mastery.AttachPassivity))
                {
                    role.PassiveSkillsList.Remove(passiveID);
                }
                int chosenID;
                if (role.MasteryChosenPassive.TryGetValue(mastery.ID, out chosenID))
                {
                    role.PassiveSkillsList.Remove(chosenID);
                    role.MasteryChosenPassive.Remove(mastery.ID);
                }

                if (mastery.AddRoleAttribute)
                {
                    role.FightAttributeList.Remove(mastery.ID);
                }
            }

            // The double jump stays only while another open mastery still grants it.
            role.CanTwiceJump = role.OpenMasteryList.Any(id =>
            {
                ESkillMastery open = LBase.Get<ESkillMastery>(id);
                return open != null && open.DoubleJump;
            });

            GameObject player = GetRolePlayer(role);
            if (player != null)
            {
                // Same refresh as LPlayerStatus.RemovePassiveSkills, so removed passives stop at
                // once.
                Status.UpdateCharStatusForEquipment(player, player.GetComponent<CharInstanceModel>());
            }
            RecalculateAttribute(role);
        }

        /// <summary>
        /// Enables the role's entry for the skill, or adds one bound to commandID when the role
        /// has none, the same way the OpenSkill event adds skills.
        /// </summary>
        private static void EnableSkill(IMRole role, int skillID, int commandID)
        {
            ESkills skill = LBase.Get<ESkills>(skillID);
            if (skill == null)
            {
                return;
            }
            IMRoleSkillCast skillCast = role.SkillCastList.FirstOrDefault(c => c.SkillID == skill.ID);
            if (skillCast != null)
            {
                skillCast.IsEnable = true;
                return;
            }
            role.SkillCastList.Add(new IMRoleSkillCast()
            {
                EmphasisID = 0,
                Index = 0,
                ComboType = skill.CastingRange + ":" + skill.ID,
                CommandID = commandID,
                SkillID = skill.ID,
                SkillCode = skill.GetSkillCode(),
                CastRange = skill.CastingRange,
                CurrentCoolingTime = 0,
                DisplayGroup = skill.ID,
                IsEnable = true
            });
        }

        /// <summary>
        /// The current player's object when it carries this role, else null; passive statuses
        /// and attributes only apply to a live character.
        /// </summary>
        private static GameObject GetRolePlayer(IMRole role)
        {
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            if (player == null)
            {
                return null;
            }
            CharInstanceModel model = player.GetComponent<CharInstanceModel>();
            if (model == null || model.RoleStatus != role)
            {
                return null;
            }
            return player;
        }

        private static void RecalculateAttribute(IMRole role)
        {
            GameObject player = GetRolePlayer(role);
            if (player == null)
            {
                return;
            }
            role.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(role, player.GetComponent<CharInstanceModel>());
        }

        /// <summary>
        /// Splits a '|'-separated ID list, skipping empty pieces.
        /// </summary>
        private static List<int> SplitIDs(string ids)
        {
            List<int> list = new List<int>();
            if (string.IsNullOrEmpty(ids))
            {
                return list;
            }
            foreach (string id in ids.Split('|'))
            {
                if (id == string.Empty)
                {
                    continue;
                }
                list.Add(int.Parse(id));
            }
            return list;
        }
    }
}
