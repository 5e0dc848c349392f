using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player: loads the first scene, then runs frames of 1/60 s as the typed commands ask and
/// prints the game's log with one status line a command.
/// </summary>
public static class Program {

	const float frameTime = 1f / 60f;

	public static void Main () {
		Scenes.Register();
		SceneManager.LoadScene("00-Loading");
		Console.WriteLine(Status());
		string line;
		while (!EngineHost.quit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length > 0) {
				Run(line);
				Console.WriteLine(Status());
			}
		}
	}

	/// <summary>
	/// wait SECONDS, tap (mouse button 0), key Space, key Escape or click NAME (an active button).
	/// </summary>
	public static void Run (string command) {
		string[] words = command.Trim().Split(' ');
		float seconds;
		KeyCode key;
		if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			Wait(seconds);
		} else if (words.Length == 1 && words[0] == "tap") {
			EngineHost.PressMouse(0);
			EngineHost.Frame(frameTime);
		} else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key)) {
			EngineHost.PressKey(key);
			EngineHost.Frame(frameTime);
		} else if (words.Length == 2 && words[0] == "click") {
			// A click lets the screens settle for 0.1 s, as no finger taps twice within a frame.
			EngineHost.Click(words[1]);
			Wait(0.1f);
		} else {
			Console.WriteLine("Commands: wait SECONDS, tap, key Space, key Escape, click NAME");
		}
	}

	static void Wait (float seconds) {
		for (int i = 0; i < Math.Round(seconds / frameTime) && !EngineHost.quit; i++) {
			EngineHost.Frame(frameTime);
		}
	}

	/// <summary>
	/// The time, the active canvases (or the loading bar), the score and the best score.
	/// </summary>
	public static string Status () {
		string screens;
		if (UIController.instance == null) {
			LoadingGame loading = UnityEngine.Object.FindObjectOfType<LoadingGame>();
			screens = "loading " + (loading == null ? 0 : (int)(loading.progressBar.fillAmount * 100)) + "%";
		} else {
			Transform canvases = UIController.instance.transform;
			screens = string.Join(" ", Enumerable.Range(0, canvases.childCount).Select(i => canvases.GetChild(i).gameObject).Where(c => c.activeSelf).Select(c => c.name));
		}
		int score = GameManager.Instance == null ? 0 : GameManager.Instance.Score;
		return string.Format(CultureInfo.InvariantCulture, "[{0:0.00}s] {1} | score {2} | best {3}", EngineHost.realTime, screens, score, Prefs.GetInt(Prefs.HIGHSCORE));
	}
}
