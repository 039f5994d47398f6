/*
 * Refreshes a character attribute panel from the current player's role status, for a short burst
 * of frames whenever countBool is true. Each pass fills the level and experience bar, the HP and
 * MP bars, the fight attribute values, gold and the gate name under AttributeNumberMain. It then
 * fills the AttributeIntroduces detail panel according to the Select name and SelectID read from
 * the Father object's NewUICtr. IDs 10 to 25 show an attribute description, and 180 and 181 show a
 * four-row damage bonus or reduction breakdown. Other selections show a passive skill, the toggled
 * equipment or hotbar slot, or a blank panel. UI parts are reached almost entirely by child index,
 * so the prefab's child order is part of the contract, and any exception in a pass is caught and
 * blanks the detail panel.
 */
using System;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public partial class AttributeNumberUpdate : MonoBehaviour
{
    /// <summary>
    /// Unity calls this once per frame. count and countBool act as a burst throttle. With countBool
    /// true and count at 0, frames 1 to 4 each do a full refresh. Frame 5 moves count to 5, resets
    /// it to 0, clears countBool and returns without refreshing. After that, Update does nothing
    /// until countBool is set true again.
    /// </summary>
    private void Update()
    {
        // The increment comes before the limit check, so the frame that takes count from 4 to 5
        // ends the burst rather than refreshing. While countBool is false, count is not
        // incremented and stays at 0.
        if (this.count < 5 && this.countBool)
        {
            this.count++;
        }
        // count is reset here rather than when the burst starts, so the next burst again begins
        // from 0 and gets four refreshes.
        if (this.count >= 5)
        {
            this.count = 0;
            this.countBool = false;
            return;
        }
        // The idle case: count is below 5 but countBool is false, so the frame exits before any UI
        // is touched.
        if (!this.countBool)
        {
            return;
        }
        // Many lookups below can throw: a FirstOrDefault with no match, an int.Parse of a
        // non-numeric object name, a missing child index, or a missing EqumentMain object. The
        // catch block at the end turns any of these into a blanked detail panel, and the next
        // frame simply tries again.
        try
        {
            if (!base.gameObject.activeInHierarchy)
            {
                return;
            }
            // player, RoleStatus and roleNextLevel are fields refreshed on every pass. player is
            // used again further down to reach the equipment and props lists of the same role.
            this.player = LPlayerStatus.GetCurrentPlayer();
            this.RoleStatus = this.player.GetComponent<CharInstanceModel>().RoleStatus;
            // Level rows are matched on their Level value, and the row for Level + 1 supplies the
            // experience target. When no such row exists, the current row takes its place so that
            // roleNextLevel is not left null.
            this.roleNextLevel = this.roleConfig.LevelModelList.FirstOrDefault((ERoleLevel c) => c.Level == this.RoleStatus.Level + 1);
            ERoleLevel roleNowLevel = this.roleConfig.LevelModelList.FirstOrDefault((ERoleLevel c) => c.Level == this.RoleStatus.Level);
            if (this.roleNextLevel == null)
            {
                this.roleNextLevel = roleNowLevel;
            }
            // Only the CH language gets the first prefix; any other CurrentLanguage value gets the
            // second.
            string levelPrefix = string.Empty;
            if (LGame.CurrentLanguage == "CH")
            {
                levelPrefix = "等级";
            }
            else
            {
                levelPrefix = "Nível ";
            }
            this.AttributeNumberUILvLable.GetComponent<UILabel>().text = (levelPrefix + this.RoleStatus.Level.ToString());
            // Experience is shown relative to the current level's threshold. For example,
            // Experience 1500 with a current row Exp of 1000 and a next row Exp of 2000 gives the
            // label 500/1000.
            this.AttributeNumberUIEXPLable.GetComponent<UILabel>().text = string.Concat(new string[]
            {
                Math.Abs(this.RoleStatus.Experience - roleNowLevel.Exp).ToString(),
                "/",
                (this.roleNextLevel.Exp - roleNowLevel.Exp).ToString()
            });
            float expRatio = (float)Convert.ToDouble(Math.Abs(this.RoleStatus.Experience - roleNowLevel.Exp)) / (float)Convert.ToDouble(this.roleNextLevel.Exp - roleNowLevel.Exp);
            this.AttributeNumberUILvSprite.GetComponent<UISprite>().fillAmount = expRatio;
            // Children 0 to 12 of AttributeNumberMain are stat rows. The row object carries the
            // title label and its child 0 carries the value label. Rows 0 and 1 also have a fill
            // sprite at child 3.
            this.AttributeNumberMain.transform.GetChild(0).GetComponent<UILabel>().text = this.hpTitle;
            float lifeLimit = this.RoleStatus.FightAttribute.LifeLimit;
            float curHP = this.RoleStatus.CurHP;
            // f0 rounds to a whole number for display, while the fill uses the unrounded floats.
            // For example, CurHP 75.4 with LifeLimit 120 shows 75/120 and fills about 0.628.
            this.AttributeNumberMain.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = (curHP.ToString("f0") + "/" + lifeLimit.ToString("f0"));
            this.AttributeNumberMain.transform.GetChild(0).GetChild(3).GetComponent<UISprite>().fillAmount = curHP / lifeLimit;
            this.AttributeNumberMain.transform.GetChild(1).GetComponent<UILabel>().text = this.mpTitle;
            float energyLimit = this.RoleStatus.FightAttribute.EnergyLimit;
            // CurMP is cast to float so that the fill division on the next lines is fractional
            // rather than integral.
            float curMP = (float)this.RoleStatus.CurMP;
            this.AttributeNumberMain.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = (curMP.ToString("f0") + "/" + energyLimit.ToString("f0"));
            this.AttributeNumberMain.transform.GetChild(1).GetChild(3).GetComponent<UISprite>().fillAmount = curMP / energyLimit;
            this.AttributeNumberMain.transform.GetChild(2).GetComponent<UILabel>().text = this.attackTitle;
            this.AttributeNumberMain.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.Attack.ToString();
            this.AttributeNumberMain.transform.GetChild(3).GetComponent<UILabel>().text = this.defenceTitle;
            this.AttributeNumberMain.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.Defend.ToString();
            this.AttributeNumberMain.transform.GetChild(4).GetComponent<UILabel>().text = this.criticalTitle;
            // Ratio attributes are stored as fractions and shown as percentages with one decimal,
            // so a CriticalStrikeOdds of 0.125 shows as 12.5%. The same scaling is used for
            // Critical, PenetrateScale and MoveSpeed.
            this.AttributeNumberMain.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = (this.RoleStatus.FightAttribute.CriticalStrikeOdds * 100.0).ToString("F1") + "%";
            this.AttributeNumberMain.transform.GetChild(5).GetComponent<UILabel>().text = this.criticalNumberTitle;
            this.AttributeNumberMain.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().text = (this.RoleStatus.FightAttribute.Critical * 100.0).ToString("F1") + "%";
            this.AttributeNumberMain.transform.GetChild(6).GetComponent<UILabel>().text = this.toleranceTitle;
            this.AttributeNumberMain.transform.GetChild(6).GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.Tolerance.ToString();
            this.AttributeNumberMain.transform.GetChild(7).GetComponent<UILabel>().text = this.destroyTitle;
            this.AttributeNumberMain.transform.GetChild(7).GetChild(0).GetComponent<UILabel>().text = (this.RoleStatus.FightAttribute.PenetrateScale * 100.0).ToString("F1") + "%";
            this.AttributeNumberMain.transform.GetChild(8).GetComponent<UILabel>().text = this.sunderTitle;
            this.AttributeNumberMain.transform.GetChild(8).GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.Sunder.ToString();
            this.AttributeNumberMain.transform.GetChild(9).GetComponent<UILabel>().text = this.hpRevertSpeedTitle;
            // Regeneration speeds are shown with one decimal and no percent sign. Attack, Defend,
            // Tolerance and Sunder above use their default ToString.
            this.AttributeNumberMain.transform.GetChild(9).GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.LifeRevertSpeed.ToString("F1");
            this.AttributeNumberMain.transform.GetChild(10).GetComponent<UILabel>().text = this.mpRevertSpeedTitle;
            this.AttributeNumberMain.transform.GetChild(10).GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.EnergyRevertSpeed.ToString("F1");
            this.AttributeNumberMain.transform.GetChild(11).GetComponent<UILabel>().text = this.moveSpeedTitle;
            this.AttributeNumberMain.transform.GetChild(11).GetChild(0).GetComponent<UILabel>().text = (this.RoleStatus.FightAttribute.MoveSpeed * 100.0).ToString("F1") + "%";
            this.AttributeNumberMain.transform.GetChild(12).GetComponent<UILabel>().text = this.jumpNumberTitle;
            // The two jump heights are shown as one string joined by a plus sign, for example 3+2.
            this.AttributeNumberMain.transform.GetChild(12).GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.Jump1Height.ToString() + "+" + this.RoleStatus.FightAttribute.Jump2Height.ToString();
            // Children 16 and 17 are plain labels with no title child. One shows gold rounded to a
            // whole number; the other shows the current gate's UIShowName.
            this.AttributeNumberMain.transform.GetChild(16).GetComponent<UILabel>().text = this.RoleStatus.Gold.ToString("f0");
            this.AttributeNumberMain.transform.GetChild(17).GetComponent<UILabel>().text = LMapStatus.GetCurrentGate().UIShowName;
            // Rows 13 and 14 show only the DamageAdd and DamageDerate titles, and their value
            // labels are cleared. Per-type values for these appear only in the 180 and 181 branch
            // of the detail panel below.
            this.AttributeNumberMain.transform.GetChild(13).GetComponent<UILabel>().text = this.DamageAdd;
            this.AttributeNumberMain.transform.GetChild(13).GetChild(0).GetComponent<UILabel>().text = string.Empty;
            this.AttributeNumberMain.transform.GetChild(14).GetComponent<UILabel>().text = this.DamageDerate;
            this.AttributeNumberMain.transform.GetChild(14).GetChild(0).GetComponent<UILabel>().text = string.Empty;
            // Select is a name matched against entries and slot names, and SelectID chooses which
            // detail layout is built. Both are read fresh on each pass from the Father object's
            // NewUICtr.
            string select = this.Father.GetComponent<NewUICtr>().Select;
            int selectID = this.Father.GetComponent<NewUICtr>().SelectID;
            // IDs 10 to 25 inclusive show a text-only description of an attribute, taken from an
            // EMainInterface entry.
            if (selectID >= 10 && selectID <= 25)
            {
                // The entry is matched by Name against Select. If nothing matches, mainInterface
                // is null, the next line throws, and the catch block blanks the panel.
                EMainInterface mainInterface = this.EMainInterface.FirstOrDefault((EMainInterface c) => c.Name == select);
                string title = mainInterface.Text;
                string description = mainInterface.Text2;
                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = title;
                this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                // This layout puts the title and description at fixed positions and hides rows 2
                // to 5 by zeroing their sprite alpha, since only text is shown.
                this.AttributeIntroduces.transform.GetChild(1).localPosition = new Vector3(-170f, 82.34f, 0f);
                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = description;
                this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(-105f, 50.95f, 0f);
                this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                // Child 7 holds the extra attributes text used by the equipment view. It is
                // cleared here so that text does not remain from an earlier selection.
                this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                this.ItemObjPic.SetActive(false);
                // Returning here skips the final writes to AttributeNumberMain and
                // AttributeNumberSecondary at the end of the try block.
                return;
            }
            else if (selectID == 180 || selectID == 181)
            {
                // ID 180 shows damage bonuses and ID 181 shows damage reductions. Each is four
                // rows, sword, energy, blow and chaos, in children 2 to 5. The entry lookup fails
                // the same way as in the 10 to 25 branch.
                EMainInterface damageInterface = this.EMainInterface.FirstOrDefault((EMainInterface c) => c.Name == select);
                string damageTitle = damageInterface.Text;
                string damageDescription = damageInterface.Text2;
                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = damageTitle;
                this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                this.AttributeIntroduces.transform.GetChild(1).localPosition = new Vector3(-170f, 82.34f, 0f);
                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = damageDescription;
                // The description sits lower here than in the 10 to 25 branch, at y -29 instead of
                // 50.95. This leaves room for the two lines of rows placed further down.
                this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(-105f, -29f, 0f);
                if (selectID == 180)
                {
                    // Each row label is built from three parts: the text GetAttributeDefind
                    // returns for the field name, a colon, and the fraction as a percentage with
                    // one decimal. A SwordDamageAdd of 0.15 gives the value part 15.0%.
                    this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("SwordDamageAdd") + ":" + (this.RoleStatus.FightAttribute.SwordDamageAdd * 100.0).ToString("F1") + "%";
                    this.AttributeIntroduces.transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("EnergyDamageAdd") + ":" + (this.RoleStatus.FightAttribute.EnergyDamageAdd * 100.0).ToString("F1") + "%";
                    this.AttributeIntroduces.transform.GetChild(4).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("BlowDamageAdd") + ":" + (this.RoleStatus.FightAttribute.BlowDamageAdd * 100.0).ToString("F1") + "%";
                    this.AttributeIntroduces.transform.GetChild(5).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("ChaosDamageAdd") + ":" + (this.RoleStatus.FightAttribute.ChaosDamageAdd * 100.0).ToString("F1") + "%";
                }
                else
                {
                    this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("SwordDamageDerate") + ":" + (this.RoleStatus.FightAttribute.SwordDamageDerate * 100.0).ToString("F1") + "%";
                    this.AttributeIntroduces.transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("EnergyDamageDerate") + ":" + (this.RoleStatus.FightAttribute.EnergyDamageDerate * 100.0).ToString("F1") + "%";
                    this.AttributeIntroduces.transform.GetChild(4).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("BlowDamageDerate") + ":" + (this.RoleStatus.FightAttribute.BlowDamageDerate * 100.0).ToString("F1") + "%";
                    this.AttributeIntroduces.transform.GetChild(5).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("ChaosDamageDerate") + ":" + (this.RoleStatus.FightAttribute.ChaosDamageDerate * 100.0).ToString("F1") + "%";
                }
                // In the sequence that follows, the enabled = false writes come after the enabled
                // = true writes. The sprites of rows 2 to 5 therefore end with alpha 1 and their
                // UISprite components disabled.
                this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 1f;
                this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 1f;
                this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 1f;
                this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 1f;
                this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = true;
                this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = true;
                this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = true;
                this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = true;
                this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = false;
                this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = false;
                this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = false;
                this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = false;
                // Rows are laid out two per line. Row 2 sits at x -496 and y 46, with row 3 to its
                // right. Row 4 sits at x -496 and y 9, with row 5 below row 3. Each label is
                // placed at width / 2 + 10 inside its row, and the next row starts width + 30 to
                // the right. For example, a row 2 label width of 120 puts row 3 at x -496 + 120 +
                // 30 = -346.
                this.AttributeIntroduces.transform.GetChild(2).transform.localPosition = new Vector3(-496f, 46f, 0f);
                int width = this.AttributeIntroduces.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().width;
                // width / 2 is integer division, so label widths of 120 and 121 both give a label
                // x of 70.
                this.AttributeIntroduces.transform.GetChild(2).GetChild(0).localPosition = new Vector3((float)(width / 2 + 10), 1f, 0f);
                float leftX = this.AttributeIntroduces.transform.GetChild(2).localPosition.x;
                this.AttributeIntroduces.transform.GetChild(3).localPosition = new Vector3(leftX + (float)width + 30f, 46f, 0f);
                // From here on, width is reused for other rows' labels. Row 3's own width only
                // sets its label offset, because row 5 copies row 3's x instead of chaining from
                // row 4.
                width = this.AttributeIntroduces.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().width;
                this.AttributeIntroduces.transform.GetChild(3).GetChild(0).localPosition = new Vector3((float)(width / 2 + 10), 1f, 0f);
                this.AttributeIntroduces.transform.GetChild(4).transform.localPosition = new Vector3(-496f, 9f, 0f);
                width = this.AttributeIntroduces.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().width;
                this.AttributeIntroduces.transform.GetChild(4).GetChild(0).localPosition = new Vector3((float)(width / 2 + 10), 1f, 0f);
                width = this.AttributeIntroduces.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().width;
                // Row 5 takes row 3's x, so the second line's second column lines up with the
                // first line's whatever row 4's width is.
                this.AttributeIntroduces.transform.GetChild(5).localPosition = new Vector3(this.AttributeIntroduces.transform.GetChild(3).localPosition.x, 9f, 0f);
                this.AttributeIntroduces.transform.GetChild(5).GetChild(0).localPosition = new Vector3((float)(width / 2 + 10), 1f, 0f);
                // As in the 10 to 25 branch, the extra text is cleared, the item icon is hidden
                // and the tail writes are skipped.
                this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                this.ItemObjPic.SetActive(false);
                return;
            }
            else
            {
                // All remaining selections use the item layout: row 2 at x -258, the title at x
                // 48.2 and the description at x 111. These sit further right than in the attribute
                // layouts above.
                this.AttributeIntroduces.transform.GetChild(2).transform.localPosition = new Vector3(-258f, 46f, 0f);
                this.AttributeIntroduces.transform.GetChild(1).transform.localPosition = new Vector3(48.2f, 82.34f, 0f);
                this.AttributeIntroduces.transform.GetChild(6).transform.localPosition = new Vector3(111f, 10.95f, 0f);
                // The subtitle under the title is cleared first. Only the equipment path below may
                // fill it again, with a level or a count.
                this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                if (select == "EqumentUIPassiveSkills")
                {
                    this.ItemObjPic.GetComponent<UISprite>().spriteName = string.Empty;
                    // The skill list is reached through a fixed child path under NewUICtr's
                    // EqumentUI. The first child whose UIToggle is on names the selected skill.
                    GameObject skillList = this.Father.GetComponent<NewUICtr>().EqumentUI.transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
                    string skillName = string.Empty;
                    for (int i = 0; i < skillList.transform.childCount; i++)
                    {
                        GameObject skillItem = skillList.transform.GetChild(i).gameObject;
                        if (skillItem.GetComponent<UIToggle>().value)
                        {
                            skillName = skillItem.name;
                            break;
                        }
                    }
                    // If no toggle is on, skillName stays empty and the title and description keep
                    // whatever they showed before. Only the icon's sprite name was cleared above.
                    if (!string.IsNullOrEmpty(skillName))
                    {
                        // The toggle object's name is parsed as the skill ID for LBase.Get. A
                        // non-numeric name throws and sends control to the catch block.
                        EPassiveSkills passiveSkill = LBase.Get<EPassiveSkills>(int.Parse(skillName));
                        this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = passiveSkill.Name;
                        this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = passiveSkill.Description;
                        // Descriptions use @ as a line-break marker, which is turned into a
                        // newline here. Item descriptions get the same replacement further down.
                        this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text.Replace('@', '\n');
                    }
                    // This returns without touching rows 2 to 5, child 7 or the icon's active
                    // state, and it also skips the tail writes to the two main labels.
                    return;
                }
                else
                {
                    // Any Select other than UIEqment shows the toggled slot of the EqumentMain
                    // object. UIEqment itself blanks the panel in the else branch at the end.
                    if (select != "UIEqment")
                    {
                        // GameObject.Find looks the object up by name on every pass. If no active
                        // object has that name, equipmentMain is null and the loop below throws
                        // into the catch block.
                        GameObject equipmentMain = GameObject.Find("EqumentMain");
                        // slotName decides which slot block runs after the loop. typeName and
                        // iconName are filled by that block and written to the panel only after
                        // all slot blocks have run.
                        string slotName = string.Empty;
                        string typeName = string.Empty;
                        string levelText = string.Empty;
                        string iconName = string.Empty;
                        EProps propsEntity = null;
                        // Only the first child with its UIToggle on is handled, and both breaks
                        // end the loop after it. If none is on, slotName stays empty and no slot
                        // block matches. SelectimroleProps, being a field, then keeps the value
                        // from an earlier pass.
                        for (int j = 0; j < equipmentMain.transform.childCount; j++)
                        {
                            if (equipmentMain.transform.GetChild(j).GetComponent<UIToggle>().value)
                            {
                                // A slot whose child 0 is not named Hotbar01Value is an equipment
                                // slot. Child 0's name is the PropsID of the equipped item, and
                                // the slot object's own name becomes slotName.
                                if (equipmentMain.transform.GetChild(j).GetChild(0).name != "Hotbar01Value")
                                {
                                    // The lambda reads j while FirstOrDefault runs inside this
                                    // iteration, so it sees the current slot. The name is parsed
                                    // again for each equipment entry compared.
                                    this.SelectimroleProps = this.player.GetComponent<CharInstanceModel>().RoleStatus.EquipmentList.FirstOrDefault((IMRoleEquipment c) => c.PropsID == int.Parse(equipmentMain.transform.GetChild(j).GetChild(0).name));
                                    slotName = equipmentMain.transform.GetChild(j).name;
                                    // An empty equipment slot leaves both SelectimroleProps and
                                    // propsEntity null. The propsEntity.Name read below then
                                    // throws, and the catch block blanks the panel.
                                    if (this.SelectimroleProps != null)
                                    {
                                        propsEntity = LBase.Get<EProps>(this.SelectimroleProps.PropsID);
                                    }
                                    break;
                                }
                                else
                                {
                                    // The hotbar slot holds a consumable. SelectimroleProps is
                                    // cleared so the equipment-only code below does not read an
                                    // item from an earlier pass. The prop ID comes from the name
                                    // of child 1.
                                    this.SelectimroleProps = null;
                                    this.SelectProps = this.player.GetComponent<CharInstanceModel>().RoleStatus.PropsList.FirstOrDefault((IMRoleProps c) => c.PropID == int.Parse(equipmentMain.transform.GetChild(j).GetChild(1).name));
                                    // A fixed slotName is used for the hotbar so the block near
                                    // the end of this branch can recognise it and hide the rows.
                                    slotName = "EqumentMainHotbar01";
                                    iconName = "Icon_YP";
                                    // If the player's PropsList has no such prop, the entity is
                                    // still loaded by the ID in the name, so its name and
                                    // description can be shown.
                                    if (this.SelectProps != null)
                                    {
                                        propsEntity = LBase.Get<EProps>(this.SelectProps.PropID);
                                    }
                                    else
                                    {
                                        propsEntity = LBase.Get<EProps>(int.Parse(equipmentMain.transform.GetChild(j).GetChild(1).name));
                                    }
                                    // The consumable description is placed higher, at y 7, than
                                    // the equipment descriptions, which sit at y -36.3 to leave
                                    // room for stat rows.
                                    this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(123f, 7f, 0f);
                                    // Only EN gets the first type text here; every other language,
                                    // CH included, gets the second. Each slot block below repeats
                                    // this check.
                                    if (LGame.CurrentLanguage == "EN")
                                    {
                                        typeName = "Remédio";
                                    }
                                    else
                                    {
                                        typeName = "消耗品";
                                    }
                                }
                                // Name, type and description are written as soon as the slot is
                                // found. For equipment slots typeName is still empty at this
                                // point, so the type is written again later, after the slot block
                                // has set it.
                                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = propsEntity.Name;
                                this.AttributeIntroduces.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "(" + typeName + ")";
                                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = propsEntity.Description;
                                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text.Replace('@', '\n');
                                // The icon is made visible here. For equipment, iconName is still
                                // empty at this point and is set later by the slot block.
                                this.ItemObjPic.SetActive(true);
                                this.ItemObjPic.GetComponent<UISprite>().spriteName = iconName;
                                break;
                            }
                        }
                        // Each of the next three slot blocks builds its stat rows from
                        // SelectimroleProps. When a strengthen bonus is neither empty nor 0, the
                        // value shows as the total followed by base plus bonus in parentheses. The
                        // bonus is wrapped in an NGUI color tag that [-] closes. For example,
                        // attack 130 with base 100 and bonus 30 gives 130  (100[54FF38FF]+30[-]).
                        if (slotName == "EqumentMainWeapon")
                        {
                            string attackText = string.Empty;
                            string tipValueAdd = string.Empty;
                            string baseAttackValue = this.SelectimroleProps.GetBaseAttackValue();
                            int attackValue = this.SelectimroleProps.GetAttackValue();
                            string attackValueText = attackValue.ToString();
                            attackText = attackValueText;
                            string strengthenAttackValue = this.SelectimroleProps.GetStrengthenAttackValue();
                            if (!string.IsNullOrEmpty(strengthenAttackValue) && strengthenAttackValue != "0")
                            {
                                attackText = string.Concat(new string[]
                                {
                                    attackText,
                                    "  (",
                                    baseAttackValue,
                                    "[54FF38FF]+",
                                    strengthenAttackValue,
                                    "[-])"
                                });
                            }
                            string baseCriticalStrikeOdds = this.SelectimroleProps.GetBaseCriticalStrikeOdds();
                            // Critical odds come back as a fraction and are shown with one decimal
                            // and a percent sign; any strengthen suffix is appended after that.
                            string critValueText = (this.SelectimroleProps.GetCriticalStrikeOddsValue() * 100.0).ToString("f1") + "%";
                            tipValueAdd = critValueText;
                            string strengthenCriticalStrikeOdds = this.SelectimroleProps.GetStrengthenCriticalStrikeOdds();
                            if (!string.IsNullOrEmpty(strengthenCriticalStrikeOdds) && strengthenCriticalStrikeOdds != "0")
                            {
                                tipValueAdd = string.Concat(new string[]
                                {
                                    tipValueAdd,
                                    "  (",
                                    baseCriticalStrikeOdds,
                                    "[54FF38FF]+",
                                    strengthenCriticalStrikeOdds,
                                    "[-])"
                                });
                            }
                            // A weapon uses two rows, attack in row 2 and critical odds in row 3.
                            // Rows 4 and 5 are cleared and hidden so text left by an earlier body
                            // item does not show.
                            this.AttributeIntroduces.transform.GetChild(4).transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            this.AttributeIntroduces.transform.GetChild(5).transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
                            this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_ATK") + ":" + attackText;
                            this.AttributeIntroduces.transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("CriticalStrikeOdds") + ":" + tipValueAdd;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = true;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = true;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 1f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 1f;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            // Attributes beyond the shown rows come from GetOtherAttributes and go
                            // into child 7. In the non-return path, the layout code below places
                            // child 7 under the description.
                            string otherAttributes = this.SelectimroleProps.Attribute.GetOtherAttributes();
                            this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = otherAttributes;
                            if (LGame.CurrentLanguage == "EN")
                            {
                                typeName = "Arma";
                            }
                            else
                            {
                                typeName = "武器";
                            }
                            // This y is provisional; in the non-return path the layout code below
                            // positions the description again.
                            this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(123f, -36.3f, 0f);
                            iconName = "Icon_WQ";
                        }
                        // A body item uses three rows: defense in row 2, HP in row 3 and life
                        // regeneration in row 4. Only row 5 is hidden.
                        if (slotName == "EqumentMainBody")
                        {
                            string defendText = string.Empty;
                            string lifeLimitText = string.Empty;
                            string lifeRevertText = string.Empty;
                            string baseDefendValue = this.SelectimroleProps.GetBaseDefendValue();
                            int defendValue = this.SelectimroleProps.GetDefendValue();
                            string defendValueText = defendValue.ToString();
                            defendText = defendValueText;
                            string strengthenDefendValue = this.SelectimroleProps.GetStrengthenDefendValue();
                            if (!string.IsNullOrEmpty(strengthenDefendValue) && strengthenDefendValue != "0")
                            {
                                defendText = string.Concat(new string[]
                                {
                                    defendText,
                                    "  (",
                                    baseDefendValue,
                                    "[54FF38FF]+",
                                    strengthenDefendValue,
                                    "[-])"
                                });
                            }
                            string baseLifeLimit = this.SelectimroleProps.GetBaseLifeLimit();
                            int lifeLimitValue = this.SelectimroleProps.GetLifeLimitValue();
                            string lifeLimitValueText = lifeLimitValue.ToString();
                            lifeLimitText = lifeLimitValueText;
                            string strengthenifeLimit = this.SelectimroleProps.GetStrengthenifeLimit();
                            if (!string.IsNullOrEmpty(strengthenifeLimit) && strengthenifeLimit != "0")
                            {
                                lifeLimitText = string.Concat(new string[]
                                {
                                    lifeLimitText,
                                    "  (",
                                    baseLifeLimit,
                                    "[54FF38FF]+",
                                    strengthenifeLimit,
                                    "[-])"
                                });
                            }
                            string baseLifeRevertSpeed = this.SelectimroleProps.GetBaseLifeRevertSpeed();
                            // The regeneration total comes from the entity returned by
                            // ConvertToEntity(0f) and is formatted with one decimal. The base and
                            // bonus parts come as strings from the item.
                            float lifeRevertSpeed = this.SelectimroleProps.Attribute.ConvertToEntity(0f).LifeRevertSpeed;
                            string lifeRevertSpeedText = lifeRevertSpeed.ToString("f1");
                            lifeRevertText = lifeRevertSpeedText;
                            string strengthenLifeRevertSpeed = this.SelectimroleProps.GetStrengthenLifeRevertSpeed();
                            if (!string.IsNullOrEmpty(strengthenLifeRevertSpeed) && strengthenLifeRevertSpeed != "0")
                            {
                                lifeRevertText = string.Concat(new string[]
                                {
                                    lifeRevertText,
                                    "  (",
                                    baseLifeRevertSpeed,
                                    "[54FF38FF]+",
                                    strengthenLifeRevertSpeed,
                                    "[-])"
                                });
                            }
                            this.AttributeIntroduces.transform.GetChild(4).transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_LifeRegeneration") + ":" + lifeRevertText;
                            this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + defendText;
                            this.AttributeIntroduces.transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_HP") + ":" + lifeLimitText;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = true;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = true;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = true;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 1f;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 1f;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 1f;
                            string otherAttributes = this.SelectimroleProps.Attribute.GetOtherAttributes();
                            this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = otherAttributes;
                            if (LGame.CurrentLanguage == "EN")
                            {
                                typeName = "Corpo";
                            }
                            else
                            {
                                typeName = "作战服";
                            }
                            this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(123f, -36.3f, 0f);
                            iconName = "Icon_YF";
                        }
                        // Boots use two rows, defense in row 2 and energy regeneration in row 3,
                        // with rows 4 and 5 disabled and hidden.
                        if (slotName == "EqumentMainBoots")
                        {
                            string bootsDefendText = string.Empty;
                            string energyRevertText = string.Empty;
                            string bootsBaseDefendValue = this.SelectimroleProps.GetBaseDefendValue();
                            int bootsDefendValue = this.SelectimroleProps.GetDefendValue();
                            string bootsDefendValueText = bootsDefendValue.ToString();
                            bootsDefendText = bootsDefendValueText;
                            string strengthenDefendValue = this.SelectimroleProps.GetStrengthenDefendValue();
                            if (!string.IsNullOrEmpty(strengthenDefendValue) && strengthenDefendValue != "0")
                            {
                                bootsDefendText = string.Concat(new string[]
                                {
                                    bootsDefendText,
                                    "  (",
                                    bootsBaseDefendValue,
                                    "[54FF38FF]+",
                                    strengthenDefendValue,
                                    "[-])"
                                });
                            }
                            string baseEnergyRevertSpeed = this.SelectimroleProps.GetBaseEnergyRevertSpeed();
                            // The energy total is taken the same way as the body's life
                            // regeneration: through ConvertToEntity(0f), with one decimal.
                            string energyRegeneration = this.SelectimroleProps.Attribute.ConvertToEntity(0f).EnergyRevertSpeed.ToString("f1");
                            string energyRevertValueText = energyRegeneration;
                            energyRevertText = energyRevertValueText;
                            string strengthenEnergyRevertSpeed = this.SelectimroleProps.GetStrengthenEnergyRevertSpeed();
                            if (!string.IsNullOrEmpty(strengthenEnergyRevertSpeed) && strengthenEnergyRevertSpeed != "0")
                            {
                                energyRevertText = string.Concat(new string[]
                                {
                                    energyRevertText,
                                    "  (",
                                    baseEnergyRevertSpeed,
                                    "[54FF38FF]+",
                                    strengthenEnergyRevertSpeed,
                                    "[-])"
                                });
                            }
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = true;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = true;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 1f;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 1f;
                            this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_DEF") + ":" + bootsDefendText;
                            this.AttributeIntroduces.transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = LOtherLanguageInfo.GetValue("AttributeIntroduces_EnergyRegeneration") + ":" + energyRevertText;
                            string otherAttributes = this.SelectimroleProps.Attribute.GetOtherAttributes();
                            this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = otherAttributes;
                            if (LGame.CurrentLanguage == "EN")
                            {
                                typeName = "Botas";
                            }
                            else
                            {
                                typeName = "作战靴";
                            }
                            this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(123f, -36.3f, 0f);
                            iconName = "Icon_XZ";
                        }
                        // Component slots 01 to 03 show no stat rows, only the other-attributes
                        // text. The null check skips this block when SelectimroleProps is null.
                        if (this.SelectimroleProps != null && (slotName == "EqumentMainComponent01" || slotName == "EqumentMainComponent02" || slotName == "EqumentMainComponent03"))
                        {
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                            string otherAttributes = this.SelectimroleProps.Attribute.GetOtherAttributes();
                            this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = otherAttributes;
                            if (LGame.CurrentLanguage == "EN")
                            {
                                typeName = "Componente Extensor";
                            }
                            else
                            {
                                typeName = "扩展组件";
                            }
                            this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(123f, 7f, 0f);
                            iconName = "Icon_ZJ";
                        }
                        // Fashion items show no rows and no extra text, and they use the same icon
                        // name as body items.
                        if (slotName == "EqumentMainFashion")
                        {
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = false;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                            if (LGame.CurrentLanguage == "EN")
                            {
                                typeName = "Moda";
                            }
                            else
                            {
                                typeName = "休闲装";
                            }
                            this.AttributeIntroduces.transform.GetChild(6).localPosition = new Vector3(123f, 7f, 0f);
                            this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                            iconName = "Icon_YF";
                        }
                        // When NewUICtr's EnumOperationSelect is return, the panel is blanked
                        // after the slot blocks have run, so none of their title, rows or texts
                        // stay visible. The type label is not cleared here.
                        if (this.Father.GetComponent<NewUICtr>().EnumOperationSelect == "return")
                        {
                            this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
                            this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                            this.ItemObjPic.SetActive(false);
                        }
                        else
                        {
                            // Equipment gets its title colored by GetPropColor and a subtitle
                            // under it. A consumable, for which SelectimroleProps is null, only
                            // gets its name.
                            if (this.SelectimroleProps != null)
                            {
                                // levelText holds the item's Level. It feeds the level subtitle
                                // and the non-CH count subtitle below.
                                int propsLevel = this.SelectimroleProps.Level;
                                levelText = propsLevel.ToString();
                                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = propsEntity.Name;
                                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().color = this.GetPropColor(this.SelectimroleProps);
                                // Props ID 297 gets a count subtitle instead of a level. In CH it
                                // is built from RoleStatus.KilledCharCount; in other languages it
                                // is built from levelText. It is drawn in white.
                                if (this.SelectimroleProps.PropsID == 297)
                                {
                                    if (LGame.CurrentLanguage == "CH")
                                    {
                                        this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "击杀数 :" + this.RoleStatus.KilledCharCount;
                                        this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().color = Color.white;
                                    }
                                    else
                                    {
                                        this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "Mortes: " + levelText;
                                        this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().color = Color.white;
                                    }
                                }
                                else if (this.SelectimroleProps.Type == EquipmentType.Weapon || this.SelectimroleProps.Type == EquipmentType.Body || this.SelectimroleProps.Type == EquipmentType.Boots)
                                {
                                    if (this.SelectimroleProps != null)
                                    {
                                        // Weapon, body and boots get their Level as a subtitle
                                        // with a language-specific prefix. Other equipment types
                                        // get no subtitle, since it was cleared at the start of
                                        // this branch.
                                        if (LGame.CurrentLanguage == "CH")
                                        {
                                            this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "强化等级:" + levelText;
                                        }
                                        else
                                        {
                                            this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "Nível + " + levelText;
                                        }
                                        // The subtitle copies the title's color, which was just
                                        // set from GetPropColor.
                                        this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().color = this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().color;
                                    }
                                }
                            }
                            else if (propsEntity != null)
                            {
                                // The title color is not reset on this path, so a consumable's
                                // name keeps whatever color the title last had.
                                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = propsEntity.Name;
                            }
                            // typeName is final only at this point, after the slot block. This
                            // rewrite is what gives equipment its type. If typeName is empty, for
                            // example for an unmatched slot name, the label shows ().
                            this.AttributeIntroduces.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "(" + typeName + ")";
                            if (propsEntity != null)
                            {
                                // The description is written again with @ replaced, and the icon
                                // shows the sprite chosen by the slot block.
                                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = propsEntity.Description;
                                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text.Replace('@', '\n');
                                this.ItemObjPic.SetActive(true);
                                this.ItemObjPic.GetComponent<UISprite>().spriteName = iconName;
                            }
                            else
                            {
                                // With no entity, the title, rows, description, extra text and
                                // icon are all cleared.
                                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                                this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                                this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                                this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                                this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
                                this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                                this.ItemObjPic.SetActive(false);
                            }
                            // The description is centered below the rows. posY starts 25 below row
                            // 2's y. lineCount estimates the number of text lines as label height
                            // divided by font size, truncated.
                            float posY = this.AttributeIntroduces.transform.GetChild(2).transform.localPosition.y - 25f;
                            UILabel descriptionLabel = this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>();
                            float labelHeight = descriptionLabel.localSize.y;
                            float fontSize = (float)descriptionLabel.fontSize;
                            int lineCount = (int)(labelHeight / fontSize);
                            // When row 2 is not showing, the description is anchored under the
                            // title instead. Not showing means empty text, alpha exactly 0, or a
                            // disabled sprite. The anchor is the title y minus half the font size
                            // (integer division) minus 15.
                            if (string.IsNullOrEmpty(this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text) || this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha == 0f || !this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled)
                            {
                                posY = this.AttributeIntroduces.transform.GetChild(1).transform.localPosition.y - (float)(descriptionLabel.fontSize / 2) - 15f;
                            }
                            // The center moves down by half the text height. For example, a title
                            // at y 82.34 with fontSize 20 and label height 60 gives lineCount 3.
                            // posY is then 82.34 - 10 - 15 = 57.34, and 57.34 - 30 = 27.34 after
                            // this line.
                            posY -= fontSize * (float)lineCount / 2f;
                            this.AttributeIntroduces.transform.GetChild(6).transform.localPosition = new Vector3(111f, posY, 0f);
                            posY = this.AttributeIntroduces.transform.GetChild(6).transform.localPosition.y;
                            // Child 7 goes a further half text height plus 30 below the
                            // description's center; in that example, 27.34 - 30 - 30 = -32.66.
                            posY = posY - fontSize * (float)lineCount / 2f - 30f;
                            this.AttributeIntroduces.transform.GetChild(7).transform.localPosition = new Vector3(111f, posY, 0f);
                            // Rows 3, 4 and 5 are chained to the right of rows 2, 3 and 4 in turn,
                            // all on y 46. Each starts at the previous row's x plus that row's
                            // label width plus 30. For example, row 2 at x -258 with label width
                            // 100 puts row 3 at -128.
                            for (int j = 0; j < 3; j++)
                            {
                                int childWidth = this.AttributeIntroduces.transform.GetChild(2 + j).GetChild(0).GetComponent<UILabel>().width;
                                this.AttributeIntroduces.transform.GetChild(2 + j).GetChild(0).localPosition = new Vector3((float)(childWidth / 2 + 10), 1f, 0f);
                                float childX = this.AttributeIntroduces.transform.GetChild(2 + j).localPosition.x;
                                this.AttributeIntroduces.transform.GetChild(3 + j).localPosition = new Vector3(childX + (float)childWidth + 30f, 46f, 0f);
                            }
                        }
                        // These checks run after the return and layout code, so they apply in both
                        // cases. For component slot 01, rows 2 to 5 are hidden once more.
                        if (slotName == "EqumentMainComponent01")
                        {
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                        }
                        // The hotbar slot ends with its rows hidden and its description and extra
                        // text cleared. Outside the return case, only the name, the type and the
                        // icon written earlier remain.
                        if (slotName == "EqumentMainHotbar01")
                        {
                            this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                            this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
                            this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                        }
                    }
                    else
                    {
                        // UIEqment blanks the whole detail panel: type label, title, subtitle,
                        // rows 2 to 5, both texts and the icon.
                        this.AttributeIntroduces.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                        this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                        this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                        this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                        this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                        this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                        this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
                        this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                        this.ItemObjPic.SetActive(false);
                    }
                }
            }
            // This writes this.levelTitle and this.expTitle to the two main labels. It only runs on
            // paths that fall through to this line; the branches above that return early skip it.
            this.AttributeNumberMain.GetComponent<UILabel>().text = this.levelTitle;
            this.AttributeNumberSecondary.GetComponent<UILabel>().text = this.expTitle;
        }
        catch
        {
            // The catch only touches the panel while this object and NewUICtr's AttributeNumberUI
            // are both active in the hierarchy. It clears the same parts as the UIEqment branch,
            // and the two main labels keep whatever they showed before.
            if (base.gameObject.activeInHierarchy && this.Father.GetComponent<NewUICtr>().AttributeNumberUI.activeInHierarchy)
            {
                this.AttributeIntroduces.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                this.AttributeIntroduces.transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                this.AttributeIntroduces.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = string.Empty;
                this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 0f;
                this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 0f;
                this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 0f;
                this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 0f;
                this.AttributeIntroduces.transform.GetChild(6).GetComponent<UILabel>().text = string.Empty;
                this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
                this.ItemObjPic.SetActive(false);
            }
        }
    }
}
