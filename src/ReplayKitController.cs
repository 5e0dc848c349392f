/*
 * Holds the recording buttons and sprites, and hides both buttons when it wakes.
 */
using UnityEngine;

public class ReplayKitController : MonoBehaviour 
{
	public static ReplayKitController instance;
	public GameObject shareRecordingButton;
	public GameObject startRecordingButton;
	public UnityEngine.UI.Image startRecordingIcon;
	public Sprite recordingOnSprite;
	public Sprite recordingOffSprite;

	void Awake()
	{
		startRecordingButton.SetActive (false);
		shareRecordingButton.SetActive (false);
	}
}
