/*
 * Runs the menu side of the battle screen. It signs the player in before opening the online menu,
 * leaderboard or achievements, opens panels, starts and leaves matches, shows the match result and
 * handles data clearing. Sign-in goes through GPGHelper. OnSignInSuccess runs the pending action
 * only when a menu request has set hasIntent. BattleManager drives the match. It sends GameStart
 * to re-arm the result display and GameEnd with the result state. This class shows that result
 * once per match and grants the prize. QuickMatch in debug mode and LeaveRoom answer with messages
 * that BattleManager listens for.
 */
using UnityEngine;
using System.Collections;
using System;

public class BattleController : EMonoBehaviour
{
    const string CODE_START = "BGN";
    const string CODE_CLIENTREADY = "CRT";
    const string CODE_CLIENTNOTREADY = "CRF";

    const string POPUPTITLE_ERROR = "Error";
    const string POPUPTITLE_CLEARDATA = "Clear Data";

    const string POPUPINFO_SIGNINFAIL = "Sign-in failed.";
    const string POPUPINFO_AREYOUSURE = "Are you sure? This will also restart the game.";

    const string EVENT_SIGNINSUCCESS = "OnSignInSuccess";
    const string EVENT_SIGNOUT = "OnSignOut";

    const string PANEL_SETTINGS = "Settings";
    const string PANEL_STORE = "Store";
    const string PANEL_MPONLINE = "MPGooglePlay";
    const string PANEL_LOADER = "Loader";
    const string PANEL_RESULT = "MPResult";

    bool clientReady;
    float timer;
    float time = 10f;

    bool hasIntent;

    BattleStageController battleView;
    public UIMenuPanelController menuPanelController;

    public UIResultView resultView;

    public GameObject gameRoot;
    string hostID;

    bool resultShown;

    public void SignIn()
    {
        SignIn(null);
    }

    /// <summary>
    /// Registers the success and failure handlers on the sign-in request. On success the callback
    /// goes to OnSignInSuccess, which decides whether to run it.
    /// </summary>
    public void SignIn(System.Action callback)
    {

        GPGHelper.Instance.SignIn().OnSuccess(() => {
            OnSignInSuccess(callback);
        }).OnFail(OnSignInFail);
    }

    /// <summary>
    /// Signs out and marks the multiplayer status Disconnected. It then broadcasts OnSignOut so
    /// listeners can update.
    /// </summary>
    public void SignOut()
    {
        GPGHelper.Instance.SignOut();
        GPGHandler.Instance.status = MultiplayerStatus.Disconnected;
        messenger.Send(EVENT_SIGNOUT);
    }

    /// <summary>
    /// If the player is not signed in, hasIntent is set so the menu opens from the sign-in
    /// callback; otherwise it opens at once. The multiplayer handler is created on first use
    /// whether or not sign-in has finished.
    /// </summary>
    public void OnlineMultiplayer()
    {
        if (!GPGHelper.Instance.IsAuthenticated())
        {
            hasIntent = true;
            SignIn(OpenOnlineMultiplayerMenu);
        }
        else
        {
            OpenOnlineMultiplayerMenu();
        }

        if (GPGHandler.Instance.multiplayerHandler == null)
        {
            GPGHandler.Instance.SetupMultiplayer();
        }
    }

