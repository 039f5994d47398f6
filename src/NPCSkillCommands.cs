/*
 * Describes one NPC skill command and resolves it to the matching IMRoleSkillCast on a character,
 * so its cooldown can be checked.
 */
using System;
using System.Linq;
using Assets.Scripts.Model.InstanceModel;

public class NPCSkillCommands
{
    public string SkillCommand = string.Empty;
    public int Index = 0;
    public bool IsNormal = true;
    public float NextSkillDelayTime = 0;
    public float MinAttackDistance = 0;
    public float MaxAttackDistance = 0;
    public float AttackHeight = 0;
    public bool IsPrior = false;
    /// <summary>
    ///     执行延时
    /// <summary>
    public float TimeOutTime = 0;
    public IMRoleSkillCast GetSkillCast(CharInstanceModel instanceModel)
    {
        if (this._skillCast == null)
        {
            // Matches on a CommandID parsed from SkillCommand. A null result is not cached, so the
            // lookup repeats, but once a cast is found it is returned for any instanceModel passed
            // later.
            this._skillCast = instanceModel.RoleStatus.SkillCastList.FirstOrDefault(c => c.CommandID == int.Parse(this.SkillCommand));
        }
        return this._skillCast;
    }
    /// <summary>
    ///     技能是否在CD中
    /// <summary>
    public bool IsCoolingTime(CharInstanceModel instanceModel)
    {
        var Skill = this.GetSkillCast(instanceModel);
        if (Skill == null)
        {
            // A command with no matching skill counts as not cooling down.
            return false;
        }
        return Skill.CurrentCoolingTime > 0;
    }
    /// <summary>
    ///     缓存技能
    /// <summary>
    private IMRoleSkillCast _skillCast;
}
