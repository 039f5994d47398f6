using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Added on the Steam build at start-up and kept for the whole game. At start it pushes the
/// progress already in the local achievement save to Steam (stats, then unlocks), so
/// achievements earned while Steam could not take them still reach it; LAchievement pushes the
/// later ones as they happen.
/// </summary>
public class GameToSteamAchievements : MonoBehaviour
{
    void Start()
    {
        try
        {
            List<EAchievement> targets = LBase.ListAllObject<EAchievement>();
            List<IMAchievement> achievements = AchievementManager.Instance.AchievementData.AchievementList;
            // Achievements sharing a StatID feed one stat, which gets the highest of their
            // values.
            foreach (var stat in targets.Where(c => !string.IsNullOrEmpty(c.StatID)).GroupBy(c => c.StatID))
            {
                List<int> ids = stat.Select(c => c.ID).ToList();
                var saved = achievements.Where(c => ids.Contains(c.ID)).ToList();
                if (saved.Count > 0)
                {
                    SteamUserStats.SetStat(stat.Key, saved.Max(c => c.Value));
                }
            }
            foreach (IMAchievement achievement in achievements.Where(c => c.IsFinished))
            {
                if (targets.Any(c => c.ID == achievement.ID))
                {
                    // The same name LAchievement unlocks: "ACHIEVEMENT_" plus the table ID.
                    SteamUserStats.SetAchievement("ACHIEVEMENT_" + achievement.ID);
                }
            }
            SteamUserStats.StoreStats();
        }
        catch (Exception e)
        {
            Debug.Log("Push achievements to Steam error :" + e.StackTrace);
        }
    }
}
