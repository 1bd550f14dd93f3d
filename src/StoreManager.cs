using System;
using UnityEngine;
using KartridgeSDK.Core;
using Random = UnityEngine.Random;

/// <summary>
/// Reports a storage result for the store with an integer error code.
/// </summary>
public delegate void StorageHandler(Store store, int errorCode);
