#pragma warning disable 618

using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Player.Protocol.Client.ShowSelector;
using FallGuys.Player.Protocol.Client.SkillScores;
using FallGuys.Player.Protocol.Client.Stats;
using FallGuys.Player.Protocol.Client.SymphonyRewards;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Decodes one Result&lt;SymphonyConversionDto&gt; and merges into value when a caller passes
    /// one in. It never returns null: an envelope is created on the first field or, failing that,
    /// after the loop.
    /// </summary>
    private static Result<SymphonyConversionDto> Read(Result<SymphonyConversionDto> value, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Inside a nested call that boundary is the sub-item's length, not the end of the
        // stream.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // Created lazily on the first field so that an existing instance passed in is reused.
            // GetUninitializedObject runs no constructor or field initializers, so Body and Error
            // start as null.
            if (value == null)
            {
                value = (Result<SymphonyConversionDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyConversionDto>));
                // Records the new envelope with the reader before its children are read, the same
                // order that object-reference tracking in protobuf-net expects.
                ProtoReader.NoteObject(value, reader);
            }
            switch (field)
            {
                case 1:
                {
                    // StartSubItem reads the length prefix and bounds the reader, so the nested
                    // Read below sees only this sub-message's bytes.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Passing the current Body lets a repeated field 1 merge into the body already
                    // read instead of replacing it. For example, two field-1 chunks that each set
                    // a different member yield one body with both members set.
                    SymphonyConversionDto body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // A null result leaves any earlier body in place.
                    if (body != null)
                    {
                        value.Body = body;
                    }
                    break;
                }
                case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Same bounded, merging read as field 1, using the ErrorDescription overload.
                    ErrorDescription error = Read(value.Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (error != null)
                    {
                        value.Error = error;
                    }
                    break;
                }
                default:
                    // Any other field number is skipped whole, whatever its wire type, so extra
                    // fields a newer sender adds do not break decoding.
                    reader.SkipField();
                    break;
            }
        }
        // Reached when the message held no fields at all, such as a zero-length sub-item. An empty
        // envelope with both members null is returned rather than null.
        if (value == null)
        {
            value = (Result<SymphonyConversionDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyConversionDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Writes field 1 only when Body is set and field 2 only when Error is set. Both, one or
    /// neither may appear, and an envelope with neither encodes as zero bytes.
    /// </summary>
    private static void Write(Result<SymphonyRewardDto> value, ProtoWriter writer)
    {
        SymphonyRewardDto body = value.Body;
        if (body != null)
        {
            // Field 1 with wire type 2 (length-delimited) gives the key (1 << 3) | 2 = 10, the
            // single byte 0x0A.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // Each StartSubItem must be matched by EndSubItem with its own token. The nested
            // message's length prefix depends on that pairing, so any nested Write between the two
            // must finish before EndSubItem.
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            // Field 2 gives the key (2 << 3) | 2 = 18, the byte 0x12. It is written after field 1,
            // though the readers accept the fields in either order.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Same decode shape for a SymphonyRewardDto payload. Field numbers and wire types must stay in
    /// step with the Write overload above it, or round trips lose data.
    /// </summary>
    private static Result<SymphonyRewardDto> Read(Result<SymphonyRewardDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                value = (Result<SymphonyRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyRewardDto>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The overload is chosen by the static type of value.Body, so it resolves to
                    // the SymphonyRewardDto reader.
                    SymphonyRewardDto body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null)
                    {
                        value.Body = body;
                    }
                    break;
                }
                case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    ErrorDescription error = Read(value.Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (error != null)
                    {
                        value.Error = error;
                    }
                    break;
                }
                default:
                    // SkipField must consume the unknown field's bytes, or the next
                    // ReadFieldHeader would read from the middle of it.
                    reader.SkipField();
                    break;
            }
        }
        // A message with no fields still yields an envelope, so callers can test Body and Error
        // without a null check on the result.
        if (value == null)
        {
            value = (Result<SymphonyRewardDto>)BclHelpers.GetUninitializedObject(typeof(Result<SymphonyRewardDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Encodes the envelope around a GetPlayersStatsQuery. A null Body is not written, so the
    /// reader reports it as null and not as an empty query.
    /// </summary>
    private static void Write(Result<GetPlayersStatsQuery> value, ProtoWriter writer)
    {
        GetPlayersStatsQuery body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Decodes that envelope. A Result passed in is filled in place, while a null one gets a new
    /// uninitialized instance on the first field.
    /// </summary>
    private static Result<GetPlayersStatsQuery> Read(Result<GetPlayersStatsQuery> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                value = (Result<GetPlayersStatsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetPlayersStatsQuery>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Recurses into the GetPlayersStatsQuery reader within the sub-item's bounds
                    // set just above.
                    GetPlayersStatsQuery body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null)
                    {
                        value.Body = body;
                    }
                    break;
                }
                case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The error sub-message uses the shared ErrorDescription reader, as every
                    // envelope in this file does.
                    ErrorDescription error = Read(value.Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (error != null)
                    {
                        value.Error = error;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null)
        {
            value = (Result<GetPlayersStatsQuery>)BclHelpers.GetUninitializedObject(typeof(Result<GetPlayersStatsQuery>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Encodes a PlayerStatDto envelope the same way: field 1 for the body, field 2 for the error,
    /// each length-prefixed.
    /// </summary>
    private static void Write(Result<PlayerStatDto> value, ProtoWriter writer)
    {
        PlayerStatDto body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Decodes a PlayerStatDto envelope. A field repeated within one message merges into the member
    /// already read.
    /// </summary>
    private static Result<PlayerStatDto> Read(Result<PlayerStatDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                value = (Result<PlayerStatDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerStatDto>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    PlayerStatDto body = Read(value.Body, reader);
                    // EndSubItem restores the outer message's bounds, so the next ReadFieldHeader
                    // again reads envelope fields.
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null)
                    {
                        value.Body = body;
                    }
                    break;
                }
                case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    ErrorDescription error = Read(value.Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (error != null)
                    {
                        value.Error = error;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        // Only empty input reaches this branch, since any field would already have created the
        // envelope.
        if (value == null)
        {
            value = (Result<PlayerStatDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerStatDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Encodes a PlayerStatsDto envelope. The nested Write overload is chosen by the static type of
    /// body.
    /// </summary>
    private static void Write(Result<PlayerStatsDto> value, ProtoWriter writer)
    {
        PlayerStatsDto body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Decodes a PlayerStatsDto envelope. Unknown fields are dropped and not kept for a later
    /// write.
    /// </summary>
    private static Result<PlayerStatsDto> Read(Result<PlayerStatsDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                value = (Result<PlayerStatsDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerStatsDto>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Merges into the body already present, so an envelope passed in with a body
                    // set is updated rather than replaced.
                    PlayerStatsDto body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null)
                    {
                        value.Body = body;
                    }
                    break;
                }
                case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    ErrorDescription error = Read(value.Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (error != null)
                    {
                        value.Error = error;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (value == null)
        {
            value = (Result<PlayerStatsDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerStatsDto>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Encodes the envelope around a DebugOverrideSkillScoreCommand with the same two optional
    /// fields.
    /// </summary>
    private static void Write(Result<DebugOverrideSkillScoreCommand> value, ProtoWriter writer)
    {
        DebugOverrideSkillScoreCommand body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Decodes a DebugOverrideSkillScoreCommand envelope. If the input holds only field 2, Body
    /// stays null and Error is set.
    /// </summary>
    private static Result<DebugOverrideSkillScoreCommand> Read(Result<DebugOverrideSkillScoreCommand> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (value == null)
            {
                value = (Result<DebugOverrideSkillScoreCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugOverrideSkillScoreCommand>));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Passes the existing body to the command reader for merge semantics.
                    DebugOverrideSkillScoreCommand body = Read(value.Body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (body != null)
                    {
                        value.Body = body;
                    }
                    break;
                }
                case 2:
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    ErrorDescription error = Read(value.Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (error != null)
                    {
                        value.Error = error;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        // With no fields, both Body and Error come back null on a fresh envelope.
        if (value == null)
        {
            value = (Result<DebugOverrideSkillScoreCommand>)BclHelpers.GetUninitializedObject(typeof(Result<DebugOverrideSkillScoreCommand>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Encodes an ActiveShowsDto envelope. Each StartSubItem token is closed before the next field
    /// header is written.
    /// </summary>
    private static void Write(Result<ActiveShowsDto> value, ProtoWriter writer)
    {
        ActiveShowsDto body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            // Written independently of field 1, so an envelope can carry both a body and an error.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
}
