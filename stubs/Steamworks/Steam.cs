// Stand-in for Steamworks.NET's SteamApps and SteamUserStats (platform service): Steam is not running, so nothing is stored and the calls report failure.
namespace Steamworks
{
    public static class SteamApps
    {
        /// <summary>Steam is not running: no language is known (empty).</summary>
        public static string GetCurrentGameLanguage()
        {
            return string.Empty;
        }
    }

    public static class SteamUserStats
    {
        public static bool SetStat(string pchName, int nData)
        {
            return false;
        }

        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }
}
