/*
 * Makes a scene object act as a box the current player can push or pull, and records its position
 * in the map status store. Start sets up the collider and rigidbody and restores a saved position
 * or parent. Update reads the player's CharCtr state each frame, arms or clears the push and pull
 * flags from the interaction key, and starts or stops the move sound. FixedUpdate probes for
 * ground, locks or frees X movement, saves the position, runs the post-push coast and plays float
 * and landing sounds. A saved or newly set parent disables the component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

/// <summary>
/// 移动箱子的对象
/// </summary>
public class MoveBoxObj : MonoBehaviour
{
    /// <summary>
    /// 是否保存箱子的状态数据
    /// </summary>
    public bool SaveStatus = true;

    /// <summary>
    /// 漂浮时的音效
    /// </summary>
    public string FloatSound = String.Empty;
    /// <summary>
    /// 落地时的音效
    /// </summary>
    public string LandingSound = String.Empty;
    /// <summary>
    /// 移动时的音效
    /// </summary>
    public string MoveSound = String.Empty;

    /// <summary>
    /// Lets the reset in Update's far-from-box branch run once: it is set true there and set false
    /// again only when the player is pulling or pushing next to a box.
    /// </summary>
    private bool clearVelocity;
    /// <summary>
    /// Seconds left of coasting after a push ends; FixedUpdate counts it down and holds the box at
    /// ExitPushBoxVelocity until it reaches zero.
    /// </summary>
    private float ExitPushBoxContinueTime;
    /// <summary>
    /// Twice the box velocity captured when a push ends; a box moving at (1.5, 0, 0) coasts at (3,
    /// 0, 0) for the 0.5 s window.
    /// </summary>
    private Vector2 ExitPushBoxVelocity;
    /// <summary>
    /// Character-layer objects tagged NPC that are touching the box, kept without duplicates by
    /// OnCollisionEnter and OnCollisionExit and read by CheckCollisionChar.
    /// </summary>
    private List<GameObject> CollisionObjectList = new List<GameObject>();
    /// <summary>
    /// Result of the last FixedUpdate ground probe; true when the downward ray hit nothing on layer
    /// 0.
    /// </summary>
    private bool IsFloating;
    /// <summary>
    /// Marks that the float sound was already started for the current airborne run, so it is added
    /// once per fall.
    /// </summary>
    private bool IsFloatingBegin;

    /// <summary>
    /// Stops BoxMove from adding the move sound every frame; only CancelBoxMove clears it.
    /// </summary>
    private bool IsPlayMoveSound;

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        // A collider is added if absent because FixedUpdate reads its size for the ground ray
        // length.
        var box = GetComponent<BoxCollider>();
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider>();
        }

        box.material = RENNETIXResource.Load<PhysicMaterial>("PhysicMaterials/Smooth");

        var rig = GetComponent<Rigidbody>();
        if (rig == null)
        {
            rig = gameObject.AddComponent<Rigidbody>();
        }
        // Keeps the box upright and in the XY plane; FixedUpdate rewrites these constraints every
        // physics step.
        rig.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
        // A very large mass means contacts with ordinary rigidbodies change the box's velocity
        // very little.
        rig.mass = 5000000000.0f;
        rig.angularDrag = 0;

        //根据保存的状态设置下
        if (LMapStatus.IsHaveObjectStatus(gameObject.name, SaveStatus))
        {
            // The saved position overrides the scene position; it is applied before any
            // reparenting, and setting transform.parent keeps that world position.
            IMStageMoveBox boxStatus = LMapStatus.FindObjectStatus<IMStageMoveBox>(gameObject.name, string.Empty);

            this.gameObject.transform.position = new Vector3(boxStatus.PositionX, boxStatus.PositionY, boxStatus.PositionZ);

            if (!string.IsNullOrEmpty(boxStatus.ParentName))
            {
                //设置无效 以存储数据为重 箱子帮到平台上 以后不需要操作这个了
                var _box = GameObject.Find(boxStatus.ParentName);
                if (_box != null)
                {
                    this.gameObject.transform.parent = _box.transform;
                    // A disabled MonoBehaviour gets no Update or FixedUpdate calls, so a parented
                    // box stops all push, sound and save logic.
                    enabled = false;
                }
                else
                {
                    Debug.Log("未找到MoveBox:" + gameObject.name + "的父节点" + boxStatus.ParentName);
                }
            }
        }
    }

    /// <summary>
    /// 每帧执行
    /// </summary>
    void Update()
    {

        //游戏暂停判断
        if (LGame.IsStop)
            return;


        //角色获取
        var player = LPlayerStatus.GetCurrentPlayer();
        if (player == null) return;
        CharCtr playerChar = player.GetComponent<CharCtr>();
        if (playerChar == null) return;

        LGuide.MeetGuide(gameObject, "PullBox", LOtherLanguageInfo.GetValue("PullBox"));
        //如果没有父节点 则按正常搬运移动的操作进行
        if (playerChar.NearMoveBox != null && playerChar.GetCharStateParams().m_FloatPara <= 0)
        {
            //重置在箱子上面下降
            if (playerChar.GetCharStateParams().PullBox || playerChar.GetCharStateParams().PushBox) clearVelocity = false;
            // Reached only while the player has a nearby box and m_FloatPara is at most 0.
            OpenTips();
            // Holding the key sets MoveBoxPrepare to 1 on the first held frame only; later frames
            // see 1 and skip the reset of CharPreXPosition and movement.
            if (InputManager.HaveInput(InputCode.GameInteraction, KeyPressType.Press))//尝试进行搬运移动
            {

                //设置进行的过渡时间
                if (playerChar.GetCharStateParams().MoveBoxPrepare != 1)
                {
                    playerChar.GetCharStateParams().MoveBoxPrepare = 1;
                    //重置角色的运动速度
                    playerChar.CharPreXPosition = 0;

                    //在没有进入推箱子状态时 播放对应的动画
                    if (!playerChar.GetCharStateParams().PullBox && !playerChar.GetCharStateParams().PullBox)
                    {
                        playerChar.GetCharStateParams().SetMoving(MoveType.None);
                    }
                }

            }
            else
            {
                // On release, only an armed box reacts: a pushed box starts a coast unless one is
                // already running, otherwise it stops at once.
                if (playerChar.GetCharStateParams().MoveBoxPrepare > 0)
                {
                    if (playerChar.GetCharStateParams().PushBox)
                    {
                        if (ExitPushBoxContinueTime <= 0)
                        {
                            ExitPushBoxContinueTime = 0.5f;
                            ExitPushBoxVelocity = GetComponent<Rigidbody>().velocity * 2;
                        }
                    }
                    else
                    {
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                    }
                }
                // Cleared on every frame the key is not held, so pushing and pulling last only
                // while the key stays down.
                playerChar.GetCharStateParams().MoveBoxPrepare = 0;

                playerChar.GetCharStateParams().PullBox = false;
                playerChar.GetCharStateParams().PushBox = false;

                playerChar.GetCharStateParams().SetMoving(MoveType.None);
            }
        }
        else
        {
            // Reached when the player has no nearby box or m_FloatPara is above 0.
            CloseTips();

            //第一次重置
            if (!clearVelocity)
            {
                clearVelocity = true;

                playerChar.GetCharStateParams().SetMoving(MoveType.None);
                if (playerChar.GetCharStateParams().PushBox)
                {
                    ExitPushBoxContinueTime = 0.5f;
                    ExitPushBoxVelocity = GetComponent<Rigidbody>().velocity * 2;
                }
                else
                {
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
            }
            // These flags are cleared every frame in this branch, not only on the first reset.
            playerChar.GetCharStateParams().MoveBoxPrepare = 0;

            playerChar.GetCharStateParams().PullBox = false;
            playerChar.GetCharStateParams().PushBox = false;
        }

        // BoxMove may start the move sound and CancelBoxMove then stops it in the same frame once
        // velocity is zero or the push or pull ends.
        BoxMove(playerChar);
        CancelBoxMove(playerChar);
    }

    /// <summary>
    /// 物理帧执行
    /// </summary>
    void FixedUpdate()
    {
        //游戏暂停判断
        if (LGame.IsStop)
            return;

        // While FixWaitTime is positive the whole step is skipped, including the ground probe, the
        // status save and the coast countdown.
        if (SharedBattleCtr.FixWaitTime > 0)
        {
            return;
        }

        //角色获取
        if (LPlayerStatus.GetCurrentPlayer() == null) return;
        if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>() == null) return;

        // Keeps the previous step's state so a floating-to-grounded change can trigger the landing
        // sound.
        bool needUpdateFloatingState = IsFloating;

        //检测地面
        Ray ray = new Ray();
        ray.direction = Vector3.down;
        // Starts 0.1 above the pivot and reaches 1.1 times the scaled collider height; with size.y
        // 1 and scale 2 the ray is 2.2 long. Mask 1 limits hits to layer 0.
        ray.origin = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.1f, gameObject.transform.position.z);
        var size = (GetComponent<BoxCollider>().size).y * gameObject.transform.localScale.y;
        RaycastHit hitInfo;


        bool col = Physics.Raycast(ray, out hitInfo, size * 1.1f, 1);
        if (col)
        {
            Debug.DrawLine(ray.origin,ray.GetPoint(size * 1.1f),Color.green);
            IsFloating = false;
            var playerChar = LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>();
            // On ground, X stays free only while the player pulls or pushes, so an idle box cannot
            // slide. In the air X is always freed.
            if (playerChar.GetCharStateParams().PullBox || playerChar.GetCharStateParams().PushBox)
            {
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
            }
            else
            {
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;
            }
        }
        else
        {
            Debug.DrawLine(ray.origin, ray.GetPoint(size * 0.8f), Color.red);
            IsFloating = true;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
        }


        // A new status record with the name and current position is handed to ChangeObjectStatus
        // on every physics step.
        if (SaveStatus)
        {
            //存储平台数据
            IMStageMoveBox model = new IMStageMoveBox();
            model.Name = gameObject.name;
            model.PositionX = gameObject.transform.position.x;
            model.PositionY = gameObject.transform.position.y;
            model.PositionZ = gameObject.transform.position.z;
            LMapStatus.ChangeObjectStatus(model, SaveStatus, string.Empty);
        }


        // fixTime holds the value before the decrement, so the step that crosses zero clears
        // velocity once. At 0.5 s with 0.02 s steps, about 24 steps apply the coast velocity and
        // the next one zeroes it.
        float fixTime = ExitPushBoxContinueTime;
        ExitPushBoxContinueTime -= Time.deltaTime;
        if (ExitPushBoxContinueTime > 0)
        {
            GetComponent<Rigidbody>().velocity = ExitPushBoxVelocity;
        }
        if (fixTime > 0 && ExitPushBoxContinueTime <= 0)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        var currentPlayerObj = LPlayerStatus.GetCurrentPlayer();
        // Float and landing sounds are skipped while the player has any nearby box, leaving
        // IsFloatingBegin unchanged.
        if (currentPlayerObj != null && currentPlayerObj.GetComponent<CharCtr>().NearMoveBox != null)
        {
            return;
        }

        if (IsFloating)
        {
            if (!IsFloatingBegin)
            {
                IsFloatingBegin = true;

                if (!string.IsNullOrEmpty(FloatSound))
                {
                    Sound.AddAudioSource(this.gameObject, FloatSound, "SoundClips/Scene/", true, false, true, 1f, false, 0f, -1f);
                }
            }
        }
        else if (needUpdateFloatingState && !IsFloating)
        {
            IsFloatingBegin = false;
            if (!string.IsNullOrEmpty(LandingSound))
            {
                Sound.AddAudioSource(this.gameObject, LandingSound, "SoundClips/Scene/", true, false, false, 1f, false, 0f, -1f);
            }
        }
        else
        {
            // Grounded on both steps, so the flag is only reset and no sound plays.
            IsFloatingBegin = false;
        }

    }

    /// <summary>
    /// 检测碰撞人物
    /// </summary>
    public bool CheckCollisionChar()
    {
        // Acts only when horizontal speed is above 0.1 either way. For each active touching NPC
        // more than 0.1 away on the side the box moves toward, it zeroes X velocity and returns
        // true. Velocity.x 2 with an NPC 0.5 to the right stops the box.
        Rigidbody rig = this.GetComponent<Rigidbody>();

        if (rig.velocity.x > 0.1f || rig.velocity.x < -0.1f)
        {
            for (int i = 0; i < CollisionObjectList.Count; i++)
            {
                GameObject toObj = CollisionObjectList[i];
                if (toObj == null) continue;
                if (!toObj.activeInHierarchy) continue;
                var toObjx = toObj.transform.position.x - this.gameObject.transform.position.x;

                if ((toObjx > 0.1f && rig.velocity.x > 0.1f) || (toObjx < -0.1f && rig.velocity.x < -0.1f))
                {
                    //有与人碰撞的对象存在
                    rig.velocity = new Vector3(0, rig.velocity.y, rig.velocity.z);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 打开提示UI
    /// </summary>
    private void OpenTips()
    {
    }

    /// <summary>
    /// 关闭提示UI
    /// </summary>
    private void CloseTips()
    {
    }

    /// <summary>
    /// Starts the move sound once, and only when the player pulls or pushes, the box is moving and
    /// MoveSound is set.
    /// </summary>
    private void BoxMove(CharCtr playerChar)
    {
        if (playerChar.NearMoveBox == null) return;

        if (!playerChar.GetCharStateParams().PullBox && !playerChar.GetCharStateParams().PushBox)
        {
            return;
        }

        if (GetComponent<Rigidbody>().velocity == Vector3.zero)
        {
            return;
        }

        if (string.IsNullOrEmpty(MoveSound)) return;
        if (IsPlayMoveSound) return;

        IsPlayMoveSound = true;
        Sound.AddAudioSource(this.gameObject, MoveSound, "SoundClips/Scene/", true, false, true, 1f, false, 0f, -1f);
    }

    /// <summary>
    /// Stops the first AudioSource found on this object once the box is still, the player has no
    /// nearby box, or neither push nor pull is active.
    /// </summary>
    private void CancelBoxMove(CharCtr playerChar)
    {
        //如果基本没移动了 停止声音播放
        if (GetComponent<Rigidbody>().velocity == Vector3.zero || playerChar.NearMoveBox == null ||
            (!playerChar.GetCharStateParams().PullBox && !playerChar.GetCharStateParams().PushBox))
        {
            if (IsPlayMoveSound)
            {
                IsPlayMoveSound = false;
                if (GetComponent<AudioSource>() != null)
                {
                    GetComponent<AudioSource>().Stop();
                }
            }
        }
    }

    /// <summary>
    /// 设置父节点
    /// </summary>
    public void SetParent(string parentName)
    {
        // GameObject.Find matches by name among active objects; the ParentName written to the
        // saved status is what Start uses to reattach the box after a reload.
        var obj = GameObject.Find(parentName);
        if (obj == null)
        {
            Debug.Log("未找到MoveBox:" + gameObject.name + "的父节点" + parentName);
            return;
        }



        this.gameObject.transform.parent = obj.transform;

        IMStageMoveBox boxStatus = LMapStatus.FindObjectStatus<IMStageMoveBox>(gameObject.name, string.Empty);
        boxStatus.ParentName = obj.name;

        // This component is disabled before the player state is reset.
        enabled = false;


        //重置角色上的状态
        var player = LPlayerStatus.GetCurrentPlayer();
        var playerChar = player.GetComponent<CharCtr>();


        playerChar.NearMoveBox = null;
        playerChar.GetCharStateParams().MoveBoxPrepare = 0;
        playerChar.GetCharStateParams().PullBox = false;
        playerChar.GetCharStateParams().PushBox = false;

        playerChar.GetCharStateParams().SetMoving(MoveType.None);
        // Called directly because the disabled component gets no more Update calls; NearMoveBox is
        // null by now, so the stop branch always runs.
        CancelBoxMove(playerChar);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only objects on the Character layer tagged NPC are tracked, and only once each.
        if (collision.gameObject.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character && collision.gameObject.tag.CompareTo("NPC") == 0
            && !CollisionObjectList.Contains(collision.gameObject))
        {
            CollisionObjectList.Add(collision.gameObject);
            Debug.Log("OnCollisionEnter gameObject");
        }
    }
    void OnCollisionExit(Collision collision)
    {
        // Any object leaving contact is removed only if it was tracked.
        if (CollisionObjectList.Contains(collision.gameObject))
        {
            CollisionObjectList.Remove(collision.gameObject);
            Debug.Log("OnCollisionExit gameObject");
        }
    }
}
