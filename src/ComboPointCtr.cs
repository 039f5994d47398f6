/*
 * Keeps this UI object drawn over an enemy on screen and destroys it after LimitTime or as soon as
 * the enemy is gone. Each frame it picks a collider center (capsule first, then box, then sphere,
 * else zero) and doubles its height. It projects that world point through the main camera to
 * screen space, then back through the UI camera into UI world space. useTime builds up from
 * RealTime.deltaTime across frames.
 */
using UnityEngine;

public class ComboPointCtr : MonoBehaviour {
    public GameObject Enemy;
    public float useTime;
    private GameObject uicamera;
    private GameObject maincamere;
    public float LimitTime;
    // Use this for initialization
    void Start()
    {
        // Takes the first child of "UI Root" as the UI camera; that child must carry a Camera or
        // the projection in Update throws.
        uicamera = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (Enemy != null)
        {
            float centerX = 0;
            float centerY = 0;
            float centerZ = 0;
            if (Enemy.GetComponent<CapsuleCollider>() != null)
            {
                centerX = Enemy.GetComponent<CapsuleCollider>().center.x;
                centerY = Enemy.GetComponent<CapsuleCollider>().center.y;
                centerZ = Enemy.GetComponent<CapsuleCollider>().center.z;
            }
            else if (Enemy.GetComponent<BoxCollider>() != null)
            {
                centerX = Enemy.GetComponent<BoxCollider>().center.x;
                centerY = Enemy.GetComponent<BoxCollider>().center.y;
                centerZ = Enemy.GetComponent<BoxCollider>().center.z;
            }
            else if (Enemy.GetComponent<SphereCollider>() != null)
            {
                centerX = Enemy.GetComponent<SphereCollider>().center.x;
                centerY = Enemy.GetComponent<SphereCollider>().center.y;
                centerZ = Enemy.GetComponent<SphereCollider>().center.z;
            }
            // Only the center's y is doubled, so a center of (0,1,0) on an enemy at (5,0,3)
            // targets (5,2,3).
            Vector3 enemyvec = new Vector3(centerX,centerY*2, centerZ) + Enemy.transform.position;
            Vector3 screenvec = Camera.main.WorldToScreenPoint(enemyvec);
            // Depth is zeroed so only the screen x and y decide where the UI camera places the
            // object.
            screenvec.z = 0;
            Vector2 pos = uicamera.GetComponent<Camera>().ScreenToWorldPoint(screenvec);
            gameObject.transform.position = pos;
            useTime += RealTime.deltaTime;
            // A LimitTime of zero or below destroys the object on the first frame the enemy
            // exists.
            if (useTime >= LimitTime)
            {
                GameObject.Destroy(gameObject);
            }
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }
}
