/*
 * Refreshes the number labels in the battle UI's attribute panels when a role attribute changes.
 * OnValueChanged takes the changed field's name, ignores anything that is not a RoleAttribute, and
 * enters the one branch whose name matches. That branch walks every entry of Battle_UI's
 * MainInterfaceDic, keeps the entry whose ID is 86 or 85 depending on the field, and finds the
 * child EMainInterface whose Name is that field's label. It writes the formatted value into that
 * label's Text. The value is always read from Battle_UI.Main_Role.roleAttribute, so the label
 * shows the main role's current state.
 */
using UnityEngine;
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Entity;

public partial class AttributeNumberUpdate : MonoBehaviour {

	/// <summary>
	/// Calls Start directly each frame, so the work in Start is repeated per frame rather than done
	/// once when the component starts.
	/// </summary>
	void Update () {
		Start();
	}
    /// <summary>
    /// Only FieldName and the runtime type of p decide what happens; nv, ov and Offset are not
    /// read, and each displayed number comes from Battle_UI.Main_Role.roleAttribute rather than
    /// from p.
    /// </summary>
    void OnValueChanged(PlayerAttribute p, string FieldName, double nv, double ov, double Offset)
    {
        // Changes on any PlayerAttribute that is not a RoleAttribute return here and leave every
        // label untouched.
        if (!(p is RoleAttribute ))
        {
            return;
        }
        // The branches are separate ifs, but FieldName can equal at most one of the strings, so
        // one branch at most runs; a name matching none of them does nothing.
        if (FieldName == "AddOnHp")
        {
            // Every branch rescans the whole dictionary, so the cost of one call grows with the
            // number of registered interface entries.
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                // Hp, Mp, Attack, Defence, the two critical values, Tolerance, Destory and Sunder
                // live under the entry with ID 86; the later branches use ID 85.
                if (item.ID == 86)
                {
                    // This overload of GetComponentsInChildren skips inactive objects, so a label
                    // on an inactive child is not found and keeps its previous text.
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        // A matching EMainInterface must also carry a Text component on the same
                        // object; if not, GetComponent returns null and the assignment throws.
                        if (i.Name== "AttributeNumberHp")
                        {
                            // An AddOnHp change refreshes the label from MaxHp, not AddOnHp,
                            // rounded to a whole number, e.g. 1234.6 shows as "1235".
                            i.GetComponent<UnityEngine.UI.Text>().text = Mathf.Round(Battle_UI.Main_Role.roleAttribute.MaxHp).ToString();
                        }
                    }
                }
            }
        }
        // Mirrors the Hp branch: an AddOnMp change shows MaxMp rounded to a whole number.
        if (FieldName == "AddOnMp")
        {

            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberMp")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = Mathf.Round(Battle_UI.Main_Role.roleAttribute.MaxMp).ToString();
                        }
                    }
                }
            }
        }
        // Attack and Defence are also shown as rounded whole numbers with no unit.
        if (FieldName == "AddOnAttack")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberAttack")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = Mathf.Round(Battle_UI.Main_Role.roleAttribute.Attack).ToString();
                        }
                    }
                }
            }
        }
        if (FieldName == "AddOnDefence")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberDefence")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = Mathf.Round(Battle_UI.Main_Role.roleAttribute.Defence).ToString();
                        }
                    }
                }
            }
        }
        // The label name here is spelled "AttributeNumberCritial", and it must match the
        // EMainInterface Name exactly.
        if (FieldName == "CriticalHitRate")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberCritial")
                        {
                            // Keeps two decimal places of a percentage: a rate of 0.12347 becomes
                            // 1234.7, rounds to 1235, divides to 12.35 and shows "12.35%".
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.CriticalHitRate*10000)/100).ToString()+"%";
                        }
                    }
                }
            }
        }
        // The target label is "AttributeNumberCritialNumber", spelled as in the Name it must
        // match.
        if (FieldName == "CriticalMultRate")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberCritialNumber")
                        {
                            // Shows a whole percentage with no decimals, e.g. 1.5 becomes 150 and
                            // shows "150%".
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.CriticalMultRate * 100)).ToString() + "%";
                        }
                    }
                }
            }
        }
        // Tolerance is scaled as in the CriticalHitRate branch, so 0.05 shows "5%".
        if (FieldName == "Tolerance")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberTolerance")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.Tolerance * 10000) / 100).ToString() + "%";
                        }
                    }
                }
            }
        }
        // Field and label both use the spelling "Destory", and each must match its source exactly.
        if (FieldName == "Destory")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberDestory")
                        {
                            // Unlike the rates above, Destory and Sunder are rounded without being
                            // multiplied by 100, so 12.6 shows "13%".
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.Destory)).ToString() + "%";
                        }
                    }
                }
            }
        }
        if (FieldName == "Sunder")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 86)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberSunder")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.Sunder)).ToString() + "%";
                        }
                    }
                }
            }
        }
        // From here on the labels live under the entry with ID 85.
        if (FieldName == "AddOnHpRevertSpeed")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberHpRevertSpeed")
                        {
                            // The revert speeds are not rounded, so the full default ToString form
                            // of HpRevertSpeed is shown before "/s".
                            i.GetComponent<UnityEngine.UI.Text>().text = (Battle_UI.Main_Role.roleAttribute.HpRevertSpeed).ToString() + "/s";
                        }
                    }
                }
            }
        }
        if (FieldName == "AddOnMpRevertSpeed")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberMpRevertSpeed")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Battle_UI.Main_Role.roleAttribute.MpRevertSpeed).ToString() + "/s";
                        }
                    }
                }
            }
        }
        // MoveSpeed, unlike the revert speeds, is rounded before "/s" is added, e.g. 5.4 shows
        // "5/s".
        if (FieldName == "MoveSpeed")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberMoveSpeed")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round( Battle_UI.Main_Role.roleAttribute.MoveSpeed)).ToString()+"/s";
                        }
                    }
                }
            }
        }
        // JumpNumber is shown as is, with no rounding or unit.
        if (FieldName == "JumpNumber")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberJumpNumber")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Battle_UI.Main_Role.roleAttribute.JumpNumber).ToString() ;
                        }
                    }
                }
            }
        }
        // The damage modifiers all follow one pattern: the value times 100, rounded, followed by
        // "%".
        if (FieldName == "SwordDamageAdd")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberSwordDamageAdd")
                        {
                            // The rounded number is joined to "%" by string concatenation, which
                            // converts it to text without an explicit ToString, e.g. 0.253 becomes
                            // 25.3, rounds to 25 and shows "25%".
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.SwordDamageAdd*100)) + "%";
                        }
                    }
                }
            }
        }
        if (FieldName == "BlowDamageAdd")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberBlowDamageAdd")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.BlowDamageAdd * 100)) + "%";
                        }
                    }
                }
            }
        }
        if (FieldName == "BlowDamageDerate")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberBlowDamageDerate")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.BlowDamageDerate * 100)) + "%";
                        }
                    }
                }
            }
        }
        // DamageAdd uses the same scale as the branches above, so 0.1 shows "10%".
        if (FieldName == "DamageAdd")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberDamageAdd")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.DamageAdd * 100)) + "%";
                        }
                    }
                }
            }
        }
        // DamageDerate is the last branch; a name that reaches it without matching leaves the
        // method with no label changed.
        if (FieldName == "DamageDerate")
        {
            foreach (var item in UIView.GetUIInstance<Battle_UI>().MainInterfaceDic.GetAll())
            {
                if (item.ID == 85)
                {
                    foreach (var i in item.gameObject.GetComponentsInChildren<EMainInterface>())
                    {
                        if (i.Name == "AttributeNumberDamageDerate")
                        {
                            i.GetComponent<UnityEngine.UI.Text>().text = (Mathf.Round(Battle_UI.Main_Role.roleAttribute.DamageDerate * 100)) + "%";
                        }
                    }
                }
            }
        }
    }
}
