/*
 * Spawns skill missiles and switches distant scene objects on and off. CreatObjectMultiple reads
 * missile parameters from a skill event and may spawn and parent a born-area object. It then
 * starts CoroutineCreateObject on the given MonoBehaviour. The coroutine collects enemy targets in
 * range and line of sight, then spawns one missile per step through CreatObjectOne, waiting
 * between them, and destroys the born area after the last. ActiveObjs toggles objects from the
 * shared static ObjList each time it is called. IsHaveBox is the line-of-sight test used for
 * targeting.
 */
using Assets.Scripts.Model.Entity;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Model.Logic
{
    public class LGameObjectManager
    {

        /// <summary>
        /// 场景中需要按距离激活的物体
        /// </summary>
        public static List<GateGameObject> ObjList = new List<GateGameObject>();
        // 所有门集合
        public static List<GameObject> AllDoorList = new List<GameObject>();
        // 所有 所有联动的机关集合
        public static List<GameObject> AllSwitchList = new List<GameObject>();
        /// <summary>
        /// 发射弹道
        /// </summary>
        /// <param name="skillCaster"></param>
        /// <param name="missileCaster"></param>
        /// <param name="info"></param>
        /// <param name="behaviour"></param>
       /// <param name="target"></param>
        public static void CreatObjectMultiple(GameObject skillCaster, GameObject missileCaster, SkillEventAnalysisInfo info,
            MonoBehaviour behaviour, GameObject target = null)
        {
            // Index 0 is not read here; indices 1 to 4 are required and 5 to 10 are optional. Each
            // optional one is read only when Count is above its index, so a 6-entry list reads
            // index 5 and leaves the rest at their defaults.
            var objectName = info.GetEventParams<string>(1);                //模型ID
            var maxMissileCount = info.GetEventParams<int>(2);              //发射数量
            var angle = info.GetEventParams<float>(3);                      //角度
            // The wait in seconds after each missile, the last one included.
            var delay = info.GetEventParams<float>(4);                      //延迟

            var bronObjName = string.Empty;                                 //发射地点
            if (info.EventParams.Count > 5)
                bronObjName = info.GetEventParams<string>(5);



            var nearPlayerX = false;                                        //是否跟着角色
            if (info.EventParams.Count > 6)
                nearPlayerX = info.GetEventParams<bool>(6);

            var nearPlayerY = false;                                        //是否跟着角色
            if (info.EventParams.Count > 7)
                nearPlayerY = info.GetEventParams<bool>(7);

            var pointName = string.Empty;                               //目标点

            if (info.EventParams.Count > 8)
                pointName = info.GetEventParams<string>(8);

            // "None" is used when index 9 is absent; whatever value ends up here must parse as an
            // AttackForwad member in CreatObjectOne.
            var attackForward = "None";
            if (info.EventParams.Count > 9)
                attackForward = info.GetEventParams<string>(9);

            var offset = Vector3.zero;

            if (info.EventParams.Count > 10)
            {
                // Index 10 is a vector written as text and parsed by OneParamet, falling back to
                // zero; it is added to every missile's final position.
                offset = (Vector3)Assets.Scripts.Model.Entity.OneParamet.GetParametValue(info.GetEventParams<string>(10), "vector3", Vector3.zero);
            }
            GameObject bronObj = null;
            if (!string.IsNullOrEmpty(bronObjName))
            {
                var bronURI = "Prefabs/Missiles/MissileBornArea/" + bronObjName;
                var bronObject = RENNETIXResource.Load(bronURI);
                // A missing prefab is only logged and bronObj stays null, so missiles then spawn
                // around the caster.
                if (bronObject == null)
                {
                    Debug.Log("LaunchMissile Invaild MissileBornArea" + bronObjName);
                }
                else
                {
                    bronObj = UnityEngine.Object.Instantiate(bronObject) as GameObject;
                    // The born area goes under the named child point when the caster has CharCtr
                    // and the child is found; otherwise it goes under the caster itself. Passing
                    // false to SetParent keeps the prefab's local transform relative to the new
                    // parent.
                    if (!string.IsNullOrEmpty(pointName))
                    {
                        Transform targetPoint = null;
                        if (missileCaster.GetComponent<CharCtr>())
                        {
                            targetPoint = Utility.FindChild(missileCaster.transform, pointName);
                        }
                        if (targetPoint == null)
                        {
                            bronObj.transform.SetParent(missileCaster.transform, false);
                        }
                        else
                        {

                            bronObj.transform.SetParent(targetPoint, false);
                        }
                    }
                    else
                    {
                        bronObj.transform.SetParent(missileCaster.transform, false);
                    }

                }
            }


            // The coroutine runs on behaviour, so it stops if that object is destroyed or
            // deactivated.
            behaviour.StartCoroutine(CoroutineCreateObject(maxMissileCount, bronObj, nearPlayerX, nearPlayerY, skillCaster,
                missileCaster, objectName, info, angle, delay, offset, target, pointName, attackForward));
        }
        public static IEnumerator CoroutineCreateObject(int maxMissileCount, GameObject missileBronArea, bool nearPlayerX, bool nearPlayerY, GameObject skillCaster, GameObject missileCaster, string objectName, SkillEventAnalysisInfo info, float angle, float delay, Vector3 offset, GameObject target = null, string pointName = "", string attackForward = "")
        {
            Vector3 missilePosition = Vector3.zero;
            // The skill caster is used when given, else the missile caster; its camp decides who
            // counts as an enemy.
            var realCaster = skillCaster != null ? skillCaster : missileCaster;

            List<GameObject> characterList = new List<GameObject>();

            // Candidates are every NPC-tagged object plus the current player, minus the caster
            // itself.
            List<GameObject> npclist = GameObject.FindGameObjectsWithTag("NPC").ToList();
            npclist.Add(LPlayerStatus.GetCurrentPlayer());
            npclist.Remove(realCaster);

            // The camp is read from the real caster before the born area replaces it. Side checks
            // therefore use the caster, while distances below are measured from the born area.
            var realCasterCharinstance = realCaster.GetComponent<CharInstanceModel>();
            if (missileBronArea != null)//如果是方块的话
            {
                realCaster = missileBronArea;
            }

            //先把满足条件的加入LIST
            for (int i = 0; i < npclist.Count; i++)
            {
                var candidateCharinstance = npclist[i].GetComponent<CharInstanceModel>();
                // A candidate qualifies only when both objects carry CharInstanceModel, neither
                // side is NonStandPoint, the sides differ, and the candidate has a roleEntity.
                if (candidateCharinstance != null && realCasterCharinstance != null && realCasterCharinstance.RoleStatus.SideNum != CampType.NonStandPoint && candidateCharinstance.RoleStatus.SideNum != CampType.NonStandPoint && realCasterCharinstance.RoleStatus.SideNum != candidateCharinstance.RoleStatus.SideNum && npclist[i].GetComponent<CharCtr>().roleEntity != null)
                {
                    // Objects whose name contains "_Caster" are never taken as targets.
                    if (npclist[i].name.Contains("_Caster")) continue; //把技能的施放者 另外 计算 替身
                    if (npclist[i].GetComponent<CharCtr>().roleEntity.MainBodyCanBeHit)//脚踩点的方式
                    {
                        
                        // Whole-body targets are measured from their collider middle. Distance is
                        // in the XY plane only, because z is zeroed on both points.
                        var pos = AreaDetectionCtr.GetColliderMiddle(npclist[i]);
                        var targetPosition = new Vector3(pos.x, pos.y, 0);
                        var objPos = new Vector3(realCaster.transform.position.x, realCaster.transform.position.y, 0);
                        var distance = Vector3.Distance(targetPosition, objPos);
                        // Truncating to int keeps this equal to a distance below 12, e.g. 11.9
                        // passes and 12.0 does not. A hit from IsHaveBox also excludes the target.
                        if ( (int)distance < 12 && !IsHaveBox(objPos, targetPosition))
                        {
                  
                            characterList.Add(npclist[i]);
                        }
                    }
                    else //头打脸的方式
                    {
                        // Part-based characters add each visible part (CurrentScale above 0) that
                        // is in range. One character can therefore appear several times and draw
                        // several missiles.
                        CharPartCtr[] compents = npclist[i].GetComponentsInChildren<CharPartCtr>();
                        if (compents.Length > 0)
                        {
                            for(int index=0;index< compents.Length; index++)
                            {
                                var partpos = compents[index].transform.position;
                                var targetPosition = new Vector3(partpos.x, partpos.y, 0);
                                var objPos = new Vector3(realCaster.transform.position.x, realCaster.transform.position.y, 0);
                                var distance = Vector3.Distance(targetPosition, objPos);
                                if ((int)distance < 12 && compents[index].CurrentScale > 0 && !IsHaveBox(objPos,targetPosition))
                                {
                                    characterList.Add(compents[index].gameObject);
                                }
                            }
                        }
                    }

                }
            }

            // Stays 0 unless the caster has the AverageMissileInitAngle status for this skill.
            int addAngle = 0;

            if (missileCaster != null)
            {
                if (missileCaster.GetComponent<CharCtr>() != null)
                {
                    //增加数量
                    maxMissileCount = maxMissileCount + Status.TriggerAddMissileNum(missileCaster,info.SkillID);  //当有技能增加弹道时
                    var isAverageAngle = Status.IsTriggerStatusBySkillID(missileCaster, Assets.Scripts.Model.Entity.StatusFuncType.AverageMissileInitAngle, info.SkillID);  //当有技能改变弹道发射角度必须
                    if (isAverageAngle)
                    {
                        // Integer division: 3 missiles give 60, so missile i gets 0, 60 and 120
                        // through addAngle * i; 7 missiles give 25.
                        addAngle = 180 / maxMissileCount;  //则按发射次数自动计算发射初始角度
                    }
                }
            }

            // Vertical follow values handed out in turn: 0.5, 0, -0.5, then 0.5 again for the
            // fourth missile, since j wraps to 0 after the third.
            var noTargetMoveYs = new float[]{ 0.5f, 0, -0.5f };
            int j = 0;
            for (int i = 0; i < maxMissileCount; i++)
            {
                if (missileBronArea != null)
                {
                    // A born area whose name contains "Lachesis_1009" is moved before each shot to
                    // the player's GetRobotBall object.
                    if (missileBronArea.name.Contains("Lachesis_1009"))
                    {
                        missileBronArea.transform.position =  LPlayerStatus.GetCurrentPlayer().GetComponent<PlayerController>().GetRobotBall().transform.position;
                    }
                    missilePosition = new Vector3();
                    // Picks a random point in a box centred on the born area and sized by its
                    // lossy scale; scale (4, 2, 0) gives x in -2..2, y in -1..1 and z at 0.
                    missilePosition.x = UnityEngine.Random.Range(-missileBronArea.transform.lossyScale.x / 2.0f, missileBronArea.transform.lossyScale.x / 2.0f);
                    missilePosition.y = UnityEngine.Random.Range(-missileBronArea.transform.lossyScale.y / 2.0f, missileBronArea.transform.lossyScale.y / 2.0f);
                    missilePosition.z = UnityEngine.Random.Range(-missileBronArea.transform.lossyScale.z / 2.0f, missileBronArea.transform.lossyScale.z / 2.0f);
                }

                //这里对弹道的发射方向确定
                if (characterList.Count > 0)
                { 
                    // Targets are handed out in list order; once missiles outnumber targets, the
                    // rest take random ones. For example, 2 targets and 4 missiles give targets 0
                    // and 1, then two random picks.
                    if (i >= characterList.Count)
                    {
                        CreatObjectOne(skillCaster, missileCaster, objectName, info, missilePosition, angle, nearPlayerX, nearPlayerY, offset, target, missileBronArea, characterList[UnityEngine.Random.Range(0, characterList.Count)], pointName, attackForward, addAngle * i, noTargetMoveYs[j]);
                    }
                    else
                    {
                        CreatObjectOne(skillCaster, missileCaster, objectName, info, missilePosition, angle, nearPlayerX, nearPlayerY, offset, target, missileBronArea, characterList[i], pointName, attackForward, addAngle * i, noTargetMoveYs[j]);
                    }
                }
                else
                {
                    // With no target in range, missiles get no follow target.
                    CreatObjectOne(skillCaster, missileCaster, objectName, info, missilePosition, angle, nearPlayerX, nearPlayerY, offset, target, missileBronArea, null, pointName, attackForward, addAngle * i, noTargetMoveYs[j]);
                }
                j++;
                if (j >= noTargetMoveYs.Length)
                {
                    j = 0;
                }
                // The wait follows each missile, so the born area is destroyed one delay after the
                // last shot.
                yield return new WaitForSeconds(delay);

                if (i == maxMissileCount - 1 && missileBronArea != null)
                {
                    //范围区域销毁
                    UnityEngine.Object.Destroy(missileBronArea);
                }
            }

        }

        public static void CreatObjectOne(GameObject skillCaster, GameObject missileCaster, string objectName, SkillEventAnalysisInfo info, Vector3 missilePosition, float angle, bool nearPlayerX, bool nearPlayerY, Vector3 offset,
            GameObject target = null, GameObject missileBronArea = null,
            GameObject missleFollowTarget = null, string pointName = "", string attackForward = "", int AddInitAngle = 0, float NoTargetMoveY = 0)
        {
            // Without a missile caster nothing is spawned.
            if (missileCaster == null)
            {
                Debug.Log("This one must be have father");
                return;
            }
            try
            {
                var missileUri = "Prefabs/Missiles/MissileObjs/" + objectName;
                GameObject missileObj = null;
                try
                {
                    // The prefab path is the fixed missile folder plus objectName. If loading or
                    // instantiating throws, missileObj stays null and the next access throws into
                    // the outer catch, which only logs.
                    var missilePrefabObj = RENNETIXResource.Load(missileUri);
                    missileObj = UnityEngine.Object.Instantiate(missilePrefabObj) as GameObject;
                }
                catch (Exception e)
                {
                    Debug.Log("LaunchMissile Invaild MissileObjs" + objectName + " ex:" + e.Message);
                }

                //对射出角度进行判断
                if (missilePosition == Vector3.zero)
                {
                 
                    if (missileCaster.GetComponent<CharCtr>() && !missileCaster.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                    {
                        // Facing backward mirrors the x offset and turns the missile 180 degrees
                        // about y; a prefab at (1, 0.5, 0) with the caster at (10, 0, 0) ends at
                        // (9, 0.5, 0).
                        missileObj.transform.position = missileCaster.transform.position + new Vector3(-missileObj.transform.position.x, missileObj.transform.position.y, missileObj.transform.position.z);
                        missileObj.transform.localEulerAngles = new Vector3(missileObj.transform.localEulerAngles.x, missileObj.transform.localEulerAngles.y + 180, missileObj.transform.localEulerAngles.z);
                    }
                    else
                    {
                        missileObj.transform.position = missileCaster.transform.position + missileObj.transform.position;
                    }

                }
                else
                {
                    // Random positions are relative to the born area when there is one, otherwise
                    // to the caster.
                    if (missileBronArea == null)
                    {
                        missileObj.transform.position = missileCaster.transform.position + missilePosition;
                    }
                    else
                    {
                        missileObj.transform.position = missileBronArea.transform.position + missilePosition;
                    }

                }

                //处理随主角X轴的情况
                if (nearPlayerX)
                {
                    // X is replaced by the player's x, overriding the position computed above.
                    missileObj.transform.position = new Vector3(LPlayerStatus.GetCurrentPlayer().transform.position.x, missileObj.transform.position.y,
                                                                            missileObj.transform.position.z);
                }

                //处理随主角Y轴的情况
                if (nearPlayerY)
                {
                    var playerCollider = LPlayerStatus.GetCurrentPlayer().GetComponent<CapsuleCollider>();
                    if (playerCollider != null)
                    {
                        // Y goes to the player's mid-height when a CapsuleCollider exists, e.g.
                        // player y 2 with height 1.8 gives 2.9; otherwise it goes to the player's
                        // origin.
                        missileObj.transform.position = new Vector3(missileObj.transform.position.x, LPlayerStatus.GetCurrentPlayer().transform.position.y + playerCollider.height * 0.5f,
                                                                         missileObj.transform.position.z);
                    }
                    else
                    {
                        missileObj.transform.position = new Vector3(missileObj.transform.position.x, LPlayerStatus.GetCurrentPlayer().transform.position.y,
                                                                          missileObj.transform.position.z);
                    }
                }
                // The event offset is added last, after any player-follow override.
                missileObj.transform.position += offset;


                GameObjectBase gameObjectBase = missileObj.GetComponent<GameObjectBase>();
                if (gameObjectBase == null)
                {
                    // Prefabs without GameObjectBase get one, so the fields below can always be
                    // set.
                    gameObjectBase = missileObj.AddComponent<GameObjectBase>();
                }
                var attacker = skillCaster != null ? skillCaster : missileCaster;
                var objModel = LBase.Get<EGameObject>(gameObjectBase.MissileID);
                //赋值
                gameObjectBase.SkillCaster = attacker;
                gameObjectBase.MissleCaster = missileCaster;
                gameObjectBase.AttackTarget = target;
                // Converts radians to degrees, e.g. PI / 2 gives 90.
                gameObjectBase.BirthAngle = angle / Mathf.PI * 180;
                gameObjectBase.CastedSkillID = info.SkillID;
                gameObjectBase.FollowTarget = missleFollowTarget;
                // Throws when attackForward names no AttackForwad member; the outer catch logs it,
                // and the fields after this line stay unset.
                gameObjectBase.attackForward = (AttackForwad)Enum.Parse(typeof(AttackForwad), attackForward);
                gameObjectBase.IsNearPlayerX = nearPlayerX;
                gameObjectBase.AddAngle = AddInitAngle;
                gameObjectBase.FollowY = NoTargetMoveY;
                if (attacker.GetComponent<CharCtr>() != null)
                {
                    // The missile is recorded on the attacker, which is the skill caster when
                    // present rather than the missile caster.
                    attacker.GetComponent<CharCtr>().m_CastedMissileList.Add(missileObj);
                }

            }
            catch (Exception ex)
            {
                Debug.Log("弹道" + objectName + "创建失败！"+ex.StackTrace);
            }
        }
        /// <summary>
        /// 激活游戏物体
        /// </summary>
        public static void ActiveObjs()
        {
            // Only Type 1 entries with a live object are toggled, and each such object must carry
            // CharCtr with a roleEntity.
            foreach (var objview in ObjList)
            {
                if (objview.Type != 1)
                {
                    continue;
                }

                if (objview.Obj == null)
                {
                    continue;
                }
                var _charctr = objview.Obj.GetComponent<CharCtr>();
                // Uses full 3D distance from the gate camera. Beyond the role's DisableDistance
                // the object is deactivated, otherwise activated. SetActive is called only when
                // the state changes.
                if (Vector3.Distance(objview.Obj.transform.position, LWeather.GetGateCamera().transform.position) >
                    _charctr.roleEntity.DisableDistance)
                {
                    if (objview.Obj.activeSelf)
                    {
                        objview.Obj.SetActive(false);
                    }
                }
                else
                {
                    if (!objview.Obj.activeSelf)
                    {
                        objview.Obj.SetActive(true);
                    }
                }
            }

        }
        // 检测两点之间是否有障碍物
        public static bool IsHaveBox(Vector3 startpos,Vector3 EndPos)
        {
            // The ray runs from start toward end for exactly their distance, so colliders past the
            // end point are ignored.
            var dir =  Vector3.Normalize(EndPos- startpos );
            var distance = Vector3.Distance(EndPos, startpos);
            var ray = new Ray() { origin = startpos, direction = dir };
            RaycastHit hit;
            
            // Only colliders on the layers in the fixed mask count. True means something lies
            // between the two points.
            bool UnWalk = Physics.Raycast(ray, out hit, distance, 8193);
            return UnWalk;
        }
        
    }
}
