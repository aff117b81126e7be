// Stands in for the Google Play Games plug-in's platform: PlayGamesPlatform, its local user and
// PlayGamesClientConfiguration. Plain stand-in, no service behind it: sign-in always succeeds as one
// local player ("Player", participant id "local"); achievements and leaderboard scores are kept in
// memory and logged with Debug.Log, and the "UIs" only log what was recorded. Reports before sign-in
// fail. Sign-in and room results arrive on the next Engine.Updated, as from a service, so callers may
// attach their handlers after the call returns (GPGHelper.SignIn does).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		static List<Action> pending = new List<Action>();
		// Percent for ReportProgress, summed steps for IncrementAchievement; best score per leaderboard.
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		PlayGamesClientConfiguration configuration;

		static PlayGamesPlatform()
		{
			Engine.Updated += Flush;
			Engine.Cleared += () => { instance = null; pending.Clear(); };
		}

		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public PlayGamesLocalUser localUser { get; } = new PlayGamesLocalUser();
		public RealTimeMultiplayerClient RealTime { get; } = new RealTimeMultiplayerClient();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance.configuration = configuration;
		}

		/// <summary>Runs the action on the next Engine.Updated; what it posts in turn waits a frame more.</summary>
		internal static void Post(Action action) { pending.Add(action); }

		static void Flush()
		{
			List<Action> now = pending;
			pending = new List<Action>();
			foreach (Action action in now) action();
			if (instance != null) instance.RealTime.Tick();
		}

		internal static void Log(string text) { Debug.Log("PlayGames: " + text); }

		public void Authenticate(Action<bool> callback) { localUser.Authenticate(callback); }

		public void SignOut()
		{
			localUser.authenticated = false;
			Log("signed out");
		}

		bool SignedIn(Action<bool> callback)
		{
			if (localUser.authenticated) return true;
			Log("not signed in");
			if (callback != null) callback(false);
			return false;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!SignedIn(callback)) return;
			double old;
			achievements.TryGetValue(achievementID, out old);
			achievements[achievementID] = Math.Max(old, progress);
			Log("achievement " + achievementID + " progress " + progress);
			if (callback != null) callback(true);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (!SignedIn(callback)) return;
			double old;
			achievements.TryGetValue(achievementID, out old);
			achievements[achievementID] = old + steps;
			Log("achievement " + achievementID + " +" + steps + " steps");
			if (callback != null) callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!SignedIn(callback)) return;
			long best;
			if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
			Log("leaderboard " + board + " score " + score);
			if (callback != null) callback(true);
		}

		public void ShowAchievementsUI()
		{
			Log("achievements UI: " + string.Join(", ", achievements.Select(a => a.Key + "=" + a.Value)));
		}

		public void ShowLeaderboardUI()
		{
			Log("leaderboard UI: " + string.Join(", ", scores.Select(s => s.Key + "=" + s.Value)));
		}
	}

	public class PlayGamesLocalUser
	{
		public bool authenticated { get; internal set; }
		public string userName { get { return authenticated ? "Player" : string.Empty; } }
		// No avatar art in the stand-in.
		public Texture2D image { get { return null; } }

		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Post(() =>
			{
				authenticated = true;
				PlayGamesPlatform.Log("signed in as " + userName);
				if (callback != null) callback(true);
			});
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		// Stored only: the stand-in's opponent never sends invitations.
		public Action<Invitation, bool> InvitationDelegate { get; private set; }

		public class Builder
		{
			Action<Invitation, bool> invitationDelegate;

			public Builder WithInvitationDelegate(Action<Invitation, bool> invitationDelegate)
			{
				this.invitationDelegate = invitationDelegate;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration { InvitationDelegate = invitationDelegate };
			}
		}
	}

	// Named by src/GooglePlayGames/GooglePlayManager.cs only.
	public enum ResponseStatus { }
}

// Types named only in the signatures of src/GooglePlayGames/GooglePlayManager.cs.
namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace GooglePlayGames.BasicApi.SavedGame { public class SavedGameMetadataUpdate { } }
namespace GooglePlayGames.BasicApi.Nearby { public class EndpointDetails { } }
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
