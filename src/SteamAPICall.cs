/*
 * Callback for a Steam call's result, with a flag for I/O failure.
 */
using Steamworks;
using UnityEngine;

public delegate void SteamCallDelegate<T>(T result, bool ioError);
