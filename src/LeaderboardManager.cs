/*
 * Reports the stage, total play time, coins collected and multiplayer wins to leaderboards through
 * the Google Play Games helper. Each statistic gets its own report, with no completion callback.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;

public class LeaderboardManager : MonoSingleton<LeaderboardManager>
{
	public string leaderboardListPath;
	Dictionary<string, string> leaderboardMap = new Dictionary<string, string>();
	
	public void UpdateLeaderboard()
    {
        ReportScore("LEADERBOARD_ID_STAGE", MonoSingleton<GameManager>.Instance.stage);


        // RecordPlayTime runs before totalPlayTime is read, so the report includes what it
        // records.
        MonoSingleton<StatsManager>.Instance.RecordPlayTime();
        ReportScore("LEADERBOARD_ID_PLAY_TIME", MonoSingleton<StatsManager>.Instance.totalPlayTime);

        ReportScore("LEADERBOARD_ID_COINS", MonoSingleton<StatsManager>.Instance.totalCoinsCollected);

        ReportScore("LEADERBOARD_ID_MULTIPLAYER_WINS", MonoSingleton<StatsManager>.Instance.totalMultiplayerWins);
    }

    void ReportScore(string name, int score)
    {
        Singleton<GPGHelper>.Instance.ReportScore(name, score, null);
    }
}
