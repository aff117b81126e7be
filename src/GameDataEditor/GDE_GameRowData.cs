/*
 * Four record types (monster, minion, accessory and eye pattern) each keep a private copy of every
 * field. Each copy is written through GDEDataManager under the key "<record key>_<field key>"
 * whenever its setter sees a new value. Loading runs in two layers: LoadFromDict copies defaults
 * from a dictionary, then LoadFromSavedData lays saved values over them, passing each default as
 * the fallback. A monster refers to one model record by key and holds lists of accessory and
 * minion records, so its resets cascade into them. List fields are public and changed in place, so
 * callers must call the matching Set_ method to save a list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using GameDataEditor;

namespace GameDataEditor
{
#region Monster Scope

/// <summary>
/// Top of the record tree: a monster's numbers and resource name, one model record, an int list and
/// lists of accessory and minion records, all loaded, saved and reset through this object.
/// </summary>
public class GDES_MonsterData : IGDEData
{	
	private int _monster_id;
	/// <summary>
	/// The setter writes only when the value differs, so assigning the same id twice saves once.
	/// With _key "m1" the saved key is "m1_monster_id".
	/// </summary>
	public int monster_id { 
		get { 
			return _monster_id; 
		}
		set { 
			if (_monster_id != value) 
			{ 
				_monster_id = value; 
				GDEDataManager.SetInt(_key + "_" + monster_idKey, _monster_id);
			}
		} 
	}
	
	private int _hair_id;
	public int hair_id { 
		get { 
			return _hair_id; 
		}
		set { 
			if (_hair_id != value) 
			{ 
				_hair_id = value; 
				GDEDataManager.SetInt(_key + "_" + hair_idKey, _hair_id);
			}
		} 
	}
	
	/// <summary>
	/// Any int change is saved, including negative values; nothing here clamps points to a range.
	/// </summary>
	private int _points;
	public int points { 
		get { 
			return _points; 
		}
		set { 
			if (_points != value) 
			{ 
				_points = value; 
				GDEDataManager.SetInt(_key + "_" + pointsKey, _points);
			}
		} 
	}
	
	/// <summary>
	/// A plain int kept and saved apart from the minonCount list below; nothing in this class keeps
	/// the two consistent.
	/// </summary>
	private int _minionCounts;
	public int minionCounts { 
		get { 
			return _minionCounts; 
		}
		set { 
			if (_minionCounts != value) 
			{ 
				_minionCounts = value; 
				GDEDataManager.SetInt(_key + "_" + minionCountsKey, _minionCounts);
			}
		} 
	}
	
	private string _resource_name;
	/// <summary>
	/// Strings compare by value, so reassigning equal text does not save, while a change to or from
	/// null counts as a change and is written.
	/// </summary>
	public string resource_name { 
		get { 
			return _resource_name; 
		}
		set { 
			if (_resource_name != value) 
			{ 
				_resource_name = value; 
				GDEDataManager.SetString(_key + "_" + resource_nameKey, _resource_name);
			}
		} 
	}
	
	/// <summary>
	/// Public list with no change tracking. Adding, removing or replacing items saves nothing until
	/// Set_minonCount writes the whole list under "&lt;key&gt;_minonCount".
	/// </summary>
	public List<int> minonCount;
	public void Set_minonCount()
	{
		GDEDataManager.SetIntList(_key + "_" + minonCountKey, minonCount);
	}
	
	private GDES_MonsterModelData _model;
	/// <summary>
	/// Compares by reference. Editing fields of the same model object does not pass through here;
	/// only assigning a different instance writes it with SetCustom.
	/// </summary>
	public GDES_MonsterModelData model { 
		get { 
			return _model; 
		}
		set { 
			if (_model != value) 
			{ 
				_model = value; 
				GDEDataManager.SetCustom<GDES_MonsterModelData>(_key + "_" + modelKey, _model);
			}
		} 
	}
	
	/// <summary>
	/// Each element is a full accessory record with its own key. Set_accessories saves the list as
	/// a whole, while a field change inside an element saves through that element's own setter.
	/// </summary>
	public List<GDES_AccessoryData> accessories;
	public void Set_accessories()
	{
		GDEDataManager.SetCustomList<GDES_AccessoryData>(_key + "_" + accessoriesKey, accessories);
	}
	
	/// <summary>
	/// Works like accessories: list membership is saved only by Set_minions, and each minion's
	/// fields save through GDES_MinionData's setters.
	/// </summary>
	public List<GDES_MinionData> minions;
	public void Set_minions()
	{
		GDEDataManager.SetCustomList<GDES_MinionData>(_key + "_" + minionsKey, minions);
	}
	
	/// <summary>
	/// These names form the second half of every saved key and also index the default dictionary in
	/// LoadFromDict and the Reset_ methods. Renaming one means values saved under the old name are
	/// no longer found.
	/// </summary>
	private static string monster_idKey = "monster_id";
	private static string hair_idKey = "hair_id";
	private static string pointsKey = "points";
	private static string minionCountsKey = "minionCounts";
	private static string resource_nameKey = "resource_name";
	private static string minonCountKey = "minonCount";
	private static string modelKey = "model";
	private static string accessoriesKey = "accessories";
	private static string minionsKey = "minions";
	
	/// <summary>
	/// Starts without a record key; a load call assigns the key that every saved key is built from.
	/// </summary>
	public GDES_MonsterData()
	{
		this._key = string.Empty;
	}
	
	/// <summary>
	/// Binds the key without loading anything, so fields stay at their C# defaults until
	/// LoadFromDict or LoadFromSavedData runs.
	/// </summary>
	public GDES_MonsterData(string key)
	{
		this._key = key;
	}
	
	/// <summary>
	/// Defaults come from dict and saved overrides win. With a default points of 10 and a saved
	/// "&lt;key&gt;_points" of 25, points ends at 25; with no saved value it stays 10. A null dict
	/// skips the defaults and reads saved values over whatever the fields already hold.
	/// </summary>
	public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
	{
		this._key = dataKey;
		if(dict == null)
		{
			this.LoadFromSavedData(dataKey);
		}
		else
		{
			// Reads go straight into the backing fields, not through the setters, so loading never
			// writes anything back as an override.
			dict.TryGetInt(monster_idKey, out this._monster_id);
			dict.TryGetInt(hair_idKey, out this._hair_id);
			dict.TryGetInt(pointsKey, out this._points);
			dict.TryGetInt(minionCountsKey, out this._minionCounts);
			dict.TryGetString(resource_nameKey, out this._resource_name);
			dict.TryGetIntList(minonCountKey, out this.minonCount);
			// The dictionary stores the model as the key of another record, so that string is read
			// first and then resolved through GDEDataManager.DataDictionary into the model object.
			string modelKeyStr;
			dict.TryGetString(modelKey, out modelKeyStr);
			GDEDataManager.DataDictionary.TryGetCustom(modelKeyStr, out _model);
			dict.TryGetCustomList<GDES_AccessoryData>(accessoriesKey, out this.accessories);
			dict.TryGetCustomList<GDES_MinionData>(minionsKey, out this.minions);
			
			// Both branches end in LoadFromSavedData, so saved data always takes precedence over
			// dict.
			this.LoadFromSavedData(dataKey);
		}
	}
	
	/// <summary>
	/// Each Get passes the field's current value as its fallback. Called alone on a fresh object,
	/// fields without saved data therefore keep their C# defaults (0, null).
	/// </summary>
	public override void LoadFromSavedData(string dataKey)
	{
		this._key = dataKey;
		// For _key "m1" this reads "m1_monster_id"; the key is reassigned first, so every read
		// uses dataKey's prefix.
		this._monster_id = GDEDataManager.GetInt(_key + "_" + monster_idKey, _monster_id);
		this._hair_id = GDEDataManager.GetInt(_key + "_" + hair_idKey, _hair_id);
		this._points = GDEDataManager.GetInt(_key + "_" + pointsKey, _points);
		this._minionCounts = GDEDataManager.GetInt(_key + "_" + minionCountsKey, _minionCounts);
		this._resource_name = GDEDataManager.GetString(_key + "_" + resource_nameKey, _resource_name);
		// Reassigns the field to the list GetIntList returns, instead of adding to the existing
		// list.
		this.minonCount = GDEDataManager.GetIntList(_key + "_" + minonCountKey, minonCount);
		this._model = GDEDataManager.GetCustom<GDES_MonsterModelData>(_key + "_" + modelKey, _model);
		this.accessories = GDEDataManager.GetCustomList<GDES_AccessoryData>(_key + "_" + accessoriesKey, accessories);
		this.minions = GDEDataManager.GetCustomList<GDES_MinionData>(_key + "_" + minionsKey, minions);
	}
	
	/// <summary>
	/// Clears the saved override, then reads the default straight into the backing field. It
	/// bypasses the setter so the restored value is not written again as a new override.
	/// </summary>
	public void Reset_monster_id()
	{
		GDEDataManager.ResetToDefault(_key, monster_idKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(monster_idKey, out _monster_id);
	}
	
	public void Reset_hair_id()
	{
		GDEDataManager.ResetToDefault(_key, hair_idKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(hair_idKey, out _hair_id);
	}
	
	public void Reset_points()
	{
		GDEDataManager.ResetToDefault(_key, pointsKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(pointsKey, out _points);
	}
	
	public void Reset_minionCounts()
	{
		GDEDataManager.ResetToDefault(_key, minionCountsKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(minionCountsKey, out _minionCounts);
	}
	
	public void Reset_resource_name()
	{
		GDEDataManager.ResetToDefault(_key, resource_nameKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetString(resource_nameKey, out _resource_name);
	}
	
	public void Reset_minonCount()
	{
		GDEDataManager.ResetToDefault(_key, minonCountKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetIntList(minonCountKey, out minonCount);
	}
	
	/// <summary>
	/// Resolves the default model through its key as LoadFromDict does, then applies any saved
	/// model through the setter. The setter saves only if that object differs from the one just
	/// resolved. Finally it resets the model record's own fields, so this reset reaches one level
	/// deeper than the scalar resets.
	/// </summary>
	public void Reset_model()
	{
		GDEDataManager.ResetToDefault(_key, modelKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		string modelKeyStr;
		tempDict.TryGetString(modelKey, out modelKeyStr);
		GDEDataManager.DataDictionary.TryGetCustom(modelKeyStr, out _model);
		this.model = GDEDataManager.GetCustom<GDES_MonsterModelData>(_key + "_" + modelKey, _model);
		this.model.ResetAll();
	}
	
	/// <summary>
	/// The same steps as Reset_model applied to a list: load the default list, apply any saved
	/// list, then reset every accessory so each element's own fields return to their defaults too.
	/// </summary>
	public void Reset_accessories()
	{
		GDEDataManager.ResetToDefault(_key, accessoriesKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetCustomList<GDES_AccessoryData>(accessoriesKey, out accessories);
		this.accessories = GDEDataManager.GetCustomList<GDES_AccessoryData>(_key + "_" + accessoriesKey, accessories);
		// Runs on the list just reloaded, so the elements reset are the ones the monster now
		// holds; each uses its own record key.
		this.accessories.ForEach(x => x.ResetAll());
	}
	
	public void Reset_minions()
	{
		GDEDataManager.ResetToDefault(_key, minionsKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetCustomList<GDES_MinionData>(minionsKey, out minions);
		this.minions = GDEDataManager.GetCustomList<GDES_MinionData>(_key + "_" + minionsKey, minions);
		this.minions.ForEach(x => x.ResetAll());
	}
	
	/// <summary>
	/// Clears every top-level override, cascades into the model, accessories and minions, then
	/// reloads all fields. The nested resets are needed because the monster's own keys do not cover
	/// fields saved under each nested record's key.
	/// </summary>
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(_key, monster_idKey);
		GDEDataManager.ResetToDefault(_key, hair_idKey);
		GDEDataManager.ResetToDefault(_key, pointsKey);
		GDEDataManager.ResetToDefault(_key, minionCountsKey);
		GDEDataManager.ResetToDefault(_key, resource_nameKey);
		GDEDataManager.ResetToDefault(_key, minonCountKey);
		GDEDataManager.ResetToDefault(_key, modelKey);
		GDEDataManager.ResetToDefault(_key, accessoriesKey);
		GDEDataManager.ResetToDefault(_key, minionsKey);
		// These calls run after all ResetToDefault calls, so the lists and model they reload
		// already reflect cleared overrides on the monster's keys.
		this.Reset_model();
		this.Reset_accessories();
		this.Reset_minions();
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		// Feeding the default dictionary back through LoadFromDict also runs LoadFromSavedData.
		// With the overrides just cleared, that pass leaves the defaults in place.
		this.LoadFromDict(_key, tempDict);
	}
}

#endregion

#region Minon Scope

/// <summary>
/// A minion's rank, level, upgrades, ownership, rates, type and placement. Every field is a scalar
/// or Unity vector, so its resets have nothing nested to cascade into.
/// </summary>
public class GDES_MinionData : IGDEData
{	
	private int _rank;
	public int rank { 
		get { 
			return _rank; 
		}
		set { 
			if (_rank != value) 
			{ 
				_rank = value; 
				GDEDataManager.SetInt(_key + "_" + rankKey, _rank);
			}
		} 
	}
	
	private int _level;
	public int level { 
		get { 
			return _level; 
		}
		set { 
			if (_level != value) 
			{ 
				_level = value; 
				GDEDataManager.SetInt(_key + "_" + levelKey, _level);
			}
		} 
	}
	
	private int _upgrade_count;
	public int upgrade_count { 
		get { 
			return _upgrade_count; 
		}
		set { 
			if (_upgrade_count != value) 
			{ 
				_upgrade_count = value; 
				GDEDataManager.SetInt(_key + "_" + upgrade_countKey, _upgrade_count);
			}
		} 
	}
	
	private int _owned;
	public int owned { 
		get { 
			return _owned; 
		}
		set { 
			if (_owned != value) 
			{ 
				_owned = value; 
				GDEDataManager.SetInt(_key + "_" + ownedKey, _owned);
			}
		} 
	}
	
	private float _sleep_rate;
	/// <summary>
	/// Floats compare exactly here, so any change at all, even a tiny one, is saved.
	/// </summary>
	public float sleep_rate { 
		get { 
			return _sleep_rate; 
		}
		set { 
			if (_sleep_rate != value) 
			{ 
				_sleep_rate = value; 
				GDEDataManager.SetFloat(_key + "_" + sleep_rateKey, _sleep_rate);
			}
		} 
	}
	
	private float _tap_rate;
	public float tap_rate { 
		get { 
			return _tap_rate; 
		}
		set { 
			if (_tap_rate != value) 
			{ 
				_tap_rate = value; 
				GDEDataManager.SetFloat(_key + "_" + tap_rateKey, _tap_rate);
			}
		} 
	}
	
	private string _type;
	public string type { 
		get { 
			return _type; 
		}
		set { 
			if (_type != value) 
			{ 
				_type = value; 
				GDEDataManager.SetString(_key + "_" + typeKey, _type);
			}
		} 
	}
	
	private Vector2 _tap_rate_bounds;
	/// <summary>
	/// Unity's Vector2 inequality is approximate, so a change smaller than its tolerance neither
	/// updates the field nor saves.
	/// </summary>
	public Vector2 tap_rate_bounds { 
		get { 
			return _tap_rate_bounds; 
		}
		set { 
			if (_tap_rate_bounds != value) 
			{ 
				_tap_rate_bounds = value; 
				GDEDataManager.SetVector2(_key + "_" + tap_rate_boundsKey, _tap_rate_bounds);
			}
		} 
	}
	
	private Vector3 _position;
	/// <summary>
	/// Uses the same approximate comparison as tap_rate_bounds, for Vector3.
	/// </summary>
	public Vector3 position { 
		get { 
			return _position; 
		}
		set { 
			if (_position != value) 
			{ 
				_position = value; 
				GDEDataManager.SetVector3(_key + "_" + positionKey, _position);
			}
		} 
	}
	
	private static string rankKey = "rank";
	private static string levelKey = "level";
	private static string upgrade_countKey = "upgrade_count";
	private static string ownedKey = "owned";
	private static string sleep_rateKey = "sleep_rate";
	private static string tap_rateKey = "tap_rate";
	private static string typeKey = "type";
	private static string tap_rate_boundsKey = "tap_rate_bounds";
	private static string positionKey = "position";
	
	public GDES_MinionData()
	{
		this._key = string.Empty;
	}
	
	public GDES_MinionData(string key)
	{
		this._key = key;
	}
	
	/// <summary>
	/// Uses the same two-layer load as the monster record, but every field is read directly from
	/// dict with nothing to resolve by key.
	/// </summary>
	public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
	{
		this._key = dataKey;
		if(dict == null)
		{
			this.LoadFromSavedData(dataKey);
		}
		else
		{
			dict.TryGetInt(rankKey, out this._rank);
			dict.TryGetInt(levelKey, out this._level);
			dict.TryGetInt(upgrade_countKey, out this._upgrade_count);
			dict.TryGetInt(ownedKey, out this._owned);
			dict.TryGetFloat(sleep_rateKey, out this._sleep_rate);
			dict.TryGetFloat(tap_rateKey, out this._tap_rate);
			dict.TryGetString(typeKey, out this._type);
			dict.TryGetVector2(tap_rate_boundsKey, out this._tap_rate_bounds);
			dict.TryGetVector3(positionKey, out this._position);
			
			this.LoadFromSavedData(dataKey);
		}
	}
	
	/// <summary>
	/// Vectors are read with the same fallback rule as the scalars: the current value is kept when
	/// no saved value is found.
	/// </summary>
	public override void LoadFromSavedData(string dataKey)
	{
		this._key = dataKey;
		this._rank = GDEDataManager.GetInt(_key + "_" + rankKey, _rank);
		this._level = GDEDataManager.GetInt(_key + "_" + levelKey, _level);
		this._upgrade_count = GDEDataManager.GetInt(_key + "_" + upgrade_countKey, _upgrade_count);
		this._owned = GDEDataManager.GetInt(_key + "_" + ownedKey, _owned);
		this._sleep_rate = GDEDataManager.GetFloat(_key + "_" + sleep_rateKey, _sleep_rate);
		this._tap_rate = GDEDataManager.GetFloat(_key + "_" + tap_rateKey, _tap_rate);
		this._type = GDEDataManager.GetString(_key + "_" + typeKey, _type);
		this._tap_rate_bounds = GDEDataManager.GetVector2(_key + "_" + tap_rate_boundsKey, _tap_rate_bounds);
		this._position = GDEDataManager.GetVector3(_key + "_" + positionKey, _position);
	}
	
	/// <summary>
	/// Restores only rank; overrides saved for the other fields under this key remain.
	/// </summary>
	public void Reset_rank()
	{
		GDEDataManager.ResetToDefault(_key, rankKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(rankKey, out _rank);
	}
	
	public void Reset_level()
	{
		GDEDataManager.ResetToDefault(_key, levelKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(levelKey, out _level);
	}
	
	public void Reset_upgrade_count()
	{
		GDEDataManager.ResetToDefault(_key, upgrade_countKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(upgrade_countKey, out _upgrade_count);
	}
	
	public void Reset_owned()
	{
		GDEDataManager.ResetToDefault(_key, ownedKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(ownedKey, out _owned);
	}
	
	public void Reset_sleep_rate()
	{
		GDEDataManager.ResetToDefault(_key, sleep_rateKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetFloat(sleep_rateKey, out _sleep_rate);
	}
	
	public void Reset_tap_rate()
	{
		GDEDataManager.ResetToDefault(_key, tap_rateKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetFloat(tap_rateKey, out _tap_rate);
	}
	
	public void Reset_type()
	{
		GDEDataManager.ResetToDefault(_key, typeKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetString(typeKey, out _type);
	}
	
	public void Reset_tap_rate_bounds()
	{
		GDEDataManager.ResetToDefault(_key, tap_rate_boundsKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetVector2(tap_rate_boundsKey, out _tap_rate_bounds);
	}
	
	public void Reset_position()
	{
		GDEDataManager.ResetToDefault(_key, positionKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetVector3(positionKey, out _position);
	}
	
	/// <summary>
	/// Clears all nine overrides, then reloads through LoadFromDict. If tempDict comes back null,
	/// LoadFromDict takes its saved-data-only branch. Reset_minions on a monster runs this for
	/// every element.
	/// </summary>
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(_key, rankKey);
		GDEDataManager.ResetToDefault(_key, levelKey);
		GDEDataManager.ResetToDefault(_key, upgrade_countKey);
		GDEDataManager.ResetToDefault(_key, ownedKey);
		GDEDataManager.ResetToDefault(_key, sleep_rateKey);
		GDEDataManager.ResetToDefault(_key, tap_rateKey);
		GDEDataManager.ResetToDefault(_key, typeKey);
		GDEDataManager.ResetToDefault(_key, tap_rate_boundsKey);
		GDEDataManager.ResetToDefault(_key, positionKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		this.LoadFromDict(_key, tempDict);
	}
}

#endregion

#region Accessory Scope

/// <summary>
/// One wearable item: flags, price, rarity, art names, target, display name and offset. A monster
/// holds these in its accessories list and resets each through ResetAll.
/// </summary>
public class GDES_AccessoryData : IGDEData
{	
	private bool _one_eyed;
	public bool one_eyed { 
		get { 
			return _one_eyed; 
		}
		set { 
			if (_one_eyed != value) 
			{ 
				_one_eyed = value; 
				GDEDataManager.SetBool(_key + "_" + one_eyedKey, _one_eyed);
			}
		} 
	}
	
	private bool _unlocked;
	/// <summary>
	/// Bool setters save only on a real flip, so setting unlocked to true twice writes once.
	/// </summary>
	public bool unlocked { 
		get { 
			return _unlocked; 
		}
		set { 
			if (_unlocked != value) 
			{ 
				_unlocked = value; 
				GDEDataManager.SetBool(_key + "_" + unlockedKey, _unlocked);
			}
		} 
	}
	
	private int _price;
	public int price { 
		get { 
			return _price; 
		}
		set { 
			if (_price != value) 
			{ 
				_price = value; 
				GDEDataManager.SetInt(_key + "_" + priceKey, _price);
			}
		} 
	}
	
	private float _rarity;
	/// <summary>
	/// Exact float comparison, as in the minion rates.
	/// </summary>
	public float rarity { 
		get { 
			return _rarity; 
		}
		set { 
			if (_rarity != value) 
			{ 
				_rarity = value; 
				GDEDataManager.SetFloat(_key + "_" + rarityKey, _rarity);
			}
		} 
	}
	
	private string _resource_name;
	public string resource_name { 
		get { 
			return _resource_name; 
		}
		set { 
			if (_resource_name != value) 
			{ 
				_resource_name = value; 
				GDEDataManager.SetString(_key + "_" + resource_nameKey, _resource_name);
			}
		} 
	}
	
	private string _sprite_name;
	public string sprite_name { 
		get { 
			return _sprite_name; 
		}
		set { 
			if (_sprite_name != value) 
			{ 
				_sprite_name = value; 
				GDEDataManager.SetString(_key + "_" + sprite_nameKey, _sprite_name);
			}
		} 
	}
	
	private string _target;
	public string target { 
		get { 
			return _target; 
		}
		set { 
			if (_target != value) 
			{ 
				_target = value; 
				GDEDataManager.SetString(_key + "_" + targetKey, _target);
			}
		} 
	}
	
	private string _name;
	/// <summary>
	/// A saved field of the record, separate from the record key _key that prefixes every saved
	/// key.
	/// </summary>
	public string name { 
		get { 
			return _name; 
		}
		set { 
			if (_name != value) 
			{ 
				_name = value; 
				GDEDataManager.SetString(_key + "_" + nameKey, _name);
			}
		} 
	}
	
	private Vector2 _offset;
	/// <summary>
	/// Uses the approximate Vector2 comparison, so sub-tolerance nudges to the offset are dropped.
	/// </summary>
	public Vector2 offset { 
		get { 
			return _offset; 
		}
		set { 
			if (_offset != value) 
			{ 
				_offset = value; 
				GDEDataManager.SetVector2(_key + "_" + offsetKey, _offset);
			}
		} 
	}
	
	private static string one_eyedKey = "one_eyed";
	private static string unlockedKey = "unlocked";
	private static string priceKey = "price";
	private static string rarityKey = "rarity";
	/// <summary>
	/// Same text as the monster's resource_name key, but the saved keys do not clash because each
	/// record's _key prefix differs.
	/// </summary>
	private static string resource_nameKey = "resource_name";
	private static string sprite_nameKey = "sprite_name";
	private static string targetKey = "target";
	private static string nameKey = "name";
	private static string offsetKey = "offset";
	
	public GDES_AccessoryData()
	{
		this._key = string.Empty;
	}
	
	public GDES_AccessoryData(string key)
	{
		this._key = key;
	}
	
	/// <summary>
	/// Same default-then-saved order as the other records; the nine fields are read straight into
	/// backing fields.
	/// </summary>
	public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
	{
		this._key = dataKey;
		if(dict == null)
		{
			this.LoadFromSavedData(dataKey);
		}
		else
		{
			dict.TryGetBool(one_eyedKey, out this._one_eyed);
			dict.TryGetBool(unlockedKey, out this._unlocked);
			dict.TryGetInt(priceKey, out this._price);
			dict.TryGetFloat(rarityKey, out this._rarity);
			dict.TryGetString(resource_nameKey, out this._resource_name);
			dict.TryGetString(sprite_nameKey, out this._sprite_name);
			dict.TryGetString(targetKey, out this._target);
			dict.TryGetString(nameKey, out this._name);
			dict.TryGetVector2(offsetKey, out this._offset);
			
			this.LoadFromSavedData(dataKey);
		}
	}
	
	public override void LoadFromSavedData(string dataKey)
	{
		this._key = dataKey;
		this._one_eyed = GDEDataManager.GetBool(_key + "_" + one_eyedKey, _one_eyed);
		this._unlocked = GDEDataManager.GetBool(_key + "_" + unlockedKey, _unlocked);
		this._price = GDEDataManager.GetInt(_key + "_" + priceKey, _price);
		this._rarity = GDEDataManager.GetFloat(_key + "_" + rarityKey, _rarity);
		this._resource_name = GDEDataManager.GetString(_key + "_" + resource_nameKey, _resource_name);
		this._sprite_name = GDEDataManager.GetString(_key + "_" + sprite_nameKey, _sprite_name);
		this._target = GDEDataManager.GetString(_key + "_" + targetKey, _target);
		this._name = GDEDataManager.GetString(_key + "_" + nameKey, _name);
		this._offset = GDEDataManager.GetVector2(_key + "_" + offsetKey, _offset);
	}
	
	/// <summary>
	/// Reads the default back through TryGetBool into the backing field, so one_eyed changes
	/// without a save.
	/// </summary>
	public void Reset_one_eyed()
	{
		GDEDataManager.ResetToDefault(_key, one_eyedKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetBool(one_eyedKey, out _one_eyed);
	}
	
	public void Reset_unlocked()
	{
		GDEDataManager.ResetToDefault(_key, unlockedKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetBool(unlockedKey, out _unlocked);
	}
	
	public void Reset_price()
	{
		GDEDataManager.ResetToDefault(_key, priceKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(priceKey, out _price);
	}
	
	public void Reset_rarity()
	{
		GDEDataManager.ResetToDefault(_key, rarityKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetFloat(rarityKey, out _rarity);
	}
	
	public void Reset_resource_name()
	{
		GDEDataManager.ResetToDefault(_key, resource_nameKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetString(resource_nameKey, out _resource_name);
	}
	
	public void Reset_sprite_name()
	{
		GDEDataManager.ResetToDefault(_key, sprite_nameKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetString(sprite_nameKey, out _sprite_name);
	}
	
	public void Reset_target()
	{
		GDEDataManager.ResetToDefault(_key, targetKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetString(targetKey, out _target);
	}
	
	public void Reset_name()
	{
		GDEDataManager.ResetToDefault(_key, nameKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetString(nameKey, out _name);
	}
	
	public void Reset_offset()
	{
		GDEDataManager.ResetToDefault(_key, offsetKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetVector2(offsetKey, out _offset);
	}
	
	/// <summary>
	/// Nothing nested hangs off an accessory, so clearing the nine keys and reloading is the whole
	/// reset.
	/// </summary>
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(_key, one_eyedKey);
		GDEDataManager.ResetToDefault(_key, unlockedKey);
		GDEDataManager.ResetToDefault(_key, priceKey);
		GDEDataManager.ResetToDefault(_key, rarityKey);
		GDEDataManager.ResetToDefault(_key, resource_nameKey);
		GDEDataManager.ResetToDefault(_key, sprite_nameKey);
		GDEDataManager.ResetToDefault(_key, targetKey);
		GDEDataManager.ResetToDefault(_key, nameKey);
		GDEDataManager.ResetToDefault(_key, offsetKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		this.LoadFromDict(_key, tempDict);
	}
}

#endregion

#region Monstermodel Scope

/// <summary>
/// A monster's body and leg sizes and the eye pattern record it refers to by key; resetting the
/// eye pattern cascades into that record as the monster's model reset does.
/// </summary>
public class GDES_MonsterModelData : IGDEData
{	
	private Vector2 _body_size;
	public Vector2 body_size { 
		get { 
			return _body_size; 
		}
		set { 
			if (_body_size != value) 
			{ 
				_body_size = value; 
				GDEDataManager.SetVector2(_key + "_" + body_sizeKey, _body_size);
			}
		} 
	}
	
	private Vector2 _leg_size;
	public Vector2 leg_size { 
		get { 
			return _leg_size; 
		}
		set { 
			if (_leg_size != value) 
			{ 
				_leg_size = value; 
				GDEDataManager.SetVector2(_key + "_" + leg_sizeKey, _leg_size);
			}
		} 
	}
	
	private GDES_EyePatternData _eye_pattern;
	public GDES_EyePatternData eye_pattern { 
		get { 
			return _eye_pattern; 
		}
		set { 
			if (_eye_pattern != value) 
			{ 
				_eye_pattern = value; 
				GDEDataManager.SetCustom<GDES_EyePatternData>(_key + "_" + eye_patternKey, _eye_pattern);
			}
		} 
	}
	
	private static string body_sizeKey = "body_size";
	private static string leg_sizeKey = "leg_size";
	private static string eye_patternKey = "eye_pattern";
	
	public GDES_MonsterModelData()
	{
		this._key = string.Empty;
	}
	
	public GDES_MonsterModelData(string key)
	{
		this._key = key;
	}
	
	public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
	{
		this._key = dataKey;
		if(dict == null)
		{
			this.LoadFromSavedData(dataKey);
		}
		else
		{
			dict.TryGetVector2(body_sizeKey, out this._body_size);
			dict.TryGetVector2(leg_sizeKey, out this._leg_size);
			string eye_patternKeyStr;
			dict.TryGetString(eye_patternKey, out eye_patternKeyStr);
			GDEDataManager.DataDictionary.TryGetCustom(eye_patternKeyStr, out _eye_pattern);
			
			this.LoadFromSavedData(dataKey);
		}
	}
	
	public override void LoadFromSavedData(string dataKey)
	{
		this._key = dataKey;
		this._body_size = GDEDataManager.GetVector2(_key + "_" + body_sizeKey, _body_size);
		this._leg_size = GDEDataManager.GetVector2(_key + "_" + leg_sizeKey, _leg_size);
		this._eye_pattern = GDEDataManager.GetCustom<GDES_EyePatternData>(_key + "_" + eye_patternKey, _eye_pattern);
	}
	
	public void Reset_body_size()
	{
		GDEDataManager.ResetToDefault(_key, body_sizeKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetVector2(body_sizeKey, out _body_size);
	}
	
	public void Reset_leg_size()
	{
		GDEDataManager.ResetToDefault(_key, leg_sizeKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetVector2(leg_sizeKey, out _leg_size);
	}
	
	public void Reset_eye_pattern()
	{
		GDEDataManager.ResetToDefault(_key, eye_patternKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		string eye_patternKeyStr;
		tempDict.TryGetString(eye_patternKey, out eye_patternKeyStr);
		GDEDataManager.DataDictionary.TryGetCustom(eye_patternKeyStr, out _eye_pattern);
		this.eye_pattern = GDEDataManager.GetCustom<GDES_EyePatternData>(_key + "_" + eye_patternKey, _eye_pattern);
		this.eye_pattern.ResetAll();
	}
	
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(_key, body_sizeKey);
		GDEDataManager.ResetToDefault(_key, leg_sizeKey);
		GDEDataManager.ResetToDefault(_key, eye_patternKey);
		this.Reset_eye_pattern();
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		this.LoadFromDict(_key, tempDict);
	}
}

#endregion

#region Eyepattern Scope

/// <summary>
/// An id plus a list of Vector4 parameters. As with the monster's lists, eye_params is saved only
/// through Set_eye_params.
/// </summary>
public class GDES_EyePatternData : IGDEData
{	
	private int _id;
	public int id { 
		get { 
			return _id; 
		}
		set { 
			if (_id != value) 
			{ 
				_id = value; 
				GDEDataManager.SetInt(_key + "_" + idKey, _id);
			}
		} 
	}
	
	/// <summary>
	/// Changing an entry in place, for example eye_params[0] = v, leaves saved data unchanged until
	/// Set_eye_params writes the whole list.
	/// </summary>
	public List<Vector4> eye_params;
	public void Set_eye_params()
	{
		GDEDataManager.SetVector4List(_key + "_" + eye_paramsKey, eye_params);
	}
	
	private static string idKey = "id";
	private static string eye_paramsKey = "eye_params";
	
	public GDES_EyePatternData()
	{
		this._key = string.Empty;
	}
	
	public GDES_EyePatternData(string key)
	{
		this._key = key;
	}
	
	/// <summary>
	/// Same default-then-saved order. The list field is reassigned to what GetVector4List returns
	/// in LoadFromSavedData.
	/// </summary>
	public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
	{
		this._key = dataKey;
		if(dict == null)
		{
			this.LoadFromSavedData(dataKey);
		}
		else
		{
			dict.TryGetInt(idKey, out this._id);
			dict.TryGetVector4List(eye_paramsKey, out this.eye_params);
			
			this.LoadFromSavedData(dataKey);
		}
	}
	
	public override void LoadFromSavedData(string dataKey)
	{
		this._key = dataKey;
		this._id = GDEDataManager.GetInt(_key + "_" + idKey, _id);
		this.eye_params = GDEDataManager.GetVector4List(_key + "_" + eye_paramsKey, eye_params);
	}
	
	public void Reset_id()
	{
		GDEDataManager.ResetToDefault(_key, idKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetInt(idKey, out _id);
	}
	
	/// <summary>
	/// Reads the default list straight into the field without calling Set_eye_params, so no new
	/// override is written.
	/// </summary>
	public void Reset_eye_params()
	{
		GDEDataManager.ResetToDefault(_key, eye_paramsKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		tempDict.TryGetVector4List(eye_paramsKey, out eye_params);
	}
	
	/// <summary>
	/// Clears both overrides, then reloads id and eye_params from the default dictionary through
	/// LoadFromDict.
	/// </summary>
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(_key, idKey);
		GDEDataManager.ResetToDefault(_key, eye_paramsKey);
		Dictionary<string, object> tempDict;
		GDEDataManager.Get(_key, out tempDict);
		this.LoadFromDict(_key, tempDict);
	}
}

#endregion

}
