/*
 * Creates the player's monster from a prefab, fills it with a sprite, a model and accessories
 * taken from game data, and saves or restores that state. Init reads the player monster record and
 * reflects the accessory, model and minion item lists; the generate and load paths call it first
 * when it has not yet run. LoadData either builds a first monster with model 0 and saves it, or
 * rebuilds the sprite, model, accessories and owned minions from the stored record. Gear cycling
 * moves per-slot indices that are held statically and written to PlayerPrefs, and it sets the
 * static change flag that SaveData checks before writing the record back.
 */
using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;
using System;
using System.Reflection;

public class MonsterGenerator : EMonoBehaviour {

	private const string accessoryLabel = "Accessory";

	/// <summary>
	/// Static, so minions are loaded at most once while the process runs; Awake does not reset it,
	/// so later LoadData calls skip both minion loading and LoadIndices.
	/// </summary>
	public static bool hasInitMinions = false;
	/// <summary>
	/// Static change flag shared by every generator; generation, gear changes and spawning set it,
	/// and only SaveData clears it, when it writes the record.
	/// </summary>
	public static bool hasDataChanged = false;

	public GameObject monsterPrefab;

	public int sortingOrder;
	public string sortingLayerName = "Monster";

	public bool debugEnabled = false;

	/// <summary>
	/// Set by the parameterless GenerateMonster and by LoadData; SaveData, SaveMinionCounts,
	/// ChangeModel and the gear methods dereference it, so one of those two must run first.
	/// </summary>
	public MonsterManager mm { get; private set; }
	public GameObject monsterGO {
		get {
			return mm != null ? mm.gameObject : null;
		}
	}

	/// <summary>
	/// Keyed by slot name ("Top", "Eye", "Body", "Feet"); each list holds the reflected fields for
	/// that slot, and the gear indices point into these lists.
	/// </summary>
	private Dictionary<string, List<FieldInfo>> accessoryMap = new Dictionary<string, List<FieldInfo>>();

	/// <summary>
	/// Index into the matching accessoryMap list; -1 means no gear is chosen, and a value equal to
	/// the list count also leaves the slot empty.
	/// </summary>
	private static int topGearIndex = -1;
	private static int eyeGearIndex = -1;
	private static int bodyGearIndex = -1;
	private static int feetGearIndex = -1;


	private List<FieldInfo> models;
	private List<FieldInfo> minions;
	GDES_MonsterData monster;

	/// <summary>
	/// Per-instance guard for Init; a second Init run would throw, because accessoryMap.Add rejects
	/// a duplicate key.
	/// </summary>
	bool hasInit = false;

	/// <summary>
	/// Resets the static gear indices on every Awake; saved values come back only through
	/// LoadIndices.
	/// </summary>
	void Awake() {
		GDEDataManager.Init("gde_data", false);

		hasInit = false;

		topGearIndex = -1;
		eyeGearIndex = -1;
		bodyGearIndex = -1;
		feetGearIndex = -1;
	}

	void Start () {
		Init();
	}

	/// <summary>
	/// Returns at once after the first successful call; otherwise it loads the player record and
	/// reflects the item lists for the four accessory slots, the models and the minions.
	/// </summary>
	public void Init() {
		if (hasInit) {
			return ;
		}

		monster = GetGDEData<GDES_MonsterData>(GDEItemKeys.S_Monster_I_Monster_Player);

		accessoryMap.Add("Top", GDEReflectionHelper.Instance.GetItemsAsList("Accessory_Top"));
		accessoryMap.Add("Eye", GDEReflectionHelper.Instance.GetItemsAsList("Accessory_Eye"));
		accessoryMap.Add("Body", GDEReflectionHelper.Instance.GetItemsAsList("Accessory_Body"));
		accessoryMap.Add("Feet", GDEReflectionHelper.Instance.GetItemsAsList("Accessory_Feet"));

		models = GDEReflectionHelper.Instance.GetItemsAsList("MonsterModel");
		minions = GDEReflectionHelper.Instance.GetItemsAsList("Minion");

		hasInit = true;
	}

