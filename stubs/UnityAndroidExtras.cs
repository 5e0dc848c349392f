// Stand-in for the Android toast and alert plug-in: the texts are printed.
using UnityEngine;

public class UnityAndroidExtras : MonoBehaviour
{
	public static UnityAndroidExtras instance;

	void Awake()
	{
		instance = this;
	}

	public void makeToast(string text, int duration)
	{
		Debug.Log("Toast: " + text);
	}

	public void alert(string message, string button)
	{
		Debug.Log("Alert: " + message + " [" + button + "]");
	}
}
