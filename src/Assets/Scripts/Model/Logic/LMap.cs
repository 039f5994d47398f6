using System.Collections;
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Map helpers for spawners.
    /// </summary>
    public class LMap
    {
        /// <summary>
        /// Creates the effect named by "effectCharName" at "position" (a Vector3) and returns
        /// it, or null when the effect cannot be created. The other keys a caller passes (time,
        /// dir, dirtype, param1 to param3) are not read here.
        /// </summary>
        public static GameObject CreateEffectChar(Hashtable args)
        {
            string effectName = (string)args["effectCharName"];
            GameObject effect = EffectPoolManager.CreateEffect(effectName);
            if (effect == null)
            {
                return null;
            }
            if (args.ContainsKey("position"))
            {
                effect.transform.position = (Vector3)args["position"];
            }
            return effect;
        }
    }
}