	/// <summary>
	/// With init set, model index 0 is used instead of a random one; the result's MonsterManager
	/// replaces mm, so when mm is null a new prefab clone becomes the tracked monster.
	/// </summary>
	public GameObject GenerateMonster(bool init = false) {
		GameObject instance = GenerateMonster(mm, init ? 0 : -1);
		mm = instance.GetComponent<MonsterManager>();
		return instance;
	}

	/// <summary>
	/// With index &gt;= 0 the model is taken as index modulo the list size, so index 5 with four
	/// models picks entry 1; a negative index picks a random model.
	/// </summary>
	public GameObject GenerateMonster(MonsterManager _mm, int index = -1) {
		if (!hasInit) {
			Init();
		}

		if (_mm == null) {
			_mm = InitializeMonster();
		}
		// The minion map and accessories are reset before loading, so a reused MonsterManager does
		// not keep its old accessories.
		_mm.InitMinionMap();
		_mm.ClearAccessories();

		// Load Monster Stuff
		_mm.LoadSprite(monster.resource_name, true);

		// Load Model
		var modelList = GDEReflectionHelper.Instance.GetItemsAsList("MonsterModel");
		string modelKey = index >= 0 ? GDEReflectionHelper.Instance.GetValue<string>(modelList[index % modelList.Count])
										: GDEReflectionHelper.Instance.GetValue<string>(modelList[UnityEngine.Random.Range(0, modelList.Count)]);
		GDES_MonsterModelData model = GetGDEData<GDES_MonsterModelData>(modelKey);
		_mm.LoadModel(model, true);

		// Set Monster Preferences
		_mm.SetSortingLayer(sortingLayerName, sortingOrder);

		// Marks the record dirty so the next SaveData writes the new look.
		hasDataChanged = true;

		return _mm.gameObject;
	}

	// Initialize Monster before using
	public MonsterManager InitializeMonster() {
		GameObject monsterClone = Instantiate(monsterPrefab);
		return monsterClone.GetComponent<MonsterManager>();
	}

	public void SavePoints() {
		PreviewLabs.PlayerPrefs.SetInt(GDEItemKeys.S_Monster_I_Monster_Player + "_points", GameManager.Instance.coins);
	}

	public void SaveMinionCounts() {
		PreviewLabs.PlayerPrefs.SetInt(GDEItemKeys.S_Monster_I_Monster_Player + "_minionCounts", mm.minionCounts);
	}

	/// <summary>
	/// Always re-reads the record, but copies coins, sprite, model, accessories and minion counts
	/// into it only when something changed or force is set; Set_minions and Set_accessories then
	/// push the lists back.
	/// </summary>
	public void SaveData(bool force = false) {
		monster = GetGDEData<GDES_MonsterData>(GDEItemKeys.S_Monster_I_Monster_Player);

		if (hasDataChanged || force) {
			monster.points = GameManager.Instance.coins;
			monster.resource_name = mm.resourceName;
			monster.model = mm.modelData;
			// Copies the accessory values into a new list rather than storing mm's dictionary
			// values directly.
			monster.accessories = new List<GDES_AccessoryData>(mm.accessories.Values);
			monster.minionCounts = mm.minionCounts;

			monster.Set_minions();
			monster.Set_accessories();

			hasDataChanged = false;
		}
	}

	/// <summary>
	/// Re-applies the stored record to the existing monster and restores coins as well; without a
	/// monster it falls back to the full LoadData path. Here accessories only need a non-empty
	/// name, while LoadData also requires them to be unlocked.
	/// </summary>
	public GameObject RefreshData() {
		if (mm != null) {
			monster = GetGDEData<GDES_MonsterData>(GDEItemKeys.S_Monster_I_Monster_Player);

			GameManager.Instance.coins = monster.points;

			mm.LoadSprite(monster.resource_name, true);
			mm.LoadModel(monster.model, true);

			mm.ClearAccessories();
			for (int i = 0; i < monster.accessories.Count; i++) {
				GDES_AccessoryData accessory = monster.accessories[i];
				if (accessory.name != string.Empty) {
					mm.PlaceAccessory(accessory);
				}
			}

			mm.SetSortingLayer(sortingLayerName, sortingOrder);
		} else {
			return LoadData();
		}

		return monsterGO;
	}

