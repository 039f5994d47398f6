/*
 * Sends usage statistics to the configured server as HTTP GET requests whose replies are never
 * read. Each request is tagged with one ID that persists per install.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Model
{
    public class StatManager
    {
        private static string guid;
        static StatManager()
        {
            // The ID is kept in Unity PlayerPrefs. The first run creates a GUID and stores it, so
            // later runs send the same one.
            guid = PlayerPrefs.GetString("RENNETIXUserID");
            if (string.IsNullOrEmpty(guid))
            {
                guid = Guid.NewGuid().ToString();
                PlayerPrefs.SetString("RENNETIXUserID", guid);
            }
        }

        public static void SetIntStat(string type, int intValue, string otherInfo = "")
        {
            try
            {
                // Inserts uid, type, value and otherInfo into the query as given. The request
                // starts when WWW is constructed, and nothing waits for it.
                string uri = string.Format("http://" + Logic.LConfig.ServerAddress + "/Stat/SetIntStat?uid={0}&type={1}&intValue={2}&otherInfo={3}", guid, type, intValue, otherInfo);
                WWW wwwClient = new WWW(uri);
            }
            catch (Exception ex)
            {
                // Only errors raised while building or starting the request are caught; they are
                // logged and that stat is dropped.
                Debug.Log("set stat error:" + ex.StackTrace);
            }
        }

        public static void SetFloatStat(string type, float floatValue, string otherInfo = "")
        {
            try
            {
                // Same request as SetIntStat, with the value sent as floatValue in the default
                // number formatting of string.Format.
                string uri = string.Format("http://" + Logic.LConfig.ServerAddress + "/Stat/SetFloatStat?uid={0}&type={1}&floatValue={2}&otherInfo={3}", guid, type, floatValue, otherInfo);
                WWW wwwClient = new WWW(uri);
            }
            catch (Exception ex)
            {
                Debug.Log("set stat error:" + ex.StackTrace);
            }
        }

        public static void SetStringStat(string type, string stringValue, string otherInfo = "")
        {
            try
            {
                // Same pattern again, with the value sent as stringValue.
                string uri = string.Format("http://" + Logic.LConfig.ServerAddress + "/Stat/SetStringStat?uid={0}&type={1}&stringValue={2}&otherInfo={3}", guid, type, stringValue, otherInfo);
                WWW wwwClient = new WWW(uri);
            }
            catch (Exception ex)
            {
                Debug.Log("set stat error:" + ex.StackTrace);
            }
        }
    }
}
