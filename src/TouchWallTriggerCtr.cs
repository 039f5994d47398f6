/*
 * Runs on a trigger collider that is a child of a character. It keeps the parent's CharCtr updated
 * about the walls, ladders, push boxes and other characters the trigger touches. The trigger
 * callbacks set or clear the touch flag, wall type and push-box reference, and Update clears them
 * when the callbacks stop refreshing their frame stamps. Every touch change goes through
 * SetTouchWall, which also swaps the capsule's physics material. All handlers return early while
 * LGame.IsStop is set or the parent has no CharCtr.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class TouchWallTriggerCtr : MonoBehaviour {
    /// <summary>
    /// Set when a layer-15 collider is met during a jump. While set it stops the climb direction
    /// from being recorded again. Update passes it to CharCtr each frame until leaving a layer 0,
    /// 13 or 15 collider clears it.
    /// </summary>
    private bool m_WallJumpTriggerState = false;

    /// <summary>
    /// Frame of the last SetTouchWall(true) call, stored as a float and compared against
    /// Time.frameCount.
    /// </summary>
    private float m_LastColliderFrameCount;
    private int LastMoveBoxEnterFrame;
    private float LastTouchCharFrame = 0f;
	// Use this for initialization
	void Start () {
        GameObject Char = gameObject.transform.parent.gameObject;
	}
	
	// Update is called once per frame
    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }
        CharCtr charCtr = gameObject.transform.parent.gameObject.GetComponent<CharCtr>();
        if (charCtr == null)
        {
            return;
        }
        // Pushed every frame so CharCtr sees the state left by the latest trigger callbacks.
        charCtr.SetCWallJumpTriggerState(m_WallJumpTriggerState);
        // Fallback release: if the flag is still set but no touch has been recorded for more than
        // 30 frames, it is cleared.
        if (Time.frameCount - m_LastColliderFrameCount > 30
            && charCtr.GetCharStateParams().m_IsTouchWall)
        {
            SetTouchWall(charCtr, false);
        }
        // OnTriggerStay refreshes LastMoveBoxEnterFrame while a box stays in contact. After more
        // than 10 frames without a refresh, the box is dropped and the move type is reset to None.
        if (Time.frameCount - LastMoveBoxEnterFrame > 10 && charCtr.NearMoveBox != null)
        {
            charCtr.NearMoveBox = null;
            charCtr.GetCharStateParams().SetMoving(Assets.Scripts.Model.MoveType.None);
        }
        // A touch lasts only while OnTriggerStay keeps refreshing LastTouchCharFrame. If it was
        // last refreshed at frame 100, Update at frame 103 sees 3 > 2 and clears both the touch
        // and the move cancel.
        if (Time.frameCount - LastTouchCharFrame > 2)
        {
            SetTouchWall(charCtr, false);
            charCtr.m_IsTouchWallCancelMove = false;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (LGame.IsStop)
        {
            return;
        }
        CharCtr charCtr = gameObject.transform.parent.gameObject.GetComponent<CharCtr>();
        if (charCtr == null)
        {
            return;
        }

        // Entering a layer-22 collider releases any wall touch at once.
        if (collider.gameObject.layer == 22)
        {
            SetTouchWall(charCtr, false);
            charCtr.m_IsTouchWallCancelMove = false;
        }
        // Only the current player gets the ladder surface type and the wall-jump sound on entry.
        // Other tags leave CurrentMirrorWallType unchanged.
        if (collider.gameObject.layer == 15 && charCtr.name == LPlayerStatus.CurrentPlayer)
        {
            if (collider.gameObject.tag == "RockLadder")
                charCtr.CurrentMirrorWallType = "Rock";
            else if (collider.gameObject.tag == "MetalLadder")
                charCtr.CurrentMirrorWallType = "Metal";
            else if (collider.gameObject.tag == "WoodLadder")
                charCtr.CurrentMirrorWallType = "Wood";
            Sound.PlaySoundEffect("@JumpFromWall", charCtr.gameObject);
        }

    }

    void OnTriggerStay(Collider collider)
    {
        if (LGame.IsStop)
        {
            return;
        }
        CharCtr charCtr = gameObject.transform.parent.gameObject.GetComponent<CharCtr>();
        if (charCtr == null)
        {
            return;
        }

        if (collider.gameObject.GetComponent<MoveBoxObj>() != null)
        {
            LastMoveBoxEnterFrame = Time.frameCount;
            // Assigned only when the box differs, so an unchanged box is not written again each
            // step.
            if (charCtr.NearMoveBox != collider.gameObject)
            {
                charCtr.NearMoveBox = collider.gameObject;
            }
        }

        if (collider.gameObject.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
        {
            if (collider.gameObject.tag.CompareTo("Player") == 0 || collider.gameObject.tag.CompareTo("NPC") == 0)
            {
                CharCtr charCollider = null;
                Transform parent = null;
                if (collider.gameObject.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
                {
                    charCollider = collider.gameObject.GetComponent<CharCtr>();
                    parent = gameObject.transform.parent;
                }
                else
                {
                    charCollider = collider.gameObject.GetComponent<CharPartCtr>().CharObj.GetComponent<CharCtr>();
                    parent = charCollider.gameObject.transform;
                }
                if (charCtr == null || charCollider == null)
                {
                    return;
                }
                // If either character lists the other's GUID to ignore, there is no touch and no
                // AI notification.
                if (charCtr.IgnoreCharColliderList.ContainsKey(charCollider.m_CharGUID)
                    || charCollider.IgnoreCharColliderList.ContainsKey(charCtr.m_CharGUID))
                {
                    return;
                }

                // When both this character and the touched one have an AI controller, this
                // character's NPC logic is told to think about its fight again.
                if (parent.GetComponent<AIContorller>() != null
                    && collider.gameObject.GetComponent<AIContorller>() != null)
                {
                    parent.GetComponent<AIContorller>().imNPC.SetFightForceToThink();
                }

                if (charCtr != null && charCollider != null
                    && charCtr.IgnoreCharColliderList.ContainsKey(charCollider.m_CharGUID) == false
                    && charCollider.IgnoreCharColliderList.ContainsKey(charCtr.m_CharGUID) == false)
                {
                    // Touching another character counts as touching a wall. If the character is
                    // moving horizontally, its move is also flagged for cancellation.
                    SetTouchWall(charCtr, true);
                    LastTouchCharFrame = Time.frameCount;
                    if (charCtr.GetCharStateParams().MoveState.HaveMoveXState())
                    {
                        charCtr.m_IsTouchWallCancelMove = true;
                    }
                }
                else
                {
                    charCtr.m_IsTouchWallCancelMove = false;
                }
            }
        }

        // A layer-2 skill obstacle owned by a Player-tagged object other than this character stops
        // colliding with this capsule once their x positions are less than 0.5 apart.
        // OnTriggerExit turns that collision back on.
        if (collider.gameObject.layer == 2 && collider.GetComponent<SkillObstacleCtr>() != null && charCtr.gameObject != collider.GetComponent<SkillObstacleCtr>().GetFather() && collider.GetComponent<SkillObstacleCtr>().GetFather().tag.CompareTo("Player") == 0)
        {
            Vector3 pos = collider.transform.position;
            if (Mathf.Abs(pos.x - charCtr.gameObject.transform.position.x) < 0.5f)
            {
                Physics.IgnoreCollision(collider, charCtr.GetComponent<CapsuleCollider>(), true);
            }
        }
        // && binds tighter than ||, so this matches a layer-0 collider that has neither
        // MovePlatform nor IgnoreTouchWall, or any collider on layer 13 or 15.
        if (collider.gameObject.layer == 0 && collider.gameObject.GetComponent<MovePlatform>() == null && collider.gameObject.GetComponent<IgnoreTouchWall>() == null
            || collider.gameObject.layer == 13 || collider.gameObject.layer == 15)
        {

            // A breakable item flagged to ignore character colliders does not count as a wall.
            if (collider.gameObject.layer == 13 && collider.GetComponent<BreakItemCtr>() != null && collider.GetComponent<BreakItemCtr>().IsIgnoreCharCollider)
                return;
            if (collider.gameObject.layer == 15)
            {
                if (collider.gameObject.tag.CompareTo("RockLadder") == 0)
                    charCtr.CurrentMirrorWallType = "Rock";
                else if (collider.gameObject.tag.CompareTo("MetalLadder") == 0)
                    charCtr.CurrentMirrorWallType = "Metal";
                else if (collider.gameObject.tag.CompareTo("WoodLadder") == 0)
                    charCtr.CurrentMirrorWallType = "Wood";
            }
            // During a jump with m_FloatPara equal to 1, the result depends on the wall-jump
            // state. Outside that case, any matching collider sets the touch.
            if (charCtr.GetCharStateParams().m_InJumpping && charCtr.GetCharStateParams().m_FloatPara == 1)
            {
                // With the crush-wall flag set and the wall-jump delay below zero, the wall is
                // held as touched.
                if (charCtr.GetCharStateParams().m_IsJumpCrushWallTriggered && charCtr.GetCharStateParams().m_LastWallJumpDelay < 0)
                {
                    SetTouchWall(charCtr, true);
                    LastTouchCharFrame = Time.frameCount;
                    if (collider.gameObject.layer == 15)
                        m_WallJumpTriggerState = true;
                }
                else
                {
                    // The climb direction and wall type (2 for layer 15, 1 otherwise) are recorded
                    // only on contacts made while m_WallJumpTriggerState is still false.
                    if (m_WallJumpTriggerState == false)
                    {
                        charCtr.SetLastClimbTriggerDir(charCtr.GetCharStateParams().IsCharForword);
                        if (collider.gameObject.layer == 15)
                            charCtr.GetCharStateParams().m_TouchWallType = 2;
                        else
                            charCtr.GetCharStateParams().m_TouchWallType = 1;
                    }
                    if (collider.gameObject.layer == 15)
                        m_WallJumpTriggerState = true;
                    // The character must have an Animator. The current jump count is passed to it,
                    // and the touch flag is cleared for this step.
                    Animator animator = charCtr.gameObject.GetComponent<Animator>();
                    animator.SetInteger("TouchWallJumpTimes", charCtr.GetCharStateParams().m_JumpTimes);
                    SetTouchWall(charCtr, false);
                }
            }
            else
            {
                SetTouchWall(charCtr, true);
                LastTouchCharFrame = Time.frameCount;
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (LGame.IsStop)
        {
            return;
        }
        CharCtr charCtr = gameObject.transform.parent.gameObject.GetComponent<CharCtr>();
        if (charCtr == null)
        {
            return;
        }
        // Fetched up front because several exit branches below reset TouchWallJumpTimes to 0.
        Animator animator = charCtr.gameObject.GetComponent<Animator>();

        if (collider.gameObject.layer == 11)
        {
            SetTouchWall(charCtr, false);
            animator.SetInteger("TouchWallJumpTimes", 0);
        }
        if (collider.gameObject.layer == 22)
        {
            SetTouchWall(charCtr, false);
            animator.SetInteger("TouchWallJumpTimes", 0);
        }
        // Same precedence as in OnTriggerStay but without the IgnoreTouchWall exclusion. Only this
        // branch clears m_WallJumpTriggerState.
        if (collider.gameObject.layer == 0 && collider.gameObject.GetComponent<MovePlatform>() == null || collider.gameObject.layer == 13 || collider.gameObject.layer == 15)
        {
            m_WallJumpTriggerState = false;
            SetTouchWall(charCtr, false);
            animator.SetInteger("TouchWallJumpTimes", 0);
        }
        if (collider.gameObject.layer == (int)Assets.Scripts.Model.Entity.ModelLayer.Character)
        {
            charCtr.m_IsTouchWallCancelMove = false;
        }

        // Turns collision back on with any layer-2 skill obstacle not owned by this character,
        // whether or not OnTriggerStay had turned it off.
        if (collider.gameObject.layer == 2 && collider.GetComponent<SkillObstacleCtr>() != null && charCtr.gameObject != collider.GetComponent<SkillObstacleCtr>().GetFather())
        {
            Physics.IgnoreCollision(collider, charCtr.GetComponent<CapsuleCollider>(), false);
        }
    }

    /// <summary>
    /// The character must have a CapsuleCollider.
    /// </summary>
    private void SetTouchWall(CharCtr ctr, bool isTouch)
    {
        if (isTouch)
        {
            // Stamped here so Update's 30-frame fallback counts from the last recorded touch.
            m_LastColliderFrameCount = Time.frameCount;
            /*由于某种未知原因导致无法采用常驻摩擦力为0的材质，于是采用出入时切换的方式*/
            PhysicMaterial material = RENNETIXResource.Load<PhysicMaterial>("PhysicMaterials/Smooth");
            // The Smooth material is loaded on each touching call and stays on the capsule while
            // the touch lasts.
            ctr.GetComponent<CapsuleCollider>().material = material;
        }
        else
        {
            // A null material makes the capsule use the default physics material again.
            ctr.GetComponent<CapsuleCollider>().material = null;
        }
        ctr.GetCharStateParams().m_IsTouchWall = isTouch;
    }
}
