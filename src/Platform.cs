using UnityEngine;

/// <summary>
/// Base of the platform assets (accounts, stats, achievements, leaderboards, storage). Game
/// instantiates one, calls Initialize once, ticks Update and FixedUpdate and calls Dispose at the
/// end. The base members do nothing, so they are safe on a platform that never initialized.
/// </summary>
public class Platform : ScriptableObject
{
	public Leaderboard Leaderboard;

	public bool Initialized { get; protected set; }

	public Storage Storage { get; } = new Storage();

	public virtual void Initialize()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void Dispose()
	{
	}

	public virtual string GetDisplayName()
	{
		return "";
	}

	public virtual string GetUserId()
	{
		return "";
	}

	public virtual void PostStat(string id, int value)
	{
	}

	public virtual void UnlockAchievement(string id)
	{
	}

	public virtual bool IsNetworkConnected()
	{
		return false;
	}
}
