/*
 * Keeps one static object pool of skill-area objects built from the prefabs loaded under
 * "Prefabs/SkillArea". LoadToPool or ReloadToPools must run first: they create the pool object,
 * gather one template per prefab and register each template as a prefab pool with preloading and
 * an instance cap. Create then spawns an instance by prefab name and copies the template's local
 * transform onto it. Destroy and DestroyAll strip the AreaDetectionCtr from instances and hand
 * them back. CreateAllSourceManager can build the templates ahead of time with their scripts
 * switched off, for LoadToPool to switch back on and pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

namespace Assets.Scripts
{
    public class SkillAreaPoolManager
    {
        public static SpawnPool SpawnPool;
        public static GameObject PoolManagerObject;
        public static string PoolManagerName;
        /// <summary>
        /// Preload count per prefab; CreatePrefabPool also caps each pool at ten times this, 70
        /// with the value set in the static constructor.
        /// </summary>
        public static int Num;
        /// <summary>
        /// Set by LoadToPool after its first full run so later calls return at once; ReloadToPools
        /// neither reads nor resets it.
        /// </summary>
        public static bool IsLoadComplated;

        static SkillAreaPoolManager()
        {
            PoolManagerName = "SkillAreaManager";
            Num = 7;
        }

        /// <summary>
        /// 载入所有技能范围
        /// </summary>
        public static GameObject CreateAllSourceManager()
        {
            GameObject skillAreaManager = new GameObject();
            skillAreaManager.name = "SkillAreaManager";
            UnityEngine.Object[] skillAreas = RENNETIXResource.LoadAll("Prefabs/SkillArea");
            for (int i = 0; i < skillAreas.Length; i++)
            {
                var skillArea = UnityEngine.Object.Instantiate(skillAreas[i]) as GameObject;
                skillArea.name = skillAreas[i].name;
                skillArea.transform.parent = skillAreaManager.transform;

                // Passing true also reaches inactive children, so every script on the copy stays
                // off while it waits under the holder object; ListAllSource turns them back on.
                MonoBehaviour[] monos = skillArea.GetComponentsInChildren<MonoBehaviour>(true);
                foreach (MonoBehaviour mono in monos)
                {
                    if (mono != null)
                    {
                        mono.enabled = false;
                    }
                }
            }

            return skillAreaManager;
        }

        /// <summary>
        /// 枚举所有技能范围
        /// </summary>
        public static List<GameObject> ListAllSource(Transform sourceManager)
        {
            List<GameObject> skillAreas = new List<GameObject>();
            if (sourceManager == null)
            {
                UnityEngine.Object[] skillAreaObjects = RENNETIXResource.LoadAll("Prefabs/SkillArea");
                for (int i = 0; i < skillAreaObjects.Length; i++)
                {
                    GameObject skillArea = UnityEngine.Object.Instantiate(skillAreaObjects[i]) as GameObject;
                    skillArea.name = skillAreaObjects[i].name;
                    skillAreas.Add(skillArea);
                }
            }
            else
            {
                for (int i = 0; i < sourceManager.childCount; ++i)
                {
                    var skillArea = sourceManager.GetChild(i);
                    MonoBehaviour[] monos = skillArea.GetComponentsInChildren<MonoBehaviour>(true);
                    foreach (MonoBehaviour mono in monos)
                    {
                        if (mono != null)
                        {
                            mono.enabled = true;
                        }
                    }
                    skillAreas.Add(skillArea.gameObject);
                }
            }
            return skillAreas;
        }

        private static void InitPool()
        {
            if (PoolManagerObject != null)
            {
                return;
            }

            PoolManagerObject = new GameObject(PoolManagerName);
            SpawnPool = PoolManagerObject.AddComponent<SpawnPool>();
            SpawnPool.poolName = PoolManagerName;
            SpawnPool.dontDestroyOnLoad = true;
        }

        private static void CreatePrefabPool(SpawnPool spawnPool, Transform prefab, int num)
        {
            // Pools are keyed by prefab name, so a second template whose name is already pooled is
            // skipped and stays where it was.
            if (spawnPool._perPrefabPoolOptions.Any(c => c.prefab.name == prefab.name))
            {
                return;
            }
            
            // worldPositionStays false keeps the template's local position, rotation and scale,
            // which Create copies onto every spawned instance.
            prefab.SetParent(PoolManagerObject.transform, false);
            PrefabPool option = new PrefabPool(prefab);
            // Preloads num instances using frame-based timing, caps the pool at num * 10 (70 by
            // default) with limitFIFO on, and leaves culling of despawned instances off.
            option.preloadTime = false;
            option.preloadFrames = 2;
            option.preloadDelay = 1;
            option.preloadAmount = num;
            option.limitInstances = true;
            option.limitFIFO = true;
            option.limitAmount = num * 10;
            option.cullDespawned = false;
            option.cullAbove = 0;
            option.cullDelay = 5;
            option.cullMaxPerPass = num;

            spawnPool._perPrefabPoolOptions.Add(option);
            spawnPool.CreatePrefabPool(option);
            // The template is left inactive once its pool exists; Create activates any instance
            // that comes out inactive.
            prefab.gameObject.SetActive(false);
        }

        public static GameObject Create(string name)
        {
            try
            {
                // Any failure, such as an unknown name or a pool not yet loaded (SpawnPool still
                // null), is caught below and returns null, so callers must check the result.
                var skillArea = SpawnPool.Spawn(name);
                if (!skillArea.gameObject.activeSelf)
                {
                    skillArea.gameObject.SetActive(true);
                }
                // The template's local values are reapplied so each spawn starts with the prefab's
                // own offset, rotation and scale, whatever its last use left behind.
                PrefabPool prefabPool = SpawnPool.prefabPools[name];
                skillArea.transform.localPosition = prefabPool.prefab.localPosition;
                skillArea.transform.localEulerAngles = prefabPool.prefab.localEulerAngles;
                skillArea.transform.localScale = prefabPool.prefab.localScale;
                return skillArea.gameObject;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("创建技能范围" + name + "失败！" + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// 关闭游戏时所有技能所创造的使用池管理的Object的Item要还回池
        /// </summary>
        public static void DestroyAll()
        {
            if (SpawnPool == null)
            {
                return;
            }
            // Copied to a list first because despawning changes the pool's set of spawned items
            // while it is being walked.
            var skillAreas = new List<Transform>(SpawnPool);
            foreach (var skillArea in skillAreas)
            {
                if (skillArea == null)
                {
                    continue;
                }
                skillArea.SetParent(PoolManagerObject.transform, false);
                var skillAreaCtr = skillArea.GetComponent<AreaDetectionCtr>();
                UnityEngine.Object.Destroy(skillAreaCtr);
                SpawnPool.Despawn(skillArea);
            }
        }

        public static void Destroy(Transform skillArea)
        {
            if (SpawnPool == null)
            {
                return;
            }

            // skillArea must be non-null: only the reparenting and component removal are guarded,
            // and the despawn below runs even if they throw.
            skillArea.gameObject.layer = 9;
            try
            {
                skillArea.SetParent(PoolManagerObject.transform, false);
                var skillAreaCtr = skillArea.GetComponent<AreaDetectionCtr>();
                UnityEngine.Object.Destroy(skillAreaCtr);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
            
            SpawnPool.Despawn(skillArea);
        }

        /// <summary>
        /// 载入所有角色的技能到池，为了保持游戏运行的流畅性，减少使用时的动态加载问题
        /// </summary>
        public static void LoadToPool(Transform skillAreaManager)
        {
            if (IsLoadComplated)
            {
                return;
            }

            InitPool();
            // The list is complete before CreatePrefabPool reparents anything, so moving children
            // out of the holder cannot disturb the walk over them.
            List<GameObject> skillAreas = ListAllSource(skillAreaManager);
            for (int i = 0; i < skillAreas.Count; i++)
            {
                GameObject skillArea = skillAreas[i];
                CreatePrefabPool(SpawnPool, skillArea.transform, Num);
            }
            IsLoadComplated = true;
        }

        /// <summary>
        /// 重新载入
        /// </summary>
        public static void ReloadToPools()
        {
            if (PoolManagerObject != null)
            {
                // DestroyImmediate removes the old pool object at once, together with its
                // SpawnPool and every child under it, so InitPool below can build a new one in the
                // same frame.
                UnityEngine.Object.DestroyImmediate(PoolManagerObject);
            }
            PoolManagerObject = null;
            InitPool();
            List<GameObject> skillAreas = ListAllSource(null);
            for (int i = 0; i < skillAreas.Count; i++)
            {
                GameObject skillArea = skillAreas[i];
                CreatePrefabPool(SpawnPool, skillArea.transform, Num);
            }
        }
    }
}
