// The debug console and a debug component dropped into the scene, run as the host runs them,
// then DebugEx.ParseCommand's argument parsing.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
	/// <summary>
	/// Every test starts the game through TestGame first, so DebugEx, the console panel and the
	/// prefs exist before any command runs.
	/// </summary>
	public class DebugTests
	{
		/// <summary>Runs console lines through ParseCommand in a started game; returns the console panel's text.</summary>
		static string Console(params string[] commands)
		{
			// ParseCommand is called directly rather than typed, and the short wait afterwards
			// gives the panel a frame to show the replies before its text is read.
			foreach (string command in commands) MonoSingleton<DebugEx>.Instance.ParseCommand(command);
			TestGame.Run("wait 0.05");
			return UnityEngine.Object.FindObjectOfType<DebugUIController>().panelText.text;
		}

		[Fact]
		public void ATypedCommandChangesAPrefTheGameReads()
		{
			TestGame.Start();
			// The back-quote key opens the console, each typed line is submitted with Return, and
			// the closing "show" dumps the scene text that the asserts search.
			string log = TestGame.Run("wait 3", "key BackQuote", "key Return", "type setint CGems 500", "key Return", "type send SetGemCount", "key Return", "show");
			Assert.Contains("txtGemCount: 500", log);
			Assert.Contains("<color=\"white\">Audio: BGM loops</color>", log);
			Assert.Contains("<color=\"#aaaaaa\">> setint CGems 500</color>", log);
			// A second back-quote should close the console, so no DebugUI object may remain in the
			// dump.
			Assert.DoesNotContain("DebugUI/", TestGame.Run("key BackQuote", "show"));
		}

		[Fact]
		public void AnAutoClickerDroppedIntoTheSceneFeedsTheKingUntilSpaceTurnsItOff()
		{
			TestGame.StartPlayed();
			// Fall returns how much food HP the king lost while the given commands ran.
			int Fall(params string[] commands) { int hp = GameManager.Instance.foodHP; TestGame.Run(commands); return hp - GameManager.Instance.foodHP; }
			int byHPS = Fall("wait 2");
			// With the AutoClicker on, two seconds must take more than five HP beyond what the HPS
			// alone took.
			Assert.True(Fall("add AutoClicker", "key Space", "wait 2") > byHPS + 5);
			Fall("key Space", "wait 0.5");
			// Once Space has turned it off and half a second has settled, two seconds must again
			// lose exactly the HPS-only amount.
			Assert.Equal(byHPS, Fall("wait 2"));
		}

		[Fact]
		public void SetTakesExactlyAKeyAndAValueSplitAtEachSpace()
		{
			TestGame.StartPlayed();
			// "setint D" lacks a value; "setstring E John Smith" and "setint  F 1" (the double
			// space yields an empty word) have too many words; "setint G x" fails to parse. That
			// gives two "Too many" lines and one "Invalid value" line, and no key is stored for
			// any of them, the empty word included.
			string panel = Console("setint A 5", "setfloat B 0.5", "setstring C Bob", "setint D", "setstring E John Smith", "setint  F 1", "setint G x");
			Assert.Equal(5, PlayerPrefs.GetInt("A"));
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("B"));
			Assert.Equal("Bob", PlayerPrefs.GetString("C"));
			foreach (string key in new[] { "D", "E", "F", "G", "" }) Assert.False(PlayerPrefs.HasKey(key));
			Assert.Contains("Missing parameters!", panel);
			Assert.Equal(2, Regex.Matches(panel, "Too many parameters!").Count);
			Assert.Single(Regex.Matches(panel, "Invalid value!"));
		}

		[Fact]
		public void GetShowsTheValueOrAMissingKeyOrMissingParameters()
		{
			TestGame.StartPlayed();
			PlayerPrefs.SetInt("A", 5);
			PlayerPrefs.SetFloat("B", 0.5f);
			PlayerPrefs.SetString("C", "Bob");
			string panel = Console("getint A", "getfloat B", "getstring C", "getint Z", "getint");
			foreach (string line in new[] { "A = 5", "B = 0.5", "C = Bob", "Preference key \"Z\" not found!", "Missing parameters!" }) Assert.Contains(line, panel);
		}

		[Fact]
		public void SendPairsTheThirdWordsCommaListIntoKeysAndValues()
		{
			TestGame.StartPlayed();
			// The third word "username,Tester" is split at the comma into the key and value, and
			// the fourth word is dropped.
			Console("send OnSignInSuccess username,Tester ignored");
			Assert.Equal("Tester", GameManager.Instance.username);
			Console("send OnSignOut");
			Assert.Equal("", GameManager.Instance.username);
			// A key without a value still signs in but leaves the username null.
			Console("send OnSignInSuccess username");
			Assert.True(GameManager.Instance.signedIn);
			Assert.Null(GameManager.Instance.username);
		}
	}
}
