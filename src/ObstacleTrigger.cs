/*
 * Turns a trigger volume into a two-sided barrier once the player enters it. Start makes the
 * object's BoxCollider a trigger on the ObstacleTrigger layer and hides OtherObjsRoot.
 * OnTriggerEnter calls Trigger unless NeedEventTrigger is set, in which case Trigger has to be
 * called from elsewhere. Trigger makes the first two children solid, places hidden camera-blocking
 * cubes at them and shows OtherObjsRoot. Update then waits for the gate to finish loading and
 * destroys the object once it holds no monster lairs or AIs; until then it periodically moves AIs
 * on the obstacle to the player. The static IsGlobalTriggerEnter is set by Trigger and cleared
 * when any instance is disabled or destroyed.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class ObstacleTrigger : MonoBehaviour
{
    private GameObject left;
    private GameObject right;
    /// <summary>
    /// Set only by Trigger and never cleared, so cleanup in Update begins only after a trigger.
    /// </summary>
    private bool IsTriggered;
    public string LeftEffectName;
    public string RightEffectName;
    public bool NeedEventTrigger = false;

    public bool UseLeft = true;
    public bool UseRight = true;

    Transform OtherObjsRoot;

    public static bool IsGlobalTriggerEnter = false;

    // Start is called before the first frame update
    void Start()
    {
        // An existing BoxCollider is reused, otherwise one is added; making it a trigger lets the
        // player pass through and fire OnTriggerEnter.
        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }
        boxCollider.gameObject.layer = (int)GameLevel.ObstacleTrigger;
        boxCollider.isTrigger = true;

        OtherObjsRoot = transform.Find("OtherObjsRoot");
        if (OtherObjsRoot != null)
        {
            OtherObjsRoot.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (LGame.IsStop)
        {
            return;

        }

        if (LMapStatus.GetCurrentGateController() == null)
        {
            return;
        }

        if (!LMapStatus.GetCurrentGateController().IsAllLoadComplated)
        {
            return;
        }

        // Lairs are counted only on active children, while AIs are counted on inactive ones as
        // well, so hidden AIs still keep the obstacle alive.
        if(IsTriggered)
        {
            MonsterLairObj[] monsterLairList = this.gameObject.GetComponentsInChildren<MonsterLairObj>();
            AIContorller[] aiList = this.gameObject.GetComponentsInChildren<AIContorller>(true);

            if (aiList.Length ==0 && monsterLairList.Length==0)
            {
                // The camera cubes are parented under this object, so they are destroyed along
                // with it.
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
            {
                CheckInOrOutObstacle(aiList);
            }
        }

    }
    void OnTriggerEnter(Collider collider)
    {
        if (LGame.IsStop)
        {
            return;

        }


        if (NeedEventTrigger)
        {
            return;
        }

        if (collider.tag == "Player")
        {
            string name = collider.gameObject.name;
            // Only Player-tagged colliders whose name lacks "_Goust" start the trigger.
            if (!name.Contains("_Goust"))
            {
                Trigger();
            }
        }

    }
    public void Trigger()
    {
        IsGlobalTriggerEnter = true;

        IsTriggered = true;
        float Z_Value = 7.5f;
        // Child 0 is taken as the left side and child 1 as the right, so the object needs at least
        // two children.
        left = gameObject.transform.GetChild(0).gameObject;
        if (left != null)
        {
            if (UseLeft)
            {
                if (left.GetComponent<BoxCollider>() == null)
                {
                    left.AddComponent<BoxCollider>();
                }
                left.GetComponent<BoxCollider>().enabled = true;
                // A non-trigger collider turns the child into a solid wall.
                left.GetComponent<BoxCollider>().isTrigger = false;

                ObstacleEffectCtr time = left.AddComponent<ObstacleEffectCtr>();
                PlayerStopCtr ps = left.AddComponent<PlayerStopCtr>();
            }
        }

        right = gameObject.transform.GetChild(1).gameObject;
        if (right != null)
        {
            if (UseRight)
            {

                if (right.GetComponent<BoxCollider>() == null)
                {
                    right.AddComponent<BoxCollider>();
                }
                right.GetComponent<BoxCollider>().enabled = true;
                right.GetComponent<BoxCollider>().isTrigger = false;
                ObstacleEffectCtr time = right.AddComponent<ObstacleEffectCtr>();
                PlayerStopCtr ps = right.AddComponent<PlayerStopCtr>();
            }
        }


        if (left != null && right != null)
        {
            if (UseLeft && UseRight)
            {
                LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().ResetTimeShiftStaus();
            }
        }

        //已经触发，屏蔽collider
        gameObject.GetComponent<BoxCollider>().enabled = false;

        if (left != null && right != null && UseLeft && UseRight)
        {
            Vector3 pos = right.transform.position;
            float gap = Mathf.Abs(pos.x - left.transform.position.x);
            // The half-width is capped at half the gap so the two cubes meet at the midpoint. Gap
            // 10 gives 5 (each cube is 10 wide); gap 20 keeps 7.5.
            if (Z_Value > gap * 0.5f)
            {
                Z_Value = gap * 0.5f;
            }
        }


        if (left != null && UseLeft)
        {
            // An invisible cube at z -8.5 that keeps its primitive collider. The left cube carries
            // the tag CameraBlockXStopRight and the right cube CameraBlockXStopLeft.
            GameObject CameraStopLeft = GameObject.CreatePrimitive(PrimitiveType.Cube);
            CameraStopLeft.GetComponent<MeshRenderer>().enabled = false;
            CameraStopLeft.transform.parent = left.transform.parent;
            CameraStopLeft.transform.localScale = new Vector3(Z_Value * 2, 10, 0.1f);
            CameraStopLeft.transform.position = new Vector3(left.transform.position.x, left.transform.position.y, -8.5f);
            CameraStopLeft.tag = "CameraBlockXStopRight";
            CameraStopLeft.name = "cameraStopLeft";
        }
        if (right != null && UseRight)
        {
            GameObject CameraStopRight = GameObject.CreatePrimitive(PrimitiveType.Cube);
            CameraStopRight.GetComponent<MeshRenderer>().enabled = false;
            CameraStopRight.transform.parent = right.transform.parent;
            CameraStopRight.transform.localScale = new Vector3(Z_Value * 2, 10, 0.1f);
            CameraStopRight.transform.position = new Vector3(right.transform.position.x, right.transform.position.y, -8.5f);
            CameraStopRight.tag = "CameraBlockXStopLeft";
            CameraStopRight.name = "cameraStopRight";
        }

        if (OtherObjsRoot != null)
        {
            OtherObjsRoot.gameObject.SetActive(true);
        }
    }

    void OnDestroy()
    {
        IsGlobalTriggerEnter = false;

    }
    void OnDisable()
    {
        IsGlobalTriggerEnter = false;

    }

    void CheckInOrOutObstacle(AIContorller[] aiList)
    {
        // The check runs only on frames whose count is a multiple of 600, for example frames 600
        // and 1200.
        if (Time.frameCount % 600 != 0)
        {
            return;
        }

        GameObject target = LPlayerStatus.GetCurrentPlayer();

        if (target == null)
        {
            return;
        }

        CharCtr pCtr = target.GetComponent<CharCtr>();
        for (int i = 0; i < aiList.Length; i++)
        {
            AIContorller ai = aiList[i];

            // Any AI that the player's controller reports as on the obstacle is moved to the
            // player's position.
            bool IsOnObstacle = pCtr.CheckObstacle(ai.gameObject, 1);
            if (IsOnObstacle)
            {
                ai.transform.position = target.transform.position;
            }
        }

    }
}
