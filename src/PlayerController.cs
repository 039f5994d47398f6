/*
 * Reads player input each frame for one character and turns it into movement, jumping, box
 * pushing, climbing, dodges and skill casts on the CharCtr and CharSkillCtr components on the same
 * object. Key presses are also gathered into playerSample by UpdateKey, DealDownJump and
 * SetCurrentKeyCode. Once FrameNumber frames pass without a new key, AddList copies them into
 * nowSample and Addskill turns that sequence into one command for CharSkillCtr. Update relies on
 * the component references Start caches, and it returns early while the game is stopped or paused
 * and in some disabled states. The class also recolours the clothes, creates and places a
 * companion object, and starts a mirror-wall guide.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Sits on the same GameObject as CharCtr, CharInstanceModel, CharSkillCtr and Animator, and
/// fetches them with GetComponent without null checks, so every one of them must be present.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set on the frame AddList flushes a sequence, and cleared once Addskill has used it; it stays
    /// set while JumpOneSkill is true, so the command is delayed rather than dropped.
    /// </summary>
    private bool useadd = false;
    /// <summary>
    /// Counts frames since the last recorded key: each key resets it to 0 and Update adds one per
    /// frame, wrapping to 0 once it goes past FrameNumber.
    /// </summary>
    private int FrameTime = 0;
    /// <summary>
    /// The key most recently recorded; with lastcurrentkeyCode it lets held keys such as Down
    /// restart the sequence instead of filling it with repeats.
    /// </summary>
    private int currentkeyCode = 0;
    /// <summary>
    /// Set to 999 by Addskill after each command, so the next key never counts as a repeat of the
    /// last one.
    /// </summary>
    private int lastcurrentkeyCode = 0;
    private bool keyone = false;
    /// <summary>
    /// Frames of silence after a key before the gathered sequence is flushed; with the default 1 a
    /// single key is flushed on the same frame it is pressed.
    /// </summary>
    public int FrameNumber = 1;
    /// <summary>
    /// Live buffer of recorded key codes, appended by UpdateKey, DealDownJump and SetCurrentKeyCode
    /// and emptied only by Addskill or a repeated held key.
    /// </summary>
    public List<int> playerSample;
    /// <summary>
    /// Snapshot of playerSample made by AddList; this is what Addskill matches and what GetSample
    /// returns.
    /// </summary>
    public List<int> nowSample;
    /// <summary>
    /// True while playerSample holds keys that have not yet been copied into nowSample.
    /// </summary>
    private bool success = false;
    public List<int> text;
    private RaycastHit hit;
    private bool boxIsForwrd = true;
    Animator animator;
    private Vector3 boxRayDic = new Vector3(1, 0, 0);
    private bool changForwad = true;


    /// <summary>
    /// Starts as a fresh instance but is taken from CharCtr on every frame that reaches the refresh
    /// in Update; the jump, box and movement logic read and write this cached object.
    /// </summary>
    CharStatesParams m_CharStatesParams = new CharStatesParams();
    private CharCtr TheCharCtr;
    private CharInstanceModel charModel;
    private CharSkillCtr TheSkillCtr;

    /// <summary>
    /// Last colour applied by GenieDressup; it starts at all-zero components, so a requested colour
    /// equal to that is skipped.
    /// </summary>
    private Color CurrentClothesColor = new Color();
    private int CurrentClothesColorIndex = 0;
    private int CurrentWeaponIndex = 0;
    List<Color> ClothesColorList = new List<Color>();
    List<string> WeaponList = new List<string>();

    public float m_SecondForce = 12000f;

    /// <summary>
    /// Companion object created or found by ActiveRobotBall and cached here so later calls reuse
    /// it.
    /// </summary>
    private GameObject robatBall;

    public string ForceMoveXTest = "ForceMoveX,2,-98,1,true";

    public string ForceMoveYTest = "ForceMoveY,2,-98,1,false";
    // Use this for initialization
    private float EnableFrame = 1f;
    /// <summary>
    /// Caches the sibling components used every frame, builds the clothes colour list from RGBA
    /// values, and records the names of direct child transforms whose names start with "weapon_".
    /// </summary>
    void Start()
    {
        TheCharCtr = this.gameObject.GetComponent<CharCtr>();
        charModel = this.gameObject.GetComponent<CharInstanceModel>();
        TheSkillCtr = this.gameObject.GetComponent<CharSkillCtr>();
        playerSample = new List<int>();
        nowSample = new List<int>();
        animator = this.gameObject.GetComponent<Animator>();

        ClothesColorList.Add(Utility.ConvertToColor(5f, 68f, 145f, 1f));
        ClothesColorList.Add(Utility.ConvertToColor(142f, 235f, 250f, 1f));
        ClothesColorList.Add(Utility.ConvertToColor(247f, 90f, 45f, 1f));
        ClothesColorList.Add(Utility.ConvertToColor(83f, 149f, 41f, 1f));

        // Iterating a Transform visits only its direct children, so weapon objects nested deeper
        // are not added to WeaponList.
        foreach (Transform bone in this.gameObject.transform)
        {
            GameObject weapon = bone.gameObject;
            if (weapon.name.StartsWith("weapon_"))
            {
                this.WeaponList.Add(weapon.name);
            }
        }
    }
    /// <summary>
    /// Filled lazily by CheckMirrorWallGuide with every object tagged MirrorWall; if none exist the
    /// scene is searched again on each call.
    /// </summary>
    List<GameObject> MirrorWallObjList = new List<GameObject>();

    /// <summary>
    /// Frame on which a drama or story was last active; Update uses it to wait 120 frames before
    /// snapping the character back onto z = 0.
    /// </summary>
    int LastStoryFrame;

    // Update is called once per frame
    void Update()
    {
        // Recorded before the stop check so story frames are counted even while the game is
        // stopped.
        if (LGame.InDrama || LGame.InStory)
        {
            LastStoryFrame = Time.frameCount;
        }
        if (LGame.IsStop)
        {
            return;
        }
        // Once more than two frames have passed since OnEnable this call is made on every frame
        // that gets past the stop check, including paused frames.
        if (Time.frameCount - EnableFrame > 2)
        {
            TheCharCtr.ChangeToSelfController(false);
        }
        if (LGame.IsPaused)
        {
            return;
        }

        // Only after 120 frames without story or drama is a non-zero z depth reset to 0, and the
        // gameplay camera's animated angles are cancelled at the same moment.
        if (Time.frameCount - LastStoryFrame > 2 * 60)
        {
            Vector3 Pos = transform.position;
            if (Pos.z != 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>().CancelAnimatorAngles();
            }
        }

        // UpdateKey must run before FrameTime is advanced, because a key pressed this frame resets
        // FrameTime to 0 and so delays the flush below.
        UpdateKey();
        FrameTime++;
        // Example with FrameNumber 3: a key sets FrameTime to 0, it becomes 1 here, then 2 and 3
        // on the next frames, and at 3 the sequence is flushed; any new key in between sends it
        // back to 0.
        if (FrameTime > FrameNumber)
        {
            FrameTime = 0;
        }
        if (success == true && FrameTime == FrameNumber)
        {
            AddList();
            useadd = true;
        }
        // While JumpOneSkill is set, the pending command, the disable or fear early return and the
        // state refresh are all skipped for this frame.
        if (!m_CharStatesParams.JumpOneSkill)
        {
            if (useadd == true)
            {
                Addskill();
                useadd = false;
            }
            if (TheCharCtr.GetCharStateParams().m_IsDisable || TheCharCtr.GetCharStateParams().m_bLastFreamFear)
            {
                return;
            }
            // Refreshed only after the early return, so on disabled frames the state used below is
            // the one from the last active frame.
            m_CharStatesParams = gameObject.GetComponent<CharCtr>().GetCharStateParams();
        }

        AnimatorStateInfo StateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Holding Down sits the character and stops it; letting go restores the role's own standby
        // type only if it was sitting.
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Press))
        {
            TheCharCtr.SetStandbyState((int) StandbyStateType.Sit);
            m_CharStatesParams.SetMoving(MoveType.None);
        }
        else if (m_CharStatesParams.StandbyState == ((int) StandbyStateType.Sit))
        {
            TheCharCtr.SetStandbyState((int) TheCharCtr.roleEntity.StandByType);
        }
        // A jump press is ignored while Down is held, because Down plus Jump is the drop-through
        // handled by DealDownJump.
        if (InputManager.HaveInput(InputCode.Jump, KeyPressType.Down) && !InputManager.HaveInput(InputCode.Down, KeyPressType.Press) && !m_CharStatesParams.m_IsDisable &&
            !m_CharStatesParams.m_IsWalk && !StateInfo.IsName("Getup") && !StateInfo.IsName("Knockdown") && !StateInfo.IsName("Ukemi") && !m_CharStatesParams.m_bLastFreamBound)
        {
            // Air jumps allowed beyond the first: 1 when CanTwiceJump is true, otherwise 0.
            TheCharCtr.m_ExtraJumpingLimit = (charModel.RoleStatus.CanTwiceJump != true ? 0 : 1);
            // Chained jump: adds one to the count but caps it at 2, ends a floating skill, and
            // restarts the Jump3 animation from its first frame.
            if (m_CharStatesParams.m_IsContinueJump && m_CharStatesParams.m_JumpTimes > 0)
            {
                m_CharStatesParams.m_JumpTimes++;
                m_CharStatesParams.m_JumpTimes = Mathf.Min(2, m_CharStatesParams.m_JumpTimes);
                m_CharStatesParams.m_IsContinueJump = false;
                if (m_CharStatesParams.m_InSkill && m_CharStatesParams.m_FloatPara != 0)
                {
                    TheSkillCtr.OnSkillEnds(null);
                    m_CharStatesParams.JumpOneSkillChr = false;
                }
                gameObject.GetComponent<Animator>().Play("Jump3", 0, 0);
            }
            else if (m_CharStatesParams.m_JumpTimes == 0 && !m_CharStatesParams.m_InJumpping && m_CharStatesParams.m_FloatPara == 0 && !StateInfo.IsName("Jump1") &&
                     !StateInfo.IsName("Jump2") && !StateInfo.IsName("Jump3") && !m_CharStatesParams.m_InSkill)
            {
                m_CharStatesParams.m_InJumpping = true;
                m_CharStatesParams.m_JumpTimes++;
                m_CharStatesParams.m_LastIgloreLandingTime = TheCharCtr.m_IgloreLandingTime;
            }
            else if (m_CharStatesParams.m_JumpTimes == 0 && !m_CharStatesParams.m_InJumpping && m_CharStatesParams.m_FloatPara != 0 &&
                     TheCharCtr.m_ExtraJumpingLimit == 1)
            {
                m_CharStatesParams.m_JumpTimes = 2;
                m_CharStatesParams.m_InJumpping = true;

                if (m_CharStatesParams.m_InSkill && m_CharStatesParams.m_FloatPara != 0)
                {
                    TheSkillCtr.OnSkillEnds(null);
                    m_CharStatesParams.JumpOneSkillChr = false;
                }
            }
            else if (m_CharStatesParams.m_LastWallJumpDelay <= 0 && m_CharStatesParams.m_InJumpping &&
                     m_CharStatesParams.m_JumpTimes <= TheCharCtr.m_ExtraJumpingLimit && m_CharStatesParams.m_FloatPara > 0)
            {
                m_CharStatesParams.m_JumpTimes++;
                if (m_CharStatesParams.m_InSkill)
                {
                    TheSkillCtr.OnSkillEnds(null);
                    m_CharStatesParams.JumpOneSkillChr = false;
                    gameObject.GetComponent<Animator>().Play("Jump3", 0);
                }
            }
            else if (m_CharStatesParams.m_LastWallJumpDelay > 0 && m_CharStatesParams.m_InJumpping && !m_CharStatesParams.m_InSkill &&
                     m_CharStatesParams.IsCharForword == m_CharStatesParams.m_LastClimbCharForword)
            {
                if (m_CharStatesParams.m_InSkill)
                {
                    TheSkillCtr.OnSkillEnds(null);
                }

                TheCharCtr.SetJumpFromWallState(1);
                TheCharCtr.SetCharForword(!m_CharStatesParams.IsCharForword);
                m_CharStatesParams.m_JumpTimes = 1;
                m_CharStatesParams.m_LastWallJumpDelay = 0;
                m_CharStatesParams.m_LandingTriggerState = false;

                // Locks turning for 0.5 (the movement code below needs m_MirrorJumpLastTime to be
                // 0 or less), and the same value becomes the bound float time.
                TheCharCtr.m_MirrorJumpLastTime = 0.5f;
                m_CharStatesParams.m_BoundFloatLastTime = TheCharCtr.m_MirrorJumpLastTime;

                gameObject.GetComponent<Animator>().SetInteger("JumpFromWall", m_CharStatesParams.m_JumpFromWall);
                gameObject.GetComponent<Animator>().Play("JumpFromWall", 0);
                TheCharCtr.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            }

            //测试，检查小镜引导，朝镜墙跳跃
            CheckMirrorWallGuide();
        }
        // While a box is grabbed, pressing toward the facing side pushes and pressing away pulls,
        // but a pull is refused when BackHaveCliff is set.
        if (TheCharCtr.GetCharStateParams().MoveBoxPrepare == 1)
        {
            if (InputManager.HaveInput(InputCode.Right, KeyPressType.Press))
            {
                m_CharStatesParams.SetMoving(MoveType.Run);
                if (m_CharStatesParams.IsCharForword)
                {
                    m_CharStatesParams.PushBox = true;
                    m_CharStatesParams.PullBox = false;
                }
                else if (!TheCharCtr.BackHaveCliff)
                {
                    m_CharStatesParams.PushBox = false;
                    m_CharStatesParams.PullBox = true;
                }
                else
                {
                    m_CharStatesParams.PushBox = false;
                    m_CharStatesParams.PullBox = false;
                }
            }
            else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Press))
            {
                m_CharStatesParams.SetMoving(MoveType.Run);
                if (m_CharStatesParams.IsCharForword)
                {
                    if (!TheCharCtr.BackHaveCliff)
                    {
                        m_CharStatesParams.PushBox = false;
                        m_CharStatesParams.PullBox = true;
                    }
                    else
                    {
                        m_CharStatesParams.PushBox = false;
                        m_CharStatesParams.PullBox = false;
                    }
                }
                else
                {
                    m_CharStatesParams.PushBox = true;
                    m_CharStatesParams.PullBox = false;
                }
            }
            else
            {
                m_CharStatesParams.SetMoving(MoveType.None);
            }
        }

        bool holdedge = false;
        bool moveHandled = false;

        // Holding or finishing an edge blocks both left and right movement this frame.
        AnimatorStateInfo clinbEndInfo = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        holdedge = clinbEndInfo.IsName("ClimbEnd") || m_CharStatesParams.m_ClimbEnd == 1;

        // Right is checked first and sets moveHandled, so when both arrows are held Right wins and
        // Left is skipped.
        if (InputManager.HaveInput(InputCode.Right, KeyPressType.Press) && !holdedge)
        {
            // Inside a skill, turning is allowed only while GetCanCanChangeForwordInSkillTime is
            // above 0.
            if ((TheCharCtr.GetCharStateParams().m_InSkill && TheCharCtr.GetCanCanChangeForwordInSkillTime() > 0) || !TheCharCtr.GetCharStateParams().m_InSkill)
            {
                if (!m_CharStatesParams.m_IsDisable && m_CharStatesParams.MoveBoxPrepare != 1 && m_CharStatesParams.m_ForbidChangeForwardTime <= 0 &&
                    TheCharCtr.m_MirrorJumpLastTime <= 0 && !clinbEndInfo.IsName("Knockdown") && !clinbEndInfo.IsName("ClimbEnd") &&
                    !clinbEndInfo.IsName("HoldEdge") && !TheCharCtr.GetCharStateParams().m_IsHoldingEdge)
                {
                    if (!TheCharCtr.m_IsForbidChangeForward)
                    {
                        if (changForwad && !TheCharCtr.GetCharStateParams().m_IsHoldingEdge)
                        {
                            TheCharCtr.SetCharForword(true);
                        }
                        else if (changForwad && TheCharCtr.GetCharStateParams().m_IsHoldingEdge)
                        {
                            if (!m_CharStatesParams.IsCharForword)
                            {
                                m_CharStatesParams.m_IsHoldingEdge = false;
                                m_CharStatesParams.m_IgnoreHoldingEdgeTime = 0.5f;
                                GetComponentInChildren<LandingTriggerCtr>().enabled = true;
                            }
                            TheCharCtr.SetCharForword(true);
                        }
                    }

                    // Touching a wall or sitting keeps the character still; moveHandled is still
                    // set so the idle branch below does not run.
                    if (!m_CharStatesParams.m_IsTouchWall)
                    {
                        if (m_CharStatesParams.StandbyState == ((int) StandbyStateType.Sit))
                        {
                            m_CharStatesParams.SetMoving(MoveType.None);
                        }
                        else
                        {
                            m_CharStatesParams.SetMoving(MoveType.Run);
                        }
                    }
                    else
                    {
                        m_CharStatesParams.SetMoving(MoveType.None);
                    }
                    moveHandled = true;
                }
            }
        }

        if (!moveHandled && InputManager.HaveInput(InputCode.Left, KeyPressType.Press) && !holdedge)
        {
            if ((TheCharCtr.GetCharStateParams().m_InSkill && TheCharCtr.GetCanCanChangeForwordInSkillTime() > 0) || !TheCharCtr.GetCharStateParams().m_InSkill)
            {
                if (!m_CharStatesParams.m_IsDisable && m_CharStatesParams.MoveBoxPrepare != 1 && m_CharStatesParams.m_ForbidChangeForwardTime <= 0
                    && TheCharCtr.m_MirrorJumpLastTime <= 0 && !clinbEndInfo.IsName("Knockdown") && !clinbEndInfo.IsName("ClimbEnd") &&
                    !clinbEndInfo.IsName("HoldEdge") && !TheCharCtr.GetCharStateParams().m_IsHoldingEdge)
                {
                    if (!TheCharCtr.m_IsForbidChangeForward)
                    {
                        if (changForwad && !TheCharCtr.GetCharStateParams().m_IsHoldingEdge)
                        {
                            TheCharCtr.SetCharForword(false);
                        }
                        else if (changForwad && TheCharCtr.GetCharStateParams().m_IsHoldingEdge)
                        {
                            if (m_CharStatesParams.IsCharForword)
                            {
                                m_CharStatesParams.m_IsHoldingEdge = false;
                                m_CharStatesParams.m_IgnoreHoldingEdgeTime = 0.5f;
                                GetComponentInChildren<LandingTriggerCtr>().enabled = true;
                            }
                            TheCharCtr.SetCharForword(false);
                        }
                    }

                    if (!m_CharStatesParams.m_IsTouchWall)
                    {
                        if (m_CharStatesParams.StandbyState == ((int) StandbyStateType.Sit))
                        {
                            m_CharStatesParams.SetMoving(MoveType.None);
                        }
                        else
                        {
                            m_CharStatesParams.SetMoving(MoveType.Run);
                        }
                    }
                    else
                    {
                        m_CharStatesParams.SetMoving(MoveType.None);
                    }
                    moveHandled = true;
                }
            }
        }

        // With no arrow held the character stops, except when m_bLastFreamFear is set, which
        // leaves the current movement as it is.
        if (!moveHandled && !InputManager.HaveInput(InputCode.Right, KeyPressType.Press) && !InputManager.HaveInput(InputCode.Left, KeyPressType.Press) &&
            !m_CharStatesParams.m_bLastFreamFear)
        {
            m_CharStatesParams.SetMoving(MoveType.None);
        }

        // While climbing, Up and Down give a climb direction of +1 or -1 and no input gives 0; Up
        // wins when both are held.
        if (m_CharStatesParams.m_ClimbingPara > 0)
        {
            if (InputManager.HaveInput(InputCode.Up, KeyPressType.Press))
            {
                TheCharCtr.GetCharStateParams().m_ClimbMovingPara = 1;
            }
            else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Press))
            {
                TheCharCtr.GetCharStateParams().m_ClimbMovingPara = -1;
            }
            else
            {
                TheCharCtr.GetCharStateParams().m_ClimbMovingPara = 0;
            }
        }
        int keyCode = -1;
        bool isDodgeKey = false;
        bool IsCharForward = TheCharCtr.GetCharStateParams().IsCharForword;
        // Silence blocks the four skill keys; when several are pressed on one frame the last check
        // wins, so Skill4 takes priority.
        if (!charModel.IsHaveCurrentStatus(StatusFuncType.Silence))
        {
            if (InputManager.HaveInput(InputCode.Skill1, KeyPressType.Down))
            {
                keyCode = (int) MartialCommandEnum.CE_Skill1;
            }
            if (InputManager.HaveInput(InputCode.Skill2, KeyPressType.Down))
            {
                keyCode = (int) MartialCommandEnum.CE_Skill2;
            }
            if (InputManager.HaveInput(InputCode.Skill3, KeyPressType.Down))
            {
                keyCode = (int) MartialCommandEnum.CE_Skill3;
            }
            if (InputManager.HaveInput(InputCode.Skill4, KeyPressType.Down))
            {
                keyCode = (int) MartialCommandEnum.CE_Skill4;
            }
        }
        // Explicit left or right dodge replaces any skill key chosen above, and needs CanExcutorQE
        // and no edge holding, climbing or bound state.
        if (InputManager.HaveInput(InputCode.LeftDodge, KeyPressType.Down)
            && !m_CharStatesParams.m_IsHoldingEdge && m_CharStatesParams.m_ClimbingPara == 0 && charModel.RoleStatus.CanExcutorQE && !m_CharStatesParams.m_bLastFreamBound)
        {
            keyCode = (int)CheckType.Left;
            IsCharForward = true;
            isDodgeKey = true;
        }
        else if (InputManager.HaveInput(InputCode.RightDodge, KeyPressType.Down)
            && !m_CharStatesParams.m_IsHoldingEdge && m_CharStatesParams.m_ClimbingPara == 0 && charModel.RoleStatus.CanExcutorQE && !m_CharStatesParams.m_bLastFreamBound)
        {
            keyCode = (int)CheckType.Right;
            IsCharForward = false;
            isDodgeKey = true;
        }
        else if (InputManager.HaveInput(InputCode.Dodge, KeyPressType.Down))
        {
            if (InputManager.HaveInput(InputCode.Left, KeyPressType.Press) || !TheCharCtr.GetCharStateParams().IsCharForword)
            {
                IsCharForward = true;
            }
            else if (InputManager.HaveInput(InputCode.Right, KeyPressType.Press) || TheCharCtr.GetCharStateParams().IsCharForword)
            {
                IsCharForward = false;
            }

            if (IsCharForward)
            {
                keyCode = (int) CheckType.Left;
            }
            else
            {
                keyCode = (int) CheckType.Right;
            }
            isDodgeKey = true;
        }

        SpaceRange _castRange = SpaceRange.Ground;
        // In the air the dodge direction is reversed and the cast is looked up under the Air
        // range; without the UnlockAirQE status the dodge code is dropped.
        if (TheCharCtr.GetCharStateParams().m_InJumpping || TheCharCtr.GetCharStateParams().m_FloatPara > 0f)
        {
            _castRange = SpaceRange.Air;
            if (keyCode == (int)CheckType.Left || keyCode == (int)CheckType.Right)
            {
                IsCharForward = !IsCharForward;
                isDodgeKey = true;
                if (!charModel.IsHaveCurrentStatus(StatusFuncType.UnlockAirQE))
                {
                    keyCode = -1;
                }
            }
        }
        // Picks the first cast on the role whose command and range both match; when nothing
        // matches nothing is cast this frame.
        IMRoleSkillCast _skillCast = charModel.RoleStatus.SkillCastList.FirstOrDefault(c => c.CommandID == keyCode && c.CastRange == _castRange);
        if (_skillCast != null)
        {
            // Dodge casts also need the QE panel to allow use and pass a different strength and
            // dodge flag to SkillBreak than ordinary skill casts.
            if (isDodgeKey)
            {
                if (UIGlobCtr.Instance.QEInfoObj.IsCanUseQE())
                {
                    TheSkillCtr.SkillBreak(_skillCast.SkillID, IsCharForward, 10000.0f, true, isDodgeKey);
                }
            }
            else
            {
                TheSkillCtr.SkillBreak(_skillCast.SkillID, IsCharForward, 1f, true, false);
            }
        }

        // Checked on every frame both keys are held; on the frame Jump is first pressed, UpdateKey
        // has already called DealDownJump(false) before this call.
        if (InputManager.HaveInput(InputCode.Jump, KeyPressType.Press) &&
            InputManager.HaveInput(InputCode.Down, KeyPressType.Press) && !m_CharStatesParams.m_bLastFreamBound)
        {
            DealDownJump(true);
        }

    }

    /// <summary>
    /// Advances the map status once per physics step, unless the game is stopped.
    /// </summary>
    void FixedUpdate()
    {
        if (LGame.IsStop)
        {
            return;
        }
        LMapStatus.SignalMapGrid();
    }

    void TestKeyDown(CharInstanceModel charModel)
    {

    }

    /// <summary>
    /// Records this frame's keys into playerSample and resets FrameTime for each one, so the flush
    /// in Update waits for a quiet spell; several keys on one frame are appended in the order
    /// checked here.
    /// </summary>
    void UpdateKey()
    {
        bool isHaveUp = InputManager.HaveInput(InputCode.Up, KeyPressType.Press);
        bool isHaveA = InputManager.HaveInput(InputCode.Attack1, KeyPressType.Down);
        bool isHaveB = InputManager.HaveInput(InputCode.Attack2, KeyPressType.Down);
        // Up is read as held, not just pressed, and both branches append it, so it is added once
        // for every frame Up stays down.
        if (isHaveUp)
        {
            currentkeyCode = (int)EnumKeyType.EKT_Up;
            if (lastcurrentkeyCode != currentkeyCode)
            {
                playerSample.Add(currentkeyCode);
                FrameTime = 0;
                success = true;
                lastcurrentkeyCode = currentkeyCode;
            }
            else
            {
                playerSample.Add(currentkeyCode);
                FrameTime = 0;
                success = true;
                lastcurrentkeyCode = currentkeyCode;
            }
        }
        // Down is recorded only without Jump, so a drop-through press is not also counted as a
        // Down key.
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Press) && !InputManager.HaveInput(InputCode.Jump, KeyPressType.Press))
        {
            currentkeyCode = (int)EnumKeyType.EKT_Down;
            // A first Down is appended; a repeated held Down clears both lists and restarts with a
            // single Down, so holding it leaves one entry instead of one per frame.
            if (lastcurrentkeyCode != currentkeyCode)
            {
                playerSample.Add(currentkeyCode);
                FrameTime = 0;
                success = true;
                lastcurrentkeyCode = currentkeyCode;
            }
            else
            {
                playerSample.Clear();
                nowSample.Clear();
                playerSample.Add(currentkeyCode);
                FrameTime = 0;
                success = true;
                lastcurrentkeyCode = currentkeyCode;
            }
        }
        // Left, Right, the attacks and the skills are read on the press frame only, so each press
        // adds exactly one entry.
        if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            currentkeyCode = (int)EnumKeyType.EKT_Left;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            currentkeyCode = (int)EnumKeyType.EKT_Right;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        if (InputManager.HaveInput(InputCode.Attack1, KeyPressType.Down))
        {
            currentkeyCode = (int)EnumKeyType.EKT_A;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        if (isHaveB)
        {
            currentkeyCode = (int)EnumKeyType.EKT_B;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        if (InputManager.HaveInput(InputCode.Skill1, KeyPressType.Down))
        {
            currentkeyCode = (int)EnumKeyType.EKT_Skill1;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        if (InputManager.HaveInput(InputCode.Skill2, KeyPressType.Down))
        {
            currentkeyCode = (int)EnumKeyType.EKT_Skill2;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        if (InputManager.HaveInput(InputCode.Skill3, KeyPressType.Down))
        {
            currentkeyCode = (int)EnumKeyType.EKT_Skill3;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        if (InputManager.HaveInput(InputCode.Skill4, KeyPressType.Down))
        {
            currentkeyCode = (int)EnumKeyType.EKT_Skill4;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }
        // The combined attack press stores a command value in the same list as key values, so
        // Addskill passes it through as part of the sequence.
        if (InputManager.HaveInput(InputCode.JAndK, KeyPressType.Down))
        {
            currentkeyCode = (int)MartialCommandEnum.CE_Attack12;
            lastcurrentkeyCode = currentkeyCode;
            playerSample.Add(currentkeyCode);
            FrameTime = 0;
            success = true;
        }


        // Down held with a fresh Jump press goes through DealDownJump in record mode, which may
        // add an up-down command instead of dropping through.
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Press) && InputManager.HaveInput(InputCode.Jump, KeyPressType.Down))
        {
            DealDownJump(false);
        }
    }

    /// <summary>
    /// Flushes the gathered keys into nowSample and clears success so the same burst is not flushed
    /// twice; Update then has Addskill consume it.
    /// </summary>
    void AddList()
    {
        // playerSample is not cleared here; nowSample is rebuilt from it on each flush.
        nowSample.Clear();
        for (int i = 0; i < playerSample.Count; i++)
        {
            nowSample.Add(playerSample[i]);
        }
        success = false;
    }

    /// <summary>
    /// Lets other code add a key to the sequence exactly as a press would, including resetting the
    /// flush timer.
    /// </summary>
    public void SetCurrentKeyCode(int keyCode)
    {
        this.currentkeyCode = keyCode;
        this.lastcurrentkeyCode = currentkeyCode;
        this.playerSample.Add(currentkeyCode);
        FrameTime = 0;
        success = true;
    }

    /// <summary>
    /// Turns nowSample into one skill command: some exact 2- or 3-entry sequences become a single
    /// combination code, and any other non-empty sequence is sent unchanged.
    /// </summary>
    public void Addskill()
    {
        int[] sampleArray;
        text = new List<int>();
        int[] sampleSpecial = new int[0];
        bool isCombination = false;
        CharSkillCtr playerCtr = this.gameObject.GetComponent<CharSkillCtr>();

        sampleArray = nowSample.ToArray();
        // Example: nowSample [5, 3] matches the third two-entry case and sends [103]; [1, 2] sends
        // the combined attack command; a one-entry or four-entry sequence is sent as it is.
        if (sampleArray.Length == 3)
        {
            if (sampleArray[0] == 6 && sampleArray[1] == 1 && sampleArray[2] == 2)
            {
                isCombination = true;
                text.Add(110);
                sampleSpecial = text.ToArray();
            }
        }
        else if (sampleArray.Length == 2)
        {
            if (sampleArray[0] == 5 && sampleArray[1] == 1)
            {
                isCombination = true;
                text.Add(101);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 5 && sampleArray[1] == 2)
            {
                isCombination = true;
                text.Add(102);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 5 && sampleArray[1] == 3)
            {
                isCombination = true;
                text.Add(103);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 5 && sampleArray[1] == 4)
            {
                isCombination = true;
                text.Add(104);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 6 && sampleArray[1] == 1)
            {
                isCombination = true;
                text.Add(105);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 6 && sampleArray[1] == 2)
            {
                isCombination = true;
                text.Add(106);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 6 && sampleArray[1] == 3)
            {
                isCombination = true;
                text.Add(107);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 6 && sampleArray[1] == 4)
            {
                isCombination = true;
                text.Add(108);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == 1 && sampleArray[1] == 2)
            {
                isCombination = true;
                text.Add((int)MartialCommandEnum.CE_Attack12);
                sampleSpecial = text.ToArray();
            }
            else if (sampleArray[0] == (int)EnumKeyType.EKT_Down && sampleArray[1] == 27)
            {
                isCombination = true;
                text.Add(110);
                sampleSpecial = text.ToArray();
			}
        }
        // An empty sequence sends nothing and leaves the lists as they are; otherwise, after
        // sending, both lists and text are cleared and lastcurrentkeyCode is set to 999 so the
        // next key starts a fresh sequence.
        if (sampleArray.Length != 0 || sampleSpecial.Length != 0)
        {
            if (isCombination)
            {
                playerCtr.AddSkillCommand(sampleSpecial);
                lastcurrentkeyCode = 999;
                playerSample.Clear();
                nowSample.Clear();
                text.Clear();
                isCombination = false;
            }
            else
            {
                playerCtr.AddSkillCommand(sampleArray);
                lastcurrentkeyCode = 999;
                playerSample.Clear();
                nowSample.Clear();
                text.Clear();
            }
        }
    }

    /// <summary>
    /// Returns the list object itself, so changes made by the caller show up here and later flushes
    /// overwrite what the caller sees.
    /// </summary>
    public List<int> GetSample()
    {
        return nowSample;
    }

    /// <summary>
    /// Overwrites the remaining disable time rather than adding to it, so a shorter call can cut an
    /// existing disable short.
    /// </summary>
    public void AddControlDisable(float time)
    {
        this.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_DisableLastTime = time;
    }

    /// <summary>
    /// Applies the model's clothes colour to the glow of the second material on the child named
    /// Object012; it does nothing if the colour has not changed.
    /// </summary>
    public void GenieDressup(CharInstanceModel charModel)
    {
        if (Equals(CurrentClothesColor, charModel.ClothesColor))
        {
            return;
        }
        Transform clothesTransform = this.gameObject.transform.Find("Object012");
        if (clothesTransform == null)
        {
            Debug.Log("can not find 'Object012' in Player Children,GenieDressup Failured!");
            return;
        }

        GameObject clothes = clothesTransform.gameObject;
        if (clothes == null)
        {
            Debug.Log("can not find 'Object012' in Player Children,GenieDressup Failured!");
            return;
        }

        SkinnedMeshRenderer sr = clothes.GetComponent<SkinnedMeshRenderer>();
        // Needs at least two materials because index 1 is used; on any failure CurrentClothesColor
        // is left unchanged so the next call tries again.
        if (sr == null || sr.materials.Length <= 1)
        {
            Debug.Log("can not find SkinnedMeshRenderer materials in Player,GenieDressup Failured!");
            return;
        }

        Material m = sr.materials[1];

        // The cached colour is updated only once the material has been found, just before it is
        // set.
        Color color = this.CurrentClothesColor = charModel.ClothesColor;
        m.SetColor("_GlowColor", color);
    }

    public GameObject GetRobotBall()
    {
        return robatBall;
    }


    /// <summary>
    /// Shows or hides the companion object, creating it on first use, and then places it either at
    /// the given ball's position or beside the player.
    /// </summary>
    public void ActiveRobotBall(bool isActive, GameObject ball = null)
    {
        if (isActive)
        {
            if (robatBall == null)
            {
                // An existing object with this name is reused before loading the prefab, so only
                // one copy is made even if the cached reference was lost.
                GameObject exist = GameObject.Find("Lachesis_1009");
                if (exist != null)
                {
                    robatBall = exist;
                }
                else
                {
                    // A new instance gets a gravity-free Rigidbody and a RobotCtr, and is given
                    // the same name so the lookup above finds it later.
                    GameObject robotPrefab = RENNETIXResource.Load<GameObject>("Prefabs/Other/Lachesis_1009");
                    robatBall = GameObject.Instantiate(robotPrefab);
                    robatBall.transform.localScale = Vector3.one;
                    if (robatBall.GetComponent<Rigidbody>() == null)
                    {
                        robatBall.AddComponent<Rigidbody>();
                    }
                    robatBall.GetComponent<Rigidbody>().useGravity = false;
                    if (robatBall.GetComponent<RobotCtr>() == null)
                    {
                        robatBall.AddComponent<RobotCtr>();
                    }
                    robatBall.name = "Lachesis_1009";
                }
                robatBall.SetActive(true);
                // Kept alive across scene loads, so it persists with the cached reference.
                GameObject.DontDestroyOnLoad(robatBall);
            }
            else
            {
                if (!robatBall.activeInHierarchy)
                {
                    robatBall.SetActive(true);
                }

            }
        }
        else
        {
            if (robatBall != null)
            {
                robatBall.SetActive(false);
            }
        }

        // Positioning also runs when hiding, as long as the object exists.
        if (robatBall != null)
        {
            if (ball != null)
            {
                robatBall.transform.position = ball.transform.position;
            }
            else
            {
                Vector3 playerPosition = this.gameObject.transform.position;
                // Keeps the object on the side it was already on: with the player at x 10 and the
                // object at x 5 it moves to x 8, one unit above the player.
                if (playerPosition.x > robatBall.transform.position.x)
                {
                    robatBall.transform.position = new Vector3(this.gameObject.transform.position.x - 2.0f, this.gameObject.transform.position.y + 1.0f, this.gameObject.transform.position.z);
                }
                else
                {
                    robatBall.transform.position = new Vector3(this.gameObject.transform.position.x + 2.0f, this.gameObject.transform.position.y + 1.0f, this.gameObject.transform.position.z);
                }
            }

        }
    }

    /// <summary>
    /// Casts 50 units down from one unit above the player, first against the platform layer and
    /// then against basic scenery; IsDownJump true tries to drop through, false may record an
    /// up-down command.
    /// </summary>
    public void DealDownJump(bool IsDownJump)
    {
        RaycastHit platformRaycastHit;
        RaycastHit sceneryRaycastHit;
        Vector3 rayDic = new Vector3(0, -1, 0);
        float hitLen = 50;
        bool posHit = Physics.Raycast(gameObject.transform.position + new Vector3(0, 1, 0), rayDic, out platformRaycastHit, hitLen, 1 << (int)LayerEnum.PlatForm_BackgroundSolid);
        Vector3 posdownway = new Vector3(0, -1, 0) * hitLen + gameObject.transform.position;
        Debug.DrawLine(gameObject.transform.position, posdownway);

        if (posHit)
        {
            bool sceneryHit = Physics.Raycast(gameObject.transform.position + new Vector3(0, 1, 0), rayDic, out sceneryRaycastHit, hitLen, 1 << (int)LayerEnum.BasicScenery);
            if (IsDownJump)
            {
                // Drops through only when the platform hit is a child of the scenery hit, the
                // character is not in a skill and the scenery has no MovePlatform; it then ignores
                // collision with that scenery, ignores landing for 0.2 and turns gravity on.
                if (sceneryHit && platformRaycastHit.collider.gameObject.transform.parent == sceneryRaycastHit.collider.gameObject.transform &&
                    !m_CharStatesParams.m_InSkill && sceneryRaycastHit.collider.gameObject.GetComponent<MovePlatform>() == null)
                {
                    Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), sceneryRaycastHit.collider, true);
                    m_CharStatesParams.m_LastIgloreLandingTime = 0.2f;
                    GetComponent<CharCtr>().SetUseGravity(true);
                }
            }
            else
            {
                // In record mode the up-down command is added only when the platform below is not
                // under that scenery collider, and not during a skill.
                if ((!sceneryHit || platformRaycastHit.collider.gameObject.transform.parent != sceneryRaycastHit.collider.gameObject.transform) && !m_CharStatesParams.m_InSkill)
                {
                    currentkeyCode = (int)MartialCommandEnum.CE_UpDown;
                    // Same restart rule as Down in UpdateKey: a repeated up-down clears both lists
                    // and starts again with one entry.
                    if (lastcurrentkeyCode != currentkeyCode)
                    {
                        playerSample.Add(currentkeyCode);
                        FrameTime = 0;
                        success = true;
                        lastcurrentkeyCode = currentkeyCode;
                    }
                    else
                    {
                        playerSample.Clear();
                        nowSample.Clear();
                        lastcurrentkeyCode = currentkeyCode;
                        playerSample.Add(currentkeyCode);
                        FrameTime = 0;
                        success = true;
                    }
                }
            }
        }
        else
        {
            // With no platform below, a drop-through does nothing, but record mode still adds the
            // up-down command.
            if (!IsDownJump)
            {
                currentkeyCode = (int)MartialCommandEnum.CE_UpDown;
                if (lastcurrentkeyCode != currentkeyCode)
                {
                    playerSample.Add(currentkeyCode);
                    FrameTime = 0;
                    success = true;
                    lastcurrentkeyCode = currentkeyCode;
                }
                else
                {
                    playerSample.Clear();
                    nowSample.Clear();
                    lastcurrentkeyCode = currentkeyCode;
                    playerSample.Add(currentkeyCode);
                    FrameTime = 0;
                    success = true;
                }
            }
        }

    }


    /// <summary>
    /// Returns at once when LGuide.IsGuide reports this guide; otherwise offers it at each cached
    /// mirror wall and stops at the first one where MeetGuide returns true.
    /// </summary>
    public void CheckMirrorWallGuide()
    {
        if (LGuide.IsGuide("FirstMeetMirrorWall"))
        {
            return;
        }
        if (MirrorWallObjList.Count == 0)
        {
            GameObject[] mirrorWallList = GameObject.FindGameObjectsWithTag("MirrorWall");
            for (int i = 0; i < mirrorWallList.Length; i++)
            {
                this.MirrorWallObjList.Add(mirrorWallList[i]);
            }
        }

        for (int j = 0; j < MirrorWallObjList.Count; j++)
        {
            GameObject mirrorWall = MirrorWallObjList[j];
            bool isFeteGuide = LGuide.MeetGuide(mirrorWall, "FirstMeetMirrorWall", LOtherLanguageInfo.GetValue("FirstMeetMirrorWall"));
            if (isFeteGuide)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Stores the enable frame so that Update calls ChangeToSelfController(false) from the third
    /// frame after enabling onward.
    /// </summary>
    public void OnEnable()
    {
        EnableFrame = Time.frameCount;
    }
}
