using System.Collections.Generic;
using Assets.Scripts.Model.InstanceModel;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Keeps the AI models of spawned monsters, one per monster object.
    /// </summary>
    public class LAIModel
    {
        private static Dictionary<int, IMBase> AIModels = new Dictionary<int, IMBase>();

        /// <summary>
        /// Stores the model under its InstanceID; a second model for the same monster replaces
        /// the first.
        /// </summary>
        public static void Store(IMBase model)
        {
            AIModels[model.InstanceID] = model;
        }
    }
}
