/*
 * Drives the courtroom judge: it keeps the current judge object and its Animator, swaps in other
 * judges and room sprites, and animates a mouth sprite while speech plays. Awake registers the
 * instance in GameManager and runs MouthSetup, which caches the mouth, its anchor points and the
 * audio source. A caller starts StartSpeaking as a coroutine to raise isSpeaking for a set time.
 * While it is raised, Update calls LipSync each frame to place the mouth by animator state and
 * show or hide it by audio loudness. After ReplaceJudge, MouthSetup must run again, because the
 * mouth and anchors are looked up under the judge object.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class JudgeController : MonoBehaviour
{
	public Animator JudgeAnimator;
	public GameObject JudgesRoom;
	public GameObject Judge;

	private AudioSource speakingAudioSource;

	private SpriteRenderer mouth;
	private Transform mouthPlaceholdersParent;
	private Transform[] mouthPlaceholders;
	private bool isSpeaking = false;
	private float timer = 0;
	/// <summary>
	/// Seconds between loudness checks in LipSync.
	/// </summary>
	private float mouthAnimationFreq = 0.05f;
	private float[] speakingAudioSamples;

	void Awake()
	{
		GameManager.JudgeControllerScript = this;
		JudgeAnimator = transform.GetChild (0).GetComponent<Animator> ();

		JudgesRoom = GameObject.FindGameObjectWithTag ("JudgesRoom");
		Judge = transform.GetChild (0).gameObject;
		Debug.Log ("Judge = " + Judge);

		MouthSetup ();
	}

	public void MouthSetup()
	{
		speakingAudioSource = AudioManager.instance.speakingSource;

		mouth = Judge.transform.FindChild ("Mouth").GetComponent<SpriteRenderer> ();
		mouth.enabled = false;
		mouthPlaceholdersParent = Judge.transform.FindChild ("MouthPlaceholders");
		// There is one anchor per child of MouthPlaceholders, and LipSync indexes 0 to 2, so at
		// least three children are needed.
		mouthPlaceholders = new Transform[mouthPlaceholdersParent.childCount];
		for(int i = 0; i < mouthPlaceholders.Length; i++)
		{
			mouthPlaceholders [i] = mouthPlaceholdersParent.GetChild (i);
		}
		// Holds the last 25 output samples LipSync reads, so this length sets how much recent
		// audio each check averages.
		speakingAudioSamples = new float[25];
	}

	/// <summary>
	/// Must be started through StartCoroutine; the flag drops back to false once duration seconds
	/// have passed.
	/// </summary>
	public IEnumerator StartSpeaking(float duration)
	{
		isSpeaking = true;
		yield return new WaitForSeconds (duration);
		isSpeaking = false;
	}

	void Update()
	{
		if(isSpeaking)
		{
			LipSync ();
		}
		else
		{
			mouth.enabled = false;
		}
	}

	void LipSync()
	{
		timer += Time.deltaTime;

		// Anchor 0 serves Idle, 1 serves TapLeft and 2 serves TapRight. Any other state hides the
		// mouth and skips the loudness check for this frame, while timer keeps growing.
		if(JudgeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
		{
			mouth.transform.position = mouthPlaceholders [0].position;
		}
		else if(JudgeAnimator.GetCurrentAnimatorStateInfo(0).IsName("TapLeft"))
		{
			mouth.transform.position = mouthPlaceholders [1].position;
		}
		else if(JudgeAnimator.GetCurrentAnimatorStateInfo(0).IsName("TapRight"))
		{
			mouth.transform.position = mouthPlaceholders [2].position;
		}
		else
		{
			mouth.enabled = false;
			return;
		}

		// Example: at 30 fps deltaTime is about 0.033, so one frame leaves timer below 0.05 and
		// the second frame passes it, giving a check every other frame.
		if (timer > mouthAnimationFreq) 
		{
			timer = 0;

			// Fills the buffer from channel 0 of the speaking source's current output.
			speakingAudioSource.GetOutputData (speakingAudioSamples, 0);

			// Averages the samples' sizes, so a waveform that swings either side of zero still opens
			// the mouth.
			if (speakingAudioSamples.Average (s => Mathf.Abs (s)) > 0.02f) 
			{
				mouth.enabled = true;
			} 
			else 
			{
				mouth.enabled = false;
			}
		}
	}

	public void ReplaceJudge(GameObject newJudge)
	{
		// The old judge is destroyed, so mouth and mouthPlaceholders point at destroyed objects
		// until MouthSetup runs again.
		Destroy (Judge);
		Judge = newJudge;
		newJudge.transform.SetParent (transform);
		// Unlike Awake, the Animator is read from the new object itself, not from its first child.
		JudgeAnimator = newJudge.GetComponent<Animator> ();
	}

	public void ReplaceBackground(Sprite newBackground, Sprite newChair, Sprite newTable)
	{
		// The child order of JudgesRoom is fixed as 0 background, 1 chair, 2 table;
		// ShopController's ModelRoom uses the same order.
		JudgesRoom.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = newBackground;
		JudgesRoom.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite = newChair;
		JudgesRoom.transform.GetChild (2).GetComponent<SpriteRenderer> ().sprite = newTable;
	}
}
