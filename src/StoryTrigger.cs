/*
 * Starts a story sequence when the player enters this trigger, run as a small state machine in
 * m_IsTriggered. OnTriggerEnter moves it from 0 to 1 and freezes the player. Once the gate has
 * finished loading, Update pulls an airborne player down (1), waits for the gate camera to settle
 * (2), then checks the story's conditions and spawns a StoryObj (3). After one second in state 4
 * it returns to 0, so the trigger can fire again. The component removes itself once
 * m_CanTriggerTimes stories have started.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using System.Linq;

public class StoryTrigger : MonoBehaviour {

    public int m_StoryID;
    public bool m_CanSkip;
    /// <summary>
    /// Only runs whose conditions pass are counted. With the default of 1 the component is
    /// destroyed after the first story; with 3 it survives two stories and is destroyed on the
    /// third.
    /// </summary>
    public int m_CanTriggerTimes = 1;
    private int m_CurrentTriggerTimes = 0;
    private int m_IsTriggered = 0;
    private Vector3 PreCameraPosition;
    /// <summary>
    /// Makes the one-off braking in state 1 happen once per trigger; it is reset in state 3.
    /// </summary>
    private bool IsAddedPower = false;
    // Use this for initialization
    void Start() {
        BoxCollider collider = this.GetComponent<BoxCollider>();
        if (collider == null) {
            collider = this.gameObject.AddComponent<BoxCollider>();
        }
        collider.isTrigger = true;
        this.gameObject.layer = (int)GameLevel.ObstacleTrigger;
    }

    // Update is called once per frame
    void Update() {
        if (LGame.IsStop) {
            return;
        }

        if (LMapStatus.GetCurrentGateController() == null) {
            return;
        }

        if (!LMapStatus.GetCurrentGateController().IsAllLoadComplated) {
            return;
        }

        GameObject player = LPlayerStatus.GetCurrentPlayer();

        if (m_IsTriggered == 1) {
            player.GetComponent<PlayerController>().enabled = false;
            CharCtr playerCharCtr = player.GetComponent<CharCtr>();
            CharStatesParams param = playerCharCtr.GetCharStateParams();
            // A jump count or float value above zero means the player is still airborne. The first
            // such frame disables the character for 0.2 s and cancels forced movement. After that
            // the velocity is forced to 9 units per second straight down until both values are
            // zero.
            if (param.m_JumpTimes > 0 || param.m_FloatPara > 0) {
                if (!IsAddedPower) {
                    IsAddedPower = true;
                    param.m_DisableLastTime = 0.2f;
                    param.m_IsDisable = true;
                    playerCharCtr.CancelForceMove(true, true);
                    playerCharCtr.GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
                playerCharCtr.GetComponent<Rigidbody>().velocity = new Vector3(0f, -9f, 0f);
            } else {
                m_IsTriggered = 2;
            }
        } else if (m_IsTriggered == 2) {//wait camera move to the target
            player.GetComponent<PlayerController>().enabled = false;
            Vector3 LatestCameraPosition = LWeather.GetGateCamera().transform.position;
            // Compares the camera's position with its position one frame earlier. For example,
            // moves of 0.3 and then 0.02 keep state 2 for one frame and switch to 3 on the next.
            // PreCameraPosition starts at zero, so the first comparison is made against the
            // origin.
            if (Vector3.Distance(PreCameraPosition, LatestCameraPosition) > 0.05f) {
                PreCameraPosition = LWeather.GetGateCamera().transform.position;
            } else {
                m_IsTriggered = 3;//camera has moved to it.
            }
        } else if (m_IsTriggered == 3) {
            player.GetComponent<PlayerController>().enabled = false;
            m_IsTriggered = 4;//the logic is done.

            IsAddedPower = false; //for next trigger.
            List<EGateGameCondition> Conditions = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.Story, m_StoryID).ToList();
            if (
                !ConditionsManager.AllConditionsAgreedEx(
                    Conditions.Select(c => (EGameCondition)c).
                    ToList()
                    )
                ) {
                // When the conditions fail, control is handed back, but the state is already 4.
                // The trigger rearms after one second without starting a story.
                player.GetComponent<PlayerController>().enabled = true;
                return;
            }

            GameObject obj = new GameObject();
            obj.name = "StoryObj";
            StoryObj storyObj = obj.AddComponent<StoryObj>();
            storyObj.SetStory(m_StoryID, m_CanSkip);
            m_CurrentTriggerTimes++;
            if (m_CurrentTriggerTimes >= m_CanTriggerTimes) {
                // Die is called only when an ObjStatus is present. In both cases only this
                // component, not its GameObject, is destroyed.
                if (this.gameObject.GetComponent<ObjStatus>() != null) {
                    this.gameObject.GetComponent<ObjStatus>().Die();
                }
                Destroy(this);
            }
        } else if (m_IsTriggered == 4) {//avoid the camera not to reach to the target, so we reset m_IsTriggered
            // Runs every frame in state 4, but only one ClearTriggered call is queued at a time. It
            // fires 1 s after state 4 begins.
            if (!IsInvoking("ClearTriggered")) {
                Invoke("ClearTriggered", 1f);//as we have Update function
            }
        }
    }

    private void ClearTriggered() {
        m_IsTriggered = 0;
    }

    void OnTriggerEnter(Collider other) {
        if (LGame.IsStop) {
            return;
        }

        if (LGame.InStory) {
            return;
        }

        if (other.gameObject.tag == "Player" && !other.gameObject.name.Contains("_Goust"))
        {
            GameObject player = LPlayerStatus.GetCurrentPlayer();

            if (player == null) {
                return;
            }
            // Ignores entries while a sequence is running or is waiting in state 4 to rearm.
            if (m_IsTriggered != 0)
                return;

            m_IsTriggered = 1;
            CharCtr playerCharCtr = player.GetComponent<CharCtr>();
            player.GetComponent<PlayerController>().enabled = false;
            player.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
            player.GetComponent<CharCtr>().GetCharStateParams().SetMoving(MoveType.None);
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            PreCameraPosition = Vector3.zero;
            playerCharCtr.ResetTimeShiftStaus();
        }
    }

}
