/*
 * Builds and serves the game's economy numbers. At Awake it creates a fixed table of ten
 * DataMinion entries, loads each entry's level, owned count and lock state from Game Data Editor
 * records, and computes its price and earnings per second. GetDataMinion and SetDataMinion pass
 * struct copies out and back, keeping the dictionary and the record list in step, and the totals
 * read every entry through GetDataMinion. GetBossXP and GetCoin turn a stage number into rewards
 * that grow exponentially. DataPlayer holds the player's own level, price and earnings, with the
 * level stored under the PlayerLevel preference key.
 */
using UnityEngine;
using GameDataEditor;
using System;
using System.Collections.Generic;
using System.Reflection;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;


public class DataManager : MonoSingleton<DataManager> {
	/// <summary>
	/// Fields of the Minion list, read through the reflection helper; a field's position here is
	/// the index used for GDEMinionDataList and the dictionary.
	/// </summary>
	private List<FieldInfo> MinionList;
	public Dictionary<int, DataMinion> DataMinionDictionary = new Dictionary<int, DataMinion>();
	private DataPlayer PlayerData;
	/// <summary>
	/// Game Data Editor records in the same order as MinionList; GetDataMinion and SetDataMinion
	/// index it directly, so it must be filled before either is called.
	/// </summary>
	private List<GDES_MinionData> GDEMinionDataList = new List<GDES_MinionData>();

    /// <summary>
    /// Indexed by stage % 5 in GetBossXP and GetCoin, so stages 5, 10 and 15 use the first entry
    /// and stage 1 uses the second.
    /// </summary>
    private int[] bossXPMultiplier = new int[] { 10, 2, 4, 6, 7 };
    /// <summary>
    /// Picked by stage / 50 in GetBossXP; integer division makes stages 0 to 49 use 1.3, stages 50
    /// to 99 use 1.25, and so on; stages from 150 on keep the last entry.
    /// </summary>
    private float[] xpMultiplier = new float[] { 1.3f, 1.25f, 1.2f, 1.2f };

    private int baseStageXP = 100;
    private int baseCoin = 5;
    private float coinMultiplier = 1.07f;
    

	public DataPlayer GetPlayerData { get { return PlayerData; }
		set { PlayerData = value; }
	}

	public int MaxMinion{get{return DataMinionDictionary.Count;}}

	void Awake(){
		PlayerData = new DataPlayer("Minion", 1);
		PlayerData.SetValue();

		DataMinion normal = new DataMinion(NMinionType.Normal, "Normal", 1, 1.06f, 5, 0);
		DataMinion roll = new DataMinion(NMinionType.Roll, "Rolly", 1, 1.06f, 20, 0);
		DataMinion snail = new DataMinion(NMinionType.Snail, "Snail", 1, 1.06f, 80, 0);
		DataMinion skate = new DataMinion(NMinionType.Skate, "Skater", 1, 1.06f, 190, 0);
		DataMinion scooter = new DataMinion(NMinionType.Scooter, "Scootah", 1, 1.06f, 310, 0);
		DataMinion bubble = new DataMinion(NMinionType.Bubble, "Bubbly", 1, 1.06f, 430, 0);
		DataMinion balloon = new DataMinion(NMinionType.Balloon, "Balloonee", 1, 1.06f, 600, 0);
		DataMinion capter = new DataMinion(NMinionType.Capter, "Capter", 1, 1.06f, 740, 0);
		DataMinion bat = new DataMinion(NMinionType.Bat, "Batminion", 1, 1.06f, 820, 0);
		DataMinion rocket = new DataMinion(NMinionType.Rocket, "Rocketeer", 1, 1.06f, 1000, 0);
		
		DataMinionDictionary.Add(0, normal);
		DataMinionDictionary.Add(1, roll);
		DataMinionDictionary.Add(2, snail);
		DataMinionDictionary.Add(3, skate);
		DataMinionDictionary.Add(4, scooter);
		DataMinionDictionary.Add(5, bubble);
		DataMinionDictionary.Add(6, balloon);
		DataMinionDictionary.Add(7, capter);
		DataMinionDictionary.Add(8, bat);
		DataMinionDictionary.Add(9, rocket);

		MinionList = GDEReflectionHelper.Instance.GetItemsAsList("Minion");

		// Each record is appended before GetDataMinion runs, because that method reads
		// GDEMinionDataList at the same index; the computed entry is then stored back with
		// SetDataMinion, since minion is a copy.
		for(int i=0;i<MinionList.Count;i++){
			GDEMinionDataList.Add(GDEData(i));
			DataMinion minion = GetDataMinion(i);
			minion.Level = GDEMinionDataList[i].level;
			minion.Owned = GDEMinionDataList[i].owned;
			minion.IsLocked = GDEMinionDataList[i].upgrade_count == 0 ? true : false; 
			// SetInitialValue adds to HPS, so it runs once here, on a freshly built entry whose
			// HPS is still 0.
			minion.SetInitialValue();
			minion.SetAdvanceLevelUpValue();
			SetDataMinion(minion, i);
		}
	}

