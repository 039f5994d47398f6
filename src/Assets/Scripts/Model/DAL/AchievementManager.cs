/*
 * Keeps one achievement record for the game. The record is loaded from Achievement.prefs when the
 * singleton is first built and is written back only when Save is called. On disk it is JSON from
 * Newtonsoft, Base64-encoded through CryptoHelper and stored as UTF-8 text under the PlayerPrefs
 * folder of the writable path. Callers change AchievementData in memory and then call Save.
 */
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using Lemon.Security;
using Newtonsoft.Json;
using System.IO;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Model.DAL
{
    /// <summary>
    /// 成就管理
    /// </summary>
    public class AchievementManager : SingletonBase<AchievementManager>
    {
        public IMAchievementData AchievementData;
         /// <summary>
         /// A missing file gives an empty string, and a parse failure is only logged. Either case
         /// falls through to the null check and starts a blank record instead of throwing.
         /// </summary>
         public AchievementManager()
        {
            var _achStr =  ReadAchievement();
            try
            {
                AchievementData = JsonConvert.DeserializeObject<IMAchievementData>(_achStr);
            }
            catch
            {
                Debug.Log("成就读取出错，请检查成就存档文件！");
            }
            // Also reached when deserialization returns no object without throwing.
            if (AchievementData == null)
            {
                AchievementData = new IMAchievementData();
            }


        }

        public void Save()
        {
            // Overwrites the whole file with the current record; nothing on disk is merged in.
            WriteAchievement(JsonConvert.SerializeObject(AchievementData));
        }   

        private string ReadAchievement()
        {
                string path = Utility.GeWriteAblePath() + @"PlayerPrefs/" +  "Achievement.prefs";
                if (!File.Exists(path))
                {
                    return string.Empty;
                }
                //从文件中读取
                var text = File.ReadAllText(path, Encoding.UTF8);

                // Must stay the inverse of the encoding in WriteAchievement, or saved records can
                // no longer be read.
                var result = CryptoHelper.HttpBase64Decode(text);
                return result;
        }
        private void WriteAchievement(string value)
        {
            string path = Utility.GeWriteAblePath() + @"PlayerPrefs/";
            string filePath = path + "Achievement" + ".prefs";
            //写入前 进行Base64
            byte[] bytes = Encoding.UTF8.GetBytes(CryptoHelper.HttpBase64Encode(value));
       
            //创建文件夹
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!File.Exists(filePath))
            {
                FileStream fs = File.Create(filePath);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
            else
            {
                File.WriteAllBytes(filePath, bytes);
            }
        }
    }
}
