/*
 * Encodes and decodes the match-status request and reply, a match-status DTO, an account-name DTO
 * and a match DTO in protocol buffer wire format, using protobuf-net's ProtoWriter and
 * ProtoReader. Each payload type has a Write overload that emits its fields in field-number order
 * and a Read overload that loops over field headers. Each Message<T> wrapper carries its payload
 * as field 1 and hands it to the payload's own Write or Read inside a length-prefixed sub-item; an
 * enum payload is written inline instead. Read overloads take an existing instance to merge into,
 * create one without a constructor when given null, skip unknown field numbers, and never return
 * null. Writers reject subclasses of the exact type, and a wrapper whose class-typed Body is null
 * writes no bytes.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using Catapult.Protocol;
using FallGuys.Match.Protocol.Client.MatchStatus;
using FallGuys.Match.Protocol.Client.Matches;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Encodes the wrapper as one length-delimited field 1 holding the query, so the first byte is
    /// the header (1&lt;&lt;3)|2 = 0x0A, then the length, then the query's fields. A null data
    /// throws from GetType before anything is written.
    /// </summary>
    private static void Write(Message<GetMatchStatusQuery> data, global::ProtoBuf.ProtoWriter dest)
    {
        // Exact-type check: an instance of any subclass of the wrapper goes to
        // ThrowUnexpectedSubtype instead of being written.
        if (data.GetType() != typeof(Message<GetMatchStatusQuery>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Message<GetMatchStatusQuery>), data.GetType());
        GetMatchStatusQuery obj = data.Body;
        // With no body the wrapper encodes to zero bytes, which Read turns back into a wrapper
        // whose Body stays at its default, null.
        if (obj == null) return;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
        // StartSubItem sets up the length prefix and returns a token that EndSubItem must receive
        // once the body's fields are written, so the nested Write has to sit between the two
        // calls.
        var tok = global::ProtoBuf.ProtoWriter.StartSubItem(obj, dest);
        Write(obj, dest);
        global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
    }
    /// <summary>
    /// Decodes the query's fields until ReadFieldHeader returns 0, which happens at the end of the
    /// enclosing sub-item or stream. Passing an existing obj merges into it: fields present
    /// overwrite, absent ones keep their old values.
    /// </summary>
    private static GetMatchStatusQuery Read(GetMatchStatusQuery obj, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        // The instance is created without running a constructor, so field
                        // initializers are skipped and unset members stay at their type defaults;
                        // NoteObject registers it with the reader before any field is assigned.
                        GetMatchStatusQuery newObj = ((GetMatchStatusQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetMatchStatusQuery)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    // Unknown field numbers are consumed by their wire type and dropped, but the
                    // object is still created, so a message holding only unknown fields yields a
                    // non-null, empty query.
                    source.SkipField();
                    break;
                case 1:
                    if (obj == null)
                    {
                        GetMatchStatusQuery newObj = ((GetMatchStatusQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetMatchStatusQuery)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    string newValue = source.ReadString();
                    // A null string leaves any MatchId already on a merged-into object unchanged;
                    // a repeated field 1 keeps the last value read.
                    if (newValue != null) obj.MatchId = newValue;
                    break;
            }
        }
        // Reached when the payload had no fields, such as a sub-item of length 0; the caller still
        // gets an instance.
        if (obj == null)
        {
            GetMatchStatusQuery newObj = ((GetMatchStatusQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(GetMatchStatusQuery)));
            global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    /// <summary>
    /// Decodes the wrapper: field 1 is the nested query, any other field is skipped. Like the
    /// payload readers it merges into obj when one is given and returns a new wrapper otherwise.
    /// </summary>
    private static Message<GetMatchStatusQuery> Read(Message<GetMatchStatusQuery> obj, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        Message<GetMatchStatusQuery> newObj = ((Message<GetMatchStatusQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetMatchStatusQuery>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    source.SkipField();
                    break;
                case 1:
                    if (obj == null)
                    {
                        Message<GetMatchStatusQuery> newObj = ((Message<GetMatchStatusQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetMatchStatusQuery>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    GetMatchStatusQuery newValue;
                    // The current Body is passed down so a repeated field 1 merges into the same
                    // query instead of replacing it; with no body yet, the inner Read creates one.
                    GetMatchStatusQuery oldFieldObj = obj.Body;
                    // StartSubItem reads the length prefix and bounds the inner Read to that many
                    // bytes, so its loop stops at the nested message's end; EndSubItem must follow
                    // to restore the outer limit.
                    var tok = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    newValue = Read(oldFieldObj, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(tok, source);
                    // The inner Read never returns null, so Body is set whenever field 1 appears.
                    if (newValue != null) obj.Body = newValue;
                    break;
            }
        }
        if (obj == null)
        {
            Message<GetMatchStatusQuery> newObj = ((Message<GetMatchStatusQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<GetMatchStatusQuery>)));
            global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    /// <summary>
    /// Writes a bare enum as field 1 with varint wire type using its underlying int; a member whose
    /// int value is 2 gives the bytes 0x08 0x02.
    /// </summary>
    private static void Write(MatchStatus data, global::ProtoBuf.ProtoWriter dest)
    {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32((int)data, dest);
    }
    /// <summary>
    /// Reads one int32 varint at the reader's current position and casts it; no field header is
    /// read here and the passed-in value is not consulted. Casting accepts any int, named member or
    /// not.
    /// </summary>
    private static MatchStatus Read(MatchStatus obj, global::ProtoBuf.ProtoReader source)
    {
        return (MatchStatus)source.ReadInt32();
    }
    /// <summary>
    /// The enum body is written inline as field 1 rather than as a sub-item, and it is written even
    /// when its value is 0, so unlike the class payloads there is no early return.
    /// </summary>
    private static void Write(Message<MatchStatus> data, global::ProtoBuf.ProtoWriter dest)
    {
        if (data.GetType() != typeof(Message<MatchStatus>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Message<MatchStatus>), data.GetType());
        MatchStatus obj = data.Body;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
    }
    /// <summary>
    /// Decodes the enum wrapper directly from field 1's varint, without a sub-item.
    /// </summary>
    private static Message<MatchStatus> Read(Message<MatchStatus> obj, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        Message<MatchStatus> newObj = ((Message<MatchStatus>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MatchStatus>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    source.SkipField();
                    break;
                case 1:
                    if (obj == null)
                    {
                        Message<MatchStatus> newObj = ((Message<MatchStatus>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MatchStatus>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    // An int from the wire that matches no named member becomes an unnamed enum
                    // value rather than an error; a repeated field 1 keeps the last value.
                    MatchStatus newValue = (MatchStatus)source.ReadInt32();
                    obj.Body = newValue;
                    break;
            }
        }
        // With no field 1 on the wire, Body keeps the enum's zero value on a fresh wrapper.
        if (obj == null)
        {
            Message<MatchStatus> newObj = ((Message<MatchStatus>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MatchStatus>)));
            global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    /// <summary>
    /// Writes fields 1 to 6 in number order: the status, player count and bot count always, and the
    /// address, port and token only when non-null. For example, a PlayerCount of 5 becomes the
    /// header 0x28, that is (5&lt;&lt;3)|0, followed by 0x05.
    /// </summary>
    private static void Write(MatchStatusDto data, global::ProtoBuf.ProtoWriter dest)
    {
        if (data.GetType() != typeof(MatchStatusDto)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(MatchStatusDto), data.GetType());
        MatchStatus required_MatchStatus = data.MatchStatus;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        // Written even when zero, so a reader always sees field 1 from this writer.
        global::ProtoBuf.ProtoWriter.WriteInt32((int)required_MatchStatus, dest);
        string optional_IpAddress = data.IpAddress;
        if (optional_IpAddress != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(optional_IpAddress, dest);
        }
        // A Port of 0 is still written, as 0x18 then 0x00, and reads back as 0, while null writes
        // nothing and reads back as null on a fresh object.
        int? optional_Port = data.Port;
        if (optional_Port != null)
        {
            int optional_Port_ = (int)optional_Port;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(optional_Port_, dest);
        }
        string optional_GameServerToken = data.GameServerToken;
        if (optional_GameServerToken != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(optional_GameServerToken, dest);
        }
        int required_PlayerCount = data.PlayerCount;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
        // A negative count is sign-extended by the int32 varint encoding and takes ten bytes.
        global::ProtoBuf.ProtoWriter.WriteInt32(required_PlayerCount, dest);
        int required_BotCount = data.BotCount;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(required_BotCount, dest);
    }
    /// <summary>
    /// Mirrors the writer: each case assigns one property, fields may arrive in any order, and a
    /// field seen twice keeps its last value. Absence of the always-written fields isn't checked;
    /// they stay at their default on a new object or their prior value on a merged one.
    /// </summary>
    private static MatchStatusDto Read(MatchStatusDto obj, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    source.SkipField();
                    break;
                case 1:
                    if (obj == null)
                    {
                        MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    MatchStatus newValue = (MatchStatus)source.ReadInt32();
                    obj.MatchStatus = newValue;
                    break;
                case 2:
                    if (obj == null)
                    {
                        MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    string newValue1 = source.ReadString();
                    if (newValue1 != null) obj.IpAddress = newValue1;
                    break;
                case 3:
                    if (obj == null)
                    {
                        MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    // Any present field 3 sets a value, including 0; only absence leaves Port as
                    // it was.
                    int? newValue2 = source.ReadInt32();
                    obj.Port = newValue2;
                    break;
                case 4:
                    if (obj == null)
                    {
                        MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    string newValue3 = source.ReadString();
                    if (newValue3 != null) obj.GameServerToken = newValue3;
                    break;
                case 5:
                    if (obj == null)
                    {
                        MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    int newValue4 = source.ReadInt32();
                    obj.PlayerCount = newValue4;
                    break;
                case 6:
                    if (obj == null)
                    {
                        MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    int newValue5 = source.ReadInt32();
                    // BotCount, like PlayerCount, is set from whatever int32 arrives, with no
                    // range check.
                    obj.BotCount = newValue5;
                    break;
            }
        }
        if (obj == null)
        {
            MatchStatusDto newObj = ((MatchStatusDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(MatchStatusDto)));
            global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    /// <summary>
    /// Same envelope as the query wrapper: field 1, length-delimited, and nothing written for a
    /// null body.
    /// </summary>
    private static void Write(Message<MatchStatusDto> data, global::ProtoBuf.ProtoWriter dest)
    {
        if (data.GetType() != typeof(Message<MatchStatusDto>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Message<MatchStatusDto>), data.GetType());
        MatchStatusDto obj = data.Body;
        // Skipping a null body means a reader cannot tell it apart from an empty stream; both give
        // a wrapper with a null Body.
        if (obj == null) return;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
        var tok = global::ProtoBuf.ProtoWriter.StartSubItem(obj, dest);
        Write(obj, dest);
        global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
    }
    private static Message<MatchStatusDto> Read(Message<MatchStatusDto> obj, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        Message<MatchStatusDto> newObj = ((Message<MatchStatusDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MatchStatusDto>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    source.SkipField();
                    break;
                case 1:
                    if (obj == null)
                    {
                        Message<MatchStatusDto> newObj = ((Message<MatchStatusDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MatchStatusDto>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    MatchStatusDto newValue;
                    MatchStatusDto oldFieldObj = obj.Body;
                    var tok = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    // Merges into the existing body when one is present, so two field 1 entries
                    // combine field by field.
                    newValue = Read(oldFieldObj, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(tok, source);
                    if (newValue != null) obj.Body = newValue;
                    break;
            }
        }
        if (obj == null)
        {
            Message<MatchStatusDto> newObj = ((Message<MatchStatusDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<MatchStatusDto>)));
            global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    /// <summary>
    /// All four members are optional ints, each written as a varint under fields 1 to 4 only when
    /// it has a value. An object with all four null encodes as zero bytes, and inside its wrapper
    /// as the pair 0x0A 0x00.
    /// </summary>
    private static void Write(InternalAccountNameDto data, global::ProtoBuf.ProtoWriter dest)
    {
        if (data.GetType() != typeof(InternalAccountNameDto)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(InternalAccountNameDto), data.GetType());
        int? optional_FirstSegmentIndex = data.FirstSegmentIndex;
        if (optional_FirstSegmentIndex != null)
        {
            int optional_FirstSegmentIndex_ = (int)optional_FirstSegmentIndex;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(optional_FirstSegmentIndex_, dest);
        }
        int? optional_SecondSegmentIndex = data.SecondSegmentIndex;
        if (optional_SecondSegmentIndex != null)
        {
            int optional_SecondSegmentIndex_ = (int)optional_SecondSegmentIndex;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(optional_SecondSegmentIndex_, dest);
        }
        int? optional_ThirdSegmentIndex = data.ThirdSegmentIndex;
        if (optional_ThirdSegmentIndex != null)
        {
            int optional_ThirdSegmentIndex_ = (int)optional_ThirdSegmentIndex;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(optional_ThirdSegmentIndex_, dest);
        }
        int? optional_Language = data.Language;
        if (optional_Language != null)
        {
            int optional_Language_ = (int)optional_Language;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(optional_Language_, dest);
        }
    }
    /// <summary>
    /// Each present field sets its nullable member, 0 included; absence leaves null on a fresh
    /// instance, so an empty sub-item still yields an instance with all four members null.
    /// </summary>
    private static InternalAccountNameDto Read(InternalAccountNameDto obj, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        InternalAccountNameDto newObj = ((InternalAccountNameDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(InternalAccountNameDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    source.SkipField();
                    break;
                case 1:
                    if (obj == null)
                    {
                        InternalAccountNameDto newObj = ((InternalAccountNameDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(InternalAccountNameDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    int? newValue = source.ReadInt32();
                    obj.FirstSegmentIndex = newValue;
                    break;
                case 2:
                    if (obj == null)
                    {
                        InternalAccountNameDto newObj = ((InternalAccountNameDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(InternalAccountNameDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    int? newValue1 = source.ReadInt32();
                    obj.SecondSegmentIndex = newValue1;
                    break;
                case 3:
                    if (obj == null)
                    {
                        InternalAccountNameDto newObj = ((InternalAccountNameDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(InternalAccountNameDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    int? newValue2 = source.ReadInt32();
                    obj.ThirdSegmentIndex = newValue2;
                    break;
                case 4:
                    if (obj == null)
                    {
                        InternalAccountNameDto newObj = ((InternalAccountNameDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(InternalAccountNameDto)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    int? newValue3 = source.ReadInt32();
                    obj.Language = newValue3;
                    break;
            }
        }
        if (obj == null)
        {
            InternalAccountNameDto newObj = ((InternalAccountNameDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(InternalAccountNameDto)));
            global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    /// <summary>
    /// Wraps the account-name payload as length-delimited field 1, writing nothing when the body is
    /// null.
    /// </summary>
    private static void Write(Message<InternalAccountNameDto> data, global::ProtoBuf.ProtoWriter dest)
    {
        if (data.GetType() != typeof(Message<InternalAccountNameDto>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Message<InternalAccountNameDto>), data.GetType());
        InternalAccountNameDto obj = data.Body;
        if (obj == null) return;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
        var tok = global::ProtoBuf.ProtoWriter.StartSubItem(obj, dest);
        Write(obj, dest);
        global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
    }
    private static Message<InternalAccountNameDto> Read(Message<InternalAccountNameDto> obj, global::ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                default:
                    if (obj == null)
                    {
                        Message<InternalAccountNameDto> newObj = ((Message<InternalAccountNameDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<InternalAccountNameDto>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    source.SkipField();
                    break;
                case 1:
                    if (obj == null)
                    {
                        Message<InternalAccountNameDto> newObj = ((Message<InternalAccountNameDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<InternalAccountNameDto>)));
                        global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
                        obj = newObj;
                    }
                    InternalAccountNameDto newValue;
                    InternalAccountNameDto oldFieldObj = obj.Body;
                    var tok = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    // An existing body receives the new fields in place, keeping any indices the
                    // new bytes don't carry.
                    newValue = Read(oldFieldObj, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(tok, source);
                    if (newValue != null) obj.Body = newValue;
                    break;
            }
        }
        if (obj == null)
        {
            Message<InternalAccountNameDto> newObj = ((Message<InternalAccountNameDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<InternalAccountNameDto>)));
            global::ProtoBuf.ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    /// <summary>
    /// Writes bucket id, sub-region id, median score, each party, bot count and match id under
    /// field numbers 1, 2, 3, 4, 5 and 7; number 6 is not written here. Only NumBots is written
    /// unconditionally, and fields go out in ascending number order.
    /// </summary>
    private static void Write(MatchDto data, global::ProtoBuf.ProtoWriter dest)
    {
        if (data.GetType() != typeof(MatchDto)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(MatchDto), data.GetType());
        string optional_BucketId = data.BucketId;
        if (optional_BucketId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(optional_BucketId, dest);
        }
        string optional_SubRegionId = data.SubRegionId;
        if (optional_SubRegionId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(optional_SubRegionId, dest);
        }
        int? optional_MedianAbilityScore = data.MedianAbilityScore;
        if (optional_MedianAbilityScore != null)
        {
            int optional_MedianAbilityScore_ = (int)optional_MedianAbilityScore;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(optional_MedianAbilityScore_, dest);
        }
        // A null list and an empty list both produce no bytes for field 4.
        List<PartyDto> optional_Parties = data.Parties;
        if (optional_Parties != null)
        {
            List<PartyDto> optional_Parties_ = optional_Parties;
            int i = 0;
            // Each party becomes its own field 4 record with its own length prefix, in list order,
            // so three parties give three separate records rather than one packed block; Count is
            // taken once before the loop.
            for (int count = optional_Parties_.Count; i < count; i++)
            {
                PartyDto obj6 = optional_Parties_[i];
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
                var tok6 = global::ProtoBuf.ProtoWriter.StartSubItem(obj6, dest);
                // The PartyDto overload runs between StartSubItem and EndSubItem, which sets this
                // record's prefix to that party's encoded length.
                Write(obj6, dest);
                global::ProtoBuf.ProtoWriter.EndSubItem(tok6, dest);
            }
        }
        // Always written, so a NumBots of 0 still costs two bytes, 0x28 0x00.
        int required_NumBots = data.NumBots;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(required_NumBots, dest);
        // Field 7 follows field 5 directly and is omitted when the string is null.
        string optional_FortniteMatchId = data.FortniteMatchId;
        if (optional_FortniteMatchId != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(optional_FortniteMatchId, dest);
        }
    }
}
