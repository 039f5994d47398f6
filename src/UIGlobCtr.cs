/*
 * A persistent singleton that drives the main menu and several HUD prompts. Awake publishes the
 * instance, and Start records the ambient lighting and hides the tips. When the open key is
 * accepted, Update sets openbool, shows a black overlay and stops the game. On the next Update,
 * UIOpen sets up NewUICtr on the equipment page and starts TimeDelay. LateUpdate counts that delay
 * to reveal the menu camera and then remove the overlay, and swaps the scene lighting while the
 * menu is shown. Update also handles closing on cancel and a time-stop slow motion, and static
 * helpers replace {Name} key placeholders in text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.InstanceModel;

/// <summary>
/// UIGlobCtr 不能重复集中全部UI，都放进一个预制里
/// </summary>
public class UIGlobCtr : MonoBehaviour
{
    /// <summary>
    /// Copy of NewUICtr.SelectID, read when cancel is pressed.
    /// </summary>
    private int selectid;
    public bool findbool;
    public GameObject pl;
    public GameObject ui, ssu, dialog, SmithyUI;
    private GameObject manimap;
    /// <summary>
    /// True while this class has closed the minimap, so MiniMapCtr.Open(false) restores it only
    /// once.
    /// </summary>
    public bool manimapbool;
    public bool isTime;                                    // 判断是否进入时间暂停
    public int BeginStoryID;        //如果有值，则UI挂载时就会产生了剧情
	public bool BeginStoryCanSkip;
    public PromptObjCtr PromptObjCtr; //提示物体
    public ImageDialogBox ImageDialogBox;
    public GifDialogBox GifDialogBox;
    private Color lightcolor;                             //the color of the DirectionLight of the scene, using to judge instatus
    private float ambientIntensityNum;                  //In status do not show directionLight,and then out status reset the ambientIntensity and ambientLight to the origin color and number
    bool lightone;                                      //judge diffrent status of light, to decide to use the lightcolot to set the color of light.
    /// <summary>
    /// Set in Awake, so the last instance to wake wins.
    /// </summary>
    private static UIGlobCtr _Instance;
    public GameObject NoteBook;
    private GameObject Player;
    private SharedBattleCtr ctr;
    
    /// <summary>
    /// UI打开或关闭时黑屏过渡的GameObject
    /// </summary>
    public GameObject BalckPic;
    /// <summary>
    /// UI是否打开
    /// </summary>
    public bool openbool;
    /// <summary>
    /// ui界面的选项GameObject集合
    /// </summary>
    /// <returns></returns>
    public ArrayList UIList = new ArrayList();
  
    /// <summary>
    /// 隐藏场景里的UI事件
    /// </summary>
    public bool HideBoolRoot;
  
    /// <summary>
    /// UI打开或关闭时等待黑屏到最暗后切换摄像机和打开关闭UI界面
    /// </summary>
    public float TimeDelay;
    /// <summary>
    /// UI打开或关闭时的过渡时间
    /// </summary>
    public bool TimeDelayBool;

    /// <summary>
    /// 记忆提示
    /// </summary>
    public GameObject SaveTipObj;

    /// <summary>
    /// 角色属性和神秘学弹窗
    /// </summary>
    public GameObject CharAttributeObj;

    /// <summary>
    /// 玩家当前掉落物品面板
    /// </summary>
    public GameObject CharDropObj;

    /// <summary>
    /// 协战显示
    /// </summary>
    public QEInfoCtr QEInfoObj;

    /// <summary>
    /// 打开黑屏
    /// </summary>
    public bool BlackOpen = false;
	
	/// <summary>
	/// 角色数据
	/// </summary>
	public RoleGameData roleGameData;

    /// <summary>
    /// 对话系统
    /// </summary>
    public static GameObject Dialog;

    /// <summary>
    /// 限时礼包
    /// </summary>
    public GameObject DLCTipObj;

    //交互提示
    public GameObject InterationTips;

    /// <summary>
    /// 有限时的限时礼包机会
    /// </summary>
    public bool IsHaveLimitTime;

    /// <summary>
    /// 限时开始页面
    /// </summary>
    public GameObject DLCStartTipObj;

    public GameObject SkipTip;
    

	//获取对白的窗口名称 格式：文本+数字（数字为对应显示顺序） 没有则为“” 
	public string DialogGroupName;

    /// <summary>
    /// Its m_IsMoving flag is one of the conditions for opening the menu.
    /// </summary>
    private CharStatesParams m_CharStatesParams = new CharStatesParams();
    
    public static UIGlobCtr Instance
    {
        get
        {
            return _Instance;
        }
    }

    private void Awake()
    {
        // Assigned in Awake, before any Start runs, so other objects can use Instance from their
        // own Start.
        _Instance = this;
    }

    void Start()
    {
       
        // Baseline lighting. While lightone is false and the menu is hidden, the first LateUpdate
        // writes these values back.
        lightcolor = RenderSettings.ambientLight;
        ambientIntensityNum = RenderSettings.ambientIntensity;
        // The object survives scene loads, so Start and this capture run only once.
        DontDestroyOnLoad(gameObject);
        Player = LPlayerStatus.GetCurrentPlayer();



        if (QEInfoObj != null)
        {
            QEInfoObj.gameObject.SetActive(false);
        }

        DLCTipObj.SetActive(false);


        InterationTips.SetActive(false);


    }

    void Update()
    {
        // While set, the first child is hidden every frame, and nothing in this class shows it
        // again.
        if (HideBoolRoot)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }

        // openbool is set by the open branch at the end of Update, so UIOpen runs at the start of
        // the next frame.
        if (openbool)
        {
            UIOpen();
        }

        //获取玩家
        if (Player == null)
        {
            Player = LPlayerStatus.GetCurrentPlayer();
        }

        //1、判断是否打开限时礼包
        if (IsHaveLimitTime)
        {
            // The limited-time tip is reopened whenever it is hidden, its DLCTipCtr is not over
            // and the start tip is not showing.
            if (!DLCTipObj.activeInHierarchy && DLCTipObj.GetComponent<DLCTipCtr>().IsOver == false && DLCStartTipObj.activeInHierarchy == false)
            {
                DLCTipObj.SetActive(true);
            }                   
        }

        //2、交互提示中文键位改变
        if(InterationTips.activeInHierarchy)
        {
            // The template is rebuilt every frame, so the shown key always follows the current
            // binding. ReturnSkillCodeString turns {Interaction} into the coloured key name.
            string text = "按 {Interaction} 交互";
          
            if (LGame.CurrentLanguage == "EN")
            {
                text = "Pressione {Interaction} para Interagir";
            }            

            //修改高度
            InterationTips.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().fontSize = 20;

            InterationTips.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = ReturnSkillCodeString(text);
        }

        //剧情中隐藏交互
        if (LGame.InStory || UIList.Count > 0)
        {
            InterationTips.SetActive(false);
        }

        // The player is fetched again every frame, whatever the null check above found.
        Player = LPlayerStatus.GetCurrentPlayer();
        if (Player != null && Player.GetComponent<CharInstanceModel>() != null)
        {
            IMRole RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;

            //3、熟练度达到提示
            if (RoleStatus.MasteryNum > 0)
            {
                // Child 24 is addressed by index, so the prefab's child order must not change. On
                // hide, alpha and tween are reset so the prompt fades in again when shown next.
                gameObject.transform.GetChild(24).gameObject.SetActive(true);
            }
            else
            {
                gameObject.transform.GetChild(24).gameObject.SetActive(false);
                gameObject.transform.GetChild(24).gameObject.GetComponent<UISprite>().alpha = 0;
                gameObject.transform.GetChild(24).gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            }

            //4、第二QE显示
            if (QEInfoObj != null)
            {
                // The QE panel is initialised only on the frame it becomes visible, and hidden
                // whenever the role cannot execute QE.
                if (RoleStatus.CanExcutorQE &&
                    QEInfoObj.gameObject.activeInHierarchy == false
                    )
                {
                    QEInfoObj.InitInfo(Player);
                    QEInfoObj.gameObject.SetActive(true);
                }
                else if (RoleStatus.CanExcutorQE == false)
                {
                    QEInfoObj.gameObject.SetActive(false);
                }
            }
        }

        // On the first frame of the TimeStop status, time slows to 0.4 and the player's Animator
        // is added to the ignore list. While the status lasts, a story forces 1, and otherwise 0.4
        // is reapplied whenever the scale differs. When the status ends, the scale goes back to 1
        // once.
        if ((Player != null) && Player.GetComponent<CharInstanceModel>() != null && Player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
        {
            if (isTime == false)
            {
                isTime = true;
                if (ctr == null)
                {
                    ctr = FindObjectOfType<SharedBattleCtr>();
                }
                if (ctr != null)
                {
                   
                    ctr.TimeScaleChange(0.4f, 100000);
                    ctr.AddAnimatorToIgloreTimeList(Player.GetComponent<Animator>());
                }
            }
            if (LGame.InStory)
            {
                //开启剧情时恢复
                ctr.TimeScaleChange(1, 1);
            }
            else if (Time.timeScale != 0.4f)
            {
                ctr.TimeScaleChange(0.4f, 100000);
            }
        }
        else
        {
            if (isTime)
            {
                isTime = false;

                if (ctr == null)
                {
                    ctr = FindObjectOfType<SharedBattleCtr>();
                }

                ctr.TimeScaleChange(1, 0);
            }
        }



        // Opening and closing by key are only considered with pl and ssu unset, ui assigned, and
        // no image dialog, gif dialog or DLC start tip showing.
        if (pl == null && ssu == null && ui != null && !ImageDialogBox.gameObject.activeInHierarchy && !GifDialogBox.gameObject.activeInHierarchy && DLCStartTipObj.activeInHierarchy == false)
        {
            if (ui.activeSelf)
            {
                if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
                {
                    // A GameObject named "Book" blocks both closing and opening.
                    if (GameObject.Find("Book") != null)
                    {
                        return;
                    }

                    selectid = ui.GetComponent<NewUICtr>().SelectID;
					// Cancel closes the menu only for these SelectID values and only in Common
					// operation. Other pages get no close from here.
					if (selectid == 0 || selectid == 1 || selectid == 2 || selectid == 3 || selectid == 4 || selectid == 5 || selectid == 61 || selectid == 6 || selectid == 7 || selectid == 78 || selectid == 8 || selectid == 87 || selectid == 173)
                    {
                        
						if (ui.GetComponent<NewUICtr>().Operation == NewUICtr.EnumOperation.Common)
                        {
                          
							CloseUI();
                            return;
                        }                     
					}
                }
            }
            else
            {
                // Opening needs the open key, no movement, no store, an empty UIList, no tutorial,
                // no smithy, no dialog boxes, no skill in progress and no command line.
                if (InputManager.HaveInput(InputCode.UIOpen, KeyPressType.Down) && !m_CharStatesParams.m_IsMoving && GameObject.Find("StoreUI(Clone)") == null && UIList.Count == 0 && !LTeachGate.Instance.InTeach && SmithyUI == null && !ImageDialogBox.gameObject.activeInHierarchy && !GifDialogBox.gameObject.activeInHierarchy && !Player.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_InSkill && CommandLineCtr._CommandLineCtr == null)
                {
                    if (GameObject.Find("Book") != null)
                    {
                        return;
                    }
                    // When paused or in a drama, opening is refused, but a minimap this class had
                    // closed is reopened.
                    if (LGame.IsPaused || LGame.InDrama)
                    {
                        if (manimapbool)
                        {
                            MiniMapCtr.Open(false);
                            manimapbool = false;
                        }
                        return;
                    }

                    if (Player != null && Player.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_InSkill)
                    {
                        if (manimapbool)
                        {
                            MiniMapCtr.Open(false);
                            manimapbool = false;
                        }

                        return;
                    }

                    // The overlay is shown at full alpha with its tween reset, and the game is
                    // stopped. UIOpen, run next frame, then starts the fade.
                    openbool = true;                 
                    if (!manimapbool)
                    {
                        //Open(bool) 小地图的方法  为false打开 true关闭
                        MiniMapCtr.Close();
                        manimapbool = true;
                    }

                    BalckPic.SetActive(true);
                    BalckPic.GetComponent<TweenAlpha>().ResetToBeginning();
                    BalckPic.GetComponent<UIPanel>().alpha = 1;
                    LGame.Stop();
                }
            }
        }
    }
	
    /// <summary>
    /// 隐藏UI的显示 战斗回来调用
    /// </summary>
    public void CloseUI()
    {
        // The controller is re-enabled before the early returns, so it comes back even when an
        // open child 2 or the ReturnQueJieMian window stops the close. Otherwise the game resumes,
        // the UI Root child hidden by UIOpen is shown again, NewUICtr is reset to the equipment
        // page with the first toggle selected, and the minimap is restored.
        Player.GetComponent<PlayerController>().enabled = true;
        if (ui.transform.GetChild(2).gameObject.activeInHierarchy) return;
        Transform tf = ui.GetComponent<NewUICtr>().MiniMapWindow.transform.Find("ReturnQueJieMian");
        if (tf.gameObject.activeInHierarchy) return;
        LGame.Run();
        GameObject obj = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
        obj.SetActive(true);
        ui.GetComponent<NewUICtr>().Operation = NewUICtr.EnumOperation.Common;
        ui.GetComponent<NewUICtr>().Select = "UIEqment";
        ui.GetComponent<NewUICtr>().SelectID = 7;
        ui.GetComponent<NewUICtr>().FatherID = "2";
        ui.GetComponent<NewUICtr>().PlayUISoundClip("close-ui", 0);
        ui.GetComponent<NewUICtr>().SkillGriddingCtrBool = true;
        for (int i = 0; i < ui.GetComponent<NewUICtr>().ChoiseOneGrid.transform.childCount; i++)
        {
            ui.GetComponent<NewUICtr>().ChoiseOneGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }
        ui.GetComponent<NewUICtr>().ChoiseOneGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
        ui.SetActive(false);

        if (manimapbool)
        {
            MiniMapCtr.Open(false);
            manimapbool = false;
        }
        Player.GetComponent<Animator>().SetBool("SkillEnding", false);
    }

    /// <summary>
    /// TimeDelay advances by RealTime.deltaTime rather than scaled time. From 0.5 s, OpenUICamera
    /// runs each frame. At 1.5 s, CloseBlackPanel hides the overlay and zeroes the delay, which
    /// ends the sequence.
    /// </summary>
    void LateUpdate()
    {
        //点击开始，调整UI开关
        if (TimeDelayBool) TimeDelay += RealTime.deltaTime;

        //于界面放大缩小最低点开始打开摄像机
        if (TimeDelay >= 0.5f) OpenUICamera();

        //结束缩小界面时结束黑屏，同时打开UI
        if (TimeDelay >= 1.5f) CloseBlackPanel();

        // lightone makes each branch run once per transition. Showing the menu saves the current
        // ambient settings and switches to black with the sun light off. Hiding it restores them.
        if (ui.activeInHierarchy && lightone)
        {
            lightone = false;
            lightcolor = RenderSettings.ambientLight;
            ambientIntensityNum = RenderSettings.ambientIntensity;
            RenderSettings.ambientIntensity = 0f;
            RenderSettings.ambientLight = new Color(0, 0, 0);
            LWeather.GetSunObj().GetComponent<Light>().enabled = false;
        }
        else if (ui.activeInHierarchy == false && !lightone)
        {
            lightone = true;
            RenderSettings.ambientIntensity = ambientIntensityNum;
            RenderSettings.ambientLight = lightcolor;
            LWeather.GetSunObj().GetComponent<Light>().enabled = true;
        }
    }

    /// <summary>
    /// 对话时角色头顶血条消息隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void SetPlotUI(bool isShow)
    {
        // Without pl, nothing is changed.
        if (pl != null)
            pl.transform.GetChild(0).GetChild(0).gameObject.SetActive(isShow);
    }

    public void BeginStory()
    {
        // While the controller's m_FloatPara is above zero, the story is retried every 0.1 s
        // through Invoke on the singleton. After that, a new StoryObj plays BeginStoryID.
        GameObject Player = LPlayerStatus.GetCurrentPlayer();
        CharCtr Controller = Player.GetComponent<CharCtr>();
        if (Controller.GetCharStateParams().m_FloatPara > 0)
        {
            UIGlobCtr.Instance.Invoke("BeginStory", 0.1f);
            return;
        }
        GameObject obj = new GameObject();
        obj.name = "StoryObj";
        StoryObj Story = obj.AddComponent<StoryObj>();
        Story.SetStory(BeginStoryID, BeginStoryCanSkip);     
    }

    /// <summary>
    /// 打开UI
    /// </summary>
    public void UIOpen()
    {
        // openbool is cleared first, so the setup runs once. The player is halted and its
        // controller disabled until CloseUI. Child 1 stays hidden until TimeDelay reaches 0.5.
        openbool = false;
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Player.GetComponent<PlayerController>().enabled = false;
        NewUICtr UICtr = ui.GetComponent<NewUICtr>();
        UICtr.Operation = NewUICtr.EnumOperation.Common;
        UICtr.Select = "UIEqment";
        UICtr.SelectID = 7;//显示装备界面
        UICtr.FatherID = "2";
        UICtr.PlayUISoundClip("open-ui", 0);
        ui.SetActive(true);
        ui.transform.GetChild(1).gameObject.SetActive(false);
        // GameObject.Find only returns active objects, so this lookup has to come after
        // ui.SetActive(true).
        GameObject eqmentToggle = GameObject.Find("UIEqment");
        eqmentToggle.GetComponent<UIToggle>().value = true;
        BalckPic.GetComponent<TweenAlpha>().enabled = true;
        TimeDelayBool = true;//开始启动黑幕 
        if (NewUICtr.UIPlaye() != null)
            LPlayerStatus.RefreshPlayerFigure(NewUICtr.UIPlaye());
        GameObject obj = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
        // CloseUI shows this UI Root child again.
        obj.SetActive(false);

		//刷新粒子遮罩
		ui.GetComponent<UIParticleUnsacleTime>().RefshList();	//刷新列表

        ui.GetComponent<NewUICtr>().SkillGriddingCtrBool = true;
    }

    //黑幕关 UI关
    public void CloseBlackPanel()
    {
        // Resets the delay and its flag, so LateUpdate stops running both steps.
        BalckPic.SetActive(false);
        BalckPic.GetComponent<UIPanel>().alpha = 0;
        TimeDelayBool = false;
        TimeDelay = 0;
    }

    //打开主摄像机 UIcarmea
    public void OpenUICamera()
    {
        ui.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void ShowDialog()
    {
        // Loads the dialog prefab, adds DialogCrt and passes it DialogGroupName.
        GameObject obj = Instantiate(RENNETIXResource.Load("Prefabs/UI/DialogCrt")) as GameObject;
        if (obj == null)
        {
            Debug.Log("DialogCtr GameObject can not null");
            return;
        }
        obj.AddComponent<DialogCrt>();
        obj.GetComponent<DialogCrt>().dialogtagnu = DialogGroupName;
    }

	/// <summary>
	/// 返回设置按键值
	/// </summary>
	/// <returns></returns>
	public static string ReturnCodeString(string code)
	{
		// Maps a placeholder name to the current binding in upper case. Any other name leaves key
		// as string.Empty.
		string key = string.Empty;
		if (code == "Up")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Up).ToUpper();
		}
		else if (code == "Down")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Down).ToUpper();
		}
		else if (code == "Left")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Left).ToUpper();
		}
		else if (code == "Right")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Right).ToUpper();
		}
		else if (code == "LeftDodge")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.LeftDodge).ToUpper();
		}
		else if (code == "RightDodge")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.RightDodge).ToUpper();
		}
		else if (code == "Attack1")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Attack1).ToUpper();
		}
		else if (code == "Attack2")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Attack2).ToUpper();
		}
		else if (code == "ShortcutUsed")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.ShortcutUsed).ToUpper();
		}
		else if (code == "Jump")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Jump).ToUpper();
		}
		else if (code == "Skill1")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Skill1).ToUpper();
		}
		else if (code == "Skill2")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Skill2).ToUpper();
		}
		else if (code == "Skill3")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Skill3).ToUpper();
		}
		else if (code == "Skill4")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.Skill4).ToUpper();
		}
		else if (code == "Enter")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.UIEnter).ToUpper();
            // Only Enter, Esc and Interaction get the 键 suffix, and only with HandlePlan 0 and the
            // CH language.
            if(Lemon.SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0 && LGame.CurrentLanguage == "CH")
            {
                key += "键";
            }
		}
		else if (code == "Esc")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.UICancel).ToUpper();
            if (Lemon.SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0 && LGame.CurrentLanguage == "CH")
            {
                key += "键";
            }
        }
		else if (code == "Interaction")
		{
			key = LGameSetting.GetCurrentInputKey(InputCode.GameInteraction).ToUpper();
            if (Lemon.SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0 && LGame.CurrentLanguage == "CH")
            {
                key += "键";
            }
        }
		return key;
	}
    public static string ReturnSkillCodeString(string code, string colorCode = "ffae00")
    {
        string result   = code;
        // regOne captures the text inside each pair of braces, and regTwo matches a whole braced
        // token. Each pass replaces the first token still left, so the nth name fills the nth
        // placeholder. With Interaction bound to E, "按 {Interaction} 交互" becomes "按 [ffae00]( E
        // )[-] 交互".
        Regex regOne    = new Regex(@"(?i)(?<={)[^{]*(?=})");
        Regex regTwo    = new Regex(@"\{[^{]+\}");
        MatchCollection matches = regOne.Matches(result);
        string replaced             = result;
        foreach (Match item in matches)
        {
            string s = ReturnCodeString(item.Value);
            replaced = regTwo.Replace(replaced, item.Result("[" + colorCode + "]( " + s + " )[-]"),1);
        }
        return replaced;
    }
	/// <summary>
	/// 转换成UI图片的key MP的粒子封装
	/// </summary>
	/// <param name="code"></param>
	/// <returns></returns>
	public static string ReturnKeyCodeString(string code)
	{
		// Same substitution without colour, adding an SB_ prefix unless HandlePlan is 0. The whole
		// result is then remapped to an image key for a few exact values.
		string result = code;
		Regex regOne = new Regex(@"(?i)(?<={)[^{]*(?=})");
		Regex regTwo = new Regex(@"\{[^{]+\}");
		MatchCollection matches = regOne.Matches(result);
		string replaced = result;
		string prefix = "SB_";
		if(Lemon.SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
		{
			prefix = string.Empty;
		}
		foreach (Match item in matches)
		{
			string s = prefix + ReturnCodeString(item.Value);
			//替换成对应图片
			replaced = regTwo.Replace(replaced, item.Result(s), 1);
		}
		if (replaced == "SB_B+→")
		{
			replaced = "SB_E";
		}
		else if (replaced == "SB_RS→")
		{
			replaced = "YG_Right";
		}
		else if (replaced == "SB_B+←")
		{
			replaced = "SB_Q";
		}
		else if (replaced == "SB_RS←")
		{
			replaced = "YG_Left";
		}
		else if (replaced == "A" || replaced == "B" || replaced == "X" || replaced == "Y")
		{
            if (Lemon.SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
            {
                replaced = "KEY_" + replaced;
            }
            else
            {
                replaced = "SB_" + replaced;
            }
		}
		else if (replaced == "SB_LEFT")
		{
			replaced = "Left";
		}
		else if (replaced == "SB_RIGHT")
		{
			replaced = "Right";
		}
		else if (replaced.Contains("ENTER"))
		{
			replaced = "ENTER";
		}
		else if (replaced.Contains("ESC"))
		{
			replaced = "ESC";
		}
		return replaced;
	}
    /// <summary>
    /// 开启按键提示
    /// </summary>
    public void OpenInterationTip()
    {
        // Uses the same gate as Update, and does nothing if the tip is already shown.
        if (LGame.InStory || UIList.Count > 0)
        {
            return;
        }
        if (InterationTips.activeInHierarchy)
        {
            return;
        }
        InterationTips.SetActive(true);
    }

    /// <summary>
    /// 开启限时礼包
    /// </summary>
    public void OpneDLCStartTip()
    {
        if (DLCStartTipObj.activeInHierarchy)
        {
            return;
        }

        // Open is called on the controller before the object is activated. If it is already
        // active, nothing happens.
        DLCStartTipObj.GetComponent<DlcStartTipCtr>().Open();
        DLCStartTipObj.SetActive(true);
    }

    public void ShowSkipTip()
    {
        // SkipTip is shown here and hidden by HideSkipTip, with no other checks.
        SkipTip.SetActive(true);
    }

    public void HideSkipTip()
    {
        SkipTip.SetActive(false);
    }

}
