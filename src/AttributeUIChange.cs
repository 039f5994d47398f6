/*
 * Shows the player's current combat stats in the attribute panel. Start takes the role status from
 * the Player-tagged object and caches eight caption strings, looked up by name in the
 * EMainInterface list. While AttributeUI is active in the hierarchy, Update writes each stat
 * object's caption to its own UILabel and the live value to its first child's UILabel. Update
 * relies on Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

public class AttributeUIChange : MonoBehaviour
{

    public GameObject AttributeUI;

    //体力
    public GameObject HpObj;

    //能量
    public GameObject MpObj;

    //攻击
    public GameObject AttackObj;

    //防御
    public GameObject DefenseObj;

    //暴击
    public GameObject CritChanceObj;

    //暴击伤害
    public GameObject CritDamageObj;

    //体力恢复
    public GameObject HpRObj;

    //能量恢复
    public GameObject MpRObj;

    //玩家
    private GameObject player;

    //角色状态
    public IMRole RoleStatus;
    /// <summary>
    /// These caption texts are read once in Start and copied to the labels every frame; later
    /// changes to the EMainInterface entries are not picked up.
    /// </summary>
    private string Hp;
    private string Mp;
    private string Attack;
    private string Defense;
    private string CritChance;
    private string CritDamage;
    private string HPRegeneration;
    private string MPRegeneration;

    public List<EMainInterface> EMainInterface;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        EMainInterface = LBase.ListAllObject<EMainInterface>();
        //getComponent
        RoleStatus = player.GetComponent<CharInstanceModel>().RoleStatus;
        //EMainInterface get all component
        Hp =  EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberHp").Text;
        // Like the Hp lookup above, each FirstOrDefault returns null when no entry has that Name,
        // and reading Text then throws, so all eight names must exist or Start stops partway.
        Mp =  EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberMp").Text;
        Attack =  EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberAttack").Text;
        Defense =  EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberDefence").Text;
        CritChance =  EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberCritial").Text;
        CritDamage =  EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberCritialNumber").Text;
        HPRegeneration = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberHpRevertSpeed").Text;
        MPRegeneration =  EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberMpRevertSpeed").Text;
    }

    // Update is called once per frame
    void Update()
    {
        if (AttributeUI.activeInHierarchy)
        {
            player = LPlayerStatus.GetCurrentPlayer();
            // Any exception here, such as a missing child, a missing UILabel or a null RoleStatus,
            // is swallowed. Labels after the failing line keep their old text, and the same thing
            // happens again next frame.
            try
            {
                HpObj.transform.GetChild(0).GetComponent<UILabel>().text = RoleStatus.CurHP.ToString();
                HpObj.transform.GetComponent<UILabel>().text = Hp;

                MpObj.transform.GetChild(0).GetComponent<UILabel>().text = RoleStatus.CurMP.ToString();
                MpObj.transform.GetComponent<UILabel>().text = Mp;

                AttackObj.transform.GetChild(0).GetComponent<UILabel>().text = RoleStatus.FightAttribute.Attack.ToString();
                AttackObj.transform.GetComponent<UILabel>().text = Attack;

                DefenseObj.transform.GetChild(0).GetComponent<UILabel>().text = RoleStatus.FightAttribute.Defend.ToString();
                DefenseObj.transform.GetComponent<UILabel>().text = Defense;

                // The odds are a fraction shown as a percentage with one decimal: 0.125 × 100
                // gives "12.5%".
                CritChanceObj.transform.GetChild(0).GetComponent<UILabel>().text = (RoleStatus.FightAttribute.CriticalStrikeOdds * 100).ToString("f1") + "%";
                CritChanceObj.transform.GetComponent<UILabel>().text = CritChance;

                // Scaled the same way but with no percent sign, so 1.5 shows as "150.0".
                CritDamageObj.transform.GetChild(0).GetComponent<UILabel>().text = (RoleStatus.FightAttribute.Critical * 100).ToString("f1");
                CritDamageObj.transform.GetComponent<UILabel>().text = CritDamage;

                // Regeneration speeds are shown unscaled with one decimal, e.g. 3.14 shows as
                // "3.1".
                HpRObj.transform.GetChild(0).GetComponent<UILabel>().text = RoleStatus.FightAttribute.LifeRevertSpeed.ToString("f1");
                HpRObj.transform.GetComponent<UILabel>().text = HPRegeneration;

                MpRObj.transform.GetChild(0).GetComponent<UILabel>().text = RoleStatus.FightAttribute.EnergyRevertSpeed.ToString("f1");
                MpRObj.transform.GetComponent<UILabel>().text = MPRegeneration;
            }
            catch
            {
            }
        }
    }
}
