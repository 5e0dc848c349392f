/*
 * Plays the shared button click sound whenever the Button on the same GameObject is clicked; the
 * listener is added once in Awake.
 */
using UnityEngine;

public class ButtonClickSound : MonoBehaviour
{
	#region Private Fields
	private UnityEngine.UI.Button btn;
	#endregion
	#region Public Methods

	void Awake()
	{
		// With no RequireComponent here, a missing Button makes AddListener fail with a null
		// reference.
		btn = GetComponent<UnityEngine.UI.Button>();
		btn.onClick.AddListener(() => {
			ClickSound();
		});
	}


	#endregion

	#region Private Methods
	void ClickSound()
	{
		AudioManager.instance.PlayButtonClick();
	}
	#endregion
}
