/*
 * Names the kinds of NPC action; with no explicit values, the members are numbered 0 to 18 in
 * declaration order.
 */
namespace Assets.Scripts.Model
{
    /// <summary>
    /// Kind of NPC action (ECharActionList.Type).
    /// </summary>
    public enum NPCActionType
    {
        WalkTo,
        Talk,
        Fight,
        Stand,
        Work,
        WalkGuard,
        LayDown,
        SitDown,
        Follow,
        CustomAction1,
        CustomAction2,
        CustomAction3,
        CustomAction4,
        CustomAction5,
        /// <summary>
        /// Custom3Action1 comes after CustomAction5, so its value is 14, and inserting a member
        /// earlier would shift it.
        /// </summary>
        Custom3Action1,
        Custom3Action2,
        Custom3Action3,
        Custom3Action4,
        Custom3Action5
    }
}
