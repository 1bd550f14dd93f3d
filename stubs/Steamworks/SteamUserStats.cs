// Stand-in for Steamworks (Steamworks.NET's SteamUserStats), not the Steam client: the user's stats
// and achievements are kept in memory, where GetStat and GetAchievement read them back.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		static readonly HashSet<string> achievements = new HashSet<string>();

		public static bool SetStat(string pchName, int nData)
		{
			stats[pchName] = nData;
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			return stats.TryGetValue(pchName, out pData);
		}

		public static bool SetAchievement(string pchName)
		{
			achievements.Add(pchName);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = achievements.Contains(pchName);
			return true;
		}

		/// <summary>
		/// The values are already kept by SetStat and SetAchievement; nothing is sent anywhere.
		/// </summary>
		public static bool StoreStats()
		{
			return true;
		}
	}
}
