/*
 * Two platforms without any external service. Both only run the base initialization; Dummy reports
 * a fixed display name and Expo reports one set in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Dummy", menuName = "Platforms/Dummy")]
public class DummyPlatform : Platform
{
	public override void Initialize()
	{
		base.Initialize();
	}

	public override string GetDisplayName()
	{
		return "Dummy";
	}
}

[CreateAssetMenu(fileName = "Expo", menuName = "Platforms/Expo")]
public class ExpoPlatform : Platform
{
	public string Username = "Expo";

	public override void Initialize()
	{
		base.Initialize();
	}

	public override string GetDisplayName()
	{
		return Username;
	}
}
