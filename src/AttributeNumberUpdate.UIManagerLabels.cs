/*
 * Keeps a set of UI Text labels in step with the stats of whichever player character is present in
 * the scene. Awake finds each label once, by ID or by name, through the UIManager on this same
 * GameObject, and stores it in a field. Update then runs every frame: it finds the character
 * object, reads its Model's ThisChr.Properties and writes each stat into its stored label as a
 * string. The label fields are the only state the two methods share, and Unity runs Awake before
 * any Update, so the fields are filled before they are written to.
 */
using Assets.Scripts.Model.Entity;
using UnityEngine;
using UnityEngine.UI;
//---> 人物属性更新跳转UI
public class AttributeNumberUpdate : MonoBehaviour {
    //生命
    private Text _textAttributeHp;
    //蓝
    private Text _textAttributeMp;
    //攻击力
    private Text _textAttribute;
    //物防御
    private Text _textAttribute2;
    //暴击率
    private Text _textAttribute3;
    //暴击数
    private Text _textAttribute4;
    //冬除异常
    private Text _textAttribute5;
    //摧毁率
    private Text _textAttribute6;
    //破甲
    private Text _textAttribute7;
    //每秒恢复血量
    private Text _textAttribute8;
    //每秒恢复蓝
    private Text _textAttribute9;
    //移动速度
    private Text _textAttribute10;
    //跳跃数量
    private Text _textAttribute11;
    //攻击加成
    private Text _textAttribute12;
    //轧压
    private Text _textAttribute13;
    //轧压伤害加成
    private Text _textAttribute14;
    //轧压伤害衰减
    private Text _textAttribute15;
    //伤害加成
    private Text _textAttribute16;
    //伤害衰减
    private Text _textAttribute17;
    
    /// <summary>
    /// Runs once when the component loads, and every lookup must succeed. The UIManager must sit on
    /// this GameObject, and each ID or name must match an entry in EMainInterfaceConfigs. No result
    /// is checked, so a missing UIManager or entry throws here and leaves the later fields unset. A
    /// matched entry whose GameObject has no Text only fails later, at the first write in Update.
    /// </summary>
    void Awake()
    {
        //初始化text组件
        _textAttributeHp = GetComponent<UIManager>().EMainInterfaceConfigs.Find(c => c.ID == 85).GameObject
            .GetComponent<Text>();
        // The HP and MP labels are found by numeric ID (85 and 86), and every label below is found
        // by its Name. Changing either kind of key in the config means changing it here too.
        _textAttributeMp = GetComponent<UIManager>().EMainInterfaceConfigs.Find(c => c.ID == 86).GameObject
            .GetComponent<Text>();
        // Each label shows the stat that Update writes into this field, not what the label's name
        // says. For example, the label named AttributeNumberAttack gets Properties.Attack.
        _textAttribute = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberAttack").GameObject.GetComponent<Text>();
        _textAttribute2 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberDefence").GameObject.GetComponent<Text>();
        _textAttribute3 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberCritial").GameObject.GetComponent<Text>();
        _textAttribute4 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberCritialNumber").GameObject.GetComponent<Text>();
        // The label named AttributeNumberTolerance is filled with AbnormalResis. The next two,
        // named Destory and Sunder, get CritDefenseResist and ArmorPen. The field each lookup is
        // stored in is the only thing that ties a label to its stat.
        _textAttribute5 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberTolerance").GameObject.GetComponent<Text>();
        _textAttribute6 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberDestory").GameObject.GetComponent<Text>();
        _textAttribute7 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberSunder").GameObject.GetComponent<Text>();
        // The labels named HpRevertSpeed and MpRevertSpeed get Properties.HpRevert and
        // Properties.MpRevert.
        _textAttribute8 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberHpRevertSpeed").GameObject.GetComponent<Text>();
        _textAttribute9 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberMpRevertSpeed").GameObject.GetComponent<Text>();
        _textAttribute10 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberMoveSpeed").GameObject.GetComponent<Text>();
        _textAttribute11 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberJumpNumber").GameObject.GetComponent<Text>();
        // The labels named SwordDamageAdd and BlowDamageAdd get CD_AttackSkillAppendHurtRate and
        // CD_CrushAppendHurtRate.
        _textAttribute12 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberSwordDamageAdd").GameObject.GetComponent<Text>();
        _textAttribute13 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberBlowDamageAdd").GameObject.GetComponent<Text>();
        // Renaming the AttributeNumberBlowDamageDerate entry means changing both this lookup and
        // the next one, because they search by the same name.
        _textAttribute14 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberBlowDamageDerate").GameObject
            .GetComponent<Text>();
        // MainInterface.csv has no label of its own for the field above, so it shares this one,
        // and this field's later write in Update is what the label shows.
        _textAttribute15 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberBlowDamageDerate").GameObject.GetComponent<Text>();
        // The last two labels get CD_AttackAppendHurt and CD_AttackMinorHurt.
        _textAttribute16 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberDamageAdd").GameObject.GetComponent<Text>();
        _textAttribute17 = GetComponent<UIManager>()
            .EMainInterfaceConfigs.Find(c => c.Name == "AttributeNumberDamageDerate").GameObject.GetComponent<Text>();
    }

