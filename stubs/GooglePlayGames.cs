// Stand-in for the Google Play Games sign-in SDK: a local player signs in, and scores and achievements are kept and printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		/// <summary>Set by a test alone: signing in fails.</summary>
		internal static bool failSignIn;
		internal Dictionary<string, long> scores = new Dictionary<string, long>();
		internal Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static PlayGamesPlatform Instance { get; private set; }

		internal static void Reset()
		{
			Instance = null;
			failSignIn = false;
		}

		public static PlayGamesPlatform Activate()
		{
			Instance = Instance ?? new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			// The callback runs before Authenticate returns and no sign-in UI appears, whereas the
			// real platform answers asynchronously after its sign-in flow.
			authenticated = !failSignIn;
			Debug.Log(authenticated ? "Play Games: signed in" : "Play Games: sign-in failed");
			callback(authenticated);
		}

		public void SignOut()
		{
			authenticated = false;
			Debug.Log("Play Games: signed out");
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			callback(true);
		}

		public void ShowLeaderboardUI(string board)
		{
			Debug.Log("Play Games leaderboard " + board + ": " + (scores.TryGetValue(board, out long score) ? score.ToString() : "no score"));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Keys)));
		}
	}
}
