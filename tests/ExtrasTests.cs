/*
 * Drives the game's side features end to end through GameTest: each test starts the program, feeds
 * text commands to Run, and checks the console Log, the saved Prefs or live objects. A mark taken
 * from Log.Length and read with LogSince limits a check to output written after that point. Reset
 * followed by Start simulates a second launch on the same saved data.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtrasTests : GameTest
{
	[Fact]
	public void SettingsAndSocialButtonsWork()
	{
		Start();
		Run("click Settings");
		// The click sound must already be playing right after the Settings click.
		Assert.Contains(Sources(), s => s.isPlaying && s.clip.name == "button_click");
		// These three buttons are checked only by what they wrote to the log: two opened pages and
		// a leaderboard request with no score yet.
		Run("click OtherGames", "click Like", "click Leaderboards");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer", Log);
		Assert.Contains("OpenURL: https://m.facebook.com/", Log);
		Assert.Contains("Play Games leaderboard YOUR_LEADERBOARD_ID_BEST: no score", Log);
		Run("click Social");
		// After Start the label reads SIGN OUT, so the player is signed in; the LogInOut click
		// flips it within half a second.
		Text label = Canvas("UISocial").GetComponent<UISocial>().logInOutText;
		Assert.Equal("SIGN OUT", label.text);
		Run("click LogInOut", "wait 0.5");
		Assert.Equal("SIGN IN", label.text);
		// Only output after this mark counts, so the achievements click made while signed out must
		// log a sign-in as well as the achievements request.
		int mark = Log.Length;
		Run("click SocialAchievements");
		Assert.Contains("signed in", LogSince(mark));
		Assert.Contains("Play Games achievements", LogSince(mark));
		// Run returns the status line, so closing both screens must leave the main menu with score
		// and best at 0.
		Assert.EndsWith("] UIMainMenu | score 0 | best 0", Run("click SocialClose", "click SettingsClose"));
	}

	[Fact]
	public void AFailedSignInIsStoredAndStopsAutomaticSignIn()
	{
		// Set before Start so the sign-in attempted at launch fails.
		GooglePlayGames.PlayGamesPlatform.failSignIn = true;
		Start();
		Assert.Contains("Toast: Failed to sign in", Log);
		Assert.True(Prefs.GetBool(Prefs.SOCIAL_CANCELLED));
		// Relaunching on the same data folder: the stored flag must keep the second launch from
		// signing in.
		Reset();
		Start();
		Assert.False(Social.localUser.authenticated);
	}

	[Fact]
	public void ShareWritesAScreenshotAndSharesTheScore()
	{
		// Marks the tutorial done so PlayRound plays an ordinary round.
		Prefs.SetBool(Prefs.TUTORIAL_COMPLETED, true);
		Start();
		PlayRound(2);
		// The 2.5 s wait lets the end-of-round screen come up before Share is clicked.
		Run("wait 2.5", "click Share");
		// Single() fails unless exactly one PNG was written to the data folder.
		BigGustave.Png png = BigGustave.Png.Open(File.ReadAllBytes(Directory.GetFiles(data, "*.png").Single()));
		Assert.Equal(Screen.height, png.Height);
		// The share must carry the image file, then the score text, then a subject, in that order.
		Assert.Matches("ACTION_SEND.*EXTRA_STREAM, android.net.Uri parse\\(file://.*png\\).*EXTRA_TEXT, I just scored 2 .*EXTRA_SUBJECT", Log);
	}

	[Fact]
	public void AScreenShownAgainWhileItHidesStaysShown()
	{
		Start();
		// Hiding and at once showing again: after the hide would have finished, the canvas must
		// still be active.
		UIController.instance.HideCanvas("UIMainMenu");
		UIController.instance.ShowCanvas("UIMainMenu");
		Run("wait 0.1");
		Assert.True(Canvas("UIMainMenu").activeSelf);
	}

	[Fact]
	public void BackClosesTheTopmostScreenFirst()
	{
		Start();
		// Settings then Social stacks two screens over the main menu.
		Run("click Settings", "click Social");
		// Each Escape closes only the topmost screen, Social first, then Settings.
		Assert.Contains("] UISettings |", Run("key Escape", "wait 0.1"));
		Assert.Contains("] UIMainMenu |", Run("key Escape", "wait 0.1"));
		// With only the main menu left, Escape quits.
		Run("key Escape");
		Assert.True(EngineHost.quit);
		Reset();
		Start();
		// During play Escape closes nothing and only posts a toast.
		Run("click Play", "key Escape");
		Assert.Contains("Toast: Back button unavailable on this screen", Log);
	}

	[Fact]
	public void LaterPostponesTheRatePromptAndRateEndsIt()
	{
		Prefs.SetBool(Prefs.TUTORIAL_COMPLETED, true);
		// Starting from 11, the first game over brings no prompt and the second does.
		Prefs.SetInt(Prefs.GAMES_TO_RATE, 11);
		Start();
		PlayRound(0);
		Assert.DoesNotContain("UIRate", Run("wait 3", "click PlayAgain"));
		PlayRound(0);
		Assert.Contains("UIRate", Run("wait 3"));
		Assert.DoesNotContain("UIRate", Run("click Later"));
		// Later resets the counter to 0 instead of ending the prompts.
		Assert.Equal(0, Prefs.GetInt(Prefs.GAMES_TO_RATE));
		// From 12 a single round is enough to bring the prompt back.
		Prefs.SetInt(Prefs.GAMES_TO_RATE, 12);
		Run("click PlayAgain");
		PlayRound(0);
		Run("wait 3", "click Rate", "wait 0.2");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details", Log);
		Assert.DoesNotContain("UIRate", Run("click PlayAgain"));
		// After Rate, the same setup that prompted before must no longer prompt.
		Prefs.SetInt(Prefs.GAMES_TO_RATE, 12);
		PlayRound(0);
		Assert.DoesNotContain("UIRate", Run("wait 3"));
	}

	[Fact]
	public void OneBootUpInterstitialUnlessAdsAreRemoved()
	{
		Start();
		AdsTapdaqOnBootup bootUp = Object.FindObjectOfType<AdsTapdaqOnBootup>();
		// Toggling the component off and on must not trigger a second boot-up ad: the log holds
		// exactly one.
		bootUp.enabled = false;
		bootUp.enabled = true;
		Run("wait 5");
		Assert.Single(Regex.Matches(Log, "Tapdaq: interstitial shown"));
		int mark = Log.Length;
		Reset();
		// Saved before the relaunch, ADS_REMOVED must keep the new log free of the boot-up ad.
		Prefs.SetBool(Prefs.ADS_REMOVED, true);
		Start();
		Run("wait 5");
		Assert.DoesNotContain("Tapdaq: interstitial shown", LogSince(mark));
	}

	[Fact]
	public void UnlockJudgeMarksTheJudgeNewInTheShop()
	{
		// Checked after Reset, so the values come from saved data: unlocked, marked new in the
		// shop with id 4, and an unlock count of 1.
		Prefs.UnlockJudge(4);
		Reset();
		Assert.True(Prefs.IsJudgeUnlocked(4));
		Assert.True(Prefs.GetBool(Prefs.NEW_IN_SHOP));
		Assert.Equal(4, Prefs.GetInt(Prefs.NEW_SHOP_ID));
		Assert.Equal(1, Prefs.GetInt(Prefs.JUDGES_UNLOCKED));
	}

	[Fact]
	public void LetterSpacingShiftsGlyphsByLineAndAlignment()
	{
		GameObject label = new GameObject("Label");
		Text text = label.AddComponent<Text>();
		text.text = "abc\nde";
		text.fontSize = 40;
		text.alignment = TextAnchor.MiddleCenter;
		LetterSpacing letterSpacing = label.AddComponent<LetterSpacing>();
		letterSpacing.spacing = 10f;
		// Six vertices per character slot for "abc\nde", the newline included, all starting at x
		// 0.
		var verts = Enumerable.Repeat(new UIVertex(), 6 * 6).ToList();
		letterSpacing.ModifyVertices(verts);
		// Neighbouring glyphs sit 4 units apart and centring spreads each line evenly around 0:
		// abc gets -4, 0, 4, de gets -2, 2, and the newline's slot stays at 0.
		float[] glyphX = { -4f, 0f, 4f, 0f, -2f, 2f };
		Assert.Equal(glyphX.SelectMany(x => Enumerable.Repeat(x, 6)), verts.Select(v => v.position.x));
	}
}
