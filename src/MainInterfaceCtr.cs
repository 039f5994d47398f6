/*
 * Drives direction-key navigation through a tiered menu built from UIToggle groups. Each frame
 * Update first shows or hides the attribute, procedures and equipment panels and shifts the Prop,
 * Task, Story and Set entries. It then records the name of the toggle that is on in each visible
 * group, and finally handles direction presses. UseGrid names the group that has focus: Up and
 * Down cycle the toggle within that group, Right opens the next level and moves focus there, and
 * LiftFunction steps back one level. DownText is a separate lookup that follows Down links between
 * EMainInterface records.
 */
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using System.Linq;

using XInputDotNetPure;

public class MainInterfaceCtr : MonoBehaviour
{

    public GameObject AttributeUI;//功法界面状态3的属性值
    public GameObject ProceduresUI;//功法界面状态3
    public GameObject AttributeNumberUI;//功法界面状态2的数值
    public GameObject EqumentUI;//功法界面状态2的装备
    public GameObject SkillsEffect;//功法界面状态4 开始的背景
    public GameObject ChoiseOne;//功法的第一个父栏
    /// <summary>
    /// Marker that is reparented under the focused entry of the first or second group. Its local x
    /// is 106 or 134, depending on whether ChoiseTwoGrid is showing.
    /// </summary>
    public GameObject Cursor;
    public GameObject ChoiseOneGrid;
    public GameObject SkillsEffectPicture;
    public GameObject CombatSkillsEffect;



    private UIToggle[] ChoiseOneGridUIToggle;//获取二选菜单的UIToggle选项
    /// <summary>
    /// Holds the name of the first toggle found on in ChoiseOneGrid. If no toggle is on, the name
    /// from an earlier frame is kept.
    /// </summary>
    public string SelectChoiseOneGridUIToggle;//获取选择

    public GameObject ChoiseTwoGrid;
    private UIToggle[] ChoiseTwoGridUIToggle;//获取二选菜单的UIToggle选项
    public string SelectChoiseTwoGridUIToggle;//获取选择


    private UIToggle[] ChoiseAttributeNumberMainUIToggle;//获取属性值界面的UIToggle选择项
    public string SelectAttributeNumberMainUIToggle;//获取选择

    private UIToggle[] ChoiseEqumentUIToggle;//获取属性值界面的UIToggle选择项
    public string SelectChoiseEqumentUIToggle;//获取选择

    private UIToggle[] ChoiseProceduresUIToggle;//获取属性值界面的UIToggle选择项
    public string SelectChoiseProceduresUIUIToggle;//获取选择

    private UIToggle[] ChoiseCombatSkillsEffectUIToggle;//获取属性值界面的UIToggle选择项
    public string SelectChoiseCombatSkillsEffectUIToggle;//获取选择


    public List<EMainInterface> EMainInterface;//二级菜单
    /// <summary>
    /// Focus key tested by every arrow handler. The values used are ChoiseOneGrid, ChoiseTwoGrid,
    /// AttributeNumberMain, EqumentMain, ProceduresUI and Skills. ProceduresUI is routed to the
    /// ProceduresUILable object.
    /// </summary>
    public string UseGrid = "ChoiseOneGrid";//上下左右时判断是用的哪个格子。
    /// <summary>
    /// Select and SelectID are written only by DownText.
    /// </summary>
    public string Select;//移动后用于理解当前的名字
    public int SelectID;//移动后用于理解当前的ID

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        #region 0.用于开启和关闭相应功能
        //---------------------------0.用于开启和关闭相应功能-------------------//
        if (SelectChoiseOneGridUIToggle == "Comprehensive")
        {
            // These switches read the selections that step 1 recorded on the previous frame,
            // because step 1 runs below. Comprehensive in the first group takes priority over
            // Eqment in the second.
            AttributeUI.SetActive(true);
            ProceduresUI.SetActive(true);
            AttributeNumberUI.SetActive(false);
            EqumentUI.SetActive(false);
        }
        else if (SelectChoiseTwoGridUIToggle == "Eqment")
        {
            // Eqment in the second group shows the numeric attribute list beside the equipment
            // slots.
            AttributeUI.SetActive(false);
            ProceduresUI.SetActive(false);
            AttributeNumberUI.SetActive(true);
            EqumentUI.SetActive(true);
        }
        else
        {
            // Any other selection hides all four panels.
            AttributeUI.SetActive(false);
            ProceduresUI.SetActive(false);
            AttributeNumberUI.SetActive(false);
            EqumentUI.SetActive(false);
        }


