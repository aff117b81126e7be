// The main stage's jobs (B1-B7) as a player plays them through the host, and the rules beneath them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MainStageTests
	{
		/// <summary>A start past the tutorial (saved as the game saves it: TutorialState NONE, IsTutorial 0), with those saved ints.</summary>
		static void Start(params (string key, int value)[] saved)
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			var prefs = new[] { ("TutorialState", (int)TutorialState.NONE), ("IsTutorial", 0) }.Concat(saved);
			File.WriteAllLines(Path.Combine(dir, "playerprefs.txt"), prefs.Select(p => "i\t" + p.Item1 + "\t" + p.Item2));
			TestGame.Restart(dir);
			TestGame.Run("wait 3");
		}

		/// <summary>Counts the game's messages of that name from now on.</summary>
		static List<Message> Heard(string name)
		{
			List<Message> heard = new List<Message>();
			MonoSingleton<Messenger>.Instance.RegisterListener(new Listener(null, name, heard.Add));
			return heard;
		}

		static string[] Taps(int n, string between = null) { return Enumerable.Repeat(between == null ? new[] { "tap" } : new[] { "tap", between }, n).SelectMany(t => t).ToArray(); }

		static GameManager Game { get { return GameManager.Instance; } }
		static MainStageManager Stage { get { return MainStageManager.Instance; } }

		[Fact]
		public void B1_TapsFeedTheKingAndAFinishedFoodPaysCoinsAndADelivery()
		{
			Start(("PlayerLevel", 20));
			List<Message> eaten = Heard("OnFoodEaten");
			int hp = Game.foodHP;
			TestGame.Run("tap");
			Assert.InRange(hp - Game.foodHP, MonoSingleton<DataManager>.Instance.GetPlayerData.HPS, hp - 1);
			Assert.True((bool)typeof(PController).GetField("isEating", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PController.instance));
			GameObject food = UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Select(b => b.gameObject).Single(g => g.name == "FoodItem");
			Assert.Equal(Stage.currentFoodGroup, food.GetComponent<SpriteRenderer>().sprite.name);

			string log = TestGame.Run("tap", "wait 2", "show");
			Assert.Equal(2, eaten.Count);
			Assert.Contains("txtDeliveryCount: 2 - 10", log);
			Assert.True(Game.foodHP > 90);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<CoinPickup>(), c => c.value > 0);
		}

		[Fact]
		public void B2_MinionsEatEveryIntervalWithoutTapsAndTheMeterShowsIt()
		{
			Start();
			TestGame.Run("click MonsterGenerator.SpawnMinion", "click MonsterGenerator.SpawnMinion");
			int hp = Game.foodHP, hps = MonoSingleton<DataManager>.Instance.TotalMinionHPS;
			string log = TestGame.Run("wait 3", "show");
			Assert.True(hp - Game.foodHP >= 2 * hps && (hp - Game.foodHP) % hps == 0);
			Assert.Contains("txtTotalHPS: " + hps + " HPS", log);
		}

		[Fact]
		public void B3_TapsFillTheMinionBarAndAFullBarSpawnsASavedMinion()
		{
			Start();
			TestGame.Run(Taps(10));
			Assert.InRange(Stage.tapValue, 5, Stage.cntMaxMinion);
			TestGame.Run(Taps(10));
			Assert.Equal(1, MonoSingleton<DataManager>.Instance.GetDataMinion(0).Owned);
			AIMinionAnimation minion = UnityEngine.Object.FindObjectOfType<AIMinionAnimation>();
			Assert.Equal("Normal", minion.name);
			SortingLayer smoke = UnityEngine.Object.FindObjectOfType<SortingLayer>();
			Assert.Equal("Minion" + minion.positionType.ToString().Substring(0, 1) + minion.positionType.ToString().Substring(1).ToLower(), smoke.GetComponent<Renderer>().sortingLayerName);
			Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt(GameDataEditor.GDEItemKeys.S_Monster_I_Monster_Player + "_minionCounts"));
		}

		[Fact]
		public void B4_DropsReachTheirCountersWhenSweptOffScreenOrExpired()
		{
			Start(("PlayerLevel", 20));
			List<Message> coins = Heard("OnCoinPickup");
			TestGame.Run("tap", "tap", "wait 1.5");
			Assert.Empty(coins);
			TestGame.Run("drag 0 192 720 192", "wait 0.3");
			Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<CoinPickup>().Count(c => c.isRunning));
			TestGame.Run("wait 2");
			Assert.Equal(5, coins.Sum(m => (int)m.Get("value")));
			Assert.Equal(5, Game.coins);
			Assert.Equal(5, StatsManager.Instance.totalCoinsCollected);
			string log = TestGame.Run("click DropController.DropGemMultiple 2", "wait 4.5", "show");
			Assert.Contains("txtGemCount: 0", log);
			Assert.Contains("txtGemCount: 2", TestGame.Run("wait 2", "show"));
		}

		[Fact]
		public void B5_TheFightButtonStartsTheBossAndBeatingItPaysAndRaisesTheStage()
		{
			Start(("CDelivery", 10), ("PlayerLevel", 30));
			List<Message> bites = Heard("OnBossFoodEaten");
			Assert.True(UnityEngine.Object.FindObjectOfType<UIMainMenuView>().btnFight.activeSelf);
			string log = TestGame.Run("click UIMainMenuController.EnterBoss", "wait 0.5", "show");
			Assert.Contains("SET BOSS", log);
			Assert.Contains("MainMenu/text: MEGA BITE!", log);
			Assert.Contains("txtBossTimer: 24.", log);
			log = TestGame.Run(Taps(4, "wait 0.5").Concat(new[] { "wait 11", "show" }).ToArray());
			Assert.NotEmpty(bites);
			Assert.Contains("WIN STAGE 2", log);
			Assert.Equal(2, Game.stage);
			Assert.True(Game.coins >= MonoSingleton<DataManager>.Instance.GetCoin(1, true));
			Assert.Equal("2", UnityEngine.Object.FindObjectOfType<WindowBGController>().bg.sprite.name);
			Assert.Contains("windowtime:", log);
			Assert.Contains("txtDeliveryCount: 0 - 10", log);
		}

		[Fact]
		public void B6_ThirtyTapsOpenTheChestForGemsAndTooFewFailIt()
		{
			Start();
			string log = TestGame.Run(new[] { "click BonusModeController.Activate" }.Concat(Taps(30)).Concat(new[] { "wait 3", "show" }).ToArray());
			int count = int.Parse(log.Split('\n').First(l => l.StartsWith("PRIZE COUNT ")).Substring(12));
			Assert.InRange(count, 1, 5);
			Assert.Contains("txtGemCount: " + count, log);

			List<Message> gems = Heard("OnGemPickup");
			bool failed = false;
			BonusModeController.Instance.onFail.AddListener(() => failed = true);
			TestGame.Run(new[] { "click BonusModeController.Activate" }.Concat(Taps(29)).Concat(new[] { "click BonusModeController.Deactivate", "wait 3" }).ToArray());
			Assert.True(failed);
			Assert.Empty(gems);
		}
	}
}
