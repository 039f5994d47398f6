/*
 * Fills an item detail panel every frame from whichever row is switched on in the active
 * "EqumentFilterGrid". The row's own name is parsed as an EProps definition ID, and the name of
 * its third child picks the matching IMRoleProps entry from the current player's PropsList. For
 * weapons, body armour and boots, each stat row is compared with the piece the player wears in the
 * same EquippedPart slot, and an up, down or blank sprite is set. It then fills the name,
 * category, strengthen level, description and icon, and moves the description and
 * special-attribute labels to fit the text height. When the grid is missing or inactive, or for
 * the row named "return", the panel is cleared and the Attribute labels are shown again.
 */
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using System.Linq;

/// <summary>
/// Update reaches every referenced object through fixed child indices, so the prefab must keep that
/// child layout. GetChild on a missing index throws while the grid is active.
/// </summary>
public class EqumentFilterUICtr : MonoBehaviour {
    /// <summary>
    /// This is overwritten at the start of every Update with LPlayerStatus.GetCurrentPlayer(), so a
    /// value assigned in the inspector does not last past the first frame.
    /// </summary>
    public GameObject player;
    public GameObject EqumentFilterDetailed;                      //道具介绍
    public GameObject EqumentFilterNumber;                        //道具数量名称
    public GameObject EqumentFilterName;                          //道具名称
    /// <summary>
    /// Each of the four stat rows is a UISprite whose alpha shows or hides it and whose spriteName
    /// carries the comparison arrow. Its text is in the UILabel on child 0. Rows 1 and 2 serve
    /// weapons, rows 1 to 3 serve body armour, and rows 1 and 2 serve boots. Row 4 is only ever
    /// hidden or cleared.
    /// </summary>
    public GameObject Tongyongshuxing1;
    public GameObject Tongyongshuxing2;
    public GameObject Tongyongshuxing3;
    public GameObject Tongyongshuxing4;
    /// <summary>
    /// This label receives the GetOtherAttributes text of the selected instance. It is emptied for
    /// fashion items, consumables and whenever the panel is cleared.
    /// </summary>
    public GameObject TeShushuxing;
    /// <summary>
    /// These three labels are hidden at the start of every frame while the grid is active. They are
    /// enabled again only by the "return" row or when the grid is gone, so they act as the panel
    /// shown when nothing is selected.
    /// </summary>
    public GameObject AttributeName;
    public GameObject AttributeNumber;
    public GameObject AttributeDetailed;

    // properties info
    public EProps SelectProp;
    /// <summary>
    /// This is the player's owned instance that matches the selected row. It supplies the base,
    /// strengthened and total values, the level and the quality used for the name colour.
    /// </summary>
    public IMRoleProps SelectimroleProps;

    // 道具资源
    public GameObject ItemObj;

    /// <summary>
    /// The font size is set once at start-up. Nothing else in this class changes it afterwards.
    /// </summary>
    void Start()
    {
        EqumentFilterNumber.GetComponent<UILabel>().fontSize = 18;
    }

