/*
 * Moves the selection in the active DNA slot container up by one slot, from index i to i-1, and
 * restyles the slots to match. MoveDNAUp turns off the selected child's toggle and turns on the
 * one before it, with scale tweens. It then updates the molecule, line and element animations for
 * the new selection. Next it turns the MoveNum field into the integer that drives the
 * SkillYuanHuan Animator and sets TweenAlpha targets so that slots fade by ring distance from the
 * selection. Slots beyond the range the per-container flags allow are hidden, and all alpha tweens
 * are enabled last. Two Animator states, combined with a selection at slot 6 or 12, take a
 * separate path that sets scale and alpha directly and returns early.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Lemon;
using UnityStandardAssets.Effects;
using XInputDotNetPure;
using UnityStandardAssets.ImageEffects;

public partial class NewUICtr : MonoBehaviour {
	/// <summary>
	/// Expects one of the three containers to be active, since every later loop reads children from
	/// toMoveGameObject. A selection at index 0 is not moved, but the MoveNum stepping and fade
	/// steps still run.
	/// </summary>
	public void MoveDNAUp(){
		// Stays null when none of SkillDNAOne, SkillDNATwo or SkillDNAThree is active in the
		// hierarchy.
		GameObject toMoveGameObject = null;
		// The containers are checked in the order One, Two, Three and the first active one wins,
		// so if several are active only the earliest is moved.
		if (SkillDNAOne.activeInHierarchy) {
			toMoveGameObject = SkillDNAOne;
		} else if (SkillDNATwo.activeInHierarchy) {
			toMoveGameObject = SkillDNATwo;
		} else if (SkillDNAThree.activeInHierarchy) {
			toMoveGameObject = SkillDNAThree;
		}
		

		// Finds the first child whose UIToggle is on; that child is the current selection. No
		// later child is examined after the break or return.
		for (int i = 0; i < toMoveGameObject.transform.childCount; i++) {
			GameObject Obj = toMoveGameObject.transform.GetChild (i).gameObject;
			if (Obj.GetComponent<UIToggle> ().value) {
				// A selection already at index 0 cannot move up, so the search ends with no toggle
				// or scale change.
				if (i == 0) {
					break;
				} else {
					// When the ring Animator is in the 40_120 state and slot 6 is selected, the
					// ring plays -13 directly and MoveNum becomes -5. Slots 1 to 9 are restyled in
					// place around the new selection at slot 5, and the method returns, skipping
					// the MoveNum stepping and every alpha tween below.
					if (SkillYuanHuan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("40_120")&&i==6)
					{
						SkillYuanHuan.GetComponent<Animator>().Play("-13");
						MoveNum=-5;

						// Alphas fall off with distance from the new selection at i-1: i-5 gets
						// 0.1, i-4 gets 0.4, i-3 gets 0.7, i-2 to i get 1, i+1 gets 0.7, i+2 gets
						// 0.4 and i+3 gets 0.1. Every slot shrinks toward 0.7 except i-1.
						GameObject tp = toMoveGameObject.transform.GetChild (i-5).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						// These slots keep whatever from value their TweenScale already holds;
						// only the delay, duration and target are changed before the tween is
						// restarted.
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.1f;

						tp = toMoveGameObject.transform.GetChild (i-4).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.4f;

						tp = toMoveGameObject.transform.GetChild (i-3).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.7f;

						tp = toMoveGameObject.transform.GetChild (i-2).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 1f;

						// Only this slot is toggled on and scaled toward full size, which makes
						// i-1 the new selection.
						tp = toMoveGameObject.transform.GetChild (i-1).gameObject;
						tp.GetComponent<UIToggle> ().value = true;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(1f,1f,1f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 1f;

						tp = toMoveGameObject.transform.GetChild (i).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 1f;

						tp = toMoveGameObject.transform.GetChild (i+1).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.7f;

						tp = toMoveGameObject.transform.GetChild (i+2).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.4f;

						tp = toMoveGameObject.transform.GetChild (i+3).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.1f;

						// If nothing else writes MoveNum before the next call, that call steps it
						// from -5 to -4, unless a special branch is taken again.
						return;
					}
					else if (SkillYuanHuan.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("160_240")&&i==12)
					{
						// Same pattern for the 160_240 state with slot 12 selected: the ring plays
						// -7, MoveNum becomes -11, and slots 7 to 15 are restyled around the new
						// selection at slot 11 before returning.
						SkillYuanHuan.GetComponent<Animator>().Play("-7");
						MoveNum=-11;

						GameObject tp = toMoveGameObject.transform.GetChild (i-5).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.1f;

						tp = toMoveGameObject.transform.GetChild (i-4).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.4f;

						tp = toMoveGameObject.transform.GetChild (i-3).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.7f;

						tp = toMoveGameObject.transform.GetChild (i-2).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 1f;

						tp = toMoveGameObject.transform.GetChild (i-1).gameObject;
						tp.GetComponent<UIToggle> ().value = true;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(1f,1f,1f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 1f;
						

						tp = toMoveGameObject.transform.GetChild (i).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 1f;
						
						tp = toMoveGameObject.transform.GetChild (i+1).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.7f;

						tp = toMoveGameObject.transform.GetChild (i+2).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.4f;

						tp = toMoveGameObject.transform.GetChild (i+3).gameObject;
						tp.GetComponent<UIToggle> ().value = false;
						tp.GetComponent<TweenScale> ().delay = 0.05f;
						tp.GetComponent<TweenScale> ().duration = 0.14f;
						tp.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
						tp.GetComponent<TweenScale> ().enabled = true;
						tp.GetComponent<TweenScale> ().ResetToBeginning();
						tp.GetComponent<UISprite> ().alpha = 0.1f;
						return;
					}

					
					// In the general case, the old selection is turned off and shrinks from 1 to
					// 0.7, while the slot above it is turned on and grows from 0.7 to 1. Both use
					// a 0.05 s delay and a 0.14 s duration, and ResetToBeginning restarts them
					// from their from value.
					Obj.GetComponent<UIToggle> ().value = false;
					Obj.GetComponent<TweenScale> ().delay = 0.05f;
					Obj.GetComponent<TweenScale> ().duration = 0.14f;
					Obj.GetComponent<TweenScale> ().from = new Vector3(1f,1f,1f);
					Obj.GetComponent<TweenScale> ().to = new Vector3(0.7f,0.7f,0.7f);
					Obj.GetComponent<TweenScale> ().enabled = true;
					Obj.GetComponent<TweenScale> ().ResetToBeginning();


					Obj = toMoveGameObject.transform.GetChild (i-1).gameObject;

					Obj.GetComponent<UIToggle> ().value = true;
					Obj.GetComponent<TweenScale> ().delay = 0.05f;
					Obj.GetComponent<TweenScale> ().duration = 0.14f;
					Obj.GetComponent<TweenScale> ().from = new Vector3(0.7f,0.7f,0.7f);
					Obj.GetComponent<TweenScale> ().to = new Vector3(1f,1f,1f);
					Obj.GetComponent<TweenScale> ().enabled = true;
					Obj.GetComponent<TweenScale> ().ResetToBeginning();
					// The sixth child of the new selection carries a number in its name. Parsing
					// it to int and back drops formatting, so a name of 07 plays the state
					// molecule_7. A name that is not an integer makes int.Parse throw, and nothing
					// after this line runs.
					string numstr="molecule_"+int.Parse(Obj.transform.GetChild (5).gameObject.name).ToString();


					ElementObjNum.GetComponent<Animator>().Play(numstr); 

					// The active state of the fifth child picks the line animation: if it is
					// active, both line Animators play xiantiao_Close; otherwise ElemnetXian opens
					// and ElemnetXian1 closes.
					if(Obj.transform.GetChild (4).gameObject.activeInHierarchy)
					{
						ElemnetXian.GetComponent<Animator>().Play("xiantiao_Close"); 
						ElemnetXian1.GetComponent<Animator>().Play("xiantiao_Close"); 
					}
					else
					{
						ElemnetXian.GetComponent<Animator>().Play("xiantiao_Open"); 
						ElemnetXian1.GetComponent<Animator>().Play("xiantiao_Close"); 
					}

					// One random value between 1 and 11 is written to the normalized time of the
					// Take 001 state and is also passed to ResetFenzi, so both receive the same
					// number.
					float fNum= UnityEngine.Random.Range(1f,11f);

					ElementAll.GetComponent<Animation>()["Take 001"].normalizedTime=fNum;

					gameObject.GetComponent<UIParticleUnsacleTime>().ResetFenzi(fNum);


					// Records that a move took place and enables the Blur on child 1 of this
					// object's child 1.
					DNAMoveElementBool=true;
					gameObject.transform.GetChild (1).GetChild (1).GetComponent<Blur> ().enabled = true;
					
					break;
				}
			}
		}
		// A MoveNum of 99 ends the method here, leaving the ring Animator and every alpha tween
		// unchanged.
		if (MoveNum == 99) {
			return;
		} else {
			// Stepping rules: -1 wraps to -19; any other negative value except -19 rises by one,
			// so -8 becomes -7; -19 stays as it is; a positive value is negated, so 4 becomes -4;
			// zero is left unchanged.
			if (MoveNum == -1) {
				MoveNum = -19;
			} else if (MoveNum < 0) {
				if (MoveNum != -19) {
					MoveNum++;
				}
			} else if (MoveNum > 0) {				
				MoveNum *= -1;
			}
		}

		
		
		// The stepped value goes to the ring Animator's MoveNum integer parameter, and that
		// Animator runs at 1.5 times speed.
		SkillYuanHuan.GetComponent<Animator>().SetInteger("MoveNum",MoveNum);
		SkillYuanHuan.GetComponent<Animator>().speed=1.5f;

		// Gives every child a TweenAlpha, adding one where it is missing, with a default target of
		// 0.1 over 0.15 s from the sprite's current alpha. Any slot the next loop does not name
		// keeps this dimmed target.
		for (int i = 0; i < toMoveGameObject.transform.childCount; i++) {
			GameObject Obj = toMoveGameObject.transform.GetChild (i).gameObject;

				TweenAlpha Ta = Obj.GetComponent<TweenAlpha> ();
				if (Ta == null) {
						
						Ta = Obj.AddComponent<TweenAlpha> ();
				}

				Ta.duration = 0.15f;
				Ta.from = Obj.GetComponent<UISprite> ().alpha;
				Ta.to = 0.1f;

		}

		// Treats the children as a ring of 18 slots, indices 0 to 17, and sets fade targets around
		// the toggled slot, which after the move above is the newly selected one. Every branch
		// follows the same pattern: the slot and its neighbours at distance 1 go to 1, distance 2
		// goes to 0.8, and distance 3 goes to 0.4, wrapping past either end.
		for (int i = 0; i < toMoveGameObject.transform.childCount; i++) {
			GameObject Obj = toMoveGameObject.transform.GetChild (i).gameObject;
			// Every child gets zero delay and its current alpha as the start value, whether or not
			// it is selected.
			Obj.GetComponent<TweenAlpha> ().delay = 0f;
			Obj.GetComponent<TweenAlpha> ().from = Obj.GetComponent<UISprite> ().alpha;
			if (Obj.GetComponent<UIToggle> ().value) {
				// Slots 0, 1, 2, 15, 16 and 17 need explicit branches because their neighbours
				// wrap. For example, with slot 1 selected, distance 2 backward is slot 17 and
				// distance 3 is slot 16.
				if (i == 0) {
					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;
					
					Obj = toMoveGameObject.transform.GetChild (1).gameObject; 

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;

					Obj = toMoveGameObject.transform.GetChild (2).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

				
					Obj = toMoveGameObject.transform.GetChild (3).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f; 

					
					// The backward neighbours of slot 0 wrap to 17, 16 and 15, and the sequence
					// for slot 0 runs 17 at 1, 16 at 0.8 and 15 at 0.4.
					Obj = toMoveGameObject.transform.GetChild (15).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f; 


					Obj = toMoveGameObject.transform.GetChild (16).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;


					
					Obj = toMoveGameObject.transform.GetChild (17).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;
					

				} else if (i == 1) {
					// For slot 1, slots 0 and 2 go to 1, slots 17 and 3 go to 0.8, and slots 16
					// and 4 go to 0.4.
					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;


					
					Obj = toMoveGameObject.transform.GetChild (16).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;


					
					Obj = toMoveGameObject.transform.GetChild (17).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

					Obj = toMoveGameObject.transform.GetChild (0).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;
		
					Obj = toMoveGameObject.transform.GetChild (2).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;


					Obj = toMoveGameObject.transform.GetChild (3).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;
					
					Obj = toMoveGameObject.transform.GetChild (4).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;
					

				
				} else if (i == 2) {
					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;

					
					Obj = toMoveGameObject.transform.GetChild (17).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;

				
					Obj = toMoveGameObject.transform.GetChild (0).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

				
					Obj = toMoveGameObject.transform.GetChild (1).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to =1f;


					Obj = toMoveGameObject.transform.GetChild (3).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to =1f;


					Obj = toMoveGameObject.transform.GetChild (4).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

				
					Obj = toMoveGameObject.transform.GetChild (5).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to =  0.4f;
				


				} else if (i == 15) {
					// For slot 15, the forward neighbours are 16, 17 and then 0 after wrapping;
					// the backward neighbours are 14, 13 and 12.
					Obj.GetComponent<TweenAlpha> ().duration =  0.15f;
					Obj.GetComponent<TweenAlpha> ().to =  1f;

				
					Obj = toMoveGameObject.transform.GetChild (16).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;

				
					Obj = toMoveGameObject.transform.GetChild (17).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

				
					Obj = toMoveGameObject.transform.GetChild (0).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;


				
					Obj = toMoveGameObject.transform.GetChild (14).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;

					
					Obj = toMoveGameObject.transform.GetChild (13).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;


					
					Obj = toMoveGameObject.transform.GetChild (12).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;


				} else if (i == 16) {
					// For slot 16, the forward side wraps through 17, 0 and 1, and the backward
					// side is 15, 14 and 13.
					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;

				
					Obj = toMoveGameObject.transform.GetChild (17).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;


				
					Obj = toMoveGameObject.transform.GetChild (0).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

				
					Obj = toMoveGameObject.transform.GetChild (1).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;


					
					Obj = toMoveGameObject.transform.GetChild (15).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;


					Obj = toMoveGameObject.transform.GetChild (14).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

			
					Obj = toMoveGameObject.transform.GetChild (13).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;


				} else if (i == 17) {
					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to =1f;
	
					Obj = toMoveGameObject.transform.GetChild (16).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;


				
					Obj = toMoveGameObject.transform.GetChild (15).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

				
					Obj = toMoveGameObject.transform.GetChild (14).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;


					
					Obj = toMoveGameObject.transform.GetChild (0).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;


					Obj = toMoveGameObject.transform.GetChild (1).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

				
					Obj = toMoveGameObject.transform.GetChild (2).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;
				} else {
					// Slots 3 to 14 have all six neighbours inside 0 to 17, so plain offsets from
					// i-3 to i+3 work. For example, slot 8 sets slots 7 to 9 to 1, slots 6 and 10
					// to 0.8, and slots 5 and 11 to 0.4.
					Obj.GetComponent<TweenAlpha> ().duration =  0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;
					
					Obj = toMoveGameObject.transform.GetChild (i - 1).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;

				
					Obj = toMoveGameObject.transform.GetChild (i-2).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;
					
					Obj = toMoveGameObject.transform.GetChild (i-3).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;


					Obj = toMoveGameObject.transform.GetChild (i+1).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 1f;

					
					Obj = toMoveGameObject.transform.GetChild (i+2).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration =0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.8f;

			
					Obj = toMoveGameObject.transform.GetChild (i+3).gameObject;

					Obj.GetComponent<TweenAlpha> ().duration = 0.15f;
					Obj.GetComponent<TweenAlpha> ().to = 0.4f;
				}
			}


		}

		// Sets the target to 0 for slots outside each active container's allowed range. With the
		// Two flag off, every slot from 6 up fades out. With it on but the Tree flag off, slots
		// from 12 up fade out. With both on, no slot is forced to 0. SkillDNAOne uses the
		// unsuffixed flags.
		for (int i = 0; i < SkillDNAOne.transform.childCount; i++) {
			// An inactive container's children keep the targets they already had.
			if (SkillDNAOne.activeInHierarchy) {
				GameObject slot = SkillDNAOne.transform.GetChild (i).gameObject;
			
				if (!DNAMoveTwoBool) {
					// Keeps indices 0 to 5 and applies to every index above 5.
					if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i !=5) {
						slot.GetComponent<TweenAlpha> ().to = 0f;
					}
				}

				if (!DNAMoveTreeBool) {
					// Keeps indices 0 to 11 and applies to every index from 12 up.
					if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6 && i != 7 && i != 8 && i != 9 && i != 10 && i != 11) {
						slot.GetComponent<TweenAlpha> ().to = 0f;
					}
				}
			}
		}

		// Same range rule for SkillDNATwo, driven by the flags ending in 02.
		for (int i = 0; i < SkillDNATwo.transform.childCount; i++) {
			if (SkillDNATwo.activeInHierarchy) {
				GameObject slot = SkillDNATwo.transform.GetChild (i).gameObject;
				if (!DNAMoveTwoBool02) {
					if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i !=5) {
						slot.GetComponent<TweenAlpha> ().to = 0f;
					}
				}


				if (!DNAMoveTreeBool02) {
					if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6 && i != 7 && i != 8 && i != 9 && i != 10 && i != 11) {
						slot.GetComponent<TweenAlpha> ().to = 0f;
					}
				}
			}
		}

				// Same range rule for SkillDNAThree, driven by the flags ending in 03.
				for (int i = 0; i < SkillDNAThree.transform.childCount; i++) {
					if (SkillDNAThree.activeInHierarchy) {
						GameObject slot = SkillDNAThree.transform.GetChild (i).gameObject;
						if (!DNAMoveTwoBool03) {
							if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i !=5) {
								slot.GetComponent<TweenAlpha> ().to = 0f;
							}
						}
			
						
						if (!DNAMoveTreeBool03) {
							if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4 && i != 5 && i != 6 && i != 7 && i != 8 && i != 9 && i != 10 && i != 11) {
								slot.GetComponent<TweenAlpha> ().to = 0f;
							}
						}
					}
				}

				GameObject movedSlot;
				// The alpha tweens are enabled only after every from and to value above is final,
				// so each one starts with the targets set during this call, including the zeros
				// from the range rule.
				for (int i = 0; i < toMoveGameObject.transform.childCount; i++) {
					movedSlot = toMoveGameObject.transform.GetChild (i).gameObject;
						movedSlot.GetComponent<TweenAlpha> ().enabled = true;
					
				}


	}


}
