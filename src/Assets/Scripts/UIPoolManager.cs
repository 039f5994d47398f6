using System;
using UnityEngine;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts
{
    /// <summary>
    /// Creates the shared UI object pools once per run.
    /// </summary>
    public class UIPoolManager
    {
        static bool IsLoaded = false;

        public static void LoadPoolManager()
        {
            // The static flag makes repeated calls harmless, so scene loads can each call this.
            if (IsLoaded)
            {
                return;
            }
            IsLoaded = true;
            UnityEngine.Object _CJXQobj = GameResource.Load("Prefabs/UI/CJXQObj");
            // Each pool's first argument is its size, e.g. 300 for Prop and 20 for each damage
            // text colour.
            ObjectPoolManager.Instance.AddPool(100, _CJXQobj, null);
            UnityEngine.Object _TJRoleUIObjobj = GameResource.Load("Prefabs/UI/TJRoleUIObj");
            ObjectPoolManager.Instance.AddPool(100, _TJRoleUIObjobj, null);
            UnityEngine.Object _Propobj = GameResource.Load("Prefabs/UI/Prop");
            ObjectPoolManager.Instance.AddPool(300, _Propobj, null);
            UnityEngine.Object _PassiveSkillsObjobj = GameResource.Load("Prefabs/UI/PassiveSkillsObj");
            ObjectPoolManager.Instance.AddPool(50, _PassiveSkillsObjobj, null);
            UnityEngine.Object _PassiveSkillsObjotherobj = GameResource.Load("Prefabs/UI/PassiveSkillsObjOther");
            ObjectPoolManager.Instance.AddPool(50, _PassiveSkillsObjotherobj, null);
            UnityEngine.Object damageTextWhite = GameResource.Load("Prefabs/UI/DamageTextWhite");
            ObjectPoolManager.Instance.AddPool(20, damageTextWhite, null);
            UnityEngine.Object damageText = GameResource.Load("Prefabs/UI/DamageText");
            ObjectPoolManager.Instance.AddPool(20, damageText, null);
            UnityEngine.Object damageTextGreen = GameResource.Load("Prefabs/UI/DamageTextGreen");
            ObjectPoolManager.Instance.AddPool(20, damageTextGreen, null);
        }
    }
}
