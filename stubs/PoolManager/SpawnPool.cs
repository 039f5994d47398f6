// Stand-in for PoolManager's PathologicalGames.SpawnPool, PrefabPool and PrefabsDict: pools that instantiate or reuse instances of their prefabs and deactivate them on despawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>A pool of prefabs, keyed by prefab name; enumerates its spawned instances.</summary>
    public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        public PrefabsDict prefabs = new PrefabsDict();

        readonly Dictionary<string, PrefabPool> _prefabPools = new Dictionary<string, PrefabPool>();

        bool _dontDestroyOnLoad;

        /// <summary>Set true, the pool's GameObject (with its instances) survives scene loads.</summary>
        public bool dontDestroyOnLoad
        {
            get { return _dontDestroyOnLoad; }
            set
            {
                _dontDestroyOnLoad = value;
                if (value)
                {
                    DontDestroyOnLoad(gameObject);
                }
            }
        }

        public Dictionary<string, PrefabPool> prefabPools
        {
            get { return _prefabPools; }
        }

        /// <summary>Registers the prefab under its name and preloads preloadAmount inactive instances.</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            string prefabName = prefabPool.prefab.name;
            if (_prefabPools.ContainsKey(prefabName))
            {
                return;
            }
            prefabPool.spawnPool = this;
            _prefabPools[prefabName] = prefabPool;
            prefabs[prefabName] = prefabPool.prefab;
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform inst = prefabPool.Instantiate();
                inst.gameObject.SetActive(false);
                prefabPool.despawned.Add(inst);
            }
        }

        /// <summary>Reuses a despawned instance or makes a new one, activates it and answers its Transform;
        /// null for an unknown name, or when the instance limit is reached and limitFIFO is off.</summary>
        public Transform Spawn(string prefabName)
        {
            PrefabPool pool;
            if (!_prefabPools.TryGetValue(prefabName, out pool))
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab pool named " + prefabName);
                return null;
            }
            pool.despawned.RemoveAll(t => t == null);
            pool.spawned.RemoveAll(t => t == null);
            Transform inst;
            if (pool.despawned.Count > 0)
            {
                inst = pool.despawned[0];
                pool.despawned.RemoveAt(0);
            }
            else if (pool.limitInstances && pool.spawned.Count >= pool.limitAmount)
            {
                if (!pool.limitFIFO || pool.spawned.Count == 0)
                {
                    return null;
                }
                inst = pool.spawned[0];
                pool.spawned.RemoveAt(0);
            }
            else
            {
                inst = pool.Instantiate();
            }
            pool.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// <summary>Deactivates a spawned instance and keeps it for reuse.</summary>
        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pool in _prefabPools.Values)
            {
                if (pool.spawned.Remove(instance))
                {
                    pool.despawned.Add(instance);
                    instance.gameObject.SetActive(false);
                    return;
                }
            }
            Debug.LogWarning("SpawnPool " + poolName + ": Despawn of an instance this pool did not spawn");
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (PrefabPool pool in _prefabPools.Values)
            {
                if (pool.spawned.Contains(instance))
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator<Transform> GetEnumerator()
        {
            var all = new List<Transform>();
            foreach (PrefabPool pool in _prefabPools.Values)
            {
                all.AddRange(pool.spawned);
            }
            return all.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>One prefab's settings and its spawned and despawned instances (named as the prefab, kept under the pool).</summary>
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount;
        public bool preloadTime;
        public int preloadFrames;
        public float preloadDelay;
        public bool limitInstances;
        public int limitAmount;
        public bool limitFIFO;
        public bool cullDespawned;
        public int cullAbove;
        public int cullDelay;
        public int cullMaxPerPass;

        internal SpawnPool spawnPool;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal Transform Instantiate()
        {
            GameObject inst = Object.Instantiate(prefab.gameObject) as GameObject;
            inst.name = prefab.name;
            inst.transform.parent = spawnPool.transform;
            return inst.transform;
        }
    }

    /// <summary>The pool's prefabs by name.</summary>
    public class PrefabsDict : Dictionary<string, Transform>
    {
    }
}
