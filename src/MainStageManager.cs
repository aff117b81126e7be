/*
 * Sets up the main stage: it places the monster loaded by MonsterGenerator into monsterSlot, hands
 * the generator and MonsterManager to GameManager, and hooks minion saving onto DropController's
 * create and upgrade events. It implements IDropManager with the same stage-based food group rule
 * as DropManager. It also counts down a capsule timer stored in PreviewLabs.PlayerPrefs, which
 * drops a capsule through DropController when it runs out. UpdateItemMultiplier copies
 * ADMController multipliers into public fields, and capsuleTimerMultiplier from there shortens
 * each new cooldown.
 */
using UnityEngine;
using PreviewLabs;

public class MainStageManager : MonoSingleton<MainStageManager>, IRoomManager, IDropManager, IState {
	private const string LABEL_COIN = "Coin";

	public Transform monsterSlot;

	[Header("Food and Minion Parameters")]
	public float bossTimer = 25;
	public float hpsInterval = 1;
	public float bossMultiplier = 2;
	public float miniBossMultiplier = 0.5f;
	public int cntMaxFood = 100;
	public int cntMaxDelivery = 10;
	public float cntMaxMinion = 15;
	public float tapMultiplier = 0.15f;
	public float itemTapMultiplier = 1f;
	public int cntMaxBoss = 5;
	public float defaultCriticalDamage = 0.5f;
	public float defaultCriticalChance = 0.05f;

	private MonsterManager monsterManager;
	private MonsterGenerator monsterGenerator;
	private Transform monster;

	public GameObject mainUI;
	public GameObject upgradeUI;

	[Header("Drop Parameters")]
	public float dropCooldownMin;
	public float dropCooldownMax;
	public float capsuleDropChance = 0;
	public bool canDropCapsule = true;
	private string _currentFoodGroup = string.Empty;
	private int _currentFoodGroupIndex = 0;

	private int coinAmount = 0;
	private bool spawnCoin = false;
	private int spawnCount = 0;
	private string spawnCountString = "1";

	public string currentFoodGroup {
		get {
			GalvoLor.FoodType type = (GalvoLor.FoodType)currentFoodGroupIndex;
			_currentFoodGroup = type.ToString();
			return _currentFoodGroup;
		}
	}

	public int currentFoodGroupIndex {
		get {
			// Stage 37 gives index 7. Stage 55 and later give 11 or more, which wraps back to 0.
			int stage = MonoSingleton<GameManager>.Instance.stage / 5;
			_currentFoodGroupIndex = stage < 11 ? stage : 0;
			return _currentFoodGroupIndex;
		}
	}

	public float hpsTimer = 0;
	public int cntfood = 0;
	public int cntPrevMaxFood = 0;
	public int cntCoinGain = 0;
	public float tapValue = 0;
	public int cntBoss = 0;
	public int incBoss = 0;
	public int incMiniBoss = 0;
	public float capsuleTimerMultiplier = 0;
	public float dpuPrice = 0;
	public float dmuPrice = 0;
	public float coinPrizeMultiplier = 0;
	public float gemPrizeMultiplier = 0;
	public float criticalChanceMultiplier = 0;
	public float criticalDamageMultiplier = 0;

	/// <summary>
	/// Full once tapValue reaches cntMaxMinion, and empty while tapValue is 0 or below.
	/// </summary>
	public bool IsMinionFull {
		get {
			return tapValue >= cntMaxMinion ? true : false;
		}
	}

	public bool IsMinionEmpty {
		get {
			return tapValue > 0 ? false : true;
		}
	}

	public bool IsMinionMax {
		get {
			return MinionDataManager.instance.GetMinionData(0).Owned == MinionDataManager.instance.GetMinionData(0).MaxOwned;
		}
	}

	/// <summary>
	/// True only when the delivery count equals cntMaxDelivery exactly.
	/// </summary>
	public bool bossReached {
		get {
			return MonoSingleton<GameManager>.Instance.cntDelivery == cntMaxDelivery;
		}
	}

	public bool hasCoinPrize {
		get {
			return coinPrizeMultiplier > 0 ? true : false;
		}
	}

	public bool hasGemPrize {
		get {
			return gemPrizeMultiplier > 0 ? true : false;
		}
	}

	public bool hasCriticalChance {
		get {
			return criticalChanceMultiplier > 0f ? true : false;
		}
	}

	public bool hasCriticalDamage {
		get {
			return criticalDamageMultiplier > 0f ? true : false;
		}
	}

	private float _dropTimer = 0;
	public float capsuleTimer {
		get {
			// Every read goes to the stored value. GetCapsuleCooldown is evaluated as the default
			// each time, and its result is used only when no value is stored yet.
			return _dropTimer = PreviewLabs.PlayerPrefs.GetFloat("CapsuleTimer", GetCapsuleCooldown());
		}
		set {
			_dropTimer = value;
			PreviewLabs.PlayerPrefs.SetFloat("CapsuleTimer", _dropTimer);
		}
	}

	private UIMainMenuController _mainMenuController;
	public UIMainMenuController mainMenuController {
		get {
			if(_mainMenuController == null) {
				_mainMenuController = FindObjectOfType<UIMainMenuController>();
			}
			return _mainMenuController;
		}
	}

	private void Awake() {
		OverrideSingletonGrouping();
	}

