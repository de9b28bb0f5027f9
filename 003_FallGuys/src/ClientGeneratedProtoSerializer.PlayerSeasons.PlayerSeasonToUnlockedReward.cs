/*
 * Converts season data objects, and the Catapult.Protocol.Message envelopes that carry them, to
 * and from the protobuf wire format through protobuf-net's ProtoWriter and ProtoReader. Each type
 * has a static Write/Read pair, and nested objects reach the right pair through C# overload
 * resolution on their static type, so an envelope's Body, a history's tiers and a tier's rewards
 * form a call chain. Write emits fields in ascending field-number order, and nested objects are
 * framed by StartSubItem/EndSubItem. Read loops over field headers and creates its target lazily
 * without a constructor. It merges into any instance it is given and appends repeated fields to
 * existing collections.
 */
#pragma warning disable 1591

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
/// <summary>
/// Requires a non-null envelope, because GetType on null throws before the check. A null Body
/// writes nothing, so such an envelope encodes to zero bytes.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> metadata, ProtoBuf.ProtoWriter writer) {
// The comparison is exact, so an instance of a derived type throws here rather than being written
// as its base type.
if (metadata.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>))
ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>), metadata.GetType());

var body = metadata.Body;
if (body != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
// The token from StartSubItem must be passed to the matching EndSubItem, which completes the
// length-delimited framing around the nested Write.
var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
}
}
/// <summary>
/// Returns the instance it was given, filled in, or a new one when given null. The loop ends when
/// ReadFieldHeader returns 0 at the end of the current sub-item or stream.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> metadata, ProtoBuf.ProtoReader reader) {
int field;
while ((field = reader.ReadFieldHeader()) > 0) switch (field) {
// Unknown field numbers are skipped, not rejected. The envelope is still created first, so a
// payload made only of unknown fields yields an empty object rather than null.
default: if (metadata == null) {
// GetUninitializedObject skips constructors and field initializers, so every property starts at
// zero or null, not at any default the type declares.
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>));
// Registers the new instance with the reader before any of its fields are read.
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} reader.SkipField(); break;
case 1: if (metadata == null) {
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
// The current Body is passed in, so a second field 1 in the same payload merges into the first
// body instead of replacing it.
var value = metadata.Body;
var token = ProtoBuf.ProtoReader.StartSubItem(reader);
value = Read(value, reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);
var newBody = value;
// A null result leaves the existing Body untouched.
if (newBody != null) metadata.Body = newBody;
} break;
} if (metadata == null) {
// Reached when the payload had no fields at all. An empty input still returns a non-null envelope.
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} return metadata;
}

/// <summary>
/// Fields 1, 2, 3 and 5 are written on every call, even when zero or false. Field 4 is skipped when
/// null. Fields 6 and 7 repeat one header per element.
/// </summary>
private static void Write(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto metadata, ProtoBuf.ProtoWriter writer) {
if (metadata.GetType() != typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto))
ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto), metadata.GetType());

var index = metadata.Index;
// With field 1 and wire type Variant the tag byte is (1 << 3) | 0 = 0x08, so Index 3 encodes as 08
// 03. Index 0 still costs two bytes, 08 00.
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
ProtoBuf.ProtoWriter.WriteInt32(index, writer);

var fameRequired = metadata.FameRequired;
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
ProtoBuf.ProtoWriter.WriteInt32(fameRequired, writer);

var isUnlocked = metadata.IsUnlocked;
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
ProtoBuf.ProtoWriter.WriteBoolean(isUnlocked, writer);

var rewardId = metadata.RewardId;
// A null RewardId is omitted, while an empty string is written with length 0. On read an absent
// field leaves the property as it was.
if (rewardId != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
ProtoBuf.ProtoWriter.WriteString(rewardId, writer);
}

var isAcknowledged = metadata.IsAcknowledged;
ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
ProtoBuf.ProtoWriter.WriteBoolean(isAcknowledged, writer);

