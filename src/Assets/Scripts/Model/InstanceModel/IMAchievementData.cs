/*
 * Serializable container for achievement progress, which AchievementManager saves and loads whole
 * as JSON.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Model.InstanceModel
{
    [Serializable]
    public class IMAchievementData
    {
        public List<IMAchievement> AchievementList { get; set; }
        public List<int> PickPropsList { get; set; }
        public List<int> IllustratedList { get; set; }
        public Dictionary<string, int> GameUsedProps = new Dictionary<string, int>();   //保存正常通关->通关时使用道具数信息
        public Dictionary<string, int> GameDeadTimes = new Dictionary<string, int>(); //保存不死传说/死神来啦->死亡次数信息
        public Dictionary<string, int> GameMasteryNum = new Dictionary<string, int>(); //保存录制/视听盛宴->通关Mastery数目
        public float TotalGameTime { get; set; }    //保存完全记录->游戏总时长信息
        /// <summary>
        /// The lists are created here and the dictionaries by their initializers, so a blank record
        /// made after a missing or bad file has no null collections.
        /// </summary>
        public IMAchievementData()
        {
            PickPropsList = new List<int>();
            AchievementList = new List<IMAchievement>();
            IllustratedList = new List<int>();
            
        }


    }
}