	/// <summary>
	/// The monster must be parented and reset to local zero with unit scale before it is handed to
	/// GameManager. Update later reads its MonsterManager through GameManager.
	/// </summary>
	private void Start() {
		RegisterEvents(this);

		monsterGenerator = GetComponent<MonsterGenerator>();
		monster = monsterGenerator.LoadData().transform;
		monster.parent = monsterSlot;
		monster.localPosition = Vector3.zero;
		monster.localScale = Vector3.one;

		//Pass to GameManager
		MonoSingleton<GameManager>.Instance.monsterGenerator = monsterGenerator;
		MonoSingleton<GameManager>.Instance.monsterManager = monster.GetComponent<MonsterManager>();

		//Register Callbacks
		MonoSingleton<DropController>.Instance.onCreateMinion += monsterGenerator.SaveMinionCounts;
		MonoSingleton<DropController>.Instance.onUpgradeMinion += monsterGenerator.SaveMinionCounts;

		GetCurrentFoodGroup();
	}

	public void UpdateItemMultiplier() {
		//minionSpawn
		float multiplier = 0;
		// Resets to 1 before adding the spawn bonus. A bonus of 0.5 gives 1.5, and a bonus of 0 or
		// less keeps 1.
		itemTapMultiplier = 1;
		multiplier = itemTapMultiplier * ADMController.instance.GetMultiplier(ADMType.MINIONSPAWN);
		itemTapMultiplier = multiplier <= 0 ? 1 : itemTapMultiplier + multiplier;
		//capsuledrop
		capsuleTimerMultiplier = ADMController.instance.GetMultiplier(ADMType.CAPSULEDROP);
		//DPU +/-
		dpuPrice = ADMController.instance.GetMultiplier(ADMType.PLAYERUPGRADE);
		//DMU +/-
		dmuPrice = ADMController.instance.GetMultiplier(ADMType.MINIONUPGRADE);
		//CoinPrize
		coinPrizeMultiplier = ADMController.instance.GetMultiplier(ADMType.COINPRIZE);
		//GemPrize
		gemPrizeMultiplier = ADMController.instance.GetMultiplier(ADMType.GEMPRIZE);
		//CriticalChance
		criticalChanceMultiplier = ADMController.instance.GetMultiplier(ADMType.CRITICALCHANCE);
		//CriticalDamage
		criticalDamageMultiplier = ADMController.instance.GetMultiplier(ADMType.CRITICALDAMAGE);
	}

	public float GetCapsuleCooldown() {
		// A roll of 100 with a multiplier of 0.2 gives 80. A multiplier of 1 or more gives 0 or
		// less, so the next Update drops a capsule at once.
		float returnCooldown = UnityEngine.Random.Range(dropCooldownMin, dropCooldownMax);
		if(capsuleTimerMultiplier > 0) {
			returnCooldown -= returnCooldown * capsuleTimerMultiplier;
		}
		return returnCooldown;
	}

	public void MoveMainStageMonster(Vector3 pos) {
		// Update overwrites this position on every frame.
		monsterSlot.localPosition = pos;
	}

	//IRoomManager Implementation
	public Transform MainMonsterSlot() {
		return monsterSlot;
	}

	public void OnEnter() {
		// Auto boss fighting is turned on only while the boss has not been reached.
		MonoSingleton<GameManager>.Instance.isAutoFightBoss = !bossReached;
		messenger.Send("CheckForBossReached");
		MonoSingleton<UIUpgradeController>.Instance.HideUpgradePanel(true);
	}

	public void OnSuspend() {
	}

	public void OnResume() {
	}

	public void OnExit() {
		MonoSingleton<GameManager>.Instance.isAutoFightBoss = false;
		MonoSingleton<UIUpgradeController>.Instance.HideUpgradePanel(false);
	}

	private void ToggleUI(bool enabled) {
		mainUI.SetActive(enabled);
		upgradeUI.SetActive(enabled);
		MonoSingleton<PropsManager>.Instance.ShowDonut(enabled);
	}

	public string GetCurrentFoodGroup() {
		return currentFoodGroup;
	}

	public float GetCapsuleDropChance() {
		return capsuleDropChance;
	}

	public int GetFoodIndex() {
		return currentFoodGroupIndex;
	}

	public void ResetCapsuleTimer() {
		capsuleTimer = GetCapsuleCooldown();
	}

	private void Update() {
		// Each decrement goes through the setter, so the remaining time is written to PlayerPrefs
		// every frame.
		if(capsuleTimer > 0) {
			capsuleTimer -= Time.deltaTime;
		} else {
			// While a tutorial state is active, an expired timer drops nothing. Returning here
			// also skips the slot repositioning below.
			if(MonoSingleton<GameManager>.Instance.isTutorial && MonoSingleton<TutorialManager>.Instance.GetCurrentState != TutorialState.NONE) {
				return;
			}
			MonoSingleton<DropController>.Instance.DropCapsule();
			ResetCapsuleTimer();
		}
		
		// Sets the slot's height every frame, choosing one of two fixed values by whether a foot
		// item is equipped.
		float yPos = MonoSingleton<GameManager>.Instance.monsterManager.isFootEquipped ? -4.48f : -4.68f;
		monsterSlot.localPosition = new Vector3(0,yPos,0);
	}
}
