using Steamworks;
using UnityEngine;

/// <summary>
/// The platform the game starts with: signs in to the Steam client and posts stats and
/// achievements there. Its Leaderboard is set on the asset like the other platforms'.
/// </summary>
[CreateAssetMenu(fileName = "Steam", menuName = "Platforms/Steam")]
public class SteamPlatform : Platform
{
	public override void Initialize()
	{
		base.Initialize();

		if (SteamAPI.Init())
		{
			Initialized = true;
			Debug.Log("Initialized Steam Platform");
		}
		else
		{
			Debug.LogError("Failed Initializing Steam");
		}
	}

	public override void Dispose()
	{
		if (Initialized)
		{
			SteamAPI.Shutdown();
			Initialized = false;
		}
	}

	public override string GetDisplayName()
	{
		return Initialized ? SteamFriends.GetPersonaName() : "";
	}

	public override string GetUserId()
	{
		return Initialized ? SteamUser.GetSteamID().ToString() : "0";
	}

	public override void PostStat(string id, int value)
	{
		if (!Initialized) return;
		Debug.Log("PostStat: " + id + " = " + value);
		SteamUserStats.SetStat(id, value);
		SteamUserStats.StoreStats();
	}

	public override void UnlockAchievement(string id)
	{
		if (!Initialized) return;
		SteamUserStats.SetAchievement(id);
		SteamUserStats.StoreStats();
	}

	public override bool IsNetworkConnected()
	{
		return Initialized && SteamUser.BLoggedOn();
	}
}
