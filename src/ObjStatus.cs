using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

/// <summary>
/// 场景物体状态
/// </summary>
public class ObjStatus : MonoBehaviour {
    
    /// <summary>
    /// 是否保存状态。不保存状态下将根据进入条件释放状态机制
    /// </summary>
    public bool SaveStatus = true;

	public bool IsFarDisable = true;
	
	// Use this for initialization
	void Start ()
    {
	    if (LMapStatus.IsHaveObjectStatus(gameObject.name, SaveStatus))
        {
            IMObjectBase status = LMapStatus.FindObjectStatus<IMObjectBase>
                (gameObject.name);

            //根据状态进行删除
            if (status.IsTrigger)
            {
                // A saved triggered state removes the object when the scene loads, so it does not
                // come back.
                Destroy(gameObject);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
		  if(LGame.IsStop)
		  {
			  return;
		  }
	}

    /// <summary>
    /// 物体死亡
    /// </summary>
    public void Die()
    {
        // A fresh record is written with only the name and trigger flag, so any Tag or Type stored
        // earlier is replaced.
        IMObjectBase status = new IMObjectBase();
        status.Name = gameObject.name;
        status.IsTrigger = true;

        LMapStatus.ChangeObjectStatus(status, SaveStatus);
    }
}
