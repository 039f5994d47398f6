using Assets.Scripts.Model.Logic;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Object creation shortcuts for spawners.
    /// </summary>
    public class GameUtils
    {
        /// <summary>
        /// Creates a character of the current gate by its role name, the same way NPCBorn does,
        /// or null when no such character can be made.
        /// </summary>
        public static GameObject CreateGameObjectByCharName(string charName)
        {
            return LMapStatus.CreateChar(LMapStatus.GetCurrentGateController(), charName);
        }
    }
}
