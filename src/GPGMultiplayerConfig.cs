using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;
using System;

/// <summary>
/// Config class to be used with multiplayer initialization via GPGHelper.InitializeMultiplayer
/// </summary>
public class GPGMultiplayerConfig
{
	#region Public Members
	public Action<float> onRoomSetupProgress;
	public Action<bool> onRoomConnected;
	public Action onLeftRoom;
	public Action<string[]> onPeersConnected;
	public Action<string[]> onPeersDisconnected;
	public Action<bool, string, byte[]> onRealTimeMessageReceived;
	public Action<Invitation, bool> onInvitationReceived;
	#endregion

	/// <summary>
	/// Constructor for GPGMultiplayerConfig
	/// </summary>
	public GPGMultiplayerConfig()
	{

	}

	#region Config methods
	/// <summary>
	/// Callback to recieve room setup progress 
	/// <para>onRoomSetupProgress(float percent)</para>
	/// </summary>
	/// <param name="onRoomSetupProgress">Callback</param>
	public GPGMultiplayerConfig OnRoomSetupProgress(Action<float> onRoomSetupProgress)
	{
		this.onRoomSetupProgress = onRoomSetupProgress;
		return this;
	}

	/// <summary>
	/// Callback to recieve whether connection to room is a success
	/// <para>onRoomConnected(bool success)</para>
	/// </summary>
	/// <param name="onRoomConnected">Callback</param>
	public GPGMultiplayerConfig OnRoomConnected(Action<bool> onRoomConnected)
	{
		this.onRoomConnected = onRoomConnected;
		return this;
	}

	/// <summary>
	/// Callback for when the local user has left a room
	/// <para>OnLeftRoom()</para>
	/// </summary>
	public GPGMultiplayerConfig OnLeftRoom(Action onLeftRoom)
	{
		this.onLeftRoom = onLeftRoom;
		return this;
	}

	/// <summary>
	/// Callback when peers have connected in this room
	/// <para>OnPeersConnected(string[] participantIds)</para>
	/// </summary>
	public GPGMultiplayerConfig OnPeersConnected(Action<string[]> onPeersConnected)
	{
		this.onPeersConnected = onPeersConnected;
		return this;
	}

	/// <summary>
	/// Callback when peers have disconnected in this room
	/// <para>OnPeersDisconnected(string[] participantIds)</para>
	/// </summary>
	public GPGMultiplayerConfig OnPeersDisconnected(Action<string[]> onPeersDisconnected)
	{
		this.onPeersDisconnected = onPeersDisconnected;
		return this;
	}

	/// <summary>
	/// Callback for when a real time message has been received
	/// <para>OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)</para>
	/// </summary>
	public GPGMultiplayerConfig OnRealTimeMessageReceived(Action<bool, string, byte[]> onRealTimeMessageReceived)
	{
		this.onRealTimeMessageReceived = onRealTimeMessageReceived;
		return this;
	}

	/// <summary>
	/// Callback when an invitation has been received
	/// <para>OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)</para>
	/// </summary>
	public GPGMultiplayerConfig OnInvitationReceived(Action<Invitation, bool> onInvitationReceived)
	{
		this.onInvitationReceived = onInvitationReceived;
		return this;
	}
	#endregion
}
