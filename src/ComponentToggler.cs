/*
 * Enables or disables every component in the assigned array together in one call.
 */
using UnityEngine;

public class ComponentToggler : MonoBehaviour 
{
	public MonoBehaviour[] components;

	public void SetActive(bool enable) {
		for (int i = 0; i < components.Length; i++) {
			components[i].enabled = enable;
		}
	}
}
