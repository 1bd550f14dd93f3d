// Stand-in for Steamworks (Steamworks.NET's SteamAPI), not the Steam client: the "client" is this
// process, always running, with its user's data kept in memory.
namespace Steamworks
{
	public static class SteamAPI
	{
		internal static bool Running;

		/// <summary>
		/// Connects to the stand-in client, which is always there.
		/// </summary>
		public static bool Init()
		{
			Running = true;
			return true;
		}

		public static void Shutdown()
		{
			Running = false;
		}
	}
}
