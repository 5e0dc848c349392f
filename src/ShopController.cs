/*
 * Runs the judge shop. One index, ChosenJudge, picks matching entries from Backgrounds, Chairs,
 * Tables and JudgesModels, so the four lists must line up. A preview of the indexed model is
 * instantiated under JudgeModelContainer, its JudgePersonalInfo fills the labels, and the arrow
 * buttons move the index within the list bounds. Applying a judge hands that same preview object
 * to JudgeController, which reparents it as the live judge, and then reruns MouthSetup. Awake
 * applies the saved judge to the scene and hides the panel, and each later OnEnable rebuilds the
 * preview from the saved index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopController : MonoBehaviour
{
	public List<Sprite> Backgrounds;
	public List<Sprite> Chairs;
	public List<Sprite> Tables;
	public List<GameObject> JudgesModels;

	public GameObject ModelRoom;
	public GameObject JudgeModelContainer;
	public GameObject JudgeContainer;

	[HideInInspector]
	public int ChosenJudge;

	public UnityEngine.UI.Text Name;
	public UnityEngine.UI.Text FirstLineInfo;
	public UnityEngine.UI.Text FirstLineValue;
	public UnityEngine.UI.Text SecondLineToGetInfo;
	public UnityEngine.UI.Text SecondLineInARowInfo;
	public UnityEngine.UI.Text SecondLineValue;
	public UnityEngine.UI.Text ThirdLineInfo;

	public UnityEngine.UI.Button SelectButton;
	public UnityEngine.UI.Button LeftButton;
	public UnityEngine.UI.Button RightButton;

	private GameObject judgeExample;

	void OnEnable()
	{
		// Rereads the saved index each time the panel opens, so browsing without Select is
		// discarded.
		ChosenJudge = Prefs.GetInt ("ChosenJudge");
		SetElements ();
	}

	void Awake()
	{
		GameManager.ShopControllerScript = this;
		SetChosenThemeStart ();
		// The panel starts hidden; the saved judge has already been applied, so the scene is
		// correct before the shop is ever opened.
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Needs GameManager.JudgeControllerScript to be set beforehand. On the first run judgeExample
	/// is null, so a fresh model is made and then moved out of the container into the live scene.
	/// </summary>
	void SetChosenThemeStart()
	{
		ChosenJudge = Prefs.GetInt ("ChosenJudge");
		GameManager.JudgeControllerScript.ReplaceBackground (Backgrounds[ChosenJudge], Chairs[ChosenJudge], Tables[ChosenJudge]);
		if (judgeExample == null) 
		{
			judgeExample = (GameObject)Instantiate (JudgesModels [ChosenJudge], JudgeModelContainer.transform.position, Quaternion.identity);
			judgeExample.transform.SetParent (JudgeModelContainer.transform);
		}
		GameManager.JudgeControllerScript.ReplaceJudge (judgeExample);
		GameManager.JudgeControllerScript.MouthSetup ();
	}

	public void SetChosenTheme()
	{
		// A newly unlocked judge (id above 0) is shown once, then the flag is cleared; id 0 can
		// never be flagged this way. The saved judge's preview is left for SetElements to remove,
		// so the live judge below is made from the new judge's model.
		if (Prefs.GetInt ("NewShopID") > 0) {
			ChosenJudge = Prefs.GetInt ("NewShopID");
			Prefs.SetInt ("NewShopID", 0);
			judgeExample = null;
		} else {
			ChosenJudge = Prefs.GetInt ("ChosenJudge");
		}
		GameManager.JudgeControllerScript.ReplaceBackground (Backgrounds[ChosenJudge], Chairs[ChosenJudge], Tables[ChosenJudge]);
		if (judgeExample == null) {
			Debug.Log ("Judge example is null");
			judgeExample = (GameObject)Instantiate (JudgesModels [ChosenJudge], JudgeModelContainer.transform.position, Quaternion.identity);
			judgeExample.transform.SetParent (JudgeModelContainer.transform);
		} else {
			Debug.Log ("Judge example is: " + judgeExample);
		}
		// ReplaceJudge moves judgeExample out of JudgeModelContainer, so the SetElements call
		// below builds a new preview instead of destroying the live judge.
		GameManager.JudgeControllerScript.ReplaceJudge (judgeExample);		
		GameManager.JudgeControllerScript.MouthSetup ();
		// JudgeContainer stays hidden here; Select shows it again.
		JudgeContainer.SetActive (false);
		SetElements ();
	}

	/// <summary>
	/// Refreshes the shop for ChosenJudge: the room sprites, a new preview model, the info labels,
	/// and which arrows are enabled.
	/// </summary>
	void SetElements()
	{		
		ModelRoom.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Backgrounds[ChosenJudge];
		ModelRoom.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite = Chairs[ChosenJudge];
		ModelRoom.transform.GetChild (2).GetComponent<SpriteRenderer> ().sprite = Tables[ChosenJudge];
		// Only the first child is destroyed, so the container is expected to hold at most one
		// preview at a time.
		if (JudgeModelContainer.transform.childCount > 0) {
			Destroy (JudgeModelContainer.transform.GetChild (0).gameObject);
		}
		judgeExample = (GameObject)Instantiate (JudgesModels[ChosenJudge], JudgeModelContainer.transform.position, Quaternion.identity);
		judgeExample.transform.SetParent (JudgeModelContainer.transform);
		// A locked judge shows every info line from the model and cannot be selected. An unlocked
		// judge keeps just the name and shows UNLOCKED!.
		if (!Prefs.IsJudgeUnlocked (ChosenJudge)) {
			SelectButton.interactable = false;
			Name.text = judgeExample.GetComponent<JudgePersonalInfo> ().Name;
			FirstLineInfo.text = judgeExample.GetComponent<JudgePersonalInfo> ().FirstLineInfo;
			FirstLineValue.text = judgeExample.GetComponent<JudgePersonalInfo> ().FirstLineValue;
			SecondLineToGetInfo.text = judgeExample.GetComponent<JudgePersonalInfo> ().SecondLineToGetInfo;
			SecondLineInARowInfo.text = judgeExample.GetComponent<JudgePersonalInfo> ().SecondLineInARowInfo;
			SecondLineValue.text = judgeExample.GetComponent<JudgePersonalInfo> ().SecondLineValue;
			ThirdLineInfo.text = judgeExample.GetComponent<JudgePersonalInfo> ().ThirdLineInfo;
		} else {
			SelectButton.interactable = true;
			Name.text = judgeExample.GetComponent<JudgePersonalInfo> ().Name;
			FirstLineInfo.text = "";
			FirstLineValue.text = "";
			SecondLineToGetInfo.text = "";
			SecondLineInARowInfo.text = "UNLOCKED!";
			SecondLineValue.text = "";
			ThirdLineInfo.text = "";
		}
			
		// The arrow state follows the index: with 10 backgrounds, index 0 disables left and index
		// 9 disables right. With a single entry, index 0 matches the first branch and right stays
		// enabled, but GoRight clamps back to 0.
		if (ChosenJudge == 0) 
		{
			LeftButton.interactable = false;
			RightButton.interactable = true;
		}
		else if (ChosenJudge == Backgrounds.Count - 1) 
		{
			LeftButton.interactable = true;
			RightButton.interactable = false;
		} 
		else 
		{
			LeftButton.interactable = true;
			RightButton.interactable = true;
		}
	}

	public void GoLeft()
	{
		// Clamped to 0, so pressing left at the first judge just rebuilds the same preview.
		ChosenJudge--;
		if (ChosenJudge < 0)
		{
			ChosenJudge = 0;
		} 
		SetElements ();
	}

	public void GoRight()
	{
		ChosenJudge++;
		// The upper bound comes from Backgrounds.Count, which is another reason all four lists
		// must have the same length.
		if (ChosenJudge > Backgrounds.Count - 1) 
		{
			ChosenJudge = Backgrounds.Count - 1;
		}
		SetElements ();
	}

	/// <summary>
	/// Nothing happens when isDifferent is false. The preview object itself becomes the live judge,
	/// and the index is saved under the same key that OnEnable and SetChosenThemeStart read. No
	/// unlock check is made here; the SelectButton's interactable state is what keeps locked judges
	/// out.
	/// </summary>
	public void Select(bool isDifferent)
	{
		if (isDifferent) 
		{
			GameManager.JudgeControllerScript.ReplaceBackground (Backgrounds[ChosenJudge], Chairs[ChosenJudge], Tables[ChosenJudge]);
			GameManager.JudgeControllerScript.ReplaceJudge (judgeExample);
			GameManager.JudgeControllerScript.MouthSetup ();
			Prefs.SetInt("ChosenJudge", ChosenJudge);
			JudgeContainer.SetActive (true);
		}
	}
}
