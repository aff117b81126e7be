// Tests of the data the save and start jobs rest on: DataManager's and MinionDataManager's economy
// formulas, GDE records saved, reloaded and reset through the GDES_ classes, and both managers
// agreeing with the records of gde_data.json, and the big-number type SInt. Expected numbers are worked
// out from the formulas.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GameDataEditor;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
	public class DataTests
	{
		/// <summary>Starts the game on a fresh save and lets the Game scene load.</summary>
		static DataManager StartGame()
		{
			TestGame.Start();
			Engine.Run(3);
			return MonoSingleton<DataManager>.Instance;
		}

		/// <summary>A new start without the scene: the engine reset drops the PlayerPrefs cache.</summary>
		static void Restart()
		{
			Engine.Reset();
			GDEDataManager.Init("gde_data");
		}

		/// <summary>A fresh record object, loaded as the game loads one: data file, then saved fields.</summary>
		static T Load<T>(string key) where T : IGDEData, new()
		{
			Assert.True(GDEDataManager.DataDictionary.TryGetCustom(key, out T record));
			return record;
		}

		// 1. Economy numbers

		[Fact]
		public void BossXPAndCoinsGrowPerStageTimesTheBossMultiplierOfStageModFive()
		{
			DataManager data = StartGame();
			// xp = round(100 × m^(stage−1)), m = 1.3 below stage 50, 1.25 from 50; boss × {10,2,4,6,7}[stage % 5]
			Assert.Equal(new[] { 100, 200 }, new[] { data.GetBossXP(1), data.GetBossXP(1, true) });
			Assert.Equal(new[] { 286, 2860 }, new[] { data.GetBossXP(5), data.GetBossXP(5, true) });
			Assert.Equal(new[] { 7006492, 14012984 }, new[] { data.GetBossXP(51), data.GetBossXP(51, true) });
			// coins = round(5 × 1.07^(stage−1)); boss × 10 × the same multiplier
			Assert.Equal(new[] { 5, 100 }, new[] { data.GetCoin(1), data.GetCoin(1, true) });
			Assert.Equal(new[] { 9, 900 }, new[] { data.GetCoin(10), data.GetCoin(10, true) });
			Assert.Equal(new[] { 147, 2940 }, new[] { data.GetCoin(51), data.GetCoin(51, true) });
		}

		[Fact]
		public void PlayerPriceAndHPSFollowTheSavedLevel()
		{
			DataPlayer player = StartGame().GetPlayerData;
			// Price = round(40 × 1.06^(L−1)), HPS = round(L × 1.06^(L−1)), AddedHPS = round((L+1) × 1.06^L) − HPS
			Assert.Equal(new[] { 1, 40, 1, 1 }, new[] { player.Level, player.Price, player.HPS, player.AddedHPS });
			// ten levels ahead, i = 0..9: Σ round(40 × 1.06^(L+i)), and the HPS they add: HPS at L+10 − HPS = 20 − 1
			player.SetAdvancePlayerValue();
			Assert.Equal(new[] { 560, 19 }, new[] { player.PriceAdvance, player.HPSAdvance });

			PlayerPrefs.SetInt("PlayerLevel", 10);
			player = new DataPlayer("Minion", 1);
			player.SetValue();
			Assert.Equal(new[] { 10, 68, 17, 3 }, new[] { player.Level, player.Price, player.HPS, player.AddedHPS });
		}

		[Fact]
		public void MinionPricesAndHPSFollowTheLevelAndOnlyUnlockedMinionsEarn()
		{
			DataManager data = StartGame();
			// Price_i = ceil(base × 1.06^i); HPS = Σ(i=1..L) Price_i / (i+1); AddedHPS = Price_L / (L+2), floors of 1
			DataMinion normal = data.GetDataMinion(0);
			Assert.Equal(new[] { 6, 3, 2 }, new[] { normal.Price, normal.HPS, normal.AddedHPS });
			// next ten levels, i = 1..10: Σ ceil(5 × 1.06^(L+i)) and Σ max(1, Price / (L+1+i))
			Assert.Equal(new[] { 78, 11 }, new[] { normal.PriceAdvance, normal.HPSAdvance });

			// Rolly (base 20) at level 1: Price 22, HPS 22/2 = 11; a level-up adds 22/3 = 7
			DataMinion roll = data.GetDataMinion(1);
			roll.Level++;
			roll.SetValue();
			Assert.Equal(new[] { 23, 18, 5 }, new[] { roll.Price, roll.HPS, roll.AddedHPS });

			// TotalHPS = the unlocked minions' HPS + the player's HPS (1)
			Assert.Equal(3 + 1, data.TotalHPS);
			roll.IsLocked = false;
			data.SetDataMinion(roll, 1);
			Assert.Equal(3 + 18 + 1, data.TotalHPS);
		}

		[Fact]
		public void MinionDataManagerStatsFollowTheirFormulas()
		{
			StartGame();
			// LevelUpHPS = round(2 × 1.1^L), UpgradeHPS = round(20 × 2.15U + LevelUpHPS),
			// LevelUpPrice = round(15 × 1.15^L), UpgradePrice = round(20 × 1.5U)
			MinionData normal = MinionDataManager.instance.GetMinionData(0);
			normal.Level = 3; normal.MinionUpgradeCount = 2;
			normal.SetValue();
			Assert.Equal(new[] { 3, 89, 23, 60 }, new[] { normal.LevelUpHPS, normal.UpgradeHPS, normal.LevelUpPrice, normal.UpgradePrice });
			// TotalHPS = Σ(i=1..3) round(2 × 1.1^i) + Σ(i=1..2) round(20 × 2.15i + round(2 × 1.1^i)) = 7 + 45 + 88
			Assert.Equal(140, normal.TotalHPS);
			Assert.False(normal.IsLocked);
			MinionData roll = MinionDataManager.instance.GetMinionData(1);
			roll.Owned = 1;
			roll.SetValue();
			Assert.True(roll.IsLocked);

			// at level 1: LevelUpPrice = round(15 × 1.08), HPS = round(2 × 1.2), LevelUpHPS = round(2 × 1.2²) − HPS
			PlayerData player = MinionDataManager.instance.GetPlayerData;
			Assert.Equal(new[] { 16, 2, 1 }, new[] { player.LevelUpPrice, player.HPS, player.LevelUpHPS });
			// BasePrice is 15 more for every ten levels, however often it is set: round(30 × 1.08^10) at level 10
			PlayerPrefs.SetInt("PlayerLevel", 10);
			player = new PlayerData("Test", 1, 15, 15, 2, 2, 2);
			player.SetValues();
			player.SetValues();
			Assert.Equal(new[] { 30, 65 }, new[] { player.BasePrice, player.LevelUpPrice });
			PlayerPrefs.SetInt("PlayerLevel", 15);
			player = new PlayerData("Test", 1, 15, 15, 2, 2, 2);
			player.SetValues();
			Assert.Equal(30, player.BasePrice);
		}

		// 2. GDE save, load and reset

		[Fact]
		public void SavedRecordFieldsComeBackOnANewStartAndUnsavedOnesDoNot()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
			Restart();
			GDES_MinionData roll = Load<GDES_MinionData>("I_Minion_Roll");
			GDES_AccessoryData king = Load<GDES_AccessoryData>("I_Accessory_Top_King");
			GDES_MonsterData player = Load<GDES_MonsterData>("I_Monster_Player");
			roll.owned = 3; roll.upgrade_count = 1;
			king.unlocked = true;
			player.model = Load<GDES_MonsterModelData>("I_MonsterModel_Type3");
			player.accessories.Add(king);
			player.Set_accessories();
			PlayerPrefs.Save();
			roll.level = 7;

			Restart();
			roll = Load<GDES_MinionData>("I_Minion_Roll");
			Assert.Equal(new[] { 3, 1, 1 }, new[] { roll.owned, roll.upgrade_count, roll.level });
			player = Load<GDES_MonsterData>("I_Monster_Player");
			Assert.Equal("I_MonsterModel_Type3", player.model._key);
			Assert.Equal("I_EyePattern_5Rainbow", player.model.eye_pattern._key);
			GDES_AccessoryData worn = Assert.Single(player.accessories);
			Assert.Equal(new object[] { "I_Accessory_Top_King", true }, new object[] { worn._key, worn.unlocked });
		}

		[Fact]
		public void ResetsBringBackTheDataFileValues()
		{
			DataManager data = StartGame();
			GDEReflectionHelper helper = GDEReflectionHelper.Instance;
			GDES_MinionData roll = helper.GetGDEData<GDES_MinionData>("I_Minion_Roll");
			GDES_AccessoryData king = helper.GetGDEData<GDES_AccessoryData>("I_Accessory_Top_King");
			GDES_MonsterData player = helper.GetGDEData<GDES_MonsterData>("I_Monster_Player");
			roll.owned = 3; roll.level = 4;
			data.ResetAll();
			Assert.Equal(new[] { 0, 1 }, new[] { roll.owned, roll.level });
			Assert.Equal(0, data.GetDataMinion(1).Owned);

			roll.owned = 2;
			king.unlocked = true;
			player.points = 500;
			player.accessories.Add(king);
			player.Set_accessories();
			GDEDataResetter.Instance.Reset();
			GDEDataManager.Reset();
			Assert.Equal(new object[] { 0, false, 0, 0 }, new object[] { roll.owned, king.unlocked, player.points, player.accessories.Count });
			PlayerPrefs.Save();
			Restart();
			Assert.False(Load<GDES_AccessoryData>("I_Accessory_Top_King").unlocked);
			Assert.Empty(Load<GDES_MonsterData>("I_Monster_Player").accessories);
		}

		[Fact]
		public void DataManagerRebuildsSavedMinionsOnANewStart()
		{
			DataManager data = StartGame();
			DataMinion roll = data.GetDataMinion(1);
			roll.IsLocked = false; roll.Owned = 2; roll.Level = 3;
			data.SetDataMinion(roll, 1);
			PlayerPrefs.Save();

			TestGame.Restart();
			Engine.Run(3);
			roll = MonoSingleton<DataManager>.Instance.GetDataMinion(1);
			Assert.Equal(new object[] { 3, 2, false }, new object[] { roll.Level, roll.Owned, roll.IsLocked });
			// rebuilt from the level: Σ(i=1..3) ceil(20 × 1.06^i) / (i+1) = 22/2 + 23/3 + 24/4
			Assert.Equal(24, roll.HPS);
			Assert.Equal(2, MonoSingleton<DataManager>.Instance.TotalMinionCount);
		}

		// 3. The managers and gde_data.json

		[Fact]
		public void BothManagersShareTheTenMinionRecordsInTypeOrder()
		{
			DataManager data = StartGame();
			MinionDataManager minions = MinionDataManager.instance;
			List<Dictionary<string, object>> records = GDEDataManager.DataDictionary.Values.OfType<Dictionary<string, object>>()
				.Where(r => (string)r["_gdeSchema"] == "Minion").OrderBy(r => Convert.ToInt32(r["rank"])).ToList();
			Assert.Equal(new[] { 10, 10, 10 }, new[] { records.Count, data.MaxMinion, minions.MinionCount });
			for (int i = 0; i < 10; i++)
			{
				NMinionType type = (NMinionType)i;
				Assert.Equal(type.ToString(), records[i]["type"]);
				Assert.Same(data.GDEData(i), minions.GDEData(i));
				DataMinion a = data.GetDataMinion(i);
				MinionData b = minions.GetMinionData(i);
				Assert.Equal(new object[] { type, type }, new object[] { a.Type, b.Type });
				int level = Convert.ToInt32(records[i]["level"]), owned = Convert.ToInt32(records[i]["owned"]), upgrades = Convert.ToInt32(records[i]["upgrade_count"]);
				Assert.Equal(new[] { level, level, owned, owned, upgrades }, new[] { a.Level, b.Level, a.Owned, b.Owned, b.MinionUpgradeCount });
				Assert.Equal(new[] { upgrades == 0, i != 0 }, new[] { a.IsLocked, a.IsLocked });
			}
			Assert.Equal(new[] { 0, 0 }, new[] { data.TotalMinionCount, minions.GetTotalMinionCount });
		}

		[Fact]
		public void ASchemaListsOnlyItsOwnRecords()
		{
			StartGame();
			GDEReflectionHelper helper = GDEReflectionHelper.Instance;
			Assert.Equal(new[] { "I_Monster_Player" }, helper.GetItemsAsList("Monster").Select(f => helper.GetValue<string>(f)));
			Assert.Equal(17, helper.GetItemsAsList("MonsterModel").Count);
		}

		// 4. The big-number type

		[Fact]
		public void SIntSumsQuotientsAndParsesKeepTheValue()
		{
			SInt big = new SInt("50B"), small = new SInt(3000000);
			// a rank-0 operand is scaled to the other's rank: 50B ± 3M
			Assert.Equal(new SInt(50003000000UL), big + small);
			Assert.Equal(new SInt(50003000000UL), small + big);
			Assert.Equal(new SInt(49997000000UL), big - small);
			// the dividend stays the dividend: 50B / 1000 = 50M, 1000 / 50B = 0
			Assert.Equal(new SInt(50000000), big / new SInt(1000));
			Assert.Equal(new SInt(0), new SInt(1000) / big);
			// four or more integer digits, a float past seven digits, and a comma-decimal language
			Assert.Equal(new SInt(5000), new SInt("5000"));
			Assert.Equal(new SInt(10000000000UL), new SInt(1e10f));
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				Assert.Equal(new SInt(1500), new SInt(1.5f, "K"));
				Assert.Equal(new SInt(1500), new SInt("1.5K"));
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}
	}
}
