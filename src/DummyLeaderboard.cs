/*
 * Fakes a leaderboard from the local save instead of a service. Loads mix the player's display
 * name with random names scored around the saved arcade highscore, then sort them and number the
 * ranks. SubmitScore only logs.
 */
using UnityEngine;
using System;
using System.Linq;

[CreateAssetMenu(fileName = "Dummy Leaderboard", menuName = "Leaderboards/Dummy", order = 0)]
public class DummyLeaderboard : Leaderboard
{
	public bool Initialized;
	
	static string[] Names = new string[] {"Vortane", "Bramblefox", "Quillon", "Tessaray", "Marrowind", "Glimmerjack", "Ostrel", "Pennick", "Cobaltine", "Driftmoth", "Skerrow", "Lumiva", "Hollowpine", "Zephrin", "Tarnwick", "Emberlyn", "Fizzlecap", "Gravelow"};

	public override void Initialize(string name, LeaderboardInitializedHandler callback)
	{
		Debug.Log("Initializing dummy leaderboard: " + name);
		Initialized = true;
		
		callback(true);
	}

	void LoadEntries(int start, int end, LeaderboardEntriesHandler callback)
	{
		StoreManager.Load("Save", delegate(Store s, int e) {
			var save = s as Save;

			var you = Game.Instance.Platform.GetDisplayName();
			// Seeded from Unity's global random state, so each load yields a different set of
			// names and scores.
			var r = new XRandom(UnityEngine.Random.Range(0, 999));
			var chosen = r.ItemTake(Names, 9);

			chosen.Insert((end - start) / 2, you);
			
			// Other names get the highscore plus an offset from r.Range(-highscore + 5, 1000),
			// floored at 1 by Mathf.Max. With a highscore of 100 the lower bound is 100 - 95 = 5.
			var entries = chosen.Select(x => new { x, score = x == you ? save.ArcadeHighscore : Mathf.Max(1, save.ArcadeHighscore + r.Range(-save.ArcadeHighscore + 5, 1000)) }).OrderByDescending(a => a.score).Select(a => new LeaderboardEntry(0, a.x, a.score, a.x == you)).ToList();

			for (int i = 0; i < entries.Count(); i++)
			{
				// Ranks follow the sorted order, offset by start, so index 0 becomes rank start +
				// 1.
				entries[i].Rank = start + i + 1;
			}

			callback(entries, false);
		});
	}

	public override void LoadEntriesGlobal(LeaderboardEntriesHandler callback, bool center)
	{
		LoadEntries(0, 10, callback);
	}
	
	public override void LoadEntriesFriends(LeaderboardEntriesHandler callback, bool center)
	{
		LoadEntries(0, 10, callback);
	}

	public override void SubmitScore(int score, LeaderboardScoreSubmittedHandler callback)
	{
		if (!Initialized)
		{
			Debug.LogError("Leaderboard not initialized");
		}
		
		Debug.Log("Submitting score: " + score);
		
		callback(score);
	}

	public override void GetHighscore(LeaderboardScoreHandler callback)
	{
		StoreManager.Load("Save", delegate(Store s, int e) {
			var save = s as Save;
		
			callback(0, save.ArcadeHighscore);
		});
	}
}
