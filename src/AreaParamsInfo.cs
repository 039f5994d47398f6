/// <summary>
/// Plain data holder of per-area settings with no behavior; unset fields keep defaults such as an
/// int.MaxValue trigger limit and two flags true.
/// </summary>
public class AreaParamsInfo
{
	public string m_AreaName = string.Empty;
	public int m_TriggerCountLimit = int.MaxValue;
	public bool m_IsNeedRayJudge = true;
	public float m_LifeTime;
	public int m_LimitEffCount;
	public float m_EffInterval;
	public int m_SceneBreakParam;
	public bool m_IsContainsSelfByFriendly = true;
	public bool m_IsDestroyParent;
	public bool m_IsFriendlyEvent;
	public bool m_IsKnockDownEvent;
	public string m_ParentNode;
}
