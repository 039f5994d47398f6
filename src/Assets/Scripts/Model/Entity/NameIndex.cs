using System.Collections.Generic;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Fixed lists of scene object names the map logic treats specially.
    /// </summary>
    public class NameIndex
    {
        /// <summary>
        /// Name prefixes of enemy spawn objects that stay hidden even when their conditions pass.
        /// No prefix is listed in this build.
        /// </summary>
        public static readonly List<string> EnemyBorn_CG2 = new List<string>();
    }
}
