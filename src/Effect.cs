/*
 * Spawns pooled particle effects at a screen point, on or near a game object, or at a world
 * position, then hands each one to the shared effect manager with a time-scaling flag. Every spawn
 * path takes an instance from EffectPoolManager and sets its EffectCtr caster or skill id,
 * particle speed scale and player flag. The player flag comes from the target's "Player" tag, and
 * the effect can also be registered on the target's CharCtr under an effect type. The hit, death
 * and character-part helpers build or reuse prefab names and go through the world-position path,
 * the last one rebinding every particle system to a skinned mesh. CharForceMoveState is a separate
 * holder of per-axis forced-move timers and distances.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;

public class Effect
{
    #region 屏幕截绑定
    /// <summary>
    /// Obj is dereferenced with GetComponent without a null check, so it must be a live object even
    /// though IsPlayerEffect itself tolerates null. Unlike the other spawn paths this returns
    /// nothing, so callers cannot reach the created effect.
    /// </summary>
    public static void PlayEffectByScreenPos(string EffPrefabName, Vector3 ScreenPos, GameObject Obj, bool IsUnScale, int skillID, float delayTime)
    {
        Camera gateCamera = LWeather.GetGateCamera().GetComponent<Camera>();
        if (gateCamera == null)
        {
            Debug.Log("Can not find Camera Component in Main Camera");
            return;
        }
        // The z component of ScreenPos is the distance in world units in front of the camera, so a
        // z of 0 puts the effect on the camera's own plane.
        Vector3 worldPoint = gateCamera.ScreenToWorldPoint(ScreenPos);
        GameObject NewEff = EffectPoolManager.CreateEffect(EffPrefabName, IsPlayerEffect(Obj));
        if (NewEff == null)
        {
            Debug.Log("Can not Create Effect from prefab: " + EffPrefabName);
            return;
        }

        CharCtr charCtr = Obj.GetComponent<CharCtr>();
        if (charCtr != null)
        {
            charCtr.AddEffect(skillID, delayTime, NewEff, (int)EffectType.EffectTypeHitEffect);
        }
        NewEff.transform.position = worldPoint;
        if (NewEff.GetComponent<EffectCtr>() != null)
        {
            NewEff.GetComponent<EffectCtr>().CasterId = skillID;
            NewEff.GetComponent<EffectCtr>().SetParticleSpeedScale(Obj);

            NewEff.GetComponent<EffectCtr>().SetPlayerEffect(IsPlayerEffect(Obj));
        }

        EffectMgr mEffectMgr = SharedBattleCtr.GetSharedEffectMgr();
        if (mEffectMgr == null)
        {
            Debug.Log("Can not find EffectMar in SharedBattleCtr:" + EffPrefabName);
            return;
        }
        mEffectMgr.AddEffToManager(NewEff, !IsUnScale);
    }
    #endregion
    #region 根绑定 特效绑定点   point 骨骼名，全挂
    /// <summary>
    /// Either parents the effect to GameObjectPos or a named child when IsFollow is true, or places
    /// it once at that position and leaves it there. Returns null when the pool gives nothing, the
    /// prefab lacks EffectCtr or no shared manager exists.
    /// </summary>
    public static GameObject PlayEffectByBindObj(string EffPrefabName, GameObject GameObjectPos, bool IsFollow = true, bool IsUnScale = true, string pointName = null, int effType = 0, int CasterID = 0, float delayTime = 0, bool showBoxTop = false)
    {
        // "@Run" resolves to a role and ground specific prefab. For example, role "Hero" on ground
        // type "Sand" tries "Hero_Run_Sand" and falls back to "Hero_Run_Default" when that prefab
        // cannot be loaded.
        if (EffPrefabName == "@Run" && GameObjectPos.GetComponent<CharCtr>() != null)
        {
            string runEffectName = GameObjectPos.GetComponent<CharCtr>().m_RoleName + "_Run_" + GameObjectPos.GetComponent<CharCtr>().CurrentGroundType;
            // The load only probes whether the prefab exists; the instance actually used still
            // comes from EffectPoolManager below.
            Object runPrefab = RENNETIXResource.Load("Prefabs/Effects/" + runEffectName);
            if (runPrefab != null)
            {
                EffPrefabName = runEffectName;
            }
            else
            {
                EffPrefabName = GameObjectPos.GetComponent<CharCtr>().m_RoleName + "_Run_Default";
            }
        }
        GameObject NewEff = EffectPoolManager.CreateEffect(EffPrefabName, IsPlayerEffect(GameObjectPos));
        if (NewEff == null || NewEff.GetComponent<EffectCtr>() == null)
        {
            Debug.Log("No Effect Ctr Script in Effect: " + EffPrefabName);
            return null;
        }
        CharCtr charCtr = GameObjectPos.GetComponent<CharCtr>();

        // With the default effType of 0 the effect is not registered on the character at all.
        if (charCtr != null && effType > 0)
        {
            charCtr.AddEffect(CasterID, delayTime, NewEff, effType);//效果类型
        }
        NewEff.GetComponent<EffectCtr>().CasterId = CasterID;
        NewEff.GetComponent<EffectCtr>().SetParticleSpeedScale(GameObjectPos);

        NewEff.GetComponent<EffectCtr>().SetPlayerEffect(IsPlayerEffect(GameObjectPos));
        //保存特效原始挂点
        Vector3 vEffPos = NewEff.transform.localPosition;
        // Assigning transform.parent keeps the world pose and rewrites these local values, so they
        // are captured first and written back afterwards. This makes the prefab's own offset,
        // rotation and scale apply relative to the new parent.
        Vector3 vEffEuler = NewEff.transform.localEulerAngles;
        Vector3 vEffScale = NewEff.transform.localScale;
        if (IsFollow)
        {
            //跟随
            if (string.IsNullOrEmpty(pointName)) //为空则是绑定在人上
            {
                NewEff.transform.parent = GameObjectPos.transform;
            }
            else
            {
                // The search includes GameObjectPos itself and active descendants, and takes the
                // first transform whose name matches.
                Transform bindTrans = GameObjectPos.GetComponentsInChildren<Transform>().FirstOrDefault(c => c.gameObject.name == pointName);
                // A bind point that carries its own ParticleSystem is rejected, and the effect
                // falls back to the root object.
                if (bindTrans != null && bindTrans.gameObject.GetComponent<ParticleSystem>() == null)
                {
                    NewEff.transform.parent = bindTrans;
                }
                else
                {
                    NewEff.transform.parent = GameObjectPos.transform;
                }
            }
            // charCtr is dereferenced here, so showBoxTop is only usable when GameObjectPos has a
            // CharCtr.
            if (showBoxTop && charCtr.GetComponent<CapsuleCollider>() != null)
            {
                // Direction 0 is an X-axis capsule, so its top is one radius up; direction 1 is
                // Y-axis, so the full height is added. For example, height 2 with prefab local y 0
                // gives local y 2.2. With direction 2 neither branch runs and the local position
                // stays as the reparenting left it.
                int direction = charCtr.GetComponent<CapsuleCollider>().direction;
                //Y轴碰撞体的Y大于X轴的Y
                if (direction == 0)
                {
                    NewEff.transform.localPosition = new Vector3(vEffPos.x, vEffPos.y + charCtr.GetComponent<CapsuleCollider>().radius + 0.2f, vEffPos.z);
                }
                else if (direction == 1)
                {
                    NewEff.transform.localPosition = new Vector3(vEffPos.x, vEffPos.y + charCtr.GetComponent<CapsuleCollider>().height + 0.2f, vEffPos.z);

                }
            }
            else
            {
                NewEff.transform.localPosition = vEffPos;
            }
            NewEff.transform.localEulerAngles = vEffEuler;
            NewEff.transform.localScale = vEffScale;
        }
        else
        {
            Vector3 vPos = Vector3.zero;
            if (string.IsNullOrEmpty(pointName))  //为空则是绑定在人上
            {
                vPos = GameObjectPos.transform.position;
            }
            else
            {
                // Here a bind point with its own ParticleSystem is accepted, unlike the follow
                // branch.
                Transform bindTrans = GameObjectPos.GetComponentsInChildren<Transform>().FirstOrDefault(c => c.gameObject.name == pointName);
                if (bindTrans != null)
                {
                    vPos = bindTrans.position;
                }
                else
                {
                    vPos = GameObjectPos.transform.position;
                }
            }
            if (showBoxTop && charCtr.GetComponent<CapsuleCollider>() != null)
            {
                int direction = charCtr.GetComponent<CapsuleCollider>().direction;
                //Y轴碰撞体的Y大于X轴的Y
                if (direction == 0)
                {
                    // No 0.2 margin is added in this branch, unlike the follow branch.
                    NewEff.transform.localPosition = new Vector3(vPos.x, vPos.y + charCtr.GetComponent<CapsuleCollider>().radius, vPos.z);
                }
                else if (direction == 1)
                {
                    NewEff.transform.localPosition = new Vector3(vPos.x, vPos.y + charCtr.GetComponent<CapsuleCollider>().height, vPos.z);

                }
            }
            else
            {
                NewEff.transform.localPosition = vPos;
            }
            /** 原先是父物体的有多大大小，特效就是多大 **/
            if (GameObjectPos.tag == "Player" || GameObjectPos.tag == "NPC")
            {
                 // Scales uniformly by the target's Y scale. For example, a target with local y
                 // scale 1.5 turns an effect scale of 1 into 1.5 on all axes.
                 NewEff.transform.localScale = NewEff.transform.localScale *GameObjectPos.transform.localScale.y;
            }

            // 由于地面无法区分特效方向，所以特效一定要跟随角色方向进行方向改变(修改为0-360)
            float yaw = (GameObjectPos.transform.localRotation.eulerAngles.y + 720) % 360;
            // Adding 720 before the modulo keeps yaw in 0 to under 360. Yaw 300 keeps the identity
            // rotation, while yaw 135, and exactly 90 or 270, flip the effect 180 degrees about Y.
            if ((yaw >= 0 && yaw < 90) || (yaw > 270 && yaw <= 360))
            {
                NewEff.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                NewEff.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
        }

        // For ground and wall layers the effect is appended to the obstacle's
        // ObstacleBaseOnSideCtr list, which must exist on such objects.
        if (GameObjectPos.layer == (int)GameLayer.LM_Ground || GameObjectPos.layer == (int)GameLayer.LM_Wall)
        {
            //只有碰撞墙壁的才有这个
            GameObjectPos.GetComponent<ObstacleBaseOnSideCtr>().list.Add(NewEff);
        }
        // Effects on an object with GravityDamageCtr are also recorded in that component's list.
        if (GameObjectPos.GetComponent<GravityDamageCtr>() != null)
        {
            GameObjectPos.GetComponent<GravityDamageCtr>().list.Add(NewEff);
        }

        EffectMgr mEffectMgr = SharedBattleCtr.GetSharedEffectMgr();
        if (mEffectMgr == null)
        {
            Debug.Log("Can not find EffectMar in SharedBattleCtr:" + EffPrefabName);
            return null;
        }
        mEffectMgr.AddEffToManager(NewEff, !IsUnScale);
        return NewEff;
    }
    #endregion

    #region 世界坐标绑定 点

    /// <summary>
    /// isPlayer is true whenever IsUnScale is true, whatever the target. Only with IsUnScale false
    /// does the "Player" tag test decide, so a null target then gives false. CharCtr registration
    /// uses EffectTypeSkilStatus when isStatus is set and EffectTypeHitEffect otherwise.
    /// </summary>
    public static GameObject PlayEffectByWorldPos(string EffPrefabName, Vector3 WorldPos, GameObject targetObj = null, bool IsUnScale = true, bool forword = true, int skillID = 0, float delayTime = 0, bool isStatus = false)
    {
        bool isPlayer = IsUnScale == false ? IsPlayerEffect(targetObj) : IsUnScale;

        GameObject NewEff = EffectPoolManager.CreateEffect(EffPrefabName, isPlayer);
        if (NewEff == null || NewEff.GetComponent<EffectCtr>() == null)
        {
            Debug.Log("Can not Create Effect from prefab: " + EffPrefabName);
            return null;
        }

        if (targetObj != null)
        {
            //目标上加光效
            CharCtr charCtr = targetObj.GetComponent<CharCtr>();
            if (charCtr != null)
            {
                if (isStatus)
                {
                    charCtr.AddEffect(skillID, delayTime, NewEff, (int)EffectType.EffectTypeSkilStatus);
                }
                else
                {
                    charCtr.AddEffect(skillID, delayTime, NewEff, (int)EffectType.EffectTypeHitEffect);
                }
            }
        }

        NewEff.transform.position = WorldPos;
        NewEff.GetComponent<EffectCtr>().SetParticleSpeedScale(targetObj);
        NewEff.GetComponent<EffectCtr>().SetPlayerEffect(isPlayer);
        NewEff.GetComponent<EffectCtr>().CasterId = skillID;
        // forword false turns the effect 180 degrees about Y relative to the rotation the pooled
        // instance already has.
        if (forword == false)
        {
            NewEff.transform.localEulerAngles -= new Vector3(0, 180, 0);
        }
        // HitBladeToBody_1特效添加一个随机旋转角度
        if (EffPrefabName == "HitBladeToBody")
        {
            // "HitBladeToBody" also spawns "HitBladeToBody_1" at the same point through this same
            // method, which cannot recurse again because the name differs. The companion copies
            // the main effect's yaw and gets a random roll from 0 to 359.
            int roll = UnityEngine.Random.Range(0, 360);
            GameObject companionEff = PlayEffectByWorldPos(EffPrefabName + "_1", WorldPos, targetObj, IsUnScale, forword, skillID, delayTime, isStatus);
            companionEff.transform.localEulerAngles = new Vector3(0, NewEff.transform.localEulerAngles.y, roll);
        }

        EffectMgr mEffectMgr = SharedBattleCtr.GetSharedEffectMgr();
        if (mEffectMgr == null)
        {
            Debug.Log("Can not find EffectMar in SharedBattleCtr:" + EffPrefabName);
            return null;
        }
        mEffectMgr.AddEffToManager(NewEff, !IsUnScale);
        return NewEff;
    }
    #endregion

    #region 自动特效播放  根据材质自动匹配光效
    /// <summary>
    /// For example, "Blade" against "Body" plays "HitBladeToBody", which also brings its companion
    /// effect. IsUnScale is passed as true, so the effect counts as a player effect and its skill
    /// id is 0.
    /// </summary>
    public static void AutoPlayOnHitEffect(string AttMaterial, string HitMaterial, Vector3 effpos, GameObject hitObj, bool forword = true)
    {
        /* 播放的效果一定要在启动器里面初始化 */
        PlayEffectByWorldPos("Hit" + AttMaterial + "To" + HitMaterial, effpos, hitObj, true, forword);
    }
    #endregion

    #region 受击死亡
    public static void AutoPlayOnHitDeadEffect(string AttMaterial, string HitMaterial, Vector3 effpos, GameObject hitObj, bool forword = true)
    {
        // The attack material is not used; the prefab is always "DeadBladeTo" plus the hit
        // material, and "Shield" reuses the "Armor" effect.
        if (HitMaterial == "Shield") HitMaterial = "Armor";
        PlayEffectByWorldPos("DeadBladeTo" + HitMaterial, effpos, hitObj, true, forword);
    }
    #endregion

    #region 启动器中判断角色的特效
    /* 是不是角色触发的特效 */
    private static bool IsPlayerEffect(GameObject obj)
    {
        // Null-safe; only the "Player" tag counts, so "NPC" objects are not player effects.
        if (obj != null && obj.tag == "Player")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region 给角色的部件添加特效 指代包的大小必须是角色网格的大小 FourFBX 指代的数据结构的  
    /// <summary>
    /// One effect is spawned for each listed part of the role that exists under targetObj as a
    /// child path and has a SkinnedMeshRenderer; other parts are skipped. Each effect is created at
    /// the origin, since its particles are emitted from the bound skinned mesh instead.
    /// </summary>
    public static void PlayEffectbyCharPart(string EffPrefabName, GameObject targetObj, bool IsUnScale, int layer, int skillID = 0, float delayTime = 0, bool isStatus = false)
    {
        CharCtr charCtr = targetObj.GetComponent<CharCtr>();
        if (charCtr == null)
        {
            Debug.Log("对象" + targetObj.name + "缺少CharCtr!");
            return;
        }
        string charName = charCtr.m_RoleName;

        List<EFBX> mlist = LObjectIndex.ListFBXEffectByCharName(charName);
        foreach (EFBX fbxEffect in mlist)
        {
            Transform partTransform = targetObj.transform.FindChild(fbxEffect.PartName);
            if (partTransform == null)
            {
                continue;
            }
            SkinnedMeshRenderer mSkin = partTransform.GetComponent<SkinnedMeshRenderer>();
            if (mSkin == null)
            {
                continue;
            }
            GameObject NewEff = PlayEffectByWorldPos(EffPrefabName, Vector3.zero, targetObj, IsUnScale, true, skillID, delayTime, isStatus);
            if (NewEff == null)
            {
                continue;
            }
            ParticleSystem[] allpars = NewEff.GetComponentsInChildren<ParticleSystem>();
            if (allpars == null)
            {
                continue;
            }
            foreach (ParticleSystem particle in allpars)
            {
                ParticleSystem.ShapeModule shape = particle.shape;
                // 因为Mash指代的大小必须是角色身上的网格 缩放值有贴合Box 要么太小变态
                shape.shapeType = ParticleSystemShapeType.SkinnedMeshRenderer;
                shape.skinnedMeshRenderer = mSkin;
                // The legacy startSize is multiplied per part. For example, 0.5 with
                // ParticleSizeScale 2 becomes 1.0.
                particle.startSize = particle.startSize * fbxEffect.ParticleSizeScale;
            }
            EffectCtr effectCtr = NewEff.GetComponent<EffectCtr>();
            effectCtr.ParticleScale = fbxEffect.ParticleScale;
            // ParticleScale and the render layer are applied after all child systems have been
            // rebound.
            effectCtr.SetLayer(layer);
        }
    }
    #endregion
}




/// <summary>
/// Per-axis forced-move data: a current time, a raw time, a distance and a value named A for each
/// of X and Y, plus the AddG flag. The Have checks read only the current times, so a zero or
/// negative time counts as no movement on that axis.
/// </summary>
public class CharForceMoveState
{
    public float MoveXRawTime = 0;
    public float MoveXTime = 0;

    public float MoveXDistance = 0;
    public float MoveXA = 0;
    public bool AddG = false;

    public float MoveYTime = 0;
    public float MoveYRawTime = 0;

    public float MoveYDistance = 0;
    public float MoveYA = 0; 

    public CharForceMoveState()
    {

    }

    public bool HaveMoveXState()
    {
        return MoveXTime > 0;
    }
    public bool HaveMoveYState()
    {
        return MoveYTime > 0;
    }
    public bool HaveMoveState()
    {
        // True when either axis still has time left.
        return MoveYTime > 0 || MoveXTime > 0;
    }



}
