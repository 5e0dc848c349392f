/*
 * Shows the TotalScore value stored in Prefs in the Text on the same GameObject, refreshed each
 * time the object is enabled rather than while it stays active.
 */
using UnityEngine;

public class TotalScoreController : MonoBehaviour
{
	#region Private Fields
	UnityEngine.UI.Text totalScore;
	#endregion
	#region Integration With Unity3D
	void Awake()
	{
		totalScore = GetComponent<UnityEngine.UI.Text>();
	}

	void OnEnable()
	{
		SetTotalScoreText();
	}


	#endregion

	#region Private Methods

	private void SetTotalScoreText()
	{
		totalScore.text = Prefs.GetInt("TotalScore").ToString();
	}


	#endregion
}
