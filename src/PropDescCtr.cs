/*
 * Fills an NGUI item-detail panel for one item the current player owns, either an equipped piece
 * or an inventory entry, and can preview the next enhancement level. InitPropData or
 * InitPropEnhanceData looks the item up and stores it in fields together with its catalog entry,
 * stats and level. Each then calls SetInfo, which writes the labels and sprites from those fields
 * and lays them out vertically. The enhance path first adds next-level stat increments to the
 * stored stats and builds an extra attribute line. CompareEuiptmentAttribute sets an up or down
 * arrow for each stat against what is equipped, and GetPropColor picks the name colour from
 * quality.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// Panel controller wired in the inspector. One of the two Init methods must run before the panel
/// shows anything, and each call resets the selection fields, so the panel reflects the last call.
/// </summary>
public class PropDescCtr : MonoBehaviour
{
    public UILabel m_PropName;
    public UILabel m_Level;
    public UISprite m_Icon;
    /// <summary>
    /// Shows the item's category name, chosen in SetInfo from the equipped part or the use type and
    /// the current language.
    /// </summary>
    public UILabel m_TypeFlag;
    /// <summary>
    /// Stat rows. Each has a UILabel as its first child holding the text, and its own sprite shows
    /// the comparison arrow; a row is hidden by setting its alpha to 0.
    /// </summary>
    public UISprite m_Attribute1;
    public UISprite m_Attribute2;
    public UISprite m_Attribute3;
    /// <summary>
    /// Every path through SetInfo sets this row's alpha to 0, so it never shows.
    /// </summary>
    public UISprite m_Attribute4;
    /// <summary>
    /// Description text. '@' in the catalog description becomes a line break, and the label's
    /// height drives the vertical layout below it.
    /// </summary>
    public UILabel m_Content;
    public UILabel m_OtherAttr;
    /// <summary>
    /// Container whose first child is the UILabel for the enhancement attribute preview. Only
    /// InitPropEnhanceData turns it on, at target levels 1, 4 and 7, and only when that text is
    /// non-empty.
    /// </summary>
    public GameObject m_EnhanceInfo;

    private string TargetID = null;
    /// <summary>
    /// After a lookup at most one of SelectProp and SelectEquipment is set. SetInfo treats both
    /// null as nothing selected and blanks the panel.
    /// </summary>
    private IMRoleProps SelectProp = null;
    private IMRoleEquipment SelectEquipment = null;
    /// <summary>
    /// Supplies attribute display names for the enhancement preview. Both Init methods reset it to
    /// null, and it stays null for inventory entries without an Attribute.
    /// </summary>
    private IMRoleAttribute propAttr = new IMRoleAttribute();
    private EProps propInfo = null;
    /// <summary>
    /// Stats shown in the rows. In the enhance path they are raised by the next-level increments,
    /// so subtracting the item's base values yields the bonus shown in green.
    /// </summary>
    private EFightRoleAttribute fightAttribute = null;
    /// <summary>
    /// Current enhancement level of the selected item. The preview targets EnhanceLv + 1 and
    /// applies its stat increments only up to level 7.
    /// </summary>
    private int EnhanceLv = 0;

    void Start()
    {
        // Forces font size 20 on the main labels. SetInfo sets the same size on the row labels it
        // fills, so text size does not depend on the prefab.
        m_PropName.fontSize = 20;
        m_Level.fontSize = 20;
        m_Content.fontSize = 20;
        m_OtherAttr.fontSize = 20;
    }

    /// <summary>
    /// Shows an item without a preview. An empty propID or "return" leaves nothing selected, and
    /// SetInfo then blanks the panel. With isEquip, propID must parse as an integer and is matched
    /// against PropsID in the equipped list; otherwise it is compared as a string against ID in the
    /// inventory list.
    /// </summary>
    public void InitPropData(string propID, bool isEquip)
    {
        SelectEquipment = null;
        SelectProp = null;
        fightAttribute = null;
        propAttr = null;

        if (!string.IsNullOrEmpty(propID) && propID != "return")
        {
            var player = LPlayerStatus.GetCurrentPlayer();
            if (player != null && player.GetComponent<CharInstanceModel>() != null)
            {
                var instance = player.GetComponent<CharInstanceModel>();
                if (isEquip)
                {
                    SelectEquipment = instance.RoleStatus.EquipmentList.FirstOrDefault(e => e.PropsID == int.Parse(propID));
                    propInfo = LBase.Get<EProps>(SelectEquipment.PropsID);
                    EnhanceLv = SelectEquipment.Level;
                    fightAttribute = SelectEquipment.Attribute.ConvertToEntity(0);
                    fightAttribute.OwnerID = propInfo.ID;
                    propAttr = SelectEquipment.Attribute;
                }
                else
                {
                    SelectProp = instance.RoleStatus.PropsList.FirstOrDefault(e => e.ID == propID);
                    propInfo = LBase.Get<EProps>(SelectProp.PropID);
                    EnhanceLv = SelectProp.Level;
                    // An inventory entry without an Attribute leaves fightAttribute and propAttr
                    // null. SetInfo reads fightAttribute only in its equipment branches.
                    if (SelectProp.Attribute != null)
                    {
                        fightAttribute = SelectProp.Attribute.ConvertToEntity(0);
                        fightAttribute.OwnerID = propInfo.ID;
                        propAttr = SelectProp.Attribute;
                    }
                }
            }
        }
        // Hiding the preview clears anything left visible by an earlier enhance call.
        // SetInfo(false) then shows the level without the '> next' suffix and takes bonuses from
        // the item's own strengthen strings.
        m_EnhanceInfo.SetActive(false);
        SetInfo(false);
    }

    /// <summary>
    /// Shows the item identified by propID as it would be after one more enhancement using the
    /// inventory material mid. It loads the item the same way as InitPropData and adds next-level
    /// stat increments to fightAttribute. At target levels 1, 4 and 7 it also builds the list of
    /// attributes the materials would add, and finally calls SetInfo(true).
    /// </summary>
    public void InitPropEnhanceData(string propID, bool isEquip, string mid)
    {
        SelectEquipment = null;
        SelectProp = null;
        fightAttribute = null;
        propAttr = null;
        // Unlike InitPropData, propInfo is cleared here. With an empty propID the panel is then
        // blanked without a preview.
        // EnhanceLv is not cleared and still holds the previous item's level.
        propInfo = null;
        var materialPropID = 0;

        if (!string.IsNullOrEmpty(propID) && propID != "return")
        {
            var player = LPlayerStatus.GetCurrentPlayer();
            if (player != null && player.GetComponent<CharInstanceModel>() != null)
            {
                var instance = player.GetComponent<CharInstanceModel>();
                if (isEquip)
                {
                    SelectEquipment = instance.RoleStatus.EquipmentList.FirstOrDefault(e => e.PropsID == int.Parse(propID));
                    propInfo = LBase.Get<EProps>(SelectEquipment.PropsID);
                    EnhanceLv = SelectEquipment.Level;
                    fightAttribute = SelectEquipment.Attribute.ConvertToEntity(0);
                    fightAttribute.OwnerID = propInfo.ID;
                    propAttr = SelectEquipment.Attribute;
                }
                else
                {
                    SelectProp = instance.RoleStatus.PropsList.FirstOrDefault(e => e.ID == propID);
                    propInfo = LBase.Get<EProps>(SelectProp.PropID);
                    EnhanceLv = SelectProp.Level;
                    if (SelectProp.Attribute != null)
                    {
                        fightAttribute = SelectProp.Attribute.ConvertToEntity(0);
                        fightAttribute.OwnerID = propInfo.ID;
                        propAttr = SelectProp.Attribute;
                    }
                }
                // materialPropID is read from PropsList even when the target is equipment, because the
                // material always comes from the inventory.
                materialPropID = instance.RoleStatus.PropsList.FirstOrDefault(e => e.ID == mid).PropID;
            }
        }
        // Reached when propID is empty or "return", or when there is no player with a
        // CharInstanceModel. Both Select fields are null in those cases, so SetInfo(true) blanks
        // the panel.
        if (propInfo == null)
        {
            m_EnhanceInfo.SetActive(false);
            SetInfo(true);
            return;
        }
        // Target level. An item at level 3 previews level 4 and gets both the stat increments and
        // the material list. An item at level 7 gives 8, so neither applies, and SetInfo omits the
        // '> next' suffix.
        var level = EnhanceLv + 1;
        if (level <= 7)
        {
            // Per-level increments are fractions of the ModelType.Props stat row whose OwnerID is
            // this catalog item. A weapon gains round(row.Attack / 7) attack, e.g. 70 / 7 = 10,
            // plus 0.01 crit odds. Body gear gains (int)(0.3 × row LifeLimit) max HP, e.g. 100
            // gives 30, and (int)(0.3 × row Defend) + 2 defence, e.g. 15 gives 4 + 2 = 6. Boots
            // gain a flat 4 defence. Other parts gain nothing.
            var enhanceData = LBase.ListAll<EPropsFightAttribute>().FirstOrDefault(c => c.OwnerID == propInfo.ID && c.Type == ModelType.Props);
            if (propInfo.EquippedPart == EquipmentType.Weapon)
            {
                fightAttribute.Attack += Mathf.RoundToInt((enhanceData.Attack * 1.0f / 7.0f));
                fightAttribute.CriticalStrikeOdds += 0.01f;
            }
            else if (propInfo.EquippedPart == EquipmentType.Body)
            {
                fightAttribute.LifeLimit += (int)(enhanceData.LifeLimit * 0.3f);
                fightAttribute.Defend += (int)(enhanceData.Defend * 0.3f) + 2;
            }
            else if (propInfo.EquippedPart == EquipmentType.Boots)
            {
                fightAttribute.Defend += 4;
            }
        }
        // Hiding the preview first means target levels other than 1, 4 and 7 show none. The case
        // below turns it back on only when it produced text.
        m_EnhanceInfo.SetActive(false);
        switch (level)
        {
            // At target levels 1, 4 and 7 the preview lists attributes from the material log. A
            // logged material counts only when neither its logged AttributeName nor the
            // AttributeName that GetRandomAttribute returns for this slot is already in
            // IntensifyLevelMaterialLog.
            case 1:
            case 4:
            case 7:
                List<int> enhances = new List<int>();
                if (isEquip)
                {
                    for (int i = 0; i < SelectEquipment.IntensifyMaterialLog.Count; i++)
                    {
                        if (!SelectEquipment.IntensifyLevelMaterialLog.Contains(SelectEquipment.IntensifyMaterialLog[i].AttributeName))
                        {
                            var attrInfo = LBase.Get<EProps>(SelectEquipment.IntensifyMaterialLog[i].MaterialID).GetRandomAttribute(propInfo.EquippedPart);
                            if (!SelectEquipment.IntensifyLevelMaterialLog.Contains(string.Empty + attrInfo.AttributeName))
                            {
                                enhances.Add(SelectEquipment.IntensifyMaterialLog[i].MaterialID);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < SelectProp.IntensifyMaterialLog.Count; i++)
                    {
                        if (!SelectProp.IntensifyLevelMaterialLog.Contains(SelectProp.IntensifyMaterialLog[i].AttributeName))
                        {
                            var attrInfo = LBase.Get<EProps>(SelectProp.IntensifyMaterialLog[i].MaterialID).GetRandomAttribute(propInfo.EquippedPart);
                            if (!SelectProp.IntensifyLevelMaterialLog.Contains(string.Empty + attrInfo.AttributeName))
                            {
                                enhances.Add(SelectProp.IntensifyMaterialLog[i].MaterialID);
                            }
                        }
                    }
                }
                // The material about to be used is added when it is not already listed and its
                // attribute is not in the level log. SelectProp is tested first, and at most one
                // of the two Select fields is set.
                if (!enhances.Any(m => m == materialPropID))
                {
                    var attrInfo = LBase.Get<EProps>(materialPropID).GetRandomAttribute(propInfo.EquippedPart);
                    if (SelectProp != null && !SelectProp.IntensifyLevelMaterialLog.Contains(string.Empty + attrInfo.AttributeName))
                    {
                        enhances.Add(materialPropID);
                    }
                    else if (SelectEquipment != null && !SelectEquipment.IntensifyLevelMaterialLog.Contains(string.Empty + attrInfo.AttributeName))
                    {
                        enhances.Add(materialPropID);
                    }
                }
                string values = string.Empty;
                // Removes duplicates, so a material that appears several times in the log yields
                // one entry.
                enhances = enhances.Distinct().ToList();
                for (int i = 0; i < enhances.Count; i++)
                {
                    var attrInfo = LBase.Get<EProps>(enhances[i]).GetRandomAttribute(propInfo.EquippedPart);
                    // The value depends on item quality. Legend, Ordinary and Rare each pick their
                    // own column, and any other quality leaves 0.
                    double value = 0;
                    if (isEquip)
                    {
                        if (SelectEquipment.Quality == QualityType.Legend)
                        {
                            value = attrInfo.LegendValue;
                        }
                        else if (SelectEquipment.Quality == QualityType.Ordinary)
                        {
                            value = attrInfo.OrdinaryValue;
                        }
                        else if (SelectEquipment.Quality == QualityType.Rare)
                        {
                            value = attrInfo.RareValue;
                        }
                    }
                    else
                    {
                        if (SelectProp.quality == QualityType.Legend)
                        {
                            value = attrInfo.LegendValue;
                        }
                        else if (SelectProp.quality == QualityType.Ordinary)
                        {
                            value = attrInfo.OrdinaryValue;
                        }
                        else if (SelectProp.quality == QualityType.Rare)
                        {
                            value = attrInfo.RareValue;
                        }
                    }
                    // Each entry reads '<attribute name> + <value>', with the name taken from
                    // propAttr.GetAttributeDefind. Entries are joined with four spaces into one
                    // line.
                    if (i == 0)
                    {
                        values = propAttr.GetAttributeDefind(string.Empty + attrInfo.AttributeName) + " + " + attrInfo.GetAttributeValue(value);
                    }
                    else
                    {
                        values = values + "    " + propAttr.GetAttributeDefind(string.Empty + attrInfo.AttributeName) + " + " + attrInfo.GetAttributeValue(value);
                    }
                }
                // The label is sized and filled before the emptiness check, so an empty result
                // still replaces the previous text.
                m_EnhanceInfo.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                m_EnhanceInfo.transform.GetChild(0).GetComponent<UILabel>().text = values;
                m_EnhanceInfo.transform.GetChild(0).GetComponent<UILabel>().color = Color.grey;
                if (!string.IsNullOrEmpty(values))
                {
                    m_EnhanceInfo.SetActive(true);
                    // Moves the label down by half its own height plus 10; for example, a label 40
                    // units tall goes to y = -30.
                    m_EnhanceInfo.transform.GetChild(0).localPosition = new Vector3(0, -10 - m_EnhanceInfo.transform.GetChild(0).GetComponent<UILabel>().localSize.y / 2.0f, 0);
                }
                break;
        }
        // Runs after m_EnhanceInfo's visibility is settled, because SetInfo positions the preview
        // only when it is active in the hierarchy.
        SetInfo(true);
    }

    /// <summary>
    /// Writes the panel from the fields the Init methods set. isEnhance selects preview mode, which
    /// has two effects. The level label gains ' &gt; next' when the next level is 7 or below. The
    /// attack, crit, defence and max-HP bonuses become fightAttribute minus the item's base values
    /// instead of the item's strengthen strings.
    /// </summary>
    private void SetInfo(bool isEnhance)
    {
        // With nothing selected, the name, level, icon, rows and texts are cleared and the layout
        // is skipped. m_TypeFlag and m_EnhanceInfo are left as they are.
        if (SelectProp == null && SelectEquipment == null)
        {
            m_PropName.text = string.Empty;
            m_Level.text = string.Empty;
            m_Icon.alpha = 0;
            m_Attribute1.alpha = 0;
            m_Attribute2.alpha = 0;
            m_Attribute3.alpha = 0;
            m_Attribute4.alpha = 0;
            m_Content.text = string.Empty;
            m_OtherAttr.text = string.Empty;
            return;
        }

        m_PropName.text = propInfo.Name;
        if (SelectEquipment != null)
        {
            m_PropName.color = GetPropColor(SelectEquipment);
        }
        else if (SelectProp != null)
        {
            m_PropName.color = GetPropColor(SelectProp);
        }

        // Only weapons, body gear and boots show an enhancement level. With language "CH" the text
        // reads e.g. '强化等级:3 > 4'; any other language gets the other form, e.g. 'Nível + 3 > + 4'.
        // The level label takes the name's quality colour.
        if (propInfo.EquippedPart == EquipmentType.Weapon || propInfo.EquippedPart == EquipmentType.Body || propInfo.EquippedPart == EquipmentType.Boots)
        {
            if (LGame.CurrentLanguage == "CH")
            {
                m_Level.text = "强化等级:" + EnhanceLv;
                if (isEnhance && (EnhanceLv + 1) <= 7)
                {
                    m_Level.text += " > " + (EnhanceLv + 1);
                }
            }
            else
            {
                m_Level.text = "Nível + " + EnhanceLv;
                if (isEnhance && (EnhanceLv + 1) <= 7)
                {
                    m_Level.text += " > + " + (EnhanceLv + 1);
                }
            }
            m_Level.color = m_PropName.color;
        }
        else
        {
            m_Level.text = string.Empty;
        }

        string type = string.Empty;
        string typeICON = string.Empty;
        // Type label and icon come from the equipped part for equipment and from UseType
        // otherwise. Here the test is for "EN": that value gets the non-Chinese labels, and every
        // other value, "CH" included, gets the Chinese ones. Fashion reuses the body icon, and
        // Others gets an icon but no label. Any other combination leaves both empty, while the
        // icon is still made visible.
        if (propInfo.Type == PropsType.Equipment)
        {
            if (propInfo.EquippedPart == EquipmentType.Weapon)
            {
                if (LGame.CurrentLanguage == "EN")
                {
                    type = "Arma";
                }
                else
                {
                    type = "武器";
                }
                typeICON = "Icon_WQ";
            }
            else if (propInfo.EquippedPart == EquipmentType.Body)
            {
                if (LGame.CurrentLanguage == "EN")
                {
                    type = "Corpo";
                }
                else
                {
                    type = "作战服";
                }
                typeICON = "Icon_YF";
            }
            else if (propInfo.EquippedPart == EquipmentType.Boots)
            {
                if (LGame.CurrentLanguage == "EN")
                {
                    type = "Botas";
                }
                else
                {
                    type = "作战靴";
                }
                typeICON = "Icon_XZ";
            }
            else if (propInfo.EquippedPart == EquipmentType.EmphasisType1)
            {
                if (LGame.CurrentLanguage == "EN")
                {
                    type = "Componente Extensor";
                }
                else
                {
                    type = "扩展组件";
                }
                typeICON = "Icon_ZJ";
            }
            else if (propInfo.EquippedPart == EquipmentType.Fashion)
            {
                if (LGame.CurrentLanguage == "EN")
                {
                    type = "Moda";
                }
                else
                {
                    type = "休闲装";
                }
                typeICON = "Icon_YF";
            }
        }

        // 显示道具图标和显示信息，显示道具效果
        else if (propInfo.UseType == PropUseType.Materials)
        {
            if (LGame.CurrentLanguage == "EN")
            {
                type = "Material";
            }
            else
            {
                type = "材料";
            }
            typeICON = "Icon_CL";
        }
        else if (propInfo.UseType == PropUseType.Medicine)
        {
            if (LGame.CurrentLanguage == "EN")
            {
                type = "Remédio";
            }
            else
            {
                type = "消耗品";
            }
            typeICON = "Icon_YP";
        }
        else if (propInfo.UseType == PropUseType.Others)
        {
            typeICON = "Icon_RW";
        }
        m_Icon.spriteName = typeICON;
        m_Icon.alpha = 1;
        m_TypeFlag.text = type;

        m_Content.text = propInfo.Description;
        m_Content.text = m_Content.text.Replace("@", "\n");

        // Stat rows are filled only for equipment that is a weapon, body gear or boots. Each of
        // those parts shows its own number of rows; other parts and non-equipment items hide all
        // rows.
        if (propInfo.Type == PropsType.Equipment)
        {
            if (propInfo.EquippedPart == EquipmentType.Weapon)
            {
                m_Attribute3.alpha = 0;
                m_Attribute4.alpha = 0;

                m_Attribute1.alpha = 1;
                // The crit row is visible only when the odds are above 0.
                m_Attribute2.alpha = fightAttribute.CriticalStrikeOdds > 0 ? 1 : 0;
                int attack = fightAttribute.GetAttackValue();
                // Row text is '<total> (<base>+<bonus>)' with the bonus wrapped in NGUI colour
                // tags, and the bracket is dropped when the bonus string is empty. For example,
                // total 70, base '60' and bonus '10' give '70 (60[54FF38FF]+10[-])'.
                string textAttack = string.Empty + attack;
                string values = string.Empty;
                // In preview mode the bonus is the previewed Attack minus the base value, so it
                // includes the increment added by InitPropEnhanceData. Outside preview it is the
                // item's own strengthen string.
                if (isEnhance)
                {
                    if (SelectProp != null)
                    {
                        values = string.Empty + (fightAttribute.Attack - SelectProp.BaseAttackValue());
                    }
                    else if (SelectEquipment != null)
                    {
                        values = string.Empty + (fightAttribute.Attack - SelectEquipment.BaseAttackValue());
                    }
                }
                else
                {
                    if (SelectProp != null)
                    {
                        values = SelectProp.GetStrengthenAttackValue();
                    }
                    else if (SelectEquipment != null)
                    {
                        values = SelectEquipment.GetStrengthenAttackValue();
                    }
                }
                string baseValue = string.Empty;
                if (SelectProp != null)
                {
                    baseValue = SelectProp.GetBaseAttackValue();
                }
                else if (SelectEquipment != null)
                {
                    baseValue = SelectEquipment.GetBaseAttackValue();
                }
                if (!string.IsNullOrEmpty(values))
                {
                    textAttack += " (" + baseValue + "[54FF38FF]+" + values + "[-])";
                }
                m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + ":" + textAttack;
                // Code 1 compares attack against the equipped weapon and sets this row's arrow
                // sprite.
                CompareEuiptmentAttribute(m_Attribute1.gameObject, propInfo.EquippedPart, 1, attack);

                // When the crit odds are 0 or less, the second row is hidden and its text is not
                // updated.
                if (fightAttribute.CriticalStrikeOdds > 0)
                {
                    // The crit total is shown with two decimals and the bonus with one, both as
                    // percentages. Odds of 0.05 show as '5.00%', and a 0.01 bonus shows as '1.0%'.
                    float critical = (float)fightAttribute.GetCriticalStrikeOddsValue();
                    string text_crital = (critical * 100).ToString("F2") + "%";
                    if (isEnhance)
                    {
                        if (SelectProp != null)
                        {
                            values = string.Empty + ((fightAttribute.CriticalStrikeOdds - SelectProp.BaseCriticalStrikeOdds()) * 100).ToString("F1") + "%";
                        }
                        else if (SelectEquipment != null)
                        {
                            values = string.Empty + ((fightAttribute.CriticalStrikeOdds - SelectEquipment.BaseCriticalStrikeOdds()) * 100).ToString("F1") + "%";
                        }
                    }
                    else
                    {
                        if (SelectProp != null)
                        {
                            values = SelectProp.GetStrengthenCriticalStrikeOdds();
                        }
                        else if (SelectEquipment != null)
                        {
                            values = SelectEquipment.GetStrengthenCriticalStrikeOdds();
                        }
                    }
                    if (SelectProp != null)
                    {
                        baseValue = SelectProp.GetBaseCriticalStrikeOdds();
                    }
                    else if (SelectEquipment != null)
                    {
                        baseValue = SelectEquipment.GetBaseCriticalStrikeOdds();
                    }
                    if (!string.IsNullOrEmpty(values))
                    {
                        text_crital += " (" + baseValue + "[54FF38FF]+" + values + "[-])";
                    }
                    m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                    m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_CCK") + ":" + text_crital;
                    // Code 7 compares crit odds against the equipped weapon.
                    CompareEuiptmentAttribute(m_Attribute2.gameObject, propInfo.EquippedPart, 7, critical);
                }
            }
            else if (propInfo.EquippedPart == EquipmentType.Body)
            {
                // Body gear uses three rows: defence, max HP and health regeneration.
                m_Attribute1.alpha = 1;
                m_Attribute2.alpha = 1;
                m_Attribute3.alpha = 1;
                m_Attribute4.alpha = 0;

                string textDef = string.Empty + fightAttribute.Defend;
                string textMaxHP = string.Empty + fightAttribute.LifeLimit;
                // Regeneration is shown with two decimals; for example, 1.5 shows as '1.50'.
                string textHPSec = string.Empty + fightAttribute.LifeRevertSpeed.ToString("F2");

                string values = string.Empty;
                if (isEnhance)
                {
                    if (SelectProp != null)
                    {
                        values = string.Empty + (fightAttribute.Defend - SelectProp.BaseDefendValue());
                    }
                    else if (SelectEquipment != null)
                    {
                        values = string.Empty + (fightAttribute.Defend - SelectEquipment.BaseDefendValue());
                    }
                }
                else
                {
                    if (SelectProp != null)
                    {
                        values = SelectProp.GetStrengthenDefendValue();
                    }
                    else if (SelectEquipment != null)
                    {
                        values = SelectEquipment.GetStrengthenDefendValue();
                    }
                }
                string baseValue = string.Empty;
                if (SelectProp != null)
                {
                    baseValue = SelectProp.GetBaseDefendValue();
                }
                else if (SelectEquipment != null)
                {
                    baseValue = SelectEquipment.GetBaseDefendValue();
                }
                if (!string.IsNullOrEmpty(values))
                {
                    textDef += " (" + baseValue + "[54FF38FF]+" + values + "[-])";
                }
                if (isEnhance)
                {
                    if (SelectProp != null)
                    {
                        values = string.Empty + (fightAttribute.LifeLimit - SelectProp.BaseLifeLimit());
                    }
                    else if (SelectEquipment != null)
                    {
                        values = string.Empty + (fightAttribute.LifeLimit - SelectEquipment.BaseLifeLimit());
                    }
                }
                else
                {
                    if (SelectProp != null)
                    {
                        values = SelectProp.GetStrengthenifeLimit();
                    }
                    else if (SelectEquipment != null)
                    {
                        values = SelectEquipment.GetStrengthenifeLimit();
                    }
                }
                if (SelectProp != null)
                {
                    baseValue = SelectProp.GetBaseLifeLimit();
                }
                else if (SelectEquipment != null)
                {
                    baseValue = SelectEquipment.GetBaseLifeLimit();
                }
                if (!string.IsNullOrEmpty(values))
                {
                    textMaxHP += " (" + baseValue + "[54FF38FF]+" + values + "[-])";
                }
                // The regeneration bonus comes from the strengthen string in both modes, because
                // the preview adds nothing to that stat.
                if (SelectProp != null)
                {
                    values = SelectProp.GetStrengthenLifeRevertSpeed();
                }
                else if (SelectEquipment != null)
                {
                    values = SelectEquipment.GetStrengthenLifeRevertSpeed();
                }
                if (SelectProp != null)
                {
                    baseValue = SelectProp.GetBaseLifeRevertSpeed();
                }
                else if (SelectEquipment != null)
                {
                    baseValue = SelectEquipment.GetBaseLifeRevertSpeed();
                }
                if (!string.IsNullOrEmpty(values))
                {
                    textHPSec += " (" + baseValue + "[54FF38FF]+" + values + "[-])";
                }
                m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + textDef;
                m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + ":" + textMaxHP;
                m_Attribute3.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                m_Attribute3.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_LifeRegeneration") + ":" + textHPSec;
                // The arrows compare defence (2), max HP (4) and regeneration (5) against the
                // equipped body item.
                CompareEuiptmentAttribute(m_Attribute1.gameObject, propInfo.EquippedPart, 2, fightAttribute.Defend);
                CompareEuiptmentAttribute(m_Attribute2.gameObject, propInfo.EquippedPart, 4, fightAttribute.LifeLimit);
                CompareEuiptmentAttribute(m_Attribute3.gameObject, propInfo.EquippedPart, 5, fightAttribute.LifeRevertSpeed);
            }
            else if (propInfo.EquippedPart == EquipmentType.Boots)
            {
                // Boots use two rows: defence and energy regeneration.
                m_Attribute1.alpha = 1;
                m_Attribute2.alpha = 1;
                m_Attribute3.alpha = 0;
                m_Attribute4.alpha = 0;

                string textDef = string.Empty + fightAttribute.Defend;
                // Energy regeneration is shown with one decimal; for example, 2.25 shows as '2.3'
                // or '2.2' depending on rounding of the stored float.
                string textE = string.Empty + fightAttribute.EnergyRevertSpeed.ToString("F1");

                string values = string.Empty;
                if (isEnhance)
                {
                    if (SelectProp != null)
                    {
                        values = string.Empty + (fightAttribute.Defend - SelectProp.BaseDefendValue());
                    }
                    else if (SelectEquipment != null)
                    {
                        values = string.Empty + (fightAttribute.Defend - SelectEquipment.BaseDefendValue());
                    }
                }
                else
                {
                    if (SelectProp != null)
                    {
                        values = SelectProp.GetStrengthenDefendValue();
                    }
                    else if (SelectEquipment != null)
                    {
                        values = SelectEquipment.GetStrengthenDefendValue();
                    }
                }
                string baseValue = string.Empty;
                if (SelectProp != null)
                {
                    baseValue = SelectProp.GetBaseDefendValue();
                }
                else if (SelectEquipment != null)
                {
                    baseValue = SelectEquipment.GetBaseDefendValue();
                }
                if (!string.IsNullOrEmpty(values))
                {
                    textDef += " (" + baseValue + "[54FF38FF]+" + values + "[-])";
                }
                // As with health regeneration, the energy bonus comes from the strengthen string
                // in both modes, because the preview does not change it.
                if (SelectProp != null)
                {
                    values = SelectProp.GetStrengthenEnergyRevertSpeed();
                }
                else if (SelectEquipment != null)
                {
                    values = SelectEquipment.GetStrengthenEnergyRevertSpeed();
                }
                if (SelectProp != null)
                {
                    baseValue = SelectProp.GetBaseEnergyRevertSpeed();
                }
                else if (SelectEquipment != null)
                {
                    baseValue = SelectEquipment.GetBaseEnergyRevertSpeed();
                }
                if (!string.IsNullOrEmpty(values))
                {
                    textE += " (" + baseValue + "[54FF38FF]+" + values + "[-])";
                }
                m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + textDef;
                m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().fontSize = 20;
                m_Attribute2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_EnergyRegeneration") + ":" + textE;
                CompareEuiptmentAttribute(m_Attribute1.gameObject, propInfo.EquippedPart, 2, fightAttribute.Defend);
                // The arrows compare defence (2) and energy regeneration (6) against the equipped
                // boots.
                CompareEuiptmentAttribute(m_Attribute2.gameObject, propInfo.EquippedPart, 6, fightAttribute.EnergyRevertSpeed);
            }
            else
            {
                m_Attribute1.alpha = 0;
                m_Attribute2.alpha = 0;
                m_Attribute3.alpha = 0;
                m_Attribute4.alpha = 0;
            }
        }
        else
        {
            m_Attribute1.alpha = 0;
            m_Attribute2.alpha = 0;
            m_Attribute3.alpha = 0;
            m_Attribute4.alpha = 0;
        }
        // Equipment always supplies extra attributes, while an inventory entry does so only when
        // it has an Attribute.
        string otherAttribute = string.Empty;
        if (SelectEquipment != null)
        {
            otherAttribute = SelectEquipment.Attribute.GetOtherAttributes();
        }
        else if (SelectProp != null && SelectProp.Attribute != null)
        {
            otherAttribute = SelectProp.Attribute.GetOtherAttributes();
        }
        m_OtherAttr.fontSize = 20;
        m_OtherAttr.text = otherAttribute;

        //以下用来计算各个可选字段的位置和间距
        float posY = m_Attribute1.transform.localPosition.y - 20;
        // The description goes 20 below m_Attribute1. When that row is hidden or its label is
        // empty, it goes instead 15 below the name, offset by half the description height.
        // lineCount is the height divided by the font size, truncated: a height of 60 at size 20
        // gives 3 lines, so the description's centre moves down a further 30.
        float height = m_Content.localSize.y;
        float fontSize = m_Content.fontSize;
        int lineCount = (int)(height / fontSize);
        if (string.IsNullOrEmpty(m_Attribute1.transform.GetChild(0).GetComponent<UILabel>().text) || m_Attribute1.GetComponent<UISprite>().alpha == 0)
        {
            posY = m_PropName.transform.localPosition.y - m_Content.localSize.y / 2 - 15;
        }
        posY -= fontSize * lineCount / 2;
        m_Content.transform.localPosition = new Vector3(111, posY, 0);

        // Other attributes go 20 below the description's lower edge as estimated from lineCount.
        // With 3 lines at size 20, that is 30 + 20 = 50 below the description's centre.
        posY = m_Content.transform.localPosition.y;
        posY = posY - fontSize * lineCount / 2 - 20;
        m_OtherAttr.transform.localPosition = new Vector3(111, posY, 0);

        // Lays out siblings 2 to 5 of m_Attribute1 in one row. For each of siblings 2, 3 and 4,
        // its first-child label goes to x = width / 2 + 10 (integer division), and the next
        // sibling goes to x + label width + 30 at y 51. For example, sibling 2 at x 0 with an
        // 80-wide label puts that label at 50 and sibling 3 at 110; the next pass starts from
        // sibling 3's new x.
        Transform TreeContainer = m_Attribute1.transform.parent;
        for (int i = 0; i < 3; i++)
        {
            int l_width = TreeContainer.GetChild(2 + i).GetChild(0).GetComponent<UILabel>().width;
            TreeContainer.GetChild(2 + i).GetChild(0).localPosition = new Vector3(l_width / 2 + 10, 1, 0);

            float posX = TreeContainer.GetChild(2 + i).localPosition.x;
            TreeContainer.GetChild(3 + i).localPosition = new Vector3(posX + l_width + 30, 51, 0);
        }
        // The preview line goes below the lowest visible text. That is the other attributes if
        // present, else the description, else the first stat row, leaving a gap of 5, or 15 in the
        // last case, between half-heights.
        if (m_EnhanceInfo.activeInHierarchy)
        {
            if (!string.IsNullOrEmpty(m_OtherAttr.text))
            {
                m_EnhanceInfo.transform.localPosition = new Vector3(111, m_OtherAttr.transform.localPosition.y - m_OtherAttr.localSize.y / 2 - m_EnhanceInfo.transform.GetChild(0).GetComponent<UILabel>().localSize.y / 2 - 5, 0);
            }
            else if (!string.IsNullOrEmpty(m_Content.text))
            {
                m_EnhanceInfo.transform.localPosition = new Vector3(111, m_Content.transform.localPosition.y - m_Content.localSize.y / 2 - m_EnhanceInfo.transform.GetChild(0).GetComponent<UILabel>().localSize.y / 2 - 5, 0);
            }
            else
            {
                m_EnhanceInfo.transform.localPosition = new Vector3(111, m_Attribute1.transform.localPosition.y - m_EnhanceInfo.transform.GetChild(0).GetComponent<UILabel>().localSize.y / 2 - 15, 0);
            }
        }
    }

    /// <summary>
    /// 对比装备性能，绿色为升，红色为降
    /// </summary>
    /// <param name="attrObj">属性对象</param>
    /// <param name="eType">装备类型</param>
    /// <param name="attrType">属性类型 1:攻击，2:防御，3:破甲，4:最大HP，5:HP回复速度，6:能量回复速度，7:暴击率</param>
    /// <param name="value">属性值</param>
    public void CompareEuiptmentAttribute(GameObject attrObj, EquipmentType eType, int attrType, double value)
    {
        // Computes what the player's total would be with the shown item in place of the one in the
        // matching slot: total − equipped item's value + value. For example, total attack 200 with
        // an equipped weapon worth 50 and a shown 70 gives 220, so GreenUp; a shown 30 gives 180
        // and RedDown.
        IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
        double baseValue = 0;
        double setValue = baseValue;
        IMRoleEquipment iProp = null;
        if (eType == EquipmentType.Weapon)
        {
            iProp = role.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Weapon);
        }
        else if (eType == EquipmentType.Body)
        {
            iProp = role.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Body);
        }
        else if (eType == EquipmentType.Boots)
        {
            iProp = role.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Boots);
        }
        // With no item in the slot, or a part other than weapon, body or boots, both totals stay 0
        // and the arrow is cleared whatever value is.
        if (iProp != null)
        {
            switch (attrType)
            {
                case 1:
                    baseValue = role.FightAttribute.Attack;
                    setValue = baseValue - iProp.Attribute.Attack + value;
                    break;
                case 2:
                    baseValue = role.FightAttribute.Defend;
                    setValue = baseValue - iProp.Attribute.Defend + value;
                    break;
                case 3:
                    baseValue = role.FightAttribute.Sunder;
                    setValue = baseValue - iProp.Attribute.Sunder + value;
                    break;
                case 4:
                    baseValue = role.FightAttribute.LifeLimit;
                    setValue = baseValue - iProp.Attribute.LifeLimit + value;
                    break;
                case 5:
                    baseValue = role.FightAttribute.LifeRevertSpeed;
                    setValue = baseValue - iProp.Attribute.LifeRevertSpeed + value;
                    break;
                case 6:
                    baseValue = role.FightAttribute.EnergyRevertSpeed;
                    setValue = baseValue - iProp.Attribute.EnergyRevertSpeed + value;
                    break;
                case 7:
                    baseValue = role.FightAttribute.CriticalStrikeOdds;
                    setValue = baseValue - iProp.Attribute.CriticalStrikeOdds + value;
                    break;
            }
        }
        // Equal totals clear the sprite name, so no arrow appears.
        if (baseValue > setValue)
        {
            attrObj.GetComponent<UISprite>().spriteName = "RedDown";
        }
        else if (baseValue < setValue)
        {
            attrObj.GetComponent<UISprite>().spriteName = "GreenUp";
        }
        else
        {
            attrObj.GetComponent<UISprite>().spriteName = string.Empty;
        }
    }

    /// <summary>
    /// Picks the name colour from quality for equipment-type items. A non-equipment item, a catalog
    /// miss, or an argument of any other runtime type returns the default. The type test is exact,
    /// so subclasses of the two role types also get the default.
    /// </summary>
    public Color GetPropColor(object prop)
    {
        // Unity's Color(1, 1, 1) is opaque white, the default returned for everything that is not
        // a known equipment item.
        Color c = new Color(1, 1, 1);
        if (prop.GetType() == typeof(IMRoleProps))
        {
            IMRoleProps _prop = (IMRoleProps)prop;
            EProps item = LBase.Get<EProps>(_prop.PropID);
            if (item == null)
            {
                return c;
            }
            if (item.Type == PropsType.Equipment)
            {
                if (_prop.quality == QualityType.Legend)
                {
                    c = new Color(1, 150 / 255.0f, 6 / 255.0f, 1);
                }
                else if (_prop.quality == QualityType.Ordinary)
                {
                    c = new Color(1, 1, 1, 1);
                }
                else
                {
                    // Any quality other than Legend and Ordinary, Rare included, takes this
                    // colour.
                    c = new Color(137 / 255.0f, 207 / 255.0f, 1, 1);
                }
            }
        }
        else if (prop.GetType() == typeof(IMRoleEquipment))
        {
            IMRoleEquipment _prop = (IMRoleEquipment)prop;
            EProps item = LBase.Get<EProps>(_prop.PropsID);
            if (item == null)
            {
                return c;
            }
            if (item.Type == PropsType.Equipment)
            {
                if (_prop.Quality == QualityType.Legend)
                {
                    c = new Color(1, 150 / 255.0f, 6 / 255.0f, 1);
                }
                else if (_prop.Quality == QualityType.Ordinary)
                {
                    c = new Color(1, 1, 1, 1);
                }
                else
                {
                    // Same quality mapping as for inventory entries, read from the Quality
                    // property instead of quality.
                    c = new Color(137 / 255.0f, 207 / 255.0f, 1, 1);
                }
            }
        }
        return c;
    }
}
