using UnityEngine;

/// <summary>
/// Follows the enemy like the health bar but lives for LimitTime. A LimitTime of 0 or less destroys
/// it on the first frame.
/// </summary>
public class ComboPointCtr : MonoBehaviour {
    public GameObject Enemy;
    public float useTime;
    private GameObject uicamera;
    private GameObject maincamere;
    public float LimitTime;
    // Use this for initialization
    void Start()
    {
        // The first child of "UI Root" is taken as the UI camera.
        uicamera = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (Enemy != null)
        {
            float controllerx = 0;
            float controllery = 0;
            float controllerz = 0;
            // Colliders are checked in the order capsule, box, sphere. With none of them, the
            // offset stays zero and the anchor is the enemy's pivot.
            if (Enemy.GetComponent<CapsuleCollider>() != null)
            {
                controllerx = Enemy.GetComponent<CapsuleCollider>().center.x;
                controllery = Enemy.GetComponent<CapsuleCollider>().center.y;
                controllerz = Enemy.GetComponent<CapsuleCollider>().center.z;
            }
            else if (Enemy.GetComponent<BoxCollider>() != null)
            {
                controllerx = Enemy.GetComponent<BoxCollider>().center.x;
                controllery = Enemy.GetComponent<BoxCollider>().center.y;
                controllerz = Enemy.GetComponent<BoxCollider>().center.z;
            }
            else if (Enemy.GetComponent<SphereCollider>() != null)
            {
                controllerx = Enemy.GetComponent<SphereCollider>().center.x;
                controllery = Enemy.GetComponent<SphereCollider>().center.y;
                controllerz = Enemy.GetComponent<SphereCollider>().center.z;
            }
            // Doubling the centre's y raises the anchor above the body. For example, centre
            // (0,1,0) at position (5,0,3) gives (5,2,3).
            Vector3 enemyvec = new Vector3(controllerx,controllery*2, controllerz) + Enemy.transform.position;
            Vector3 screenvec = Camera.main.WorldToScreenPoint(enemyvec);
            screenvec.z = 0;
            Vector2 pos = uicamera.GetComponent<Camera>().ScreenToWorldPoint(screenvec);
            gameObject.transform.position = pos;
            useTime += RealTime.deltaTime;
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
