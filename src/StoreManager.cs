using System;
using UnityEngine;
using KartridgeSDK.Core;
using Random = UnityEngine.Random;
using System.Collections.Generic;

/// <summary>
/// Reports a storage result for the store with an integer error code.
/// </summary>
public delegate void StorageHandler(Store store, int errorCode);

/// <summary>
/// Loads the named stores ("Save", "Options") through the platform's Storage and hands every
/// caller the same instance for a name. The Save store is kept under "Save" + Game.SaveSlot.
/// </summary>
public class StoreManager
{
	static readonly Dictionary<string, Store> stores = new Dictionary<string, Store>();
	static readonly Dictionary<string, List<StorageHandler>> pending = new Dictionary<string, List<StorageHandler>>();

	/// <summary>
	/// Calls back with the loaded store; the first call reads it from storage, and calls made while
	/// that read is pending are answered when it completes. A destroyed store is read again.
	/// </summary>
	public static void Load(string name, StorageHandler callback)
	{
		if (stores.TryGetValue(name, out Store loaded) && loaded != null)
		{
			callback(loaded, 0);
			return;
		}
		if (pending.TryGetValue(name, out var waiting))
		{
			waiting.Add(callback);
			return;
		}
		pending[name] = new List<StorageHandler> { callback };

		Store store = name == "Options" ? ScriptableObject.CreateInstance<Options>() : ScriptableObject.CreateInstance<Save>();
		Game.Instance.Platform.Storage.Load(store, store.GetKey(), (s, e) =>
		{
			stores[name] = s;
			var callbacks = pending[name];
			pending.Remove(name);
			foreach (var c in callbacks)
			{
				c(s, e);
			}
		});
	}

	/// <summary>
	/// Reads the loaded store again (for the Save store: from the current Game.SaveSlot), in place.
	/// </summary>
	public static void Reload(string name, StorageHandler callback)
	{
		if (stores.TryGetValue(name, out Store loaded) && loaded != null)
		{
			Game.Instance.Platform.Storage.Load(loaded, loaded.GetKey(), callback);
		}
		else
		{
			Load(name, callback);
		}
	}

	/// <summary>
	/// Puts the loaded store's values back to their defaults, so its holders see the cleared data.
	/// </summary>
	public static void ResetStoreAfterClear(string name)
	{
		if (stores.TryGetValue(name, out Store loaded) && loaded != null)
		{
			loaded.FromJson(null);
		}
	}
}
