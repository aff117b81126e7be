/*
 * Holds the game's achievement and leaderboard keys in GPGConstants. It then declares, inside the
 * Google Play Games plugin namespaces, the interfaces, delegates and enums that client code is
 * written against: saved-game access with conflict resolution, events, leaderboard display
 * options, multiplayer and Nearby callbacks, and quest status codes. None of these types holds
 * logic. They only fix signatures and numeric values, so callers and implementations must agree on
 * them exactly. Most results come back through callbacks that carry a status enum. Several enums
 * start at 1, or use negative values for errors, so an uninitialised value of 0 matches no member.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// A static class of const strings, so it cannot be instantiated. Because the values are const, the
/// C# compiler copies them into every call site, so after a value is edited, all code that uses it
/// must be recompiled.
/// </summary>
public static class GPGConstants
{
    /// <summary>
    /// Keys starting with achievement_ are achievement keys and those starting with leaderboard_
    /// are leaderboard keys. The two kinds are mixed in this list rather than grouped, so look up a
    /// key by its prefix.
    /// </summary>
    public const string achievement_first_munches = "YOUR_FIRST_MUNCHES_ACHIEVEMENT_ID";
    /// <summary>
    /// One of the four leaderboard_ keys; the others sit next to it and at the end of the list.
    /// </summary>
    public const string leaderboard_total_time_played = "YOUR_TOTAL_TIME_PLAYED_LEADERBOARD_ID";
    public const string leaderboard_stages_completed = "YOUR_STAGES_COMPLETED_LEADERBOARD_ID";
    public const string achievement_you_have_no_life = "YOUR_YOU_HAVE_NO_LIFE_ACHIEVEMENT_ID";
    public const string achievement_obligatory_cameo = "YOUR_OBLIGATORY_CAMEO_ACHIEVEMENT_ID";
    public const string achievement_blast_off = "YOUR_BLAST_OFF_ACHIEVEMENT_ID";
    public const string achievement_rough_landing = "YOUR_ROUGH_LANDING_ACHIEVEMENT_ID";
    public const string achievement_minionaire = "YOUR_MINIONAIRE_ACHIEVEMENT_ID";
    public const string achievement_the_dark_minioknight = "YOUR_THE_DARK_MINIOKNIGHT_ACHIEVEMENT_ID";
    public const string achievement_the_final_frontier = "YOUR_THE_FINAL_FRONTIER_ACHIEVEMENT_ID";
    public const string achievement_got_em_all = "YOUR_GOT_EM_ALL_ACHIEVEMENT_ID";
    public const string achievement_oohsassy = "YOUR_OOHSASSY_ACHIEVEMENT_ID";
    public const string achievement_tiny_bubbles = "YOUR_TINY_BUBBLES_ACHIEVEMENT_ID";
    public const string achievement_from_that_cat_from_the_future = "YOUR_FROM_THAT_CAT_FROM_THE_FUTURE_ACHIEVEMENT_ID";
    public const string achievement_neenerneenerneener = "YOUR_NEENERNEENERNEENER_ACHIEVEMENT_ID";
    public const string achievement_you_are_a_hoarder = "YOUR_YOU_ARE_A_HOARDER_ACHIEVEMENT_ID";
    public const string achievement_ez_rares = "YOUR_EZ_RARES_ACHIEVEMENT_ID";
    public const string achievement_see_ya_later_boy = "YOUR_SEE_YA_LATER_BOY_ACHIEVEMENT_ID";
    public const string achievement_theres_no_forever = "YOUR_THERES_NO_FOREVER_ACHIEVEMENT_ID";
    public const string achievement_master_chomper = "YOUR_MASTER_CHOMPER_ACHIEVEMENT_ID";
    public const string achievement_going_to_paradise_falls = "YOUR_GOING_TO_PARADISE_FALLS_ACHIEVEMENT_ID";
    public const string achievement_takin_it_slooow = "YOUR_TAKIN_IT_SLOOOW_ACHIEVEMENT_ID";
    public const string achievement_junior_chomper = "YOUR_JUNIOR_CHOMPER_ACHIEVEMENT_ID";
    public const string achievement_look_ma_no_hands = "YOUR_LOOK_MA_NO_HANDS_ACHIEVEMENT_ID";
    public const string achievement_rollin_rollin = "YOUR_ROLLIN_ROLLIN_ACHIEVEMENT_ID";
    /// <summary>
    /// The last two entries are leaderboard keys, placed after the achievement keys.
    /// </summary>
    public const string leaderboard_total_coin_collected = "YOUR_TOTAL_COIN_COLLECTED_LEADERBOARD_ID";
    public const string leaderboard_multiplayer_wins = "YOUR_MULTIPLAYER_WINS_LEADERBOARD_ID";
}
namespace GooglePlayGames
{
    /// <summary>
    /// Internal, so only code in the same assembly can implement or call it. One implementing
    /// object supplies both the native PlatformConfiguration and the TokenClient used to read
    /// account details and tokens.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Creates a instance of the platform configuration.
        /// </summary>
        /// <returns>The platform configuration.</returns>
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>
        /// Creates the token client.
        /// </summary>
        /// <returns>The token client.</returns>
        TokenClient CreateTokenClient();
    }

    /// <summary>
    /// Its parameters are an id string, a double progress value and a callback that receives a
    /// bool, so the outcome arrives asynchronously rather than as a return value. The shape matches
    /// Unity's Social.ReportProgress, so that method group can be stored in a variable of this
    /// type.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface TokenClient
    {
        /// <summary>
        /// Takes no arguments, like GetAccessToken; only the two members below need extra input.
        /// </summary>
        string GetEmail();

        string GetAccessToken();

        /// <summary>
        /// This method and GetIdToken both require the server client id, so the caller must have
        /// that id before asking for a code or an id token.
        /// </summary>
        string GetAuthorizationCode(string serverClientId);

        string GetIdToken(string serverClientId);
    }
}
namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The values start at 1, so default(EventVisibility) is 0 and matches neither Hidden nor
    /// Revealed; code must not read an unset value as Hidden.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Event is hidden. It will not appear in the UI and/or the
        /// client may choose not to cache it.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Event is revealed. It will appear in the UI and will be
        /// actively cached.
        /// </summary>
        Revealed = 2
    }

	/// <summary>
	/// The definition of the events client methods.
    /// </summary>
	public interface IEventsClient
	{
        /// <summary>
        /// Fetch all of the events information for the current player.
        /// </summary>
        /// <param name="source">The source of the events data.</param>
        /// <param name="callback">Callback to call when the events are fetched.
        /// </param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

		/// <summary>
        /// Fetches the event with the specified identifier.
        /// </summary>
        /// <param name="source">The source of the event data.</param>
        /// <param name="eventId">Event identifier to fetch.</param>
        /// <param name="callback">Callback to call when the event is fetched.
        /// </param>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event with id <paramref cref="eventId"/> by
        /// <paramref cref="stepsToIncrement"/> steps.
        /// </summary>
        /// <param name="eventId">Event identifier to increment.</param>
        /// <param name="stepsToIncrement">The number of steps to increment the
        /// event by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Conflict resolution strategies when two saved games
    /// conflict. The third strategy within the platform is
    /// 'manual', which needs to provide a user interface, so
    /// it is not included here as a plugin API.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Uses the longest playtime.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Uses the original saved game. If the unmerged saved
        /// game is actually the same as the original, then this
        /// is a noop.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Uses the unmerged saved game. If the unmerged saved
        /// game is actually the same as the original, then this
        /// is a noop.
        /// </summary>
        UseUnmerged = 2
    };

    /// <summary>
    /// Conflict callback issued when a set of saved game conflicts
    /// are encountered.
    /// </summary>
    /// <param name="resolver">Resolver to call once the data has
    /// been resolved. </param>
    /// <param name="original">The original saved game that the device
    /// is editing.</param>
    /// <param name="originalData">The original saved game data.</param>
    /// <param name="unmerged">The saved game that has changed since
    /// this device started editing.</param>
    /// <param name="unmergedData">The unmerged saved game data.</param>
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// The definition of the saved game client.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens the saved game for the specified filename with the
        /// given conflict resolution strategy. If the strategy given
        /// is ManuallyResolveConflict, then null will always be returned.
        /// This method can only resolve two saved games in conflict (in
        /// the event of a conflict), so you can't specify ManuallyResolveConflict
        /// in this call.
        /// </summary>
        /// <param name="filename">The filename of the saved game.</param>
        /// <param name="source">The source of the saved data.</param>
        /// <param name="resolutionStrategy">The strategy to use to resolve
        /// conflicts.</param>
        /// <param name="callback">The result callback.</param>
        void OpenWithAutomaticConflictResolution(string filename,
            DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Opens the saved game with the specified filename, and does
        /// manual conflict resolution in the event that the cloud saved
        /// game and the device's saved game diverge. If the source parameter
        /// is ReadCacheOrNetwork, then the current cached saved game may
        /// be returned instead.  To ensure that the latest copy of the data
        /// is used, set the source to ReadNetworkOnly.
        /// </summary>
        /// <param name="filename">The filename of the saved game.</param>
        /// <param name="source">The location to read the data from.</param>
        /// <param name="prefetchDataOnConflict">Prefetch data on conflict.</param>
        /// <param name="conflictCallback">Callback to resolve conflict.</param>
        /// <param name="completedCallback">The callback for when the operation
        /// completes.</param>
        void OpenWithManualConflictResolution(string filename,
            DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads the binary data associated with the metadata, and
        /// if successful, returns those bytes in the callback.
        /// </summary>
        /// <param name="metadata">The metadata for the data to return.</param>
        /// <param name="completedCallback">The completed callback to return the data.</param>
        void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the select saved game user interface. Callback is
        /// triggered once an option is selected. Null may be used for
        /// the saved game metadata if the user selected UI was triggered.
        /// </summary>
        /// <param name="uiTitle">The title of the user interface.</param>
        /// <param name="maxDisplayedSavedGames">The maximum displayed saved games.</param>
        /// <param name="showCreateSaveUI">Set to <c>true</c> if the create
        /// save UI is to be shown.</param>
        /// <param name="showDeleteSaveUI">Set to <c>true</c> show the delete
        /// saved game UI.</param>
        /// <param name="callback">Callback to trigger once an option is chosen.</param>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames,
            bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus,
            ISavedGameMetadata> callback);

        /// <summary>
        /// Commit the changes to the associated saved game.
        /// </summary>
        /// <param name="metadata">The metadata for the updated saved game.</param>
        /// <param name="updateForMetadata">Changes to the metadata.</param>
        /// <param name="updatedBinaryData">New data.</param>
        /// <param name="callback">Callback to trigger once the saved game is written.</param>
        void CommitUpdate(ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetches all of the saved games, including the metadata.
        /// </summary>
        /// <param name="source">The particular data source to utilize.</param>
        /// <param name="callback">The callback to trigger once the data is retrieved.</param>
        void FetchAllSavedGames(DataSource source,
            Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

		/// <summary>
		/// Unlike every other saved-game method here, it takes no callback and returns void, so
		/// this signature gives the caller no status for the deletion.
		/// </summary>
		void Delete(ISavedGameMetadata metadata);
	}
}
namespace GooglePlayGames.BasicApi
{

	/// <summary>
	/// Cache source to use when retrieving data.
	/// </summary>
	public enum DataSource
	{
		/// <summary>
		/// Make a network call to refresh the cache and return the cached data.
		/// </summary>
        ReadCacheOrNetwork = 0,

		/// <summary>
		/// Makes a network call only and does not update the cache
		/// </summary>
        ReadNetworkOnly = 1
	}

    /// <summary>
    /// Takes the incoming Invitation and a bool flag. Invitation is written fully qualified because
    /// the Multiplayer namespace is not brought in by any using directive in this file.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

	/// <summary>
    /// Which leaderboard collection to display.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Valid Android consts: PUBLIC
        /// Valid native ios consts: LeaderboardCollectionGlobal
        /// </summary>
        Public = 1,

        /// <summary>
        /// Valid Android consts:  SOCIAL
        /// Valid native ios consts: LeaderboardCollectionFriends
        /// </summary>
        Social = 2
    }

    /// <summary>
    /// Which part of the leaderboard to display.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Display the leaderboard starting with high values.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Display records near the current player's record. 
        /// </summary>
        PlayerCentered = 2
    }

    /// <summary>
    /// Which time span of a leaderboard to display.  
    /// Leaderboards generally order entries from highest to lowest.  Use TimeSpan for which entries to include.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Reset daily, using the start of the day in the player's time zone.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Reset weekly, using the start of the week in the player's time zone.
        /// Week begins on Sunday on iOS, and Monday on Android.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// No reset. 
        /// </summary>
        AllTime = 3
    }
}
namespace GooglePlayGames.BasicApi.Multiplayer
{
    // <summary>Simple delegate that takes a match and shouldAutoLaunch.</summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Callback for when an endpoint is found or lost via Nearby Connections API.
    /// The types in this namespace are used to shield developers from depending on
    /// the function signatures, which might change when going from beta to stable.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Invoked when an endpoint has been found as a result of an advertising session.
        /// </summary>
        /// <param name="discoveredEndpoint"> Discovered remote endpoint details.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Invoked when a remote endpoint has been lost. No further communication is
        /// possible.
        /// </summary>
        /// <param name="lostEndpointId">Lost endpoint identifier.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Callback interface for message pcessing. Only after
    /// initiating an advertising or discovery session will this callback
    /// be triggered.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Process a message received from a remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint id received from.</param>
        /// <param name="data">Data received.</param>
        /// <param name="isReliableMessage">True if the message should be sent
        /// reliably. This will be slower, but guarantees that the message is delivered,
        /// where as a non-reliable message, it is possible that the message will be
        /// lost.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data,
            bool isReliableMessage);

        /// <summary>
        /// Handles the remote endpoint disconnected event, which may occur
        /// due to a remote player leaving or network connectivity problems.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint that disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Status codes for initialization.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Everything should be all good.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Nearby connections api is out of date and needs an update,
        /// usually through the play store.
        /// </summary>
        VersionUpdateRequired = 1,

        /// <summary>
        /// An internal error occurred when trying to initialize the
        /// nearby connections.
        /// </summary>
        InternalError = 2
    }
}
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// State of a particular milestone.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// The milestone has not been attempted yet.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// The player has made some progress towards the milestone,
        /// but has not achieved the intended outcome.
        /// </summary>
        NotCompleted = 2,

        /// <summary>
        /// The player has achieved the goal of the milestone,
        /// but has not yet claimed the reward.
        /// </summary>
        CompletedNotClaimed = 3,

        /// <summary>
        /// The player has completed the milestone and has
        /// claimed the reward. The claim shows the
        /// Google Play Games UI to the user.
        /// </summary>
        Claimed = 4
    }
}
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The status codes that are possible when attempting to
    /// accept a quest.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// The status code to indicate a success.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Indicates a bad input. This can happen because an invalid
        /// or non-existent quest ID was given, or the quest ID
        /// was from a different project.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// An internal error, either on the client or within
        /// Google Play Games services. See the logs for further
        /// details.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// Either the user or the game is not authorized to accept
        /// the quest. See https://developers.google.com/games/services/testing
        /// for details about how to add a tester to your list of authorized
        /// testers.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Timeout trying to accept the quest. Check the network and
        /// retry.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The quest with the given ID is no longer available.
        /// This happens when the quest's expiration time happens.
        /// </summary>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// The quest has not been started yet. For latency
        /// and quicker load times the client maintains a 'duration
        /// window'. Your game cannot request quests deemed upcoming by
        /// the duration window, but can call to accept them early.
        /// </summary>
        QuestNotStarted = 6
    }
}
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Quest claim milestone status codes.
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>
        /// Success status code.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Bad input status code. This happens if the quest id passed in is invalid,
        /// or the milestone id passed in is invalid.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Indicates an internal error that was unable to be resolved. Check the logs.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The player was not authorized. This most likely happens because
        /// the player is not a designated tester and/or the client has not
        /// opted in to the testing program.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Timeout trying to claim the quest and the network.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The supplied milestone has already been claimed. This may be either
        /// on this device or another, doesn't matter. No additional rewards will
        /// be returned if this value is passed to the client.
        /// </summary>
        MilestoneAlreadyClaimed = 5,

        /// <summary>
        /// Milestone claim failed. This happens when a called to claim the milestone
        /// didn't complete successfully. Check the logs for additional information.
        /// </summary>
        MilestoneClaimFailed = 6
    }
}
namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The state of a given quest.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// The quest is upcoming; it cannot be accepted until the
        /// start time hits.
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// The quest is open and available to be accepted.
        /// </summary>
        Open = 2,

        /// <summary>
        /// The quest is already accepted and so cannot be accepted again.
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// The quest has been completed; either all milestones
        /// have been completed or the quest has manually been marked
        /// as complete. If it's accepted and the end time is hit, then
        /// the quest automatically moves to the 'Failed' state.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// The quest is over and can no longer be completed.
        /// </summary>
        Expired = 5,

        /// <summary>
        /// Indicates that an accepted quest has become failed because
        /// the quest has expired.
        /// </summary>
        Failed = 6
    }
}
namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Conflict resolver callback.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Resolve the conflict with the given metadata.
        /// </summary>
        /// <param name="chosenMetadata">The Metadata chosen.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Interface for saved game metadata.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Gets a value indicating whether this
        /// <see cref="GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata"/> is open.
        /// </summary>
        /// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the filename.
        /// </summary>
        /// <value>The filename.</value>
        string Filename { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the cover image URL.
        /// </summary>
        /// <value>The cover image URL.</value>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the total time played.
        /// </summary>
        /// <value>The total time played.</value>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last modified timestamp.
        /// </summary>
        /// <value>The last modified timestamp.</value>
        DateTime LastModifiedTimestamp { get; }
    }
}
namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Defined status types for saved game requests.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// Status code for successful operation.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Status code for a time out.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// Status code for an internal error.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// Status code for authentication errors.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Status code for errors resulting from bad input.
        /// </summary>
        BadInputError = -4,
    }
}
namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Defined status types for user interface requests.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// Status code for the selection of a saved game.
        /// </summary>
        SavedGameSelected = 1,
        /// <summary>
        /// Status code for when the user closes the user interface.
        /// </summary>
        UserClosedUI = 2,

        /// <summary>
        /// Status code for an internal error.
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// Status code for a time out.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// Status code for an authentication error.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Status code for an error from bad input.
        /// </summary>
        BadInputError = -4,
    }
}
