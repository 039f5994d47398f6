/*
 * Holds the whole per-save game state, which StatusManager serializes to JSON as one save file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// 游戏全局状态
    /// </summary>
    [Serializable]
    public class IMGame
    {
        public string ID;//唯一标识

        public int TeachGateIndex;//引导关的进度
        public int DifficultyLevel = 1;//难度等级
        public bool NotNeedGuide;//不需要引导了
        public float GameTimeLength;//游戏计时
        public int DeadTimes;// 累计死亡次数

        public IMStageWeather WeatherStatus;
        //场景状态
        public List<IMStage> MapStatusList;
        //角色状态
        public List<IMRole> RoleStatusList;
        //随机状态
        public List<IMRandomLock> RandomLockList;
        /// <summary>
        /// 阵营友好度
        /// </summary>
        public Dictionary<CampType, IMCampFavorability> IMCampFavorabilityDictionary;//阵营友好度

        public List<string> GuideAlreadyList;//已经完成的引导ID

        public string BackGroundMusic = string.Empty;// 场景背景音乐

        /// <summary>
        /// 构造函数
        /// </summary>
        public IMGame()
        {
            // Every construction gets a new random ID, so ClearMemoryAllStatus also produces a new
            // ID. On load, the deserialized value replaces it.
            ID = System.Guid.NewGuid().ToString();
            // Weather is the only reference left null, so code reading this state must handle a
            // game without weather.
            WeatherStatus = null;
            RandomLockList = new List<IMRandomLock>();
            RoleStatusList = new List<IMRole>();
            MapStatusList = new List<IMStage>();
            GuideAlreadyList = new List<string>();//已经完成的引导ID
            IMCampFavorabilityDictionary = new Dictionary<CampType, IMCampFavorability>();
        }
    }
}
