/*
 * Keeps one sound service alive across scenes. Named clips are looked up in a dictionary and
 * played on a fixed pool of child AudioSources, while the chosen judge's lines play on a separate
 * speaking source. The music and crowd-chaos sources are faded frame by frame from Update, using
 * flags and timers that the public Fade methods reset. Awake must run before any play call,
 * because it builds the dictionary, the judge table and the pool. The mute state is stored in the
 * mixer and in Prefs, and Start restores it.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	public static AudioManager instance;

	public AudioMixer audioMixer;

	/// <summary>
	/// Not set in the inspector; Awake takes it from the IntroMusic object in the scene.
	/// </summary>
	AudioSource musicSource;									// Audio source for all soundtrack
	public AudioSource speakingSource;							// Audio source for judge's constant speaking
	public AudioSource crowdChaosSource;						// Audio source for crowd is going wild

	[Header ("Audio Clips")]
	public AudioClip[] audioClips;
	public AudioClip[] randomIntroClips;
	public AudioClip[] judge1Clips;
	public AudioClip[] judge2Clips;
	public AudioClip[] judge3Clips;
	public AudioClip[] judge4Clips;
	public AudioClip[] judge5Clips;
	public AudioClip[] judge6Clips;
	public AudioClip[] judge7Clips;
	public AudioClip[] judge8Clips;
	public AudioClip[] judge9Clips;
	public AudioClip[] judge10Clips;

	/// <summary>
	/// Indexed by the saved ChosenJudge value, 0 to 9. Slots 0, 1 and 2 of each inner array are
	/// fixed lines for PlayOrderInTheCourtJudgeClip, PlayShutUpJudgeClip and PlaySilenceJudgeClip,
	/// so each judge array needs at least three clips.
	/// </summary>
	AudioClip [][] judgeClips;									// Array of arrays for all judges 1-10

	[Header ("Source Pool")]
	public GameObject sourceTemplate;							// Template object for object pool
	public int pooledAmount = 10;								// Default amount of AudioSources to be pooled
	AudioSource[] sourcePool;									// For instantiating the objects

	Dictionary<string, AudioClip> 	clipDictionary;				// For storing AudioClips in Dictionary (name as Key, AudioClip as Value)
	/// <summary>
	/// HammerHit picks one of these at random, so repeated hits vary slightly in pitch.
	/// </summary>
	float [] pitchValues = new float [3] {0.9f, 1f, 1.1f};

	bool fadingInMusic;
	bool fadingOutMusic;
	float fadeMusicTimer;
	float fadeMusicTime = 0.5f;

	bool fadingInCrowdChaos;
	bool fadingOutCrowdChaos;
	float fadeChaosTimer;
	float fadeChaosTime = 1.5f;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(transform.root.gameObject);
		} else {
			Destroy (this.gameObject);
		}

		CreateClipDictionary ();
		CreateJudgesArray ();
		PoolAudioSources ();

		musicSource = FindObjectOfType<IntroMusic> ().GetComponent<AudioSource> ();
	}

	void CreateClipDictionary() {
		clipDictionary = new Dictionary<string, AudioClip> ();

		for (int i = 0; i < audioClips.Length; i++) {
			// Dictionary.Add throws on a duplicate key, so every clip in audioClips needs a unique
			// name.
			clipDictionary.Add (audioClips[i].name, audioClips[i]);
		}
	}

	void CreateJudgesArray() {
		judgeClips = new AudioClip[10][];
		judgeClips [0] = judge1Clips;
		judgeClips [1] = judge2Clips;
		judgeClips [2] = judge3Clips;
		judgeClips [3] = judge4Clips;
		judgeClips [4] = judge5Clips;
		judgeClips [5] = judge6Clips;
		judgeClips [6] = judge7Clips;
		judgeClips [7] = judge8Clips;
		judgeClips [8] = judge9Clips;
		judgeClips [9] = judge10Clips;
	}

	void PoolAudioSources() {
		// The pool size is fixed here; changing pooledAmount later does not resize it.
		sourcePool = new AudioSource[pooledAmount];

		for (int i = 0; i < pooledAmount; i++) {
			GameObject go = Instantiate (sourceTemplate);
			go.transform.SetParent (transform);
			go.name = "PooledAudioSource";
			sourcePool [i] = go.GetComponent<AudioSource> ();
		}
	}

	void Start() {
		CheckAudioSettings ();
	}

	void CheckAudioSettings() {
		// UnmuteAudio clears IsAudioMuted, so the check below mutes only when WasAudioEnabled was
		// false; when both flags are set, audio ends up unmuted.
		if(Prefs.GetBool("WasAudioEnabled") == true)
			UnmuteAudio ();
		
		if (Prefs.GetBool ("IsAudioMuted") == true) {
			MuteAudio ();
			Debug.Log ("Muting audio");
		}
	}

	void Update() {
		// Lerp music
		FadeInOutMusic ();
		FadeInOutCrowdChaos ();
	}

	public void FadeInMusic() {
		musicSource.Play ();
		fadingInMusic = true;
		fadingOutMusic = false;
		fadeMusicTimer = 0f;
	}

	public void FadeOutMusic() {
		musicSource.Stop ();
	}

	void FadeInOutMusic() {
		if (fadingInMusic) {
			fadeMusicTimer += Time.deltaTime;
			// Volume rises from 0.05 to 1 over fadeMusicTime. For example, after 0.25 s of 0.5 s
			// it is 0.05 + 0.95 * 0.5 = 0.525, and Lerp clamps t, so overshooting on the last
			// frame holds at 1.
			float vol = Mathf.Lerp (0.05f, 1f, fadeMusicTimer / fadeMusicTime);
			musicSource.volume = vol;
			if (fadeMusicTimer > fadeMusicTime) {
				fadingInMusic = false;
			}
		} else if (fadingOutMusic) {
			fadeMusicTimer += Time.deltaTime;
			float vol = Mathf.Lerp (1f, 0.05f, fadeMusicTimer / fadeMusicTime);
			musicSource.volume = vol;
			if (fadeMusicTimer > fadeMusicTime) {
				fadingOutMusic = false;
			}
		}
	}

	/// <summary>
	/// Calling this during chaos restarts the fade-in from 0.05 and moves the scheduled fade-out to
	/// 7.5 s after this call, because the pending Invoke is cancelled first.
	/// </summary>
	public void FadeInCrowdChaos() {
		crowdChaosSource.Play ();
		fadingInCrowdChaos = true;
		fadingOutCrowdChaos = false;
		fadeChaosTimer = 0f;

		//Give the player 7,5 seconds of the chaos sound
		CancelInvoke ("FadeOutCrowdChaos");
		Invoke ("FadeOutCrowdChaos", 7.5f);
	}

	public void FadeOutCrowdChaos() {
		fadingOutCrowdChaos = true;
		fadingInCrowdChaos = false;
		fadeChaosTimer = 0f;
	}

	void FadeInOutCrowdChaos() {
		if (fadingInCrowdChaos) {
			fadeChaosTimer += Time.deltaTime;
			// The fade-in reaches 0.7 at fadeChaosTime * 1.5 = 2.25 s, but the flag stays set
			// until 3 s; in between the volume holds at 0.7 because Lerp clamps.
			float vol = Mathf.Lerp (0.05f, 0.7f, fadeChaosTimer / (fadeChaosTime * 1.5f));
			crowdChaosSource.volume = vol;
			if (fadeChaosTimer > fadeChaosTime * 2f) {
				fadingInCrowdChaos = false;
			}
		} else if (fadingOutCrowdChaos) {
			fadeChaosTimer += Time.deltaTime;
			// Drops from 0.7 to 0.05 over 1.5 s, then stops the source, so the sound always ends
			// on the quiet end of the fade.
			float vol = Mathf.Lerp (0.7f, 0.05f, fadeChaosTimer / fadeChaosTime);
			crowdChaosSource.volume = vol;
			if (fadeChaosTimer > fadeChaosTime) {
				fadingOutCrowdChaos = false;
				crowdChaosSource.Stop ();
			}
		}
	}

	public void PlayRandomIntroClip() {
		// Integer Random.Range excludes its maximum, so every index is valid; with an empty array,
		// index 0 would throw.
		int random = Random.Range (0, randomIntroClips.Length);

		PlayClip (randomIntroClips [random], 0.4f, 1f);
	}

	public void PlayRandomJudgeClip() {

		int currentJudge = Prefs.GetInt ("ChosenJudge");

		// The random index can also land on slots 0 to 2, the fixed order, shut-up and silence
		// lines.
		int random = Random.Range (0, judgeClips[currentJudge].Length);
		AudioClip judgeClip = judgeClips [currentJudge] [random];
		speakingSource.clip = judgeClip;
		speakingSource.Play ();
		// The judge controller is given the clip's length so its speaking state can match the
		// audio.
		StartCoroutine (GameManager.JudgeControllerScript.StartSpeaking (judgeClip.length));
	}

	/// <summary>
	/// Playing the judge's "order in the court" clip (the first clip of the chosen judge)
	/// </summary>
	public void PlayOrderInTheCourtJudgeClip() {

		AudioClip judgeClip = judgeClips [Prefs.GetInt ("ChosenJudge")] [0];
		speakingSource.clip = judgeClip;
		speakingSource.Play ();
		StartCoroutine (GameManager.JudgeControllerScript.StartSpeaking (judgeClip.length));
	}

	public void PlayShutUpJudgeClip() {

		AudioClip judgeClip = judgeClips [Prefs.GetInt ("ChosenJudge")] [1];

		speakingSource.clip = judgeClip;
		speakingSource.Play ();
		StartCoroutine (GameManager.JudgeControllerScript.StartSpeaking (judgeClip.length));
	}

	public void PlaySilenceJudgeClip() {

		AudioClip judgeClip = judgeClips [Prefs.GetInt ("ChosenJudge")] [2];

		speakingSource.clip = judgeClip;
		speakingSource.Play ();
		StartCoroutine (GameManager.JudgeControllerScript.StartSpeaking (judgeClip.length));
	}

	public void MuteAudio() {
		// -100 dB on both exposed mixer parameters silences output. The Prefs flags persist this
		// choice for CheckAudioSettings on the next start.
		audioMixer.SetFloat ("SoundVolume", -100);
		audioMixer.SetFloat ("MusicVolume", -100);
		Prefs.SetBool ("IsAudioMuted", true);
		Prefs.SetBool ("WasAudioEnabled", false);
	}

	public void UnmuteAudio() {
		audioMixer.SetFloat ("SoundVolume", 0f);
		audioMixer.SetFloat ("MusicVolume", 0f);
		Prefs.SetBool ("IsAudioMuted", false);
		// Also restores AudioListener.volume, which the ad display listeners set to 0 while an ad
		// is shown.
		AudioListener.volume = 1;
	}

	/// <summary>
	/// Returns null for an unknown name, so callers must check the result before using it.
	/// </summary>
	public AudioSource PlayClip(string name, float volume = 1f, float pitch = 1f) {

		// Check if the clip is in the clip dictionary
		if (clipDictionary.ContainsKey (name)) {
			AudioSource source = GetAudioSource ();
			source.volume = volume;
			source.pitch = pitch;
			source.loop = false;
			source.time = 0f;
			source.clip = clipDictionary [name];
			source.Play ();
			return source;
		} else {
			Debug.LogWarning ("GIVEN SOUND NAME NOT FOUND!");
			return null;
		}
	}

	public AudioSource PlayClip(AudioClip clip, float volume = 1f, float pitch = 1f, bool isLooped = false, float startPoint = 0) {

		AudioSource source = GetAudioSource ();

		source.volume = volume;
		source.pitch = pitch;
		source.clip = clip;
		source.loop = isLooped;
		// startPoint is a fraction of the clip's length; 0.5 on a 4 s clip starts playback at 2 s.
		source.time = startPoint * clip.length;
		source.Play ();
		return source;
	}
    
	/// <summary>
	/// Gets the avaiable audio source from the pool 
	/// </summary>
	/// <returns>Audio source that is not in use at the time</returns>
	AudioSource GetAudioSource() {

		for (int i = 0; i < sourcePool.Length; i++) {
			if (sourcePool [i].isPlaying == false) {
				return sourcePool [i];
			}
		}

		// Problem!!!!!
		Debug.LogWarning ("AUDIO SOURCE POOL IS FULLY USED! INCREASE THE POOL TO PLAY MORE SOUNDS SIMULTANEOUSLY");
		// When every pooled source is busy, source 0 is reused, cutting off whatever it was
		// playing.
		return sourcePool [0];
	}

	#region Custom methods

	public void HammerHit ()
	{
		int r = Random.Range (0, pitchValues.Length);

		PlayClip ("hammer_hit", 1f, pitchValues [r]);
	}

	public void SetWrongAnaswer (bool value)
	{
		if (value) {

			PlayClip ("wrong_answer");
		}
	}

	public void PlayButtonClick() {
		PlayClip ("button_click");
	}



	#endregion //Custom methods
}
