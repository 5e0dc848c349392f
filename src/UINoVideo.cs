/*
 * Dismisses the no-video notice and lets the retry countdown resume.
 */
using UnityEngine;

public class UINoVideo : MonoBehaviour
{

	#region Public Methods

	public void ButtonOK()
	{
		UIController.instance.HideCanvas("UINoVideo");
		// FindObjectOfType only finds active objects, so the retry screen must still be open here.
		FindObjectOfType<UIRetry>().RestartCountdown();
	}


	#endregion
}
