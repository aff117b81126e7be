/*
 * An empty MonoBehaviour: its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class DailyRewardManager : MonoBehaviour {

	public DailyRewardManager() {}

	void Start() {}
	
	void Update() {}
}
