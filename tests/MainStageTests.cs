// The main stage's jobs as a player plays them through the host, and the rules beneath them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MainStageTests
	{
		/// <summary>Counts the game's messages of that name from now on.</summary>
		static List<Message> Heard(string name)
		{
			// The listener has no owner and is never removed, so the list keeps filling for the
			// rest of the test.
			List<Message> heard = new List<Message>();
			MonoSingleton<Messenger>.Instance.RegisterListener(new Listener(null, name, heard.Add));
			return heard;
		}

		static GameManager Game { get { return GameManager.Instance; } }
		static MainStageManager Stage { get { return MainStageManager.Instance; } }

		[Fact]
		public void TapsFeedTheKingAndAFinishedFoodPaysCoinsAndADelivery()
		{
			TestGame.StartPlayed(("PlayerLevel", 20));
			List<Message> eaten = Heard("OnFoodEaten");
			int hp = Game.foodHP;
			TestGame.Run("tap");
			// One tap takes at least the player's HPS but leaves at least 1 HP, so the first food
			// is not finished by it.
			Assert.InRange(hp - Game.foodHP, MonoSingleton<DataManager>.Instance.GetPlayerData.HPS, hp - 1);
			// isEating is private and read by reflection; it must be true straight after the tap.
			Assert.True((bool)typeof(PController).GetField("isEating", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PController.instance));
			// The food is found among the Rigidbody2D objects by its name, and Single demands
			// exactly one.
			GameObject food = UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Select(b => b.gameObject).Single(g => g.name == "FoodItem");
			Assert.Equal(Stage.currentFoodGroup, food.GetComponent<SpriteRenderer>().sprite.name);

			string log = TestGame.Run("tap", "wait 2", "show");
			// Over both taps, two OnFoodEaten messages are expected, along with a delivery
			// counted, a fresh food above 90 HP and a coin carrying value.
			Assert.Equal(2, eaten.Count);
			Assert.Contains("txtDeliveryCount: 2 - 10", log);
			Assert.True(Game.foodHP > 90);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<CoinPickup>(), c => c.value > 0);
		}

		[Fact]
		public void MinionsEatEveryIntervalWithoutTapsAndTheMeterShowsIt()
		{
			TestGame.StartPlayed();
			TestGame.Run("click MonsterGenerator.SpawnMinion", "click MonsterGenerator.SpawnMinion");
			int hp = Game.foodHP, hps = MonoSingleton<DataManager>.Instance.TotalMinionHPS;
			string log = TestGame.Run("wait 3", "show");
			// Minions eat in steps of their total HPS, so the loss after 3 s is at least two steps
			// and a whole multiple: with an HPS of 4, 8 or 12 passes but 10 fails.
			Assert.True(hp - Game.foodHP >= 2 * hps && (hp - Game.foodHP) % hps == 0);
			Assert.Contains("txtTotalHPS: " + hps + " HPS", log);
		}

		[Fact]
		public void TapsFillTheMinionBarAndAFullBarSpawnsASavedMinion()
		{
			TestGame.StartPlayed();
			TestGame.Run(TestGame.Taps(10));
			// Ten taps part-fill the bar, and ten more must fill it and spawn a Normal minion.
			Assert.InRange(Stage.tapValue, 5, Stage.cntMaxMinion);
			TestGame.Run(TestGame.Taps(10));
			Assert.Equal(1, MonoSingleton<DataManager>.Instance.GetDataMinion(0).Owned);
			AIMinionAnimation minion = UnityEngine.Object.FindObjectOfType<AIMinionAnimation>();
			Assert.Equal("Normal", minion.name);
			SortingLayer smoke = UnityEngine.Object.FindObjectOfType<SortingLayer>();
			// The layer name is "Minion" followed by the position type with only its first letter
			// kept as is; a position type of LEFT would give "MinionLeft".
			Assert.Equal("Minion" + minion.positionType.ToString().Substring(0, 1) + minion.positionType.ToString().Substring(1).ToLower(), smoke.GetComponent<Renderer>().sortingLayerName);
			// The new minion must also be saved to the prefs under the player monster's key plus
			// "_minionCounts".
			Assert.Equal(1, PreviewLabs.PlayerPrefs.GetInt(GameDataEditor.GDEItemKeys.S_Monster_I_Monster_Player + "_minionCounts"));
		}

		[Fact]
		public void DropsReachTheirCountersWhenSweptOffScreenOrExpired()
		{
			TestGame.StartPlayed(("PlayerLevel", 20));
			List<Message> coins = Heard("OnCoinPickup");
			TestGame.Run("tap", "tap", "wait 1.5");
			// The dropped coins stay on the ground, so no pickup is heard within 1.5 s.
			Assert.Empty(coins);
			// A drag across the screen at height 192 sweeps up all five coins, which then start
			// running to the counter.
			TestGame.Run("drag 0 192 720 192", "wait 0.3");
			Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<CoinPickup>().Count(c => c.isRunning));
			TestGame.Run("wait 2");
			// The five coin values reach the pickup messages, the game's coins and the stats
			// alike.
			Assert.Equal(5, coins.Sum(m => (int)m.Get("value")));
			Assert.Equal(5, Game.coins);
			Assert.Equal(5, StatsManager.Instance.totalCoinsCollected);
			// The two dropped gems are still uncounted after 4.5 s and are counted 2 s later, once
			// they expire.
			string log = TestGame.Run("click DropController.DropGemMultiple 2", "wait 4.5", "show");
			Assert.Contains("txtGemCount: 0", log);
			Assert.Contains("txtGemCount: 2", TestGame.Run("wait 2", "show"));
		}

		[Fact]
		public void TheFightButtonStartsTheBossAndBeatingItPaysAndRaisesTheStage()
		{
			// Ten deliveries make the fight button available from the start.
			TestGame.StartPlayed(("CDelivery", 10), ("PlayerLevel", 30));
			List<Message> bites = Heard("OnBossFoodEaten");
			Assert.True(UnityEngine.Object.FindObjectOfType<UIMainMenuView>().btnFight.activeSelf);
			string log = TestGame.Run("click UIMainMenuController.EnterBoss", "wait 0.5", "show");
			Assert.Contains("SET BOSS", log);
			Assert.Contains("MainMenu/text: MEGA BITE!", log);
			Assert.Contains("txtBossTimer: 24.", log);
			// One tap, a 1.5 s pause, three taps half a second apart, then 11 s for the boss to be
			// beaten.
			log = TestGame.Run(TestGame.Lines("tap", "wait 1.5", TestGame.Taps(3, "wait 0.5"), "wait 11", "show"));
			Assert.Contains("Food Boss Count Hit Mouth", log);
			Assert.NotEmpty(bites);
			Assert.Contains("WIN STAGE 2", log);
			Assert.Equal(2, Game.stage);
			// Beating the boss must pay at least the coin reward for stage 1.
			Assert.True(Game.coins >= MonoSingleton<DataManager>.Instance.GetCoin(1, true));
			Assert.Equal("2", UnityEngine.Object.FindObjectOfType<WindowBGController>().bg.sprite.name);
			Assert.Contains("windowtime:", log);
			// The stage change also resets deliveries to 0 of 10 and switches the window
			// background.
			Assert.Contains("txtDeliveryCount: 0 - 10", log);
		}

		[Fact]
		public void ThirtyTapsOpenTheChestForGemsAndTooFewFailIt()
		{
			TestGame.StartPlayed();
			string log = TestGame.Run(TestGame.Lines("click BonusModeController.Activate", TestGame.Taps(30), "wait 3", "show"));
			// "PRIZE COUNT " is 12 characters, so Substring(12) leaves only the number.
			int count = int.Parse(log.Split('\n').First(l => l.StartsWith("PRIZE COUNT ")).Substring(12));
			Assert.InRange(count, 1, 5);
			Assert.Contains("txtGemCount: " + count, log);

			List<Message> gems = Heard("OnGemPickup");
			bool failed = false;
			BonusModeController.Instance.onFail.AddListener(() => failed = true);
			// Twenty-nine taps and a Deactivate must fail the chest without paying any gems.
			TestGame.Run(TestGame.Lines("click BonusModeController.Activate", TestGame.Taps(29), "click BonusModeController.Deactivate", "wait 3"));
			Assert.True(failed);
			Assert.Empty(gems);
		}

		/// <summary>Drops a capsule, lets it land, and picks it up with the prize roll forced to that type.</summary>
		static void OpenCapsule(string type)
		{
			TestGame.Run("click DropController.DropCapsule", "wait 1.5");
			// The lowest capsule is taken to be the one that has landed.
			CapsulePrize capsule = UnityEngine.Object.FindObjectsOfType<CapsulePrize>().OrderBy(c => c.transform.position.y).First();
			List<PrizeItem> prizes = PrizeManager.Instance.prizes.ToList();
			// Seeds 0 to 999 are tried until RequestPrize returns the wanted type; reseeding with
			// that seed just before OnPickup makes a pickup roll drawn the same way produce that
			// prize. First throws if no seed matches.
			int seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return PrizeManager.Instance.RequestPrize(prizes).typeName == type; });
			UnityEngine.Random.InitState(seed);
			capsule.OnPickup();
			// The opened prize is expected as a component on PrizeManager, its type found by name
			// in the Game assembly.
			Assert.NotNull(PrizeManager.Instance.GetComponent(Type.GetType(type + ", Game")));
		}

		[Fact]
		public void ACapsuleDropsOnItsTimerAndPickingItUpOpensAPrize()
		{
			TestGame.StartPlayed();
			// Four seconds are enough for the timer to drop a capsule, and the drag sweeps it up
			// so a prize opens.
			TestGame.Run("wait 4");
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<CapsulePrize>());
			TestGame.Run("drag 0 192 720 192", "wait 1");
			Assert.NotNull(PrizeManager.Instance.GetComponent<IPrize>());

			// a tap whose capsule roll succeeds drops a capsule in place of food
			Stage.capsuleDropChance = 1;
			Stage.capsuleTimer = 100;
			int capsules = UnityEngine.Object.FindObjectsOfType<CapsulePrize>().Length;
			TestGame.Run("tap");
			Assert.Equal(capsules + 1, UnityEngine.Object.FindObjectsOfType<CapsulePrize>().Length);
		}

		[Fact]
		public void EachCapsulePrizeRunsToItsEndAndPays()
		{
			TestGame.StartPlayed();
			OpenCapsule("GemPrize");
			Assert.Contains("txtContent: Watch ad to get +10 gems?", TestGame.Run("show"));
			// Accepting the popup shows the ad and pays 10 gems.
			string log = TestGame.Run("click UIPopUpController.OnClickYes", "wait 1", "show", "wait 3");
			Assert.Contains("Ad shown", log);
			Assert.Contains("statusText: +10 gems", log);
			Assert.Equal(10, Game.gems);

			OpenCapsule("CoinPrize");
			log = TestGame.Run("wait 1", "show", "wait 3");
			Assert.Contains("statusText: +50 coins", log);
			Assert.Equal(50, Game.coins);

			// Every auto tap sends "Tap", so the list counts them; 10.2 s is expected to yield
			// between 50 and 160.
			List<Message> taps = Heard("Tap");
			OpenCapsule("AutoTapTimedPrize");
			TestGame.Run("wait 10.2");
			Assert.InRange(taps.Count, 50, 160);
			OpenCapsule("MultiTapTimedPrize");
			// Multi-tap is on only while its prize lasts and is off once it has run out.
			Assert.True(Game.enableMultiTap);
			TestGame.Run("wait 10.2");
			Assert.False(Game.enableMultiTap);
			OpenCapsule("TapBonusTimedPrize");
			TestGame.Run("wait 10.2");
			// After the last timed prize ends, no prize component remains.
			Assert.Null(PrizeManager.Instance.GetComponent<IPrize>());
		}

		[Fact]
		public void ARarePrizeWaitsForItsCooldown()
		{
			TestGame.StartPlayed();
			OpenCapsule("CoinTapTimedPrize");
			int coins = Game.coins;
			// Accept, tap three times, then wait 11 s for the prize to end and pay coins.
			TestGame.Run(TestGame.Lines("click UIPopUpController.OnClickYes", TestGame.Taps(3), "wait 11"));
			Assert.True(Game.coins > coins);
			Assert.Null(PrizeManager.Instance.GetComponent<IPrize>());
			List<PrizeItem> prizes = PrizeManager.Instance.prizes.ToList();
			// For the next 200 seeds no rare prize may be drawn while its cooldown runs; after 110
			// s a gem capsule still opens.
			Assert.DoesNotContain(Enumerable.Range(0, 200), s => { UnityEngine.Random.InitState(s); return PrizeManager.Instance.RequestPrize(prizes).isRare; });
			TestGame.Run("wait 110");
			OpenCapsule("GemPrize");
		}

		[Fact]
		public void DeliveriesBringTheGigaBiteBossWhoseTimeoutKeepsTheStage()
		{
			// Nine deliveries at stage 5: the tap that finishes a food makes the tenth and brings
			// the giga-bite boss.
			TestGame.StartPlayed(("CDelivery", 9), ("PlayerLevel", 50), ("SStage", 5));
			string log = TestGame.Run("tap", "wait 1", "show");
			Assert.Equal(10, Game.cntDelivery);
			Assert.True(Game.isBossDelivery);
			Assert.Contains("MainMenu/text: GIGA BITE!", log);
			// The boss food's size is the stage 5 boss XP.
			Assert.Equal(MonoSingleton<DataManager>.Instance.GetBossXP(5, true), Stage.cntMaxFood);

			// After 26 s the boss times out, keeping stage 5 and the ten deliveries, so the fight
			// button is shown.
			TestGame.Run("wait 26");
			Assert.False(Game.isBossDelivery);
			Assert.Equal(5, Game.stage);
			Assert.Equal(10, Game.cntDelivery);
			Assert.True(UnityEngine.Object.FindObjectOfType<UIMainMenuView>().btnFight.activeSelf);
		}

		[Fact]
		public void ABossFoodInTheMouthIsTakenOnceWhateverTheFrame()
		{
			TestGame.StartPlayed(("CDelivery", 10));
			// The tap is delayed by 0 to 5 frames of about 1/60 s, and each time exactly one
			// hit-mouth line must appear; CancelBoss ends each round so the next one can begin.
			for (int frames = 0; frames < 6; frames++)
			{
				string log = TestGame.Run(TestGame.Lines("click UIMainMenuController.EnterBoss", "wait 0.5", Enumerable.Repeat("wait 0.0166", frames).ToArray(), "tap", "wait 2", "click UIMainMenuController.CancelBoss", "wait 0.5"));
				Assert.Single(log.Split('\n'), l => l.StartsWith("Food Boss Count Hit Mouth"));
			}
		}

		[Fact]
		public void FarStagesStartAndTheirBossFoodStaysPositive()
		{
			// Starting at stage 200 must raise no exception.
			Assert.DoesNotContain("[Exception]", TestGame.StartPlayed(("SStage", 200), ("CDelivery", 10)));
			TestGame.Run("click UIMainMenuController.EnterBoss");
			Assert.True(Stage.cntMaxFood > 0 && Game.foodHP > 0);
		}

		[Fact]
		public void TapsEatAgainAfterTheMenuIsHiddenWhileAFinishedFoodSettles()
		{
			TestGame.StartPlayed(("PlayerLevel", 20));
			TestGame.Run("tap", "tap");
			GameObject menu = UnityEngine.Object.FindObjectOfType<UIMainMenuController>().gameObject;
			// The menu is hidden while the finished food settles and shown again before the next
			// tap.
			menu.SetActive(false);
			TestGame.Run("wait 2");
			menu.SetActive(true);
			int hp = Game.foodHP;
			TestGame.Run("tap");
			Assert.True(Game.foodHP < hp);
		}

		[Fact]
		public void ASortedSpriteOutsideAMinionEnablesWithoutError()
		{
			TestGame.StartPlayed();
			// A SpriteRenderer with GetParentY is added to an object that has no minion above it.
			Assert.DoesNotContain("[Exception]", TestGame.Run("add SpriteRenderer GetParentY"));
		}

		[Fact]
		public void AMinionSpawnsWhenATapFillsTheBarAndTheNextBarIsLonger()
		{
			TestGame.StartPlayed();
			float max = Stage.cntMaxMinion;
			// At 1.5 short of full, one tap must not spawn a minion; at 0.9 short it must, so a
			// tap adds at least 0.9 and less than 1.5.
			Stage.tapValue = max - 1.5f;
			TestGame.Run("tap");
			Assert.Equal(0, MonoSingleton<DataManager>.Instance.GetDataMinion(0).Owned);
			Stage.tapValue = max - 0.9f;
			TestGame.Run("tap");
			Assert.Equal(1, MonoSingleton<DataManager>.Instance.GetDataMinion(0).Owned);
			Assert.Equal(0, Stage.tapValue);
			// After a spawn the bar empties and its maximum grows by tapMultiplier.
			Assert.Equal(max + Stage.tapMultiplier, Stage.cntMaxMinion, 3);
		}

		[Fact]
		public void PoolGroupsSpawnAMemberAndDespawnTheOldest()
		{
			TestGame.StartPlayed();
			NPoolManager pools = MonoSingleton<NPoolManager>.Instance;
			// "Candy" is expected to come back from its own group as "Candy", and a Minions draw
			// to be one of that group's prefab names.
			Assert.Equal("Candy", pools.GetRandomNameFromGroup("Candy"));
			string[] minions = MonoSingleton<PoolManagerFrontend>.Instance["Minions"].poolObjects.Select(p => p.prefab.name).ToArray();
			Assert.Contains(pools.GetRandomNameFromGroup("Minions"), minions);
			GameObject first = pools.SpawnFromGroup("Gem", new Vector3(1, 2, 0), Quaternion.identity);
			GameObject second = pools.SpawnFromGroup("Gem", Vector3.zero, Quaternion.identity);
			Assert.Equal(new Vector3(1, 2, 0), first.transform.position);
			Assert.True(first.activeSelf && second.activeSelf && first != second);
			// Despawning from the group with true deactivates the older gem and leaves the newer
			// one active.
			pools.DespawnFromGroup("Gem", true);
			Assert.False(first.activeSelf);
			Assert.True(second.activeSelf);
		}
	}
}
