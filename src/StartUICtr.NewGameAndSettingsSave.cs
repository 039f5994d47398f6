/*
 * Drives the start-menu screens for loading a save, confirming the load, choosing difficulty for a
 * new game and the new-game inherit dialog, and it writes the settings panel back to storage. Each
 * input handler reads InputManager for one key press, moves the highlight across sibling UIToggle
 * children, and on Enter hands off by starting CoroutineLoadEnter or by setting startChangeSence.
 * NewGameSelect and NewGameChooseJC share the NewGameSureIsActive flag: only one of them acts in a
 * given call. SetShow maps the MoveSetNum cursor onto a single highlighted settings row and the
 * panel that holds it.
 */
using UnityEngine;
using XInputDotNetPure;
using System;
using Lemon;
using DG.Tweening;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using System.Linq;
using Assets.Scripts.Model.DAL;

public partial class StartUICtr : MonoBehaviour
{
	 /// <summary>
	 /// Finds the checked toggle in LoadGameGrid and loads the save that its position names. Child
	 /// 0 is the autosave and child i is "SaveGameStatus" plus i, so the third child (i = 2) looks
	 /// up "SaveGameStatus2". EnterGateBool is set before the coroutine starts, so a later call
	 /// cannot start a second load.
	 /// </summary>
	 void CoroutineChoiseLoad()
	{
		//遍历子节点（Toggle）
		for (int i = 0; i < LoadGameGrid.transform.childCount; i++) {
			//获取toggle控件
			if (LoadGameGrid.transform.childCount != 0) {
				GameObject go = LoadGameGrid.transform.GetChild (i).gameObject;
				//检查toggle值
				if (go.GetComponent<UIToggle>().value == true) {
					// Runs for every checked toggle before the lookup, even when no save with the
					// matching ID exists.
					SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
					IMGameTable myGameTable = null;
					if (i == 0) {
						myGameTable = SingletonBase<StatusManager>.Instance.GetGameList ().FirstOrDefault (c => c.ID == "AutoSaveGameStatus");
					}
					else {
						myGameTable = SingletonBase<StatusManager>.Instance.GetGameList ().FirstOrDefault (c => c.ID == "SaveGameStatus" + (i).ToString());
					}
					if (myGameTable != null && !EnterGateBool) {
						EnterGateBool = true;
						// With a DLC selected, the save's own MapName is ignored and the scene
						// name comes from SelectDlcNum. Numbers of 10 or more are reduced mod 10,
						// and one is added to give a two-digit suffix. For example, 12 becomes 2
						// and loads "DLCLevel03".
						if (IsSelectDLC == true) {
							LMapStatus.DlcLevelNum = Int32.Parse (SelectDlcGateNum);
							int dlcnum = SelectDlcNum;
							if (dlcnum >= 10) {
								dlcnum = dlcnum % 10;
							}
							// Index 9 becomes 10, which already has two digits, so it takes no
							// leading zero and gives "DLCLevel10".
							if (dlcnum == 9) {
								StartCoroutine (CoroutineLoadEnter ("DLCLevel" + (dlcnum + 1), Vector3.zero, myGameTable.ID, false));
							} else {
								StartCoroutine (CoroutineLoadEnter ("DLCLevel0" + (dlcnum + 1), Vector3.zero, myGameTable.ID, false));
							}
						} else {
							StartCoroutine (CoroutineLoadEnter (myGameTable.MapName,Vector3.zero,myGameTable.ID,false));
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Handles the yes/no confirm face shown before a save is loaded. Up and Down both just swap
	/// the two toggles, because there are only two choices.
	/// </summary>
	void Confirm(){
		if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down) || InputManager.HaveInput(InputCode.Up, KeyPressType.Down)) {
			if (yesobj.GetComponent<UIToggle> ().value == true) {
				yesobj.GetComponent<UIToggle> ().value = false;
				noobj.GetComponent<UIToggle> ().value = true;
			} else {
				yesobj.GetComponent<UIToggle> ().value = true;
				noobj.GetComponent<UIToggle> ().value = false;
			}
			UISoundCtr.PlayUISoundClip ("browse-menu");
            
		}
		// The return after Enter keeps a Cancel press in the same frame from also being handled.
		// With neither toggle on, Enter does nothing.
		if (InputManager.HaveInput (InputCode.UIEnter, KeyPressType.Down)) {
			if (yesobj.GetComponent<UIToggle> ().value == true) {
				UISoundCtr.PlayUISoundClip ("Gamestart");
                CoroutineChoiseLoad ();
			} else if (noobj.GetComponent<UIToggle> ().value == true) {
				UISoundCtr.PlayUISoundClip ("back");
				noobj.GetComponent<UIToggle> ().value = false;
				yesobj.GetComponent<UIToggle> ().value = false;
				confirmFace.SetActive (false);
				loadFace.SetActive (true);


			}
			return;
		}
		// Cancel clears both toggles so the next time the confirm face opens, neither choice
		// starts out highlighted.
		if (InputManager.HaveInput (InputCode.UICancel, KeyPressType.Down)) {
			yesobj.GetComponent<UIToggle> ().value = false;
			noobj.GetComponent<UIToggle> ().value = false;
			confirmFace.SetActive (false);
			loadFace.SetActive (true);
			UISoundCtr.PlayUISoundClip ("back");


		}
	}
	
	/// <summary>
	/// Handles the difficulty list. NewGameChooseJC owns the input while the inherit dialog is
	/// open, which is why this method returns early then.
	/// </summary>
	void NewGameSelect(){
		if (NewGameSureIsActive) {
			return;
		}
		if (InputManager.HaveInput (InputCode.UICancel, KeyPressType.Down)) {
			// Every child that has a UIToggle is cleared. The TweenAlpha is reset so the fade
			// plays again the next time the panel is shown.
			for (int i = 0; i < NewGameSelectJieMian.transform.childCount; i++) {
				GameObject go = NewGameSelectJieMian.transform.GetChild (i).gameObject;
				//检查toggle值
				if (go.GetComponent<UIToggle> () != null) {
					go.GetComponent<UIToggle> ().value = false;
				}
			}
            NewGameSelectJieMian.SetActive (false);
            mainFace.SetActive(true);
            NewGameSelectJieMian.GetComponent<TweenAlpha>().ResetToBeginning();
            UISoundCtr.PlayUISoundClip("back");

        }
		if (InputManager.HaveInput (InputCode.Down, KeyPressType.Down)) {
            UISoundCtr.PlayUISoundClip("browse-menu");
            // Down only scans the first two children. Moving from index 1 wraps to index 0; moving
            // from index 0 goes to index 1.
            for (int i = 0; i < 2; i++) {
				GameObject go = NewGameSelectJieMian.transform.GetChild (i).gameObject;
				if (go.GetComponent<UIToggle> ().value == true && i != (NewGameSelectJieMian.transform.childCount - 1)) {
					go.GetComponent<UIToggle> ().value = false;
					if (i == 1) {
						go = NewGameSelectJieMian.transform.GetChild (0).gameObject;
					} else {
						go = NewGameSelectJieMian.transform.GetChild (i + 1).gameObject;
					}
					go.GetComponent<UIToggle> ().value = true;
					break;
				}
			}
		}
		if (InputManager.HaveInput (InputCode.Up, KeyPressType.Down)) {
            UISoundCtr.PlayUISoundClip("browse-menu");
            // Up has no wrap: a highlight on index 0 stays there, and index 1 moves to index 0.
            for (int i = 0; i < 2; i++) {
				GameObject go = NewGameSelectJieMian.transform.GetChild (i).gameObject;
				if (go.GetComponent<UIToggle> ().value == true && i != 0) {
					go.GetComponent<UIToggle> ().value = false;

					go = NewGameSelectJieMian.transform.GetChild (i - 1).gameObject;
					go.GetComponent<UIToggle> ().value = true;

					break;
				}
			}
		}
		if (InputManager.HaveInput (InputCode.UIEnter, KeyPressType.Down)) {
			// Difficulty is the 1-based position of the first checked child, so the second child
			// gives 2. If nothing is checked, it stays 1. The value is stored in GStatus before
			// any branch decides what happens next.
			int difficulty = 1;
			for (int i = 0; i < NewGameSelectJieMian.transform.childCount; i++) {
				GameObject go = NewGameSelectJieMian.transform.GetChild (i).gameObject;
				//检查toggle值
				if (go.GetComponent<UIToggle> ().value == true) {
					difficulty = i + 1;
					break;
				}
			}
			SingletonBase<StatusManager>.Instance.GStatus.DifficultyLevel = difficulty;
			// When PassGateIMRole is set, the inherit dialog opens with the toggle at child index
			// 1 preselected and index 0 cleared. From then on, NewGameChooseJC handles input.
			if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassGateIMRole != null) {
                UISoundCtr.PlayUISoundClip("browse-menu");
                NewGameSure.SetActive (true);
				NewGameSure.transform.GetChild (1).GetChild (1).GetChild (0).GetComponent<UIToggle>().value = false;
				NewGameSure.transform.GetChild (1).GetChild (1).GetChild (1).GetComponent<UIToggle> ().value = true;
			} else {
				// When first-time setup has not been done, the first-setting panel opens on handle
				// plan 0 with its first of three plan toggles checked. Otherwise the scene change
				// starts directly.
				if (!SingletonBase<OtherStatusManager>.Instance.OtherStatus.isFirstSetting) {
                    UISoundCtr.PlayUISoundClip("browse-menu");
                    NewGameSelectJieMian.SetActive (false);
					FirstSettingPanel.SetActive (true);
					FirstSettingComfirm.SetActive (false);
					FirstSettingPanel.transform.GetChild (2).GetChild (0).GetComponent<UISprite> ().spriteName = "HandlePlan_0";
					FirstSettingPanel.transform.GetChild (2).GetChild (2).GetComponent<UIToggle> ().value = true;
					FirstSettingPanel.transform.GetChild (2).GetChild (3).GetComponent<UIToggle> ().value = false;
					FirstSettingPanel.transform.GetChild (2).GetChild (4).GetComponent<UIToggle> ().value = false;
				} else {
                    UISoundCtr.PlayUISoundClip("Gamestart");
                    startChangeSence = true;
				}
			}


		}


	}
	/// <summary>
	/// Runs the inherit dialog. The else-if chain handles at most one of Left, Right, Enter or
	/// Cancel per call, in that priority.
	/// </summary>
	void NewGameChooseJC(){
		if (!NewGameSureIsActive) {
			return;
		}
		UIToggle no = NewGameSure.transform.GetChild (1).GetChild(1).GetChild(0).GetComponent<UIToggle>();
		UIToggle yes = NewGameSure.transform.GetChild (1).GetChild(1).GetChild(1).GetComponent<UIToggle>();

		if (InputManager.HaveInput (InputCode.Left, KeyPressType.Down)) {
            UISoundCtr.PlayUISoundClip("browse-menu");
            no.value = true;
			yes.value = false;
		}
		else if (InputManager.HaveInput (InputCode.Right, KeyPressType.Down)) {
            UISoundCtr.PlayUISoundClip("browse-menu");
            no.value = false;
			yes.value = true;
		}
		else if (InputManager.HaveInput (InputCode.UIEnter, KeyPressType.Down)) {
            UISoundCtr.PlayUISoundClip("Gamestart");

            // InheritEquipment follows the toggle held in no (child 0). Since NewGameSelect opens
            // the dialog with child 1 checked, pressing Enter straight away sets it false.
            if (no.value) {
				LGame.InheritEquipment = true;
			} else {
				LGame.InheritEquipment = false;
			}
			startChangeSence = true;
			NewGameSure.SetActive(false);
            

        }
		else if (InputManager.HaveInput (InputCode.UICancel, KeyPressType.Down)) {
            UISoundCtr.PlayUISoundClip("back");
            NewGameSure.SetActive(false);
           

        }
	}
	/// <summary>
	/// Splits on every colon and keeps empty pieces, so "a::b" gives ["a", "", "b"]. The same array
	/// is stored in CommonParas and returned.
	/// </summary>
	public string[] Analysis(string c)
	{ CommonParas = c.Split(new string[] { ":" }, StringSplitOptions.None); return CommonParas; }
	/// <summary>
	/// Collects the settings panel's current values and persists them. Volumes are the fillAmount
	/// of each slider's fill sprite; NGUI keeps that value in the 0 to 1 range. Note that row 1 is
	/// effect volume and row 2 is music.
	/// </summary>
	public void SavaSetCtr()
	{
		float master = setUI.transform.GetChild (1).GetChild (0).GetChild(0).GetComponent<UISprite> ().fillAmount;
		float music = setUI.transform.GetChild (1).GetChild (2).GetChild(0).GetComponent<UISprite> ().fillAmount;
		float effect = setUI.transform.GetChild (1).GetChild (1).GetChild(0).GetComponent<UISprite> ().fillAmount;
		bool fullScreen = false;
		// Each on/off option is read back by comparing its label text with the localized
		// "NewUICtr_Yes" string. Any other text counts as off.
		if (setUI.transform.GetChild (1).GetChild (7).GetChild(0).GetComponent<UILabel> ().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes")) {
			fullScreen = true;
		}
		bool isVBlank = false;
		if (SetVBlank.transform.GetChild (0).GetComponent<UILabel> ().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes")) {
			isVBlank = true;
		}
		bool isUseSsao = false;
		if (setUI.transform.GetChild (1).GetChild (4).GetChild (0).GetComponent<UILabel> ().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes")) {
			isUseSsao = true;
		}
		else {
			isUseSsao = false;
		}
		bool isUseMotionBlur = false;
		if (setUI.transform.GetChild (1).GetChild (5).GetChild (0).GetComponent<UILabel> ().text == LOtherLanguageInfo.GetValue("NewUICtr_Yes")) {
			isUseMotionBlur = true;
		}
		QualityLevel values = this.QllEnum;
		// The handle plan is stored and saved through OtherStatusManager before the game settings
		// are written. Language and isVBlank are set on GameSetting directly, and the remaining
		// values go through LGameSetting.SaveSetting together with the W and H fields.
		SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan = this.SelectPlan;
		SingletonBase<OtherStatusManager>.Instance.Save ();
		SingletonBase<GameSettingManager>.Instance.GameSetting.Language = LGame.GetLanguageValue (SetLanguage.transform.GetChild (0).GetComponent<UILabel>().text,"CH");
		SingletonBase<GameSettingManager>.Instance.GameSetting.isVBlank = isVBlank;
		LGameSetting.SaveSetting (master, music, effect, W, H, fullScreen, isUseSsao, isUseMotionBlur, values);
	}

	/// <summary>
	/// Key rows are the children of setUI child 2, in a fixed order. Each row's child 1 holds the
	/// UIInput text passed to SetInputKey, so row 0 is Up and row 13 is ShortcutUsed. These are the
	/// same indices that SetShow uses for SettingUp through SettingUseProp.
	/// </summary>
	public void SavaSetButton()
	{
		string up = setUI.transform.GetChild (2).GetChild (0).GetChild (1).GetComponent<UIInput> ().value;
		LGameSetting.SetInputKey (InputCode.Up,up);
         string down = setUI.transform.GetChild (2).GetChild (1).GetChild (1).GetComponent<UIInput> ().value;
        LGameSetting.SetInputKey (InputCode.Down,down);
		LGameSetting.SetInputKey (InputCode.Left,setUI.transform.GetChild (2).GetChild (2).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Right,setUI.transform.GetChild (2).GetChild (3).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Attack1,setUI.transform.GetChild (2).GetChild (4).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Attack2,setUI.transform.GetChild (2).GetChild (5).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Jump,setUI.transform.GetChild (2).GetChild (6).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.LeftDodge,setUI.transform.GetChild (2).GetChild (7).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.RightDodge,setUI.transform.GetChild (2).GetChild (8).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Skill1,setUI.transform.GetChild (2).GetChild (9).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Skill2,setUI.transform.GetChild (2).GetChild (10).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Skill3,setUI.transform.GetChild (2).GetChild (11).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.Skill4,setUI.transform.GetChild (2).GetChild (12).GetChild (1).GetComponent<UIInput> ().value);
		LGameSetting.SetInputKey (InputCode.ShortcutUsed,setUI.transform.GetChild (2).GetChild (13).GetChild (1).GetComponent<UIInput> ().value);
	}
	void StartQualityLevel()
	{
	}
	/// <summary>
	/// Re-fetches every settings row from fixed child indices, clears all their toggles, then turns
	/// on the one chosen by MoveSetNum. The hierarchy order under setUI must match these indices.
	/// </summary>
	void SetShow(){
		SetSD = setUI.transform.GetChild (0).GetChild (0).gameObject;
		SetCtr = setUI.transform.GetChild (0).GetChild (1).gameObject;
		SetSB = setUI.transform.GetChild (0).GetChild (2).gameObject;
		MasterVolume = setUI.transform.GetChild (1).GetChild (0).gameObject;
		EffectVolume = setUI.transform.GetChild (1).GetChild (1).gameObject;
		MusicVolume = setUI.transform.GetChild (1).GetChild (2).gameObject;
		ResolutionRatio = setUI.transform.GetChild (1).GetChild (3).gameObject;
		SSAO = setUI.transform.GetChild (1).GetChild (4).gameObject;
		MotionBlur = setUI.transform.GetChild (1).GetChild (5).gameObject;
		Renderer = setUI.transform.GetChild (1).GetChild (6).gameObject;
		FullScreen = setUI.transform.GetChild (1).GetChild (7).gameObject;
		SetVBlank = setUI.transform.GetChild (1).GetChild (8).gameObject;
		SetLanguage = setUI.transform.GetChild (1).GetChild (9).gameObject;
		SetControllerShaking = setUI.transform.GetChild (1).GetChild (10).gameObject;




		SettingUp = setUI.transform.GetChild (2).GetChild (0).gameObject;
		SettingDown = setUI.transform.GetChild (2).GetChild (1).gameObject;
		SettingLift = setUI.transform.GetChild (2).GetChild (2).gameObject;
		SettingRight = setUI.transform.GetChild (2).GetChild (3).gameObject;
		SettingCloseCombat = setUI.transform.GetChild (2).GetChild (4).gameObject;
		SettingRemoteAttack = setUI.transform.GetChild (2).GetChild (5).gameObject;
		SettingJump = setUI.transform.GetChild (2).GetChild (6).gameObject;
		SettingQBlink = setUI.transform.GetChild (2).GetChild (7).gameObject;
		SettingEBlink = setUI.transform.GetChild (2).GetChild (8).gameObject;
		SettingSkill01 = setUI.transform.GetChild (2).GetChild (9).gameObject;
		SettingSkill02 = setUI.transform.GetChild (2).GetChild (10).gameObject;
		SettingSkill03 = setUI.transform.GetChild (2).GetChild (11).gameObject;
		SettingSkill04 = setUI.transform.GetChild (2).GetChild (12).gameObject;
		SettingUseProp = setUI.transform.GetChild (2).GetChild (13).gameObject;

		SettingSB = setUI.transform.GetChild (4).gameObject;


		SetSD.GetComponent<UIToggle> ().value = false;
		SetCtr.GetComponent<UIToggle> ().value = false;
		SetSB.GetComponent<UIToggle> ().value = false;

		MasterVolume.GetComponent<UIToggle> ().value = false;
		EffectVolume.GetComponent<UIToggle> ().value = false;
		MusicVolume.GetComponent<UIToggle> ().value = false;
		ResolutionRatio.GetComponent<UIToggle> ().value = false;
		SSAO.GetComponent<UIToggle> ().value = false;
		MotionBlur.GetComponent<UIToggle> ().value = false;
		Renderer.GetComponent<UIToggle> ().value = false;
		FullScreen.GetComponent<UIToggle> ().value = false;
		SetVBlank.GetComponent<UIToggle> ().value = false;
		SetLanguage.GetComponent<UIToggle> ().value = false;
		SetControllerShaking.GetComponent<UIToggle> ().value = false;


		SettingUp.GetComponent<UIToggle> ().value = false;
		SettingDown.GetComponent<UIToggle> ().value = false;
		SettingLift.GetComponent<UIToggle> ().value = false;
		SettingRight.GetComponent<UIToggle> ().value = false;
		SettingCloseCombat.GetComponent<UIToggle> ().value = false;
		SettingRemoteAttack.GetComponent<UIToggle> ().value = false;
		SettingJump.GetComponent<UIToggle> ().value = false;
		SettingQBlink.GetComponent<UIToggle> ().value = false;
		SettingEBlink.GetComponent<UIToggle> ().value = false;
		SettingSkill02.GetComponent<UIToggle> ().value = false;
		SettingSkill03.GetComponent<UIToggle> ().value = false;
		SettingSkill04.GetComponent<UIToggle> ().value = false;
		SettingSkill01.GetComponent<UIToggle> ().value = false;
		SettingUseProp.GetComponent<UIToggle> ().value = false;

		// MoveSetNum codes: 0 to 1 are tabs, 2 to 9 are display and sound rows, 10 to 22 and 24
		// are key rows, and 23 is the SetSB tab. 25, 35 and 45 are the VBlank, language and
		// controller-shaking rows. 26 to 28 are the three handle plans.
		if (MoveSetNum == 0) {
			SetSD.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 1) {
			SetCtr.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 2) {
			MasterVolume.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 3) {
			EffectVolume.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 4) {
			MusicVolume.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 5) {
			ResolutionRatio.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 6) {
			SSAO.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 7) {
			MotionBlur.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 8) {
			Renderer.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 9) {
			FullScreen.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 10) {
			SettingUp.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 11) {
			SettingDown.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 12) {
			SettingLift.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 13) {
			SettingRight.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 14) {
			SettingCloseCombat.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 15) {
			SettingRemoteAttack.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 16) {
			SettingJump.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 17) {
			SettingQBlink.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 18) {
			SettingEBlink.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 19) {
			SettingSkill01.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 20) {
			SettingSkill02.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 21) {
			SettingSkill03.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 22) {
			SettingSkill04.GetComponent<UIToggle> ().value = true;
        }
        else if (MoveSetNum == 23) {
            SetSB.GetComponent<UIToggle>().value = true;
        }
		else if (MoveSetNum == 24) {
			SettingUseProp.GetComponent<UIToggle> ().value = true;
		}else if (MoveSetNum == 25) {
			SetVBlank.GetComponent<UIToggle> ().value = true;
		}else if (MoveSetNum == 35) {
			SetLanguage.GetComponent<UIToggle> ().value = true;
		}else if (MoveSetNum == 45) {
			SetControllerShaking.GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 26) {
			// The plan codes only swap the three plan toggles on SettingSB; they are not part of
			// the clearing pass above.
			SettingSB.transform.GetChild (2).GetComponent<UIToggle> ().value = true;
			SettingSB.transform.GetChild (3).GetComponent<UIToggle> ().value = false;
			SettingSB.transform.GetChild (4).GetComponent<UIToggle> ().value = false;
		}
		else if (MoveSetNum == 27) {
			SettingSB.transform.GetChild (2).GetComponent<UIToggle> ().value = false;
			SettingSB.transform.GetChild (3).GetComponent<UIToggle> ().value = true;
			SettingSB.transform.GetChild (4).GetComponent<UIToggle> ().value = false;
		} else if (MoveSetNum == 28) {
			SettingSB.transform.GetChild (2).GetComponent<UIToggle> ().value = false;
			SettingSB.transform.GetChild (3).GetComponent<UIToggle> ().value = false;
			SettingSB.transform.GetChild (4).GetComponent<UIToggle> ().value = true;
		}
		// The plan index is the code minus 26, so 27 gives SelectPlan 1 and the preview sprite
		// "HandlePlan_1". The choice is only kept once SavaSetCtr saves it.
		if (MoveSetNum == 26 || MoveSetNum == 27||MoveSetNum == 28) {
			SelectPlan = MoveSetNum - 26;
			SettingSB.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "HandlePlan_" + SelectPlan;
		}
		// Display rows and VBlank show panel 1 and hide panels 2 and 4. Codes 26 to 28, 35 and 45
		// match none of these branches, so the visible panel stays as it is.
		if (MoveSetNum >= 2 && MoveSetNum <= 9 || MoveSetNum == 25) {
			setUI.transform.GetChild (1).gameObject.SetActive (true);
			setUI.transform.GetChild (2).gameObject.SetActive (false);
			setUI.transform.GetChild (4).gameObject.SetActive (false);
			SettingSB.SetActive (false);
		} else if (MoveSetNum == 0) {
			// Returning to tab 0 reloads SelectPlan from saved status, which drops a plan that was
			// picked but not saved.
			SelectPlan = SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan;
			setUI.transform.GetChild (1).gameObject.SetActive (true);
			setUI.transform.GetChild (2).gameObject.SetActive (false);
			setUI.transform.GetChild (4).gameObject.SetActive (false);
			SettingSB.SetActive (false);
		} else if ((MoveSetNum >= 10 && MoveSetNum <= 22) || MoveSetNum == 24) {
			setUI.transform.GetChild (1).gameObject.SetActive (false);
			setUI.transform.GetChild (2).gameObject.SetActive (true);
			setUI.transform.GetChild (4).gameObject.SetActive (false);
			SettingSB.SetActive (false);
		} else if (MoveSetNum == 1) {
			setUI.transform.GetChild (1).gameObject.SetActive (false);
			setUI.transform.GetChild (2).gameObject.SetActive (false);
			setUI.transform.GetChild (4).gameObject.SetActive (true);
			SettingSB.SetActive (true);
			SelectPlan = SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan;
			SettingSB.transform.GetChild (2).GetComponent<UIToggle> ().value = false;
			SettingSB.transform.GetChild (3).GetComponent<UIToggle> ().value = false;
			SettingSB.transform.GetChild (4).GetComponent<UIToggle> ().value = false;
			SettingSB.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "HandlePlan_" + SelectPlan;
			SettingSB.transform.GetChild (SelectPlan + 2).GetComponent<UIToggle> ().value = true;
		} else if (MoveSetNum == 23) {
            SelectPlan = SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan;
            setUI.transform.GetChild(1).gameObject.SetActive(false);
            setUI.transform.GetChild(2).gameObject.SetActive(true);
            setUI.transform.GetChild(4).gameObject.SetActive(false);
            SettingSB.SetActive(false);

            // With code 23, the key panel is visible but every UIInput under it is deselected and
            // disabled, so no key field can take typing. Each UIInput's GameObject must also carry
            // a UIToggle, because its value is cleared here.
            UIInput[] childInputs = setUI.transform.GetChild(2).GetComponentsInChildren<UIInput>(true);
            //遍历输入框
            foreach (UIInput input in childInputs)
            {
                //强制输入框失去焦点
                input.isSelected = false;
                //禁用输入框
                input.enabled = false;
                //toggle值置空
                input.GetComponent<UIToggle>().value = false;
            }
        }
	}
}
