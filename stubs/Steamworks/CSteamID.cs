// Stand-in for Steamworks (Steamworks.NET's CSteamID), not the Steam client: a 64-bit account id.
namespace Steamworks
{
	public struct CSteamID
	{
		public ulong m_SteamID;

		public CSteamID(ulong id)
		{
			m_SteamID = id;
		}

		public override string ToString()
		{
			return m_SteamID.ToString();
		}
	}
}
