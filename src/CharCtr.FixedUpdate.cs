/*
 * Runs a character's per-physics-step update: it counts down timers, regenerates energy and life,
 * handles climbing and edge holding, reshapes the player's capsule collider, and then decides the
 * Rigidbody velocity and gravity. Nearly everything reads and writes the shared m_CharStatesParams
 * record, and the blocks run in a fixed order in which later writes to velocity overwrite earlier
 * ones. Walking, box pushing, climbing and air control come first. The stop blocks then zero
 * movement, and ForceMove, UseGravity and CheckGroundTiltAngle close the step. ForceSetClimbTarget
 * pins the hand to a ledge, FinishRunTurn ends a turn animation, and SetTouchPlatform reparents
 * the character onto moving platforms.
 */
using UnityEngine;
using System;
using Assets;
using Assets.Scripts;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;

public partial class CharCtr : MonoBehaviour
{
	/// <summary>
	/// Because the blocks below run in order and several of them assign r.velocity, the velocity of
	/// a step is set by the last block that writes it, followed by ForceMove and UseGravity.
	/// </summary>
	void FixedUpdate ()
	{
        // While the game is stopped, nothing here runs, so every countdown timer is frozen as
        // well.
        if (LGame.IsStop)
        {
            return;
        }

		// While the shared battle wait time is positive, only the object tagged "Player" keeps
		// updating and all other characters are frozen.
		if (SharedBattleCtr.FixWaitTime > 0 && this.gameObject.tag != "Player") {
			return;
		}

		if (IsStatic) {
			return;
		}
		
		Rigidbody r = this.gameObject.GetComponent<Rigidbody> ();
		// Built-in Rigidbody gravity is turned off at the start of every step; the gravity choice
		// is left to the SetUseGravity and UseGravity calls further down.
		r.useGravity = false;
		Animator ani = this.gameObject.GetComponent<Animator> ();
		CapsuleCollider col = this.gameObject.GetComponent<CapsuleCollider> ();
		float dt = UnityEngine.Time.deltaTime;
		// dt is deltaTime divided by GetTimeScale(): with 0.02 and a scale of 0.5, the timers
		// below drop by 0.04 this step.
		dt /= GetTimeScale ();
		// The values from before this step are kept so that the single step in which a move timer
		// reaches zero can be detected.
		float lastXTime = m_CharStatesParams.MoveState.MoveXTime;
		float lastYTime = m_CharStatesParams.MoveState.MoveYTime;
		m_CharStatesParams.MoveState.MoveXTime -= dt;
		m_CharStatesParams.MoveState.MoveXTime = Mathf.Max (0, m_CharStatesParams.MoveState.MoveXTime);
		m_CharStatesParams.MoveState.MoveYTime -= dt;
		m_CharStatesParams.MoveState.MoveYTime = Mathf.Max (0, m_CharStatesParams.MoveState.MoveYTime);

		// Runs only in the step the X move timer hits zero. The time that was still left is
		// converted into a position shift, so velocity.x 5 with 0.01 s left moves the character
		// 0.05, and then X velocity is cleared.
		if (lastXTime > 0 && m_CharStatesParams.MoveState.MoveXTime == 0) {
			float delta = r.velocity.x * lastXTime;
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x + delta, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
			r.velocity = new Vector3 (0, r.velocity.y, r.velocity.z);
			// Gravity is restored only when no move state remains at all and the character is
			// inside a skill.
			if (!m_CharStatesParams.MoveState.HaveMoveState () && m_CharStatesParams.m_InSkill) {
				SetUseGravity (true);
			}
		}
		
		// The Y timer ending only clears vertical velocity, with no position correction.
		if (lastYTime > 0 && m_CharStatesParams.MoveState.MoveYTime == 0) {
			r.velocity = new Vector3 (r.velocity.x, 0, r.velocity.z);
			if (!m_CharStatesParams.MoveState.HaveMoveState () && m_CharStatesParams.m_InSkill) {
				SetUseGravity (true);
			}
		}

		float lastTime = m_CharStatesParams.m_BoundFloatLastTime;
		m_CharStatesParams.m_BoundFloatLastTime -= dt;
		// These three timers bottom out at -1 rather than 0, so for them "expired" means a value
		// of zero or below; the move and disable timers stop at 0.
		m_CharStatesParams.m_BoundFloatLastTime = Mathf.Max (-1, m_CharStatesParams.m_BoundFloatLastTime);

		m_CharStatesParams.m_ForbidChangeForwardTime -= dt;
		m_CharStatesParams.m_ForbidChangeForwardTime = Mathf.Max (-1, m_CharStatesParams.m_ForbidChangeForwardTime);
		m_CharStatesParams.m_DisableLastTime -= dt;
		m_CharStatesParams.m_DisableLastTime = Mathf.Max (0, m_CharStatesParams.m_DisableLastTime);

		m_CharStatesParams.m_HoldEdgeLastTime -= dt;
		m_CharStatesParams.m_HoldEdgeLastTime = Mathf.Max (-1, m_CharStatesParams.m_HoldEdgeLastTime);

		// m_IsDisable mirrors whether disable time remains and is recomputed every step.
		if (m_CharStatesParams.m_DisableLastTime > 0) {
			m_CharStatesParams.m_IsDisable = true;
		} else {
			m_CharStatesParams.m_IsDisable = false;
		}

		// 恢复能量
		CharInstanceModel m = this.gameObject.GetComponent<CharInstanceModel> ();
		// Energy is added only to living characters and only once the interval is zero or below;
		// the interval is then set back to 1.0, and nothing in this method counts it down.
		if (m_CharStatesParams.m_LastEnergyAddInterval <= 0 && m.RoleStatus.CurHP > 0) {
			AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo (0);
			// While the base layer is in state "CS_Lachesis_10091" or the ERChangeIntoLR status is
			// active, no energy is gained, but the interval is still reset.
			if (!stateInfo.IsName ("CS_Lachesis_10091")
			    && !m.IsHaveCurrentStatus (StatusFuncType.ERChangeIntoLR)) {
				m.RoleStatus.CurMP += m.RoleStatus.FightAttribute.EnergyRevertSpeed;
			}
			m_CharStatesParams.m_LastEnergyAddInterval = 1.0f;
		}
        // CurMP is clamped to the range 0 to EnergyLimit every step, whether or not regeneration
        // happened, so values changed elsewhere are bounded here too.
        m.RoleStatus.CurMP = Mathf.Min((float)m.RoleStatus.CurMP, (float)m.RoleStatus.FightAttribute.EnergyLimit);
        m.RoleStatus.CurMP = Mathf.Max ((float)m.RoleStatus.CurMP, 0f);

		// 恢复生命
		if(m_CharStatesParams.m_LastLifeAddInterval <= 0 && m.RoleStatus.CurHP > 0){
            // With ERChangeIntoLR active, 15 is added before truncation: a LifeRevertSpeed of 10.7
            // gives 25.7, which heals 25.
            if (m.IsHaveCurrentStatus(StatusFuncType.ERChangeIntoLR)) {
                m.RoleStatus.AddCurHP((int)(m.RoleStatus.FightAttribute.LifeRevertSpeed + 15.0));
            } else {
                m.RoleStatus.AddCurHP((int)m.RoleStatus.FightAttribute.LifeRevertSpeed);
            }
			m_CharStatesParams.m_LastLifeAddInterval = LConfig.LifeRecoverDeltaTime;
		}
		
		// 攀爬状态判断
		if (m_CharStatesParams.m_ClimbTriggerState [0] && m_CharStatesParams.m_ClimbTriggerState [1] && !m_CharStatesParams.m_InSkill) {
            if (CurrentLadder != null) {
                if (m_CharStatesParams.IsCharForword) {
                    // The character snaps to the ladder face only when the ladder lies on its
                    // facing side. For a ladder at x 10 with scale.x 1 and a radius of 0.3, snapX
                    // is 10 - 0.5 - 0.3 = 9.2, so the capsule touches the ladder's left face.
                    if (CurrentLadder.transform.position.x > gameObject.transform.position.x) {
                        float snapX = CurrentLadder.transform.position.x - CurrentLadder.transform.localScale.x / 2 - GetComponent<CapsuleCollider>().radius;
                        gameObject.transform.position = new Vector3(snapX, gameObject.transform.position.y, gameObject.transform.position.z);
                    }
                } else {
                    if (CurrentLadder.transform.position.x < gameObject.transform.position.x) {
                        float snapX = CurrentLadder.transform.position.x + CurrentLadder.transform.localScale.x / 2 + GetComponent<CapsuleCollider>().radius;
                        gameObject.transform.position = new Vector3(snapX, gameObject.transform.position.y, gameObject.transform.position.z);
                    }
                }
            }
			if (m_CharStatesParams.IsCharForword) {
				m_CharStatesParams.m_ClimbingPara = 1;
			} else {
				m_CharStatesParams.m_ClimbingPara = 2;
			}
			m_CharStatesParams.m_ClimbEnd = 0;
		} else if (!m_CharStatesParams.m_ClimbTriggerState [0] && m_CharStatesParams.m_ClimbTriggerState [1] && !m_CharStatesParams.m_InSkill) {
			Ray ray = new Ray ();
			ray.direction = Vector3.up;
			ray.origin = this.gameObject.transform.position;
			
			float length = 2.5f;
			bool isTouchSomething = Physics.Raycast (ray, length, GroundLayerMask);
			if (!isTouchSomething) {
				m_CharStatesParams.m_ClimbingPara = 0;
				m_CharStatesParams.m_ClimbMovingPara = 0;
				m_CharStatesParams.m_ClimbEnd = 1;
			}
		} else if (m_CharStatesParams.m_ClimbTriggerState [0] && !m_CharStatesParams.m_ClimbTriggerState [1] && !m_CharStatesParams.m_InSkill) {
			m_CharStatesParams.m_ClimbingPara = 0;
			m_CharStatesParams.m_ClimbMovingPara = 0;
			m_CharStatesParams.m_ClimbEnd = 0;
		} else {
			m_CharStatesParams.m_ClimbingPara = 0;
			m_CharStatesParams.m_ClimbMovingPara = 0;
			m_CharStatesParams.m_ClimbEnd = 0;
		}
		
		// While holding an edge without climbing and outside "ClimbEnd", the character is
		// re-pinned to the ledge every step.
		if (m_CharStatesParams.m_IsHoldingEdge && m_CharStatesParams.m_ClimbingPara == 0) {
			AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo (0);
			if (!stateInfo.IsName ("ClimbEnd")) {
				ForceSetClimbTarget ();
			}
		}

		// 直接从视觉效果结束Holding
		if (m_CharStatesParams.m_IsHoldingEdge && m_CharStatesParams.m_ClimbingPara == 0) {
			AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo (0);
			if (!stateInfo.IsName ("ClimbEnd")) {
				Ray ray = new Ray ();
				ray.direction = Vector3.up;
				if (m_CharStatesParams.IsCharForword) {
					ray.origin = this.gameObject.transform.position - new Vector3 (0.5f, 0, 0);
				} else {
					ray.origin = this.gameObject.transform.position + new Vector3 (0.5f, 0, 0);
				}
				
				bool isTouchSomething = Physics.Raycast (ray, 2.5f, GroundLayerMask);
				if (isTouchSomething) {
					m_CharStatesParams.m_IsHoldingEdge = false;
				}
			}
		}
		
		// Outside skills, gravity is chosen here. Climbing or holding turns it off, and holding
		// also stops all motion. A running bound-float timer or m_IsGravity turns it off too;
		// otherwise it is on.
		if (!m_CharStatesParams.m_InSkill) {
			if (m_CharStatesParams.m_ClimbingPara > 0 || m_CharStatesParams.m_IsHoldingEdge) {
				// set climb
				SetUseGravity (false);
				if (m_CharStatesParams.m_IsHoldingEdge) {
					r.velocity = Vector3.zero;
				}
			} else if (m_CharStatesParams.m_BoundFloatLastTime > 0 || m_CharStatesParams.m_IsGravity) {
				// set for bounding
				SetUseGravity (false);
			} else {
				SetUseGravity (true);
			}
		}

		if (this.gameObject.tag.CompareTo ("Player") == 0) {
			// Only the player's collider is shrunk, and only during these crouch, float and get-up
			// states or while BoundingBoxChangeLastTime is positive.
			if (
              ani.GetCurrentAnimatorStateInfo (0).IsName ("FloatKnockdownEnd")
              ||ani.GetCurrentAnimatorStateInfo (0).IsName ("BoundFloat")
              ||ani.GetCurrentAnimatorStateInfo (0).IsName ("CS_Squat_60021")
              ||ani.GetCurrentAnimatorStateInfo (0).IsName ("CS_Squat_60022") 
              || ani.GetCurrentAnimatorStateInfo(0).IsName("CS_Lachesis_70011") // 倒地起身动作
            || ani.GetCurrentAnimatorStateInfo(0).IsName("Getup")
            ||(ani.GetCurrentAnimatorStateInfo(0).IsName("StandBy") && m_CharStatesParams.StandbyState==1)
            || BoundingBoxChangeLastTime > 0) {
				if (BoundingBoxChangeLastTime > 0) {
					// A capsule can't be shorter than its diameter, so the height is raised to 2 ×
					// radius: with a radius of 0.3, a requested 0.5 becomes 0.6.
					if (BoundingBoxChangeHeight < m_CharNormalColliderRadius * 2) {
						col.height = m_CharNormalColliderRadius * 2;
					} else {
						col.height = BoundingBoxChangeHeight;
					}
				} else {
					float charVisibleHeight = 0.8f;
					if (charVisibleHeight < m_CharNormalColliderRadius * 2) {
						col.height = m_CharNormalColliderRadius * 2;
					} else {
						col.height = charVisibleHeight;
					}
				}
				
				// The center is lowered so the capsule's bottom stays put. With a normal center y
				// of 0.9, a normal height of 1.8 and a new height of 0.8, the offset is 0.9 - 0.5
				// = 0.4, and the bottom stays at 0.
				float offset = m_CharNormalColliderCenter.y - (m_CharNormalColliderHeight - col.height) * 0.5f;
				col.center = new Vector3 (m_CharNormalColliderCenter.x, offset, m_CharNormalColliderCenter.z);
			} else {
				// Otherwise the stored normal shape is restored, along with the center of the
				// touch-wall trigger child if there is one.
				col.center = m_CharNormalColliderCenter;
				col.height = m_CharNormalColliderHeight;
				col.radius = m_CharNormalColliderRadius;
				TouchWallTriggerCtr trigger = this.gameObject.GetComponentInChildren<TouchWallTriggerCtr> ();
				if (trigger != null) {
					trigger.gameObject.GetComponent<CapsuleCollider> ().center = m_CharTouchWallColliderCenter;
				}
			}
		} else {
			col.center = m_CharNormalColliderCenter;
			col.height = m_CharNormalColliderHeight;
			col.radius = m_CharNormalColliderRadius;
			TouchWallTriggerCtr trigger = this.gameObject.GetComponentInChildren<TouchWallTriggerCtr> ();
			if (trigger != null) {
				trigger.gameObject.GetComponent<CapsuleCollider> ().center = m_CharTouchWallColliderCenter;
			}
		}
		
		// isMovingBox records that the box branch ran, which keeps the stop block further down
		// from zeroing the velocity.
		bool isMovingBox = false;
		if (!m_CharStatesParams.m_InSkill) {
			// Ground speed is set only while moving in a Run or Walk state, with none of the
			// listed states, clip names, disable or timeout flags active. The speed is divided by
			// 461, its sign follows the facing, and y and z are kept.
			if (m_CharStatesParams.m_IsMoving && !ani.GetBool ("SkillEnding")
			    && ( ani.GetCurrentAnimatorStateInfo (0).IsName ("Run") || ani.GetCurrentAnimatorStateInfo (0).IsName ("Walk"))
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("RunStop")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("RunTurn")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("ClimbEnd")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("Jump3")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("FloatKnockdown")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("Knockdown")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("Getup")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("Born") 
			    && !m_CharStatesParams.m_IsDisable
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("PushPara")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("Landing1")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("Landing2")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("Jump1")
			    && !ani.GetCurrentAnimatorStateInfo (0).IsName ("BoundFloat")
                && !GetCurrentPlayingAnimationClip ().Contains ("Knockback")
			    && !GetCurrentPlayingAnimationClip ().Contains ("Knockdown")
			    && !GetCurrentPlayingAnimationClip ().Contains ("Interupt")
                && !GetCurrentPlayingAnimationClip().Contains ("JumpCrushWall")
                && !GetCurrentPlayingAnimationClip ().Contains ("JumpFromWall")
                && !m_CharStatesParams.TimeOut
			    ) {
				if (m_CharStatesParams.IsCharForword) {
					if (m_CharStatesParams.m_IsWalk) {
						r.velocity = new Vector3 (GetWalkSpeed () / 461f, r.velocity.y, r.velocity.z);
					} else {
						r.velocity = new Vector3 (GetMoveSpeed () / 461f, r.velocity.y, r.velocity.z);
					}

				} else {
					if (m_CharStatesParams.m_IsWalk) {
						r.velocity = new Vector3 (-1 * GetWalkSpeed () / 461f, r.velocity.y, r.velocity.z);
					} else {
						r.velocity = new Vector3 (-1 * GetMoveSpeed () / 461f, r.velocity.y, r.velocity.z);
					}
				}
				
				// 受到ts影响修改移动速度
				if (this.gameObject.tag == "Player") {
					r.velocity = new Vector3 (r.velocity.x / GetTimeScale (), r.velocity.y, r.velocity.z);
				}
			}
			
			// 推拽箱子
			if (m_CharStatesParams.MoveBoxPrepare == 1 // 1表示确定是绑定在某一个箱子上的状态
			    && (ani.GetCurrentAnimatorStateInfo (0).IsName ("PullBox")
				    || ani.GetCurrentAnimatorStateInfo (0).IsName ("PushBox"))) {
					isMovingBox = true;
					if (m_CharStatesParams.IsCharForword && ani.GetCurrentAnimatorStateInfo (0).IsName ("PushBox") || (!m_CharStatesParams.IsCharForword && ani.GetCurrentAnimatorStateInfo (0).IsName ("PullBox"))) {
						Vector3 movement = new Vector3 (GetPushPullSpeed () / 461f, 0, 0);
						Vector3 movementS = new Vector3 (GetWalkSpeed () / 461f, 0, 0);
						r.velocity = movement;
						if (NearMoveBox != null) {
							if (m_CharStatesParams.MoveBoxPrepare == 1) {
								// When pushing, the box gets the character's velocity. When
								// pulling, the box moves at walk speed only if the character has
								// moved more than 0.01 in X since CharPreXPosition was last
								// stored; otherwise it stops.
								if (m_CharStatesParams.IsCharForword && ani.GetCurrentAnimatorStateInfo (0).IsName ("PushBox")) {
									NearMoveBox.GetComponent<Rigidbody> ().velocity = movement;
								} else {
									if (Mathf.Abs (transform.position.x - CharPreXPosition) > 0.01f) {
										NearMoveBox.GetComponent<Rigidbody> ().velocity = movementS;
										CharPreXPosition = this.transform.position.x;
									} else {
										NearMoveBox.GetComponent<Rigidbody> ().velocity = Vector3.zero;
									}
								}
							} else {
								NearMoveBox.GetComponent<Rigidbody> ().velocity = Vector3.zero;
							}
							// The box is stopped whenever its MoveBoxObj reports a collision with
							// a character, overriding the velocities set just above.
							if (NearMoveBox.GetComponent<MoveBoxObj>().CheckCollisionChar()) {
								NearMoveBox.GetComponent<Rigidbody> ().velocity = Vector3.zero;
							}
						}
					} else {
						// modify for move both way same speed
						Vector3 movement = new Vector3 (-1 * GetPushPullSpeed () / 461f, 0, 0);
						Vector3 movementS = new Vector3 (-1 * GetWalkSpeed () / 461f, 0, 0);
						r.velocity = movement;
						if (NearMoveBox != null) {
							if (m_CharStatesParams.MoveBoxPrepare == 1) {
								// Mirror of the +X case: pulling while facing forward drags the
								// box at walk speed after real movement, and pushing gives the box
								// the character's velocity.
								if (m_CharStatesParams.IsCharForword && ani.GetCurrentAnimatorStateInfo (0).IsName ("PullBox")) 
                                {
									if (Mathf.Abs (transform.position.x - CharPreXPosition) > 0.01f) {
										NearMoveBox.GetComponent<Rigidbody> ().velocity = movementS;
										CharPreXPosition = this.transform.position.x;
									} else {
										NearMoveBox.GetComponent<Rigidbody> ().velocity = Vector3.zero;
									}
								} else {
									NearMoveBox.GetComponent<Rigidbody> ().velocity = movement;
								}
							} else {
								NearMoveBox.GetComponent<Rigidbody> ().velocity = Vector3.zero;
							}
							if (NearMoveBox.GetComponent<MoveBoxObj>().CheckCollisionChar()) {
								NearMoveBox.GetComponent<Rigidbody> ().velocity = Vector3.zero;
							}
						}
					}
			} else {
				// Outside box movement, the PushPara state holds the character still.
				if (ani.GetCurrentAnimatorStateInfo (0).IsName ("PushPara")) {
					r.velocity = Vector3.zero;
				}
			}

			
			// While climbing, horizontal motion is cleared and vertical speed is m_ClimbForce
			// divided by the time scale, in the sign of m_ClimbMovingPara; when that is 0, the
			// character hangs still.
			if (m_CharStatesParams.m_ClimbingPara > 0) {
				if (m_CharStatesParams.m_ClimbMovingPara != 0) {
					if (m_CharStatesParams.m_ClimbMovingPara > 0) {
						r.velocity = Vector3.zero;
						r.velocity = new Vector3 (r.velocity.x, m_ClimbForce / GetTimeScale (), r.velocity.z);
					} else {
						r.velocity = Vector3.zero;
						r.velocity = new Vector3 (r.velocity.x, -m_ClimbForce / GetTimeScale (), r.velocity.z);
                    }
				} else {
					r.velocity = Vector3.zero;
				}
			}

			// Air control applies while jumping or floating and still moving, in a Jump clip or
			// the Float state, and not while landing on a character part. X follows the facing at
			// move speed, y is kept and z is forced to 0.
			if (m_CharStatesParams.m_IsMoving) {
				if (m_CharStatesParams.m_InJumpping || m_CharStatesParams.m_FloatPara > 0) {
					if (!m_CharStatesParams.m_InSkill && !m_CharStatesParams.m_IsDisable
                        && m_CharStatesParams.m_ClimbingPara == 0
                        && !ani.GetCurrentAnimatorStateInfo(0).IsName("ClimbEnd")
                        && !ani.GetCurrentAnimatorStateInfo(0).IsName("FloatKnockdown")
                        && !ani.GetCurrentAnimatorStateInfo(0).IsName("BoundFloat")
                        && (GetCurrentPlayingAnimationClip().Contains("Jump") || ani.GetCurrentAnimatorStateInfo(0).IsName("Float"))
                        ) {
						if (!m_CharStatesParams.m_LandingCharPart) {
							if (m_CharStatesParams.IsCharForword) {
								if (!ani.GetCurrentAnimatorStateInfo (0).IsName ("Jump3")) {//air control
									r.velocity = new Vector3 (GetMoveSpeed () / 461f / GetTimeScale (), r.velocity.y, 0.0f);
								} else {
									r.velocity = new Vector3 (GetMoveSpeed () / 461f / GetTimeScale (), r.velocity.y, 0.0f);
								}
							} else {
								if (!ani.GetCurrentAnimatorStateInfo (0).IsName ("Jump3")) {
									r.velocity = new Vector3 (-GetMoveSpeed () / 461f / GetTimeScale (), r.velocity.y, 0.0f);
								} else {
									r.velocity = new Vector3 (-GetMoveSpeed () / 461f / GetTimeScale (), r.velocity.y, 0.0f);
								}
							}
						}
					}
				}
			}
		}
		///////////////////// FSM方式 /////////////////////
		
		if (!m_CharStatesParams.MoveState.HaveMoveState () && !m_CharStatesParams.m_IsMoving && m_CharStatesParams.m_FloatPara == 0
		    && !m_CharStatesParams.m_InSkill && !m_CharStatesParams.m_IsDisable && m_CharStatesParams.m_LastIgloreLandingTime < 0 && !isMovingBox
		    && m_CharStatesParams.m_ClimbingPara == 0) {
			GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			SetUseGravity (false);
		}

		string curAniClip = GetCurrentPlayingAnimationClip();
		// Getup, and Knockdown while not floating, pin the character in the same way.
		if (curAniClip == "Getup"
          || ( curAniClip == "Knockdown" &&  m_CharStatesParams.m_FloatPara == 0)                                     
          ) {
			GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			SetUseGravity (false);
		}
		
		// Inside a skill, on the ground, with no move state, the character is pinned; its movement
		// comes only from move states.
		if (m_CharStatesParams.m_FloatPara == 0 && m_CharStatesParams.m_InSkill
		    && !m_CharStatesParams.MoveState.HaveMoveState () && m_CharStatesParams.m_LastIgloreLandingTime < 0) {
			GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			SetUseGravity (false);
		}

		if (m_CharStatesParams.m_FloatPara == 0) {
			// FloatKnockdownEnd on the ground stops motion but leaves gravity as it was.
			if (ani.GetCurrentAnimatorStateInfo (0).IsName ("FloatKnockdownEnd")) {
				GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}
		}

		// Stop, frozen and sleep flags override every velocity chosen above.
		if (m_CharStatesParams.bLastFreamStop || m_CharStatesParams.bLastFreamFrozen || m_CharStatesParams.m_bSleepStatus) {
			GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			SetUseGravity(false);
		}

		// When a wall touch cancels movement and an X move state is active, a positive
		// MoveXDistance only clears X velocity and skips ForceMove; in every other case ForceMove
		// runs.
		if (m_IsTouchWallCancelMove && m_CharStatesParams.MoveState.HaveMoveXState ()) {
			if (m_CharStatesParams.MoveState.MoveXDistance > 0) {
				r.velocity = new Vector3 (0, r.velocity.y, r.velocity.z);
			} else {
				ForceMove ();
			}
		} else {
			ForceMove ();
		}

		// This runs after the sleep pin above, so a sleeping character in the air is forced down
		// with a large downward force and gravity enabled.
		if( m_CharStatesParams.m_bSleepStatus ) {
			if(m_CharStatesParams.m_FloatPara>0) {
				r.AddForce(0,- 20000, 0);
				SetUseGravity(true);
			}
		}
		
		// UseGravity runs only after every SetUseGravity choice of the step has been made.
		UseGravity ();
		
		// RunTurn02 freezes the character after everything else, including ForceMove and gravity.
		if(ani.GetCurrentAnimatorStateInfo(0).IsName("RunTurn02")) {
			r.velocity = Vector3.zero;
		}

		CheckGroundTiltAngle();
	}