        // While the second group is open, the four entries below it drop 156 units to make room,
        // e.g. Prop moves from -138 to -294. Each entry sits 70 units below the one before it.
        if (ChoiseTwoGrid.activeInHierarchy)
        {
            GameObject Prop = GameObject.Find("Prop");
            Prop.transform.localPosition = new Vector3(0, -294, 0);
            GameObject Task = GameObject.Find("Task");
            Task.transform.localPosition = new Vector3(0, -364, 0);
            GameObject Story = GameObject.Find("Story");
            Story.transform.localPosition = new Vector3(0, -434, 0);
            GameObject Set = GameObject.Find("Set");
            Set.transform.localPosition = new Vector3(0, -504, 0);
        }
        else if (!ChoiseTwoGrid.activeInHierarchy && !SkillsEffect.activeInHierarchy)
        {
            // Positions are restored only when the skills effect is hidden as well, so while it is
            // showing the entries keep whatever positions they had.
            GameObject Prop = GameObject.Find("Prop");
            Prop.transform.localPosition = new Vector3(0, -138, 0);
            GameObject Task = GameObject.Find("Task");
            Task.transform.localPosition = new Vector3(0, -208, 0);
            GameObject Story = GameObject.Find("Story");
            Story.transform.localPosition = new Vector3(0, -278, 0);
            GameObject Set = GameObject.Find("Set");
            Set.transform.localPosition = new Vector3(0, -348, 0);


        }
        //---------------------------0.用于开启和关闭相应功能结束-------------------//
        #endregion

