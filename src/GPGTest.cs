/*
 * A test screen that drives Google Play sign-in and a two-player real-time session through the
 * MultiplayerStatus state machine. Start tries a silent sign-in, and a successful sign-in moves to
 * Connected and builds a MultiplayerHandler whose callbacks move status into InRoom and back to
 * Connected. OnGUI draws the buttons for the current status each frame. Update pings the host
 * while in a room and runs a repeating countdown in game. The host starts only after the client
 * reports ready, and the client shortens its countdown by half the measured ping.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class GPGTest : GUIBase 
{
	//  Button/Statuses
	private const string SIGN_IN = "Sign in";
	private const string SIGN_OUT = "Sign out";

	private const string NOT_SIGNED_IN = "Not signed in";
	private const string LOGIN_FAILED = "Sign-in failed";
	private const string SIGNED_IN_AS = "Signed in as {0}";

	private const string QUICK_MATCH = "Quick Match";
	private const string INVITE = "Invite";
	private const string INBOX = "Inbox";
	private const string INBOX_WITH_INVITE = "Inbox (!)";
	private const string READY = "Ready ({0})";

	private const string LEAVE_ROOM = "Leave room";
	private const string WAITING_FOR_OPPONENT = "Waiting for opponent";
	private const string FINDING_OPPONENT = "Finding an opponent";
	private const string CONNECTING = "Connecting";
	private const string CONNECTING_TO_ROOM = "Connecting to room";
	private const string CANCEL = "Cancel";

	private const string SERVER = "Server";
	private const string CLIENT = "Client";

	private const string TIME = "Time: {0}";
	private const string ROOM_CONNECTED = "Connected to room ({0}, ping: {1}ms)";
	private const string CANNOT_CONNECT_TO_ROOM = "Cannot connect to room";

	// Custom message codes you can use
	private const string CODE_START = "BGN"; // Used to send start message to all players from host
	/// <summary>
	/// Codes must be exactly three ASCII characters, because PackageData writes three bytes and
	/// UnpackageData reads three.
	/// </summary>
	private const string CODE_CLIENTREADY = "CRT"; // Contains client ready to start message
	private const string CODE_CLIENTNOTREADY = "CRF"; // Contains client NOT ready to start message

	// Button/Status flags
	bool signedIn;
	bool sendingInvite;
	bool connectingToRoom;
	bool connectedToRoom;
	string statusText;

	// Multiplayer stuff
	MultiplayerHandler multiplayerHandler;

	/// <summary>
	/// On the client this is its own toggled state; on the host it mirrors the last CRT or CRF
	/// message received.
	/// </summary>
	bool clientReady;
	/// <summary>
	/// Set on room connect to the first connected participant and used as the ping target.
	/// </summary>
	string hostID;

	/// <summary>
	/// Period in seconds of the in-game countdown; Update wraps the timer by this amount and plays
	/// the audio each time it reaches zero.
	/// </summary>
	float time = 10;
	float timer;

	AudioSource audio;

	/// <summary>
	/// Starts at Disconnected, the enum default. If the user is already authenticated,
	/// TrySilentSignIn runs OnSignInSuccess synchronously inside OnSuccess, so Start's status text
	/// already shows the username.
	/// </summary>
	MultiplayerStatus status;

	enum MultiplayerStatus
	{
		Disconnected,
		Connected,
		Matchmaking,
		InRoom,
		InGame,
	}

	// Use this for initialization
	void Start () 
	{
		// Log the user in on game startup
		Singleton<GPGHelper>.Instance.TrySilentSignIn().OnSuccess(OnSignInSuccess);

		// Start status text
		statusText = status == MultiplayerStatus.Disconnected ? NOT_SIGNED_IN : string.Format(SIGNED_IN_AS, Singleton<GPGHelper>.Instance.GetLocalUsername());

		audio = GetComponent<AudioSource>();

		// Only an initial value; OnGameStart overwrites the timer before status becomes InGame.
		timer = time;
	}

	void OnGUI()
	{
		BoxLabel(statusText);

		switch (status)
		{
		case MultiplayerStatus.Disconnected:
		{
			// Sign-in button
			if(Button(SIGN_IN))
			{
				// When already signed in or offline, the request already holds its result, so
				// OnSuccess or OnFail runs the callback immediately.
				Singleton<GPGHelper>.Instance.SignIn().OnSuccess(OnSignInSuccess).OnFail(OnSignInFail);
			}
		
			// Update User Info
			if (statusText != LOGIN_FAILED)
				statusText = NOT_SIGNED_IN;

			break;
		}
		case MultiplayerStatus.Connected:
		{
			// Quick game matching button
			if (Button(QUICK_MATCH) && multiplayerHandler != null)
			{
				// Makes setup progress read "Finding an opponent" rather than "Waiting for
				// opponent".
				sendingInvite = false;
				statusText = CONNECTING;
				multiplayerHandler.CreateQuickGame();
				status = MultiplayerStatus.Matchmaking;
			}
			
			// Multiplayer send from invites list
			if (Button(INVITE) && multiplayerHandler != null)
			{
				// Status stays Connected on this path until OnRoomConnected moves it to InRoom.
				sendingInvite = true;
				multiplayerHandler.CreateWithInvitationScreen();
			}
			
			// Multiplayer invitation login
			if (Button(INBOX) && multiplayerHandler != null)
			{
				multiplayerHandler.AcceptFromInbox();
			}
			
			// Sign-out button
			if (Button(SIGN_OUT))
			{
				Singleton<GPGHelper>.Instance.SignOut();
				statusText = NOT_SIGNED_IN;
				status = MultiplayerStatus.Disconnected;
			}

			break;
		}

		case MultiplayerStatus.Matchmaking:
		{	
			// Leave room button
			if (Button(LEAVE_ROOM) && multiplayerHandler != null)
			{
				multiplayerHandler.LeaveRoom();
			}

			break;
		}

		case MultiplayerStatus.InRoom:
		{
			// Ready button
			if (Button(string.Format(READY, clientReady ? "X" : " ")))
			{
				// The host's button does nothing until the client is ready; it then broadcasts the
				// start code and starts with zero delay.
				if (multiplayerHandler.isServer)
				{
					if (clientReady)
					{
						multiplayerHandler.SendToAll(true, CODE_START, null);
						OnGameStart();
					}
				}
				else
				{
					// The client toggles and tells the host reliably with a payload-less four-byte
					// message.
					clientReady = !clientReady;
					multiplayerHandler.SendToServer(true, clientReady ? CODE_CLIENTREADY : CODE_CLIENTNOTREADY, null);
				}
			}
			
			// Leave room button
			if (Button(LEAVE_ROOM) && multiplayerHandler != null)
			{
				multiplayerHandler.LeaveRoom();
			}

			break;
		}

		case MultiplayerStatus.InGame:
		{
			// Leave room button
			if (Button(LEAVE_ROOM) && multiplayerHandler != null)
			{
				multiplayerHandler.LeaveRoom();
			}

			break;
		}
		}
	}

	#region 'Callbacks
	/// <summary>
	/// Each success builds a new MultiplayerHandler, which initializes the PlayGamesPlatform
	/// instance again.
	/// </summary>
	void OnSignInSuccess()
	{
		statusText = string.Format(SIGNED_IN_AS, Singleton<GPGHelper>.Instance.GetLocalUsername());
		status = MultiplayerStatus.Connected;

		SetupMultiplayer();
	}

	void OnSignInFail()
	{
		statusText = LOGIN_FAILED;
	}

	void SetupMultiplayer()
	{
		GPGMultiplayerConfig mpc = Singleton<GPGHelper>.Instance.BuildMultiplayerConfig()
			.OnRoomSetupProgress(OnRoomSetupProgress)
			.OnRoomConnected(OnRoomConnected)
			.OnInvitationReceived(OnInvitationReceived)
			.OnRealTimeMessageReceived(OnRealTimeMessageReceived)
			.OnLeftRoom(OnLeftRoom);
		
		multiplayerHandler = Singleton<GPGHelper>.Instance.InitializeMultiplayer(mpc);
	}

	void OnRoomSetupProgress(float percent)
	{
		// Example: at 10 percent the text is "Finding an opponent" (quick match) or "Waiting for
		// opponent" (invite); above 20 it is "Connecting to room".
		statusText = percent > 20 ? CONNECTING_TO_ROOM : sendingInvite ? WAITING_FOR_OPPONENT : FINDING_OPPONENT;
	}
	
	void OnRoomConnected(bool success)
	{
 
		if (success)
		{
			status = MultiplayerStatus.InRoom;
		}
		else
		{
			statusText = CANNOT_CONNECT_TO_ROOM;
		}

		// Runs on failure too; with no connected participants GetDefaultHostID returns null.
		hostID = multiplayerHandler.GetDefaultHostID();
	}
	
	void OnLeftRoom()
	{
		status = MultiplayerStatus.Connected;
		clientReady = false;
		statusText = string.Format(SIGNED_IN_AS, Singleton<GPGHelper>.Instance.GetLocalUsername());
	}

	/// <summary>
	/// shouldAutoAccept is ignored; every invitation opens the inbox flow.
	/// </summary>
	void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
	{
		// Auto accept any invitation
		multiplayerHandler.AcceptFromInbox();
	}
	
	void OnRealTimeMessageReceived(bool isReliable, string senderID, byte[] data)
	{
		// Unpackage data
		byte protocolVersion;
		string messageCode;
		byte[] messageData;
		// One-byte messages are consumed by MultiplayerHandler as pings and never arrive here, so
		// data is expected to hold at least four bytes.
		multiplayerHandler.UnpackageData(data, out protocolVersion, out messageCode, out messageData);
		Debug.Log(string.Format("RealTime: (v.{0}) code: {1}", protocolVersion, messageCode));

		// Handle received message based on the 3 character message code
		switch (messageCode)
		{
		case CODE_START:
			// Example: a 0.2 s average round trip gives a 0.1 s delay, so the client's timer
			// starts at 9.9 to line up with the host, which started when it sent.
			OnGameStart(multiplayerHandler.pingTime * .5f);
			break;
		case CODE_CLIENTREADY:
			OnClientSetReady(true);
			break;
		case CODE_CLIENTNOTREADY:
			OnClientSetReady(false);
			break;
		}
	}

	void OnClientSetReady(bool isReady)
	{
		clientReady = isReady;
	}

	void OnGameStart(float delay = 0)
	{
		Debug.Log("Delay: " + delay);
		timer = time - delay;
		status = MultiplayerStatus.InGame;
	}
	#endregion

	/// <summary>
	/// Calling Ping every frame is fine because the handler accepts at most one ping per
	/// four-second window.
	/// </summary>
	void Update()
	{
		// Ping the host to measure latency
		if (status == MultiplayerStatus.InRoom)
		{
			// Send ping to opponent
			multiplayerHandler.Ping(hostID);

			// Update status
			statusText = string.Format(ROOM_CONNECTED, multiplayerHandler.isServer ? SERVER : CLIENT, Mathf.FloorToInt(multiplayerHandler.pingTime * 1000));
		}
		else if (status == MultiplayerStatus.InGame)
		{
			timer -= Time.deltaTime;

			if (timer <= 0)
			{
				// Carries the overshoot into the next period: a timer of -0.02 becomes 9.98,
				// keeping the beeps 10 s apart on average.
				timer = time + timer;
				audio.Play();
			}

			// Update status
			statusText = string.Format(TIME, timer);
		}

	}
}
