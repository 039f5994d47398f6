using UnityEngine;


public class TransportTrigger : MonoBehaviour {
    /// <summary>
    /// 目标点位置
    /// </summary>
    private Transform m_TargetPoint;
    
    /// <summary>
    /// 传送目标Map。
    /// 地图的FormatName
    /// DefalultMap:Defalut
    /// 格式：【MapName:StatgeName】
    /// </summary>
    public string m_TargetMap = "DefalultMap:Defalut";
    /// <summary>
    /// 目标位置。
    /// </summary>
    public Vector3 m_TargetPos = new Vector3(0, 0 , 0);

    /// <summary>
    /// 同场景传送。
    /// (快速传送，无需加载场景)
    /// </summary>
    public bool m_SameStage = true;

    /// <summary>
    /// Onlyplayer传送。
    /// </summary>
    public bool m_OnlyPlayer = true;

	// Use this for initialization
	void Start () {
	    // Same-stage transport expects a child named "Target" as the destination.
	    if (m_SameStage)
        {
            Transform targetPoint = base.gameObject.transform.FindChild("Target");
            if (targetPoint != null)
            {
                this.m_TargetPoint = targetPoint;
            }
            else
            {
                Debug.Log("Faild to find transport target, if you want to transport to other maps, please make the [SameStage] false ");
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Assets.Scripts.Model.Logic.LGame.IsStop)
        {
            return;
        }
	}
}
