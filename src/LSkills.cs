/*
 * Keeps two static, lazily filled lookups over every ESkills record returned by
 * LBase.ListAllObject: one keyed by skill code plus character name, one keyed by clip name plus
 * character name. Each list method loads its table on first use or when reload is true. It then
 * returns the shared dictionary itself, so any caller mutation changes the cache.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;

/// <summary>
/// @function：主角技能业务处理相关的方法
/// </summary>
public class LSkills
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public LSkills()
    {
    }
    /// <summary>
    /// 查询所有技能，缓存获取提高读取速度
    /// </summary>
    /// <returns></returns>
    private static Dictionary<string, ESkills> AllSkillCache = new Dictionary<string, ESkills>();

    /// <summary>
    /// Filled only by AllMotionList and independent of AllSkillCache, so reloading one does not
    /// refresh the other.
    /// </summary>
    private static Dictionary<string, ESkills> AllMotionCache = new Dictionary<string, ESkills>();

    public static Dictionary<string, ESkills> ListAllSkill(bool reload = false)
    {
        // An empty cache also triggers loading, so if no skills exist the data is queried again on
        // every call.
        if (AllSkillCache.Count == 0 || reload)
        {
            AllSkillCache.Clear();
            List<ESkills> skillList = Assets.Scripts.Model.Logic.LBase.ListAllObject<ESkills>();
            foreach (ESkills skill in skillList)
            {
                // Keys join the code and CharName with an underscore, e.g. "101_Hero". When two
                // records share a key, the first one listed is kept and later ones are dropped.
                if (!AllSkillCache.ContainsKey(skill.GetSkillCode() + "_" + skill.CharName))
                {
                    AllSkillCache.Add(skill.GetSkillCode() + "_" + skill.CharName, skill);
                }
            }
        }

        return AllSkillCache;
    }
    /// <summary>
    /// 查询所有技能动作
    /// </summary>
    /// <returns></returns>
    public static Dictionary<string, ESkills> AllMotionList(bool reload = false)
    {

        if (AllMotionCache.Count == 0 || reload)
        {
            AllMotionCache.Clear();
            List<ESkills> skillList = Assets.Scripts.Model.Logic.LBase.ListAllObject<ESkills>();
            foreach (var item in skillList)
            {
                // Same first-wins rule, keyed on ClipName instead of the skill code.
                if (!AllMotionCache.ContainsKey(item.ClipName + "_" + item.CharName))
                {
                    AllMotionCache.Add(item.ClipName + "_" + item.CharName, item);
                }
            }
        }
        return AllMotionCache;
    }


}  //end class
