/*
 * Stores game saves as Base64-encoded text files, one file per key, and keeps the live game state
 * in GStatus. A full save writes GStatus as JSON under the save's ID plus a fixed suffix. It then
 * updates a shared list of short save summaries kept under its own key. Loading reads that JSON
 * back into GStatus. Enable switches loading and saving off without touching the in-memory state.
 * PlayerPrefsGetString and PlayerPrefsSetString do all the file access and must stay inverse to
 * each other.
 */
using Assets.Scripts.Controller;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Lemon;
using Lemon.Security;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Model.DAL
{
    /// <summary>
    /// 数值管理类
    /// </summary>
    public class StatusManager : SingletonBase<StatusManager>
    {
        /*增加关卡状态保存机制******************************/
        private const string GameStatusKey = "_GStatus";
        /// <summary>
        /// One file shared by all saves; it holds the JSON list of summaries for every slot.
        /// </summary>
        private const string GameStatusTableKey = "GameStatusTable";
        /*增加关卡状态保存机制******************************/
        public IMGame GStatus;
        /// <summary>
        /// 表示是否支持读取存档
        /// </summary>
        public bool Enable = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public StatusManager()
        {
            GStatus = new IMGame();
        }
        /// <summary>
        ///  清理内存中的状态
        /// </summary>
        public void ClearMemoryAllStatus()
        {
            GStatus = new IMGame();
        }
        /// <summary>
        /// 读取存档缓存
        /// </summary>
        /// <param name="statusID"></param>
        public void LoadAllStatus(string statusID)
        {
            // When disabled, GStatus is left exactly as it is.
            if (!Enable) { return; }
            // The file name is the save ID followed by GameStatusKey, e.g. ID "abc" reads
            // "abc_GStatus.prefs". A missing or empty file does not reset GStatus, so any earlier
            // state stays in memory.
            var _gameStatus = PlayerPrefsGetString(statusID + GameStatusKey, null);
            if (!string.IsNullOrEmpty(_gameStatus))
                GStatus = JsonConvert.DeserializeObject<IMGame>(_gameStatus);


        }
        /// <summary>
        /// 保存游戏数据到存档文件
        /// </summary>
        /// <param name="saveStatus"></param>
        /// <returns></returns>
        public bool SaveAllStatus(IMGameTable saveStatus)
        {
            if (!Enable) { return false; }
            //设置玩家位置
            var _player = LPlayerStatus.GetCurrentPlayer();
            // Records the player's current position and facing into the state before it is
            // serialized, so the save holds where the player stands. GetCurrentPlayer must return
            // an object carrying CharCtr.
            LPlayerStatus.ChangePlayerPosition(_player.name, _player.transform.position, _player.GetComponent<CharCtr>().GetCharStateParams().IsCharForword);

            // The file is named after saveStatus.ID, not after GStatus.ID.
            PlayerPrefsSetString(saveStatus.ID + GameStatusKey, JsonConvert.SerializeObject(GStatus));
            //修改保存的列表
            SaveGameList(saveStatus);
            return true;
        }
        /// <summary>
        /// 修改游戏存档列表（游戏存档列表只保存游戏当前的简要信息）
        /// </summary>
        /// <param name="gameSave"></param>
        public void SaveGameList(IMGameTable gameSave)
        {

            // A missing file yields an empty string, which is treated as an empty list.
            var gameListString = PlayerPrefsGetString(GameStatusTableKey, string.Empty);
            System.Collections.Generic.List<IMGameTable> gameTableList;

            if (string.IsNullOrEmpty(gameListString))
            {
                gameTableList = new System.Collections.Generic.List<IMGameTable>();
            }
            else
            {
                gameTableList = JsonConvert.DeserializeObject<System.Collections.Generic.List<IMGameTable>>(gameListString);
            }
            //如果没有
            if (!gameTableList.Any(c => c.ID == gameSave.ID))
            {
                gameTableList.Add(gameSave);
            }
            else
            {
                // An existing entry is updated in place and keeps its place in the list; its
                // SaveTime comes from the clock, not from gameSave.
                var _single = gameTableList.FirstOrDefault(c => c.ID == gameSave.ID);
                _single.PlayerHp = gameSave.PlayerHp;
                _single.MapName = gameSave.MapName;
                _single.PlayerLevel = gameSave.PlayerLevel;
                _single.SaveTime = DateTime.Now;
                _single.Screenshot = gameSave.Screenshot;
                _single.Tag = gameSave.Tag;
                _single.PlayTime = gameSave.PlayTime;
            }
            StatusManager.Instance.GetGameList();
            // The whole list is rewritten each time, so repeated saves with one ID keep a single
            // summary.
            PlayerPrefsSetString(GameStatusTableKey, JsonConvert.SerializeObject(gameTableList));
        }
        /// <summary>
        /// 读取游戏存档列表
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.List<IMGameTable> GetGameList()
        {
            // Each call builds a fresh list from the file, so changes to the returned list are not
            // stored anywhere.
            var gameListString = PlayerPrefsGetString(GameStatusTableKey, string.Empty);
            System.Collections.Generic.List<IMGameTable> gameTableList;
            if (string.IsNullOrEmpty(gameListString))
            {
                gameTableList = new System.Collections.Generic.List<IMGameTable>();
            }
            else
            {
                gameTableList = JsonConvert.DeserializeObject<System.Collections.Generic.List<IMGameTable>>(gameListString);
            }
            return gameTableList;
        }

        #region 自定义存储相关
        public string PlayerPrefsGetString(string key, string defaultValue = null)
        {
                // Each key is one file named key plus ".prefs". defaultValue is returned only when
                // that file is missing; otherwise the decoded text is returned.
                string path = Utility.GeWriteAblePath() + @"PlayerPrefs/" + key +".prefs";
                if (!File.Exists(path))
                {
                    return defaultValue;
                }
                //从文件中读取
                var text = File.ReadAllText(path,Encoding.UTF8);

                var result = CryptoHelper.HttpBase64Decode(text);
                return result;
             

        }
        public void PlayerPrefsSetString(string key, string value)
        {
            string path = Utility.GeWriteAblePath() + @"PlayerPrefs/";
            string filePath = path + key + ".prefs";
            //写入前 进行Base64
            byte[] bytes = Encoding.UTF8.GetBytes( CryptoHelper.HttpBase64Encode(value));

            //创建文件夹
            if (!Directory.Exists(path))
            {
                // Creating the folder first lets the first save on a new install succeed.
                Directory.CreateDirectory(path);
            }
            // Both branches leave the file holding exactly the encoded bytes of value.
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
        #endregion


    }
}
