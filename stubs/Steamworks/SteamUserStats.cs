// Stand-in for Steamworks.NET's SteamUserStats: achievements and leaderboards kept in memory, stores and uploads recorded.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		private static readonly HashSet<string> s_Achieved = new HashSet<string>();
		private static readonly List<string> s_SetSinceStore = new List<string>();
		private static readonly List<string> s_Leaderboards = new List<string>();
		private static readonly Dictionary<ulong, int> s_Scores = new Dictionary<ulong, int>();

		public static bool SetAchievement(string pchName)
		{
			s_Achieved.Add(pchName);
			if (!s_SetSinceStore.Contains(pchName))
			{
				s_SetSinceStore.Add(pchName);
			}
			return true;
		}

		public static bool StoreStats()
		{
			foreach (string name in s_SetSinceStore)
			{
				Host.Records.Add("achievement " + name + " stored");
			}
			s_SetSinceStore.Clear();
			return true;
		}

		// The handle of a leaderboard is its place in the list plus one; 0 stays the invalid handle.
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			// Any name is found, created on first search; Steam reports m_bLeaderboardFound 0 for
			// an unknown leaderboard.
			if (!s_Leaderboards.Contains(pchLeaderboardName))
			{
				s_Leaderboards.Add(pchLeaderboardName);
			}
			LeaderboardFindResult_t result = new LeaderboardFindResult_t();
			result.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)(s_Leaderboards.IndexOf(pchLeaderboardName) + 1));
			result.m_bLeaderboardFound = 1;
			return SteamAPI.NewCall(result);
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod,
			int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			ulong handle = hSteamLeaderboard.m_SteamLeaderboard;
			if (handle == 0 || handle > (ulong)s_Leaderboards.Count)
			{
				return SteamAPICall_t.Invalid;
			}
			bool keepOld = eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest
				&& s_Scores.TryGetValue(handle, out int best) && best >= nScore;
			if (!keepOld)
			{
				s_Scores[handle] = nScore;
			}
			Host.Records.Add("score " + nScore + " uploaded to " + s_Leaderboards[(int)handle - 1] + ", best " + s_Scores[handle]);
			// No result is queued, so a CallResult on this call never fires, unlike Steam's
			// LeaderboardScoreUploaded_t.
			return SteamAPI.NewCall(null);
		}
	}
}
