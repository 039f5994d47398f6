/*
 * Runs a timed skill obstacle set up by Init. Each frame that the game is not paused, it counts
 * its duration down. At zero it destroys itself and its sphere. While time remains and the
 * clearing flag is set, it destroys each GameObjectBase within the radius. It also strips one
 * HPChange event from each overlapping AreaDetectionCtr whose caster is another one far enough
 * away.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class SkillObstacleCtr : MonoBehaviour {


    /// <summary>
    /// 影响范围
    /// </summary>
    private float distance;

    /// <summary>
    /// 技能释放者
    /// </summary>
    private GameObject m_Father;
    /// <summary>
    /// 光球
    /// </summary>
    private GameObject Sphere;
    /// <summary>
    /// 持续时间
    /// </summary>
    private float time;
    /// <summary>
    /// 防御攻击
    /// </summary>
    private bool isDefendFar;


    void Start () {
		
	}
	

    /// <summary>
    /// Call before the first Update: time starts at zero, so an uninitialised obstacle destroys
    /// itself on its first frame.
    /// </summary>
    public void Init(float range, GameObject caster, float Time,bool isClear,GameObject sphere)
    {
        distance = range;
        m_Father =caster;
        time = Time;
        isDefendFar = isClear;
        Sphere = sphere;
    }

    public GameObject GetFather()
    {
        return m_Father;
    }

    void Update () {

        if (LGame.IsStop)
        {
            return;
        }

        time -= Time.deltaTime;
        if (time<=0)
        {
            Destroy(this.gameObject);

            if (Sphere!=null)
            {
                Destroy(Sphere);
            }

            return;
        }

        if (!isDefendFar)
        {
            return;
        }

        //让范围内的怪物 消失
        GameObjectBase[] MonstArr= GameObject.FindObjectsOfType<GameObjectBase>();
        foreach (GameObjectBase item in MonstArr)
        {
            float itemDistance=Vector3.Distance(item.transform.position,this.transform.position);

            // An object exactly at the radius is still destroyed.
            if (itemDistance>distance)
            {
                continue;
            }

            Destroy(item.gameObject);
        }


        AreaDetectionCtr[] areaCtrs=  GameObject.FindObjectsOfType<AreaDetectionCtr>();

        foreach (AreaDetectionCtr item in areaCtrs)
        {
            // Uses the x scale as a width centred on the position. For example, x=10 with scale 4
            // spans 8 to 12, which misses the range -5 to 5 of an obstacle at x=0 with distance 5.
            float max = item.transform.position.x + item.transform.localScale.x / 2;
            float min = item.transform.position.x - item.transform.localScale.x / 2;
            float CamMax = this.transform.position.x + distance;
            float camMin = this.transform.position.x - distance;

            if (min > CamMax || max < camMin)
            {
                continue;
            }

            //兼容移动的怪，不会移动的 会生成两个
            if (m_Father == item.m_Father || Mathf.Abs(m_Father.transform.position.x - item.m_Father.transform.position.x) < distance)
            {
                continue;
            }

            foreach (SkillEventAnalysisInfo info in item.m_FullEventInfoList)
            {


                if (info.EventName == "HPChange")
                {
                    // The break stops the loop right after Remove, so only the first HPChange
                    // entry goes.
                    item.m_FullEventInfoList.Remove(info);

                    break;
                }
            }
        }
    }
}
