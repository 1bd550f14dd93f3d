// The start: plays the host's part, as the Unity engine would when it loads the first scene.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boots the game and runs its frames. Each line on standard input presses a key (an InControl
/// Key name such as Return, Escape, DownArrow, or Up/Down/Left/Right for the arrows) once the game
/// has settled; when input ends, three more seconds run and the program exits.
/// </summary>
public static class Program
{
	const int SettleFrames = 60, HoldFrames = 3, TailFrames = 180, BootFrames = 600, StuckFrames = 1800;

	static volatile bool inputEnded;

	public static int Main(string[] args)
	{
		// Everything the game logs, errors included, goes to standard output, as in one player log.
		Console.SetError(Console.Out);
		var lines = new ConcurrentQueue<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Enqueue(line.Trim());
			}
			inputEnded = true;
		});
		reader.IsBackground = true;
		reader.Start();

		int frame = 0, lastEvent = 0, loads = 0, waitingSince = -1, heldUntil = 0, tailEnd = -1;
		Key? held = null;
		Boot.Start();
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			loads++;
			lastEvent = frame;
			Console.WriteLine($"[example] scene loaded: {scene.name}");
		};

		while (!EngineHost.QuitRequested)
		{
			if (held != null && frame >= heldUntil)
			{
				InputManager.SetKey(held.Value, false);
				held = null;
				lastEvent = frame;
			}
			if (held == null && lines.TryPeek(out string name))
			{
				if (!TryKey(name, out Key key))
				{
					lines.TryDequeue(out _);
					if (name != "") Console.WriteLine($"[example] unknown key \"{name}\" skipped (keys: {string.Join(", ", Enum.GetNames(typeof(Key)))})");
					continue;
				}
				if (waitingSince < 0) waitingSince = frame;
				// Settled: input on, no scene load under way, and a second since the last key or load.
				bool settled = InputManager.Enabled && frame - lastEvent >= SettleFrames && (loads > 0 || frame >= BootFrames);
				if (settled || frame - waitingSince >= StuckFrames)
				{
					if (!settled) Console.WriteLine("[example] the game has not settled for 30 s; pressing anyway");
					lines.TryDequeue(out _);
					waitingSince = -1;
					Console.WriteLine($"[example] key {key}");
					InputManager.SetKey(key, true);
					held = key;
					heldUntil = frame + HoldFrames;
				}
			}
			bool idle = held == null && lines.IsEmpty;
			if (idle && inputEnded)
			{
				if (tailEnd < 0) tailEnd = frame + TailFrames;
				else if (frame >= tailEnd) break;
			}
			EngineHost.Frame();
			frame++;
			// Waiting for someone to type: real time.
			if (idle && !inputEnded) Thread.Sleep(16);
		}
		string reason = EngineHost.QuitRequested ? "the game quit" : "input ended";
		Console.WriteLine($"[example] {reason}; stopped after {frame} frames in scene \"{SceneManager.GetActiveScene().name}\"");
		return 0;
	}

	/// <summary>
	/// The Key of that name, case-insensitive; Up, Down, Left and Right name the arrow keys.
	/// </summary>
	static bool TryKey(string name, out Key key)
	{
		string found = Enum.GetNames(typeof(Key)).FirstOrDefault(n =>
			string.Equals(n, name, StringComparison.OrdinalIgnoreCase) || string.Equals(n, name + "Arrow", StringComparison.OrdinalIgnoreCase));
		key = found == null ? default : (Key)Enum.Parse(typeof(Key), found);
		return found != null;
	}
}
