/// <summary>
/// Has no members; the next class pairs a skill name with cooling time.
/// </summary>
public class SkillCoolDownInfo
{
    public SkillCoolDownInfo() {}
}

public class SkillCoolTimeInfo
{
    public string skillName;
    public double currentCoolingTime;
}
