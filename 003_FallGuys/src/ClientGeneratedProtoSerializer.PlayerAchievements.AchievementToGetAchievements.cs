/*
 * Converts the achievement DTOs, and the Catapult.Protocol.Message envelopes that carry them, to
 * and from the protobuf wire format using protobuf-net's ProtoReader and ProtoWriter. On the write
 * side, an envelope writes its Body as length-delimited field 1 and then calls the matching DTO
 * writer. Lists of AchievementDto are written as one field entry per element, each calling the
 * AchievementDto writer. On the read side, every Read loops over field headers until
 * ReadFieldHeader returns 0 and dispatches on the field number. It creates the target lazily,
 * skips unknown fields and merges into any instance it is given. Nested messages must be framed by
 * StartSubItem and then EndSubItem with the same token.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
/// <summary>
/// Reads AchievementDto fields into instance, or into a new object when instance is null. Fields
/// absent from the wire keep whatever value the passed instance already had, so passing an existing
/// object merges into it.
/// </summary>
private static FallGuys.Player.Protocol.Client.Achievements.AchievementDto Read(FallGuys.Player.Protocol.Client.Achievements.AchievementDto instance, ProtoBuf.ProtoReader source)
{
	int field;
	// ReadFieldHeader returns 0 at the end of the stream or at the end of the enclosing sub-item,
	// which ends the loop.
	while ((field = source.ReadFieldHeader()) > 0) {
		switch (field) {
			case 1:
			{
				// The object is created on the first field seen, before its value is read, so
				// every branch has a target to assign into.
				if (instance == null)
				{
					// GetUninitializedObject skips constructors and field initializers. A DTO made
					// here therefore starts with every field null or zero, not with any
					// constructor defaults. NoteObject then registers the new object with the
					// reader.
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				string id = source.ReadString();
				// A null string result leaves the existing Id in place rather than clearing it.
				if (id != null)
					instance.Id = id;
				break;
			}
			case 2:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				string achievementId = source.ReadString();
				if (achievementId != null)
					instance.AchievementId = achievementId;
				break;
			}
			case 3:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				// Field 3 is read in protobuf-net's BCL DateTime encoding, not as a plain integer,
				// so the writing side has to use the same BclHelpers encoding for the value to
				// round-trip.
				DateTime? dateTime = ProtoBuf.BclHelpers.ReadDateTime(source);
				instance.CompletedAt = dateTime;
				break;
			}
			case 4:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				// Field 4 is a varint int32 and overwrites any earlier Progress, so a repeated
				// field 4 keeps its last value.
				int progress = source.ReadInt32();
				instance.Progress = progress;
				break;
			}
			// Unknown field numbers are skipped, not rejected. The instance is still created, so a
			// message that holds only unknown fields still yields an object.
			default:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	// A message with no fields at all, such as a zero-length sub-item, still returns a new
	// uninitialized object. As a result this method never returns null.
	if (instance == null)
	{
		var created = (FallGuys.Player.Protocol.Client.Achievements.AchievementDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
/// <summary>
/// The envelope has a single field: Body as field 1, length-delimited. A null Body writes nothing,
/// giving an empty message that Read turns back into an envelope whose Body is unset.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto> instance, ProtoBuf.ProtoWriter source)
{
	// Only the exact type is accepted. A subclass could carry members this writer knows nothing
	// about, so it throws instead of silently dropping them.
	if (instance.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>))
		TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>), instance.GetType());
	var body = instance.Body;
	if(body != null)
	{
		ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
		// StartSubItem opens a length-prefixed nested message and returns the token that
		// EndSubItem needs to close it. The nested Write must run between the two calls.
		ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, source);
		Write(body, source);
		ProtoWriter.EndSubItem(token, source);
	}
}
/// <summary>
/// Reads an envelope by merging field 1 into its Body and skipping every other field. A null
/// instance gets a fresh uninitialized envelope.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto> instance, ProtoBuf.ProtoReader source)
{
	int field;
	while ((field = source.ReadFieldHeader()) > 0) {
		switch (field) {
			case 1:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				// The current Body is passed to the nested Read, so a second field-1 entry merges
				// into the same body instead of replacing it. For example, one entry carrying Id
				// and a later one carrying Progress yield one body with both set.
				var item2 = instance.Body;
				FallGuys.Player.Protocol.Client.Achievements.AchievementDto item3;
				// The sub-item token limits the nested Read to this entry's length, so its
				// ReadFieldHeader returns 0 at the entry's end rather than consuming the
				// envelope's remaining fields.
				ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
				item3 = Read(item2, source);
				ProtoReader.EndSubItem(token, source);
				item2 = item3;
				// The nested Read always returns an object, so after any field-1 entry Body is set
				// even if the entry was empty.
				if (item2 != null)
					instance.Body = item2;
				break;
			}
			default:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	if (instance == null)
	{
		var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
/// <summary>
/// Writes AchievementProgressDto with AchievementId as field 1 and Increment as field 2.
/// </summary>
private static void Write(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto instance, ProtoBuf.ProtoWriter source)
{
	if (instance.GetType() != typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto))
		TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto), instance.GetType());
	var typedObject = instance.AchievementId;
	// A null AchievementId is omitted from the output. On reading, the field is then absent and
	// the property keeps its current value.
	if(typedObject != null)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
		ProtoBuf.ProtoWriter.WriteString(typedObject, source);
	}
	// Increment is written on every call, even when it is 0. A zero increment costs two bytes:
	// header byte 16, which is field 2 shifted left three bits with varint wire type 0, followed
	// by the value byte 0. Under protobuf's int32 varint rules, a negative value takes ten bytes.
	var typedObject2 = instance.Increment;
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, source);
		ProtoBuf.ProtoWriter.WriteInt32(typedObject2, source);
	}
}
/// <summary>
/// Reads AchievementProgressDto with the same lazy-create, merge and skip-unknown pattern as the
/// AchievementDto reader.
/// </summary>
private static FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto Read(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto instance, ProtoBuf.ProtoReader source)
{
	int field;
	while ((field = source.ReadFieldHeader()) > 0) {
		switch (field) {
			case 1:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				// As with the other string fields, a null result does not overwrite an existing
				// AchievementId.
				string achievementId = source.ReadString();
				if (achievementId != null)
					instance.AchievementId = achievementId;
				break;
			}
			case 2:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				// A repeated field 2 overwrites the value rather than adding to it, so only the
				// last Increment on the wire survives.
				int increment = source.ReadInt32();
				instance.Increment = increment;
				break;
			}
			default:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	if (instance == null)
	{
		var created = (FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
/// <summary>
/// This envelope writer has the same layout as the AchievementDto one: Body goes in field 1 and a
/// null Body produces an empty message.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto> instance, ProtoBuf.ProtoWriter source)
{
	if (instance.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>))
		TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>), instance.GetType());
	var body = instance.Body;
	if(body != null)
	{
		ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
		ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, source);
		Write(body, source);
		ProtoWriter.EndSubItem(token, source);
	}
}
/// <summary>
/// Reads the progress envelope, merging each field-1 entry into the existing Body through the
/// AchievementProgressDto reader.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto> instance, ProtoBuf.ProtoReader source)
{
	int field;
	while ((field = source.ReadFieldHeader()) > 0) {
		switch (field) {
			case 1:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				var item2 = instance.Body;
				FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto item3;
				ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
				item3 = Read(item2, source);
				ProtoReader.EndSubItem(token, source);
				item2 = item3;
				if (item2 != null)
					instance.Body = item2;
				break;
			}
			default:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	if (instance == null)
	{
		var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementProgressDto>));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
/// <summary>
/// Writes the notification with Id as field 1 and each list element as its own field-2 entry.
/// Nested messages are length-delimited, so the list is never packed.
/// </summary>
private static void Write(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto instance, ProtoBuf.ProtoWriter source)
{
	if (instance.GetType() != typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto))
		TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto), instance.GetType());
	var id = instance.Id;
	if(id != null)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
		ProtoBuf.ProtoWriter.WriteString(id, source);
	}
	// A null list writes no entries. An empty list likewise writes none, so on reading both look
	// the same and the property is left untouched.
	List<FallGuys.Player.Protocol.Client.Achievements.AchievementDto> achievements = instance.Achievements;
	if(achievements != null)
	{
		using(List<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>.Enumerator enumerator = achievements.GetEnumerator())
		{
			while(enumerator.MoveNext())
			{
				FallGuys.Player.Protocol.Client.Achievements.AchievementDto current = enumerator.Current;
				// The header is written once per element. A list of three achievements therefore
				// becomes three consecutive field-2 entries, each with its own length prefix.
				ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
				ProtoBuf.SubItemToken token2 = ProtoWriter.StartSubItem(current, source);
				Write(current, source);
				ProtoWriter.EndSubItem(token2, source);
			}
		}
	}
}
/// <summary>
/// Reads the notification. Field 1 sets Id, and every field-2 entry appends one AchievementDto to
/// the Achievements list.
/// </summary>
private static FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto Read(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto instance, ProtoBuf.ProtoReader source)
{
	int fieldNumber;
	while ((fieldNumber = source.ReadFieldHeader()) > 0) {
		switch (fieldNumber) {
			case 1:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				string id = source.ReadString();
				if (id != null)
					instance.Id = id;
				break;
			}
			case 2:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				// An existing list is reused, so any items it already holds are kept and new ones
				// are appended after them. A list is allocated only when the property is null.
				var item2 = instance.Achievements;
				var array2 = item2;
				if(item2 == null)
				{
					item2 = new List<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>();
				}
				// FieldNumber is the number of the header just read, here 2. It is kept so the
				// loop below continues only while later headers carry the same number.
				int field = source.FieldNumber;
				// The do/while consumes a run of consecutive field-2 entries. TryReadFieldHeader
				// reads the next header only when its number matches and otherwise leaves it for
				// the outer loop. For example, the sequence 2, 2, 2, 1 adds three items, then the
				// outer switch handles field 1.
				do
				{
					var token = ProtoReader.StartSubItem(source);
					// Null is passed so that each element is a fresh object. Existing list items
					// are never merged into.
					var item3 = Read((FallGuys.Player.Protocol.Client.Achievements.AchievementDto)null, source);
					ProtoReader.EndSubItem(token, source);
					item2.Add(item3);
				}
				while (source.TryReadFieldHeader(field));
				// The property is assigned only when a new list was allocated. When the existing
				// list was reused, the items were already appended in place, so the assignment is
				// skipped.
				array2 = ((array2 == item2) ? null : item2);
				if(array2 != null)
					instance.Achievements = array2;
				break;
			}
			default:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	if (instance == null)
	{
		var created = (FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto> instance, ProtoBuf.ProtoWriter source)
{
	if (instance.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>))
		TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>), instance.GetType());
	var body = instance.Body;
	if(body != null)
	{
		ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
		ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, source);
		Write(body, source);
		ProtoWriter.EndSubItem(token, source);
	}
}
private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto> instance, ProtoBuf.ProtoReader source)
{
	int field;
	while ((field = source.ReadFieldHeader()) > 0) {
		switch (field) {
			case 1:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				var item2 = instance.Body;
				FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto item3;
				ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
				item3 = Read(item2, source);
				ProtoReader.EndSubItem(token, source);
				item2 = item3;
				if (item2 != null)
					instance.Body = item2;
				break;
			}
			default:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	if (instance == null)
	{
		var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsCompletedNotificationDto>));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
/// <summary>
/// Writes AchievementsDto, whose only content is the achievement list, with each element as a
/// separate field-1 entry.
/// </summary>
private static void Write(FallGuys.Player.Protocol.Client.Achievements.AchievementsDto instance, ProtoBuf.ProtoWriter source)
{
	if (instance.GetType() != typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsDto))
		TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsDto), instance.GetType());
	List<FallGuys.Player.Protocol.Client.Achievements.AchievementDto> achievements = instance.Achievements;
	if(achievements != null)
	{
		using(List<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>.Enumerator enumerator = achievements.GetEnumerator())
		{
			while(enumerator.MoveNext())
			{
				FallGuys.Player.Protocol.Client.Achievements.AchievementDto current = enumerator.Current;
				ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
				ProtoBuf.SubItemToken token2 = ProtoWriter.StartSubItem(current, source);
				Write(current, source);
				ProtoWriter.EndSubItem(token2, source);
			}
		}
	}
}
/// <summary>
/// Reads AchievementsDto, appending each field-1 entry to Achievements with the same list-reuse
/// rules as the notification reader.
/// </summary>
private static FallGuys.Player.Protocol.Client.Achievements.AchievementsDto Read(FallGuys.Player.Protocol.Client.Achievements.AchievementsDto instance, ProtoBuf.ProtoReader source)
{
	int fieldNumber;
	while ((fieldNumber = source.ReadFieldHeader()) > 0) {
		switch (fieldNumber) {
			case 1:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				var item2 = instance.Achievements;
				var array2 = item2;
				if(item2 == null)
				{
					item2 = new List<FallGuys.Player.Protocol.Client.Achievements.AchievementDto>();
				}
				// For this type the list lives at field 1, so the loop continues only over
				// consecutive field-1 headers.
				int field = source.FieldNumber;
				do
				{
					var token = ProtoReader.StartSubItem(source);
					var item3 = Read((FallGuys.Player.Protocol.Client.Achievements.AchievementDto)null, source);
					ProtoReader.EndSubItem(token, source);
					item2.Add(item3);
				}
				while (source.TryReadFieldHeader(field));
				// When a list was allocated because Achievements was null, it is assigned back
				// here. Otherwise the existing list already holds the new items.
				array2 = ((array2 == item2) ? null : item2);
				if(array2 != null)
					instance.Achievements = array2;
				break;
			}
			default:
			{
				if (instance == null)
				{
					var item = (FallGuys.Player.Protocol.Client.Achievements.AchievementsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsDto));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	if (instance == null)
	{
		var created = (FallGuys.Player.Protocol.Client.Achievements.AchievementsDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementsDto));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
/// <summary>
/// Envelope writer for AchievementsDto. A null Body gives an empty message.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto> instance, ProtoBuf.ProtoWriter source)
{
	if (instance.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>))
		TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>), instance.GetType());
	var body = instance.Body;
	if(body != null)
	{
		ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
		ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(body, source);
		Write(body, source);
		ProtoWriter.EndSubItem(token, source);
	}
}
/// <summary>
/// Reads the AchievementsDto envelope. A second field-1 entry merges into the existing Body, so its
/// achievements are appended to the same list.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto> instance, ProtoBuf.ProtoReader source)
{
	int field;
	while ((field = source.ReadFieldHeader()) > 0) {
		switch (field) {
			case 1:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				var item2 = instance.Body;
				FallGuys.Player.Protocol.Client.Achievements.AchievementsDto item3;
				ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(source);
				// Because the existing Body is passed in, its Achievements list is reused and the
				// new entries are appended to it.
				item3 = Read(item2, source);
				ProtoReader.EndSubItem(token, source);
				item2 = item3;
				if (item2 != null)
					instance.Body = item2;
				break;
			}
			default:
			{
				if (instance == null)
				{
					var item = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>));
					ProtoReader.NoteObject(item, source);
					instance = item;
				}
				source.SkipField();
				break;
			}
		}
	}
	if (instance == null)
	{
		var created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Achievements.AchievementsDto>));
		ProtoReader.NoteObject(created, source);
		instance = created;
	}
	return instance;
}
/// <summary>
/// The query serializes no fields. After the exact-type check nothing is written, so it always goes
/// on the wire as an empty message.
/// </summary>
private static void Write(FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery instance, ProtoBuf.ProtoWriter source)
{
	if (instance.GetType() != typeof(FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery))
		TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery), instance.GetType());
}
}
