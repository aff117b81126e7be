using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Handles real-time multiplayer (RTM) functionality
/// </summary>
public class MultiplayerHandler : RealTimeMultiplayerListener 
{

	// ============
	// USAGE NOTES:
	// ============
	// Functions that use GPGH's RTM to wrap it's functionality to be more usable
	// 
	// Implementing Real Time Multiplayer:
	// - Your class should contain a reference to a MultiplayerHandler that's returned by GPGHelper.InitializeMultiplayer
	// - Use MultiplayerHandler.Send, MultiplayerHandler.SendToAll, and MultiplayerHandler.SendToServer to send data in a client-server model
	// - Callbacks to receving multiplayer data is handled through the interfaces specified in GPGMultiplayerConfig - see GPGMultiplayerConfig

	#region Constants
	// Constants used to identify whether data is related to multiplayer PING
	private const byte PING_SEND = 2;
	private const byte PING_ACK = 4;
	private const int PING_COUNT = 10;
	private const float PING_TIME = 4f;

	// Data to send for ping logic
	private readonly byte[] PING_SEND_DATA = new byte[1]{ PING_SEND };
	private readonly byte[] PING_ACK_DATA = new byte[1]{ PING_ACK };
	#endregion

	// Class instances related to MultiplayerHandler functionality
	private List<float> pingTimes = new List<float>(PING_COUNT);
	private List<byte> messageToSend = new List<byte>();

	// Internal variables
	private bool canPing;
	private bool pingFlag;
	private GPGMultiplayerConfig mpConfig;
	private float pingSentTimestamp;
	private string _hostID;
	private string pingParticipantID;

	#region Public Variables
	/// <summary>
	/// Whether the local player is the host player
	/// </summary>
	public bool isServer;
	#endregion

	/// <summary>
	/// Primary constructor for MultiplayerHandler
	/// </summary>
	/// <param name="mpConfig">Multiplayer callback configuration</param>
	public MultiplayerHandler(GPGMultiplayerConfig mpConfig)
	{
		// Cache the multiplayer config
		this.mpConfig = mpConfig;

		// Build the game configuration for GPG RTM
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.WithInvitationDelegate(OnInvitationReceived)
			.Build();
		
		// Initializes the games object
		PlayGamesPlatform.InitializeInstance(config);

		// Start Ping service
		canPing = true;
	}

	/// <summary>
	/// Gets the current host ID, or the default host id if the host ID hasn't been set.
	/// </summary>
	public string hostID
	{
		get
		{
			if (string.IsNullOrEmpty(_hostID))
				_hostID = GetDefaultHostID();

			Debug.Log("GPGH: HOST ID: " +_hostID);

			return _hostID;
		}
	}

	/// <summary>
	/// Gets the local client's ping
	/// </summary>
	public float pingTime
	{
		get
		{
			float sum = 0;

			for (int i = 0; i < pingTimes.Count; i++)
			{
				sum += pingTimes[i];
			}

			return pingTimes.Count > 0 ? sum / pingTimes.Count : 0;
		}
	}

	/// <summary>
	/// Ping time received handler
	/// </summary>
	/// <param name="participantID">Participant that acknowledged the ping</param>
	private void OnPingReceived(string participantID)
	{
		float timeDiff = Time.time - pingSentTimestamp;

		if (pingTimes.Count >= PING_COUNT)
			pingTimes.RemoveAt(0);

		pingTimes.Add(timeDiff);
	}

