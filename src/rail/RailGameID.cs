/*
 * Holds one unsigned 64-bit game ID in a public field.
 */
namespace rail
{
	public class RailGameID
	{
		public ulong id_;
	}
}
