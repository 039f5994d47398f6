/*
 * Fills a character attribute panel once, when the component wakes. It asks the shared
 * MainUICanvasMono instance to refresh two interface entries, then reads that instance's attribute
 * list and pulls Text elements out of it: two by numeric ID and the rest by object name. Each
 * element's GameObject is deactivated, and its text is then set from static PropertyMgr lookups
 * keyed by E_Temp_Attribute_Type. The class has no other methods, so the displayed values reflect
 * PropertyMgr only at the moment Awake runs. MainUICanvasMono.Instance must already be set before
 * this component wakes.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using UnityEngine.UI;

public class AttributeNumberUpdate : MonoBehaviour
{
    /// <summary>
    /// Unity does not guarantee Awake order between objects unless script execution order is
    /// configured, so this can fail if it runs before MainUICanvasMono sets Instance.
    /// </summary>
    void Awake()
    {
        List<EMainInterfaceType> types = new List<EMainInterfaceType>();
        types.Add(EMainInterfaceType.Interface085);
        types.Add(EMainInterfaceType.Interface086);
        // RefreshProperty is called before AttributeMainInterface is read, so the lookups below
        // see the list as it stands after this refresh.
        MainUICanvasMono.Instance.RefreshProperty(types);
        List<EMainInterface> mainInterface = MainUICanvasMono.Instance.AttributeMainInterface;

        // List.Find returns null when nothing matches, and "as Text" gives null when the match is
        // not a Text. Either case makes the SetActive calls below throw NullReferenceException, so
        // every ID and name here must be present as a Text.
        Text hp = mainInterface.Find(c => c.ID == 85) as Text;
        Text mp = mainInterface.Find(c => c.ID == 86) as Text;
        // Name matching uses ordinary string equality, which is exact and case-sensitive, so each
        // string must equal the element's Name exactly as written here.
        Text AttributeNumberHp = mainInterface.Find(c => c.Name == "AttributeNumberHp") as Text;
        Text AttributeNumberMp = mainInterface.Find(c => c.Name == "AttributeNumberMp") as Text;
        Text AttributeNumberAttack = mainInterface.Find(c => c.Name == "AttributeNumberAttack") as Text;
        Text AttributeNumberDefence = mainInterface.Find(c => c.Name == "AttributeNumberDefence") as Text;
        Text AttributeNumberCritial = mainInterface.Find(c => c.Name == "AttributeNumberCritial") as Text;
        Text AttributeNumberCritialNumber = mainInterface.Find(c => c.Name == "AttributeNumberCritialNumber") as Text;
        Text AttributeNumberTolerance = mainInterface.Find(c => c.Name == "AttributeNumberTolerance") as Text;
        Text AttributeNumberDestory = mainInterface.Find(c => c.Name == "AttributeNumberDestory") as Text;
        Text AttributeNumberSunder = mainInterface.Find(c => c.Name == "AttributeNumberSunder") as Text;
        Text AttributeNumberHpRevertSpeed = mainInterface.Find(c => c.Name == "AttributeNumberHpRevertSpeed") as Text;
        Text AttributeNumberMpRevertSpeed = mainInterface.Find(c => c.Name == "AttributeNumberMpRevertSpeed") as Text;
        Text AttributeNumberMoveSpeed = mainInterface.Find(c => c.Name == "AttributeNumberMoveSpeed") as Text;
        Text AttributeNumberJumpNumber = mainInterface.Find(c => c.Name == "AttributeNumberJumpNumber") as Text;
        Text AttributeNumberSwordDamageAdd = mainInterface.Find(c => c.Name == "AttributeNumberSwordDamageAdd") as Text;
        Text AttributeNumberBlowDamageAdd = mainInterface.Find(c => c.Name == "AttributeNumberBlowDamageAdd") as Text;
        Text AttributeNumberBlowDamageDerate = mainInterface.Find(c => c.Name == "AttributeNumberBlowDamageDerate") as Text;
        Text AttributeNumberDamageAdd = mainInterface.Find(c => c.Name == "AttributeNumberDamageAdd") as Text;
        Text AttributeNumberDamageDerate = mainInterface.Find(c => c.Name == "AttributeNumberDamageDerate") as Text;

        // Every element is hidden before its text is assigned. Deactivating a GameObject does not
        // block the text assignments that follow, so the values are stored while the objects stay
        // hidden.
        hp.gameObject.SetActive(false);
        mp.gameObject.SetActive(false);
        AttributeNumberHp.gameObject.SetActive(false);
        AttributeNumberMp.gameObject.SetActive(false);
        AttributeNumberAttack.gameObject.SetActive(false);
        AttributeNumberDefence.gameObject.SetActive(false);
        AttributeNumberCritial.gameObject.SetActive(false);
        AttributeNumberCritialNumber.gameObject.SetActive(false);
        AttributeNumberTolerance.gameObject.SetActive(false);
        AttributeNumberDestory.gameObject.SetActive(false);
        AttributeNumberSunder.gameObject.SetActive(false);
        AttributeNumberHpRevertSpeed.gameObject.SetActive(false);
        AttributeNumberMpRevertSpeed.gameObject.SetActive(false);
        AttributeNumberMoveSpeed.gameObject.SetActive(false);
        AttributeNumberJumpNumber.gameObject.SetActive(false);
        AttributeNumberSwordDamageAdd.gameObject.SetActive(false);
        AttributeNumberBlowDamageAdd.gameObject.SetActive(false);
        AttributeNumberBlowDamageDerate.gameObject.SetActive(false);
        AttributeNumberDamageAdd.gameObject.SetActive(false);
        AttributeNumberDamageDerate.gameObject.SetActive(false);

        // The two ID-based labels use GetAttribute, while the named labels use
        // GetCurrentAttribute. As a result, hp and mp show a different lookup than
        // AttributeNumberHp and AttributeNumberMp, even though they share the FateHP and FateMP
        // keys.
        hp.text = PropertyMgr.GetAttribute(E_Temp_Attribute_Type.FateHP).ToString();
        mp.text = PropertyMgr.GetAttribute(E_Temp_Attribute_Type.FateMP).ToString();
        AttributeNumberHp.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateHP).ToString();
        AttributeNumberMp.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateMP).ToString();
        AttributeNumberAttack.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateAttack).ToString();
        AttributeNumberDefence.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateDefence).ToString();
        // The "%" suffix is appended to the ToString output with no scaling: a value of 15 shows
        // as "15%", and 0.15 would show as "0.15%".
        AttributeNumberCritial.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateCritical).ToString()+"%";
        AttributeNumberCritialNumber.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateCriticalDamage).ToString()+"%";
        // Toughness, move speed and jump are shown as plain numbers with no suffix, unlike the
        // percentage fields around them.
        AttributeNumberTolerance.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateToughness).ToString();
        AttributeNumberDestory.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateDestruction).ToString()+"%";
        AttributeNumberSunder.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateBreakDefence).ToString()+"%";
        AttributeNumberHpRevertSpeed.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateRecoverHPSpeed).ToString()+"%";
        AttributeNumberMpRevertSpeed.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateRecoverMPSpeed).ToString()+"%";
        AttributeNumberMoveSpeed.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateMoveSpeed).ToString();
        AttributeNumberJumpNumber.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateJumpSpeed).ToString();
        AttributeNumberSwordDamageAdd.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateSwordAttack).ToString() + "%";
        AttributeNumberBlowDamageAdd.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateBreakDefence).ToString() + "%";
        AttributeNumberBlowDamageDerate.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateDefence).ToString() + "%";
        AttributeNumberDamageAdd.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateAttack).ToString() + "%";
        AttributeNumberDamageDerate.text = PropertyMgr.GetCurrentAttribute(E_Temp_Attribute_Type.FateDefence).ToString() + "%";

    }
}
