// Stand-in for Steamworks (Steamworks.NET's SteamFriends), not the Steam client: the user's name
// is kept in memory.
namespace Steamworks
{
	public static class SteamFriends
	{
		static string personaName = "Player";

		public static string GetPersonaName()
		{
			return personaName;
		}

		public static void SetPersonaName(string pchPersonaName)
		{
			personaName = pchPersonaName;
		}
	}
}
