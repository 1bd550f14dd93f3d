using System;
using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A fresh engine world for one test: every object of the previous test destroyed, saves and
/// preferences in a folder of their own. The rest is what the tests share to run a job as the
/// program does: boot, scenes built as the engine would load them, key presses.
/// </summary>
public static class TestWorld
{
	public static void Reset()
	{
		EngineHost.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	/// <summary>
	/// A fresh world booted as the program starts, on save slot 0, with the stores loaded.
	/// </summary>
	public static Save Boot()
	{
		Reset();
		Game.SaveSlot = 0;
		global::Boot.Start();
		EngineHost.Frame();
		return LoadSave();
	}

	/// <summary>
	/// A fresh world with no Game yet, where the named scene is started on its own, as the editor
	/// plays a level scene: build makes its objects, given the system prefab to hand its root (the
	/// Game object that Boot builds, kept as a prefab).
	/// </summary>
	public static void StartWithoutGame(string name, Action<GameObject> build)
	{
		Reset();
		Game.SaveSlot = 0;
		EngineHost.SceneBuilder = n => build(global::Boot.Start(LevelScene.Prefabs()));
		SceneManager.LoadScene(name);
		EngineHost.Frame();
	}

	public static Save LoadSave()
	{
		Save save = null;
		StoreManager.Load("Save", (s, e) => save = (Save)s);
		return save;
	}

	/// <summary>
	/// From now on the named scene is built by build when it loads; the others as before.
	/// </summary>
	public static void Scene(string name, Action build)
	{
		var builder = EngineHost.SceneBuilder;
		EngineHost.SceneBuilder = n =>
		{
			if (n == name) build();
			else builder(n);
		};
	}

	/// <summary>
	/// Runs frames until the named scene is active and input is back on, as after any scene load
	/// of the game.
	/// </summary>
	public static void WaitForScene(string name, int maxFrames = 1200)
	{
		for (int i = 0; i < maxFrames && !(SceneManager.GetActiveScene().name == name && InputManager.Enabled); i++)
		{
			EngineHost.Frame();
		}
		if (SceneManager.GetActiveScene().name != name)
		{
			throw new TimeoutException($"\"{name}\" did not load; the active scene is \"{SceneManager.GetActiveScene().name}\"");
		}
	}

	/// <summary>
	/// Loads the scene the way the game goes to a scene that only an inspector-wired button leads to.
	/// </summary>
	public static void Load(string name)
	{
		Game.Instance.FadeThenLoadScene(name);
		WaitForScene(name);
	}

	/// <summary>
	/// Holds the key down for a few frames, then lets it go for a frame.
	/// </summary>
	public static void Press(Key key, int frames = 3)
	{
		InputManager.SetKey(key, true);
		EngineHost.Frames(frames);
		InputManager.SetKey(key, false);
		EngineHost.Frame();
	}
}
