/*
 * Drives a follow camera. In FixedUpdate it eases toward a point offset ahead of the target in its
 * facing direction, and a forward ray against tagged blockers can clamp the camera's x or y.
 * Update counts down two timers. The focus timer, set by SetCameraFocus, moves the camera toward a
 * focus point and then hands back to following. The shake timer jitters the position every third
 * frame and drives gamepad rumble. Play hands control to an Animator clip, and while it runs both
 * loops skip following, focus and shake.
 */
using System;
using UnityEngine;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Lemon;
using XInputDotNetPure;

public class GamePlayCameraCtr : MonoBehaviour
{
    float m_PositionChangeLastTime = 0;
    public Transform m_TargetTransform;     //目标对象，玩家
    public int m_Distance = 0;              //跟随时的相机与目标的距离
    public int m_Angle = 0;                 //跟随时的相机与目标的角度
    /// <summary>
    /// Overwritten on every follow step from the target's place on screen, so a value set in the
    /// Inspector lasts only until then.
    /// </summary>
    public float CameraSpeed = 1f;

    float m_CameraShakeRange = 0f;
    float m_CameraShakeOffsetY = 0f;
    /// <summary>
    /// Sign of the next shake push: true makes it negative x. Toggled after every push.
    /// </summary>
    bool m_LastShakeForword = false;
    bool m_IsCameraFocusSmoothMoving = false;
    float m_MaxCameraMoveSpeed = 0;
    Transform m_FocusObjectTransform = null;
    bool FocusIsEnd = false;
    float m_ShakeChangeLastTime = 0;
    float m_RawShakeChangeLastTime = 0;
    float m_PreShakeChangeLastTime = 0;
    /// <summary>
    /// Follow lets CameraFollow run; FocusObj lets CameraFocus run until the focus timer expires.
    /// </summary>
    CameraPositionChangeState PositionState = CameraPositionChangeState.Follow;
    public Vector3 m_MiddleOffset = new Vector3(2.5f, 0, 0);
    public float m_FollowTime = 0.2f;                               //时间，多少秒
    public float m_FollowMinSpeed = 0.1f;                           //相机移动的最小速度
    public int m_OffsetHomingFramesNum = 25;                        //中间偏移最终回复到初始化位置的帧数
    private Vector3 m_CurrentMiddleOffset = new Vector3(2.5f, 0, 0);//目前的偏移，会逐帧满足改变直到回复到m_MiddleOffset
    private Vector3 m_CurrentTargetPosition = Vector3.zero;         //目前跟随对象的位置，只有对象位置改变了，才会重新计算相机位置
    /// <summary>
    /// Shake push currently added to the position; it is removed before the next one is applied, so
    /// pushes never pile up.
    /// </summary>
    private Vector3 ShakeDeltaPos = Vector3.zero;
    public float m_ShakeLostParam = 0.5f;                           //震屏的衰减系数


    private bool IsAnimatorControl = false;                         //是否动画控制
    private string CurrentAnimatorStateName = null;                 //当前的动画
    private float PlayLazyCheckTime = 0;
    /// <summary>
    /// x offset that free rays and Y-stop blockers restore into m_MiddleOffset; the other blockers
    /// set that x to 0 instead.
    /// </summary>
    private float OldOffsetX = 0;



    private Vector3 m_SmoothFocusRelativePos = Vector3.zero;
    private Vector3 m_FocusObjectPosition = Vector3.zero;

    void Start()
    {
        CameraFollow(true);
        // Recorded after the first follow; SetMiddleOffset overwrites it later.
        OldOffsetX = m_MiddleOffset.x;
    }

    /// <summary>
    /// Following runs in the physics loop, where Time.deltaTime is the fixed step.
    /// </summary>
    void FixedUpdate()
    {
        if (LGame.IsStop)
        {
            return;
        }

        // CheckAnimatorPlay is called here and in Update, so its delay counts down in both loops.
        if (CheckAnimatorPlay())
            return;

        CameraFollow(false);
    }

    void Update()
    {
        // Rumble is zeroed every frame, so it lasts only on frames where CameraShake sets it
        // again.
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);

