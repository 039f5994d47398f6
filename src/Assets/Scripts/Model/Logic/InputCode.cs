namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Game action bound to keys (InputItem.Code, KeyMapping.Code, EPromptKey). Zero is no action:
    /// PromptObjCtr counts an EPromptKey slot of 0 as unused.
    /// </summary>
    public enum InputCode
    {
        Up = 1,
        Down,
        Left,
        Right,
        LeftDodge,
        RightDodge,
        Attack1,
        Attack2,
        ShortcutUsed,
        Jump,
        Skill1,
        Skill2,
        Skill3,
        Skill4,
        UIOpen,
        UIEnter,
        UICancel,
        GameInteraction,
        MiniMap,
        Dodge,
        JAndK,
        ShortcutSwitch
    }
}
