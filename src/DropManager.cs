/*
 * Implements IDropManager from the current stage and drives drops for testing. Each left mouse
 * press calls DropController.OnDropRequested, and an on-screen GUI can queue a run of coins.
 */
using UnityEngine;

public class DropManager : MonoSingleton<EMonoBehaviour>, IDropManager {
	private const string LABEL_COIN = "Coin";

	private string _currentFoodGroup = string.Empty;
	private int _currentFoodGroupIndex = 0;
	public float capsuleDropChance = 0;

	private string spawnCountString = "1";

	public string currentFoodGroup {
		get {
			GalvoLor.FoodType type = (GalvoLor.FoodType)currentFoodGroupIndex;
			Debug.Log("Food Type " + type);
			_currentFoodGroup = type.ToString();
			return _currentFoodGroup;
		}
	}

	public int currentFoodGroupIndex {
		get {
			// The group advances every 5 stages and wraps to 0 from index 11. Stage 23 gives 4,
			// and stage 55 gives 0.
			int index = MonoSingleton<GameManager>.Instance.stage/5;
			_currentFoodGroupIndex = index < 11 ? index : 0;
			return _currentFoodGroupIndex;
		}
	}

	private void Awake() {
		OverrideSingletonGrouping();
	}

	private void Start () {
		GetCurrentFoodGroup();
	}
	
	private void Update () {
		if(Input.GetMouseButtonDown(0)) {
			MonoSingleton<DropController>.Instance.OnDropRequested();
		}

		// Drops one coin per frame until spawnCount reaches coinAmount.
		if(spawnCoin) {
			if(spawnCount < coinAmount) {
				MonoSingleton<DropController>.Instance.DropCoin(true, 0);
				spawnCount++;
			} else {
				spawnCoin = false;
			}
		}
	}

	private int coinAmount = 0;
	private bool spawnCoin = false;
	private int spawnCount = 0;
	private void OnGUI() {
		if(GUI.Button(new Rect(10, 10, 100, 30), "Donut")) {
			_currentFoodGroup = "Donut";
		} else if(GUI.Button(new Rect(120, 10, 100, 30), "Bean")) {
			_currentFoodGroup = "Bean";
		} else if(GUI.Button(new Rect(230, 10, 100, 30), "Candy")) {
			_currentFoodGroup = "Candy";
		} else if(GUI.Button(new Rect(340, 10, 100, 30), LABEL_COIN)) {
			spawnCount = 0;
			spawnCoin = true;
		}

		GUI.Label(new Rect(10, 50, 100, 30), "Coin Amount");
		spawnCountString = GUI.TextField(new Rect(120, 50, 50, 20), spawnCountString);
		// A failed parse leaves coinAmount at 0, so the coin button then drops nothing.
		int.TryParse(spawnCountString, out coinAmount);
	}

	#region IDropManager Implementation
	public string GetCurrentFoodGroup() {
		return currentFoodGroup;
	}

	public int GetFoodIndex() {
		return currentFoodGroupIndex;
	}

	public float GetCapsuleDropChance() {
		return capsuleDropChance;
	}
	#endregion
}
