/*
 * Loads the other-status settings object from a UTF-8 JSON file under the writable path when the
 * singleton is constructed, falling back to a fresh initialized instance, and writes the whole
 * object back as JSON on each Save.
 */
using Lemon;
using Newtonsoft.Json;
using Assets.Scripts.Model.InstanceModel;
using System.IO;
using System.Text;

namespace Assets.Scripts.Model.DAL
{
    /// <summary>
    /// 游戏其它设置
    /// </summary>
    public class OtherStatusManager : SingletonBase<OtherStatusManager>
    {
        /// <summary>
        /// 游戏设置
        /// </summary>
        public IMOtherStatus OtherStatus;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OtherStatusManager()
        {
            // Read returns an empty string when the file is missing, and deserializing that gives
            // null, which sends control into the default branch below.
            string otherStatusJson = Read();
            OtherStatus = JsonConvert.DeserializeObject<IMOtherStatus>(otherStatusJson);
            if (OtherStatus == null)
            {
                OtherStatus = new IMOtherStatus();
                OtherStatus.InitInput();
            }

            // A stored plan of 0 is passed to SetHandlePlan as 1, but HandlePlan is then set back
            // to the value read, so a stored 0 stays 0 in the model.
            int handlePlan = OtherStatus.HandlePlan;
            if (handlePlan == 0)
            {
                OtherStatus.SetHandlePlan(1);
            }
            else
            {
                OtherStatus.SetHandlePlan(handlePlan);
            }
            OtherStatus.HandlePlan = handlePlan;
        }

        public void Save()
        {
            this.Write(JsonConvert.SerializeObject(this.OtherStatus));
        }

        private string Read()
        {
            string writePath = Utility.GeWriteAblePath() + "PlayerPrefs/OtherStatus.prefs";
            if (!File.Exists(writePath))
            {
                return string.Empty;
            }
            return File.ReadAllText(writePath, Encoding.UTF8);
        }

        private void Write(string value)
        {
            string folderPath = Utility.GeWriteAblePath() + "PlayerPrefs/";
            string writePath = folderPath + "OtherStatus.prefs";
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // The folder must exist before File.Create, or the first save would fail.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            if (!File.Exists(writePath))
            {
                FileStream fileStream = File.Create(writePath);
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Close();
            }
            else
            {
                File.WriteAllBytes(writePath, bytes);
            }
        }
    }
}