	/// <summary>
	/// Moves the root so the right hand lands on the top near corner of m_ClimbTrigger1TouchObj,
	/// using the transform's scale for the extents and preserving the root-to-hand offset. For a
	/// ledge top at y 3 and a hand 1.5 above a root at y 0, the root goes to 3 + 0 - 1.5 - 0.1 =
	/// 1.4. X is nudged 0.04 toward the ledge side, and nothing happens when no object is touched.
	/// </summary>
	public void ForceSetClimbTarget ()
	{
		Vector3 handPosition = this.gameObject.transform.FindChild ("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand").position;
		Vector3 rootPosition = this.gameObject.transform.position;
		float targetY = 0, targetX = 0;
		if (m_CharStatesParams.m_ClimbTrigger1TouchObj != null) {
			BoxCollider col = m_CharStatesParams.m_ClimbTrigger1TouchObj.GetComponent<BoxCollider> ();
			targetY = m_CharStatesParams.m_ClimbTrigger1TouchObj.transform.position.y + 0.5f * m_CharStatesParams.m_ClimbTrigger1TouchObj.transform.localScale.y;
			if (m_CharStatesParams.IsCharForword) {
				targetX = m_CharStatesParams.m_ClimbTrigger1TouchObj.transform.position.x - 0.5f * m_CharStatesParams.m_ClimbTrigger1TouchObj.transform.localScale.x; 
				this.gameObject.transform.position = new Vector3 (targetX + rootPosition.x - handPosition.x - 0.04f, targetY + rootPosition.y - handPosition.y - 0.1f, rootPosition.z);
			} else {
				targetX = m_CharStatesParams.m_ClimbTrigger1TouchObj.transform.position.x + 0.5f * m_CharStatesParams.m_ClimbTrigger1TouchObj.transform.localScale.x; 
				this.gameObject.transform.position = new Vector3 (targetX + rootPosition.x - handPosition.x + 0.04f, targetY + rootPosition.y - handPosition.y - 0.1f, rootPosition.z);
			}
		}
	}

