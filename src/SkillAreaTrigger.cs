using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Model.Logic;

public class SkillAreaTrigger : MonoBehaviour {

	/// <summary>
	/// Inspector data only; nothing in this class reads these fields.
	/// </summary>
	public int m_EffCountLimit;

	public float m_EffInterval;

	public string m_EventType = string.Empty;


	public string[] m_EventParams = new string[0];

	public string m_AreaPrefab = string.Empty;

	public int m_BreakItemID;

	public float m_LifeTime = 1.0f;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () 
	{
		if (LGame.IsStop)
		{
			return;
		}
	}
}
