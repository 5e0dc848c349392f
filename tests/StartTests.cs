/*
 * Covers launch: the loading bar, the main menu with saved scores and music, a reloaded main
 * scene, and mute kept across a relaunch.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartFillsTheBarThenShowsTheMenuWithSavedScores()
	{
		Prefs.SetInt(Prefs.HIGHSCORE, 12);
		Prefs.SetInt(Prefs.TOTAL_SCORE, 40);
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("00-Loading");
		// One second into loading, the status shows a two-digit percentage from 10 to 99.
		Assert.Matches("loading [1-9][0-9]%", Run("wait 1"));
		Assert.Contains("] UIMainMenu |", Run("wait 2"));
		Assert.Equal("12", Text("UIMainMenu", "BestScore"));
		Assert.Equal("40", Text("UIMainMenu", "TotalScore"));
		Assert.True(IntroMusic.instance.musicSource.isPlaying);
		// Launch must write nothing containing "Error" to the log.
		Assert.DoesNotContain("Error", Log);
	}

	[Fact]
	public void AReloadedMainSceneLeavesTheFirstManagerInCharge()
	{
		Start();
		// Loading 01-Main again must not replace the first manager, so its UnlockWarden reference
		// is still set.
		UnityEngine.SceneManagement.SceneManager.LoadScene("01-Main");
		Run("wait 0.1");
		Assert.True(GameManager.UnlockWardenScript != null);
	}

	[Fact]
	public void MuteIsKeptAcrossStarts()
	{
		Start();
		Run("click Settings", "click Audio");
		Assert.Equal("audio off", Canvas("UISettings").GetComponent<UISettings>().audioIcon.sprite.name);
		Reset();
		Start();
		float volume;
		IntroMusic.instance.mixer.GetFloat("MusicVolume", out volume);
		// Muted before the relaunch, the music starts at -100.
		Assert.Equal(-100f, volume);
		// Clicking Audio again unmutes: sound volume goes back to 0 and AUDIO_MUTED to false.
		Run("click Settings", "click Audio");
		AudioManager.instance.audioMixer.GetFloat("SoundVolume", out volume);
		Assert.Equal(0f, volume);
		Assert.False(Prefs.GetBool(Prefs.AUDIO_MUTED));
	}
}