	/// <summary>
	/// Pings all users in a room
	/// </summary>
	public void PingAll()
	{
		// Send ping if available
		if (canPing)
		{
			// Clear ping if it wasn't for everyone
			if (!pingFlag)
			{
				pingTimes.Clear();
				pingFlag = true;
			}

			// Log ping time
			pingSentTimestamp = Time.time;

			// Send ping
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, PING_SEND_DATA);

			// Play Ping BufferCoroutine
			MonoRunner.Instance.StartCoroutine(PingCoroutine());
		}
	}

	/// <summary>
	/// Pings a single use in a room
	/// </summary>
	public void Ping(string participantID)
	{
		// Send ping if available
		if (canPing)
		{
			// Clear ping if it wasn't for this player
			if (pingFlag || participantID != pingParticipantID)
			{
				pingTimes.Clear();
				pingFlag = false;
				pingParticipantID = participantID;
			}

			// Store when ping was sent
			pingSentTimestamp = Time.time;

			// Send message
			PlayGamesPlatform.Instance.RealTime.SendMessage(true, participantID, PING_SEND_DATA);

			// Play Ping BufferCoroutine
			MonoRunner.Instance.StartCoroutine(PingCoroutine());
		}
	}

	/// <summary>
	/// Gets a default host ID (i.e. client index 0) to be used as a default host.
	/// </summary>
	public string GetDefaultHostID()
	{
		List<Participant> players = GetAllPlayers();

		return players.Count > 0 ? players[0].ParticipantId : null; // Picks first player
	}

	/// <summary>
	/// Buffer routine between sending pings so pings aren't sent too fast
	/// </summary>
	private System.Collections.IEnumerator PingCoroutine()
	{
		canPing = false;
		yield return new WaitForSeconds(PING_TIME);
		canPing = true;
	}

	#region RealTimeMultiplayerListener items
	/// <summary>
	/// Callback for room setup progress
	/// </summary>
	/// <param name="percent">Setup progress percentage</param>
	public void OnRoomSetupProgress(float percent)
	{
		// Call user callback if available
		if (mpConfig != null && mpConfig.onRoomSetupProgress != null)
			mpConfig.onRoomSetupProgress(percent);
	}

	/// <summary>
	/// Callback for when the local player has setup a room
	/// </summary>
	/// <param name="success">Whether they are connected</param>
	public void OnRoomConnected(bool success)
	{
		// Reset the host ID
		_hostID = null;

		// Determine whether this player is the server, if successfully connected
		if (success)
			isServer = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId == hostID;

		// Call user callback if available
		if (mpConfig != null && mpConfig.onRoomConnected != null)
			mpConfig.onRoomConnected(success);
	}

	/// <summary>
	/// Callback for when the local user has left a room
	/// </summary>
	public void OnLeftRoom()
	{
		// Call user callback if available
		if (mpConfig != null && mpConfig.onLeftRoom != null)
			mpConfig.onLeftRoom();
	}

	/// <summary>
	/// Callback when peers have connected in this room
	/// </summary>
	/// <param name="participantIds">Peers that connected</param>
	public void OnPeersConnected(string[] participantIds)
	{
		// Call user callback if available
		if (mpConfig != null && mpConfig.onPeersConnected != null)
			mpConfig.onPeersConnected(participantIds);
	}

	/// <summary>
	/// Callback when peers have disconnected in this room
	/// </summary>
	/// <param name="participantIds">Peers that disconnected</param>
	public void OnPeersDisconnected(string[] participantIds)
	{
		// Call user callback if available
		if (mpConfig != null && mpConfig.onPeersDisconnected != null)
			mpConfig.onPeersDisconnected(participantIds);
	}

	/// <summary>
	/// Callback for when a real time message has been received
	/// </summary>
	/// <param name="isReliable">Whether the message was sent reliably or unreliably</param>
	/// <param name="senderId">Message sender ID</param>
	/// <param name="data">Message data</param>
	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
	{
		// Handle internal messages
		if (data.Length == 1)
		{
			byte pingCode = data[0];

			// Check for ping request
			if (pingCode == PING_SEND)
			{
				// Send acknowledgement
				PlayGamesPlatform.Instance.RealTime.SendMessage(true, senderId, PING_ACK_DATA); 
			}
			else if (pingCode == PING_ACK) // Check for acknowledge
			{
				OnPingReceived(senderId);
			}
		}
		else
		{
			// Call user callback if available
			if (mpConfig != null && mpConfig.onRealTimeMessageReceived != null)
				mpConfig.onRealTimeMessageReceived(isReliable, senderId, data);
		}
	}

	/// <summary>
	/// Callback when an invitation has been received
	/// </summary>
	/// <param name="invitation">Invitation received</param>
	/// <param name="shouldAutoAccept">Specifies whether it should get accepted</param>
	public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
	{
		// Call user callback if available
		if (mpConfig != null && mpConfig.onInvitationReceived != null)
		{
			Debug.Log("Calling OnInvitationReceived");
			mpConfig.onInvitationReceived(invitation, shouldAutoAccept);
		}
	}

	/// <summary>
	/// Callback when a participant leaves a room.
	/// </summary>
	/// <param name="participant">Peer that left the room.</param>
	public void OnParticipantLeft(Participant participant)
	{
	}
	#endregion

	#region Multiplayer functions
	/// <summary>
	/// Quick game match with a specified number of opponents
	/// </summary>
	/// <param name="minimumOpponents">Minimum # of opponents</param>
	/// <param name="maximumOpponents">Maximum # of opponents</param>
	/// <param name="gameVariation">GPGH game variation</param>
	public void CreateQuickGame(uint minimumOpponents = 1, uint maximumOpponents = 1, uint gameVariation = 1)
	{
		PlayGamesPlatform.Instance.RealTime.CreateQuickGame(minimumOpponents, maximumOpponents, gameVariation, this);
	}

	/// <summary>
	/// Match making using the invitation screen with a specified number of opponents
	/// </summary>
	/// <param name="minimumOpponents">Minimum # of opponents</param>
	/// <param name="maximumOpponents">Maximum # of opponents</param>
	/// <param name="gameVariation">GPGH game variation</param>
	public void CreateWithInvitationScreen(uint minimumOpponents = 1, uint maximumOpponents = 1, uint gameVariation = 1)
	{
		PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(minimumOpponents, maximumOpponents, gameVariation, this);
	}

	/// <summary>
	/// Accepts an invitation from the inbox
	/// </summary>
	public void AcceptFromInbox()
	{
		PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
	}


	/// <summary>
	/// Accepts an invitation from notification.
	/// </summary>
	/// <param name="invitationId">Invitation id.</param>
	public void AcceptInvitation(string invitationId)
	{
		PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitationId, this);
	}

	/// <summary>
	/// Gets a list of all connected players
	/// </summary>
	public List<Participant> GetAllPlayers()
	{
		List<Participant> players = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();

		for (int i = 0; i < players.Count; i++)
		{
			Debug.Log("GPGH PARTICIPANTS: " + players[i]);
		}

		return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
	}

	/// <summary>
	/// Gets the local player's position (identified by the player's connection index)
	/// </summary>
	/// <returns>Local player's position index</returns>
	public int GetPlayerPosition()
	{
		List<Participant> players = GetAllPlayers();
		
		return players.IndexOf(PlayGamesPlatform.Instance.RealTime.GetSelf());
	}

	/// <summary>
	/// Gets the name of a player given their connection index
	/// </summary>
	/// <param name="index">Connection index of player</param>
	/// <returns>Player's name</returns>
	public string GetPlayerName(int index)
	{
		List<Participant> participants = GetAllPlayers();
		return participants[index].DisplayName;
	}

	/// <summary>
	/// Sends a message to a user
	/// </summary>
	/// <param name="isReliable">Whether the message should be sent reliably. If false, message send attempts will not retry</param>
	/// <param name="participantID">User to send the message to</param>
	/// <param name="messageCode">3 character message code that identifies message content</param>
	/// <param name="data">Byte array of data to be sent in the message</param>
	public void Send(bool isReliable, string participantID, string messageCode, byte[] data)
	{
		// Package and override last stored message data
		PackageData(messageCode, data);

		// Send message to peer
		PlayGamesPlatform.Instance.RealTime.SendMessage(isReliable, participantID, messageToSend.ToArray());
	}

	/// <summary>
	/// Sends a message to all connected users
	/// </summary>
	/// <param name="isReliable">Whether the message should be sent reliably. If false, message send attempts will not retry</param>
	/// <param name="messageCode">3 character message code that identifies message content</param>
	/// <param name="data">Byte array of data to be sent in the message</param>
	public void SendToAll(bool isReliable, string messageCode, byte[] data = null)
	{
		// Package and override last stored message data
		PackageData(messageCode, data);

		// Send message to all peers
		Debug.Log(string.Format("SendToAll: sending code {0} (reliable: {1}", messageCode, isReliable));
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(isReliable, messageToSend.ToArray());
	}

	/// <summary>
	/// Sends a message to the default host player
	/// </summary>
	/// <param name="isReliable">Whether the message should be sent reliably. If false, message send attempts will not retry</param>
	/// <param name="messageCode">3 character message code that identifies message content</param>
	/// <param name="data">Byte array of data to be sent in the message</param>
	public void SendToServer(bool isReliable, string messageCode, byte[] data = null)
	{
		Send(isReliable, hostID, messageCode, data);
	}

	/// <summary>
	/// Initalizes messageToSend with a protocol version and 3 character message code before attaching the rest of the plaintext or binary data.
	/// </summary>
	/// <param name="messageCode">3 character message code that identifies message content</param>
	/// <param name="data">Byte array of data to be sent in the message</param>
	private void PackageData(string messageCode, byte[] data)
	{
		// Convert message code to a byte array
		byte[] messageCodeByteArr = new byte[3];
		Encoding.ASCII.GetBytes(messageCode, 0, 3, messageCodeByteArr, 0); // Converts string to byte array

		// Clear previous message in message object
		messageToSend.Clear();

		// First byte is always protocol version
		messageToSend.Add(GPGHelper.PROTOCOL_VERSION);

		// Append the message code bytes
		messageToSend.AddRange(messageCodeByteArr);

		// Append the data (if it's not null)
		if (data != null)
			messageToSend.AddRange(data);
	}

	/// <summary>
	/// Unpackages a received message and splits it into its individual parts
	/// </summary>
	/// <param name="rawData">Raw data of the received message</param>
	/// <param name="protocolVersion">Protocol version of the message</param>
	/// <param name="messageCode">3 character message code that identifies message content</param>
	/// <param name="data">Byte array of data in the message</param>
	public void UnpackageData(byte[] rawData, out byte protocolVersion, out string messageCode, out byte[] data)
	{
		// First byte is always protocol version
		protocolVersion = rawData[0];

		// Get the 3 character message code
		messageCode = Encoding.ASCII.GetString(rawData, 1, 3);

		// Get the remaining data from the byte array, starting from the fifth byte
		// Use XCSharp.SubArray to slice off the first 4 bytes of rawData
		data = rawData.Length > 4 ? XCSharp.SubArray<byte>(rawData, 4) : null;
	}

	/// <summary>
	/// Leaves the current room
	/// </summary>
	public void LeaveRoom()
	{
		PlayGamesPlatform.Instance.RealTime.LeaveRoom();
	}
	#endregion
}
