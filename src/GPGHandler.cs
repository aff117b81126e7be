/*
 * Runs a real-time multiplayer session through the Google Play Games plugin. SetupMultiplayer must
 * run first: it registers the callbacks below on a config and stores the multiplayerHandler that
 * every later call uses. A successful room connection sets the status to InRoom and records the
 * host ID, and while InRoom, Update pings that host every frame. Incoming packets are unpacked and
 * forwarded as messages. Leaving the room sends "LeaveRoom" and puts the status back to Connected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles real-time google play game multiplayer functionality
/// </summary>
public class GPGHandler : MonoSingleton<GPGHandler>
{
    private const string ERROR = "Error";
    private const string CANNOT_CONNECT_TO_ROOM = "Cannot connect to room";

    public MultiplayerHandler multiplayerHandler;
    public MultiplayerStatus status;
    public bool cancelRequested = false;

    private string hostID;

    #region Communication codes
    private const string CODE_START = "BGN";
    private const string CODE_CLIENTREADY = "CRT";
    private const string CODE_CLIENTNOTREADY = "CRF";
    #endregion

    #region Public Functions

    /// <summary>
    /// Creates a config and initializes multiplayer
    /// </summary>
    public void SetupMultiplayer()
    {
        GPGMultiplayerConfig config = Singleton<GPGHelper>.Instance.BuildMultiplayerConfig()
            .OnRoomSetupProgress(OnRoomSetupProgress)
            .OnRoomConnected(OnRoomConnected)
            .OnInvitationReceived(OnInvitationReceived)
            .OnRealTimeMessageReceived(OnRealTimeMessageReceived)
            .OnLeftRoom(OnLeftRoom);
        multiplayerHandler = Singleton<GPGHelper>.Instance.InitializeMultiplayer(config);
    }
    #endregion
    #region Local Delegates

    private void OnRoomSetupProgress(float percent)
    {
    }

    private void OnRoomConnected(bool success)
    {
        if (success)
        {
            // Initialize waits three seconds before sending "MPC", so the status and hostID below
            // are already set by the time that message goes out.
            StartCoroutine(Initialize());
            status = MultiplayerStatus.InRoom;
            hostID = multiplayerHandler.GetDefaultHostID();
        }
        else
        {
            if (!cancelRequested)
            {
                UIPopUpController.Instance.ShowPopUp(ERROR, CANNOT_CONNECT_TO_ROOM, ButtonType.ONE, PopUpType.WARNING);
            }
            cancelRequested = false;
        }
    }

    /// <summary>
    /// Waits a moment, then announces that the room is connected
    /// </summary>
    private IEnumerator Initialize()
    {
        yield return new WaitForSeconds(3f);
        messenger.Send("MPC");
    }

    /// <summary>
    /// Initiates room leaving procedure
    /// </summary>
    public void LeaveRoom()
    {
        multiplayerHandler.LeaveRoom();
        // The status stays InRoom until OnLeftRoom runs, so pinging continues until the plugin
        // reports that the room has been left.
        cancelRequested = true;
    }
    private void OnLeftRoom()
    {
        MonoSingleton<Messenger>.Instance.Send(new Message("LeaveRoom"));
        status = MultiplayerStatus.Connected;
    }

    /// <summary>
    /// Accepts invintation received
    /// </summary>
    private void OnInvitationReceived(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept)
    {
        // Neither the invitation nor the auto-accept flag is read, so every invitation leads to
        // AcceptFromInbox.
        multiplayerHandler.AcceptFromInbox();
    }

    #region Realtime

    private static Dictionary<string, int> lastPacketVersion;

    /// <summary>
    /// Handles retrieving and assigning message
    /// </summary>
    private void OnRealTimeMessageReceived(bool isReliable, string senderID, byte[] rawData)
    {
        byte version;
        string code;
        byte[] data;
        multiplayerHandler.UnpackageData(rawData, out version, out code, out data);

        Debug.Log(string.Format("RealTime: (v.{0}) code: {1}", version, code));
        // Codes that start with "MP" are forwarded under their own name, with the raw payload
        // under "data". "BGN" becomes "MPS", "CRT" becomes OnClientSetReady with isReady set to
        // true, and "CRF" sends nothing.
        if (code.StartsWith("MP"))
        {
            messenger.Send(code, "data", data);
        }
        else
        {
            switch (code)
            {
                case CODE_START:
                    messenger.Send("MPS");
                    break;
                case CODE_CLIENTREADY:
                    messenger.Send("OnClientSetReady", "isReady", true);
                    break;
                case CODE_CLIENTNOTREADY:
                    break;
            }
        }
    }
    #endregion

    #region Ping
    private void Update()
    {
        // The status check means pings go out only after a successful connection has recorded
        // hostID.
        if (status == MultiplayerStatus.InRoom)
        {
            multiplayerHandler.Ping(hostID);
        }
    }
    #endregion
    #endregion
}