    /// <summary>
    /// Refreshes every label each frame, using the first character found in a fixed order: Player,
    /// then Player2, then Player3. If Player and Player3 are both present, only Player's stats are
    /// shown. If none of the three is found, nothing is written, and each label keeps the text from
    /// the last frame that found a character, or its scene text if none was ever found.
    /// </summary>
    void Update()
    {
        // GameObject.Find returns only active objects, and the if tests the result through Unity's
        // object-to-bool conversion. A deactivated Player therefore falls through to the Player2
        // check. Each assignment below repeats the Find and GetComponent calls, so each one needs
        // the object to still carry a Model with ThisChr set.
        if (GameObject.Find("Player"))
        {
            //---> 设置生命文本
            _textAttributeHp.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.HpMax +
                                    "/ " + GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.Hp;
            // Both pool labels put the maximum before the current value. HpMax 500 with Hp 320
            // shows as "500/ 320", with a space after the slash, and MP uses the same layout.
            _textAttributeMp.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.MpMax +
                                    "/ " + GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.Mp;
            // Adding an empty string turns the stat into its ToString form. The label shows the
            // raw value, with no rounding or unit added here.
            _textAttribute.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.Attack + "";
            _textAttribute2.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.Defence + "";
            _textAttribute3.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.Critical + "";
            _textAttribute4.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.CriticalNum +
                                   "";
            _textAttribute5.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties
                                       .AbnormalResis +
                                   "";
            _textAttribute6.text = GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties
                                       .CritDefenseResist +
                                   "";
            // The label named Sunder shows armor penetration. From here on, the lines are split
            // only for width, and each is still one read and one write.
            _textAttribute7.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.ArmorPen + "";
            _textAttribute8.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.HpRevert + "";
            _textAttribute9.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.MpRevert + "";
            _textAttribute10.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.Speed + "";
            _textAttribute11.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.JumpCount + "";
            // The CD_ values, like the others, are written exactly as stored. Any scaling into a
            // percentage would have to happen where Properties is filled.
            _textAttribute12.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties
                    .CD_AttackSkillAppendHurtRate + "";
            _textAttribute13.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushAppendHurtRate +
                "";
            _textAttribute14.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushOrientedHurt + "";
            _textAttribute15.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushMinorHurt +
                "";
            _textAttribute16.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.CD_AttackAppendHurt +
                "";
            // CD_AttackMinorHurt is the last stat written. Adding a stat needs a new field, a
            // lookup in Awake and a matching write in all three branches.
            _textAttribute17.text =
                GameObject.Find("Player").GetComponent<Model>().ThisChr.Properties.CD_AttackMinorHurt + "";
        }
        else if (GameObject.Find("Player2"))
        {
            //---> 设置生命文本
            _textAttributeHp.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.HpMax +
                                    "/ " + GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.Hp;
            // Makes the same nineteen writes as the Player branch, reading from the object named
            // Player2. The branches must stay in step: a stat written in only one branch keeps its
            // old text whenever another character is the one shown.
            _textAttributeMp.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.MpMax +
                                    "/ " + GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.Mp;
            _textAttribute.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.Attack + "";
            _textAttribute2.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.Defence + "";
            _textAttribute3.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.Critical + "";
            _textAttribute4.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.CriticalNum +
                                   "";
            _textAttribute5.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties
                                       .AbnormalResis +
                                   "";
            _textAttribute6.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties
                                       .CritDefenseResist +
                                   "";
            // Writes the same ArmorPen value as the first branch, split across two lines here.
            _textAttribute7.text = GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.ArmorPen +
                                   "";
            _textAttribute8.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.HpRevert + "";
            _textAttribute9.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.MpRevert + "";
            _textAttribute10.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.Speed + "";
            _textAttribute11.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.JumpCount + "";
            // Uses the same order of CD_ writes as the first branch, so the two shared-label
            // writes end the same way here.
            _textAttribute12.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties
                    .CD_AttackSkillAppendHurtRate + "";
            _textAttribute13.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushAppendHurtRate +
                "";
            _textAttribute14.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushOrientedHurt + "";
            _textAttribute15.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushMinorHurt +
                "";
            _textAttribute16.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.CD_AttackAppendHurt +
                "";
            _textAttribute17.text =
                GameObject.Find("Player2").GetComponent<Model>().ThisChr.Properties.CD_AttackMinorHurt + "";
        }
        else if (GameObject.Find("Player3"))
        {
            //---> 设置生命文本
            _textAttributeHp.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.HpMax +
                                    "/ " + GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.Hp;
            // Reached only when searches for both Player and Player2 have failed. The writes match
            // the earlier branches one for one, reading from Player3.
            _textAttributeMp.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.MpMax +
                                    "/ " + GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.Mp;
            _textAttribute.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.Attack + "";
            _textAttribute2.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.Defence + "";
            _textAttribute3.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.Critical + "";
            _textAttribute4.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.CriticalNum +
                                   "";
            _textAttribute5.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties
                                       .AbnormalResis +
                                   "";
            _textAttribute6.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties
                                       .CritDefenseResist +
                                   "";
            _textAttribute7.text = GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.ArmorPen +
                                   "";
            _textAttribute8.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.HpRevert + "";
            _textAttribute9.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.MpRevert + "";
            // Speed and JumpCount are shown unchanged, in the same way as in the other branches.
            _textAttribute10.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.Speed + "";
            _textAttribute11.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.JumpCount + "";
            _textAttribute12.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties
                    .CD_AttackSkillAppendHurtRate + "";
            _textAttribute13.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushAppendHurtRate +
                "";
            _textAttribute14.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushOrientedHurt + "";
            // Like its twin in the first branch, this write goes to the Text already written by
            // the line above in the same frame.
            _textAttribute15.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties
                    .CD_CrushMinorHurt +
                "";
            _textAttribute16.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.CD_AttackAppendHurt +
                "";
            // Ends the last branch. There is no else after it, so in a frame with no character
            // found, Update returns without touching any label.
            _textAttribute17.text =
                GameObject.Find("Player3").GetComponent<Model>().ThisChr.Properties.CD_AttackMinorHurt + "";
        }
    }
}
