/*
 * Network message the server sends to clients to announce a game event, such as spawning, timing,
 * scoring, teams or disconnects. The wire format is the base message header, one EventType byte,
 * then a GameMessageGenericPayload with that event's parameters. Refurbish clears both fields so a
 * message object can be reused.
 */
using UnityEngine.Networking;

namespace FG.Common.Messages
{
	public class GameMessageServerEventGeneric : GameMessageBase, ICopyable<GameMessageServerEventGeneric>
	{
		public enum EventType : byte
		{
			NullEvent,
			AllPlayersSpawned,
			ForceClientDisconnect,
			GameTimeAddOvertime,
			GameTimeSynchronisation,
			JumbotronDisplay,
			MineTriggered,
			QueuedObjectsSpawned,
			RequiredQualifierCountUpdate,
			ServerDisconnecting,
			ServerEndingRound,
			InvokeRMIOnObject,
			SoloScoreUpdate,
			SquadsLevelMessage,
			StartIntroCameras,
			StartSubRound,
			TeamChanged,
			TeamScoreUpdate,
			UIOverlayAlertMessage,
			UICountdownMessage,
			DevToggleTimerPauseOn,
			ServerErrorMessage
		}

		public GameMessageGenericPayload Data;

		public EventType Type { get; set; }

		/// <summary>
		/// Resets the message to NullEvent with an empty payload. Data is a field, so Clear acts on
		/// the stored struct in place.
		/// </summary>
		public override void Refurbish()
		{
			Type = EventType.NullEvent;
			Data.Clear();
		}

		public GameMessageServerEventGeneric(EventType type)
			: base(EnumGameMessageType.GMT_SERVER_EVENT_GENERIC)
		{
			Type = type;
		}

		public GameMessageServerEventGeneric()
			: base(EnumGameMessageType.GMT_SERVER_EVENT_GENERIC)
		{
		}

		/// <summary>
		/// Struct assignment copies the payload's values, but its ObjectArray reference is shared
		/// with the original.
		/// </summary>
		public void CopyFrom(GameMessageServerEventGeneric original)
		{
			Type = original.Type;
			Data = original.Data;
		}

		/// <summary>
		/// The type byte is cast without a range check, then the payload is read in the order
		/// Serialize wrote it.
		/// </summary>
		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			Type = (EventType)reader.ReadByte();
			Data.Deserialize(reader);
			SanityCheckReader(reader);
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);
			writer.Write((byte)Type);
			Data.Serialize(writer);
			SanityCheckWriter(writer);
		}
	}
}
