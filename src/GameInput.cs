/*
 * Turns a space press or left click into a hammer hit while GameManager allows input. A hit plays
 * the hit sound, shakes the camera, animates the judge and briefly enables the attack zone. A
 * timer enforces at least 0.35 s between hits.
 */
using UnityEngine;

public class GameInput : MonoBehaviour {
	public static GameInput instance;
	public CameraShake cameraShake;

	GameManager gameManager;
	HeadController headController;

	public GameObject attackZone;

	float hammerHitTimer;
	float hammerHitDelay = 0.35f;
	
	void Awake() {
		instance = this;
	}

	void Start() {
		gameManager = GameManager.Instance;
		headController = HeadController.instance;
		attackZone.SetActive (false);
	}

	void Update() {

		hammerHitTimer += Time.deltaTime;
		
		if (gameManager.IsInputEnabled) {
			ProcessInput ();
		}
	}

	void ProcessInput () {

		//Keyboard Controls
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)) {

			if (hammerHitTimer > hammerHitDelay) {

				AudioManager.instance.HammerHit ();

				cameraShake.Invoke ("ShakeCamera", 0.1f);
				PlayAttackAnimation ();

				// The score's parity alternates the judge's tap animation between left and right.
				if (GameManager.Instance.Score % 2 == 0) {
					GameManager.JudgeControllerScript.JudgeAnimator.Play ("TapLeft");

				} else {
					GameManager.JudgeControllerScript.JudgeAnimator.Play ("TapRight");
				}

				attackZone.SetActive (true);
				// The zone stays active for only 0.05 s, so one click registers as a single short
				// hit.
				Invoke ("DisableAttackZone", 0.05f);

				hammerHitTimer = 0f;

				//Temporary mechanic to "ban" the player to counter-attack on the tutorial
				if (GameManager.Instance.IsTutorialGame) {
					Time.timeScale = 1;
					UIController.instance.HideCanvas ("UITutorial");
					if (GameManager.Instance.Score < 1) {
						GameManager.Instance.IsInputEnabled = false;
						// Sets the timer past the delay, so once input is enabled again the next
						// hit is not blocked.
						hammerHitTimer = hammerHitDelay + 0.1f;
						AudioManager.instance.PlayShutUpJudgeClip ();
					} else if (GameManager.Instance.Score < 2) {
						AudioManager.instance.PlaySilenceJudgeClip ();
					}
				}
			}
		}
	}

	/// <summary>
	/// After the first attack on tutorial, reset the attack hit delay, to enable the extra minor delay
	/// </summary>
	public void DecreaseHitDelay() {
		// Sets the timer to 0.2625 s, so the next hit is allowed after about 0.09 s more instead
		// of the full 0.35 s.
		hammerHitTimer = hammerHitDelay * 0.75f;
	}
	
	void PlayAttackAnimation () {
		gameManager.BlocksAttackAnim ();
	}

	void DisableAttackZone() {
		attackZone.SetActive (false);
	}
}
