/*
 * Spawns pooled drops (food, boss food, capsules, coins and gems) and creates, loads and upgrades
 * minions. Each drop is taken from the NPoolManager singleton and placed at a random point in a
 * Range or at a caller's position. It then gets an impulse, a pickup target and a value, and the
 * matching public Action is invoked so listeners can react. Taps come in through OnDropRequested,
 * which asks the IDropManager found in Awake for the food group, food index and capsule chance.
 * Minion calls register and unregister through MonsterGenerator's mm, so Awake must have run
 * before any of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropController : MonoSingleton<DropController> {
	private const string KEY_GROUP = "group";
	private const string KEY_FOOD = "Food";
	/// <summary>
	/// Caps how many base minions of the previous tier UpgradeMinion despawns. It does not cap how
	/// many costumes it removes.
	/// </summary>
	private const int maxOwnedMinion = 4;
	private const string BOSS_FOOD = "BossFood";
	private const int maxBossFood = 10;
	private const string BOSS_FOOD_EATEN = "OnBossFoodEaten";
	
	[Header("Drop Force")]
	public Vector3 foodDropForce;
	public Vector3 capsuleDropForce;
	/// <summary>
	/// DropCoin multiplies the coin's horizontal offset from pivot by x, and uses y negated as the
	/// vertical impulse.
	/// </summary>
	public Vector2 coinDropForce;
	public Vector3 gemDropForce;
	[Header("Drop Range")]
	public Range foodSpawnRange;
	public Range capsuleSpawnRange;
	public Range coinSpawnRange;
	public Range gemSpawnRange;

	/// <summary>
	/// Every drop method checks these actions for null before invoking, so a listener is optional.
	/// </summary>
	public System.Action onFoodDrop;
	public System.Action onBossFoodDrop;
	public System.Action onCapsuleDrop;
	public System.Action onCoinDrop;
	public System.Action onGemDrop;
	/// <summary>
	/// Invoked once with the requested count when a batch starts, not once for each gem.
	/// </summary>
	public System.Action<int> onGemDropMultiple;
	public System.Action<int> onCoinDropMultiple;
	public System.Action onCoinDropMultipleEnd;
	public System.Action onGemDropMultipleEnd;

	/// <summary>
	/// Update moves both targets to the camera's points every frame, and each coin or gem pickup is
	/// handed one of these transforms.
	/// </summary>
	public Transform coinTarget;
	public Transform gemTarget;
	public SpriteSorter sorter;

	public System.Action onCreateMinion;
	public System.Action onUpgradeMinion;

	public Transform pivot;

	private IDropManager dropManager;

	/// <summary>
	/// Set after the boss food is dropped. While it stays true, further taps during a boss delivery
	/// drop no more boss food.
	/// </summary>
	public bool dropBossFood = false;
	public bool isBossFoodEating = false;
	public int bossFoodCount = 10;

	public RoomCameraController roomCameraController;

	/// <summary>
	/// Maps a pool name to its sprite, so a throwaway spawn is needed only the first time a name is
	/// seen.
	/// </summary>
	private Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();

	/// <summary>
	/// Both lookups must succeed before taps or minion calls arrive, since the other methods use
	/// dropManager and monsterGenerator without checks.
	/// </summary>
	private void Awake() {
		OverrideSingletonGrouping();
		dropManager = GetIComponent<IDropManager>(this);
		monsterGenerator = GetComponent<MonsterGenerator>();
		Debug.Log("mg: " + (monsterGenerator != null));
	}

	private void Start() {
	}

	/// <summary>
	/// The L key drops a capsule only inside the editor.
	/// </summary>
	private void Update() {
		if(Application.isEditor && Input.GetKeyDown(KeyCode.L)) {
			DropCapsule();
		}

		coinTarget.position = roomCameraController.GetCoinTargetPoint();
		gemTarget.position = roomCameraController.GetGemTargetPoint();
	}

	private MonsterGenerator monsterGenerator;
	public GameObject CreateMinion() {
		// Smoke and the spawn sound are turned off only when minion data entry 0 has Owned exactly
		// 3.
		bool enableSmoke = MonoSingleton<DataManager>.Instance.GetDataMinion(0).Owned != 3;
		return CreateMinion(NMinionType.Normal, enableSmoke);
	}

	public GameObject CreateMinion(NMinionType type, bool enableSmoke = true) {
		GameObject minion = Create(type, enableSmoke);
		if(enableSmoke) {
			AudioManager.Play("Tiny minion spawn", "SFX_Main");
		}
		if(onCreateMinion != null) {
			onCreateMinion.Invoke();
		}
		return minion;
	}

	/// <summary>
	/// Always spawns the pool entry named after NMinionType.Normal. The requested type is passed to
	/// Initialize and used as the registry key in mm.
	/// </summary>
	private GameObject Create(NMinionType type, bool enableSmoke = true) {
		GameObject minion = MonoSingleton<NPoolManager>.Instance.Spawn(NMinionType.Normal.ToString());
		AIMinionAnimation aim = minion.GetComponent<AIMinionAnimation>();
		aim.Initialize(null, type, enableSmoke);
		monsterGenerator.mm.RegisterMinion(type, minion);
		if(enableSmoke) {
			PlaySmokeParticle(minion.transform.position, aim.positionType);
		}
		return minion;
	}

	/// <summary>
	/// Loads always play smoke. For a non-Normal type the minion is then wrapped in its costume by
	/// Upgrade.
	/// </summary>
	public GameObject LoadMinion(NMinionType type) {
		GameObject minion = Create(type, true);
		Upgrade(type, minion);
		return minion;
	}

	/// <summary>
	/// Type 0 (Normal) does nothing. Otherwise previous-tier minions are cleared before one minion
	/// of the new tier is loaded.
	/// </summary>
	public void UpgradeMinion(NMinionType type) {
		//Check if apply to existing current minions
		int levelType = (int)type;
		if(levelType != 0) {
			string previousMinion = ((NMinionType)(levelType - 1)).ToString();
			//Remove last minion on map so new minion type list has spot
			int i = 0;
			int previousMinionCount = monsterGenerator.mm.GetMinionMapList((NMinionType)(levelType - 1)).Count;
			//There will be one extra new minions in the map that will be removed in this action down below
			//Excessive new minions in map will be removed in LoadMinion(type) as they will be loaded
			for(int j = previousMinionCount < maxOwnedMinion ? previousMinionCount : maxOwnedMinion; i < j; i++) {
				GameObject removedMinion = monsterGenerator.mm.UnRegisterMinion((NMinionType)(levelType - 1));
				MonoSingleton<NPoolManager>.Instance.Despawn(removedMinion);
			}
			//Base can be upgraded
			//Remove upgrade previous minion
			if(levelType > 1) {
				i = 0;
				for(; i < previousMinionCount; i++) {
					GameObject upgradedMinion = monsterGenerator.mm.UnRegisterUpgradeMinion((NMinionType)(levelType - 1));
					MonoSingleton<NPoolManager>.Instance.Despawn(upgradedMinion);
				}
			}
			// Only one new minion is loaded here, with its costume.
			LoadMinion(type);
			AudioManager.Play("Tiny minion upgrade", "SFX_Main");
			if(onUpgradeMinion != null) {
				onUpgradeMinion.Invoke();
			}
		}
	}

	/// <summary>
	/// The layer is copied from the minion before reparenting. Setting mainTransform makes the
	/// costume the transform the minion animation drives.
	/// </summary>
	private void Upgrade(NMinionType type, GameObject minion) {
		if(type != NMinionType.Normal) { //Base will never be upgraded
			GameObject upgradedCostume = MonoSingleton<NPoolManager>.Instance.Spawn(type.ToString());
			monsterGenerator.mm.RegisterUpgradeMinion(type, upgradedCostume);

			//Place upgrade costume on top of current minion
			upgradedCostume.transform.position = minion.transform.position;
			upgradedCostume.GetComponent<MinionCostume>().SetLayer(minion.GetComponent<AIAnimation>().spriteSorterItem.layer, minion.GetComponent<AIMinionAnimation>().positionType);

			//Old minion is replaced by new minion upgrade animation
			minion.GetComponent<AIMinionAnimation>().costumeAnimation = upgradedCostume.GetComponent<Animation>();
			minion.transform.parent = upgradedCostume.GetComponent<MinionCostume>().minionHolder.transform;
			minion.transform.localPosition = Vector3.zero;
			minion.GetComponent<AIMinionAnimation>().mainTransform = upgradedCostume.transform;
		}
	}

	/// <summary>
	/// The spawned object comes from the given group. Its sprite is copied from a random prefab of
	/// the current food group, and its scale from ResizeBossFood.
	/// </summary>
	public GameObject DropFoodBoss(string group) {
		GameObject boss = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, group, foodSpawnRange.RandomVector3(), Quaternion.identity);
		//get the boss food sprite
		PoolObjectGroup foodGroup = MonoSingleton<PoolManagerFrontend>.Instance[dropManager.GetCurrentFoodGroup()];
		boss.transform.localScale = ResizeBossFood();
		// The integer Random.Range excludes its upper bound, so the index stays within 0 to Count
		// - 1.
		int foodIndex = UnityEngine.Random.Range(0, foodGroup.Count);
		PoolObject foodItem = foodGroup.poolObjects[foodIndex];
		boss.GetComponent<SpriteRenderer>().sprite = foodItem.prefab.GetComponent<SpriteRenderer>().sprite;
		AudioManager.Play("Large candy drop", "SFX_Main", false, 0.5f);
		if(onBossFoodDrop != null) {
			onBossFoodDrop.Invoke();
		}
		return boss;
	}

	/// <summary>
	/// OLD DropFood
	/// </summary>
	/// <param name="group"></param>
	/// <param name="index"></param>
	/// <returns></returns>
	public GameObject DropFood(string group, int index) {
		// The pool name is the group followed by the index, for example "Candy" and 2 give
		// "Candy2".
		string key = group + index;
		if(!spriteCache.ContainsKey(key)) {
			// Spawned only to read its sprite, then despawned right away.
			GameObject fooddrop = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, key, new Vector3(0, 2000, 0), Quaternion.identity);
			spriteCache.Add(key, fooddrop.GetComponent<SpriteRenderer>().sprite);
			MonoSingleton<NPoolManager>.Instance.Despawn(fooddrop);
		}

		Sprite foodSprite = spriteCache[key];

		// Every food comes from the shared "Food" pool and only its sprite is swapped. This
		// overload applies no impulse.
		GameObject food = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, KEY_FOOD, foodSpawnRange.RandomVector3(), Quaternion.identity);
		if(foodSprite != food.GetComponent<SpriteRenderer>().sprite) {
			food.GetComponent<SpriteRenderer>().sprite = foodSprite;
		}

		if(onFoodDrop != null) {
			onFoodDrop.Invoke();
		}

		return food;
	}

	public GameObject DropFood(string group) {
		// A random name from the group is drawn on each call, so successive taps can show
		// different sprites.
		string key = XPoolManager.GetRandomNameFromGroup(MonoSingleton<NPoolManager>.Instance, group);
		if(!spriteCache.ContainsKey(key)) {
			GameObject fooddrop = MonoSingleton<NPoolManager>.Instance.Spawn(key, new Vector3(0, 2000, 0), Quaternion.identity);
			spriteCache.Add(key, fooddrop.GetComponent<SpriteRenderer>().sprite);
			MonoSingleton<NPoolManager>.Instance.Despawn(fooddrop);
		}

		Sprite foodSprite = spriteCache[key];

		GameObject food = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, KEY_FOOD, foodSpawnRange.RandomVector3(), Quaternion.identity);
		// The impulse is applied before the sprite is swapped.
		food.GetComponent<Rigidbody2D>().AddForce(new Vector2(foodDropForce.x, foodDropForce.y), ForceMode2D.Impulse);
		if(foodSprite != food.GetComponent<SpriteRenderer>().sprite) {
			food.GetComponent<SpriteRenderer>().sprite = foodSprite;
		}

		if(onFoodDrop != null) {
			onFoodDrop.Invoke();
		}

		return food;
	}

	/// <summary>
	/// Drops a single gem worth 1 at a random point in gemSpawnRange, sorted at order 5. isPickup
	/// is reset because the object is reused from the pool.
	/// </summary>
	public GameObject DropGem(bool callCallback = true) {
		GameObject gem = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "Gem", gemSpawnRange.RandomVector3(), Quaternion.identity);
		sorter.SortSprite(gem, 5);
		gem.GetComponent<DropChecker>().isPickup = false;
		GemPickup gp = gem.GetComponent<GemPickup>();
		gp.target = gemTarget;
		gp.value = 1;

		if(onGemDrop != null && callCallback) {
			onGemDrop.Invoke();
		}

		return gem;
	}

	/// <summary>
	/// The count callback fires at once, before most gems exist. Gems are dropped with callCallback
	/// false, so onGemDrop does not fire for each gem.
	/// </summary>
	public void DropGemMultiple(int amount, bool callCallback = true) {
		StartCoroutine(DropGemMultipleCoroutine(amount));
		if(onGemDropMultiple != null && callCallback) {
			onGemDropMultiple.Invoke(amount);
		}
	}

	/// <summary>
	/// The two end-of-frame waits space the gems two frames apart.
	/// </summary>
	private IEnumerator DropGemMultipleCoroutine(int amount) {
		for(int i = 0; i < amount; i++) {
			DropGem(false);
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
		}
	}

	public GameObject DropCapsule() {
		GameObject capsule = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "Capsule", capsuleSpawnRange.RandomVector3(), Quaternion.identity);

		if(onCapsuleDrop != null) {
			onCapsuleDrop.Invoke();
		}

		return capsule;
	}

	public void DropGemFromPosition(int amount, Vector3 position, bool callCallback = true, int value = 0) {
		StartCoroutine(DropGemFromPositionCoroutine(amount, position));
		if(onGemDropMultiple != null && callCallback) {
			onGemDropMultiple.Invoke(amount);
		}
	}

	/// <summary>
	/// Each burst gem gets value 1. onGemDropMultipleEnd fires after the last one, and also at once
	/// when amount is 0.
	/// </summary>
	private IEnumerator DropGemFromPositionCoroutine(int amount, Vector3 position) {
		for(int i = 0; i < amount; i++) {
			DropGemBurst(position, false, 1);
			yield return new WaitForEndOfFrame();
		}

		if(onGemDropMultipleEnd != null) {
			onGemDropMultipleEnd.Invoke();
		}
	}

	public GameObject DropGemBurst(Vector3 position, bool callCallback = true, int value = 0) {
		GameObject gem = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "Gem", position, Quaternion.identity);
		// The x force is random in -0.8 to 0.8 and y is 1.2. After scaling by 25 the upward
		// impulse is 30 and the sideways impulse is at most 20 either way.
		Vector2 force = new Vector3(UnityEngine.Random.Range(-0.8f, 0.8f), 1.2f, 0f);
		gem.GetComponent<Rigidbody2D>().AddForce(force * 25, ForceMode2D.Impulse);
		gem.GetComponent<DropChecker>().isPickup = false;
		GemPickup gp = gem.GetComponent<GemPickup>();
		gp.target = gemTarget;
		gp.value = value;

		if(onGemDrop != null && callCallback) {
			onGemDrop.Invoke();
		}

		return gem;
	}

	public void DropCoinFromPosition(int amount, Vector3 position, bool callCallback = true, int value = 0) {
		StartCoroutine(DropCoinFromPositionCoroutine(amount, position, value));
		if(onCoinDropMultiple != null && callCallback) {
			onCoinDropMultiple.Invoke(amount);
		}
	}

	private IEnumerator DropCoinFromPositionCoroutine(int amount, Vector3 position, int value) {
		// Splits value into whole coins and gives the remainder to the last coin. For value 10 and
		// amount 3 the coins get 3, 3 and 4.
		float perCoinValue = (float)value / amount;
		int intCoinValue = Mathf.FloorToInt(perCoinValue);
		for(int i = 0; i < amount; i++) {
			DropCoinBurst(position, false, intCoinValue + (i < amount - 1 ? 0 : value - (intCoinValue * amount)));
			yield return new WaitForEndOfFrame();
		}

		if(onCoinDropMultipleEnd != null) {
			onCoinDropMultipleEnd.Invoke();
		}
	}

	public void DropCoinMultiple(int amount, bool callCallback = true, int value = 0) {
		StartCoroutine(DropCoinMultipleCoroutine(amount, value));
		if(onCoinDropMultiple != null && callCallback) {
			onCoinDropMultiple.Invoke(amount);
		}
	}

	/// <summary>
	/// Uses the same split as DropCoinFromPositionCoroutine, with coins 0.1 seconds apart and no
	/// end callback.
	/// </summary>
	private IEnumerator DropCoinMultipleCoroutine(int amount, int value) {
		float perCoinValue = (float)value / amount;
		int intCoinValue = Mathf.FloorToInt(perCoinValue);
		for(int i = 0; i<amount; i++) {
			DropCoin(false, intCoinValue + (i < amount - 1 ? 0 : value - (intCoinValue * amount)));
			yield return new WaitForSeconds(0.1f);
		}
	}

	public GameObject DropCoinBurst(Vector3 position, bool callCallback = true, int value = 0) {
		GameObject coin = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "Coin", position, Quaternion.identity);
		// The x force is random in -1 to 1 and y is 2. After scaling by 20 the upward impulse is
		// 40 and the sideways impulse is at most 20.
		Vector2 force = new Vector3(UnityEngine.Random.Range(-1f, 1f), 2f, 0f);
		coin.GetComponent<Rigidbody2D>().AddForce(force * 20, ForceMode2D.Impulse);
		coin.GetComponent<DropChecker>().isPickup = false;
		CoinPickup cp = coin.GetComponent<CoinPickup>();
		cp.target = coinTarget;
		cp.value = value;

		if(onCoinDrop != null && callCallback) {
			onCoinDrop.Invoke();
		}

		return coin;
	}

	public GameObject DropCoin(bool callCallback = true, int value = 0) {
		GameObject coin = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "Coin", coinSpawnRange.RandomVector3(), Quaternion.identity);
		// For a coin at x = 2 with pivot at x = 0 and coinDropForce (3, 5), the impulse is (6,
		// -5).
		Vector2 force = (Vector2)coin.transform.position - (Vector2)pivot.position;
		force.x *= coinDropForce.x;
		force.y = -1f * coinDropForce.y;
		coin.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
		coin.GetComponent<DropChecker>().isPickup = false;
		CoinPickup cp = coin.GetComponent<CoinPickup>();
		cp.target = coinTarget;
		cp.value = value;

		if(onCoinDrop != null && callCallback) {
			onCoinDrop.Invoke();
		}

		return coin;
	}

	public void PlayDonutParticle(Vector3 position) {
		GameObject go = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "DonutParticle", position, Quaternion.identity);
		go.SetActive(true);
		go.GetComponent<ParticleSystem>().Play();
	}

	public void PlayCapsuleParticle(Vector3 position) {
		GameObject go = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "CapsuleParticle", position, Quaternion.identity);
		go.SetActive(true);
		go.GetComponent<ParticleSystem>().Play();
	}

	/// <summary>
	/// Picks the sorting layer from the minion's position type and falls back to "MinionBack" for
	/// any other value.
	/// </summary>
	public void PlaySmokeParticle(Vector3 position, PositionType type) {
		GameObject go = XPoolManager.SpawnFromGroup(MonoSingleton<NPoolManager>.Instance, "SmokeParticle", position, Quaternion.identity);
		go.SetActive(true);
		go.GetComponent<ParticleSystem>().Play();
		string layer;
		switch(type) {
		case PositionType.BACK:
			layer = "MinionBack";
			break;
		case PositionType.MID:
			layer = "MinionMid";
			break;
		case PositionType.FRONT:
			layer = "MinionFront";
			break;
		default:
			layer = "MinionBack";
			break;
		}
		go.GetComponent<SortingLayer>().sortingLayer = layer;
		go.GetComponent<SortingLayer>().sortingIndex = -9999999;
	}

	//Helpers
	private bool IsProc(float chance) {
		return UnityEngine.Random.value < chance;
	}

	/// <summary>
	/// Called for each tap, for example by DropManager on a left mouse press.
	/// </summary>
	public void OnDropRequested() {
		//Drop the boss food by per tap if there is boss on the stage
		if(MonoSingleton<GameManager>.Instance.isBossDelivery) {
			// During a boss delivery, every tap sends the eaten message, but only the first drops
			// the boss food while dropBossFood stays true.
			messenger.Send(BOSS_FOOD_EATEN);
			if(!dropBossFood) {
				DropFoodBoss(BOSS_FOOD);
				dropBossFood = true;
			}
		} else {
			// canDropCapsule is always read from MainStageManager, whichever IDropManager was
			// found. A failed roll falls back to normal food.
			if(MonoSingleton<MainStageManager>.Instance.canDropCapsule && IsProc(dropManager.GetCapsuleDropChance())) {
				DropCapsule();
			} else {
				DropFood(dropManager.GetCurrentFoodGroup());
			}
		}
	}

	public Vector2 ResizeBossFood() {
		// The food index is cast to FoodType. An index matching no case returns Vector2.zero, and
		// assigning that to localScale also sets z to 0.
		GalvoLor.FoodType type = (GalvoLor.FoodType)dropManager.GetFoodIndex();
		switch(type) {
		case GalvoLor.FoodType.Candy:
			return Vector2.one * 4;
		case GalvoLor.FoodType.Pretzel:
			return Vector2.one * 4;
		case GalvoLor.FoodType.Bean:
			return Vector2.one * 4;
		case GalvoLor.FoodType.Cookie:
			return Vector2.one * 3.5f;
		case GalvoLor.FoodType.Sugar:
			return Vector2.one * 4;
		case GalvoLor.FoodType.Donut:
			return Vector2.one * 2.5f;
		case GalvoLor.FoodType.Lollipop:
			return Vector2.one * 2.5f;
		case GalvoLor.FoodType.Mallow:
			return Vector2.one * 4;
		case GalvoLor.FoodType.Chocolate:
			return Vector2.one * 4;
		case GalvoLor.FoodType.Cupcake:
			return Vector2.one * 3.5f;
		case GalvoLor.FoodType.IceCream:
			return Vector2.one * 2.5f;

		}
		return Vector2.zero;
	}
}

/// <summary>
/// Min and max are per-axis bounds for the random spawn points of DropController.
/// </summary>
[System.Serializable]
public struct Range {
	public Vector3 min;
	public Vector3 max;
	public float RandomX() {
		return Random.Range(min.x, max.x);
	}
	public float RandomY() {
		return Random.Range(min.y, max.y);
	}
	public float RandomZ() {
		return Random.Range(min.z, max.z);
	}
	public Vector3 RandomVector3() {
		return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z,max.z));
	}
}
