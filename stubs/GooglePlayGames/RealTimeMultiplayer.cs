// Stands in for the Google Play Games plug-in's real-time multiplayer (PlayGamesPlatform.RealTime,
// RealTimeMultiplayerListener, Participant, Invitation, TurnBasedMatch). Plain stand-in with one
// opponent: creating or accepting a game connects, on the next frame, a room of two participants,
// "Opponent" and the player (OnRoomSetupProgress, OnRoomConnected(true), OnPeersConnected). The
// opponent is listed first, so it is the room's default host and the player the client whose ready
// signal starts a match. The opponent plays the other side of the game's tap battle in the plainest
// way, its answers arriving a frame later: it acknowledges pings, answers each monster ("MPM") with
// its own fixed one, answers the ready signal ("CRT") with the start ("BGN"), taps on its own at a
// steady rate through the round, then sends its count ("MPE") until the match is over, confirms the
// player's count ("MPK"), and once both counts are confirmed claims a win ("MPL") while it has more
// taps; it answers the player's "MPL" with "MPW". Packets are the game's: protocol version, 3-letter
// code, data. LeaveRoom raises OnLeftRoom on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;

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
		// The opponent's clock, as the game's own side runs it: its round opens 14.4 s after the start
		// (BattleManager's countdown) and lasts 10 s; 2 taps a second; resends every 0.2 s.
		const float TapsFrom = 14.4f, Round = 10f, TapRate = 2f, Resend = 0.2f;
		const byte PingSend = 2, PingAck = 4;
		// The opponent's monster, in the game's format (MonsterGenerator.GetMonsterJSONData), zipped.
		static readonly byte[] monster = Zip("{\"points\":500,\"monster_id\":1,\"resource_name\":\"Monster\",\"model\":\"I_MonsterModel_Type1\",\"accessories\":\"[]\"}");

		readonly Participant opponent = new Participant("opponent", "Opponent");
		Participant self;
		RealTimeMultiplayerListener listener;
		bool connected;
		// Counts rooms joined and left, so results posted for an earlier room are dropped.
		int room;
		// The opponent's match: its start (NaN before "BGN"), last resend, taps, the player's taps,
		// whether the player's end of time came, whether its own was confirmed, whether it is over.
		float start = float.NaN, sent;
		int taps, playerTaps;
		bool playerEnded, confirmed, over;

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Join(listener); }
		public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Join(listener); }
		public void AcceptFromInbox(RealTimeMultiplayerListener listener) { Join(listener); }
		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) { Join(listener); }

		void Join(RealTimeMultiplayerListener l)
		{
			int r = ++room;
			listener = l;
			connected = false;
			start = float.NaN; taps = playerTaps = 0; playerEnded = confirmed = over = false;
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
			if (participantId == opponent.ParticipantId) Receive(data);
		}

		public void SendMessageToAll(bool reliable, byte[] data) { Receive(data); }

		/// <summary>The opponent reads what the player sent.</summary>
		void Receive(byte[] data)
		{
			if (!connected) return;
			if (data.Length == 1)
			{
				if (data[0] == PingSend) Post(new[] { PingAck });
				return;
			}
			bool ended = Time.time >= start + TapsFrom + Round;
			switch (Encoding.ASCII.GetString(data, 1, 3))
			{
				case "MPM": Send("MPM", monster); break;
				case "CRT": start = Time.time; Send("BGN"); break;
				case "MPU": playerTaps = Math.Max(playerTaps, BitConverter.ToInt32(data, 4)); break;
				case "MPE":
					playerTaps = Math.Max(playerTaps, BitConverter.ToInt32(data, 4));
					playerEnded = true;
					if (ended) Send("MPK");
					break;
				case "MPK": confirmed = true; break;
				case "MPL": over = true; Send("MPW"); break;
				case "MPW": over = true; break;
			}
		}

		/// <summary>Each frame of a match: the opponent's taps, then its end of time and its claim of a win.</summary>
		internal void Tick()
		{
			if (!connected || float.IsNaN(start) || over) return;
			int now = (int)(Mathf.Clamp(Time.time - start - TapsFrom, 0, Round) * TapRate);
			if (now > taps) Send("MPU", BitConverter.GetBytes(taps = now));
			if (Time.time < start + TapsFrom + Round || Time.time < sent + Resend) return;
			sent = Time.time;
			Send("MPE", BitConverter.GetBytes(taps));
			if (confirmed && playerEnded && taps > playerTaps) Send("MPL");
		}

		void Send(string code, byte[] data = null)
		{
			Post(new byte[] { 1 }.Concat(Encoding.ASCII.GetBytes(code)).Concat(data ?? new byte[0]).ToArray());
		}

		void Post(byte[] data)
		{
			int r = room;
			RealTimeMultiplayerListener l = listener;
			PlayGamesPlatform.Post(() => { if (room == r) l.OnRealTimeMessageReceived(true, opponent.ParticipantId, data); });
		}

		static byte[] Zip(string text)
		{
			MemoryStream output = new MemoryStream();
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress)) gzip.Write(Encoding.ASCII.GetBytes(text));
			return output.ToArray();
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
