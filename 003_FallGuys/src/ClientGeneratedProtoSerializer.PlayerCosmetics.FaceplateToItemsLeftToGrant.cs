/*
 * Converts the faceplate, cosmetics-query, grant-all-command and items-left-to-grant types to and
 * from the protobuf wire format, using protobuf-net's low-level ProtoWriter and ProtoReader. Each
 * payload type has a Write that emits its fields in field-number order, and most also have a Read
 * that merges incoming fields into an existing instance or creates one on first need. Each
 * Message<T> envelope has its own Write/Read pair, which nests the payload as field 1 and calls
 * back into the payload's own Write or Read. Nested messages are always framed by a
 * StartSubItem/EndSubItem pair on the same writer or reader, so the inner call must consume
 * exactly the sub-item it is given. The methods share no state beyond the writer or reader passed
 * in, and overload resolution on the static argument type decides which pair runs.
 */
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Emits a FaceplateDto as up to three fields. The nested Item is written as field 1 only when
    /// it is non-null, while EarnedAt (field 2) and IsFavourite (field 3) are always written, so a
    /// default faceplate still produces fields 2 and 3.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto value, ProtoWriter writer)
    {
        // Throws for any runtime subclass of FaceplateDto, so only the exact type is serialized
        // with this field layout.
        if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto), value.GetType()); }
        Catapult.Modules.Items.Protocol.Dtos.ItemDto item = value.Item;
        if (item != null)
        {
            // Field 1 with wire type String (length-delimited) gives header byte (1 << 3) | 2 =
            // 0x0A. The token from StartSubItem lets the writer fill in the nested message's
            // length once the Item's own Write has finished.
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            ClientGeneratedProtoSerializer.Write(item, writer);
            // EndSubItem must receive the token from the matching StartSubItem and must come after
            // the nested Write. Skipping or reordering it leaves the length prefix wrong and
            // misaligns every later field on the wire.
            ProtoWriter.EndSubItem(token, writer);
        }
        System.DateTime earnedAt = value.EarnedAt;
        // EarnedAt is a struct, so there is no null check and the header is written every time.
        // BclHelpers.WriteDateTime encodes the value as a length-delimited nested message, which
        // is why the wire type here is String rather than a fixed-width type.
        ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(earnedAt, writer);
        // Field 3 is a varint: header (3 << 3) | 0 = 0x18, followed by 0x01 for true or 0x00 for
        // false. A false value is written rather than omitted.
        ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteBoolean(value.IsFavourite, writer);
    }
    /// <summary>
    /// Reads fields until the current message ends, merging into value when the caller passes an
    /// existing FaceplateDto and otherwise creating one on first need. Callers must use the
    /// returned object, because value may have been replaced.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto Read(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto value, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns the next field number, or 0 when the current message or sub-item
        // is exhausted, which ends the loop. Fields may arrive in any order, and a repeated scalar
        // field number simply overwrites the earlier value.
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    // Each branch repeats this lazy creation because value can still be null when
                    // the first field arrives. GetUninitializedObject builds the instance without
                    // running a constructor, and NoteObject records the new instance with the
                    // reader before its fields are filled.
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto created = (FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)); ProtoReader.NoteObject(created, reader); value = created; }
                    // The current Item is handed to the nested Read so that an Item already on
                    // value is merged into rather than replaced. When Item is null, the nested
                    // Read receives null and produces its own instance.
                    Catapult.Modules.Items.Protocol.Dtos.ItemDto item = value.Item;
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes, so the nested Read stops at the end of the Item instead of running
                    // into fields 2 and 3.
                    SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    Catapult.Modules.Items.Protocol.Dtos.ItemDto readItem = ClientGeneratedProtoSerializer.Read(item, reader);
                    ProtoReader.EndSubItem(token, reader);
                    Catapult.Modules.Items.Protocol.Dtos.ItemDto newItem = readItem;
                    // A null result keeps whatever Item the object already held instead of
                    // clearing it.
                    if (newItem != null) { value.Item = newItem; }
                    continue;
                case 2:
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto created = (FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)); ProtoReader.NoteObject(created, reader); value = created; }
                    // ReadDateTime consumes the nested encoding produced by WriteDateTime, so both
                    // ends must use this same pair.
                    System.DateTime earnedAt = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    value.EarnedAt = earnedAt;
                    continue;
                case 3:
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto created = (FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)); ProtoReader.NoteObject(created, reader); value = created; }
                    // Overwrites IsFavourite with the wire value. A message without field 3 leaves
                    // the earlier value, or false on a newly created instance.
                    bool isFavourite = reader.ReadBoolean();
                    value.IsFavourite = isFavourite;
                    continue;
                default:
                    // Unknown field numbers are skipped and their contents discarded. Extra fields
                    // from a sender are tolerated but are not kept if this object is written out
                    // again.
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto created = (FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        // Ensures an empty message still yields an object. With zero bytes the loop exits at once,
        // and this line returns a new FaceplateDto whose Item is never assigned, with EarnedAt
        // left at default(DateTime) and IsFavourite left false.
        if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto created = (FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// Wraps a FaceplateDto body as field 1 of the envelope. A null Body writes nothing, so the
    /// envelope becomes an empty message.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>), value.GetType()); }
        FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto body = value.Body;
        if (body != null)
        {
            // Writes header 0x0A, followed by the body's length and bytes; the nested Write is the
            // FaceplateDto overload above.
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reverses the envelope Write, merging the body into any Body already present and returning a
    /// non-null Message even when the input is empty.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)); ProtoReader.NoteObject(created, reader); value = created; }
                    // Handing the existing Body to the nested Read keeps any of its fields that
                    // the incoming sub-item does not mention.
                    FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto body = value.Body;
                    SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto readBody = ClientGeneratedProtoSerializer.Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto newBody = readBody;
                    // Only a non-null body replaces Body. The FaceplateDto Read above never
                    // returns null, so a received field 1 always sets Body.
                    if (newBody != null) { value.Body = newBody; }
                    continue;
                default:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        // An envelope with no fields still returns a new Message, with Body never assigned here.
        if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.FaceplateDto>)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// GetCosmeticsCollectionQuery carries no serialized fields, so after the exact-type check
    /// nothing is written and its encoding is zero bytes.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery), value.GetType()); }
    }
    /// <summary>
    /// Every field is unknown to this type and is skipped; the result is either the passed instance
    /// or a new empty one.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery Read(FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery value, ProtoReader reader)
    {
        int field;
        // Only the default branch exists, so any bytes inside the query's sub-item are consumed
        // and ignored.
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                default:
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery created = (FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        // For the usual empty payload the loop never runs, and this line is what creates the
        // returned query.
        if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery created = (FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// Worked case: an envelope holding a non-null query writes 0x0A followed by length 0x00, two
    /// bytes in total. A null Body writes nothing at all.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>), value.GetType()); }
        FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reading those two bytes enters case 1, and the nested Read sees an empty sub-item and
    /// returns a new query. Body is therefore set even though the payload had no content.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)); ProtoReader.NoteObject(created, reader); value = created; }
                    FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery body = value.Body;
                    SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery readBody = ClientGeneratedProtoSerializer.Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery newBody = readBody;
                    // Because the query Read never returns null, receiving field 1 always assigns
                    // Body.
                    if (newBody != null) { value.Body = newBody; }
                    continue;
                default:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetCosmeticsCollectionQuery>)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// Like the collection query, GetLoadoutQuery has no serialized members and writes zero bytes
    /// after the exact-type check.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery), value.GetType()); }
    }
    /// <summary>
    /// Skips whatever fields arrive and returns the given instance or a new empty query, never
    /// null.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery Read(FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                default:
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery created = (FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery created = (FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// Envelope for GetLoadoutQuery, framed the same way as the other Message&lt;T&gt; writers:
    /// field 1, length-delimited, written only when Body is non-null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>), value.GetType()); }
        FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Mirror of the envelope Write. An empty envelope returns a Message without assigning Body,
    /// while a received field 1 always leaves a non-null Body.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)); ProtoReader.NoteObject(created, reader); value = created; }
                    FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery body = value.Body;
                    SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery readBody = ClientGeneratedProtoSerializer.Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery newBody = readBody;
                    if (newBody != null) { value.Body = newBody; }
                    continue;
                default:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GetLoadoutQuery>)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// Writes PlayerId as field 1 only when it is non-null. An empty string is still written, as
    /// header 0x0A followed by length 0x00.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand), value.GetType()); }
        string playerId = value.PlayerId;
        if (playerId != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(playerId, writer);
        }
    }
    /// <summary>
    /// Reads PlayerId into the given command or a new one; every other field number is skipped.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand Read(FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand created = (FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)); ProtoReader.NoteObject(created, reader); value = created; }
                    // ReadString reads a length-prefixed UTF-8 string.
                    string playerId = reader.ReadString();
                    // The null guard keeps an existing PlayerId in place rather than clearing it.
                    if (playerId != null) { value.PlayerId = playerId; }
                    continue;
                default:
                    if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand created = (FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        // If the input has no field 1, the returned command is new and its PlayerId is never
        // assigned here.
        if (value == null) { FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand created = (FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// Wraps the grant command as field 1 and writes nothing for a null Body, in which case the
    /// receiver sees an envelope without a command.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>), value.GetType()); }
        FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the grant-command envelope. Field 1 merges into any existing Body, and since the
    /// command Read never returns null, it always leaves Body set.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
            switch (field)
            {
                case 1:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)); ProtoReader.NoteObject(created, reader); value = created; }
                    FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand body = value.Body;
                    SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand readBody = ClientGeneratedProtoSerializer.Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand newBody = readBody;
                    if (newBody != null) { value.Body = newBody; }
                    continue;
                default:
                    if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)); ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
            }
        if (value == null) { Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand> created = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Cosmetics.GrantAllCosmeticsToPlayerCommand>)); ProtoReader.NoteObject(created, reader); value = created; }
        return value;
    }
    /// <summary>
    /// Writes the remaining count as field 1 and then each granted item as its own field 2 record.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Cosmetics.ItemsLeftToGrantDto), value.GetType()); }
        // The count is written even when it is zero. With ItemsLeftToGrant = 5 the bytes are 0x08
        // 0x05, and a negative count becomes a ten-byte varint because int32 values are
        // sign-extended on the wire.
        int itemsLeftToGrant = value.ItemsLeftToGrant;
        ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteInt32(itemsLeftToGrant, writer);
        System.Collections.Generic.List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> itemsGranted = value.ItemsGranted;
        // A null list and an empty list both produce no field 2 records, so a reader of these
        // bytes cannot tell them apart.
        if (itemsGranted != null)
        {
            System.Collections.Generic.List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> items = itemsGranted;
            foreach (Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto item in items)
            {
                // Each element repeats field 2 with header 0x12 and its own length prefix, so
                // three granted items produce three separate field 2 records in list order.
                ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                ClientGeneratedProtoSerializer.Write(item, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
}
