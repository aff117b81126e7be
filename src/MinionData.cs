/*
 * Stores one minion type's base HPS and prices for levelling and upgrading; SetValue derives the
 * current values and TotalHPS from Level and MinionUpgradeCount.
 */
using UnityEngine;

public struct MinionData
{
	public static MinionData Default;
	public NMinionType Type;
	public string Name;
	public int Level;
	public int MaxLevel;
	public int BaseLevelUpHPS;
	public int BaseUpgradeHPS;
	public int BaseLevelUpPrice;
	public int BaseUpgradePrice;
	public int Owned;
	public int MaxOwned;
	
	public int MinionUpgradeCount;
	public int plusUpgradeHPS;
	public int plusLevelHPS;
	
	public int LevelUpHPS;
	public int UpgradeHPS;
	public int LevelUpPrice;
	public int UpgradePrice;
	
	public int TotalHPS;
	public bool IsLocked;
	
	public MinionData(NMinionType _type,
	                  string _name, 
	                  int _level, 
	                  int _levelUpHPS,
	                  int _upgradeHPS,
	                  int _levelupprice,
	                  int _upgradeprice,
	                  int _owned,
	                  int _maxLevel,
	                  bool _islocked){
		Type = _type;
		Name = _name;
		Level = _level;
		BaseLevelUpHPS = _levelUpHPS;
		BaseUpgradeHPS = _upgradeHPS;
		BaseLevelUpPrice = _levelupprice;
		BaseUpgradePrice = _upgradeprice;
		
		Owned = _owned;
		MaxLevel = _maxLevel;
		IsLocked = _islocked;
		
		MaxOwned = 5;
		MinionUpgradeCount = 1;
		
		LevelUpHPS = BaseLevelUpHPS;
		UpgradeHPS = BaseUpgradeHPS;
		LevelUpPrice = BaseLevelUpPrice;
		UpgradePrice = BaseUpgradePrice;
		
		TotalHPS = 0;
		plusUpgradeHPS = 0;
		plusLevelHPS = 0;
		
	}
	
	/// <summary>
	/// Level growth is 1.1 per level for HPS and 1.15 for price, while upgrades scale linearly.
	/// Example, Normal at Level 1 with one upgrade: LevelUpHPS round(2.2) = 2, UpgradeHPS round(20
	/// × 2.15 + 2) = 45, LevelUpPrice round(17.25) = 17, UpgradePrice 30, TotalHPS 2 + 45 = 47.
	/// </summary>
	public void SetValue(){
		LevelUpHPS = Level == 0 ? BaseLevelUpHPS : Mathf.RoundToInt(BaseLevelUpHPS * 
		                                                           Mathf.Pow(1.1f,(Level)));
		
		UpgradeHPS = MinionUpgradeCount == 0 ? BaseUpgradeHPS : Mathf.RoundToInt(BaseUpgradeHPS * (2.15f * MinionUpgradeCount) + 
		                                                                         LevelUpHPS);
		
		LevelUpPrice =  Level == 0 ? BaseLevelUpPrice : Mathf.RoundToInt(BaseLevelUpPrice * 
		                                                                Mathf.Pow(1.15f,(Level)));
		
		UpgradePrice = MinionUpgradeCount == 0 ? BaseUpgradePrice : Mathf.RoundToInt(BaseUpgradePrice * 
		                                                                             (1.5f * MinionUpgradeCount));
		
		plusUpgradeHPS = Mathf.RoundToInt(BaseUpgradeHPS * (2.15f * MinionUpgradeCount) + 
		                                  LevelUpHPS);
		plusLevelHPS = Mathf.RoundToInt(BaseLevelUpHPS * 
		                                Mathf.Pow(1.1f,(Level)));
		
		int totalUpgradeHPS = GetPrevUpgradeHPS(MinionUpgradeCount);
		int totalLevelHPS = GetPrevLevelHPS(Level);
		
		TotalHPS = MinionUpgradeCount > 0 ? totalLevelHPS +totalUpgradeHPS : totalLevelHPS; 
		
		// Only the Normal type can end up unlocked here, once it has an upgrade or an owned copy;
		// every other type is set to locked.
		IsLocked = Type == NMinionType.Normal && (MinionUpgradeCount > 0 || Owned > 0) ? false : true;
	}
	
	/// <summary>
	/// Sums the upgrade gain for steps 1 to count, pairing step i with the level term at exponent
	/// i; a count of 0 gives 0.
	/// </summary>
	public int GetPrevUpgradeHPS(int count){
		int total = 0;
		for(int i=1;i<=count;i++){
			total += Mathf.RoundToInt(BaseUpgradeHPS * 
			                          (2.15f*i) + 
			                          Mathf.RoundToInt(BaseLevelUpHPS * 
			                                           Mathf.Pow(1.1f,i)));
		}
		return total;
	}
	
	/// <summary>
	/// Sums the level gains for levels 1 to count.
	/// </summary>
	public int GetPrevLevelHPS(int count){
		int total = 0;
		for(int i=1;i<=count;i++){
			total += Mathf.RoundToInt(BaseLevelUpHPS * 
			                          Mathf.Pow(1.1f,i));
		}
		return total;
	}
	
}
