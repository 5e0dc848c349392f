using UnityEngine;

/// <summary>
/// Unlocks judges once their requirements are met. Sits on the GameManager's object; the judges'
/// JudgePersonalInfo lines state the same requirements.
/// </summary>
public class UnlockWarden : MonoBehaviour {

	/// <summary>
	/// Judges 1-7 unlock when the Prefs value under requirementKeys[id] reaches requirementValues[id].
	/// </summary>
	public string[] requirementKeys = { "", Prefs.HIGHSCORE, Prefs.GAMES_PLAYED, Prefs.TOTAL_SCORE, Prefs.HIGHSCORE, Prefs.GAMES_PLAYED, Prefs.TOTAL_SCORE, Prefs.HIGHSCORE };
	public int[] requirementValues = { 0, 15, 10, 250, 40, 50, 1500, 80 };

	/// <summary>
	/// Judges 8 and 9 unlock after roundsInARow rounds in a row of at least their score.
	/// </summary>
	public int tyroneScore = 50;
	public int charlesScore = 100;
	public int roundsInARow = 3;

	public void CheckForMattAndBrit () {
		CountInARow(Prefs.JUDGE_TYRONE_IN_A_ROW, tyroneScore);
		CountInARow(Prefs.JUDGE_CHARLES_IN_A_ROW, charlesScore);
	}

	void CountInARow (string key, int score) {
		if (GameManager.Instance.Score >= score) {
			Prefs.AddInt(key, 1);
		} else {
			Prefs.SetInt(key, 0);
		}
	}

	public void CheckUnlocks () {
		for (int id = 0; id < 10; id++) {
			if (!Prefs.IsJudgeUnlocked(id) && IsRequirementMet(id)) {
				Prefs.UnlockJudge(id);
			}
		}
	}

	bool IsRequirementMet (int id) {
		if (id == 0 || Prefs.GetBool(Prefs.ALL_UNLOCKED)) {
			return true;
		}
		if (id == 8) {
			return Prefs.GetInt(Prefs.JUDGE_TYRONE_IN_A_ROW) >= roundsInARow;
		}
		if (id == 9) {
			return Prefs.GetInt(Prefs.JUDGE_CHARLES_IN_A_ROW) >= roundsInARow;
		}
		return Prefs.GetInt(requirementKeys[id]) >= requirementValues[id];
	}
}
