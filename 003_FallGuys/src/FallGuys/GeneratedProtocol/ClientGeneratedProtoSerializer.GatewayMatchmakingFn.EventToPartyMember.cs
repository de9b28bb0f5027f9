/*
 * Serializes and deserializes matchmaking payloads with protobuf-net: EventDto,
 * GetPlayerMatchmakingTokenQuery, the MatchmakingResult enum and PartyMemberDto, plus a Message<T>
 * envelope that carries each one as field 1. Write methods reject exact-type mismatches, then emit
 * fields in ascending field-number order and leave out null strings and null lists. Nested bodies
 * are written and read between a StartSubItem/EndSubItem pair, so the length prefix matches the
 * bytes. Most Read methods loop over field headers until a zero header ends the current message.
 * They create the target lazily without a constructor, register it with NoteObject, skip unknown
 * fields and return an empty instance for an empty payload.
 */
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Fn;
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

	public sealed partial class ClientGeneratedProtoSerializer : TypeModel
	{
		/// <summary>
		/// Reads fields until ReadFieldHeader returns 0, which ends this sub-message or the stream.
		/// A null value is created only once a field arrives, using GetUninitializedObject, so no
		/// constructor or field initializer runs. NoteObject registers the new object with the
		/// reader before any field is stored.
		/// </summary>
		private static EventDto Read(EventDto value, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				string stringValue;
				// Field 1 is Name, 2 is Timestamp and 3 is Status. A null string leaves the
				// property untouched, so reading into an existing object keeps its earlier value.
				if (field == 1) {
					if (value == null) {
						EventDto eventDto = (EventDto)BclHelpers.GetUninitializedObject(typeof(EventDto));
						ProtoReader.NoteObject(eventDto, reader);
						value = eventDto;
					}
					stringValue = reader.ReadString();
					if (stringValue != null) {
						value.Name = stringValue;
					}
				} else if (field == 2) {
					if (value == null) {
						EventDto eventDto2 = (EventDto)BclHelpers.GetUninitializedObject(typeof(EventDto));
						ProtoReader.NoteObject(eventDto2, reader);
						value = eventDto2;
					}
					// BclHelpers.ReadDateTime decodes protobuf-net's own DateTime encoding, so the
					// writer must use the matching BclHelpers form.
					DateTime dateTime = BclHelpers.ReadDateTime(reader);
					value.Timestamp = dateTime;
				} else if (field == 3) {
					if (value == null) {
						EventDto eventDto3 = (EventDto)BclHelpers.GetUninitializedObject(typeof(EventDto));
						ProtoReader.NoteObject(eventDto3, reader);
						value = eventDto3;
					}
					stringValue = reader.ReadString();
					if (stringValue != null) {
						value.Status = stringValue;
					}
				} else {
					// Field numbers other than 1–3 are skipped rather than rejected, so extra
					// fields from a sender don't break parsing. The object is still created here.
					if (value == null) {
						EventDto eventDto4 = (EventDto)BclHelpers.GetUninitializedObject(typeof(EventDto));
						ProtoReader.NoteObject(eventDto4, reader);
						value = eventDto4;
					}
					reader.SkipField();
				}
			}
			// A payload with no fields still returns a non-null EventDto, so callers never get
			// null back from this method.
			if (value == null) {
				EventDto eventDto5 = (EventDto)BclHelpers.GetUninitializedObject(typeof(EventDto));
				ProtoReader.NoteObject(eventDto5, reader);
				value = eventDto5;
			}
			return value;
		}

		/// <summary>
		/// Any subclass of Message&lt;EventDto&gt; is rejected, because only this exact layout is
		/// encoded. A null Body writes no bytes at all, and reading that empty message leaves Body
		/// unset.
		/// </summary>
		private static void Write(Message<EventDto> value, ProtoWriter writer)
		{
			if (value.GetType() != typeof(Message<EventDto>)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<EventDto>), value.GetType());
			}
			EventDto body = value.Body;
			if (body != null) {
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				// The token from StartSubItem must go back to EndSubItem after the nested write.
				// That is how the length prefix of this field-1 string-wire value gets fixed.
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}

		private static Message<EventDto> Read(Message<EventDto> value, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Message<EventDto> message = (Message<EventDto>)BclHelpers.GetUninitializedObject(typeof(Message<EventDto>));
						ProtoReader.NoteObject(message, reader);
						value = message;
					}
					reader.SkipField();
				} else {
					if (value == null) {
						Message<EventDto> message2 = (Message<EventDto>)BclHelpers.GetUninitializedObject(typeof(Message<EventDto>));
						ProtoReader.NoteObject(message2, reader);
						value = message2;
					}
					// The existing Body is passed into Read, so a second field-1 occurrence merges
					// into the same EventDto instead of replacing it.
					EventDto body = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					EventDto eventDto = Read(body, reader);
					ProtoReader.EndSubItem(token, reader);
					EventDto eventDto2 = eventDto;
					if (eventDto2 != null) {
						value.Body = eventDto2;
					}
				}
			}
			if (value == null) {
				Message<EventDto> message3 = (Message<EventDto>)BclHelpers.GetUninitializedObject(typeof(Message<EventDto>));
				ProtoReader.NoteObject(message3, reader);
				value = message3;
			}
			return value;
		}

		/// <summary>
		/// Fields are written as 1, 2, 3, 4, 6, 7, 8, and number 5 is never used. Each list element
		/// gets its own header, so lists go out as repeated, unpacked entries.
		/// </summary>
		private static void Write(GetPlayerMatchmakingTokenQuery value, ProtoWriter writer)
		{
			if (value.GetType() != typeof(GetPlayerMatchmakingTokenQuery)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(GetPlayerMatchmakingTokenQuery), value.GetType());
			}
			List<string> showIds = value.ShowIds;
			if (showIds != null) {
				foreach (string prop in showIds) {
					ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
					ProtoWriter.WriteString(prop, writer);
				}
			}
			string poolId = value.PoolId;
			if (poolId != null) {
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(poolId, writer);
			}
			List<string> otherPartyMemberIds = value.OtherPartyMemberIds;
			if (otherPartyMemberIds != null) {
				foreach (string prop2 in otherPartyMemberIds) {
					ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
					ProtoWriter.WriteString(prop2, writer);
				}
			}
			bool crossplayEnabled = value.CrossplayEnabled;
			// CrossplayEnabled is always written, even when false, unlike the strings and lists,
			// which are omitted when null.
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(crossplayEnabled, writer);
			string regionId = value.RegionId;
			if (regionId != null) {
				ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
				ProtoWriter.WriteString(regionId, writer);
			}
			string profileId = value.ProfileId;
			if (profileId != null) {
				ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
				ProtoWriter.WriteString(profileId, writer);
			}
			List<PartyMemberDto> otherPartyMembers = value.OtherPartyMembers;
			if (otherPartyMembers != null) {
				// Each party member becomes a length-delimited sub-message under field 8, encoded
				// by Write(PartyMemberDto).
				foreach (PartyMemberDto body in otherPartyMembers) {
					ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
					SubItemToken token = ProtoWriter.StartSubItem(body, writer);
					Write(body, writer);
					ProtoWriter.EndSubItem(token, writer);
				}
			}
		}

		/// <summary>
		/// Has the same lazy-creation and skip rules as the EventDto reader. Field 5 has no branch,
		/// so it falls through to SkipField.
		/// </summary>
		private static GetPlayerMatchmakingTokenQuery Read(GetPlayerMatchmakingTokenQuery value, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				List<string> list;
				List<string> list2;
				int fieldNumber;
				string stringValue;
				if (field == 1) {
					if (value == null) {
						GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery, reader);
						value = getPlayerMatchmakingTokenQuery;
					}
					// list2 keeps the original reference. If ShowIds was null, a new list is
					// filled and assigned back. If it already existed, items are appended in place
					// and the setter is not called. Example: ShowIds ["a"] plus two field-1
					// entries yields ["a", x, y] in the same list.
					list = value.ShowIds;
					list2 = list;
					if (list == null) {
						list = new List<string>();
					}
					fieldNumber = reader.FieldNumber;
					// This loop consumes a run of consecutive field-1 entries. TryReadFieldHeader
					// advances only when the next header has the same field number. Otherwise the
					// outer while reads that header itself.
					do {
						list.Add(reader.ReadString());
					} while (reader.TryReadFieldHeader(fieldNumber));
					list2 = ((list2 == list) ? null : list);
					if (list2 != null) {
						value.ShowIds = list2;
					}
				} else if (field == 2) {
					if (value == null) {
						GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery2 = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery2, reader);
						value = getPlayerMatchmakingTokenQuery2;
					}
					stringValue = reader.ReadString();
					if (stringValue != null) {
						value.PoolId = stringValue;
					}
				} else if (field == 3) {
					if (value == null) {
						GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery3 = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery3, reader);
						value = getPlayerMatchmakingTokenQuery3;
					}
					// Follows the same append-or-create pattern as ShowIds, with the roles of list
					// and list2 swapped: list holds the original reference here.
					list2 = value.OtherPartyMemberIds;
					list = list2;
					if (list2 == null) {
						list2 = new List<string>();
					}
					fieldNumber = reader.FieldNumber;
					do {
						list2.Add(reader.ReadString());
					} while (reader.TryReadFieldHeader(fieldNumber));
					list = ((list == list2) ? null : list2);
					if (list != null) {
						value.OtherPartyMemberIds = list;
					}
				} else if (field == 4) {
					if (value == null) {
						GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery4 = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery4, reader);
						value = getPlayerMatchmakingTokenQuery4;
					}
					bool crossplayEnabled = reader.ReadBoolean();
					value.CrossplayEnabled = crossplayEnabled;
				} else if (field == 6) {
					if (value == null) {
						GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery5 = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery5, reader);
						value = getPlayerMatchmakingTokenQuery5;
					}
					stringValue = reader.ReadString();
					if (stringValue != null) {
						value.RegionId = stringValue;
					}
				} else if (field == 7) {
					if (value == null) {
						GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery6 = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery6, reader);
						value = getPlayerMatchmakingTokenQuery6;
					}
					stringValue = reader.ReadString();
					if (stringValue != null) {
						value.ProfileId = stringValue;
					}
				} else if (field == 8) {
					if (value == null) {
						GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery7 = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery7, reader);
						value = getPlayerMatchmakingTokenQuery7;
					}
					// Follows the same append-or-create pattern for OtherPartyMembers, with
					// existingMembers holding the original reference.
					List<PartyMemberDto> members = value.OtherPartyMembers;
					List<PartyMemberDto> existingMembers = members;
					if (members == null) {
						members = new List<PartyMemberDto>();
					}
					fieldNumber = reader.FieldNumber;
					do {
						SubItemToken token = ProtoReader.StartSubItem(reader);
						// null is passed, so every entry becomes a fresh PartyMemberDto appended
						// to the list. Members already in the list are never merged or replaced.
						PartyMemberDto item = Read((PartyMemberDto)null, reader);
						ProtoReader.EndSubItem(token, reader);
						members.Add(item);
					} while (reader.TryReadFieldHeader(fieldNumber));
					existingMembers = ((existingMembers == members) ? null : members);
					if (existingMembers != null) {
						value.OtherPartyMembers = existingMembers;
					}
				} else {
					if (value == null) {
						// Here value is assigned before NoteObject, which has the same effect as
						// the temporary-variable form in the other branches.
						value = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
						ProtoReader.NoteObject(value, reader);
					}
					reader.SkipField();
				}
			}
			if (value == null) {
				GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery8 = (GetPlayerMatchmakingTokenQuery)BclHelpers.GetUninitializedObject(typeof(GetPlayerMatchmakingTokenQuery));
				ProtoReader.NoteObject(getPlayerMatchmakingTokenQuery8, reader);
				value = getPlayerMatchmakingTokenQuery8;
			}
			return value;
		}

		/// <summary>
		/// Rejects subclasses and writes the query as a length-delimited field 1 only when Body is
		/// non-null, the same as the EventDto envelope.
		/// </summary>
		private static void Write(Message<GetPlayerMatchmakingTokenQuery> value, ProtoWriter writer)
		{
			if (value.GetType() != typeof(Message<GetPlayerMatchmakingTokenQuery>)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetPlayerMatchmakingTokenQuery>), value.GetType());
			}
			GetPlayerMatchmakingTokenQuery body = value.Body;
			if (body != null) {
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}

		private static Message<GetPlayerMatchmakingTokenQuery> Read(Message<GetPlayerMatchmakingTokenQuery> value, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Message<GetPlayerMatchmakingTokenQuery> message = (Message<GetPlayerMatchmakingTokenQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetPlayerMatchmakingTokenQuery>));
						ProtoReader.NoteObject(message, reader);
						value = message;
					}
					reader.SkipField();
				} else {
					if (value == null) {
						Message<GetPlayerMatchmakingTokenQuery> message2 = (Message<GetPlayerMatchmakingTokenQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetPlayerMatchmakingTokenQuery>));
						ProtoReader.NoteObject(message2, reader);
						value = message2;
					}
					// Reading into the current Body lets repeated field-1 occurrences accumulate
					// into one query. Its lists then grow by appending.
					GetPlayerMatchmakingTokenQuery body = value.Body;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery = Read(body, reader);
					ProtoReader.EndSubItem(token, reader);
					GetPlayerMatchmakingTokenQuery getPlayerMatchmakingTokenQuery2 = getPlayerMatchmakingTokenQuery;
					if (getPlayerMatchmakingTokenQuery2 != null) {
						value.Body = getPlayerMatchmakingTokenQuery2;
					}
				}
			}
			if (value == null) {
				Message<GetPlayerMatchmakingTokenQuery> message3 = (Message<GetPlayerMatchmakingTokenQuery>)BclHelpers.GetUninitializedObject(typeof(Message<GetPlayerMatchmakingTokenQuery>));
				ProtoReader.NoteObject(message3, reader);
				value = message3;
			}
			return value;
		}

		/// <summary>
		/// The enum is written as its int value in a varint under field 1, so zero is written too.
		/// </summary>
		private static void Write(MatchmakingResult value, ProtoWriter writer)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32((int)value, writer);
		}

		private static MatchmakingResult Read(MatchmakingResult value, ProtoReader reader)
		{
			// The value argument is ignored, and the next varint is read with no field-header
			// loop. A cast from int to enum does not check that the number is a defined member.
			return (MatchmakingResult)reader.ReadInt32();
		}

		private static void Write(Message<MatchmakingResult> value, ProtoWriter writer)
		{
			if (value.GetType() != typeof(Message<MatchmakingResult>)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<MatchmakingResult>), value.GetType());
			}
			// Body is an enum and can't be null, so it is always written, including the zero
			// value.
			MatchmakingResult body = value.Body;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32((int)body, writer);
		}

		private static Message<MatchmakingResult> Read(Message<MatchmakingResult> value, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				if (field != 1) {
					if (value == null) {
						Message<MatchmakingResult> message = (Message<MatchmakingResult>)BclHelpers.GetUninitializedObject(typeof(Message<MatchmakingResult>));
						ProtoReader.NoteObject(message, reader);
						value = message;
					}
					reader.SkipField();
				} else {
					if (value == null) {
						Message<MatchmakingResult> message2 = (Message<MatchmakingResult>)BclHelpers.GetUninitializedObject(typeof(Message<MatchmakingResult>));
						ProtoReader.NoteObject(message2, reader);
						value = message2;
					}
					// A later field-1 occurrence overwrites Body, since an enum has no merge. An
					// undefined number still casts without error.
					MatchmakingResult body = (MatchmakingResult)reader.ReadInt32();
					value.Body = body;
				}
			}
			if (value == null) {
				Message<MatchmakingResult> message3 = (Message<MatchmakingResult>)BclHelpers.GetUninitializedObject(typeof(Message<MatchmakingResult>));
				ProtoReader.NoteObject(message3, reader);
				value = message3;
			}
			return value;
		}

		/// <summary>
		/// Writes AccountId as field 1 and PlatformId as field 2, each only when non-null.
		/// </summary>
		private static void Write(PartyMemberDto value, ProtoWriter writer)
		{
			if (value.GetType() != typeof(PartyMemberDto)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(PartyMemberDto), value.GetType());
			}
			string accountId = value.AccountId;
			if (accountId != null) {
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(accountId, writer);
			}
			string platformId = value.PlatformId;
			if (platformId != null) {
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(platformId, writer);
			}
		}

		/// <summary>
		/// Is called with null from the field-8 loop of the query reader, so it always builds a new
		/// object there. Unknown fields are skipped.
		/// </summary>
		private static PartyMemberDto Read(PartyMemberDto value, ProtoReader reader)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0) {
				string stringValue;
				if (field == 1) {
					if (value == null) {
						PartyMemberDto partyMemberDto = (PartyMemberDto)BclHelpers.GetUninitializedObject(typeof(PartyMemberDto));
						ProtoReader.NoteObject(partyMemberDto, reader);
						value = partyMemberDto;
					}
					stringValue = reader.ReadString();
					if (stringValue != null) {
						value.AccountId = stringValue;
					}
				} else if (field == 2) {
					if (value == null) {
						PartyMemberDto partyMemberDto2 = (PartyMemberDto)BclHelpers.GetUninitializedObject(typeof(PartyMemberDto));
						ProtoReader.NoteObject(partyMemberDto2, reader);
						value = partyMemberDto2;
					}
					stringValue = reader.ReadString();
					if (stringValue != null) {
						value.PlatformId = stringValue;
					}
				} else {
					if (value == null) {
						PartyMemberDto partyMemberDto3 = (PartyMemberDto)BclHelpers.GetUninitializedObject(typeof(PartyMemberDto));
						ProtoReader.NoteObject(partyMemberDto3, reader);
						value = partyMemberDto3;
					}
					reader.SkipField();
				}
			}
			if (value == null) {
				PartyMemberDto partyMemberDto4 = (PartyMemberDto)BclHelpers.GetUninitializedObject(typeof(PartyMemberDto));
				ProtoReader.NoteObject(partyMemberDto4, reader);
				value = partyMemberDto4;
			}
			return value;
		}

		/// <summary>
		/// Rejects subclasses and wraps a non-null PartyMemberDto as a length-delimited field 1. A
		/// null Body produces an empty message.
		/// </summary>
		private static void Write(Message<PartyMemberDto> value, ProtoWriter writer)
		{
			if (value.GetType() != typeof(Message<PartyMemberDto>)) {
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<PartyMemberDto>), value.GetType());
			}
			PartyMemberDto body = value.Body;
			if (body != null) {
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(body, writer);
				Write(body, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}
