/*
 * Loads player settings from a UTF-8 JSON file under the writable path when the singleton is
 * built, and writes them back on Save. Read returns an empty string if the file is missing, and
 * that deserializes to null, so fresh defaults from IMGameSetting's constructor are used instead.
 */
using Assets.Scripts.Model.InstanceModel;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Lemon;
using Lemon.Security;

namespace Assets.Scripts.Model.DAL
{
    public class GameSettingManager :SingletonBase<GameSettingManager>
    {

        public IMGameSetting GameSetting;

        public GameSettingManager()
        {

            string value = Read();
            GameSetting = JsonConvert.DeserializeObject<IMGameSetting>(value);

            if (GameSetting==null)
            {
                GameSetting = new IMGameSetting();
            }

        }

        public void Save()
        {
            // Serializes the whole settings object and replaces the previous file contents.
            Write(JsonConvert.SerializeObject(this.GameSetting));
        }


        string Read()
        {

            string fullPath = Utility.GeWriteAblePath() + "PlayerPrefs/GameSetting.prefs";

            if (!System.IO.File.Exists(fullPath))
            {
                return string.Empty;
            }
            return System.IO.File.ReadAllText(fullPath, System.Text.Encoding.UTF8);

        }

        void Write(string value)
        {
            string folderPath = Utility.GeWriteAblePath() + "PlayerPrefs/";
            string filepath = folderPath + "GameSetting.prefs";

            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(value);
            // The folder is created first so that the first Save on a new install can create the
            // file.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            if (!System.IO.File.Exists(filepath))
            {
                FileStream fs = File.Create(filepath);
                fs.Write(byteArray, 0, byteArray.Length);
                fs.Close();

            }
            else
            {
                File.WriteAllBytes(filepath, byteArray);
            }
        }
    }

}
