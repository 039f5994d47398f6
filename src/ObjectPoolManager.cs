using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of UI objects (damage numbers, prop rows, catalogue rows), each named after its prefab.
/// SpawnObject hands out an inactive pooled copy, or a new one when the pool is used up, and
/// DespawnObject turns it off and gives it back. The pools live for the whole run under one
/// object kept across scene loads.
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

    private GameObject m_Root;

    private Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// Where each pool keeps its inactive copies.
    /// </summary>
    private Dictionary<string, Transform> m_Holders = new Dictionary<string, Transform>();

    private Dictionary<string, List<GameObject>> m_FreeObjects = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Pool name of every copy handed out and not yet given back.
    /// </summary>
    private Dictionary<GameObject, string> m_SpawnedObjects = new Dictionary<GameObject, string>();

    /// <summary>
    /// Creates a pool named after the prefab with size inactive copies under parent, or under
    /// the manager's own object when parent is null. A prefab that did not load gives no pool,
    /// and a second pool of the same name is ignored.
    /// </summary>
    public void AddPool(int size, Object prefab, Transform parent)
    {
        GameObject prefabObj = prefab as GameObject;
        if (prefabObj == null || m_Prefabs.ContainsKey(prefabObj.name))
        {
            return;
        }
        string poolName = prefabObj.name;
        m_Prefabs.Add(poolName, prefabObj);
        m_Holders.Add(poolName, parent != null ? parent : GetRoot().transform);
        m_FreeObjects.Add(poolName, new List<GameObject>());
        for (int i = 0; i < size; i++)
        {
            GameObject obj = CreateObject(poolName);
            obj.SetActive(false);
            m_FreeObjects[poolName].Add(obj);
        }
    }

    /// <summary>
    /// Takes a copy from the pool named poolName, puts it under parent and turns it on. Returns
    /// null when there is no such pool.
    /// </summary>
    public GameObject SpawnObject(string poolName, Transform parent)
    {
        if (!m_Prefabs.ContainsKey(poolName))
        {
            Debug.Log("ObjectPoolManager has no pool: " + poolName);
            return null;
        }
        List<GameObject> free = m_FreeObjects[poolName];
        // Copies destroyed along with a scene they were left in compare equal to null and are
        // dropped.
        free.RemoveAll(c => c == null);
        GameObject obj;
        if (free.Count > 0)
        {
            obj = free[0];
            free.RemoveAt(0);
        }
        else
        {
            obj = CreateObject(poolName);
        }
        obj.transform.parent = parent;
        obj.SetActive(true);
        m_SpawnedObjects[obj] = poolName;
        return obj;
    }

    /// <summary>
    /// Turns a spawned copy off and gives it back to its pool. An object that did not come from
    /// a pool is destroyed.
    /// </summary>
    public void DespawnObject(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        string poolName;
        if (!m_SpawnedObjects.TryGetValue(obj, out poolName))
        {
            Object.Destroy(obj);
            return;
        }
        m_SpawnedObjects.Remove(obj);
        obj.SetActive(false);
        Transform holder = m_Holders[poolName];
        if (holder == null)
        {
            holder = GetRoot().transform;
            m_Holders[poolName] = holder;
        }
        obj.transform.parent = holder;
        m_FreeObjects[poolName].Add(obj);
    }

    private GameObject CreateObject(string poolName)
    {
        Transform holder = m_Holders[poolName];
        if (holder == null)
        {
            holder = GetRoot().transform;
            m_Holders[poolName] = holder;
        }
        GameObject obj = Object.Instantiate(m_Prefabs[poolName]) as GameObject;
        obj.name = poolName;
        obj.transform.parent = holder;
        return obj;
    }

    private GameObject GetRoot()
    {
        if (m_Root == null)
        {
            m_Root = new GameObject("ObjectPoolManager");
            Object.DontDestroyOnLoad(m_Root);
        }
        return m_Root;
    }
}
