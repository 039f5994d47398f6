/*
 * Every frame, copies the main hero's current stats into two UI panels, the equip frame and the
 * attribute frame, as text in named labels. Panels are found by ID in the static
 * EMainInterface.mEMainInterFaceList, and labels by exact Name in each panel's own
 * mEMainInterFaceList, so every lookup repeats on each Update. All values come from
 * EntityFactory.MainHeroView.Property. Fractional stats are multiplied by 100 and shown with a "%"
 * suffix, and a few are capped at 100%. The two panels get the same text except for the Destroy
 * label, which is capped only in the equip frame.
 */
using Assets.Scripts.Model.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component whose only work is the per-frame label refresh in Update; it keeps no fields, so
/// each refresh starts from fresh lookups.
/// </summary>
public class AttributeNumberUpdate : MonoBehaviour
{
    /// <summary>
    /// Runs every rendered frame while the component is enabled, so the text always reflects the
    /// latest Property values, at the cost of about forty list searches per frame.
    /// </summary>
    private void Update()
    {
        // List.Find returns null when no entry has this ID; the panel must exist before this
        // component updates, or the child lookups that follow throw a NullReferenceException.
        EMainInterface equipFrame = EMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.ID == (int)UIConfig.EquipFrame);
        EMainInterface attributeFrame = EMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.ID == (int)UIConfig.AttributeFrame);
        // Names are compared exactly, including the spellings "AttributeNumberCritial" and
        // "AttributeNumberDestory" used below, so they must match the scene's label names
        // character for character. A missing label gives null and the GetComponent call on it
        // throws.
        EMainInterface hpLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHp");
        EMainInterface mpLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMp");
        EMainInterface attackLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberAttack");
        EMainInterface defenceLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDefence");
        EMainInterface criticalLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritial");
        EMainInterface criticalNumberLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritialNumber");
        EMainInterface toleranceLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberTolerance");
        EMainInterface destroyLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDestory");
        EMainInterface sunderLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSunder");
        EMainInterface hpRevertSpeedLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHpRevertSpeed");
        EMainInterface mpRevertSpeedLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMpRevertSpeed");
        EMainInterface moveSpeedLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMoveSpeed");
        EMainInterface jumpNumberLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberJumpNumber");
        EMainInterface swordDamageAddLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSwordDamageAdd");
        EMainInterface blowDamageAddLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageAdd");
        EMainInterface blowDamageDerateLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageDerate");
        EMainInterface damageAddLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageAdd");
        EMainInterface damageDerateLabel = equipFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageDerate");
        // Hp and Mp are shown as whole numbers. Mathf.RoundToInt rounds halves to the even
        // integer, so both 99.5 and 100.5 display as "100".
        hpLabel.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Hp.Value).ToString();
        mpLabel.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Mp.Value).ToString();
        // Attack and Defence go through the Rounding extension with argument 1 and carry no "%"
        // suffix.
        attackLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Attack.Value.Rounding(1).ToString();
        defenceLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Defence.Value.Rounding(1).ToString();
        // Three cases for the critical stat. A value of 1.2 gives 120 > 100 and shows "100%". A
        // value of -0.1 fails both tests and shows "0%". Anything from 0 up to 1 is passed through
        // HeroComputer.CriticalChange and shown with Rounding(0).
        if (EntityFactory.MainHeroView.Property.Critical.Value * 100f > 100f)
        {
            criticalLabel.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else if (EntityFactory.MainHeroView.Property.Critical.Value >= 0f)
        {
            criticalLabel.GetComponent<Text>().text = HeroComputer.CriticalChange(EntityFactory.MainHeroView.Property.Critical.Value).Rounding(0) + "%";
        }
        else
        {
            criticalLabel.GetComponent<Text>().text = "0%";
        }
        // CriticalIncrement is not multiplied by 100 before the "%" suffix, unlike the ratio stats
        // further down.
        criticalNumberLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.CriticalIncrement.Value.Rounding(1) + "%";
        // Only the upper cap is checked here. A CriticalDefence of 1.5 shows "100%", while any
        // value up to 1, negative ones included, goes through HeroComputer.DecreaseHpHanity2Money.
        if (EntityFactory.MainHeroView.Property.CriticalDefence.Value * 100f > 100f)
        {
            toleranceLabel.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else
        {
            toleranceLabel.GetComponent<Text>().text = HeroComputer.DecreaseHpHanity2Money(EntityFactory.MainHeroView.Property.CriticalDefence.Value).Rounding(0) + "%";
        }
        // In this panel Destroy is capped at 100%. For example, 1.3 gives 130, which exceeds 100
        // and shows "100%". A value of 0.456 gives 45.6, which is passed to Rounding(0).
        if (EntityFactory.MainHeroView.Property.Destroy.Value * 100f > 100f)
        {
            destroyLabel.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else
        {
            destroyLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Destroy.Value * 100f).Rounding(0) + "%";
        }
        // The stats from here on are ratios scaled by 100 with no cap: 0.25 becomes 25, and the HP
        // and MP regeneration rates below keep one Rounding digit instead of zero.
        sunderLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Sunder.Value * 100f).Rounding(0) + "%";
        hpRevertSpeedLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.HpRevert.Value * 100f).Rounding(1) + "%";
        mpRevertSpeedLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.MpRevert.Value * 100f).Rounding(1) + "%";
        // Speed and MaxNumberOfJumps are shown as their raw values after Rounding(2), with "%"
        // appended but no multiplication by 100.
        moveSpeedLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Speed.Value.Rounding(2) + "%";
        jumpNumberLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.MaxNumberOfJumps.Value.Rounding(2) + "%";
        // The sword, pulse and general damage bonus and reduction values all use the same
        // multiply-by-100, Rounding(0) and "%" pattern.
        swordDamageAddLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.SwordDamageAdd.Value * 100f).Rounding(0) + "%";
        blowDamageAddLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageAdd.Value * 100f).Rounding(0) + "%";
        blowDamageDerateLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageDerate.Value * 100f).Rounding(0) + "%";
        damageAddLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageAdd.Value * 100f).Rounding(0) + "%";
        damageDerateLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageDerate.Value * 100f).Rounding(0) + "%";
        // The second pass reuses the same local variables, now pointed at the attribute frame's
        // labels of the same names. A label missing from this panel throws even though the equip
        // frame lookup succeeded.
        hpLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHp");
        mpLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMp");
        attackLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberAttack");
        defenceLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDefence");
        criticalLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritial");
        criticalNumberLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritialNumber");
        toleranceLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberTolerance");
        destroyLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDestory");
        sunderLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSunder");
        hpRevertSpeedLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHpRevertSpeed");
        mpRevertSpeedLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMpRevertSpeed");
        moveSpeedLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMoveSpeed");
        jumpNumberLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberJumpNumber");
        swordDamageAddLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSwordDamageAdd");
        blowDamageAddLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageAdd");
        blowDamageDerateLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageDerate");
        damageAddLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageAdd");
        damageDerateLabel = attributeFrame.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageDerate");
        // This repeats the equip-frame formatting, so any change to how a stat is shown has to be
        // made in both passes to keep the panels identical.
        hpLabel.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Hp.Value).ToString();
        mpLabel.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Mp.Value).ToString();
        attackLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Attack.Value.Rounding(1).ToString();
        defenceLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Defence.Value.Rounding(1).ToString();
        // This is the same three-way critical clamp as in the equip frame: above 100% shows
        // "100%", zero to one goes through CriticalChange, and negative values show "0%".
        if (EntityFactory.MainHeroView.Property.Critical.Value * 100f > 100f)
        {
            criticalLabel.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else if (EntityFactory.MainHeroView.Property.Critical.Value >= 0f)
        {
            criticalLabel.GetComponent<Text>().text = HeroComputer.CriticalChange(EntityFactory.MainHeroView.Property.Critical.Value).Rounding(0) + "%";
        }
        else
        {
            criticalLabel.GetComponent<Text>().text = "0%";
        }
        criticalNumberLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.CriticalIncrement.Value.Rounding(1) + "%";
        // The Tolerance label uses the same upper-only cap as the first pass, with no separate
        // branch for negative values.
        if (EntityFactory.MainHeroView.Property.CriticalDefence.Value * 100f > 100f)
        {
            toleranceLabel.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else
        {
            toleranceLabel.GetComponent<Text>().text = HeroComputer.DecreaseHpHanity2Money(EntityFactory.MainHeroView.Property.CriticalDefence.Value).Rounding(0) + "%";
        }
        // Here Destroy has no 100% cap, so a value of 1.3 shows "130%" in this panel while the
        // equip frame shows "100%".
        destroyLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Destroy.Value * 100f).Rounding(0) + "%";
        sunderLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Sunder.Value * 100f).Rounding(0) + "%";
        hpRevertSpeedLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.HpRevert.Value * 100f).Rounding(1) + "%";
        mpRevertSpeedLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.MpRevert.Value * 100f).Rounding(1) + "%";
        // As in the first pass, the Speed and jump count labels are shown unscaled after
        // Rounding(2), with the "%" suffix.
        moveSpeedLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Speed.Value.Rounding(2) + "%";
        jumpNumberLabel.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.MaxNumberOfJumps.Value.Rounding(2) + "%";
        swordDamageAddLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.SwordDamageAdd.Value * 100f).Rounding(0) + "%";
        blowDamageAddLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageAdd.Value * 100f).Rounding(0) + "%";
        blowDamageDerateLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageDerate.Value * 100f).Rounding(0) + "%";
        damageAddLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageAdd.Value * 100f).Rounding(0) + "%";
        // DamageDerate is the last label written, and with it the attribute frame pass ends.
        // Nothing is cached between frames, so the next Update repeats both passes in full.
        damageDerateLabel.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageDerate.Value * 100f).Rounding(0) + "%";
    }
}
