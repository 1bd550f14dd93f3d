// Stand-in for Steamworks (Steamworks.NET's SteamFriends), not the Steam client: the user's name
// is "Player".
namespace Steamworks
{
	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return "Player";
		}
	}
}
