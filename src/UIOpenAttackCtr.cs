/*
 * Closes a menu 1.2 seconds after AttackBool is set and returns to gameplay. Update counts time
 * only while AttackBool is true, then calls CloseUI. CloseUI resets the NewUICtr on this object's
 * root to its default page: it clears toggles, destroys the equipment filter items and returns the
 * skill wheel and item pages to their starting look. It then hides the menu, shows the first child
 * of UI Root, closes the minimap, re-enables the current player's PlayerController, unpauses
 * LGame, ends drama mode and deactivates itself.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
public class UIOpenAttackCtr : MonoBehaviour
{
    #region private设定
    /// <summary>
    /// UI父类
    /// </summary>
    GameObject FatherUI;
    /// <summary>
    /// 主角
    /// </summary>
    GameObject player;

    /// <summary>
    /// Set by other code to start the countdown; cleared here when the 1.2 second delay ends.
    /// </summary>
    public bool AttackBool = false;
    float time = 0;
    #endregion

    #region Fuction
    // Use this for initialization
    void Start()
    {
        // The menu is the top of this object's hierarchy; CloseUI reads NewUICtr from it.
        FatherUI = gameObject.transform.root.gameObject;
        player = GameObject.FindGameObjectWithTag("Player");

    }

    // Update is called once per frame
    void Update () {
        if (AttackBool) {
            time += Time.deltaTime;
        }
        // The timer resets together with the flag, so each new AttackBool starts a full 1.2 second
        // wait.
        if (time >= 1.2f) {
            time = 0;
            AttackBool = false;
            //隐藏UI
            CloseUI();
        }
	}

    /// <summary>
    /// 隐藏本UI
    /// </summary>
    void CloseUI()
    {
        //重新获取当前角色
        player = LPlayerStatus.GetCurrentPlayer();
        // The player was just fetched again instead of reusing the tagged object from Start, so
        // the controller enabled at the end belongs to the current player; the alpha tween is
        // rewound for the next opening.
        gameObject.GetComponent<TweenAlpha>().ResetToBeginning();

        #region 提升界面 脚本部分

        // Without NewUICtr on the root, the method stops here and the menu, the pause state and
        // the player controller stay as they are.
        var ctr = FatherUI.GetComponent<NewUICtr>();
        if (ctr == null)
        {
            return;
        }

        // Default page: common operation, no operation selected, "UIComprehensive" with IDs 1 and
        // "1", and both attribute and procedures panels visible.
        ctr.Operation = NewUICtr.EnumOperation.Common;
        ctr.EnumOperationSelect = string.Empty;
        ctr.Select = "UIComprehensive";
        ctr.SelectID = 1;
        ctr.FatherID = "1";
        ctr.AttributeUI.SetActive(true);
        ctr.ProceduresUI.SetActive(true);

        #region 技能选择框
        //技能types
        for (int n = 0; n < FatherUI.GetComponent<NewUICtr>().ChoiseOneGrid.transform.childCount; n++)
        {
            FatherUI.GetComponent<NewUICtr>().ChoiseOneGrid.transform.GetChild(n).GetComponent<UIToggle>().value = false;
        }
        var newUICtr = FatherUI.GetComponent<NewUICtr>();
        newUICtr.CombatSkillsEffect.SetActive(false);
        newUICtr.ChoiseOne.SetActive(true);
        #endregion
        // 取消装备各部位
        newUICtr.Operation = NewUICtr.EnumOperation.Common;
        var equmentUI = newUICtr.EqumentUI;

        #region 解除角色选装部位选项选中状态

        // Every slot toggle under the first child of the equipment UI is cleared.
        for (int i = 0; i < equmentUI.transform.GetChild(0).childCount; i++)
        {
            var cur = equmentUI.transform.GetChild(0).GetChild(i).gameObject;
            if (cur.GetComponent<UIToggle>().value)
            {
                cur.GetComponent<UIToggle>().value = false;
            }
        }

        #endregion

        #region 消除选装部位下背包物品显示

        // GameObject.Find returns only active objects, so the filter items are destroyed only
        // while the grid is showing. Destroy takes effect at the end of the frame, so childCount
        // stays the same during the loop.
        var tmpCreaterGrid = GameObject.Find("EqumentFilterGrid");
        if (tmpCreaterGrid != null)
        {
            for (int i = 0; i < tmpCreaterGrid.transform.childCount; i++)
            {
                Destroy(tmpCreaterGrid.transform.GetChild(i).gameObject);
            }
        }

        #endregion

        // EqumentFilterLift is called only while the equipment UI is visible, before the filter
        // panel itself is hidden.
        if (newUICtr.EqumentUI.activeInHierarchy)
        {
            newUICtr.EqumentFilterLift();
        }

        newUICtr.EqumentFilterUI.SetActive(false);
        #region 技能部分UI处理
        //回到初始状态技能选择页面
        if (newUICtr.SkillsConfiguration.activeInHierarchy)
        {
            // Clears the four toggles under the first child and the toggles on children 1 and 2,
            // which returns skill configuration to its starting page.
            newUICtr.SkillsConfiguration.transform.GetChild(0).GetChild(0).GetComponent<UIToggle>().value = false;
            newUICtr.SkillsConfiguration.transform.GetChild(0).GetChild(1).GetComponent<UIToggle>().value = false;
            newUICtr.SkillsConfiguration.transform.GetChild(0).GetChild(2).GetComponent<UIToggle>().value = false;
            newUICtr.SkillsConfiguration.transform.GetChild(0).GetChild(3).GetComponent<UIToggle>().value=false;
            newUICtr.SkillsConfiguration.transform.GetChild(1).GetComponent<UIToggle>().value = false;
            newUICtr.SkillsConfiguration.transform.GetChild(2).GetComponent<UIToggle>().value = false;
        }

        newUICtr.SkillsOption.SetActive(false);
        var tmpCSEffect = newUICtr.CombatSkillsEffect;
        if (tmpCSEffect != null)
        {
            // Sets the wheel animator to its Start state with MoveNum 0 and the controller's
            // MoveNum to 99. It then hides the effect and element views and shows SkillGame.
            newUICtr.CombatSkillsEffectEsc();
            newUICtr.SkillYuanHuan.GetComponent<Animator>().Play("Start");
            newUICtr.SkillYuanHuan.GetComponent<Animator>().SetInteger("MoveNum", 0);
            newUICtr.MoveNum = 99;

            tmpCSEffect.SetActive(false);

            newUICtr.ElementObj.SetActive(false);

            newUICtr.SkillGame.SetActive(true);

            for (int i = 0; i < newUICtr.SkillDNAOne.transform.childCount; i++)
            {
                var cur = newUICtr.SkillDNAOne.transform.GetChild(i).gameObject;

                // Child 1 of each slot is cleared by its name: its sprite if it is SkillIcon, its
                // text if it is SkillName.
                if (cur.transform.GetChild(1).name == "SkillIcon")
                {
                    cur.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Empty;
                }

                if (cur.transform.GetChild(1).name == "SkillName")
                {
                    cur.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                }
                // Only active, selected slots are deselected, and their child 5 is hidden along
                // with them.
                if (cur.activeInHierarchy && cur.GetComponent<UIToggle>().value)
                {
                    cur.GetComponent<UIToggle>().value = false;
                    cur.transform.GetChild(5).gameObject.SetActive(false);
                }
                #region 技能转盘配置default状态
                // Default wheel look by index: 0 is full size and opaque; 1 and 17 are at 0.7
                // scale and opaque; 2 and 16 are at alpha 0.8; 3 and 15 at alpha 0.4; every other
                // index at 0.7 scale with alpha 0.1.
                if (i == 0)
                {
                    cur.GetComponent<UISprite>().alpha = 1f;
                    cur.transform.localScale = new Vector3(1, 1, 1);
                }
                else if (i == 1 || i == 17)
                {
                    cur.GetComponent<UISprite>().alpha = 1f;
                    cur.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

                }
                else if (i == 2 || i == 16)
                {
                    cur.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    cur.GetComponent<UISprite>().alpha = 0.8f;
                }
                else if (i == 3 || i == 15)
                {
                    cur.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    cur.GetComponent<UISprite>().alpha = 0.4f;
                }
                else if (i == 4 || i == 14)
                {
                    cur.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    cur.GetComponent<UISprite>().alpha = 0.1f;
                }
                else
                {
                    cur.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    cur.GetComponent<UISprite>().alpha = 0.1f;
                }
                #endregion
            }
            #endregion
        }
        #region 物品总部分UI处理

        if (newUICtr.PropDiscardUI.activeInHierarchy)
        {
            newUICtr.PropDiscardUI.SetActive(false);
        }
        //回到初始物品选择页面
        if (newUICtr.PropOperationUI.activeInHierarchy)
        {
            // The item page toggles are cleared, and ItemShowUI, found by name and so only when
            // active, is hidden before the page closes.
            newUICtr.PropOperationUI.transform.GetChild(1).GetChild(0).GetComponent<UIToggle>().value = false;
            newUICtr.PropOperationUI.transform.GetChild(1).GetChild(1).GetComponent<UIToggle>().value = false;
            newUICtr.PropOperationUI.transform.GetChild(1).GetChild(2).GetComponent<UIToggle>().value = false;
            newUICtr.PropOperationUI.transform.GetChild(1).GetChild(3).GetComponent<UIToggle>().value = false;
            GameObject.Find(("ItemShowUI")).SetActive(false);

            newUICtr.PropOperationUI.SetActive(false);
        }
        #endregion
        #endregion

        #region 界面部分
        // The menu is hidden before the UI Root lookup; if UI Root is missing, the method returns
        // with the game still paused and the player controller untouched.
        FatherUI.SetActive(false);
        var tmpUIRoot= GameObject.Find("UI Root");
        if (tmpUIRoot== null)
        {
            return;
        }
        // The minimap is closed and UIGlobCtr's manimapbool is cleared in the same step.
        MiniMapCtr.Open(false);
        tmpUIRoot.GetComponent<UIGlobCtr>().manimapbool = false;
        var tmpUiMainInfo=GameObject.Find("UI Root").transform.GetChild(0).gameObject;
        if (tmpUiMainInfo==null)
        {
            return;
        }
        tmpUiMainInfo.SetActive(true);
        //打开人物控制器
        player.GetComponent<PlayerController>().enabled = true;
        //取消游戏暂停
        LGame.IsPaused = false;
        // Drama mode ends after the unpause. Deactivating this object last stops its Update, so
        // the countdown cannot run again until the object is reactivated.
        LGame.SetDrama(false);
        gameObject.SetActive(false);
        #endregion

        FatherUI.SetActive(false);

    }

    #endregion
}
