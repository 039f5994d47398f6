/*
 * Plain record pairing a float Time with an integer Hurt amount.
 */
namespace Assets.Scripts.Model.Logic
{
    public class PlayerTimeHurt
    {
        public PlayerTimeHurt() { }

        public float Time { get; set; }
        public int Hurt { get; set; }
    }
}
