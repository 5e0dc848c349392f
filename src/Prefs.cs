/*
 * Stores game settings and progress through ObscuredPrefs from the CodeStage anti-cheat library,
 * with the key names gathered as constants. The helpers are string extension methods, so a key can
 * be used as Prefs.HIGHSCORE.GetInt() or passed to Prefs.GetInt. UnlockJudge writes several keys
 * together: it marks the judge unlocked, flags it as new for the shop, bumps the unlock count,
 * saves, and sends analytics events.
 */
using UnityEngine;

public static class Prefs
{
	public const string HIGHSCORE = "HighScore";
	public const string TOTAL_SCORE = "TotalScore";
	public const string GAMES_PLAYED = "GamesPlayed";
	public const string SOCIAL_CANCELLED = "CancelledLogin";
	public const string ALL_UNLOCKED = "AllUnlocked";
	public const string ADS_REMOVED = "AdsRemoved";
	public const string GAMES_TO_INTERSTITIAL = "GamesToInterstitial";
	public const string CHOSEN_JUDGE = "ChosenJudge";
	public const string JUDGE_TYRONE_IN_A_ROW = "TyroneInARow";
	public const string JUDGE_CHARLES_IN_A_ROW = "CharlesInARow";
	public const string NEW_IN_SHOP = "NewInShop";
	public const string NEW_SHOP_ID = "NewShopID";
	public const string AUDIO_MUTED = "IsAudioMuted";
	public const string WAS_AUDIO_ENABLED = "WasAudioEnabled";
	public const string TUTORIAL_COMPLETED = "TutorialCompleted";
	public const string FAILED_GAMES = "GamesFailedNeedTutorial";
	public const string JUDGES_UNLOCKED = "JudgesUnlocked";
	public const string GAMES_TO_RATE = "GamesToRate";
	public const string RATED = "Rated";
	public const string AUTO_RECORD = "AutoRecord";

	//======================Judges=====================
	public static void UnlockJudge(int judgeID)
	{
		// The per-judge key is "Judge" plus the id, so id 3 uses "Judge3"; IsJudgeUnlocked reads
		// the same key.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool ("Judge" + judgeID, true);
		Prefs.SetBool (Prefs.NEW_IN_SHOP, true);
		// ShopController.SetChosenTheme reads this id to show the new judge once. It treats only
		// ids above 0 as new, so judge 0 is never shown that way.
		Prefs.SetInt (Prefs.NEW_SHOP_ID, judgeID);
		Prefs.AddInt (Prefs.JUDGES_UNLOCKED, 1);
		Prefs.Save ();

		//Analytics
		GameAnalyticsSDK.GA_Design.NewEvent ("JudgeUnlock");
		// Two events are sent: a generic one for every unlock and one suffixed with the id, such
		// as JudgeUnlock3.
		GameAnalyticsSDK.GA_Design.NewEvent ("JudgeUnlock" + judgeID);
	}

	public static bool IsJudgeUnlocked(int judgeID)
	{
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("Judge" + judgeID);
	}

	//=========Helper Methods============
	public static int GetInt(this string name)
	{
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(name);
	}

	public static void SetInt(this string name, int value)
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(name, value);
	}

	public static void AddInt(this string name, int amount)
	{
		// Read-modify-write of the stored value; for example, a stored 2 with amount 1 becomes 3.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(name, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(name) + amount);
	}

	public static bool GetBool(this string name)
	{
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(name);
	}

	public static void SetBool(this string name, bool value)
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(name, value);
	}

	public static string GetString(this string name)
	{
		return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString (name);
	}

	public static void SetString(this string name, string value)
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString (name, value);	
	}

	public static void Save()
	{
		// Writes pending values to storage. UnlockJudge calls this right after its writes, while
		// the other setters leave saving to the caller.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
	}
}
