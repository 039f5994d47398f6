/*
 * Starts a drama (plot) sequence when the player comes within range of this object and the drama's
 * conditions hold. Each frame TaskDramaTrigger measures the distance to the first Player-tagged
 * object. It pulls an airborne player to the ground first, then fires once per approach, and
 * ExcuteTask spawns a plot root whose presence blocks further triggers. Leaving the range resets
 * the latch and turns off the gate camera's blur.
 */
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Assets.Scripts.GameObjects
{
    public class DramaTrigger : MonoBehaviour
    {
        /// <summary>
        /// Set on the first grounded frame in range and cleared only when the player leaves range,
        /// so a drama fires at most once per approach.
        /// </summary>
        private bool m_IsTaskTrigger;
        public int m_DramaID;

        public float m_DetectionDistance = 1f;

        private void Update()
        {
            if (LGame.IsStop)
            {
                return;
            }

            TaskDramaTrigger();
        }

        private void TaskDramaTrigger()
        {
            GameObject player = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
            if (player == null) return;
            // Matches the name ExcuteTask gives its clone, so no second drama starts while one
            // exists.
            if (GameObject.Find("PlotRoot(Clone)") != null) return;
            CharInstanceModel playerRole = player.GetComponent<CharInstanceModel>();

            CharInstanceModel selfModel = this.GetComponent<CharInstanceModel>();
            // Only a pair in two different non-neutral camps is excluded; a neutral side, or a
            // missing CharInstanceModel on either object, lets the check continue.
            if (playerRole != null && selfModel != null && playerRole.RoleStatus.SideNum != CampType.NonStandPoint && selfModel.RoleStatus.SideNum != CampType.NonStandPoint && playerRole.RoleStatus.SideNum != selfModel.RoleStatus.SideNum)
            {
                return;
            }

            if (Vector3.Distance(player.transform.position, gameObject.transform.position) < m_DetectionDistance)
            {
                CharCtr playerCtrl = player.GetComponent<CharCtr>();
                CharStatesParams charState = playerCtrl.GetCharStateParams();

                // While jumping or floating, control is disabled for 0.1 s, velocity is set
                // straight down at 50 and the method returns, so the drama is considered only on a
                // later frame once both values are zero.
                if (charState.m_JumpTimes > 0 || charState.m_FloatPara > 0)
                {
                    player.GetComponent<PlayerController>().enabled = false;
                    playerCtrl.GetCharStateParams().SetMoving(MoveType.None);
                    charState.m_DisableLastTime = 0.1f;
                    charState.m_IsDisable = true;
                    playerCtrl.CancelForceMove();
                    playerCtrl.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    playerCtrl.GetComponent<Rigidbody>().velocity = new Vector3(0, -50f, 0);
                    return;
                }

                if (!LGame.IsPaused)
                {
                    player.GetComponent<PlayerController>().enabled = true;
                }

                if (!m_IsTaskTrigger)
                {
                    // Set before the condition check, so a failed check is not retried until the
                    // player leaves and re-enters range.
                    m_IsTaskTrigger = true;
                    var drama=LBase.Get<EDrama>(m_DramaID);

                    if (!ConditionsManager.AllConditionsAgreedEx(drama.Conditions.Select(c=>(EGameCondition)c).ToList()))
                    {
                        return;
                    }

                    ExcuteTask();
                }
            }
            else
            {
                GameObject cmrObj = LWeather.GetGateCamera();
                var blur = cmrObj.GetComponent<Blur>();
                if (blur != null)
                {
                    blur.enabled = false;
                }
                m_IsTaskTrigger = false;
            }
        }

        private void ExcuteTask()
        {
            var uiObj = GameObject.Find("UI Root");
            var plotRoot = Instantiate(uiObj.GetComponent<UIPool>().PlotRoot);
            // This exact name is what the GameObject.Find check in TaskDramaTrigger looks for.
            plotRoot.name = "PlotRoot(Clone)";
            plotRoot.AddComponent<PlotRootCtr>();
            plotRoot.GetComponent<PlotRootCtr>().plotN = m_DramaID;

        }
    }
}
