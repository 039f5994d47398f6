// Stand-in for the WeGame rail SDK (rail.rail_api and the helpers its factory hands out): the platform is not there, so initialisation fails and every request reports failure.
namespace rail
{
    public enum RailResult
    {
        kFailure = 1
    }

    public enum LeaderboardUploadType
    {
        kLeaderboardUploadChooseBest
    }

    public class RailID
    {
    }

    public class LeaderboardData
    {
        public double score;
        public string additional_infomation;
    }

    public class UploadLeaderboardParam
    {
        public LeaderboardUploadType type;
        public LeaderboardData data = new LeaderboardData();
    }

    public interface IRailPlayer
    {
        RailID GetRailID();
        RailResult GetPlayerName(out string name);
    }

    public interface IRailPlayerStats
    {
        RailResult SetStatValue(string name, int data);
        RailResult AsyncStoreStats(string user_data);
    }

    public interface IRailStatisticHelper
    {
        IRailPlayerStats CreatePlayerStats(RailID player);
    }

    public interface IRailPlayerAchievement
    {
        RailResult MakeAchievement(string name);
        RailResult AsyncStoreAchievement(string user_data);
    }

    public interface IRailAchievementHelper
    {
        IRailPlayerAchievement CreatePlayerAchievement(RailID player);
    }

    public interface IRailLeaderboard
    {
        RailResult AsyncUploadLeaderboard(UploadLeaderboardParam update_param, string user_data);
    }

    public interface IRailLeaderboardHelper
    {
        IRailLeaderboard OpenLeaderboard(string leaderboard_name);
    }

    public interface IRailFactory
    {
        IRailPlayer RailPlayer();
        IRailStatisticHelper RailStatisticHelper();
        IRailAchievementHelper RailAchievementHelper();
        IRailLeaderboardHelper RailLeaderboardHelper();
    }

    public static class rail_api
    {
        static readonly IRailFactory factory = new AbsentPlatform();

        /// <summary>The platform is not there to ask for a restart. The game id is the game's own
        /// rail.RailGameID (src/rail/RailGameID.cs), which this assembly cannot name, hence object.</summary>
        public static bool RailNeedRestartAppForCheckingEnvironment(object game_id, int argc, string[] argv)
        {
            return false;
        }

        public static bool RailInitialize()
        {
            return false;
        }

        public static void RailFinalize()
        {
        }

        public static IRailFactory RailFactory()
        {
            return factory;
        }

        /// <summary>Every helper of the absent platform: no player name, nothing stored or uploaded.</summary>
        class AbsentPlatform : IRailFactory, IRailPlayer, IRailStatisticHelper, IRailPlayerStats, IRailAchievementHelper,
            IRailPlayerAchievement, IRailLeaderboardHelper, IRailLeaderboard
        {
            public IRailPlayer RailPlayer() { return this; }
            public IRailStatisticHelper RailStatisticHelper() { return this; }
            public IRailAchievementHelper RailAchievementHelper() { return this; }
            public IRailLeaderboardHelper RailLeaderboardHelper() { return this; }
            public RailID GetRailID() { return new RailID(); }
            public RailResult GetPlayerName(out string name) { name = string.Empty; return RailResult.kFailure; }
            public IRailPlayerStats CreatePlayerStats(RailID player) { return this; }
            public RailResult SetStatValue(string name, int data) { return RailResult.kFailure; }
            public RailResult AsyncStoreStats(string user_data) { return RailResult.kFailure; }
            public IRailPlayerAchievement CreatePlayerAchievement(RailID player) { return this; }
            public RailResult MakeAchievement(string name) { return RailResult.kFailure; }
            public RailResult AsyncStoreAchievement(string user_data) { return RailResult.kFailure; }
            public IRailLeaderboard OpenLeaderboard(string leaderboard_name) { return this; }
            public RailResult AsyncUploadLeaderboard(UploadLeaderboardParam update_param, string user_data) { return RailResult.kFailure; }
        }
    }
}
