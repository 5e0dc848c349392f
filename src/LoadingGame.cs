using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a fake first half of the bar for 2 s, then maps the level load onto the second half.
/// </summary>
public class LoadingGame : MonoBehaviour
{
	public Image progressBar;

	/// <summary>
	/// The Async operation GO - how we check how it's loaded
	/// </summary>
	AsyncOperation async;
	float progress;

	void Start()
	{
		Invoke ("LoadNextLevel", 2.0f);
	}

	void LoadNextLevel()
	{		
		async = Application.LoadLevelAsync ("01-Main");
	}

	void Update()
	{
		if (Time.time < 2.0f) 
		{//if loading items
			// Over 2 s this adds up to 0.5, matching the 0.5 start of the load phase.
			progress += Time.deltaTime / 4.0f;
		} 
		else 
		{ //loading level - async
			if (async != null) 
			{
				progress = 0.5f + (async.progress / 2);
			}
		}
		UpdateProgressBar ();
	}

	void UpdateProgressBar ()
	{
		// Lerping by 0.1 each frame makes the bar ease toward the target instead of jumping.
		progressBar.fillAmount = Mathf.Lerp (progressBar.fillAmount, progress, 0.1f);
	}
}
