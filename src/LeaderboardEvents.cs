/*
 * Callback signatures for leaderboard work: initialization success, fetched entries with an error
 * flag, a rank with its score, and a submitted score's rank.
 */
using System.Collections.Generic;

public delegate void LeaderboardInitializedHandler(bool success);
public delegate void LeaderboardEntriesHandler(List<LeaderboardEntry> entries, bool error);
public delegate void LeaderboardScoreHandler(int rank, int score);
public delegate void LeaderboardScoreSubmittedHandler(int rank);
