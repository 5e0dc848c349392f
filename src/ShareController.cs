/*
 * Shares the player's score. ShareScore builds the message from GameManager's score and starts a
 * coroutine that captures the screen. The capture waits for the frame to finish, encodes it as PNG
 * and writes it to the persistent data folder under a timestamp name. ShareScreenshot then hands
 * that file, the message and a subject to an Android share chooser. In the editor the file is
 * still written but nothing is shared.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareController : MonoBehaviour {
	public static ShareController instance;

	int score;
	byte[] imgBytes;
	uint imgLength;
	string destination;

	/// <summary>
	/// ShareScore fills {0} with the score.
	/// </summary>
	const string textForSharingTemplate = "I just scored {0} in ORDER IN THE COURT by Sylavan Games! Try to beat that!";
	string textForSharing = textForSharingTemplate;
	string subjectTitle = "ORDER IN THE COURT!";

	void Awake()
	{
		// Any instance that wakes later replaces this one as the shared instance.
		instance = this;
	}

	void Start()
	{
	}

	public void ShareScore()
	{
		score = GameManager.Instance.Score;
		textForSharing = string.Format (textForSharingTemplate, score);
		StartCoroutine (takeScreenshot ());
	}

	IEnumerator takeScreenshot()
	{
		// ReadPixels must run after rendering finishes for the frame, or it would copy an
		// incomplete image.
		yield return new WaitForEndOfFrame();

		var screenshot = new Texture2D (Screen.width, Screen.height);
		screenshot.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply ();

		imgBytes = screenshot.EncodeToPNG();
		// Only the PNG bytes are needed from here, so the texture is freed right away.
		Destroy (screenshot);
		imgLength = (uint)imgBytes.Length;
		// The name has one-second precision, so two shares within the same second write the same
		// path, and the later one overwrites the first.
		destination = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes (destination, imgBytes);
		Debug.Log ("Saved screenshot");
		print (destination);

		ShareScreenshot ();
	}

	void ShareScreenshot()
	{
		// The Android Java bridge exists only on the device, so the editor skips sharing.
		if (!Application.isEditor) {
			// Instantiate the object
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");

			// Call setAction 
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));

			// Instantiate the class Uri
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");

			// Create the Uri object from the saved image
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);

			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), textForSharing);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), subjectTitle);

			intentObject.Call<AndroidJavaObject> ("setType", "image/png");

			// final intent
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

			// Wrapping the intent in a chooser lets the player pick the target app, with SHARE IT!
			// as the title; it is started from Unity's current activity.
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "SHARE IT!");
			currentActivity.Call ("startActivity", chooser);
		}
	}
}
