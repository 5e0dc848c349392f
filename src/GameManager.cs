/*
 * Runs one round's lifecycle as a persistent singleton. StartGame turns on spawning and plays the
 * intro, AddScore raises the level when the score hits exact thresholds, Fail either offers one
 * retry or goes to ConfirmGameOver, and RestartToMainMenu clears the round. Round state lives in
 * public flags that other components read through Instance. Fail, RetryUsed and ConfirmGameOver
 * raise the static OnFirstFail, OnRetry and OnGameOver delegates that head components subscribe
 * to. Of the static controller fields, only UnlockWardenScript is set in this class.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set by Fail and cleared by RetryUsed or RestartToMainMenu.
	/// </summary>
	[HideInInspector]
	public bool IsWaitingForRetry;
	[HideInInspector]
	public bool WasRetryUsed;
	[HideInInspector]
	public bool WasPlayedFirst;
	[HideInInspector]
	public bool IsGameStarted;
	[HideInInspector]
	public bool IsGameOver;
	/// <summary>
	/// Turned off on fail, game over and tutorial start; turned back on by TutorialStep, RetryUsed
	/// and the end of StartGameAnim.
	/// </summary>
	[HideInInspector]
	public bool IsInputEnabled;

	[HideInInspector]
	public bool IsTutorialGame;

	public CameraShake cameraShake;

	private static GameManager instance = null;
	
	public static GameManager Instance {
	 	get { return instance; }
	}

	public ObscuredInt Score;

	public delegate void FirstFail();
	public static FirstFail OnFirstFail;

	public delegate void GameOver();
	/// <summary>
	/// Typed with FirstFail; both delegates take no arguments and return void.
	/// </summary>
	public static FirstFail OnGameOver;

	public delegate void Retry();
	public static Retry OnRetry;

	public static JudgeController JudgeControllerScript;
	public static TrashSpawner TrashSpawnerScript;
	public static ShopController ShopControllerScript;
	public static UnlockWarden UnlockWardenScript;

	public Animator blocksAnimation;

	// Level
	public int currentLevel;
	/// <summary>
	/// Multiplies head spawn delays and divides head speed; RestartToMainMenu resets it to 1.
	/// </summary>
	public float difficultyModifier;
	/// <summary>
	/// Indexed by currentLevel clamped to 0..8, so it needs at least nine entries.
	/// </summary>
	public float[] difficultyByLevel;
	private int[] levelRequirements;

	void Awake() {
		// A second copy destroys itself and returns before it can replace the stored instance.
		if(Instance != null && Instance != this) {
		    Destroy(this.gameObject);
		    return;
		}
		instance = this;
		// Persisting the root keeps the whole hierarchy alive across scene loads.
		DontDestroyOnLoad(this.transform.root.gameObject);
	}

	void OnEnable () {
		// A doomed duplicate still gets OnEnable; it leaves the static warden on the first instance.
		if(instance != this) return;
		UnlockWardenScript = GetComponent<UnlockWarden>();
		UnlockWardenScript.CheckUnlocks();
	}

	void Start () {
		UIController.instance.ShowCanvas("UIMainMenu");
		CreateLevelRequirements();
		CheckTutorialStatus();
	}

	/// <summary>
	/// Level thresholds: index 0 is 10, then 10 + 25i, so 35, 60, 85 up to 2510 at index 100.
	/// </summary>
	void CreateLevelRequirements () {
		levelRequirements = new int[101];
		levelRequirements[0] = 10;
		for (int i = 1; i < levelRequirements.Length; i++) {
			levelRequirements[i] = 10 + i * 25;
		}
	}

	public void AddScore(int amount) {
		Score += amount;
		CheckForNewLevel();
		// Plays a judge clip each time the new score is a multiple of 10.
		if (Score % 10 == 0) AudioManager.instance.PlayRandomJudgeClip();
	}

	/// <summary>
	/// Matches on equality only, so a score of 35 sets currentLevel 2 and difficultyModifier to
	/// difficultyByLevel[2], while scores between thresholds change nothing.
	/// </summary>
	void CheckForNewLevel() {
		for (int i = 0; i < levelRequirements.Length; i++) {
			if (Score == levelRequirements[i]) {
				currentLevel = i + 1;
				Debug.Log("Increasing level to = " + (i + 1));
				difficultyModifier = difficultyByLevel[Mathf.Clamp(currentLevel, 0, 8)];
			}
		}
	}

	public void RestartToMainMenu(bool withShop = false) {
		UIController.instance.HideCanvas("UIGameOver");
		// The judge's game-over flag is cleared a quarter second later, not at once.
		Invoke("ResetJudge", 0.25f);
		if (withShop) {
			UIController.instance.ShowCanvas("UIShop");
			JudgeControllerScript.Judge.SetActive(false);
			ShopControllerScript.gameObject.SetActive(true);
		} else {
			UIController.instance.ShowCanvas("UIMainMenu");
		}
		AudioManager.instance.FadeInMusic();
		AudioManager.instance.FadeOutCrowdChaos();
		BlocksAnimHide();
		IsGameOver = false;
		IsWaitingForRetry = false;
		IsGameStarted = false;
		WasRetryUsed = false;
		Score = 0;
		// Level
		currentLevel = 0;
		difficultyModifier = 1f;
		// Re-reads the tutorial flag because ConfirmGameOver may have just changed it.
		CheckTutorialStatus();
	}

	void ResetJudge () {
		JudgeControllerScript.JudgeAnimator.SetBool("IsGameOver", false);
	}

	void CheckTutorialStatus () {
		if (!Prefs.GetBool("TutorialCompleted")) {
			IsTutorialGame = true;
		} else {
			IsTutorialGame = false;
		}
	}

	public void StartGame () {
		WasPlayedFirst = true;
		IsGameStarted = true;
		TrashSpawnerScript.enabled = true;
		HeadController.instance.StartSpawningHeads();
		UIController.instance.HideCanvas("UIMainMenu");
		UIController.instance.ShowCanvas("UIGameplay");
		StartCoroutine(StartGameAnim());
		if (IsTutorialGame) {
			IsInputEnabled = false;
			Debug.Log("InvokingTutorialStep");
			// Two tries: each shows the tutorial only if fewer than two heads have been popped by
			// then.
			Invoke("TutorialStep", 3.98f);
			Invoke("TutorialStep", 5.00f);
		}
		Prefs.AddInt("GamesPlayed", 1);
	}

	void TutorialStep () {
		if (Score < 2) {
			Debug.Log("TutorialStep");
			IsInputEnabled = true;
			// Pausing scaled time also holds back the second queued TutorialStep and every Invoke
			// timer until timeScale is raised again.
			Time.timeScale = 0f;
			UIController.instance.ShowCanvas("UITutorial");
		}
	}

	public void Fail ()
	{
		IsWaitingForRetry = true;
		IsInputEnabled = false;
		AudioManager.instance.FadeInCrowdChaos();
		AudioManager.instance.PlayClip("miss", 1f, 1f);
		// The retry prompt needs an unused retry and a score above 5; otherwise the game ends at
		// once with the long delay.
		if (!WasRetryUsed && Score > 5) {
			UIController.instance.ShowCanvas("UIRetry");
			JudgeControllerScript.JudgeAnimator.SetTrigger("Retry");
		} else {
			ConfirmGameOver(true);
		}
		// Fires after the branch, so on a direct game over it runs after OnGameOver.
		if (OnFirstFail != null) {
			OnFirstFail();
		} else {
			Debug.Log("First Fail Event is null");
		}
	}

	public void RetryUsed () {
		UIController.instance.HideCanvas("UIRetry");
		WasRetryUsed = true;
		IsWaitingForRetry = false;
		TrashSpawnerScript.enabled = true;
		IsInputEnabled = true;
		BlocksAnimHide();
		StartCoroutine(StartGameAnim());
		AudioManager.instance.FadeOutCrowdChaos();
		JudgeControllerScript.JudgeAnimator.Play("Idle");
		if (OnRetry != null) {
			OnRetry();
		} else {
			Debug.Log("Retry Event is null");
		}
	}

	public void ConfirmGameOver (bool withDelay) {
		IsInputEnabled = false;
		IsGameOver = true;
		IsGameStarted = false;
		TrashSpawnerScript.enabled = false;
		// Adds this round's score to the running total before the high-score check.
		Prefs.AddInt("TotalScore", Score);
		if (Score > Prefs.GetInt("HighScore")) {
			Prefs.SetInt("HighScore", Score);
			GameAnalyticsSDK.GA_Design.NewEvent("HighScore");
		}
		UnlockWardenScript.CheckForMattAndBrit();
		UnlockWardenScript.CheckUnlocks();
		JudgeControllerScript.JudgeAnimator.SetBool("IsGameOver", IsGameOver);
		// With delay the shake comes at 1.66 s and the game-over UI at 2.00 s; without, at 0 s and
		// 0.33 s. The jingle follows the UI by 0.5 s.
		if (withDelay) {
			Invoke("GameOverCameraShake", 1.66f);
			Invoke("DelayedGameOverUI", 2.00f);
		} else {
			Invoke("GameOverCameraShake", 0.00f);
			Invoke("DelayedGameOverUI", 0.33f);
		}
		// Four ended rounds in a row under 3 points switch the tutorial back on; any round of 3 or
		// more clears the count and marks it done.
		if (Score < 3) {
			Prefs.AddInt("GamesFailedNeedTutorial", 1);
			if (Prefs.GetInt("GamesFailedNeedTutorial") >= 4) {
				Prefs.SetInt("GamesFailedNeedTutorial", 0);
				Prefs.SetBool("TutorialCompleted", false);
			}
		} else {
			Prefs.SetInt("GamesFailedNeedTutorial", 0);
			Prefs.SetBool("TutorialCompleted", true);
		}

		// Events
		if (OnGameOver != null) {
			OnGameOver();
		} else {
			Debug.Log("Game Over Event is null");
		}

		if (WasRetryUsed) {
			GameAnalyticsSDK.GA_Design.NewEvent("DidRetry");
		} else {
			GameAnalyticsSDK.GA_Design.NewEvent("DidNotRetry");
		}

		AdsController.instance.HideBanner();
		SocialController.instance.UpdateLeaderbaords();
		SocialController.instance.UpdateAchievements();
	}

	void GameOverCameraShake () {
		cameraShake.GameOverShake();
		AudioManager.instance.PlayClip("walniecie glowa w stol v01", 1f, 1f);
	}

	void DelayedGameOverUI () {
		AdsController.instance.HideBanner();
		AdsController.instance.HandleInterstitial();
		UIController.instance.HideCanvas("UIGameplay");
		UIController.instance.ShowCanvas("UIGameOver");
		Invoke("GameOverJingle", 0.5f);
	}

	void GameOverJingle () {
		AudioManager.instance.PlayClip("game over jingle v05", 1f, 1f);
	}

	/// <summary>
	/// Three hammer hits spread over 1.35 s, then input returns unless this is a tutorial round
	/// with a score of 3 or less.
	/// </summary>
	IEnumerator StartGameAnim () {
		AudioManager.instance.PlayOrderInTheCourtJudgeClip();
		yield return new WaitForSeconds(0.25f);
		blocksAnimation.SetTrigger("Intro");
		JudgeControllerScript.JudgeAnimator.Play("TapLeft");
		AudioManager.instance.HammerHit();
		AudioManager.instance.FadeOutMusic();
		// Values 51 to 99 pass, so the intro clip plays 49 times in 100.
		if (Random.Range(0, 100) > 50) {
			AudioManager.instance.PlayRandomIntroClip();
		}
		yield return new WaitForSeconds(0.55f);
		JudgeControllerScript.JudgeAnimator.Play("TapRight");
		AudioManager.instance.HammerHit();
		yield return new WaitForSeconds(0.55f);
		JudgeControllerScript.JudgeAnimator.Play("TapLeft");
		AudioManager.instance.HammerHit();
		if (!IsTutorialGame || Score > 3) {
			IsInputEnabled = true;
		}
	}

	public void BlocksAttackAnim () {
		blocksAnimation.SetTrigger("Attack");
	}

	/// <summary>
	/// Clearing pending Intro and Attack triggers keeps them from firing after Hide.
	/// </summary>
	public void BlocksAnimHide () {
		blocksAnimation.ResetTrigger("Intro");
		blocksAnimation.ResetTrigger("Attack");
		blocksAnimation.SetTrigger("Hide");
	}

}
