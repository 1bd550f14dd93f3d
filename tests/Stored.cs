using UnityEngine;

/// <summary>
/// The stores as their files hold them, read apart from the copies that the game has loaded.
/// </summary>
public static class Stored
{
	public static Options Options()
	{
		return Read<Options>("Options");
	}

	public static Save Save()
	{
		return Read<Save>("Save" + Game.SaveSlot);
	}

	static T Read<T>(string key) where T : Store
	{
		var store = ScriptableObject.CreateInstance<T>();
		Game.Instance.Platform.Storage.Load(store, key, (s, e) => { });
		return store;
	}
}
