/*
 * Spawns random trash prefabs as children of this object on a timer that shortens as the game
 * score rises, and each one is destroyed after five seconds. Draws come from a bag, so every
 * prefab in Trashes appears once before any repeats.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrashSpawner : MonoBehaviour
{
	#region Private Fields
	public List<GameObject> Trashes;
	/// <summary>
	/// Bag of prefabs still to draw; entries are removed as they spawn, and the bag is refilled
	/// from Trashes once it is empty.
	/// </summary>
	public List<GameObject> tempTrashes;

	private float FrequencyTime;
	private float TempTimer;
	private int score = 0;
	#endregion

	#region Unity3D FunctionsS

	void Awake()
	{
		GameManager.TrashSpawnerScript = this;
		// Starts disabled, so Update and spawning wait until something enables the component.
		enabled = false;
	}

	void Start()
	{
		tempTrashes.AddRange(Trashes);
	}

	void Update()
	{
		UpdateTrashFrequency();

		TempTimer -= Time.deltaTime;

		if(TempTimer < 0)
		{

			SpawnTrash();
		}
	}

	#endregion

	#region Private Methods

	void UpdateTrashFrequency()
	{
		score = GameManager.Instance.Score;

		// At a score of 50 or less the timer is reset to 1 every frame, so it only drops below
		// zero if a single frame takes over a second. Above 50, 500/score is integer division
		// clamped to 2..6: score 60 gives 8 then 6, score 100 gives 5, score 300 gives 1 then 2.
		if(score > 50)
		{
			FrequencyTime = Mathf.Clamp(500/score, 2, 6);
		}

		else
		{
			TempTimer = 1f;
		}
	}

	void SpawnTrash()
	{
		if(tempTrashes.Count == 0)
		{
			tempTrashes.AddRange(Trashes);
		}

		int tempIndex = Random.Range(0, tempTrashes.Count);

		// Created at world (10, 10, 0), then parented and moved to local (2, 2, 0).
		GameObject trash = Instantiate(tempTrashes[tempIndex] , new Vector3(10 , 10 , 0) , Quaternion.identity) as GameObject;

		trash.transform.SetParent(this.transform);

		//HARD CODED DUE TO BAD PRESET
		trash.transform.localPosition = new Vector3(2 , 2 , 0);

		Destroy(trash , 5f);

		tempTrashes.RemoveAt(tempIndex);
		// Restarts the countdown with the interval computed this frame.
		TempTimer = FrequencyTime;

	}

	#endregion

	#region Public Methods
	/// <summary>
	/// Draws from the full list with repeats allowed and leaves the bag and timer untouched.
	/// SetParent keeps world position, so the object stays at (10, 10, 0).
	/// </summary>
	public void SpawnTrashNew()
	{
		int tempIndex = Random.Range(0, Trashes.Count);

		GameObject trash = Instantiate(Trashes[tempIndex] , new Vector3(10 , 10 , 0) , Quaternion.identity) as GameObject;

		trash.transform.SetParent(this.transform);

		Destroy(trash , 5f);
	}

	#endregion
}
