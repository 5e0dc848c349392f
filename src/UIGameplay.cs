using UnityEngine;

public class UIGameplay : MonoBehaviour
{
	public UnityEngine.UI.Text scoreText;

	// Update is called once per frame
	void Update ()
	{
		// Rewrites the score text every frame, not only when the score changes.
		UpdateScore();
	}

	void UpdateScore()
	{
		scoreText.text = GameManager.Instance.Score.ToString();
	}
}
