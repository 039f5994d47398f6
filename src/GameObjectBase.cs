/*
 * Drives one spawned projectile through its whole life. Awake and Start load its config record by
 * MissileID, decide whether it travels toward +x or −x (StartForward), and set up motion for its
 * MoveWay, mostly by parsing the config's Target string. Update runs the lifetime clock, pauses
 * and boomerang return, moves transform-driven modes, and fires each frame event once as elapsed
 * time passes its frame. FixedUpdate applies forces and homing for rigidbody-driven modes and
 * tilts the sprite. Events become a parameter string that SkillEventsAct parses and either runs
 * directly or spawns as pooled area detectors. OnDestroy cleans up and fires the frame −1 events.
 */
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

/// <summary>
/// Public fields such as MissileID, SkillCaster, MissleCaster, FollowTarget, attackForward,
/// FollowY, AddAngle and PauseMoveTime are read in Awake or Start, so setting them later has no
/// effect on the launch setup.
/// </summary>
public class GameObjectBase : MonoBehaviour
{
    public float BirthAngle;
    private EGameObject MissileObj;
    public int MissileID;

    /// <summary>
    /// Update sets this to -1 once a boomerang passes half its life. MoveBack does nothing when it
    /// is already -1, so the return delay is loaded only once.
    /// </summary>
    private int MoveForward = 1; //1正向 -1回拉方向
    /// <summary>
    /// When false, OnDestroy skips area cleanup, sound and effect shutdown and the frame −1 events;
    /// set through SetExcuteEvent.
    /// </summary>
    private bool isExcuteDestory = true;//摧毁时是否执行事件
    public GameObject SkillCaster;
    //For sound control
    public List<MissileSound> SoundObjManager = new List<MissileSound>();
    public List<GameObject> EffectObjManager = new List<GameObject>();
    public GameObject MissleCaster;

    public GameObject AttackTarget; //软追踪的目标
    public int CastedSkillID;
    /// <summary>
    /// While positive, the lifetime clock and return delay are frozen, Follow velocity is zeroed
    /// each physics step, and forward boomerang movement halts. It counts down in Update and is
    /// clamped at −1.
    /// </summary>
    public float PauseMoveTime;
    /// <summary>
    /// Multiplied by g each physics step in follow modes 1 and 2, so the steering term grows
    /// linearly with time since launch.
    /// </summary>
    private float currentFollowTime; //跟随类弹道启动后的计时
    public GameObject FollowTarget;
    /// <summary>
    /// Chosen on the first UpdateFollowForward call. It is 3 for near-level targets (straight
    /// MoveTowards), 1 for targets almost straight above or below (arc), and 2 otherwise (launched
    /// parabola).
    /// </summary>
    public int followMoveWay;//跟随运动类型
    public Vector3 vec;
    private Vector3 speed;
    /// <summary>
    /// Horizontal launch speed. Its sign carries the direction, so code negates it instead of
    /// storing a separate flag.
    /// </summary>
    public float v_x = 10;
    /// <summary>
    /// Vertical force for Parabola, untracked Follow and GroundRoll. Config Gravity can replace it.
    /// In follow modes 1 and 2 it is overwritten every physics step with g times the elapsed follow
    /// time.
    /// </summary>
    public float F = Physics.gravity.y;
    private float InitAngle;
    public AttackForwad attackForward;
    public bool IsNearPlayerX;
    private float currentNearPlayerXTime;
    public Vector3 m_MissileInitDir = Vector3.up;
    private Vector3 BornPositon; //跟随运动初始位置
    /// <summary>
    /// Aim point. For Parabola it is the caster's collider middle plus the configured offset. For
    /// Follow, UpdateFollowForward refreshes it from the target.
    /// </summary>
    private Vector3 BornAttackTargetPosition;
    /// <summary>
    /// True means travel toward +x. Every x offset read from config is negated when this is false.
    /// </summary>
    public bool StartForward;//默认向左

    /// <summary>
    /// Seconds, computed as LifeFrame times the standard frame time. Boomerangs turn back at half
    /// of it.
    /// </summary>
    private float TotalLifeTime; //全部的生命周期
    /// <summary>
    /// For BrokenLine this moves to each reached break point, so every point is an offset from the
    /// previous one.
    /// </summary>
    private Vector3 StartPosition;//弹道刚出现时的位置
    /// <summary>
    /// Steering acceleration, solved once on the first follow update from the distance to the
    /// target and the flight time.
    /// </summary>
    public float g = -10;
    /// <summary>
    /// Vertical offset for follow flight without a target. A positive value gives F = −15, a
    /// negative one F = 15, and zero gives a level flight.
    /// </summary>
    public float FollowY;
    /// <summary>
    /// Launch-angle offset in degrees for follow mode 2. Zero means a random angle is used instead.
    /// </summary>
    public int AddAngle;
    /// <summary>
    /// After MoveBack, a returning Line projectile waits until this counts down to zero before
    /// heading home.
    /// </summary>
    private float MoveBackDelayTime;
    /// <summary>
    /// Follow speed taken from Target, either fixed or random between the bounds of "min~max".
    /// </summary>
    private float randFollowSpeedX;
    /// <summary>
    /// Highest event frame already fired. Update fires every frame after it up to the current one,
    /// so a long frame skips none and none fires twice.
    /// </summary>
    private int LastFrameExcuted;

    /// <summary>
    /// Frame of the last follow retarget. Together with DeltaUpdateFrame it forces a retarget once
    /// more than 2 frames have passed.
    /// </summary>
    private int lastUpdateFrame;
    private int DeltaUpdateFrame = 2;

    /// <summary>
    /// Events with Frame −1 are excluded here because they belong to OnDestroy.
    /// </summary>
    private List<EGameObjectEvent> eEvents;

    private int followXForward; //跟随 X轴方向
    private float StartDis;
    /// <summary>
    /// Seconds alive, not counting paused time. MoveBack jumps it to half of TotalLifeTime.
    /// </summary>
    private float CurrentLifeTime;

    /// <summary>
    /// BrokenLine travel speed in units per second, fixed at Start.
    /// </summary>
    private float CurMoveSpeed;
    private List<Vector3> BreakPointList;//破损线路点
    /// <summary>
    /// Index of the break point being approached. Once it reaches the list count, movement and
    /// tilting stop.
    /// </summary>
    private int BreakPointIndex;
    /// <summary>
    /// Tilt at the moment the previous break point was reached. AutoRatation does not turn when the
    /// new segment's angle equals it.
    /// </summary>
    private float OldAngle;

    /// <summary>
    /// Extra seconds added to the destroy threshold in Update.
    /// </summary>
    public float ExtraLifeTime;
    /// <summary>
    /// When set, OnDestroy gives sounds that still have time left their stored delayed lifetime.
    /// </summary>
    public bool isInterrupt;//是否被打断

	void Awake()
	{
        // Start repeats this lookup if it returns null here, so a MissileID assigned after Awake
        // is still picked up.
        MissileObj = LBase.Get<EGameObject>(MissileID);
    }

