/*
 * Connects the game to the rail platform SDK through a single persistent component and pushes
 * achievements, statistics and a leaderboard score to it. Start asks the SDK whether the game must
 * be relaunched from the platform and quits if so; otherwise it initializes the SDK, and a
 * successful initialization syncs local achievement progress. SetStat, SetAchievement and
 * SetLeaderboard each call InitializeApi first, create fresh helper objects for the current
 * player, and start an asynchronous store whose result is not read here.
 */
using rail;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Entity;
using UnityEngine;
using Assets.Scripts.Model.DAL;
using Lemon;

/// <summary>
/// 腾讯 Rail 平台接口
/// </summary>
public class TencentSDKManager : MonoBehaviour
{
    private static TencentSDKManager s_instance;
    /// <summary>
    /// Created on first access as a new GameObject that is kept across scene loads; later accesses
    /// return the same component.
    /// </summary>
    public static TencentSDKManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject o = new GameObject("TencentSDKManager");
                o.name = "TencentSDKManager";
                s_instance = o.AddComponent<TencentSDKManager>();
                DontDestroyOnLoad(o);
                return s_instance;
            }
            return s_instance;
        }
    }

    private static RailGameID game_id = new RailGameID() { id_ = 2000123 };

    /// <summary>
    /// Static, and set only after RailInitialize succeeds, so it prevents a second initialization
    /// and skips RailFinalize when the SDK never started.
    /// </summary>
    public static bool IsRailInitialize = false;

    void Start()
    {
        bool needRestart = rail_api.RailNeedRestartAppForCheckingEnvironment(game_id, 1, new string[] { "#NOME?" });
        if (needRestart)
        {
            Debug.Log("tencent api 需要通过平台启动");
            Application.Quit();
        }
        else
        {
            InitializeApi();
        }
    }

    void Update()
    {

    }

    void InitializeApi()
    {
        if (IsRailInitialize)
        {
            return;
        }
        bool ret = rail_api.RailInitialize();
        if (ret)
        {
            // The flag is set before syncing because the sync calls SetAchievement, SetStat and
            // SetLeaderboard, which call InitializeApi again. With the flag already true, those
            // calls return at once.
            IsRailInitialize = true;
            Debug.Log("tencent api 初始化成功");
            SyncAchievementToPlatform();
        }
        else
        {
            Debug.Log("tencent api 初始化失败");
        }
    }

    void OnApplicationQuit()
    {
        if (IsRailInitialize)
        {
            rail_api.RailFinalize();
        }
    }

    /// <summary>
    /// 设置统计数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="val"></param>
    public void SetStat(string name, int val)
    {
        try
        {
            // Tries to initialize the SDK if it is not yet up. Any exception from the calls that
            // follow is caught and logged with its stack trace only, so the caller never sees a
            // failure.
            InitializeApi();
            IRailStatisticHelper statistic_helper = rail_api.RailFactory().RailStatisticHelper();

            IRailPlayer player_ = rail_api.RailFactory().RailPlayer();
            RailID device_id = player_.GetRailID();
            IRailPlayerStats player_stats = statistic_helper.CreatePlayerStats(device_id);
            player_stats.SetStatValue(name, val);
            player_stats.AsyncStoreStats(string.Empty);
        }
        catch (Exception ex)
        {
            Debug.Log("tencent api Set Stat error :" + ex.StackTrace);
        }

    }
    /// <summary>
    /// 设置成就
    /// </summary>
    /// <param name="name"></param>
    public void SetAchievement(string name)
    {
        try
        {
            InitializeApi();
            IRailStatisticHelper statistic_helper = rail_api.RailFactory().RailStatisticHelper();

            IRailPlayer player_ = rail_api.RailFactory().RailPlayer();
            RailID device_id = player_.GetRailID();
            IRailAchievementHelper achievement_helper = rail_api.RailFactory().RailAchievementHelper();
            IRailPlayerAchievement player_achievement = achievement_helper.CreatePlayerAchievement(device_id);
            player_achievement.MakeAchievement(name);
            player_achievement.AsyncStoreAchievement(string.Empty);
        }
        catch (Exception ex)
        {
            Debug.Log("tencent api Set Achievement error :" + ex.StackTrace);
        }

    }

    /// <summary>
    /// 提交排行榜
    /// </summary>
    /// <param name="num"></param>
    public void SetLeaderboard(int num)
    {
        try
        {
            InitializeApi();
            IRailStatisticHelper statistic_helper = rail_api.RailFactory().RailStatisticHelper();
            IRailPlayer player_ = rail_api.RailFactory().RailPlayer();
            string player_name = string.Empty;
            player_.GetPlayerName(out player_name);
            UploadLeaderboardParam leaderboard_param = new UploadLeaderboardParam();
            // Requests the choose-best upload type and attaches the player's name as additional
            // information.
            leaderboard_param.type = LeaderboardUploadType.kLeaderboardUploadChooseBest;
            leaderboard_param.data.score = num;
            leaderboard_param.data.additional_infomation = player_name;
            IRailLeaderboardHelper leaderboard_helper = rail_api.RailFactory().RailLeaderboardHelper();
            IRailLeaderboard myleaderboard = leaderboard_helper.OpenLeaderboard("leaderboard_dlc");
            myleaderboard.AsyncUploadLeaderboard(leaderboard_param, string.Empty);
        }
        catch (Exception ex)
        {
            Debug.Log("tencent api Set Leaderboard error :" + ex.StackTrace);
        }

    }

    /// <summary>
    /// 同步成就
    /// </summary>
    public void SyncAchievementToPlatform()
    {
        List<IMAchievement> instanceModel = LAchievement.AchievementList();
        List<EAchievement> achievements = LBase.ListAllObject<EAchievement>();
        foreach (IMAchievement model in instanceModel)
        {
            EAchievement achievement = achievements.FirstOrDefault(c => c.ID == model.ID);
            if (achievement == null)
                continue;

            // Reports only finished achievements that also have a definition row, named by ID; ID
            // 12 becomes "ACHIEVEMENT_12".
            if (model.IsFinished)
            {
                SetAchievement("ACHIEVEMENT_" + model.ID);
            }
        }

        //组装统计数据
        List<EAchievement> statAchievements = achievements;
        // Definitions that share a StatID form one statistic. Its value is the largest Value among
        // their progress records, or 0 if there are none; IDs 3 and 4 with values 10 and 25 report
        // 25. Rows with a null or empty StatID are skipped.
        foreach (var group in statAchievements.GroupBy(c => c.StatID))
        {
            if (string.IsNullOrEmpty(group.Key))
                continue;

            List<int> ids = group.Select(c => c.ID).ToList();
            int sum = 0;
            var achis = instanceModel.Where(c => ids.Contains(c.ID));
            if (achis.Count() > 0)
            {
                sum = achis.Max(c => c.Value);
            }
            SetStat(group.Key, sum);
        }
        //已通关DLC数量
        var dlcCount = SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassDlcList.Count;
        SetLeaderboard(dlcCount);
    }

}

/// <summary>
/// Holds a sound GameObject and a float delay for destroying it.
/// </summary>
public class MissileSound
{
    public GameObject soundObj;
    public float delayDestoryTime;
}
