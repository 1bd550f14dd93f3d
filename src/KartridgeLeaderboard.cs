/*
 * Leaderboard that reads scores from Kongregate's high-score web API and submits them through the
 * Kartridge stats binding. Initialize must come first: it takes the active platform, which must be
 * a KartridgePlatform, and maps the board name to its numeric id. Loading runs a coroutine hosted
 * on the Game instance and returns up to ten ranked entries. Submitting posts the score as a stat
 * named after the board.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kongregate;

[Serializable]
class JSONLeaderboardEntry
{
    public int level;
    public string username;
    public string avatar_url;
    public int score;
}

[Serializable]
class JSONLeaderboard
{
	public List<JSONLeaderboardEntry> lifetime_scores;
	public List<JSONLeaderboardEntry> friends_scores;
}

[CreateAssetMenu]
public class KartridgeLeaderboard : Leaderboard
{
    Dictionary<string, int> nameToId = new Dictionary<string, int>() {
        { "Roguelite", 136312 },
		{ "Boneyard Endless", 136317 },
		{ "Factory Endless", 136318 },
		{ "Pusworks Endless", 136319 },
		{ "Labs Endless", 136320 },
		{ "Inferno Endless", 136321 },
	};

    KartridgePlatform platform;
	int id;
	

	public override void Initialize(string name, LeaderboardInitializedHandler callback)
	{
		platform = (KartridgePlatform)Game.Instance.Platform;

		base.name = name;
		// A name that is not in nameToId throws KeyNotFoundException before the callback runs.
		id = nameToId[name];

		callback.Invoke(true);
	}

	IEnumerator LoadEntries(string url, LeaderboardEntriesHandler callback)
	{
		using WWW www = new WWW(url);

		yield return www;

		try
		{
			JSONLeaderboard jsonLeaderboard = JsonUtility.FromJson<JSONLeaderboard>(www.text);

			List<LeaderboardEntry> results = new List<LeaderboardEntry>();

			// Uses lifetime scores and falls back to friends scores when those are missing or
			// empty, so one parser serves both request URLs.
			List<JSONLeaderboardEntry> lifetime_scores = (jsonLeaderboard.lifetime_scores != null && jsonLeaderboard.lifetime_scores.Count > 0) ? jsonLeaderboard.lifetime_scores : jsonLeaderboard.friends_scores;
			for (int i = 0; i < Mathf.Min(10, lifetime_scores.Count); i++)
            {
				// Rank is the list position plus one. An entry is flagged as the current player
				// when its username equals the platform's display name.
				results.Add(new LeaderboardEntry(i + 1, lifetime_scores[i].username, lifetime_scores[i].score, lifetime_scores[i].username == platform.GetDisplayName()));
            }
		
			callback.Invoke(results, false);
		}
		catch (Exception e)
		{
			Debug.LogError("Failed to load or parse Kartridge Leaderboard: " + e);
			// Any exception while parsing or reading the lists returns a null list with the error
			// flag set.
			callback.Invoke(null, true);
		}
	}

	public override void LoadEntriesGlobal(LeaderboardEntriesHandler callback, bool center)
	{
		Game.Instance.StartCoroutine(LoadEntries("https://api.kongregate.com/api/high_scores/lifetime/" + id + ".json", callback));
	}

	public override void LoadEntriesFriends(LeaderboardEntriesHandler callback, bool center)
	{
        Game.Instance.StartCoroutine(LoadEntries("https://api.kongregate.com/api/high_scores/friends/" + id + "/" + platform.GetUserId() +".json", callback));
    }

	public override void SubmitScore(int score, LeaderboardScoreSubmittedHandler callback)
	{
        Debug.Log("Submitting score: " + score + "(" + name + ")");
		KartridgeBindings.KongregateStats_Submit(name, score);

		// Success is reported as soon as the stat call returns.
		callback.Invoke(LBRC.Success);
	}

	public override void GetHighscore(LeaderboardScoreHandler callback)
	{	
		// Always answers -1 for both values.
		callback.Invoke(-1, -1);
	}
}
