/*
 * Converts lobby notification DTOs, and the `Message<T>` envelopes that carry them, to and from
 * protobuf wire format using protobuf-net's `ProtoReader` and `ProtoWriter`. Each `Write` emits
 * its fields in ascending tag order and skips null references. Each `Read` loops over field
 * headers and merges them into the instance it is given, or into a new one it creates. Envelope
 * methods put the body in field 1 as a length-prefixed nested message and call the body's own
 * `Read` or `Write` between a paired `StartSubItem` and `EndSubItem`, so nested messages recurse
 * through these overloads.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using FallGuys.Lobby.Protocol.Client.Notifications;
using Catapult.Protocol;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Private;
using FallGuys.Lobby.Protocol.Client.Lobbies.Modes.Debug;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
#pragma warning disable CS0612, CS1591
	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>
		/// Merges fields into `value`, which may be null. On the first field it builds the instance
		/// without running constructors or field initializers, so only fields present on the wire
		/// are set. `ReadFieldHeader` returns 0 at the end of the current sub-item or stream, which
		/// ends the loop.
		/// </summary>
		private static MemberLeftNotificationDto Read(MemberLeftNotificationDto value, ProtoReader source)
		{
			int field;
			while((field = source.ReadFieldHeader()) > 0)
			{
				if(value == null)
				{
					value = (MemberLeftNotificationDto)BclHelpers.GetUninitializedObject(typeof(MemberLeftNotificationDto));
					// Registers the freshly created object with the reader, immediately after
					// creating it and before any of its fields are read.
					ProtoReader.NoteObject(value, source);
				}
				string stringValue;
				switch(field)
				{
					case 1:
						stringValue = source.ReadString();
						// A null result leaves the existing value in place, so merging a second
						// segment does not clear `LobbyId`.
						if(stringValue != null)
						{
							value.LobbyId = stringValue;
						}
						break;
					case 2:
						stringValue = source.ReadString();
						if(stringValue != null)
						{
							value.MemberId = stringValue;
						}
						break;
					case 3:
						// If field 3 occurs more than once, the last value read replaces earlier
						// ones.
						value.NotificationId = source.ReadInt32();
						break;
					case 4:
						stringValue = source.ReadString();
						if(stringValue != null)
						{
							value.HostId = stringValue;
						}
						break;
					// Unrecognised field numbers are consumed and dropped, so extra fields do not
					// derail reading the ones that follow.
					default:
						source.SkipField();
						break;
				}
			}
			// Input with no fields still yields an instance, so this method never returns null.
			if(value == null)
			{
				value = (MemberLeftNotificationDto)BclHelpers.GetUninitializedObject(typeof(MemberLeftNotificationDto));
				ProtoReader.NoteObject(value, source);
			}
			return value;
		}

		/// <summary>
		/// The exact-type check rejects subclasses, because only this type's field layout is
		/// written here. A null `Body` writes nothing, producing an empty envelope.
		/// </summary>
		private static void Write(Message<MemberLeftNotificationDto> value, ProtoWriter dest)
		{
			if(value.GetType() != typeof(Message<MemberLeftNotificationDto>))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<MemberLeftNotificationDto>), value.GetType());
			}
			MemberLeftNotificationDto body = value.Body;
			if(body != null)
			{
				// The string wire type plus `StartSubItem` frames the body as a length-prefixed
				// nested message. The token must reach the matching `EndSubItem` so the length can
				// be completed.
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}

		private static Message<MemberLeftNotificationDto> Read(Message<MemberLeftNotificationDto> value, ProtoReader source)
		{
			int field;
			while((field = source.ReadFieldHeader()) > 0)
			{
				if(value == null)
				{
					value = (Message<MemberLeftNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<MemberLeftNotificationDto>));
					ProtoReader.NoteObject(value, source);
				}
				// Passing the current `Body` in means that several field-1 segments merge into one
				// body object rather than replacing it.
				if(field == 1)
				{
					MemberLeftNotificationDto current = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					MemberLeftNotificationDto body = Read(current, source);
					ProtoReader.EndSubItem(token, source);
					// `Read` always returns an instance, so `Body` is assigned whenever field 1
					// appears.
					if(body != null)
					{
						value.Body = body;
					}
				}
				else
				{
					source.SkipField();
				}
			}
			if(value == null)
			{
				value = (Message<MemberLeftNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<MemberLeftNotificationDto>));
				ProtoReader.NoteObject(value, source);
			}
			return value;
		}

		/// <summary>
		/// `NotificationId` is written even when it is 0. For example, 0 becomes header byte 0x18,
		/// which is (3 &lt;&lt; 3) | 0 for a varint, followed by 0x00, so the field is always
		/// present on the wire.
		/// </summary>
		private static void Write(MemberStateChangedNotificationDto value, ProtoWriter dest)
		{
			if(value.GetType() != typeof(MemberStateChangedNotificationDto))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(MemberStateChangedNotificationDto), value.GetType());
			}
			string lobbyId = value.LobbyId;
			if(lobbyId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				ProtoWriter.WriteString(lobbyId, dest);
			}
			LobbyMemberDto member = value.Member;
			if(member != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				// `Member` is nested as its own length-prefixed message and written by the
				// `LobbyMemberDto` overload.
				SubItemToken token = ProtoWriter.StartSubItem(member, dest);
				Write(member, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			int notificationId = value.NotificationId;
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(notificationId, dest);
		}

		/// <summary>
		/// Reads the same tags that the writer above emits and merges them into `value`, with the
		/// same lazy creation and skipping rules as the other readers.
		/// </summary>
		private static MemberStateChangedNotificationDto Read(MemberStateChangedNotificationDto value, ProtoReader source)
		{
			int field;
			while((field = source.ReadFieldHeader()) > 0)
			{
				if(value == null)
				{
					value = (MemberStateChangedNotificationDto)BclHelpers.GetUninitializedObject(typeof(MemberStateChangedNotificationDto));
					ProtoReader.NoteObject(value, source);
				}
				switch(field)
				{
					case 1:
						string lobbyId = source.ReadString();
						if(lobbyId != null)
						{
							value.LobbyId = lobbyId;
						}
						break;
					case 2:
						// The existing `Member` is handed to the nested reader so a repeated field
						// 2 merges into it.
						LobbyMemberDto current = value.Member;
						SubItemToken token = ProtoReader.StartSubItem(source);
						LobbyMemberDto member = Read(current, source);
						ProtoReader.EndSubItem(token, source);
						if(member != null)
						{
							value.Member = member;
						}
						break;
					case 3:
						value.NotificationId = source.ReadInt32();
						break;
					default:
						source.SkipField();
						break;
				}
			}
			if(value == null)
			{
				value = (MemberStateChangedNotificationDto)BclHelpers.GetUninitializedObject(typeof(MemberStateChangedNotificationDto));
				ProtoReader.NoteObject(value, source);
			}
			return value;
		}

		private static void Write(Message<MemberStateChangedNotificationDto> value, ProtoWriter dest)
		{
			if(value.GetType() != typeof(Message<MemberStateChangedNotificationDto>))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<MemberStateChangedNotificationDto>), value.GetType());
			}
			MemberStateChangedNotificationDto body = value.Body;
			if(body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}

		/// <summary>
		/// Reads the envelope. Field 1 is the only tag kept, and anything else is skipped.
		/// </summary>
		private static Message<MemberStateChangedNotificationDto> Read(Message<MemberStateChangedNotificationDto> value, ProtoReader source)
		{
			int field;
			while((field = source.ReadFieldHeader()) > 0)
			{
				if(value == null)
				{
					value = (Message<MemberStateChangedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<MemberStateChangedNotificationDto>));
					ProtoReader.NoteObject(value, source);
				}
				if(field == 1)
				{
					MemberStateChangedNotificationDto current = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					MemberStateChangedNotificationDto body = Read(current, source);
					ProtoReader.EndSubItem(token, source);
					if(body != null)
					{
						value.Body = body;
					}
				}
				else
				{
					source.SkipField();
				}
			}
			if(value == null)
			{
				value = (Message<MemberStateChangedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<MemberStateChangedNotificationDto>));
				ProtoReader.NoteObject(value, source);
			}
			return value;
		}

		/// <summary>
		/// Writes the "shows selected" notification. Null references are skipped, but
		/// `NotificationId` and `LobbyType` are always emitted.
		/// </summary>
		private static void Write(ShowsSelectedNotificationDto value, ProtoWriter dest)
		{
			if(value.GetType() != typeof(ShowsSelectedNotificationDto))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(ShowsSelectedNotificationDto), value.GetType());
			}
			string lobbyId = value.LobbyId;
			if(lobbyId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				ProtoWriter.WriteString(lobbyId, dest);
			}
			List<string> showIds = value.ShowIds;
			if(showIds != null)
			{
				List<string> list = showIds;
				// The list is written as repeated, unpacked entries, with one field-2 header per
				// item. For example, `["a","b"]` produces 0x12 'a' header then 0x12 'b' header,
				// where 0x12 = (2 << 3) | 2. An empty list writes nothing and looks the same on
				// the wire as null.
				foreach(string item in list)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
					ProtoWriter.WriteString(item, dest);
				}
			}
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.NotificationId, dest);
			string showId = value.ShowId;
			if(showId != null)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
				ProtoWriter.WriteString(showId, dest);
			}
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
			// The enum is sent as its underlying integer in a varint.
			ProtoWriter.WriteInt32((int)value.LobbyType, dest);
			PrivateLobbyConfigDto privateLobbyConfig = value.PrivateLobbyConfig;
			if(privateLobbyConfig != null)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(privateLobbyConfig, dest);
				Write(privateLobbyConfig, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
			DebugLobbyConfigDto debugLobbyConfig = value.DebugLobbyConfig;
			if(debugLobbyConfig != null)
			{
				ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
				// `token4` is a separate token for the debug config's sub-item and is closed
				// before the method returns.
				SubItemToken token4 = ProtoWriter.StartSubItem(debugLobbyConfig, dest);
				Write(debugLobbyConfig, dest);
				ProtoWriter.EndSubItem(token4, dest);
			}
		}

		/// <summary>
		/// Reads the "shows selected" notification. Repeated show IDs are appended to any list
		/// already present, and nested configs merge into existing ones.
		/// </summary>
		private static ShowsSelectedNotificationDto Read(ShowsSelectedNotificationDto value, ProtoReader source)
		{
			int field;
			while((field = source.ReadFieldHeader()) > 0)
			{
				if(value == null)
				{
					value = (ShowsSelectedNotificationDto)BclHelpers.GetUninitializedObject(typeof(ShowsSelectedNotificationDto));
					ProtoReader.NoteObject(value, source);
				}
				string stringValue;
				SubItemToken token;
				switch(field)
				{
					case 1:
						stringValue = source.ReadString();
						if(stringValue != null)
						{
							value.LobbyId = stringValue;
						}
						break;
					case 2:
						// Items are appended to the existing list, and a new list is created only
						// when none exists.
						List<string> existing = value.ShowIds;
						List<string> showIds = existing;
						if(showIds == null)
						{
							showIds = new List<string>();
						}
						int fieldNumber = source.FieldNumber;
						// `TryReadFieldHeader` consumes the next header only if it repeats this
						// field number, so consecutive items are read in one pass. For example,
						// tags 2,2,3,2 read two items here, and the later 2 re-enters this case
						// and appends a third.
						do
						{
							showIds.Add(source.ReadString());
						}
						while(source.TryReadFieldHeader(fieldNumber));
						// The setter is called only when a new list was created, because appending
						// already updated an existing list in place.
						if(existing != showIds)
						{
							value.ShowIds = showIds;
						}
						break;
					case 3:
						value.NotificationId = source.ReadInt32();
						break;
					case 4:
						stringValue = source.ReadString();
						if(stringValue != null)
						{
							value.ShowId = stringValue;
						}
						break;
					case 5:
						// The integer is cast directly, so `LobbyType` holds whatever number was
						// sent.
						value.LobbyType = (LobbyType)source.ReadInt32();
						break;
					case 6:
						PrivateLobbyConfigDto currentPrivate = value.PrivateLobbyConfig;
						// `token` is declared once outside the switch and reused by cases 6 and 7.
						// Each case opens and closes its own sub-item before breaking.
						token = ProtoReader.StartSubItem(source);
						PrivateLobbyConfigDto privateConfig = Read(currentPrivate, source);
						ProtoReader.EndSubItem(token, source);
						if(privateConfig != null)
						{
							value.PrivateLobbyConfig = privateConfig;
						}
						break;
					case 7:
						DebugLobbyConfigDto currentDebug = value.DebugLobbyConfig;
						token = ProtoReader.StartSubItem(source);
						DebugLobbyConfigDto debugConfig = Read(currentDebug, source);
						ProtoReader.EndSubItem(token, source);
						if(debugConfig != null)
						{
							value.DebugLobbyConfig = debugConfig;
						}
						break;
					default:
						source.SkipField();
						break;
				}
			}
			if(value == null)
			{
				value = (ShowsSelectedNotificationDto)BclHelpers.GetUninitializedObject(typeof(ShowsSelectedNotificationDto));
				ProtoReader.NoteObject(value, source);
			}
			return value;
		}

		/// <summary>
		/// Writes the envelope around a "shows selected" body, with the same exact-type check and
		/// null-body rule as the other envelope writers.
		/// </summary>
		private static void Write(Message<ShowsSelectedNotificationDto> value, ProtoWriter dest)
		{
			if(value.GetType() != typeof(Message<ShowsSelectedNotificationDto>))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<ShowsSelectedNotificationDto>), value.GetType());
			}
			ShowsSelectedNotificationDto body = value.Body;
			if(body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(body, dest);
				Write(body, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}

		/// <summary>
		/// Reads the envelope, merging field 1 into the current body through the reader above.
		/// </summary>
		private static Message<ShowsSelectedNotificationDto> Read(Message<ShowsSelectedNotificationDto> value, ProtoReader source)
		{
			int field;
			while((field = source.ReadFieldHeader()) > 0)
			{
				if(value == null)
				{
					value = (Message<ShowsSelectedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<ShowsSelectedNotificationDto>));
					ProtoReader.NoteObject(value, source);
				}
				if(field == 1)
				{
					ShowsSelectedNotificationDto current = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(source);
					ShowsSelectedNotificationDto body = Read(current, source);
					ProtoReader.EndSubItem(token, source);
					if(body != null)
					{
						value.Body = body;
					}
				}
				else
				{
					source.SkipField();
				}
			}
			if(value == null)
			{
				value = (Message<ShowsSelectedNotificationDto>)BclHelpers.GetUninitializedObject(typeof(Message<ShowsSelectedNotificationDto>));
				ProtoReader.NoteObject(value, source);
			}
			return value;
		}

		/// <summary>
		/// Writes the cancel command. Its only field is `LobbyId` under tag 1, so a null `LobbyId`
		/// produces an empty message.
		/// </summary>
		private static void Write(CancelMatchmakingCommand value, ProtoWriter dest)
		{
			if(value.GetType() != typeof(CancelMatchmakingCommand))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(CancelMatchmakingCommand), value.GetType());
			}
			string lobbyId = value.LobbyId;
			if(lobbyId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				ProtoWriter.WriteString(lobbyId, dest);
			}
		}
	}
#pragma warning restore CS0612, CS1591
