using System.IO;
using UnityEngine;

/// <summary>
/// Keeps each store entry in the file &lt;key&gt;.json under Application.persistentDataPath. The
/// callbacks come at once, with error code 0.
/// </summary>
public class Storage
{
	string PathOf(string key)
	{
		return Path.Combine(Application.persistentDataPath, key + ".json");
	}

	/// <summary>
	/// Fills the store from the entry; with no entry stored the store gets its default values.
	/// </summary>
	public void Load(Store store, string key, StorageHandler callback)
	{
		var path = PathOf(key);
		store.FromJson(File.Exists(path) ? File.ReadAllText(path) : null);
		callback(store, 0);
	}

	public void Save(Store store, string key, StorageHandler callback)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(key), store.ToJson());
		callback(store, 0);
	}

	public void Clear(Store store, string key, StorageHandler callback)
	{
		var path = PathOf(key);
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		store.FromJson(null);
		callback(store, 0);
	}
}
