/*
 * Members carry no explicit numbers, so each takes its position from zero in declaration order;
 * inserting or reordering members changes the stored values.
 */
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Type of an object placed in a gate (EGateObject.Type).
    /// </summary>
    public enum GateObjectType
    {
        /// <summary>
        /// Zero, which an unset Type property holds by default.
        /// </summary>
        None,
        Bed,
        BreakItem,
        Chair,
        Char,
        CharGroup,
        DialogBoxTrigger,
        Door,
        DramaTrigger,
        GreetingTrigger,
        Missile,
        MissileBorn,
        MonsterLairObj,
        Move_Box,
        MusicTrigger,
        NPC,
        NPCBorn,
        NPCBornTrigger,
        NormalTriger,
        ObjStatus,
        ObstacleTrigger,
        PlayerBorn,
        SavePoint,
        StoryTrigger,
        Swtich,
        TipsTrigger
    }
}
