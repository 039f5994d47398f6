/*
 * Keeps a hovering companion near the current player, and drives its Rigidbody velocity, facing
 * and Animator every frame. Start derives three radii from the player's CapsuleCollider and picks
 * a first target. Update then compares the companion with a hover point DeltY above the player and
 * switches between two modes. In fast follow it retargets beside the player, plays the run motion
 * and builds up Accelete. Otherwise it drifts between a low and a high slot through RandomPosition
 * once waitTime runs out, and lets Accelete decay. UpdateForward and CheckStatus run last each
 * frame, and m_isRunState and m_isLightState keep PlayMotion from replaying an animation that is
 * already showing.
 */
using UnityEngine;
using System;

public enum RobotState
{
    None,
    TalkState,
    RunState,
    AttackState,
    SkillState,
    LightState,
}
public class RobotCtr : MonoBehaviour
{
    public GameObject SelfObj;
    private GameObject player;
    public float minRadius;
    public float maxRadius;
    public Vector3 CurrentPosition;
    public Vector3 TargetPosition;
    public bool FastFollow;
    /// <summary>
    /// Speed used for this frame's velocity, equal to defaultAcc plus Accelete, so the companion
    /// always creeps toward its target at no less than 0.2 units per second.
    /// </summary>
    private float currentAcc;
    private float defaultAcc = 0.2f;
    /// <summary>
    /// Extra speed built up while fast following and drained otherwise. It is clamped to between 0
    /// and 5 in the idle branches, or capped at the player's horizontal speed while the player
    /// moves.
    /// </summary>
    private float Accelete;
    private bool player_forward;

    /// <summary>
    /// 球体中间半径（介于最小半径和最大半径之间）
    /// </summary>
    private float middleRadius;

    private float DeltY = 1f;
    /// <summary>
    /// Seconds left before idle drifting resumes. Fast follow resets it to 0.5, and RandomPosition
    /// never resets it, so once it expires RandomPosition runs every non-following frame.
    /// </summary>
    private float waitTime;

    private bool m_Forward = false;
    private bool m_CurrentForward = false;
    private bool m_isRunState = false;
    private bool m_isLightState = false;

    // Use this for initialization
    void Start()
    {
        SelfObj = gameObject;
        player = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer();


        // Example: a collider radius of 0.5 gives minRadius 0.8, maxRadius 1.3 and middleRadius
        // 1.05, so the low slot sits 1.8 and the high slot 2.3 above the player's position.
        CapsuleCollider _collider = player.GetComponent<CapsuleCollider>();
        minRadius = _collider.radius + 0.3f;
        maxRadius = _collider.radius + 0.8f;
        middleRadius = (minRadius + maxRadius) / 2;

        CurrentPosition = SelfObj.transform.position;

        FollowPlayerPosition();
    }

