/*
 * Runs a keyboard-driven crafting screen for the shop given by SmithyID. Start pauses the player
 * and builds one toggle row per recipe. Each Update reads which toggles are on into Selectpeifang
 * and Selectcailiao, rebuilds the material rows when ChangePeifang is set, and routes Up, Down,
 * Left, Right, confirm and cancel input. Row names carry the record ID after an underscore, which
 * later steps parse back out. LateUpdate destroys hidden rows and fills the name and description
 * panel from whichever selection has focus. Crafting goes through a confirm dialog, TanchuKuang,
 * and its result message is shown in TipKuang.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;

public class SmithyCtr : MonoBehaviour {

    public GameObject cailiaoGrid;
    public GameObject peifangGrid;
    public GameObject peifangName;
    public GameObject peifangJieShao;
    public GameObject peifangScrollbar;
    public GameObject cailiaoScrollbar;
    public GameObject TanchuKuang;
    public GameObject GoldObj;

    /// <summary>
    /// True while the dialog's child 1 option is highlighted and false for child 2. CompoundCtr
    /// crafts only when it is true.
    /// </summary>
    public bool selectTanchu = false;
    public GameObject TipKuang;

    GameObject Player;
    GameObject uicamera;
    GameObject mapcamera;

    public string Selectpeifang;
    public string Selectcailiao;

    public int SmithyID;


    /// <summary>
    /// While true, CreatCailiao rebuilds the material rows on the next Update. It is set when the recipe
    /// changes and after a craft, so the owned counts get refreshed.
    /// </summary>
    bool ChangePeifang = true;

    List<int> PropID;
    /// <summary>
    /// Material requirements of the recipe whose rows CreatCailiao last built. CreatProp checks and
    /// consumes against this same list.
    /// </summary>
    List<EPropsFormulaItem> propsFormulaItemList;
    /// <summary>
    /// Recipes whose ShopID equals SmithyID, filtered once in Start. Row order in peifangGrid
    /// follows this list.
    /// </summary>
    List<EPropsFormula> propsFormulaList;

    void Start ()
    {
        // Both selections start empty. If there is at least one recipe, the first Update fills
        // Selectpeifang from the row CreatPeifang switched on.
        Selectpeifang = string.Empty;
        Selectcailiao = string.Empty;
        FindObjectOfType<UIGlobCtr>().SmithyUI = gameObject;

        propsFormulaList = LBase.ListAllObject<EPropsFormula>().Where(c => c.ShopID == SmithyID).ToList();

        Player = GameObject.FindGameObjectWithTag("Player");

        // Pauses the player while the screen is open. The UICancel branch in Update resumes it
        // before the screen is destroyed.
        LGame.Pause(Player, false, true);

        CreatPeifang();

    }

    void Update()
    {

        // Re-reads the current player every frame, so the gold display and the material counts use
        // whichever character is active.
        Player = LPlayerStatus.GetCurrentPlayer();
        // Navigation runs before the toggle scans below, so a row moved to this frame is read into
        // Selectpeifang or Selectcailiao in the same Update.
        MovePeifang();

        for (int i = 0; i < cailiaoGrid.transform.childCount; i++)
        {
            GameObject obj = cailiaoGrid.transform.GetChild(i).gameObject;

            if (obj.GetComponent<Toggle>().isOn)
            {
                // Selectcailiao tracks the material toggle that is on. Empty means the recipe list
                // has focus. Only Right (MoveChangeCailiaoPeifang) and Start clear it, so that input is the
                // only way back to the recipe list.
                Selectcailiao = obj.name;

                obj.transform.GetChild(0).GetComponent<Image>().enabled = true;
            }
            else
            {
                obj.transform.GetChild(0).GetComponent<Image>().enabled = false;
            }
        }

        for (int i = 0; i < peifangGrid.transform.childCount; i++)
        {
            GameObject obj = peifangGrid.transform.GetChild(i).gameObject;

            if (obj.GetComponent<Toggle>().isOn)
            {
                // Recipe rows use child 1 as their highlight, while material rows use child 0.
                Selectpeifang = obj.name;

                obj.transform.GetChild(1).GetComponent<Image>().enabled = true;
            }
            else
            {
                obj.transform.GetChild(1).GetComponent<Image>().enabled = false;
            }
        }

        // CreatCailiao runs after the selection loops, so it reads the recipe that was just selected
        // this frame.
        CreatCailiao();
        MoveCailiao();

        MoveChangeCailiaoPeifang();
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
        {

            // UICancel closes the screen. It resumes the player, shows UI Root's first child
            // again, clears the SmithyUI references and removes this object from UIList.
            LGame.Resume(Player, true, false);

            GameObject UiRoot = GameObject.Find("UI Root");
            if (UiRoot == null)
            {
                Debug.Log("Can not find Uiroot");
            }

            UiRoot.transform.GetChild(0).gameObject.SetActive(true);
            FindObjectOfType<UIGlobCtr>().SmithyUI = null;

            GameObject obj = UiRoot.GetComponent<UIGlobCtr>().pl;

            // When UIGlobCtr holds a pl object, its nested first child is shown again. If the plot
            // grid has entries, the first active plot entry under it has its UIToggle set on.
            if (obj != null)
            {
                obj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

                GameObject plotObj = GameObject.Find("PlotRootGridAll(Clone)");
                if (plotObj != null && plotObj.transform.childCount > 0)
                {
                    plotObj = plotObj.transform.GetChild(0).GetChild(0).gameObject;
                    for (int i = 0; i < plotObj.transform.childCount; i++)
                    {
                        var child = plotObj.transform.GetChild(i).gameObject;
                        if (child.activeInHierarchy)
                        {
                            child.GetComponent<UIToggle>().value = true;
                            break;
                        }
                    }
                }
                
            }
            UiRoot.GetComponent<UIGlobCtr>().SmithyUI = null;
            FindObjectOfType<UIGlobCtr>().UIList.Remove(gameObject);
            // Destroy is deferred to the end of the frame, so CompoundMoveCtr, CompoundCtr and the
            // gold text below still run this frame.
            Destroy(gameObject);

        }

        // CompoundMoveCtr runs before CompoundCtr, so a Left or Right press switches the dialog
        // option before an Enter in the same frame is evaluated.
        CompoundMoveCtr();
        CompoundCtr();

        if(GoldObj)
        {
            // The "f0" format shows the gold with no decimal places.
            GoldObj.GetComponent<Text>().text = Player.GetComponent<CharInstanceModel>().RoleStatus.Gold.ToString("f0");
        }


    }
    /// <summary>
    /// CreatCailiao only deactivates old material rows. They are destroyed here instead. Destroy is
    /// deferred, so childCount stays stable during the loop.
    /// </summary>
    void LateUpdate()
    {
        for(int i =0;i<cailiaoGrid.transform.childCount;i++)
        {
            GameObject obj = cailiaoGrid.transform.GetChild(i).gameObject;
            if(!obj.activeInHierarchy)
            {
                Destroy(obj);
            }
        }

        // Panel text follows focus. With no material focused it shows the selected recipe, found
        // by the ID after the underscore: "propsFormulaObj_12" gives formula 12.
        if(!string.IsNullOrEmpty(Selectpeifang) && string.IsNullOrEmpty(Selectcailiao) )
        {
            var peifangsplt = Selectpeifang.Split(new string[]{"_"},StringSplitOptions.None);

            var ProID = int.Parse(peifangsplt[1]);

            EPropsFormula Formula = propsFormulaList.FirstOrDefault(c => c.ID == ProID);

            
            peifangName.GetComponent<Text>().text = Formula.Name;
            peifangJieShao.GetComponent<Text>().text = Formula.Description;
        }
        else if(!string.IsNullOrEmpty(Selectpeifang) && !string.IsNullOrEmpty(Selectcailiao) )
        {
            // With a material focused it shows that prop instead: "propsFormulaItemObj_7" looks up
            // EProps 7.
            var cailiaosplt = Selectcailiao.Split(new string[] { "_" }, StringSplitOptions.None);

            var cailiaoID = int.Parse(cailiaosplt[1]);
            var cailiaoProp = LBase.Get<EProps>(cailiaoID);

            peifangName.GetComponent<Text>().text = cailiaoProp.Name;
            peifangJieShao.GetComponent<Text>().text = cailiaoProp.Description;

        }

        // While the result tip is shown, every child of the dialog is hidden. Once the tip is gone
        // they are shown again.
        if (TanchuKuang.activeInHierarchy && TipKuang.activeInHierarchy)
        {
            for (int i = 0; i < TanchuKuang.transform.childCount; i++)
            {
                var child = TanchuKuang.transform.GetChild(i).gameObject;
                child.SetActive(false);
            }
        }
        else if (TanchuKuang.activeInHierarchy && !TipKuang.activeInHierarchy)
        {
            for (int i = 0; i < TanchuKuang.transform.childCount; i++)
            {
                var child = TanchuKuang.transform.GetChild(i).gameObject;
                child.SetActive(true);
            }
        }
    }

    void CreatPeifang()
    {
        // One row per recipe. The name "propsFormulaObj_" plus the recipe ID is what LateUpdate,
        // CreatCailiao and CreatProp parse back to an ID.
        for (int i = 0; i < propsFormulaList.Count; i++)
        {
            GameObject obj = Instantiate(RENNETIXResource.Load("Prefabs/UI/peifangObj")) as GameObject;
            obj.transform.parent = peifangGrid.transform;
            var Formula = propsFormulaList[i];
            obj.name = "propsFormulaObj_" + Formula.ID;
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            //Text
            obj.transform.GetChild(3).GetComponent<Text>().text = Formula.Name;
            // Child 4 shows the recipe's gold cost, NeedGlod.
            obj.transform.GetChild(4).GetComponent<Text>().text = Formula.NeedGlod.ToString();

            obj.GetComponent<Toggle>().group = peifangGrid.GetComponent<ToggleGroup>();

            // Switching the first row on seeds Selectpeifang in the first Update. Since
            // ChangePeifang starts true, that recipe's materials are built in the same frame.
            if(i == 0)
            {
                obj.GetComponent<Toggle>().isOn = true;
            }
        }
    }
    /// <summary>
    /// Rebuilds the material rows for the selected recipe only when ChangePeifang is set, then
    /// clears the flag so the rebuild runs once per request.
    /// </summary>
    void CreatCailiao()
    {
        if (string.IsNullOrEmpty(Selectpeifang))
        {
            return;
        }

        if (!ChangePeifang)
        {
            return;
        }

        for (int i = 0; i < cailiaoGrid.transform.childCount; i++)
        {
            GameObject obj = cailiaoGrid.transform.GetChild(i).gameObject;
            obj.SetActive(false);
        }

        var peifangsplt = Selectpeifang.Split(new string[] { "_" }, StringSplitOptions.None);

        var ProID = int.Parse(peifangsplt[1]);

        // Loads every formula item whose FormulaID matches the selected recipe, for example all
        // items of recipe 12. The list is kept for CreatProp.
        propsFormulaItemList = LBase.ListAllObject<EPropsFormulaItem>().Where(c => c.FormulaID == ProID).ToList();

        for (int i = 0; i < propsFormulaItemList.Count; i++)
        {
            GameObject obj = Instantiate(RENNETIXResource.Load("Prefabs/UI/cailiaoObj")) as GameObject;
            obj.transform.parent = cailiaoGrid.transform;
            obj.GetComponent<RectTransform>().localScale = new Vector3(0.4032f, 0.4032f,0.4032f);

            var PropsFormulaItem = propsFormulaItemList[i];
            // The row name carries the prop ID after the underscore, which LateUpdate reads back
            // for the info panel.
            obj.name ="propsFormulaItemObj_" + PropsFormulaItem.PropsID;

            var Props = LBase.Get<EProps>(PropsFormulaItem.PropsID);

            obj.transform.GetChild(1).GetComponent<Text>().text = Props.Name;

            // The owned count comes from the first entry in the player's PropsList with the same
            // prop ID.
            var myProp = Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(c => c.PropID == PropsFormulaItem.PropsID);
            

            //toggle
            obj.GetComponent<Toggle>().group = cailiaoGrid.GetComponent<ToggleGroup>();

            string _haveNum = string.Empty;

            // A prop the player does not hold shows as zero. Needing 5 with none owned gives
            // "0/5", and with 3 owned it gives "3/5".
            if (myProp == null)
            {
                _haveNum = "0";
            }
            else
            {
                _haveNum = myProp.Num.ToString();
            }
            
            string _needNum = PropsFormulaItem.NeedNum.ToString();

            //Text
            obj.transform.GetChild(2).GetComponent<Text>().text = _haveNum + "/" + _needNum;
        }

        ChangePeifang = false;
    }

    /// <summary>
    /// Moves the recipe selection with Up and Down while the dialog is closed and no material has
    /// focus. Each move sets ChangePeifang so the material rows are rebuilt for the new recipe.
    /// </summary>
    void MovePeifang()
    {
        if(InputManager.HaveInput(InputCode.Up,KeyPressType.Down))
        {
            if(TanchuKuang.activeInHierarchy )
            {
                return;
            }

            if(!string.IsNullOrEmpty(Selectcailiao))
            {
                return;
            }

            // Up needs no break, because the newly selected row lies at an index the loop has
            // already passed and cannot be moved again.
            for (int i = 0; i < peifangGrid.transform.childCount;i++ )
            {
                GameObject obj = peifangGrid.transform.GetChild(i).gameObject;

                if(obj.GetComponent<Toggle>().isOn)
                {
                    if (i != 0)
                    {
                        obj = peifangGrid.transform.GetChild(i - 1).gameObject;
                        obj.GetComponent<Toggle>().isOn = true;

                        ChangePeifang = true;
                    }

                }
            }

            // With more than five rows, each press shifts the scrollbar by 1/(count - 5), so 8
            // rows give a third per step. Up adds and Down subtracts, and neither changes a value
            // sitting exactly at 1 or 0 respectively.
            if (peifangGrid.transform.childCount > 5)
            {
                float peifangvalue = peifangScrollbar.GetComponent<Scrollbar>().value;
                if (peifangvalue != 1)
                {
                    peifangScrollbar.GetComponent<Scrollbar>().value = peifangScrollbar.GetComponent<Scrollbar>().value + 1.0f / (peifangGrid.transform.childCount - 5);
                }
            }
           
        }

        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            if(TanchuKuang.activeInHierarchy )
            {
                return;
            }
            if(!string.IsNullOrEmpty(Selectcailiao))
            {
                return;
            }
            for (int i = 0; i < peifangGrid.transform.childCount; i++)
            {
                GameObject obj = peifangGrid.transform.GetChild(i).gameObject;

                if (obj.GetComponent<Toggle>().isOn)
                {
                    if (i != peifangGrid.transform.childCount - 1)
                    {
                        obj = peifangGrid.transform.GetChild(i + 1).gameObject;
                        obj.GetComponent<Toggle>().isOn = true;
                        ChangePeifang = true;
                        // The break is needed here. Without it the loop would reach the row just
                        // switched on and keep moving the selection down to the last row.
                        break;
                    }

                }
            }

            if (peifangGrid.transform.childCount > 5)
            {
                float peifangvalue = peifangScrollbar.GetComponent<Scrollbar>().value;
                if (peifangvalue != 0)
                {
                    peifangScrollbar.GetComponent<Scrollbar>().value = peifangvalue - (1.0f / (peifangGrid.transform.childCount - 5));
                }
            }
            
        }
        
    }

    /// <summary>
    /// Applies the same Up and Down stepping and scrolling as MovePeifang to the material rows,
    /// only while a material has focus. It does not set ChangePeifang, as the recipe stays the
    /// same.
    /// </summary>
    void MoveCailiao()
    {

        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            if(string.IsNullOrEmpty(Selectcailiao))
            {
                return;
            }

            for (int i = 0; i < cailiaoGrid.transform.childCount; i++)
            {
                GameObject obj = cailiaoGrid.transform.GetChild(i).gameObject;

                if (obj.GetComponent<Toggle>().isOn)
                {
                    if (i != 0)
                    {
                        obj = cailiaoGrid.transform.GetChild(i - 1).gameObject;
                        obj.GetComponent<Toggle>().isOn = true;
                    }


                }
            }

            if (cailiaoGrid.transform.childCount > 5)
            {

                float cailiaovalue = cailiaoScrollbar.GetComponent<Scrollbar>().value;
                if (cailiaovalue != 1)
                {
                    cailiaoScrollbar.GetComponent<Scrollbar>().value = cailiaoScrollbar.GetComponent<Scrollbar>().value + 1.0f / (cailiaoGrid.transform.childCount - 5);
                }
            }
        }

        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            if(string.IsNullOrEmpty(Selectcailiao))
            {
                return;
            }
            for (int i = 0; i < cailiaoGrid.transform.childCount; i++)
            {
                GameObject obj = cailiaoGrid.transform.GetChild(i).gameObject;

                if (obj.GetComponent<Toggle>().isOn)
                {
                    if (i != cailiaoGrid.transform.childCount - 1)
                    {
                        obj = cailiaoGrid.transform.GetChild(i + 1).gameObject;
                        obj.GetComponent<Toggle>().isOn = true;
                        break;
                    }

                }
            }

            if (cailiaoGrid.transform.childCount > 5)
            {
                float cailiaovalue = cailiaoScrollbar.GetComponent<Scrollbar>().value;
                if (cailiaovalue != 0)
                {
                    cailiaoScrollbar.GetComponent<Scrollbar>().value = cailiaovalue - (1.0f / (cailiaoGrid.transform.childCount - 5));
                }
            }
        }
    }

    /// <summary>
    /// Left moves focus into the material list and Right moves it back to the recipe list. Both are
    /// ignored while the dialog is open, where CompoundMoveCtr uses those keys instead.
    /// </summary>
    void MoveChangeCailiaoPeifang()
    {
        if (!TanchuKuang.activeInHierarchy)
        {
            if(InputManager.HaveInput(InputCode.Left,KeyPressType.Down))
            {
                // Left only acts when material rows exist and none has focus. It switches on the
                // first row and sets Selectcailiao at once rather than waiting for the next toggle
                // scan.
                if (cailiaoGrid.transform.childCount > 0 && string.IsNullOrEmpty(Selectcailiao))
                {
                    cailiaoGrid.transform.GetChild(0).GetComponent<Toggle>().isOn = true;

                    cailiaoGrid.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().enabled = true;
                    Selectcailiao = cailiaoGrid.transform.GetChild(0).gameObject.name;
                }
            }
            if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
            {
                // Right hides every material row and clears material focus. ChangePeifang then
                // lets CreatCailiao rebuild the rows for the same recipe.
                if (cailiaoGrid.transform.childCount > 0 && !string.IsNullOrEmpty(Selectcailiao))
                {
                    for (int i = 0; i < cailiaoGrid.transform.childCount; i++)
                    {
                        GameObject obj = cailiaoGrid.transform.GetChild(i).gameObject;

                        if (obj.GetComponent<Toggle>().isOn)
                        {
                            ChangePeifang = true;
                            Selectcailiao = string.Empty;
                        }
                        obj.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enter opens the confirm dialog with its child 1 option selected. While the dialog is open,
    /// Enter crafts when selectTanchu is true and closes the dialog otherwise.
    /// </summary>
    void CompoundCtr()
    {
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            if (TanchuKuang.activeInHierarchy)
            {
                if (selectTanchu)
                {
                    CreatProp();
                }
                else 
                {
                    TipKuang.SetActive(false);
                    TanchuKuang.SetActive(false);
                }
            }
            else
            {
                // The dialog does not open while the result tip is still shown or before any
                // recipe is selected.
                if (!TipKuang.activeInHierarchy && !string.IsNullOrEmpty(Selectpeifang))
                {
                    TanchuKuang.SetActive(true);

                    // The dialog always opens on child 1 with its highlight image enabled,
                    // matching selectTanchu being set true.
                    TanchuKuang.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
                    TanchuKuang.transform.GetChild(1).GetComponent<Image>().enabled = true;
                    selectTanchu = true;
                }
            }
        }
    }

    /// <summary>
    /// While the dialog is open, any Left or Right press flips the highlight between children 1 and
    /// 2, so either key switches to the other option. selectTanchu follows child 1.
    /// </summary>
    void CompoundMoveCtr()
    {
        if (TanchuKuang.activeInHierarchy)
        {
            if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down) || InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
            {
                if (TanchuKuang.transform.GetChild(1).GetComponent<Toggle>().isOn)
                {
                    TanchuKuang.transform.GetChild(1).GetComponent<Image>().enabled = false;
                    TanchuKuang.transform.GetChild(2).GetComponent<Toggle>().isOn = true;
                    TanchuKuang.transform.GetChild(2).GetComponent<Image>().enabled = true;
                    selectTanchu = false;
                }
                else
                {
                    TanchuKuang.transform.GetChild(2).GetComponent<Image>().enabled = false;
                    TanchuKuang.transform.GetChild(1).GetComponent<Toggle>().isOn = true;
                    TanchuKuang.transform.GetChild(1).GetComponent<Image>().enabled = true;

                    selectTanchu = true;
                }
            }
        }
    }

    /// <summary>
    /// Called on Enter with the confirm option selected. If the result tip is already shown, this
    /// Enter only closes the tip and the dialog. Otherwise it checks materials and gold, shows the
    /// tip and crafts on success.
    /// </summary>
    void CreatProp()
    {
        if(TipKuang.activeInHierarchy)
        {
            TipKuang.SetActive(false);
            TanchuKuang.SetActive(false);
        }
        else
        {
            bool CreatTrue = true;

            string FalseString = string.Empty;
            var peifangsplt = Selectpeifang.Split(new string[] { "_" }, StringSplitOptions.None);
            var ProID = int.Parse(peifangsplt[1]);
            EPropsFormula Formula = propsFormulaList.FirstOrDefault(c => c.ID == ProID);
            // Stops at the first material the player lacks or holds too few of; needing 5 with 3
            // owned fails.
            for (int i = 0; i < propsFormulaItemList.Count;i++ )
            {
                var PropsFormulaItem = propsFormulaItemList[i];
                var needNum = PropsFormulaItem.NeedNum;
                var myProp = Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(c => c.PropID == PropsFormulaItem.PropsID);

                if(myProp == null)
                {
                    CreatTrue = false;
                    // The failure text is only assigned when CurrentLanguage is "CH". Under any
                    // other language FalseString stays empty.
                    if (LGame.CurrentLanguage == "CH")
                    {
                        FalseString = "材料不足!";
                    }
                    break;
                }
                var havenum = myProp.Num;
                if(needNum > havenum)
                {
                    CreatTrue = false;
                    if (LGame.CurrentLanguage == "CH")
                    {
                        FalseString = "材料不足!";
                    }
                    break;
                }
            }

            // Gold is checked even after a material failure, so its message then replaces the
            // material one.
            if(Player.GetComponent<CharInstanceModel>().RoleStatus.Gold < Formula.NeedGlod)
            {
                CreatTrue = false;
                if (LGame.CurrentLanguage == "CH")
                {
                    FalseString = "金币不足!";
                }
            }

            TipKuang.SetActive(true);

            if(CreatTrue )
            {
                TipKuang.transform.GetChild(0).GetComponent<Text>().text = "合成成功";

                // On success one unit of CompoundPropID is added. Then each material's NeedNum is
                // subtracted from the first matching PropsList entry.
                LPlayerPropsStatus.GetProps(Formula.CompoundPropID, 1);

                for (int i = 0; i < propsFormulaItemList.Count; i++)
                {
                    var PropsFormulaItem = propsFormulaItemList[i];
                    var needNum = PropsFormulaItem.NeedNum;
                    var myProp = Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(c => c.PropID == PropsFormulaItem.PropsID);

                    myProp.Num -= needNum;
                    // An entry that falls to zero or below is removed from PropsList, so owning
                    // exactly 5 and using 5 removes it.
                    if (myProp.Num <= 0)
                    {
                        Player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.Remove(myProp);
                    }
                }

                LPlayerStatus.ChangeGold(-Formula.NeedGlod);
                // Setting ChangePeifang makes the next Update rebuild the material rows, so the
                // "have/need" counts show the spent materials.
                ChangePeifang = true;
            }
            else
            {
                TipKuang.transform.GetChild(0).GetComponent<Text>().text = FalseString;
            }

        }
    }
}
