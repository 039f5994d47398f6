/*
 * Holds one fight action step: an HP range from MinHP to MaxHP and two strings naming a motion and
 * an action model. Unlike the table rows, it does not derive from EBase.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.Entity
{
    public class FightActionStep
    {
        public FightActionStep()
        {
        }

        public float MinHP { get; set; }

        public float MaxHP { get; set; }

        public string BeforeFightMotion { get; set; }

        public string FightActionModel { get; set; }
    }
}
