/*
 * Holds the server's reply to a connecting client: a response code, server and player ids, episode
 * and show identifiers, connection details, an optional cross-platform flag and the server clock.
 * Serialize and Deserialize walk the fields in the same fixed order, so a field added to one must
 * be added at the same place in the other. Refurbish empties every field for reuse.
 */
using System;
using FG.Common.ExtensionMethods;
using UnityEngine.Networking;

namespace FG.Common
{
	/// <summary> First GameMessage sent from the Server to a Client after connection </summary>
	public class GameMessageServerConnectedClient : GameMessageBase, ICopyable<GameMessageServerConnectedClient>
	{
		/// <summary>
		/// Sent as a 32-bit int, so these numeric values are part of the wire format; renumbering
		/// members changes what the other side decodes.
		/// </summary>
		public enum EnumConnectionResponse
		{
			ECT_SUCCESSFUL_PARTICIPANT = 0,
			ECT_SUCCESSFUL_SPECTATOR = 1,
			ECT_UNIQUE_ID_ALREADY_CONNECTED = 2,
			ECT_FAILED_CHECK_1 = 3,
			ECT_FAILED_CHECK_2 = 4,
			ECT_ENTRY_TOKEN_INVALID = 5,
			ECT_ENTRY_TOKEN_EXPIRED = 6,
			ECT_TICKET_UNKNOWN = 7,
			ECT_TICKET_CHECK_FAILED = 8,
			ECT_SERVER_NOT_READY = 9,
			ECT_ONLINE_GAME_ALREADY_STARTED = 10,
			ECT_REFUSED_ACCESS_TO_EPISODE = 11,
			ECT_SLOT_NOT_RESERVED = 12,
			LauncherVersionMismatch = 13, EventNotFound = 14, ParameterNotFound = 15, PartyNotFound = 16,
		};

		/// <summary>This will be a success or some kind of failed code</summary>
		public EnumConnectionResponse ResponseCode;
		public uint ServerId;
		public uint[] PlayerIds;
		public Guid EpisodeGuid = Guid.Empty;
		public string ShowId;
		public string ClientRemoteAddress;
		public string ServerSessionId;
		public string ServerBuildInfo;
		public DateTime ServerTime;
		public bool? IsCrossPlatform;

		public GameMessageServerConnectedClient() : 
			base(EnumGameMessageType.GMT_SERVER_CONNECTED_CLIENT) { }

		public void CopyFrom(GameMessageServerConnectedClient original)
		{
			ResponseCode = original.ResponseCode;
			ServerId = original.ServerId;
			// The array is shared, not copied, so both messages see later changes to its elements.
			PlayerIds = original.PlayerIds;
			EpisodeGuid = original.EpisodeGuid;
			ShowId = original.ShowId;
			ClientRemoteAddress = original.ClientRemoteAddress;
			IsCrossPlatform = original.IsCrossPlatform;
			ServerSessionId = original.ServerSessionId;
			ServerBuildInfo = original.ServerBuildInfo;
			ServerTime = original.ServerTime;
		}

		// Needs to get hold of some information from the server and game set-up
		public override void Refurbish() { 
			ResponseCode = EnumConnectionResponse.ECT_SUCCESSFUL_PARTICIPANT;
			ServerId = 0;
			PlayerIds = null;
			EpisodeGuid = Guid.Empty;
			ShowId = null;
			ClientRemoteAddress = null;
			IsCrossPlatform = null;
			ServerSessionId = null;
			ServerBuildInfo = null;
			ServerTime = default;
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			ResponseCode = (EnumConnectionResponse)reader.ReadInt32();
			ServerId = reader.ReadPackedUInt32();
			// The id count is a single byte, so at most 255 ids round-trip; Serialize casts Length
			// to byte, which for 256 ids sends 0 while still writing all 256 values.
			var playerIdsCount = reader.ReadByte();
			PlayerIds = new uint[playerIdsCount];
			for (int i = 0; i < playerIdsCount; i++) {
				PlayerIds[i] = reader.ReadPackedUInt32();
			}
			EpisodeGuid = reader.ReadGuid();
			ShowId = reader.ReadString();
			ClientRemoteAddress = reader.ReadString();
			// A presence flag comes before the value, so null is encoded as one false and a set
			// value as two booleans.
			bool hasCrossPlatform = reader.ReadBoolean();
			IsCrossPlatform = hasCrossPlatform ? (bool?) reader.ReadBoolean() : null;
			ServerSessionId = reader.ReadString();
			ServerBuildInfo = reader.ReadString();
			var serverTimeTicks = reader.ReadInt64();
			// ToBinary and FromBinary keep the DateTime's Kind together with its ticks.
			ServerTime = DateTime.FromBinary(serverTimeTicks);
			SanityCheckReader(reader);
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);
			writer.Write((int)ResponseCode);
			writer.WritePackedUInt32(ServerId);
			// PlayerIds must be non-null here; Refurbish sets it to null, so it has to be assigned
			// before sending.
			writer.Write((byte)PlayerIds.Length);
			foreach (var playerId in PlayerIds) {
				writer.WritePackedUInt32(playerId);
			}
			writer.Write(EpisodeGuid);
			writer.Write(ShowId);
			writer.Write(ClientRemoteAddress);
			writer.Write(IsCrossPlatform.HasValue);
			if (IsCrossPlatform.HasValue) {
				writer.Write(IsCrossPlatform.Value);
			}
			writer.Write(ServerSessionId);
			writer.Write(ServerBuildInfo);
			writer.Write(ServerTime.ToBinary());
			SanityCheckWriter(writer);
		}
	}
}
