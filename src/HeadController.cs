/*
 * Pools head objects and runs a self-rescheduling SpawnHead chain that activates pooled heads at
 * spawn points and marks their side. A five-entry queue of recent types and the last spawn height
 * steer each pick away from repeats. GameManager's fail and game-over events stop the chain; a
 * retry restarts it after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeadController : MonoBehaviour {

	public static HeadController instance;

	private float lastSpawnPointHeight;

	/// <summary>
	/// Each prefab gets poolAmount instances; a type with all copies active falls through to the other
	/// types' slots.
	/// </summary>
	public int poolAmount = 3;
	public GameObject[] headPrefabs;
	public RuntimeAnimatorController[] headAnimators;
	public GameObject[] pooledHeads;

	public Transform[] spawnPoints;

	private Queue<int> lastHeads;

	void Awake () {
		instance = this;
		PoolHeads();
		SetLastHeadsQueue();
	}

	void PoolHeads () {
		pooledHeads = new GameObject[poolAmount * headPrefabs.Length];
		for (int a = 0; a < headPrefabs.Length; a++) {
			for (int b = 0; b < poolAmount; b++) {
				// Copy b of prefab a sits at poolAmount * a + b; with poolAmount 3, prefab 2 copy
				// 1 is slot 7.
				pooledHeads[(poolAmount * a) + b] = Instantiate(headPrefabs[a]);
				pooledHeads[(poolAmount * a) + b].transform.SetParent(transform);
				pooledHeads[(poolAmount * a) + b].SetActive(false);
			}
		}
	}

	void SetLastHeadsQueue () {
		lastHeads = new Queue<int>();
		lastHeads.Enqueue(10);
		lastHeads.Enqueue(11);
		lastHeads.Enqueue(12);
		lastHeads.Enqueue(14);
		lastHeads.Enqueue(18);
	}

	void OnEnable () {
		GameManager.OnFirstFail += OnFirstFail;
		GameManager.OnGameOver += OnGameOver;
		GameManager.OnRetry += OnRetry;
	}

	void OnDisable () {
		GameManager.OnFirstFail -= OnFirstFail;
		GameManager.OnGameOver -= OnGameOver;
		GameManager.OnRetry -= OnRetry;
		CancelInvoke();
	}

	public void StartSpawningHeads () {
		// The first head waits three times the current modifier.
		Invoke("SpawnHead", GameManager.Instance.difficultyModifier * 3);
	}

	GameObject GetHeadFromPool () {
		// Value can't be in lastHeads.
		int randomHead = Random.Range(0, headPrefabs.Length);
		while (lastHeads.Contains(randomHead)) {
			randomHead = Random.Range(0, headPrefabs.Length);
		}
		// Dequeue then enqueue keeps exactly five entries, so the newest pick pushes out the
		// oldest.
		lastHeads.Dequeue();
		// And inserter to the back of the Queue
		lastHeads.Enqueue(randomHead);
		// Searches from the chosen type's first slot round the whole pool, not just that type's
		// slots.
		for (int i = randomHead * poolAmount; i < randomHead * poolAmount + pooledHeads.Length; i++) {
			// With 12 slots and poolAmount 3, picking type 3 checks slots 9, 10, 11, then 0
			// through 8.
			if (!pooledHeads[i % pooledHeads.Length].activeSelf) {
				return pooledHeads[i % pooledHeads.Length];
			}
		}
		Debug.Log("NO MORE HEADS AVAILABLE! rand head = " + randomHead);
		return null;
	}

	void SpawnHead () {
		GameObject head = GetHeadFromPool();
		// GetHeadFromPool can return null when every slot is busy.
		head.SetActive(true);
		head.transform.position = GetSpawnPosition();
		if (head.transform.position.x < 0) { // Spawned left
			head.GetComponent<HeadSlot>().spawnedRight = false;
		} else { // Spawned right
			head.GetComponent<HeadSlot>().spawnedRight = true;
		}
		if (GameManager.Instance.IsTutorialGame && GameManager.Instance.Score < 3) {
			// Tutorial rounds under 3 points spawn at a fixed, slower interval.
			Invoke("SpawnHead", GameManager.Instance.difficultyModifier);
		} else {
			// With a modifier of 1 the next head comes after 0.375 to 0.625 seconds.
			Invoke("SpawnHead", Random.Range((GameManager.Instance.difficultyModifier / 2) * 0.75f, (GameManager.Instance.difficultyModifier / 2) * 1.25f));
			int shouldBirdie = Random.Range(0, 5);
			if (shouldBirdie == 0) {
				for (int i = 0; i < shouldBirdie; i++) {
					Invoke("SpawnAdditional", i * 0f);
				}
			}
		}
	}

	void SpawnAdditional () {
		GameObject head = GetHeadFromPool();
		head.SetActive(true);
		head.transform.position = GetSpawnPosition();
		if (head.transform.position.x < 0) { // Spawned left
			head.GetComponent<HeadSlot>().spawnedRight = false;
		} else { // Spawned right
			head.GetComponent<HeadSlot>().spawnedRight = true;
		}
	}

	Vector3 GetSpawnPosition () {
		if (GameManager.Instance.IsTutorialGame) {
			if (GameManager.Instance.Score == 0) {
				Debug.Log("Lewy górny spawn");
				return spawnPoints[5].position;
			} else if (GameManager.Instance.Score == 1) {
				Debug.Log("Prawy środek spawn");
				return spawnPoints[1].position;
			}
		}
		int rand = Random.Range(0, spawnPoints.Length);
		// If the pick matches the last height, the neighbouring index is used instead; index 0
		// moves up to 1.
		if (spawnPoints[rand].position.y == lastSpawnPointHeight) {
			if (rand == 0) {
				rand++;
			} else {
				rand--;
			}
		}
		lastSpawnPointHeight = spawnPoints[rand].position.y;
		return spawnPoints[rand].position;
	}

	void OnFirstFail () {
		CancelInvoke("SpawnHead");
		CancelInvoke("SpawnAdditional");
	}

	void OnRetry () {
		Invoke("SpawnHead", 3.0f);
	}

	void OnGameOver () {
		CancelInvoke("SpawnHead");
		CancelInvoke("SpawnAdditional");
	}

}
