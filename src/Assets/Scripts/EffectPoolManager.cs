/*
 * Keeps two PathologicalGames spawn pools of effect prefabs, a shared one and one rebuilt per
 * gate, and hands out effect instances from them, loading a fresh copy when neither pool holds the
 * name. A pool is built in two steps. First, CreateShareEffectSource or CreateGateEffectSource
 * starts coroutines on a caller's MonoBehaviour that load the resources and place disabled copies
 * under an "EffectManager" object, reporting 0–50 while loading and 50–100 while instantiating.
 * Then CreateSharePool or CreateGatePool re-enables those copies, registers each one as a prefab
 * pool and destroys the holder. All state sits in static fields shared by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts
{
    public class EffectPoolManager
    {
        /// <summary>
        /// Name and host object of the shared pool; InitSharePool creates the host once, and later
        /// calls reuse its SpawnPool.
        /// </summary>
        public static string SharePoolManagerName = "ShareEffectCacheManager";
        public static SpawnPool ShareSpawnPool;
        public static GameObject SharePoolManagerObject;

        /// <summary>
        /// Name and host object of the gate pool; CreateGatePool destroys the host and builds a new
        /// one each time it runs.
        /// </summary>
        public static string GatePoolManagerName = "GateEffectCacheManager";
        public static SpawnPool GateSpawnPool;
        public static GameObject GatePoolManagerObject;

        /// <summary>
        /// Preload count per prefab; CreatePrefabPool also derives the instance cap (Num * 10, so
        /// 20) and the cull pass size from it.
        /// </summary>
        public static int Num = 2;
        /// <summary>
        /// Gate whose pool CreateGatePool built last; NeedCreateAndLoadEffect compares against it.
        /// Starts at 0.
        /// </summary>
        private static int GateID;

        /// <summary>
        /// Looks in the gate pool first and the shared pool second, so a name held by both spawns
        /// from the gate pool. If neither pool has the name, or spawning throws, it falls back to
        /// CreateObj, which loads and instantiates an unpooled copy.
        /// </summary>
        public static GameObject CreateEffect(string name, bool isPlayerEffect = false)
        {
            if ((GateSpawnPool != null && GateSpawnPool.prefabPools.ContainsKey(name)) ||
                (ShareSpawnPool != null && ShareSpawnPool.prefabPools.ContainsKey(name)))
            {
                SpawnPool sp = null;
                if (GateSpawnPool != null && GateSpawnPool.prefabPools.ContainsKey(name))
                {
                    sp = GateSpawnPool;
                }
                else if (ShareSpawnPool != null && ShareSpawnPool.prefabPools.ContainsKey(name))
                {
                    sp = ShareSpawnPool;
                }
                if (sp == null)
                {
                    return null;
                }
                try
                {
                    var item = sp.Spawn(name);
                    var prefabInfo = sp.prefabPools[name];
                    // A reused instance keeps whatever transform it had last, so the prefab's
                    // local position, rotation and scale are copied back before it is activated.
                    item.transform.localPosition = prefabInfo.prefab.localPosition;
                    item.transform.localEulerAngles = prefabInfo.prefab.localEulerAngles;
                    item.transform.localScale = prefabInfo.prefab.localScale;
                    item.gameObject.SetActive(true);
                    Utility.EffectBegin(item.gameObject, isPlayerEffect);
                    return item.gameObject;
                }
                catch (Exception ex)
                {
                    Debug.Log("创建特效" + name + "失败！" + ex.StackTrace);
                    return CreateObj(name, isPlayerEffect);
                }
            }
            return CreateObj(name, isPlayerEffect);
        }

        /// <summary>
        /// Loads from "Prefabs/Effects/" plus the name and clones it; the clone is renamed to the
        /// prefab name, dropping the "(Clone)" suffix that Instantiate adds. Returns null if
        /// instantiating or the cast fails, including when the load gave null.
        /// </summary>
        private static GameObject CreateObj(string name, bool isPlayerEffect)
        {
            var prefab = RENNETIXResource.Load("Prefabs/Effects/" + name);
            try
            {
                var item = Object.Instantiate(prefab) as GameObject;
                item.name = prefab.name;
                Utility.EffectBegin(item, isPlayerEffect);
                return item;
            }
            catch
            {
                Debug.Log("create effect error:" + name);
                return null;
            }
        }

        /// <summary>
        /// Returns an effect to the pool that spawned it, checking the gate pool first, after
        /// parenting it back under that pool's host and resetting position, rotation and scale. For
        /// an object neither pool spawned, it changes nothing and returns false.
        /// </summary>
        public static bool DestroyEffect(Transform effectTransform)
        {
            if (GateSpawnPool != null && GateSpawnPool.IsSpawned(effectTransform))
            {
                effectTransform.parent = GatePoolManagerObject.transform;
                effectTransform.position = Vector3.zero;
                effectTransform.localEulerAngles = Vector3.zero;
                effectTransform.localScale = new Vector3(1f, 1f, 1f);
                GateSpawnPool.Despawn(effectTransform);
                return true;
            }
            if (ShareSpawnPool != null && ShareSpawnPool.IsSpawned(effectTransform))
            {
                effectTransform.parent = SharePoolManagerObject.transform;
                effectTransform.position = Vector3.zero;
                effectTransform.localEulerAngles = Vector3.zero;
                effectTransform.localScale = new Vector3(1f, 1f, 1f);
                ShareSpawnPool.Despawn(effectTransform);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 销毁所有特效
        /// </summary>
        public static void DestroyAllEffect()
        {
            if (ShareSpawnPool != null)
            {
                // Loops over a copy, so the loop stays valid if DestoryThisEff changes the pool's
                // contents; only instances with an EffectCtr are handled.
                var tmpList = new List<Transform>(ShareSpawnPool);
                foreach (var tmpEffect in tmpList)
                {
                    // An entry can compare equal to null under Unity's overloaded check once its
                    // object has been destroyed.
                    if (tmpEffect == null)
                    {
                        continue;
                    }
                    if (tmpEffect.GetComponent<EffectCtr>() != null)
                        tmpEffect.GetComponent<EffectCtr>().DestoryThisEff();
                }
            }
            if (GateSpawnPool != null)
            {
                var tmpList = new List<Transform>(GateSpawnPool);
                foreach (var tmpEffect in tmpList)
                {
                    if (tmpEffect == null)
                    {
                        continue;
                    }
                    if (tmpEffect.GetComponent<EffectCtr>() != null)
                        tmpEffect.GetComponent<EffectCtr>().DestoryThisEff();
                }
            }
        }

        /// <summary>
        /// 创建共享的特效池资源
        /// </summary>
        /// <param name="scene"></param>
        /// <param name="onProgress">加载通知事件</param>
        public static GameObject CreateShareEffectSource(MonoBehaviour scene, Action<int> onProgress)
        {
            // Keeps entries of type "Effect" whose path contains "Lachesis" or "Hit_", or whose
            // last path segment equals some status's Effects value; for example
            // "Prefabs/Effects/Burn" is kept if a status has Effects == "Burn". Loading runs in
            // coroutines, so the returned holder is still empty when this method returns.
            var effectManager = CreateEffectManager();
            var allStatus = LBase.ListAll<ECharStatusModel>();
            var effectList =
                DBase.ListAllFromFile<EPreloadEffect>().Where(
                    c =>
                    c.Type == "Effect" && (c.Name.Contains("Lachesis") ||
                                           c.Name.Contains("Hit_") ||
                                           allStatus.Any(
                                               s => s.Effects == c.Name.Split(new char[] { '/' }).LastOrDefault())))
                    .Select(b => b.Name).ToList();
            // These are added with no duplicate check; CreatePrefabPool later skips a second copy
            // that has the same prefab name.
            effectList.Add("Prefabs/Effects/NPCS_1");
            effectList.Add("Prefabs/Effects/YDKW_1");
            effectList.Add("Prefabs/Effects/upgrade");
            CreateEffectSource(scene, effectManager, effectList, onProgress);
            return effectManager;
        }

        /// <summary>
        /// 根据关卡特效是否需要重新生成
        /// </summary>
        /// <returns>
        /// </returns>
        /// <param name="gateid">Gateid.</param>
        public static bool NeedCreateAndLoadEffect(int gateid)
        {
            // Gate 3 never needs a reload; any other gate needs one unless it is the gate last
            // passed to CreateGatePool.
            if (gateid == 3)
            {
                return false;
            }
            if (GateID == gateid)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建关卡的特效资源
        /// </summary>
        /// <param name="scene"></param>
        /// <param name="gateid"></param>
        /// <param name="onProgress">加载通知</param>
        public static GameObject CreateGateEffectSource(MonoBehaviour scene, int gateid, Action<int> onProgress)
        {
            var effectManager = CreateEffectManager();
            // EffectList is a '|'-separated list of names relative to the effects folder, e.g.
            // "A|B" becomes "Prefabs/Effects/A" and "Prefabs/Effects/B".
            var tmpList = LBase.Get<EGate>(gateid).EffectList.Split(new char[] { '|' }).ToList();
            var newNameList = new List<string>();
            tmpList.ForEach(c =>
            {
                newNameList.Add("Prefabs/Effects/" + c);
            });
            CreateEffectSource(scene, effectManager, newNameList, onProgress);
            return effectManager;
        }

        /// <summary>
        /// 创建特效源
        /// </summary>
        /// <returns></returns>
        private static GameObject CreateEffectManager()
        {
            // Reuses any active scene object named "EffectManager", so shared and gate loads that
            // run at the same time fill the same holder.
            var effectManager = GameObject.Find("EffectManager");
            if (effectManager == null)
            {
                effectManager = new GameObject();
                effectManager.name = "EffectManager";
            }
            return effectManager;
        }

        /// <summary>
        /// Chains two coroutines on the caller's MonoBehaviour. Loading reports values up to 50,
        /// and only the report of exactly 50 starts instantiation. That report comes from the last
        /// item or from an empty list, since (i + 1) * 50 / Count reaches 50 only at i + 1 ==
        /// Count. onProgress must not be null.
        /// </summary>
        private static void CreateEffectSource
            (
            MonoBehaviour scene,
            GameObject effectManager,
            List<string> effectList,
            Action<int> onProgress)
        {
            //开始加载
            scene.StartCoroutine(LoadEffectResource(effectList, (p, effectsResource) =>
            {
                onProgress(p);
                if (p == 50)
                {
                    //开始创建
                    scene.StartCoroutine(InstantiateEffectObject(effectManager, effectsResource, (progress) =>
                    {
                        onProgress(progress);
                    }));
                }
            }));
        }

        /// <summary>用于加载特效资源
        /// 
        /// </summary>
        /// <returns>The effect resource.</returns>
        private static IEnumerator LoadEffectResource(List<string> effectList, Action<int, List<UnityEngine.Object>> onProgress)
        {
            var effectResourceList = new List<UnityEngine.Object>();
            if (effectList.Count == 0)
            {
                onProgress(50, effectResourceList);
                yield break;
            }
            var before = System.DateTime.Now;
            for (var i = 0; i < effectList.Count; i++)
            {
                var effectResource = RENNETIXResource.Load(effectList[i]);
                // Null load results stay in the list so its indices match effectList;
                // InstantiateEffectObject skips them.
                effectResourceList.Add(effectResource);
                // Integer division spreads the progress over 0–50: three items report 16, 33 and
                // 50.
                onProgress((i + 1) * 50 / effectList.Count, effectResourceList);
                if (effectResource != null)
                {
                    Utility.DebugLog("LoadEffectResource_" + effectResource.name + "耗时:" + (System.DateTime.Now - before).TotalMilliseconds);
                }
                before = System.DateTime.Now;
                // The 0.02 s pause puts each load in its own frame.
                yield return new WaitForSeconds(0.02f);
            }
        }

        /// <summary>用于实例化特效资源对象
        /// 
        /// </summary>
        /// <returns>The effect object.</returns>
        private static IEnumerator InstantiateEffectObject(GameObject effectManager, List<UnityEngine.Object> effectResource, Action<int> onProgress)
        {
            if (effectResource.Count == 0)
            {
                onProgress(100);
                yield break;
            }
            var before = System.DateTime.Now;
            for (var i = 0; i < effectResource.Count; i++)
            {
                // The last item always reports 100, even when it is null and skipped, and it
                // reports before its copy is instantiated. Earlier items report 50 plus their
                // share: four items give 62, 75, 87, then 100.
                if (i == effectResource.Count - 1)
                {
                    onProgress(100);
                }
                else
                {
                    onProgress(50 + (i + 1) * 50 / effectResource.Count);
                }
                if (effectResource[i] == null)
                {
                    continue;
                }
                GameObject go = Object.Instantiate(effectResource[i]) as GameObject;
                go.name = effectResource[i].name;
                go.transform.parent = effectManager.transform;
                // Objects with a SlingCtr are destroyed, not staged, and the loop moves on without
                // waiting.
                if (go.GetComponent<SlingCtr>() != null)
                {
                    Object.DestroyObject(go);
                }
                else
                {
                    // Every behaviour is disabled, including those on inactive children, so the
                    // staged copies stay inert until ListAllSource turns them back on.
                    var functions = go.GetComponentsInChildren<MonoBehaviour>(true);
                    for (var j = 0; j < functions.Length; j++)
                    {
                        functions[j].enabled = false;
                    }
                    Utility.DebugLog("InstantiateEffectObject_" + go.name + "  耗时:" + (System.DateTime.Now - before).TotalMilliseconds);
                    before = System.DateTime.Now;
                    yield return new WaitForSeconds(0.04f);
                }
            }
        }

        /// <summary>
        /// Call this only after the load coroutines have filled effectManager. Each child becomes a
        /// prefab pool with Num preloaded instances. Destroying the holder also removes any child
        /// that was skipped as a duplicate name. A second call reuses the existing pool and adds
        /// only names it does not yet hold.
        /// </summary>
        public static void CreateSharePool(Transform effectManager)
        {
            ShareSpawnPool = InitSharePool();
            var allSource = ListAllSource(effectManager);
            for (var i = 0; i < allSource.Count; i++)
            {
                var effect = allSource[i];
                CreatePrefabPool(SharePoolManagerObject, ShareSpawnPool, effect.transform, Num);
            }
            UnityEngine.Object.Destroy(effectManager.gameObject);
        }

        public static void CreateGatePool(int gateid, Transform effectManager)
        {
            GateID = gateid;
            // The reference is cleared after the immediate destroy, so InitGatePool always makes a
            // new host and pool here.
            if (GatePoolManagerObject != null)
            {
                UnityEngine.Object.DestroyImmediate(GatePoolManagerObject);
                GatePoolManagerObject = null;
            }
            GateSpawnPool = InitGatePool();
            var allSource = ListAllSource(effectManager);
            for (var i = 0; i < allSource.Count; i++)
            {
                var effect = allSource[i];
                CreatePrefabPool(GatePoolManagerObject, GateSpawnPool, effect.transform, Num);
            }
            UnityEngine.Object.Destroy(effectManager.gameObject);
        }

        /// <summary>
        /// Returns the existing pool when its host exists; otherwise it creates the host, names the
        /// pool and sets it to survive scene loads.
        /// </summary>
        private static SpawnPool InitSharePool()
        {
            if (SharePoolManagerObject != null)
            {
                return SharePoolManagerObject.GetComponent<SpawnPool>();
            }
            SharePoolManagerObject = new GameObject(SharePoolManagerName);
            var pool = SharePoolManagerObject.AddComponent<SpawnPool>();
            pool.poolName = SharePoolManagerName;
            pool.dontDestroyOnLoad = true;
            return pool;
        }

        private static SpawnPool InitGatePool()
        {
            if (GatePoolManagerObject != null)
            {
                return GatePoolManagerObject.GetComponent<SpawnPool>();
            }
            GatePoolManagerObject = new GameObject(GatePoolManagerName);
            var pool = GatePoolManagerObject.AddComponent<SpawnPool>();
            pool.poolName = GatePoolManagerName;
            pool.dontDestroyOnLoad = true;
            return pool;
        }

        /// <summary>
        /// Re-enables every behaviour on each direct child and its descendants, undoing
        /// InstantiateEffectObject's disabling, and returns the children in order.
        /// </summary>
        public static List<GameObject> ListAllSource(Transform sourceManager)
        {
            var list = new List<GameObject>();
            for (var i = 0; i < sourceManager.childCount; i++)
            {
                var child = sourceManager.GetChild(i);
                var comps = child.GetComponentsInChildren<MonoBehaviour>(true);
                for (var j = 0; j < comps.Length; j++)
                {
                    comps[j].enabled = true;
                }
                list.Add(child.gameObject);
            }
            return list;
        }

        /// <summary>
        /// Returns early when a prefab with the same name is already registered, so the first copy
        /// of a name wins. Otherwise the staged copy moves under the pool host, which keeps it
        /// alive when the holder is destroyed. The pool preloads num instances, caps live instances
        /// at num * 10 and reuses the oldest first once the cap is hit, and keeps despawned
        /// instances in memory.
        /// </summary>
        private static void CreatePrefabPool(GameObject poolManager, SpawnPool spawnPool, Transform prefab, int num)
        {
            if (spawnPool._perPrefabPoolOptions.Any(c => c.prefab.name == prefab.name))
            {
                return;
            }
            prefab.parent = poolManager.transform;
            var prefabPool = new PrefabPool(prefab);
            prefabPool.preloadTime = false;
            prefabPool.preloadFrames = 2;
            //Time in seconds (DeltaTime) after which to start spawning prealloacted instances working toward preloadAmount.
            prefabPool.preloadDelay = 1;
            //The number of instances to spawn and store for future use.
            prefabPool.preloadAmount = num;
            //Should the number of instances of this prefab be limited by Limit Amount.
            prefabPool.limitInstances = true;
            //Do we destroy the oldest instances when all are in use and we try to spawn [SpawnPool.Spawn()] another instance? In other words First-In-First-Out.
            prefabPool.limitFIFO = true;
            //If Limit Instances is enabled this is the cap.
            prefabPool.limitAmount = num * 10;
            //If true, deactived instances will be destroyed to reclaim memory after each Cull Delay.
            prefabPool.cullDespawned = false;
            //The number of remaining, despawned instances remaining in memory, after which culling will be performed.
            prefabPool.cullAbove = 0;
            //The time to check whether to despawn instances to reclaim memory.
            prefabPool.cullDelay = 5;
            //The maximum number of instances to remove for each Cull Delay that instances are despawned. For superior performance set this low or use coroutines [SpawnPool.CullDespawned();].
            prefabPool.cullMaxPerPass = num;
            // The entry goes into both the options list, which the duplicate check reads, and the
            // live pool.
            spawnPool._perPrefabPoolOptions.Add(prefabPool);
            spawnPool.CreatePrefabPool(prefabPool);

            // Deactivated last, so the staged copy stays as an inactive template under the host.
            prefab.gameObject.SetActive(false);
        }
    }
}
