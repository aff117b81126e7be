/*
 * Keeps a second set of minion and player stats, built once on first access to instance without
 * any scene object. The constructor fills PlayerData, a table of ten MinionData entries, and a
 * list of Game Data Editor records in the same order. GetMinionData hands out copies whose level,
 * upgrade count and owned count come from those records, and the totals loop through it over keys
 * 0 to the entry count minus one.
 */
using UnityEngine;
using GameDataEditor;
using System.Collections.Generic;
using System.Reflection;

public class MinionDataManager
{
	private static MinionDataManager _instance = null;
	public static MinionDataManager instance	{
		get {
			if(_instance == null){
				_instance = new MinionDataManager();
			}
			return _instance;
		}
	}

	private List<FieldInfo> minionList;
	private PlayerData _playerData ;
	public int count;

	public PlayerData GetPlayerData { get { return _playerData; }
		set { _playerData = value; }
	}

	private Dictionary<int, MinionData> minionDataDict = new Dictionary<int, MinionData>();
	private List<GDES_MinionData> GDEMinionDataList = new List<GDES_MinionData>();

	
	public MinionDataManager()
	{
		// SetValues saves the level before computing, so constructing this class writes
		// PlayerLevel.
		_playerData = new PlayerData("Test",1,15,15,2,2,2);
		_playerData.SetValues();

		// Arguments after the name: level, level-up HPS, upgrade HPS, level-up price, upgrade
		// price, owned, max level, locked.
		MinionData normal 		= new MinionData(NMinionType.Normal, "Normal Minion", 1, 2, 20, 15, 20, 0, 200, true);
		MinionData roll 		= new MinionData(NMinionType.Roll, "Rolling Minion", 1, 15, 80, 100,150,0, 175, true);
		MinionData snail	 	= new MinionData(NMinionType.Snail, "Snail Minion", 1, 80, 250, 500, 800, 0, 150, true);
		MinionData skate		= new MinionData(NMinionType.Skate,  "Skater Minion", 1, 250, 500,1000,2500,0, 140, true);
		MinionData scooter 		= new MinionData(NMinionType.Scooter,  "Scooter Minion", 1, 600, 3000,15000,25000, 0, 140, true);
		MinionData bubble 		= new MinionData(NMinionType.Bubble,  "Bubble Minion", 1, 1200, 8000, 50000,60000, 0, 130, true);
		MinionData balloon 		= new MinionData(NMinionType.Balloon,  "Balloon Minion", 1, 2200, 50145, 100000, 150000, 0, 130, true);
		MinionData copter 		= new MinionData(NMinionType.Capter,  "Copter Minion", 1, 11250, 350425, 350000, 500000, 0, 120, true);
		MinionData bat 			= new MinionData(NMinionType.Bat,  "Bat Minion", 1, 112570, 12536880, 800000, 1000000, 0, 110, true);
		MinionData rocket 		= new MinionData(NMinionType.Rocket,  "Rocket Minion", 1, 1584020, 0, 1500000, 0, 0, 100, true);
		
		minionDataDict.Add(0,normal);
		minionDataDict.Add(1,roll);
		minionDataDict.Add(2,snail);
		minionDataDict.Add(3,skate);
		minionDataDict.Add(4,scooter);
		minionDataDict.Add(5,bubble);
		minionDataDict.Add(6,balloon);
		minionDataDict.Add(7,copter);
		minionDataDict.Add(8,bat);
		minionDataDict.Add(9,rocket);


		minionList = GDEReflectionHelper.Instance.GetItemsAsList("Minion");

		for(int i=0;i<minionList.Count;i++){
			GDEMinionDataList.Add(GDEData(i));
		}
	}

	public GDES_MinionData GDEData(int index){
		string key = GDEReflectionHelper.Instance.GetValue<string>(minionList[index]);
		return GDEReflectionHelper.Instance.GetGDEData<GDES_MinionData>(key);
	}
	
	/// <summary>
	/// IsLocked is not refreshed here, and TotalHPS is whatever was last stored, since SetValue is
	/// not called; unknown indexes give MinionData.Default.
	/// </summary>
	public MinionData GetMinionData(int index){
		if(minionDataDict.ContainsKey(index))
		{
			MinionData minion = minionDataDict[index];
			minion.Level = GDEMinionDataList[index].level;
			minion.MinionUpgradeCount = GDEMinionDataList[index].upgrade_count;
			minion.Owned = GDEMinionDataList[index].owned;
			return minion;
		}
		return MinionData.Default;

	}
	
	/// <summary>
	/// Changes only the dictionary, under the key (int)data.Type; unlike DataManager.SetDataMinion,
	/// nothing is written to the GDE record.
	/// </summary>
	public void SetMinionData(MinionData data, int index){
		if (minionDataDict.ContainsKey(index)){
			minionDataDict.Remove(index);
			minionDataDict.Add((int)data.Type, data);
		}
	}

	public int GetTotalHPS{
		get
		{
			int totalHps = 0;
			
			for(int i=0;i<minionDataDict.Count;i++){
				MinionData minion = GetMinionData(i);
				if(!minion.IsLocked){
					// Each owned copy adds BaseLevelUpHPS on top of the minion's stored TotalHPS;
					// the player's HPS is added once, after the loop.
					int ownedHPS = minion.Owned * minion.BaseLevelUpHPS;
					totalHps += (minion.TotalHPS + ownedHPS) ;
				}

			}

			totalHps += GetPlayerData.HPS;
			return totalHps;
		}
	}

	public int GetTotalUpgradeCount{
		get
		{
			int count = 0;
			for(int i=0;i< minionDataDict.Count;i++){
				MinionData minion = GetMinionData(i);
				if(!minion.IsLocked){
					// An upgrade count of 1 is the starting value, so only upgrades beyond it
					// count; levels are counted the same way below.
					count += minion.MinionUpgradeCount -1;
				}
			}
			return count;
		}
	}

	public int GetTotalLevelCount{
		get
		{
			int count = 0;
			for(int i=0;i< minionDataDict.Count;i++){
				MinionData minion = GetMinionData(i);
				if(!minion.IsLocked){
					count += minion.Level -1;
				}
			}
			return count;
		}
	}

	public int GetTotalMinionCount{
		get
		{
			int count = 0;
			for(int i=0;i< minionDataDict.Count;i++){
				MinionData minion = GetMinionData(i);
				count += minion.Owned;
			}
			return count;
		}
	}

	public int MinionCount{
		get{return minionDataDict.Count;}
	}
}
