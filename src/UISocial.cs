/*
 * Runs the social sign-in panel. While it is enabled, the sign-in label is rewritten twice a
 * second from the local user's authenticated flag. Its button signs out or in to match.
 */
using UnityEngine;

public class UISocial : MonoBehaviour
{
	#region Private Fields
	public UnityEngine.UI.Text logInOutText;
	#endregion
	#region Unity3D
	void OnEnable()
	{
		// Polling starts immediately, so the label is correct from the first frame.
		InvokeRepeating("UpdateLogInOutButton" , 0f , 0.5f);
	}

	void OnDisable()
	{
		// Cancels every pending Invoke on this component, which here is only the label update.
		CancelInvoke();
	}
	#endregion

	#region Private Methods

	void UpdateLogInOutButton()
	{
		if(Social.localUser.authenticated)
		{
			logInOutText.text = "SIGN OUT";
		}
		else
		{
			logInOutText.text = "SIGN IN";
		}
	}


	#endregion

	#region ButtonMethods

	public void ButtonLeaderboards()
	{
		SocialController.instance.ShowLeaderboard();
	}

	public void ButtonAchievements()
	{
		SocialController.instance.ShowAchievements();
	}

	public void ButtonLogInOut()
	{
		// The live flag is read at click time, so the action matches the real state even between
		// label refreshes.
		if(Social.localUser.authenticated)
		{
			SocialController.instance.LogOut();
		}
		else
		{
			SocialController.instance.LogIn();
		}
	}

	public void ButtonClose()
	{
		UIController.instance.HideCanvas("UISocial");
	}


	#endregion
}
