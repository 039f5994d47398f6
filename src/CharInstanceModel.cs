/*
 * A per-character Unity component that holds runtime state: replica objects spawned for the
 * character, cooldowns for skills used without a motion lock, timed status records and
 * damage-transform buff entries. Each frame, Update counts down the interaction and no-motion
 * cooldowns by Time.deltaTime. It then passes status timing to Status.UpdateStatusTime, but only
 * when the character is within its entity's DisableDistance of the gate camera. Transform entries
 * are looked up by skill ID, and their additions are folded into a role attribute.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class CharInstanceModel : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before the first Update that gets past the early returns, because Update
    /// reads its InteractionCoolingList without a null check.
    /// </summary>
    public IMRole RoleStatus = null;
    //计时状态
    public List<CharStatusRes> m_CharStatusResList = new List<CharStatusRes>();

    public Color ClothesColor = new Color();
    public string Weapon = string.Empty;
    /// <summary>
    /// Holds CharStatusEventTransformRes entries; every lookup below casts each item with as and
    /// reads its fields directly.
    /// </summary>
    public ArrayList m_CharEnergyTransformList = new ArrayList();//记录类型可转换的伤害BUFF信息表
    public Dictionary<int, float> skillInfoList = new Dictionary<int, float>();//记录技能特效播放的时间，之后会清楚特效

    private List<GameObject> allReplisomeList = new List<GameObject>();
    private List<SkillCoolTimeInfo> allNoMotionSkillCoolingTimeList = new List<SkillCoolTimeInfo>();

    //外部接口调用
    public List<GameObject> GetReplisomeList()
    {
        return allReplisomeList;
    }
    //外部接口调用
    public List<GameObject> GetSpecialReplisomeList()
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < allReplisomeList.Count; i++)
        {
            // Null entries and objects without a ReplisomeObj are skipped but stay in the list;
            // only types 2 and 4 are returned, in list order.
            if (allReplisomeList[i] == null || allReplisomeList[i].GetComponent<ReplisomeObj>() == null)
            {
                continue;
            }
            int type = allReplisomeList[i].GetComponent<ReplisomeObj>().ReplisomeType;
            if (type == 2 || type == 4)
            {
                list.Add(allReplisomeList[i]);
            }
        }
        return list;
    }
    //外部接口调用
    public void AddReplisome(GameObject repObj)
    {
        for (int i = 0; i < allReplisomeList.Count; i++)
        {
            // Before adding, prunes entries that are null, inactive in the hierarchy, or lacking a
            // ReplisomeObj; i steps back after each removal so the element that shifted into slot
            // i is checked too.
            if (allReplisomeList[i] == null || !allReplisomeList[i].activeInHierarchy || allReplisomeList[i].GetComponent<ReplisomeObj>() == null)
            {
                RemoveReplisome(allReplisomeList[i]);
                i--;
            }
        }
        // repObj is appended without a duplicate check.
        allReplisomeList.Add(repObj);
    }
    public void RemoveReplisome(GameObject repObj)
    {
        allReplisomeList.Remove(repObj);
    }

    //判断技能在无硬直状态下的冷却情况
    public bool IsCoolingTimeOfNoMotionTime(string name)
    {
        // Matches by skill name; a name that was never recorded counts as not cooling, and cooling
        // means remaining time above zero.
        SkillCoolTimeInfo info = allNoMotionSkillCoolingTimeList.FirstOrDefault(s => s.skillName == name);
        if (info != null && info.currentCoolingTime > 0)
        {
            return true;
        }
        return false;
    }
    //记录技能在无硬直状态下的冷却情况
    public void AddCoolingTimeOfNoMotionInfo(string name, GameObject Launcher)
    {
        // Launcher must carry a CharCtr. The lookup key joins the skill name and the real role
        // name, so name "A" with role "B" looks up "A_B"; when no skill has that key, nothing is
        // recorded.
        string launcherRoleName = Launcher.GetComponent<CharCtr>().GetRealRoleName();
        ESkills skill = null;
        if (LSkills.AllMotionList(false).ContainsKey(name + "_" + launcherRoleName))
        {
            skill = LSkills.AllMotionList(false)[name + "_" + launcherRoleName];
        }
        if (skill != null)
        {
            double coolingTime = skill.SkillCoolingTime;
            // The base cooldown is scaled by the returned fraction: a base of 10 with 0.2 gives
            // 12, and a negative fraction shortens it.
            coolingTime += coolingTime * Status.GetSkillCoolingTimePercent(Launcher, skill.ID);
            

            SkillCoolTimeInfo info = allNoMotionSkillCoolingTimeList.FirstOrDefault(s => s.skillName == name);
            // A recorded name has its time overwritten, so this method keeps at most one entry per
            // name.
            if (info != null)
            {
                info.currentCoolingTime = coolingTime;
            }
            else
            {
                info = new SkillCoolTimeInfo();
                info.skillName = name;
                info.currentCoolingTime = coolingTime;
                allNoMotionSkillCoolingTimeList.Add(info);
            }
        }
        
    }
    //获取无硬直冷却技能列表
    public List<SkillCoolTimeInfo> GetNoMotionSkillCoolingTimeInfoList()
    {
        // Returns the live list, so changes made by callers affect the countdown in Update.
        return allNoMotionSkillCoolingTimeList;
    }
    //设置无硬直冷却技能列表
    public void SetNoMotionSkillCoolingTimeInfoList(List<SkillCoolTimeInfo> list)
    {
        // Appends without clearing or deduplicating; for a repeated name,
        // IsCoolingTimeOfNoMotionTime reads only the first match.
        allNoMotionSkillCoolingTimeList.AddRange(list);
    }

    public IEnumerator DelayClearReplisome(float time)
    {
        yield return new WaitForSeconds(time);
        // The snapshot is taken after the wait, so replicas added during the delay are included;
        // setting LifeTime to 0 leaves removal from the list to other code.
        List<GameObject> removeList = new List<GameObject>();
        removeList.AddRange(allReplisomeList);

        if (removeList.Count <= 0)
        {
            yield break;
        }

        foreach (GameObject obj in removeList)
        {
            if (obj != null && obj.GetComponent<ReplisomeObj>() != null)
            {
                obj.GetComponent<ReplisomeObj>().LifeTime = 0f;
            }
        }
    }

    private void Start()
    {
        // Overwrites any Weapon value set before Start.
        Weapon = "weapon_knife_01";
    }

    // Update is called once per frame
    void Update()
    {

        if (LWeather.GetGateCamera() == null)
        {
            return;
        }
        var charCtr = GetComponent<CharCtr>();
        if (charCtr.roleEntity == null)
        {
            Debug.Log("没找到角色" + gameObject.name + "的实体数据!");
            return;
        }

        if (name.Contains("_Caster"))
        {
            return;
        }

        //update交互技能CD时间
        for (int i = 0; i < RoleStatus.InteractionCoolingList.Count; i++)
        {
            InteractionCooling cooling = RoleStatus.InteractionCoolingList[i];
            // Decrements only while positive, so a value can end slightly below zero: 0.01 minus a
            // 0.016 frame leaves -0.006, which still reads as ready.
            if (cooling.Cooling > 0)
            {
                cooling.Cooling -= Time.deltaTime;
            }
        }
        //update无硬直技能冷却时间
        for (int i = 0; i < allNoMotionSkillCoolingTimeList.Count; i++)
        {
            SkillCoolTimeInfo info = allNoMotionSkillCoolingTimeList[i];
            if (info.currentCoolingTime > 0)
            {
                info.currentCoolingTime -= Time.deltaTime;
            }
        }


        // Both cooldown loops above run at any distance; only status timing pauses beyond
        // DisableDistance.
        if (Vector3.Distance(transform.position, LWeather.GetGateCamera().transform.position) > charCtr.roleEntity.DisableDistance)
        {
            return;
        }
        Status.UpdateStatusTime(gameObject, this, true);
    }

    //判断是否有某种状态
    public bool IsHaveCurrentStatus(StatusFuncType type)
    {
        bool isHave = false;
        isHave = Status.IsHaveCurrentStatusFunc(type, this);
        return isHave;
    }
    //获取角色对应的EnergyTransform信息
    public CharStatusEventTransformRes GetEnergyTransformInfo(int skillID)
    {
        // Returns the first entry whose m_SkillID equals skillID, or null if none does.
        for (int i = 0; i < m_CharEnergyTransformList.Count; i++)
        {
            CharStatusEventTransformRes cSet =m_CharEnergyTransformList[i] as CharStatusEventTransformRes;
            if (cSet.m_SkillID == skillID)
            {
                return cSet;
            }
        }
        return null;
    }

    //获取角色对应的EnergyTransformAdd信息
    public CharStatusEventTransformRes GetEnergyTransformAddInfo(int skillID)
    {
        for (int i = 0; i < m_CharEnergyTransformList.Count; i++)
        {
            CharStatusEventTransformRes cSet = m_CharEnergyTransformList[i] as CharStatusEventTransformRes;
            // Tests m_AddBufferSkill against the skill ID's decimal text; the first matching entry
            // wins, or null if none matches.
            if (cSet.m_AddBufferSkill.Contains(skillID.ToString()))
            {
                return cSet;
            }
        }
        return null;
    }
    //设置当前角色所影响的属性
    public IMRoleAttribute SetRoleTransformAttribute(IMRoleAttribute attr, CharStatusEventTransformRes cSet)
    {
        //属性设定
        if (cSet != null)
        {
            //刚猛
            attr.Attack += (int)cSet.m_AttackTransformAdd;
            // The (int) casts truncate toward zero, so 3.7 adds 3 and -3.7 subtracts 3; the
            // remaining stats take the addition unconverted.
            attr.Defend += (int)cSet.m_DefendTransformAdd;

            //暴击伤
            attr.Critical += cSet.m_CriticalTransformAdd;
            //暴击率
            attr.CriticalStrikeOdds += cSet.m_CriticalStrikeTransformAdd;
            //穿透
            attr.Penetrate += (int)cSet.m_PenetrateTransformAdd;
            //破格
            attr.Sunder += (int)cSet.m_SunderTransformAdd;
            //韧性
            attr.Tolerance += (int)cSet.m_ToleranceTransformAdd;

            //剑伤附加
            attr.SwordDamageAdd += cSet.m_SwordDamageAddTransformAdd;
            //剑伤减免
            attr.SwordDamageDerate += cSet.m_SwordDamageDerateTransformAdd;
            //冲击附加
            attr.BlowDamageAdd += cSet.m_BlowDamageAddTransformAdd;
            //冲击减免
            attr.BlowDamageDerate += cSet.m_BlowDamageDerateTransformAdd;
            //御气附加
            attr.EnergyDamageAdd += cSet.m_EnergyDamageAddTransformAdd;
            //御气减免
            attr.EnergyDamageDerate += cSet.m_EnergyDamageDerateTransformAdd;

        }
        // Returns attr with the additions applied, or unchanged when cSet is null.
        return attr;
    }
    //移除buff删除对应设置表
    public void RemoveTransformInfo(string ID)
    {
        // Removes only the first entry whose ID equals the given string; when nothing matches, the
        // list is left unchanged.
        CharStatusEventTransformRes cSet = null;
        for (int i = 0; i < m_CharEnergyTransformList.Count; i++)
        {
            CharStatusEventTransformRes c = m_CharEnergyTransformList[i] as CharStatusEventTransformRes;
            if (c.ID == ID)
            {
                cSet = c;
                break;
            }
        }
        if (cSet != null)
        {
            m_CharEnergyTransformList.Remove(cSet);
        }
    }

}