    /// <summary>
    /// Pressing right shift shows the result panel with code 1, which OnGameEnd treats as a win.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            ShowResult(1);
        }
    }

    static System.Action ky;

    void Awake()
    {
        RegisterEvents(this);
    }

    /// <summary>
    /// Uses the same sign-in gating as OnlineMultiplayer. The leaderboard is refreshed and then
    /// shown, either directly or from the sign-in callback.
    /// </summary>
    public void Leaderboard()
    {
        if (!GPGHelper.Instance.IsAuthenticated())
        {
            hasIntent = true;
            SignIn(() =>
            {
                LeaderboardManager.Instance.UpdateLeaderboard();
                GPGHelper.Instance.ShowLeaderboardUI();
            });
        }
        else
        {
            LeaderboardManager.Instance.UpdateLeaderboard();
            GPGHelper.Instance.ShowLeaderboardUI();
        }

        if (GPGHandler.Instance.multiplayerHandler == null)
        {
            GPGHandler.Instance.SetupMultiplayer();
        }
    }

    /// <summary>
    /// Uses the same sign-in gating, with the achievements UI as the pending action.
    /// </summary>
    public void Achievements()
    {
        if (!GPGHelper.Instance.IsAuthenticated())
        {
            hasIntent = true;
            SignIn(GPGHelper.Instance.ShowAchievementsUI);
        }
        else
        {
            GPGHelper.Instance.ShowAchievementsUI();
        }

        if (GPGHandler.Instance.multiplayerHandler == null)
        {
            GPGHandler.Instance.SetupMultiplayer();
        }
    }

    /// <summary>
    /// BattleManager.Init sends GameStart at the start of each match, which re-arms the one-shot
    /// result display.
    /// </summary>
    [Listen("GameStart")]
    void OnGameStart(Message m)
    {
        resultShown = false;
    }

    /// <summary>
    /// GameEnd can arrive several times in a match, for example once for each repeated lose
    /// message. resultShown lets only the first one show the panel and grant the prize. State 1 is
    /// a win, 0 a draw and -1 a loss, as BattleManager sends them.
    /// </summary>
    [Listen("GameEnd")]
    void OnGameEnd(Message m)
    {
        if (!resultShown)
        {
            int code = (int)m.Get("state");
            ShowResult(code);
            GetPrize(code == 1);
            resultShown = true;
        }
    }

    /// <summary>
    /// A win adds 10 gems. A draw or a loss adds nothing.
    /// </summary>
    void GetPrize(bool win)
    {
        if (win)
        {
            GameManager.Instance.gems += 10;
        }
    }

    /// <summary>
    /// The result view is filled before the result panel pops up, so the panel opens with the right
    /// content.
    /// </summary>
    public void ShowResult(int code)
    {
        resultView.SetResult(code);
        menuPanelController.Popup(PANEL_RESULT);
    }

    public void OnClickOk()
    {
        menuPanelController.PopupExit(true);
    }

    public void Store()
    {
        menuPanelController.SwitchPanel(PANEL_STORE);
    }

    public void Settings()
    {
        menuPanelController.SwitchPanel(PANEL_SETTINGS);
    }

    /// <summary>
    /// Clears hasIntent after opening the panel, so the flag does not stay set from this request.
    /// </summary>
    private void OpenOnlineMultiplayerMenu()
    {
        menuPanelController.SwitchPanel(PANEL_MPONLINE);
        hasIntent = false;
    }

    /// <summary>
    /// Asks for a move to the main room, passing the Room value as an int under targetID.
    /// </summary>
    public void Back()
    {
        messenger.Send("MoveToRoom", "targetID", (int)Room.Main);
    }

    /// <summary>
    /// Shows a two-button warning popup and passes PerformClearData as its callback.
    /// </summary>
    public void ClearData()
    {
        UIPopUpController.Instance.ShowPopUp(POPUPTITLE_CLEARDATA, POPUPINFO_AREYOUSURE, ButtonType.TWO, PopUpType.WARNING, PerformClearData);
    }

    void PerformClearData()
    {
        StartCoroutine(ClearDataCoroutine());
    }

    /// <summary>
    /// The two 0.3 s waits let the popup close and the screen switch off before anything is reset.
    /// LoadLevel(0) reloads the first scene, so every reset step must stay before it.
    /// </summary>
    IEnumerator ClearDataCoroutine()
    {
        yield return new WaitForSeconds(.3f);
        TVTransition.Instance.SwitchOff();
        yield return new WaitForSeconds(.3f);
        AchievementManager.Instance.isPendingQuit = true;
        GDEDataResetter.Instance.Reset();
        GameDataEditor.GDEDataManager.Reset();
        GameManager.Instance.isPendingDelete = true;
        PreviewLabs.PlayerPrefs.DeleteAll();
        GameManager.Instance.resetCount++;
        PrizeManager.Instance.ResetCapsuleRareCooldown();
        GameManager.Instance.monsterManager.ClearAccessories();
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Outside debug mode this requests a quick game with arguments 1, 1, 1. In debug mode it sends
    /// MPC, which BattleManager.SendMonsterData handles locally. In both cases the loader panel is
    /// shown.
    /// </summary>
    public void QuickMatch()
    {
        if (!BattleManager.Instance.debugMode)
        {
            GPGHandler.Instance.multiplayerHandler.CreateQuickGame(1, 1, 1);
        }
        else
        {
            messenger.Send("MPC");
        }

        menuPanelController.SwitchPanel(PANEL_LOADER);
        AudioManager.Play("Versus Loading Screen", "SFX_Battle");
    }

    public void Invite()
    {
        GPGHandler.Instance.multiplayerHandler.CreateWithInvitationScreen(1, 1, 1);
    }

    public void Inbox()
    {
        GPGHandler.Instance.multiplayerHandler.AcceptFromInbox();
    }

    /// <summary>
    /// Only when a handler exists and the status is InRoom does GPGHandler leave the room. In every
    /// other case LeaveRoom is broadcast directly, and BattleManager.OnLeaveRoom resets the battle.
    /// </summary>
    public void LeaveRoom()
    {
        if (GPGHandler.Instance.multiplayerHandler != null)
        {
            if (GPGHandler.Instance.status == MultiplayerStatus.InRoom)
            {
                GPGHandler.Instance.LeaveRoom();
            }
            else
            {
                messenger.Send("LeaveRoom");
            }
        }
        else
        {
            messenger.Send("LeaveRoom");
        }
    }

    /// <summary>
    /// Marks the status Connected, initialises achievements, refreshes the leaderboard and
    /// broadcasts the username. All of this happens before any pending callback runs.
    /// </summary>
    void OnSignInSuccess(System.Action callback)
    {
        GPGHandler.Instance.status = MultiplayerStatus.Connected;
        AchievementManager.Instance.Initialize();
        LeaderboardManager.Instance.UpdateLeaderboard();
        messenger.Send(EVENT_SIGNINSUCCESS, "username", GPGHelper.Instance.GetLocalUsername());

        // The callback runs only when a menu action has set hasIntent. A plain SignIn() passes
        // null and just signs in.
        if (hasIntent && callback != null)
        {
            callback();
        }
    }

    void OnSignInFail()
    {
        UIPopUpController.Instance.ShowPopUp(POPUPTITLE_ERROR, POPUPINFO_SIGNINFAIL, ButtonType.ONE, PopUpType.WARNING);
    }
}
