/*
 * Builds the text and role data for an attribute panel. Start runs once: it loads every
 * main-interface text row, picks each attribute's label by a fixed ID or by row Name, and then
 * finds the current player, that player's role status and the role's base configuration. OnEnable
 * resets a counter and a flag on every activation, so each showing of the panel starts from the
 * same state.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using System.Linq;
using UnityEngine.UI;

public partial class AttributeNumberUpdate : MonoBehaviour
{
    private GameObject player;
    public IMRole RoleStatus;
    public List<EMainInterface> EMainInterface;
    public GameObject AttributeNumberSecondary;
    public GameObject AttributeNumberMain;
    public GameObject AttributeIntroduces;
    public GameObject Father;
    public GameObject ItemObjPic;
    public GameObject AttributeNumberUILvLable;
    public GameObject AttributeNumberUIEXPLable;
    public GameObject AttributeNumberUILvSprite;
    /// <summary>
    /// Label strings filled once in Start from the main-interface text table, by row ID for level
    /// and experience and by row Name for the rest.
    /// </summary>
    private string levelTitle, expTitle;
    private string hpTitle, AH1;
    private string mpTitle, AM1;
    private string attackTitle, AA1;
    private string defenceTitle, AD1;
    private string criticalTitle, AC1;
    private string criticalNumberTitle, ACN1;
    private string toleranceTitle, AT1;
    private string destroyTitle, ADestory1;
    private string sunderTitle, AS1;
    private string hpRevertSpeedTitle, AHR1;
    private string mpRevertSpeedTitle, AMR1;
    private string moveSpeedTitle, AMS1;
    private string jumpNumberTitle, AJN1;
    private string swordDamageAddTitle, ASA1;
    private string blowDamageAddTitle, ABA1;
    private string blowDamageDerateTitle, ABD1;
    private string DamageAdd;
    private string DamageDerate;
    /// <summary>
    /// Set back to true on every enable by OnEnable.
    /// </summary>
    private bool countBool = true;
    public IMRoleEquipment SelectimroleProps;
    public IMRoleProps SelectProps;
    /// <summary>
    /// Base configuration of the current role, looked up by its RoleID at the end of Start.
    /// </summary>
    private ERole roleConfig;
    private ERoleLevel roleNextLevel;
    /// <summary>
    /// Set back to zero on every enable by OnEnable.
    /// </summary>
    private int count;
    // Use this for initialization
    void Start()
    {
        //从表读取文本
        EMainInterface = LBase.ListAllObject<EMainInterface>();
        //等级
        levelTitle = EMainInterface.FirstOrDefault(c => c.ID == 85).Text;
        //经验
        expTitle = EMainInterface.FirstOrDefault(c => c.ID == 86).Text;
        //生命
        hpTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberHp").Text;
        //魔法
        mpTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberMp").Text;
        //攻击
        attackTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberAttack").Text;
        //防御
        defenceTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberDefence").Text;
        //暴击
        criticalTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberCritial").Text;
        //暴击伤害
        criticalNumberTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberCritialNumber").Text;
        //韧性
        toleranceTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberTolerance").Text;
        //破坏
        destroyTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberDestory").Text;
        //穿透
        sunderTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberSunder").Text;
        //自动回血速度
        hpRevertSpeedTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberHpRevertSpeed").Text;
        //自动回蓝速度
        mpRevertSpeedTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberMpRevertSpeed").Text;
        //移动速度
        moveSpeedTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberMoveSpeed").Text;
        //跳跃次数
        jumpNumberTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberJumpNumber").Text;
        //翻滚伤害
        swordDamageAddTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberSwordDamageAdd").Text;
        //挣脱伤害
        blowDamageAddTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberBlowDamageAdd").Text;
        //被挣脱伤害
        blowDamageDerateTitle = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberBlowDamageDerate").Text;
        //伤害加成
        DamageAdd = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberDamageAdd").Text;
        // Each lookup needs its row to exist: FirstOrDefault returns null on no match, and reading
        // Text from it would throw before the player data below is loaded.
        DamageDerate = EMainInterface.FirstOrDefault(c => c.Name == "AttributeNumberDamageDerate").Text;
        player=LPlayerStatus.GetCurrentPlayer();
        // Replaces any RoleStatus set in the Inspector with the one held by the player's
        // CharInstanceModel component.
        RoleStatus=player.GetComponent<CharInstanceModel>().RoleStatus;
        //父对象
        Father = GameObject.Find("MainInterface(Clone)");
        // Must run after RoleStatus is assigned above, because it reads that role's RoleID.
        roleConfig = LPlayerStatus.GetBaseInfo(RoleStatus.RoleID);
    }
    /// <summary>
    /// Unity calls this each time the component becomes enabled, including once before Start on
    /// first activation.
    /// </summary>
    void OnEnable()
    {
        countBool = true;
        count = 0;
    }
}
