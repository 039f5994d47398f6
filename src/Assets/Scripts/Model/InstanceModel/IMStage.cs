/*
 * Serializable save record for one stage: a name plus lists of object states, movable box states
 * with their positions, map grid usage and treasure box info.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;

namespace Assets.Scripts.Model.InstanceModel
{
    [Serializable]
    public class IMStage
    {
        /// <summary>
        /// All four lists start empty rather than null, so a new stage can be filled with Add at
        /// once; the public setters can still replace them.
        /// </summary>
        public IMStage()
        {
            ObjectStatusList = new List<IMObjectBase>();
            MoveBoxStatusList = new List<IMStageMoveBox>();
            MapGridList = new List<IMMapGrid>();
            TreasureBoxInfoList = new List<IMStageTreasureBox>();
        }
        /// <summary>
        /// 游戏名字
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 当前存档物体信息
        /// </summary>
        public List<IMObjectBase> ObjectStatusList
        {
            get;
            set;
        }

        /// <summary>
        /// 可移动箱子状态（包括位置信息）
        /// </summary>
        public List<IMStageMoveBox> MoveBoxStatusList
        {
            get;
            set;
        }

        /// <summary>
        /// 地图地块使用状态
        /// </summary>
        public List<IMMapGrid> MapGridList
        {
            get;
            set;
        }

        public List<IMStageTreasureBox> TreasureBoxInfoList
        {
            get;
            set;
        }
    }
}
