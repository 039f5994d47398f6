/*
 * Same screen-following UI as the combo marker, but it uses only the enemy's capsule collider
 * center, unscaled, and a fixed 0.6 s lifetime.
 */
using UnityEngine;

public class EnemyHPUICtr : MonoBehaviour
{
    public GameObject Enemy;
    public float useTime;
    private GameObject uicamera;
    private GameObject maincamere;
    // Use this for initialization
    void Start()
    {
        uicamera = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if(Enemy != null){
            // The enemy must carry a CapsuleCollider; there is no fallback to other collider types
            // here.
            Vector3 enemyvec = Enemy.GetComponent<CapsuleCollider>().center + Enemy.transform.position;
            Vector3 screenvec = Camera.main.WorldToScreenPoint(enemyvec);
            screenvec.z = 0;
            Vector2 pos = uicamera.GetComponent<Camera>().ScreenToWorldPoint(screenvec);
            gameObject.transform.position = pos;
            useTime += RealTime.deltaTime;
            if(useTime >= 0.6f){
                GameObject.Destroy(gameObject);
            }
        }else{
            GameObject.Destroy(gameObject);
        }
    }

}
