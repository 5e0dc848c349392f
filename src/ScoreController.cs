/*
 * Shows GameManager's current score in the attached Text, refreshed every frame.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour 
{
	UnityEngine.UI.Text score;

	void Start () 
	{
		score = GetComponent<UnityEngine.UI.Text> ();
	}
	
	void Update () 
	{
		score.text = GameManager.Instance.Score.ToString ();
	}
}
