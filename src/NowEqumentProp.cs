/*
 * Keeps an NGUI equipment and hotbar panel in step with the current player's role status. Start
 * and OnEnable find the player by tag and cache its RoleStatus, and they run before the first
 * Update. While the panel is active, Update re-reads the player through
 * LPlayerStatus.GetCurrentPlayer and calls EqumentSData. EqumentSData works in three passes each
 * frame. It first flags which equipment parts hold a new prop, then blanks and refills each slot's
 * label, colour and "new" marker, and finally writes shortcut-key item names into the three hotbar
 * labels by position. GetPropColor maps an item's quality to the label colour used in the slot
 * pass.
 */
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;

public class NowEqumentProp : MonoBehaviour {

    /// <summary>
    /// Set by Start and OnEnable through the "Player" tag lookup, and replaced every active frame
    /// by Update with LPlayerStatus.GetCurrentPlayer.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// The CharInstanceModel's RoleStatus, re-read whenever player is set; its PropsList,
    /// EquipmentList and ShortcutKeyList are the only data EqumentSData reads.
    /// </summary>
    public IMRole RoleStatus;
    /// <summary>
    /// Each equipment slot root has a UILabel at child 0 and a marker object at child 3, which
    /// EqumentSData toggles; the hotbar roots instead use child 1 for a name holder and child 2 for
    /// a UISprite icon.
    /// </summary>
    public GameObject Weapon;
    public GameObject Body;
    public GameObject Boots;
    public GameObject Component01;
    public GameObject Component02;
    public GameObject Component03;
    public GameObject Hotbar01;
    public GameObject Hotbar02;
    public GameObject Hotbar03;
    public GameObject Fashion;

    // Use this for initialization
    void Start() {
        // Clears the slot labels once at startup so the panel shows no stale text before the first
        // Update fills it.
        player = GameObject.FindGameObjectWithTag("Player");
        RoleStatus = player.GetComponent<CharInstanceModel>().RoleStatus;
        Weapon.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        Body.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        Boots.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        Component01.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        Component02.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        Component03.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
        Fashion.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
    }
    /// <summary>
    /// Runs each time the panel is re-enabled, so RoleStatus points at the current player before
    /// Update uses it.
    /// </summary>
    void OnEnable() {
        player = GameObject.FindGameObjectWithTag("Player");
        RoleStatus = player.GetComponent<CharInstanceModel>().RoleStatus;
    }
    // Update is called once per frame
    void Update() {
        if (gameObject.activeInHierarchy) {
            // Re-fetching the player and RoleStatus every frame lets the panel follow equipment or
            // shortcut changes without any change notification.
            player = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer();
            RoleStatus = player.GetComponent<CharInstanceModel>().RoleStatus;
            EqumentSData();
        }
    }

