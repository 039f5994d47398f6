/*
 * Holds one condition: a SystemParams Name, a CompareType, a TargetValue string and a Parameters
 * string.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.Logic
{
    public class OneConditions
    {
        public OneConditions()
        {
        }

        public SystemParams Name { get; set; }

        public CompareType CompareType { get; set; }

        public string TargetValue { get; set; }

        public string Parameters { get; set; }
    }
}
