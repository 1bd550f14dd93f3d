// Stand-in for Steamworks (Steamworks.NET's SteamUser), not the Steam client: one fixed local user.
namespace Steamworks
{
	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			return new CSteamID(76561197960265729UL);
		}

		/// <summary>
		/// The user is logged on while the client is connected.
		/// </summary>
		public static bool BLoggedOn()
		{
			return SteamAPI.Running;
		}
	}
}