        if (LGame.IsStop)
        {
            return;
        }

        if (LMapStatus.InGateChange)
        {
            return;
        }
        
        GameObject soundListener = LWeather.GetSoundListener();
        if (soundListener != null)
        {
            // The sound listener tracks the camera in x and y but stays at z 0.
            soundListener.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
        }


        if (CheckAnimatorPlay())
            return;

        //改变跟随状态的持续时间时每帧会扣掉间隔时间
        m_PositionChangeLastTime -= Time.deltaTime;
        m_PositionChangeLastTime = Mathf.Max(-1f, m_PositionChangeLastTime);

        //改变跟随状态时间到后自动切换到跟随状态
        if (m_PositionChangeLastTime <= 0f)
        {
            // LGame.Resume is called whenever a focus expires, even one set with isPauseGame
            // false.
            if (PositionState == CameraPositionChangeState.FocusObj)
            {
                LGame.Resume(gameObject, true, false);
            }
            PositionState = CameraPositionChangeState.Follow;
        }

        //相机震屏的持续时间时每帧会扣掉间隔时间
        m_PreShakeChangeLastTime = m_ShakeChangeLastTime;
        m_ShakeChangeLastTime -= Time.deltaTime;
        m_ShakeChangeLastTime = Mathf.Max(-1f, m_ShakeChangeLastTime);

