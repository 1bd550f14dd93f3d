/*
 * Lists the two leaderboard scopes an arcade board can show: global or friends.
 */
using System.IO.Compression;
using System.Runtime.Remoting;
using UnityEngine;

public enum ArcadeLeaderboardMode
{
    Global,
    Friends,
}
