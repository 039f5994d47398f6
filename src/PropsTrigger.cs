/*
 * Picks up a dropped prop automatically. Each frame, while the game is not stopped, it waits out
 * an initial delay and then checks whether the current player is within CheckRange. On pickup it
 * kills any ObjStatus and removes the object from the player's in-area prop list. It then looks up
 * the prop by PropsID and grants it as equipment with this object's quality or as an ordinary
 * item, then destroys itself.
 */
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;

public class PropsTrigger : MonoBehaviour
{
    public int PropsID;
    public QualityType Quality;
    public int Num;

    //初始化鉴定延迟，用来抑制玩家在吐东西时就已经拉取道具的情况
    public float LazyTime = 1.0f;

    //自动拾取距离
    public float CheckRange = 2.0f;


    // Use this for initialization
    void Start ()
    {
	
	}
	void Update()
	{
        if (LGame.IsStop)
        {
            return;
        }

        // The delay only counts down while the game is not stopped and is clamped at zero; at 60
        // fps the default 1.0 takes about 60 running frames.
        LazyTime -= Time.deltaTime;
        LazyTime = Mathf.Max(0, LazyTime);

        if (LazyTime > 0)
        {
            return;
        }

        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return;
        }
        if (Vector3.Distance(transform.position, LPlayerStatus.GetCurrentPlayer().transform.position) <= CheckRange)
        {
            AutoPick();
        }
    }

    //自动拾取
    private void AutoPick()
    {
        GameObject obj = gameObject;
        if (obj.GetComponent<ObjStatus>() != null)
        {
            obj.GetComponent<ObjStatus>().Die();
        }
        
        //从列表删除
        LPlayerStatus.GetCurrentPlayer().GetComponent<CheckObjectTip>().m_InAreaPropObjs.Remove(obj);

        EProps prop = LBase.Get<EProps>(PropsID);
        if (prop == null)
        {
            Debug.Log("PropsTrigger 找不到道具:" + PropsID);
            return;
        }
        Status.TriggerPickProp();
        if (prop.Type==PropsType.Equipment)
        {               
            LPlayerPropsStatus.PickEquipment(PropsID, Quality.ToString(), Num);
        }
        else
        {           
            // Non-equipment props are always granted with Ordinary quality, regardless of the
            // Quality field.
            LPlayerPropsStatus.GetProps(PropsID, Num, true, QualityType.Ordinary);
        }
        
        Destroy(obj);
    }
}
