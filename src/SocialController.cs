/*
 * Connects the game to Google Play Games through Unity's Social API, as a single object kept
 * across scene loads. On startup it activates the platform and signs in automatically, unless an
 * earlier automatic sign-in failed; that failure is remembered in the SOCIAL_CANCELLED pref. When
 * signed in, UpdateLeaderbaords posts the stored high score, and UpdateAchievements unlocks
 * achievements for a score of 50 or more and for judges 1 to 9. ShowLeaderboard, ShowAchievements
 * and LogIn sign in on demand first, and a success there clears the stored failure so automatic
 * sign-in resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using System;

public class SocialController : MonoBehaviour {

	public static SocialController instance;

	private const string LEADERBOARD_ID_BEST = "YOUR_LEADERBOARD_ID_BEST";
	private const string ACHIEVEMENT_GETTING_STARTED = "YOUR_ACHIEVEMENT_ID_GETTING_STARTED";
	private const string ACHIEVEMENT_JUDGE_JOE = "YOUR_ACHIEVEMENT_ID_JUDGE_1";
	private const string ACHIEVEMENT_JUDGE_MARIA = "YOUR_ACHIEVEMENT_ID_JUDGE_2";
	private const string ACHIEVEMENT_JUDGE_KANE = "YOUR_ACHIEVEMENT_ID_JUDGE_3";
	private const string ACHIEVEMENT_JUDGE_MONIQUE = "YOUR_ACHIEVEMENT_ID_JUDGE_4";
	private const string ACHIEVEMENT_JUDGE_JANE = "YOUR_ACHIEVEMENT_ID_JUDGE_5";
	private const string ACHIEVEMENT_JUDGE_LEX = "YOUR_ACHIEVEMENT_ID_JUDGE_6";
	private const string ACHIEVEMENT_JUDGE_MILA = "YOUR_ACHIEVEMENT_ID_JUDGE_7";
	private const string ACHIEVEMENT_JUDGE_TYRONE = "YOUR_ACHIEVEMENT_ID_JUDGE_8";
	private const string ACHIEVEMENT_JUDGE_CHARLES = "YOUR_ACHIEVEMENT_ID_JUDGE_9";

	void Awake()
	{
		// Duplicates are destroyed and go no further, so only the first instance signs in.
		if (instance != null) 
		{
			Destroy (gameObject);
			return;
		} 
		else 
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}

		// Makes PlayGamesPlatform the active Social platform; the casts of Social.Active in
		// ShowLeaderboard and ShowAchievements depend on this.
		PlayGamesPlatform.Activate ();

		if (!Social.localUser.authenticated) 
		{
			// A failed automatic sign-in sets this flag, so the player isn't prompted again on
			// every launch.
			if (!Prefs.GetBool (Prefs.SOCIAL_CANCELLED)) 
			{
				Auth ();
			}
		}
	}

	void Auth()
	{
		// authenticate user:
		Social.localUser.Authenticate((bool success) => 
			{
				if (success) 
				{
					//we've successfull login so we can stop asking the player
					Prefs.SetBool(Prefs.SOCIAL_CANCELLED, false);
				} 
				else 
				{
					Debug.Log("You've failed to log in");
					ShowNativeAuthError();
					// Only this automatic path records the failure; the on-demand sign-ins below
					// leave the flag as it is.
					Prefs.SetBool(Prefs.SOCIAL_CANCELLED, true);
				}
			});
	}

	void ShowNativeAuthError() 
	{
		// Shows the message as a toast through UnityAndroidExtras.instance.
		UnityAndroidExtras.instance.makeToast("Failed to sign in. Please check your network connection and try again", 1);
	}

	public void UpdateLeaderbaords()
	{
		if (Social.localUser.authenticated) 
		{
			Debug.Log("Reporting scores to leaderboard");
			// A stored high score of 0 is not posted.
			if (Prefs.GetInt (Prefs.HIGHSCORE) > 0) 
			{
				ReportScore (Prefs.GetInt (Prefs.HIGHSCORE), LEADERBOARD_ID_BEST);
			}
		} 
		else 
		{
			Debug.Log("Cannot report score to leaderboard. User not authenticated");
		}
	}

	public void UpdateAchievements()
	{
		if (Social.localUser.authenticated) 
		{
			// Every check reports again each time this runs. Judge 0 has no achievement, and ids 1
			// to 9 map to the judge constants in order.
			if (Prefs.GetInt (Prefs.HIGHSCORE) >= 50)
			{
				UnlockAchievement (ACHIEVEMENT_GETTING_STARTED);
			}
			if (Prefs.IsJudgeUnlocked (1)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_JOE);
				}
			if (Prefs.IsJudgeUnlocked (2)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_MARIA);
				}
			if (Prefs.IsJudgeUnlocked (3)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_KANE);
				}
			if (Prefs.IsJudgeUnlocked (4)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_MONIQUE);
				}
			if (Prefs.IsJudgeUnlocked (5)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_JANE);
				}
			if (Prefs.IsJudgeUnlocked (6)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_LEX);
				}
			if (Prefs.IsJudgeUnlocked (7)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_MILA);
				}
			if (Prefs.IsJudgeUnlocked (8)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_TYRONE);
				}
			if (Prefs.IsJudgeUnlocked (9)) 
				{
					UnlockAchievement (ACHIEVEMENT_JUDGE_CHARLES);
				}
		}
	}

	public void UnlockAchievement(string achievementID)
	{
		try
		{
			// Progress is a percentage, so 100 reports the achievement as fully unlocked. The
			// catch handles only exceptions thrown during the call; a failure reported later
			// arrives as a false result in the callback.
			Social.ReportProgress (achievementID, 100.0f, delegate(bool result) 
				{
					if(result)
					{
						Debug.Log("Successfully reported achievement progress " + achievementID);
					}
					else
					{
						Debug.Log("Failed to report achievement " + achievementID);
					}
				});
		}
		catch (Exception e)
		{
			Debug.LogWarning ("ACHIEVEMENT REPORT ERROR: " + e.Message);
		}

	}

	public void ReportScore(long score, string leaderboardID) 
	{
		try
		{
			Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
			// The callback runs after the platform replies, and it captures score to log the
			// posted value.
			Social.ReportScore(score, leaderboardID, (bool success) => 
				{
					Debug.Log(success ? "Reported score successfully" : "Failed to report score");
					Debug.Log("Reported Score: " + score);
				});
		}
		catch (System.Exception e)
		{
			Debug.LogWarning ("LEADERBOARD REPORT ERROR: " + e.Message);
		}
	}

	public void ShowLeaderboard() 
	{
		if (Social.localUser.authenticated) 
		{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LEADERBOARD_ID_BEST);
		}
		else 
		{
			// Signs in on demand. On success the failure flag is cleared and the leaderboard
			// opens; on failure only the error toast shows.
			Social.localUser.Authenticate (success => 
				{
					if(success)
					{
						Prefs.SetBool(Prefs.SOCIAL_CANCELLED, false);
						((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LEADERBOARD_ID_BEST);
					}
					else
					{
						ShowNativeAuthError();
					}
				});
		}
	}

	public void ShowAchievements() 
	{
		if (Social.localUser.authenticated) 
		{
			((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
		}
		else 
		{
			// Same on-demand flow as ShowLeaderboard, opening the achievements list instead.
			Social.localUser.Authenticate (success => 
				{
					if(success)
					{
						Prefs.SetBool(Prefs.SOCIAL_CANCELLED, false);
						((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
					}
					else
					{
						ShowNativeAuthError();
					}
				});

		}
	}

	public void LogIn() 
	{
		// A manual sign-in: success clears the failure flag, and failure shows the toast without
		// setting it.
		Social.localUser.Authenticate((bool success) => 
			{
				if (success) 
				{
					Debug.Log("You've logged in");
					Prefs.SetBool(Prefs.SOCIAL_CANCELLED, false);
				} 
				else 
				{
					Debug.Log("You've failed to log in");
					ShowNativeAuthError();
				}
			});
	}

	public void LogOut() 
	{
		// Signs out of Play Games only. The SOCIAL_CANCELLED flag is unchanged, so the next launch
		// still tries automatic sign-in unless that flag was already set.
		PlayGamesPlatform.Instance.SignOut();
	}
}
