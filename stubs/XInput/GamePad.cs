// Stand-in for XInputDotNetPure's GamePad and PlayerIndex (a game pad): no pad is connected, so vibration goes nowhere.
namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One
    }

    public static class GamePad
    {
        /// <summary>No pad is connected: nothing vibrates.</summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
        }
    }
}
