/*
 * Checks the judge shop and store purchases through the live game: browsing and selecting judges,
 * the unlock rules in UnlockWarden, store replies for remove-ads and unlock-all, and the judge's
 * mouth while speaking. Tests open screens with click commands, then read ShopController fields,
 * Prefs or the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// Read on each use from GameManager, so it follows the current shop controller.
	/// </summary>
	ShopController Shop { get { return GameManager.ShopControllerScript; } }

	[Fact]
	public void SelectingAnUnlockedJudgeChangesTheLiveJudgeAndIsSaved()
	{
		// Ten games played puts Maria in the shop as new.
		Prefs.SetInt(Prefs.GAMES_PLAYED, 10);
		Start();
		Run("click Shop");
		// With a new item, the shop opens on it and already shows it as the live judge, and
		// opening clears NEW_IN_SHOP.
		Assert.Equal("MARIA", Shop.Name.text);
		Assert.Equal("Judge Maria(Clone)", GameManager.JudgeControllerScript.Judge.name);
		Assert.False(Prefs.GetBool(Prefs.NEW_IN_SHOP));
		Run("click ShopClose", "click Shop");
		// Reopened with nothing new, it starts on the chosen judge, Walter at index 0.
		Assert.Equal("WALTER", Shop.Name.text);
		// Two steps right reach Maria at index 2; Select closes the shop to the main menu and
		// saves 2.
		Run("click Right", "click Right");
		Assert.Equal("UNLOCKED!", Shop.SecondLineInARowInfo.text);
		Assert.EndsWith("] UIMainMenu | score 0 | best 0", Run("click Select"));
		Assert.Equal(2, Prefs.GetInt(Prefs.CHOSEN_JUDGE));
		JudgeController judge = GameManager.JudgeControllerScript;
		Assert.Equal("Judge Maria(Clone)", judge.Judge.name);
		Assert.True(judge.Judge.activeInHierarchy);
		Assert.Equal("background Maria", judge.JudgesRoom.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
		AudioManager.instance.PlayRandomJudgeClip();
		// Clip names count judges from 1, so judge index 2 plays "judge 3" clips.
		Assert.StartsWith("judge 3 ", AudioManager.instance.speakingSource.clip.name);
	}

	[Fact]
	public void ArrowsStopAtTheEndsAndLockedJudgesShowTheirRequirement()
	{
		Start();
		Run("click Shop");
		// On index 0 the left arrow is disabled.
		Assert.False(Shop.LeftButton.interactable);
		Run("click Right");
		// Index 1 is locked, so Select is disabled and the panel shows the best score it needs.
		Assert.False(Shop.SelectButton.interactable);
		Assert.Equal("BEST SCORE 15", Shop.FirstLineInfo.text + " " + Shop.FirstLineValue.text);
		// Ten clicks in all are one more than needed to reach the last of the ten judges, so the
		// extra click shows the right arrow stops there.
		for (int i = 0; i < 9; i++) Run("click Right");
		Assert.Equal("CHARLES", Shop.Name.text);
		Assert.False(Shop.RightButton.interactable);
		Assert.Equal("SCORE 100 IN A ROW 3 TIMES", Shop.SecondLineToGetInfo.text + " " + Shop.SecondLineInARowInfo.text + " " + Shop.SecondLineValue.text);
		Run("click Select");
		// Selecting a locked judge leaves the saved choice at 0.
		Assert.Equal(0, Prefs.GetInt(Prefs.CHOSEN_JUDGE));
	}

	[Fact]
	public void JudgesUnlockOnTheirRequirements()
	{
		Start();
		UnlockWarden warden = GameManager.UnlockWardenScript;
		Assert.True(Prefs.IsJudgeUnlocked(0));
		Prefs.SetInt(Prefs.HIGHSCORE, 15);
		Prefs.SetInt(Prefs.TOTAL_SCORE, 249);
		warden.CheckUnlocks();
		// A best of 15 unlocks judge 1, but a total of 249 is not enough for judge 3.
		Assert.True(Prefs.IsJudgeUnlocked(1));
		Assert.False(Prefs.IsJudgeUnlocked(3));
		GameManager.Instance.Score = 50;
		warden.CheckForMattAndBrit();
		warden.CheckForMattAndBrit();
		// The 49 breaks the run, so after two 100s judge 8 is still locked.
		GameManager.Instance.Score = 49;
		warden.CheckForMattAndBrit();
		GameManager.Instance.Score = 100;
		warden.CheckForMattAndBrit();
		warden.CheckForMattAndBrit();
		warden.CheckUnlocks();
		Assert.False(Prefs.IsJudgeUnlocked(8));
		// The third 100 in a row unlocks both 8 and 9, matching the 100-three-times requirement
		// shown for the last judge.
		warden.CheckForMattAndBrit();
		warden.CheckUnlocks();
		Assert.True(Prefs.IsJudgeUnlocked(8));
		Assert.True(Prefs.IsJudgeUnlocked(9));
		// ALL_UNLOCKED opens all ten and sets the count to 10.
		Prefs.SetBool(Prefs.ALL_UNLOCKED, true);
		warden.CheckUnlocks();
		Assert.All(Enumerable.Range(0, 10), id => Assert.True(Prefs.IsJudgeUnlocked(id)));
		Assert.Equal(10, Prefs.GetInt(Prefs.JUDGES_UNLOCKED));
	}

	[Fact]
	public void GetShowsThePriceAndTheStoreAnswersUnpaid()
	{
		Start();
		Run("click Settings", "click RemoveAds");
		Assert.Equal("$1.99", Text("UIGetRemoveAds", "Price"));
		// The store answers Get with a failed purchase; the loading screen is gone within a second
		// and ADS_REMOVED stays false.
		Assert.Contains("UILoadingIAP", Run("click GetRemoveAds"));
		Assert.DoesNotContain("UILoadingIAP", Run("wait 1"));
		Assert.Contains("Purchase failed: REMOVE_ADS", Log);
		Assert.False(Prefs.GetBool(Prefs.ADS_REMOVED));
		Run("click RemoveAdsClose");
		Assert.Contains("UILoadingIAP", Run("click Restore"));
		Assert.DoesNotContain("UILoadingIAP", Run("wait 1"));
		Assert.Contains("Transactions restored.", Log);
	}

	[Fact]
	public void AnOwnedItemIsGrantedWithoutTheStore()
	{
		Start();
		// With the purchase recorded beforehand, UnlockAll is granted from that record, logs "Item
		// already owned" and returns straight to the main menu.
		Unibiller.RecordPurchase("UNLOCK_ALL_JUDGES");
		Run("click Shop", "click UnlockAll");
		Assert.Equal("$2.99", Text("UIGetUnlockAll", "Price"));
		Assert.EndsWith("] UIMainMenu | score 0 | best 0", Run("click GetUnlockAll"));
		Assert.True(Prefs.GetBool(Prefs.ALL_UNLOCKED));
		Assert.Contains("Item already owned", Log);
	}

	[Fact]
	public void WithoutAReadyStoreTheAlertShows()
	{
		Start();
		// Resetting the store after Start leaves it not ready, so Restore shows the connection
		// alert instead.
		Unibiller.Reset();
		Run("click Settings", "click Restore");
		Assert.Contains("Alert: Failed! Please check your Internet connection", Log);
	}

	[Fact]
	public void TheMouthOpensOnLoudSpeechAtThePoseAnchor()
	{
		Start();
		// Every judge-1 clip is filled with a constant 0.5, so any stretch read while it plays is
		// loud.
		foreach (AudioClip clip in AudioManager.instance.judge1Clips) clip.SetData(Enumerable.Repeat(0.5f, 8000).ToArray(), 0);
		JudgeController judge = GameManager.JudgeControllerScript;
		judge.JudgeAnimator.Play("TapLeft");
		AudioManager.instance.PlayRandomJudgeClip();
		Run("wait 0.1");
		Transform mouth = judge.Judge.transform.FindChild("Mouth");
		Assert.True(mouth.GetComponent<SpriteRenderer>().enabled);
		// In the TapLeft pose the mouth must sit on the second MouthPlaceholders anchor.
		Assert.Equal(judge.Judge.transform.FindChild("MouthPlaceholders").GetChild(1).position.x, mouth.position.x);
		// A second later the speech has ended and the mouth is hidden again.
		Run("wait 1");
		Assert.False(mouth.GetComponent<SpriteRenderer>().enabled);
	}
}
