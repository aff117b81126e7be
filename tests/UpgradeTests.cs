// The upgrade and tutorial jobs, run as the host runs them, and the rules they rest on.
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UpgradeTests
	{
		/// <summary>
		/// Read on each use, so after a restart it gives the new start's DataManager.
		/// </summary>
		static DataManager Data { get { return MonoSingleton<DataManager>.Instance; } }

		[Fact]
		public void PanelOpensWithPricesAndLocksAndCloses()
		{
			TestGame.Start();
			TestGame.Run("wait 3", "click UIUpgradeController.ShowPanel", "wait 0.5");
			UIUpgradeController upgrade = UIUpgradeController.Instance;
			// A fresh start is in the tutorial, and there ShowPanel leaves the rows hidden;
			// isTutorial is cleared by hand before the panel is opened again.
			Assert.False(upgrade.upgradeContent.gameObject.activeSelf);

			GameManager.Instance.isTutorial = false;
			string log = TestGame.Run("click UIMainMenuController.IncrementCoin 100", "click UIUpgradeController.ShowPanel", "wait 0.5", "show");
			// Open, the panel sits at y 115 with the camera lowered to y -1.8; closing puts them
			// back at -450 and 0.
			Assert.Equal(new Vector2(0, 115), upgrade.GetComponent<RectTransform>().anchoredPosition);
			Assert.Equal(-1.8f, upgrade.camera.localPosition.y, 3);
			// Prices on a fresh save: tier 0 level-up 6, tier 1 level-up 22, king 40.
			Assert.Contains("Content/Row0/imgBtnLevelUp/txtBtnLevelUpPrice: 6", log);
			Assert.Contains("Content/Row1/imgBtnLevelUp/txtBtnLevelUpPrice: 22", log);
			Assert.Contains("Upgrade/txtPrice: 40", log);
			Assert.True(upgrade.GetUpgradeView(0).imgBtnUpgrade.gameObject.activeSelf);
			// Tier 1 is still locked, so its ten-level upgrade button is hidden and its level-up
			// button is coloured differently from tier 0's.
			Assert.False(upgrade.GetUpgradeView(1).imgBtnUpgrade.gameObject.activeSelf);
			Assert.NotEqual(upgrade.GetUpgradeView(0).imgBtnLevelUp.color, upgrade.GetUpgradeView(1).imgBtnLevelUp.color);

			// ShowPanel toggles, so this second click closes the panel and the output lists no
			// rows.
			log = TestGame.Run("click UIUpgradeController.ShowPanel", "wait 0.5", "show");
			Assert.False(upgrade.upgradeContent.gameObject.activeSelf);
			Assert.Equal(new Vector2(0, -450), upgrade.GetComponent<RectTransform>().anchoredPosition);
			Assert.Equal(0f, upgrade.camera.localPosition.y, 3);
			Assert.DoesNotContain("Row0/", log);
		}

		[Fact]
		public void KingLevelsUpForCoins()
		{
			TestGame.StartPlayed();
			TestGame.Run("click UIUpgradeController.LevelUpPlayer");
			// With no coins added the level-up is refused and the king stays at level 1.
			Assert.Equal(1, Data.GetPlayerData.Level);

			TestGame.Run("click UIMainMenuController.IncrementCoin 1000", "click UIUpgradeController.LevelUpPlayer");
			Assert.Equal(2, Data.GetPlayerData.Level);
			Assert.Equal(2, Data.GetPlayerData.HPS);
			// 1000 coins minus this level-up's cost of 40 leaves 960, and level 2 gives HPS 2.
			Assert.Equal(960, GameManager.Instance.coins);

			// With dpuPrice 0.5 the next level-up charges 21, leaving 939; dpuPrice is set back to
			// 0 before the advance.
			MainStageManager.Instance.dpuPrice = 0.5f;
			TestGame.Run("click UIUpgradeController.LevelUpPlayer");
			Assert.Equal(960 - 21, GameManager.Instance.coins);
			MainStageManager.Instance.dpuPrice = 0;

			// The advance makes ten level-ups, from 3 to 13: Range(3, 10) yields levels 3 to 12,
			// and each term, 40 * 1.06^level rounded, adds to the expected charge.
			int price = Enumerable.Range(3, 10).Sum(l => Mathf.RoundToInt(40 * Mathf.Pow(1.06f, l)));
			string log = TestGame.Run("click UIUpgradeController.AdvanceLevelUpPlayer", "show");
			Assert.Equal(13, Data.GetPlayerData.Level);
			Assert.Equal(939 - price, GameManager.Instance.coins);
			Assert.Contains("Upgrade/txtLevel: 13", log);
		}

		[Fact]
		public void MinionTierLevelsUpForCoins()
		{
			TestGame.StartPlayed();
			TestGame.Run("click UIMainMenuController.IncrementCoin 1000");
			string log = TestGame.Run("click UIUpgradeController.ShowPanel", "click UIUpgradeView#0.OnClickLevelUp", "show");
			Assert.Equal(2, Data.GetDataMinion(0).Level);
			Assert.Equal(5, Data.GetDataMinion(0).HPS);
			// 1000 - 6 = 994: the level-up paid the tier-0 price the panel showed and raised HPS
			// to 5.
			Assert.Equal(994, GameManager.Instance.coins);
			Assert.Contains("Row0/txtLevel: 2", log);
			// The ten-level price is read from the panel text, so the coin check holds for
			// whatever price is shown.
			string shown = log.Split('\n').First(l => l.Contains("Row0/imgBtnUpgrade/txtBtnUpgradePrice")).Split(": ")[1].Trim();

			log = TestGame.Run("click UIUpgradeView#0.OnClickUpgrade", "show");
			// OnClickUpgrade adds ten levels, 2 to 12, and charges exactly the shown price.
			Assert.Equal(12, Data.GetDataMinion(0).Level);
			Assert.Equal(994 - int.Parse(shown), GameManager.Instance.coins);
			Assert.Contains("Row0/txtLevel: 12", log);
		}

		[Fact]
		public void ATenLevelAdvanceEarnsWhatTheNextStartRebuildsFromTheLevel()
		{
			TestGame.StartPlayed();
			// Four spawns merge into tier 1 and unlock row 1, so its ten-level upgrade takes tier
			// 1 from 1 to 11.
			TestGame.Run(TestGame.Lines(Enumerable.Repeat("click MonsterGenerator.SpawnMinion", 4).ToArray(), "wait 1", "click UIMainMenuController.IncrementCoin 1000",
				"click UIUpgradeController.ShowPanel", "click UIUpgradeView#1.OnClickUpgrade", "pause"));
			DataMinion roll = Data.GetDataMinion(1);
			Assert.Equal(11, roll.Level);
			TestGame.Restart();
			TestGame.Run("wait 3");
			// roll was read before the restart; the new start must reach the same HPS for level
			// 11, so levelled HPS and HPS rebuilt from the saved level agree.
			Assert.Equal(roll.HPS, Data.GetDataMinion(1).HPS);
		}

		[Fact]
		public void FourthMinionOfATierMergesIntoTheNext()
		{
			string save = TestGame.Start();
			TestGame.Run("wait 3", "click MonsterGenerator.SpawnMinion", "click MonsterGenerator.SpawnMinion", "click MonsterGenerator.SpawnMinion", "wait 1");
			MonsterManager monster = GameManager.Instance.monsterManager;
			Assert.Equal(3, Data.GetDataMinion(0).Owned);
			Assert.True(Data.GetDataMinion(1).IsLocked);

			// The fourth spawn merges all four: tier 0 falls to 0, tier 1 owns 1 and unlocks, the
			// Normal map empties and the Roll map gains one.
			TestGame.Run("click MonsterGenerator.SpawnMinion", "wait 1", "pause");
			Assert.Equal(new[] { 0, 1 }, new[] { Data.GetDataMinion(0).Owned, Data.GetDataMinion(1).Owned });
			Assert.False(Data.GetDataMinion(1).IsLocked);
			Assert.Empty(monster.GetMinionMapList(NMinionType.Normal));
			Assert.Single(monster.GetMinionMapList(NMinionType.Roll));

			// The merge and the unlock come back after a restart on the same folder.
			TestGame.Restart(save);
			TestGame.Run("wait 3");
			Assert.Equal(new[] { 0, 1 }, new[] { Data.GetDataMinion(0).Owned, Data.GetDataMinion(1).Owned });
			Assert.False(Data.GetDataMinion(1).IsLocked);
			Assert.Single(GameManager.Instance.monsterManager.GetMinionMapList(NMinionType.Roll));
		}

		[Fact]
		public void TutorialRunsByPlayToItsEnd()
		{
			TestGame.Start();
			StringBuilder log = new StringBuilder(TestGame.Run("wait 3", "show"));
			TutorialManager tutorial = TutorialManager.Instance;
			// a boss that comes before the King's price is earned is cancelled, as a player may
			void PlayUntil(TutorialState state, bool cancelBoss = false)
			{
				// Taps, or cancels a boss when asked, at most 2000 times before checking the
				// state, so a stuck tutorial fails an assert instead of looping forever.
				for (int i = 0; i < 2000 && tutorial.GetCurrentState != state; i++)
					log.Append(TestGame.Run(cancelBoss && GameManager.Instance.isBossDelivery ? "click UIMainMenuController.CancelBoss" : "tap"));
				Reached(state, "wait 1");
			}
			void Reached(TutorialState state, params string[] commands)
			{
				log.Append(TestGame.Run(commands.Concat(new[] { "show" }).ToArray()));
				Assert.Equal(state, tutorial.GetCurrentState);
				// Each step other than IDLE and NONE must show its hand icon at index state - 1.
				if (state != TutorialState.IDLE && state != TutorialState.NONE) Assert.True(tutorial.tutorialView.iconHandRect[(int)state - 1].gameObject.activeSelf);
			}
			void Click(string button, TutorialState state) { Reached(state, "click " + button, "wait 1"); }
			PlayUntil(TutorialState.TAPTOFINISHFOOD);
			PlayUntil(TutorialState.SWIPECOIN);
			PlayUntil(TutorialState.TAPSPAWNMINION);
			PlayUntil(TutorialState.UPGRADEONE);
			Click("UIUpgradeController.ShowPanel", TutorialState.UPGRADEMINION);
			Click("UIUpgradeView#0.OnClickLevelUp", TutorialState.IDLE);
			PlayUntil(TutorialState.UPGRADETWO, true);
			Click("UIUpgradeController.ShowPanel", TutorialState.UPGRADETWO); // closes the panel left open
			Click("UIUpgradeController.ShowPanel", TutorialState.UPGRADEPLAYER);
			Click("UIUpgradeController.LevelUpPlayer", TutorialState.IDLE);
			Click("UIMainMenuController.EnterBoss", TutorialState.IDLE);
			PlayUntil(TutorialState.TAPCHEST);
			PlayUntil(TutorialState.NONE);
			log.Append(TestGame.Run("wait 2"));

			string text = log.ToString();
			// The log's STATE lines must be exactly these nine, in order; IDLE and NONE are
			// reached but are not among them.
			Assert.Equal(new[] { "TAPANYWHERE", "TAPTOFINISHFOOD", "SWIPECOIN", "TAPSPAWNMINION", "UPGRADEONE", "UPGRADEMINION", "UPGRADETWO", "UPGRADEPLAYER", "TAPCHEST" },
				text.Split('\n').Where(l => l.StartsWith("STATE ")).Select(l => l.Substring(6).Trim()));
			foreach (string message in new[] { "Tap to feed the king", "This bar shows how many candies", "Tap or Swipe to pick up coins", "Keep tapping to fill the minion bar",
				"Level up your minions", "Increase the king's level", "Tap rapidly to get bonus" })
				Assert.Contains("statusText: " + message, text);
			Assert.False(GameManager.Instance.isTutorial);
			Assert.Contains("GOING HERE DAILY REWARD", text);
			Assert.DoesNotContain("[Exception]", text);
		}

		[Fact]
		public void AMinionTierIsNotLevelledWhenCoinsAreShortOrItIsLocked()
		{
			TestGame.StartPlayed();
			// 5 coins are below the price of 6, so tier 0 keeps level 1, coins stay 5 and its
			// upgrade button stays hidden.
			TestGame.Run("click UIMainMenuController.IncrementCoin 5", "click UIUpgradeController.ShowPanel", "click UIUpgradeView#0.OnClickLevelUp");
			Assert.Equal(new[] { 1, 5 }, new[] { Data.GetDataMinion(0).Level, GameManager.Instance.coins });
			Assert.False(UIUpgradeController.Instance.GetUpgradeView(0).imgBtnUpgrade.gameObject.activeSelf);

			// Even with 1000 coins tier 1 is not levelled, because it is locked.
			TestGame.Run("click UIMainMenuController.IncrementCoin 995", "click UIUpgradeView#1.OnClickLevelUp");
			Assert.Equal(new[] { 1, 1000 }, new[] { Data.GetDataMinion(1).Level, GameManager.Instance.coins });
			Assert.False(UIUpgradeController.Instance.GetUpgradeView(1).imgBtnUpgrade.gameObject.activeSelf);
		}

		[Fact]
		public void TiersMergeUpwardFromTheirFourth()
		{
			TestGame.Start();
			// Every fourth minion of a tier merges into one of the next: spawns 1 to 12 leave
			// three tier-1 minions and no tier-0, and spawns 13 to 15 add three tier-0, giving 3,
			// 3, 0.
			TestGame.Run(new[] { "wait 3" }.Concat(Enumerable.Repeat("click MonsterGenerator.SpawnMinion", 15)).ToArray());
			Assert.Equal(new[] { 3, 3, 0 }, Enumerable.Range(0, 3).Select(i => Data.GetDataMinion(i).Owned).ToArray());
			// The sixteenth spawn makes a fourth tier-1 minion, which merges at once into tier 2:
			// 0, 0, 1, tier 2 unlocked and one Snail on the map.
			TestGame.Run("click MonsterGenerator.SpawnMinion", "wait 1");
			Assert.Equal(new[] { 0, 0, 1 }, Enumerable.Range(0, 3).Select(i => Data.GetDataMinion(i).Owned).ToArray());
			Assert.False(Data.GetDataMinion(2).IsLocked);
			Assert.Single(GameManager.Instance.monsterManager.GetMinionMapList(NMinionType.Snail));
		}
	}
}
