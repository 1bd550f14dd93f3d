/*
 * Defines the leaderboard interface as a ScriptableObject whose virtual methods do nothing until a
 * subclass overrides them. OnScoreSubmitted raises ScoreSubmitted only when a handler is attached.
 */
using UnityEngine;

public class Leaderboard : ScriptableObject 
{
	public float Throttle;

	public bool SupportsFriends = true;

	public virtual void Initialize(string name, LeaderboardInitializedHandler callback) { }
	public virtual void LoadEntriesGlobal(LeaderboardEntriesHandler callback, bool center) { }
	public virtual void LoadEntriesFriends(LeaderboardEntriesHandler callback, bool center) { }
	public virtual void SubmitScore(int score, LeaderboardScoreSubmittedHandler callback) { }
	public virtual void GetHighscore(LeaderboardScoreHandler callback) { }

	public event LeaderboardScoreSubmittedHandler ScoreSubmitted;

	public void OnScoreSubmitted(int rank)
	{
		if (ScoreSubmitted != null)
		{
			ScoreSubmitted(rank);
		}
	}
}