	public void ResetAll(){
		for(int i=0;i<MinionList.Count;i++){
			GDEData(i).ResetAll();
		}

	}

	/// <summary>
	/// Returns a copy with Level, Owned and IsLocked refreshed from the GDE record, so those three
	/// always come from the record; changes to the copy are lost unless it is passed to
	/// SetDataMinion. An unknown index gives DataMinion.Default, whose fields are all zero or null.
	/// </summary>
	public DataMinion GetDataMinion(int index){
		if(DataMinionDictionary.ContainsKey(index)){
			DataMinion minion = DataMinionDictionary[index];
			minion.Level = GDEMinionDataList[index].level;
			minion.Owned = GDEMinionDataList[index].owned;
			minion.IsLocked = GDEMinionDataList[index].upgrade_count == 0 ? true : false; 
			return minion;
		}
		return DataMinion.Default;
	}

	/// <summary>
	/// Writes the lock state, owned count and level to the GDE record, then replaces the dictionary
	/// entry. The new key is (int)data.Type, so the entry stays at index only when the Type value
	/// equals index. Unknown indexes are ignored.
	/// </summary>
	public void SetDataMinion(DataMinion data, int index){
		if(DataMinionDictionary.ContainsKey(index)){
			GDEMinionDataList[index].upgrade_count = data.IsLocked == true ? 0 : 1;
			GDEMinionDataList[index].owned = data.Owned;
			GDEMinionDataList[index].level = data.Level;
			DataMinionDictionary.Remove(index);
			DataMinionDictionary.Add((int)data.Type, data);
		}
	}

	/// <summary>
	/// Reads the field's string value as a record key and fetches that GDES_MinionData record.
	/// </summary>
	public GDES_MinionData GDEData(int index){
		string recordKey = GDEReflectionHelper.Instance.GetValue<string>(MinionList[index]);
		return GDEReflectionHelper.Instance.GetGDEData<GDES_MinionData>(recordKey);
	}
	
	/// <summary>
	/// Assumes the keys run from 0 to Count-1; sums the stored HPS of unlocked minions only,
	/// without multiplying by Owned.
	/// </summary>
	public int TotalMinionHPS{
		get
		{
			int total = 0;
			for(int i=0;i<DataMinionDictionary.Count;i++){
				DataMinion minion = GetDataMinion(i);
				if(!minion.IsLocked){
					total += minion.HPS;
				}
			}
			return total;
		}
	}
	
	public int TotalMinionCount{
		get
		{
			int count = 0;
			for(int i=0;i<DataMinionDictionary.Count;i++){
				DataMinion minion = GetDataMinion(i);
				// Locked minions are counted too.
				count += minion.Owned;
			}
			return count;
		}
	}
	
	public int TotalHPS{
		get
		{
			return TotalMinionHPS + GetPlayerData.HPS;
		}
	}