var unlockedRewards = metadata.UnlockedRewards;
if (unlockedRewards != null) {
// The cast only succeeds when UnlockedRewards holds a List of that element type; any other
// collection type throws InvalidCastException. Count is read once before the loop.
var values = (System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>)unlockedRewards;
for (int i = 0, count = values.Count; i < count; ++i) {
var value = values[i];
// Each element gets its own field-6 header and length-delimited body, so three rewards produce
// three field-6 entries in list order.
ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
var token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
Write(value, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
}
}

var lockedRewards = metadata.LockedRewards;
if (lockedRewards != null) {
// Same pattern as the unlocked list, under field number 7.
var values = (System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)lockedRewards;
for (int i = 0, count = values.Count; i < count; ++i) {
var value = values[i];
ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
var token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
Write(value, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
}
}
}
/// <summary>
/// Dispatches on each field number. Fields may arrive in any order, and a repeated scalar field
/// leaves its last value in place.
/// </summary>
private static FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto Read(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto metadata, ProtoBuf.ProtoReader reader) {
int field;
while ((field = reader.ReadFieldHeader()) > 0) switch (field) {
default: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} reader.SkipField(); break;
case 1: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} metadata.Index = reader.ReadInt32(); break;
case 2: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} metadata.FameRequired = reader.ReadInt32(); break;
case 3: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} metadata.IsUnlocked = reader.ReadBoolean(); break;
case 4: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
var value = reader.ReadString();
// RewardId is only assigned for a non-null result, so a missing or null read never clears a
// previously set value.
if (value != null) metadata.RewardId = value;
} break;
case 5: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} metadata.IsAcknowledged = reader.ReadBoolean(); break;
case 6: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
// Appends to an existing list when one is present, so reading into a populated instance adds to
// its rewards rather than replacing them.
var values = metadata.UnlockedRewards;
var oldValues = values;
if (values == null)
values = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto>();

// The current field number is kept so TryReadFieldHeader only consumes directly following headers
// with the same number. Entries split by another field are picked up by a later pass of the outer
// loop, which then appends to the list assigned here.
field = reader.FieldNumber;
do {
var value = values;
var token = ProtoBuf.ProtoReader.StartSubItem(reader);
// Null is passed, so each element becomes a fresh object and is never merged into an earlier one.
var nestedValue = Read((FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto)null, reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);
value.Add(nestedValue);
} while (reader.TryReadFieldHeader(field));
// Reference equality separates the two cases. If the existing list was reused it already holds the
// new items and is not reassigned. Only a newly created list is stored back on the property.
var newValues = (object)oldValues == (object)values ? null : values;
if (newValues != null) metadata.UnlockedRewards = newValues;
} break;
case 7: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
// Same append-or-create logic as field 6, for LockedRewards.
var values = metadata.LockedRewards;
var oldValues = values;
if (values == null)
values = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>();

field = reader.FieldNumber;
do {
var value = values;
var token = ProtoBuf.ProtoReader.StartSubItem(reader);
var nestedValue = Read((FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto)null, reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);
value.Add(nestedValue);
} while (reader.TryReadFieldHeader(field));
// A list created here is assigned once after its first run of entries, and later runs reuse it
// through the property.
var newValues = (object)oldValues == (object)values ? null : values;
if (newValues != null) metadata.LockedRewards = newValues;
} break;
} if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} return metadata;
}

/// <summary>
/// Envelope for a single fame tier, encoded exactly like the season envelope: Body as field 1,
/// omitted when null.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> metadata, ProtoBuf.ProtoWriter writer) {
if (metadata.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>))
ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>), metadata.GetType());

var body = metadata.Body;
if (body != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
}
}
/// <summary>
/// Reads the envelope the same way as the season envelope, merging a repeated field 1 into the same
/// tier.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> metadata, ProtoBuf.ProtoReader reader) {
int field;
while ((field = reader.ReadFieldHeader()) > 0) switch (field) {
default: if (metadata == null) {
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} reader.SkipField(); break;
case 1: if (metadata == null) {
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
var value = metadata.Body;
var token = ProtoBuf.ProtoReader.StartSubItem(reader);
value = Read(value, reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);
var newBody = value;
if (newBody != null) metadata.Body = newBody;
} break;
} if (metadata == null) {
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} return metadata;
}

/// <summary>
/// Uses field numbers 1, 2, 3 and 7 and skips 4 to 6. A reader meeting 4 to 6 sends them to its
/// default branch and skips them.
/// </summary>
private static void Write(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto metadata, ProtoBuf.ProtoWriter writer) {
if (metadata.GetType() != typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto))
ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto), metadata.GetType());

var seasonId = metadata.SeasonId;
if (seasonId != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
ProtoBuf.ProtoWriter.WriteString(seasonId, writer);
}

// AccruedFame is always written, so a value of 0 encodes as tag 0x10 followed by 0x00.
var accruedFame = metadata.AccruedFame;
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
ProtoBuf.ProtoWriter.WriteInt32(accruedFame, writer);

