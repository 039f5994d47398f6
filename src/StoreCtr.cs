/*
 * Runs a keyboard-driven shop screen with two scrolling lists: the player's sellable props on the
 * left (side 1) and the current store's goods on the right (side 2). Start calls LGame.Stop,
 * builds both lists and fills grid rows cloned from one template. Each frame UpdateKey moves
 * itemIndex and the visible window MinIndex..MaxIndex, then UpdateUI finds the grid row whose
 * local position matches the selected index and shows its details through SetSelectPropInfo. Enter
 * opens a quantity panel whose count UpdateSaleNumInfo caps, and a second Enter runs ConfirmYes,
 * which changes gold and inventory and rebuilds the rows with UpdatePropList. Prices for the
 * detail panel, the quantity panel and gold changes go through GetPropPrice, which applies a
 * status-driven percentage and truncates to a whole number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;

/// <summary>
/// Needs a scene with a Player-tagged object carrying CharInstanceModel, objects named "Prop Bar",
/// "Store Bar" and "UI Root", and every inspector reference below assigned, since none of them is
/// null-checked.
/// </summary>
public class StoreCtr: MonoBehaviour
{
    public UILabel m_money;				//玩家金币x
    public UILabel m_PropDesc;			//道具介绍
    public UILabel m_name;				//道具名称
    public GameObject myPropGrid;		//我的道具列表
    public GameObject storePropGrid;	//商店道具列表
    public GameObject tipPanel;			//是否确认购买弹出panel
    public GameObject errPanel;			//破损出售错误提示
    public GameObject DetailPanel;		//装备详情

    /// <summary>
    /// Four attribute slots laid out left to right by SetSelectPropInfo; each holds its text
    /// UILabel at child 0 and a UISprite on itself that CompareEuiptmentAttribute uses as the
    /// up/down arrow.
    /// </summary>
    public GameObject m_Attribute1;
    public GameObject m_Attribute2;
    public GameObject m_Attribute3;
    public GameObject m_Attribute4;
    public UILabel m_OthersAttibute;            //附带属性
    public UILabel m_EquipmentDesc;             //装备描述

    public UILabel m_Price;             //出售价格
    public GameObject EnhanceDetails;  //强化信息
    public GameObject bg_store;
    public GameObject bg_my;
    public UILabel m_SaleNum;			//出售（购买）数量
    public UILabel m_Consume;			//花费（收益）
    /// <summary>
    /// Slider knob whose local x runs from -140 (one item) to 140 (the maximum), set by
    /// UpdateSaleNumInfo.
    /// </summary>
    public GameObject m_NumPoint;       //出售/交易道具数量滑杆

    /// <summary>
    /// Prefab loaded from resources and deactivated; clones inherit the inactive state until
    /// SetPropInfo activates them. Row children used by index: 0 selection frame, 2 name, 4 icon, 5
    /// bought badge, 6 quality frame, 7 task marker.
    /// </summary>
    GameObject m_template;				//本地道具模板
    private GameObject player;			//玩家GAMEOBJECT
    private GameObject propBar;			//道具列表
    private GameObject storeBar;		//商店道具列表
    /// <summary>
    /// Sorted, filtered copy of the role's props; ConfirmYes removes sold-out entries from it and
    /// from the role list together, and UpdatePropList inserts newly acquired sellable props at its
    /// front.
    /// </summary>
    private List<IMRoleProps> myPropsList = new List<IMRoleProps> { };			//我的道具集合
    private List<EStoreProps> storeGoodsList;									//商店道具集合
    /// <summary>
    /// Stays 0 when both lists are empty at Start; Update then forces it to 2 because the player
    /// list is empty.
    /// </summary>
    private int targetSideOfMy = 0; //选择左边1   右边2，分别标识出售（我的道具）与购买（商店道具）
    private string targetPropID;                //选择的道具OBJECT的Name 出售道具OBJECT.Name = "道具实例ID".. 购买道具OBJECT.Name = "道具ID"
    /// <summary>
    /// Row i of either grid is expected at local y = -i * deltHeight; with a cell height of 60 and
    /// itemIndex 3 the selected row is the one at y = -180.
    /// </summary>
    private float deltHeight;					//道具列表间距
    /// <summary>
    /// Absolute index into the list of the current side, not an index within the visible window.
    /// </summary>
    private int itemIndex = 0;					//选中道具索引
    /// <summary>
    /// Swapped on each side switch: the side being left stores its MinIndex here, and the side
    /// being entered restores the value saved when it was last left.
    /// </summary>
    private int OldItemIndex = 0;				//上一次选中索引
    private List<GameObject> removeObjs = new List<GameObject> { };
    private Vector3 selectedRowPosition;
    /// <summary>
    /// Reset to 1 by ShowTipPanel, kept at least 1 by the left key and capped to the affordable or
    /// owned amount by UpdateSaleNumInfo.
    /// </summary>
    private int CurrentPropNum = 1;				//当前道具数量（买/卖道具数+）
    /// <summary>
    /// MinIndex and MaxIndex bound the visible window; at most nine rows (0 to 8) are shown at
    /// once.
    /// </summary>
    private int MinIndex = 0;					//道具列表显示最低道具下标
    private int MaxIndex = 8;					//道具列表显示最高道具下标
    /// <summary>
    /// Both timers grow while the key is held; once past 0.3 the quantity changes once per frame.
    /// </summary>
    private float PressLeftTime;				//按下左方向键持续时间
    private float PressRightTime;				//按下右方向键持续时间
    /// <summary>
    /// Instance IDs of props bought in this session; their rows show the badge at child 5 until the
    /// row is selected on the player side.
    /// </summary>
    private List<String> BuyPropIDs = new List<String>();		//buy props record

    [HideInInspector]
    public int storeID = 1;				//进入SHOPUI时，caller应用赋值



    private void Start()
    {
        // Start depends on this object; every later use of player assumes it was found.
        player = GameObject.FindGameObjectWithTag("Player");
        // Paired with LGame.Run in the cancel branch of UpdateKey, the only call to Run in this
        // class.
        LGame.Stop();
        myPropsList.AddRange(player.GetComponent<CharInstanceModel>().RoleStatus.PropsList);
        // The second sort becomes the primary key; because LINQ ordering is stable, ties keep the
        // first order, so the list runs by quality descending and, within one quality, by PropID
        // ascending.
        myPropsList = myPropsList.OrderBy(c => c.PropID).OrderByDescending(c => c.quality).ToList();

        #region 过滤不允许出售的道具
        // Props whose EProps entry is null are kept; only those explicitly marked not sellable are
        // dropped.
        if (myPropsList.Count > 0)
        {
            // Matches are collected first and removed afterwards because removing from a list
            // during its own foreach throws InvalidOperationException.
            List<IMRoleProps> removeProps = new List<IMRoleProps>();
            EProps eProps = null;
            foreach (IMRoleProps roleProps in myPropsList)
            {
                eProps = LBase.Get<EProps>(roleProps.PropID);
                if (eProps != null && !eProps.AllowSell)
                {
                    removeProps.Add(roleProps);
                }
            }
            foreach (IMRoleProps roleProps in removeProps)
            {
                myPropsList.Remove(roleProps);
            }
        }
        #endregion

        // Only goods whose StoreID equals storeID are offered, in the order ListAllObject returns
        // them.
        storeGoodsList = LBase.ListAllObject<EStoreProps>().Where(c => c.StoreID == storeID).ToList();
        // Both scroll bars start hidden; UpdatePropList shows each one only when its grid has 8 or
        // more rows.
        propBar = GameObject.Find("Prop Bar");
        propBar.SetActive(false);
        storeBar = GameObject.Find("Store Bar");
        storeBar.SetActive(false);
        m_template = GameResource.Load("Prefabs/UI/StoreItemObj") as GameObject;
        m_template.SetActive(false);
        // The store side is chosen first when it has goods. MaxIndex becomes min(8, count - 1): 5
        // goods give 4, 20 goods give 8.
        if (storeGoodsList.Count > 0)
        {
            targetSideOfMy = 2;
            if (storeGoodsList.Count > 8)
                MaxIndex = 8;
            else
                MaxIndex = storeGoodsList.Count - 1;
        }
        else if (myPropsList.Count > 0)
        {
            targetSideOfMy = 1;
            if (myPropsList.Count > 8)
                MaxIndex = 8;
            else
                MaxIndex = myPropsList.Count - 1;
        }

        tipPanel.SetActive(false);
        errPanel.SetActive(false);
        // Taken from the player grid but also used to match rows of the store grid, so both grids
        // are expected to share one cell height.
        deltHeight = myPropGrid.GetComponent<UIGrid>().cellHeight;
        // Has to run after m_template, deltHeight and storeGoodsList are set, since it clones the
        // template and places rows with deltHeight.
        UpdatePropList();

        propBar.GetComponent<UISlider>().value = 0;
        storeBar.GetComponent<UISlider>().value = 0;

        #region 背景判断修改
        // Picks one of two sprite sets for both tip backgrounds depending on whether HandlePlan is
        // 0.
        if (OtherStatusManager.Instance.OtherStatus.HandlePlan == 0)
        {
            bg_my.GetComponent<UISprite>().spriteName = "tanchu_m_0";
            bg_store.GetComponent<UISprite>().spriteName = "tanchu_s_0";
        }
        else
        {
            bg_my.GetComponent<UISprite>().spriteName = "tanchu_m_1";
            bg_store.GetComponent<UISprite>().spriteName = "tanchu_s_1";
        }
        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        // With no sellable props left the screen stays on the store side every frame, even if the
        // store is empty too.
        if (myPropsList.Count == 0)
            targetSideOfMy = 2;

        UpdateKey();
        UpdateUI();
    }

    /// <summary>
    /// Handles at most one action per frame, tested in the order Up, Down, Left/Right, Enter,
    /// Cancel, then derives selectedRowPosition from itemIndex for UpdateUI. Up and Down are
    /// ignored while the quantity panel is open.
    /// </summary>
    void UpdateKey()
    {
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            if (tipPanel.activeInHierarchy)
                return;

            itemIndex--;
            itemIndex = Mathf.Max(0, itemIndex);

            Sound.PlayUISoundClip("browse-menu");
            // Moving above the first visible row scrolls the window up by one: with MinIndex 3,
            // MaxIndex 11 and itemIndex going 3 to 2, the window becomes 2..10. At the top
            // MaxIndex is reset to 8.
            if (itemIndex == MinIndex - 1)
            {
                MaxIndex--;
                MinIndex--;
                MinIndex = Mathf.Max(MinIndex, 0);
                if (MinIndex == 0)
                    MaxIndex = MinIndex + 8;

                if (targetSideOfMy == 1)
                    propBar.GetComponent<UIScrollBar>().value -= (float)1 / (myPropsList.Count - 8);
                else
                    storeBar.GetComponent<UIScrollBar>().value -= (float)1 / (storePropGrid.transform.childCount - 8);
            }
        }
        else if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            if (tipPanel.activeInHierarchy)
                return;

            itemIndex++;
            // Clamps to the last index of the current side, so Down at the end does nothing but
            // play the sound.
            if (targetSideOfMy == 1)
                itemIndex = Mathf.Min(myPropsList.Count - 1, itemIndex);
            else if (targetSideOfMy == 2)
                itemIndex = Mathf.Min(storeGoodsList.Count - 1, itemIndex);

            // Reaching the last visible row shifts the window down. Near the end MaxIndex stops at
            // the last index and MinIndex becomes MaxIndex - 7; with 12 props the window settles
            // at 4..11.
            if (itemIndex == MaxIndex)
            {
                MinIndex++;
                MaxIndex++;
                if (targetSideOfMy == 1)
                {
                    MaxIndex = Mathf.Min(MaxIndex, myPropsList.Count - 1);
                    if (MaxIndex == myPropsList.Count - 1)
                        MinIndex = MaxIndex - 7;
                    propBar.GetComponent<UIScrollBar>().value += (float)1 / (myPropsList.Count - 8);
                    // Lists shorter than 8 keep the window starting at 0.
                    if (myPropsList.Count < 8)
                        MinIndex = 0;
                }
                else
                {
                    MaxIndex = Mathf.Min(MaxIndex, storePropGrid.transform.childCount-1);
                    if (MaxIndex == storePropGrid.transform.childCount-1)
                        MinIndex = MaxIndex - 7;
                    storeBar.GetComponent<UIScrollBar>().value += (float)1 / (storePropGrid.transform.childCount - 8);
                    if (storePropGrid.transform.childCount<8)
                        MinIndex = 0;
                }
            }

            Sound.PlayUISoundClip("browse-menu");
        }
        else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Press) ||InputManager.HaveInput(InputCode.Right, KeyPressType.Press))
        {
            // While the quantity panel is open, left and right change CurrentPropNum: a fresh
            // press steps once and restarts its timer, and holding past 0.3 repeats every frame.
            if (tipPanel.activeInHierarchy)
            {
                if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
                {
                    PressLeftTime = 0;
                    CurrentPropNum--;
                    CurrentPropNum = Mathf.Max(1, CurrentPropNum);
                    UpdateSaleNumInfo();
                    Sound.PlayUISoundClip("browse-menu");
                }
                if (InputManager.HaveInput(InputCode.Left, KeyPressType.Press))
                {
                    // Adds Time.fixedDeltaTime per frame rather than the frame's own time, so the
                    // repeat starts after a fixed number of frames; with a step of 0.02 that is
                    // about 15 to 16 frames.
                    PressLeftTime += Time.fixedDeltaTime;
                }
                if (PressLeftTime > 0.3 && InputManager.HaveInput(InputCode.Left, KeyPressType.Press))
                {
                    CurrentPropNum--;
                    CurrentPropNum = Mathf.Max(1, CurrentPropNum);
                    UpdateSaleNumInfo();
                    Sound.PlayUISoundClip("browse-menu");
                }

                if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
                {
                    PressRightTime = 0;
                    // No upper bound here; UpdateSaleNumInfo clamps the value right after.
                    CurrentPropNum++;
                    UpdateSaleNumInfo();
                    Sound.PlayUISoundClip("browse-menu");
                }
                if (InputManager.HaveInput(InputCode.Right, KeyPressType.Press))
                {
                    PressRightTime += Time.fixedDeltaTime;
                }
                if (PressRightTime > 0.3 && InputManager.HaveInput(InputCode.Right, KeyPressType.Press))
                {
                    CurrentPropNum++;
                    UpdateSaleNumInfo();
                    Sound.PlayUISoundClip("browse-menu");
                }
            }
            else if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down) || InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
            {
                if (targetSideOfMy == 1)
                {
                    if (storeGoodsList.Count > 0)
                    {
                        Sound.PlayUISoundClip("browse-menu");
                        targetSideOfMy = 2;
                        // Swap: the saved index of the entered side becomes itemIndex (clamped to
                        // its length), and the MinIndex of the side being left is saved for the
                        // return trip.
                        int tempIndex = OldItemIndex;
                        OldItemIndex = MinIndex;
                        itemIndex = tempIndex;
                        itemIndex = Mathf.Min(storeGoodsList.Count - 1, itemIndex);
                    }
                }
                else if (targetSideOfMy == 2)
                {
                    if (myPropsList.Count > 0)
                    {
                        Sound.PlayUISoundClip("browse-menu");
                        targetSideOfMy = 1;
                        int tempIndex = OldItemIndex;
                        OldItemIndex = MinIndex;
                        itemIndex = tempIndex;
                        itemIndex = Mathf.Min(myPropsList.Count - 1, itemIndex);
                    }
                }
                // The window restarts at the selected row: itemIndex 3 on a 7-item side gives
                // 3..6. This also runs when the switch was refused.
                MinIndex = itemIndex;
                MaxIndex = itemIndex + 8;
                if (targetSideOfMy == 1)
                {
                    MaxIndex = Mathf.Min(myPropsList.Count - 1, MaxIndex);
                }
                else
                {
                    MaxIndex = Mathf.Min(storeGoodsList.Count - 1, MaxIndex);
                }
            }
        }
        else if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            // Enter closes the error panel first, otherwise confirms an open quantity panel,
            // otherwise opens one.
            if (errPanel.activeInHierarchy)
            {
                Sound.PlayUISoundClip("back");
                errPanel.SetActive(false);
            }
            else if (tipPanel.activeInHierarchy)
            {
                Sound.PlayUISoundClip("UI_buysell");
                ConfirmYes();
                tipPanel.SetActive(false);
            }
            else if (targetSideOfMy > 0)
            {
                if (targetSideOfMy == 2)
                {
                    // Relies on targetPropID set by UpdateUI on the previous frame for the
                    // highlighted row.
                    EStoreProps eStoreProp = GetPropInfo() as EStoreProps;
                    var price = eStoreProp.Price;
                    GetPropPrice(true, ref price);
                    // A purchase panel opens only if the gold covers at least one unit at the
                    // adjusted price; selling has no such check.
                    if (player.GetComponent<CharInstanceModel>().RoleStatus.Gold >= price)
                        ShowTipPanel();
                    else
                        Sound.PlayUISoundClip("UI_Click-invalid");
                }
                else
                    ShowTipPanel();
            }
        }
        else if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {
            Sound.PlayUISoundClip("back");
            // Cancel closes the innermost open panel; with none open it restores the screen
            // underneath, unregisters this object from UIGlobCtr, destroys it and resumes the
            // game.
            if (errPanel.activeInHierarchy)
            {
                errPanel.SetActive(false);
            }
            else if (tipPanel.activeInHierarchy)
            {
                tipPanel.SetActive(false);
            }
            else 
            {
                UIGlobCtr globCtr = GameObject.FindObjectOfType<UIGlobCtr>();
                if (globCtr != null)
                {
                    if (globCtr.pl != null)
                    {
                        globCtr.pl.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    }
                    globCtr.UIList.Remove(gameObject);
                }
                // Reactivates the first child of "UI Root"; this assumes that child is the screen
                // the shop was opened from.
                GameObject go = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
                go.SetActive(true);
                Destroy(this.gameObject);
                LGame.Run();
            }
        }
        // Row i sits at y = -i * deltHeight, so this is the local position UpdateUI searches for.
        selectedRowPosition = new Vector3(0, 0 - itemIndex * deltHeight, 0);
    }

    /// <summary>
    /// Rebuilds the selection view every frame: clears name, description and details, unticks the
    /// other side's rows, then lets the row matching selectedRowPosition fill the panel through
    /// SetSelectPropInfo.
    /// </summary>
    void UpdateUI()
    {
        DetailPanel.SetActive(false);
        m_name.text = string.Empty;
        m_PropDesc.text = string.Empty;
        // Gold is cast to int, dropping any fraction for display.
        m_money.text = string.Empty + (int)player.GetComponent<CharInstanceModel>().RoleStatus.Gold;
        for (int i = 0; i < myPropGrid.transform.childCount; i++)
        {
            if (targetSideOfMy == 2)
                myPropGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }
        for (int i = 0; i < storePropGrid.transform.childCount; i++)
        {
            if (targetSideOfMy == 1)
                storePropGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
        }
        if (targetSideOfMy == 1)									//Store.player
        {
            // Any exception while showing a player prop is only logged, so the rest of the frame
            // still runs.
            try
            {
                for (int i = 0; i < myPropGrid.transform.childCount; i++)
                {
                    // Matches by exact Vector3 equality against selectedRowPosition. A row whose x or z differs
                    // from 0 is never selected.
                    if (myPropGrid.transform.GetChild(i) != null && myPropGrid.transform.GetChild(i).transform.localPosition == selectedRowPosition)
                    {
                        // Player rows are named by instance ID, which GetPropInfo compares with
                        // IMRoleProps.ID.
                        targetPropID = myPropGrid.transform.GetChild(i).gameObject.name;
                        EProps eProp = GetPropInfo() as EProps;
                        if (eProp != null)
                        {
                            SetSelectPropInfo(eProp, null, false, targetPropID, myPropsList.FirstOrDefault(p => p.ID == targetPropID));
                            if (!myPropGrid.transform.GetChild(i).GetComponent<UIToggle>().value)
                                myPropGrid.transform.GetChild(i).GetComponent<UIToggle>().value = true;             															//选择框
                            // Selecting a just-bought row hides its badge and drops it from
                            // BuyPropIDs, so SetPropInfo will not show the badge again for it.
                            if (myPropGrid.transform.GetChild(i).transform.GetChild(5).gameObject.activeInHierarchy)
                                myPropGrid.transform.GetChild(i).transform.GetChild(5).gameObject.SetActive(false);     																//购买牌子
                            if (BuyPropIDs.Contains(targetPropID))
                                BuyPropIDs.Remove(targetPropID);
                        }
                    }
                    else
                    {
                        myPropGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(string.Empty + e.Message + "     " + e.StackTrace);
            }
        }
        else if (targetSideOfMy == 2)       //SHOP
        {
            for (int i = 0, j = storePropGrid.transform.childCount; i < j; i++)
            {
                if (storePropGrid.transform.GetChild(i).transform.localPosition == selectedRowPosition)
                {
                    // Store rows are named by PropID, so two store entries with the same PropID
                    // both resolve to the first one.
                    targetPropID = storePropGrid.transform.GetChild(i).gameObject.name;
                    EStoreProps eStoreProp = GetPropInfo() as EStoreProps;
                    string desc = eStoreProp.Description;
                    var eProp = LBase.Get<EProps>(eStoreProp.PropID);
                    // An empty store description falls back to the prop's own description.
                    if (string.IsNullOrEmpty(desc))
                        desc = eProp.Description;
                    SetSelectPropInfo(eProp, desc, true, null, eStoreProp);
                    if (!storePropGrid.transform.GetChild(i).GetComponent<UIToggle>().value)
                        storePropGrid.transform.GetChild(i).GetComponent<UIToggle>().value = true;																//选择框
                }
                else
                {
                    storePropGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
                }
            }
        }
        // Handle size is one over the item count, but never below 0.15: 4 items give 0.25, 20
        // items give 0.05 raised to 0.15.
        propBar.GetComponent<UIScrollBar>().barSize = 1 / (float)myPropsList.Count;
        storeBar.GetComponent<UIScrollBar>().barSize = 1 / (float)storePropGrid.transform.childCount;

        propBar.GetComponent<UIScrollBar>().barSize = Mathf.Max(0.15f, propBar.GetComponent<UIScrollBar>().barSize);
        storeBar.GetComponent<UIScrollBar>().barSize = Mathf.Max(0.15f, storeBar.GetComponent<UIScrollBar>().barSize);

    }

    /// <summary>
    /// On the player side returns the EProps template of the instance whose ID equals targetPropID;
    /// on the store side returns the first EStoreProps whose PropID string equals it. Returns null
    /// for no match or side 0; callers cast the result with as.
    /// </summary>
    object GetPropInfo()			//获取当前（道具/商店道具）信息
    {
        if (targetSideOfMy == 1)
        {
            for (int i = 0; i < myPropsList.Count; i++)
            {
                if (targetPropID == myPropsList[i].ID)		//ID
                {
                    return LBase.Get<EProps>(myPropsList[i].PropID);
                }
            }
        }
        else if (targetSideOfMy == 2)
        {
            for (int i = 0; i < storeGoodsList.Count; i++)
            {
                if (storeGoodsList[i].PropID.ToString() == targetPropID)
                {
                    return storeGoodsList[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Merges newly acquired sellable props into myPropsList, then fills player rows in list order,
    /// reusing existing rows, hiding surplus ones and cloning new ones as needed. Store rows are
    /// cloned only the first time and refreshed afterwards.
    /// </summary>
    public void UpdatePropList()
    {
        List<IMRoleProps> compareList = player.GetComponent<CharInstanceModel>().RoleStatus.PropsList;
        // Same ordering as in Start: quality descending, PropID ascending within one quality.
        compareList = compareList.OrderBy(c => c.PropID).OrderByDescending(c => c.quality).ToList();
        for (int i = 0; i < compareList.Count; i++)
        {
            IMRoleProps propInfo = compareList[i];
            var eProp = LBase.Get<EProps>(propInfo.PropID);
            // Each new sellable prop goes to position 0, so several new ones end up in reverse of
            // the sorted order: new A then B become B, A at the front.
            if (eProp != null && eProp.AllowSell && !myPropsList.Contains(propInfo))
                myPropsList.Insert(0, propInfo);
        }
        // Surplus rows are deactivated, not destroyed, so they can be reused when the list grows
        // again.
        if (myPropsList.Count <= myPropGrid.transform.childCount)
        {
            for (int i = 0; i < myPropGrid.transform.childCount; i++)
            {
                if (i >= myPropsList.Count)
                {
                    myPropGrid.transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    IMRoleProps propInfo = myPropsList[i];
                    myPropGrid.transform.GetChild(i).gameObject.name = string.Empty + propInfo.ID;
                    var eProp = LBase.Get<EProps>(propInfo.PropID);
                    SetPropInfo(myPropGrid.transform.GetChild(i).gameObject, eProp, 
                                GetPropIconName(eProp), propInfo.Num, 
                                eProp.SellPrice, false, propInfo);
                }
            }
        }
        else
        {
            for (int i = 0; i < myPropGrid.transform.childCount; i++)
            {
                IMRoleProps propInfo = myPropsList[i];
                myPropGrid.transform.GetChild(i).gameObject.name = string.Empty + propInfo.ID;
                var eProp = LBase.Get<EProps>(propInfo.PropID);
                SetPropInfo(myPropGrid.transform.GetChild(i).gameObject, eProp,
                            GetPropIconName(eProp), propInfo.Num,
                            eProp.SellPrice, false, propInfo);
            }
            // Rows are added one at a time; each new clone becomes child i, which is why the call
            // below can address it through GetChild(i).
            for (int i = myPropGrid.transform.childCount; i < myPropsList.Count; i++)
            {
                GameObject obj = Instantiate(m_template);
                obj.transform.parent = myPropGrid.transform;
                obj.transform.localScale = Vector3.one;
                // New rows get y = -i * deltHeight so selectedRowPosition can find them; x and z
                // are copied from the template's world position.
                obj.transform.localPosition = new Vector3(m_template.transform.position.x, i * -1 * deltHeight, m_template.transform.position.z);
                IMRoleProps propInfo = myPropsList[i];
                obj.name = string.Empty + propInfo.ID;
                var eProp = LBase.Get<EProps>(propInfo.PropID);
                SetPropInfo(myPropGrid.transform.GetChild(i).gameObject, eProp,
                            GetPropIconName(eProp), propInfo.Num,
                            eProp.SellPrice, false, propInfo);
            }
        }

        // Built only while the store grid is empty. Unlike player rows, store rows get no explicit
        // position here.
        if (storePropGrid.transform.childCount == 0)
        {
            for (int i = 0; i < storeGoodsList.Count; i++)
            {
                EStoreProps storeInfo = storeGoodsList[i];
                GameObject obj = Instantiate(m_template);
                obj.transform.parent = storePropGrid.transform;
                obj.transform.localScale = Vector3.one;
                obj.name = string.Empty + storeInfo.PropID;
                var eProp = LBase.Get<EProps>(storeInfo.PropID);
                SetPropInfo(obj, eProp,
                            GetPropIconName(eProp), 
                            storeInfo.Number, 
                            storeInfo.Price, true, storeInfo);
            }
        }
        else
        {
            // Refresh pairs row i with storeGoodsList[i], which requires the grid to have no more
            // rows than the goods list.
            for (int i = 0; i < storePropGrid.transform.childCount; i++)
            {
                EStoreProps storeInfo = storeGoodsList[i];
                storePropGrid.transform.GetChild(i).gameObject.name = string.Empty + storeInfo.PropID;
                var eProp = LBase.Get<EProps>(storeInfo.PropID);
                SetPropInfo(storePropGrid.transform.GetChild(i).gameObject, eProp,
                            GetPropIconName(eProp), 
                            storeInfo.Number, 
                            storeInfo.Price, true, storeInfo);
            }
        }
        storePropGrid.GetComponent<UIGrid>().enabled = true;
        if (myPropGrid.transform.childCount >= 8)
            propBar.SetActive(true);
        else
            propBar.SetActive(false);
        if (storePropGrid.transform.childCount >= 8)
            storeBar.SetActive(true);
        else
            storeBar.SetActive(false);
    }

    /// <summary>
    /// Fills the price, name and description for the selected prop; equipment with an attribute
    /// entity also gets the attribute slots with comparison arrows and a laid-out detail panel.
    /// isStore selects the store template's attributes and the EStoreProps in Prop; otherwise
    /// propID is the instance ID and Prop the IMRoleProps.
    /// </summary>
    void SetSelectPropInfo(EProps eProp, String desc, bool isStore, String propID, object Prop)
    {
        var price = GetSelectPropPrice();
        if (LGame.CurrentLanguage == "CH")
        {
            m_Price.text = "售价:" + price;
        }
        else
        {
            m_Price.text = "Preço:" + price;
        }
        
        m_Price.color = Color.white;
        // Only store prices are compared with gold; selling always shows white.
        if (isStore && price > player.GetComponent<CharInstanceModel>().RoleStatus.Gold)            //越过金钱红色显示
            m_Price.color = Color.red;
        #region 装备详细
        EnhanceDetails.SetActive(false);
        if (eProp.Type == PropsType.Equipment)
        {
            m_PropDesc.fontSize = 20;
            m_PropDesc.text = string.Empty;
            m_Attribute1.SetActive(false);
            m_Attribute2.SetActive(false);
            m_Attribute3.SetActive(false);
            m_Attribute4.SetActive(false);
            EFightRoleAttribute attr;
            // Store goods read their attribute template from EPropsFightAttribute by OwnerID;
            // owned items use their own Attribute, with OwnerID set to the template PropID.
            if (isStore)
                attr = LBase.ListAllObject<EPropsFightAttribute>().FirstOrDefault(e => e.Type == ModelType.Props
                                                            && e.OwnerID == eProp.ID).ConvertToEntity();
            else
            {
                attr = myPropsList.FirstOrDefault(e => e.ID == propID).Attribute.ConvertToEntity();
                attr.OwnerID = (Prop as IMRoleProps).PropID;
            }
            
            // Without an attribute entity the detail panel stays hidden and only the plain
            // description is shown.
            if (attr != null)
            {
                DetailPanel.SetActive(true);
                float posX;
                int width;
                //显示属性
                if (eProp.EquippedPart == EquipmentType.Weapon)
                {
                    m_Attribute1.SetActive(true);
                    int damageValue = attr.GetAttackValue();
                    string damageValueStr = String.Empty + damageValue;
                    if (!isStore)
                    {
                        string strengthenPropertyValue = (Prop as IMRoleProps).GetStrengthenAttackValue();
                        if (!string.IsNullOrEmpty(strengthenPropertyValue))
                        {
                            // Appends base and bonus in NGUI colour markup, where [54FF38FF]
                            // starts the colour and [-] ends it: with a total of 120, a base of
                            // 100 and a bonus string of "20", the label reads
                            // "120(100[54FF38FF]+20[-])".
                            damageValueStr += "(" + (Prop as IMRoleProps).GetBaseAttackValue() + "[54FF38FF]+" + strengthenPropertyValue + "[-])";
                        }
                    }
                    
                    m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + ":" + damageValueStr;
                    CompareEuiptmentAttribute(m_Attribute1, eProp.EquippedPart, (int)FightRoleAttributeCategory.Attack, damageValue);

                    // The critical-strike slot is shown only when the odds are above 0.
                    if (attr.CriticalStrikeOdds > 0)
                    {
                        m_Attribute2.SetActive(true);
                        float criticalStrikeOddsValue = (float)attr.GetCriticalStrikeOddsValue();
                        // Shown as a percentage with two decimals: 0.125 becomes "12.50%".
                        string criticalStrikeOdds = (criticalStrikeOddsValue * 100).ToString("F2") + "%";
                        if (!isStore)
                        {
                            string strengthenPropertyValue = (Prop as IMRoleProps).GetStrengthenCriticalStrikeOdds();
                            if (!string.IsNullOrEmpty(strengthenPropertyValue))
                            {
                                criticalStrikeOdds += "("+(Prop as IMRoleProps).GetBaseCriticalStrikeOdds() + "[54FF38FF]+" + strengthenPropertyValue + "[-])";
                            }
                        }
                        
                        m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                        m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_CCK") + ":" + criticalStrikeOdds;
                        CompareEuiptmentAttribute(m_Attribute2, eProp.EquippedPart, (int)FightRoleAttributeCategory.CriticalStrikeOdds, 
                            criticalStrikeOddsValue);
                    }
                }
                else if (eProp.EquippedPart == EquipmentType.Body)
                {
                    m_Attribute1.SetActive(true);
                    m_Attribute2.SetActive(true);
                    m_Attribute3.SetActive(true);
                    string defendValue = String.Empty + attr.Defend;
                    string lifeLimit = String.Empty + attr.LifeLimit;
                    // Body life regeneration uses two decimals, boots energy regeneration one.
                    string lifeRevertSpeed = String.Empty + attr.LifeRevertSpeed.ToString("F2");
                    if (!isStore)
                    {
                        string strengthenPropertyValue = (Prop as IMRoleProps).GetStrengthenDefendValue();
                        if (!string.IsNullOrEmpty(strengthenPropertyValue))
                        {
                            defendValue += "(" + (Prop as IMRoleProps).GetBaseDefendValue() + "[54FF38FF]+" + strengthenPropertyValue + "[-])";
                        }
                        strengthenPropertyValue = (Prop as IMRoleProps).GetStrengthenifeLimit();
                        if (!string.IsNullOrEmpty(strengthenPropertyValue))
                        {
                            lifeLimit += "(" + (Prop as IMRoleProps).GetBaseLifeLimit() + "[54FF38FF]+" + strengthenPropertyValue + "[-])";
                        }
                        strengthenPropertyValue = (Prop as IMRoleProps).GetStrengthenLifeRevertSpeed();
                        if (!string.IsNullOrEmpty(strengthenPropertyValue))
                        {
                            lifeRevertSpeed += "(" + (Prop as IMRoleProps).GetBaseLifeRevertSpeed() + "[54FF38FF]+" + strengthenPropertyValue + "[-])";
                        }
                        
                    }
                    
                    m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    m_Attribute3.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + defendValue;
                    m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + ":" + lifeLimit;
                    m_Attribute3.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_LifeRegeneration") + ":" + lifeRevertSpeed;
                    CompareEuiptmentAttribute(m_Attribute1, eProp.EquippedPart, (int)FightRoleAttributeCategory.Defend, attr.Defend);
                    CompareEuiptmentAttribute(m_Attribute2, eProp.EquippedPart, (int)FightRoleAttributeCategory.LifeLimit, attr.LifeLimit);
                    CompareEuiptmentAttribute(m_Attribute3, eProp.EquippedPart, (int)FightRoleAttributeCategory.LifeRevertSpeed, attr.LifeRevertSpeed);
                }
                else if (eProp.EquippedPart == EquipmentType.Boots)
                {
                    m_Attribute1.SetActive(true);
                    m_Attribute2.SetActive(true);
                    string defenValue = String.Empty + attr.Defend;
                    string energyRevertSpeed = String.Empty + attr.EnergyRevertSpeed.ToString("F1");
                    if (!isStore)
                    {
                        string strengthenPropertyValue = (Prop as IMRoleProps).GetStrengthenDefendValue();
                        if (!string.IsNullOrEmpty(strengthenPropertyValue))
                        {
                            defenValue += "(" + (Prop as IMRoleProps).GetBaseDefendValue() + "[54FF38FF]+" + strengthenPropertyValue + "[-])";
                        }
                        strengthenPropertyValue = (Prop as IMRoleProps).GetStrengthenEnergyRevertSpeed();
                        if (!string.IsNullOrEmpty(strengthenPropertyValue))
                        {
                            energyRevertSpeed += "(" + (Prop as IMRoleProps).GetBaseEnergyRevertSpeed() + "[54FF38FF]+" + strengthenPropertyValue + "[-])";
                        }

                    }

                    m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + defenValue;
                    m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_EnergyRegeneration") + ":" + energyRevertSpeed;
                    CompareEuiptmentAttribute(m_Attribute1, eProp.EquippedPart, (int)FightRoleAttributeCategory.Defend, attr.Defend);
                    CompareEuiptmentAttribute(m_Attribute2, eProp.EquippedPart, (int)FightRoleAttributeCategory.EnergyRevertSpeed, attr.EnergyRevertSpeed);
                }
                if (!isStore)
                {
                    // Extra attributes are read from the role's own list by instance ID, not from
                    // myPropsList.
                    string otherAttributes = player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(c => c.ID == propID).Attribute.GetOtherAttributes();
                    m_OthersAttibute.fontSize = 20;
                    m_EquipmentDesc.fontSize = 20;
                    m_OthersAttibute.text = otherAttributes;
                    m_EquipmentDesc.text = eProp.Description;
                }
                else
                {
                    m_OthersAttibute.fontSize = 20;
                    m_OthersAttibute.text = string.Empty;
                    if (string.IsNullOrEmpty(desc))
                    {
                        m_EquipmentDesc.fontSize = 20;
                        m_EquipmentDesc.text = eProp.Description;
                    }
                    else
                    {
                        m_EquipmentDesc.fontSize = 20;
                        m_EquipmentDesc.text = desc;
                    }
                }

                // An "@" in description text stands for a line break.
                m_EquipmentDesc.text = m_EquipmentDesc.text.Replace("@", "\n");

                //重新计算位置
                //1
                posX = m_Attribute1.transform.localPosition.x;
                width = m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().width;
                m_Attribute1.transform.GetChild(0).localPosition = new Vector3(width / 2 + 10, 0, 0);
                m_Attribute2.transform.localPosition = new Vector3(posX + width + 50, m_Attribute1.transform.localPosition.y, 0);
                //2
                posX = m_Attribute2.transform.localPosition.x;
                width = m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().width;
                m_Attribute2.transform.GetChild(0).localPosition = new Vector3(width / 2 + 10, 0, 0);
                m_Attribute3.transform.localPosition = new Vector3(posX + width + 50, m_Attribute1.transform.localPosition.y, 0);
                //3
                posX = m_Attribute3.transform.localPosition.x;
                width = m_Attribute3.transform.GetChild(0).GetComponent<UILabel>().width;
                m_Attribute3.transform.GetChild(0).localPosition = new Vector3(width / 2 + 10, 0, 0);
                m_Attribute4.transform.localPosition = new Vector3(posX + width + 50, m_Attribute1.transform.localPosition.y, 0);
                //4
                posX = m_Attribute4.transform.localPosition.x;
                width = m_Attribute4.transform.GetChild(0).GetComponent<UILabel>().width;
                m_Attribute4.transform.GetChild(0).localPosition = new Vector3(width / 2 + 10, 0, 0);

                float posY = m_Attribute1.transform.localPosition.y - 20;//装备属性面板位置
                UILabel descLabel = m_EquipmentDesc.GetComponent<UILabel>();
                float height = descLabel.localSize.y;
                if (!m_Attribute1.activeInHierarchy)
                {
                    posY = m_Attribute1.transform.localPosition.y + 15;
                }
                //装备描述
                posY = posY - height/2;
                m_EquipmentDesc.transform.localPosition = new Vector3(m_EquipmentDesc.transform.localPosition.x, posY, 0);
                //附带属性
                posY = m_EquipmentDesc.transform.localPosition.y;
                posY = posY - height / 2 - 20;
                m_OthersAttibute.transform.localPosition = new Vector3(m_OthersAttibute.transform.localPosition.x, posY, 0);


            }
            else
            {
                DetailPanel.SetActive(false);
                if (isStore)
                {
                    m_PropDesc.fontSize = 20;
                    m_PropDesc.text = desc;
                }

                else
                {
                    m_PropDesc.fontSize = 20;
                    m_PropDesc.text = eProp.Description;
                }
                m_PropDesc.gameObject.SetActive(true);
            }
            string quality = string.Empty;
            GetEquipmentTypeTag(eProp);
            GetQualityTypeTag(propID == null ? String.Empty + eProp.ID : propID);
            // The line under the name shows the enhancement level only for owned weapons, body
            // armour and boots; other equipment gets an empty line.
            if (!isStore && eProp.Type == PropsType.Equipment)
            {
                if (eProp.EquippedPart == EquipmentType.Body || eProp.EquippedPart == EquipmentType.Weapon || eProp.EquippedPart == EquipmentType.Boots)
                {
                    if (LGame.CurrentLanguage == "CH")
                        quality = "强化等级:" + (Prop as IMRoleProps).Level;
                    else
                        quality = "Nível + " + (Prop as IMRoleProps).Level;
                }
                    

            }

            m_name.text = eProp.Name;
            m_name.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            m_name.transform.GetChild(0).GetComponent<UILabel>().text = quality;
            // The name colour follows the prop's quality as given by GetPropColor, and the line
            // under it copies that colour.
            m_name.color = LPlayerPropsStatus.GetPropColor(Prop);
            m_PropDesc.fontSize = 20;
            m_PropDesc.text = m_PropDesc.text.Replace("@", "\n");
            m_name.transform.GetChild(0).GetComponent<UILabel>().color = m_name.color;

            #endregion
        }
        else
        {
            if (isStore)
            {
                m_PropDesc.fontSize = 20;
                m_PropDesc.text = desc; 
            }
            else
            {
                m_PropDesc.fontSize = 20;
                m_PropDesc.text = eProp.Description;
                // For owned non-equipment props, any material enhance text is placed 15 units
                // below the description, offset by half the description's height.
                var enhanceDes = eProp.GetMaterialEnhanceInfo();
                if (!string.IsNullOrEmpty(enhanceDes))
                {
                    EnhanceDetails.SetActive(true);
                    EnhanceDetails.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    EnhanceDetails.transform.GetChild(0).GetComponent<UILabel>().text = enhanceDes;
                    EnhanceDetails.transform.localPosition = new Vector3(m_PropDesc.transform.localPosition.x, m_PropDesc.transform.localPosition.y - m_PropDesc.localSize.y / 2 - 15, 0);
                    EnhanceDetails.transform.GetChild(0).localPosition = new Vector3(0, -EnhanceDetails.transform.GetChild(0).GetComponent<UILabel>().localSize.y / 2 - 15, 0);
                }
            }
                
            m_name.text = eProp.Name;
            m_name.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            m_name.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            m_name.color = Color.white;
            m_name.transform.GetChild(0).GetComponent<UILabel>().color = m_name.color;
            m_PropDesc.gameObject.SetActive(true);
            DetailPanel.SetActive(false);
            m_PropDesc.text = m_PropDesc.text.Replace("@", "\n");
        }
    }

    /// <summary>
    /// Shows whether equipping the shown item would raise or lower one of the player's totals: it
    /// swaps the item in the same slot out of the current total, so with attack 150, equipped 40
    /// and candidate 55 the result is 165 and the arrow is GreenUp. If that slot is empty, or the
    /// slot or attribute type is not handled, both values stay 0 and the arrow is hidden.
    /// </summary>
    public void CompareEuiptmentAttribute(GameObject attrObj, EquipmentType eType, int attrType, double value)
    {
        IMRole curRole = LPlayerStatus.GetCurrentPlayerStatus();
        double attrValue = 0;
        double curEquippedAttrValue = attrValue;
        IMRoleEquipment curEquiptment = null;
        if (eType == EquipmentType.Weapon)
        {
            curEquiptment = curRole.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Weapon);
        }
        else if (eType == EquipmentType.Body)
        {
            curEquiptment = curRole.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Body);
        }
        else if (eType == EquipmentType.Boots)
        {
            curEquiptment = curRole.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Boots);
        }

        if (curEquiptment != null)
        {
            switch (attrType)
            {
                case (int)FightRoleAttributeCategory.Attack:
                    attrValue = curRole.FightAttribute.Attack;
                    curEquippedAttrValue = attrValue - curEquiptment.Attribute.Attack + value;
                    break;
                case (int)FightRoleAttributeCategory.Defend:
                    attrValue = curRole.FightAttribute.Defend;
                    curEquippedAttrValue = attrValue - curEquiptment.Attribute.Defend + value;
                    break;
                case (int)FightRoleAttributeCategory.Sunder:
                    attrValue = curRole.FightAttribute.Sunder;
                    curEquippedAttrValue = attrValue - curEquiptment.Attribute.Sunder + value;
                    break;
                case (int)FightRoleAttributeCategory.LifeLimit:
                    attrValue = curRole.FightAttribute.LifeLimit;
                    curEquippedAttrValue = attrValue - curEquiptment.Attribute.LifeLimit + value;
                    break;
                case (int)FightRoleAttributeCategory.LifeRevertSpeed:
                    attrValue = curRole.FightAttribute.LifeRevertSpeed;
                    curEquippedAttrValue = attrValue - curEquiptment.Attribute.LifeRevertSpeed + value;
                    break;
                case (int)FightRoleAttributeCategory.EnergyRevertSpeed:
                    attrValue = curRole.FightAttribute.EnergyRevertSpeed;
                    curEquippedAttrValue = attrValue - curEquiptment.Attribute.EnergyRevertSpeed + value;
                    break;
                case (int)FightRoleAttributeCategory.CriticalStrikeOdds:
                    attrValue = curRole.FightAttribute.CriticalStrikeOdds;
                    curEquippedAttrValue = attrValue - curEquiptment.Attribute.CriticalStrikeOdds + value;
                    break;
                default:
                    break;
            }
        }


        attrObj.GetComponent<UISprite>().enabled = true;
        if (attrValue > curEquippedAttrValue)
        {
            attrObj.GetComponent<UISprite>().spriteName = "RedDown";
        }
        else if (attrValue < curEquippedAttrValue)
        {
            attrObj.GetComponent<UISprite>().spriteName = "GreenUp";
        }
        else
        {
            attrObj.GetComponent<UISprite>().enabled = false;
        }
    }

    /// <summary>
    /// 获取道具价格（已计算商店买入折扣与玩家卖出调价）
    /// </summary>
    /// <param name="isStore">是否商店购买，反之为玩家出售</param>
    /// <param name="price">需要计算的价格</param>
    public void GetPropPrice(bool isStore, ref double price)
    {
        // Buying and selling read different status values, so the two directions can be adjusted
        // independently.
        float percent = 0;
        if (isStore)
        {
            percent = (float)Status.TriggerStatusByReturnValue(StatusFuncType.BuyPropPricePercent, player);
        }
        else
        {
            percent = (float)Status.TriggerStatusByReturnValue(StatusFuncType.SalePropPricePercent, player);
        }

        
        // The percent is a fraction added to the price: 200 with -0.1 gives 180, with 0.25 gives
        // 250. The cast truncates toward zero, so 199.9 becomes 199.
        price = percent !=0 ? price + price * percent : price;
        price = (int)price;
    }

    /// <summary>
    /// Paints one row: name (with the owned count on player rows), icon, quality frame for
    /// equipment, task marker, and on player rows the bought badge. Quality frames map Rare to 2,
    /// Legend to 3 and anything else to 1, reading template quality for store goods and instance
    /// quality for owned items.
    /// </summary>
    public void SetPropInfo(GameObject obj, EProps propInfo, string icon, int num, double price, bool isStore, object Prop)
    {
        GetPropPrice(isStore, ref price);
        obj.transform.GetChild(2).GetComponent<UILabel>().fontSize = 18;
        obj.transform.GetChild(2).GetComponent<UILabel>().color = LPlayerPropsStatus.GetPropColor(Prop);
        obj.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty + propInfo.Name;
        if (!isStore)
            obj.transform.GetChild(2).GetComponent<UILabel>().text = string.Empty + propInfo.Name + " (" + num + ")";
        obj.transform.GetChild(4).GetComponent<UISprite>().spriteName = string.Empty + icon;
        obj.transform.GetChild(6).GetComponent<UISprite>().gameObject.SetActive(false);
        if (propInfo.Type == PropsType.Equipment)
        {
            obj.transform.GetChild(6).GetComponent<UISprite>().gameObject.SetActive(true);
            int quality = 1;
            if (isStore)
            {
                if (propInfo.Quality == QualityType.Rare)
                {
                    quality = 2;
                }
                else if (propInfo.Quality == QualityType.Legend)
                {
                    quality = 3;
                }
            }
            else
            {
                if (((IMRoleProps)Prop).quality == QualityType.Rare)
                {
                    quality = 2;
                }
                else if (((IMRoleProps)Prop).quality == QualityType.Legend)
                {
                    quality = 3;
                }
                
            }
            obj.transform.GetChild(6).GetComponent<UISprite>().spriteName = "quality" + quality;
        }

        obj.transform.GetChild(7).GetComponent<UISprite>().gameObject.SetActive(false);
        //是否有相关任务
        if (IsTaskProp(propInfo.ID))
        {
            obj.transform.GetChild(7).GetComponent<UISprite>().gameObject.SetActive(true);
        }
        obj.SetActive(true);
        // Store rows always hide the badge and the selection frame at child 0.
        if (isStore)
        {
            obj.transform.GetChild(5).gameObject.SetActive(false);
            obj.transform.GetChild(0).gameObject.SetActive(false);	//出售道具选框
        }
        else
        {
            // Rows in BuyPropIDs show the badge; other rows keep whatever badge state they already
            // have.
            if (BuyPropIDs.Contains(obj.name))
            {
                obj.transform.GetChild(5).gameObject.SetActive(true);
            }
            else
            {
                if (!obj.transform.GetChild(5).gameObject.activeInHierarchy)
                    obj.transform.GetChild(5).gameObject.SetActive(false);
            }
        }//购买/更换选框
    }

    /// <summary>
    /// Picks the sell or buy background, resets the quantity to 1 and refreshes the count and total
    /// before showing the panel, so stale values from an earlier confirm are never shown.
    /// </summary>
    public void ShowTipPanel()
    {
        if (targetSideOfMy == 1)
        {
            bg_my.SetActive(true);
            bg_store.SetActive(false);
        }
        else if (targetSideOfMy == 2)
        {
            bg_my.SetActive(false);
            bg_store.SetActive(true);
        }
        CurrentPropNum = 1;
        UpdateSaleNumInfo();
        tipPanel.SetActive(true);
    }
    /// <summary>
    /// Completes the trade in the open quantity panel, then rebuilds the rows. Selling reduces the
    /// instance's count; buying spends gold and adds props.
    /// </summary>
    public void ConfirmYes()
    {
        if (targetSideOfMy == 1)
        {
            EProps eProp = GetPropInfo() as EProps;
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            IMRoleProps curProp = role.PropsList.FirstOrDefault(c => c.ID == targetPropID);
            // A prop marked not sellable opens the error panel and changes nothing.
            if (!eProp.AllowSell)
            {
                ShowErrPanel();
            }
            else
            {
                curProp.Num -= CurrentPropNum;
                // A stack at or below zero leaves both the screen list and the role's list.
                if (curProp.Num <= 0)
                {
                    myPropsList.Remove(curProp);
                    role.PropsList.Remove(curProp);
                    // With 5 props and the last one (index 4) sold out, the count drops to 4 and
                    // the selection moves to index 3.
                    if (itemIndex + 1 >= myPropsList.Count)
                    {
                        itemIndex--;
                        itemIndex = Mathf.Max(0, itemIndex);
                    }
                }
                var price = eProp.SellPrice;
                GetPropPrice(false, ref price);
                // Gold gained is the adjusted unit price times quantity: a sell price of 30 raised
                // by 0.1 becomes 33, and 4 units give 132.
                LPlayerStatus.ChangeGold((int)(price * CurrentPropNum));
            }
        }
        else if (targetSideOfMy == 2)
        {
            EStoreProps eStoreProp = GetPropInfo() as EStoreProps;
            var price = eStoreProp.Price;
            GetPropPrice(true, ref price);
            // The cost is the adjusted unit price times quantity, negated so the gold goes down.
            LPlayerStatus.ChangeGold((int)(-price * CurrentPropNum));
            LPlayerPropsStatus.GetProps(eStoreProp.PropID, CurrentPropNum, true);
            GetRolePropId(eStoreProp.PropID);
            // After each purchase the store selection moves up one row, stopping at 0.
            itemIndex--;
            itemIndex = Mathf.Max(0, itemIndex);
        }
        // Picks up props gained by buying into myPropsList and repaints rows with the new counts.
        UpdatePropList();
    }

    /// <summary>
    /// Treats the first role prop of this type whose GetTime lies between 0 and 1 second before now
    /// as the one just bought and records its instance ID so its row shows the badge. A prop whose
    /// GetTime is older than that is not recorded.
    /// </summary>
    private void GetRolePropId(int propid)
    {
        foreach (var RolePropsList in player.GetComponent<CharInstanceModel>().RoleStatus.PropsList)
        {
            TimeSpan span = DateTime.Now.Subtract(RolePropsList.GetTime);
            if (RolePropsList.PropID == propid && span.TotalSeconds >= 0 && span.TotalSeconds <= 1)
            {
                BuyPropIDs.Add(RolePropsList.ID);
                break;
            }
        }
    }

    /// <summary>
    /// Under "CH" returns a Chinese label for weapon, body, boots or any other part; in every other
    /// language returns the enum name.
    /// </summary>
    string GetEquipmentTypeTag(EProps propInfo)
    {
        string typeTag = propInfo.EquippedPart.ToString();
        if (LGame.CurrentLanguage == "CH")
        {
            if (propInfo.EquippedPart == EquipmentType.Weapon)
            {
                typeTag = "武器";
            }
            else if (propInfo.EquippedPart == EquipmentType.Body)
            {
                typeTag = "套装";
            }
            else if (propInfo.EquippedPart == EquipmentType.Boots)
            {
                typeTag = "靴子";
            }
            else
            {
                typeTag = "组件";
            }

        }
        return typeTag;
    }

    /// <summary>
    /// Looks up the owned instance first and falls back to treating the argument as a template ID;
    /// int.Parse throws if that text is not a number. Only "CH" gets a label; other languages
    /// return an empty string.
    /// </summary>
    string GetQualityTypeTag(string PropID)
    {
        string qualityTag = string.Empty;
        var prop = LPlayerStatus.GetCurrentPlayerStatus().PropsList.FirstOrDefault(p => p.ID == PropID);
        if (prop != null)
        {
            if (LGame.CurrentLanguage == "CH")
            {
                if (prop.quality == QualityType.Legend)
                {
                    qualityTag = "传奇";
                }
                else if (prop.quality == QualityType.Ordinary)
                {
                    qualityTag = "普通";
                }
                else if (prop.quality == QualityType.Rare)
                {
                    qualityTag = "稀有";
                }
            }
        }
        else
        {
            if (LGame.CurrentLanguage == "CH")
            {
                var eProp = LBase.Get<EProps>(int.Parse(PropID));
                if (eProp.Quality == QualityType.Legend)
                {
                    qualityTag = "传奇";
                }
                else if (eProp.Quality == QualityType.Ordinary)
                {
                    qualityTag = "普通";
                }
                else if (eProp.Quality == QualityType.Rare)
                {
                    qualityTag = "稀有";
                }
            }
        }

        return qualityTag;
    }

    string GetPropIconName(EProps propInfo)
    {
        return LPlayerPropsStatus.GetPropIconName(propInfo.ID);
    }

    /// <summary>
    /// True when any in-progress task has a GetProps step whose target equals this ID compared as
    /// text. Tasks in other states and tasks with no steps are skipped.
    /// </summary>
    bool IsTaskProp(int id)
    {
        bool isTaskProp = false;
        for (int i = 0; i < player.GetComponent<CharInstanceModel>().RoleStatus.TaskList.Count; i++)
        {
            IMRoleTask roleTask = player.GetComponent<CharInstanceModel>().RoleStatus.TaskList[i];
            ETask task = LBase.Get<ETask>(roleTask.TaskTemplateID);
            //排除已经完成的
            if (roleTask.State != Assets.Scripts.Model.InstanceModel.IMRoleTaskState.Progress)
                continue;
            if (task.ExcuteList == null)
                continue;
            for (int j = 0; j < task.ExcuteList.Count; j++)
            {
                ETaskExcute taskE = task.ExcuteList[j];
                
                if (taskE.ExcuteType == TaskExcuteType.GetProps && taskE.TargetValue == id.ToString())
                {
                    isTaskProp = true;
                    break;
                }
            }
        }
        return isTaskProp;
    }

    /// <summary>
    /// Child 0 holds the selling message and child 1 the buying one; the toggle at child 2 is
    /// switched on in either case.
    /// </summary>
    public void ShowErrPanel()
    {
        errPanel.SetActive(true);
        if (targetSideOfMy == 1)
        {
            errPanel.transform.GetChild(0).gameObject.SetActive(true);
            errPanel.transform.GetChild(1).gameObject.SetActive(false);
        }
        else if (targetSideOfMy == 2)
        {
            errPanel.transform.GetChild(0).gameObject.SetActive(false);
            errPanel.transform.GetChild(1).gameObject.SetActive(true);
        }
        errPanel.transform.GetChild(2).GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// 更新出售Prop 金币信息
    /// </summary>
    public void UpdateSaleNumInfo()
    {
        IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
        // On the buy side targetPropID holds a template ID, so curProp is only read on the sell
        // side.
        IMRoleProps curProp = role.PropsList.FirstOrDefault(c => c.ID == targetPropID);

        // Selling caps the quantity at the owned count; buying caps it at what the gold affords:
        // 500 gold at an adjusted price of 120 allows 4.
        int maxNum;
        if (targetSideOfMy == 1)
            maxNum = curProp.Num;
        else
        {
            EStoreProps eStoreProp = GetPropInfo() as EStoreProps;
            var price = eStoreProp.Price;
            GetPropPrice(true, ref price);
            maxNum = (int)(role.Gold / price);
            
        }

        CurrentPropNum = Mathf.Min(maxNum, CurrentPropNum);
        if (maxNum == 1)
        {
            // A maximum of 1 puts the knob at the right end.
            m_NumPoint.transform.localPosition = new Vector3(140, 0, 0);
        }
        else
        {
            // The knob moves linearly from -140 to 140: quantity 3 of a maximum 5 gives -140 + 0.5
            // * 280 = 0.
            m_NumPoint.transform.localPosition = new Vector3(-140 + ((CurrentPropNum - 1) / ((float)(maxNum - 1))) * 280, 0, 0);
        }
        
        m_SaleNum.fontSize = 18;
        m_Consume.fontSize = 18;
        m_SaleNum.text = string.Empty + CurrentPropNum;
        // The total is quantity times the adjusted unit price from GetSelectPropPrice.
        m_Consume.text = string.Empty + (CurrentPropNum * GetSelectPropPrice());
    }

    /// <summary>
    /// Returns the adjusted unit price of the selected prop: the sell price on the player side, the
    /// store price otherwise, including side 0.
    /// </summary>
    double GetSelectPropPrice()
    {
        if (targetSideOfMy == 1)
        {
            EProps eProp = GetPropInfo() as EProps;
            var price = eProp.SellPrice;
            GetPropPrice(false, ref price);
            return price;
        }
        else
        {
            EStoreProps eStoreProp = GetPropInfo() as EStoreProps;
            var price = eStoreProp.Price;
            GetPropPrice(true, ref price);
            return price;
        }
    }
}