	public GameObject LoadData() {
		if (!hasInit) {
			Init();
		}

		// Reads the record directly; the value is used only after the first-run branch below.
		GDEDataManager.DataDictionary.TryGetCustom(GDEItemKeys.S_Monster_I_Monster_Player, out monster);

		if (mm == null) {
			mm = InitializeMonster();
		}

		// Initialize monster first
		if (!PreviewLabs.PlayerPrefs.HasKey("HasInit")) {
			// First run: the PlayerPrefs "HasInit" key is absent, so a monster with model 0 is
			// generated and saved, the key is stored and flushed, and the method returns before
			// accessories and minions are loaded.
			GenerateMonster(true);
			SaveData();

			PreviewLabs.PlayerPrefs.SetInt("HasInit", 1);
			PreviewLabs.PlayerPrefs.Save();

			return monsterGO;
		}

		// Continue loading
		if (mm == null) {
			mm = InitializeMonster();
		}

		GameManager.Instance.coins = monster.points;


		mm.LoadSprite(monster.resource_name, true);
		mm.LoadModel(monster.model, true);

		mm.ClearAccessories();
		for (int i = 0; i < monster.accessories.Count; i++) {
			GDES_AccessoryData accessory = monster.accessories[i];
			if (accessory.name != string.Empty && accessory.unlocked) {
				mm.PlaceAccessory(accessory);
			}
		}


		if (!hasInitMinions) {
			// Load minions
			for (int i = 0; i < 10; i++) {
				// Walks minion data entries 0 to 9 and loads one minion per owned count; the
				// stored type string is parsed into NMinionType, and a string that is not in the
				// enum throws here.
				GDES_MinionData minion = MinionDataManager.instance.GDEData(i);
				for (int j = 0; j < minion.owned; j++) {
					DropController.Instance.LoadMinion((NMinionType)Enum.Parse(typeof(NMinionType), minion.type));
				}
			}

			hasInitMinions = true;

			// Saved gear indices are restored only together with the one-time minion load.
			LoadIndices();
		}



		mm.SetSortingLayer(sortingLayerName, sortingOrder);

		return monsterGO;
	}

	public int GetGearIndex(string target) {
		switch (target) {
			case "Top":
				return topGearIndex;
			case "Eye":
				return eyeGearIndex;
			case "Body":
				return bodyGearIndex;
			case "Feet":
				return feetGearIndex;
			// Unknown slot names fall back to the top index.
			default:
			break;
		}

		return topGearIndex;
	}

	public void SetGearIndex(string target, int index) {
		switch (target) {
			case "Top":
			// The default label shares the "Top" branch, so an unknown slot name writes the top
			// index and its PlayerPrefs key.
			default:
				topGearIndex = index;
				PreviewLabs.PlayerPrefs.SetInt("TopGearIndex", topGearIndex);
			break;
			case "Eye":
				eyeGearIndex = index;
				PreviewLabs.PlayerPrefs.SetInt("EyeGearIndex", eyeGearIndex);
			break;
			case "Body":
				bodyGearIndex = index;
				PreviewLabs.PlayerPrefs.SetInt("BodyGearIndex", bodyGearIndex);
			break;
			case "Feet":
				feetGearIndex = index;
				PreviewLabs.PlayerPrefs.SetInt("FeetGearIndex", feetGearIndex);
			break;
		}
	}

