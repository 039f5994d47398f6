/*
 * Static helpers for combat skill events, part of the partial class SkillEventsAct. The sling
 * methods pick targets, then spawn one projectile per target from an effects prefab and hand it to
 * a SlingCtr. GraspTheCastBegin freezes a single grabbed character and can attach it to the
 * caster's grip point. BlackScreen and BlackScreenClose are a pair linked only by the object name
 * "BlackCtr". AddHP applies damage or healing, redirects part hits to their owning character, then
 * plays sound, a hit effect chosen by the specify string, HP numbers and HP UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using System.Linq;
using DG.Tweening;

/// <summary>
/// 技能事件操作逻辑
/// </summary>
public partial class SkillEventsAct
{

    /// <summary>
    /// 使用捕捉技能 
    /// </summary>
    /// <param name="skillCaster">发射魔法的人</param>
    /// <param name="effectName">效果名称</param>
    /// <param name="bindObjName">飞行道具绑定的对象名称</param>
    /// <param name="maxCatchNum">最大抓捕数量</param>
    /// <param name="changeHP">和谁抓捕（0==静态 1==玩家 2==敌人 3==盟友) </param>
    /// <param name="resistibility">抵抗力（ResistibilityType)</param>
    public static void SkillSlingBaseOnArea(GameObject skillCaster, string effectName, int maxCatchNum, int changeHP, int resistibility, string bindObjName, float BackDelayTime, int skillID, List<GameObject> targets,bool isFriendly, float per ,float OutTime, float backTime)
    {

        // The caster must carry a CharInstanceModel, because its status list decides the
        // invincibility filter below; without one nothing is spawned.
        CharInstanceModel owner = skillCaster.GetComponent<CharInstanceModel>();

        if (owner == null)
        {
            Debug.Log("SkillSling skillCaster not have CharCtr!");
            return;
        }

        List<GameObject> catchList = new List<GameObject>();

        //循环所有目标
        foreach (var tar in targets)
        {
            // This uses continue rather than break, so the whole list is still walked after
            // maxCatchNum is reached. Entries without a CharInstanceModel are never caught.
            if (catchList.Count >= maxCatchNum || tar.gameObject.GetComponent<CharInstanceModel>() == null) continue;//找到了足够目标
            else
            {
                //处理重复封印无效
                if (!owner.IsHaveCurrentStatus(StatusFuncType.InvalidInvincible) && tar.gameObject.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.InvalidInvincible)) continue;
                else catchList.Add(tar.gameObject);
            }
        }

        //循环添加封印球
        foreach (GameObject receiverChar in catchList)
        {
            // The prefab is loaded and instantiated once per caught target, so three targets give
            // three separate projectiles.
            UnityEngine.Object pointEffect = RENNETIXResource.Load("Prefabs/Effects/" + effectName, typeof(GameObject));
            GameObject bullet = (GameObject)UnityEngine.Object.Instantiate(pointEffect);
            Transform bindObj = null;
            // Objects tagged "Player" always launch from Point038 under Point033 and ignore
            // bindObjName. Everyone else looks up bindObjName under the caster.
            if (skillCaster.tag == "Player")
            {
                bindObj = Utility.FindChild(skillCaster.transform.FindChild("Point033"), "Point038");
            }
            else
            {
                bindObj = Utility.FindChild(skillCaster.transform, bindObjName);
            }
            // A SlingCtr is added only if the prefab lacks one, so Init below always finds a
            // component.
            if (bullet.GetComponent<SlingCtr>() == null)
            {
                bullet.AddComponent<SlingCtr>();
            }
            // Each projectile gets the same caster, resistance, changeHP mode, timings and
            // friendly flag; only receiverChar differs.
            bullet.GetComponent<SlingCtr>().Init(skillCaster, receiverChar, resistibility, changeHP, bindObj, BackDelayTime, skillID, isFriendly, per, OutTime, backTime);
        }
    }


    /// <summary>
    /// 使用捕捉技能 
    /// 支持静态对象。是否抓到对方由系数决定
    /// </summary>
    /// <param name="skillCaster">发射魔法的人</param>
    /// <param name="effectName">效果名称</param>
    /// <param name="bindObjName">飞行道具绑定的对象名称</param>
    /// <param name="maxCatchNum">最大抓捕数量</param>
    /// <param name="changeHP">和谁抓捕（0==静态 1==玩家 2==敌人 3==盟友) </param>
    /// <param name="resistibility">抵抗力（ResistibilityType)</param>
    public static void SkillSling(GameObject skillCaster, string effectName,float detectionDistance, int maxCatchNum, int changeHP, int resistibility, string bindObjName, float BackDelayTime, int skillID, float OutTime, float backTime)
    {

        CharInstanceModel owner = skillCaster.GetComponent<CharInstanceModel>();

        if (owner == null)
        {
            Debug.Log("SkillSling skillCaster not have CharCtr!");
            return;
        }

        List<GameObject> List = new List<GameObject>();
        // Unlike SkillSlingBaseOnArea, candidates come from every CharInstanceModel in the scene,
        // not from a passed-in list.
        CharInstanceModel[] allchar = GameObject.FindObjectsOfType<CharInstanceModel>();
        foreach (CharInstanceModel tar in allchar)
        {
            // The distance is measured in 3D between transform positions. With detectionDistance
            // 5, a target 5.0 away is kept and one 5.01 away is skipped.
            if(Vector3.Distance(tar.transform.position, skillCaster.transform.position) > detectionDistance)
            {
                continue;
            }
            // Targets with InvalidInvincible are skipped unless the caster has it too. Only
            // characters on another side that are not NonStandPoint are added. The caster shares
            // its own side, so it is never caught. Adding stops once the list holds maxCatchNum.
            if (!owner.IsHaveCurrentStatus(StatusFuncType.InvalidInvincible) && tar.IsHaveCurrentStatus(StatusFuncType.InvalidInvincible)) continue;
            else if (owner.RoleStatus.SideNum != tar.RoleStatus.SideNum
                && tar.RoleStatus.SideNum != CampType.NonStandPoint
                && List.Count < maxCatchNum) List.Add(tar.gameObject);//找到了足够目标
        }
        
        //循环添加封印球
        foreach (GameObject receiverChar in List)
        {
            UnityEngine.Object pointEffect = RENNETIXResource.Load("Prefabs/Effects/" + effectName, typeof(GameObject));
            GameObject bullet = (GameObject)UnityEngine.Object.Instantiate(pointEffect);
            Transform bindObj = null;
            if (skillCaster.tag == "Player")
            {
                bindObj = Utility.FindChild(skillCaster.transform.FindChild("Point033"), "Point038");
            }
            else
            {
                bindObj = Utility.FindChild(skillCaster.transform, bindObjName);
            }
            if (bullet.GetComponent<SlingCtr>() == null)
            {
                bullet.AddComponent<SlingCtr>();
            }
            // This variant passes isFriendly as false and per as 0 to every projectile.
            bullet.GetComponent<SlingCtr>().Init(skillCaster, receiverChar, resistibility, changeHP, bindObj, BackDelayTime, skillID, false, 0, OutTime, backTime);
        }
    }

//=========================================================================================================================================================
    #region ==添加禁用格挡状态buffer===

    public static void AddDisableToChar(GameObject tar, float DisableTime)
    {
        // The value only sets m_DisableLastTime; a target without a CharCtr is silently left
        // unchanged.
        if (tar.GetComponent<CharCtr>() != null)
        {
            tar.GetComponent<CharCtr>().GetCharStateParams().m_DisableLastTime= DisableTime;
        }
    }
    #endregion

    #region ==清除技能预警范围结束技能作用===
    public static void ClearSkillArea(GameObject tar)
    {
        // Only objects on the Character layer are processed. Every AreaDetectionCtr found under
        // them has DestoryArea called, and the log line fires only when at least one exists.
        if (tar.layer != (int)ModelLayer.Character) return;
        AreaDetectionCtr[] list = tar.GetComponentsInChildren<AreaDetectionCtr>();
        if (list.Length > 0)
        {
            Debug.Log("Counter!!!");
        }
        for (int i = 0; i < list.Length; i++)
        {
            list[i].DestoryArea();
        }
    }
    #endregion


    #region ==将int转bool===
    /// <summary>
    /// Any nonzero value maps to true, so -1 and 2 both return true.
    /// </summary>
    public static bool IntToBool(int i)
    {
        if (i == 0) return false;
        else return true;
    }
    #endregion

    #region===四舍五入===
    /// <summary>
    /// Rounds half up by comparing the fractional part with 0.5. For 2.5, result is 2 and fraction
    /// 0.5, so CeilToInt gives 3; for 2.4, FloorToInt gives 2.
    /// </summary>
    public static int FloatToInt(float value)
    {
        int result = (int)value;
        float fraction = value - result;
        if (fraction >= 0.5f)
        {
            return Mathf.CeilToInt(value);
        }
        return Mathf.FloorToInt(value);
    }
    #endregion

    #region=====
    //=======怪物尸体触发事件=========
    public static void DeadBodyExecuteEvent(SkillEventAnalysisInfo info, GameObject actChar, List<GameObject> deadBodyList)
    {
        //击退 或者击飞尸体
        if (info.EventName == ParmaEventType.Knockback.ToString() || info.EventName == ParmaEventType.Knockdown.ToString())
        {
            // Parameter index 1 is the push distance and index 2 a delay, but only the distance is
            // used here.
            float BackMovement = info.GetEventParams<float>(1);
            float BackDelayTime = info.GetEventParams<float>(2);
            // The force scales linearly with the distance. For BackMovement 5, power is 100, so
            // each rigidbody receives (40, 100, 0), or (-40, 100, 0) when the attacker faces the
            // other way.
            float power = BackMovement * 20;
            // The direction points up and slightly right. It is mirrored on x when the attacker
            // has a CharCtr and is not facing forward; attackers without a CharCtr keep the
            // right-leaning direction.
            Vector3 backDir = new Vector3(0.4f, 1, 0);
            if (actChar.GetComponent<CharCtr>() != null && !actChar.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                backDir = new Vector3(-0.4f, 1, 0);

            foreach (GameObject tar in deadBodyList)
            {
                // Destroyed bodies leave null entries in the list, and these are skipped.
                if (tar == null)
                    continue;
                Rigidbody[] body = tar.GetComponentsInChildren<Rigidbody>();
                for (int i = 0; i < body.Length; i++)
                {
                    // Continuous dynamic collision is set before the push so fast-moving ragdoll
                    // pieces do not tunnel through geometry. Every rigidbody in the body's
                    // hierarchy gets the same force.
                    body[i].collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                    body[i].AddForce(backDir * power);
                }
            }
        }
    }
    #endregion

    #region==抓取效果===
    /// <summary> 抓取 </summary>
    /// <param name="info">技能事件信息</param>
    /// <param name="actChar">出手的人</param>
    /// <param name="ReceiveChar">受击人列表</param>
    public static void GraspTheCastBegin(SkillEventAnalysisInfo info, GameObject actChar, List<GameObject> ReceiveChar)
    {
        // Only the first receiver in the list is ever grasped; the others are ignored.
        if (ReceiveChar == null || ReceiveChar.Count == 0) return;//没有抓到人
        GameObject receiverChar = ReceiveChar[0];
        // The grab is refused when the target is Invincible and the caster lacks
        // InvalidInvincible. It is also refused when the target is already grasped or is climbing
        // (m_ClimbingPara above 0).
        if (!actChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.InvalidInvincible) && receiverChar.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.Invincible))
            return;//抓取受击者为无敌状态 
        if (receiverChar.GetComponent<CharCtr>().IsGrasped) return;//被抓取者已经被抓取了
        if (receiverChar.GetComponent<CharCtr>().GetCharStateParams().m_ClimbingPara > 0) return;//攀爬不允许抓取

        //如果有抓取点。只有在抓取点没有障碍的时候才发生抓取
        Transform HandPoint = Utility.FindChild(actChar.transform, "GripPoint");
        // The obstacle check runs only when the caster has a "GripPoint" child. Casters without
        // one grasp without it and are not attached to a hand later.
        if(HandPoint!= null)
        {
            Ray r = new Ray();
            r.origin = receiverChar.transform.position;
            r.direction = new Vector3(HandPoint.transform.position.x-receiverChar.transform.position.x,
                HandPoint.transform.position.y - receiverChar.transform.position.y, 0);
            RaycastHit rh;
            // The ray starts at the receiver and points toward the hand in the xy plane. Its
            // length is only the horizontal gap, so with the hand 2 units right and 1 up, the ray
            // runs 2 units along the slanted direction. It only tests layer 24, and only colliders
            // carrying ObstacleEffectCtr block the grab.
            bool bHit = Physics.Raycast(r, out rh, Mathf.Abs(HandPoint.transform.position.x-receiverChar.transform.position.x) , 1 << 24);
            if(bHit && rh.collider.gameObject.GetComponent<ObstacleEffectCtr>() != null)
            {
                return;
            }
        }
        // The event parameters are index 0 for the skill id and index 1 for the animation state
        // played on the victim.
        int skillID = info.GetEventParams<int>(0);
        string animaClipName = info.GetEventParams<string>(1);

        //被抓取者的状态变化
        actChar.GetComponent<CharSkillCtr>().SkillBreak(skillID, actChar.GetComponent<CharCtr>().GetCharStateParams().IsCharForword);
        if (receiverChar.GetComponent<PlayerController>() != null) receiverChar.GetComponent<PlayerController>().enabled = false;
        if (receiverChar.GetComponent<AIContorller>() != null) receiverChar.GetComponent<AIContorller>().enabled = false;
        receiverChar.GetComponent<CharCtr>().GetCharStateParams().SetMoving(MoveType.None);
        // Velocity is zeroed before isKinematic is set, so the body does not carry momentum into
        // the frozen state.
        receiverChar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        receiverChar.GetComponent<Rigidbody>().isKinematic = true;
        receiverChar.GetComponent<CharCtr>().IsStatic = true;
        receiverChar.GetComponent<CharCtr>().GetCharStateParams().TimeOutPlayStandBy = false;
        receiverChar.GetComponent<CharCtr>().GetCharStateParams().TimeOut = true;
        receiverChar.GetComponent<CharSkillCtr>().OnSkillEnds(null);
        receiverChar.GetComponent<CharCtr>().GetCharStateParams().m_IsDisable = true;
        // isRight is true when the receiver is left of the caster or at the same x, and false when
        // it is to the right. This turns the victim to face the caster.
        bool isRight = receiverChar.transform.position.x - actChar.transform.position.x > 0 ? false : true;
        receiverChar.GetComponent<CharCtr>().SetCharForword(isRight, true, false,true);

        //循环每个处理状态
        foreach (Collider col in receiverChar.GetComponentsInChildren<Collider>(true))
        {
            // The true argument also collects colliders on inactive children, so the held
            // character cannot be hit or block anything.
            col.enabled = false;
        }
        
        receiverChar.gameObject.GetComponent<Animator>().Play(animaClipName);
        receiverChar.GetComponent<CharCtr>().IsGrasped = true;

        //需要固定抓取点。比如苦无
        if (HandPoint != null)
        {
            ESkills tarSkill = LBase.Get<ESkills>(skillID);
            receiverChar.GetComponent<CharCtr>().GraspTheCastBeforeParent =receiverChar.transform.parent;
            actChar.GetComponent<CharCtr>().GraspTheCastTarget = receiverChar;
            actChar.GetComponent<CharCtr>().GraspTheCastSkillName = tarSkill.ClipName;

            // The receiver's old parent is stored on its CharCtr before reparenting. The caster
            // records the target and the skill clip name so the grasp can be tracked from the
            // caster's side.
            receiverChar.transform.parent = HandPoint;
            // The local position (0, -1.5) hangs the victim below the hand. The world z is reused
            // as the local z, so depth is kept only while the hand's scale and offset leave z
            // unchanged.
            receiverChar.transform.localPosition = new Vector3(0, -1.5f, receiverChar.transform.position.z);


            // A status entry is added to the caster with a fresh id. It has a 100000 lifetime and
            // a Tolerance of 10000, so it effectively lasts for the whole grab.
            CharStatusRes status = new CharStatusRes();
            status.MoldeID = Status.GetNewStatusID(actChar);
            status.m_AddBufferCount = 1;
            status.m_CurLastTime = 100000;
            status.SuccessScale = 100;
            status.MaxTriggerLayer = 1;
            status.FightAttribute = new EStatusFightAttribute() { Tolerance = 10000 };
            status.statusFuncEventList = new Dictionary<StatusFuncType, List<EStatusFuncEvent>>();
            
            actChar.GetComponent<CharInstanceModel>().m_CharStatusResList.Add(status);
            // The caster's fight attributes are recalculated right after the status is added so
            // the new Tolerance takes effect. Its id is stored in GraspStatusID so it can be found
            // later.
            actChar.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(actChar.GetComponent<CharInstanceModel>().RoleStatus, actChar.GetComponent<CharInstanceModel>());
            actChar.GetComponent<CharCtr>().GraspStatusID = status.MoldeID;


        }
    }
    #endregion


    #region ===屏幕黑前后===
    /// <summary>
    /// 全屏黑屏
    /// </summary>
    /// <param name="time">黑屏时间</param>
    /// <param name="colorvalues">颜色代码</param>
    /// <param name="isfadestart">是否淡入</param>
    /// <param name="isfade">是否淡出</param>
    /// <param name="showloading">是否显示加载标识</param>
    /// <param name="oncomplated">载入多久后执行的方法</param>
    /// <param name="ispausegame">是否在黑屏时候暂停游戏</param>
    /// <param name="loadtext">读取文字</param>
    /// <param name="showcut">是否显示实战来源</param>
    public static void BlackScreen(float time, string ColorCode = null, bool isFadeStart = true, bool isFade = true, bool showLoading = false, Action onComplated = null, bool isPauseGame = true, string loadText = "", bool showCut = false)
    {
        //载入资源加载控件
        GameObject prefab = RENNETIXResource.Load("Prefabs/UI/BlackCtr_" + LGame.CurrentLanguage) as GameObject;
        // The prefab path includes LGame.CurrentLanguage, so each language needs its own BlackCtr_
        // prefab. If it is missing, nothing is paused or shown.
        if (prefab == null)
        {
            Debug.Log("Load BlackScreen Failed!"); return;
        }
        GameObject _black = UnityEngine.Object.Instantiate(prefab);
        // The name "BlackCtr" is what BlackScreenClose looks up with GameObject.Find, so renaming
        // it breaks closing.
        _black.name = "BlackCtr";
        _black.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        _black.transform.localScale = Vector3.one;
        _black.transform.localRotation = Quaternion.identity;
        UIGlobCtr uiglobctr = UnityEngine.Object.FindObjectOfType<UIGlobCtr>();
        if (uiglobctr != null)
        {
            uiglobctr.UIList.Add(_black);
        }
        // The black object itself is passed to LGame.Pause; BlackScreenClose passes the same
        // object to LGame.Resume on the non-fade path.
        if (isPauseGame) LGame.Pause(_black);
        BlackCtr blackCtr = _black.AddComponent<BlackCtr>();
        blackCtr.LifeTime = time;
        blackCtr.ShowCut = showCut;
        blackCtr.isShowLoading = showLoading;
        blackCtr.isFade = isFade;
        blackCtr.isPauseGame = isPauseGame;
        // A null ColorCode is replaced with the string "0*0*0" before it is handed to BlackCtr.
        if (ColorCode == null)
            ColorCode = "0*0*0";
        blackCtr.ColorCode = ColorCode;
        blackCtr.isFadeStart = isFadeStart;
        blackCtr.onOpenComplated = onComplated;
        blackCtr.SetLoadText(loadText);
        // It is activated last, after every BlackCtr field is set. GameObject.Find only returns
        // active objects, so BlackScreenClose can locate it only from here on.
        _black.SetActive(true);
    }


    public static void BlackScreenClose(bool isFade = true, float lazyTime = 0f, Action onCloseComplated = null)
    {

        // If several screens are open, GameObject.Find returns just one of them.
        GameObject _blackCtr = GameObject.Find("BlackCtr");
        // With no screen open, only the sound listener is re-enabled. onCloseComplated is not
        // invoked on this path.
        if (_blackCtr == null)
        {
            LWeather.OpenOrCloseSoundListener(true);
            return;
        }
        // On the fade path, removal, resuming and the callback are left to BlackCtr.SetFinishEvent
        // with the given delay.
        if (isFade)
        {
            _blackCtr.GetComponent<BlackCtr>().SetFinishEvent(lazyTime, onCloseComplated);
        }
        else
        {
            // On the immediate path, the screen is removed from UIList and destroyed, the game
            // resumes, and then the callback runs synchronously.
            UIGlobCtr uiglobctr = UnityEngine.Object.FindObjectOfType<UIGlobCtr>();
            if (uiglobctr != null && uiglobctr.UIList.Contains(_blackCtr))
            {
                uiglobctr.UIList.Remove(_blackCtr);
            }
            UnityEngine.Object.DestroyObject(_blackCtr);
            LGame.Resume(_blackCtr);
            if (onCloseComplated != null)
                onCloseComplated();
        }
    }

    #endregion

    /// <summary>
    /// 给目标加血
    /// </summary>
    public static void AddHP(GameObject launcher, GameObject receiverChar, bool isLast, int change, float changeScale, int skillID, float volumeRatio, string attMaterialType = "Blade", string specify = "Default#Default", GameObject ShootArea = null)
    {
        // A hit on the player activates child index 2 of "MainInterface(Clone)" and sets its
        // AttackBool, so the UI hierarchy order matters here.
        if (receiverChar.tag == "Player")
        {
            var uiObj = GameObject.Find("MainInterface(Clone)");
            if (uiObj != null)
            {
                uiObj.transform.GetChild(2).gameObject.SetActive(true);
                    if (uiObj.transform.GetChild(2).gameObject.GetComponent<UIOpenAttackCtr>().AttackBool == false)
                    {
                        uiObj.transform.GetChild(2).gameObject.GetComponent<UIOpenAttackCtr>().AttackBool = true;
                    }
            }
        }

        CharPartCtr charPart = null;
        GameObject orgiReceiver = receiverChar;
        // A hit on a body part is redirected to its owning character for HP, animator and status.
        // orgiReceiver keeps the part for sound, ray hits and effect placement.
        if (receiverChar.GetComponent<CharPartCtr>() != null)
        {
            charPart = receiverChar.GetComponent<CharPartCtr>();
            receiverChar = charPart.CharObj;
        }

        bool isWeakPoint = false;

        var receiverAnimator = receiverChar.GetComponent<Animator>();

        // A receiver whose base layer is in the "Coma" state ignores the hit unless m_bSleepStatus
        // is set. In that case nothing below runs, not even hostility.
        if (receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("Coma")&&!receiverChar.GetComponent<CharCtr>().GetCharStateParams().m_bSleepStatus)
        {
            return;
        }
        var receiverCharInstanceModel = receiverChar.GetComponent<CharInstanceModel>();
        var launcherCharInstanceModel = launcher.GetComponent<CharInstanceModel>();
        //计算杀戮模式中断Buff的影响
        if (launcherCharInstanceModel.IsHaveCurrentStatus(StatusFuncType.ChangeAttackType))
        {
            // A ChangeAttackType status may return a string that replaces the attack material.
            // Null or empty returns keep the original value.
            object attk =  Status.TriggerStatusByReturnValue(StatusFuncType.ChangeAttackType, launcher);
            if (!string.IsNullOrEmpty((string)attk))
            {
                attMaterialType = (string)attk;
            }
        }

        // attMaterialType must be the exact name of an AttackType member, because Enum.Parse
        // throws on unknown names. The result is the signed HP change added below.
        int newChangeNum = LFight.Damage(launcherCharInstanceModel.RoleStatus, receiverCharInstanceModel.RoleStatus
            , change, changeScale, (Assets.Scripts.Model.Entity.AttackType)Enum.Parse(typeof(Assets.Scripts.Model.Entity.AttackType), attMaterialType), out isWeakPoint, skillID);

        //如果目标是部件则只接受部件层面的伤害. 默认为正常响应卡肉  6添加部件加减命就不需要卡肉
        if (charPart != null)
        {
            // The part takes the full change, while its owner takes it scaled and truncated toward
            // zero. For -100 and CurrentScale 0.5, the part gets -100 and the character -50; for
            // scale 0.33 the character gets -33.
            charPart.ChangeLife(newChangeNum);
            newChangeNum = (int)(newChangeNum * charPart.CurrentScale);

        }

        string[] specifys = specify.Split('#');

        CharCtr receiverCharCtr = receiverChar.GetComponent<CharCtr>();

        var sk = LBase.Get<ESkills>(skillID);

        // The launcher joins the AI's hostility list even when the change is zero, since this runs
        // before the zero check.
        if (receiverChar.GetComponent<AIContorller>() != null)
        {
            receiverChar.GetComponent<AIContorller>().imNPC.AddToFightHostilityList(launcher);
        }

        if (receiverCharCtr == null)
        {
            Debug.Log("HP Change Faild!"); return;
        }
        // A zero change skips HP, sound, effects and numbers, so no hit feedback appears.
        if (newChangeNum == 0)  //变化值为0直接跳过
        {
            return;
        }

        receiverCharInstanceModel.RoleStatus.AddCurHP(newChangeNum);
        // This checks the receiver's HP after the change; the launcher is its killer.
        if (receiverCharInstanceModel.RoleStatus.CurHP <= 0) receiverCharCtr.CharDead(launcher, Vector3.zero);
        // The hit sound plays only if the receiver survived; the material comes from the part's
        // MaterialType or the receiver's armor type. specifys[0] is the sound tag and specifys[1]
        // the effect selector, so "Default#Default" splits into two "Default" entries.
        if (receiverCharInstanceModel.RoleStatus.CurHP > 0)
        { if (charPart != null)
                Sound.PlaySoundByTag(specifys[0], attMaterialType, charPart.CharPartEntity.MaterialType, orgiReceiver, volumeRatio);
            else
                Sound.PlaySoundByTag(specifys[0], attMaterialType, receiverCharCtr.roleEntity.FightAttribute.ArmorType.ToString(), orgiReceiver, volumeRatio);
        }

        // SpawnPosition stays at zero unless a branch below sets it. It is later used for part HP
        // numbers, so a "None" or shot hit that misses leaves those numbers at the origin.
        Vector3 SpawnPosition = new Vector3(0, 0, 0);

        //通用：表面命中特效functio，表面特效由法则击中时动画的位置决定
        if (specifys[1] == "Default")
        {
            #region==消息的命中特效中间方法。这里修改命中的特殊特效===
            // The ray goes from the launcher's collider middle toward the receiver, limited to the
            // distance to the receiver's collider middle.
            Vector3 launcherMiddle = AreaDetectionCtr.GetColliderMiddle(launcher);
            Vector3 receiverMiddle = AreaDetectionCtr.GetColliderMiddle(orgiReceiver);


            Vector3 rayStart;
            if (orgiReceiver.transform.position.x - launcher.transform.position.x >= 0)
                rayStart = launcherMiddle;
            else
                rayStart = launcherMiddle;


            Vector3 dir = Vector3.Normalize(orgiReceiver.transform.position - launcher.transform.position);
            RaycastHit[] rhArray = new RaycastHit[0];
            Ray r = new Ray();
            r.direction = dir;
            r.origin = rayStart;
            // Only the CharacterPart and Character layers are tested. When several hits land on
            // orgiReceiver, the last one in the array wins.
            rhArray = Physics.RaycastAll(rayStart, dir, Vector3.Distance(rayStart, receiverMiddle), 1 << (int)ModelLayer.CharacterPart | 1 << (int)ModelLayer.Character);
            Debug.DrawLine(rayStart, receiverMiddle);
            for (int i = 0; i < rhArray.Length; i++)
            {
                if (rhArray[i].collider.gameObject == orgiReceiver) {
                         SpawnPosition = rhArray[i].point; }
            }
            // If no ray hit reaches orgiReceiver, the effect falls back to its collider middle; a
            // real hit exactly at the world origin takes the same fallback.
            if (SpawnPosition == Vector3.zero)
            {
                SpawnPosition = AreaDetectionCtr.GetColliderMiddle(orgiReceiver);

            }

            Vector3 poistionReSet = Vector3.zero;
           
            SpawnPosition = SpawnPosition + poistionReSet;

            bool isRight = true;
            if ((orgiReceiver.transform.position - launcher.transform.position).x < 0)
                isRight = false;

            //通用表面特效命中
            Effect.AutoPlayOnHitEffect(attMaterialType, receiverCharInstanceModel.RoleStatus.FightAttribute.ArmorType.ToString(), SpawnPosition, orgiReceiver, isRight);
            #endregion
        }
        //射击命中特效。模拟子弹增加特效在ObjectModelAct里
        else if (specifys[1].Contains("ShootHit<")) {
            #region == 子弹命中 ===
            // s[1] is the text after the first '<', so "ShootHit<Spark" gives the effect name
            // "Spark".
            string[] s = specifys[1].Split('<');
            string attackEffectName = string.Empty;
            try
            {
                attackEffectName = s[1];
            }catch{

                attackEffectName = string.Empty;
                Debug.Log("Gain Shoot Effect name failed!");
            }

            //通过子弹获取角度与位置
            if(ShootArea != null && ShootArea.GetComponent<BoxCollider>() != null)
            {
                BoxCollider bs = ShootArea.GetComponent<BoxCollider>();
                // Half the box width is projected along its z rotation. For size.x 2, unit scale
                // and 0 degrees, offX is 1 and offY 0, so the ends sit 1 unit left and right; at
                // 90 degrees offX is about 0 and offY is 1.
                float offX = bs.size.x * 0.5f * bs.gameObject.transform.lossyScale.x * Mathf.Cos( bs.gameObject.transform.localRotation.eulerAngles.z* Mathf.PI/180);
                float offY = bs.size.x * 0.5f * bs.gameObject.transform.lossyScale.y * Mathf.Sin(bs.gameObject.transform.localRotation.eulerAngles.z * Mathf.PI / 180);

                Vector3 whole = ShootArea.gameObject.transform.position - new Vector3(offX, offY, 0);
                Vector3 fix = ShootArea.gameObject.transform.position + new Vector3(offX, offY, 0);

                Vector3 pointA = whole;
                Vector3 pointE = fix;

                //根据两边距离与玩家的距离确定方向
                if(Vector3.Distance(whole, launcher.transform.position) > Vector3.Distance(fix, launcher.transform.position))
                {
                    // The end nearer the launcher becomes the ray start, so the ray travels in the
                    // shot direction across the box.
                    pointA = fix;
                    pointE = whole;
                }

                Vector3 dir = Vector3.Normalize(pointE - pointA);
                float dis = Vector3.Distance(pointE, pointA);
                bool isRight = true;
                if ((orgiReceiver.transform.position - launcher.transform.position).x < 0)
                    isRight = false;

                //计算碰撞点
                RaycastHit[] rhArray = new RaycastHit[0];
                // The ray covers the full box length. Without a ShootArea carrying a BoxCollider,
                // this branch plays no effect at all.
                rhArray = Physics.RaycastAll(pointA, dir, dis, 1 << (int)ModelLayer.CharacterPart | 1 << (int)ModelLayer.Character);

                for (int i = 0; i < rhArray.Length; i++)
                {
                    if (rhArray[i].collider.gameObject == orgiReceiver)
                    {
                        SpawnPosition = rhArray[i].point;

                        // Each hit on orgiReceiver plays an effect at the exact point. "Default"
                        // picks the material-and-armor surface effect; any other name plays that
                        // effect.
                        if (attackEffectName == "Default")
                            Effect.AutoPlayOnHitEffect(attMaterialType, receiverCharInstanceModel.RoleStatus.FightAttribute.ArmorType.ToString(), rhArray[i].point, orgiReceiver, isRight);
                        else
                            Effect.PlayEffectByWorldPos(attackEffectName, rhArray[i].point, orgiReceiver, false, isRight);
                    }
                }


            }
            #endregion
        }
        //无表面化命中特效直接赋值。模拟子弹增加特效在ObjectModelAct里
        else if (specifys[1] == "None"){
        }
        else
        {
            #region==消息的命中特效中间方法。非表面命中特效均绑定于对方中心===
            Vector3 launcherMiddle = AreaDetectionCtr.GetColliderMiddle(launcher);
            Vector3 receiverMiddle = AreaDetectionCtr.GetColliderMiddle(orgiReceiver);


            Vector3 rayStart;
            if (orgiReceiver.transform.position.x - launcher.transform.position.x >= 0)
                rayStart = launcherMiddle;
            else
                rayStart = launcherMiddle;


            Vector3 dir = Vector3.Normalize(orgiReceiver.transform.position - launcher.transform.position);
            RaycastHit[] rhArray = new RaycastHit[0];
            Ray r = new Ray();
            r.direction = dir;
            r.origin = rayStart;
            rhArray = Physics.RaycastAll(rayStart, dir, Vector3.Distance(rayStart, receiverMiddle), 1 << (int)ModelLayer.CharacterPart | 1 << (int)ModelLayer.Character);
            Debug.DrawLine(rayStart, receiverMiddle);
            for (int i = 0; i < rhArray.Length; i++)
            {
                if (rhArray[i].collider.gameObject == orgiReceiver) {
                         SpawnPosition = rhArray[i].point; }
            }
            if (SpawnPosition == Vector3.zero)
            {
                SpawnPosition = AreaDetectionCtr.GetColliderMiddle(orgiReceiver);

            }

            Vector3 poistionReSet = Vector3.zero;
        
            SpawnPosition = SpawnPosition + poistionReSet;

            bool isRight = true;
            if ((orgiReceiver.transform.position - launcher.transform.position).x < 0)
                isRight = false;
            // Any other selector is treated as an effect name and played at the computed spawn
            // point with the true flag, unlike the shot branch.
            Effect.PlayEffectByWorldPos(specifys[1], SpawnPosition, orgiReceiver, true, isRight);
        }
        #endregion


        //A为中心,控制玩家的HP显示
        if (receiverChar.tag == "Player"&& receiverChar.GetComponent<ReplisomeObj>() == null)
        {
            // A red overlay is shown for the player only when the damage is large compared with
            // the HP left after the hit. With a change of -30 and 250 HP remaining, 300 >= 250
            // triggers it; with 400 HP remaining it does not. Objects carrying ReplisomeObj are
            // excluded.
            var _hpChangeRedPicture = GameObject.Find("HpChangeRedPicture");
            var curr = receiverCharInstanceModel.RoleStatus.CurHP;
            var hpchange = Mathf.Abs(newChangeNum);
            var tmp = hpchange*10;

            if(tmp >= curr)
            {
                _hpChangeRedPicture.GetComponent<UISprite>().alpha = 1;
                _hpChangeRedPicture.GetComponent<HpChangeRedPictureCtr>().uesbool = true;
            }
          
        }
        //BOSS或玩家除外其他
        else if (receiverChar.tag != "Player" && receiverChar.tag != "Boss")
        {
            // Non-player, non-boss receivers update the enemy HP bar only while the current player
            // has VisiableEneymeHP.
            float curr = receiverCharInstanceModel.RoleStatus.CurHP;
            float MaxHP = receiverCharInstanceModel.RoleStatus.FightAttribute.LifeLimit;
            string EnemyPartName = receiverChar.name;
            if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.VisiableEneymeHP))
                EnemyHpUi(curr, MaxHP, EnemyPartName, receiverChar);
        }


        // Part hits show the number at the hit point; whole-body hits show it at the character's
        // position.
        if (orgiReceiver.GetComponent<CharPartCtr>() != null)
        {
            HpFaceOnPosition(3, SpawnPosition, newChangeNum);
        }
        else
        {
            HpFace(3, receiverChar.transform.position, newChangeNum, false);
        }

        // On the last hit of a skill, ordinary enemies get a second EnemyHpUi call. It is made
        // only if their role name resolves in LObjectIndex and that role's Type is not Boss.
        if (isLast && receiverChar.tag != "Player" && receiverChar.tag != "Boss")
        {
            var tmpRole = Assets.Scripts.Model.Logic.LObjectIndex.GetRoleByRoleName(receiverCharCtr.m_RoleName);
            if (tmpRole == null)
            {
                return;
            }
            if (tmpRole.Type == CharType.Boss)
                return;
            
            float curr = receiverCharInstanceModel.RoleStatus.CurHP;
            float MaxHP = receiverCharInstanceModel.RoleStatus.FightAttribute.LifeLimit;
            string EnemyPartName = receiverChar.name;
            if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.VisiableEneymeHP))
                EnemyHpUi(curr, MaxHP, EnemyPartName, receiverChar);
        }

    }

    public static GameObject GetCasterObj(GameObject launcher, string objectName, float time = 100)
    {
        // This builds a standalone static caster at the launcher's collider middle. Its stats come
        // from the launcher's status through RoleStatus.Copy(), renamed to objectName, and it
        // keeps the launcher's role name and facing.
        GameObject casterObj = new GameObject();
        casterObj.name = objectName;
        casterObj.transform.position = AreaDetectionCtr.GetColliderMiddle(launcher);
        CharInstanceModel charInstance = casterObj.AddComponent<CharInstanceModel>();
        // The launcher must have both CharInstanceModel and CharCtr, because both are read here.
        charInstance.RoleStatus = launcher.GetComponent<CharInstanceModel>().RoleStatus.Copy();
        charInstance.RoleStatus.Name = casterObj.name;
        CharCtr charCtr = casterObj.AddComponent<CharCtr>();
        charCtr.m_RoleName = launcher.GetComponent<CharCtr>().m_RoleName;
        charCtr.IsStatic = true;
        charCtr.GetCharStateParams().IsCharForword = launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword;
        LifeTimeCtr life = casterObj.AddComponent<LifeTimeCtr>();
        // LifeTimeCtr receives the lifetime, which defaults to 100 when no time is given.
        life.m_LifeTime = time;
        CharActionCallBacks actCallBack = casterObj.AddComponent<CharActionCallBacks>();

        return casterObj;
    }

    public static IEnumerator PlayActionDeLay(float lazyTime, GameObject obj, int skillID)
    {
        // This is a coroutine and only runs when started with StartCoroutine. WaitForSeconds uses
        // scaled time, so a zero timeScale postpones the skill.
        yield return new WaitForSeconds(lazyTime);
        SkillEventsAct.ExcuteOneOtherSkill(obj, skillID);

    }

}
