// The wardrobe and daily-reward jobs, run as the host runs them, then the rules they rest on:
// the daily streak, the accessory bonuses (one active item per slot) and the rare-set check.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WardrobeTests
	{
		/// <summary>The carousel dragged by that many screen points in that category (250 a step).</summary>
		static string[] Pick(string target, int dx)
		{
			// Positive dx drags left from x 700 to 700 - dx at height 600, negative dx drags
			// right; the category is chosen first and each drag ends with a wait.
			return new[] { "click WardrobeController.ChangeTarget " + target, "wait 0.5", "click UIWardrobeView.StartDrag",
				"drag 700 600 " + (700 - dx) + " 600", "click UIWardrobeView.EndDrag", "wait 1" };
		}

		/// <summary>
		/// FindObjectsOfTypeAll also returns inactive objects, so the controller is found while the
		/// wardrobe is hidden.
		/// </summary>
		static WardrobeController Wardrobe { get { return Resources.FindObjectsOfTypeAll<WardrobeController>()[0]; } }
		static bool RareFX(string set) { return RareEffectsManager.instance.GetRareFX(set).activeSelf; }

		[Fact]
		public void WardrobeOpensSwitchesAndPreviewsTheDraggedItem()
		{
			TestGame.StartPlayed();
			// Room 4 is the wardrobe; a 650-point drag in Body previews Cosplay_Body and puts it
			// on the monster while it is still unowned.
			string log = TestGame.Run(TestGame.Lines("click UIUpgradeController.GoToRoom 4", "wait 2", Pick("Body", 650), "show"));
			Assert.Equal(4, GameManager.Instance.currentRoom);
			Assert.Contains("acc: Cosplay_Body", log);
			Assert.Equal("Cosplay_Body", GameManager.Instance.monsterManager.accessories["Body"].sprite_name);
			foreach (string text in new[] { "Wardrobe/txtName: Cosplay", "Wardrobe/txtPrice: 50", "Wardrobe/txtMultiplier: +220% Critical Hit Damage" })
				Assert.Contains(text, log);
			Assert.True(Wardrobe.GetComponent<UIWardrobeView>().lockedGo.activeSelf);
			Assert.True(Wardrobe.btnWardrobe[1].GetComponent<Animator>().GetBool("PressedHold"));

			// Hiding the wardrobe returns to room 8 and deactivates the controller's object.
			TestGame.Run("click UIWardrobeController.ShowWardrobe false", "wait 1.5");
			Assert.Equal(8, GameManager.Instance.currentRoom);
			Assert.False(Wardrobe.gameObject.activeInHierarchy);
		}

		[Fact]
		public void BoughtItemsAreWornTheirBonusesCountAndARareSetLightsTheRoom()
		{
			// 170 gems buy the three 50-gem Cosplay pieces, leaving 20; in each pass the first
			// BuyAccessory leaves the game in room 4 and the second returns to room 8.
			TestGame.StartPlayed(("CGems", 170));
			foreach (string target in new[] { "Top", "Body", "Feet" })
			{
				TestGame.Run(TestGame.Lines("click UIUpgradeController.GoToRoom 4", "wait 2", Pick(target, 650), "click WardrobeController.BuyAccessory"));
				Assert.Equal(4, GameManager.Instance.currentRoom);
				TestGame.Run("click WardrobeController.BuyAccessory", "wait 1.5");
				Assert.Equal(8, GameManager.Instance.currentRoom);
			}
			MainStageManager stage = MonoSingleton<MainStageManager>.Instance;
			Assert.Equal(20, GameManager.Instance.gems);
			// The full Cosplay set lights its effect, and its pieces give tap 1.06, critical
			// damage 2.2 and critical chance 0.08.
			Assert.Equal(3, Wardrobe.UnlockedItemCount(true));
			Assert.True(RareFX("Cosplay"));
			Assert.Equal(1.06f, stage.itemTapMultiplier, 4);
			Assert.Equal(2.2f, stage.criticalDamageMultiplier, 4);
			Assert.Equal(0.08f, stage.criticalChanceMultiplier, 4);

			// the King top (50 gems) with 20 gems: nothing changes; then the top off ("None")
			TestGame.Run(TestGame.Lines("click UIUpgradeController.GoToRoom 4", "wait 2", Pick("Top", 1250), "click WardrobeController.BuyAccessory"));
			Assert.Equal(20, GameManager.Instance.gems);
			// Top picks come from the Head list, where the King top is item 7.
			Assert.False(Wardrobe.accessoryMap[WardrobeController.ItemType.Head][7].unlocked);
			// Taking the top off breaks the set, so its effect goes out and tap falls back to 1,
			// while the Body piece keeps critical damage at 2.2.
			TestGame.Run(TestGame.Lines(Pick("Top", -2600), "click WardrobeController.BuyAccessory", "wait 1.5", "pause"));
			Assert.False(RareFX("Cosplay"));
			Assert.Equal(1f, stage.itemTapMultiplier, 4);
			Assert.Equal(2.2f, stage.criticalDamageMultiplier, 4);

			TestGame.Restart();
			TestGame.Run("wait 3");
			Assert.Equal(20, GameManager.Instance.gems);
			// After the restart the worn gear is read back: -1 for the empty top and 2 for Body
			// and Feet, while the bought Head item 2 stays owned.
			Assert.Equal(new[] { -1, 2, 2 }, new[] { "Top", "Body", "Feet" }.Select(t => GameManager.Instance.monsterGenerator.GetGearIndex(t)));
			Assert.True(Wardrobe.accessoryMap[WardrobeController.ItemType.Head][2].unlocked);
			Assert.Equal(3, Wardrobe.UnlockedItemCount(true));
			Assert.Equal(2.2f, MonoSingleton<MainStageManager>.Instance.criticalDamageMultiplier, 4);
		}

		[Fact]
		public void DailyRewardADayLaterIsClaimedPaidAndRevealedOnce()
		{
			// A claim 25 hours old with streak 4 lets this start claim day 5, the rare accessory
			// day.
			TestGame.StartPlayed(TestGame.ClaimedHoursAgo(25), ("DailyRewardStreak", 4));
			string log = TestGame.Run("show");
			Assert.Equal(5, GameManager.Instance.dailyRewardStreak);
			Assert.Contains("Days/txtPrize: You have received a rare accessory!", log);

			log = TestGame.Run("click UIDailyRewardController.OnClicBack true", "wait 2", "show");
			string name = log.Split("RareReward/txtItemName: ")[1].Split('\n')[0];
			// The reward must be the only unlocked accessory, and its name must match the one the
			// reward panel showed.
			GameDataEditor.GDES_AccessoryData item = Wardrobe.accessoryMap.Values.SelectMany(l => l).Single(a => a.unlocked);
			Assert.Equal(item.name, name);

			// Closing the reward opens the wardrobe on that item and puts its sprite on the
			// monster.
			log = TestGame.Run("click UIRewardView.CloseReward", "wait 3", "show", "pause");
			Assert.Contains("Wardrobe/txtName: " + name, log);
			Assert.Contains("acc: " + item.sprite_name, log);
			Assert.Equal(1, Wardrobe.UnlockedItemCount());

			// The restart offers no second claim and keeps the streak at 5.
			TestGame.Restart();
			log = TestGame.Run("wait 3", "show");
			Assert.DoesNotContain("CLAIM", log);
			Assert.DoesNotContain("txtPrize: You", log);
			Assert.Equal(5, GameManager.Instance.dailyRewardStreak);
		}

		[Fact]
		public void BetweenClaimsDayFoursBonusOutlastsARestartAndNoKeyOpensTheReward()
		{
			TestGame.StartPlayed(("DailyRewardStreak", 4));
			// Day 4's doubled capsule prize, claimed and carried through StartPlayed's restart,
			// leaves capsuleDropMultiplier at 2, and LeftShift opens no reward panel.
			Assert.Equal(2, GameManager.Instance.capsuleDropMultiplier);
			Assert.DoesNotContain("txtPrize:", TestGame.Run("key LeftShift", "wait 1.5", "show"));
		}

		[Fact]
		public void ARareDayWithEveryItemOwnedDoesNotBreak()
		{
			TestGame.StartPlayed();
			// Every accessory is unlocked before day 5 is shown, so the rare reward has nothing
			// left to give, and the claim must still log no exception.
			foreach (GameDataEditor.GDES_AccessoryData item in Wardrobe.accessoryMap.Values.SelectMany(l => l)) item.unlocked = true;
			GameManager.Instance.dailyRewardController.ShowDailyReward(5);
			Assert.DoesNotContain("Exception", TestGame.Run("click UIDailyRewardController.OnClicBack true", "wait 2"));
		}

		[Fact]
		public void StreakRunsOneToFiveAndStartsAgainAfterAMissedDay()
		{
			TestGame.StartPlayed();
			GameManager game = GameManager.Instance;
			UIDailyRewardView view = game.dailyRewardController.rewardView;
			string[] texts = { "You have received 25 gems.", "You have received 100 coins.", null, "You have double Capsule Prize rewards for 24H!", "You have received a rare accessory!" };
			for (int day = 1; day <= 6; day++)
			{
				// Each claim comes 25 hours after the last, so the streak climbs 1 to 5 and day 6
				// wraps: (6 - 1) % 5 + 1 = 1; right after each claim no further claim is allowed.
				game.dailyRewardTimestamp = DateTime.Now.AddHours(-25).ToString();
				game.OnClaimDailyReward();
				Assert.Equal((day - 1) % 5 + 1, game.dailyRewardStreak);
				if (texts[(day - 1) % 5] != null) Assert.Equal(texts[(day - 1) % 5], view.txtPrize.text);
				Assert.False(game.IsEligibleForDailyReward());
			}
			// A claim 49 hours after the last also gives streak 1.
			game.dailyRewardTimestamp = DateTime.Now.AddHours(-49).ToString();
			game.OnClaimDailyReward();
			Assert.Equal(1, game.dailyRewardStreak);
		}

		[Fact]
		public void CoinAndCoinOrGemDaysPayWhatThePanelShows()
		{
			TestGame.StartPlayed();
			GameManager game = GameManager.Instance;
			UIDailyRewardController daily = game.dailyRewardController;
			MonoSingleton<MainStageManager>.Instance.capsuleTimer = 1000; // no capsule prizes nor passive feeding meanwhile
			MonoSingleton<MainStageManager>.Instance.hpsInterval = 1000;
			daily.ShowDailyReward(2);
			TestGame.Run("click UIDailyRewardController.OnClicBack true", "wait 20");
			Assert.Equal(100, game.coins);

			// day 3 rolls coins or gems once: the kind and amount paid are the ones the panel shows
			daily.ShowDailyReward(3);
			DailyPrize shown = daily.rewardView.shownPrize;
			// shownPrize holds the roll the panel displays; the text is built from its amount and
			// kind, and the payout must add that amount to coins or gems.
			Assert.Equal("You have received " + shown.prize + (shown.iscoin ? " coins." : " gems."), daily.rewardView.txtPrize.text);
			TestGame.Run("click UIDailyRewardController.OnClicBack true", "wait 20");
			Assert.Equal(shown.iscoin ? 100 + shown.prize : 100, game.coins);
			Assert.Equal(shown.iscoin ? 0 : shown.prize, game.gems);
		}

		[Fact]
		public void AccessoryBonusesCountOneItemPerSlot()
		{
			ADMController adm = new ADMController();
			// Wear turns an item's bonus on and then resets the slot to that name, turning off the
			// slot's other items.
			void Wear(string slot, string name) { adm.GetADM(name).isMultiplierActive = true; adm.ResetItemPerType(slot, name); }
			Wear("Body", "Cosplay_Body");
			Wear("Feet", "Military_Feet");
			// Critical damage sums one item per slot: Cosplay_Body 2.2 plus Military_Feet 1.5 =
			// 3.7; Cowboy_Body, worth 0.8, in place of Cosplay_Body gives 2.3.
			Assert.Equal(3.7f, adm.GetMultiplier(ADMType.CRITICALDAMAGE), 4);
			Wear("Body", "Cowboy_Body");
			Assert.Equal(2.3f, adm.GetMultiplier(ADMType.CRITICALDAMAGE), 4);
			Wear("Head", "Cowboy_Head");
			Assert.Equal(0.15f, adm.GetMultiplier(ADMType.CRITICALCHANCE), 4);
			// Resetting Feet to Reset turns off Military_Feet, leaving Cowboy_Body's 0.8, which is
			// described as +80% followed by two newlines.
			adm.ResetItemPerType("Feet", "Reset");
			Assert.Equal(0.8f, adm.GetMultiplier(ADMType.CRITICALDAMAGE), 4);
			Assert.Equal("+80% Critical Hit Damage\n\n", adm.GetDescription(ADMType.CRITICALDAMAGE, 0.8f));
		}

		[Fact]
		public void ResetADMTurnsOffTheSlotsOtherItems()
		{
			TestGame.StartPlayed();
			ADMController adm = ADMController.instance;
			string[] names = { "Cowboy_Body", "Viking_Body", "Cosplay_Body", "Viking_Feet" };
			foreach (string name in names) adm.GetADM(name).isMultiplierActive = true;
			// Only Body items other than Cosplay_Body are turned off; Viking_Feet, in another
			// slot, stays on.
			Wardrobe.ResetADM("Body", "Cosplay_Body");
			Assert.Equal(new[] { false, false, true, true }, names.Select(n => adm.GetADM(n).isMultiplierActive));
		}

		[Fact]
		public void ARareSetLightsItsEffectOnlyWhenAllThreePiecesMatch()
		{
			TestGame.StartPlayed();
			TestGame.Run("click UIUpgradeController.GoToRoom 4", "wait 2");
			WardrobeController wardrobe = Wardrobe;
			// Previews an item without buying it; the item numbers used here are passed on plus
			// one.
			void Preview(string target, int item) { wardrobe.ChangeTarget(target); wardrobe.ShowAccessory(item + 1); }
			// Cosplay (2) in all three slots lights its effect; a King body (7) breaks it without
			// lighting King, and King in all three lights King alone.
			foreach (string t in new[] { "Top", "Body", "Feet" }) Preview(t, 2);
			Assert.True(RareFX("Cosplay"));
			Preview("Body", 7);
			Assert.False(RareFX("Cosplay"));
			Assert.False(RareFX("King"));
			foreach (string t in new[] { "Top", "Feet" }) Preview(t, 7);
			Assert.True(RareFX("King"));
			Assert.False(RareFX("Cosplay"));
			// With item 0 in every slot, no rare effect stays active.
			foreach (string t in new[] { "Top", "Body", "Feet" }) Preview(t, 0);
			Assert.False(RareFX("King"));
			Assert.DoesNotContain(RareEffectsManager.instance.rareFX, fx => fx.gameObject.activeSelf);
		}
	}
}