	/// <summary>
	/// Rebuilds a monster from JSON in the shape that GetMonsterJSONData produces. The model key
	/// supplies body size, leg size and eye pattern, which are applied through Resize and PlaceEyes
	/// rather than LoadModel.
	/// </summary>
	public GameObject LoadFromJSONData(MonsterManager _mm, string json) {
		Dictionary<string, object> data = Json.Deserialize(json) as Dictionary<string, object>;


		if (_mm == null) {
			_mm = InitializeMonster();
		}

		// Monster
		int points;
		data.TryGetInt("points", out points);
		string resource_name;
		data.TryGetString("resource_name", out resource_name);

		// Model
		string model;
		data.TryGetString("model", out model);
		Vector2 body_size;
		Vector2 leg_size;
		GDES_EyePatternData eye_pattern;

		GDES_MonsterModelData modelData = GetGDEData<GDES_MonsterModelData>(model);

		body_size = modelData.body_size;
		leg_size = modelData.leg_size;
		eye_pattern = modelData.eye_pattern;

		// Accessories
		string accessories;
		data.TryGetString("accessories", out accessories);
		// The "accessories" value is itself a JSON string, so it is deserialized a second time
		// into a list whose entries are used as accessory keys.
		List<object> _accessories = Json.Deserialize(accessories) as List<object>;



		_mm.LoadSprite(resource_name, true);
		_mm.Resize(body_size, leg_size, true);
		_mm.PlaceEyes(eye_pattern, true);

		_mm.ClearAccessories();
		for (int i = 0; i < _accessories.Count; i++) {
			var _path = _accessories[i];
			GDES_AccessoryData accessory = GetGDEData<GDES_AccessoryData>(_path as string);
			_mm.PlaceAccessory(accessory);
		}

		_mm.SetSortingLayer(sortingLayerName, sortingOrder);

		return _mm.gameObject;
	}

	public string GetMonsterJSONData() {
		monster = GetGDEData<GDES_MonsterData>(GDEItemKeys.S_Monster_I_Monster_Player);

		Dictionary<string, object> _monster = new Dictionary<string, object>();

		_monster.Add("points", GameManager.Instance.coins);
		_monster.Add("monster_id", monster.monster_id);
		_monster.Add("resource_name", monster.resource_name);
		// The model and accessories entries are strings read from PlayerPrefs under the player key
		// with "_model" and "_accessories" suffixes, not from the record.
		_monster.Add("model", PreviewLabs.PlayerPrefs.GetString(GDEItemKeys.S_Monster_I_Monster_Player + "_model"));
		_monster.Add("accessories", PreviewLabs.PlayerPrefs.GetString(GDEItemKeys.S_Monster_I_Monster_Player + "_accessories"));

		return Json.Serialize(_monster);
	}

	/// <summary>
	/// Steps the chosen slot's index one place in dir, applies the result and saves the new index
	/// under the slot's PlayerPrefs key; unknown slot names change nothing.
	/// </summary>
	public void ChangeGear(string target, GalvoLor.Direction dir = GalvoLor.Direction.Right) {
		switch (target) {
			case "Top":
			topGearIndex = ChangeGear(target, topGearIndex, dir, topGearIndex);
			PreviewLabs.PlayerPrefs.SetInt("TopGearIndex", topGearIndex);
			break;
			case "Eye":
			eyeGearIndex = ChangeGear(target, eyeGearIndex, dir, eyeGearIndex);
			PreviewLabs.PlayerPrefs.SetInt("EyeGearIndex", eyeGearIndex);
			break;
			case "Body":
			bodyGearIndex = ChangeGear(target, bodyGearIndex, dir, bodyGearIndex);
			PreviewLabs.PlayerPrefs.SetInt("BodyGearIndex", bodyGearIndex);
			break;
			case "Feet":
			feetGearIndex = ChangeGear(target, feetGearIndex, dir, feetGearIndex);
			PreviewLabs.PlayerPrefs.SetInt("FeetGearIndex", feetGearIndex);
			break;
			default:
			break;
		}
	}