        CameraFocus();
        CameraShake();
    }

    public void ClearState()
    {
        // Ends any active focus on the next Update, with its resume call, and returns the camera
        // to Follow.
        m_PositionChangeLastTime = 0;
    }

    /// <summary>
    /// 摄像机抖动
    /// </summary>
    /// <param name="shakeTime">抖动时间</param>
    /// <param name="shakeRange">抖动范围</param>
    /// <param name="shakeOffsetY">突然的Y偏移</param>
    public void SetCameraShake(float shakeTime, float shakeRange, float shakeOffsetY = 0f, float decay = 0.5f)
    {
        // shakeTime is kept twice: one copy counts down, the other is the total used for the
        // rumble fraction. decay replaces m_ShakeLostParam for later shakes as well.
        m_ShakeChangeLastTime = shakeTime;
        m_CameraShakeRange = shakeRange;
        m_RawShakeChangeLastTime = shakeTime;
        m_CameraShakeOffsetY = shakeOffsetY;
        m_ShakeLostParam = decay;
    }

    /// <summary>
    /// 摄像机移动方式：移动到以角色为参考点的相对位置上
    /// </summary>
    /// <param name="focusObjectTransform">摄像机聚焦的对象</param>
    /// <param name="focusLastTime">摄像机聚焦移动的持续时间</param>
    /// <param name="relativeCameraPos">以角色为参考点的相对坐标</param>
    /// <param name="smooth">是否平滑</param>
    public void SetCameraFocus(Transform focusObjectTransform, float focusLastTime, Vector3 relativeCameraPos, bool smooth = true, float maxMoveSpeed = 0.1f)
    {
        if (focusObjectTransform == null)
        {
            return;
        }
        FocusIsEnd = false;

        // Keeping the transform makes CameraFocus re-read its position every frame; this overload
        // always pauses the game.
        m_FocusObjectTransform = focusObjectTransform;
        m_FocusObjectPosition = focusObjectTransform.position;
        m_PositionChangeLastTime = focusLastTime;
        PositionState = CameraPositionChangeState.FocusObj;

        m_IsCameraFocusSmoothMoving = smooth;
        m_SmoothFocusRelativePos = relativeCameraPos;
        m_MaxCameraMoveSpeed = maxMoveSpeed;

        LGame.Pause(gameObject, true, true, null);
    }

    /// <summary>
    /// 摄像机移动方式：移动到以角色为参考点的相对位置上
    /// </summary>
    /// <param name="focusObject">摄像机聚焦的对象</param>
    /// <param name="focusLastTime">摄像机聚焦移动的持续时间</param>
    /// <param name="relativeCameraPos">以角色为参考点的相对坐标</param>
    /// <param name="smooth">是否平滑</param>
    public void SetCameraFocus(GameObject focusObject, float focusLastTime, Vector3 relativeCameraPos, bool smooth = true, float maxMoveSpeed = 0.1f, bool isPauseGame = true)
    {
        if (focusObject == null)
        {
            return;
        }
        FocusIsEnd = false;

        // Only the position at call time is used; the object is not tracked if it moves
        // afterwards.
        m_FocusObjectTransform = null;
        m_FocusObjectPosition = focusObject.transform.position;
        m_PositionChangeLastTime = focusLastTime;
        PositionState = CameraPositionChangeState.FocusObj;

        m_IsCameraFocusSmoothMoving = smooth;
        m_SmoothFocusRelativePos = relativeCameraPos;
        m_MaxCameraMoveSpeed = maxMoveSpeed;

        if (isPauseGame)
        {
            LGame.Pause(gameObject, true, true, null);
        }
    }

    /// <summary>
    /// 摄像机移动方式：移动到指定坐标
    /// </summary>
    /// <param name="focusPosition">摄像机聚焦的坐标</param>
    /// <param name="focusLastTime">摄像机聚焦移动的持续时间</param>
    /// <param name="smooth">是否平滑</param>
    public void SetCameraFocus(Vector3 focusPosition, float focusLastTime, bool smooth = true, float maxMoveSpeed = 0.1f, bool isPauseGame = true)
    {
        FocusIsEnd = false;

        m_FocusObjectTransform = null;
        m_FocusObjectPosition = focusPosition;
        m_PositionChangeLastTime = focusLastTime;
        PositionState = CameraPositionChangeState.FocusObj;
        
        m_IsCameraFocusSmoothMoving = smooth;
        // With no relative offset the camera goes straight to focusPosition.
        m_SmoothFocusRelativePos = Vector3.zero;
        m_MaxCameraMoveSpeed = maxMoveSpeed;

        if (isPauseGame)
        {
            LGame.Pause(gameObject, true, true, null);
        }
    }

    void CameraFocus()
    {
        if (PositionState != CameraPositionChangeState.FocusObj)
        {
            return;
        }
        if (FocusIsEnd)
        {
            return;
        }
        if (m_FocusObjectTransform != null)
        {
            m_FocusObjectPosition = m_FocusObjectTransform.position;
        }
        // The focus result is written to localPosition, while follow and shake write the world
        // position.
        Vector3 targetPosition = m_FocusObjectPosition + m_SmoothFocusRelativePos;

        if (!m_IsCameraFocusSmoothMoving)
        {
            // Unsmoothed focus snaps every frame and never sets FocusIsEnd, so it keeps tracking
            // until the timer runs out.
            gameObject.transform.localPosition = targetPosition;
        }
        else
        {
            // The step is m_MaxCameraMoveSpeed units per second, so the default 0.1 with a 0.02 s
            // frame moves 0.002 units. On arrival the camera stays put until the timer returns it
            // to Follow.
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, targetPosition, m_MaxCameraMoveSpeed * Time.deltaTime);
            if (gameObject.transform.localPosition == targetPosition)
            {
                FocusIsEnd = true;
                m_FocusObjectTransform = null;
            }
        }

    }

    public void CancelCameraFocus()
    {
        // Unlike expiry in Update, this returns to Follow without calling LGame.Resume.
        PositionState = CameraPositionChangeState.Follow;
        m_FocusObjectTransform = null;
    }

    void CameraShake()
    {
        if (m_TargetTransform == null)
        {
            return;
        }

        // Runs once, on the frame the shake timer crosses to zero. Rumble stops and the stored
        // push and y offset are cleared. The next shake's first push is set to go +x when the
        // target's CharCtr faces forward, and -x otherwise, including when there is no CharCtr.
        if (m_ShakeChangeLastTime <= 0f && m_PreShakeChangeLastTime > 0f)
        {
            GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
            ShakeDeltaPos = Vector3.zero;

            bool isCharForword = false;
            if (m_TargetTransform.transform.gameObject != null)
            {
                var charCt = m_TargetTransform.transform.gameObject.GetComponent<CharCtr>();
                if (charCt != null)
                {
                    isCharForword = charCt.GetCharStateParams().IsCharForword;
                }
            }

            if (isCharForword)
            {
                m_LastShakeForword = false;
            }
            else
            {
                m_LastShakeForword = true;
            }
            m_CameraShakeOffsetY = 0f;
            return;
        }
        if (m_ShakeChangeLastTime <= 0)
        {
            return;
        }

        // Pushes change only every third frame; in between, the last push stays applied.
        if (Time.frameCount % 3 != 0)
        {
            return;
        }
            
        // Example with range 0.4, offset 0.2 and decay 0.5: successive pushes are (±0.4, 0.2),
        // (∓0.2, -0.1), (±0.1, 0.05), each replacing the one before.
        transform.position -= ShakeDeltaPos;

        if (m_LastShakeForword)
        {
            m_CameraShakeRange = -1f * Mathf.Abs(m_CameraShakeRange);
        }
        else
        {
            m_CameraShakeRange = Mathf.Abs(m_CameraShakeRange);
        }
        ShakeDeltaPos = new Vector3(m_CameraShakeRange, m_CameraShakeOffsetY, 0);
        transform.position += ShakeDeltaPos;
        m_CameraShakeRange *= m_ShakeLostParam;

        // Rumble scales with the fraction of shake time left: with 1 s set and 0.5 s left, both
        // motors get 0.3. Below 5% it is cut to 0.
        float shakeTimeLeft = m_ShakeChangeLastTime / m_RawShakeChangeLastTime;
        if (shakeTimeLeft < 0.05f)
        {
            shakeTimeLeft = 0;
        }

        if (SingletonBase<GameSettingManager>.Instance.GameSetting.IsControllerShaking)
        {
            GamePad.SetVibration(PlayerIndex.One, shakeTimeLeft * 0.6f, shakeTimeLeft * 0.6f);
        }

        m_LastShakeForword = !m_LastShakeForword;
        m_CameraShakeOffsetY = -1f * m_ShakeLostParam * m_CameraShakeOffsetY;



    }

    void CameraFollow(bool isStart)
    {
        if (m_TargetTransform == null)
        {
            return;
        }
        if (PositionState != CameraPositionChangeState.Follow)
        {
            return;
        }
        Vector3 targetPosition = CalculateTargetPosition(); //根据偏移距离获取相机位置
        // Zero is the no-result value from CalculateTargetPosition (no target or no CharCtr), so a
        // computed position of exactly zero is skipped too.
        if (targetPosition == Vector3.zero)
        {
            return;
        }
        m_CurrentTargetPosition = m_TargetTransform.position;
        // Following stops here when the target has no Rigidbody, although the target position has
        // already been recorded above.
        var rigidbody = m_TargetTransform.gameObject.GetComponent<Rigidbody>();
        if (rigidbody == null)
        {
            return;
        }
        if (gameObject.transform.position == targetPosition)
        {
            return;
        }
        
        if (isStart)
        {
            // On start the camera jumps straight to the target position instead of easing.
            gameObject.transform.position = targetPosition;
        }
        else
        {
            //move from now position to target position, with special move speed
            var targetPosScreenPoint = GetComponent<Camera>().WorldToViewportPoint(m_TargetTransform.position);
            // Speed grows as the target drifts from viewport point (0.5, 0.4). At x 0.75 and y
            // 0.4, diff_x is 0.5, so speed_x is 4, speed_y is 1 and CameraSpeed is about 4.12.
            // Lerp clamps speed times deltaTime to 1, so a high speed snaps the camera onto the
            // target.
            float diff_x = Mathf.Abs(targetPosScreenPoint.x - 0.5f) * 2;
            float diff_y = Mathf.Abs(targetPosScreenPoint.y - 0.4f) * 2;
            float speed_x = 2 / (1 - diff_x);
            float speed_y = 1 / (1 - diff_y);
            CameraSpeed = Mathf.Sqrt(speed_x * speed_x + speed_y * speed_y);
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, targetPosition, CameraSpeed * Time.deltaTime);
        }
    }
    /// <summary>
    /// 计算相机的目标位置(核心函数)
    /// </summary>
    /// <returns></returns>
    private Vector3 CalculateTargetPosition()
    {
        if (m_TargetTransform == null)
        {
            return Vector3.zero;
        }
        // Both pull-backs scale with (m_Distance / 1000) squared and take m_Angle / 180 as the
        // angle in radians. With m_Distance 1000 and m_Angle 0, deta_z is 0 and deta_y is 1, which
        // puts the camera 1 unit back in z.
        float deta_z = m_Distance / 1000.0f * Mathf.Sin(m_Angle / 360.0f * 2) * m_Distance / 1000.0f; //安装夹角，旋转相机从上往下照摄的相机高度应该
        float deta_y = m_Distance / 1000f * Mathf.Cos(m_Angle / 360f * 2) * m_Distance / 1000f;        //因为b=c*cos，这是根据直角三角函数得来的结果
        //获取角色脚本
        var charCt = m_TargetTransform.gameObject.GetComponent<CharCtr>();
        //摄像机的偏移计算(测试)
        if (charCt != null)
        {
            // Kept so that a blocked ray can undo this step's offset easing.
            var originalOffset = m_CurrentMiddleOffset;
            // The offset eases only while the target moves; a standing target keeps its current
            // offset.
            if (m_CurrentTargetPosition != m_TargetTransform.position)
            {
                m_CurrentTargetPosition = m_TargetTransform.position;

                //取得往右(前)走的摄像机位置
                if (charCt.GetCharStateParams().IsCharForword)
                {
                    var rightOffset = m_MiddleOffset;
                    
                    //证明动作方向发生了改变
                    if (m_CurrentMiddleOffset.x != rightOffset.x)
                    {
                        // Each step covers 1/m_OffsetHomingFramesNum of the remaining gap, so that
                        // count must not be zero. Turning from 2.5 toward -2.5 with 25 steps gives
                        // 2.5 - 5/25 = 2.3, then 2.108, and so on.
                        m_CurrentMiddleOffset += new Vector3((rightOffset.x - m_CurrentMiddleOffset.x) / m_OffsetHomingFramesNum, 0, 0);
                    }
                    //Y轴的位置由于垂直移动改变后要立刻更改，不更改的话会导致出现人物跳上跳下方向的画面定格
                    if (m_CurrentMiddleOffset.y != rightOffset.y)
                    {
                        m_CurrentMiddleOffset.y = rightOffset.y;
                    }
                }
                //取往后(左)走的摄像机位置
                else
                {
                    //取得往左(后)走的摄像机位置
                    var leftOffset = new Vector3(-m_MiddleOffset.x, m_MiddleOffset.y, 0);
                    //证明动作方向发生了改变
                    if (m_CurrentMiddleOffset.x != leftOffset.x)
                    {
                        m_CurrentMiddleOffset += new Vector3((leftOffset.x - m_CurrentMiddleOffset.x) / m_OffsetHomingFramesNum, 0, 0);
                    }
                    //Y轴的位置由于垂直移动改变后要立刻更改，不更改的话会导致出现人物跳上跳下方向的画面定格
                    if (m_CurrentMiddleOffset.y != leftOffset.y)
                    {
                        m_CurrentMiddleOffset.y = leftOffset.y;
                    }
                }
            }
            // The candidate is the target plus the eased offset, raised by deta_z and pulled back
            // by deta_y in z; the ray starts from it.
            var pos = m_TargetTransform.position + m_CurrentMiddleOffset + new Vector3(0, deta_z, deta_y * -1);
            var charCapsulePos = m_TargetTransform.position + new Vector3(0, 0.8f, 0); //角色胶囊体的高大约在1.8

            Ray ray = new Ray();
            ray.origin = pos;

            //射线射向 z 正轴
            ray.direction = Vector3.forward;
            RaycastHit hitInfo;
            //监测射线的碰撞点
            bool isCollider = Physics.Raycast(ray, out hitInfo, 2.5f, 4194305);

            // A hit within 2.5 units in +z picks a clamp by the blocker's tag. Every branch
            // rewrites m_MiddleOffset and snaps the eased offset to it, so later frames start from
            // there.
            if (isCollider)
            {
                //说明射线射到物件，计算相机射线(射线到可碰撞物件)应有的偏移情况
                m_CurrentMiddleOffset = originalOffset;
                Debug.DrawLine(ray.origin, ray.origin + new Vector3(0, 0, 2.5f), Color.green);
                // CameraBlockYStop holds the camera's current height. The Top and Bottom variants
                // below use the blocker's centre y plus or minus half its local scale y. All three
                // restore the x look-ahead to OldOffsetX.
                if (hitInfo.transform.gameObject.tag == "CameraBlockYStop")
                {
                    m_MiddleOffset = new Vector3(OldOffsetX, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    return new Vector3(pos.x, gameObject.transform.position.y, pos.z);
                }
                else if (hitInfo.transform.gameObject.tag == "CameraBlockYStopTop")
                {
                    m_MiddleOffset = new Vector3(OldOffsetX, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newY = tPos.y + (hitInfo.collider.gameObject.transform.localScale.y / 2);

                    return new Vector3(pos.x, newY, pos.z);
                }
                else if (hitInfo.transform.gameObject.tag == "CameraBlockYStopBottom")
                {
                    m_MiddleOffset = new Vector3(OldOffsetX, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newY = tPos.y - (hitInfo.collider.gameObject.transform.localScale.y / 2);

                    return new Vector3(pos.x, newY, pos.z);
                }
                else if (hitInfo.transform.gameObject.tag == "CameraBlockXStop")
                {
                    // Holds the camera's current x but, unlike the edge tags below, keeps the
                    // OldOffsetX look-ahead.
                    m_MiddleOffset = new Vector3(OldOffsetX, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    return new Vector3(gameObject.transform.position.x, pos.y, pos.z);
                }
                //处理左
                else if (hitInfo.transform.gameObject.tag == "CameraBlockXStopLeft")
                {
                    // Edge tags zero the x look-ahead and pin the camera to the blocker's side. A
                    // blocker at x 10 with local scale x 4 gives 8 for Left and 12 for Right; the
                    // corner tags below do the same on both axes.
                    m_MiddleOffset = new Vector3(0, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newX = tPos.x - (hitInfo.collider.gameObject.transform.localScale.x / 2);

                    return new Vector3(newX, pos.y, pos.z);
                }
                //处理右
                else if (hitInfo.transform.gameObject.tag == "CameraBlockXStopRight")
                {
                    m_MiddleOffset = new Vector3(0, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newX = tPos.x + (hitInfo.collider.gameObject.transform.localScale.x / 2);

                    return new Vector3(newX, pos.y, pos.z);
                }
                //处理左下
                else if (hitInfo.transform.gameObject.tag == "CameraBlockStopLeftBottom")
                {
                    m_MiddleOffset = new Vector3(0, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newX = tPos.x - (hitInfo.collider.gameObject.transform.localScale.x / 2);
                    var newY = tPos.y - (hitInfo.collider.gameObject.transform.localScale.y / 2);

                    return new Vector3(newX, newY, pos.z);
                }
                //处理右下
                else if (hitInfo.transform.gameObject.tag == "CameraBlockStopRightBottom")
                {
                    m_MiddleOffset = new Vector3(0, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newX = tPos.x + (hitInfo.collider.gameObject.transform.localScale.x / 2);
                    var newY = tPos.y - (hitInfo.collider.gameObject.transform.localScale.y / 2);

                    return new Vector3(newX, newY, pos.z);
                }
                //处理右上
                else if (hitInfo.transform.gameObject.tag == "CameraBlockStopRightTop")
                {
                    m_MiddleOffset = new Vector3(0, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newX = tPos.x + (hitInfo.collider.gameObject.transform.localScale.x / 2);
                    var newY = tPos.y + (hitInfo.collider.gameObject.transform.localScale.y / 2);

                    return new Vector3(newX, newY, pos.z);
                }
                //处理左上
                else if (hitInfo.transform.gameObject.tag == "CameraBlockStopLeftTop")
                {
                    m_MiddleOffset = new Vector3(0, m_MiddleOffset.y, m_MiddleOffset.z);
                    m_CurrentMiddleOffset = m_MiddleOffset;
                    var tPos = hitInfo.collider.gameObject.transform.position;
                    var newX = tPos.x - (hitInfo.collider.gameObject.transform.localScale.x / 2);
                    var newY = tPos.y + (hitInfo.collider.gameObject.transform.localScale.y / 2);

                    return new Vector3(newX, newY, pos.z);
                }
                // An untagged hit zeroes the x look-ahead and holds the camera's x and y, so only
                // z follows.
                m_MiddleOffset = new Vector3(0, m_MiddleOffset.y, m_MiddleOffset.z);
                m_CurrentMiddleOffset = m_MiddleOffset;
                return new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, pos.z);
            } else
            {
                // A free path restores the configured look-ahead, which the current x offset eases towards.
                m_MiddleOffset = new Vector3(OldOffsetX, m_MiddleOffset.y, m_MiddleOffset.z);
                m_CurrentMiddleOffset = new Vector3(m_CurrentMiddleOffset.x, m_MiddleOffset.y, m_MiddleOffset.z);
                Debug.DrawLine(ray.origin, ray.origin + new Vector3(0, 0, 2.5f), Color.red);
                //If Ray not hit anything , return default position
                return m_TargetTransform.position + m_CurrentMiddleOffset + new Vector3(0, deta_z, deta_y * -1);
            }
        }
        else
        {
            // A target without CharCtr gives the zero no-result value, which CameraFollow treats
            // as nothing to do.
            return Vector3.zero;
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void Play(string name)
    {
        if (GetComponent<Animator>() == null)
        {
            return;
        }
        GetComponent<Animator>().enabled = true;
        try
        {
            // Plays the state from its start on layer 0. If this throws, control stays with the
            // follow logic.
            GetComponent<Animator>().Play(name, 0, 0f);
        } catch (Exception e)
        {
            UnityEngine.Debug.Log("尝试播放" + this.gameObject.name + "的动画" + name + "出错！" + e.StackTrace);
            return;
        }

        IsAnimatorControl = true;
        CurrentAnimatorStateName = name;

        // Completion checks wait 0.3 s after this call; CheckAnimatorPlay counts the delay down.
        PlayLazyCheckTime = 0.3f;
    }

    /// <summary>
    /// 检查是否正在播放动画
    /// </summary>
    private bool CheckAnimatorPlay()
    {
        if (IsAnimatorControl)
        {
            PlayLazyCheckTime -= Time.deltaTime;
            if (PlayLazyCheckTime <= 0)
            {
                // Control returns only once the played state has run to its end; a switch to a
                // different state keeps control with the Animator until CancelAnimatorPlay.
                if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(CurrentAnimatorStateName))
                    {
                        IsAnimatorControl = false;
                        CurrentAnimatorStateName = null;
                        GetComponent<Animator>().enabled = false;
                    }
                }
            }
            // Returns true even on the call that ends animator control, so that frame still skips
            // following.
            return true;
        }
        return false;
    }

    public void CancelAnimatorPlay()
    {
        this.PlayLazyCheckTime = 0;
        IsAnimatorControl = false;
        CurrentAnimatorStateName = null;
        // Expects an Animator on this object, unlike Play, which checks for one; the rotation is
        // then reset to zero.
        GetComponent<Animator>().enabled = false;

        this.transform.localEulerAngles = Vector3.zero;
    }


    public void CancelAnimatorAngles()
    {
        this.transform.localEulerAngles = Vector3.zero;
    }

    public void SetMiddleOffset(Vector3 middleOffset)
    {
        // The x of middleOffset is dropped: the look-ahead x becomes 0 and OldOffsetX follows it,
        // so later restores also give 0.
        m_MiddleOffset = new Vector3(0, middleOffset.y, middleOffset.z);
        OldOffsetX = this.m_MiddleOffset.x;
    }
}
