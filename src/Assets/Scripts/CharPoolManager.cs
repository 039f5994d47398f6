/*
 * Keeps one shared PathologicalGames SpawnPool of character prefabs for the current gate, with
 * characters spawned and returned by prefab name. LoadGateCharToPool turns each child of the
 * gate's ResourcePool node into a prefab template, preferring a copy from
 * RENNETIXResource.CreateChar. It then registers each template through InitPool and
 * CreatePrefabPool. CreateChar spawns an instance and re-enables physics, animation and visuals.
 * DestroyChar reverses per-instance changes, strips most scripts and despawns, and the two
 * DestroyAll methods run it over a snapshot of the spawned set. All state is static: SpawnPool,
 * PoolManagerObject and GateID, so nothing can spawn before a gate has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

namespace Assets.Scripts
{
    public class CharPoolManager
    {
        /// <summary>
        /// Set only by InitPool; CreateChar dereferences it directly, so it needs
        /// LoadGateCharToPool to have run first.
        /// </summary>
        public static SpawnPool SpawnPool;
        public static GameObject PoolManagerObject = null;
        public static string PoolManagerName = "CharManager";
        /// <summary>
        /// Per-prefab sizing: preload Num instances (4), cap at Num * 10 (40) and cull at most Num
        /// per pass.
        /// </summary>
        public static int Num = 4;
        /// <summary>
        /// ID of the gate whose characters are pooled now, compared on the next load to skip
        /// rebuilding.
        /// </summary>
        public static int GateID;

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="name">角色名称</param>
        /// <returns></returns>
        public static GameObject CreateChar(string name)
        {
            // Keys are template names set in CreatePrefabPool, so an unregistered name returns
            // null without spawning.
            if (SpawnPool.prefabs.ContainsKey(name))
            {
                var charObj = SpawnPool.Spawn(name);
                if (charObj != null)
                {
                    // Undoes the kinematic flag DestroyChar sets, so the reused instance responds
                    // to physics again.
                    var rigidbody = charObj.gameObject.GetComponent<Rigidbody>();
                    if (rigidbody != null)
                    {
                        rigidbody.isKinematic = false;
                    }

                    // Resets playback to speed 1 so a reused instance does not keep whatever speed
                    // it had before despawn.
                    var animator = charObj.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.speed = 1;
                    }
                    CharCtr.VisiableSkinnedMesh(charObj.gameObject);
                    CharCtr.ClearHitMaterial(charObj.gameObject);
                    // The instance calls run only when a CharCtr is still attached, after the
                    // static calls on the GameObject.
                    if (charObj.GetComponent<CharCtr>() != null)
                    {
                        charObj.GetComponent<CharCtr>().VisiableSkinnedMesh();
                        charObj.GetComponent<CharCtr>().ClearHitMaterial();
                    }
                    
                    return charObj.gameObject;
                }

            }

            return null;
        }

        /// <summary>
        /// 销毁单个角色
        /// </summary>
        /// <param name="charObj"></param>
        public static void DestroyChar(GameObject charObj)
        {
            // Each cleanup stage has its own try, so a failure is logged and later stages, plus
            // the final despawn, still run.
            try
            {
                // Suffixes are stripped in a fixed order: "Hero_Caster_Goust" becomes
                // "Hero_Caster" and then "Hero", but "Hero_Goust_Caster" only becomes
                // "Hero_Goust".
                var charName = charObj.name;
                if (charName.EndsWith("_Goust"))
                {
                    charName = charName.Substring(0, charName.Length - "_Goust".Length);
                }
                if (charName.EndsWith("_Caster"))
                {
                    charName = charName.Substring(0, charName.Length - "_Caster".Length);
                }
                charObj.name = charName;
                if (charObj.GetComponent<CharCtr>() != null)
                {
                    charObj.GetComponent<CharCtr>().RemoveAllEffect();
                    charObj.GetComponent<CharCtr>().RemoveAllSoundEffect();
                    charObj.GetComponent<CharCtr>().ClearHitMaterial();
                    charObj.GetComponent<CharCtr>().VisiableSkinnedMesh();
                }
            }
            catch(Exception ex)
            {
                Debug.Log("恢复材质和Mesh Error:" + ex.StackTrace);
            }
            try
            {
                //开启 所有子节点
                for (int i = 0; i < charObj.transform.childCount; i++)
                {
                    if (!charObj.transform.GetChild(i).gameObject.activeInHierarchy)
                    {
                        charObj.transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
            catch(Exception ex)
            {
                Debug.Log("开启所有子节点 Error:" + ex.StackTrace);
            }
            //恢复Cutoff上线
            try
            {
                if (charObj.GetComponent<CutoffCtr>() != null)
                {
                    // One counter runs across every _Cutoff material of every SkinnedMeshRenderer,
                    // so StartCutoff must hold one value per such material in this traversal
                    // order.
                    int cutoffIndex = 0;
                    foreach (var item in charObj.GetComponentsInChildren<SkinnedMeshRenderer>())
                    {
                        var materials = item.materials;
                        for (int i = 0; i < materials.Length; i++)
                        {
                            #region 恢复材质

                            if (materials[i].HasProperty("_Cutoff"))
                            {
                                materials[i].SetFloat("_Cutoff", charObj.GetComponent<CutoffCtr>().StartCutoff[cutoffIndex]);
                                cutoffIndex++;
                            }

                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log("恢复MeshRenderer Error:" + ex.StackTrace);
            }
            try
            {
                // Parks the instance under the pool root and at (-1000, -1000, -1000), out of view
                // while pooled.
                charObj.transform.parent = PoolManagerObject.transform;

                charObj.transform.position = new Vector3(-1000, -1000, -1000);
            }
            catch(Exception ex)
            {
                Debug.Log("修改父节点和位置 Error:" + ex.StackTrace);
            }
            try
            {
                var monos = charObj.GetComponentsInChildren<MonoBehaviour>();
                foreach (var mono in monos)
                {
                    // Keeps trigger, dynamic bone and part scripts; any other MonoBehaviour on the
                    // object or its children is destroyed, so such scripts are missing on the next
                    // spawn unless added again.
                    if (mono is TouchWallTriggerCtr || mono is LandingTriggerCtr || mono is ClimbTriggerCtr ||
                        mono is DynamicBoneCollider || mono is DynamicBone || mono is CharPartCtr)
                    {
                        continue;
                    }

                    GameObject.Destroy(mono);
                }

                if (charObj.GetComponent<Rigidbody>() != null)
                {
                    #region 样式设置
                    // Velocity is zeroed before switching to kinematic so the parked instance
                    // stays still; CreateChar turns physics back on.
                    charObj.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    charObj.GetComponent<Rigidbody>().isKinematic = true;
                    #endregion
                }
                // Uses the name with suffixes already removed as the key into the gate's object
                // list.
                Assets.Scripts.Model.Logic.LMapStatus.GetCurrentGateController().allObjList.Remove(charObj.name);
            }
            catch(Exception ex)
            {
                Debug.Log("销毁模型上的脚本 Error:" + ex.StackTrace);
            }

            // Outside every try, so the instance is returned to the pool even if cleanup threw.
            SpawnPool.Despawn(charObj.transform);
        }

        /// <summary>
        /// 销毁所有角色
        /// </summary>
        public static void DestroyAllCharWithOutPlayer()
        {
            if (SpawnPool == null)
            {
                return;
            }

            // Copies the spawned set first because Despawn changes the pool's collection while the
            // loop runs.
            var charList = new List<Transform>(SpawnPool);

            // Looks up the main UI by its clone name and falls back to the global UI reference.
            var ui = GameObject.Find("MainInterface(Clone)");
            if (ui == null)
            {
                ui = UIGlobCtr.Instance.ui;
            }

            // Gives the UI preview model back its original animator controller before characters
            // are despawned; UIPlayModel is cleared at the end.
            if (ui != null && ui.GetComponent<NewUICtr>().OldAnimator != null && ui.GetComponent<NewUICtr>().UIPlayModel != null)
            {
                ui.GetComponent<NewUICtr>().UIPlayModel.GetComponent<Animator>().runtimeAnimatorController =
                    ui.GetComponent<NewUICtr>().OldAnimator;
            }


            foreach (var character in charList)
            {
                if (character == null)
                {
                    continue;
                }

                var go = character.gameObject;
                // The current player is left spawned; every other non-null instance goes through
                // DestroyChar.
                if (go != Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer())
                {
                    DestroyChar(character.gameObject);
                }
            }

            if (ui != null)
            {
                ui.GetComponent<NewUICtr>().UIPlayModel = null;
            }
        }

        /// <summary>
        /// Same as DestroyAllCharWithOutPlayer but also despawns the current player.
        /// </summary>
        public static void DestroyAll()
        {
            if (SpawnPool == null)
            {
                return;
            }

            // Snapshot for the same reason: despawning alters the collection being enumerated.
            var charList = new List<Transform>(SpawnPool);

            var ui = GameObject.Find("MainInterface(Clone)");
            if (ui == null)
            {
                ui = UIGlobCtr.Instance.ui;
            }

            if (ui != null && ui.GetComponent<NewUICtr>().OldAnimator != null && ui.GetComponent<NewUICtr>().UIPlayModel != null)
            {
                ui.GetComponent<NewUICtr>().UIPlayModel.GetComponent<Animator>().runtimeAnimatorController =
                    ui.GetComponent<NewUICtr>().OldAnimator;
            }


            foreach (var character in charList)
            {
                if (character == null)
                {
                    continue;
                }

                DestroyChar(character.gameObject);
            }

            if (ui != null)
            {
                ui.GetComponent<NewUICtr>().UIPlayModel = null;
            }
        }

        /// <summary>
        /// 加载预设人物到内存
        /// </summary>
        public static void LoadGateCharToPool(GateController gateController)
        {
            // Same gate again: the existing pool is kept and the scene's ResourcePool node is
            // removed at once.
            if (gateController.MyGate.ID == GateID)
            {
                var resourcePool = gateController.GateRoot.transform.Find("ResourcePool").gameObject;
                if (resourcePool != null)
                {
                    GameObject.DestroyImmediate(resourcePool);
                }

                return;
            }
            // A new gate drops the old pool root and its pooled objects immediately, so InitPool
            // builds a fresh one with the same name.
            GateID = gateController.MyGate.ID;
            if (PoolManagerObject != null)
            {
                GameObject.DestroyImmediate(PoolManagerObject);
                PoolManagerObject = null;
            }
            var resourceTrs = gateController.GateRoot.transform.Find("ResourcePool").transform;

            var charList = new List<Transform>();
            var willDestroyList = new List<Transform>();

            // When a resource copy exists it takes the child's name and the scene child is queued
            // for removal; otherwise the scene child itself becomes the template.
            for (int i = 0; i < resourceTrs.childCount; i++)
            {
                var item = resourceTrs.GetChild(i);

                var resource = RENNETIXResource.CreateChar(item.name);
                if (resource != null)
                {
                    resource.name = item.name;
                    charList.Add(resource.transform);
                    willDestroyList.Add(item);
                }
                else
                {
                    charList.Add(item);
                }
            }
            // Templates are reparented only in CreatePrefabPool after this loop, so the childCount
            // indexing above is not shifted mid-loop.
            willDestroyList.ForEach(o => GameObject.Destroy(o.gameObject));
            LoadCharToPool(gateController, charList);
        }

        /// <summary>
        /// 加载角色到对象池
        /// </summary>
        /// <param name="behaviour"></param>
        /// <param name="allChar"></param>
        static void LoadCharToPool(MonoBehaviour behaviour, List<Transform> allChar)
        {
            InitPool();
            foreach (var item in allChar)
            {
                CreatePrefabPool(SpawnPool, item, Num);
            }
        }
        /// <summary>
        /// 创建对象池子
        /// </summary>
        static void InitPool()
        {
            // A pool root that still exists is reused, including its registered prefabs.
            if (PoolManagerObject != null)
            {
                return;
            }
            PoolManagerObject = new GameObject(PoolManagerName);
            SpawnPool = PoolManagerObject.AddComponent<SpawnPool>();
            SpawnPool.poolName = PoolManagerName;
            // The pool root survives scene loads, which is why reloads are skipped by GateID
            // rather than rebuilt.
            SpawnPool.dontDestroyOnLoad = true;
        }
        /// <summary>
        /// 配置对象池
        /// </summary>
        static void CreatePrefabPool(SpawnPool spawnPool, Transform prefab, int num)
        {
            // Matching is by name, so only the first template with a given name is registered;
            // later ones are just hidden.
            if (spawnPool._perPrefabPoolOptions.Any(c => c.prefab.name == prefab.name))
            {
                prefab.gameObject.SetActive(false);
                return;
            }
            //新创建的prefabPool的GameObject一定是pool.transform的子对象
            prefab.parent = PoolManagerObject.transform;
            PrefabPool prefabPool = new PrefabPool(prefab);
            
            prefabPool.preloadTime = false;//是否执行预加载

            prefabPool.preloadFrames = 2;//以多少帧为间隔执行预加载
            prefabPool.preloadDelay = 1.0f;//以多少秒为间隔执行预加载
            prefabPool.preloadAmount = num;
            
            prefabPool.limitInstances = true;//是否限制Prefab个体数量
            prefabPool.limitFIFO = false;//当数量溢出时，是否删除最先加入的个体
            // With FIFO off, the pool spawns no more than 40 live instances per prefab, and
            // CreateChar then returns null.
            prefabPool.limitAmount = num * 10;//允许的Prefab个体数量
            
            // Culling is off, so cullAbove, cullDelay and cullMaxPerPass have no effect.
            prefabPool.cullDespawned = false;//是否清理丢弃状态的个体
            prefabPool.cullAbove = 0;//当池中的个体丢弃数量到达该值时，有可能被清理
            prefabPool.cullDelay = 5;//清理检测的时间间隔
            prefabPool.cullMaxPerPass = num;//每次清理的最大数量
            // Added to the options list before creation so the duplicate check above sees it for
            // later templates.
            spawnPool._perPrefabPoolOptions.Add(prefabPool);
            spawnPool.CreatePrefabPool(prefabPool);
            // The template itself is hidden so only spawned instances appear in the scene.
            prefab.gameObject.SetActive(false);
        }
    }
}
