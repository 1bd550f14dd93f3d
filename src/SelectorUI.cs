using UnityEngine;

/// <summary>
/// Reports which selector changed, its key, and the new value boxed as object.
/// </summary>
public delegate void SelectorUIHandler(SelectorUI selector, string key, object value);
