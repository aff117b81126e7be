/*
 * Unlocks online achievements through GPGHelper by polling play goals. RepeatingAssert holds
 * AssertInfo entries, each a predicate with a one-shot callback. Initialize registers one entry
 * per goal through the helper methods and attaches an unlock callback to each. Every tenth frame,
 * Update tests all entries, runs the callbacks of those that now pass and sweeps them out, so each
 * entry fires at most once. Nothing is checked before Initialize runs, and polling stops once
 * isPendingQuit is set.
 */
using UnityEngine;

public class RepeatingAssert {
	/// <summary>
	/// A single goal. markDelete also means "already fired": once it is set, the predicate is no
	/// longer evaluated and the entry waits for removal.
	/// </summary>
	public class AssertInfo {

		public bool markDelete = false;
		public System.Func<bool> predicate;
		public System.Action onComplete;
		
		public AssertInfo () {
		}

		/// <summary>
		/// Replaces any earlier callback. It must be attached before the first poll that finds the
		/// predicate true; otherwise the entry is marked done without running anything.
		/// </summary>
		public void OnComplete (System.Action callback) {
			onComplete = callback;
		}

		/// <summary>
		/// Returns true both when the predicate passes now and when the entry was marked earlier.
		/// predicate must be non-null, and any exception it throws reaches the caller.
		/// </summary>
		public bool Assert () {
			if (!markDelete && predicate()) {
				if (onComplete != null) {
					onComplete();
				}
				markDelete = true;
			}
			return markDelete;
		}
	}

	public System.Collections.Generic.List<AssertInfo> assertInfoList;

	public RepeatingAssert () {
		assertInfoList = new System.Collections.Generic.List<AssertInfo>();
	}

	public RepeatingAssert (int capacity) {
		assertInfoList = new System.Collections.Generic.List<AssertInfo>(capacity);
	}
	
	bool isDirty = false;

	public AssertInfo AssertUntil (System.Func<bool> predicate) {
		AssertInfo ai = new AssertInfo();
		ai.markDelete = false;
		ai.predicate = predicate;
		assertInfoList.Add(ai);
		return ai;
	}

	/// <summary>
	/// Removal is left to Sweep so that indices stay stable while callbacks run inside this loop.
	/// </summary>
	public void Update () {
		for (int i = 0; i < assertInfoList.Count; i++) {
			// Keep the check for marked deleted outside as well since Assert checks it anyways but we also want to keep track whether any was complete
			if (assertInfoList[i].Assert()) {
				isDirty = true;
			}
		}

		if (isDirty) {
			Sweep();
		}
	}

	private void Sweep () {
		// Remove all the marked on complete assert checks
		// Use a while loop because there may be multiple complete at the same time
		int i = 0;
		// RemoveAt shifts the next entry into slot i, so i only advances when nothing was removed.
		while (i < assertInfoList.Count) {
			if (assertInfoList[i].markDelete) {
				assertInfoList.RemoveAt(i);
			} else {
				i++;
			}
		}
		isDirty = false;
	}
}

public class AchievementManager : MonoSingleton<AchievementManager> {
	public WardrobeController wardrobeController;
	public string achievementListPath;
	public bool isPendingQuit = false;	// Use in case the OnApplicationQuit was called.

	/// <summary>
	/// A capacity of 30 covers the 23 goals that Initialize registers.
	/// </summary>
	RepeatingAssert repeatingAssert = new RepeatingAssert(30);

