/*
 * Sets up a projectile when it spawns. It finds a scene object by name to act as its master and
 * shifts its own local position by the master's. For the linear type, it then launches itself
 * sideways with one force. The other types do nothing at start, and Update is empty.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    public enum MissileType
    {
        LinearMotion,
        Track,
        Laser,
    };
    public MissileType m_Type;
    public GameObject m_MissileMaster;
    public float       m_InitialForce;   //全段の飛んでいく勢い
    public int         m_ForceAngle;
    public Transform   m_InitialLocalPos;//生成されたときの初期位置。
    public float       m_LifeTime;
    public int         m_LifeEffTargetCount;
    public int         m_LifeEffFreamCount;  // 未使用
    public bool        m_FollowMother;
    public bool        m_IgloreTerran;
    public float       m_MaxTurnAngle;

	void Awake ()
    {
        // If no active object has this name, Find returns null and reading its transform on the
        // next line throws.
        m_MissileMaster  = GameObject.Find("SamuraiWomanFinal");
        m_InitialLocalPos=m_MissileMaster.transform;
    }

	void Start ()
    {
        // The master's local position is added to the spawn position, not assigned over it.
        gameObject.transform.localPosition+=m_InitialLocalPos.localPosition;

        switch(m_Type)
        {
            case MissileType.LinearMotion :
                        {
                          Rigidbody rigidBody  = this.gameObject.GetComponent<Rigidbody>();
                                    rigidBody.drag       = 0f;
                                    rigidBody.isKinematic= false;
                                    rigidBody.useGravity = false; // 重力落下なしの処理

                                    Vector3 m_ForceDirection;
                                    // The direction comes from the master's facing: forward z of 0
                                    // or more pushes along world +x, negative z along -x, so
                                    // forward (0,0,-1) gives Vector3.left.
                                    if( m_MissileMaster.transform.forward.z>=0f )
                                    {
                                      m_ForceDirection=Vector3.right;
                                    }
                                    else
                                    {
                                      m_ForceDirection=Vector3.left;
                                    }
                                    
                                    rigidBody.AddForce(m_ForceDirection*m_InitialForce);                                    
                          break;
                        }
            case MissileType.Track       : break;
            case MissileType.Laser       : break;
            default : Debug.Log("Invalid Type");break;
        }//switch
	}
	
	void Update ()
    {
	
	}
}
