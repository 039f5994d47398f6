/*
 * Plain data holder grouping a role's status list, integer-keyed skill values and skill cooling
 * times.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class RoleGameData
{
    public List<CharStatusRes> m_CharStatusResList;
    public Dictionary<int, float> skillInfoList;
    public List<SkillCoolTimeInfo> allNoMotionSkillCoolingTimeList;
}
