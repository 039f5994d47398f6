using UnityEngine;

/// <summary>
/// Sits on the menu with NewUICtr and records the DNA panel being shown and the mastery slot
/// selected in it.
/// </summary>
public class SkillMasteryShow : MonoBehaviour
{
    public GameObject SelectDNAobj;

    public int skillid = 1;
}
