/*
 * Flags a drop as picked up once disabled; re-enabling clears it.
 */
using UnityEngine;

public class DropChecker : MonoBehaviour {
	public bool isPickup = false;

	void OnEnable() {
		isPickup = false;
	}

	void OnDisable() {
		isPickup = true;
	}
}
