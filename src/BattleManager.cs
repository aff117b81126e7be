/*
 * Runs a two-player tap battle. Each player's running tap count is exchanged, and the tap
 * difference slides a fulcrum between the two monsters. MPC makes SendMonsterData zip the local
 * monster's JSON and resend it as MPM until the match starts. The peer's SpawnMonster builds both
 * monsters, and the ready signal leads to MPS and MatchStartCoroutine, which sets the clock and
 * switches to InGame. Update counts down, applies the tap difference every few frames and checks
 * for a win. At time-out an MPE/MPK handshake agrees on final counts before
 * CheckForEndWinCondition decides. The status field holds the handshake progress shared by the
 * message handlers and the coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using GalvoLor;

public class BattleManager : MonoSingleton<BattleManager>, IRoomManager, IState
{
    private const string CODE_START = "BGN";
    private const string CODE_CLIENTREADY = "CRT";
    private const string CODE_CLIENTNOTREADY = "CRF";

    public GameObject menuUI;
    public GameObject battleUI;

    public Transform leftMonsterSlot;
    public Transform rightMonsterSlot;
    public Transform fulcrum;

    /// <summary>
    /// The tap difference is applied to the fulcrum, and the win is checked, only once every this
    /// many frames.
    /// </summary>
    public int attackWindowFrames = 5;
    public float ringRadius = 2.5f;
    public int tapsToWin = 30;
    public float roundTime = 10;

    public Color normalTimeColor;
    public Color warningTimeColor;
    Color currentTimeColor;

    /// <summary>
    /// Seconds between repeated unreliable sends in the resend loops, and the step of the
    /// end-of-time countdown.
    /// </summary>
    public float transmissionDelay = .2f;
    /// <summary>
    /// Starting value for tickTime; OnTimeTick fires whenever tickTime reaches 1.
    /// </summary>
    public float tickOffset = .5f;

    public MonsterGenerator monsterGenerator;

    Transform playerMonster;
    Transform enemyMonster;
    PController playerPC, enemyPC;

    /// <summary>
    /// Distance per tap of difference. With the defaults, 2.5 / 30 ≈ 0.083, so a lead of 30 taps
    /// moves the fulcrum the full ring radius of 2.5.
    /// </summary>
    float pushDistance { get { return ringRadius / tapsToWin; } }

    public Text timerText;
    public string leftName;
    public string rightName;

    public BattleStageController battleStageController;
    public BattlePanelController battlePanelController;
    public UIDailyRewardController rewardController;

    public Text loaderText;
    public Button loaderButton;

    public string clientData;
    public string serverData;

    private MonsterManager enemyMM;

    int currentAttackFrame = 0;
    int enemyTaps;
    int playerTaps;
    int delta;
    /// <summary>
    /// True when the local player is in position 1. Their monster then sits in the right slot, and
    /// the fulcrum direction and slider are mirrored.
    /// </summary>
    bool reversed;
    /// <summary>
    /// Remaining round time. It starts near roundTime + 5, so the part above roundTime works as a
    /// pre-match countdown.
    /// </summary>
    float time;
    float tickTime;
    /// <summary>
    /// Makes the match-start sound and the loop animations play only once, when time first drops to
    /// roundTime.
    /// </summary>
    bool matchMarker;

    StringBuilder sb = new StringBuilder();

    bool timeEndSent;
    bool hasSpawn;
    float timeStamp;
    bool clientReady;
    float ping;

    MPStatus status;

    /// <summary>
    /// Bit flags for handshake progress. Most code assigns or compares whole values with ==, so
    /// assigning a flag clears any others.
    /// </summary>
    [FlagsAttribute]
    enum MPStatus
    {
        Default = 0,
        ReceivedSpawn = 1,
        ReceivedWin = 2,
        ReceivedEnd = 4,

        TimeEndSent = 8,
        TimeEndReceived = 16,
        TimeEndSentConfirmed = 32,

        ResultShown = 64
    }

    public bool debugMode;

    bool canAcceptTap;

    /// <summary>
    /// Resets all per-match state, shows the loader and sends GameStart, which BattleController
    /// uses to re-arm its result display. StopAllCoroutines ends any resend loop left from a
    /// previous match. Callers that start coroutines, such as SendMonsterData, must therefore call
    /// Init first.
    /// </summary>
    private void Init()
    {
        enemyTaps = 0;
        playerTaps = 0;
        delta = 0;

        fulcrum.gameObject.SetActive(true);
        // The fulcrum stays at y = -10 until MatchStartCoroutine moves it to the origin.
        fulcrum.localPosition = new Vector3(0, -10, 0);
        time = roundTime;
        tickTime = tickOffset;

        timeEndSent = false;
        timeStamp = 0;

        clientReady = false;
        ping = 0;
        hasSpawn = false;

        matchMarker = false;
        status = MPStatus.Default;
        GameManager.Instance.battleState = BattleState.NotInBattle;

        canAcceptTap = false;

        if (enemyPC != null)
        {
            enemyPC.PlayLoopAnimation(false);
            enemyPC.Move(false, false);
            enemyPC.PlayParticle(false);
        }

        if (playerPC != null)
        {
            playerPC.PlayLoopAnimation(false);
            playerPC.Move(false, true);
            playerPC.PlayParticle(false);
        }

        StopAllCoroutines();

        SetLoaderStatus("LOOKING FOR AN OPPONENT...", true);

        messenger.Send("GameStart");
    }

    void OnEnable()
    {
        if (TouchScript.TouchManager.Instance != null)
        {
            TouchScript.TouchManager.Instance.TouchesBegan += tappedHandler;
        }
    }

    void OnDisable()
    {
        if (TouchScript.TouchManager.Instance != null)
        {
            TouchScript.TouchManager.Instance.TouchesBegan -= tappedHandler;
        }
    }

    /// <summary>
    /// Each touch during InGame, while taps are accepted, raises playerTaps and sends the new total
    /// as an unreliable MPU. Sending the running total rather than +1 lets ReceiveTaps keep the
    /// maximum, so a lost packet is made up by the next one. The first tap sends 1.
    /// </summary>
    void tappedHandler(object sender, System.EventArgs e)
    {
        if (GameManager.Instance.battleState == BattleState.InGame && canAcceptTap)
        {
            PController leftPC = leftMonsterSlot.transform.GetChild(1).GetComponent<PController>();
            PController rightPC = rightMonsterSlot.transform.GetChild(1).GetComponent<PController>();

            playerPC.Move(true, reversed);
            playerPC.PlayParticle(true);

            SendUpdate(false, "MPU", BitConverter.GetBytes(++playerTaps));
        }
    }

    void Awake()
    {
        monsterGenerator = GetComponent<MonsterGenerator>();
    }

    IEnumerator Start()
    {
        RegisterEvents(this);

        //wait for main scene to finish initializing
        yield return new WaitForEndOfFrame();
        ToggleUI(false);
        fulcrum.gameObject.SetActive(false);
    }

    void Update()
    {
        if (GameManager.Instance.battleState == BattleState.InGame)
        {
            ++currentAttackFrame;
            // Taps open once time falls below roundTime, after the pre-match countdown, and close
            // when time reaches 0.
            if (time < roundTime)
            {
                canAcceptTap = true;
            }

            if (time <= 0)
            {
                canAcceptTap = false;
            }

            // In debug mode the right mouse button acts as an enemy tap, fed through ReceiveTaps.
            if (debugMode)
            {
                if (canAcceptTap)
                {
                    if (Input.GetMouseButtonDown(1))
                    {
                        ReceiveTaps(new Message("MPU", "data", BitConverter.GetBytes(++enemyTaps)));
                    }
                }
            }

            // Example: playerTaps 12 and enemyTaps 5 give a delta of 7. The fulcrum moves to x ≈
            // 0.58 with the default push distance, or to -0.58 when reversed.
            if (canAcceptTap && currentAttackFrame >= attackWindowFrames)
            {
                delta = playerTaps - enemyTaps;
                Push(delta);
                battlePanelController.SetSliderValue(delta, reversed);
                CheckForWinCondition();
                currentAttackFrame = 0;
            }

            if (tickTime >= 1)
            {
                OnTimeTick();
                tickTime = 0;
            }

            tickTime += Time.deltaTime;

                // Every sixth frame, time is lowered by the real time since the last update, so
                // the clock stays accurate even though it updates only now and then.
                // MatchStartCoroutine sets timeStamp 2 s before InGame begins, so the first update
                // also takes off that wait.
                if (Time.frameCount % 6 == 0)
                {
                    float elapsed = Time.time - timeStamp;
                    timeStamp = Time.time;
                    time -= elapsed;

                    sb.Remove(0, sb.Length);

                    // During the pre-match phase the display shows whole seconds. Example: time
                    // 13.2 with roundTime 10 gives Repeat 3.2, which is ceiled to 4, shown in the
                    // warning colour.
                    if (time > roundTime)
                    {
                        sb.AppendFormat("{0}", Mathf.CeilToInt(Mathf.Repeat(time, roundTime)));
                    currentTimeColor = warningTimeColor;
                    }
                    else
                    {
                        sb.AppendFormat("{0:f1}", time);
                        if (!matchMarker)
                        {
                            AudioManager.Play("Match start", "SFX_Battle");
                            PController leftPC = leftMonsterSlot.transform.GetChild(1).GetComponent<PController>();
                            PController rightPC = rightMonsterSlot.transform.GetChild(1).GetComponent<PController>();

                            leftPC.PlayLoopAnimation(true);
                            rightPC.PlayLoopAnimation(true);
                            matchMarker = true;
                        }

                    // From 6 seconds left down to zero, the timer text uses the warning colour.
                    currentTimeColor = time >= 6 ? normalTimeColor : warningTimeColor;
                    }

                    messenger.Send(new Message("MEUpdate", "time", sb.ToString(), "color", currentTimeColor));
                }

                // Once time is up, the display stays at 0.0. timeEndSent makes OnTimeEnd and the
                // animation stop run only once. Assigning TimeEndSent also clears any earlier
                // flags.
                if (time <= 0)
                {
                    messenger.Send(new Message("MEUpdate", "time", "0.0", "color", warningTimeColor));
                    if (!timeEndSent)
                    {
                        OnTimeEnd();
                        status = MPStatus.TimeEndSent;

                        PController leftPC = leftMonsterSlot.transform.GetChild(1).GetComponent<PController>();
                        PController rightPC = rightMonsterSlot.transform.GetChild(1).GetComponent<PController>();

                        leftPC.PlayLoopAnimation(false);
                        leftPC.Move(false, false);
                        leftPC.PlayParticle(false);

                        rightPC.PlayLoopAnimation(false);
                        rightPC.Move(false, true);
                        rightPC.PlayParticle(false);

                        timeEndSent = true;
                    }
                }
            }
        }

    void OnTimeTick() 
    {
    }

    #region MULTIPLAYER
    [Listen("MPI")]
    void Init(Message m)
    {
        fulcrum.localPosition = new Vector3(0f, -10f, 0f);
    }

    [Listen("MPC")]
    void SendMonsterData(Message m)
    {
        Init();
        string jsonData = monsterGenerator.GetMonsterJSONData();

        List<byte> data = new List<byte>();
        data.AddRange(Encoding.ASCII.GetBytes(jsonData));

        byte[] compressedData = Zipper.Zip(data.ToArray());
        Debug.Log("sending " + compressedData.Length + " bytes");
        if (!debugMode)
        {
            StartCoroutine(SendMonsterDataCoroutine(compressedData));
        }
        else
        {
            messenger.Send("MPM", "data", compressedData, "pos", 0);
            messenger.Send("MPM", "data", compressedData, "pos", 1);
            status = MPStatus.Default;
        }
    }

    /// <summary>
    /// Resends the monster data once a second until status becomes ReceivedSpawn, which
    /// MatchStartCoroutine sets. The logged time adds transmissionDelay for each attempt.
    /// </summary>
    IEnumerator SendMonsterDataCoroutine(byte[] message)
    {
        Debug.Log("BattleManager: start coroutine");
        float time = 0;
        while (status != MPStatus.ReceivedSpawn)
        {
            Debug.Log("sending monster data...");
            SendUpdate(false, "MPM", message);

            time += transmissionDelay;
            yield return new WaitForSeconds(1);
        }

        Debug.Log("ping time: " + time);

        status = MPStatus.Default;
    }

    [Listen("MPM")]
    void SpawnMonster(Message m)
    {
        if (!hasSpawn)
        {
            Debug.Log("Spawning monster...");
            byte[] unzippedData = Zipper.Unzip(m.Get<byte[]>("data"));
            string jsonData = Encoding.ASCII.GetString(unzippedData);

            int pos;
            if (!debugMode)
            {
                pos = GPGHandler.Instance.multiplayerHandler.GetPlayerPosition();
            }
            else
            {
                pos = (int)m.Get("pos");
            }

            reversed = pos == 1;

            Transform playerSlot = reversed ? rightMonsterSlot : leftMonsterSlot;
            Transform enemySlot = reversed ? leftMonsterSlot : rightMonsterSlot;

            leftName = !debugMode ? GPGHandler.Instance.multiplayerHandler.GetPlayerName(0) : "LEFTMONSTER";
            rightName = !debugMode ? GPGHandler.Instance.multiplayerHandler.GetPlayerName(1) : "RIGHTMONSTER";

            battlePanelController.SetName(leftName, rightName);

            //load from JSON
            enemyMonster = monsterGenerator.LoadFromJSONData(enemyMM, jsonData).transform;
            enemyPC = enemyMonster.GetComponent<PController>();

            if (enemyPC != null)
            {
                enemyPC.Fight(true, reversed);
            }

            enemyMM = enemyMonster.gameObject.GetComponent<MonsterManager>();
            enemyMM.SetLayer(LayerMask.NameToLayer(reversed ? "RenderTexture1" : "RenderTexture2"));

            enemyMonster.parent = enemySlot;
            enemyMonster.localPosition = Vector3.zero;
            enemyMonster.localScale = Vector3.one;

            enemyMonster.GetComponent<PController>().enabled = false;

            monsterGenerator.SavePoints();
            playerMonster = monsterGenerator.LoadData().transform;
            playerPC = playerMonster.GetComponent<PController>();

            if (playerPC != null)
            {
                playerPC.Fight(true, !reversed);
            }

            playerMonster.gameObject.GetComponent<MonsterManager>().SetLayer(LayerMask.NameToLayer(reversed ? "RenderTexture2" : "RenderTexture1"));

            playerMonster.parent = playerSlot;
            playerMonster.localPosition = Vector3.zero;
            playerMonster.localScale = Vector3.one;

            playerMonster.GetComponent<PController>().enabled = false;

            messenger.Send(new Message("RoomConnected"));

            // Outside debug mode every peer calls SendReadySignal, but only a non-server actually
            // sends CRT. In debug mode only position 0 signals ready.
            if (!debugMode)
            {
                SendReadySignal();
            }
            else
            {
                if (pos == 0)
                {
                    SendReadySignal();
                }
            }

            hasSpawn = true;
        }
    }

    void SendReadySignal()
    {
        if (!debugMode)
        {
            if (!GPGHandler.Instance.multiplayerHandler.isServer)
            {
                GPGHandler.Instance.multiplayerHandler.SendToServer(true, CODE_CLIENTREADY);
            }
        }
        else
        {
            messenger.Send("OnClientSetReady", "isReady", true);
        }
    }

    [Listen]
    void OnClientSetReady(Message m)
    {
        bool clientReadyMessage = (bool)m.Get("isReady");

        if (clientReadyMessage)
        {
            if (!debugMode)
            {
                GPGHandler.Instance.multiplayerHandler.SendToAll(true, CODE_START);
            }

            messenger.Send("MPS");
        }
    }

    [Listen]
    void LocalSpawnMonster(Message m)
    {
        Init();
        status = MPStatus.Default;
        messenger.Send(new Message("RoomConnected"));
        SendUpdate(true, "MPS");
        hasSpawn = true;
    }

    /// <summary>
    /// Sends to all peers only outside debug mode; in debug mode this does nothing.
    /// </summary>
    void SendUpdate(bool reliable, string messageCode, byte[] data = null)
    {
        string b64 = data != null ? Convert.ToBase64String(data) : string.Empty;

        if (!debugMode)
        {
            GPGHandler.Instance.multiplayerHandler.SendToAll(reliable, messageCode, data);
        }
    }

    [Listen("MPS")]
    void OnMatchStart(Message m)
    {
        StartCoroutine(MatchStartCoroutine());
    }

    /// <summary>
    /// Timeline: 5 s on the loader, then 0.4 s, then ReceivedSpawn, which stops the monster-data
    /// resend. After 1 s the fulcrum is centred; after 3 s more the clock is set. After a last 2 s
    /// the lights go on and InGame begins.
    /// </summary>
    IEnumerator MatchStartCoroutine()
    {
        SetLoaderStatus("STARTING MATCH...", false);

        yield return new WaitForSeconds(5);

        UIPopUpController.Instance.PopupExit();

        AudioManager.Play("Multiplayer match connected", "SFX_Battle");

        yield return new WaitForSeconds(.4f);

        status = MPStatus.ReceivedSpawn;
        messenger.Send("OpenMatchupPanel");

        yield return new WaitForSeconds(1);

        fulcrum.localPosition = Vector3.zero;
        battlePanelController.Activate();
        battlePanelController.SetSliderValue(0, reversed);

        yield return new WaitForSeconds(3);

        timeStamp = Time.time;

        if (!debugMode && !GPGHandler.Instance.multiplayerHandler.isServer)
        {
            // A non-server takes off half the ping. Example: roundTime 10 and pingTime 0.2 give
            // time 14.9, and tickTime = Repeat(14.9, 1) + 0.5 = 1.4.
            time = (roundTime - GPGHandler.Instance.multiplayerHandler.pingTime * .5f) + 5f;
            tickTime = Mathf.Repeat(time, 1) + tickOffset;
        }
        else
        {
            time = roundTime + 5f;
            tickTime = tickOffset;
        }

        yield return new WaitForSeconds(2);
        battleStageController.lightsOn = true;
        GameManager.Instance.battleState = BattleState.InGame;
    }

    [Listen("MPU")]
    void ReceiveTaps(Message m)
    {
        byte[] data = m.Get<byte[]>("data");
        int receivedTaps = BitConverter.ToInt32(data, 0);

        if (!debugMode)
        {
            if (receivedTaps != enemyTaps)
            {
                enemyPC.Move(true, !debugMode ? !reversed : true);
                enemyPC.PlayParticle(true);
            }
        }
        else
        {
            enemyPC.Move(true, !debugMode ? !reversed : true);
            enemyPC.PlayParticle(true);
        }
       

        enemyTaps = Mathf.Max(receivedTaps, enemyTaps);
    }

    void Push(int delta)
    {
        Vector3 pos = new Vector3(delta * pushDistance, 0, 0);

        fulcrum.transform.localPosition = (reversed ? -1f : 1f) * pos;
    }

    void CheckForWinCondition()
    {
        if (delta >= tapsToWin && status != MPStatus.ResultShown)
        {
            Debug.Log("win!");
            messenger.Send(new Message("GameEnd", "state", 1));
            status = MPStatus.ResultShown;
            GameManager.Instance.battleState = BattleState.PostGame;
            StartCoroutine(CheckForWinConditionCoroutine());
        }
    }

    void CheckForEndWinCondition(bool disconnected = false)
    {
        if (delta > 0)
        {
            if (status != MPStatus.ResultShown)
            {
                messenger.Send(new Message("GameEnd", "state", 1));
                status = MPStatus.ResultShown;
                GameManager.Instance.battleState = BattleState.PostGame;
                if (!debugMode)
                {
                    StartCoroutine(CheckForWinConditionCoroutine());
                }
                
            }
        }
        else if (delta == 0)
        {
            if (status != MPStatus.ResultShown)
            {
                messenger.Send(new Message("GameEnd", "state", 0));
                status = MPStatus.ResultShown;
                GameManager.Instance.battleState = BattleState.PostGame;
            }
        }
        else
        {
            if (debugMode || disconnected)
            {
                messenger.Send(new Message("GameEnd", "state", -1));
                status = MPStatus.ResultShown;
                GameManager.Instance.battleState = BattleState.PostGame;
            }
        }
    }

    /// <summary>
    /// Loops until OnReceiveWin sets ReceivedWin.
    /// </summary>
    IEnumerator CheckForWinConditionCoroutine()
    {
        while (status != MPStatus.ReceivedWin)
        {
            SendUpdate(false, "MPL");
            yield return new WaitForSeconds(transmissionDelay);
        }
    }

    /// <summary>
    /// Outside debug mode, a 10-second timeout and the MPE resend loop run side by side.
    /// </summary>
    void OnTimeEnd()
    {
        AudioManager.Play("Match end", "SFX_Battle");

        if (!debugMode)
        {
            StartCoroutine(CountdownCoroutine());
            StartCoroutine(OnTimeEndCoroutine());
        }
        else
        {
            CheckForEndWinCondition();
        }
    }

    /// <summary>
    /// With the default 0.2 s step this makes up to 50 checks. If neither the full handshake nor
    /// PostGame arrives in that time, the peer is treated as disconnected.
    /// </summary>
    IEnumerator CountdownCoroutine()
    {
        float timer = 10;
        while (timer > 0)
        {
            if (status == (MPStatus.TimeEndReceived | MPStatus.TimeEndSentConfirmed) || GameManager.Instance.battleState == BattleState.PostGame)
            {
                break;
            }

            timer -= transmissionDelay;
            yield return new WaitForSeconds(transmissionDelay);
        }

        if (timer <= 0)
        {
            CheckForEndWinCondition(true);
        }
    }

    /// <summary>
    /// Each MPE carries the final playerTaps and is resent until both handshake flags are set or
    /// the game is in PostGame.
    /// </summary>
    IEnumerator OnTimeEndCoroutine()
    {
        while (status != (MPStatus.TimeEndReceived | MPStatus.TimeEndSentConfirmed) && GameManager.Instance.battleState != BattleState.PostGame)
        {
            SendUpdate(false, "MPE", BitConverter.GetBytes(playerTaps));
            yield return new WaitForSeconds(transmissionDelay);
        }
    }

    [Listen("MPE")]
    void OnReceiveTimeEnd(Message m)
    {
        ReceiveTaps(m);

        delta = playerTaps - enemyTaps;
        Push(delta);
        battlePanelController.SetSliderValue(delta, reversed);

        StartCoroutine(OnReceiveTimeEndCoroutine());
    }

    IEnumerator OnReceiveTimeEndCoroutine()
    {
        MPStatus check = MPStatus.TimeEndReceived | MPStatus.TimeEndSentConfirmed;
        // The test passes only when status has no bits outside the two handshake flags; then the
        // flag is added. Example: status TimeEndSent (8) gives 8|48 = 56 ≠ 48, so status is
        // replaced by TimeEndReceived (16). A later MPK then makes it 16|48 = 48 and sets both
        // flags.
        if ((status | check) == check)
        {
            status |= MPStatus.TimeEndReceived;
        }
        else if (GameManager.Instance.battleState != BattleState.PostGame)
        {
            status = MPStatus.TimeEndReceived;
        }


        // The MPK confirmation is held until the local clock has also run out. Because MPE is
        // resent, one MPK goes out for each MPE received.
        while (time > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        SendUpdate(false, "MPK");
    }

    [Listen("MPK")]
    void OnTimeEndConfirm(Message m)
    {
        MPStatus check = MPStatus.TimeEndReceived | MPStatus.TimeEndSentConfirmed;
        if ((status | check) == check)
        {
            status |= MPStatus.TimeEndSentConfirmed;
        }
        else if (GameManager.Instance.battleState != BattleState.PostGame)
        {
            status = MPStatus.TimeEndSentConfirmed;
        }

        StartCoroutine(WaitForConfirmation());
    }

    IEnumerator WaitForConfirmation()
    {
        while (GameManager.Instance.battleState != BattleState.PostGame)
        {
            if (status == (MPStatus.TimeEndReceived | MPStatus.TimeEndSentConfirmed))
            {
                CheckForEndWinCondition();
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    [Listen("MPW")]
    void OnReceiveWin(Message m)
    {
        if (status != MPStatus.ReceivedWin)
        {
            ++MonoSingleton<StatsManager>.Instance.totalMultiplayerWins;
        }
        status = MPStatus.ReceivedWin;
    }

    [Listen("MPL")]
    void OnReceiveLose(Message m)
    {
        messenger.Send(new Message("GameEnd", "state", -1));
        SendUpdate(false, "MPW");
        GameManager.Instance.battleState =  BattleState.PostGame;
    }

    [Listen("LeaveRoom")]
    void OnLeaveRoom(Message m)
    {
        battleStageController.lightsOn = false;
        battlePanelController.Deactivate();
        fulcrum.gameObject.SetActive(false);
        status = MPStatus.Default;
        GameManager.Instance.battleState = BattleState.PreGame;
        Init();
        rewardController.OnClicBack(false);
    }
    #endregion

    void ToggleUI(bool enabled)
    {
        battleUI.SetActive(enabled);
    }

    #region IROOM IMPLEMENTATION

    /// <summary>
    /// In debug mode the room is left by calling OnLeaveRoom directly with a default Message.
    /// </summary>
    public void Cleanup()
    {
        if (!debugMode)
        {
            GPGHandler.Instance.multiplayerHandler.LeaveRoom();
        }
        else
        {
            OnLeaveRoom(default(Message));
        }
        
    }

    public void OnEnter()
    {
        messenger.Send(new Message("MEOnEnter"));
        ToggleUI(true);
    }

    /// <summary>
    /// Hides both the battle UI and the menu UI when this room is suspended.
    /// </summary>
    public void OnSuspend()
    {
        ToggleUI(false);
        menuUI.SetActive(false);
    }

    public void OnResume()
    {
        
    }

    public void OnExit()
    {
        messenger.Send(new Message("MEOnExit"));
    }

    #endregion

    /// <summary>
    /// The loader button can be pressed only while looking for an opponent, as Init sets it;
    /// MatchStartCoroutine disables it.
    /// </summary>
    public void SetLoaderStatus(string text, bool enableButton)
    {
        loaderText.text = text;
        loaderButton.interactable = enableButton;
    }
}