    /// <summary>
    /// Nothing here is cached between frames. Every call searches for the grid, looks up the player
    /// and rebuilds all text, sprites and positions, so the panel follows selection changes in the
    /// next frame.
    /// </summary>
    void Update()
    {
        // GameObject.Find returns only active objects. A hidden grid therefore comes back null and
        // takes the clearing branch below, the same as a grid that does not exist.
        GameObject fatherObj = GameObject.Find("EqumentFilterGrid");
        player = LPlayerStatus.GetCurrentPlayer();

        if (fatherObj != null && fatherObj.activeInHierarchy)
        {
            // The Attribute labels and their sibling sprites are reset on every frame that the
            // grid is active. This happens before the loop, so they stay hidden even when no row
            // is toggled.
            AttributeName.GetComponent<UILabel>().enabled = false;
            AttributeName.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            AttributeNumber.GetComponent<UILabel>().enabled = false;
            AttributeDetailed.GetComponent<UILabel>().enabled = false;
            // The Attribute labels' parent is expected to hold UISprites at children 0 and 2 to 5
            // and UILabels at children 6 and 7. Child 1 is left untouched.
            GameObject AttributeObj = AttributeName.transform.parent.gameObject;
            AttributeObj.transform.GetChild(0).GetComponent<UISprite>().alpha = 0;
            AttributeObj.transform.GetChild(2).GetComponent<UISprite>().alpha = 0;
            AttributeObj.transform.GetChild(3).GetComponent<UISprite>().alpha = 0;
            AttributeObj.transform.GetChild(4).GetComponent<UISprite>().alpha = 0;
            AttributeObj.transform.GetChild(5).GetComponent<UISprite>().alpha = 0;
            AttributeObj.transform.GetChild(7).GetComponent<UILabel>().enabled = false;
            AttributeObj.transform.GetChild(6).GetComponent<UILabel>().enabled = false;
            AttributeObj.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
            AttributeObj.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
            AttributeName.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;

            // Every child of the grid is visited. If more than one row is toggled on, each one
            // overwrites the same labels, and the last one in child order decides what is shown.
            for (int i = 0; i < fatherObj.transform.childCount; i++)
            {
                // The "return" child is excluded here. The else-if below runs for it whatever its
                // toggle value, so its position among the children decides whether it clears the
                // panel after a selected row has filled it.
                if (fatherObj.transform.GetChild(i).GetComponent<UIToggle>().value && fatherObj.transform.GetChild(i).name != "return")
                {
                    string changeattribute = string.Empty;
                    string imagename = string.Empty;
                    // The instance is matched by its ID string against the name of the row's child
                    // 2, not against the row's own name. The row's own name is used only for the
                    // definition on the next line.
                    SelectimroleProps = player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(c => c.ID == fatherObj.transform.GetChild(i).GetChild(2).name);
                    // int.Parse requires the row name to be a plain integer definition ID. Any
                    // other name throws before anything is displayed for that row.
                    SelectProp = LBase.Get<EProps>(int.Parse(fatherObj.transform.GetChild(i).name));
                    //获取当前身上的武器
                    var equList = player.GetComponent<CharInstanceModel>().RoleStatus.EquipmentList;
                    // This finds the currently worn piece of the same slot. A null result means
                    // nothing is equipped there, and every shown stat then gets the up sprite.
                    var equipped = equList.FirstOrDefault(c => c.Type == SelectProp.EquippedPart);
                    EFightRoleAttribute att = null;
                    // Each category branch sets which stat rows are visible, the category word and
                    // the icon name. Only the weapon, body and boots branches build stat text and
                    // comparison sprites.
                    if (SelectProp.EquippedPart == EquipmentType.Weapon) //武器
                    {
                        // The comparison arrows use the attributes converted to an entity with
                        // argument 0f. The text shown beside them comes from the IMRoleProps
                        // getters instead.
                        att = SelectimroleProps.Attribute.ConvertToEntity(0f);
                        Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        // Only the language code "EN" selects the first word. Every other code
                        // falls through to the second one.
                        if (LGame.CurrentLanguage == "EN")
                        { changeattribute = "Arma"; }
                        else { changeattribute = "武器"; }

                        var EquipmentAttackValue = att.GetAttackValue();                                               //攻击力       
                        var EquipmentCriticalStrikeOddsValue = att.GetCriticalStrikeOddsValue();                       //暴击率              

                        var AttackValueWithPlus = string.Empty;                                                                                                          //基础和强化显示在一起
                        var CriticalStrikeOddsValueWithPlus = string.Empty;

                        // For example, a total of 120, a base of 100 and a strengthen value of
                        // "20" produce "120  (100" followed by the colour-tagged "+20". When the
                        // strengthen value is null, empty or "0", only "120" is shown.
                        var AttackValue = SelectimroleProps.GetBaseAttackValue();                                                                                       //基础攻击
                        var attackText = SelectimroleProps.GetAttackValue().ToString();
                        AttackValueWithPlus = attackText;
                        var patkValue = SelectimroleProps.GetStrengthenAttackValue();                                                                                   //强化攻击
                        if (!string.IsNullOrEmpty(patkValue) && patkValue != "0")
                        {
                            AttackValueWithPlus = attackText + "  (" + AttackValue + "[54FF38FF]+" + patkValue + "[-])";
                        }

                        var CriticalStrikeOdds = SelectimroleProps.GetBaseCriticalStrikeOdds();                                                                         //基础暴击几率
                        // The stored odds are a fraction scaled to a percentage with one decimal.
                        // For example, 0.125 becomes "12.5%", and the base/strengthen suffix is
                        // appended only when the strengthen string is neither empty nor "0".
                        CriticalStrikeOddsValueWithPlus = (SelectimroleProps.GetCriticalStrikeOddsValue() * 100).ToString("f1") + "%";
                        var eCriticalStrikeOddsValue = SelectimroleProps.GetStrengthenCriticalStrikeOdds();
                        if (!string.IsNullOrEmpty(eCriticalStrikeOddsValue) && eCriticalStrikeOddsValue != "0")
                        {
                            CriticalStrikeOddsValueWithPlus = CriticalStrikeOddsValueWithPlus + "  (" + CriticalStrikeOdds + "[54FF38FF]+" + eCriticalStrikeOddsValue + "[-])";
                        }


                        imagename = "Icon_WQ";

                        // The worn value is compared with the candidate's value. A higher worn
                        // value gives "RedDown", a lower one gives "GreenUp", and equality gives
                        // an empty sprite name, which shows no arrow.
                        if (equipped != null)//武器对比
                        {
                            Tongyongshuxing1.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing2.GetComponent<UISprite>().alpha = 1;


                            // With a worn attack of 80 against a candidate of 95, the second test
                            // is true and the row shows "GreenUp". With 95 against 95, both tests
                            // fail and the sprite name is cleared.
                            if (equipped.Attribute.ConvertToEntity(0f).GetAttackValue() > EquipmentAttackValue)
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = "RedDown";
                            }
                            else if (equipped.Attribute.ConvertToEntity(0f).GetAttackValue() < EquipmentAttackValue)
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                            }
                            else
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = string.Empty;
                            }

                            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + ":" + AttackValueWithPlus;

                            if (equipped.Attribute.ConvertToEntity(0f).GetCriticalStrikeOddsValue() > EquipmentCriticalStrikeOddsValue)
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = "RedDown";
                            }
                            else if (equipped.Attribute.ConvertToEntity(0f).GetCriticalStrikeOddsValue() < EquipmentCriticalStrikeOddsValue)
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                            }
                            else
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = string.Empty;
                            }

                            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("CriticalStrikeOdds") + ":" + CriticalStrikeOddsValueWithPlus;

