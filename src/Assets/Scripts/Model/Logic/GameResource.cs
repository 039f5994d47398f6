/*
 * Loads Unity assets in a version for the current language, and falls back to the plain path when
 * no such version loads. The sync overloads and the coroutine overload use the same lookup order.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Model.Logic
{
    public class GameResource
    {
        public static UnityEngine.Object Load(string path)
        {
            // For example, a path of "ui/title" with a language that formats as "en" first tries
            // "ui/title_en".
            UnityEngine.Object result = RENNETIXResource.Load(path + "_" + LGame.CurrentLanguage);
            if (result == null)
            {
                // If neither lookup finds anything, null goes back to the caller.
                return RENNETIXResource.Load(path);
            }
            return result;
        }

        public static UnityEngine.Object Load(string path, System.Type type)
        {
            // Works like the untyped overload, with the type passed to both lookups.
            UnityEngine.Object result = RENNETIXResource.Load(path + "_" + LGame.CurrentLanguage, type);
            if (result == null)
            {
                return RENNETIXResource.Load(path, type);
            }
            return result;
        }

        public static void LoadAsync(UnityEngine.MonoBehaviour behaviour, string path, System.Type type, Action<UnityEngine.Object> onComplated)
        {
            // The language-suffixed path is requested first, then the plain path as default; behaviour hosts the coroutine.
            behaviour.StartCoroutine(RENNETIXResource.LoadAsync(path + "_" + LGame.CurrentLanguage, type, result =>
            {
                if (result == null)
                {
                    // The fallback passes onComplated to the loader without the null check used
                    // below.
                    behaviour.StartCoroutine(RENNETIXResource.LoadAsync(path, type, onComplated));
                }
                else if (onComplated != null)
                {
                    onComplated(result);
                }
            }));
        }
    }
}
