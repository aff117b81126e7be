/*
 * Holds the player's level and its derived price and earnings per second, with the level kept in
 * the PlayerLevel preference.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public struct PlayerData
{
	public string Name;
	public int Level;
	public int LevelUpPrice;
	public int BasePrice; 
	public int LevelUpHPS;
	public int BaseHPS;
	public int HPS;
	
	public PlayerData(string name,
	                  int level, 
	                  int price,
	                  int baseprice,
	                  int levelhps,
	                  int basehps,
	                  int hps){
		Name = name;
		Level = PlayerPrefs.GetInt("PlayerLevel",level);
		LevelUpPrice = price;
		// Integer division: Level 25 gives 25/10 = 2, so BasePrice is 30.
		BasePrice = Level/10 < 1 ? 15 : Mathf.RoundToInt(Level/10) * 15;
		LevelUpHPS = levelhps;
		BaseHPS = basehps;
		HPS = hps;
	}

	public void SetValues(){
		Save();
		Level = PlayerPrefs.GetInt("PlayerLevel");
		// 15 more for every ten levels, taken from Level so that a repeated call or a reload gives the
		// same base price.
		BasePrice = (Level / 10 + 1) * 15;
		// Example with BasePrice 15, BaseHPS 2 and Level 1: price round(16.2) = 16, HPS round(2.4)
		// = 2, LevelUpHPS round(2.88) − 2 = 1.
		LevelUpPrice = Mathf.RoundToInt(BasePrice * Mathf.Pow(1.08f,Level));
		HPS = Mathf.RoundToInt(BaseHPS * Mathf.Pow(1.20f,Level));
		LevelUpHPS = Mathf.RoundToInt(BaseHPS * Mathf.Pow(1.20f,(Level+ 1))) - HPS;
	}
	
	public void Save(){
		PlayerPrefs.SetInt("PlayerLevel",this.Level);
	}
}
