// The Google Play jobs run as the host runs them, on the Play Games stand-in and its one
// opponent (2 taps a second through the round); then the rules beneath: GPGHandler's packet codes
// turned into messages, MultiplayerHandler's packets, RepeatingAssert firing each goal once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using GalvoLor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GooglePlayTests
	{
		/// <summary>
		/// Lines are trimmed at the end and must match exactly, so a test can demand that a line
		/// appears exactly once.
		/// </summary>
		static int Count(string log, string line) { return log.Split('\n').Count(l => l.TrimEnd() == line); }

		/// <summary>Into the battle room, online, and a match asked for in that way (QuickMatch, Invite or Inbox).</summary>
		static string Match(string how, float wait)
		{
			// The waits let each scene load before its buttons are clicked; the caller's wait
			// decides how far into the match the closing "show" looks.
			return TestGame.Run("wait 2", "click UIUpgradeController.GoToRoom 16", "wait 1", "click BattleController.OnlineMultiplayer", "click BattleController." + how, "wait " + wait, "show");
		}

		[Fact]
		public void SignInAndOutMoveTheMenuButtonAndGameManager()
		{
			TestGame.Start();
			// Three seconds give the automatic sign-in time to finish before the menu is read.
			string log = TestGame.Run("wait 3", "show");
			Assert.Contains("PlayGames: signed in as Player", log);
			Assert.Contains("Canvas/Menu/GPGSignOut/Label: SIGN OUT", log);

			// Signing out and back in within one step should leave the menu, the signed-in flag
			// and the username just as they were.
			log = TestGame.Run("click BattleController.SignOut", "click BattleController.SignIn", "wait 0.5", "show");
			Assert.Contains("PlayGames: signed out", log);
			Assert.Contains("Canvas/Menu/GPGSignOut/Label: SIGN OUT", log);
			Assert.True(GameManager.Instance.signedIn);
			Assert.Equal("Player", GameManager.Instance.username);

			log = TestGame.Run("click BattleController.SignOut", "show");
			Assert.Contains("Canvas/Menu/GPGSignIn/Label: SIGN IN", log);
			// After a sign-out, no "SIGN OUT" text may remain anywhere in the dump.
			Assert.DoesNotContain("SIGN OUT", log);
			Assert.False(GameManager.Instance.signedIn);
			Assert.Equal("", GameManager.Instance.username);
		}

		[Fact]
		public void SignInWhileSignedInStillAnswersItsCaller()
		{
			TestGame.Start();
			TestGame.Run("wait 3", "add GPGTest");
			// the debug GPGTest's silent sign-in at its start, and a sign-in asked for now
			object status = typeof(GPGTest).GetField("status", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectOfType<GPGTest>());
			Assert.Equal("Connected", status.ToString());
			bool answered = false;
			GPGHelper.Instance.SignIn().OnSuccess(() => answered = true);
			// answered is checked straight after the call with no waiting, so a sign-in made while
			// already connected has to call back synchronously.
			Assert.True(answered);
		}

		[Fact]
		public void AchievementsUnlockOnceWhenTheirGoalsHold()
		{
			// the fifth day of the streak is due; gems for a wardrobe item
			string log = TestGame.StartPlayed(("CGems", 100), ("DailyRewardStreak", 4), TestGame.ClaimedHoursAgo(36));
			// The start log is kept and each later run is appended, so Count covers unlocks that
			// happen at start as well as those caused by the taps, the purchase and the opened
			// screen.
			log += TestGame.Run(TestGame.Lines(TestGame.Taps(80), "wait 3", "click UIUpgradeController.GoToRoom 4", "wait 1"));
			// the last item of the Top slot
			int last = UnityEngine.Object.FindObjectOfType<UIWardrobeView>().contentCount;
			// Buying the last item of the slot is expected to unlock ITEMS_1.
			log += TestGame.Run("click WardrobeController.ShowAccessory " + last, "click WardrobeController.BuyAccessory", "wait 1", "click BattleController.Achievements");
			Assert.Equal(5, GameManager.Instance.dailyRewardStreak);
			// the taps brought in minions, some of the second kind and none of the third
			Assert.True(MonoSingleton<DataManager>.Instance.GetDataMinion(1).Owned > 0);
			Assert.Equal(0, MonoSingleton<DataManager>.Instance.GetDataMinion(2).Owned);
			foreach (string id in new[] { "STAGES_1", "DAILY_STREAK", "MINION_1", "FEED", "ITEMS_1" })
			{
				// Each goal must unlock once, report progress 100 once, and appear at 100 in the
				// achievements UI.
				Assert.Equal(1, Count(log, "Achievement Unlocked: YOUR_ACHIEVEMENT_ID_" + id));
				Assert.Equal(1, Count(log, "PlayGames: achievement YOUR_ACHIEVEMENT_ID_" + id + " progress 100"));
				Assert.Matches("PlayGames: achievements UI: .*YOUR_ACHIEVEMENT_ID_" + id + "=100", log);
			}
			Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_MINION_2", log);
		}

		[Fact]
		public void LeaderboardReportsStagePlayTimeCoinsAndWins()
		{
			TestGame.Start();
			string log = TestGame.Run("wait 3", "click BattleController.Leaderboard");
			int playTime = MonoSingleton<StatsManager>.Instance.totalPlayTime;
			// Three seconds of waiting are expected to record between 3000 and 3200.
			Assert.InRange(playTime, 3000, 3200);
			foreach (string score in new[] { "STAGE score 1", "PLAY_TIME score " + playTime, "COINS score 0", "MULTIPLAYER_WINS score 0" })
				Assert.Contains("PlayGames: leaderboard LEADERBOARD_ID_" + score, log);
			Assert.Contains("PlayGames: leaderboard UI: LEADERBOARD_ID_STAGE=1, LEADERBOARD_ID_PLAY_TIME=" + playTime + ", LEADERBOARD_ID_COINS=0, LEADERBOARD_ID_MULTIPLAYER_WINS=0", log);

			// a new session adds its time to the saved total
			TestGame.Run("pause");
			TestGame.Restart();
			TestGame.Run("wait 3", "click BattleController.Leaderboard");
			Assert.InRange(MonoSingleton<StatsManager>.Instance.totalPlayTime, playTime + 3000, playTime + 3200);
		}

		[Fact]
		public void QuickMatchIsWonByTappingFaster()
		{
			TestGame.StartPlayed(("CCoins", 1234));
			// coins earned since the last save
			GameManager.Instance.coins = 2000;
			// Waiting 18.5 s after the match request brings the round to a point where its timer
			// is still showing.
			string log = Match("QuickMatch", 18.5f);
			Assert.Contains("PlayGames: room connected with Opponent (opponent)", log);
			Assert.Contains("Spawning monster...", log);
			Assert.Contains("RealTime: (v.1) code: BGN", log);
			Assert.Contains("Battle/Matchup/leftName: Opponent", log);
			Assert.Contains("Battle/Matchup/rightName: Player", log);
			// The timer shows a single digit, a point and one decimal.
			Assert.Matches("Battle/timerText: [0-9]\\.[0-9]", log);
			Assert.Equal(BattleState.InGame, GameManager.Instance.battleState);

			// Forty quick taps are meant to outpace the opponent's two taps a second.
			log = TestGame.Run(TestGame.Lines(TestGame.Taps(40), "wait 1", "show"));
			Assert.Contains("win!", log);
			Assert.Contains("RealTime: (v.1) code: MPW", log);
			Assert.Contains("MPResult/Result/txtResult: YOU WIN!", log);
			// the player is on the right: the bar leans that way
			Assert.True(UnityEngine.Object.FindObjectOfType<BattlePanelController>().slider.value <= -30);
			// A win pays 10 gems and counts one multiplayer win.
			Assert.Equal(10, GameManager.Instance.gems);
			Assert.Equal(1, MonoSingleton<StatsManager>.Instance.totalMultiplayerWins);
			// neither the opponent's 500 points nor the saved 1234 became the player's coins
			Assert.True(GameManager.Instance.coins >= 2000);

			// Ok, leave the room and go back: the flow must log no errors, return the handler to
			// Connected and land in the main room.
			log = TestGame.Run("click BattleController.OnClickOk", "click BattleController.LeaveRoom", "wait 1", "click BattleController.Back", "wait 2");
			Assert.Contains("PlayGames: left room", log);
			Assert.DoesNotContain("error:", log);
			Assert.Equal(MultiplayerStatus.Connected, GPGHandler.Instance.status);
			Assert.Equal((int)Room.Main, GameManager.Instance.currentRoom);
		}

		[Fact]
		public void AWinAtTheEndOfTimeIsCountedOnce()
		{
			TestGame.StartPlayed();
			Match("QuickMatch", 18);
			// 25 taps spread over the round against the opponent's 20; then past the 10 s wait for the end of time
			string log = TestGame.Run(TestGame.Lines(TestGame.Taps(25, "wait 0.38"), "wait 12", "show"));
			Assert.Contains("MPResult/Result/txtResult: YOU WIN!", log);
			Assert.Equal(1, Count(log, "RealTime: (v.1) code: MPW"));
			Assert.Equal(1, Count(log, "RealTime: (v.1) code: MPK"));
			Assert.Equal(1, MonoSingleton<StatsManager>.Instance.totalMultiplayerWins);
		}

		[Fact]
		public void InvitedMatchIsLostWithoutTapping()
		{
			TestGame.StartPlayed();
			// Waiting 30 s without tapping lets the opponent's taps win, so the MPE and MPL
			// packets are sent and no gems are paid.
			string log = Match("Invite", 30);
			Assert.Contains("RealTime: (v.1) code: MPE", log);
			Assert.Contains("RealTime: (v.1) code: MPL", log);
			Assert.Contains("MPResult/Result/txtResult: YOU LOSE!", log);
			Assert.Equal(0, GameManager.Instance.gems);
			Assert.Equal(0, MonoSingleton<StatsManager>.Instance.totalMultiplayerWins);
		}

		/// <summary>
		/// A packet is the protocol version byte, then the ASCII code, then the data; Packet("MPU",
		/// 7, 0, 0, 0) has eight bytes.
		/// </summary>
		static byte[] Packet(string code, params byte[] data) { return new byte[] { GPGHelper.PROTOCOL_VERSION }.Concat(Encoding.ASCII.GetBytes(code)).Concat(data).ToArray(); }

		[Fact]
		public void GPGHandlerTurnsPacketCodesIntoMessages()
		{
			Engine.Reset();
			GPGHandler handler = new GameObject("GPG").AddComponent<GPGHandler>();
			// SetupMultiplayer has to run before multiplayerHandler is used below.
			handler.SetupMultiplayer();
			List<Message> got = new List<Message>();
			foreach (string name in new[] { "MPU", "MPS", "OnClientSetReady", "CRF" })
				MonoSingleton<Messenger>.Instance.RegisterListener(new Listener(null, name, got.Add));
			// BGN is expected to become MPS and CRT to become OnClientSetReady with isReady true;
			// CRF is listened for but must produce no message.
			foreach (byte[] packet in new[] { Packet("MPU", 7, 0, 0, 0), Packet("BGN"), Packet("CRT"), Packet("CRF") })
				handler.multiplayerHandler.OnRealTimeMessageReceived(true, "opponent", packet);

			Assert.Equal(new[] { "MPU", "MPS", "OnClientSetReady" }, got.Select(m => m.name));
			// The message data holds only the bytes after the code.
			Assert.Equal(new byte[] { 7, 0, 0, 0 }, got[0].Get<byte[]>("data"));
			Assert.Equal(true, got[2].Get("isReady"));
		}

		[Fact]
		public void MultiplayerHandlerPacksVersionCodeAndDataAndUnpacksThem()
		{
			MultiplayerHandler handler = new MultiplayerHandler(new GPGMultiplayerConfig());
			MethodInfo package = typeof(MultiplayerHandler).GetMethod("PackageData", BindingFlags.NonPublic | BindingFlags.Instance);
			// PackageData and messageToSend are private, so they are reached by reflection; the
			// packed bytes are read from the field after each call.
			FieldInfo message = typeof(MultiplayerHandler).GetField("messageToSend", BindingFlags.NonPublic | BindingFlags.Instance);

			package.Invoke(handler, new object[] { "MPEX", new byte[] { 5, 6 } });
			byte[] raw = ((List<byte>)message.GetValue(handler)).ToArray();
			Assert.Equal(Packet("MPE", 5, 6), raw);
			handler.UnpackageData(raw, out byte version, out string code, out byte[] data);
			Assert.Equal((GPGHelper.PROTOCOL_VERSION, "MPE"), (version, code));
			Assert.Equal(new byte[] { 5, 6 }, data);

			package.Invoke(handler, new object[] { "BGN", null });
			handler.UnpackageData(((List<byte>)message.GetValue(handler)).ToArray(), out version, out code, out data);
			Assert.Equal((GPGHelper.PROTOCOL_VERSION, "BGN"), (version, code));
			Assert.Null(data);
		}

		[Fact]
		public void RepeatingAssertFiresEachGoalOnce()
		{
			// Each Update polls the pending goals; a goal whose condition holds runs its callback
			// and leaves assertInfoList.
			RepeatingAssert goals = new RepeatingAssert();
			int value = 0, first = 0, second = 0;
			goals.AssertUntil(() => value >= 1).OnComplete(() => first++);
			goals.AssertUntil(() => value >= 2).OnComplete(() => second++);

			goals.Update();
			Assert.Equal((0, 0, 2), (first, second, goals.assertInfoList.Count));
			value = 1;
			// Two Updates after the first goal is met prove its callback runs only once and the
			// second goal stays pending.
			goals.Update(); goals.Update();
			Assert.Equal((1, 0, 1), (first, second, goals.assertInfoList.Count));
			value = 2;
			goals.Update(); goals.Update();
			Assert.Equal((1, 1, 0), (first, second, goals.assertInfoList.Count));
		}
	}
}