    // Update is called once per frame
    void Update()
    {
        if (Assets.Scripts.Model.Logic.LGame.IsStop) return;

        player = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer();
        if (player == null) return;
        
        
        if (player.GetComponent<CharCtr>() != null)
        {
            player_forward = player.GetComponent<CharCtr>().GetCharStateParams().IsCharForword;
        }

        CurrentPosition = SelfObj.transform.position;

        // Only the y components are kept, so this is the vertical distance to the low slot height,
        // player y + DeltY + minRadius.
        Vector3 sPos = new Vector3(0, CurrentPosition.y, 0);
        Vector3 ePos = new Vector3(0, player.transform.position.y + DeltY + minRadius, 0);
        float verticalGap = Vector3.Distance(sPos, ePos);


        Vector3 cur = new Vector3(CurrentPosition.x, 0, 0);
        Vector3 playerXPos = new Vector3(player.transform.position.x, 0, 0);
        float horizontalGap= Vector3.Distance(cur, playerXPos);

        // Straight-line distance to the hover point that is DeltY directly above the player,
        // including z.
        float hoverPointGap = Vector3.Distance(CurrentPosition, new Vector3(player.transform.position.x, player.transform.position.y + DeltY, player.transform.position.z));

        // With maxRadius 1.3 this is (2.3)^2 * 2 under a root, about 3.25, the diagonal of a 2.3
        // by 2.3 square. Exceeding it, or exceeding the horizontal or vertical limits, starts fast
        // follow.
        float radiusSquared = Mathf.Pow(maxRadius + 1, 2);
        float diagonalLimit = Mathf.Sqrt(radiusSquared * 2);
        if (hoverPointGap >= diagonalLimit || horizontalGap >= maxRadius + 1 || verticalGap > maxRadius)
        {
            FastFollow = true;
            waitTime = 0.5f;

            FollowPlayerPosition();

            if (!m_isRunState)
            {
                m_isRunState = true;
                PlayMotion(RobotState.RunState);
            }
        }
        else
        {
            float middle_radius_powed = Mathf.Pow(middleRadius, 2);
            float middleDiagonalLimit = Mathf.Sqrt(middle_radius_powed * 2);
            // Since the outer check already failed, verticalGap <= maxRadius is always true here, so
            // reaching this branch always clears FastFollow.
            if (hoverPointGap <= middleDiagonalLimit || horizontalGap <= middleRadius || verticalGap <= maxRadius)
            {
                FastFollow = false;
            }
        }

        if (FastFollow)
        {
            // Rounding to two decimals through a string makes any horizontal speed below 0.005
            // count as standing still.
            string str = player.GetComponent<Rigidbody>().velocity.x.ToString("F2");

            float absx = Mathf.Abs(float.Parse(str));
            if (absx <= 0)
            {
                // The player is standing still but the companion is still out of range, so it
                // speeds up by 0.5 per frame up to 5. Once it is back in range, it slows by 0.2
                // per frame but never below 1.
                if (horizontalGap >= maxRadius + 1 || verticalGap > maxRadius)
                {
                    Accelete += 0.5f;
                    Accelete = Mathf.Min(5, Accelete);
                }
                else
                {
                    Accelete -= 0.2f;
                    Accelete = Mathf.Max(1, Accelete);
                }
            }
            else
            {
                // The player is moving, so speed climbs by 0.5 per frame but never passes the
                // player's own horizontal speed. This keeps the companion from overshooting.
                Accelete += 0.5f;
                Accelete = Mathf.Min(absx, Accelete);
            }
        }
        else
        {
            waitTime -= Time.deltaTime;
            if (waitTime <= 0)
            {
                RandomPosition();
            }
            if (Accelete > 0)
            {
                Accelete -= 0.3f;
                Accelete = Mathf.Max(0, Accelete);
            }
        }

        // The run animation ends once the extra speed has decayed to 0.2 or less. This happens
        // only after fast follow has stopped, because every fast-follow branch keeps Accelete at 1
        // or more, or at the player's speed.
        if (Accelete <= 0.2f && m_isRunState)
        {
            m_isRunState = false;
            EndMotion();
        }

        currentAcc = defaultAcc + Accelete;

        //防止失去目标位置
        if (TargetPosition == Vector3.zero)
            FollowPlayerPosition();

        Vector3 finalPos = TargetPosition - CurrentPosition;
        // Moves at a constant speed along the direction to the target rather than easing in.
        // Projecting onto each axis and reassembling the parts gives back this same vector.
        Vector3 finalNormalPos = finalPos.normalized * currentAcc;


        Vector3 vx = Vector3.Project(finalNormalPos, Vector3.right);
        Vector3 vy = Vector3.Project(finalNormalPos, Vector3.up);
        Vector3 vz = Vector3.Project(finalNormalPos, Vector3.forward);

        SelfObj.GetComponent<Rigidbody>().velocity = new Vector3(vx.x, vy.y, vz.z);

        UpdateForward();
        CheckStatus();
    }

    /// <summary>
    /// 计算机器人的位置
    /// </summary>
    void RandomPosition()
    {
        float _y = 0;
        float _x = 0;
        //Y轴是否在范围内

        float posy = Vector3.Distance(new Vector3(0, CurrentPosition.y, 0), new Vector3(0, TargetPosition.y, 0));

        if (posy <= 0.1f)
        {
            if (Vector3.Distance(new Vector3(0, CurrentPosition.y, 0), new Vector3(0, player.transform.position.y + minRadius + DeltY, 0)) <= 0.2f)
            {
                //机器人在低位 移到高位
                _y = player.transform.position.y + maxRadius + DeltY;
                _x = TargetPosition.x;
            }
            else if (Vector3.Distance(new Vector3(0, CurrentPosition.y, 0), new Vector3(0, player.transform.position.y + maxRadius + DeltY, 0)) <= 0.2f)
            {
                //机器人在高位 移到低位
                _y = player.transform.position.y + minRadius + DeltY;
                // Example with the player at x = 10, minRadius 0.8 and maxRadius 1.3: x is drawn
                // from [8.7, 11.3] and redrawn while it lies inside (9.2, 10.8). The loop ends
                // because minRadius is smaller than maxRadius.
                _x = UnityEngine.Random.Range(player.transform.position.x - maxRadius, player.transform.position.x + maxRadius);

                while (_x < player.transform.position.x + minRadius && _x > player.transform.position.x - minRadius)
                {
                    _x = UnityEngine.Random.Range(player.transform.position.x - maxRadius, player.transform.position.x + maxRadius);
                }

                float moveDistance = Vector3.Distance(new Vector3(CurrentPosition.x, 0, 0), new Vector3(_x, 0, 0));
                // A horizontal hop longer than minRadius keeps the high height, so the companion
                // does not move far sideways and downward at the same time.
                if (moveDistance > minRadius)
                {
                    _y = TargetPosition.y;
                }
            }
        }
        else
        {
            _x = TargetPosition.x;
            _y = TargetPosition.y;
        }

        // z is set to 0 here, while FollowPlayerPosition keeps the player's z.
        TargetPosition = new Vector3(_x, _y, 0);
    }