                            // Both the compared and the uncompared paths write the same
                            // other-attributes text. Only the arrow logic differs between them.
                            var OtherAttributesValue = SelectimroleProps.Attribute.GetOtherAttributes();                //其他攻击
                            TeShushuxing.GetComponent<UILabel>().text = OtherAttributesValue;
                        }
                        else
                        {
                            // With no worn weapon there is nothing to lose, so both rows are
                            // forced to "GreenUp" whatever the values are.
                            Tongyongshuxing1.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing2.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                            Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";

                            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + ":" + AttackValueWithPlus;
                            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("CriticalStrikeOdds") + ":" + CriticalStrikeOddsValueWithPlus;

                            var OtherAttributesValue = SelectimroleProps.Attribute.GetOtherAttributes();                //其他攻击
                            TeShushuxing.GetComponent<UILabel>().text = OtherAttributesValue;
                        }
                    }
                    else if (SelectProp.EquippedPart == EquipmentType.Body)
                    {
                        // Only row 4 is hidden here because body armour uses three rows. Row 3 is
                        // made visible further down, in both the compared and the uncompared
                        // paths.
                        Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
                        if (LGame.CurrentLanguage == "EN")
                        { changeattribute = "Corpo"; }
                        else { changeattribute = "作战服"; }
                        // Defence and life limit come from entity getters. Regeneration is read
                        // straight from the LifeRevertSpeed member, and all three are compared
                        // against the worn armour below.
                        att = SelectimroleProps.Attribute.ConvertToEntity(0f);

                        var EquipmentDefendValue = att.GetDefendValue();                                           //防御力    
                        var EquipmentLifeLimitValue = att.GetLifeLimitValue();                                     //生命值
                        // This raw regeneration value is used only for comparison. The displayed
                        // value is formatted separately below.
                        var EquipmentLifeRevertSpeed = att.LifeRevertSpeed;                                        //生命回复速度

                        var DefendValueWithPlus = string.Empty;                                                                                                          //基础和强化显示在一起
                        var LifeLimitValueWithPlus = string.Empty;
                        var LifeRevertSpeedValueWithPlus = string.Empty;
                        //防御显示
                        var DefendValue = SelectimroleProps.GetBaseDefendValue();                                                                                        //基础防御
                        var defendText = SelectimroleProps.GetDefendValue().ToString();
                        DefendValueWithPlus = defendText;
                        var pdefValue = SelectimroleProps.GetStrengthenDefendValue();                                                                                  //强攻防御
                        if (!string.IsNullOrEmpty(pdefValue) && pdefValue != "0")
                        {
                            DefendValueWithPlus = defendText + "  (" + DefendValue + "[54FF38FF]+" + pdefValue + "[-])";
                        }
                        //生命显示
                        var LifeLimit = SelectimroleProps.GetBaseLifeLimit();                                                                                            //基础生命
                        var lifeLimitText = SelectimroleProps.GetLifeLimitValue().ToString();
                        LifeLimitValueWithPlus = lifeLimitText;
                        var LifeLimitValue = SelectimroleProps.GetStrengthenifeLimit();
                        if (!string.IsNullOrEmpty(LifeLimitValue) && LifeLimitValue != "0")
                        {
                            LifeLimitValueWithPlus = lifeLimitText + "  (" + LifeLimit + "[54FF38FF]+" + LifeLimitValue + "[-])";
                        }

                        var LifeRevert = SelectimroleProps.GetBaseLifeRevertSpeed();                                                                                           //固定生命恢复
                        // The displayed regeneration comes from a fresh conversion with argument
                        // 0, formatted to one decimal. For example, 1.25 may show as "1.3" under
                        // the usual rounding, with the base/strengthen suffix appended when the
                        // strengthen string is not empty or "0".
                        LifeRevertSpeedValueWithPlus = SelectimroleProps.Attribute.ConvertToEntity(0).LifeRevertSpeed.ToString("f1");
                        var LifeRevertValue = SelectimroleProps.GetStrengthenLifeRevertSpeed();
                        if (!string.IsNullOrEmpty(LifeRevertValue) && LifeRevertValue != "0")
                        {
                            LifeRevertSpeedValueWithPlus = LifeRevertSpeedValueWithPlus + "  (" + LifeRevert + "[54FF38FF]+" + LifeRevertValue + "[-])";
                        }


                        imagename = "Icon_YF";
                        // Each of the three rows is made visible just before its own comparison.
                        // The three comparisons are independent, so one row can show a down arrow
                        // while another shows an up arrow.
                        if (equipped != null)//护甲对比
                        {
                            Tongyongshuxing1.GetComponent<UISprite>().alpha = 1;
                            if (equipped.Attribute.ConvertToEntity(0f).GetDefendValue() > EquipmentDefendValue)
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = "RedDown";
                            }
                            else if (equipped.Attribute.ConvertToEntity(0f).GetDefendValue() < EquipmentDefendValue)
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                            }
                            else
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = string.Empty;
                            }

                            Tongyongshuxing2.GetComponent<UISprite>().alpha = 1;
                            if (equipped.Attribute.ConvertToEntity(0f).GetLifeLimitValue() > EquipmentLifeLimitValue)
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = "RedDown";
                            }
                            else if (equipped.Attribute.ConvertToEntity(0f).GetLifeLimitValue() < EquipmentLifeLimitValue)
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                            }
                            else
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = string.Empty;
                            }

                            // The third row compares regeneration speed with the same rule as the
                            // others: worn greater gives "RedDown", worn smaller gives "GreenUp",
                            // and equal gives no sprite.
                            Tongyongshuxing3.GetComponent<UISprite>().alpha = 1;
                            if (equipped.Attribute.ConvertToEntity(0f).LifeRevertSpeed > EquipmentLifeRevertSpeed)
                            {
                                Tongyongshuxing3.GetComponent<UISprite>().spriteName = "RedDown";
                            }
                            else if (equipped.Attribute.ConvertToEntity(0f).LifeRevertSpeed < EquipmentLifeRevertSpeed)
                            {
                                Tongyongshuxing3.GetComponent<UISprite>().spriteName = "GreenUp";
                            }
                            else
                            {
                                Tongyongshuxing3.GetComponent<UISprite>().spriteName = string.Empty;
                            }

                            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendValueWithPlus;
                            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + ":" + LifeLimitValueWithPlus;
                            Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_LifeRegeneration") + ":" + LifeRevertSpeedValueWithPlus;

                            var OtherAttributesValue = SelectimroleProps.Attribute.GetOtherAttributes();      //其他防御                      
                            TeShushuxing.GetComponent<UILabel>().text = OtherAttributesValue;
                        }
                        else
                        {
                            // With no worn armour, all three rows are shown with "GreenUp".
                            Tongyongshuxing1.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing2.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing3.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                            Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                            Tongyongshuxing3.GetComponent<UISprite>().spriteName = "GreenUp";

                            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendValueWithPlus;
                            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + ":" + LifeLimitValueWithPlus;
                            Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_LifeRegeneration") + ":" + LifeRevertSpeedValueWithPlus;

                            var OtherAttributesValue = SelectimroleProps.Attribute.GetOtherAttributes();      //其他防御                      
                            TeShushuxing.GetComponent<UILabel>().text = OtherAttributesValue;
                        }
                    }
                    else if (SelectProp.EquippedPart == EquipmentType.Boots)
                    {
                        // Boots show defence in row 1 and energy regeneration in row 2, so rows 3
                        // and 4 are hidden.
                        Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
                        if (LGame.CurrentLanguage == "EN")
                        { changeattribute = "Botas"; }
                        else { changeattribute = "作战靴"; }
                        att = SelectimroleProps.Attribute.ConvertToEntity(0f);
                        var EquipmentDefendValue = att.GetDefendValue();                                           //防御力    
                        var EquipmentEnergyRevertSpeedValue = att.EnergyRevertSpeed;                               //能量回复速度

                        var DefendValueWithPlus = string.Empty;                                                                                                          //基础和强化显示在一起
                        var EnergyRevertSpeedValueWithPlus = string.Empty;
                        //防御显示
                        var DefendValue = SelectimroleProps.GetBaseDefendValue();                                                                                        //基础防御
                        var defendText = SelectimroleProps.GetDefendValue().ToString();
                        DefendValueWithPlus = defendText;
                        var pdefValue = SelectimroleProps.GetStrengthenDefendValue();                                                                                  //强攻防御
                        if (!string.IsNullOrEmpty(pdefValue) && pdefValue != "0")
                        {
                            DefendValueWithPlus = defendText + "  (" + DefendValue + "[54FF38FF]+" + pdefValue + "[-])";
                        }

                        var Energy = SelectimroleProps.GetBaseEnergyRevertSpeed();                               //固定回复能力
                        // Energy regeneration is shown with one decimal from a fresh conversion.
                        // The base and strengthen parts are appended only when the strengthen
                        // string is neither empty nor "0".
                        EnergyRevertSpeedValueWithPlus = SelectimroleProps.Attribute.ConvertToEntity(0).EnergyRevertSpeed.ToString("f1");
                        var EnergyValue = SelectimroleProps.GetStrengthenEnergyRevertSpeed();
                        if (!string.IsNullOrEmpty(EnergyValue) && EnergyValue != "0")
                        {
                            EnergyRevertSpeedValueWithPlus = EnergyRevertSpeedValueWithPlus + "  (" + Energy + "[54FF38FF]+" + EnergyValue + "[-])";
                        }

                        imagename = "Icon_XZ";
                        // When boots are worn, defence and energy regeneration are compared with
                        // the same rule as the other slots. Otherwise both rows are forced to
                        // "GreenUp" in the else path.
                        if (equipped != null)//鞋子对比
                        {
                            Tongyongshuxing1.GetComponent<UISprite>().alpha = 1;
                            if (equipped.Attribute.ConvertToEntity(0f).GetDefendValue() > EquipmentDefendValue)
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = "RedDown";
                            }
                            else if (equipped.Attribute.ConvertToEntity(0f).GetDefendValue() < EquipmentDefendValue)
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                            }
                            else
                            {
                                Tongyongshuxing1.GetComponent<UISprite>().spriteName = string.Empty;
                            }

                            Tongyongshuxing2.GetComponent<UISprite>().alpha = 1;
                            if (equipped.Attribute.ConvertToEntity(0f).EnergyRevertSpeed > EquipmentEnergyRevertSpeedValue)
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = "RedDown";
                            }
                            else if (equipped.Attribute.ConvertToEntity(0f).EnergyRevertSpeed < EquipmentEnergyRevertSpeedValue)
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                            }
                            else
                            {
                                Tongyongshuxing2.GetComponent<UISprite>().spriteName = string.Empty;
                            }

                            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendValueWithPlus;
                            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_EnergyRegeneration") + ":" + EnergyRevertSpeedValueWithPlus;

                            var OtherAttributesValue = SelectimroleProps.Attribute.GetOtherAttributes();      //其他防御                    
                            TeShushuxing.GetComponent<UILabel>().text = OtherAttributesValue;
                        }
                        else
                        {
                            Tongyongshuxing1.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing2.GetComponent<UISprite>().alpha = 1;
                            Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                            Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";

                            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendValueWithPlus;
                            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_EnergyRegeneration") + ":" + EnergyRevertSpeedValueWithPlus;

                            var OtherAttributesValue = SelectimroleProps.Attribute.GetOtherAttributes();      //其他防御                    
                            TeShushuxing.GetComponent<UILabel>().text = OtherAttributesValue;
                        }
                    }
                    else if (SelectProp.EquippedPart == EquipmentType.EmphasisType1)                           //强化模块\首饰
                    {
                        // Components hide all four stat rows and show only the other-attributes
                        // text. The converted entity assigned below is not read afterwards in this
                        // branch.
                        Tongyongshuxing1.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing2.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
                        if (LGame.CurrentLanguage == "EN")
                        { changeattribute = "Componente Extensor"; }
                        else { changeattribute = "扩展组件"; }

                        imagename = "Icon_ZJ";

                        att = SelectimroleProps.Attribute.ConvertToEntity(0f);
                        var OtherAttributesValue = SelectimroleProps.Attribute.GetOtherAttributes();
                        TeShushuxing.GetComponent<UILabel>().text = OtherAttributesValue;
                    }
                    else if (SelectProp.EquippedPart == EquipmentType.Fashion)                           //休闲服
                    {
                        // Fashion items hide every stat row and clear the special-attribute text.
                        // Here att stays null, and no stat getter is called.
                        Tongyongshuxing1.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing2.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
                        if (LGame.CurrentLanguage == "EN") { changeattribute = "Moda"; }
                        else { changeattribute = "休闲装"; }



                        imagename = "Icon_YF";
                        TeShushuxing.GetComponent<UILabel>().text = string.Empty;

                    }
                    else        //消耗品
                    {
                        // Any EquippedPart not matched above lands here and is shown with the
                        // consumable wording and icon. No stats are shown for it.
                        Tongyongshuxing1.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing2.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
                        Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
                        if (LGame.CurrentLanguage == "EN")
                        { changeattribute = "Remédio"; }
                        else { changeattribute = "消耗品"; }



                        imagename = "Icon_YP";
                        TeShushuxing.GetComponent<UILabel>().text = string.Empty;

                    }

                    //是否显示强化等级
                    var StrengthenLevelString = SelectimroleProps.Level.ToString();

                    // The name colour comes from the instance's quality through GetPropColor. The
                    // same colour is reused for the strengthen-level line below.
                    EqumentFilterName.GetComponent<UILabel>().text = SelectProp.Name;
                    EqumentFilterName.GetComponent<UILabel>().color = GetPropColor(SelectimroleProps);
                    // The strengthen level is shown only for the three slots with stats. For every
                    // other category the level line is emptied, so nothing is left over from the
                    // previous selection.
                    if (SelectProp.EquippedPart == EquipmentType.Weapon || SelectProp.EquippedPart == EquipmentType.Body ||
                        SelectProp.EquippedPart == EquipmentType.Boots)
                    {
                        // This check is on the code "CH". Every other language code gets the
                        // second wording with the level appended.
                        if (LGame.CurrentLanguage == "CH")
                        {
                            EqumentFilterName.transform.GetChild(0).GetComponent<UILabel>().text = "强化等级:" + StrengthenLevelString;
                        }
                        else
                        {
                            EqumentFilterName.transform.GetChild(0).GetComponent<UILabel>().text = "Nível + " + StrengthenLevelString;
                        }

                        EqumentFilterName.transform.GetChild(0).GetComponent<UILabel>().color = EqumentFilterName.GetComponent<UILabel>().color;
                    }
                    else
                    {
                        EqumentFilterName.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    }


                    // The description is set and then reread from the label so that each '@' can
                    // become a line break. For example, "Line one@Line two" is shown on two lines.
                    EqumentFilterDetailed.GetComponent<UILabel>().text = SelectProp.Description;
                    EqumentFilterDetailed.GetComponent<UILabel>().text = EqumentFilterDetailed.GetComponent<UILabel>().text.Replace('@', '\n');
                    // Every branch above assigns a non-empty category word, so the bracketed form
                    // is what appears. The else path only guards the empty case.
                    if (!string.IsNullOrEmpty(changeattribute))
                    {
                        EqumentFilterNumber.GetComponent<UILabel>().text = "(" + changeattribute + ")";
                    }
                    else
                    {
                        EqumentFilterNumber.GetComponent<UILabel>().text = string.Empty;
                    }

                    // The icon is shown with the sprite name picked by the branch. The clearing
                    // paths hide it again by alpha or by sprite name.
                    ItemObj.SetActive(true);
                    ItemObj.GetComponent<UISprite>().spriteName = imagename;
                    ItemObj.GetComponent<UISprite>().alpha = 1;

                    // The description is placed 25 units below stat row 1 by default, then moved
                    // down by half of its estimated text height.
                    float y = Tongyongshuxing1.transform.localPosition.y - 25;
                    UILabel dataLabel = EqumentFilterDetailed.GetComponent<UILabel>();
                    float fontSize = dataLabel.fontSize;
                    // The line count is the label height divided by the font size, truncated. For
                    // example, a height of 95 at size 20 gives 4 lines, not 5.
                    int size = (int)(dataLabel.localSize.y / fontSize);

                    // When row 1 has no text, is hidden or is disabled, there is nothing to sit
                    // under. The description is then anchored below the name label instead.
                    if (string.IsNullOrEmpty(Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text)||
                        Tongyongshuxing1.GetComponent<UISprite>().alpha == 0||
                        Tongyongshuxing1.GetComponent<UISprite>().enabled == false)
                    {
                        // The font size here is an int, so halving it truncates. For example, with
                        // the name at y 200 and size 21, y becomes 200 - 10 - 15 = 175.
                        y = EqumentFilterName.transform.localPosition.y - EqumentFilterDetailed.GetComponent<UILabel>().fontSize / 2 - 15;
                    }

                    // Continuing with size 20 and 5 lines, y drops by 20 × 5 / 2 = 50. For
                    // example, a row 1 at y 0 gives -25 - 50 = -75 for the description.
                    y = y - fontSize * size / 2f;
                    
                    // The x position is fixed. Only y follows the text, so a wider description
                    // keeps the same left placement.
                    EqumentFilterDetailed.transform.localPosition = new Vector3(111, y, 0);

                    y = EqumentFilterDetailed.transform.localPosition.y;
                    // The special-attribute label goes below the description by the other half of
                    // the text height plus 30. For example, -75 - 50 - 30 = -155.
                    y = y - fontSize * size / 2f - 30;
                    TeShushuxing.transform.localPosition = new Vector3(111, y, 0);

                    var statRowsParent = Tongyongshuxing1.transform.parent;
                    // Each pass sizes one row's label and places the next sibling after it,
                    // covering siblings 2 to 5 of the stat rows' parent. The parent therefore
                    // needs at least six children.
                    for (int a = 0; a < 3; a++)
                    {
                        var labelWidth = statRowsParent.GetChild(2 + a).GetChild(0).GetComponent<UILabel>().width;
                        statRowsParent.GetChild(2 + a).GetChild(0).localPosition = new Vector3(labelWidth / 2 + 10, 1, 0);
                        var rowX = statRowsParent.GetChild(2 + a).localPosition.x;
                        // For example, a label 80 wide in a row at x 20 gets its label centred at
                        // x 50. The next sibling is then set to x 20 + 80 + 30 = 130 at a fixed y
                        // of 46.
                        statRowsParent.GetChild(3 + a).localPosition = new Vector3(rowX + labelWidth + 30f, 46, 0);
                    }
                }
                else if (fatherObj.transform.GetChild(i).name == "return")
                {
                    // The "return" row wipes every text and stat row and re-enables the Attribute
                    // labels. The icon is hidden by alpha, so its sprite name stays set.
                    EqumentFilterName.GetComponent<UILabel>().text = string.Empty;
                    EqumentFilterDetailed.GetComponent<UILabel>().text = string.Empty;
                    EqumentFilterNumber.GetComponent<UILabel>().text = string.Empty;
                    Tongyongshuxing1.GetComponent<UISprite>().alpha = 0;
                    Tongyongshuxing2.GetComponent<UISprite>().alpha = 0;
                    Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
                    Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
                    Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                    TeShushuxing.GetComponent<UILabel>().text = string.Empty;

                    // This undoes the hiding done at the start of the frame, so the Attribute
                    // panel shows whenever "return" is processed.
                    AttributeName.GetComponent<UILabel>().enabled = true;
                    AttributeNumber.GetComponent<UILabel>().enabled = true;
                    AttributeDetailed.GetComponent<UILabel>().enabled = true;
                    ItemObj.GetComponent<UISprite>().alpha = 0;
                }
            }
        }
        else
        {

            // This branch runs when the grid cannot be found or is inactive. It clears the same
            // labels as the "return" case.
            EqumentFilterName.GetComponent<UILabel>().text = string.Empty;
            EqumentFilterDetailed.GetComponent<UILabel>().text = string.Empty;
            EqumentFilterNumber.GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing1.GetComponent<UISprite>().alpha = 0;
            Tongyongshuxing2.GetComponent<UISprite>().alpha = 0;
            Tongyongshuxing3.GetComponent<UISprite>().alpha = 0;
            Tongyongshuxing4.GetComponent<UISprite>().alpha = 0;
            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            TeShushuxing.GetComponent<UILabel>().text = string.Empty;

            AttributeName.GetComponent<UILabel>().enabled = true;
            AttributeNumber.GetComponent<UILabel>().enabled = true;
            AttributeDetailed.GetComponent<UILabel>().enabled = true;
            // The icon is blanked through its sprite name here, whereas the "return" path uses
            // alpha. ItemObj is not deactivated in either path.
            ItemObj.GetComponent<UISprite>().spriteName = string.Empty;
        }
    }
    //武器品质颜色显示
    public Color GetPropColor(object prop)
    {
        // White is the default, returned for any type other than the two handled below, for a
        // missing definition and for items that are not equipment.
        Color color = new Color(1, 1, 1);
        // The type test matches the exact runtime type only, so a subclass of either handled type
        // falls through and keeps the default white.
        if (prop.GetType() == typeof(IMRoleProps))
        {
            IMRoleProps equmentDataModel = (IMRoleProps)prop;
            var data = LBase.Get<EProps>(equmentDataModel.PropID);
            // If the definition cannot be found, the method stops with white instead of reading
            // the quality.
            if (data == null)
            {
                return color;
            }
            // Only equipment definitions are coloured by quality. Legend gets the first colour,
            // Ordinary gets white, and every other quality gets the last colour.
            if (data.Type == PropsType.Equipment)
            {
                if (equmentDataModel.quality == QualityType.Legend)
                {
                    color = new Color(1f, 0.588f, 0.023f, 1f);                                                      //橘色
                }
                else if (equmentDataModel.quality == QualityType.Ordinary)
                {
                    color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    color = new Color(0.537f, 0.812f, 1f, 1);                                                       //蓝色
                }
            }
        }
        else if (prop.GetType() == typeof(IMRoleEquipment))
        {
            // This branch mirrors the one above but reads PropsID and Quality from the equipment
            // type. Both paths map the same quality to the same colour.
            IMRoleEquipment equmentDataModel = (IMRoleEquipment)prop;
            var data = LBase.Get<EProps>(equmentDataModel.PropsID);
            if (data == null)
            {
                return color;
            }
            if (data.Type == PropsType.Equipment)
            {
                if (equmentDataModel.Quality == QualityType.Legend)
                {
                    color = new Color(1f, 0.588f, 0.023f, 1f);                                                      //橘色
                }
                else if (equmentDataModel.Quality == QualityType.Ordinary)
                {
                    color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    color = new Color(0.537f, 0.812f, 1f, 1);                                                       //蓝色
                }
            }
        }

        // The result is reached either by an early return for a missing definition or here, and
        // all colours have alpha 1.
        return color;
    }
}
