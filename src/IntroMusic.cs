/*
 * Starts intro music on a persistent singleton, first silencing both mixer volume groups at -100
 * dB when the player has audio muted.
 */
using UnityEngine;

public class IntroMusic : MonoBehaviour {

	public static IntroMusic instance;
	public UnityEngine.Audio.AudioMixer mixer;
	public AudioSource musicSource;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
		if (Prefs.GetBool("IsAudioMuted")) {
			mixer.SetFloat("SoundVolume", -100f);
			mixer.SetFloat("MusicVolume", -100f);
		}
		musicSource.Play();
	}

}
