/*
 * Loads a fixed set of UI prefabs by resource path and registers each one with the shared
 * ObjectPoolManager instance. A static flag makes every call after the first return at once, so
 * pools are added at most once per run however many places call LoadPoolManager.
 */
using System;
using UnityEngine;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts
{
    public class UIPoolManager
    {
        /// <summary>
        /// Shared by all callers; nothing here clears it once it is set.
        /// </summary>
        static bool IsLoaded = false;

        public static void LoadPoolManager()
        {
            if (IsLoaded)
            {
                return;
            }
            // Set before any load, so a later call returns at the guard even if one of the loads
            // below throws.
            IsLoaded = true;
            UnityEngine.Object cjxqObj = GameResource.Load("Prefabs/UI/CJXQObj");
            // Each prefab goes with a number passed as the first AddPool argument: 100 for CJXQObj
            // and TJRoleUIObj, 300 for Prop, 50 for each passive-skills object and 20 for each
            // damage-text prefab.
            ObjectPoolManager.Instance.AddPool(100, cjxqObj, null);
            UnityEngine.Object tjRoleUIObj = GameResource.Load("Prefabs/UI/TJRoleUIObj");
            ObjectPoolManager.Instance.AddPool(100, tjRoleUIObj, null);
            UnityEngine.Object prop = GameResource.Load("Prefabs/UI/Prop");
            ObjectPoolManager.Instance.AddPool(300, prop, null);
            UnityEngine.Object passiveSkillsObj = GameResource.Load("Prefabs/UI/PassiveSkillsObj");
            ObjectPoolManager.Instance.AddPool(50, passiveSkillsObj, null);
            UnityEngine.Object passiveSkillsObjOther = GameResource.Load("Prefabs/UI/PassiveSkillsObjOther");
            ObjectPoolManager.Instance.AddPool(50, passiveSkillsObjOther, null);
            UnityEngine.Object damageTextWhite = GameResource.Load("Prefabs/UI/DamageTextWhite");
            ObjectPoolManager.Instance.AddPool(20, damageTextWhite, null);
            UnityEngine.Object damageText = GameResource.Load("Prefabs/UI/DamageText");
            ObjectPoolManager.Instance.AddPool(20, damageText, null);
            UnityEngine.Object damageTextGreen = GameResource.Load("Prefabs/UI/DamageTextGreen");
            ObjectPoolManager.Instance.AddPool(20, damageTextGreen, null);
        }
    }
}