    /// <summary>
    /// 跟随玩家的位置
    /// </summary>
    void FollowPlayerPosition()
    {
        //根据玩家坐标决定机器人的（x,y）
        //紧跟玩家 
        TargetPosition = player.transform.position;
        //设置Y坐标出场值
        if (CurrentPosition.y < player.transform.position.y + middleRadius + DeltY)
        {
            TargetPosition.y += minRadius + DeltY;
        }
        else
        { 
            TargetPosition.y += maxRadius + DeltY;
        }
        //距离玩家x坐标
        if (CurrentPosition.x < player.transform.position.x)
        {
            TargetPosition.x -= 0.5f;
        }
        else
        {
            TargetPosition.x += 0.5f;
        }
    }
    /// <summary>
    /// 更新朝向
    /// </summary>
    void UpdateForward()
    {
        m_Forward = player_forward;


        if ((m_Forward && SelfObj.transform.localRotation.y == 0) || (!m_Forward && (SelfObj.transform.localRotation.y == 180 || SelfObj.transform.localRotation.y == -180)))
        {
            m_CurrentForward = m_Forward;
        }

        if (m_Forward == m_CurrentForward)
        {
            if ((SelfObj.transform.localRotation.y == 0 && SelfObj.transform.localRotation.y == 180 && SelfObj.transform.localRotation.y == -180))
            {
                return;
            }
        }

        int speed = 0;

        if (m_Forward)
        {
            speed = -20;
        }
        else
        {
            speed = 20;
        }
        float finalAngle = SelfObj.transform.eulerAngles.y + speed;

        if (m_Forward)
        {
            finalAngle = Mathf.Max(0, finalAngle);
        }
        else
        {
            finalAngle = Mathf.Min(180, finalAngle);
        }

        SelfObj.transform.eulerAngles = new Vector3(0, finalAngle, 0);
    }
    /// <summary>
    /// 检查状态
    /// </summary>
    void CheckStatus()
    {
        if (player != null && player.GetComponent<CharInstanceModel>() != null && player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(Assets.Scripts.Model.Entity.StatusFuncType.Torch))//拥有火把
        {
            SelfObj.transform.Find("light").gameObject.SetActive(true);
            if (!m_isLightState)
            {
                m_isLightState = true;
                PlayMotion(RobotState.LightState);
            }
        }
        else
        {
            SelfObj.transform.Find("light").gameObject.SetActive(false);
            if (m_isLightState)
            {
                m_isLightState = false;
                EndMotion();
            }
        }
    }

    /// <summary>
    /// RobotState.None and any unlisted state leave motionName null. The Animator "state" integer
    /// is set to 0 after the clip is played.
    /// </summary>
    void PlayMotion(RobotState state)
    {
        string motionName = null;

        switch (state)
        {
            case RobotState.RunState:
            case RobotState.AttackState:
                motionName = "CS_Lachesis1009_02_run_atk";
                break;
            case RobotState.SkillState:
                motionName = "CS_Lachesis1009_03_skill";
                break;
            case RobotState.TalkState:
            case RobotState.LightState:
                motionName = "CS_Lachesis1009_01_light_talk";
                break;
            default: break;
        }
        gameObject.GetComponent<Animator>().Play(motionName, 0);
        gameObject.GetComponent<Animator>().SetInteger("state", 0);
    }

    /// <summary>
    /// While the light state is active, ending a motion plays the light motion again instead of
    /// setting "state" to 1. The light animation therefore survives the end of a run.
    /// </summary>
    void EndMotion()
    {
        if (m_isLightState)
        {
            PlayMotion(RobotState.LightState);
            return;
        }
        gameObject.GetComponent<Animator>().SetInteger("state", 1);
    }
}
