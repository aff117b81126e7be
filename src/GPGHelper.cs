using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System;

/// <summary>
/// GPGHelper is the main class for setting up Google Play Services and Google Play Multiplayer RTM 
/// </summary>
public class GPGHelper : Singleton<GPGHelper>
{
	// ============
	// USAGE NOTES
	// ============
	// - For multiplayer games, call TrySilentSignIn as soon as the game loads to load the local user account
	// - Use BuildMultiplayerConfig and InitializeMultiplayer methods to set up multiplayer (details in methods)
	// - See the MultiplayerHandler class for details on how to interact with Multiplayer RTM

	#region Public Members
	/// <summary>
	/// GPGH protocol version; denotes the current version of the Multiplayer RTM protocol 
	/// </summary>
	public const byte PROTOCOL_VERSION = 1;
	#endregion

	/// <summary>
	/// GPGHelper's constructor enables debug logging
	/// </summary>
	public GPGHelper()
	{
		PlayGamesPlatform.DebugLogEnabled = true;
	}

	#region User Login
	/// <summary>
	/// Signs the user in Google Play
	/// </summary>
	/// <returns>GPGRequestObject containing onSuccess and onFail callbacks</returns>
	public GPGRequestObject SignIn()
	{
		// Create the request object
		GPGRequestObject requestObj = new GPGRequestObject();

		// Check for internet
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// If the user is not logged in yet
			if (!PlayGamesPlatform.Instance.localUser.authenticated)
			{
				// Attempt to authenticate the user
				PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						// Invoke success callback if available
						if (requestObj.onSuccess != null)
							requestObj.onSuccess();
					}
					else
					{
						// Invoke fail callback if available
						if (requestObj.onFail != null)
							requestObj.onFail();
					}	
				});
			}
			else
			{
				// Invoke success callback if available, else once it is set
				requestObj.result = true;
				if (requestObj.onSuccess != null)
					requestObj.onSuccess();
			}
		}
		else
		{
			// Invoke fail callback if available, else once it is set
			requestObj.result = false;
			if (requestObj.onFail != null)
				requestObj.onFail();
		}

		return requestObj;
	}

	/// <summary>
	/// Signs the user in Google Play
	/// </summary>
	/// <returns>GPGRequestObject containing onSuccess and onFail callbacks</returns>
	public GPGRequestObject TrySilentSignIn()
	{
		// Create the request object
		GPGRequestObject requestObj = new GPGRequestObject();

		// Check for internet
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// If the user is not logged in
			if (!PlayGamesPlatform.Instance.localUser.authenticated)
			{
				// Attempt to authenticate the user
				PlayGamesPlatform.Instance.Authenticate((bool success) =>
				{
					if (success)
					{
						// Invoke success callback if available
						if (requestObj.onSuccess != null)
							requestObj.onSuccess();
					}
					else
					{
						// Invoke fail callback if available
						if (requestObj.onFail != null)
							requestObj.onFail();
					}	
				});
			}
			else
			{
				// Invoke success callback if available, else once it is set
				requestObj.result = true;
				if (requestObj.onSuccess != null)
					requestObj.onSuccess();
			}
		}
		else
		{
			// Invoke fail callback if available, else once it is set
			requestObj.result = false;
			if (requestObj.onFail != null)
				requestObj.onFail();
		}

		return requestObj;
	}

	/// <summary>
	/// Signs the user out from Google Play
	/// </summary>
	public void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	/// <summary>
	/// Whether the user is logged in
	/// </summary>
	public bool IsAuthenticated()
	{
		return PlayGamesPlatform.Instance.localUser.authenticated;
	}

	/// <summary>
	/// Gets the logged in Google user's username
	/// </summary>
	public string GetLocalUsername()
	{
		return PlayGamesPlatform.Instance.localUser.userName;
	}

	/// <summary>
	/// Gets the logged in Google user's avatar
	/// </summary>
	public Texture2D GetAvatar()
	{
		return PlayGamesPlatform.Instance.localUser.image;
	}
	#endregion

	#region Multiplayer
	/// <summary>
	/// Builds a GPGMultiplayerConfig to be used when calling InitializeMultiplayer 
	/// </summary>
	/// <returns>GPGMultiplayerConfig callback methods object</returns>
	public GPGMultiplayerConfig BuildMultiplayerConfig()
	{
		return new GPGMultiplayerConfig();
	}

	/// <summary>
	/// Initializes the multiplayer system 
	/// </summary>
	/// <param name="config">GPGMultiplayerConfig callback methods object</param>
	public MultiplayerHandler InitializeMultiplayer(GPGMultiplayerConfig config)
	{
		return new MultiplayerHandler(config);
	}

	
	#endregion

	#region Achievements
	/// <summary>
	/// Opens Google's Achievements UI
	/// </summary>
	public void ShowAchievementsUI()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	/// <summary>
	/// Reveals a secret achievement
	/// </summary>
	/// <param name="id">Id of the secret achievement</param>
	/// <param name="callback">Callback to run after request is complete</param>
	public void RevealAchievement(string id, Action<bool> callback = null)
	{
		PlayGamesPlatform.Instance.ReportProgress(id, 0, success => {
			if (callback != null)
				callback(success);
		});
	}

	/// <summary>
	/// Unlocks an achievement
	/// </summary>
	/// <param name="id">Id of the achievement</param>
	/// <param name="callback">Callback to run after request is complete</param>
	public void UnlockAchievement(string id, Action<bool> callback = null)
	{
		PlayGamesPlatform.Instance.ReportProgress(id, 100f, success => {
			if (callback != null)
				callback(success);
		});
	}

	/// <summary>
	/// Increments an incremental achievement
	/// </summary>
	/// <param name="id">Id of the incremental achievement</param>
	/// <param name="steps">The number by which this achievement should be incremented</param>
	/// <param name="callback">Callback to run after request is complete</param>
	public void IncrementAchievement(string id, int steps, Action<bool> callback = null)
	{
		// Increment the achievement's progress
		PlayGamesPlatform.Instance.IncrementAchievement(id, steps, success => {
			if (callback != null)
				callback(success);
		});
	}
	#endregion

	#region Leaderboards
	/// <summary>
	/// Opens Google's leaderboard UI
	/// </summary>
	public void ShowLeaderboardUI()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}

	/// <summary>
	/// Reports a score to a specific leaderboard
	/// </summary>
	/// <param name="id">Leaderboard ID</param>
	/// <param name="score">Score</param>
	/// <param name="callback">Callback method to be run after score is reported</param>
	public void ReportScore(string id, int score, Action<bool> callback)
	{
		PlayGamesPlatform.Instance.ReportScore(score, id, success => {
			if (callback != null)
				callback(success);
		});
	}
	#endregion
}
