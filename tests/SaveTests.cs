// The start, save and reset jobs, run as the host runs them.
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		[Fact]
		public void StartShowsTheMainStageAndTheTutorial()
		{
			TestGame.Start();
			// Food and total HPS only need their labels shown; coins, gems and the delivery range
			// have fixed values on a fresh save.
			string log = TestGame.Run("wait 5", "show");
			Assert.Contains("Audio: BGM loops", log);
			Assert.Contains("ADS: INIT: True", log);
			Assert.Contains("Achievement Unlocked: YOUR_ACHIEVEMENT_ID_STAGES_1", log);
			foreach (string counter in new[] { "txtCoinCount: 0", "txtGemCount: 0", "txtFoodCount: ", "txtDeliveryCount: 1 - 10", "txtTotalHPS: ", "statusText: Tap to feed the king with candies!" })
				Assert.Contains(counter, log);
			Assert.DoesNotContain("[Exception]", log);
		}

		[Fact]
		public void ProgressComesBackOnTheNextStart()
		{
			string save = TestGame.Start();
			TestGame.Run(TestGame.Lines("wait 3", TestGame.Taps(80), "wait 10", "click MonsterGenerator.SpawnMinion", "click MonsterGenerator.SpawnMinion", "wait 1", "pause"));
			GameManager game = GameManager.Instance;
			int coins = game.coins;
			TutorialState tutorial = TutorialManager.Instance.GetCurrentState;
			Assert.True(coins > 0);
			Assert.NotEqual(TutorialState.TAPANYWHERE, tutorial);

			TestGame.Restart(save);
			string log = TestGame.Run("wait 3", "show");
			// After restarting on the same folder, the coin counter, tutorial step, tier-0 owned
			// count and the two placed Normal minions must all match the first run.
			Assert.Contains("txtCoinCount: " + coins, log);
			Assert.Equal(tutorial, TutorialManager.Instance.GetCurrentState);
			Assert.Equal(2, MonoSingleton<DataManager>.Instance.GetDataMinion(0).Owned);
			Assert.Equal(2, GameManager.Instance.monsterManager.GetMinionMapList(NMinionType.Normal).Count);
		}

		[Fact]
		public void ARewardTimeSavedInOneLanguageIsReadInAnother()
		{
			// CurrentCulture is changed below, so the old value is kept and put back in finally
			// for the tests that follow.
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				TestGame.StartPlayed(("DailyRewardStreak", 2));
				CultureInfo.CurrentCulture = new CultureInfo("fa-IR");
				// The claim writes its time under fa-IR and the restart reads it under en-US; no
				// CLAIM prompt and a streak of 2 + 1 = 3 must follow.
				TestGame.Run("click GameManager.ClaimDailyReward");
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				TestGame.Run("pause");
				TestGame.Restart();
				Assert.DoesNotContain("CLAIM", TestGame.Run("wait 3"));
				Assert.Equal(3, GameManager.Instance.dailyRewardStreak);
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void ClearDataStartsTheGameFresh()
		{
			string save = TestGame.Start();
			TestGame.Run(TestGame.Lines("wait 3", TestGame.Taps(80), "wait 10", "click MonsterGenerator.SpawnMinion", "pause"));
			Assert.True(GameManager.Instance.coins > 0);

			// Yes on the confirm popup reloads through the Loader scene with zero coins, the first
			// tutorial step, no tier-0 minions owned and resetCount 1.
			string log = TestGame.Run("click BattleController.ClearData", "click UIPopUpController.OnClickYes", "wait 4", "show");
			Assert.Contains("Loading scene 'Loader'", log);
			Assert.Contains("txtCoinCount: 0", log);
			Assert.Equal(TutorialState.TAPANYWHERE, TutorialManager.Instance.GetCurrentState);
			Assert.Equal(0, MonoSingleton<DataManager>.Instance.GetDataMinion(0).Owned);
			Assert.Equal(1, GameManager.Instance.resetCount);
			// a minion spawned in the reloaded scene goes to that scene's bin
			TestGame.Run("click MonsterGenerator.SpawnMinion");
			Assert.Single(MinionSpawnManager.Instance.spawnBins[0].contents);

			// Zero coins and resetCount 1 survive another restart, so the reset is stored and not
			// only held in memory.
			TestGame.Restart(save);
			TestGame.Run("wait 3");
			Assert.Equal(0, GameManager.Instance.coins);
			Assert.Equal(1, GameManager.Instance.resetCount);
		}
	}
}
