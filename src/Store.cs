using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Base of the stores kept through the platform's Storage (Save, Options). Its stored values are
/// the subclass's public and [SerializeField] fields.
/// </summary>
public abstract class Store : ScriptableObject
{
	public event StorageHandler BeforeSaving;

	public event StorageHandler Saved;

	// The field initializers of the subclass have run when this constructor body runs, so these
	// are the default values.
	readonly string defaults;

	protected Store()
	{
		defaults = ToJson();
	}

	public string GetName()
	{
		return GetType().Name;
	}

	internal virtual string GetKey()
	{
		return GetName();
	}

	public void Save(StorageHandler callback = null)
	{
		BeforeSaving?.Invoke(this, 0);
		Game.Instance.Platform.Storage.Save(this, GetKey(), (store, errorCode) =>
		{
			Saved?.Invoke(store, errorCode);
			callback?.Invoke(store, errorCode);
		});
	}

	public void Clear(StorageHandler callback)
	{
		Game.Instance.Platform.Storage.Clear(this, GetKey(), callback);
	}

	IEnumerable<FieldInfo> StoredFields()
	{
		return GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(f => f.DeclaringType.IsSubclassOf(typeof(Store)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
	}

	internal string ToJson()
	{
		var data = new JObject();
		foreach (var field in StoredFields())
		{
			var value = field.GetValue(this);
			data[field.Name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
		}
		return data.ToString();
	}

	/// <summary>
	/// Sets every stored field from the json, or to its default where the json has no value
	/// (null json: all defaults).
	/// </summary>
	internal void FromJson(string json)
	{
		var stored = json == null ? new JObject() : JObject.Parse(json);
		var initial = JObject.Parse(defaults);
		foreach (var field in StoredFields())
		{
			var token = stored[field.Name] ?? initial[field.Name];
			field.SetValue(this, token.ToObject(field.FieldType));
		}
	}
}
