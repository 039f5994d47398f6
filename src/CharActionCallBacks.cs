/*
 * Handles requests sent to a character as a single string parameter, the form Unity animation
 * events use. These cover hit ranges, area skill events, pushes, jumps, missiles, an animator
 * stand-by flag and the mission-success effect. Most handlers first strip an optional ":suffix"
 * from the parameter with RemoveEventIDFromParamStr. AddForce can also queue a timed force in
 * m_UnceasingForceAdding, which FixedUpdate reapplies each physics step while its time lasts and
 * Update counts down and drops. Objects whose name contains "_Caster" skip queue processing, and
 * LGame.IsStop pauses it.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using Assets.Scripts;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class CharActionCallBacks : MonoBehaviour
{
    /// <summary>
    /// Holds the UnceasingForceInfo entries added by AddForce. An entry acts only while its
    /// lasttime is above zero.
    /// </summary>
    public ArrayList m_UnceasingForceAdding = new ArrayList();

    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }

        if (this.name.Contains("_Caster"))//如果是代理；
        {
            return;
        }
        for (int i = 0; i < m_UnceasingForceAdding.Count; i++)
        {
            UnceasingForceInfo _Info = m_UnceasingForceAdding[i] as UnceasingForceInfo;
            _Info.lasttime -= Time.deltaTime;
            // Clamps lasttime at -1 so an expired entry's value stops falling while it waits to be
            // removed.
            _Info.lasttime = Mathf.Max(-1, _Info.lasttime);
        }
        for (int i = 0; i < m_UnceasingForceAdding.Count; i++)
        {
            UnceasingForceInfo _Info = m_UnceasingForceAdding[i] as UnceasingForceInfo;
            // The break means at most one expired entry is removed per frame. Any others stay in
            // the list until later frames, but FixedUpdate already ignores them because their
            // lasttime is not above zero.
            if (_Info.lasttime <= 0.0f)
            {
                m_UnceasingForceAdding.RemoveAt(i);
                break;
            }
            //如果技能已结束，则移除力量；
            if (_Info.Powerobj != null && _Info.Powerobj.GetComponent<CharSkillCtr>() != null && !_Info.Powerobj.GetComponent<CharSkillCtr>().GetIsInSkill())
            {
                // An entry also ends early once its owner's CharSkillCtr reports it is no longer
                // in a skill. An owner without CharSkillCtr keeps the entry until its time runs
                // out.
                m_UnceasingForceAdding.RemoveAt(i);
            }
        }
    }

    void FixedUpdate()
    {
        if (LGame.IsStop)
        {
            return;
        }

        // While SharedBattleCtr.FixWaitTime is positive, only objects tagged Player keep applying
        // queued forces.
        if (SharedBattleCtr.FixWaitTime > 0 && gameObject.tag != "Player")
        {
            return;
        }


        if (this.name.Contains("_Caster"))//如果是代理；
        {
            return;
        }
        for (int i = 0; i < m_UnceasingForceAdding.Count; i++)
        {
            UnceasingForceInfo _Info = m_UnceasingForceAdding[i] as UnceasingForceInfo;
            if (_Info.lasttime > 0)
            {
                Rigidbody _Body = null;
                CharCtr _CharCtr = null;
                try
                {
                    _Body = this.gameObject.GetComponent<Rigidbody>();
                    _CharCtr = this.gameObject.GetComponent<CharCtr>();
                }
                catch
                {
                    Debug.Log("Get Rigidbody or CharCtr Faild in GameObject: " + this.gameObject.name);
                }
                // Velocity is zeroed before each push, so the force starts from rest rather than
                // adding to the existing motion.
                _Body.velocity = Vector3.zero;
                _Body.AddForce(_Info.Dir * _Info.ForcePow);
            }
        }
    }

    /// <summary>
    /// 此次已无意EventID做一些逻辑判断，暂时储备
    /// </summary>
    /// <param name="paramstr"></param>
    /// <returns></returns>
    private string RemoveEventIDFromParamStr(string paramstr)
    {
        // For example, "Prefabs/Hit:12" becomes "Prefabs/Hit" and a string with no ':' is returned
        // as is. "a:b:c" is logged and returns an empty string.
        string[] _ParamsHandle = paramstr.Split(':');
        if (_ParamsHandle.Length < 2)
        {
            return paramstr;
        }
        else if (_ParamsHandle.Length == 2)
        {
            return _ParamsHandle[0];
        }
        else
        {
            Debug.Log("Invalid Params in Event with params of " + paramstr);
            return string.Empty;
        }
    }

    /// <summary>
    /// 添加技能范围
    /// </summary>
    public void SkillHitRange(string RangeObj)
    {
        RangeObj = RemoveEventIDFromParamStr(RangeObj);

        GameObject _HitRange;
        try
        {
            // Instantiate throws when the load yields nothing, and the catch turns that into a log
            // message and an early return.
            _HitRange = Instantiate(RENNETIXResource.Load(RangeObj)) as GameObject;
        }
        catch
        {
            Debug.Log("RangeObj loading failed!");
            return;
        }
        // Passing false keeps the prefab's local position, rotation and scale relative to the
        // character instead of keeping its world placement.
        _HitRange.transform.SetParent(this.gameObject.transform, false);
    }

    /// <summary>
    /// 动画可中断点
    /// </summary>
    public void SkillActionEnd()
    {
        //这是技能动画可打断的动画；
        Animator _Anim = this.gameObject.GetComponent<Animator>();
        // Called at the point where the skill animation may be interrupted.
        _Anim.SetInteger("StandBy", 1);
    }

    /// <summary>
    /// 给角色添加一个力  参数结构  ForceX, ForceY, ForceZ, Launch
    /// </summary>
    /// <param name="StrParam"></param>
    public void AddForce(string StrParam)
    {
        // The expected parameter is x,y,z,power. An optional mode (Forword, Backword or World) may
        // follow, and after a mode an optional duration in seconds for a continuous force.
        StrParam = RemoveEventIDFromParamStr(StrParam);

        Rigidbody _Body;
        bool isCharForword = true;
        try
        {
            _Body = this.gameObject.GetComponent<Rigidbody>();
            CharCtr _CharCtr = this.gameObject.GetComponent<CharCtr>();
            // A missing CharCtr makes this call throw. The catch below logs it and ends the
            // handler.
            isCharForword = _CharCtr.GetCharStateParams().IsCharForword;
        }
        catch
        {
            Debug.Log("There's no Rididbody component on item: " + this.gameObject.name + " !!");
            return;
        }
        try
        {
            string[] _Params = StrParam.Split(',');
            // Floats are parsed with the invariant culture, so a '.' decimal separator works under
            // any system locale.
            Vector3 _Dir = new Vector3(float.Parse(_Params[0], CultureInfo.InvariantCulture), float.Parse(_Params[1], CultureInfo.InvariantCulture), float.Parse(_Params[2], CultureInfo.InvariantCulture));
            int _Power = int.Parse(_Params[3]);
            // Forword keeps x when the character faces forward and flips it otherwise, and
            // Backword does the reverse. For example, "300,50,0,2,Forword" on a character not
            // facing forward gives direction (-300,50,0) and force (-600,100,0).
            if (_Params.Length > 4 && _Params[4] == "Forword")
            {
                if (!isCharForword)
                {
                    _Dir = new Vector3(-1.0f * float.Parse(_Params[0], CultureInfo.InvariantCulture), float.Parse(_Params[1], CultureInfo.InvariantCulture), float.Parse(_Params[2], CultureInfo.InvariantCulture));
                }
            }
            else if (_Params.Length > 4 && _Params[4] == "Backword")
            {
                if (isCharForword)
                {
                    _Dir = new Vector3(-1.0f * float.Parse(_Params[0], CultureInfo.InvariantCulture), float.Parse(_Params[1], CultureInfo.InvariantCulture), float.Parse(_Params[2], CultureInfo.InvariantCulture));
                }
            }
            else if (_Params.Length > 4 && _Params[4] == "World")
            {
                _Dir = _Dir;
            }

            // A sixth value queues the same direction and power for FixedUpdate to reapply for
            // that many seconds, in addition to the immediate push below.
            if (_Params.Length > 5)
            {
                float _LastTtime = float.Parse(_Params[5], CultureInfo.InvariantCulture);
                UnceasingForceInfo _Info = new UnceasingForceInfo();
                _Info.ForcePow = int.Parse(_Params[3]);
                _Info.Dir = _Dir;
                _Info.lasttime = _LastTtime;
                _Info.Powerobj = this.gameObject;
                m_UnceasingForceAdding.Add(_Info);
            }

            _Body.velocity = Vector3.zero;
            _Body.AddForce(_Dir * _Power);
        }
        catch
        {
            Debug.Log("Invalid params in animator event!");
        }
    }

    /// <summary>
    /// 给角色添加一个力  参数结构  Forword,Power
    /// </summary>
    public void AddRelativeForce(string StrParam)
    {
        // The expected parameter is Forword or Backword followed by an integer power. The push
        // runs along world x, chosen from the character's facing.
        StrParam = RemoveEventIDFromParamStr(StrParam);

        Rigidbody _Body;
        bool isCharForword;
        try
        {
            _Body = this.gameObject.GetComponent<Rigidbody>();
            CharCtr _CharCtr = this.gameObject.GetComponent<CharCtr>();
            isCharForword = _CharCtr.GetCharStateParams().IsCharForword;
        }
        catch
        {
            Debug.Log("There's no Rididbody component on item: " + this.gameObject.name + " !!");
            return;
        }
        try
        {
            string[] _Params = StrParam.Split(',');
            string _RelativeDirType = _Params[0];
            int _Power = int.Parse(_Params[1]);
            Vector3 _Dir = Vector3.zero;
            // For example, "Backword,500" on a forward-facing character pushes along Vector3.left
            // with magnitude 500. Any other direction word leaves the direction at zero, so
            // velocity is still cleared but no force is added.
            if (_RelativeDirType == "Forword")
            {
                if (isCharForword)
                {
                    _Dir = Vector3.right;
                }
                else if (!isCharForword)
                {
                    _Dir = Vector3.left;
                }
            }
            else if (_RelativeDirType == "Backword")
            {
                if (!isCharForword)
                {
                    _Dir = Vector3.right;
                }
                else if (isCharForword)
                {
                    _Dir = Vector3.left;
                }
            }

            _Body.velocity = Vector3.zero;
            _Body.AddForce(_Dir * _Power);
        }
        catch
        {
            Debug.Log("Invalid params in animator event!");
        }
    }

    /// <summary>
    /// 给角色跳跃
    /// </summary>
    /// <param name="id"></param>
    public void AddJumpForce(string id)
    {
        // The parameter is not used. The upward force comes from CharCtr.m_JumpPower, and unlike
        // the other pushes this one keeps the current velocity.
        Rigidbody _Body;
        CharCtr _CharCtr;
        try
        {
            _Body = this.gameObject.GetComponent<Rigidbody>();
            _CharCtr = this.gameObject.GetComponent<CharCtr>();
        }
        catch
        {
            Debug.Log("There's no Rididbody or CharCtr component on Player: " + this.gameObject.name + " !!");
            return;
        }

        _Body.AddForce(Vector3.up * _CharCtr.m_JumpPower);
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    public void LaunchMissile(string PrefabName)
    {
        PrefabName = RemoveEventIDFromParamStr(PrefabName);

        GameObject _Missile;
        try
        {
            _Missile = Instantiate(RENNETIXResource.Load(PrefabName)) as GameObject;
        }
        catch
        {
            Debug.Log("MissileObj loading failed!");
            return;
        }
        // The missile is not parented to this object; it only records this object as its
        // m_MissileMaster.
        Missile _MissileCtr = _Missile.GetComponent<Missile>();
        _MissileCtr.m_MissileMaster = this.gameObject;
    }
    
    /// <summary>
    /// 指令控制技能事件
    /// </summary>
    public void SkillEvent(string EventParams)
    {

    }

    /// <summary>
    /// 依赖于区域的技能事件
    /// </summary>
    public void SkillEventBaseOnArea(string EventParams)
    {
        // Objects on layer 10 ignore area skill events.
        if (this.gameObject.layer == 10)
        {
            return;
        }
        // SkillEventsAct.EventParamsAnalysis parses the full string. Only a result that carries
        // AreaParams goes on to spawn an area.
        SkillEventAnalysisInfo _EventInfo = SkillEventsAct.EventParamsAnalysis(EventParams);
        if (_EventInfo == null)
        {
            Debug.Log("Faild to analysis params with str: " + EventParams);
            return;
        }
        if (_EventInfo.AreaParams == null)
        {
            Debug.Log("There's no AreaParams in EventParams: " + EventParams);
            return;
        }

        Object _Obj = RENNETIXResource.Load("Prefabs/SkillArea/" + _EventInfo.AreaParams.m_AreaName) as GameObject;
        if(_Obj == null)
        {
            Debug.Log("Can not Load Area Obj: " + _EventInfo.AreaParams.m_AreaName);
            return;
        }
        GameObject _AreaObj = Instantiate(_Obj as GameObject);
        if (_AreaObj == null)
        {
            Debug.Log("Can not find SkillArea Object named: " + _EventInfo.AreaParams.m_AreaName);
            return;
        }
        //参数作为属性赋给此物体
        Vector3 _OffSetPos = _AreaObj.transform.position;
        Transform _ParentNode = this.gameObject.transform;
		// When m_ParentNode is set, it names a child of this object, found with Utility.FindChild,
		// to attach the area to.
		if (!string.IsNullOrEmpty (_EventInfo.AreaParams.m_ParentNode)) {
			_ParentNode = Utility.FindChild (_ParentNode, _EventInfo.AreaParams.m_ParentNode);
		}
        // The prefab's own position, read right after instantiation, is reapplied as the local
        // position after parenting. It therefore acts as an offset from the chosen node.
        _AreaObj.transform.SetParent(_ParentNode);
        _AreaObj.transform.localPosition = _OffSetPos;

        // Init receives the caster before the AreaParams values are copied onto the detector, and
        // the parsed event info is appended to m_FullEventInfoList last.
        AreaDetectionCtr _AreaCtr = _AreaObj.AddComponent<AreaDetectionCtr>();
        _AreaCtr.Init(this.gameObject);
        _AreaCtr.m_LifeTime = _EventInfo.AreaParams.m_LifeTime;
        _AreaCtr.m_EffCountLimit = _EventInfo.AreaParams.m_LimitEffCount;
        _AreaCtr.m_EffInterval = _EventInfo.AreaParams.m_EffInterval;
        _AreaCtr.m_SceneBreakID = _EventInfo.AreaParams.m_SceneBreakParam;
        _AreaCtr.m_TriggerCountLimit = _EventInfo.AreaParams.m_TriggerCountLimit;
        _AreaCtr.m_IsFriendlyEvent = _EventInfo.AreaParams.m_IsFriendlyEvent;
        _AreaCtr.m_IsContainsSelfByFriendly = _EventInfo.AreaParams.m_IsContainsSelfByFriendly;
        _AreaCtr.m_FullEventInfoList.Add(_EventInfo);
    }

    /// <summary>
    /// BossAI依赖于区域的技能事件
    /// </summary>
    public void BossEventBaseOnPart(string Param)
    {
    }

    /// <summary>
    /// Boss技能控台指令
    /// </summary>
    public void BossEvent(string EventParams)
    {
    }

    /// <summary>
    /// BossAI依赖于区域的技能事件
    /// </summary>
    public void BossPartEvent(string EventParams)
    {
    }

    /// <summary>
    /// 任务成功动画
    /// </summary>
    public void MissionSuccess()
    {
        // The camera's CameraEffect is added if missing or re-enabled if present, and then the
        // MissionSuccess UI prefab is instantiated.
        CameraEffect _EffectComponent = LWeather.GetGateCamera().GetComponent<CameraEffect>();
        if (_EffectComponent == null)
        {
            LWeather.GetGateCamera().AddComponent<CameraEffect>();
        }
        else
        {
            _EffectComponent.enabled = true;
        }
        // This prefab loads through GameResource, while the other handlers load through
        // RENNETIXResource. A null result is only logged.
        GameObject _MissionSuccess = Instantiate(GameResource.Load("Prefabs/UI/MissionSuccess")) as GameObject;
        if (_MissionSuccess == null)
        {
            Debug.Log("This GameObject can not null");
        }
    }
}
