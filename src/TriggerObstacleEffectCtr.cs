/*
 * Keeps an effect-area object alive for m_LifeTime seconds and returns it to SkillAreaPoolManager
 * when that time runs out or when Caster is gone. Start reads the caster's side from
 * CharInstanceModel, so Caster must be assigned before the first frame. PlayObstacleEffect plays
 * EffectName at this object's position, or at a given obstacle's x and y, and always uses the
 * caster's z depth.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model;
using Assets.Scripts;

public class TriggerObstacleEffectCtr : MonoBehaviour {	
	public string EffectName;
	public GameObject Caster;  
	public float m_LifeTime;  
	private CampType Side;
	private bool IsFrontTrigger;
	private GameObject EffectObj;
	// Use this for initialization
	void Start () {
		Side = Caster.GetComponent<CharInstanceModel>().RoleStatus.SideNum;
		gameObject.layer = 27;
		if (this.transform.localPosition.x > 0)
		{
			IsFrontTrigger = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(LGame.IsStop)
		{
			return;
		}
		//判断角色是否朝前方
		if (this.transform.position.x > 0)
		{
		   IsFrontTrigger = true;
		}
		// The countdown only runs while the game is not stopped, because the early return above
		// skips it, so pausing extends the lifetime.
		m_LifeTime -= Time.deltaTime;
		if(m_LifeTime <= 0 || !Caster)
		{
			// The component is removed before the object is pooled, so the returned object no
			// longer carries this countdown.
			Destroy(gameObject.GetComponent<TriggerObstacleEffectCtr>());
			SkillAreaPoolManager.Destroy(gameObject.transform);
		}
	}

	void OnTriggerEnter(Collider coll)
	{
	}
	public void PlayObstacleEffect(GameObject AttackObj)
	{
		float attackObjX;
		//移动目标为角色
		if(AttackObj == null)
		{
		  Effect.PlayEffectByWorldPos(EffectName,new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,Caster.gameObject.transform.position.z), Caster, false, true,0);
		}
		else
		{
		//移动目标为障碍物
         attackObjX = AttackObj.transform.position.x ;
		 Effect.PlayEffectByWorldPos(EffectName,new Vector3(attackObjX,AttackObj.transform.position.y,Caster.gameObject.transform.position.z), Caster, false, true,0);
		}
	}
}