        #region 1.对按钮属性的赋值到名字字符串
        //---------------------------1.对按钮属性的赋值到名字字符串开始-------------------//
        if (ChoiseOneGrid != null)//获得第一个格子的按键
        {

            // The toggle array is fetched again every frame and is also read by LiftFunction later
            // in the same frame.
            ChoiseOneGridUIToggle = ChoiseOneGrid.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < ChoiseOneGridUIToggle.Length; i++)
            {
                if (ChoiseOneGridUIToggle[i].value)
                {
                    SelectChoiseOneGridUIToggle = ChoiseOneGridUIToggle[i].gameObject.name;
                    break;
                }
            }
        }


        if (ChoiseTwoGrid != null)//获得第二个格子的按键
        {
            ChoiseTwoGridUIToggle = ChoiseTwoGrid.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < ChoiseTwoGridUIToggle.Length; i++)
            {
                if (ChoiseTwoGridUIToggle[i].value)
                {
                    SelectChoiseTwoGridUIToggle = ChoiseTwoGridUIToggle[i].gameObject.name;
                    break;
                }
            }

        }


        // Each lookup below is guarded by its panel being active, because GameObject.Find returns
        // only active objects.
        if (AttributeNumberUI.activeInHierarchy)
        {
            GameObject AttributeNumber = GameObject.Find("AttributeNumberMain");
            ChoiseAttributeNumberMainUIToggle = AttributeNumber.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < ChoiseAttributeNumberMainUIToggle.Length; i++)
            {
                if (ChoiseAttributeNumberMainUIToggle[i].value)
                {
                    SelectAttributeNumberMainUIToggle = ChoiseAttributeNumberMainUIToggle[i].gameObject.name;
                    break;
                }
            }
        }


        if (EqumentUI.activeInHierarchy)
        {
            GameObject Eqment = GameObject.Find("EqumentMain");
            ChoiseEqumentUIToggle = Eqment.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < ChoiseEqumentUIToggle.Length; i++)
            {
                if (ChoiseEqumentUIToggle[i].value)
                {
                    SelectChoiseEqumentUIToggle = ChoiseEqumentUIToggle[i].gameObject.name;
                    break;
                }
            }
        }

        if (ProceduresUI.activeInHierarchy)
        {
            GameObject ProceduresUILable = GameObject.Find("ProceduresUILable");
            ChoiseProceduresUIToggle = ProceduresUILable.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < ChoiseProceduresUIToggle.Length; i++)
            {
                if (ChoiseProceduresUIToggle[i].value)
                {
                    SelectChoiseProceduresUIUIToggle = ChoiseProceduresUIToggle[i].gameObject.name;
                    break;
                }
            }
        }

        if (CombatSkillsEffect.activeInHierarchy)
        {
            GameObject CombatSkillsEffectCombination = GameObject.Find("CombatSkillsEffectCombination");
            ChoiseCombatSkillsEffectUIToggle = CombatSkillsEffectCombination.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < ChoiseCombatSkillsEffectUIToggle.Length; i++)
            {
                if (ChoiseCombatSkillsEffectUIToggle[i].value)
                {
                    SelectChoiseCombatSkillsEffectUIToggle = ChoiseCombatSkillsEffectUIToggle[i].gameObject.name;
                    break;
                }
            }
            Debug.Log(ChoiseCombatSkillsEffectUIToggle.Length.ToString());
        }

        //---------------------------1.对按钮属性的赋值到名字字符串结束-------------------//
        #endregion

        #region 2.根据相应的键输入移动到相应的地点
        //---------------------------2.根据相应的键输入移动到相应的地点开始-------------------//
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            // Only the first two groups move the Cursor. The other groups pass a third argument,
            // which makes Up and DownFunction change the toggles without touching the Cursor.
            if (UseGrid == "ChoiseOneGrid")
            {
                UpFunction(SelectChoiseOneGridUIToggle, "ChoiseOneGrid");
            }
            if (UseGrid == "ChoiseTwoGrid")
            {
                UpFunction(SelectChoiseTwoGridUIToggle, "ChoiseTwoGrid");
            }
            if (UseGrid == "AttributeNumberMain")
            {
                UpFunction(SelectAttributeNumberMainUIToggle, "AttributeNumberMain", "AttributeNumberUI");
            }
            if (UseGrid == "EqumentMain")
            {
                UpFunction(SelectChoiseEqumentUIToggle, "EqumentMain", "EqumentUI");
            }

            if (UseGrid == "ProceduresUI")
            {
                // The ProceduresUI focus key maps to the ProceduresUILable object here.
                UpFunction(SelectChoiseProceduresUIUIToggle, "ProceduresUILable", "ProceduresUILable");
            }
        }

        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            if (UseGrid == "ChoiseOneGrid")
            {
                DownFunction(SelectChoiseOneGridUIToggle, "ChoiseOneGrid");
            }
            if (UseGrid == "ChoiseTwoGrid")
            {
                DownFunction(SelectChoiseTwoGridUIToggle, "ChoiseTwoGrid");
            }
            if (UseGrid == "AttributeNumberMain")
            {
                DownFunction(SelectAttributeNumberMainUIToggle, "AttributeNumberMain", "AttributeNumberUI");
            }
            if (UseGrid == "EqumentMain")
            {
                DownFunction(SelectChoiseEqumentUIToggle, "EqumentMain", "EqumentUI");
            }
            if (UseGrid == "ProceduresUI")
            {
                DownFunction(SelectChoiseProceduresUIUIToggle, "ProceduresUILable", "ProceduresUILable");
            }
        }


        if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
        {
            // Left always steps back one level; LiftFunction decides where that is.
            LiftFunction();
        }

        if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
        {
            // This first test stands apart from the else-if chain below. UseGrid is updated right
            // after each call, so the chain already sees the new focus during the same press.
            if (SelectChoiseOneGridUIToggle == "Role" && UseGrid == "ChoiseOneGrid")
            {//移向第二栏第一个
                // Turns the Role toggle off and Eqment on, opens the second group and moves the
                // Cursor under Eqment.
                RightFunction("Role", null, "Eqment", "ChoiseOneGrid");
                UseGrid = "ChoiseTwoGrid";
            }
            if (SelectChoiseOneGridUIToggle == "Comprehensive" && UseGrid == "ChoiseOneGrid")
            {//移向属性
                // Swaps the Comprehensive toggle for ProceduresMain; the Cursor stays where it is.
                RightFunction("Comprehensive", null, "ProceduresMain", "ChoiseOneGrid");
                UseGrid = "ProceduresUI";
            }
            else if (SelectChoiseTwoGridUIToggle == "Eqment" && UseGrid == "ChoiseTwoGrid")
            {//移向属性额外项的装备
                // Enters the attribute list at AttributeNumberHp. The Cursor stays under Eqment,
                // and LiftFunction relies on this to return.
                RightFunction("Eqment", null, "AttributeNumberHp", "AttributeNumberMain");
                UseGrid = "AttributeNumberMain";
            }
            else if (SelectChoiseTwoGridUIToggle == "IntensiveSkills" && UseGrid == "ChoiseTwoGrid")
            {//移向属性额外项的装备
                // Here only the wGrid argument matters: it starts the skills effect. Focus becomes
                // Skills, which has no Up, Down or Right handling.
                RightFunction(null, null, null, "IntensiveSkills");
                UseGrid = "Skills";
            }
            else if (UseGrid == "AttributeNumberMain")
            {//从左边的属性值限制
                // Moves from the current attribute entry to the Arma slot of the equipment group.
                RightFunction(SelectAttributeNumberMainUIToggle, null, "Arma", "EqumentMain");
                UseGrid = "EqumentMain";
            }
        }

        //---------------------------2.根据相应的键输入移动到相应的地点结束-------------------//
        #endregion

    }

    #region 移动函数
    /// <summary>
    /// Moves the active toggle of the named group to the previous direct child, wrapping from the
    /// first child to the last: with children A, B, C and A on, C is turned on. Every direct child
    /// is expected to carry a UIToggle. With wGrid null the Cursor is then reparented under the new
    /// entry; any other wGrid value only skips that step. The name argument is a local copy, so the
    /// caller's recorded field changes on the next frame's scan. If no child was on, the Cursor
    /// goes under the object named by the passed name.
    /// </summary>
    public void UpFunction(string name, string grid, string wGrid = null)//上移
    {
        if (wGrid == null)
        {
            GameObject WGrid = GameObject.Find(grid);
            for (int i = 0; i < WGrid.transform.childCount; i++)
            {
                GameObject wChoise = WGrid.transform.GetChild(i).gameObject;
                if (wChoise.GetComponent<UIToggle>().value)
                {//寻找对应的是哪个
                    wChoise.GetComponent<UIToggle>().value = false;
                    if (i > 0) //看看是否要从第一个开始
                    {
                        WGrid.transform.GetChild(i - 1).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(i - 1).gameObject.name;//赋值要显示的名字

                    }
                    else if (i == 0)
                    {
                        WGrid.transform.GetChild(WGrid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(WGrid.transform.childCount - 1).gameObject.name;//赋值要显示的名字
                    }
                    break;
                }
            }
            GameObject Role = GameObject.Find(name);//这个在属性界面显示的话
            Cursor.transform.parent = Role.transform;
            // Found by name, so this local is null while the second group is hidden. That gives x
            // = 106 for first-group entries and 134 while the second group is open.
            GameObject ChoiseTwoGrid = GameObject.Find("ChoiseTwoGrid");

            if (ChoiseTwoGrid == null)
            {
                Cursor.transform.localPosition = new Vector3(106, 0, 0);
            }
            else
            {
                Cursor.transform.localPosition = new Vector3(134, 0, 0);
            }
        }
        else
        {
            GameObject WGrid = GameObject.Find(grid);
            for (int i = 0; i < WGrid.transform.childCount; i++)
            {
                GameObject wChoise = WGrid.transform.GetChild(i).gameObject;
                if (wChoise.GetComponent<UIToggle>().value)
                {//寻找对应的是哪个
                    wChoise.GetComponent<UIToggle>().value = false;
                    if (i > 0) //看看是否要从第一个开始
                    {
                        WGrid.transform.GetChild(i - 1).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(i - 1).gameObject.name;//赋值要显示的名字

                    }
                    else if (i == 0)
                    {
                        WGrid.transform.GetChild(WGrid.transform.childCount - 1).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(WGrid.transform.childCount - 1).gameObject.name;//赋值要显示的名字
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Mirror of UpFunction: the active toggle moves to the next child and wraps from the last
    /// child to the first. With A, B, C and C on, A is turned on. The same wGrid rule and Cursor
    /// placement apply.
    /// </summary>
    public void DownFunction(string name, string grid, string wGrid = null)//下移
    {

        if (wGrid == null)
        {
            GameObject WGrid = GameObject.Find(grid);
            for (int i = 0; i < WGrid.transform.childCount; i++)
            {
                GameObject wChoise = WGrid.transform.GetChild(i).gameObject;
                if (wChoise.GetComponent<UIToggle>().value)
                {//寻找对应的是哪个
                    wChoise.GetComponent<UIToggle>().value = false;
                    if (i == WGrid.transform.childCount - 1) //看看是否要从第一个开始
                    {
                        WGrid.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(0).gameObject.name;//赋值要显示的名字
                    }
                    else
                    {
                        WGrid.transform.GetChild(i + 1).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(i + 1).gameObject.name;//赋值要显示的名字
                    }
                    break;
                }
            }
            GameObject Role = GameObject.Find(name);//这个在属性界面显示的话
            Cursor.transform.parent = Role.transform;
            GameObject ChoiseTwoGrid = GameObject.Find("ChoiseTwoGrid");
            if (ChoiseTwoGrid == null)
            {
                Cursor.transform.localPosition = new Vector3(106, 0, 0);
            }
            else
            {
                Cursor.transform.localPosition = new Vector3(134, 0, 0);
            }
        }
        else
        {
            GameObject WGrid = GameObject.Find(grid);
            for (int i = 0; i < WGrid.transform.childCount; i++)
            {
                GameObject wChoise = WGrid.transform.GetChild(i).gameObject;
                if (wChoise.GetComponent<UIToggle>().value)
                {//寻找对应的是哪个
                    wChoise.GetComponent<UIToggle>().value = false;
                    if (i == WGrid.transform.childCount - 1) //看看是否要从第一个开始
                    {
                        WGrid.transform.GetChild(0).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(0).gameObject.name;//赋值要显示的名字
                    }
                    else
                    {
                        WGrid.transform.GetChild(i + 1).gameObject.GetComponent<UIToggle>().value = true;//设置要显示的书
                        name = WGrid.transform.GetChild(i + 1).gameObject.name;//赋值要显示的名字
                    }
                    break;
                }
            }
        }



    }
    /// <summary>
    /// Performs the step into a deeper level: it turns lastChoise's toggle off and Choise's toggle
    /// on, and wGrid selects any extra work. Every call in this class passes null for Function, so
    /// the Function == null branches always run from these calls. Objects are found by name, so
    /// lastChoise and Choise must name active objects.
    /// </summary>
    public void RightFunction(string lastChoise = null, string Function = null, string Choise = null, string wGrid = null)//右移
    {

        if (wGrid == "ChoiseOneGrid")
        {
            // Branches on the recorded first-group selection, not on lastChoise.
            if (SelectChoiseOneGridUIToggle == "Role")
            {
                GameObject _ChoiseTwoGrid = ChoiseTwoGrid;
                // Activated before the Find calls below, because GameObject.Find skips inactive
                // objects.
                _ChoiseTwoGrid.SetActive(true);
                GameObject LastChoise = GameObject.Find(lastChoise);
                LastChoise.GetComponent<UIToggle>().value = false;
                GameObject Choises = GameObject.Find(Choise);
                Choises.GetComponent<UIToggle>().value = true;
                if (Function == null)//判断是否只是转正
                {
                    GameObject Role = GameObject.Find(Choise);//这个在属性界面显示的话
                    Cursor.transform.parent = Role.transform;
                    Cursor.transform.localPosition = new Vector3(134, 0, 0);
                }
            }
            if (SelectChoiseOneGridUIToggle == "Comprehensive")
            {
                GameObject LastChoise = GameObject.Find(lastChoise);
                LastChoise.GetComponent<UIToggle>().value = false;
                GameObject Choises = GameObject.Find(Choise);
                Choises.GetComponent<UIToggle>().value = true;

            }
        }


        // Reached from the second group's Eqment entry. It shows the attribute panel before
        // looking up its toggles.
        if (wGrid == "AttributeNumberMain" && Function == null)
        {
            GameObject _AttributeNumberUI = AttributeNumberUI;
            _AttributeNumberUI.SetActive(true);
            GameObject LastChoise = GameObject.Find(lastChoise);
            LastChoise.GetComponent<UIToggle>().value = false;
            GameObject Choises = GameObject.Find(Choise);
            Choises.GetComponent<UIToggle>().value = true;
        }

        if (wGrid == "EqumentMain" && Function == null)
        {//点Arma
            GameObject LastChoise = GameObject.Find(lastChoise);
            LastChoise.GetComponent<UIToggle>().value = false;
            GameObject Choises = GameObject.Find(Choise);
            Choises.GetComponent<UIToggle>().value = true;
        }

        // Hides the first menu group and starts every alpha, rotation and transform tween under
        // the effect picture.
        if (wGrid == "IntensiveSkills" && Function == null)
        {
            ChoiseOne.SetActive(false);
            SkillsEffect.SetActive(true);
            SkillsEffectPicture.SetActive(true);
            foreach (var TweenAlpha in SkillsEffectPicture.GetComponentsInChildren<TweenAlpha>())
            {
                TweenAlpha.Play();
            }
            foreach (var TweenRotation in SkillsEffectPicture.GetComponentsInChildren<TweenRotation>())
            {
                TweenRotation.Play();
            }
            foreach (var TweenTransform in SkillsEffectPicture.GetComponentsInChildren<TweenTransform>())
            {
                TweenTransform.Play();
            }
        }
    }
    #endregion

    #region 左移上导航复位
    /// <summary>
    /// Steps focus back one level. The checks are plain ifs, but each branch moves focus to a group
    /// tested earlier, so one press steps back only once; for example, EqumentMain goes to
    /// AttributeNumberMain, which is checked above it. The cached toggle arrays come from this
    /// frame's scan in Update.
    /// </summary>
    public void LiftFunction()
    {
        if (UseGrid == "ChoiseTwoGrid")
        {
            // Clears the active second-group entry, hides the group and returns the Cursor to Role
            // at x = 106.
            for (int i = 0; i < ChoiseTwoGridUIToggle.Length; i++)
            {
                if (ChoiseTwoGridUIToggle[i].value)
                {
                    ChoiseTwoGridUIToggle[i].value = false;
                    SelectChoiseTwoGridUIToggle = string.Empty;
                    break;
                }
            }
            UseGrid = "ChoiseOneGrid";

            GameObject Role = GameObject.Find("Role");
            Role.GetComponent<UIToggle>().value = true;
            SelectChoiseTwoGridUIToggle = "Role";
            ChoiseTwoGrid.SetActive(false);
            Cursor.transform.parent = Role.transform;
            Cursor.transform.localPosition = new Vector3(106, 0, 0);
        }

        if (UseGrid == "AttributeNumberMain")
        {
            for (int i = 0; i < ChoiseAttributeNumberMainUIToggle.Length; i++)
            {
                if (ChoiseAttributeNumberMainUIToggle[i].value)
                {
                    ChoiseAttributeNumberMainUIToggle[i].value = false;
                    SelectAttributeNumberMainUIToggle = string.Empty;
                    break;
                }
            }
            UseGrid = "ChoiseTwoGrid";
            // The Cursor was left under the second-group entry that opened the attribute list, so
            // its parent is the entry to turn back on.
            GameObject Eqment = Cursor.transform.parent.gameObject;
            Eqment.GetComponent<UIToggle>().value = true;
            SelectChoiseTwoGridUIToggle = Cursor.transform.parent.gameObject.name;
        }
        if (UseGrid == "EqumentMain")
        {
            // Focus returns to the attribute list at AttributeNumberHp, not at the row the
            // equipment group was entered from.
            GameObject Hp = GameObject.Find("AttributeNumberHp");
            UseGrid = "AttributeNumberMain";
            for (int i = 0; i < ChoiseEqumentUIToggle.Length; i++)
            {
                if (ChoiseEqumentUIToggle[i].value)
                {
                    ChoiseEqumentUIToggle[i].value = false;
                    SelectChoiseEqumentUIToggle = string.Empty;
                    break;
                }
            }
            Hp.GetComponent<UIToggle>().value = true;
        }

        if (UseGrid == "ProceduresUI")
        {
            GameObject proceduresLable = GameObject.Find("ProceduresUILable");
            GameObject Comprehensive = GameObject.Find("Comprehensive");
            UseGrid = "ChoiseOneGrid";
            // Clears the active procedures entry and gives the toggle back to Comprehensive in the
            // first group.
            ChoiseProceduresUIToggle = proceduresLable.GetComponentsInChildren<UIToggle>();
            for (int i = 0; i < ChoiseProceduresUIToggle.Length; i++)
            {
                if (ChoiseProceduresUIToggle[i].value)
                {
                    ChoiseProceduresUIToggle[i].value = false;
                    SelectChoiseProceduresUIUIToggle = string.Empty;
                    break;
                }
            }
            Comprehensive.GetComponent<UIToggle>().value = true;
        }

        if (UseGrid == "Skills")
        {
            ChoiseOne.SetActive(true);
            // Tweens are rewound before the picture is hidden, so the next Right press on
            // IntensiveSkills replays them from the start. Focus then returns to the second group.
            foreach (var TweenAlpha in SkillsEffectPicture.GetComponentsInChildren<TweenAlpha>())
            {
                TweenAlpha.ResetToBeginning();
            }
            foreach (var TweenRotation in SkillsEffectPicture.GetComponentsInChildren<TweenRotation>())
            {
                TweenRotation.ResetToBeginning();
            }
            foreach (var TweenTransform in SkillsEffectPicture.GetComponentsInChildren<TweenTransform>())
            {
                TweenTransform.ResetToBeginning();
            }
            SkillsEffect.SetActive(false);
            SkillsEffectPicture.SetActive(false);
            UseGrid = "ChoiseTwoGrid";
        }
    }
    #endregion

    #region EMainInterface查数据
    /// <summary>
    /// Moves the selection along the Down link of EMainInterface records. The record with this ID
    /// gives the old name, and its Down value, parsed as an integer, gives the next ID, whose
    /// record gives the new name. For ID 3 with Down "5", the toggle named by record 3 turns off,
    /// the one named by record 5 turns on, SelectID becomes 5 and Select becomes that name. The
    /// list is reloaded on every call.
    /// </summary>
    public void DownText(int ID)
    {
        EMainInterface = LBase.ListAllObject<EMainInterface>();
        string Last = EMainInterface.FirstOrDefault(c => c.ID == ID).Name;
        SelectID = int.Parse(EMainInterface.FirstOrDefault(c => c.ID == ID).Down);
        string Now = EMainInterface.FirstOrDefault(c => c.ID == SelectID).Name;
        GameObject lastToggle = GameObject.Find(Last);
        GameObject nowToggle = GameObject.Find(Now);
        lastToggle.GetComponent<UIToggle>().value = false;
        nowToggle.GetComponent<UIToggle>().value = true;
        Select = Now;
    }
    #endregion


}
