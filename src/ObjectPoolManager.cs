using PathologicalGames;
using UnityEngine;

/// <summary>
/// Pools of UI objects (damage numbers, prop rows, catalogue rows), each named after its prefab,
/// kept in one SpawnPool that lives for the whole run. SpawnObject hands out an inactive pooled
/// copy, or a new one when the pool is used up, and DespawnObject turns it off and gives it back.
/// </summary>
public class ObjectPoolManager
{
    private static ObjectPoolManager _Instance;

    public static ObjectPoolManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ObjectPoolManager();
            }
            return _Instance;
        }
    }

    private SpawnPool m_Pool;

    /// <summary>
    /// Creates a pool named after the prefab with size inactive copies. The copies wait under the
    /// pool's own object (every caller passes a null parent). A prefab that did not load gives no
    /// pool, and a second pool of the same name is ignored.
    /// </summary>
    public void AddPool(int size, Object prefab, Transform parent)
    {
        GameObject prefabObj = prefab as GameObject;
        if (prefabObj == null)
        {
            return;
        }
        PrefabPool prefabPool = new PrefabPool(prefabObj.transform);
        prefabPool.preloadAmount = size;
        GetPool().CreatePrefabPool(prefabPool);
    }

    /// <summary>
    /// Takes a copy from the pool named poolName, puts it under parent and turns it on. Returns
    /// null when there is no such pool.
    /// </summary>
    public GameObject SpawnObject(string poolName, Transform parent)
    {
        if (!GetPool().prefabPools.ContainsKey(poolName))
        {
            return null;
        }
        Transform obj = GetPool().Spawn(poolName);
        obj.parent = parent;
        return obj.gameObject;
    }

    /// <summary>
    /// Turns a spawned copy off and gives it back to its pool, out of the list it was shown in.
    /// An object that did not come from a pool is destroyed.
    /// </summary>
    public void DespawnObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        if (!GetPool().IsSpawned(obj.transform))
        {
            Object.Destroy(obj);
            return;
        }
        GetPool().Despawn(obj.transform);
        obj.transform.parent = GetPool().transform;
    }

    private SpawnPool GetPool()
    {
        if (m_Pool == null)
        {
            GameObject poolObject = new GameObject("ObjectPoolManager");
            m_Pool = poolObject.AddComponent<SpawnPool>();
            m_Pool.poolName = "ObjectPoolManager";
            m_Pool.dontDestroyOnLoad = true;
        }
        return m_Pool;
    }
}
