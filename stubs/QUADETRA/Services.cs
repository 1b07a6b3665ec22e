// Stand-in for the vendor SDK's online services (namespace QUADETRA): GameServices, the
// leaderboard, keeps the best score posted to each board (ids from GPSIds); FacebookManager,
// the analytics of app events, records each event as a log line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADETRA
{
	/// <summary>
	/// Reached through Singleton&lt;GameServices&gt;.Instance, so its scores are forgotten on Engine.Reset.
	/// </summary>
	public class GameServices
	{
		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		public void PostScore(long score, AndroidLeaderboards leaderboard, Action<bool> callback)
		{
			string boardId = BoardId(leaderboard);
			long best;
			if (!bestScores.TryGetValue(boardId, out best) || score > best) {
				bestScores[boardId] = score;
			}
			Debug.Log("GameServices: score " + score + " posted to " + boardId);
			if (callback != null) {
				callback(true);
			}
		}

		/// <summary>The best score posted to the board, 0 when none was.</summary>
		public long BestScore(string boardId)
		{
			long best;
			return bestScores.TryGetValue(boardId, out best) ? best : 0;
		}

		// AndroidLeaderboards has the one board, Main.
		private static string BoardId(AndroidLeaderboards leaderboard)
		{
			return GPSIds.leaderboard_stickyballs_dx_leaderboard;
		}
	}

	public static class FacebookManager
	{
		public static void LogAppEvent(string eventName)
		{
			Debug.Log("Facebook: " + eventName);
		}
	}
}
