/*
 * Turns one skill event row into a runtime description: identifiers, event type and name, optional
 * area settings, and a trimmed list of positional parameters. The constructor finds the event's
 * parameter template, caps the list to that template's size and strips trailing empty entries.
 * GetEventParams then converts entries by index to the caller's type.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

public class SkillEventAnalysisInfo
{
	#region fields
	public int      Index;
	public int      SkillID;
	public int      EventModelID;
	public int      EventID;
	public string   EventName = string.Empty;
	public string   EventType;
	public ArrayList EventParams = new ArrayList();
	public bool     BaseOnArea;
    public bool IsGraspTheCast;
    public int EventFrameID;
	public AreaParamsInfo AreaParams;
	#endregion

    // Constructor
    public SkillEventAnalysisInfo() { }

    public SkillEventAnalysisInfo(int skillid, EModelEvents modelEvents)
	{
		Index = modelEvents.IndexID;
		// Packs the skill into the high digits: skill 12 with model event 34 gives 1200034. IDs
		// stay distinct across skills only while model event IDs are below 100000.
		EventID = skillid * 100000 + modelEvents.ID;
		SkillID = skillid;
		EventModelID = modelEvents.ID;
        EventType = modelEvents.FunctionName.ToString();
        EventName = modelEvents.Paramet1;
        EventFrameID = modelEvents.EventTimingLine;

        // Both area-based function types copy the eleven range settings into AreaParams. Every
        // other type leaves AreaParams null.
        if (modelEvents.FunctionName == EventFunctionType.BossEventBaseOnPart ||
            modelEvents.FunctionName == EventFunctionType.SkillEventBaseOnArea)//按区域触发
		{
			BaseOnArea = true;
			AreaParams = new AreaParamsInfo();
            AreaParams.m_AreaName = modelEvents.RangeParam1;
            AreaParams.m_LifeTime = modelEvents.RangeParam2;                    //计时新建，销毁节点
            AreaParams.m_LimitEffCount = modelEvents.RangeParam3;               //计数 作用数量 0不计数，大于0计数
            AreaParams.m_EffInterval = modelEvents.RangeParam4;                 //作用次数 计时 循环效果节点 间隔
            AreaParams.m_SceneBreakParam = modelEvents.RangeParam5;             //场景阻挡检测 0不检测 大于0检测
            AreaParams.m_TriggerCountLimit = modelEvents.RangeParam6;           //节点触发作用对象数量限制 大于0限制
            AreaParams.m_IsFriendlyEvent = modelEvents.RangeParam7;             //节点效果类型0默认 1增益 2降益
            AreaParams.m_IsKnockDownEvent = modelEvents.RangeParam8;            //是否带击倒节点效果类型 0默认 1击倒 2击飞
            AreaParams.m_IsNeedRayJudge = modelEvents.RangeParam9;              //是否需要射线判断  0默认 1需要 2不需要
            AreaParams.m_ParentNode = modelEvents.RangeParam10;                  //节点绑点
            AreaParams.m_IsContainsSelfByFriendly = modelEvents.RangeParam11;    //增益是否影响自身
            AreaParams.m_IsDestroyParent = false;                               //父节点销毁
		}
        else if (modelEvents.FunctionName == EventFunctionType.GraspTheCast)//按区域触发 技能自动追踪目标
        {
            IsGraspTheCast = true;
            BaseOnArea = true;
        }

        //找到当前参数的模板数据
        EParametModel modelEvent = null;
        // AddForce templates are found by function name, and every other event by Paramet1, the
        // same text stored in EventName. The first SkillEvent-group match wins.
        if (modelEvents.FunctionName == EventFunctionType.AddForce)
            modelEvent = LBase.ListAllObject<EParametModel>().FirstOrDefault(c => c.Group == "SkillEvent" && c.ModelName == modelEvents.FunctionName.ToString());
        else
            modelEvent = LBase.ListAllObject<EParametModel>().FirstOrDefault(c => c.Group == "SkillEvent" && c.ModelName == modelEvents.Paramet1.ToString());
		
		// With no matching template, up to 13 parameters are kept; otherwise the template's real
		// count minus one, so a template reporting 6 keeps 5.
		int maxParamsCount = 13;
		if (modelEvent != null)
			maxParamsCount = modelEvent.GetRealParametCount() - 1;

        // AddForce keeps Paramet1 as its first entry, giving 20 candidates. Other events drop it,
        // since it was used for the template lookup, leaving 19 that start at Paramet2.
        if (modelEvents.FunctionName == EventFunctionType.AddForce)
        {
            EventParams.Add(modelEvents.Paramet1);
            EventParams.Add(modelEvents.Paramet2);
            EventParams.Add(modelEvents.Paramet3);
            EventParams.Add(modelEvents.Paramet4);
            EventParams.Add(modelEvents.Paramet5);
            EventParams.Add(modelEvents.Paramet6);
            EventParams.Add(modelEvents.Paramet7);
            EventParams.Add(modelEvents.Paramet8);
            EventParams.Add(modelEvents.Paramet9);

            EventParams.Add(modelEvents.Paramet10);
            EventParams.Add(modelEvents.Paramet11);
            EventParams.Add(modelEvents.Paramet12);
            EventParams.Add(modelEvents.Paramet13);
            EventParams.Add(modelEvents.Paramet14);
            EventParams.Add(modelEvents.Paramet15);
            EventParams.Add(modelEvents.Paramet16);
            EventParams.Add(modelEvents.Paramet17);
            EventParams.Add(modelEvents.Paramet18);
            EventParams.Add(modelEvents.Paramet19);
            EventParams.Add(modelEvents.Paramet20);

        }
        else
        {
            EventParams.Add(modelEvents.Paramet2);
            EventParams.Add(modelEvents.Paramet3);
            EventParams.Add(modelEvents.Paramet4);
            EventParams.Add(modelEvents.Paramet5);
            EventParams.Add(modelEvents.Paramet6);
            EventParams.Add(modelEvents.Paramet7);
            EventParams.Add(modelEvents.Paramet8);
            EventParams.Add(modelEvents.Paramet9);

            EventParams.Add(modelEvents.Paramet10);
            EventParams.Add(modelEvents.Paramet11);
            EventParams.Add(modelEvents.Paramet12);
            EventParams.Add(modelEvents.Paramet13);
            EventParams.Add(modelEvents.Paramet14);
            EventParams.Add(modelEvents.Paramet15);
            EventParams.Add(modelEvents.Paramet16);

            EventParams.Add(modelEvents.Paramet17);
            EventParams.Add(modelEvents.Paramet18);
            EventParams.Add(modelEvents.Paramet19);
            EventParams.Add(modelEvents.Paramet20);
        }

		// Removes entries from the end until at most maxParamsCount remain: 19 candidates with a
		// limit of 5 removes 14, keeping Paramet2 to Paramet6. A limit at or above the count makes
		// removeCount zero or negative, and nothing is removed.
		int removeCount = EventParams.Count - maxParamsCount;
		for (int i = 0; i < removeCount; i++)
		{
			EventParams.RemoveAt(EventParams.Count - 1);
		}
		
		// Trailing entries with empty text are dropped, so ["5", "", ""] becomes ["5"]. Empty
		// entries between non-empty ones stay, so the indexes of later entries do not shift.
		while (EventParams.Count != 0) {
			if (!string.IsNullOrEmpty(EventParams[EventParams.Count - 1].ToString())) {
				break;
			}
			EventParams.RemoveAt(EventParams.Count - 1);
		}
    }

	/// <summary>
	/// An index past the end logs and returns default(T), such as 0 or null. Otherwise the entry is
	/// converted with the invariant culture, so "1.5" to float gives 1.5, and text that cannot be
	/// converted throws.
	/// </summary>
	public T GetEventParams<T>(int idx)
	{
		if (EventParams.Count <= idx)
		{
            Debug.Log("Invalid Event Params in Event:" + EventName + " index:" + idx);
			return default(T);
		}

		return (T)System.Convert.ChangeType(EventParams[idx], typeof(T), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Null unless the event was built from one of the two area-based function types.
	/// </summary>
	public AreaParamsInfo GetAreaInfo()
	{
		return AreaParams;
	}
}
