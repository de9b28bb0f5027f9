/*
 * Converts four matchmaking message types, and the Message<T> envelope around each, to and from
 * the protobuf wire format through protobuf-net's ProtoReader and ProtoWriter. Every type has a
 * Write and Read pair selected by overload. The envelope Write puts the body in field 1 as a
 * length-delimited sub-item and hands it to the body type's Write. The envelope Read opens that
 * sub-item and calls the body type's Read, passing the envelope's current Body so incoming fields
 * merge into it. Each Read creates its target only when first needed, skips field numbers it does
 * not know, and never returns null.
 */
using System;
using System.Collections.Concurrent;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client.Notifications;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Match.Protocol.Client;
using FallGuys.Player.Protocol.Client;
using FallGuys.Store.Protocol.Client;
using Catapult.Modules.Items.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using Catapult.Services.Login.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;
using Matchmaking = FallGuys.Lobby.Protocol.Client.Matchmaking;

	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>
		/// Fills obj from the reader, or a new instance when obj is null, so a caller can merge a
		/// payload into an existing object. Only field 1 (LobbyId) is recognised.
		/// </summary>
		private static Matchmaking.CancelMatchmakingCommand Read(Matchmaking.CancelMatchmakingCommand obj, ProtoReader reader)
		{
			// ReadFieldHeader returns 0 at the end of the current message or sub-item, and that
			// ends the loop.
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						// GetUninitializedObject builds the instance without running any
						// constructor, so each property starts at its type default (null, 0).
						// NoteObject then registers the new instance with the reader.
						Matchmaking.CancelMatchmakingCommand created = (Matchmaking.CancelMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(Matchmaking.CancelMatchmakingCommand));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					string lobbyId = reader.ReadString();
					// A null string leaves any LobbyId already on a passed-in obj unchanged.
					if (lobbyId != null)
					{
						obj.LobbyId = lobbyId;
					}
					break;
				// An unrecognised field number still forces the object to exist. SkipField then
				// consumes that field's payload according to its wire type, so the next header
				// read starts at the right byte.
				default:
					if (obj == null)
					{
						Matchmaking.CancelMatchmakingCommand created = (Matchmaking.CancelMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(Matchmaking.CancelMatchmakingCommand));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					reader.SkipField();
					break;
				}
			}
			// Reached with obj still null only when no field was read, for example a zero-length
			// body. The result is then an empty instance with LobbyId null.
			if (obj == null)
			{
				Matchmaking.CancelMatchmakingCommand created = (Matchmaking.CancelMatchmakingCommand)BclHelpers.GetUninitializedObject(typeof(Matchmaking.CancelMatchmakingCommand));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}

		/// <summary>
		/// Writes the envelope, whose only field is the body. msg must be non-null because GetType
		/// is called on it.
		/// </summary>
		private static void Write(Message<Matchmaking.CancelMatchmakingCommand> msg, ProtoWriter writer)
		{
			// Only the exact envelope type is accepted, because this writer knows no fields beyond
			// Body and a subtype's extra data would be silently lost.
			if (!object.ReferenceEquals(msg.GetType(), typeof(Message<Matchmaking.CancelMatchmakingCommand>)))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<Matchmaking.CancelMatchmakingCommand>), msg.GetType());
			}
			Matchmaking.CancelMatchmakingCommand body = msg.Body;
			// With a null Body nothing is written, so the envelope is zero bytes. Reading it back
			// gives an envelope whose Body was never set.
			if (body != null)
			{
				// WireType.String marks the field as length-delimited. For field 1 the header byte
				// is (1<<3)|2 = 0x0A.
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				// StartSubItem and EndSubItem bracket the nested write so that the length prefix
				// covers exactly the body's bytes. The token must be handed back to EndSubItem
				// after the nested Write returns.
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}

		/// <summary>
		/// Reads an envelope, merging into obj when one is supplied. Field 1 is the only recognised
		/// field.
		/// </summary>
		private static Message<Matchmaking.CancelMatchmakingCommand> Read(Message<Matchmaking.CancelMatchmakingCommand> obj, ProtoReader reader)
		{
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						Message<Matchmaking.CancelMatchmakingCommand> created = (Message<Matchmaking.CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.CancelMatchmakingCommand>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// The existing Body is passed down, so a repeated field 1 or a pre-filled
					// envelope merges into the same body instead of replacing it.
					Matchmaking.CancelMatchmakingCommand body = obj.Body;
					// StartSubItem limits the reader to the sub-item's declared length, so the
					// nested loop stops at its end. EndSubItem restores the outer limit and must
					// follow the nested Read.
					SubItemToken token = ProtoReader.StartSubItem(reader);
					Matchmaking.CancelMatchmakingCommand read = Read(body, reader);
					ProtoReader.EndSubItem(token, reader);
					Matchmaking.CancelMatchmakingCommand result = read;
					// The nested Read shown above always returns an instance, so Body is always
					// assigned here.
					if (result != null)
					{
						obj.Body = result;
					}
					break;
				default:
					if (obj == null)
					{
						Message<Matchmaking.CancelMatchmakingCommand> created = (Message<Matchmaking.CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.CancelMatchmakingCommand>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					reader.SkipField();
					break;
				}
			}
			if (obj == null)
			{
				Message<Matchmaking.CancelMatchmakingCommand> created = (Message<Matchmaking.CancelMatchmakingCommand>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.CancelMatchmakingCommand>));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}

		/// <summary>
		/// Writes LobbyId as field 1, Episode as field 2 and NotificationId as field 3. obj must be
		/// non-null and of exactly this type.
		/// </summary>
		private static void Write(Matchmaking.EpisodeStartingNotificationDto obj, ProtoWriter writer)
		{
			if (!object.ReferenceEquals(obj.GetType(), typeof(Matchmaking.EpisodeStartingNotificationDto)))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Matchmaking.EpisodeStartingNotificationDto), obj.GetType());
			}
			string lobbyId = obj.LobbyId;
			// LobbyId is omitted when null, so a reader sees the field as absent rather than
			// empty.
			if (lobbyId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(lobbyId, writer);
			}
			EpisodeDto episode = obj.Episode;
			if (episode != null)
			{
				// Episode is nested with the same length-delimited bracket as the envelope body,
				// using the EpisodeDto Write overload.
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(episode, writer);
				Write(episode, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
			int notificationId = obj.NotificationId;
			// NotificationId is written unconditionally, even when 0. For example, the value 5
			// produces header (3<<3)|0 = 0x18 followed by the varint 0x05.
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteInt32(notificationId, writer);
		}

		/// <summary>
		/// Field numbers 1 to 3 here must stay in step with the Write above; a mismatch would route
		/// values to the wrong properties.
		/// </summary>
		private static Matchmaking.EpisodeStartingNotificationDto Read(Matchmaking.EpisodeStartingNotificationDto obj, ProtoReader reader)
		{
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						Matchmaking.EpisodeStartingNotificationDto created = (Matchmaking.EpisodeStartingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.EpisodeStartingNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					string lobbyId = reader.ReadString();
					if (lobbyId != null)
					{
						obj.LobbyId = lobbyId;
					}
					break;
				case 2:
					if (obj == null)
					{
						Matchmaking.EpisodeStartingNotificationDto created = (Matchmaking.EpisodeStartingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.EpisodeStartingNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// The Episode already on obj is handed to the nested Read, so a repeated field
					// 2 merges into one EpisodeDto.
					EpisodeDto episode = obj.Episode;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					EpisodeDto read = Read(episode, reader);
					ProtoReader.EndSubItem(token, reader);
					EpisodeDto result = read;
					// Episode changes only when the nested Read returns a non-null value;
					// otherwise the prior value stays.
					if (result != null)
					{
						obj.Episode = result;
					}
					break;
				case 3:
					if (obj == null)
					{
						Matchmaking.EpisodeStartingNotificationDto created = (Matchmaking.EpisodeStartingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.EpisodeStartingNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// The integer is assigned without a null check, so if field 3 appears more
					// than once the last value wins.
					int readNotificationId = reader.ReadInt32();
					obj.NotificationId = readNotificationId;
					break;
				default:
					if (obj == null)
					{
						Matchmaking.EpisodeStartingNotificationDto created = (Matchmaking.EpisodeStartingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.EpisodeStartingNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// Skipped fields are discarded, so nothing from them survives a later
					// re-serialisation.
					reader.SkipField();
					break;
				}
			}
			// An empty payload still yields an instance: LobbyId and Episode null, NotificationId
			// 0.
			if (obj == null)
			{
				Matchmaking.EpisodeStartingNotificationDto created = (Matchmaking.EpisodeStartingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.EpisodeStartingNotificationDto));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}

		/// <summary>
		/// Same envelope layout as the other Message writers. The body goes to field 1, and a null
		/// Body writes nothing.
		/// </summary>
		private static void Write(Message<Matchmaking.EpisodeStartingNotificationDto> msg, ProtoWriter writer)
		{
			if (!object.ReferenceEquals(msg.GetType(), typeof(Message<Matchmaking.EpisodeStartingNotificationDto>)))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<Matchmaking.EpisodeStartingNotificationDto>), msg.GetType());
			}
			Matchmaking.EpisodeStartingNotificationDto body = msg.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}

		/// <summary>
		/// The body is read inside a sub-item limit, so its fields cannot run past the envelope's
		/// length prefix.
		/// </summary>
		private static Message<Matchmaking.EpisodeStartingNotificationDto> Read(Message<Matchmaking.EpisodeStartingNotificationDto> obj, ProtoReader reader)
		{
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						Message<Matchmaking.EpisodeStartingNotificationDto> created = (Message<Matchmaking.EpisodeStartingNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.EpisodeStartingNotificationDto>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					Matchmaking.EpisodeStartingNotificationDto body = obj.Body;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					Matchmaking.EpisodeStartingNotificationDto read = Read(body, reader);
					ProtoReader.EndSubItem(token, reader);
					Matchmaking.EpisodeStartingNotificationDto result = read;
					if (result != null)
					{
						obj.Body = result;
					}
					break;
				default:
					if (obj == null)
					{
						Message<Matchmaking.EpisodeStartingNotificationDto> created = (Message<Matchmaking.EpisodeStartingNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.EpisodeStartingNotificationDto>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					reader.SkipField();
					break;
				}
			}
			if (obj == null)
			{
				Message<Matchmaking.EpisodeStartingNotificationDto> created = (Message<Matchmaking.EpisodeStartingNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.EpisodeStartingNotificationDto>));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}

		/// <summary>
		/// Writes two fields, LobbyId as 1 and NotificationId as 2. Unlike the episode
		/// notification, NotificationId uses field 2 here.
		/// </summary>
		private static void Write(Matchmaking.HostCancelledMatchmakingNotificationDto obj, ProtoWriter writer)
		{
			if (!object.ReferenceEquals(obj.GetType(), typeof(Matchmaking.HostCancelledMatchmakingNotificationDto)))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Matchmaking.HostCancelledMatchmakingNotificationDto), obj.GetType());
			}
			string lobbyId = obj.LobbyId;
			if (lobbyId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(lobbyId, writer);
			}
			// Always emitted; header byte (2<<3)|0 = 0x10, then the varint value.
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(obj.NotificationId, writer);
		}

		/// <summary>
		/// Reads field 1 as LobbyId and field 2 as NotificationId. Anything else is skipped.
		/// </summary>
		private static Matchmaking.HostCancelledMatchmakingNotificationDto Read(Matchmaking.HostCancelledMatchmakingNotificationDto obj, ProtoReader reader)
		{
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						Matchmaking.HostCancelledMatchmakingNotificationDto created = (Matchmaking.HostCancelledMatchmakingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.HostCancelledMatchmakingNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					string lobbyId = reader.ReadString();
					if (lobbyId != null)
					{
						obj.LobbyId = lobbyId;
					}
					break;
				case 2:
					if (obj == null)
					{
						Matchmaking.HostCancelledMatchmakingNotificationDto created = (Matchmaking.HostCancelledMatchmakingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.HostCancelledMatchmakingNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// Overwrites NotificationId on a passed-in obj, while an absent field 2 keeps
					// the existing value.
					int readNotificationId = reader.ReadInt32();
					obj.NotificationId = readNotificationId;
					break;
				default:
					if (obj == null)
					{
						Matchmaking.HostCancelledMatchmakingNotificationDto created = (Matchmaking.HostCancelledMatchmakingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.HostCancelledMatchmakingNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					reader.SkipField();
					break;
				}
			}
			// Guarantees a non-null result even when the sub-item had no fields.
			if (obj == null)
			{
				Matchmaking.HostCancelledMatchmakingNotificationDto created = (Matchmaking.HostCancelledMatchmakingNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.HostCancelledMatchmakingNotificationDto));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}

		/// <summary>
		/// Envelope writer for the host-cancelled notification. Only the exact Message type passes
		/// the type check.
		/// </summary>
		private static void Write(Message<Matchmaking.HostCancelledMatchmakingNotificationDto> msg, ProtoWriter writer)
		{
			if (!object.ReferenceEquals(msg.GetType(), typeof(Message<Matchmaking.HostCancelledMatchmakingNotificationDto>)))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<Matchmaking.HostCancelledMatchmakingNotificationDto>), msg.GetType());
			}
			Matchmaking.HostCancelledMatchmakingNotificationDto body = msg.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}

		/// <summary>
		/// Envelope reader. The nested Read receives the current Body so that fields merge into it.
		/// </summary>
		private static Message<Matchmaking.HostCancelledMatchmakingNotificationDto> Read(Message<Matchmaking.HostCancelledMatchmakingNotificationDto> obj, ProtoReader reader)
		{
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						Message<Matchmaking.HostCancelledMatchmakingNotificationDto> created = (Message<Matchmaking.HostCancelledMatchmakingNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.HostCancelledMatchmakingNotificationDto>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					Matchmaking.HostCancelledMatchmakingNotificationDto body = obj.Body;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Reads up to the limit set by StartSubItem, then control returns here so
					// EndSubItem can restore the outer limit.
					Matchmaking.HostCancelledMatchmakingNotificationDto read = Read(body, reader);
					ProtoReader.EndSubItem(token, reader);
					Matchmaking.HostCancelledMatchmakingNotificationDto result = read;
					if (result != null)
					{
						obj.Body = result;
					}
					break;
				default:
					if (obj == null)
					{
						Message<Matchmaking.HostCancelledMatchmakingNotificationDto> created = (Message<Matchmaking.HostCancelledMatchmakingNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.HostCancelledMatchmakingNotificationDto>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					reader.SkipField();
					break;
				}
			}
			if (obj == null)
			{
				Message<Matchmaking.HostCancelledMatchmakingNotificationDto> created = (Message<Matchmaking.HostCancelledMatchmakingNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.HostCancelledMatchmakingNotificationDto>));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}

		/// <summary>
		/// Same two-field layout as the host-cancelled notification. For example, LobbyId "ab" with
		/// NotificationId 7 encodes as 0A 02 61 62 10 07.
		/// </summary>
		private static void Write(Matchmaking.MatchmakingFailedNotificationDto obj, ProtoWriter writer)
		{
			if (!object.ReferenceEquals(obj.GetType(), typeof(Matchmaking.MatchmakingFailedNotificationDto)))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Matchmaking.MatchmakingFailedNotificationDto), obj.GetType());
			}
			string lobbyId = obj.LobbyId;
			if (lobbyId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(lobbyId, writer);
			}
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(obj.NotificationId, writer);
		}

		/// <summary>
		/// Mirrors the Write above field for field. A null obj is replaced by a constructor-less
		/// instance on the first header or at the end.
		/// </summary>
		private static Matchmaking.MatchmakingFailedNotificationDto Read(Matchmaking.MatchmakingFailedNotificationDto obj, ProtoReader reader)
		{
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						Matchmaking.MatchmakingFailedNotificationDto created = (Matchmaking.MatchmakingFailedNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.MatchmakingFailedNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					string lobbyId = reader.ReadString();
					if (lobbyId != null)
					{
						obj.LobbyId = lobbyId;
					}
					break;
				case 2:
					if (obj == null)
					{
						Matchmaking.MatchmakingFailedNotificationDto created = (Matchmaking.MatchmakingFailedNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.MatchmakingFailedNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// A varint too large for Int32 is handled by ReadInt32 inside protobuf-net,
					// not by this method.
					int readNotificationId = reader.ReadInt32();
					obj.NotificationId = readNotificationId;
					break;
				default:
					if (obj == null)
					{
						Matchmaking.MatchmakingFailedNotificationDto created = (Matchmaking.MatchmakingFailedNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.MatchmakingFailedNotificationDto));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// Fields outside 1 and 2 are consumed and dropped.
					reader.SkipField();
					break;
				}
			}
			// Covers the case where no field was read, so callers never receive null.
			if (obj == null)
			{
				Matchmaking.MatchmakingFailedNotificationDto created = (Matchmaking.MatchmakingFailedNotificationDto)BclHelpers.GetUninitializedObject(typeof(Matchmaking.MatchmakingFailedNotificationDto));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}

		/// <summary>
		/// Envelope writer for the failed-matchmaking notification, with the body as
		/// length-delimited field 1.
		/// </summary>
		private static void Write(Message<Matchmaking.MatchmakingFailedNotificationDto> msg, ProtoWriter writer)
		{
			if (!object.ReferenceEquals(msg.GetType(), typeof(Message<Matchmaking.MatchmakingFailedNotificationDto>)))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<Matchmaking.MatchmakingFailedNotificationDto>), msg.GetType());
			}
			Matchmaking.MatchmakingFailedNotificationDto body = msg.Body;
			if (body != null)
			{
				// The header is written before StartSubItem, because the sub-item's length prefix
				// must directly follow its field header.
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}

		/// <summary>
		/// Envelope reader. Only field 1 carries data, and anything else is skipped.
		/// </summary>
		private static Message<Matchmaking.MatchmakingFailedNotificationDto> Read(Message<Matchmaking.MatchmakingFailedNotificationDto> obj, ProtoReader reader)
		{
			while (reader.ReadFieldHeader() > 0)
			{
				switch (reader.FieldNumber)
				{
				case 1:
					if (obj == null)
					{
						Message<Matchmaking.MatchmakingFailedNotificationDto> created = (Message<Matchmaking.MatchmakingFailedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.MatchmakingFailedNotificationDto>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					Matchmaking.MatchmakingFailedNotificationDto body = obj.Body;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					Matchmaking.MatchmakingFailedNotificationDto read = Read(body, reader);
					ProtoReader.EndSubItem(token, reader);
					Matchmaking.MatchmakingFailedNotificationDto result = read;
					if (result != null)
					{
						// The body is assigned only when the nested Read returns one, which it
						// always does for this type.
						obj.Body = result;
					}
					break;
				default:
					if (obj == null)
					{
						Message<Matchmaking.MatchmakingFailedNotificationDto> created = (Message<Matchmaking.MatchmakingFailedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.MatchmakingFailedNotificationDto>));
						ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					reader.SkipField();
					break;
				}
			}
			// An empty envelope still produces a Message instance whose Body is unset.
			if (obj == null)
			{
				Message<Matchmaking.MatchmakingFailedNotificationDto> created = (Message<Matchmaking.MatchmakingFailedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<Matchmaking.MatchmakingFailedNotificationDto>));
				ProtoReader.NoteObject(created, reader);
				obj = created;
			}
			return obj;
		}
	}
