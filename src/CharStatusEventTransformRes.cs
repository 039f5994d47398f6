/// <summary>
/// 这个类是用于将状态时间点的属性变换表中的内容进行储存
/// </summary>
public class CharStatusEventTransformRes
{
    /// <summary>
    /// 状态事件变换ID
    /// </summary>
    public string ID;
    /// <summary>
    /// 在某个时间点触发的技能
    /// </summary>
    public int m_SkillID;
    /// <summary>
    /// 基础攻击变换
    /// </summary>
    public float m_AttackTransformAdd;
    /// <summary>
    /// 基础防御变换
    /// </summary>
    public float m_DefendTransformAdd;
    /// <summary>
    /// 暴击变换
    /// </summary>
    public float m_CriticalTransformAdd;
    /// <summary>
    /// 暴击概率变换
    /// </summary>
    public float m_CriticalStrikeTransformAdd;
    /// <summary>
    /// 抗性变换
    /// </summary>
    public float m_ToleranceTransformAdd;
    /// <summary>
    /// 破绽变换
    /// </summary>
    public float m_SunderTransformAdd;
    /// <summary>
    /// 穿透变换
    /// </summary>
    public float m_PenetrateTransformAdd;
    /// <summary>
    /// 剑法伤害变换
    /// </summary>
    public float m_SwordDamageAddTransformAdd;
    /// <summary>
    /// 拳法伤害变换
    /// </summary>
    public float m_BlowDamageAddTransformAdd;
    /// <summary>
    /// 术法伤害变换
    /// </summary>
    public float m_EnergyDamageAddTransformAdd;
    /// <summary>
    /// 剑法伤害减免变换
    /// </summary>
    public float m_SwordDamageDerateTransformAdd;
    /// <summary>
    /// 拳法伤害减免变换
    /// </summary>
    public float m_BlowDamageDerateTransformAdd;
    /// <summary>
    /// 术法伤害减免变换
    /// </summary>
    public float m_EnergyDamageDerateTransformAdd;
    /// <summary>
    /// 状态技能,触发技能
    /// </summary>
    public string m_AddBufferSkill;
    /// <summary>
    /// 内力变换百分比
    /// </summary>
    public float m_transformMP;
    /// <summary>
    /// 生命值变换百分比
    /// </summary>
    public float m_HpChangePer;
}
