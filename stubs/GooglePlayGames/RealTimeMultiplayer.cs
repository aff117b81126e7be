// Stands in for the Google Play Games plug-in's real-time multiplayer (PlayGamesPlatform.RealTime,
// RealTimeMultiplayerListener, Participant, Invitation, TurnBasedMatch). Plain stand-in with one
// opponent: creating or accepting a game connects, on the next frame, a room of two participants,
// "Opponent" and the player (OnRoomSetupProgress, OnRoomConnected(true), OnPeersConnected). The
// opponent is listed first, so it is the room's default host and the player the client whose ready
// signal starts a match. Every message the player sends to the opponent or to all comes back a frame
// later on OnRealTimeMessageReceived as if the opponent sent it; echoes are never echoed again, so
// only the game's own resends keep traffic going. LeaveRoom raises OnLeftRoom on the next frame.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public class Participant
	{
		public string ParticipantId { get; private set; }
		public string DisplayName { get; private set; }

		internal Participant(string id, string name)
		{
			ParticipantId = id;
			DisplayName = name;
		}

		public override string ToString() { return DisplayName + " (" + ParticipantId + ")"; }
	}

	public class Invitation { }

	public class TurnBasedMatch { }

	public class RealTimeMultiplayerClient
	{
		readonly Participant opponent = new Participant("opponent", "Opponent");
		Participant self;
		RealTimeMultiplayerListener listener;
		bool connected;
		// Counts rooms joined and left, so results posted for an earlier room are dropped.
		int room;

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Join(listener); }
		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Join(listener); }
		public void AcceptFromInbox(RealTimeMultiplayerListener listener) { Join(listener); }
		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) { Join(listener); }

		void Join(RealTimeMultiplayerListener l)
		{
			int r = ++room;
			listener = l;
			connected = false;
			PlayGamesPlatform.Post(() =>
			{
				if (room != r) return;
				PlayGamesLocalUser user = PlayGamesPlatform.Instance.localUser;
				self = new Participant("local", user.userName);
				connected = user.authenticated;
				PlayGamesPlatform.Log(connected ? "room connected with " + opponent : "room failed: not signed in");
				l.OnRoomSetupProgress(100f);
				l.OnRoomConnected(connected);
				if (connected && room == r) l.OnPeersConnected(new[] { opponent.ParticipantId });
			});
		}

		public List<Participant> GetConnectedParticipants()
		{
			return connected ? new List<Participant> { opponent, self } : new List<Participant>();
		}

		public Participant GetSelf() { return connected ? self : null; }

		public void SendMessage(bool reliable, string participantId, byte[] data)
		{
			if (participantId == opponent.ParticipantId) Echo(reliable, data);
		}

		public void SendMessageToAll(bool reliable, byte[] data) { Echo(reliable, data); }

		void Echo(bool reliable, byte[] data)
		{
			if (!connected) return;
			int r = room;
			RealTimeMultiplayerListener l = listener;
			byte[] copy = (byte[])data.Clone();
			PlayGamesPlatform.Post(() => { if (room == r) l.OnRealTimeMessageReceived(reliable, opponent.ParticipantId, copy); });
		}

		public void LeaveRoom()
		{
			RealTimeMultiplayerListener l = listener;
			room++;
			listener = null;
			connected = false;
			if (l == null) return;
			PlayGamesPlatform.Log("left room");
			PlayGamesPlatform.Post(l.OnLeftRoom);
		}
	}
}
