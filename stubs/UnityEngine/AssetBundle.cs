// Stand-in for Unity's AssetBundle and AssetBundleRequest: no bundle format is read, so a bundle loaded from a file is empty and holds no asset.
using System;

namespace UnityEngine
{
    /// <summary>An empty bundle: every load finds nothing.</summary>
    public class AssetBundle : Object
    {
        /// <summary>An empty bundle named after the file, or null when the file is missing.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = System.IO.Path.GetFileName(path);
            return bundle;
        }

        public Object LoadAsset(string name)
        {
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public Object LoadAsset(string name, Type type)
        {
            return null;
        }

        /// <summary>A request that is already done, with no asset.</summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest { isDone = true };
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    /// <summary>An asynchronous bundle load; the stand-in's are done at once.</summary>
    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