var fameTiers = metadata.FameTiers;
if (fameTiers != null) {
// FameTiers must hold a List for this cast to succeed. Each tier is written through the
// SeasonFameTierDto overload inside its own sub-item.
var values = (System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)fameTiers;
for (int i = 0, count = values.Count; i < count; ++i) {
var value = values[i];
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
var token = ProtoBuf.ProtoWriter.StartSubItem(value, writer);
Write(value, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
}
}

var seasonPassIds = metadata.SeasonPassIds;
if (seasonPassIds != null) {
// SeasonPassIds is walked with foreach rather than cast, so any enumerable is accepted, and the
// wire order follows that collection's enumeration order.
var values = seasonPassIds;
foreach (var value in values) {
// Each id gets its own field-7 header, so two ids produce two separate length-delimited entries.
ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
ProtoBuf.ProtoWriter.WriteString(value, writer);
}
}
}
/// <summary>
/// Rebuilds a history from field numbers 1, 2, 3 and 7, skipping any other number.
/// </summary>
private static FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto Read(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto metadata, ProtoBuf.ProtoReader reader) {
int field;
while ((field = reader.ReadFieldHeader()) > 0) switch (field) {
default: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} reader.SkipField(); break;
case 1: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
var value = reader.ReadString();
// As with RewardId, a null read leaves SeasonId unchanged.
if (value != null) metadata.SeasonId = value;
} break;
case 2: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} metadata.AccruedFame = reader.ReadInt32(); break;
case 3: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
var values = metadata.FameTiers;
var oldValues = values;
if (values == null)
values = new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>();

// Consumes a run of adjacent field-3 entries, each decoded as a new SeasonFameTierDto in its own
// sub-item.
field = reader.FieldNumber;
do {
var value = values;
var token = ProtoBuf.ProtoReader.StartSubItem(reader);
var nestedValue = Read((FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto)null, reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);
value.Add(nestedValue);
} while (reader.TryReadFieldHeader(field));
var newValues = (object)oldValues == (object)values ? null : values;
if (newValues != null) metadata.FameTiers = newValues;
} break;
case 7: if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
var values = metadata.SeasonPassIds;
var oldValues = values;
// A new set is a HashSet, so duplicate ids collapse. Reading "a", "a", "b" leaves two entries, and
// their original wire order is not kept.
if (values == null)
values = new System.Collections.Generic.HashSet<System.String>();

field = reader.FieldNumber;
do {
// Each string is added without a null check, unlike the single-string fields, which ignore null.
values.Add(reader.ReadString());
} while (reader.TryReadFieldHeader(field));
// A set created here is stored only when the property was null, and an existing collection is
// filled in place.
var newValues = (object)oldValues == (object)values ? null : values;
if (newValues != null) metadata.SeasonPassIds = newValues;
} break;
} if (metadata == null) {
var typedMetadata = (FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} return metadata;
}

/// <summary>
/// Envelope for a season history, framed the same way as the other envelopes.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> metadata, ProtoBuf.ProtoWriter writer) {
if (metadata.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>))
ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>), metadata.GetType());

var body = metadata.Body;
if (body != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
var token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
Write(body, writer);
ProtoBuf.ProtoWriter.EndSubItem(token, writer);
}
}
/// <summary>
/// Reads the history envelope. An empty payload still yields a non-null envelope with a null Body.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> metadata, ProtoBuf.ProtoReader reader) {
int field;
while ((field = reader.ReadFieldHeader()) > 0) switch (field) {
default: if (metadata == null) {
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} reader.SkipField(); break;
case 1: if (metadata == null) {
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} {
var value = metadata.Body;
var token = ProtoBuf.ProtoReader.StartSubItem(reader);
value = Read(value, reader);
ProtoBuf.ProtoReader.EndSubItem(token, reader);
var newBody = value;
if (newBody != null) metadata.Body = newBody;
} break;
} if (metadata == null) {
var typedMetadata = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>));
ProtoBuf.ProtoReader.NoteObject(typedMetadata, reader);
metadata = typedMetadata;
} return metadata;
}

/// <summary>
/// Writes three optional string fields, 1 to 3, each omitted when null. An instance with all three
/// null encodes to zero bytes.
/// </summary>
private static void Write(FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto metadata, ProtoBuf.ProtoWriter writer) {
if (metadata.GetType() != typeof(FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto))
ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto), metadata.GetType());

var rewardId = metadata.RewardId;
if (rewardId != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
ProtoBuf.ProtoWriter.WriteString(rewardId, writer);
}

var seasonPassContentId = metadata.SeasonPassContentId;
if (seasonPassContentId != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
ProtoBuf.ProtoWriter.WriteString(seasonPassContentId, writer);
}

var rewardContentId = metadata.RewardContentId;
if (rewardContentId != null) {
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
ProtoBuf.ProtoWriter.WriteString(rewardContentId, writer);
}
}
}
#pragma warning restore 1591
