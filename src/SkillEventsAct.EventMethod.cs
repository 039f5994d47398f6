/*
 * Runs skill-event effects as static helpers on the partial SkillEventsAct class. These cover
 * delayed or immediate follow-up casts, choosing the nearest hittable target, summoning a helper
 * character, finding a raycast hit point, execution checks based on HP and tolerance, obstacle and
 * mirror collision volumes, gravity areas and material swaps. Each helper reads state from
 * components on the GameObjects it is given, such as CharInstanceModel, CharCtr and CharSkillCtr.
 * Results go back into those components or into new objects instantiated from Prefabs/SkillArea or
 * Prefabs/Effects. Obstacle finds its objects again by their "(Clone)" name, and
 * ObstacleOnBossPart finds its objects by their "_Obs" name, so a repeated call reuses them
 * instead of spawning duplicates. ExcuteOtherSkill is an IEnumerator that yields WaitForSeconds,
 * so its delay only takes effect when it runs as a Unity coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 技能事件
/// </summary>
public partial class SkillEventsAct
{
    /// <summary>
    /// Coroutine that waits lazyTime seconds and then hands the cast to ExcuteOneOtherSkill, which
    /// does all the real work.
    /// </summary>
    private static IEnumerator ExcuteOtherSkill(GameObject obj, int skillID, float lazyTime)
    {
        yield return new WaitForSeconds(lazyTime);

        ExcuteOneOtherSkill(obj, skillID);
    }

    private static void ExcuteOneOtherSkill(GameObject obj, int skillID)
    {
        // FirstOrDefault returns null when skillID is not in the caster's SkillCastList, and that
        // null selects the forced branch below. obj must carry CharInstanceModel, CharSkillCtr and
        // CharCtr.
        IMRoleSkillCast skillCast = obj.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == skillID);

        // Both branches pass the caster's current IsCharForword, so the follow-up skill fires in
        // whatever direction the caster is facing at this moment. A listed skill reuses the
        // CommandID stored on its list entry.
        if (skillCast != null)
        {
            //CommandID会覆盖Mode（Default平A#Rage三色怒气普攻#..等等）
            obj.GetComponent<CharSkillCtr>().SkillBreak(
                skillID,
                obj.GetComponent<CharCtr>().GetCharStateParams().IsCharForword,
                0f,
                false,
                false,
                true,
                skillCast.CommandID,
                false,
                false
                );
        }
        else
        {
            // The skill is absent from the caster's list, so it is broken into with the forcing
            // flag set instead of a stored command.
            obj.GetComponent<CharSkillCtr>().SkillBreak(
                skillID,
                obj.GetComponent<CharCtr>().GetCharStateParams().IsCharForword,
                0f,
                true, //强制释放技能
                false,
                false,
                0, //不存在技能铭记库中
                false,
                false
                );

        }
    }

    /// <summary>
    /// Returns the candidate closest to ActChar by straight-line distance, or null when the list is
    /// empty or every entry is filtered out. Body parts (objects with CharPartCtr) are skipped only
    /// when their CurrentScale is 0. Whole characters are skipped when their main body cannot be
    /// hit, when they are Invincible, or when they have any move state. Because the comparison is
    /// strict, the earlier entry wins a tie: distances 3, 2, 2 pick the second entry.
    /// </summary>
    private static GameObject GetNearestCharObj(GameObject ActChar, List<GameObject> ReceiveChar)
    {
        // A null target means nothing has been accepted yet, so the first accepted candidate seeds
        // nearestDis and the initial 0 is never compared against.
        GameObject target = null;
        float nearestDis = 0f;

        for (int index = 0; index < ReceiveChar.Count; index++)
        {
            if (ReceiveChar[index].GetComponent<CharPartCtr>() != null)
            {
                if (ReceiveChar[index].GetComponent<CharPartCtr>().CurrentScale == 0)
                {
                    continue;
                }

                float distance = Vector3.Distance(ActChar.transform.position, ReceiveChar[index].transform.position);
                if (target == null)
                {
                    target = ReceiveChar[index];
                    nearestDis = distance;
                }
                else
                {
                    if (distance < nearestDis)
                    {
                        target = ReceiveChar[index];
                        nearestDis = distance;
                    }
                }
            }
            else
            {
                // Entries without CharPartCtr are assumed to carry CharCtr and CharInstanceModel.
                CharCtr charctr = ReceiveChar[index].GetComponent<CharCtr>();

                if (charctr.roleEntity != null && !charctr.roleEntity.MainBodyCanBeHit)
                {
                    continue;
                }

                if (charctr.gameObject.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.Invincible))
                {
                    continue;
                }

                if (charctr.GetCharStateParams().MoveState.HaveMoveState())
                {
                    continue;
                }

                float distance = Vector3.Distance(ActChar.transform.position, ReceiveChar[index].transform.position);
                if (target == null)
                {
                    target = ReceiveChar[index];
                    nearestDis = distance;
                }
                else
                {
                    if (distance < nearestDis)
                    {
                        target = ReceiveChar[index];
                        nearestDis = distance;
                    }
                }
            }
        }

        return target;
    }


    /// <summary>
    /// Creates a character by roleName at the given level and places it near ActChar on the
    /// caster's side. It registers the character with the caster under key and may attach
    /// NetherCharStateCtr to limit its life or scale its combat. If creation returns null, it logs
    /// and returns before anything is placed.
    /// </summary>
    private static void NetherImp(GameObject ActChar, string key, string roleName, int level, float minDistance, float maxDistance, float offsetY, 
        int newFightAction, float lifeTime, float attackPer, float damagePer, bool isPlayerAttack)
    {
        var imp = LMapStatus.CreateChar(LMapStatus.GetCurrentGateController(), roleName,null, level);
        if (imp == null)
        {
            Debug.Log("召唤角色失败！角色名：" + roleName);
            return;
        }

        // The summon shares the caster's parent, so it sits in the same scene hierarchy branch.
        imp.transform.parent = ActChar.transform.parent;
        // Renames the instance to its RoleStatus name rather than the prefab instance name.
        imp.name = imp.GetComponent<CharInstanceModel>().RoleStatus.Name;
        imp.SetActive(true);

        // The distance is rolled between minDistance and maxDistance, then mirrored to the left when the
        // caster faces backward.
        float disX = UnityEngine.Random.Range(minDistance, maxDistance);

        if (!ActChar.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
        {
            disX = -disX;
        }

        // Air roles are raised by offsetY and ground roles keep the caster's height. In both cases
        // z comes from the current player, so the summon stands on the player's depth plane.
        var activityRange = LObjectIndex.GetRoleByRoleName(roleName).ActivityRange;
        if (activityRange == SpaceRange.Air)
        {
            imp.transform.position = new Vector3(ActChar.transform.position.x + disX, ActChar.transform.position.y+ offsetY, LPlayerStatus.GetCurrentPlayer().transform.position.z);
        }
        else
        {
            imp.transform.position = new Vector3(ActChar.transform.position.x + disX, ActChar.transform.position.y, LPlayerStatus.GetCurrentPlayer().transform.position.z);
        }

        // The NPC tag makes the summon visible to lookups that use FindGameObjectsWithTag("NPC"),
        // such as the one in ObstacleBaseOnSide.
        imp.tag = "NPC";

        AIContorller impAI = imp.GetComponent<AIContorller>();
        // The AI is added and started only when the created character has none. An existing
        // AIContorller keeps its own CurrentFightActionID, so newFightAction is not applied in
        // that case.
        if (impAI == null)
        {
            impAI = imp.AddComponent<AIContorller>();
            impAI.CurrentFightActionID = newFightAction;
            impAI.enabled = true;
            impAI.Born();
        }

        impAI.ShowBossBloodVolume = false;
        // Copying SideNum puts the summon in the caster's camp.
        imp.GetComponent<CharInstanceModel>().RoleStatus.SideNum = ActChar.GetComponent<CharInstanceModel>().RoleStatus.SideNum;

        ActChar.GetComponent<CharCtr>().SummonObj(key, imp);

        imp.GetComponent<CharCtr>().IsNetherImp = true;

        // NetherCharStateCtr is attached only when at least one option is set, so all-zero or
        // false inputs leave the summon without it. With another option set, a lifeTime of 0
        // becomes int.MaxValue as an effectively unlimited duration. For example, lifeTime 0 with
        // attackPer 0.5 stores m_LifeTime as 2147483647.
        if (lifeTime > 0 || attackPer > 0 || damagePer > 0 || isPlayerAttack)
        {
            if (lifeTime == 0)
            {
                lifeTime = int.MaxValue;
            }

            if (imp.GetComponent<NetherCharStateCtr>() == null)
            {
                imp.AddComponent<NetherCharStateCtr>();
            }

            imp.GetComponent<NetherCharStateCtr>().m_LifeTime = lifeTime;
            imp.GetComponent<NetherCharStateCtr>().m_AttackPer = attackPer;
            imp.GetComponent<NetherCharStateCtr>().m_DamagePer = damagePer;
            imp.GetComponent<NetherCharStateCtr>().IsPlayerAttack = isPlayerAttack;
        }
    }

    //找到被模型拦截到的单位
    public static Vector3 GetHitPoint(GameObject Launcher,GameObject target)
    {
        // Casts from the launcher's collider middle toward the target and returns where the ray
        // touches the target's own collider. When the ray does not touch it, the result falls back
        // to AreaDetectionCtr.GetRealColliderMiddle.
        Vector3 launcherMiddle = AreaDetectionCtr.GetColliderMiddle(Launcher);
        Vector3 LauncherCollier;

        Vector3 targetPosition = target.transform.position;
        if (targetPosition.x - Launcher.transform.position.x >= 0.0f)
        {
            LauncherCollier = launcherMiddle;
        }
        else
        {
            LauncherCollier = launcherMiddle;
        }

        Vector3 realColier = AreaDetectionCtr.GetRealColliderMiddle(Launcher, target);
        // The direction is taken between the two transforms' positions, while the ray length is
        // the distance from the launcher's collider middle to the target's real collider middle.
        Vector3 dirction = Vector3.Normalize(target.transform.position - Launcher.transform.position);
        RaycastHit[] hits = new RaycastHit[0];
        Ray ray = new Ray();

        ray.direction = dirction;
        ray.origin = LauncherCollier;

        //采用攻击碰撞一样的层级
        hits = Physics.RaycastAll(LauncherCollier, dirction, Vector3.Distance(LauncherCollier, realColier), 4356);

        // Debug.DrawLine only draws in the editor's Scene view and has no effect on the result.
        Debug.DrawLine(LauncherCollier, realColier);

        Vector3 hitPoint = Vector3.zero;
        // If several hits belong to the target, the last matching entry in the array is kept.
        for(int i=0;i<hits.Length;i++)
        {
            if(hits[i].collider.gameObject ==target)
            {
                hitPoint = hits[i].point;
            }
        }

        // Vector3.zero stands for "no hit found", so a genuine hit exactly at the world origin
        // also takes the fallback.
        if(hitPoint== Vector3.zero)
        {
            hitPoint =AreaDetectionCtr.GetRealColliderMiddle(Launcher, target);
        }
        return hitPoint;
    }

    /// <summary>
    /// 判定身体血量变化
    /// </summary>
    /// <param name="Launcher"></param>
    /// <param name="Receiver"></param>
    /// <param name="scale"></param>
    /// <param name="torlence"></param>
    /// <param name="damageAdd"></param>
    /// <param name="hpChange"></param>
    /// <param name="hpScale"></param>
    /// <param name="type"></param>
    /// <param name="isLast"></param>
    public static void BeHead(GameObject Launcher, GameObject Receiver, float scale, int torlence, float damageAdd, int hpChange, float hpScale, string type,bool isLast,  int skillID, List<GameObject> AllObjs)
    {
        // When the receiver's HP ratio is below scale, the HP change gets extra damage equal to
        // the shortfall times damageAdd. For example, CurHP 200 of LifeLimit 1000 gives 0.2, and
        // with scale 0.5 and damageAdd 2 the extra damage is 0.3 × 2 = 0.6. Nothing happens when
        // the receiver has no CharInstanceModel.
        CharInstanceModel charModel = Receiver.GetComponent<CharInstanceModel>();

        if (charModel != null)
        {
            // Casting CurHP to float keeps the ratio fractional.
            float currentScale = (float)charModel.RoleStatus.CurHP / charModel.RoleStatus.FightAttribute.LifeLimit;
            if (currentScale < scale)
            {
                float selfDamageAdd = Mathf.Abs(currentScale - scale) * damageAdd;
                HPChange(Launcher, Receiver, isLast, hpChange, hpScale, skillID, 1.0f, type, "Default#Default", null, AllObjs, selfDamageAdd, 0.0f, 0, 0.0f,false,false,0,true);
                // HP is read again after HPChange, so Knockdown only plays on a receiver that
                // survived. It restarts from the beginning of the base layer.
                if (Receiver.GetComponent<CharInstanceModel>().RoleStatus.CurHP > 0)
                {
                    Receiver.GetComponent<Animator>().Play("Knockdown", 0, 0);
                }
            }
            else
            {
                // At or above the threshold, the same HP change is applied with no extra damage.
                HPChange(Launcher, Receiver, isLast, hpChange, hpScale,skillID, 1.0f, type, "Default#Default", null, AllObjs, 0.0f, 0.0f, 0, 0.0f, false, false, 0, true);
            }
        }
    }

    /// <summary>
    /// 削韧条情况判定身体行为(1. 年度低于比例或低于值 2.用当前生命*系数),不打断技能
    /// </summary>
    /// <param name="Launcher"></param>
    /// <param name="Receiver"></param>
    /// <param name="limit"></param>
    /// <param name="scale"></param>
    public static void BeHeadOnTolerance(GameObject Launcher, GameObject Receiver, int limit, float scale)
    {
        // Executes the receiver when its current Tolerance is below the threshold. The receiver
        // must not be in the NonStandPoint camp. With limit 50, a Tolerance of 30 qualifies.
        CharInstanceModel charModel = Receiver.GetComponent<CharInstanceModel>();

        if (charModel != null)
        { 
            float currentLimit =(float)limit;
            // A limit of 0 means the threshold is derived from scale multiplied by the receiver's
            // current Tolerance.
            if(currentLimit == 0)
            {
                currentLimit =scale* charModel.RoleStatus.FightAttribute.Tolerance;
            }

            if (charModel.RoleStatus.FightAttribute.Tolerance < currentLimit && charModel.RoleStatus.SideNum != CampType.NonStandPoint)
            {
                // Forced movement and the running skill are ended before any death or phase
                // handling, so no skill keeps running on an executed body.
                Receiver.GetComponent<CharCtr>().CancelForceMove(true, true);
                Receiver.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);

                // A receiver with DeadTagger has that status triggered with a single fixed
                // parameter instead, and the method returns without killing it or changing phase.
                if (charModel.IsHaveCurrentStatus(StatusFuncType.DeadTagger))
                {
                    List<object> parameters = new List<object>();
                    parameters.Add(-10000000);
                    Status.TriggerStatus(StatusFuncType.DeadTagger, Receiver, Receiver, parameters);
                    return;
                }

                //有否有下一阶段，有就切换到下一阶段
                var aiC = Receiver.GetComponent<AIContorller>();
                // A receiver whose AI has HP step events loses HP equal to its whole LifeLimit
                // instead of dying outright, which leaves the HP-driven step logic to react.
                if (aiC != null && aiC.HPStepEvents != null && aiC.HPStepEvents.Count > 0)
                {
                    charModel.RoleStatus.ChangeCurHP((int)(-charModel.RoleStatus.FightAttribute.LifeLimit));
                }
                else
                {
                    // Receivers without step events are killed directly through CharDead, with the
                    // launcher passed along.
                    Receiver.GetComponent<CharCtr>().CharDead(Launcher, Vector3.zero, 0, true);
                }
            }
        }
    }


    /// <summary>
    /// 削韧条情况+血量情况判定身体行为(1. 年度低于比例或低于值 2.用当前生命*系数),不打断技能
    /// </summary>
    /// <param name="Launcher"></param>
    /// <param name="Receiver"></param>
    /// <param name="lifePer"></param>
    /// <param name="torlence"></param>
    public static void BeHeadOnToleranceAndLife(GameObject Launcher, GameObject Receiver,float lifePer ,int torlence)
    {
        // Same execution flow as BeHeadOnTolerance, but both conditions must hold: the HP ratio is
        // below lifePer and Tolerance is below torlence.
        CharInstanceModel charModel = Receiver.GetComponent<CharInstanceModel>();

        if (charModel != null)
        {

            // Values above 1 act as 1. Because the test below is strict, a receiver at full HP
            // (ratio 1.0) never qualifies.
            lifePer =Mathf.Min(1, lifePer);

            float currentHPPer = (float)charModel.RoleStatus.CurHP / charModel.RoleStatus.FightAttribute.LifeLimit;

            if (currentHPPer < lifePer && charModel.RoleStatus.FightAttribute.Tolerance < torlence && charModel.RoleStatus.SideNum != CampType.NonStandPoint)
            {
                Receiver.GetComponent<CharCtr>().CancelForceMove(true, true);
                Receiver.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);

                if (charModel.IsHaveCurrentStatus(StatusFuncType.DeadTagger))
                {
                    List<object> parameters = new List<object>();
                    parameters.Add(-10000000);
                    Status.TriggerStatus(StatusFuncType.DeadTagger, Receiver, Receiver, parameters);
                    return;
                }

                //有否有下一阶段，有就切换到下一阶段
                var aiC = Receiver.GetComponent<AIContorller>();
                if (aiC != null && aiC.HPStepEvents != null && aiC.HPStepEvents.Count > 0)
                {
                    charModel.RoleStatus.ChangeCurHP((int)(-charModel.RoleStatus.FightAttribute.LifeLimit));
                }
                else
                {
                    Receiver.GetComponent<CharCtr>().CharDead(Launcher, Vector3.zero, 0, true);
                }
            }
        }
    }


    /// <summary>
    /// 场景块部分
    /// </summary>
    /// <param name="Launcher"></param>
    /// <param name="time"></param>
    /// <param name="PointInfo"></param>
    public static void ObstacleOnBossPart(GameObject Launcher, float time, string PointInfo)
    {
        // PointInfo is a '#'-separated list of part names. Each matching CharPartCtr under the
        // launcher gets a solid sibling named with an "_Obs" suffix. If that sibling already
        // exists, its lifetime is refreshed instead.
        string[] partNames = PointInfo.Split(new char[] { '#' });

        CharPartCtr[] pointParts = Launcher.GetComponentsInChildren<CharPartCtr>();
        if (pointParts.Length > 0)
        {
            //生成遮挡物
            for (int i = 0; i < pointParts.Length; i++)
            {
                //存在
                if (partNames.Contains(pointParts[i].gameObject.name))
                {
                    // The sibling name is the lookup key, so repeated calls find the earlier
                    // obstacle rather than cloning the part again.
                    var trans = pointParts[i].gameObject.transform.parent.transform.FindChild(pointParts[i].gameObject.name + "_Obs");
                    if (trans == null)
                    {
                        // The clone copies the part with its transform values and its collider is
                        // made non-trigger, so it physically blocks instead of only detecting.
                        GameObject newObs = UnityEngine.Object.Instantiate(pointParts[i].gameObject);
                        newObs.name = pointParts[i].gameObject.name + "_Obs";
                        newObs.transform.parent = pointParts[i].gameObject.transform.parent;
                        newObs.transform.position = pointParts[i].gameObject.transform.position;
                        newObs.transform.localRotation = pointParts[i].gameObject.transform.localRotation;
                        newObs.transform.localScale = pointParts[i].gameObject.transform.localScale;
                        newObs.GetComponent<Collider>().isTrigger = false;
                        if (newObs.GetComponent<CharPartCtr>() != null)
                        {
                            // Unity's Destroy takes effect at the end of the frame, so the clone
                            // still carries CharPartCtr until then.
                            GameObject.Destroy(newObs.GetComponent<CharPartCtr>());
                        }

                        if (newObs.GetComponent<PlayerStopCtr>() == null)
                        {
                            newObs.AddComponent<PlayerStopCtr>();
                        }

                        newObs.GetComponent<PlayerStopCtr>().isCharPart = true;

                        // The lifetime is set only when LifeTimeCtr is newly added. A clone that
                        // inherited one from the part keeps the inherited value.
                        if (newObs.GetComponent<LifeTimeCtr>() == null)
                        {
                            LifeTimeCtr lifeCtr = newObs.AddComponent<LifeTimeCtr>();
                            lifeCtr.m_LifeTime = time;
                        }

                    }
                    else
                    {
                        // An existing obstacle gets its lifetime set back to time, which extends
                        // it from now.
                        if (trans.GetComponent<LifeTimeCtr>() == null)
                        {
                            LifeTimeCtr lifeCtr = trans.gameObject.AddComponent<LifeTimeCtr>();
                            lifeCtr.m_LifeTime = time;
                        }
                        else
                        {
                            trans.GetComponent<LifeTimeCtr>().m_LifeTime = time;
                        }

                        // isCharPart is set only on a newly added PlayerStopCtr, and an existing
                        // one is left unchanged.
                        if (trans.GetComponent<PlayerStopCtr>() == null)
                        {
                            trans.gameObject.AddComponent<PlayerStopCtr>();
                            trans.GetComponent<PlayerStopCtr>().isCharPart = true;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// The obstacle is looked up by its "(Clone)" name and is only instantiated when missing, so at
    /// most one object of each name is managed. Init runs on every call, so reusing an obstacle
    /// re-initialises it with the new time and launcher.
    /// </summary>
    public static void Obstacle(GameObject ActChar, GameObject Launcher, float time, string sphere, bool isClearMissle, string name,bool isFollow)
    {
        float width = 0;

        GameObject sphereBuild = null;
        GameObject newBuild = GameObject.Find(name + "(Clone)");

        if (newBuild == null)
        {
            newBuild = UnityEngine.Object.Instantiate(RENNETIXResource.Load("Prefabs/SkillArea/" + name)) as GameObject;
            newBuild.name = name + "(Clone)";
            newBuild.layer = 2;

            if (isFollow)
            {
                newBuild.transform.parent = Launcher.transform;
                // Right after Instantiate the object's position is still the prefab's, so it
                // becomes the local offset from the launcher when following.
                newBuild.transform.localPosition = newBuild.transform.position;
            }
            else
            {
                int xDir = -1;
                if (Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                {
                    xDir = 1;
                }
                // The prefab's x offset is mirrored by the launcher's facing and applied relative
                // to ActChar. With a prefab x of 2, facing backward and ActChar at x 10, the
                // result is 8.
                newBuild.transform.localPosition = new Vector3(ActChar.transform.position.x + xDir * newBuild.transform.position.x, ActChar.transform.position.y + newBuild.transform.position.y, newBuild.transform.position.z);
            }
        }

        // The sphere is optional and is reused by name in the same way. If its prefab does not
        // load, sphereBuild stays null.
        if (!string.IsNullOrEmpty(sphere))
        {
            sphereBuild = GameObject.Find(sphere + "(Clone)");
            if (sphereBuild == null)
            {
                UnityEngine.Object effObj = RENNETIXResource.Load("Prefabs/SkillArea/" + sphere);
                if (effObj != null)
                {
                    sphereBuild = UnityEngine.Object.Instantiate(effObj) as GameObject;
                }
            }
        }

        if (newBuild == null)
        {
            Debug.Log("Don't find SkillArea:" + name);
            return;
        }

        // The sphere is centred on ActChar's x without mirroring and raised by its own prefab y,
        // and it is made solid.
        if(sphereBuild!=null)
        {
            sphereBuild.name = sphere + "(Clone)";
            sphereBuild.layer = 8;
            sphereBuild.transform.localPosition = new Vector3(ActChar.transform.position.x, ActChar.transform.position.y + sphereBuild.transform.position.y, sphereBuild.transform.position.z);
            sphereBuild.GetComponent<Collider>().isTrigger = false;
        }

        // When missiles are cleared, half the obstacle's x scale is passed to Init as the width
        // and the collider is left as authored. Otherwise the width stays 0 and the collider is
        // made solid. A scale of 4 gives a width of 2.
        if (isClearMissle)
        {
            width = newBuild.transform.localScale.x / 2;
        }
        else
        {
            newBuild.GetComponent<Collider>().isTrigger = false;
        }

        // Only obstacles from non-player launchers get PlayerStopCtr.
        if (Launcher.tag != "Player")
        {
            if (newBuild.GetComponent<PlayerStopCtr>() == null)
            {
                newBuild.AddComponent<PlayerStopCtr>();
            }
        }

        if (newBuild.GetComponent<SkillObstacleCtr>() == null)
        {
            newBuild.AddComponent<SkillObstacleCtr>();
        }
        newBuild.GetComponent<SkillObstacleCtr>().Init(width, Launcher, time, isClearMissle, sphereBuild);
    }



    /// <summary>
    /// Always builds three new objects from one prefab. The outer skill area is solid on layer 2.
    /// Under it, a trigger child carries ObstacleBaseOnSideCtr for the side-dependent events, and a
    /// solid child acts as a wall on the launcher's layer. Collision-ignore pairs are then set up
    /// for the tagged characters that exist at call time.
    /// </summary>
    public static void ObstacleBaseOnSide(GameObject ActChar, GameObject Launcher, float time, bool isClearMissle, string name, bool isFollow, bool isMirror,
       string frontEvent, string backEvent, string skillIDs, float fCoolTime, float bCoolTime, string destoryEvent)
    {
        GameObject prefab = RENNETIXResource.Load("Prefabs/SkillArea/" + name) as GameObject;

        if (prefab == null)
        {
            Debug.Log("Don't find SkillArea:" + name);
            return;
        }

        GameObject newSkillArea = UnityEngine.Object.Instantiate(prefab);
        newSkillArea.name = name + "(Clone)";
        newSkillArea.layer = 2;
        newSkillArea.GetComponent<Collider>().isTrigger = false;
        if (isFollow)
        {
            newSkillArea.transform.parent = ActChar.transform;
            newSkillArea.transform.localPosition = prefab.transform.position;

            // In follow mode the area is parented to ActChar, but the collision ignore is set
            // against the launcher's collider.
            Physics.IgnoreCollision(newSkillArea.GetComponent<Collider>(), Launcher.GetComponent<Collider>(), true);
        }
        else
        {
            int xDir = -1;
            if (Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
            {
                xDir = 1;
            }
            newSkillArea.transform.localPosition = new Vector3(ActChar.transform.position.x + xDir * prefab.transform.position.x, ActChar.transform.position.y + prefab.transform.position.y, prefab.transform.position.z);
        }


        // This is a snapshot of NPC- and Player-tagged objects at call time. Objects spawned or
        // tagged later get no ignore pairs.
        GameObject[] allNPCObjs = GameObject.FindGameObjectsWithTag("NPC");
        GameObject[] allPlayerObjs = GameObject.FindGameObjectsWithTag("Player");

        List<GameObject> otherSide = allNPCObjs.ToList();
        otherSide.AddRange(allPlayerObjs);


        // Both child objects use this layer, chosen only by whether the launcher is tagged Player.
        int selfLayer = 0;

        if (Launcher.tag == "Player")
        {
            selfLayer = (int)GameLayer.LM_Ground;
        }
        else
        {
            selfLayer = (int)GameLayer.LM_Wall;
        }
        //单面障碍体 用于进行反弹行为判定
        GameObject singleDirctionObs = UnityEngine.Object.Instantiate(prefab);
        singleDirctionObs.GetComponent<Collider>().isTrigger = true;
        singleDirctionObs.transform.parent = newSkillArea.transform;
        singleDirctionObs.transform.localPosition = Vector3.zero;
        singleDirctionObs.layer = selfLayer;

        if (singleDirctionObs.GetComponent<ObstacleBaseOnSideCtr>() == null)
        {
            singleDirctionObs.AddComponent<ObstacleBaseOnSideCtr>();
        }

        singleDirctionObs.GetComponent<ObstacleBaseOnSideCtr>().Init(ActChar, Launcher, time, selfLayer, isClearMissle, isMirror, frontEvent, backEvent, skillIDs, fCoolTime, bCoolTime,isFollow, destoryEvent);


        //墙体碰撞

        GameObject physicCollider = UnityEngine.Object.Instantiate(prefab);
        physicCollider.GetComponent<Collider>().isTrigger = false;
        physicCollider.layer = selfLayer;
        physicCollider.transform.parent = newSkillArea.transform;
        physicCollider.transform.localPosition = Vector3.zero;


        // Every tagged object with a collider passes through the wall child. Only the excluded
        // characters below also pass through the outer area.
        for (int index=0;index< otherSide.Count; index++ )
        {
            if (otherSide[index].GetComponent<Collider>() != null)
            {
                //只对物理碰撞体进行碰撞无视
                Physics.IgnoreCollision(otherSide[index].GetComponent<Collider>(), physicCollider.GetComponent<Collider>(),true);
            }

            CharInstanceModel charModel = otherSide[index].GetComponent<CharInstanceModel>();

            if (charModel == null)
            {
                continue;
            }

            // Exclusion applies to characters with InvalidMirror status, characters whose role
            // entity cannot have its main body hit, and Plant species. A character without a role
            // entity is excluded only by the status.
            if (charModel.IsHaveCurrentStatus(StatusFuncType.InvalidMirror) || (charModel.GetComponent<CharCtr>().roleEntity != null && (!charModel.GetComponent<CharCtr>().roleEntity.MainBodyCanBeHit || charModel.GetComponent<CharCtr>().roleEntity.Species == SpeciesType.Plant)))
            {
                //万物对触发器无视碰撞体
                Physics.IgnoreCollision(newSkillArea.GetComponent<Collider>(), charModel.gameObject.GetComponent<Collider>(),true);

                // Both PlayerStopCtr and CharPartCtr children are covered, so every collider part
                // of an excluded character ignores the outer area and the wall child.
                PlayerStopCtr[] allPlayerPart = charModel.gameObject.GetComponentsInChildren<PlayerStopCtr>();
                foreach (PlayerStopCtr obj in allPlayerPart)
                {
                    //忽略镜体和单位的碰撞(这样单位也进不了镜体，有否要添加，忽略镜子和单体的全部部件的碰撞，但不忽略镜面触发体)
                    Physics.IgnoreCollision(newSkillArea.GetComponent<Collider>(), obj.gameObject.GetComponent<Collider>(),true);
                    //忽略镜面碰撞体与单位的身体部件碰撞体
                    Physics.IgnoreCollision(obj.gameObject.GetComponent<Collider>(), physicCollider.GetComponent<Collider>(),true);
                }


                CharPartCtr[] parts = charModel.gameObject.GetComponentsInChildren<CharPartCtr>();
                foreach (CharPartCtr part in parts)
                {
                    //忽略镜体和单位的碰撞(这样单位也进不了镜体，有否要添加，忽略镜子和单体的全部部件的碰撞，但不忽略镜面触发体)
                    Physics.IgnoreCollision(newSkillArea.GetComponent<Collider>(), part.GetComponent<Collider>(),true);
                    //忽略镜面碰撞体与单位的身体部件碰撞体
                    Physics.IgnoreCollision(part.gameObject.GetComponent<Collider>(), physicCollider.GetComponent<Collider>(),true);
                }
            }
        }
    }


    /// <summary>
    /// Loads the effect prefab and the area prefab and returns with a log if either is missing. It
    /// places the effect, builds a GravityCtr area at the effect's position and registers that area
    /// in the actor's m_CastedMissileList. It can also attach a damage area.
    /// </summary>
    public static void CreatGravity(GameObject skillCaster, GameObject Actor, int maxCatchNum, int resistibility, CampType casterSide,
        string effName, string areaName, float speed, GameObject followPoint, string skillName, string damageArea, string DamageSkillInfo, float lifeTime = 0, float CharGravityTime =0)
    {
        UnityEngine.Object o = RENNETIXResource.Load("Prefabs/Effects/" + effName);
        GameObject prefab = o as GameObject;
        if (prefab == null)
        {
            UnityEngine.Debug.Log("Can not find effect Object named: " + effName);
            return;
        }

        UnityEngine.Object skillArea = RENNETIXResource.Load("Prefabs/SkillArea/" + areaName);
        GameObject skillAreaPrefab = skillArea as GameObject;
        if (skillAreaPrefab == null)
        {
            UnityEngine.Debug.Log("Can not find skillArea Object named: " + areaName);
            return;
        }

        GameObject newEff = UnityEngine.Object.Instantiate(prefab);
        // Facing is captured once and passed to GravityCtr.Init, so a later turn does not change
        // the pull.
        bool isCharForword = Actor.GetComponent<CharCtr>().GetCharStateParams().IsCharForword;

        // Placement priority is followPoint, then skillCaster, then a point 5 units ahead of Actor
        // at z 0. With Actor at x 3 facing backward, the effect is placed at x -2.
        if (followPoint != null)
        {
            newEff.transform.parent = followPoint.transform;
            newEff.transform.localPosition = prefab.transform.position;
            newEff.transform.localRotation = prefab.transform.localRotation;
            newEff.transform.localScale = prefab.transform.localScale;
        }
        else if (skillCaster != null)
        {
            newEff.transform.position = skillCaster.transform.position;
            newEff.transform.localRotation = skillCaster.transform.localRotation;
            newEff.transform.localScale = skillCaster.transform.localScale;
        }
        else
        {
            int xDir = -1;
            if (Actor.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
            {
                xDir = 1;
            }
            newEff.transform.position = new Vector3(Actor.transform.position.x + xDir * 5, Actor.transform.position.y, 0);
            newEff.transform.localRotation = Quaternion.identity;
        }

        GameObject newSkillCollider = UnityEngine.Object.Instantiate(skillAreaPrefab);
        // The area shares the effect's parent, so with a followPoint it moves along with the
        // effect.
        if (newEff.transform.parent != null)
        {
            newSkillCollider.transform.parent = newEff.transform.parent.transform;
        }
        newSkillCollider.transform.position = newEff.transform.position;
        newSkillCollider.transform.localRotation = skillAreaPrefab.transform.localRotation;
        newSkillCollider.transform.localScale = skillAreaPrefab.transform.localScale;

        GravityCtr gravity = newSkillCollider.GetComponent<GravityCtr>();
        if (gravity == null)
        {
            gravity = newSkillCollider.AddComponent<GravityCtr>();
        }
        //决定引力持续时间
        float currentLifeTime = 0;
        // A lifeTime of 0 takes the duration from the effect's EffectCtr.lasttime, which requires
        // EffectCtr on that prefab.
        if(lifeTime ==0)
        {
            currentLifeTime =newEff.GetComponent<EffectCtr>().lasttime;
        }
        else
        {
            currentLifeTime = lifeTime;
        }

        // Actors whose name contains "_Caster" get their LifeTimeCtr synced, so they last exactly
        // as long as the gravity.
        if (Actor.name.Contains("_Caster"))
        {
            Actor.GetComponent<LifeTimeCtr>().m_LifeTime = currentLifeTime;
        }

        gravity.Init(Actor, resistibility, newEff.transform.position, casterSide, maxCatchNum, 0, 0f, speed, isCharForword, currentLifeTime, skillName, CharGravityTime);

        Actor.GetComponent<CharCtr>().m_CastedMissileList.Add(newSkillCollider);

        // The damage area is built only when both strings are non-empty. A missing damage prefab
        // returns after the gravity is already running, so the pull works without damage.
        if (!string.IsNullOrEmpty(damageArea) && !string.IsNullOrEmpty(DamageSkillInfo))
        {
            UnityEngine.Object damageAreaEffect = RENNETIXResource.Load("Prefabs/SkillArea/" + damageArea);
            GameObject damageAreaPrefab = damageAreaEffect as GameObject;
            if (damageAreaPrefab == null)
            {
                UnityEngine.Debug.Log("Can not find skillArea Object named: " + damageArea);
                return;
            }

            GameObject newDamageeff = UnityEngine.Object.Instantiate(damageAreaPrefab);
            newDamageeff.layer = 28;

            newDamageeff.transform.position = newSkillCollider.transform.position;
            newDamageeff.transform.localRotation = damageAreaPrefab.transform.localRotation;
            newDamageeff.transform.localScale = damageAreaPrefab.transform.localScale;
            newDamageeff.GetComponent<Collider>().isTrigger = true;
            newDamageeff.AddComponent<GravityDamageCtr>();
            newDamageeff.GetComponent<GravityDamageCtr>().Init(DamageSkillInfo, Actor);

            // Linking the damage area to the GravityCtr ties the two together.
            gravity.damageArea = newDamageeff;
        }
    }


    /// <summary>
    /// Does nothing when the receiver has no CharCtr. An empty part targets the whole body, and
    /// otherwise only the named part changes. isAddMaterial is checked only for players with no
    /// part, and isChangeAll only for non-players with no part. With a part given, players have the
    /// part's mesh replaced while others have it added.
    /// </summary>
    public static void ChangeMaterials(GameObject Launcher, GameObject Receiver, float changeTime, string part, string materialName, bool isChangeAll, bool isAddMaterial)
    {
        CharCtr currentChar = Receiver.GetComponent<CharCtr>();

        if (currentChar == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(part))
        {

            if (Receiver.tag == "Player")
            {
                if (isAddMaterial)
                {
                    currentChar.BodyAddMaterial(materialName, changeTime);
                }
                else
                {
                    currentChar.UpdateAllSkinnedMesh(materialName, changeTime);
                }
            }
            else
            {
                if (isChangeAll)
                {
                    currentChar.UpdateAllSkinnedMesh(materialName, changeTime);
                }
                else
                {
                    currentChar.AddMaterials(materialName, changeTime, Receiver);
                }
            }
        }
        else
        {
            if (Receiver.tag == "Player")
            {
                currentChar.UpdatePartSkinnedMesh(materialName, part, changeTime);
            }
            else
            {
                currentChar.AddPartSkinnedMesh(materialName, part, changeTime);
            }
        }
    }

}