    /// <summary>
    /// Example: stage 1 gives multiplier 2, xpmul 1.3 and xp round(100 × 1.3^0) = 100, so the boss
    /// gives 200; stage 5 gives multiplier 10 and xp round(100 × 1.3^4) = 286, so the boss gives
    /// 2860. From stage 67 xp stops at a tenth of the int range, so the boss value (at most ten
    /// times xp) still fits.
    /// </summary>
    public int GetBossXP(int stage, bool isboss = false)
    {
        int multiplier = bossXPMultiplier[stage % 5];
        float xpmul = xpMultiplier[Mathf.Min(Mathf.RoundToInt(stage / 50), xpMultiplier.Length - 1)];
        int xp = (int)Math.Min(Math.Round(baseStageXP * Mathf.Pow(xpmul, (stage - 1))), int.MaxValue / 10);
        int bossxp = xp * multiplier;
        return isboss ? bossxp : xp;
    }

    /// <summary>
    /// Coins start at 5 and grow 7% per stage; a boss pays ten times the stage multiplier. Stage 1:
    /// round(5 × 1.07^0) = 5 coins, and the boss pays 5 × 10 × 2 = 100. From stage 227 coins
    /// stop at a hundredth of the int range, so the boss pay (at most a hundred times) still fits.
    /// </summary>
    public int GetCoin(int stage, bool isboss = false)
    {
        int multiplier = bossXPMultiplier[stage % 5];
        int coins = (int)Math.Min(Math.Round(baseCoin * Mathf.Pow(coinMultiplier, (stage - 1))), int.MaxValue / 100);
        int bossCoins = coins * 10 * multiplier;
        return isboss ? bossCoins : coins;
    }

}

public struct DataPlayer
{
	public string Name;
	public int Level;
	public int Price;
	public int HPS;
	public int AddedHPS;
	public int HPSAdvance;
	public int PriceAdvance;
	private float Multiplier;
	private int BasePrice;


	
	/// <summary>
	/// Level comes from the saved PlayerLevel preference and falls back to level when none is
	/// stored; the derived values stay 0 until SetValue runs.
	/// </summary>
	public DataPlayer(string name, int level){
		Name = name;
		Level = PlayerPrefs.GetInt("PlayerLevel", level);
		Price = 0;
		HPS = 0;
		Multiplier = 1.06f;
		BasePrice = 40;
		AddedHPS = 0;
		HPSAdvance = 0;
		PriceAdvance = 0;
	
	}

	/// <summary>
	/// Saves Level first, so the value read back is the same one, and a first run stores the
	/// default. Example at Level 1: Price 40, HPS 1, and AddedHPS round(2 × 1.06) − 1 = 1, which is
	/// the gain from the next level.
	/// </summary>
	public void SetValue(){
		Save();
		Level = PlayerPrefs.GetInt("PlayerLevel");
		Price = Mathf.RoundToInt(BasePrice* Mathf.Pow(Multiplier, Level - 1));
		HPS = Mathf.RoundToInt(Level * Mathf.Pow(Multiplier, Level-1));
		AddedHPS = Mathf.RoundToInt((Level + 1) * Mathf.Pow(Multiplier, Level)) - HPS;
	}

	/// <summary>
	/// Totals the prices of the next ten levels (exponents Level to Level+9) and the HPS each of
	/// those levels adds, as AddedHPS counts one.
	/// </summary>
	public void SetAdvancePlayerValue(){
		PriceAdvance = 0;
		HPSAdvance = 0;
		for(int i=0; i< 10;i++){
			PriceAdvance = PriceAdvance + Mathf.RoundToInt(BasePrice* Mathf.Pow(Multiplier, Level + i));
			HPSAdvance = HPSAdvance +  Mathf.RoundToInt((Level + i + 1) * Mathf.Pow(Multiplier, Level + i)) - Mathf.RoundToInt((Level + i) * Mathf.Pow(Multiplier, Level + i - 1));
		}


	}
	
	public void Save(){
		PlayerPrefs.SetInt("PlayerLevel", Level);
	}
}
