using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Holds every equippable as a child object and finds them for the shop, equip and level-up
/// screens.
/// </summary>
public class EquippableManager : MonoBehaviour
{
	public List<Equippable> Equippables => GetComponentsInChildren<Equippable>(true).ToList();

	public static List<Equippable> GetAvailable(EquippableType type, bool unlockedOnly = false)
	{
		return FindObjectOfType<EquippableManager>().Equippables.Where(e => e.EquippableType == type
			&& (!unlockedOnly || e.GetComponent<MetaUnlockable>() == null || e.GetComponent<MetaUnlockable>().Unlocked)).ToList();
	}

	public static Equippable GetByName(string name)
	{
		return FindObjectOfType<EquippableManager>().Equippables.Find(e => e.Id == name);
	}

	/// <summary>
	/// Creates one child item per entry of a JSON array: "Id" names the object, "Class" the
	/// Equippable component to add, the other keys set that component's fields, and an optional
	/// "Shop" object adds a ShopItem and sets its fields.
	/// </summary>
	public void Load(string json)
	{
		var serializer = new JsonSerializer();
		foreach (JObject entry in JArray.Parse(json))
		{
			var item = new GameObject((string)entry["Id"]);
			item.transform.SetParent(transform, false);
			serializer.Populate(entry.CreateReader(), item.AddComponent(Type.GetType((string)entry["Class"])));
			if (entry["Shop"] != null)
			{
				serializer.Populate(entry["Shop"].CreateReader(), item.AddComponent<ShopItem>());
			}
		}
	}
}
