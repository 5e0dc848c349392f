/*
 * Jitters the camera randomly around the local position captured on enable, for as long as the
 * shake value stays above zero. At decreaseFactor 1, ShakeCamera lasts about 0.15 s and
 * GameOverShake about 0.4 s.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;
	public float shakeAmount = 0.2f;
	public float decreaseFactor = 1f;

	float shake;
	Vector3 originalPos;

	// Use this for initialization
	void Awake () {
		if (camTransform == null) {
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}

	void OnEnable() {
		originalPos = camTransform.localPosition;
	}

	// Update is called once per frame
	void Update () {
		if (shake > 0) {
			// Each frame picks a fresh random offset within shakeAmount.
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime * decreaseFactor;
		} else {
			shake = 0f;
			camTransform.localPosition = originalPos;
		}
	}

	public void ShakeCamera() {
		shake = 0.15f;
	}

	public void GameOverShake() {
		shake = 0.4f;
	}
}