    /// <summary>
    /// Rebuilds the whole panel from RoleStatus on each call. Equipment slots are blanked and then
    /// filled from EquipmentList, so a removed item disappears on the next frame, and the hotbar is
    /// redrawn according to how many shortcut keys exist.
    /// </summary>
    public void EqumentSData() {
        Transform BodyNew = Body.transform.GetChild(0);
        // Child 3 of each slot is the "new item" marker; only child 0 (the label) and this marker
        // are touched per slot.
        Transform BodyNewSprite = Body.transform.GetChild(3);
        Transform BootsNew = Boots.transform.GetChild(0);
        Transform BootsNewSprite = Boots.transform.GetChild(3);
        Transform WeaponNew = Weapon.transform.GetChild(0);
        Transform WeaponNewSprite = Weapon.transform.GetChild(3);
        Transform Component01New = Component01.transform.GetChild(0);
        Transform Component01NewSprite = Component01.transform.GetChild(3);
        Transform Component02New = Component02.transform.GetChild(0);
        Transform Component02NewSprite = Component02.transform.GetChild(3);
        Transform Component03New = Component03.transform.GetChild(0);
        Transform Component03NewSprite = Component03.transform.GetChild(3);
        Transform FashionNew = Fashion.transform.GetChild(0);
        Transform FashionNewSprite = Fashion.transform.GetChild(3);
        // These flags are locals that start false on every call, so a marker turns off once no
        // prop of that part is still marked IsNew.
        bool isNewWeapon=false;
        bool isNewBody=false;
        bool isNewBoots=false;
        bool isNewEmphasis=false;
        bool isNewFashion=false;

        // The flags are per equipment part, not per slot: a single new prop whose EquippedPart is
        // EmphasisType1 sets isNewEmphasis, which lights the markers of all three component slots
        // that hold equipment.
        for (int j = 0; j < RoleStatus.PropsList.Count; j++) {
            IMRoleProps propnew = RoleStatus.PropsList[j];
            if (propnew.IsNew) {
                // The definition is looked up by PropID; parts other than the five tested here set
                // no flag.
                EProps ePropnew = Assets.Scripts.Model.Logic.LBase.Get<EProps>(propnew.PropID);
                if (ePropnew.EquippedPart == EquipmentType.Weapon) {
                    isNewWeapon = true;
                }
                else if (ePropnew.EquippedPart == EquipmentType.Body) {
                    isNewBody = true;
                }
                else if (ePropnew.EquippedPart == EquipmentType.Boots) {
                    isNewBoots = true;
                }
                else if (ePropnew.EquippedPart == EquipmentType.EmphasisType1) {
                    isNewEmphasis = true;
                }
                else if (ePropnew.EquippedPart == EquipmentType.Fashion) {
                    isNewFashion = true;
                }
            }
        }



        // Every slot label, the three components included, is blanked before the loop. A slot with no matching
        // equipment entry then shows an empty label and an empty object name instead of the
        // previous frame's item.
        BodyNew.GetComponent<UILabel>().fontSize = 20;
        BodyNew.GetComponent<UILabel>().text = string.Empty;
        BodyNew.gameObject.name = string.Empty;
        BootsNew.GetComponent<UILabel>().fontSize = 20;
        BootsNew.GetComponent<UILabel>().text = string.Empty;
        BootsNew.gameObject.name = string.Empty;
        WeaponNew.GetComponent<UILabel>().fontSize = 20;
        WeaponNew.GetComponent<UILabel>().text = string.Empty;
        WeaponNew.gameObject.name = string.Empty;
        FashionNew.GetComponent<UILabel>().fontSize = 20;
        FashionNew.GetComponent<UILabel>().text = string.Empty;
        FashionNew.gameObject.name = string.Empty;
        Component01New.GetComponent<UILabel>().fontSize = 20;
        Component01New.GetComponent<UILabel>().text = string.Empty;
        Component01New.gameObject.name = string.Empty;
        Component02New.GetComponent<UILabel>().fontSize = 20;
        Component02New.GetComponent<UILabel>().text = string.Empty;
        Component02New.gameObject.name = string.Empty;
        Component03New.GetComponent<UILabel>().fontSize = 20;
        Component03New.GetComponent<UILabel>().text = string.Empty;
        Component03New.gameObject.name = string.Empty;
        // Each equipment entry is routed by its Slot. If two entries share a slot, the later one
        // overwrites the earlier, and a slot with no entry leaves its marker in whatever state an
        // earlier frame gave it.
        for (int i = 0; i < RoleStatus.EquipmentList.Count; i++) {
            IMRoleEquipment equitments = RoleStatus.EquipmentList[i];
            // The definition supplies the display name and ID. The entry itself is passed to
            // GetPropColor, which takes the IMRoleEquipment branch and uses the entry's Quality.
            EProps eProp = Assets.Scripts.Model.Logic.LBase.Get<EProps>(equitments.PropsID);
            if (equitments.Slot == EquipmentSlot.Body) {
                BodyNew.GetComponent<UILabel>().fontSize = 20;
                BodyNew.GetComponent<UILabel>().text = eProp.Name;
                BodyNew.GetComponent<UILabel>().color = GetPropColor(equitments);
                // The label object's name is replaced with the prop ID as text, so the ID is held
                // on the slot object and not only in RoleStatus.
                BodyNew.gameObject.name = eProp.ID.ToString();
                if (isNewBody) {
                    BodyNewSprite.gameObject.SetActive(true);
                }
                else {
                    BodyNewSprite.gameObject.SetActive(false);
                }
            }
            else if (equitments.Slot == EquipmentSlot.Boots) {
                BootsNew.GetComponent<UILabel>().fontSize = 20;
                BootsNew.GetComponent<UILabel>().text = eProp.Name;
                BootsNew.GetComponent<UILabel>().color = GetPropColor(equitments);
                BootsNew.gameObject.name = eProp.ID.ToString();
                if (isNewBoots) {
                    BootsNewSprite.gameObject.SetActive(true);
                }
                else {
                    BootsNewSprite.gameObject.SetActive(false);
                }
            }
            else if (equitments.Slot == EquipmentSlot.Weapon) {
                WeaponNew.GetComponent<UILabel>().fontSize = 20;
                WeaponNew.GetComponent<UILabel>().text = eProp.Name;
                WeaponNew.GetComponent<UILabel>().color = GetPropColor(equitments);
                WeaponNew.gameObject.name = eProp.ID.ToString();
                if (isNewWeapon) {
                    WeaponNewSprite.gameObject.SetActive(true);
                }
                else {
                    WeaponNewSprite.gameObject.SetActive(false);
                }
            }
            else if (equitments.Slot == EquipmentSlot.EmphasisType1) {
                Component01New.GetComponent<UILabel>().fontSize = 20;
                Component01New.GetComponent<UILabel>().text = eProp.Name;
                Component01New.GetComponent<UILabel>().color = GetPropColor(equitments);
                Component01New.gameObject.name = eProp.ID.ToString();
                // Uses the shared emphasis flag, the same one Component02 and Component03 use.
                if (isNewEmphasis) {
                    Component01NewSprite.gameObject.SetActive(true);
                }
                else {
                    Component01NewSprite.gameObject.SetActive(false);
                }
            }
            else if (equitments.Slot == EquipmentSlot.EmphasisType2) {
                Component02New.GetComponent<UILabel>().fontSize = 20;
                Component02New.GetComponent<UILabel>().text = eProp.Name;
                Component02New.GetComponent<UILabel>().color = GetPropColor(equitments);
                Component02New.gameObject.name = eProp.ID.ToString();
                if (isNewEmphasis) {
                    Component02NewSprite.gameObject.SetActive(true);
                }
                else {
                    Component02NewSprite.gameObject.SetActive(false);
                }
            }
            else if (equitments.Slot == EquipmentSlot.EmphasisType3) {
                Component03New.GetComponent<UILabel>().fontSize = 20;
                Component03New.GetComponent<UILabel>().text = eProp.Name;
                Component03New.GetComponent<UILabel>().color = GetPropColor(equitments);
                Component03New.gameObject.name = eProp.ID.ToString();
                if (isNewEmphasis) {
                    Component03NewSprite.gameObject.SetActive(true);
                }
                else {
                    Component03NewSprite.gameObject.SetActive(false);
                }
            }
            else if (equitments.Slot == EquipmentSlot.Fashion) {
                FashionNew.GetComponent<UILabel>().fontSize = 20;
                FashionNew.GetComponent<UILabel>().text = eProp.Name;
                FashionNew.GetComponent<UILabel>().color = GetPropColor(equitments);
                FashionNew.gameObject.name = eProp.ID.ToString();
                if (isNewFashion) {
                    FashionNewSprite.gameObject.SetActive(true);
                }
                else {
                    FashionNewSprite.gameObject.SetActive(false);
                }
            }
        }

        //快捷键
        if (RoleStatus.ShortcutKeyList.Count == 1) {
            // One shortcut key: all three labels are cleared, and the entry's name then goes to
            // the label chosen by its Position. A Position outside 1–3 leaves every label empty.
            // This branch alone also writes the icon and the prop ID onto Hotbar01.
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            int ePropsIDKeyOne = RoleStatus.ShortcutKeyList[0].PropsID;
            EProps eHotBarOne = Assets.Scripts.Model.Logic.LBase.Get<EProps>(ePropsIDKeyOne);
            IMRoleShortcutKey KeyOne = RoleStatus.ShortcutKeyList[0];
            // The icon and the prop ID in child 1's name always go to Hotbar01, whichever Position
            // the key has; the two- and three-key branches leave both as the last one-key frame
            // set them.
            Hotbar01.transform.GetChild(2).GetComponent<UISprite>().spriteName = eHotBarOne.Icon;
            Hotbar01.transform.GetChild(1).gameObject.name = ePropsIDKeyOne.ToString();
            if (KeyOne.Position == 1) {
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                // Hotbar01's label gets width 260 and left alignment here. No other branch resets
                // these values, so they persist on later frames.
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().width = 260;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            }
            else if (KeyOne.Position == 2) {
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().width = 260;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            }
            else if (KeyOne.Position == 3) {
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().width = 260;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            }
        }
        else if (RoleStatus.ShortcutKeyList.Count == 2) {
            // Two shortcut keys: after clearing, each entry is written to the label its Position
            // selects. For example, Positions 3 and 1 put the first name in Hotbar03 and the
            // second in Hotbar01, leaving Hotbar02 empty.
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;

            EProps eHotBarOne = Assets.Scripts.Model.Logic.LBase.Get<EProps>(RoleStatus.ShortcutKeyList[0].PropsID);
            IMRoleShortcutKey KeyOne = RoleStatus.ShortcutKeyList[0];
            if (KeyOne.Position == 1) {
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            } else if (KeyOne.Position == 2) {
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            } else if (KeyOne.Position == 3) {
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            }
            // The second entry is written after the first, so if both share a Position, its name
            // is the one shown.
            EProps eHotBarTwo = Assets.Scripts.Model.Logic.LBase.Get<EProps>(RoleStatus.ShortcutKeyList[1].PropsID);
            IMRoleShortcutKey KeyTwo = RoleStatus.ShortcutKeyList[1];
            if (KeyTwo.Position == 1) {
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarTwo.Name;
            } else if (KeyTwo.Position == 2) {
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarTwo.Name;
            } else if (KeyTwo.Position == 3) {
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarTwo.Name;
            }
        }
        else if (RoleStatus.ShortcutKeyList.Count == 3) {
            // Three shortcut keys follow the same pattern as two. The entries are applied in list
            // order, so index 2 wins on any shared Position, and a label no entry points at stays
            // empty.
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;

            EProps eHotBarOne = Assets.Scripts.Model.Logic.LBase.Get<EProps>(RoleStatus.ShortcutKeyList[0].PropsID);
            IMRoleShortcutKey KeyOne = RoleStatus.ShortcutKeyList[0];
            if (KeyOne.Position == 1) {
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            } else if (KeyOne.Position == 2) {
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            } else if (KeyOne.Position == 3) {
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarOne.Name;
            }
            EProps eHotBarTwo = Assets.Scripts.Model.Logic.LBase.Get<EProps>(RoleStatus.ShortcutKeyList[1].PropsID);
            IMRoleShortcutKey KeyTwo = RoleStatus.ShortcutKeyList[1];
            if (KeyTwo.Position == 1) {
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarTwo.Name;
            } else if (KeyTwo.Position == 2) {
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarTwo.Name;
            } else if (KeyTwo.Position == 3) {
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarTwo.Name;
            }
            // Third entry, processed last.
            EProps eHotBarThree = Assets.Scripts.Model.Logic.LBase.Get<EProps>(RoleStatus.ShortcutKeyList[2].PropsID);
            IMRoleShortcutKey KeyThree = RoleStatus.ShortcutKeyList[2];
            if (KeyThree.Position == 1) {
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarThree.Name;
            } else if (KeyThree.Position == 2) {
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarThree.Name;
            } else if (KeyThree.Position == 3) {
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = eHotBarThree.Name;
            }
        } else {
            // Reached for zero keys and also for more than three: with four entries, for example,
            // every label is blank. Hotbar01's child names go back to "Hotbar01Value" and
            // "Sprite", replacing the prop ID stored by the one-key branch, and its icon is
            // cleared.
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar01.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar01.transform.GetChild(0).gameObject.name = "Hotbar01Value";
            Hotbar01.transform.GetChild(1).gameObject.name = "Sprite";
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar02.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
            Hotbar03.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Hotbar01.transform.GetChild(2).GetComponent<UISprite>().spriteName = string.Empty;
        }

    }

