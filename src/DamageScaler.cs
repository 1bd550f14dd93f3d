/*
 * Keeps a global registry of named damage multipliers. On Awake the first instance becomes the
 * static instance and indexes its child DamageScalerItems by key. Get looks an item up, finding
 * the instance lazily if needed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageScaler : MonoBehaviour
{
    private Dictionary<string, DamageScalerItem> items = new Dictionary<string, DamageScalerItem>();

    private static DamageScaler _instance;

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        var scalers = GetComponentsInChildren<DamageScalerItem>();

        foreach(var scale in scalers)
        {
            // Dictionary.Add throws if two children share a key.
            items.Add(scale.Key, scale);
        }
    }

    public static DamageScalerItem Get(string key)
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<DamageScaler>();
        }

        if(_instance == null || _instance.items.ContainsKey(key) == false)
        {
            return null;
        }

        return _instance.items[key];
    }
        
    public void Reset()
    {
        foreach (var item in items.Values)
        {
            // Resetting sets every multiplier back to a neutral 1.
            item.Value = 1f;
        }
    }
}