	/// <summary>
	/// Spawning changes the minion data, so the flag is raised and the record is saved right away.
	/// </summary>
	public void SpawnMinion() {
		DropController.Instance.CreateMinion();

		hasDataChanged = true;

		SaveData();
	}

	public void ChangeModel(string modelValue) {
		mm.LoadModel(GetGDEData<GDES_MonsterModelData>(modelValue), true);
	}

	/// <summary>
	/// Missing keys come back as -1, the no-gear value.
	/// </summary>
	void LoadIndices() {
		Debug.Log("LUH");
		topGearIndex = PreviewLabs.PlayerPrefs.GetInt("TopGearIndex", -1);
		eyeGearIndex = PreviewLabs.PlayerPrefs.GetInt("EyeGearIndex", -1);
		bodyGearIndex = PreviewLabs.PlayerPrefs.GetInt("BodyGearIndex", -1);
		feetGearIndex = PreviewLabs.PlayerPrefs.GetInt("FeetGearIndex", -1);
	}

	
	/// <summary>
	/// The accessory key is the reflected field's name with its first 12 characters dropped.
	/// </summary>
	public GDES_AccessoryData GetAccessory(string target, int index) {
		string path = accessoryMap[target][index].Name.Substring(12);
		return GetGDEData<GDES_AccessoryData>(path);
	}

	/// <summary>
	/// A negative index removes the slot's accessory. The apply flag decides whether the index is
	/// also stored and the record marked dirty; passing false only changes what is shown.
	/// </summary>
	public bool ApplyAccessory(string target, int index, bool apply = true) {
		if (index >= 0) {
			GDES_AccessoryData accessory = GetAccessory(target, index);
			mm.PlaceAccessory(accessory);

			if (apply) {
				SetGearIndex(target, index);
				hasDataChanged = true;
			}
		} else {
			mm.RemoveAccessory(target);

			if (apply) {
				SetGearIndex(target, -1);
				hasDataChanged = true;
			}
		}

		return true;
	}

	/// <summary>
	/// Indices cycle over count+1 positions, and the extra position means empty. With three
	/// accessories, Right from 2 gives 3, which removes the slot's accessory; Right again gives 4,
	/// which wraps to 0. Left from 0 gives -1, which wraps to 3, the empty slot.
	/// </summary>
	int ChangeGear(string target, int index, GalvoLor.Direction dir = GalvoLor.Direction.Right, int startIndex = 0, bool isRoot = true) {
		switch (dir) {
			case GalvoLor.Direction.Left:
				index--; break;
			case GalvoLor.Direction.Right:
				index++; break;
			default: break;
		}

		int listCount = accessoryMap[target].Count;

		if (index < 0) {
			index = listCount;
		} else if (index > listCount) {
			index = 0;
		}

		if (index < listCount) {
			// A retry recurses in the same direction; the isRoot and startIndex checks stop it
			// once it comes back to the starting index.
			if (!ApplyAccessory(target, index)) {
				if (isRoot || index != startIndex) {
					return ChangeGear(target, index, dir, startIndex, false);
				}
			}
		} else {
			mm.RemoveAccessory(target);
		}

		hasDataChanged = true;

		return index;
	}

	private T GetGDEData<T>(string key) where T : IGDEData, new() {
		return GDEReflectionHelper.Instance.GetGDEData<T>(key);
	}

	/// <summary>
	/// Parses text such as "(1.5,2)": it drops the first and last characters, splits on the comma
	/// and converts the two parts, giving (1.5, 2); input without two parts throws.
	/// </summary>
	void TryGetVector2(string val, out Vector2 retVal) {
		retVal = Vector2.zero;
		var trimmedValue = val.Substring(1, val.Length - 2);
		var sArray = trimmedValue.Split(',');
		retVal.x = System.Convert.ToSingle(sArray[0]);
		retVal.y = System.Convert.ToSingle(sArray[1]);
	}
}
