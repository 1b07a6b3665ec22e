/*
 * Single-member enum naming the main leaderboard; Main has the implicit value 0.
 */
using UnityEngine;

public enum iOSLeaderboards
{
	Main
}
