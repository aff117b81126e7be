/*
 * Holds one minion type's stats as a value type and computes its price and earnings per second
 * from a base price that grows by Multiplier each level.
 */
using UnityEngine;

public struct DataMinion
{
	public static DataMinion Default;
	public NMinionType Type;
	public string Name;
	public int Level;
	public float Multiplier;
	public int Price;
	public int HPS;
	public int Owned;
	public int MaxOwned;
	public int BasePrice;
	public int AddedHPS;
	public int HPSAdvance;
	public int PriceAdvance;
	public bool IsLocked;
	

	public DataMinion(NMinionType type, 
	                          string name, 
	                          int level, 
	                          float multiplier,
	                          int basePrice, 
	                          int owned){
		Type = type;
		Name = name;
		Level = level;
		Multiplier = multiplier;
		Owned = owned;
		Price = 0;
		HPS = 0;
		AddedHPS = 0;
		MaxOwned = 4;
		PriceAdvance = 0;
		HPSAdvance = 0;
		BasePrice = basePrice;
		IsLocked = true;
	
	}

	/// <summary>
	/// Replays levels 1 to Level and adds each level's gain to HPS, so it must run once, on an
	/// entry whose HPS is 0. Price/(i + 1) is integer division, so the ceiling has no effect.
	/// Example with base price 5 at Level 1: Price ceil(5.3) = 6, HPS 6/2 = 3, AddedHPS 6/3 = 2.
	/// </summary>
	public void SetInitialValue(){
		int levelHPS = 0;
		for(int i=1;i<=Level;i++){
			Price = Mathf.CeilToInt(BasePrice * Mathf.Pow(Multiplier,i));
			levelHPS = Mathf.CeilToInt(Price/(i + 1));
			if(levelHPS == 0){
				levelHPS = 1;
			}
			HPS += levelHPS;
		}
		AddedHPS = Mathf.CeilToInt(Price/(Level + 2));
		if(AddedHPS == 0){
			AddedHPS = 1;
		}
	}
	
	public void ResetValue(){
		Price = Mathf.CeilToInt(BasePrice * Mathf.Pow(Multiplier,Level));
		// Adds the whole HPSAdvance total in one step, so SetAdvanceLevelUpValue must have run
		// first or nothing is added.
		HPS += HPSAdvance;
		AddedHPS = Mathf.CeilToInt(Price/(Level + 1));
		if(AddedHPS == 0){
			AddedHPS = 1;
		}
	}
	
	/// <summary>
	/// Call after raising Level. Adds the gain computed last time, then reprices and computes the
	/// next gain, matching SetInitialValue: Level 2 reaches HPS 5 by either path.
	/// </summary>
	public void SetValue(){
		Price = Mathf.CeilToInt(BasePrice * Mathf.Pow(Multiplier,Level));
		HPS += AddedHPS;
		AddedHPS = Mathf.CeilToInt(Price/(Level + 2));
		if(AddedHPS == 0){
			AddedHPS = 1;
		}
	}
	
	/// <summary>
	/// Each step gains its own level's price / (level + 1), as SetInitialValue counts it, with a
	/// floor of 1 per step; base price 5 at Level 1 gives 2 + 1 + eight 1s = 11.
	/// </summary>
	public void SetAdvanceLevelUpValue(){
		PriceAdvance = 0;
		HPSAdvance = 0;
		for(int i=1;i<=10;i++){
			int price = Mathf.CeilToInt(BasePrice * Mathf.Pow(Multiplier,Level + i));
			PriceAdvance += price;
			int levelHPS = Mathf.CeilToInt(price/(Level + 1 + i));
			if(levelHPS == 0){
				levelHPS = 1;
			}
			HPSAdvance += levelHPS;
		}

	}
}
