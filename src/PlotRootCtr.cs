/*
 * Runs a dialogue box that shows one EDrama row at a time, chosen by plotN, with its speaker name,
 * text, voice clip and an optional grid of choice buttons. Start loads every row, points the
 * speaker and target objects and pauses the game through SetInDrame, then builds the first line
 * with CreatRoot. Each frame, Update handles the input: Up and Down move the highlight through
 * MoveCtr and SetToggle, and Enter on a highlighted choice runs that choice's events through
 * Executeevent. When no choice grid exists, Enter or the end of the voice clip makes EscOut
 * advance the line, and TimeDelay then moves plotN to NextID and rebuilds. Close fades the box out
 * and destroys it when the chain ends, when every choice is hidden, or when the player walks more
 * than 5 units from the opening spot.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class PlotRootCtr : MonoBehaviour
{

	/// <summary>
	/// ID of the EDrama row on screen; every lookup into list matches against it, and TimeDelay
	/// replaces it with that row's NextID when a line is advanced.
	/// </summary>
	public int plotN;
	GameObject MainDialogLabel; //口水话的label

	GameObject ChooseGrid; //头像选择的grid


	GameObject PlotRootCenter; //口水话底下的节点

	GameObject DramaItems; //选项

	GameObject uiroot;

	public GameObject UseDate;
	/// <summary>
	/// Name of the first visible choice button built by CreatRoot, in the form "Plot_&lt;item
	/// ID&gt;".
	/// </summary>
	public string selectObj;

	/// <summary>
	/// Filled once in Start; rows are found by ID with FirstOrDefault, so a missing ID yields null.
	/// </summary>
	public List<EDrama> list = new List<EDrama>(); //表1的List

	int number;
	int helpnumber;

	UIKeyNavigation ukn;
	/// <summary>
	/// While true, Update adds frame time to time, and TimeDelay rebuilds the box once that passes
	/// 0.04 s, then clears this flag.
	/// </summary>
	public bool Creat;
	float time = 0;
	GameObject player;
	PlayerController pc;
	GameObject[] npcs;
	[HideInInspector]
	public bool UesEnter = false; //用于优化点击enter又再次点击的BUG

	[HideInInspector]
	public int NectPlot;

	int count;


	/// <summary>
	/// Counts choice buttons hidden because their conditions or events failed; EscOut closes the
	/// box when it equals the grid's child count, and it is reset to 0 whenever the grid is
	/// destroyed.
	/// </summary>
	public int noNumber;

	AudioClip dialogaudioAudioClip;

	/// <summary>
	/// Seconds left of the current voice clip, counted down in Update; at 0 or below, EscOut
	/// advances as if Enter were pressed, and 10000 is used when there is no clip, so no
	/// auto-advance happens in practice.
	/// </summary>
	float SoundTime;

	/// <summary>
	/// Player position when the box opened; Update closes the box once the player is more than 5
	/// units from it.
	/// </summary>
	Vector3 OpenPosition;

	UISoundCtr UISoundCtr;

	/// <summary>
	/// The last "browse-menu" sound object played by EscOut, destroyed before the next one is
	/// played so they do not pile up.
	/// </summary>
	GameObject SoundObj;

    /// <summary>
    /// When false, Close leaves the global drama state switched on.
    /// </summary>
    public bool IsExitDramaState = true;


	/// <summary>
	/// Enter debounce: set true by an Enter press at the end of Update, it blocks further Enter
	/// handling until EnterTime reaches 0.4 s of real time.
	/// </summary>
	public bool AlphaBool;
	float EnterTime;

	void Start()
	{
		// LateUpdate ignores Cancel until 10 frames have passed since this count.
		StartFrameCount = Time.frameCount;//记录开始统计的时候真实的帧数，持久存在，不会被销毁
		UISoundCtr = gameObject.GetComponent<UISoundCtr>();
		if (UISoundCtr == null)
		{
			UISoundCtr = gameObject.AddComponent<UISoundCtr>();
		}

		player = LPlayerStatus.GetCurrentPlayer();
		OpenPosition = player.transform.position;

		var defaultCamera = LWeather.GetGateCamera();

		GameObject UICamera = GameObject.Find("");


		uiroot = GameObject.Find("UI Root");
		uipool = uiroot.GetComponent<UIPool>();

		// SetInDrame must run before CreatRoot, because CreatRoot plays the voice on
		// LGame.CurrentTipsObj, which SetInDrame assigns.
		list = LBase.ListAllObject<EDrama>();

		SetInDrame();

		// Layout used here and in CreatRoot: child 0 is the centre node, and its child 2 holds the
		// main label at 0, the nickname at 2, keyboard tips at 3, the nickname backing at 4 and
		// pad tips at 5.
		MainDialogLabel = gameObject.transform.GetChild(0).GetChild(2).GetChild(0).gameObject;

		if (MainDialogLabel == null)
		{
			print("Can not find MainDialogLabel");
			return;
		}

		PlotRootCenter = gameObject.transform.GetChild(0).gameObject;

		if (PlotRootCenter == null)
		{
			print("Can not find PlotRootCenter");
			return;
		}

		CreatRoot();


		GameObject keyboardTips = gameObject.transform.GetChild(0).GetChild(2).GetChild(3).gameObject;
		GameObject padTips = gameObject.transform.GetChild(0).GetChild(2).GetChild(5).gameObject;
		// HandlePlan 0 shows the keyboard hints; any other value shows the gamepad hints.
		if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
		{
			keyboardTips.SetActive(true);
			padTips.SetActive(false);
		}
		else
		{
			keyboardTips.SetActive(false);
			padTips.SetActive(true);
		}
	}

	/// <summary>
	/// Looks up the current row and, only when it has a TalkName, points CurrentTipsObj and
	/// CurrentTargetObj at the scene objects with those names; otherwise the previous objects stay
	/// and are the ones passed to LGame.Pause.
	/// </summary>
	public void SetInDrame()
	{
		EDrama MassageDrama = list.FirstOrDefault(c => c.ID == plotN);

		if (MassageDrama != null && !string.IsNullOrEmpty(MassageDrama.TalkName))
		{
			if (!string.IsNullOrEmpty(MassageDrama.TalkName))
			{
				LGame.CurrentTipsObj = GameObject.Find(MassageDrama.TalkName);

			}

			if (!string.IsNullOrEmpty(MassageDrama.TalkTarget))
			{
				LGame.CurrentTargetObj = GameObject.Find(MassageDrama.TalkTarget);
			}

		}


		List<GameObject> tempList = new List<GameObject>();
		tempList.Add(LGame.CurrentTipsObj);
		tempList.Add(LGame.CurrentTargetObj);

		//把对话的人和摄像头都赋值给一个暂时游戏物体组
		LGame.Pause(gameObject, false, false, tempList);
		LGame.SetDrama(true);
	}

	void Update()
	{
		if (LGame.IsStop)
		{
			return;
		}


		// Nothing below runs while the UI root is missing, a smithy screen is open or other UI
		// windows are listed, so input and timers freeze.
		if (uiroot == null || uiroot.GetComponent<UIGlobCtr>().SmithyUI != null || uiroot.GetComponent<UIGlobCtr>().UIList.Count > 0)
		{
			return;
		}

		if (gameObject.activeInHierarchy == true)
		{
			uiroot.GetComponent<UIGlobCtr>().pl = gameObject;
		}

		// Enter on a choice: the grid's children are compared with CurrentSelected, and the match
		// has its item events run.
		if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
		{

			if (AlphaBool == true)
				return;

			GameObject OneMainDialogGA = GameObject.Find("PlotRootGrid");
			if (OneMainDialogGA != null)
			{
				if (uiroot.GetComponent<UIGlobCtr>().SmithyUI == null)
				{
					for (int i = 0; i < OneMainDialogGA.transform.childCount; i++)
					{
						if (OneMainDialogGA.transform.GetChild(i) == CurrentSelected)
						{
							Sound.PlayUISoundClip("confirm-window");
							Executeevent(OneMainDialogGA.transform.GetChild(i).gameObject);
						}
					}
				}
			}
		}

		SoundTime -= Time.deltaTime;

		if (Creat == true)
		{
			time += Time.deltaTime;
		}

		// Keeps removing the choice grid each frame after an advance; when one is found,
		// DestoryOld also sets Creat, which starts the rebuild timer.
		if (UesEnter == true)
		{
			DestoryOld();

		}

		// EscOut may start an advance; then MoveCtr moves the highlight, and TimeDelay rebuilds
		// once the delay has passed.
		EscOut();

		MoveCtr();

		TimeDelay();

		if (ChooseGrid != null)
		{
			ChooseGrid.GetComponent<UIGrid>().enabled = true;
		}

		if (player != null)
		{
			if (Vector3.Distance(player.transform.position, OpenPosition) > 5)
			{
				Close();
			}
		}

		if (AlphaBool == true)
		{
			EnterTime += RealTime.deltaTime;
			if (EnterTime >= 0.4f)
			{
				EnterTime = 0;
				AlphaBool = false;
			}
		}

		// This is checked after the Enter handling above, so the first press is acted on in this
		// frame, and presses in the next 0.4 s are ignored.
		if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
		{
			if (AlphaBool == false)
				AlphaBool = true;
		}
	}

	float StartFrameCount;
	void LateUpdate()
	{
		if (Time.frameCount - StartFrameCount < 10)
		{
			return;
		}

		// Cancel ends the plot through EventProcessor.EscPlot with the parameter "true", but only
		// when the current row has CanEsc set.
		EDrama MassageDrama = list.FirstOrDefault(c => c.ID == plotN);
		if (MassageDrama != null)
		{
			if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down) && MassageDrama.CanEsc)
			{
				OneEvent tempEvent = new OneEvent();
				tempEvent.Params.Add("true");
				EventProcessor.EscPlot(tempEvent);
				return;
			}
		}
	}

	void CreatRoot()
	{
		// Leftover dialog boxes and the sound-effect object are removed with DestroyImmediate, so
		// they are already gone when the new box content is built below.
		GameObject RootGameObj = GameObject.Find("DialogBox(Clone)");
		GameObject SayObj = GameObject.Find("DialogCrt(Clone)");
		GameObject SoundSource = GameObject.Find("SoundEffObj");
		if (SoundSource != null)
		{
			DestroyImmediate(SoundSource);
		}


		if (RootGameObj != null)
		{
			DestroyImmediate(RootGameObj);
		}

		if (SayObj != null)
		{
			DestroyImmediate(SayObj);
			UIGlobCtr.Dialog = null;
		}



		EDrama MassageDrama = list.FirstOrDefault(c => c.ID == plotN);
		string NickNameText = MassageDrama.TalkNickName;


		GameObject NickName = gameObject.transform.GetChild(0).GetChild(2).GetChild(2).gameObject;
		GameObject NickNameSton = gameObject.transform.GetChild(0).GetChild(2).GetChild(4).gameObject;
		// "None" hides both the name and its backing; an empty name shows a blank label without
		// the backing; any other text shows both.
		if (NickNameText == "None")
		{
			if (NickName != null)
			{
				NickName.SetActive(false);

				if (NickNameSton != null)
				{
					NickNameSton.SetActive(false);
				}
			}
		}
		else
		{
			NickName.SetActive(true);
			if (string.IsNullOrEmpty(NickNameText))
			{
				NickName.GetComponent<UILabel>().text = string.Empty;
				if (NickNameSton != null)
				{
					NickNameSton.SetActive(false);
				}
			}
			else
			{
				NickNameSton.SetActive(true);
				NickName.GetComponent<UILabel>().text = NickNameText; //赋值NickName的label显示文本内容

			}
		}





		string MainDialogLabelText = MassageDrama.Content;
		MainDialogLabel.GetComponent<UILabel>().text = MainDialogLabelText;//赋值主要对话的label显示文本内容




		if (!string.IsNullOrEmpty(MainDialogLabelText))
		{
			GameObject MainDialogGameObj = GameObject.Find("MainDialog");
			// Texts of up to 35 characters use the one-line "dialogone" background, and longer
			// ones use "dialogtwo"; a 36-character line gets "dialogtwo". MakePixelPerfect then
			// resizes the sprite to fit it.
			if (MainDialogLabelText.Length <= 35)
			{
				MainDialogGameObj.GetComponent<UISprite>().spriteName = "dialogone";
			}
			else if (MainDialogLabelText.Length > 35)
			{
				MainDialogGameObj.GetComponent<UISprite>().spriteName = "dialogtwo";
			}
			else
			{
				MainDialogGameObj.GetComponent<UISprite>().spriteName = string.Empty;
			}




			MainDialogGameObj.GetComponent<UISprite>().MakePixelPerfect();

			Sound.CloseSayGreet(LGame.CurrentTipsObj);
			Sound.SayDrama(MassageDrama.Sound, LGame.CurrentTipsObj, MassageDrama.ID);
            if (!string.IsNullOrEmpty(MassageDrama.Sound))
            {
                dialogaudioAudioClip = Sound.GetAudioClip("SoundClips/PlotSoundClips/" + MassageDrama.Sound);
            }
            else
            {
                dialogaudioAudioClip = null;
            }
			


			// With a 3.5 s clip, SoundTime is 3.5, so a line with no choices advances by itself
			// about 3.5 s after it appears; without a clip, 10000 leaves it waiting for Enter.
			if (dialogaudioAudioClip == null)
			{
				SoundTime = 10000f;
			}
			else
			{
				SoundTime = dialogaudioAudioClip.length;
				if (SoundTime < 0)
				{
					SoundTime = 10000f;
				}
			}




		}
		else
		{
			// An empty text gets no background sprite and no auto-advance.
			SoundTime = 10000f;
			GameObject MainDialogGameObj = GameObject.Find("MainDialog");
			MainDialogGameObj.GetComponent<UISprite>().spriteName = string.Empty;
		}




		if (MassageDrama.DramaItems.Count > 0)
		{
			//生成滚动底图
			var temp_obj = Instantiate(uipool.PlotRootGridAll) as GameObject;
			temp_obj.transform.SetParent(PlotRootCenter.transform);
			temp_obj.transform.localScale = new Vector3(1, 1, 1);
			temp_obj.transform.localPosition = new Vector3(840, -971, 0);
			// EscOut and DestoryOld find the grid by this exact name.
			temp_obj.name = "PlotRootGridAll(Clone)";

			//获得滚动底图下面的滚动grid;
			ChooseGrid = GameObject.Find("PlotRootGrid");


			int tempNumber = 0;
			List<GameObject> tempGameObjectList = new List<GameObject>();

			List<EDramaItem> tempDramaItems = MassageDrama.DramaItems;

			// Choices are shown in IndexID order, and only items whose DramaID equals this row's
			// ID are built.
			tempDramaItems = tempDramaItems.OrderBy(e => e.IndexID).ToList();

			for (int i = 0; i < tempDramaItems.Count; i++)
			{
				if (tempDramaItems[i].DramaID == MassageDrama.ID)
				{
					DramaItems = Instantiate(uipool.Content) as GameObject;
					if (DramaItems != null)
					{

						var dramaitem = LBase.Get<EDramaItem>(tempDramaItems[i].ID);
						var role = LPlayerStatus.GetCurrentPlayerStatus();
						//如果可选择，并且已经选择了，那么选项显示灰颜色
						if (dramaitem.ShowSelectedState && role.SelectedDramaItemList.Any(c=>c== dramaitem.ID))
						{
							DramaItems.transform.GetChild(0).GetComponent<UILabel>().color = new Color(0.68f, 0.68f, 0.68f);
						}
						else
						{
							DramaItems.transform.GetChild(0).GetComponent<UILabel>().color = new Color(1f, 1f, 1f);
						}

						DramaItems.transform.SetParent(ChooseGrid.transform);
						DramaItems.transform.localPosition = new Vector3(90, 0, 0);
						DramaItems.transform.localScale = new Vector3(1, 1, 1);

						//先判断条件
						var otherConditions = dramaitem.Conditions;

						// A choice stays visible only if all its conditions hold and
						// EventManager.CkeckAllEvent accepts its events; otherwise it stays in the
						// grid but inactive, and noNumber grows.
						bool tempConditionsAllowShow = ConditionsManager.AllConditionsAgreedEx(otherConditions.Select(c => c as EGameCondition).ToList());


						if (tempConditionsAllowShow)
						{
							if (EventManager.CkeckAllEvent(dramaitem.Events.Select(c => c as EGameEvent).ToList(), DramaItems))
							{
								tempNumber++;

                                //给游戏物体命名
                                DramaItems.name = "Plot_" + tempDramaItems[i].ID;

                                DramaItems.GetComponent<UIButton>().hoverSprite = "Plotxuanxiang";

								//生成包含的剧情UI
								if (tempNumber == 1)
								{
									SetToggle(DramaItems.transform, true);
									
									DramaItems.GetComponent<UIButton>().SetState(UIButtonColor.State.Hover, true);

									selectObj = DramaItems.name;
								}

								tempGameObjectList.Add(DramaItems);
							}
							else
							{
								DramaItems.SetActive(false);
								noNumber += 1;
							}

						}
						else
						{
							DramaItems.SetActive(false);
							noNumber += 1;
						}

                        //给对话选项的文本赋值
						DramaItems.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = tempDramaItems[i].Content;

						//给图标赋值
                        DramaItems.transform.GetChild(2).gameObject.GetComponent<UISprite>().spriteName = tempDramaItems[i].Icon;

						if (!string.IsNullOrEmpty(tempDramaItems[i].Brackets))
						{
							DramaItems.transform.GetChild(3).gameObject.GetComponent<UILabel>().text = "(" + tempDramaItems[i].Brackets + ")";
						}

						// The colour is applied only when ColorR is non-zero, so a colour with a
						// red part of 0 keeps the label's default colour.
						if (tempDramaItems[i].ColorR != 0)
						{
							DramaItems.transform.GetChild(3).gameObject.GetComponent<UILabel>().color = new Color(tempDramaItems[i].ColorR, tempDramaItems[i].ColorG, tempDramaItems[i].ColorB);
						}
					}
				}
			}

			// Links visible choices in a loop for key navigation: with A, B and C, A goes up to C
			// and down to B, and C goes down to A. A single choice points to itself both ways.
			for (int i = 0; i < tempGameObjectList.Count; i++)
			{
				if (i == 0)
				{
					SetToggle(tempGameObjectList[i].transform, true);
					tempGameObjectList[i].GetComponent<UIKeyNavigation>().onUp = tempGameObjectList[tempGameObjectList.Count - 1];
					tempGameObjectList[i].GetComponent<UIKeyNavigation>().onDown = tempGameObjectList[(i + 1) % tempGameObjectList.Count];
				}
				else if (i != 0 && i != tempGameObjectList.Count - 1)
				{
					tempGameObjectList[i].GetComponent<UIKeyNavigation>().onUp = tempGameObjectList[i - 1];
					tempGameObjectList[i].GetComponent<UIKeyNavigation>().onDown = tempGameObjectList[i + 1];
				}
				else if (i == tempGameObjectList.Count - 1)
				{
					tempGameObjectList[i].GetComponent<UIKeyNavigation>().onUp = tempGameObjectList[i - 1];
					tempGameObjectList[i].GetComponent<UIKeyNavigation>().onDown = tempGameObjectList[0];
				}
			}


			//如果没有选项，在Update中直接父磁体掉，到下一个选项
			if (tempDramaItems.Count > 0)
			{
				// When no button was placed in the grid, the line is advanced at once, as in
				// EscOut: the grid fades over 0.2 s, Creat is set, and the task sweep and row
				// events follow.
				if(ChooseGrid.transform.childCount == 0)
				{
					//选没有可选择的选项后也要传下一个对话id。
					EDrama drama = list.FirstOrDefault(c => c.ID == plotN);
					GameObject tempAllTalk = null;
					if (drama.NextID != 0)
					{
						//改变对话N
						EDrama nextDrama = list.FirstOrDefault(c => c.ID == drama.NextID);

						if (nextDrama == null)
						{
							Close();
						}
						else
						{
							GameObject OneMainDialogGA = GameObject.Find("PlotRootGridAll(Clone)");
							if (OneMainDialogGA != null)
							{
								TweenAlpha OneTweenAlpha = OneMainDialogGA.GetComponent<TweenAlpha>();
								if (OneTweenAlpha == null)
								{
									OneTweenAlpha = OneMainDialogGA.AddComponent<TweenAlpha>();
								}

								OneTweenAlpha.from = 1;
								OneTweenAlpha.to = 0;
								OneTweenAlpha.duration = 0.2f;

								OneTweenAlpha.enabled = true;
								OneTweenAlpha.ResetToBeginning();
								Destroy(OneMainDialogGA, 0.2f);
								noNumber = 0;
							}

							Creat = true;

							tempAllTalk = gameObject;

							if (!string.IsNullOrEmpty(nextDrama.TalkName))
							{
								LGame.CurrentTipsObj = GameObject.Find(nextDrama.TalkName);
							}

							if (!string.IsNullOrEmpty(nextDrama.TalkTarget))
							{
								LGame.CurrentTargetObj = GameObject.Find(nextDrama.TalkTarget);
							}

							LGame.SetDrama(true);
						}
					}
					//结束后销毁自身
					else
					{
						Close();
					}

					TaskContext tc = new TaskContext();
					//添加对话参数
					tc.SetParamsValue(TaskExcuteType.DramaHappened.ToString(), drama.ID.ToString());
					LPlayerTaskStatus.TaskExcuteSweep(tc, TaskExcuteType.DramaHappened);

					//执行剧情事件
					if (drama.Events.Count > 0)
					{
						EventManager.ExcuteAllEvent(drama.Events, tempAllTalk);
					}


				}
			}
		}
	}

	/// <summary>
	/// Records the transform as CurrentSelected and turns on only its "Sprite" background among the
	/// grid's children; value is not read, so the last call wins.
	/// </summary>
	void SetToggle(Transform uiToggle, bool value)
	{

		CurrentSelected = uiToggle;

		GameObject choiceGrid = GameObject.Find("PlotRootGrid");

		if (choiceGrid == null)
		{
			return;
		}

		for (int i = 0; i < choiceGrid.transform.childCount; i++)
		{
			Transform choice = choiceGrid.transform.GetChild(i);

			Transform choiceBg = choice.transform.Find("Sprite");

			if (choice == CurrentSelected)
			{
				choiceBg.gameObject.SetActive(true);
			}
			else
			{
				choiceBg.gameObject.SetActive(false);
			}
		}
	}

	void EscOut()
	{
		GameObject OneMainDialogGA = GameObject.Find("PlotRootGridAll(Clone)");
		if (OneMainDialogGA == null)
		{
			// This runs only while no choice grid exists, on Enter or when the voice countdown
			// runs out; SoundTime is reset to 10000 so the advance fires once.
			if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down) || SoundTime <= 0f)
			{
				if (AlphaBool == true)
					return;

				SoundTime = 10000f;

				if (SoundObj != null)
				{
					Destroy(SoundObj);
				}

				SoundObj = Sound.PlayUISoundClip("browse-menu");

				UesEnter = true;

				EDrama drama = list.FirstOrDefault(c => c.ID == plotN);
				//添加对话参数
				TaskContext tc = new TaskContext();
				tc.SetParamsValue($"{TaskExcuteType.DramaHappened}", $"{drama.ID}");

				GameObject tempObject = null;

				// Row events get this box as their target only when a next line follows; at the
				// end of the chain they get null.
				if (drama.NextID != 0)
				{
					tempObject = gameObject;
				}

				// The DramaHappened task sweep and the row's events run before the next line is
				// set up or the box closes.
				LPlayerTaskStatus.TaskExcuteSweep(tc, TaskExcuteType.DramaHappened);

				//执行剧情事件
				if (drama.Events.Count > 0)
				{
					EventManager.ExcuteAllEvent(drama.Events, tempObject);
				}

				//执行完销毁自身
				if (drama.NextID != 0)
				{
					//改变对话N
					EDrama nextDrama = list.FirstOrDefault(c => c.ID == drama.NextID);

					if (nextDrama == null)
					{
						Close();
					}
					else
					{

						GameObject OneMainDialogDes = GameObject.Find("PlotRootGridAll(Clone)");
						if (OneMainDialogDes != null)
						{
							Destroy(OneMainDialogDes);
							noNumber = 0;
						}

						Creat = true;

						if (!string.IsNullOrEmpty(nextDrama.TalkName))
						{
							LGame.CurrentTipsObj = GameObject.Find(nextDrama.TalkName);
						}

						if (!string.IsNullOrEmpty(nextDrama.TalkTarget))
						{
							LGame.CurrentTargetObj = GameObject.Find(nextDrama.TalkTarget);
						}

						LGame.SetDrama(true);

					}
				}
				//结束后销毁自身
				else
				{
					Close();
				}

			}
		}

		//如果对话选项出来后一个剧情可以选择的选项都没有那么强制退出
		try
		{
			// Closes when every child of the grid was hidden; while ChooseGrid is null, the access
			// throws and the catch ignores it.
			if (noNumber == ChooseGrid.transform.childCount)
			{
				Close();
			}
		}
		catch (Exception e)
		{

		}

	}

	void Close()
	{
		GameObject root = GameObject.Find("UI Root");
		// Close does nothing while a smithy screen is open, so the box stays up until a later
		// call.
		if (root.GetComponent<UIGlobCtr>().SmithyUI != null)
		{
			return;
		}
		else
		{
            if (IsExitDramaState)
            {
                LGame.SetDrama(false);
            }
			
			LGame.Resume(gameObject, false, false);
			TweenAlpha TransAlpha = gameObject.GetComponent<TweenAlpha>();
			if (TransAlpha == null)
			{
				TransAlpha = gameObject.AddComponent<TweenAlpha>();
			}
			// The fade lasts 0.2 s and destruction is delayed by the same 0.2 s, so the fade can
			// finish first.
			TransAlpha.from = 1;
			TransAlpha.to = 0;
			TransAlpha.duration = 0.2f;
			TransAlpha.enabled = true;
			TransAlpha.ResetToBeginning();
			Destroy(gameObject, 0.2f);
			root.GetComponent<UIGlobCtr>().pl = null;
		}
	}

	void MoveCtr()
	{
		if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
		{
			Sound.PlayUISoundClip("browse-menu");

			GameObject OneMainDialogGA = GameObject.Find("PlotRootGrid");
			if (OneMainDialogGA == null)
			{
				return;
			}
			// Only active buttons are considered, so hidden choices are skipped when moving.
			List<GameObject> tempGameObjectList = new List<GameObject>();
			for (int i = 0; i < OneMainDialogGA.transform.childCount; i++)
			{
				if (OneMainDialogGA.transform.GetChild(i).gameObject.activeInHierarchy)
				{
					tempGameObjectList.Add(OneMainDialogGA.transform.GetChild(i).gameObject);
				}
			}


			GameObject tempFocus;

			for (int i = 0; i < tempGameObjectList.Count; i++)
			{
				tempFocus = tempGameObjectList[i];
				if (tempFocus.transform == CurrentSelected)
				{
					if (i != 0)
					{
						SetToggle(tempFocus.transform, false);
						tempFocus = tempGameObjectList[i - 1];
						SetToggle(tempFocus.transform, true);
                        // With 5 or more choices, the scrollbar moves by 1/(n-1) per step; with 6
                        // choices, that is 0.2, so five steps cover 0 to 1.
                        if (tempGameObjectList.Count >= 5)
                        {
                            GameObject OneMainDialogGABar = GameObject.Find("PlotRootScrollListScrollBar");
                            float tempnewvalue = 1f / (tempGameObjectList.Count - 1);
                            OneMainDialogGABar.GetComponent<UIScrollBar>().value -= tempnewvalue;
                        }
                        break;
					}
					else
					{
						// Up from the first choice wraps to the last and, with 5 or more choices,
						// moves the scrollbar to 1.
						SetToggle(tempFocus.transform, false);
						tempFocus = tempGameObjectList[tempGameObjectList.Count - 1];
						SetToggle(tempFocus.transform, true);
                        GameObject OneMainDialogGABar = GameObject.Find("PlotRootScrollListScrollBar");
                        if (tempGameObjectList.Count >= 5)
                        {
                            OneMainDialogGABar.GetComponent<UIScrollBar>().value = 1;
                        }
                        break;
 
					}
				}
			}
		}
		else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
		{
			Sound.PlayUISoundClip("browse-menu");

			GameObject OneMainDialogGA = GameObject.Find("PlotRootGrid");
			if (OneMainDialogGA == null)
			{
				return;
			}
			List<GameObject> tempGameObjectList = new List<GameObject>();
			for (int i = 0; i < OneMainDialogGA.transform.childCount; i++)
			{
				if (OneMainDialogGA.transform.GetChild(i).gameObject.activeInHierarchy)
				{
					tempGameObjectList.Add(OneMainDialogGA.transform.GetChild(i).gameObject);
				}
			}

			GameObject tempFocus;
			for (int i = 0; i < tempGameObjectList.Count; i++)
			{
				tempFocus = tempGameObjectList[i];
				if (tempFocus.transform == CurrentSelected)
				{
					if (i != tempGameObjectList.Count - 1)
					{
						SetToggle(tempFocus.transform, false);
						tempFocus = tempGameObjectList[i + 1];
						SetToggle(tempFocus.transform, true);
                        if (tempGameObjectList.Count >= 5)
                        {
                            GameObject OneMainDialogGABar = GameObject.Find("PlotRootScrollListScrollBar");
                            float tempnewvalue = 1f / (tempGameObjectList.Count - 1f);
                            OneMainDialogGABar.GetComponent<UIScrollBar>().value += tempnewvalue;
                        }

                        break;
					}
					else
					{
						// Down from the last choice wraps to the first and resets the scrollbar to
						// 0 whatever the number of choices.
						SetToggle(tempFocus.transform, false);
						tempFocus = tempGameObjectList[0];
						SetToggle(tempFocus.transform, true);
                        GameObject OneMainDialogGABar = GameObject.Find("PlotRootScrollListScrollBar");
                        OneMainDialogGABar.GetComponent<UIScrollBar>().value = 0;
						break;
					}
				}
			}
		}
	}
	//选择右下滚轮的gameobject的事件
	public void Executeevent(GameObject selectga)
	{
		// Takes the ID after the underscore of the "Plot_<ID>" name, so "Plot_1203" gives item
		// 1203.
		int itemID = Convert.ToInt32(selectga.name.Split(new string[] { "_" }, StringSplitOptions.None)[1]);

		EDramaItem item = LBase.Get<EDramaItem>(itemID);

		var role = LPlayerStatus.GetCurrentPlayerStatus();


		// The pick is recorded once, and only for items that show their selected state, so
		// CreatRoot draws it grey next time.
		if (!role.SelectedDramaItemList.Any(c => c == item.ID) && item.ShowSelectedState)
		{
			role.SelectedDramaItemList.Add(item.ID);
		}
		
		GameObject tempObject = gameObject;

		EventManager.ExcuteAllEvent(item.Events, tempObject);

	}

	void TimeDelay()
	{
		// At 60 fps, time is about 0.033 after two frames and 0.05 after three, so the rebuild
		// happens on the third frame after Creat is set.
		if (time > 0.04)
		{
			if (UesEnter == true)
			{
				// plotN moves to NextID only after an advance from EscOut; otherwise CreatRoot
				// rebuilds the same row.
				if (plotN != 0)
				{
					plotN = list.FirstOrDefault(c => c.ID == plotN).NextID;
				}
				UesEnter = false;

			}

			CreatRoot();

			time = 0;
			Creat = false;
			helpnumber = 0;
			number = 0;
		}
	}


	UIPool uipool;

	Transform CurrentSelected;


	/// <summary>
	/// Removes the choice grid if one exists and sets Creat, so TimeDelay rebuilds the box after
	/// the short delay.
	/// </summary>
	void DestoryOld()
	{
		GameObject OneMainDialogDes = GameObject.Find("PlotRootGridAll(Clone)");
		if (OneMainDialogDes != null)
		{
			Destroy(OneMainDialogDes);
			Creat = true;
			noNumber = 0;
		}
	}
}
