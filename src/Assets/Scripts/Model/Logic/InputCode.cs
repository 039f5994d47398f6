namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Game action bound to keys (InputItem.Code, KeyMapping.Code, EPromptKey). Zero is no action:
    /// PromptObjCtr counts an EPromptKey slot of 0 as unused. Skill1..Skill4 are the skill keys'
    /// command IDs (MartialCommandEnum.CE_Skill1..4), as the OpenSkill event and LTeachGate store
    /// (int)InputCode.SkillN for a skill's CommandID.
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
        Skill1 = 3,
        Skill2 = 4,
        Skill3 = 9,
        Skill4 = 12,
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
