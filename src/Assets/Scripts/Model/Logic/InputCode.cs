namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Game action bound to keys (InputItem.Code, KeyMapping.Code, EPromptKey). Zero is no action:
    /// PromptObjCtr counts an EPromptKey slot of 0 as unused. Skill1..Skill4 are the skill keys'
    /// command IDs, as the OpenSkill event and LTeachGate store (int)InputCode.SkillN for a skill's
    /// CommandID.
    /// </summary>
    public enum InputCode
    {
        Up = 1,
        Down = 2,
        Left = 5,
        Right = 6,
        LeftDodge = 7,
        RightDodge = 8,
        Attack1 = 10,
        Attack2 = 11,
        ShortcutUsed = 13,
        Jump = 14,
        Skill1 = (int)Entity.MartialCommandEnum.CE_Skill1,
        Skill2 = (int)Entity.MartialCommandEnum.CE_Skill2,
        Skill3 = (int)Entity.MartialCommandEnum.CE_Skill3,
        Skill4 = (int)Entity.MartialCommandEnum.CE_Skill4,
        UIOpen = 15,
        UIEnter,
        UICancel,
        GameInteraction,
        MiniMap,
        Dodge,
        JAndK,
        ShortcutSwitch
    }
}
