using System;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// One ticket of a weighted NPC action draw: an action adds one ticket per point of weight,
    /// and RandomValue shuffles the tickets.
    /// </summary>
    public class NPCWeightActionType
    {
        public NPCActionType ActionType { get; set; }

        public Guid RandomValue { get; set; }
    }
}