	void Start()
    {
        // With no caster, the projectile acts as its own caster. If it has no CharCtr, the rest of
        // Start is skipped: no events list, no motion setup, and TotalLifeTime stays 0.
        if (SkillCaster == null)
        {
            SkillCaster = this.gameObject;
            if (SkillCaster.GetComponent<CharCtr>() == null)
            {
                Debug.Log("弹道上没有CharCtr");
                return;
            }
        }

        if (MissileObj == null)
        {
            MissileObj = LBase.Get<EGameObject>(MissileID);
        }

        // Frame events are matched later against whole standard frames elapsed, counted from 1.
        eEvents = MissileObj.Events.Where(c => c.Frame != -1).ToList();

        if (attackForward == AttackForwad.CHARFORWARD)
        {
            //弹道出现方向
            if (MissleCaster != null)
            {
                // A ground or wall emitter decides facing from its own y rotation: any nonzero y
                // faces −x and exactly 0 faces +x.
                if (MissleCaster.layer == (int)GameLayer.LM_Ground || MissleCaster.layer == (int)GameLayer.LM_Wall)
                {
                    if (MissleCaster.transform.localRotation.eulerAngles.y != 0)
                    {
                        StartForward = false;
                    }
                    else
                    {
                        if (MissleCaster.transform.localRotation.eulerAngles.y == 0)
                        {
                            StartForward = true;
                        }
                    }
                }
                else
                {
                    // Any other emitter, or no emitter at all, uses the caster character's facing.
                    StartForward = SkillCaster.GetComponent<CharCtr>().GetCharStateParams().IsCharForword;
                }
            }
            else
            {
                StartForward = SkillCaster.GetComponent<CharCtr>().GetCharStateParams().IsCharForword;
            }
        }
        else if (attackForward == AttackForwad.Left)
        {
            StartForward = false;
        }
        else if (attackForward == AttackForwad.Right)
        {
            StartForward = true;
        }



        // Follow flight is physics driven: velocity is set here and steered in UpdateFollowForward
        // and FixedUpdate.
        if (MissileObj.MoveWay == MoveWay.Follow)
        {
            var rigidBody = this.GetComponent<Rigidbody>();
            if (rigidBody == null)
            {
                rigidBody = this.gameObject.AddComponent<Rigidbody>();
            }

            // Unity gravity is turned off because the vertical pull comes from F, applied by hand
            // in FixedUpdate.
            rigidBody.drag = 0;
            rigidBody.angularDrag = 0;
            rigidBody.useGravity = false;

            if (MissileObj.Gravity != 0)
                F = MissileObj.Gravity;

            //初始供xz速度加成
            if (MissileObj.Target.Contains("~"))
            {
                // For "min~max", a uniform random speed is drawn from the two bounds; any other
                // text must be a single number.
                string[] arry = MissileObj.Target.Split('~');
                float minSpeed = float.Parse(arry[0], CultureInfo.InvariantCulture);
                float maxSpeed = float.Parse(arry[1], CultureInfo.InvariantCulture);
                randFollowSpeedX = Random.Range(minSpeed, maxSpeed);
            }
            else
            {
                randFollowSpeedX = float.Parse(MissileObj.Target, CultureInfo.InvariantCulture);
            }

            if (FollowTarget != null && FollowTarget.activeInHierarchy)
            {
                // For CHARFORWARD, the side the target is on overrides the caster's facing.
                if (attackForward == AttackForwad.CHARFORWARD)
                {
                    //先根据目标位置判定方向
                    //弹道出现方向
                    if (FollowTarget.transform.position.x < this.transform.position.x)
                    {
                        StartForward = false;
                    }
                    else
                    {
                        StartForward = true;
                    }
                }
                else if (attackForward == AttackForwad.Left)
                {
                    // With a fixed Left or Right direction, a target on the wrong side is dropped
                    // and the projectile flies the untracked arc below.
                    StartForward = false;
                    if (FollowTarget.transform.position.x > this.transform.position.x)
                    {
                        FollowTarget = null;
                    }
                }
                else if (attackForward == AttackForwad.Right)
                {
                    StartForward = true;
                    if (FollowTarget.transform.position.x < this.transform.position.x)
                    {
                        FollowTarget = null;
                    }
                }
                

                if (FollowTarget != null) //跟踪敌人
                {
                    // Both flags true: snap the aim fully to the target and choose followMoveWay.
                    UpdateFollowForward(true, true);
                }
                else
                {
                    // Untracked arc that covers 2 units of x at 4 units/s (0.5 s) and ends FollowY
                    // higher. Example with FollowY = 1 and mass 1: F = −15, so initSpeedY = (1 +
                    // 15·0.25·0.5)/0.5 = 5.75, and the launch velocity is (±4, 5.75, 0).
                    F = 0;
                    float y = FollowY;
                    if (y > 0)
                    {
                        F = -15;
                    }
                    else if (y < 0)
                    {
                        F = 15;
                    }
                    v_x = 4;
                    float acceleration = F / this.GetComponent<Rigidbody>().mass;
                    float totalTime = 2;//计算飞行总时间， 根据x方向的v速度
                    if (!StartForward)
                    {
                        v_x = -v_x;
                    }
                    float time = Mathf.Abs(totalTime / v_x);
                    

                    float initSpeedY = (y - acceleration * time * time * 0.5f) / time;

                    float x = 0;
                    float z = x / time;
                    rigidBody.velocity = new Vector3(v_x, initSpeedY, 0);
                }
            }
            else
            {
                // Same untracked arc as above, used when there is no active target at launch.
                F = 0;
                float y = FollowY;
                if (y > 0)
                {
                    F = -15;
                }
                else if (y < 0)
                {
                    F = 15;
                }
                v_x = 4;
                float acceleration = F / this.GetComponent<Rigidbody>().mass;
                float totalTime = 2;//计算飞行总时间， 根据x方向的v速度
                if (!StartForward)
                {
                    v_x = -v_x;
                }
                float time = Mathf.Abs(totalTime / v_x);


                float initSpeedY = (y - acceleration * time * time * 0.5f) / time;

                float x = 0;
                float z = x / time;
                rigidBody.velocity = new Vector3(v_x, initSpeedY, 0);
            }
        }
        else if (MissileObj.MoveWay == MoveWay.Parabola)
        {
            // Target is "speed|dx,dy,dz". The aim point is the caster's collider middle plus that
            // offset, with dx mirrored when StartForward is false.
            BornPositon = this.transform.position;//跟随运动初始位置

            string[] arry = MissileObj.Target.Split('|');


            v_x = int.Parse(arry[0]);
            string[] param = arry[1].Split(',');

            if (MissileObj.Gravity != 0)
                F = MissileObj.Gravity;

            //弹道出现方向
            if (!StartForward)
            {
                BornAttackTargetPosition = AreaDetectionCtr.GetColliderMiddle(SkillCaster) + new Vector3(-float.Parse(param[0], CultureInfo.InvariantCulture), float.Parse(param[1], CultureInfo.InvariantCulture), float.Parse(param[2], CultureInfo.InvariantCulture));
            }
            else
            {
                BornAttackTargetPosition = AreaDetectionCtr.GetColliderMiddle(SkillCaster) + new Vector3(float.Parse(param[0], CultureInfo.InvariantCulture), float.Parse(param[1], CultureInfo.InvariantCulture), float.Parse(param[2], CultureInfo.InvariantCulture));
            }

            var rigidBody = this.GetComponent<Rigidbody>();
            if (rigidBody == null)
            {
                rigidBody = this.gameObject.AddComponent<Rigidbody>();
            }
            rigidBody.drag = 0;
            rigidBody.angularDrag = 0;
            rigidBody.useGravity = false;


            float acceleration = F / this.GetComponent<Rigidbody>().mass;
            // This holds the x distance to cover, not a time. v_x takes its sign so that time
            // comes out positive.
            float totalTime = (BornAttackTargetPosition.x - BornPositon.x);//计算飞行总时间， 根据x方向的v速度
            if (totalTime < 0)
            {
                v_x = -v_x;
            }
            float time = totalTime / v_x;


            float disY = BornAttackTargetPosition.y - BornPositon.y;
            // Solves disY = vy·t + a·t²/2 for vy. Example: dx = 6, speed 3 → t = 2; with disY = 0,
            // F = −10 and mass 1, vy = (0 + 20)/2 = 10. FixedUpdate then applies F every step.
            float initSpeedY = (disY - acceleration * time * time * 0.5f) / time;

            float disZ = BornAttackTargetPosition.z - BornPositon.z;
            float z = disZ / time;
            rigidBody.velocity = new Vector3(v_x, initSpeedY, 0);
        }
        else if (MissileObj.MoveWay == MoveWay.FreeFall)
        {
            var rigidBody = this.GetComponent<Rigidbody>();
            if (rigidBody == null)
            {
                rigidBody = this.gameObject.AddComponent<Rigidbody>();
            }
            rigidBody.drag = 0;
            rigidBody.angularDrag = 0;
            // FreeFall only uses Unity gravity; it gets no launch velocity here.
            rigidBody.useGravity = true;
        }
        else if (MissileObj.MoveWay == MoveWay.Rotation)
        {
            // Angle from the projectile to the current player, with x taken as absolute so it
            // reads as if facing right: between −90 and 90, negative when the player is below.
            Vector3 playPos = LPlayerStatus.GetCurrentPlayer().transform.position;
            Vector3 fromPos = transform.position;
            Vector3 targetDir = playPos - fromPos;
            targetDir = new Vector3(Mathf.Abs(targetDir.x), targetDir.y, targetDir.z);
            float _angle = Vector3.Angle(targetDir, Vector3.right);
            if (targetDir.y < 0)
            {
                _angle = -_angle;
            }

            // Target is "seconds|rx,ry,rz|aimFlag", with an optional fourth part "ax,ay,az" for
            // the starting orientation.
            string[] param = MissileObj.Target.Split('|');
            float time = float.Parse(param[0], CultureInfo.InvariantCulture);
            string[] rotateParts = param[1].Split(',');
            Vector3 rotateOffset = new Vector3(float.Parse(rotateParts[0], CultureInfo.InvariantCulture), float.Parse(rotateParts[1], CultureInfo.InvariantCulture), float.Parse(rotateParts[2], CultureInfo.InvariantCulture));

            if (param.Length > 3) //设置弹道相对于施放弹道初始角度
            {
                string[] addAngleParts = param[3].Split(',');
                Vector3 addAngle = new Vector3(float.Parse(addAngleParts[0], CultureInfo.InvariantCulture), float.Parse(addAngleParts[1], CultureInfo.InvariantCulture), float.Parse(addAngleParts[2], CultureInfo.InvariantCulture));
                // For CHARFORWARD, the orientation is applied only when the offset is nonzero;
                // Left and Right always apply their base yaw plus the offset.
                if (attackForward == AttackForwad.CHARFORWARD)
                {
                    if(addAngle != Vector3.zero)
                    {
                        transform.eulerAngles = SkillCaster.transform.eulerAngles + addAngle;
                    }
                }
                else if (attackForward == AttackForwad.Left)
                {
                    transform.eulerAngles = new Vector3(0, 180, 0) + addAngle;
                }
                else if (attackForward == AttackForwad.Right)
                {
                    transform.eulerAngles = new Vector3(0, 0, 0) + addAngle;
                }
            }

            bool isRatation = bool.Parse(param[2]);
            // When the flag is true, local z is pointed at the player first, so the DOTween
            // rotation adds rotateOffset to the aimed angle over the given seconds.
            if (isRatation)
            {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, _angle);
            }
            transform.DOLocalRotate(transform.localEulerAngles + rotateOffset, time);
        }
        else if (MissileObj.MoveWay == MoveWay.Line)
        {
            // Line keeps the caster's rotation or a fixed left/right yaw; the position itself is
            // moved in Move.
            if (attackForward == AttackForwad.CHARFORWARD)
            {
                transform.eulerAngles = SkillCaster.transform.eulerAngles;
            }
            else if (attackForward == AttackForwad.Left)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else if (attackForward == AttackForwad.Right)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

            // Starts the countdown during which Move homes toward the player instead of following
            // its straight path.
            if (IsNearPlayerX)
            {
                currentNearPlayerXTime = MissileObj.NearPlayerXTime;
            }
        }
        else if (MissileObj.MoveWay == MoveWay.GroundRoll)
        {
            var rigidBody = this.GetComponent<Rigidbody>();
            if (rigidBody == null)
            {
                rigidBody = this.gameObject.AddComponent<Rigidbody>();
            }
            rigidBody.drag = 0;
            rigidBody.angularDrag = 0;
            rigidBody.useGravity = true;

            //添加碰撞组件
            string[] vecStr = MissileObj.Target.Split('|');
            float radius = float.Parse(vecStr[1], CultureInfo.InvariantCulture);
            if (this.gameObject.GetComponent<SphereCollider>() == null)
            {
                this.gameObject.layer = 17;
                this.gameObject.AddComponent<SphereCollider>();
                this.gameObject.GetComponent<SphereCollider>().radius = radius;
            }
        }
        else if (MissileObj.MoveWay == MoveWay.BrokenLine)
        {

            StartPosition = this.gameObject.transform.position;
            if (attackForward == AttackForwad.CHARFORWARD)
            {
                transform.eulerAngles = SkillCaster.transform.eulerAngles;
            }
            else if (attackForward == AttackForwad.Left)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else if (attackForward == AttackForwad.Right)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

            // RandomMoveSpeed is either "min~max" or a single number.
            if (MissileObj.RandomMoveSpeed.Contains("~"))
            {
                string[] speedArray = MissileObj.RandomMoveSpeed.Split('~');
                float min = float.Parse(speedArray[0], CultureInfo.InvariantCulture);
                float max = float.Parse(speedArray[1], CultureInfo.InvariantCulture);
                // Bounds are ordered first, so "5~2" and "2~5" give the same range. This writes
                // into this projectile's own speed.
                float minSpeed = min <= max ? min : max;
                float maxSpeed = min > max ? min : max;
                CurMoveSpeed = Random.Range(minSpeed, maxSpeed);
            }
            else
            {
                CurMoveSpeed = (float)double.Parse(MissileObj.RandomMoveSpeed, CultureInfo.InvariantCulture);
            }



            // Target holds break points separated by '|', each "minX*maxX*minY*maxY*minZ*maxZ".
            // Each axis is random within its bounds unless both are equal. Example
            // "2*4*0*0*0*0|0*0*1*1*0*0": first x in [2,4] at y 0, then one unit straight up from
            // there.
            BreakPointList = new List<Vector3>();
            if (!string.IsNullOrEmpty(MissileObj.Target))
            {
                if (MissileObj.Target.Contains("|"))
                {
                    
                    string[] pointArray = MissileObj.Target.Split('|');
                    for(int i=0;i< pointArray.Length; ++i)
                    {
                        // The all-zero entry is added directly as a zero offset without parsing.
                        if(pointArray[i] == "0*0*0*0*0*0")
                        {
                            BreakPointList.Add(Vector3.zero);
                            continue;
                        }
                        string[] tempStr = pointArray[i].Split('*');
                        float minX = float.Parse(tempStr[0], CultureInfo.InvariantCulture);
                        float maxX = float.Parse(tempStr[1], CultureInfo.InvariantCulture);
                        float minY = float.Parse(tempStr[2], CultureInfo.InvariantCulture);
                        float maxY = float.Parse(tempStr[3], CultureInfo.InvariantCulture);
                        float minZ = float.Parse(tempStr[4], CultureInfo.InvariantCulture);
                        float maxZ = float.Parse(tempStr[5], CultureInfo.InvariantCulture);
                        float tempX = (minX != maxX ? Random.Range(minX, maxX) : minX);
                        float tempY = (minY != maxY ? Random.Range(minY, maxY) : minY);
                        float tempZ = (minZ != maxZ ? Random.Range(minZ, maxZ) : minZ);
                        BreakPointList.Add(new Vector3(tempX, tempY, tempZ));

                    }
                    
                }
                else if(MissileObj.Target == "0*0*0*0*0*0")
                {
                    BreakPointList.Add(Vector3.zero);
                }
                else
                {
                    string[] tempStr = MissileObj.Target.Split('*');
                    float minX = float.Parse(tempStr[0], CultureInfo.InvariantCulture);
                    float maxX = float.Parse(tempStr[1], CultureInfo.InvariantCulture);
                    float minY = float.Parse(tempStr[2], CultureInfo.InvariantCulture);
                    float maxY = float.Parse(tempStr[3], CultureInfo.InvariantCulture);
                    float minZ = float.Parse(tempStr[4], CultureInfo.InvariantCulture);
                    float maxZ = float.Parse(tempStr[5], CultureInfo.InvariantCulture);
                    float tempX = (minX != maxX ? Random.Range(minX, maxX) : minX);
                    float tempY = (minY != maxY ? Random.Range(minY, maxY) : minY);
                    float tempZ = (minZ != maxZ ? Random.Range(minZ, maxZ) : minZ);
                    BreakPointList.Add(new Vector3(tempX, tempY, tempZ));
                }
                
            }

            
        }
        else if (MissileObj.MoveWay == MoveWay.RandomInitAngleLine)
        {
            StartPosition = this.gameObject.transform.position;
            // The drawn speed goes into MissileObj.MoveSpeed, not CurMoveSpeed, and the velocity
            // below reads it from there.
            if (MissileObj.RandomMoveSpeed.Contains("~"))
            {
                string[] speedArray = MissileObj.RandomMoveSpeed.Split('~');
                float min = float.Parse(speedArray[0], CultureInfo.InvariantCulture);
                float max = float.Parse(speedArray[1], CultureInfo.InvariantCulture);
                float minSpeed = min <= max ? min : max;
                float maxSpeed = min > max ? min : max;
                MissileObj.MoveSpeed = Random.Range(minSpeed, maxSpeed);
            }
            else
            {
                MissileObj.MoveSpeed = double.Parse(MissileObj.RandomMoveSpeed, CultureInfo.InvariantCulture);
            }

            this.gameObject.AddComponent<Rigidbody>();
            this.gameObject.GetComponent<Rigidbody>().useGravity = false;

            float degree = 0;
            // Target is "angle|reflect", where angle may be "min~max" in degrees around z.
            string[] vecStr = MissileObj.Target.Split('|');
            if (vecStr[0].Contains("~"))
            {
                string[] pointArray = vecStr[0].Split('~');
                float min = float.Parse(pointArray[0], CultureInfo.InvariantCulture);
                float max = float.Parse(pointArray[1], CultureInfo.InvariantCulture);
                float minSpeed = min <= max ? min : max;
                float maxSpeed = min > max ? min : max;
                degree = Random.Range(minSpeed, maxSpeed);
            }
            else
            {
                degree = float.Parse(vecStr[0], CultureInfo.InvariantCulture);
            }

            bool isReflect = bool.Parse(vecStr[1]);
            // When reflect is true and the projectile faces −x, the angle is mirrored, for example
            // 30 becomes 150.
            if (isReflect && !StartForward)
                degree = GetReflectAngle(degree);
            // Velocity is +x rotated by the angle times the speed, and the sprite is rotated to
            // match.
            this.gameObject.GetComponent<Rigidbody>().velocity = Quaternion.Euler(new Vector3(0, 0, degree)) * Vector3.right * (float)MissileObj.MoveSpeed;
            this.transform.eulerAngles = new Vector3(0, 0, degree);


        }


