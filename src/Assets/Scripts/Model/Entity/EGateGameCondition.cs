/*
 * An empty subclass of EGameCondition that adds no members or behavior.
 */
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    public class EGateGameCondition : EGameCondition
    {
    }
}
