// Stand-in for Unity's UnityEngine.Resources: text assets read from files under any Resources/ folder below Application.dataPath; art comes back as a blank placeholder; a prefab is the one the host registered for the path (UnityHost.RegisterPrefab), else null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_Extensions = { "", ".csv", ".txt", ".json", ".bytes", ".xml" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>The prefab the host registered for path (for Object/GameObject requests; for a component type,
        /// that component of it); a TextAsset when a file exists (for Object/TextAsset requests); a blank placeholder
        /// of the requested art type; null for an unregistered prefab or a missing text.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == null) systemTypeInstance = typeof(Object);
            string name = Path.GetFileName(path.Replace('\\', '/'));
            bool component = typeof(Component).IsAssignableFrom(systemTypeInstance);
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || component)
            {
                GameObject prefab = UnityHost.LoadPrefab(path);
                if (prefab != null)
                {
                    return component ? prefab.m_Components.Find(c => systemTypeInstance.IsInstanceOfType(c)) : (Object)prefab;
                }
            }
            if (systemTypeInstance == typeof(Object) || typeof(TextAsset).IsAssignableFrom(systemTypeInstance))
            {
                string file = FindFile(path);
                if (file != null)
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = name;
                    return asset;
                }
                return null;
            }
            if (typeof(GameObject).IsAssignableFrom(systemTypeInstance) || typeof(Component).IsAssignableFrom(systemTypeInstance)
                || systemTypeInstance.IsAbstract)
            {
                return null;
            }
            return UnityHost.CreatePlaceholder(systemTypeInstance, name);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        /// <summary>Every text asset in the Resources folder(s) at path (or the one file it names).</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            if (systemTypeInstance != typeof(Object) && !typeof(TextAsset).IsAssignableFrom(systemTypeInstance)) return result.ToArray();
            string rel = path.Replace('\\', '/').Trim('/');
            foreach (string root in ResourceRoots())
            {
                string dir = Path.Combine(root, rel);
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                        TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                        asset.name = Path.GetFileNameWithoutExtension(file);
                        result.Add(asset);
                    }
                }
            }
            if (result.Count == 0)
            {
                Object single = Load(path, systemTypeInstance);
                if (single != null) result.Add(single);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest { m_Asset = Load(path, type), isDone = true };
        }

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        static string s_RootsFor;
        static List<string> s_Roots = new List<string>();

        /// <summary>The Resources folders below Application.dataPath (found once per dataPath).</summary>
        static List<string> ResourceRoots()
        {
            string dataPath = Application.dataPath;
            if (dataPath != s_RootsFor)
            {
                s_RootsFor = dataPath;
                s_Roots = new List<string>();
                if (!string.IsNullOrEmpty(dataPath) && Directory.Exists(dataPath))
                {
                    s_Roots.AddRange(Directory.EnumerateDirectories(dataPath, "Resources", SearchOption.AllDirectories));
                    s_Roots.Sort(StringComparer.Ordinal);
                }
            }
            return s_Roots;
        }

        static string FindFile(string path)
        {
            string rel = path.Replace('\\', '/').Trim('/');
            foreach (string root in ResourceRoots())
            {
                foreach (string ext in s_Extensions)
                {
                    string file = Path.Combine(root, rel + ext);
                    if (ext.Length > 0 || Path.HasExtension(rel))
                    {
                        if (File.Exists(file)) return file;
                    }
                }
            }
            return null;
        }
    }
}
