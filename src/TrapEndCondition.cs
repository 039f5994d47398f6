/// <summary>
/// When a trap ends (TrapTrigger.Condition, set in the inspector). The code names no member.
/// </summary>
public enum TrapEndCondition
{
}
