/*
 * Converts challenge groups, group lists, keyed challenge maps and a debug progress command, plus
 * Message envelopes around the first three, to and from protobuf wire format with protobuf-net's
 * ProtoReader and ProtoWriter. Each Write checks for the exact type, then emits fields in
 * ascending number order, nesting child messages between StartSubItem and EndSubItem. Each Read
 * loops over field headers until its sub-message ends, creates its target without a constructor on
 * the first field, merges into any instance passed in and skips unknown numbers. Envelopes carry
 * the body as field 1 and delegate to the body's overload, which in turn delegates each nested
 * challenge or group.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Challenges;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Reads one group, merging into instance when a caller passes one in. Properties whose fields
	/// never appear keep their previous values, and every case repeats the lazy-create step so the
	/// object exists before its property is set. The group-list reader calls this with null, and
	/// the envelope reader calls it with the current body.
	/// </summary>
	private static ChallengeGroupDto Read(ChallengeGroupDto instance, ProtoReader source)
	{
		int field;
		// A header of 0 or less marks the end of this sub-message.
		while ((field = source.ReadFieldHeader()) > 0)
		{
			// Declared once for the three string cases 1, 2 and 6, each of which assigns it before
			// reading it.
			string stringValue;
			// Every case ends in continue, so control only falls past the switch when the field
			// number is not 1 to 6.
			switch (field)
			{
			case 1:
				// The instance is created lazily on first use so that a caller-supplied object is
				// merged into instead of replaced.
				if (instance == null)
				{
					// GetUninitializedObject skips constructors, so fields set only by a
					// constructor keep their defaults.
					ChallengeGroupDto challengeGroupDto6 = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
					// NoteObject registers the new object with the reader before its fields are
					// filled.
					ProtoReader.NoteObject(challengeGroupDto6, source);
					instance = challengeGroupDto6;
				}
				stringValue = source.ReadString();
				// A null string leaves the current value unchanged.
				if (stringValue != null)
				{
					instance.Id = stringValue;
				}
				continue;
			case 2:
				if (instance == null)
				{
					ChallengeGroupDto challengeGroupDto5 = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
					ProtoReader.NoteObject(challengeGroupDto5, source);
					instance = challengeGroupDto5;
				}
				stringValue = source.ReadString();
				if (stringValue != null)
				{
					instance.ChallengeContentId = stringValue;
				}
				continue;
			case 3:
				{
					if (instance == null)
					{
						ChallengeGroupDto challengeGroupDto4 = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
						ProtoReader.NoteObject(challengeGroupDto4, source);
						instance = challengeGroupDto4;
					}
					// A list already on the instance is appended to rather than replaced, so
					// repeated field-3 blocks accumulate.
					List<ChallengeDto> list = instance.Challenges;
					// list2 keeps the reference that was on the instance, possibly null, so the
					// code after the loop can tell whether a new list was made.
					List<ChallengeDto> list2 = list;
					if (list == null)
					{
						list = new List<ChallengeDto>();
					}
					// The captured number lets the do/while take consecutive field-3 records in
					// one pass. With headers 3, 3, 4, 3, the first two are read here and field 4
					// goes through the outer loop. The last 3 then starts a new pass that appends
					// to the same list.
					int fieldNumber = source.FieldNumber;
					do
					{
						List<ChallengeDto> list3 = list;
						// StartSubItem and EndSubItem must pair up around every nested element;
						// the token ties the two calls together and bounds the element's read to
						// its length prefix.
						SubItemToken token = ProtoReader.StartSubItem(source);
						// Each element is read into a fresh object, never merged into an existing
						// one.
						ChallengeDto challengeDto = ClientGeneratedProtoSerializer.Read((ChallengeDto)null, source);
						ProtoReader.EndSubItem(token, source);
						// The ChallengeDto reader returns an instance even for an empty
						// sub-message, so this loop never adds null.
						list3.Add(challengeDto);
					}
					while (source.TryReadFieldHeader(fieldNumber));
					// The property is assigned only when a new list was created; an existing list
					// was filled in place.
					list2 = ((list2 != list) ? list : null);
					if (list2 != null)
					{
						instance.Challenges = list2;
					}
					continue;
				}
			case 4:
				{
					if (instance == null)
					{
						ChallengeGroupDto challengeGroupDto = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
						ProtoReader.NoteObject(challengeGroupDto, source);
						instance = challengeGroupDto;
					}
					// The date is assigned even when null, clearing any earlier value.
					DateTime? nextRefreshDate = BclHelpers.ReadDateTime(source);
					instance.NextRefreshDate = nextRefreshDate;
					continue;
				}
			case 5:
				{
					if (instance == null)
					{
						ChallengeGroupDto challengeGroupDto2 = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
						ProtoReader.NoteObject(challengeGroupDto2, source);
						instance = challengeGroupDto2;
					}
					// A repeated field 5 simply overwrites, so the last value read wins.
					bool isSeen = source.ReadBoolean();
					instance.IsSeen = isSeen;
					continue;
				}
			case 6:
				if (instance == null)
				{
					ChallengeGroupDto challengeGroupDto3 = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
					ProtoReader.NoteObject(challengeGroupDto3, source);
					instance = challengeGroupDto3;
				}
				stringValue = source.ReadString();
				if (stringValue != null)
				{
					instance.ChallengeGroupContentId = stringValue;
				}
				continue;
			}
			// Unknown fields are skipped so newer senders with extra fields can still be read.
			if (instance == null)
			{
				ChallengeGroupDto challengeGroupDto7 = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
				ProtoReader.NoteObject(challengeGroupDto7, source);
				instance = challengeGroupDto7;
			}
			source.SkipField();
		}
		// An empty message still yields a non-null instance.
		if (instance == null)
		{
			ChallengeGroupDto challengeGroupDto8 = (ChallengeGroupDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupDto));
			ProtoReader.NoteObject(challengeGroupDto8, source);
			instance = challengeGroupDto8;
		}
		return instance;
	}

	/// <summary>
	/// Emits at most one field, number 1, holding the group written by the ChallengeGroupDto
	/// overload; the envelope has no other members on the wire.
	/// </summary>
	private static void Write(Message<ChallengeGroupDto> instance, ProtoWriter dest)
	{
		// Only the exact type is accepted; a subtype throws rather than being written without its
		// extra fields.
		if (instance.GetType() != typeof(Message<ChallengeGroupDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<ChallengeGroupDto>), instance.GetType());
		}
		ChallengeGroupDto body = instance.Body;
		// A null body writes nothing, so Read returns a message whose Body was never set.
		if (body == null)
		{
			return;
		}
		// WireType.String is protobuf's length-delimited type, used for nested messages as well as
		// text; StartSubItem and EndSubItem supply the length prefix around the body's bytes.
		ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
		SubItemToken token = ProtoWriter.StartSubItem(body, dest);
		ClientGeneratedProtoSerializer.Write(body, dest);
		ProtoWriter.EndSubItem(token, dest);
	}

	/// <summary>
	/// Reads a group envelope, creating it lazily and skipping every field but 1; an empty stream
	/// still returns a new envelope whose Body was never set.
	/// </summary>
	private static Message<ChallengeGroupDto> Read(Message<ChallengeGroupDto> instance, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (instance == null)
				{
					Message<ChallengeGroupDto> message = (Message<ChallengeGroupDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeGroupDto>));
					ProtoReader.NoteObject(message, source);
					instance = message;
				}
				// The existing body is passed in so a repeated field 1 merges into it.
				ChallengeGroupDto body = instance.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				// When body is null the group reader creates a fresh group, so the first field 1
				// always produces a body.
				ChallengeGroupDto challengeGroupDto = ClientGeneratedProtoSerializer.Read(body, source);
				ProtoReader.EndSubItem(token, source);
				ChallengeGroupDto challengeGroupDto2 = challengeGroupDto;
				// The body is replaced only when the nested read produced an object.
				if (challengeGroupDto2 != null)
				{
					instance.Body = challengeGroupDto2;
				}
			}
			else
			{
				if (instance == null)
				{
					Message<ChallengeGroupDto> message2 = (Message<ChallengeGroupDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeGroupDto>));
					ProtoReader.NoteObject(message2, source);
					instance = message2;
				}
				source.SkipField();
			}
		}
		if (instance == null)
		{
			Message<ChallengeGroupDto> message3 = (Message<ChallengeGroupDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeGroupDto>));
			ProtoReader.NoteObject(message3, source);
			instance = message3;
		}
		return instance;
	}

	/// <summary>
	/// Writes each group in list order as a repeated field 1, then the refresh time as field 2. A
	/// null list and an empty list both emit no field 1, so the reader cannot tell them apart.
	/// </summary>
	private static void Write(ChallengeGroupsDto instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(ChallengeGroupsDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ChallengeGroupsDto), instance.GetType());
		}
		List<ChallengeGroupDto> challengeGroups = instance.ChallengeGroups;
		if (challengeGroups != null)
		{
			List<ChallengeGroupDto> list = challengeGroups;
			foreach (ChallengeGroupDto challengeGroupDto in list)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(challengeGroupDto, dest);
				// The same ChallengeGroupDto writer used by the envelope writes each element, so a
				// group inside the list has the same layout as a lone group.
				ClientGeneratedProtoSerializer.Write(challengeGroupDto, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		DateTime? nextRefreshAt = instance.NextRefreshAt;
		// A null refresh time writes no field 2, and Read then leaves NextRefreshAt unchanged.
		if (nextRefreshAt != null)
		{
			DateTime value = nextRefreshAt.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
			BclHelpers.WriteDateTime(value, dest);
		}
	}

	/// <summary>
	/// Reads a group list: field 1 appends groups, field 2 sets NextRefreshAt, and any other field
	/// is skipped after the lazy create.
	/// </summary>
	private static ChallengeGroupsDto Read(ChallengeGroupsDto instance, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			// The nested ifs act as a three-way choice: a field that is neither 1 nor 2 is
			// skipped, 2 is the date, and the else branch below handles 1.
			if (field != 1)
			{
				if (field != 2)
				{
					if (instance == null)
					{
						ChallengeGroupsDto challengeGroupsDto = (ChallengeGroupsDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupsDto));
						ProtoReader.NoteObject(challengeGroupsDto, source);
						instance = challengeGroupsDto;
					}
					source.SkipField();
				}
				else
				{
					if (instance == null)
					{
						ChallengeGroupsDto challengeGroupsDto2 = (ChallengeGroupsDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupsDto));
						ProtoReader.NoteObject(challengeGroupsDto2, source);
						instance = challengeGroupsDto2;
					}
					// ReadDateTime yields a plain DateTime that converts to the nullable property,
					// so any present field 2 leaves NextRefreshAt with a value.
					DateTime? nextRefreshAt = BclHelpers.ReadDateTime(source);
					instance.NextRefreshAt = nextRefreshAt;
				}
			}
			else
			{
				if (instance == null)
				{
					ChallengeGroupsDto challengeGroupsDto3 = (ChallengeGroupsDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupsDto));
					ProtoReader.NoteObject(challengeGroupsDto3, source);
					instance = challengeGroupsDto3;
				}
				// As with a single group's challenges, an existing list is extended in place.
				List<ChallengeGroupDto> list = instance.ChallengeGroups;
				List<ChallengeGroupDto> list2 = list;
				if (list == null)
				{
					list = new List<ChallengeGroupDto>();
				}
				int fieldNumber = source.FieldNumber;
				do
				{
					List<ChallengeGroupDto> list3 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Each group starts from null, so two groups with the same Id become two
					// separate list entries rather than merging.
					ChallengeGroupDto challengeGroupDto4 = ClientGeneratedProtoSerializer.Read((ChallengeGroupDto)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(challengeGroupDto4);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				list2 = ((list2 != list) ? list : null);
				if (list2 != null)
				{
					instance.ChallengeGroups = list2;
				}
			}
		}
		if (instance == null)
		{
			ChallengeGroupsDto challengeGroupsDto5 = (ChallengeGroupsDto)BclHelpers.GetUninitializedObject(typeof(ChallengeGroupsDto));
			ProtoReader.NoteObject(challengeGroupsDto5, source);
			instance = challengeGroupsDto5;
		}
		return instance;
	}

	/// <summary>
	/// Same envelope layout as the single-group writer, but the body is a group list.
	/// </summary>
	private static void Write(Message<ChallengeGroupsDto> instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Message<ChallengeGroupsDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<ChallengeGroupsDto>), instance.GetType());
		}
		ChallengeGroupsDto body = instance.Body;
		if (body == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
		SubItemToken token = ProtoWriter.StartSubItem(body, dest);
		ClientGeneratedProtoSerializer.Write(body, dest);
		ProtoWriter.EndSubItem(token, dest);
	}

	/// <summary>
	/// Same envelope rules as the single-group reader; the group-list reader merges field 1 into
	/// the existing body.
	/// </summary>
	private static Message<ChallengeGroupsDto> Read(Message<ChallengeGroupsDto> instance, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (instance == null)
				{
					Message<ChallengeGroupsDto> message = (Message<ChallengeGroupsDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeGroupsDto>));
					ProtoReader.NoteObject(message, source);
					instance = message;
				}
				ChallengeGroupsDto body = instance.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				ChallengeGroupsDto challengeGroupsDto = ClientGeneratedProtoSerializer.Read(body, source);
				ProtoReader.EndSubItem(token, source);
				ChallengeGroupsDto challengeGroupsDto2 = challengeGroupsDto;
				if (challengeGroupsDto2 != null)
				{
					instance.Body = challengeGroupsDto2;
				}
			}
			else
			{
				if (instance == null)
				{
					Message<ChallengeGroupsDto> message2 = (Message<ChallengeGroupsDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeGroupsDto>));
					ProtoReader.NoteObject(message2, source);
					instance = message2;
				}
				source.SkipField();
			}
		}
		if (instance == null)
		{
			Message<ChallengeGroupsDto> message3 = (Message<ChallengeGroupsDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengeGroupsDto>));
			ProtoReader.NoteObject(message3, source);
			instance = message3;
		}
		return instance;
	}

	/// <summary>
	/// Writes the challenge map as repeated field-1 entries, each holding the int key as field 1
	/// and the challenge as field 2. NextRefreshAt follows as field 2 of the outer message.
	/// </summary>
	private static void Write(ChallengesDto instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(ChallengesDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ChallengesDto), instance.GetType());
		}
		Dictionary<int, ChallengeDto> challenges = instance.Challenges;
		if (challenges != null)
		{
			Dictionary<int, ChallengeDto> dictionary = challenges;
			// Entries go out in Dictionary enumeration order; the reader rebuilds the map by key,
			// so that order carries no meaning.
			foreach (KeyValuePair<int, ChallengeDto> keyValuePair in dictionary)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
				// Map entries are not tracked objects, so the sub-item is started with null.
				SubItemToken token = ProtoWriter.StartSubItem(null, dest);
				int key = keyValuePair.Key;
				// Key 0 is not written; Read restores it through its default of 0, so a zero key
				// round-trips.
				if (key != 0)
				{
					// Key 7, for example, goes out as header byte 8 (field 1, varint) followed by
					// the byte 7.
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
					ProtoWriter.WriteInt32(key, dest);
				}
				ChallengeDto value = keyValuePair.Value;
				// A null value leaves the entry holding only its key, which the reader stores as
				// null under that key, so null values survive the round trip.
				if (value != null)
				{
					ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
					SubItemToken token2 = ProtoWriter.StartSubItem(value, dest);
					ClientGeneratedProtoSerializer.Write(value, dest);
					ProtoWriter.EndSubItem(token2, dest);
				}
				// Closing the entry after both optional fields means an entry with key 0 and a
				// null value is still a valid, empty sub-message that reads back as null under key
				// 0.
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		// NextRefreshAt is a plain DateTime here, so it is always written, even when it holds the
		// default value.
		DateTime nextRefreshAt = instance.NextRefreshAt;
		ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
		BclHelpers.WriteDateTime(nextRefreshAt, dest);
	}

	/// <summary>
	/// Reads the challenge map and refresh time, merging into instance when given. Consecutive
	/// field-1 entries all land in one dictionary, which is then assigned back to the property.
	/// </summary>
	private static ChallengesDto Read(ChallengesDto instance, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (instance == null)
					{
						ChallengesDto challengesDto = (ChallengesDto)BclHelpers.GetUninitializedObject(typeof(ChallengesDto));
						ProtoReader.NoteObject(challengesDto, source);
						instance = challengesDto;
					}
					source.SkipField();
				}
				else
				{
					if (instance == null)
					{
						ChallengesDto challengesDto2 = (ChallengesDto)BclHelpers.GetUninitializedObject(typeof(ChallengesDto));
						ProtoReader.NoteObject(challengesDto2, source);
						instance = challengesDto2;
					}
					DateTime nextRefreshAt = BclHelpers.ReadDateTime(source);
					// A repeated field 2 overwrites, so the last refresh time wins.
					instance.NextRefreshAt = nextRefreshAt;
				}
			}
			else
			{
				if (instance == null)
				{
					ChallengesDto challengesDto3 = (ChallengesDto)BclHelpers.GetUninitializedObject(typeof(ChallengesDto));
					ProtoReader.NoteObject(challengesDto3, source);
					instance = challengesDto3;
				}
				// An existing map is reused, so entries read earlier stay and a repeated key
				// overwrites its value instead of throwing.
				Dictionary<int, ChallengeDto> dictionary = instance.Challenges;
				if (dictionary == null)
				{
					dictionary = new Dictionary<int, ChallengeDto>();
				}
				// Each pass reads one map entry; the loop continues while the next header is also
				// field 1.
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(source);
					// A map entry whose key field is absent is stored under key 0, matching Write,
					// which omits a zero key.
					int mapKey = 0;
					// An entry with no value field stores null under its key.
					ChallengeDto challengeDto = null;
					// The outer field variable is reused for the entry's own headers; that is
					// harmless because the outer loop reads a new header before testing it again.
					while ((field = source.ReadFieldHeader()) > 0)
					{
						if (field == 1)
						{
							mapKey = source.ReadInt32();
						}
						else
						{
							if (field != 2)
							{
								source.SkipField();
								continue;
							}
							// A repeated value field inside one entry merges into the value read
							// so far.
							ChallengeDto challengeDto2 = challengeDto;
							SubItemToken token2 = ProtoReader.StartSubItem(source);
							// On the first value field challengeDto2 is null and the challenge
							// reader creates a fresh object.
							ChallengeDto challengeDto3 = ClientGeneratedProtoSerializer.Read(challengeDto2, source);
							ProtoReader.EndSubItem(token2, source);
							challengeDto = challengeDto3;
						}
					}
					ProtoReader.EndSubItem(token, source);
					// The indexer rather than Add makes duplicate keys safe: the last entry for a
					// key wins.
					dictionary[mapKey] = challengeDto;
				}
				while (source.TryReadFieldHeader(1));
				if (dictionary != null)
				{
					instance.Challenges = dictionary;
				}
			}
		}
		if (instance == null)
		{
			ChallengesDto challengesDto4 = (ChallengesDto)BclHelpers.GetUninitializedObject(typeof(ChallengesDto));
			ProtoReader.NoteObject(challengesDto4, source);
			instance = challengesDto4;
		}
		return instance;
	}

	/// <summary>
	/// Envelope writer for the challenge map, same shape as the other envelope writers.
	/// </summary>
	private static void Write(Message<ChallengesDto> instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Message<ChallengesDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<ChallengesDto>), instance.GetType());
		}
		ChallengesDto body = instance.Body;
		if (body == null)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
		SubItemToken token = ProtoWriter.StartSubItem(body, dest);
		ClientGeneratedProtoSerializer.Write(body, dest);
		ProtoWriter.EndSubItem(token, dest);
	}

	/// <summary>
	/// Envelope reader for the challenge map; the map reader merges field 1 into the existing body.
	/// </summary>
	private static Message<ChallengesDto> Read(Message<ChallengesDto> instance, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (instance == null)
				{
					Message<ChallengesDto> message = (Message<ChallengesDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengesDto>));
					ProtoReader.NoteObject(message, source);
					instance = message;
				}
				ChallengesDto body = instance.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				ChallengesDto challengesDto = ClientGeneratedProtoSerializer.Read(body, source);
				ProtoReader.EndSubItem(token, source);
				ChallengesDto challengesDto2 = challengesDto;
				if (challengesDto2 != null)
				{
					instance.Body = challengesDto2;
				}
			}
			else
			{
				if (instance == null)
				{
					Message<ChallengesDto> message2 = (Message<ChallengesDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengesDto>));
					ProtoReader.NoteObject(message2, source);
					instance = message2;
				}
				source.SkipField();
			}
		}
		if (instance == null)
		{
			Message<ChallengesDto> message3 = (Message<ChallengesDto>)BclHelpers.GetUninitializedObject(typeof(Message<ChallengesDto>));
			ProtoReader.NoteObject(message3, source);
			instance = message3;
		}
		return instance;
	}

	/// <summary>
	/// Writes the debug command: ChallengeId as string field 1 when non-null, then Value as int32
	/// varint field 2 when it has a value.
	/// </summary>
	private static void Write(DebugChallengeProgressByIdCommand instance, ProtoWriter dest)
	{
		if (instance.GetType() != typeof(DebugChallengeProgressByIdCommand))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(DebugChallengeProgressByIdCommand), instance.GetType());
		}
		string challengeId = instance.ChallengeId;
		if (challengeId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			// Strings are written as length-delimited UTF-8 under wire type String.
			ProtoWriter.WriteString(challengeId, dest);
		}
		// A null Value writes no field, so Read leaves Value unset; a present 0 is still written
		// and read back as 0.
		int? value = instance.Value;
		if (value != null)
		{
			int value2 = value.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value2, dest);
		}
	}

	/// <summary>
	/// Reads the debug command: field 1 sets ChallengeId, field 2 sets Value, and others are
	/// skipped. Absent fields leave the instance's values as they were.
	/// </summary>
	private static DebugChallengeProgressByIdCommand Read(DebugChallengeProgressByIdCommand instance, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (field != 2)
				{
					if (instance == null)
					{
						DebugChallengeProgressByIdCommand debugChallengeProgressByIdCommand = (DebugChallengeProgressByIdCommand)BclHelpers.GetUninitializedObject(typeof(DebugChallengeProgressByIdCommand));
						ProtoReader.NoteObject(debugChallengeProgressByIdCommand, source);
						instance = debugChallengeProgressByIdCommand;
					}
					source.SkipField();
				}
				else
				{
					if (instance == null)
					{
						DebugChallengeProgressByIdCommand debugChallengeProgressByIdCommand2 = (DebugChallengeProgressByIdCommand)BclHelpers.GetUninitializedObject(typeof(DebugChallengeProgressByIdCommand));
						ProtoReader.NoteObject(debugChallengeProgressByIdCommand2, source);
						instance = debugChallengeProgressByIdCommand2;
					}
					// Any field-2 record produces a non-null Value, including 0.
					int? value = new int?(source.ReadInt32());
					instance.Value = value;
				}
			}
			else
			{
				if (instance == null)
				{
					DebugChallengeProgressByIdCommand debugChallengeProgressByIdCommand3 = (DebugChallengeProgressByIdCommand)BclHelpers.GetUninitializedObject(typeof(DebugChallengeProgressByIdCommand));
					ProtoReader.NoteObject(debugChallengeProgressByIdCommand3, source);
					instance = debugChallengeProgressByIdCommand3;
				}
				// A null string from the reader keeps the current ChallengeId.
				string challengeId = source.ReadString();
				if (challengeId != null)
				{
					instance.ChallengeId = challengeId;
				}
			}
		}
		if (instance == null)
		{
			DebugChallengeProgressByIdCommand debugChallengeProgressByIdCommand4 = (DebugChallengeProgressByIdCommand)BclHelpers.GetUninitializedObject(typeof(DebugChallengeProgressByIdCommand));
			ProtoReader.NoteObject(debugChallengeProgressByIdCommand4, source);
			instance = debugChallengeProgressByIdCommand4;
		}
		// Like every reader here, the result is never null.
		return instance;
	}
}