        TotalLifeTime = MissileObj.LifeFrame * Utility.GetStandardFrameTime();

        // A zero StartPosition means no mode above set it, so offsets are measured from the
        // caster. Line can opt instead to start from its own spawn point.
        if (StartPosition == Vector3.zero)
        {
            StartPosition = SkillCaster.transform.position;
        }
        if (MissileObj.MoveWay == MoveWay.Line && MissileObj.IsSetStartPosBaseOnMissileCaster)
        {
            StartPosition = this.gameObject.transform.position;
        }


        // Must run after the motion setup, because it reads the break points, the Target end point
        // or the launch velocity.
        SetRatation();

        // A helper caster whose name contains "_Caster" gets a LifeTimeCtr set to this
        // projectile's life. Range events may extend it, and OnDestroy zeroes it on its
        // early-return paths.
        if (this.SkillCaster.name.Contains("_Caster"))
        {
            if(this.SkillCaster.GetComponent<LifeTimeCtr>() == null)
            {
                this.SkillCaster.AddComponent<LifeTimeCtr>();
            }
            this.SkillCaster.GetComponent<LifeTimeCtr>().m_LifeTime = TotalLifeTime;
        }
    }

    /// <summary>
    /// Returns the config record; it is null until a lookup by MissileID succeeds.
    /// </summary>
    public EGameObject GetMissleInfo()
    {
        return MissileObj;
    }


    /// <summary>
    /// Turns a boomerang around. Setting the clock to exactly half the life makes Update switch
    /// MoveForward to −1 on the next frame that adds time, after the configured return delay has
    /// been loaded.
    /// </summary>
    public void MoveBack()
    {
        if (MoveForward == -1)
            return;
        CurrentLifeTime = TotalLifeTime / 2;
        MoveBackDelayTime = MissileObj.MoveBackDelayTime;
    }

    ///<summary>
    ///2D反射的角度
    ///</summary>
    public float GetReflectAngle(float currentAngle)
    {
        if (currentAngle < 0)
        {
            currentAngle = 360 + currentAngle;
        }
        float rebounceAngle = 0;
        if (currentAngle == 90 || currentAngle == 270)
        {
            rebounceAngle = currentAngle;
        }
        else
        {
            if (currentAngle >= 0 && currentAngle <= 180)
            {
                rebounceAngle = 180 - currentAngle;
            }
            else
            {
                rebounceAngle = 180 + (360 - currentAngle);
            }
        }
        return rebounceAngle;
    }

    /// <summary>
    /// Game-wide pause freezes timers, movement and event firing.
    /// </summary>
    void Update()
    {
        if (LGame.IsStop)//游戏暂停状态  
        {
            return;
        }

        // Pause time is used up before any life time passes. A boomerang calls MoveBack on the
        // frame its pause runs out; later frames skip this branch because the value is no longer
        // positive.
        if (PauseMoveTime > 0)
        {
            PauseMoveTime -= Time.deltaTime;
            PauseMoveTime = Mathf.Max(-1, PauseMoveTime);
            if (MissileObj.IsBoomerang && PauseMoveTime <= 0)
            {
                MoveBack();
            }
        }
        else
        {
            CurrentLifeTime += Time.deltaTime;
            MoveBackDelayTime -= Time.deltaTime;
            MoveBackDelayTime = Mathf.Max(-1, MoveBackDelayTime);
        }

        if (IsNearPlayerX)
        {
            currentNearPlayerXTime -= Time.deltaTime;
            currentNearPlayerXTime = Mathf.Max(-1, currentNearPlayerXTime);
        }



        if (MissileObj == null)
        {
            return;
        }

        // A LifeFrame of 0 or less turns off timed destruction, so such a projectile lives until
        // something else destroys it. Destroy takes effect at the end of the frame, so the rest of
        // Update still runs.
        if (CurrentLifeTime > TotalLifeTime + MissileObj.MoveBackDelayTime + ExtraLifeTime && MissileObj.LifeFrame > 0)
        {
            GameObject.Destroy(this.gameObject);
        }



        if (MissileObj.IsBoomerang && CurrentLifeTime > TotalLifeTime / 2)//回拉弹道
        {
            MoveForward = -1;
        }

        // Retargeting is throttled inside UpdateFollowForward; the physics follow-up happens in
        // FixedUpdate.
        if (FollowTarget != null && FollowTarget.activeInHierarchy)
        {
            if (MissileObj.MoveWay == MoveWay.Follow)
            {
                UpdateFollowForward(false, false);
            }

        }

        Move();

        // Fires every whole standard frame passed since the last call. Example: with a frame time
        // of 1/30 s and CurrentLifeTime 0.11, newFrame = 3; if the last fired frame was 1, frames
        // 2 and 3 both fire now.
        int oldFrame = LastFrameExcuted;

        int newFrame = (int)Mathf.Floor(CurrentLifeTime / Utility.GetStandardFrameTime());

        for (int i = oldFrame + 1; i <= newFrame; i++)
        {
            LastFrameExcuted = i;

            ExcuteEvent(i, eEvents);
        }



        // A parent whose name contains "_Gravity" is dragged along with the projectile each frame.
        if (this.transform.parent != null && this.transform.parent.gameObject.name.Contains("_Gravity"))
        {
            this.transform.parent.position = this.transform.position;
        }
    }

    /// <summary>
    /// Sets the starting tilt once, only when IsAutoRatation is on. BrokenLine uses Vector3.Angle
    /// of its first segment (0 to 180, unsigned). Line mirrors x by facing and maps downward end
    /// points to 360 minus the angle. Parabola and tracked Follow use the launch velocity.
    /// </summary>
    private void SetRatation()
    {

        if (MissileObj.IsAutoRatation)
        {
            if ((MissileObj.MoveWay == MoveWay.Follow && FollowTarget != null) || MissileObj.MoveWay == MoveWay.Parabola
                || MissileObj.MoveWay == MoveWay.BrokenLine || MissileObj.MoveWay == MoveWay.Line)//跟随运动类型，需要自动转向
            {

                if (MissileObj.MoveWay == MoveWay.BrokenLine)
                {
                    // The first break point sets the starting tilt. With no points nothing is set.
                    if (BreakPointIndex >= BreakPointList.Count)
                    {
                        return;
                    }
                    float x = BreakPointList[BreakPointIndex].x;
                    if (!StartForward)
                    {
                        x = -x;
                    }
                    float angle = Vector3.Angle(Vector3.right, new Vector3(x, BreakPointList[BreakPointIndex].y, BreakPointList[BreakPointIndex].z));
                    this.transform.eulerAngles = new Vector3(0, 0, angle);

                }
                else if (MissileObj.MoveWay == MoveWay.Line)
                {
                    // A boomerang Line keeps its spawn rotation. For others, an end point (3, −3,
                    // 0) gives 45, stored as 315.
                    if (!MissileObj.IsBoomerang)
                    {
                        float x = float.Parse(MissileObj.Target.Split(',')[0], CultureInfo.InvariantCulture);
                        if (!StartForward)
                        {
                            x = -x;

                        }
                        Vector3 endPoint = new Vector3(x, float.Parse(MissileObj.Target.Split(',')[1], CultureInfo.InvariantCulture), float.Parse(MissileObj.Target.Split(',')[2], CultureInfo.InvariantCulture));
                        float angle = Vector3.Angle(Vector3.right, endPoint);
                        if (endPoint.y < 0)
                        {
                            angle = 360 - angle;
                        }
                        this.transform.eulerAngles = new Vector3(0, 0, angle);
                    }
                }
                else
                {
                    Rigidbody rigdbody = this.GetComponent<Rigidbody>();
                    float angle = Vector3.Angle(Vector3.right, rigdbody.velocity);
                    this.transform.eulerAngles = new Vector3(0, 0, angle);
                }

            }


        }
    }

    /// <summary>
    /// Runs every physics step, and for BrokenLine also each Update from Move. It turns the sprite
    /// toward the current travel direction, at most 5 degrees per call in the follow branches.
    /// </summary>
    private void AutoRatation()
    {
        if (MissileObj.IsAutoRatation)
        {
            if (MissileObj.MoveWay == MoveWay.Parabola || MissileObj.MoveWay == MoveWay.Follow
                || MissileObj.MoveWay == MoveWay.BrokenLine)//跟随运动类型，需要自动转向
            {
                if(MissileObj.MoveWay == MoveWay.Follow && FollowTarget == null)
                {
                    return;
                }
                Vector3 curVec = Vector3.zero;
                if (MissileObj.MoveWay == MoveWay.BrokenLine)
                {
                    if(BreakPointIndex >= BreakPointList.Count)
                    {
                        return;
                    }
                    float x = BreakPointList[BreakPointIndex].x;
                    if (!StartForward)
                    {
                        x = -x;
                    }
                    curVec = Vector3.Normalize(new Vector3(x, BreakPointList[BreakPointIndex].y, BreakPointList[BreakPointIndex].z));

                    float angle = Vector3.Angle(Vector3.right, curVec);
                    if (curVec.y < 0)
                    {
                        angle = 360 - angle;
                    }

                    // Steps 5 degrees the shorter way around the circle and stops exactly on the
                    // target. Example: z = 350, target 10: the gap is over 180, so it adds 5 →
                    // 355, then 360 (read back as 0), then 5, then 10.
                    if (angle != OldAngle)
                    {
                        if (transform.eulerAngles.z > angle)
                        {
                            if (Mathf.Abs(transform.eulerAngles.z - angle) < 180)
                            {
                                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z - 5 < angle ? angle : transform.eulerAngles.z - 5);
                            }
                            else
                            {
                                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + 5 - 360 > angle ? angle : transform.eulerAngles.z + 5);
                            }

                        }
                        else
                        {
                            if (Mathf.Abs(transform.eulerAngles.z - angle) < 180)
                            {
                                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + 5 > angle ? angle : transform.eulerAngles.z + 5);
                            }
                            else
                            {
                                transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z - 5 + 360 < angle ? angle : transform.eulerAngles.z - 5);
                            }
                        }

                    }
                }
                else
                {
                    Rigidbody rigidBoby = this.GetComponent<Rigidbody>();
                    curVec = rigidBoby.velocity;

                    // Vector3.Angle is unsigned, so the sign of the velocity's y decides whether
                    // it is used as is or as 360 minus it.
                    float angle = Vector3.Angle(new Vector3(1, 0, 0), curVec);
                    float zAngle = transform.eulerAngles.z;

                    // The lower half is entered at 180 when facing −x and at 270 when facing +x.
                    // Once there, the tilt follows a falling velocity exactly. Before that, a
                    // falling projectile is nudged 5 degrees per step. Example facing +x: 30, 25,
                    // ..., 0, 355, then it snaps to 360 minus the angle.
                    if ((!StartForward && zAngle >= 180) || (StartForward && zAngle >= 270))
                    {
                        if (curVec.y < 0)
                        {
                            this.transform.eulerAngles = new Vector3(0, 0, (360 - angle));
                        }
                    } else
                    {
                        if(curVec.y > 0)
                        {
                            this.transform.eulerAngles = new Vector3(0, 0, (angle));
                        }
                        else
                        {
                            if (!StartForward)
                            {
                                this.transform.eulerAngles = new Vector3(0, 0, this.transform.eulerAngles.z + 5);
                            }
                            else
                            {
                                this.transform.eulerAngles = new Vector3(0, 0, this.transform.eulerAngles.z - 5);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Re-aims a follow projectile at FollowTarget and resets its velocity. It runs when forced,
    /// when the target has moved more than 0.5 from the stored aim point, or when more than
    /// DeltaUpdateFrame frames have passed since the last run. Start calls it with both flags true,
    /// FixedUpdate forced after the velocity drops to zero, and Update unforced.
    /// </summary>
    private void UpdateFollowForward(bool isDo = false, bool isFirst = false)//更新跟随模式朝向
    {
        Vector3 targetPos = Vector3.zero;
        // A body part is aimed at by its transform position, a whole character by its collider
        // middle.
        if (FollowTarget.GetComponent<CharPartCtr>() != null)//目标部位
        {
            targetPos = FollowTarget.transform.position;
        }
        else //目标角色
        {
            targetPos = AreaDetectionCtr.GetColliderMiddle(FollowTarget);
        }

        float distance = Vector3.Distance(BornAttackTargetPosition, targetPos);
        if (isDo || distance > 0.5f || Time.frameCount - lastUpdateFrame > DeltaUpdateFrame)
        {
            BornPositon = this.transform.position;//跟随运动初始位置

            // Unforced updates always follow the target's x, but follow its y only when the
            // target's CharStatesParams has m_FloatPara equal to 0. A forced update copies the
            // whole target point.
            if (!isDo)
            {
                BornAttackTargetPosition.x = targetPos.x;
                if (FollowTarget.GetComponent<CharCtr>() != null)
                {
                    CharStatesParams targetStates;
                    targetStates = FollowTarget.GetComponent<CharCtr>().GetCharStateParams();
                    if (targetStates != null && targetStates.m_FloatPara == 0 && BornAttackTargetPosition.y != targetPos.y)
                    {
                        BornAttackTargetPosition.y = targetPos.y;
                    }
                }
                else if (FollowTarget.GetComponent<CharPartCtr>() != null)
                {
                    CharStatesParams targetStates;
                    targetStates = FollowTarget.GetComponent<CharPartCtr>().CharObj.GetComponent<CharCtr>().GetCharStateParams();
                    if (targetStates != null && targetStates.m_FloatPara == 0 && BornAttackTargetPosition.y != targetPos.y)
                    {
                        BornAttackTargetPosition.y = targetPos.y;
                    }

                }
            }
            else
            {
                BornAttackTargetPosition = targetPos;
            }




            var rigidBody = this.GetComponent<Rigidbody>();
            float disX = BornAttackTargetPosition.x - BornPositon.x;
            float disY = BornAttackTargetPosition.y - BornPositon.y;


            // Mode is picked once. Examples: disX 5, disY 0.5 → mode 3; disX 0.5, disY 4 → mode 1
            // with followXForward +1; disX 5, disY −3 → mode 2 with followXForward 1, since in
            // mode 2 its sign follows disY inverted.
            if (isFirst)
            {
                if (Mathf.Abs(disY) <= 1)
                {
                    followMoveWay = 3;
                }
                else if (Mathf.Abs(disX) < 1)
                {
                    followMoveWay = 1;
                    StartDis = disX;
                    if (disX < 0)
                    {
                        followXForward = -1;
                    }
                    else
                    {
                        followXForward = 1;
                    }
                }
                else
                {
                    if (disY < 0)
                    {
                        followXForward = 1;
                    }
                    else
                    {
                        followXForward = -1;
                    }
                    followMoveWay = 2;
                    StartDis = disY;
                }
            }

            // Mode 1 climbs or drops at a fixed vy (half the follow speed, raised to 1.3 if under
            // 1) and bends x with g. Example: speed 4, disY 6, followXForward 1 → vy 2, t 3, g =
            // (3 − 12)/4.5 = −2; acc is negative, so v_x = +4. Later calls keep the current x
            // velocity.
            if (followMoveWay == 1)//跟着圆弧运动x固定速度，y方向初速度为0,y方向由x方向的速度计算得出为永远指向Follow的位置
            {
                float vy = randFollowSpeedX / 2;
                if (vy < 1)
                {
                    vy = 1.3f;
                }
                if (disY < 0 && vy > 0)
                {
                    vy = -vy;
                }
                float totalTime = Mathf.Abs(disY / vy);
                if ((int)totalTime == 0)
                {
                    totalTime = Mathf.Abs(disY / vy);
                }
                if (isFirst)
                {
                    g = (Mathf.Abs(disY) / 2 - randFollowSpeedX * followXForward * totalTime) / (0.5f * totalTime * totalTime);

                    float acc = g / this.GetComponent<Rigidbody>().mass;
                    if (acc > 0)
                    {
                        v_x = -randFollowSpeedX;
                    }
                    else
                    {
                        v_x = randFollowSpeedX;
                    }
                }
                else
                {
                    v_x = rigidBody.velocity.x;
                }



                float disZ = BornAttackTargetPosition.z - BornPositon.z;
                // z speed is chosen so the depth gap closes in the same time as the vertical one.
                float vz = disZ / totalTime;
                rigidBody.velocity = new Vector3(v_x, vy, vz);
            }
            else //跟着抛物线、直线运动，xz方向的速度给的是固定速度，y方向的初速度x方向的速度、时间计算得出（为了能跟踪到Follow的位置）
            {
                // v_x is reset to the follow speed, signed toward the target, only when forced or
                // when the frame throttle has expired; otherwise the previous value stays. A sign
                // flip after the first call marks the velocity for a gradual turn.
                bool isResetVelocity = false;
                if (isDo || Time.frameCount - lastUpdateFrame > DeltaUpdateFrame)
                {
                    v_x = randFollowSpeedX;
                    if (disX < 0 && v_x > 0)
                    {
                        v_x = -v_x;
                    }

                    
                    if (!isFirst) //检查各间隔间v速度方向不一
                    {
                        if ((rigidBody.velocity.x < 0 && v_x > 0) || (rigidBody.velocity.x > 0 && v_x <= 0))
                        {
                            isResetVelocity = true;
                        }
                    }
                    
                }

                float totalTime = Mathf.Abs(disX / v_x);

                float initSpeedY = 0;
                // On the first call, mode 2 launches at 0 or 180 degrees plus AddAngle, or plus a
                // random integer from −40 to 39, and solves g so the drop matches disY. Example:
                // v_x 5, disX 10 → t 2; angle 30 gives vy 2.5; disY −3 → g = (−3 − 5)/2 = −4.
                if (followMoveWay == 2)
                {
                    if (isFirst)
                    {
                        float baseAngle = 0;
                        if (v_x < 0)
                        {
                            baseAngle = 180;
                        }
                        int degree = 0;
                        if (AddAngle == 0)
                        {
                            degree = Random.Range(-40, 40);
                        }
                        else
                        {
                            degree = AddAngle;
                        }

                        InitAngle = baseAngle + degree;
                        speed = Quaternion.Euler(new Vector3(0, 0, InitAngle)) * Vector3.right * randFollowSpeedX;
                        initSpeedY = speed.y;
                        float acc = (disY - initSpeedY * totalTime) / (0.5f * totalTime * totalTime);
                        if (isFirst)
                        {
                            g = acc;
                        }
                    }
                }
                else
                {
                    // Modes 1 and 3 use a straight vertical rate that closes disY in the time
                    // taken to cover disX.
                    initSpeedY = disY / totalTime;
                }



                float disZ = BornAttackTargetPosition.z - BornPositon.z;
                float zSpeed = disZ / totalTime;
                // On a direction flip in mode 2, x changes by only 1 per call while the old and
                // new headings are within 90 degrees. At a larger gap, the velocity is left
                // unchanged.
                if (followMoveWay == 2 && isResetVelocity != false)
                {

                    float curAngle = Vector3.Angle(new Vector3(1, 0, 0), rigidBody.velocity);
                    float nextAngle = Vector3.Angle(new Vector3(1, 0, 0), new Vector3(v_x, initSpeedY, zSpeed));
                    if (Mathf.Abs(curAngle - nextAngle) <= 90)
                    {
                        if (v_x > rigidBody.velocity.x)
                        {
                            rigidBody.velocity = new Vector3(rigidBody.velocity.x + 1, initSpeedY, zSpeed);
                        }
                        else
                        {
                            rigidBody.velocity = new Vector3(rigidBody.velocity.x - 1, initSpeedY, zSpeed);
                        }
                    }
                }
                else
                {
                    rigidBody.velocity =new Vector3(v_x, initSpeedY, zSpeed);
                }
                // speed is stored only on the first call. FixedUpdate rebuilds the mode 2 velocity
                // from it every physics step, so velocities set on later calls last only until
                // that step.
                if (followMoveWay == 2)
                {
                    if (isFirst)
                    {
                        speed = rigidBody.velocity;
                    }
                }
            }
            lastUpdateFrame = Time.frameCount;
        }
    }

    void FixedUpdate()
    {

        if (LGame.IsStop)//游戏暂停状态  
        {
            return;
        }
        // While the shared wait time is positive, only projectiles whose caster is tagged "Player"
        // keep moving.
        if (SharedBattleCtr.FixWaitTime > 0 && SkillCaster.tag != "Player")
        {
            return;
        }

        if (MissileObj == null)
        {
            return;
        }
        var rigidBody = this.GetComponent<Rigidbody>();

        if (rigidBody == null)
        {
            return;
        }

        if (MissileObj.MoveWay == MoveWay.Parabola)
        {
            // Constant force F, with Unity gravity off, gives the parabola solved in Start.
            rigidBody.AddForce(0, F, 0);
        }
        else if (MissileObj.MoveWay == MoveWay.Follow)
        {
            if (PauseMoveTime > 0)
            {
                rigidBody.velocity = Vector3.zero;
                return;
            }
            else
            {
                if (FollowTarget != null && FollowTarget.activeInHierarchy)
                {
                    // A zero velocity, as left by a pause, triggers a forced re-aim that keeps the
                    // chosen mode.
                    if (rigidBody.velocity == Vector3.zero)
                    {
                        UpdateFollowForward(true);
                    }

                    if (followMoveWay == 1)//沿圆弧攻击
                    {
                        // When below the aim height, the projectile is snapped to the target's
                        // transform y and z, not its collider middle.
                        if (this.gameObject.transform.position.y < BornAttackTargetPosition.y)
                        {
                            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, FollowTarget.transform.position.y, FollowTarget.transform.position.z);
                        }
                        currentFollowTime += Time.fixedDeltaTime;
                        // The x force grows with follow time, so the arc's sideways bend
                        // strengthens the longer it flies.
                        F = g * currentFollowTime;
                        rigidBody.AddForce(F, 0, 0);
                        vec = rigidBody.velocity;
                    }
                    else if (followMoveWay == 2)
                    {
                        if (followXForward > 0)
                        {
                            if (this.gameObject.transform.position.y < BornAttackTargetPosition.y)
                            {
                                this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, FollowTarget.transform.position.y, FollowTarget.transform.position.z);
                            }
                        }
                        currentFollowTime += Time.fixedDeltaTime;
                        F = g * currentFollowTime;
                        // Velocity is rebuilt from the launch velocity plus g times elapsed time,
                        // which follows the parabola solved on the first call.
                        rigidBody.velocity = speed + new Vector3(0, F, 0);
                        vec = rigidBody.velocity;
                    }
                    else if (followMoveWay == 3)
                    {
                        float followSpeed = randFollowSpeedX;
                        Vector3 targetMiddle = AreaDetectionCtr.GetColliderMiddle(FollowTarget);
                        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so this moves
                        // followSpeed units per second straight at the target.
                        this.transform.position = Vector3.MoveTowards(this.transform.position, targetMiddle, followSpeed * Time.deltaTime);
                    }
                }
                else
                {
                    rigidBody.AddForce(0, F, 0);
                }
            }
        }
        else if (MissileObj.MoveWay == MoveWay.GroundRoll)
        {
            // 越界销毁
            if (this.gameObject.transform.position.y > StartPosition.y + SkillCaster.GetComponent<CapsuleCollider>().height)
            {
                GameObject.Destroy(this.gameObject);
            }
            else
            {
                rigidBody.AddForce(0, F, 0);
            }
        }
        AutoRatation();

    }

    /// <summary>
    /// Public entry for one event string. Parsing it once decides whether it spawns an area or runs
    /// directly, using this projectile as self.
    /// </summary>
    public void Event(string eventParams)
    {
        SkillEventAnalysisInfo info = SkillEventsAct.EventParamsAnalysis(eventParams);
        if (info.BaseOnArea)
        {
            Event(eventParams, this.gameObject, SkillCaster, true);
        }
        else
        {
            Event(eventParams, this.gameObject, SkillCaster, false);
        }
    }


    /// <summary>
    /// 执行技能弹道帧事件
    /// </summary>
    private void ExcuteEvent(int frame, List<EGameObjectEvent> eEvents)
    {
        // Events are grouped by RangeName. Each event in a named group becomes its own area,
        // tagged with CastedSkillID. Unnamed events run directly. Both kinds are skipped while the
        // caster's character has m_EndSkillStatus set.
        var frameEvents = eEvents.Where(c => c.Frame == frame).ToList();
        if (frameEvents.Count == 0)
            return;

        foreach (var group in frameEvents.GroupBy(c => c.RangeName))
        {
            if (!string.IsNullOrEmpty(group.Key))
            {
                if (SkillCaster.GetComponent<CharCtr>() == null || (SkillCaster.GetComponent<CharCtr>() != null && !SkillCaster.GetComponent<CharCtr>().GetCharStateParams().m_EndSkillStatus))
                {
                    foreach (var missileEvent in group)
                    {
                        List<SkillEventAnalysisInfo> paramsInfos = new List<SkillEventAnalysisInfo>();
                        string eventParams = ConvertToEventParams(missileEvent, true);
                        SkillEventAnalysisInfo info = SkillEventsAct.EventParamsAnalysis(eventParams);
                        info.SkillID = CastedSkillID;
                        paramsInfos.Add(info);
                        Event(eventParams, this.gameObject, SkillCaster, true, paramsInfos, true);
                    }
                }
            }
            else
            {
                foreach (var missileEvent in group)
                {
                    if (SkillCaster.GetComponent<CharCtr>() == null || (SkillCaster.GetComponent<CharCtr>() != null && !SkillCaster.GetComponent<CharCtr>().GetCharStateParams().m_EndSkillStatus))
                    {
                        Event(ConvertToEventParams(missileEvent, false), this.gameObject, SkillCaster, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Direct events have their ":ID" suffix stripped before parsing, while range events keep it. A
    /// string whose area part does not match the path it took is logged and dropped.
    /// </summary>
    private void Event(string eventParams, GameObject self, GameObject skillCaster, bool isRange, List<SkillEventAnalysisInfo> paramsInfos = null, bool isfollow = true)
    {
        if (!isRange)
        {
            eventParams = RemoveEventIDFromParamStr(eventParams);
        }
        var analysisInfo = SkillEventsAct.EventParamsAnalysis(eventParams);
        if (analysisInfo == null)
        {
            Debug.Log("Faild to analysis params with str: " + eventParams);
            return;
        }

        if (!isRange && analysisInfo.AreaParams != null)
        {
            Debug.Log("This EventParams need not have a AreaParams: " + eventParams);
            return;
        }
        else if (isRange && analysisInfo.AreaParams == null)
        {
            Debug.Log("There's no AreaParams in EventParams: " + eventParams);
            return;
        }

        analysisInfo.SkillID = CastedSkillID;

        if (isRange)
        {
            // A "_Caster" helper is kept alive at least as long as the area it spawns; this reads
            // its LifeTimeCtr without a null check.
            if (SkillCaster != null && this.SkillCaster.name.Contains("_Caster"))
            {
                //这里直接赋值，让技能施法者最后存活的时间大于范围限制者存活的时间
                this.SkillCaster.GetComponent<LifeTimeCtr>().m_LifeTime = Mathf.Max(analysisInfo.AreaParams.m_LifeTime, this.SkillCaster.GetComponent<LifeTimeCtr>().m_LifeTime);
            }
            // ParentNode "a#b" finds child a and places an area on each match named b found by
            // Utility.FindAllChild under it. A plain name is searched under the projectile. An
            // empty one uses the projectile itself. No matches means no area.
            if (!string.IsNullOrEmpty(analysisInfo.AreaParams.m_ParentNode))
            {
                if (analysisInfo.AreaParams.m_ParentNode.Contains("#"))
                {
                    var nodeNames = analysisInfo.AreaParams.m_ParentNode.Split('#');

                    var parentNode = Utility.FindChild(self.transform, nodeNames[0]);
                    if (parentNode != null)
                    {
                        var areaParents = Utility.FindAllChild(parentNode, nodeNames[1]);

                        for (int i = 0; i < areaParents.Count; ++i)
                            CreateArea(skillCaster, paramsInfos, analysisInfo, areaParents[i], isfollow);
                    }

                }
                else
                {
                    var areaParents = Utility.FindAllChild(self.transform, analysisInfo.AreaParams.m_ParentNode);
                    for (int i = 0; i < areaParents.Count; ++i)
                        CreateArea(skillCaster, paramsInfos, analysisInfo, areaParents[i], isfollow);
                }
            }
            else
            {
                CreateArea(skillCaster, paramsInfos, analysisInfo, self.transform, isfollow);
            }
        }

        else
        {
            SkillEventsAct.ExecuteEvent(analysisInfo, null, self, skillCaster.GetComponent<CharCtr>(), skillCaster);
        }
    }

    /// <summary>
    /// Takes an area from the pool and treats its current position as an offset. When following, it
    /// is parented and placed at that local offset; otherwise it is unparented and set at the
    /// parent's world position plus the offset. It then copies the area limits and flags from the
    /// parsed params.
    /// </summary>
    public void CreateArea(GameObject skillCaster, List<SkillEventAnalysisInfo> paramsInfos, SkillEventAnalysisInfo paramsinfo, Transform parentTransform,bool isfollow)//技能生效区域
    {
        var area = SkillAreaPoolManager.Create(paramsinfo.AreaParams.m_AreaName);
        if(area == null)
        {
            Debug.Log("Can not find SkillArea Object named: "+ paramsinfo.AreaParams.m_AreaName);
            return;
        }
        Vector3 t_pos = area.transform.position;

        if (isfollow)
        {
            area.transform.SetParent(parentTransform);
            area.transform.localPosition = t_pos;
        }
        else
        {
            area.transform.parent = null;
            area.transform.position = parentTransform.position+ t_pos;
        }

        AreaDetectionCtr areaControl = area.GetComponent<AreaDetectionCtr>();
        if (areaControl == null)
        {
            areaControl = area.AddComponent<AreaDetectionCtr>();
        }

        areaControl.Init(skillCaster);

        areaControl.m_LifeTime = paramsinfo.AreaParams.m_LifeTime;
        areaControl.m_EffCountLimit = paramsinfo.AreaParams.m_LimitEffCount;
        areaControl.m_EffInterval = paramsinfo.AreaParams.m_EffInterval;
        areaControl.m_SceneBreakID = paramsinfo.AreaParams.m_SceneBreakParam;
        areaControl.m_IsDestroyParent = paramsinfo.AreaParams.m_IsDestroyParent;
        areaControl.m_TriggerCountLimit = paramsinfo.AreaParams.m_TriggerCountLimit;
        areaControl.m_NeedRayJudge = paramsinfo.AreaParams.m_IsNeedRayJudge;
        areaControl.m_IsFriendlyEvent = paramsinfo.AreaParams.m_IsFriendlyEvent;
        areaControl.m_IsKnockDownEvent = paramsinfo.AreaParams.m_IsKnockDownEvent;
        areaControl.m_IsContainsSelfByFriendly = paramsinfo.AreaParams.m_IsContainsSelfByFriendly;
        areaControl.m_IsIgnoreMirror = GetMissleInfo().IsIgnoreMirror;
        // A given list replaces the area's event list; otherwise this single event is appended to
        // whatever list the area already has.
        if (paramsInfos != null)
        {
            areaControl.m_FullEventInfoList = paramsInfos;
        }
        else
        {
            areaControl.m_FullEventInfoList.Add(paramsinfo);
        }
        areaControl.CreateFromPool = true;
    }

    /// <summary>
    /// "a,b:7" becomes "a,b" and a string with no colon is returned unchanged. More than one colon
    /// is logged and yields an empty string, which the caller then parses.
    /// </summary>
    private string RemoveEventIDFromParamStr(string paramstr)
    {
        var analysisStr = paramstr.Split(':');
        if (analysisStr.Length < 2)
        {
            return paramstr;
        }
        else if (analysisStr.Length == 2)
        {
            return analysisStr[0];
        }
        else
        {
            Debug.Log("Invalid Params in Event with params of " + paramstr);
            return string.Empty;
        }
    }

    /// <summary>
    /// 转换为帧事件参数
    /// </summary>
    /// <param name="gEvent">帧事件</param>
    private string ConvertToEventParams(EGameObjectEvent gEvent, bool isRange)
    {
        StringBuilder eventStr = new StringBuilder();

        if (isRange)
        {
            eventStr.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                gEvent.RangeName, gEvent.RangeLifeTime, gEvent.RangeRetriggerTimes, gEvent.RangeRetriggerInterval,
                gEvent.RangeSceneBreakID, gEvent.RangeDestroyParent, gEvent.RangeTriggerCountLimit, gEvent.RangeFriendlyEvent,
                gEvent.RangeKnockdownEvent,
                gEvent.RangeRayJudge, gEvent.RangeParent, gEvent.RangeContainsSelfByFriendly);

            eventStr.Append("@");
        }

        eventStr.Append(gEvent.EventName);


        List<string> panramList = new List<string>();
        panramList.Add(gEvent.EventParam1);
        panramList.Add(gEvent.EventParam2);
        panramList.Add(gEvent.EventParam3);
        panramList.Add(gEvent.EventParam4);
        panramList.Add(gEvent.EventParam5);
        panramList.Add(gEvent.EventParam6);
        panramList.Add(gEvent.EventParam7);
        panramList.Add(gEvent.EventParam8);
        panramList.Add(gEvent.EventParam9);
        panramList.Add(gEvent.EventParam10);
        panramList.Add(gEvent.EventParam11);
        panramList.Add(gEvent.EventParam12);
        panramList.Add(gEvent.EventParam13);
        panramList.Add(gEvent.EventParam14);
        panramList.Add(gEvent.EventParam15);
        panramList.Add(gEvent.EventParam16);
        panramList.Add(gEvent.EventParam17);
        panramList.Add(gEvent.EventParam18);
        panramList.Add(gEvent.EventParam19);
        panramList.Add(gEvent.EventParam20);

        for (int i = 19; i >= 0; i--)
        {
            if (string.IsNullOrEmpty(panramList[i]))
            {
                panramList.RemoveAt(i);
            }
            else
            {
                break;
            }
        }
        foreach (var param in panramList)
        {
            eventStr.Append("," + param);
        }

        eventStr.Append(":" + gEvent.ID);

        return eventStr.ToString();
    }

    /// <summary>
    /// Moves only the transform-driven modes; the Follow and Parabola branches are empty because
    /// physics moves them.
    /// </summary>
    private void Move()
    {
        if (MissileObj.MoveWay == MoveWay.Follow)
        {
        }

        else if (MissileObj.MoveWay == MoveWay.Line)//直线运动
        {
            // While the homing timer runs, the projectile chases the player's position until their
            // x values match exactly. After the timer ends it stops, and its normal straight path
            // is never resumed.
            if (IsNearPlayerX)
            {
                if (currentNearPlayerXTime > 0)
                {
                    Vector3 target = LPlayerStatus.GetCurrentPlayer().transform.position;
                    if (Mathf.Abs(transform.position.x - target.x) > 0)
                    {
                        this.transform.position = Vector3.MoveTowards(transform.position, target, (float)MissileObj.MoveSpeed * Time.deltaTime);
                    }
                }
                return;
            }
            //弹道出现方向
            if (SkillCaster == null)
            {
                Debug.Log("直线运动的目标位置，是相对技能施放者的，缺少技能施放者！");
                return;
            }

            // Target is "x,y,z" relative to StartPosition, with x mirrored by facing. Example: x =
            // 8 facing −x from StartPosition (1,0,0) heads to (−7, y, z).
            float x = float.Parse(MissileObj.Target.Split(',')[0], CultureInfo.InvariantCulture);
            if (MissileObj.IsBoomerang)
            {
                if (MoveForward == 1)//正方向
                {
                    if (!StartForward)
                    {
                        x = -x;
                    }
                }
                else if (MoveForward == -1)//反方向
                {
                    if (StartForward)
                    {
                        x = -x;
                    }
                }
            }
            else
            {
                if (!StartForward)
                {
                    x = -x;
                }
            }


            Vector3 endPoint = new Vector3(x, float.Parse(MissileObj.Target.Split(',')[1], CultureInfo.InvariantCulture), float.Parse(MissileObj.Target.Split(',')[2], CultureInfo.InvariantCulture));//终点位置
            // Returning waits for both the back delay and any pause to end. Beyond 2 units of x it
            // first moves level at its own height, then goes straight to the caster's collider
            // middle, and it is destroyed within 0.2 of it.
            if (MoveForward == -1)//返回
            {
                if (MoveBackDelayTime <= 0 && PauseMoveTime <= 0)
                {
                    Vector3 target = AreaDetectionCtr.GetColliderMiddle(SkillCaster);
                    if (Mathf.Abs(transform.position.x - SkillCaster.transform.position.x) > 2)
                    {
                        this.transform.position = Vector3.MoveTowards(transform.position, new Vector3(SkillCaster.transform.position.x, transform.position.y, SkillCaster.transform.position.z), (float)MissileObj.MoveSpeed * Time.deltaTime);
                    }
                    else
                    {
                        this.transform.position = Vector3.MoveTowards(transform.position, target, (float)MissileObj.MoveSpeed * Time.deltaTime);
                    }

                    if (Vector3.Distance(this.transform.position, target) < 0.2f)
                    {
                        GameObject.Destroy(this.gameObject);

                    }
                }
            }
            else//向前
            {
                if (MissileObj.IsBoomerang)//回旋弹道
                {
                    if (PauseMoveTime <= 0)
                    {
                        this.transform.position = Vector3.MoveTowards(transform.position, (StartPosition + endPoint), (float)MissileObj.MoveSpeed * Time.deltaTime);
                    }
                }
                else//其他场合下的直线弹道
                {
                    this.transform.position = Vector3.MoveTowards(transform.position, (StartPosition + endPoint), (float)MissileObj.MoveSpeed * Time.deltaTime);
                }
            }
        }

        else if (MissileObj.MoveWay == MoveWay.Parabola)//拋物线运动
        {
        }

        else if (MissileObj.MoveWay == MoveWay.GroundRoll)//土地翻滚
        {
            //配置滚动横向速度 以左方向为例
            string[] vecStr = MissileObj.Target.Split('|');
            // Each frame the x velocity is forced to the configured roll speed, keeping the y and
            // z set by physics.
            float v_x = float.Parse(vecStr[0], CultureInfo.InvariantCulture);
            if (!StartForward)
            {
                v_x = -v_x;
            }
            Rigidbody rigidBody = this.GetComponent<Rigidbody>();
            Vector3 speed = rigidBody.velocity;
            rigidBody.velocity = new Vector3(v_x, speed.y, speed.z);

        }

        else if (MissileObj.MoveWay == MoveWay.BrokenLine)//折线运动
        {
            if (BreakPointIndex >= BreakPointList.Count)
            {
                return;
            }
            float x = BreakPointList[BreakPointIndex].x;
            if (!StartForward)
            {
                x = -x;
            }

            Vector3 endPoint = new Vector3(x, BreakPointList[BreakPointIndex].y, BreakPointList[BreakPointIndex].z);//终点位置

            this.transform.position = Vector3.MoveTowards(transform.position, (StartPosition + endPoint), CurMoveSpeed * Time.deltaTime);

            // MoveTowards lands exactly on its target when within one step, so this equality does
            // hold on arrival. The next point is then measured from here.
            if (transform.position == endPoint + StartPosition)
            {
                OldAngle = this.transform.eulerAngles.z;
                StartPosition = this.transform.position;
                BreakPointIndex++;
            }


            AutoRatation();

        }

    }

    private void FlyToTarget()
    {
    }

    public void SetExcuteEvent(bool isFlag)
    {
        isExcuteDestory = isFlag;
    }


    /// <summary>
    /// The delay is kept so OnDestroy can restore it to the sound when the projectile is
    /// interrupted.
    /// </summary>
    public void AddSoundObj(GameObject obj, float time)
    {
        MissileSound missileSound = new MissileSound();
        missileSound.soundObj = obj;
        missileSound.delayDestoryTime = time;
        SoundObjManager.Add(missileSound);
    }


    void OnDestroy()
    {
        // Unregisters this projectile from its caster's list of cast missiles.
        if (SkillCaster != null && SkillCaster.GetComponent<CharCtr>() != null && SkillCaster.GetComponent<CharCtr>().m_CastedMissileList.Contains(this.gameObject))
        {
            SkillCaster.GetComponent<CharCtr>().m_CastedMissileList.Remove(this.gameObject);
        }

        // Without config, or with destroy events turned off, only the "_Caster" helper's lifetime
        // is zeroed before returning.
        if (MissileObj == null)
        {
            if(SkillCaster != null && this.SkillCaster.name.Contains("_Caster"))
            {
                this.SkillCaster.GetComponent<LifeTimeCtr>().m_LifeTime = 0;
            }
            return;
        }

        if(!isExcuteDestory)
        {
            if (SkillCaster != null && this.SkillCaster.name.Contains("_Caster"))
            {
                this.SkillCaster.GetComponent<LifeTimeCtr>().m_LifeTime = 0;
            }
            return;
        }

        // Shuts down child areas, stops sounds by zeroing their remaining time, and destroys
        // effects that are not already destroyed.
        foreach (var c in this.gameObject.GetComponentsInChildren<AreaDetectionCtr>())
        {
            c.DestoryArea();
        }
        foreach (MissileSound m in SoundObjManager)
        {
            if (m.soundObj != null && m.soundObj.GetComponent<SoundCtr>() != null)
            {
                m.soundObj.GetComponent<SoundCtr>().lasttime = 0;
            }
        }
        foreach (var m in EffectObjManager)
        {
            if (m != null && !m.GetComponent<EffectCtr>().IsDestory())
            {
                m.GetComponent<EffectCtr>().DestoryThisEff();
            }
        }

        // Destroy events run with isfollow false, so any areas they spawn are left in the world at
        // this position instead of being parented to the object being destroyed.
        var destroyEvents = MissileObj.Events.Where(c => c.Frame == -1).ToList();
        foreach (var c in destroyEvents)
        {
            if (!string.IsNullOrEmpty(c.RangeName))
            {
                Event(ConvertToEventParams(c, true), this.gameObject, SkillCaster, true, null, false);
            }
            else
            {

                Event(ConvertToEventParams(c, false), this.gameObject, SkillCaster, false, null, false);
            }
        }

        if (isInterrupt)
        {
            foreach (MissileSound m in SoundObjManager)
            {
                if (m.soundObj != null && m.soundObj.GetComponent<SoundCtr>() != null && (m.soundObj.GetComponent<SoundCtr>().lasttime > 0))
                {
                    m.soundObj.GetComponent<SoundCtr>().lasttime = m.delayDestoryTime;
                }
            }
        }
        // A parent on layer 22 is destroyed together with the projectile.
        if (this.transform.parent != null && this.transform.parent.gameObject.layer == 22)
        {
            GameObject.Destroy(this.transform.parent.gameObject);
        }
    }

}
