using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// AI model of a spawned monster, read from the JSON its spawner carries and linked to the
    /// monster by its instance ID.
    /// </summary>
    [Serializable]
    public class IMBase
    {
        /// <summary>
        /// GetInstanceID of the monster object the model drives.
        /// </summary>
        public int InstanceID { get; set; }

        /// <summary>
        /// 警戒距离.
        /// </summary>
        public int WarningDistance { get; set; }

        /// <summary>
        /// The lair that spawned the monster; a scene object, so never part of the JSON.
        /// </summary>
        [JsonIgnore]
        public GameObject MonsterLairObj { get; set; }
    }
}