    public bool CheckHaveNewWeapon() {
        return true;
    }
    public bool CheckHaveNewBody() {
        return true;
    }
    public bool CheckHaveNewBoots() {
        return true;
    }
    public bool CheckHaveNewEmphasisType() {
        return true;
    }
    public bool CheckHaveNewEmphasisFashion() {
        return true;
    }

    /// <summary>
    /// 获取物品颜色
    /// </summary>
    public Color GetPropColor(object prop) {
        // White is returned for an unrecognised argument type, a prop ID with no definition, or a
        // definition whose Type is not Equipment.
        Color colorRet = new Color(1f, 1f, 1f);
        // The exact runtime type is compared, so a subclass of either model type falls through to
        // white. A null argument throws on GetType.
        if (prop.GetType() == typeof(IMRoleProps)) {
            IMRoleProps iProp = (IMRoleProps)prop;
            EProps eProp = Assets.Scripts.Model.Logic.LBase.Get<EProps>(iProp.PropID);
            
            if (eProp == null) {
                return colorRet;
            } else if (eProp.Type == PropsType.Equipment) {
                // Quality mapping: Legend becomes orange (1, 0.588, 0.023), Ordinary becomes
                // white, and any other quality becomes light blue (0.537, 0.812, 1). This branch
                // reads the prop's lowercase quality field.
                if (iProp.quality == QualityType.Legend) {
                    colorRet = new Color(1f, 0.588f, 0.023f, 1f);
                } else if (iProp.quality == QualityType.Ordinary) {
                    colorRet = new Color(1f, 1f, 1f, 1f);
                } else {
                    colorRet = new Color(0.537f, 0.812f, 1f, 1f);
                }
            }
        } else if (prop.GetType() == typeof(IMRoleEquipment)) {
            // The same mapping for an equipment entry, which reads PropsID and Quality instead of
            // PropID and quality.
            IMRoleEquipment iProp = (IMRoleEquipment)prop;
            EProps eProp = Assets.Scripts.Model.Logic.LBase.Get<EProps>(iProp.PropsID);
            if (eProp == null) {
                return colorRet;
            } else if (eProp.Type == PropsType.Equipment) {
                if (iProp.Quality == QualityType.Legend) {
                    colorRet = new Color(1f, 0.588f, 0.023f, 1f);
                } else if (iProp.Quality == QualityType.Ordinary) {
                    colorRet = new Color(1f, 1f, 1f, 1f);
                } else {
                    colorRet = new Color(0.537f, 0.812f, 1f, 1f);
                }
            }
        }
        return colorRet;
    }

}