	/// <summary>
	/// Each helper adds its entry at once and OnComplete attaches the callback within the same
	/// call, so no entry is polled without its callback. Calling this again would register every
	/// goal twice.
	/// </summary>
	public void Initialize () {
		var goal = WaitForFoodCount(0);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_FEED"); });
		// Unlock Minions 1
		goal = GetNumberOfOwnedMinions(1);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_1"); });
		goal = GetNumberOfOwnedMinions(2);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_2"); });
		goal = GetNumberOfOwnedMinions(3);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_3"); });
		goal = GetNumberOfOwnedMinions(4);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_4"); });
		goal = GetNumberOfOwnedMinions(5);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_5"); });
		goal = GetNumberOfOwnedMinions(6);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_6"); });
		goal = GetNumberOfOwnedMinions(7);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_7"); });
		goal = GetNumberOfOwnedMinions(8);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_8"); });
		goal = GetNumberOfOwnedMinions(9);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MINION_9"); });
		// Unlock All Minions
		goal = GetTotalMinionCount(30);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_ALL_MINIONS"); });
		// Complete 1 Stage
		goal = CompleteNumberOfStages(1);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGES_1"); });
		// Complete 10 Stages
		goal = CompleteNumberOfStages(10);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGES_10"); });
		// Complete 15 Stages
		goal = CompleteNumberOfStages(15);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGES_15"); });
		// Complete All Stages
		goal = CompleteNumberOfStages(23);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGES_23"); });
		// Complete Premium Stage
		goal = CompleteNumberOfStages(30);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGES_30"); });
		// Daily Reward Streak
		goal = GetDailyRewardStreak();
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_DAILY_STREAK"); });
		// Multiplayer Match Won
		goal = GetMultiplayerWinCount(1);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_MULTIPLAYER_WIN"); });
		// Reset
		goal = GetResetCount(1);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_RESET"); });
		// Get 1000000 Coins
		goal = GetCoinCount(1000000);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_COINS"); });
		// Unlock 10 Rare Wardrobe Items
		goal = GetItemCount(true, 10);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_RARE_ITEMS_10"); });
		// Unlock 10 Wardrobe Items
		goal = GetItemCount(false, 10);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_ITEMS_10"); });
		// Unlock 1 Wardrobe Items
		goal = GetItemCount(false, 1);
		goal.OnComplete(() => { UnlockAchievement("YOUR_ACHIEVEMENT_ID_ITEMS_1"); });
	}

	void Update () {
		// At 60 fps this polls six times a second, so an unlock can trail its goal by up to nine
		// frames.
		if(!isPendingQuit && Time.frameCount % 10 == 0) {
			repeatingAssert.Update();
		}
	}

	void UnlockAchievement (string name) {
		Debug.Log("Achievement Unlocked: " + name);
		GPGHelper.Instance.UnlockAchievement(name);		
	}

	void IncrementAchievement (string id, int steps) {
		GPGHelper.Instance.IncrementAchievement(id, steps);
	}

	RepeatingAssert.AssertInfo GetTotalMinionCount (int count) {
		// The closure captures the threshold and reads the live singleton value on every poll, not
		// a snapshot.
		return repeatingAssert.AssertUntil(() => {
			return MonoSingleton<DataManager>.Instance.TotalMinionCount >= count;
		});
	}

	/// <summary>
	/// The comparison is strict, so a count of 0 fires after the first food is eaten.
	/// </summary>
	RepeatingAssert.AssertInfo WaitForFoodCount (int count) {
		return repeatingAssert.AssertUntil(() => {
			return MonoSingleton<GameManager>.Instance.foodEaten > count;
		});
	}

	RepeatingAssert.AssertInfo CompleteNumberOfStages (int count) {
		return repeatingAssert.AssertUntil(() => {
			return MonoSingleton<GameManager>.Instance.stage >= count;
		});
	}

	RepeatingAssert.AssertInfo GetNumberOfOwnedMinions (int index, int owned = 0) {
		return repeatingAssert.AssertUntil(() => {
			// With the default owned of 0, this passes once at least one of minion index is owned.
			return MonoSingleton<DataManager>.Instance.GetDataMinion(index).Owned > owned;
		});
	}

	RepeatingAssert.AssertInfo GetCoinCount (int count) {
		return repeatingAssert.AssertUntil(() => {
			return MonoSingleton<StatsManager>.Instance.totalCoinsCollected >= count;
		});
	}

	RepeatingAssert.AssertInfo GetDailyRewardStreak () {
		return repeatingAssert.AssertUntil(() => {
			return MonoSingleton<GameManager>.Instance.dailyRewardStreak >= 5;
		});
	}

	/// <summary>
	/// The comparison is inclusive, so a count of 1 passes at the first win.
	/// </summary>
	RepeatingAssert.AssertInfo GetMultiplayerWinCount (int count) {
		return repeatingAssert.AssertUntil(() => {
			return MonoSingleton<StatsManager>.Instance.totalMultiplayerWins >= count;
		});
	}

	RepeatingAssert.AssertInfo GetResetCount (int count) {
		return repeatingAssert.AssertUntil(() => {
			return MonoSingleton<GameManager>.Instance.resetCount >= count;
		});
	}

	RepeatingAssert.AssertInfo GetItemCount (bool onlyRare, int count) {
		return repeatingAssert.AssertUntil(() => {
			// wardrobeController is read on every poll and must be assigned before the first poll
			// after Initialize.
			int ownedCount = wardrobeController.UnlockedItemCount(onlyRare);
			return ownedCount >= count;
		});
	}

}
