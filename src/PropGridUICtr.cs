/*
 * Keeps an item inventory panel in step with the current player's props list, using NGUI toggles,
 * labels and sprites. DestoryProps returns every row in the six category containers to the object
 * pool and sets CreatInSence. The next Update then calls CreatPropCtr, which sorts the props,
 * splits them by type and spawns one row per item into each container. Setting Refish makes Update
 * call CreatRefish, which rebuilds only the visible container and keeps the same item selected.
 * Every frame, Update finds the toggled row of the visible container, looks up its prop by the ID
 * stored on the row, and fills in the name, stats, comparison arrows, description, icon and
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// Several methods depend on how CreateItem names a row. The row's root object is named with the
/// item template ID, and its child 2 with the inventory instance ID. Update, CreatRefish and
/// CreateItem also depend on fixed child indices inside the row prefab.
/// </summary>
public class PropGridUICtr : MonoBehaviour
{
    /// <summary>
    /// Refreshed from LPlayerStatus at the start of every Update and of CreatRefish. CreateItem and
    /// CreatPropCtr read its CharInstanceModel, so it must be set before they run.
    /// </summary>
    public GameObject player;
    public GameObject PropDetailed;
    public GameObject PropNumber;
    public GameObject PropName;
    public GameObject ItemShowUI;
    public GameObject ItemsCamera;
    public GameObject PropUI;
    public GameObject MainInterface;
    /// <summary>
    /// Father holds medicine and usable materials. The other five hold, in order: equipment other
    /// than fashion, unusable materials, other props, books and fashion. Whichever one is active in
    /// the hierarchy decides the category that Update shows and CreatRefish rebuilds.
    /// </summary>
    public GameObject Father;
    public GameObject FatherEqu;
    public GameObject FatherMat;
    public GameObject FatherOth;
    public GameObject FatherBook;
    public GameObject FatherFashion;
    public GameObject PropOperationUI;
    /// <summary>
    /// These are four attribute rows. Each one has a UISprite used as an up or down arrow, plus a
    /// UILabel as child 0 for its text. Rows 1 to 3 are filled for equipment; row 4 is only ever
    /// hidden and blanked in this class.
    /// </summary>
    public GameObject Tongyongshuxing1;
    public GameObject Tongyongshuxing2;
    public GameObject Tongyongshuxing3;
    public GameObject Tongyongshuxing4;
    /// <summary>
    /// Label for the extra attribute text returned by GetOtherAttributes, or blank when nothing is
    /// shown.
    /// </summary>
    public GameObject TeShushuxing;
    /// <summary>
    /// Box for material enhance text. Start looks it up when it is left unassigned in the
    /// inspector.
    /// </summary>
    public GameObject EnhanceDetails;
    public EProps props;
    /// <summary>
    /// Template entity of the selected row, parsed again every frame from the row's own name.
    /// </summary>
    public EProps selectp;
    /// <summary>
    /// The player's instance of the selected item. It is matched by the ID stored as the name of
    /// the row's child 2.
    /// </summary>
    public IMRoleProps SelectProp;
    public bool creat = false;
    /// <summary>
    /// Set by DestoryProps and cleared by CreatPropCtr on the next Update, so each request produces
    /// exactly one full build.
    /// </summary>
    public bool CreatInSence = false;
    private int num;
    /// <summary>
    /// Instance ID of the row that was toggled before CreatRefish destroyed the rows. It survives
    /// between calls, so when no row is toggled the value from the previous call is used again.
    /// </summary>
    private string ID;

    /// <summary>
    /// Set from outside to request a rebuild of the visible container. CreatRefish clears it as its
    /// first step.
    /// </summary>
    public bool Refish = false;
    public bool greatone = true;
    void Start()
    {
        if (EnhanceDetails == null)
        {
            // Falls back to the child at index 8 of the parent that holds the attribute rows. That
            // parent needs at least nine children, or GetChild throws.
            EnhanceDetails = Tongyongshuxing4.transform.parent.GetChild(8).gameObject;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Order matters here. The player is refreshed before CreatPropCtr, which reads it, and
        // both rebuilds run before the selection scan, so the scan sees the new rows.
        player = LPlayerStatus.GetCurrentPlayer();
        CreatPropCtr();
        if (Refish)
        {
            CreatRefish();

        }
        // Picks the first active container in this fixed order. If none is active, father stays
        // null and the outer else branch clears all details.
        GameObject father = null;
        if (Father.activeInHierarchy)
        {
            father = Father;
        }
        else if (FatherEqu.activeInHierarchy)
        {
            father = FatherEqu;
        }
        else if (FatherMat.activeInHierarchy)
        {
            father = FatherMat;
        }
        else if (FatherOth.activeInHierarchy)
        {
            father = FatherOth;
        }
        else if (FatherBook.activeInHierarchy)
        {
            father = FatherBook;
        }
        else if (FatherFashion.activeInHierarchy)
        {
            father = FatherFashion;
        }
        if (father != null && father.activeInHierarchy)
        {
            // Every child whose toggle is on gets handled. If several are on, the last one handled
            // decides what the details show.
            for (int i = 0; i < father.transform.childCount; i++)
            {
                if (father.transform.GetChild(i).GetComponent<UIToggle>().value)
                {
                    // The placeholder row named "return" has no prop behind it, so it goes to the
                    // clearing branch below.
                    if (father.transform.GetChild(i).name != "return")
                    {
                        // Child 2's name holds the instance ID that CreateItem wrote there. This
                        // ties the row back to its entry in the player's PropsList.
                        SelectProp =
                            player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(
                                c => c.ID == father.transform.GetChild(i).GetChild(2).name);
                        // If the row's ID is no longer in the list, the whole Update ends for this
                        // frame. The closing visibility check is skipped too.
                        if (SelectProp == null)
                        {
                            return;
                        }
                        // Child 7 is the new-item marker that CreateItem shows for IsNew items.
                        // Selecting the row hides it.
                        if (father.transform.GetChild(i).GetChild(7).GetComponent<UISprite>().alpha == 1)
                        {
                            father.transform.GetChild(i).GetChild(7).GetComponent<UISprite>().alpha = 0;
                        }
                        // The row's own name is the template ID as text, set by CreateItem.
                        // int.Parse throws on any non-numeric name that reaches here.
                        selectp = LBase.Get<EProps>(int.Parse(father.transform.GetChild(i).name));
                        string ExtraMes = string.Empty;
                        // Only equipment fills attribute rows and a level line. Every other type
                        // clears them in the else branch further down.
                        if (selectp.Type == PropsType.Equipment)
                        {
                            // Used only for the up/down comparison with the worn item. The
                            // displayed text comes from the totals on SelectProp instead.
                            EFightRoleAttribute selectPropValue = SelectProp.Attribute.ConvertToEntity(0);

                            string Numbreid = string.Empty;



                            // The item currently worn in the same slot, or null when that slot is
                            // empty. A null result makes every shown row a green up arrow.
                            IMRoleEquipment _UserEquipment =
                                player.GetComponent<CharInstanceModel>().RoleStatus.EquipmentList.FirstOrDefault(
                                    c => c.Type == selectp.EquippedPart);

                            // Weapons use two rows, attack and critical chance, so rows 3 and 4
                            // are hidden and blanked.
                            if (selectp.EquippedPart == EquipmentType.Weapon)
                            {
                                Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing4.GetComponent<UISprite>().enabled = false;

                                Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;

                                int _SelectAttackValue = selectPropValue.GetAttackValue();
                                double _SelectCriVal = selectPropValue.GetCriticalStrikeOddsValue();

                                string AttackStr = string.Empty;
                                string CriStr = string.Empty;

                                #region 武器

                                var _base = SelectProp.GetBaseAttackValue();
                                int _total = SelectProp.GetAttackValue();
                                string totalStr = _total.ToString();
                                AttackStr = totalStr;
                                string attackBonus = SelectProp.GetStrengthenAttackValue();
                                // A bonus is shown only when it is a non-empty string other than
                                // "0". Example: total 120, base 100 and bonus "20" give "120
                                // (100[54FF38FF]+20[-])". The NGUI colour tags tint "+20" green.
                                if (!string.IsNullOrEmpty(attackBonus)
                                    && attackBonus != "0")
                                {
                                    AttackStr = totalStr + "  (" + _base + @"[54FF38FF]+" + attackBonus + @"[-])";
                                }
                                var _baseCri = SelectProp.GetBaseCriticalStrikeOdds();
                                // The odds value is multiplied by 100 and printed with one
                                // decimal, so 0.125 becomes "12.5%".
                                CriStr = (SelectProp.GetCriticalStrikeOddsValue()*100).ToString("f1") + "%";
                                string critBonus = SelectProp.GetStrengthenCriticalStrikeOdds();
                                if (!string.IsNullOrEmpty(critBonus)
                                    && critBonus != "0")
                                {
                                    CriStr = CriStr + "  (" + _baseCri + @"[54FF38FF]+" + critBonus + @"[-])";
                                }
                                // The level line is chosen by comparing CurrentLanguage to "CH".
                                // Every other language gets the second text.
                                if (LGame.CurrentLanguage == "CH")
                                {
                                    ExtraMes = "强化等级:" + SelectProp.Level;
                                }
                                else
                                {
                                    ExtraMes = "Nível + " + SelectProp.Level;
                                }

                                // No worn weapon: both rows get a green up arrow next to their
                                // text.
                                if (_UserEquipment == null)
                                {
                                    Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                    Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                    Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                                    Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";

                                    Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + ":" + AttackStr;
                                    Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("CriticalStrikeOdds") + ":" + CriStr;

                                    // The extra attribute text comes from the selected item's own
                                    // attribute set, not from the comparison values.
                                    string otherinfo = SelectProp.Attribute.GetOtherAttributes();
                                    TeShushuxing.GetComponent<UILabel>().text = otherinfo;

                                }
                                else
                                {
                                    EFightRoleAttribute _UserValue = _UserEquipment.Attribute.ConvertToEntity(0);
                                    // Each arrow compares the worn item's value with the selected
                                    // one. A higher worn value shows RedDown and a lower one shows
                                    // GreenUp. Equal values change nothing here, so the sprite
                                    // keeps the state it already had.
                                    if (_UserValue.GetAttackValue() > _SelectAttackValue)
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing1.GetComponent<UISprite>().spriteName = "RedDown";
                                    }
                                    else if (_UserValue.GetAttackValue() < _SelectAttackValue)
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                                    }

                                    if (_UserValue.GetCriticalStrikeOddsValue() > _SelectCriVal)
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing2.GetComponent<UISprite>().spriteName = "RedDown";
                                    }
                                    else if (_UserValue.GetCriticalStrikeOddsValue() < _SelectCriVal)
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                                    }

                                    Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text =
                                   LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + ":" + AttackStr;
                                    Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text =
                                        LOtherLanguageInfo.GetValue("CriticalStrikeOdds") + ":" + CriStr;

                                    string otherinfo = SelectProp.Attribute.GetOtherAttributes();
                                    TeShushuxing.GetComponent<UILabel>().text = otherinfo;
                                }
                                #endregion

                            }
                            else if (selectp.EquippedPart == EquipmentType.Body)
                            {

                                // Body armour uses three rows: defence, life limit and life
                                // regeneration. This branch never touches row 4.
                                Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                Tongyongshuxing3.GetComponent<UISprite>().enabled = true;


                                #region 防具
                                selectPropValue =
               SelectProp.Attribute.ConvertToEntity(0);
                                // Comparison values for defence, life limit and regeneration,
                                // taken from the converted attribute entity.
                                var _Defend = selectPropValue.GetDefendValue();
                                var _Hp = selectPropValue.GetLifeLimitValue();
                                var _Rcover = selectPropValue.LifeRevertSpeed;

                                string DefendStr = string.Empty;
                                string HpStr = string.Empty;
                                string RcoverStr = string.Empty;
                                // Defence, life and regeneration texts use the same
                                // total-plus-green-bonus format as the weapon attack text.
                                var _baseDefend = SelectProp.GetBaseDefendValue();
                                int _total = SelectProp.GetDefendValue();
                                DefendStr = _total.ToString();
                                string defendBonus = SelectProp.GetStrengthenDefendValue();
                                if (!string.IsNullOrEmpty(defendBonus)
                                    && defendBonus != "0")
                                {
                                    DefendStr = DefendStr + "  (" + _baseDefend + @"[54FF38FF]+" + defendBonus + @"[-])";
                                }
                                var _baseHp = SelectProp.GetBaseLifeLimit();
                                _total = SelectProp.GetLifeLimitValue();
                                HpStr = _total.ToString();
                                string hpBonus = SelectProp.GetStrengthenifeLimit();
                                if (!string.IsNullOrEmpty(hpBonus)
                                    && hpBonus != "0")
                                {
                                    HpStr = HpStr + "  (" + _baseHp + @"[54FF38FF]+" + hpBonus + @"[-])";
                                }
                                var _baseRcover = SelectProp.GetBaseLifeRevertSpeed();
                                // Regeneration is printed with one decimal, so a value of 3
                                // appears as "3.0".
                                RcoverStr = SelectProp.Attribute.ConvertToEntity(0).LifeRevertSpeed.ToString("f1");
                                string regenBonus = SelectProp.GetStrengthenLifeRevertSpeed();
                                if (!string.IsNullOrEmpty(regenBonus)
                                    && regenBonus != "0")
                                {
                                    RcoverStr = RcoverStr + "  (" + _baseRcover + @"[54FF38FF]+" + regenBonus + @"[-])";
                                }
                                if (LGame.CurrentLanguage == "CH")
                                {
                                    ExtraMes = "强化等级:" + SelectProp.Level;
                                }
                                else
                                {
                                    ExtraMes = "Nível + " + SelectProp.Level;
                                }

                                if (_UserEquipment == null)
                                {
                                    Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                    Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                    Tongyongshuxing3.GetComponent<UISprite>().enabled = true;
                                    Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                                    Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                                    Tongyongshuxing3.GetComponent<UISprite>().spriteName = "GreenUp";

                                    Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text =
                                LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendStr;
                                    Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text =
                                      LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + ":" + HpStr;
                                    Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text =
                                     LOtherLanguageInfo.GetValue("AttributeIntroduces_LifeRegeneration") + ":" + RcoverStr;

                                    string otherinfo = SelectProp.Attribute.GetOtherAttributes();
                                    TeShushuxing.GetComponent<UILabel>().text = otherinfo;
                                }
                                else
                                {
                                    EFightRoleAttribute _UserValue = _UserEquipment.Attribute.ConvertToEntity(0);
                                    // In this branch, equal values disable the arrow, so an arrow
                                    // appears only when the two values differ.
                                    if (_UserValue.GetDefendValue() > _Defend)
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing1.GetComponent<UISprite>().spriteName = "RedDown";
                                    }
                                    else if (_UserValue.GetDefendValue() < _Defend)
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                                    }
                                    else
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
                                    }

                                    if (_UserValue.GetLifeLimitValue() > _Hp)
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing2.GetComponent<UISprite>().spriteName = "RedDown";
                                    }
                                    else if (_UserValue.GetLifeLimitValue() < _Hp)
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                                    }
                                    else
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
                                    }

                                    if (_UserValue.LifeRevertSpeed > _Rcover)
                                    {
                                        Tongyongshuxing3.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing3.GetComponent<UISprite>().spriteName = "RedDown";
                                    }
                                    else if (_UserValue.LifeRevertSpeed < _Rcover)
                                    {
                                        Tongyongshuxing3.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing3.GetComponent<UISprite>().spriteName = "GreenUp";
                                    }
                                    else
                                    {
                                        Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
                                    }


                                    Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text =
                                LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendStr;
                                    Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text =
                                      LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + ":" + HpStr;
                                    Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text =
                                     LOtherLanguageInfo.GetValue("AttributeIntroduces_LifeRegeneration") + ":" + RcoverStr;

                                    string otherinfo = SelectProp.Attribute.GetOtherAttributes();
                                    TeShushuxing.GetComponent<UILabel>().text = otherinfo;
                                }
                                #endregion
                            }
                            else if (selectp.EquippedPart == EquipmentType.Boots)
                            {
                                // Boots use two rows, defence and energy regeneration, so rows 3
                                // and 4 are hidden and blanked.
                                Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing4.GetComponent<UISprite>().enabled = false;

                                Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;

                                selectPropValue =
               SelectProp.Attribute.ConvertToEntity(0);
                                var _Defend = selectPropValue.GetDefendValue();
                                var _EnergyRcoverSpeed = selectPropValue.EnergyRevertSpeed;
                                string DefendStr = string.Empty;

                                string EnergyRcoverSpeedStr = string.Empty;

                                var _baseDefend = SelectProp.GetBaseDefendValue();
                                int _total = SelectProp.GetDefendValue();
                                DefendStr = _total.ToString();
                                string defendBonus = SelectProp.GetStrengthenDefendValue();
                                if (!string.IsNullOrEmpty(defendBonus)
                                    && defendBonus != "0")
                                {
                                    DefendStr = DefendStr + "  (" + _baseDefend + @"[54FF38FF]+" + defendBonus + @"[-])";
                                }
                                // Energy regeneration text uses the same one-decimal,
                                // total-plus-bonus format as life regeneration.
                                var _baseEnergyRcoverSpeed = SelectProp.GetBaseEnergyRevertSpeed();
                                EnergyRcoverSpeedStr =
                                    SelectProp.Attribute.ConvertToEntity(0).EnergyRevertSpeed.ToString("f1");
                                string energyBonus = SelectProp.GetStrengthenEnergyRevertSpeed();
                                if (!string.IsNullOrEmpty(energyBonus)
                                    && energyBonus != "0")
                                {
                                    EnergyRcoverSpeedStr = EnergyRcoverSpeedStr + "  (" + _baseEnergyRcoverSpeed +
                                                           @"[54FF38FF]+" + energyBonus + @"[-])";
                                }

                                if (LGame.CurrentLanguage == "CH")
                                {
                                    ExtraMes = "强化等级:" + SelectProp.Level;
                                }
                                else
                                {
                                    ExtraMes = "Nível + " + SelectProp.Level;
                                }

                                // No worn boots: both rows get a green up arrow.
                                if (_UserEquipment == null)
                                {
                                    Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                    Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                    Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                                    Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";

                                    Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text =
                                  LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendStr;
                                    Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text =
                                  LOtherLanguageInfo.GetValue("AttributeIntroduces_EnergyRegeneration") + ":" + EnergyRcoverSpeedStr;

                                    string otherinfo = SelectProp.Attribute.GetOtherAttributes();
                                    TeShushuxing.GetComponent<UILabel>().text = otherinfo;
                                }
                                else
                                {
                                    EFightRoleAttribute _UserValue = _UserEquipment.Attribute.ConvertToEntity(0);
                                    if (_UserValue.GetDefendValue() > _Defend)
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing1.GetComponent<UISprite>().spriteName = "RedDown";
                                    }
                                    else if (_UserValue.GetDefendValue() < _Defend)
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing1.GetComponent<UISprite>().spriteName = "GreenUp";
                                    }
                                    else
                                    {
                                        Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
                                    }

                                    // Energy regeneration is compared the same way as defence, and
                                    // equal values hide the arrow.
                                    if (_UserValue.EnergyRevertSpeed > _EnergyRcoverSpeed)
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing2.GetComponent<UISprite>().spriteName = "RedDown";
                                    }
                                    else if (_UserValue.EnergyRevertSpeed < _EnergyRcoverSpeed)
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = true;
                                        Tongyongshuxing2.GetComponent<UISprite>().spriteName = "GreenUp";
                                    }
                                    else
                                    {
                                        Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
                                    }

                                    Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text =
                             LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + DefendStr;
                                    Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text =
                                    LOtherLanguageInfo.GetValue("AttributeIntroduces_EnergyRegeneration") + ":" + EnergyRcoverSpeedStr;

                                    string otherinfo = SelectProp.Attribute.GetOtherAttributes();
                                    TeShushuxing.GetComponent<UILabel>().text = otherinfo;
                                }
                            }
                            else if (selectp.EquippedPart == EquipmentType.Fashion)
                            {
                                // Fashion shows no attribute rows. The description is written here
                                // with each '@' turned into a line break.
                                Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing4.GetComponent<UISprite>().enabled = false;

                                Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;

                                PropDetailed.GetComponent<UILabel>().text = selectp.Description;
                                PropDetailed.GetComponent<UILabel>().text = PropDetailed.GetComponent<UILabel>().text.Replace('@', '\n');
                                PropNumber.GetComponent<UILabel>().text = "(" + Numbreid + ")";
                            }
                            else if (selectp.EquippedPart == EquipmentType.EmphasisType1)
                            {
                                // This equipment part shows only the extra attribute text, with
                                // all four rows hidden.
                                Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
                                Tongyongshuxing4.GetComponent<UISprite>().enabled = false;

                                Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                                Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;

                                string otherinfo = SelectProp.Attribute.GetOtherAttributes();
                                TeShushuxing.GetComponent<UILabel>().text = otherinfo;
                            }
                            // Runs after every part branch, so for equipment the PropNumber label
                            // always ends up holding the type label.
                            PropNumber.GetComponent<UILabel>().text = selectp.GetTypeLab();

                        }
                        else
                        {
                            // Non-equipment items show no number, rows or extra text. ExtraMes
                            // stays empty, so the level line under the name is blanked too.
                            PropNumber.GetComponent<UILabel>().text = string.Empty;
                            Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
                            Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
                            Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
                            Tongyongshuxing4.GetComponent<UISprite>().enabled = false;
                            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            TeShushuxing.GetComponent<UILabel>().text = string.Empty;
                        }
                        PropName.GetComponent<UILabel>().text = selectp.Name;
                        PropName.transform.GetChild(0).GetComponent<UILabel>().text = ExtraMes;
                        // The name and the level line share one colour. GetPropColor returns white
                        // for anything that is not equipment.
                        PropName.GetComponent<UILabel>().color = GetPropColor(SelectProp);
                        PropName.transform.GetChild(0).GetComponent<UILabel>().color = PropName.GetComponent<UILabel>().color;


                        // The box is hidden first and shown again only when there is enhance text,
                        // so a previous item's box never stays visible.
                        EnhanceDetails.SetActive(false);

                        // Books show a fixed prompt instead of their description; the text is
                        // picked by the "EN" language check. Every other item shows its
                        // description, with '@' turned into line breaks.
                        if (selectp.Type != PropsType.Book)
                        {
                            string detailedInfo = selectp.GetMaterialEnhanceInfo();
                            if (!string.IsNullOrEmpty(detailedInfo))
                            {
                                EnhanceDetails.SetActive(true);
                                EnhanceDetails.transform.GetChild(0).GetComponent<UILabel>().text = detailedInfo;
                            }

                            PropDetailed.GetComponent<UILabel>().text = selectp.Description;
                            PropDetailed.GetComponent<UILabel>().text = PropDetailed.GetComponent<UILabel>().text.Replace('@', '\n');
                        }
                        else
                        {
                            if (LGame.CurrentLanguage == "EN")
                            {
                                PropDetailed.GetComponent<UILabel>().text = "Use o item para ler o conteúdo.";
                            }
                            else
                            {
                                PropDetailed.GetComponent<UILabel>().text = "使用该物品阅读详细内容.";
                            }
                        }

                        #region 图标与菜单位置

                        string iconName = selectp.GetIcon();

                        // Without an icon name, the preview is hidden and its sprite name cleared.
                        if (!string.IsNullOrEmpty(iconName))
                        {
                            ItemShowUI.SetActive(true);
                            ItemShowUI.GetComponent<UISprite>().spriteName = iconName;
                        }
                        else
                        {
                            ItemShowUI.SetActive(false);
                            ItemShowUI.GetComponent<UISprite>().spriteName = string.Empty;
                        }
                        // The description normally starts 25 units below attribute row 1. Its
                        // centre is then moved down by half its estimated height. Example: a
                        // 72-high label at font size 18 counts as 4 lines, which gives a 36-unit
                        // shift.
                        var _y = Tongyongshuxing1.transform.localPosition.y - 25;
                        var _detailedLabel = PropDetailed.GetComponent<UILabel>();
                        float y = _detailedLabel.localSize.y;
                        float _fontsize = _detailedLabel.fontSize;
                        int _lineCount = (int)(y / _fontsize);
                        // Falls back to a spot under the item name, half the font size plus 15
                        // units below it. This happens when row 1 has no text, or its arrow is
                        // transparent or disabled.
                        if (string.IsNullOrEmpty(Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text) ||
                            Tongyongshuxing1.GetComponent<UISprite>().alpha == 0 || !Tongyongshuxing1.GetComponent<UISprite>().enabled)
                        {
                            _y = PropName.transform.localPosition.y - PropDetailed.GetComponent<UILabel>().fontSize / 2 -
                                         15;
                        }
                        // Half of line count times font size. The int cast above truncates, so an
                        // 80-high label at size 18 still counts as 4 lines.
                        _y = _y - (_fontsize * _lineCount) / 2;
                        PropDetailed.transform.localPosition = new Vector3(111, _y, 0f);

                        // The extra attribute label goes below the description: another half
                        // height plus 30 units lower, at the same x of 111.
                        _y = PropDetailed.transform.localPosition.y;
                        _y = _y - (_fontsize * _lineCount) / 2 - 30;
                        TeShushuxing.transform.localPosition = new Vector3(111, _y, 0f);

                        // Lays out children 2 to 5 of the rows' parent from left to right. Each
                        // row's label is centred 10 units past its left edge, and the next child
                        // is placed 30 units past the label's width, at y 46. With x 0 and width
                        // 80, the label sits at 50 and the next child at 110; that new x is read
                        // on the next pass.
                        var _transform = Tongyongshuxing1.transform.parent;
                        for (int row = 0; row < 3; row++)
                        {
                            var _width = _transform.GetChild(2 + row).GetChild(0).GetComponent<UILabel>().width;
                            _transform.GetChild(2 + row).GetChild(0).localPosition = new Vector3((_width) / 2 + 10, 1);
                            float _x = _transform.GetChild(2 + row).localPosition.x;
                            _transform.GetChild(3 + row).localPosition = new Vector3(_x + _width + 30, 46);
                        }


                        if (EnhanceDetails.activeInHierarchy)
                        {

                            // Placed 17 units below the description's bottom edge, which is half
                            // its height under its centre. Its label is then pushed down by half
                            // its own height plus 17.
                            EnhanceDetails.transform.localPosition = new Vector3(111, PropDetailed.transform.localPosition.y - y / 2 - 17, 0f);
                            EnhanceDetails.transform.GetChild(0).localPosition = new Vector3(0, -EnhanceDetails.transform.GetChild(0).GetComponent<UILabel>().localSize.y / 2 - 17, 0f);

                        }
                        #endregion

                    }
                    else
                    {
                        // The "return" row is toggled, so every detail widget is cleared and both
                        // the preview and the enhance box are hidden.
                        PropName.GetComponent<UILabel>().text = string.Empty;
                        PropNumber.GetComponent<UILabel>().text = string.Empty;
                        PropDetailed.GetComponent<UILabel>().text = string.Empty;

                        Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
                        Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
                        Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
                        Tongyongshuxing4.GetComponent<UISprite>().enabled = false;
                        Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        TeShushuxing.GetComponent<UILabel>().text = string.Empty;

                        ItemShowUI.SetActive(false);
                        EnhanceDetails.SetActive(false);
                    }

                }
            }
        }
        else
        {
            // No container is visible, so the same clearing happens as for the "return" row.
            PropName.GetComponent<UILabel>().text = string.Empty;
            PropNumber.GetComponent<UILabel>().text = string.Empty;
            PropDetailed.GetComponent<UILabel>().text = string.Empty;


            Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing4.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            TeShushuxing.GetComponent<UILabel>().text = string.Empty;
            ItemShowUI.SetActive(false);
            EnhanceDetails.SetActive(false);
        }

        // && binds tighter than ||. The test therefore reads: the prop panel is inactive, or the
        // main UI is in Hero operation with a SelectID outside 74 to 77. Either case clears
        // everything and turns off the items camera, overriding what was filled earlier this
        // frame.
        if (!PropUI.activeInHierarchy || (MainInterface.GetComponent<NewUICtr>().Operation == NewUICtr.EnumOperation.Hero) && MainInterface.GetComponent<NewUICtr>().SelectID != 74 && MainInterface.GetComponent<NewUICtr>().SelectID != 75 && MainInterface.GetComponent<NewUICtr>().SelectID != 76 && MainInterface.GetComponent<NewUICtr>().SelectID != 77)
        {
            ItemShowUI.SetActive(false);
            ItemsCamera.SetActive(false);
            PropName.GetComponent<UILabel>().text = string.Empty;
            PropDetailed.GetComponent<UILabel>().text = string.Empty;
            PropNumber.GetComponent<UILabel>().text = string.Empty;


            Tongyongshuxing1.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing2.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing3.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing4.GetComponent<UISprite>().enabled = false;
            Tongyongshuxing1.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing2.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing3.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            Tongyongshuxing4.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
            TeShushuxing.GetComponent<UILabel>().text = string.Empty;

            ItemShowUI.SetActive(false);
            EnhanceDetails.SetActive(false);

        }
    }


    void LateUpdate()
    {
        // LateUpdate runs after every Update, so this size of 18 on the preview's child label
        // overrides any size set during the frame.
        ItemShowUI.transform.GetChild(0).GetComponent<UILabel>().fontSize = 18;
    }

    /// <summary>
    /// Rebuilds only the visible container and keeps its selection. One of the six containers must
    /// be active, because father is used below.
    /// </summary>
    public void CreatRefish()
    {
        // Cleared right away so that Update does not call this again on the next frame.
        Refish = false;
        GameObject father = null;
        player = LPlayerStatus.GetCurrentPlayer();
        List<IMRoleProps> propslist = player.GetComponent<CharInstanceModel>().RoleStatus.PropsList;
        // The second sort becomes the main key, quality descending. LINQ sorting is stable, so
        // items of equal quality keep the ascending PropID order from the first sort. Example:
        // with qualities ranked 2 and 1, the items (PropID 5, q2), (3, q1), (1, q1) come out as 5,
        // 1, 3.
        propslist =
            propslist.OrderBy(c => c.PropID).OrderByDescending(c => c.quality).ToList();
        List<IMRoleProps> propslistEqu = new List<IMRoleProps>();
        // These filters match the ones in CreatPropCtr, so a container gets the same kind of rows
        // from both builds. Items that match no rule appear in no container.
        if (Father.activeInHierarchy)
        {
            father = Father;
            for (int i = 0; i < propslist.Count; i++)
            {
                EProps _prop = LBase.Get<EProps>(propslist[i].PropID);
                if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Medicine)
                {
                    propslistEqu.Add(propslist[i]);
                }
                if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Materials && _prop.CanUse)
                {
                    propslistEqu.Add(propslist[i]);
                }

            }
        }
        else if (FatherBook.activeInHierarchy)
        {
            father = FatherBook;
            for (int i = 0; i < propslist.Count; i++)
            {
                EProps _prop = LBase.Get<EProps>(propslist[i].PropID);
                if (_prop.Type == PropsType.Book)
                {
                    propslistEqu.Add(propslist[i]);
                }
            }
        }
        else if (FatherEqu.activeInHierarchy)
        {
            father = FatherEqu;
            for (int i = 0; i < propslist.Count; i++)
            {
                EProps _prop = LBase.Get<EProps>(propslist[i].PropID);
                if (_prop.Type == PropsType.Equipment && _prop.EquippedPart != EquipmentType.Fashion)
                {
                    propslistEqu.Add(propslist[i]);
                }
            }
        }
        else if (FatherMat.activeInHierarchy)
        {
            father = FatherMat;
            for (int i = 0; i < propslist.Count; i++)
            {
                EProps _prop = LBase.Get<EProps>(propslist[i].PropID);
                if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Materials && !_prop.CanUse)
                {
                    propslistEqu.Add(propslist[i]);
                }
            }
        }
        else if (FatherOth.activeInHierarchy)
        {
            father = FatherOth;
            for (int i = 0; i < propslist.Count; i++)
            {
                EProps _prop = LBase.Get<EProps>(propslist[i].PropID);
                if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Others)
                {
                    propslistEqu.Add(propslist[i]);
                }
            }
        }
        else if (FatherFashion.activeInHierarchy)
        {
            father = FatherFashion;
            for (int i = 0; i < propslist.Count; i++)
            {
                EProps _prop = LBase.Get<EProps>(propslist[i].PropID);
                if (_prop.Type == PropsType.Equipment && _prop.EquippedPart == EquipmentType.Fashion)
                {
                    propslistEqu.Add(propslist[i]);
                }
            }
        }

        // The toggled row's instance ID is saved before the rows are destroyed, so it can be
        // selected again after the rebuild.
        int _count = father.transform.childCount;
        for (int i = 0; i < _count; i++)
        {
            if (father.transform.GetChild(i).GetComponent<UIToggle>().value)
            {
                ID = father.transform.GetChild(i).GetChild(2).gameObject.name;
                break;
            }
        }
        // DestroyImmediate detaches the object at once. Child 0 is therefore a different row on
        // each pass, and the count taken above empties the whole container.
        for (int i = 0; i < _count; i++)
        {
            GameObject element = father.transform.GetChild(0).gameObject;
            UnityEngine.Object.DestroyImmediate(element);
        }
        #region 创建道具列表
        // Rows are stacked 42.2 units apart, replacing the 40-unit spacing that CreateItem sets.
        for (int i = 0; i < propslistEqu.Count; i++)
        {
            var _id = propslistEqu[i].ID;
            GameObject TalentObj = CreateItem(propslistEqu[i], i, father);
            TalentObj.transform.localScale = new Vector3(1f, 1f, 1f);
            TalentObj.transform.localPosition = new Vector3(0, i * -42.2f, 0f);
            // The row with the saved instance ID is toggled back on and reported to NewUICtr as
            // the current PropGrid selection.
            if (_id == ID)
            {
                MainInterface.GetComponent<NewUICtr>().EnumOperationSelect = TalentObj.name;
                MainInterface.GetComponent<NewUICtr>().Operation = NewUICtr.EnumOperation.PropGrid;
                TalentObj.GetComponent<UIToggle>().value = true;
            }

        }
        // If the saved item is gone and the list is not empty, the first row is selected. The
        // scroll bar at child 5, three parents up, is reset to 0.
        if (propslistEqu.FirstOrDefault(c => c.ID == ID) == null && propslistEqu.Count != 0)
        {
            father.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            father.transform.parent.parent.parent.GetChild(5).GetComponent<UIScrollBar>().value = 0;

            MainInterface.GetComponent<NewUICtr>().EnumOperationSelect = father.transform.GetChild(0).name;
            MainInterface.GetComponent<NewUICtr>().Operation = NewUICtr.EnumOperation.PropGrid;
        }
        // An empty category gets a single "return" row, which is selected and reported to
        // NewUICtr.
        if (propslistEqu.Count == 0)
        {
            GameObject TalentObj = CreateItem(null, 0, father);
            TalentObj.GetComponent<UIToggle>().value = true;

            MainInterface.GetComponent<NewUICtr>().EnumOperationSelect = "return";
            MainInterface.GetComponent<NewUICtr>().Operation = NewUICtr.EnumOperation.PropGrid;
        }

        father.GetComponent<UIGrid>().enabled = true;
        father.transform.localPosition = new Vector3(-2.499969f, 85, 0f);

        #endregion
    }

    /// <summary>
    /// Builds all six containers once for each DestoryProps call. It only adds rows, so the
    /// containers must already be empty, which DestoryProps ensures. Any container that gets no
    /// items receives one "return" row.
    /// </summary>
    private void CreatPropCtr()
    {
        if (!CreatInSence)
        {
            return;
        }
        // Cleared before building, so later frames skip this until DestoryProps asks again.
        CreatInSence = false;
        List<IMRoleProps> propslist = player.GetComponent<CharInstanceModel>().RoleStatus.PropsList;
        propslist =
            propslist.OrderBy(c => c.PropID).OrderByDescending(c => c.quality).ToList();
        List<IMRoleProps> propslistEqu = new List<IMRoleProps>();
        List<IMRoleProps> propslistEquOth = new List<IMRoleProps>();
        List<IMRoleProps> propslistEquEqu = new List<IMRoleProps>();
        List<IMRoleProps> propslistEquMat = new List<IMRoleProps>();
        List<IMRoleProps> propslistEquBook = new List<IMRoleProps>();
        List<IMRoleProps> propslistEquFashion = new List<IMRoleProps>();
        // A single pass puts each prop into at most one list, using the same rules as CreatRefish.
        // The PropID-then-quality ordering carries over into every list.
        for (int i = 0; i < propslist.Count; i++)
        {

            EProps _prop = LBase.Get<EProps>(propslist[i].PropID);
            if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Medicine)
            {
                propslistEqu.Add(propslist[i]);
            }
            if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Materials && _prop.CanUse)
            {
                propslistEqu.Add(propslist[i]);

            }
            if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Materials && !_prop.CanUse)
            {
                propslistEquMat.Add(propslist[i]);

            }
            if (_prop.Type == PropsType.Props && _prop.UseType == PropUseType.Others)
            {
                propslistEquOth.Add(propslist[i]);
            }
            if (_prop.Type == PropsType.Equipment && _prop.EquippedPart != EquipmentType.Fashion)
            {
                propslistEquEqu.Add(propslist[i]);
            }
            if (_prop.Type == PropsType.Book)
            {
                propslistEquBook.Add(propslist[i]);
            }
            if (_prop.Type == PropsType.Equipment && _prop.EquippedPart == EquipmentType.Fashion)
            {
                propslistEquFashion.Add(propslist[i]);
            }
        }

        for (int i = 0; i < propslistEqu.Count; i++)
        {
            GameObject TalentObj = CreateItem(propslistEqu[i], i, Father);
        }
        if (propslistEqu.Count == 0)
        {
            GameObject TalentObj = CreateItem(null, 0, Father);
        }
        // Once its rows are spawned, each grid is enabled and its container placed at local (-8,
        // 85).
        Father.GetComponent<UIGrid>().enabled = true;
        Father.transform.localPosition = new Vector3(-8f, 85, 0f);
        #region 材料道具
        for (int i = 0; i < propslistEquMat.Count; i++)
        {
            GameObject TalentObj = CreateItem(propslistEquMat[i], i, FatherMat);
        }
        if (propslistEquMat.Count == 0)
        {
            GameObject TalentObj = CreateItem(null, 0, FatherMat);
        }
        FatherMat.GetComponent<UIGrid>().enabled = true;
        FatherMat.transform.localPosition = new Vector3(-8f, 85, 0f);

        #endregion
        for (int i = 0; i < propslistEquOth.Count; i++)
        {
            GameObject TalentObj = CreateItem(propslistEquOth[i], i, FatherOth);
        }
        if (propslistEquOth.Count == 0)
        {
            GameObject TalentObj = CreateItem(null, 0, FatherOth);
        }
        FatherOth.GetComponent<UIGrid>().enabled = true;
        FatherOth.transform.localPosition = new Vector3(-8f, 85, 0f);
        for (int i = 0; i < propslistEquEqu.Count; i++)
        {
            GameObject TalentObj = CreateItem(propslistEquEqu[i], i, FatherEqu);
        }
        if (propslistEquEqu.Count == 0)
        {
            GameObject TalentObj = CreateItem(null, 0, FatherEqu);
        }

        FatherEqu.GetComponent<UIGrid>().enabled = true;
        FatherEqu.transform.localPosition = new Vector3(-8f, 85, 0f);

        for (int i = 0; i < propslistEquBook.Count; i++)
        {
            GameObject TalentObj = CreateItem(propslistEquBook[i], i, FatherBook);
        }
        if (propslistEquBook.Count == 0)
        {
            GameObject TalentObj = CreateItem(null, 0, FatherBook);
        }
        FatherBook.GetComponent<UIGrid>().enabled = true;
        FatherBook.transform.localPosition = new Vector3(-8f, 85, 0f);
        for (int i = 0; i < propslistEquFashion.Count; i++)
        {
            GameObject TalentObj = CreateItem(propslistEquFashion[i], i, FatherFashion);
        }
        if (propslistEquFashion.Count == 0)
        {
            GameObject TalentObj = CreateItem(null, 0, FatherFashion);
        }
        FatherFashion.GetComponent<UIGrid>().enabled = true;
        FatherFashion.transform.localPosition = new Vector3(-8f, 85, 0f);
    }

    /// <summary>
    /// Empties all six containers by returning their rows to the pool, then sets CreatInSence so
    /// the next Update rebuilds. Each loop relies on DespawnObject taking the child out of its
    /// container, and stops when childCount reaches 0.
    /// </summary>
    public void DestoryProps()
    {
        while (true)
        {
            if (Father.transform.childCount == 0)
            {
                break;
            }
            GameObject element = Father.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(element);
        }
        while (true)
        {
            if (FatherBook.transform.childCount == 0)
            {
                break;
            }
            GameObject element = FatherBook.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(element);


        }
        while (true)
        {
            if (FatherEqu.transform.childCount == 0)
            {
                break;
            }
            GameObject element = FatherEqu.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(element);


        }
        while (true)
        {
            if (FatherMat.transform.childCount == 0)
            {
                break;
            }
            GameObject element = FatherMat.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(element);


        }
        while (true)
        {
            if (FatherOth.transform.childCount == 0)
            {
                break;
            }
            GameObject element = FatherOth.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(element);

        }
        while (true)
        {
            if (FatherFashion.transform.childCount == 0)
            {
                break;
            }
            GameObject element = FatherFashion.transform.GetChild(0).gameObject;
            ObjectPoolManager.Instance.DespawnObject(element);


        }
        CreatInSence = true;
    }
    /// <summary>
    /// Returns the name colour for an IMRoleProps or IMRoleEquipment, matched on the exact runtime
    /// type. Non-equipment, unknown template IDs and any other object type get white. Legend
    /// equipment gets RGB (255, 150, 6), Ordinary gets white, and any other quality gets (137, 207,
    /// 255).
    /// </summary>
    public Color GetPropColor(object prop)
    {
        Color _color = new Color(1, 1, 1);
        if (prop.GetType() == typeof(IMRoleProps))
        {
            IMRoleProps _temp = (IMRoleProps)prop;
            EProps _props = LBase.Get<EProps>(_temp.PropID);
            if (_props == null)
            {
                return _color;
            }
            if (_props.Type == PropsType.Equipment)
            {
                if (_temp.quality == QualityType.Legend)
                {
                    _color = new Color(1, 150 / (float)255, 6 / (float)255, 1);
                }
                else if (_temp.quality == QualityType.Ordinary)
                {
                    _color = new Color(1, 1, 1, 1);
                }
                else
                {
                    _color = new Color(137 / (float)255, 207 / (float)255, 1, 1);
                }
            }
        }
        else if (prop.GetType() == typeof(IMRoleEquipment))
        {
            IMRoleEquipment _temp = (IMRoleEquipment)prop;
            EProps _props = LBase.Get<EProps>(_temp.PropsID);
            if (_props == null)
            {
                return _color;
            }
            if (_props.Type == PropsType.Equipment)
            {
                if (_temp.Quality == QualityType.Legend)
                {
                    _color = new Color(1, 150 / (float)255, 6 / (float)255, 1);
                }
                else if (_temp.Quality == QualityType.Ordinary)
                {
                    _color = new Color(1, 1, 1, 1);
                }
                else
                {
                    _color = new Color(137 / (float)255, 207 / (float)255, 1, 1);
                }
            }
        }
        return _color;
    }

    /// <summary>
    /// Spawns a row from the pool entry named "Prop_" plus the current language, for example
    /// "Prop_CH". A null roleProp makes the "return" row. Otherwise the root is named with the
    /// template ID and child 2 with the instance ID, which Update and CreatRefish read back.
    /// </summary>
    private GameObject CreateItem(IMRoleProps roleProp, int index, GameObject parentObj)
    {
        GameObject element = ObjectPoolManager.Instance.SpawnObject("Prop_" + LGame.CurrentLanguage, parentObj.transform);

        if (roleProp == null)
        {
            element.name = "return";
            element.transform.parent = parentObj.transform;
            element.transform.localScale = new Vector3(1f, 1f, 1f);
            element.transform.localPosition = new Vector3(0, 0, 0);
            // Only "CH" has its own back text; every other language gets the second one.
            if (LGame.CurrentLanguage == "CH")
            {
                element.transform.GetChild(0).GetComponent<UILabel>().text = "返回";
            }
            else
            {
                element.transform.GetChild(0).GetComponent<UILabel>().text = "Voltar";
            }

            element.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;							//数量
            element.transform.GetChild(0).GetComponent<UILabel>().color = new Color(1, 1, 1);
            element.transform.GetChild(4).GetComponent<UISprite>().spriteName = "ReturnTB";
            element.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty; //使用次数
            // The "return" row never shows the new-item marker.
            element.transform.GetChild(7).GetComponent<UISprite>().alpha = 0;
        }
        else
        {
            int _id = roleProp.PropID;
            EProps prop = LBase.Get<EProps>(_id);
            element.name = prop.ID.ToString();
            element.transform.GetChild(2).name = roleProp.ID;
            element.transform.GetChild(0).GetComponent<UILabel>().text = prop.Name;							//物品名称
            element.transform.GetChild(0).GetComponent<UILabel>().color = GetPropColor(roleProp);
            element.transform.GetChild(4).GetComponent<UISprite>().spriteName = LPlayerPropsStatus.GetPropIconName(_id);					//图标				 		
            element.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty; //使用次数
            // A new item shows the marker at child 7, and the IsNew flag on the player's list
            // entry is cleared at once. The marker therefore appears only in this build, and
            // Update hides it when the row is selected.
            if (roleProp.IsNew)
            {
                element.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
                element.transform.GetChild(7).GetComponent<UISprite>().alpha = 1;
                if (
                    player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(
                        c => c.ID == roleProp.ID) != null)
                {
                    player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault(
                        c => c.ID == roleProp.ID).IsNew = false;
                }
            }
            else
            {
                element.transform.GetChild(7).GetComponent<UISprite>().alpha = 0;
            }
            // The count label shows the quantity. Rows are placed index × 40 units down;
            // CreatRefish overrides this spacing with its own.
            element.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty + roleProp.Num;							//数量
            element.transform.localScale = new Vector3(1f, 1f, 1f);
            element.transform.localPosition = new Vector3(0, index * -40, 0f);
        }
        return element;
    }

}
