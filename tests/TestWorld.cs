using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh engine world for one test: every object of the previous test destroyed, saves and
/// preferences in a folder of their own.
/// </summary>
public static class TestWorld
{
	public static void Reset()
	{
		EngineHost.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
	}
}
