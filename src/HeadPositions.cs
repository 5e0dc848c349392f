/*
 * Exposes the world positions of two inspector-assigned transform lists, left and right, copying
 * them into a fresh Vector3 array on each call so callers get current positions.
 */
using UnityEngine;

public class HeadPositions : MonoBehaviour {

    public static HeadPositions instance;

    public Transform[] targetPositionsLeft;
    public Transform[] targetPositionsRight;

    void Awake () {
        instance = this;
    }

    public Vector3[] GetTargetPositionsLeft () {
        Vector3[] positions = new Vector3[targetPositionsLeft.Length];
        for (int i = 0; i < targetPositionsLeft.Length; i++) {
            positions[i] = targetPositionsLeft[i].position;
        }
        return positions;
    }

    public Vector3[] GetTargetPositionsRight () {
        Vector3[] positions = new Vector3[targetPositionsRight.Length];
        for (int i = 0; i < targetPositionsRight.Length; i++) {
            positions[i] = targetPositionsRight[i].position;
        }
        return positions;
    }
}
