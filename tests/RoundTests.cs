/*
 * Plays whole rounds against the live game to check scoring, head spawning, level thresholds, the
 * retry offer, game over, interstitial timing and the tutorial rules. Tests reach a state with
 * PlayRound or PlayTo, then advance time with wait commands and read the Log, Prefs, the canvases
 * and GameManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	public RoundTests()
	{
		// Runs after the base constructor's Reset, so the flag lands in the fresh data folder
		// before any Start and every round here is a normal one.
		Prefs.SetBool(Prefs.TUTORIAL_COMPLETED, true);
	}

	/// <summary>
	/// Looked up on each use, so it always reads the current retry canvas.
	/// </summary>
	UIRetry Retry { get { return Canvas("UIRetry").GetComponent<UIRetry>(); } }

	[Fact]
	public void SwingsPopHeadsForPointsAndTheJudgeSpeaksAtTen()
	{
		Start();
		Run("click Play");
		// The banner appears as soon as a normal round starts.
		Assert.Contains("Heyzap: banner shown", Log);
		// Heads first appear between 2.9 and 3.1 seconds after Play.
		Run("wait 2.9");
		Assert.False(Heads);
		Run("wait 0.2");
		Assert.True(Heads);
		PlayTo(10);
		// Reaching 10 must set the judge speaking while the hit sound is still playing.
		Assert.True(AudioManager.instance.speakingSource.isPlaying);
		Assert.Contains(Sources(), s => s.isPlaying && s.clip.name == "hammer_hit");
		Assert.True(GameManager.JudgeControllerScript.JudgeAnimator.GetCurrentAnimatorStateInfo(0).IsName("TapRight"));
		// The score label and camera shake are checked 0.15 s later: the label reads 10 and the
		// camera has moved off x 0.
		Run("wait 0.15");
		Assert.Equal("10", Text("UIGameplay", "Score"));
		Assert.NotEqual(0f, GameManager.Instance.cameraShake.transform.position.x);
	}

	[Fact]
	public void HeadsComeFromAnyFreeSlotOfThePool()
	{
		Start();
		Run("click Play");
		GameObject[] pool = HeadController.instance.pooledHeads;
		// Slots 3 and up are filled and parked far off screen, so a spawn can only use one of the
		// first three slots.
		for (int i = 3; i < pool.Length; i++)
		{
			pool[i].SetActive(true);
			pool[i].transform.position = new Vector3(100f, 100f, 0f);
		}
		Run("wait 3.6");
		// Two of the three free slots are in use after 3.6 s.
		Assert.Equal(2, pool.Take(3).Count(h => h.activeSelf));
	}

	[Fact]
	public void LevelsRiseAt10And35And60AndTrashFliesAfter50()
	{
		Start();
		Run("click Play");
		PlayTo(10);
		// At 10 points the difficulty modifier drops to 0.9.
		Assert.Equal(0.9f, GameManager.Instance.difficultyModifier);
		PlayTo(35);
		Assert.Equal(2, GameManager.Instance.currentLevel);
		// Trash is checked at 35 and again at 60, because it starts flying only after 50.
		Assert.Equal(0, GameManager.TrashSpawnerScript.transform.childCount);
		PlayTo(60);
		Assert.Equal(3, GameManager.Instance.currentLevel);
		Assert.Equal(0.75f, GameManager.Instance.difficultyModifier);
		Assert.Equal(1, GameManager.TrashSpawnerScript.transform.childCount);
	}

	[Fact]
	public void AMissAboveFivePointsOffersARetryForAVideo()
	{
		Start();
		// PlayRound(6) ends on a miss at 6 points, above five, so the retry screen opens.
		PlayRound(6);
		Assert.Contains("UIRetry", Run("wait 0.1"));
		// The countdown shows 5, then 4 after 0.9 s in all.
		Assert.Equal("5", Retry.counterText.text);
		Run("wait 0.8");
		Assert.Equal("4", Retry.counterText.text);
		Run("click RetryVideo");
		Assert.Contains("rewarded video watched", Log);
		// After the video the round restarts with no heads until the usual delay of about 3 s has
		// passed, and input is enabled again.
		Assert.False(Heads);
		Assert.DoesNotContain("UIRetry", Run("wait 2.9"));
		Assert.False(Heads);
		Run("wait 0.2");
		Assert.True(Heads);
		Assert.True(GameManager.Instance.IsInputEnabled);
	}

	[Fact]
	public void RetryIsOfferedOnceARoundAndOnlyAboveFivePoints()
	{
		Start();
		// A miss at exactly 5 goes straight to game over, because a retry needs more than five
		// points.
		PlayRound(5);
		Assert.Equal(5, Score);
		Assert.True(GameManager.Instance.IsGameOver);
		Run("wait 3", "click PlayAgain", "wait 1");
		PlayRound(6);
		// After the retry nobody swings, so the loop waits up to 9 s for the first head to get
		// through and cause the second miss.
		Run("click RetryVideo");
		for (int i = 0; i < 900 && !GameManager.Instance.IsGameOver; i++) Run("wait 0.01");
		// The second miss must end the game without offering the retry again, and the retry is
		// reported to analytics.
		Assert.False(Canvas("UIRetry").activeSelf);
		Assert.Contains("Analytics: DidRetry", Log);
	}

	[Fact]
	public void WithNoVideoThePopupStopsTheCountUntilOK()
	{
		// With noFill set, no rewarded video is available, so the no-video popup shows instead.
		Heyzap.HZIncentivizedAd.noFill = true;
		Start();
		PlayRound(6);
		Assert.Contains("UINoVideo", Run("click RetryVideo", "wait 2"));
		// While the popup is open the counter holds at 5.
		Assert.Equal("5", Retry.counterText.text);
		// After OK it runs down to 0 within 4.1 s, and game over follows.
		Run("click OK", "wait 4.1");
		Assert.Equal("0", Retry.counterText.text);
		Assert.Contains("UIGameOver", Run("wait 1.5"));
	}

	[Fact]
	public void WithAdsRemovedTheRetryIsFreeAndNoBannerShows()
	{
		Prefs.SetBool(Prefs.ADS_REMOVED, true);
		Start();
		PlayRound(6);
		Run("wait 0.1");
		// With ads removed, only the free retry is offered.
		Assert.False(Retry.retryVideo.activeSelf);
		Run("click RetryFree");
		Assert.True(GameManager.Instance.WasRetryUsed);
		Assert.False(GameManager.Instance.IsWaitingForRetry);
		Assert.DoesNotContain("banner shown", Log);
	}

	[Fact]
	public void GameOverSavesTheScoresAndShowsTheGameOverScreen()
	{
		// Saved before launch, so after this 3-point round the total must read 13.
		Prefs.SetInt(Prefs.TOTAL_SCORE, 10);
		Prefs.SetInt(Prefs.GAMES_PLAYED, 9);
		Start();
		// Cleared after Start, so the shop blink checked later can only come from something set
		// during this round.
		Prefs.SetBool(Prefs.NEW_IN_SHOP, false);
		PlayRound(3);
		Assert.Contains("UIGameOver", Run("wait 2.6"));
		UIGameOver gameOver = Canvas("UIGameOver").GetComponent<UIGameOver>();
		Assert.Equal("3", gameOver.currentScoreText.text);
		Assert.Equal("3", gameOver.bestScoreText.text);
		Assert.True(gameOver.newBestLeft.activeSelf);
		Assert.True(gameOver.removeAdsButton.activeSelf);
		// The score goes to the leaderboard as soon as the game is over.
		Assert.Contains("Reporting score 3 on leaderboard", Log);
		Run("wait 0.1");
		Assert.Contains(Sources(), s => s.isPlaying && s.clip.name == "game over jingle v05");
		Run("wait 1");
		Assert.True(gameOver.shopBlink.enabled);
		Assert.Contains("UIMainMenu", Run("click PlayAgain", "wait 1"));
		Assert.Equal(0, Score);
		Reset();
		Start();
		// After a relaunch the menu reads the saved best of 3 and total of 10 + 3.
		Assert.Equal("3", Text("UIMainMenu", "BestScore"));
		Assert.Equal("13", Text("UIMainMenu", "TotalScore"));
	}

	[Fact]
	public void EveryThirdGameOverShowsAnInterstitialUnlessAdsAreRemoved()
	{
		// Starting from 1, the first game over shows no interstitial and the second does, and time
		// scale is back at 1 afterwards.
		Prefs.SetInt(Prefs.GAMES_TO_INTERSTITIAL, 1);
		Start();
		PlayRound(0);
		Run("wait 3", "click PlayAgain", "wait 1");
		Assert.DoesNotContain("Heyzap: interstitial shown", Log);
		PlayRound(0);
		Run("wait 3", "click PlayAgain", "wait 1");
		Assert.Contains("Heyzap: interstitial shown", Log);
		Assert.Equal(1f, Time.timeScale);
		// From 2 the next game over would show one, so ADS_REMOVED must be what suppresses it.
		Prefs.SetInt(Prefs.GAMES_TO_INTERSTITIAL, 2);
		Prefs.SetBool(Prefs.ADS_REMOVED, true);
		int mark = Log.Length;
		PlayRound(0);
		Run("wait 3");
		Assert.DoesNotContain("Heyzap: interstitial shown", LogSince(mark));
	}

	[Fact]
	public void FourStraightRunsUnderThreePointsBringTheTutorialBack()
	{
		// Three saved failures plus this 0-point round make four in a row, so the next game is a
		// tutorial game.
		Prefs.SetInt(Prefs.FAILED_GAMES, 3);
		Start();
		PlayRound(0);
		Run("wait 3", "click PlayAgain");
		Assert.True(GameManager.Instance.IsTutorialGame);
	}
}

/// <summary>
/// Leaves TUTORIAL_COMPLETED unset, so the first Play runs the tutorial.
/// </summary>
public class TutorialTests : GameTest
{
	[Fact]
	public void TheFirstGameIsTheTutorial()
	{
		Start();
		Run("click Play", "wait 3.1");
		// The tutorial head comes in from the left at height 1.
		Assert.Contains(HeadController.instance.pooledHeads, h => h.activeSelf && h.transform.position.x < 0f && h.transform.position.y == 1f);
		Assert.Contains("UITutorial", Run("wait 0.9"));
		// Once the tutorial screen shows, time is paused at scale 0 until the tap scores and
		// resumes it.
		Assert.Equal(0f, Time.timeScale);
		Run("wait 1", "tap");
		Assert.Equal(1, Score);
		Assert.Equal(1f, Time.timeScale);
		PlayTo(3);
		for (int i = 0; i < 600 && !GameManager.Instance.IsGameOver; i++) Run("wait 0.01");
		// Finishing a round past 3 points saves the tutorial as completed.
		Assert.True(Prefs.GetBool(Prefs.TUTORIAL_COMPLETED));
	}
}
