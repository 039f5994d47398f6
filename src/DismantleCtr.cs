/*
 * Runs a dismantle screen. It lists the player's equipment in a scrollable grid, with worn items
 * first and bag items after them, and moves a highlighted row with up and down input inside an
 * 11-row window. For the highlighted row it shows a gold cost, a material list and a description.
 * Rows carry their item key in their GameObject name, and SetCost, CreateMaterials and ErrorTips
 * resolve that name against PropsList first and EquipmentList second. Confirming checks ErrorTips,
 * decomposes a bag item, rebuilds the grid and blocks input while a 1.5 timed effect plays.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using System;
using System.Globalization;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model;
using System.Linq;
using Assets.Scripts;

/// <summary>
/// Start must run before Update, because Start fetches RoleStatus, builds the rows and sets the
/// scroll window that Update's navigation relies on.
/// </summary>
public class DismantleCtr : MonoBehaviour {
    /// <summary>
    /// Inspector-wired UI. m_Cost also stores the computed cost, which ErrorTips parses back as an
    /// int.
    /// </summary>
    public UILabel m_Gold;
    public UILabel m_Cost;
    public GameObject EquipmentGrid;
    public GameObject MaterialGrid;
    public PropDescCtr PropDescPanel;
    public GameObject errPanel;
    private GameObject Player;
    private IMRole RoleStatus;
    /// <summary>
    /// Index into EquipmentGrid's children of the highlighted row, which is also the child that all
    /// lookups read the name from.
    /// </summary>
    private int SelectEquipNum;
    /// <summary>
    /// EquipMinIndex and EquipMaxIndex bound the rows treated as visible. Moving the selection past
    /// either bound shifts both by one and nudges the scrollbar.
    /// </summary>
    private int EquipMinIndex;
    private int EquipMaxIndex;
    private UIScrollBar EquipmentBar;
    private int materialCount;

    /// <summary>
    /// Remaining time of the dismantle effect. While it is positive, Update ignores all input.
    /// </summary>
    private float effectTime;

    void Start() {
        // The player and role status come first because CreateEquipment and every later lookup
        // read them.
        Player = LPlayerStatus.GetCurrentPlayer();
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        errPanel.SetActive(false);
        // The scrollbar is reached through the scroll view on the grid's parent.
        EquipmentBar = EquipmentGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar as UIScrollBar;
        CreateEquipment();
        SelectEquipNum = 0;
        EquipMinIndex = 0;
        // The initial window covers at most 11 rows. With 4 rows Max is 4, and with 20 rows Max is
        // 11.
        EquipMaxIndex = EquipmentGrid.transform.childCount < 11 ? EquipmentGrid.transform.childCount : 11;
        EquipmentBar.value = 0;
        // Fills cost, materials and description for row 0, which CreateEquipment has already
        // toggled on.
        UpdateSelectEquipmentInfo();
    }
    void Update() {

        // While the notebook is shown the whole update is skipped, so neither the gold label nor
        // input react.
        if (UIGlobCtr.Instance.NoteBook.activeInHierarchy) {
            return;
        }
        if (RoleStatus != null) {
            m_Gold.text = string.Empty + (int)RoleStatus.Gold;
        } else {
            m_Gold.text = "0";
        }
        if (EquipmentBar == null) {
            EquipmentBar = EquipmentGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar as UIScrollBar;
        }
        // The handle shrinks as rows are added. With 15 rows it is 1/5 = 0.2, and with 30 rows
        // 1/20 = 0.05 is raised to 0.15 by the next line.
        EquipmentBar.barSize = 1f / (EquipmentGrid.transform.childCount - 10);
        EquipmentBar.barSize = Mathf.Max(0.15f, EquipmentBar.barSize);
        // effectTime was assigned the literal 1.5F on confirm, so the exact comparison holds only
        // on the first frame after it. That is when Unity's deferred Destroy has removed the old
        // rows, so the info refresh sees only the rebuilt list. The timer then counts down, and at
        // zero the effect object is hidden.
        if (effectTime > 0) {
            if (effectTime == 1.5F) {
                UpdateSelectEquipmentInfo();
            }
            effectTime -= Utility.GetStandardFrameTime();
            if (effectTime <= 0) {
                transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
            return;
        }
        // An open error panel blocks navigation.
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down)) {
            if (errPanel.activeInHierarchy) {
                return;
            }
            EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = false;
            SelectEquipNum--;
            // Wrapping from the top selects the last row, scrolls to the end and puts the window
            // over the last rows. With 20 rows, Max is 19 and Min is 9.
            if (SelectEquipNum < 0) {
                SelectEquipNum = EquipmentGrid.transform.childCount - 1;
                EquipmentBar.value = 1;
                EquipMaxIndex = SelectEquipNum;
                EquipMinIndex = EquipMaxIndex - 10 >= 0 ? EquipMaxIndex - 10 : 0;
            } else if (SelectEquipNum == EquipMinIndex - 1) {
                EquipMaxIndex--;
                EquipMinIndex--;
                EquipmentBar.value -= 1f / (EquipmentGrid.transform.childCount - 11);
            }
            EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = true;
            UpdateSelectEquipmentInfo();
            Sound.PlayUISoundClip("browse-menu");
        }
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down)) {
            if (errPanel.activeInHierarchy) {
                return;
            }
            EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = false;
            SelectEquipNum++;
            // Moving past the last row wraps to index 0.
            SelectEquipNum = SelectEquipNum != EquipmentGrid.transform.childCount ? SelectEquipNum : 0;
            // On a wrap to the top, the window and scrollbar reset to their Start state.
            if (SelectEquipNum == 0) {
                EquipmentBar.value = 0;
                EquipMinIndex = 0;
                EquipMaxIndex = EquipmentGrid.transform.childCount < 11 ? EquipmentGrid.transform.childCount : 11;
                EquipmentBar.value = 0;
            } else if (SelectEquipNum == EquipMaxIndex) {
                EquipMinIndex++;
                EquipMaxIndex++;
                EquipmentBar.value += 1f / (EquipmentGrid.transform.childCount - 11);
            }
            EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = true;
            UpdateSelectEquipmentInfo();
            Sound.PlayUISoundClip("browse-menu");
        }
        // Cancel first dismisses an open error panel. Otherwise it re-highlights the previous
        // panel, unregisters this screen from UIList, reactivates the UI Root's first child,
        // destroys this screen and resumes the game.
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down)) {
            Sound.PlayUISoundClip("back");
            if (errPanel.activeInHierarchy) {
                errPanel.SetActive(false);
            } else {
                UIGlobCtr globCtr = FindObjectOfType(typeof(UIGlobCtr)) as UIGlobCtr;
                if (globCtr != null) {
                    if (globCtr.pl != null) {
                        globCtr.pl.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    }
                    globCtr.UIList.Remove(gameObject);
                }
                GameObject.Find("UI Root").transform.GetChild(0).gameObject.SetActive(true);
                Destroy(gameObject);
                LGame.Run();
            }
        }
        // Enter also only dismisses an open error panel. Otherwise a zero from ErrorTips lets the
        // dismantle proceed, and any other code is shown as a message.
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down)) {
            if (errPanel.activeInHierarchy) {
                errPanel.SetActive(false);
            } else {
                int errResult = ErrorTips();
                if (errResult == 0) {
                    // Only bag rows, named by the prop's ID string, are decomposed. Worn rows fail
                    // ErrorTips with 7 before reaching here.
                    string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
                    if (RoleStatus.PropsList.Any(p => p.ID == PropID)) {
                        IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
                        LPlayerPropsStatus.DecomposeEquipment(false, roleProp);
                        // The count is captured first. Destroy is deferred to the end of the
                        // frame, so the children stay in place and GetChild(i) walks every old
                        // row.
                        int rowCount = EquipmentGrid.transform.childCount;
                        for (int i = 0; i < rowCount; i++) {
                            Destroy(EquipmentGrid.transform.GetChild(i).gameObject);
                        }
                        // The new rows are appended while the old ones are still children. The
                        // refresh therefore waits for the next frame, as handled by the effectTime
                        // check.
                        CreateEquipment();
                        // Deactivating and reactivating the grid makes its components run their
                        // disable and enable handlers again for the new rows.
                        EquipmentGrid.SetActive(false);
                        EquipmentGrid.SetActive(true);
                        // Starts the effect and shows it. Input stays blocked until effectTime
                        // runs out.
                        effectTime = 1.5F;
                        transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    }
                } else {
                    ShowErrorTip(errResult);
                }
            }
        }
        // Keeps the selected row's toggle on every frame, whatever rebuilds or other toggles did
        // to it.
        EquipmentGrid.transform.GetChild(SelectEquipNum).GetComponent<UIToggle>().value = true;
    }
    /// <summary>
    /// SetCost runs first because ErrorTips later reads m_Cost. The description's flag is child 3's
    /// alpha, which CreateEquipment sets to 1 for worn rows and 0 for bag rows.
    /// </summary>
    public void UpdateSelectEquipmentInfo() {
        SetCost();
        CreateMaterials();
        PropDescPanel.InitPropData(EquipmentGrid.transform.GetChild(SelectEquipNum).name, EquipmentGrid.transform.GetChild(SelectEquipNum).GetChild(3).GetComponent<UISprite>().alpha == 1);
    }
    /// <summary>
    /// Builds rows in two passes that share y, placing each row 39 units below the previous one.
    /// With 3 worn items, the first bag row sits at -117.
    /// </summary>
    private void CreateEquipment() {
        RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        int y = 0;
        for (int i = 0; i < RoleStatus.EquipmentList.Count; i++) {
            IMRoleEquipment roleEquipment = RoleStatus.EquipmentList[i];
            // Worn items in the three Emphasis slots or the Fashion slot are left out. The row is
            // named by the numeric PropsID, which CreateMaterials and SetCost parse back with
            // int.Parse.
            if (roleEquipment.Slot != EquipmentSlot.EmphasisType1 && roleEquipment.Slot != EquipmentSlot.EmphasisType2 && roleEquipment.Slot != EquipmentSlot.EmphasisType3 && roleEquipment.Slot != EquipmentSlot.Fashion) {
                int id = roleEquipment.PropsID;
                EProps ep = LBase.Get<EProps>(id);
                GameObject GO = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
                GO.transform.parent = EquipmentGrid.transform;
                GO.transform.localScale = new Vector3(1, 1, 1);
                GO.transform.localPosition = new Vector3(0, y * -39, 0);
                y++;

                // The name label gets " + level" only above level 0. Child 5's count label is
                // cleared and child 2 gets the icon.
                if (roleEquipment.Level > 0) {
                    GO.transform.GetChild(1).GetComponent<UILabel>().text = ep.Name + " + " + roleEquipment.Level;
                } else {
                    GO.transform.GetChild(1).GetComponent<UILabel>().text = ep.Name;
                }
                GO.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty;
                GO.transform.GetChild(1).GetComponent<UILabel>().color = GetPropColor(roleEquipment);
                GO.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(id);
                GO.transform.GetChild(3).GetComponent<UISprite>().alpha = 1;
                GO.name = string.Empty + id;
                GO.GetComponent<UIToggle>().value = false;
            }
        }
        for (int i = 0; i < RoleStatus.PropsList.Count; i++) {
            int id = RoleStatus.PropsList[i].PropID;
            EProps ep = LBase.Get<EProps>(id);
            // Bag items must be Equipment type, and their EmphasisType1 and Fashion parts are left
            // out. These rows are named by the prop's ID string, not its PropID.
            if (ep.Type == PropsType.Equipment && ep.EquippedPart != EquipmentType.EmphasisType1 && ep.EquippedPart != EquipmentType.Fashion) {
                GameObject GO = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
                GO.transform.parent = EquipmentGrid.transform;
                GO.transform.localScale = new Vector3(1, 1, 1);
                GO.transform.localPosition = new Vector3(0, y * -39, 0);
                y++;

                GO.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(id);
                if (RoleStatus.PropsList[i].Level > 0) {
                    GO.transform.GetChild(1).GetComponent<UILabel>().text = ep.Name + " + " + RoleStatus.PropsList[i].Level;
                } else {
                    GO.transform.GetChild(1).GetComponent<UILabel>().text = ep.Name;
                }
                GO.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty;
                GO.transform.GetChild(1).GetComponent<UILabel>().color = GetPropColor(RoleStatus.PropsList[i]);
                GO.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
                GO.name = string.Empty + RoleStatus.PropsList[i].ID;
                GO.GetComponent<UIToggle>().value = false;
            }
        }
        // Highlights the first row. This needs at least one row in the grid.
        EquipmentGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Lists the selected item's recorded intensify materials and, when its level is above zero,
    /// one entry for the item itself. Existing MaterialGrid rows are reused before new ones are
    /// instantiated.
    /// </summary>
    private void CreateMaterials() {
        if (RoleStatus == null) {
            RoleStatus = Player.GetComponent<CharInstanceModel>().RoleStatus;
        }
        int materialIndex = 0;
        List<IMIntensifyMaterial> nowMaterial = new List<IMIntensifyMaterial>();
        string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
        QualityType quality;
        // A bag match is looked up by ID string. Otherwise the name is parsed as a PropsID and the
        // first worn item with that PropsID is used.
        if (RoleStatus.PropsList.Any(p => p.ID == PropID)) {
            IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
            nowMaterial.AddRange(roleProp.IntensifyMaterialLog);
            quality = roleProp.quality;
            if (roleProp.Level > 0) {
                nowMaterial.Add(new IMIntensifyMaterial() {
                    MaterialID = roleProp.PropID,
                    Num = 1
                });
            }
        } else {
            IMRoleEquipment roleEquipment = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == int.Parse(PropID));
            nowMaterial.AddRange(roleEquipment.IntensifyMaterialLog);
            quality = roleEquipment.Quality;
            if (roleEquipment.Level > 0) {
                nowMaterial.Add(new IMIntensifyMaterial() {
                    MaterialID = roleEquipment.PropsID,
                    Num = 1
                });
            }
        }
        // With nothing to list, a single "return" row with the ReturnTB icon and a label chosen by
        // CurrentLanguage is shown, and every other row is destroyed.
        if (nowMaterial.Count == 0) {
            GameObject go;
            if (MaterialGrid.transform.childCount == 0) {
                go = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
            } else {
                go = MaterialGrid.transform.GetChild(0).gameObject;
            }
            go.transform.parent = MaterialGrid.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0 * -39, 0);
            go.name = "return";
            go.GetComponent<UIToggle>().value = false;
            go.transform.GetChild(2).GetComponent<UISprite>().spriteName = "ReturnTB";
            if (LGame.CurrentLanguage == "CH") {
                go.transform.GetChild(1).GetComponent<UILabel>().text = "返回";
            } else {
                go.transform.GetChild(1).GetComponent<UILabel>().text = "Voltar";
            }
            go.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;
            go.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty;
            go.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
            for (int i = 1; i < MaterialGrid.transform.childCount; i++) {
                Destroy(MaterialGrid.transform.GetChild(i).gameObject);
            }
            return;
        }
        // When there are already enough rows, the first ones are refilled and the surplus is
        // hidden, to be destroyed below.
        if (nowMaterial.Count <= MaterialGrid.transform.childCount) {
            for (int i = 0; i < MaterialGrid.transform.childCount; i++) {
                GameObject go = MaterialGrid.transform.GetChild(i).gameObject;
                if (i < nowMaterial.Count) {
                    EProps ep = LBase.Get<EProps>(nowMaterial[i].MaterialID);

                    go.transform.parent = MaterialGrid.transform;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(0, materialIndex * -39, 0);
                    materialIndex++;

                    go.transform.GetChild(1).GetComponent<UILabel>().text = ep.Name;
                    // Equipment-type materials take the selected item's quality colour and others
                    // are white. The count label copies that colour.
                    if (ep.Type == PropsType.Equipment) {
                        go.transform.GetChild(1).GetComponent<UILabel>().color = GetQualityPropColor(quality);
                    } else {
                        go.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;
                    }
                    go.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty + nowMaterial[i].Num;
                    go.transform.GetChild(5).GetComponent<UILabel>().color = go.transform.GetChild(1).GetComponent<UILabel>().color;
                    go.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(nowMaterial[i].MaterialID);
                    go.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
                    go.name = string.Empty + nowMaterial[i].MaterialID;
                    go.GetComponent<UIToggle>().value = false;
                    if (go.activeInHierarchy == false) {
                        go.SetActive(true);
                    }
                } else {
                    if (go.activeInHierarchy) {
                        go.SetActive(false);
                    }
                } 
            }
        } else {
            // When there are more materials than rows, every existing row is reused and the rest
            // are instantiated from the prefab.
            for (int i = 0; i < nowMaterial.Count; i++) {
                GameObject go;
                if (i < MaterialGrid.transform.childCount) {
                    go = MaterialGrid.transform.GetChild(i).gameObject;
                } else {
                    go = Instantiate(GameResource.Load("Prefabs/UI/StrengthenProp")) as GameObject;
                }
                EProps ep = LBase.Get<EProps>(nowMaterial[i].MaterialID);

                go.transform.parent = MaterialGrid.transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(0, materialIndex * -39, 0);
                materialIndex++;

                go.transform.GetChild(1).GetComponent<UILabel>().text = ep.Name;
                if (ep.Type == PropsType.Equipment) {
                    go.transform.GetChild(1).GetComponent<UILabel>().color = GetQualityPropColor(quality);
                } else {
                    go.transform.GetChild(1).GetComponent<UILabel>().color = Color.white;
                }
                go.transform.GetChild(5).GetComponent<UILabel>().text = string.Empty + nowMaterial[i].Num;
                go.transform.GetChild(5).GetComponent<UILabel>().color = go.transform.GetChild(1).GetComponent<UILabel>().color;
                go.transform.GetChild(2).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(ep.ID);
                go.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
                go.name = string.Empty + ep.ID;
                go.GetComponent<UIToggle>().value = false;
                if (go.activeInHierarchy == false) {
                    go.SetActive(true);
                }
            }
            
        }
        // Destroys the rows hidden above so only the filled ones remain.
        int count = MaterialGrid.transform.childCount;
        for (int i = 0; i < count; i++) {
            if (!MaterialGrid.transform.GetChild(i).gameObject.activeInHierarchy) {
                Destroy(MaterialGrid.transform.GetChild(i).gameObject); 
            }
        }
        materialCount = nowMaterial.Count;
        // Toggling the grid off and on re-runs its enable handlers for the refilled rows.
        MaterialGrid.SetActive(false);
        MaterialGrid.SetActive(true);
    }
    /// <summary>
    /// Defaults to white. Only an exact IMRoleProps or IMRoleEquipment whose prop is Equipment type
    /// gets a quality colour. An unknown prop ID or any other type stays white.
    /// </summary>
    public Color GetPropColor(object prop) {
        Color c = new Color(1, 1, 1);
        if (prop.GetType() == typeof(IMRoleProps)) {
            IMRoleProps roleProp = (IMRoleProps)prop;
            EProps ep = LBase.Get<EProps>(roleProp.PropID);
            if (ep == null) {
                return c;
            }
            if (ep.Type == PropsType.Equipment) {
                c = GetQualityPropColor(roleProp.quality);
            }
        } else if (prop.GetType() == typeof(IMRoleEquipment)) {
            IMRoleEquipment roleEquipment = (IMRoleEquipment)prop;
            EProps ep = LBase.Get<EProps>(roleEquipment.PropsID);
            if (ep == null) {
                return c;
            }
            if (ep.Type == PropsType.Equipment) {
                c = GetQualityPropColor(roleEquipment.Quality);
            }
        }
        return c;
    }
    /// <summary>
    /// Legend maps to orange (255, 150, 6) and Ordinary to white. Every other quality maps to light
    /// blue (137, 207, 255).
    /// </summary>
    public Color GetQualityPropColor(QualityType qType) {
        Color c = new Color(1, 1, 1);

        if (qType == QualityType.Legend) {
            c = new Color(1, 150f / 255, 6f / 255, 1);
        } else if (qType == QualityType.Ordinary) {
            c = new Color(1, 1, 1, 1);
        } else {
            c = new Color(137f / 255, 207f / 255, 1, 1);
        }
        return c;
    }


    /// <summary>
    /// The text comes from the language table under "EnhanceErrorInfo_" plus the code, so code 6
    /// reads key "EnhanceErrorInfo_6".
    /// </summary>
    public void ShowErrorTip(int result) {
        errPanel.SetActive(true);

        errPanel.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
        errPanel.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("EnhanceErrorInfo_" + result);

        errPanel.transform.GetChild(1).GetComponent<UIToggle>().value = true;
    }
    /// <summary>
    /// Returns 0 to allow the dismantle. It returns 6 for a bag item at level 0, 1 when gold is
    /// below the displayed cost, and 7 for any row not found in PropsList. It relies on SetCost
    /// having already filled m_Cost.
    /// </summary>
    public int ErrorTips() {
        string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
        if (RoleStatus.PropsList.Any(p => p.ID == PropID)) {
            IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
            if (roleProp.Level == 0) {
                return 6;
            }
            int cost = int.Parse(m_Cost.text);
            if (RoleStatus.Gold < cost) {
                return 1;
            }
        } else {
            return 7;
        }
        
        return 0;
    }
    /// <summary>
    /// Cost is SellPrice × base × levelRatio^level × (1 + qualityRatio)^((int)quality − 1),
    /// truncated to int. For example, SellPrice 100, base 0.5, levelRatio 1.2 at level 2,
    /// qualityRatio 0.1 and quality value 3 give 100 × 0.5 × 1.44 × 1.21 = 87.12, which becomes 87.
    /// </summary>
    public void SetCost() {
        string PropID = EquipmentGrid.transform.GetChild(SelectEquipNum).name;
        EProps ep = null;
        int level = 0;
        // This Legend default is overwritten in both branches below.
        QualityType quality = QualityType.Legend;
        if (RoleStatus.PropsList.Any(p => p.ID == PropID)) {
            IMRoleProps roleProp = RoleStatus.PropsList.FirstOrDefault(c => c.ID == PropID);
            ep = LBase.Get<EProps>(roleProp.PropID);
            level = roleProp.Level;
            quality = roleProp.quality;
        } else {
            IMRoleEquipment roleEquipment = RoleStatus.EquipmentList.FirstOrDefault(c => c.PropsID == int.Parse(PropID));
            ep = LBase.Get<EProps>(roleEquipment.PropsID);
            level = roleEquipment.Level;
            quality = roleEquipment.Quality;
        }
        // Config values are parsed with the invariant culture, so "0.5" reads the same on any
        // device locale.
        float intensifyRatio = float.Parse(LConfig.GetValue("IntensifyGoldBase"), CultureInfo.InvariantCulture);
        float intensifyLevelRatio = float.Parse(LConfig.GetValue("IntensifyGoldLevel"), CultureInfo.InvariantCulture);
        float intensifyQuailtyRatio = float.Parse(LConfig.GetValue("IntensifyGoldQuality"), CultureInfo.InvariantCulture);

        double value = ep.SellPrice * intensifyRatio * Mathf.Pow(intensifyLevelRatio, level) * Mathf.Pow(1 + intensifyQuailtyRatio, (int)quality - 1);
        m_Cost.text = string.Empty + ((int)value);
    }

}
