/*
 * Loads assets by Resources-style path. It first looks in an AssetBundle file under the streaming
 * assets folder for LConfig.Version, and falls back to Resources when the bundle file is missing
 * or lacks the asset. LoadAssetBundle picks a bundle from the path's leading folder, and
 * GetFileName turns the path into the asset name used inside it. LoadAssetBundleByPath opens each
 * bundle file once and keeps it in a static dictionary until UnLoadAllAssetBundle empties it. The
 * Create methods instantiate character and map prefabs from their own bundles, with no Resources
 * fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

public class RENNETIXResource
{
    /// <summary>
    /// Keyed by full bundle file path; a bundle stays open here until UnLoadAllAssetBundle runs.
    /// </summary>
    private static Dictionary<string, AssetBundle> AssetBundleDic = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Example: "Prefabs/Effects/Fire" selects the effects bundle and loads the asset named "Fire"
    /// from it; if that yields null, Resources.Load("Prefabs/Effects/Fire") is returned.
    /// </summary>
    public static Object Load(string path)
    {
        var fileName = GetFileName(path);
        // GetFileName gives an empty name for a path ending in a separator, and such paths return
        // null without any load.
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }
        //先读Assetbundle包中文件
        var ab = LoadAssetBundle(path);
        if (ab != null)
        {
            var obj = ab.LoadAsset(fileName);
            if (obj != null)
            {
                return obj;
            }
        }

        //读取Resource
        return Resources.Load(path);
    }

    public static T Load<T>(string path) where T : Object
    {
        var fileName = GetFileName(path);
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }
        //先读Assetbundle包中文件
        var ab = LoadAssetBundle(path);
        if (ab != null)
        {
            var obj = ab.LoadAsset<T>(fileName);
            if (obj != null)
            {
                return obj;
            }
        }

        //读取Resource
        return Resources.Load<T>(path);
    }

    public static Object Load(string path, Type systemTypeInstance)
    {
        var fileName = GetFileName(path);
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }
        var ab = LoadAssetBundle(path);
        if (ab != null)
        {
            var obj = ab.LoadAsset(fileName, systemTypeInstance);
            if (obj != null)
            {
                return obj;
            }
        }
        return Resources.Load(path, systemTypeInstance);
    }

    /// <summary>
    /// Coroutine that invokes onComplated once, with the asset or null, after yielding each frame
    /// while a request is pending. An empty bundle result is retried through Resources, while a
    /// Resources result is passed on as it is.
    /// </summary>
    public static IEnumerator LoadAsync(string path, Type systemTypeInstance, Action<Object> onComplated)
    {

        var fileName = GetFileName(path);
        if (string.IsNullOrEmpty(fileName))
        {
            onComplated(null);
            yield break;
        }
        AssetBundle ab = LoadAssetBundle(path);
        AsyncOperation async = null;
        if (ab != null)
        {
            async= ab.LoadAssetAsync(fileName, systemTypeInstance);
        }
        else
        {
            async = Resources.LoadAsync(path, systemTypeInstance);
        }

        while (!async.isDone)
        {
            yield return false;
        }

        Object obj = null;
        if (async is AssetBundleRequest)
        {
            obj = ((AssetBundleRequest)async).asset;
            if (obj == null)
            {
                var resReq = Resources.LoadAsync(path, systemTypeInstance);
                while (!resReq.isDone)
                {
                    yield return false;
                }
                obj = resReq.asset;
            }
        }
        else
        {
            obj = ((ResourceRequest)async).asset;
        }

        onComplated(obj);
        yield break;
    }

    /// <summary>
    /// Merges both sources, and on a name clash the bundle copy wins. The bundle prefix for
    /// "Effects" is "assets/resources/effects/", and for "csv/skill" it is
    /// "assets/csv/resources/csv/skill/". The result lists the Resources-only objects first, then
    /// the bundle objects.
    /// </summary>
    public static Object[] LoadAll(string path)
    {
        var fileName = GetFileName(path);
        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }
        var ab = LoadAssetBundle(path);
        if (ab != null)
        {
            var dir = path.Replace("\\", "/").TrimEnd('/').ToLower();
            var prefix = (dir == "csv" || dir.StartsWith("csv/") ? "assets/csv/resources/" : "assets/resources/") + dir + "/";
            var objs = ab.GetAllAssetNames().Where(n => n.StartsWith(prefix)).Select(n => ab.LoadAsset(n)).Where(o => o != null).ToArray();
            var Oldobjs = Resources.LoadAll(path);
            //去掉Resource中与AssetBundle重复的对象
            var notObjs = new List<Object>();
            for (int i = 0; i < Oldobjs.Length; i++)
            {
                if (objs.Any(c => c.name == Oldobjs[i].name))
                {
                    continue;
                }
                notObjs.Add(Oldobjs[i]);
            }
            for (int i = 0; i < objs.Length; ++i)
            {
                notObjs.Add(objs[i]);
            }
            return notObjs.ToArray();
        }
        return Resources.LoadAll(path);
    }

    /// <summary>
    /// 创建角色机器人
    /// </summary>
    /// <param name="charName"></param>
    /// <returns></returns>
    public static GameObject CreateChar(string charName)
    {
        // Loads from the shared "char" bundle; a missing bundle file or asset gives null,
        // otherwise a new instance is returned.
        var path = Utility.GetStramingAssetsPath() + LConfig.Version + "/char";
        var ab = LoadAssetBundleByPath(path);
        if (ab == null)
        {
            return null;
        }
        var obj = ab.LoadAsset(charName);
        if (obj == null)
        {
            return null;
        }

        return (GameObject)Object.Instantiate(obj);

    }

    /// <summary>
    /// 创建地图(策划)
    /// </summary>
    /// <param name="gateName">地图名称</param>
    /// <returns></returns>
    public static GameObject CreateGateDesignUpdate(string gateName)
    {
        // The bundle file name is lower-cased but the asset name keeps its case: "Gate01" opens
        // file "gate01_design" and loads "Gate01_Design".
        var assetName = gateName + "_Design";

        var path = Utility.GetStramingAssetsPath() + LConfig.Version + "/" + assetName.ToLower();

        var ab = LoadAssetBundleByPath(path);
        if (ab == null)
        {
            return null;
        }
        var obj = ab.LoadAsset(assetName);
        if (obj == null)
        {
            return null;
        }

        return (GameObject)Object.Instantiate(obj);
    }

    /// <summary>
    /// 创建地图(美术)
    /// </summary>
    /// <param name="gateName">名称</param>
    /// <returns></returns>
    public static GameObject CreateGateSceneUpdate(string gateName)
    {
        // Same scheme as the design map, with the "_Scene" suffix: "Gate01" opens "gate01_scene"
        // and loads "Gate01_Scene".
        var assetName = gateName + "_Scene";

        var path = Utility.GetStramingAssetsPath() + LConfig.Version + "/" + assetName.ToLower();

        var ab = LoadAssetBundleByPath(path);
        if (ab == null)
        {
            return null;
        }
        var obj = ab.LoadAsset(assetName);
        if (obj == null)
        {
            return null;
        }

        return (GameObject)Object.Instantiate(obj);
    }

    /// <summary>
    /// 读取AssetBundle中的资源
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static AssetBundle LoadAssetBundle(string path)
    {
        #region 加载AssetBundle
        // The prefix checks are case-sensitive and tried in order, and anything unmatched goes to
        // the "other" bundle.
        var package = string.Empty;
        //声音
        if (path.StartsWith("SoundClips"))
        {
            package = "sound";
        }
        //特效
        else if (path.StartsWith("Prefabs/Effects"))
        {
            package = "effects";
        }
        //子弹
        else if (path.StartsWith("Prefabs/Missiles"))
        {
            package = "missiles";
        }
        //攻击区域
        else if (path.StartsWith("Prefabs/SkillArea"))
        {
            package = "skillarea";
        }
        //策划数据
        else if (path.StartsWith("csv"))
        {
            package = "csv";
        }
        //其它可打包文件
        else
        {
            package = "other";
        }

        var assetBundlePath = Utility.GetStramingAssetsPath() + LConfig.Version + "/" + package;

        return LoadAssetBundleByPath(assetBundlePath);

        #endregion
    }

    private static AssetBundle LoadAssetBundleByPath(string assetBundlePath)
    {
        // The file check runs on every call, before the cache, so a deleted bundle file yields
        // null even if it was cached.
        if (!File.Exists(assetBundlePath))
        {
            return null;
        }

        if (!AssetBundleDic.ContainsKey(assetBundlePath))
        {
            AssetBundleDic.Add(assetBundlePath, AssetBundle.LoadFromFile(assetBundlePath));
        }

        return AssetBundleDic[assetBundlePath];
    }

    /// <summary>
    /// 获取相对文件名
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static string GetFileName(string path)
    {
        // Example: "csv/skill" becomes "Assets/Csv/Resources/csv/skill.csv", a full asset path,
        // while "Prefabs/Effects/Fire" becomes just "Fire".
        var newPath = path.Replace("\\", "/");
        if (newPath.StartsWith("csv/"))
        {
            newPath = "Assets/Csv/Resources/" + newPath + ".csv";
        }
        else
        {
            newPath = Path.GetFileName("Assets/Resources/" + newPath);
        }

        return newPath;
    }

    public static void UnLoadAllAssetBundle()
    {

        // Unload(false) frees each bundle's data but keeps objects already loaded from it;
        // clearing the cache makes the next load reopen the files.
        foreach (var item in AssetBundleDic.Values)
        {
            //卸载AssetBundle时不卸载已经加载的对象，因为外做有引用，此处不需要卸载
            item.Unload(false);

        }

        AssetBundleDic.Clear();
    }
}
