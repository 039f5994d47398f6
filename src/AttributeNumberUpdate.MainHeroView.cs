using Assets.Scripts.Model.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity calls Update on this component once per frame while it is enabled, so both stat panels are
/// rewritten every frame from the hero's current property values.
/// </summary>
public class AttributeNumberUpdate : MonoBehaviour
{
    /// <summary>
    /// Each child is looked up again by name on every call, and nothing is cached between frames.
    /// If either panel or any named child is absent, Find returns null and the later GetComponent
    /// or text access throws, which stops the rest of this frame's refresh.
    /// </summary>
    private void Update()
    {
        EMainInterface eMainInterface = EMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.ID == (int)UIConfig.EquipFrame);
        EMainInterface eMainInterface2 = EMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.ID == (int)UIConfig.AttributeFrame);
        // The child names must match the panel's entries exactly, including the spellings
        // "Critial" and "Destory". Renaming an object in the panel without changing the string
        // here leaves the lookup null.
        EMainInterface eMainInterface3 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHp");
        EMainInterface eMainInterface4 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMp");
        EMainInterface eMainInterface5 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberAttack");
        EMainInterface eMainInterface6 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDefence");
        EMainInterface eMainInterface7 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritial");
        EMainInterface eMainInterface8 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritialNumber");
        EMainInterface eMainInterface9 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberTolerance");
        EMainInterface eMainInterface10 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDestory");
        EMainInterface eMainInterface11 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSunder");
        EMainInterface eMainInterface12 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHpRevertSpeed");
        EMainInterface eMainInterface13 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMpRevertSpeed");
        EMainInterface eMainInterface14 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMoveSpeed");
        EMainInterface eMainInterface15 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberJumpNumber");
        EMainInterface eMainInterface16 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSwordDamageAdd");
        EMainInterface eMainInterface17 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageAdd");
        EMainInterface eMainInterface18 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageDerate");
        EMainInterface eMainInterface19 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageAdd");
        EMainInterface eMainInterface20 = eMainInterface.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageDerate");
        eMainInterface3.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Hp.Value).ToString();
        eMainInterface4.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Mp.Value).ToString();
        eMainInterface5.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Attack.Value.Rounding(1).ToString();
        eMainInterface6.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Defence.Value.Rounding(1).ToString();
        // Critical is stored as a fraction. Anything above 1.0 shows as a flat "100%", so 1.25 is
        // displayed as 100% and not 125%.
        if (EntityFactory.MainHeroView.Property.Critical.Value * 100f > 100f)
        {
            eMainInterface7.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else if (EntityFactory.MainHeroView.Property.Critical.Value >= 0f)
        {
            eMainInterface7.GetComponent<Text>().text = HeroComputer.CriticalChange(EntityFactory.MainHeroView.Property.Critical.Value).Rounding(0) + "%";
        }
        else
        {
            eMainInterface7.GetComponent<Text>().text = "0%";
        }
        // CriticalIncrement is shown unscaled with one decimal, so a stored 150 reads "150%" while
        // a stored 1.5 reads "1.5%".
        eMainInterface8.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.CriticalIncrement.Value.Rounding(1) + "%";
        // CriticalDefence is capped at 100% the same way as Critical, but there is no separate
        // branch for negatives; any value at or below 1.0 goes through DecreaseHpHanity2Money.
        if (EntityFactory.MainHeroView.Property.CriticalDefence.Value * 100f > 100f)
        {
            eMainInterface9.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else
        {
            eMainInterface9.GetComponent<Text>().text = HeroComputer.DecreaseHpHanity2Money(EntityFactory.MainHeroView.Property.CriticalDefence.Value).Rounding(0) + "%";
        }
        // In this panel Destroy is capped at 100%. For example, 0.4 shows "40%" and 1.3 shows
        // "100%".
        if (EntityFactory.MainHeroView.Property.Destroy.Value * 100f > 100f)
        {
            eMainInterface10.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else
        {
            eMainInterface10.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Destroy.Value * 100f).Rounding(0) + "%";
        }
        // Sunder and the remaining fractional stats are multiplied by 100 with no cap, so 1.5
        // shows "150%" and negative values show as negative percentages.
        eMainInterface11.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Sunder.Value * 100f).Rounding(0) + "%";
        // The regeneration rates keep one decimal after scaling, so 0.0125 shows "1.3%" or "1.2%",
        // depending on how Rounding treats the halfway case.
        eMainInterface12.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.HpRevert.Value * 100f).Rounding(1) + "%";
        eMainInterface13.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.MpRevert.Value * 100f).Rounding(1) + "%";
        // Speed and MaxNumberOfJumps are not multiplied by 100 but still get a "%" suffix. A
        // stored 2 jumps reads "2%".
        eMainInterface14.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Speed.Value.Rounding(2) + "%";
        eMainInterface15.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.MaxNumberOfJumps.Value.Rounding(2) + "%";
        eMainInterface16.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.SwordDamageAdd.Value * 100f).Rounding(0) + "%";
        eMainInterface17.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageAdd.Value * 100f).Rounding(0) + "%";
        eMainInterface18.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageDerate.Value * 100f).Rounding(0) + "%";
        eMainInterface19.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageAdd.Value * 100f).Rounding(0) + "%";
        eMainInterface20.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageDerate.Value * 100f).Rounding(0) + "%";
        // The same variables are reused for the attribute panel's children. From here on, every
        // write goes to the second panel, not the equipment panel.
        eMainInterface3 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHp");
        eMainInterface4 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMp");
        eMainInterface5 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberAttack");
        eMainInterface6 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDefence");
        eMainInterface7 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritial");
        eMainInterface8 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberCritialNumber");
        eMainInterface9 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberTolerance");
        eMainInterface10 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDestory");
        eMainInterface11 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSunder");
        eMainInterface12 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberHpRevertSpeed");
        eMainInterface13 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMpRevertSpeed");
        eMainInterface14 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberMoveSpeed");
        eMainInterface15 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberJumpNumber");
        eMainInterface16 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberSwordDamageAdd");
        eMainInterface17 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageAdd");
        eMainInterface18 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberBlowDamageDerate");
        eMainInterface19 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageAdd");
        eMainInterface20 = eMainInterface2.mEMainInterFaceList.Find((EMainInterface c) => c.Name == "AttributeNumberDamageDerate");
        eMainInterface3.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Hp.Value).ToString();
        eMainInterface4.GetComponent<Text>().text = Mathf.RoundToInt(EntityFactory.MainHeroView.Property.Mp.Value).ToString();
        eMainInterface5.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Attack.Value.Rounding(1).ToString();
        eMainInterface6.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Defence.Value.Rounding(1).ToString();
        // The Critical and CriticalDefence branches below repeat the equipment panel's rules, so
        // both panels show the same text for these two stats.
        if (EntityFactory.MainHeroView.Property.Critical.Value * 100f > 100f)
        {
            eMainInterface7.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else if (EntityFactory.MainHeroView.Property.Critical.Value >= 0f)
        {
            eMainInterface7.GetComponent<Text>().text = HeroComputer.CriticalChange(EntityFactory.MainHeroView.Property.Critical.Value).Rounding(0) + "%";
        }
        else
        {
            eMainInterface7.GetComponent<Text>().text = "0%";
        }
        eMainInterface8.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.CriticalIncrement.Value.Rounding(1) + "%";
        if (EntityFactory.MainHeroView.Property.CriticalDefence.Value * 100f > 100f)
        {
            eMainInterface9.GetComponent<Text>().text = 100.ToString() + "%";
        }
        else
        {
            eMainInterface9.GetComponent<Text>().text = HeroComputer.DecreaseHpHanity2Money(EntityFactory.MainHeroView.Property.CriticalDefence.Value).Rounding(0) + "%";
        }
        // Unlike the equipment panel, Destroy has no 100% cap here, so a value of 1.3 shows "130%"
        // in this panel while the equipment panel shows "100%".
        eMainInterface10.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Destroy.Value * 100f).Rounding(0) + "%";
        eMainInterface11.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.Sunder.Value * 100f).Rounding(0) + "%";
        eMainInterface12.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.HpRevert.Value * 100f).Rounding(1) + "%";
        eMainInterface13.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.MpRevert.Value * 100f).Rounding(1) + "%";
        eMainInterface14.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.Speed.Value.Rounding(2) + "%";
        eMainInterface15.GetComponent<Text>().text = EntityFactory.MainHeroView.Property.MaxNumberOfJumps.Value.Rounding(2) + "%";
        eMainInterface16.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.SwordDamageAdd.Value * 100f).Rounding(0) + "%";
        eMainInterface17.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageAdd.Value * 100f).Rounding(0) + "%";
        eMainInterface18.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.PulseDamageDerate.Value * 100f).Rounding(0) + "%";
        eMainInterface19.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageAdd.Value * 100f).Rounding(0) + "%";
        eMainInterface20.GetComponent<Text>().text = (EntityFactory.MainHeroView.Property.DamageDerate.Value * 100f).Rounding(0) + "%";
    }
}
