
/*
 * Declares a game event subtype whose constructor only defers to its base class.
 */
namespace Assets.Scripts.Model.Entity
{
    public class EGateGameEvent : EGameEvent
    {
        public EGateGameEvent()
            : base()
        {
        }
    }
}