	/// <summary>
	/// Acts only while m_IsRunTurning and clears it, so repeated calls are harmless; StandBy
	/// restarts from time 0. With isRunTurn true, the yaw is snapped to 0 or -180 to match the
	/// current facing; with false, the facing itself is flipped through SetCharForword.
	/// </summary>
	public void FinishRunTurn (bool isRunTurn = true)
	{
		if (m_IsRunTurning) {
			m_IsRunTurning = false;
			ani.Play ("StandBy", 0, 0);
			if (isRunTurn) {
				if (m_CharStatesParams.IsCharForword) {
					gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
				} else {
					gameObject.transform.localEulerAngles = new Vector3 (0, -180, 0);
				}
			} else {
				SetCharForword(!m_CharStatesParams.IsCharForword, true, false, true);
			}
		}
	}

	/// <summary>
	/// With no platform, or one without MovePlatform, the character goes back under OldParent.
	/// Otherwise it is placed under the platform's own parent, not the platform itself, and the
	/// parent is reassigned only when it differs.
	/// </summary>
	public void SetTouchPlatform (GameObject platform)
	{
		if (platform == null || platform.GetComponent<MovePlatform> () == null) {
			if (this.gameObject.transform.parent != OldParent) {
				this.gameObject.transform.parent = OldParent;
			}
		} else {
			if (this.gameObject.transform.parent != platform.transform.parent) {
				this.gameObject.transform.parent = platform.transform.parent;
			}
		}
	}
}
