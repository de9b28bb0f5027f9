/*
 * Converts a set of envelope and wrapper types to and from the protobuf wire format. It covers
 * Result envelopes around achievement and ability-point bodies, Message envelopes around two lobby
 * enums, and a wrapper that carries one string. Each Write emits its fields in ascending
 * field-number order and leaves out null references. Each Read loops over field headers,
 * dispatches on the field number and skips numbers it does not handle. Nested objects travel as
 * length-delimited sub-items, with their inner bytes handled by whichever Read or Write overload
 * matches the nested value's static type, so the overload set calls itself recursively down the
 * object graph.
 */
using System;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;
using ProtoBuf;
using Catapult.Protocol.Internal;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Achievements;
using FallGuys.Player.Protocol.Client.AbilityPoints;
using FallGuys.Lobby.Protocol.Client;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Rebuilds a Result of GetAchievementsQuery from the current message: field 1 fills Body,
    /// field 2 fills Error, and fields may arrive in any order or more than once. If the caller
    /// passes an existing instance, it is filled in place rather than replaced. Example: the bytes
    /// 0x0A 0x00 are field 1 with a zero-length sub-item, so the nested Read sees no fields and
    /// returns a fresh empty body, which is stored in Body.
    /// </summary>
    static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns zero at the end of the stream or at the end of the enclosing
        // sub-item's length limit, and that is the only way this loop stops.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;

            switch (field)
            {
                case 1:
                    // The target is created only when the first field appears, so a
                    // caller-supplied instance is never swapped out.
                    if (obj == null)
                    {
                        // GetUninitializedObject bypasses constructors and field initializers, so
                        // Body and Error start as null until a field sets them.
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>));
                        // The new instance is registered with the reader before any nested read
                        // runs, so the reader's object tracking knows about it first.
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // The current body is passed down so that a second field 1 merges into the
                    // body already read instead of discarding it.
                    FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery var_Body = obj.Body;
                    // Reads the length prefix and limits the reader to that many bytes, so the
                    // nested Read stops at the sub-item's end rather than consuming sibling
                    // fields.
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    var_Body = Read(var_Body, source);
                    // Checks that the nested read finished at the sub-item boundary and restores
                    // the outer limit, so this loop can continue with the next sibling field.
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    // A null result leaves whatever Body already held.
                    if (var_Body != null)
                    {
                        obj.Body = var_Body;
                    }
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // The error description follows the same merge-into-existing pattern as the
                    // body in field 1.
                    Catapult.Protocol.Internal.ErrorDescription var_Error = obj.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    var_Error = Read(var_Error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Error != null)
                    {
                        obj.Error = var_Error;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // Unrecognised field numbers are skipped according to their wire type, so
                    // messages carrying extra fields still decode. Even a message made only of
                    // unknown fields yields an instance.
                    source.SkipField();
                    break;
            }
        }

        // Empty input never enters the loop, so this fallback is what keeps the return value
        // non-null.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetAchievementsQuery>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }
    /// <summary>
    /// Serializes a Result of GetCompletedAchievementsQuery. Example: with a body set and Error
    /// null, the output is 0x0A, a length, and the body's bytes. With both null, nothing is
    /// written, and the matching Read turns that empty input back into an empty Result.
    /// </summary>
    static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery> obj, ProtoBuf.ProtoWriter dest)
    {
        FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery var_Body = obj.Body;
        if (var_Body != null)
        {
            ProtoBuf.SubItemToken token;
            // Field 1 with the length-delimited wire type gives the single header byte 0x0A. The
            // error header for field 2 below becomes 0x12.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            // The sub-item's length prefix is settled by EndSubItem, once the nested fields have
            // been written.
            token = ProtoBuf.ProtoWriter.StartSubItem(var_Body, dest);
            // Overload resolution on the body's static type picks the matching Write. The error
            // below works the same way.
            Write(var_Body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }

        Catapult.Protocol.Internal.ErrorDescription var_Error = obj.Error;
        // A null Error writes nothing, so absence on the wire reads back as null.
        if (var_Error != null)
        {
            ProtoBuf.SubItemToken token;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(var_Error, dest);
            Write(var_Error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Reads the completed-achievements Result the same way as the GetAchievementsQuery Result
    /// above: Body from field 1, Error from field 2, and anything else skipped. When a field
    /// repeats, the later occurrence is merged into the earlier value rather than replacing it.
    /// </summary>
    static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;

            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // Passing the existing body down gives merge semantics for a repeated field 1.
                    FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery var_Body = obj.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The nested Read receives the possibly-null current body and returns a
                    // non-null object or the value it was given.
                    var_Body = Read(var_Body, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Body != null)
                    {
                        obj.Body = var_Body;
                    }
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    Catapult.Protocol.Internal.ErrorDescription var_Error = obj.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    var_Error = Read(var_Error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Error != null)
                    {
                        obj.Error = var_Error;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // Skipping keeps decoding aligned on the next field header.
                    source.SkipField();
                    break;
            }
        }

        // Zero fields still produce an instance whose Body and Error are null.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.GetCompletedAchievementsQuery>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }
    /// <summary>
    /// Writes a Result of TrackAchievementsProgressionCommand with field 1 for Body and field 2 for
    /// Error, each a length-delimited sub-item that is left out entirely when null.
    /// </summary>
    static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand> obj, ProtoBuf.ProtoWriter dest)
    {
        FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand var_Body = obj.Body;
        if (var_Body != null)
        {
            ProtoBuf.SubItemToken token;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(var_Body, dest);
            Write(var_Body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }

        Catapult.Protocol.Internal.ErrorDescription var_Error = obj.Error;
        if (var_Error != null)
        {
            ProtoBuf.SubItemToken token;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(var_Error, dest);
            Write(var_Error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Reads a Result of TrackAchievementsProgressionCommand. It creates the instance on the first
    /// field, merges field 1 into Body and field 2 into Error, and skips any other field number.
    /// </summary>
    static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;

            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand var_Body = obj.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The command's own Read overload consumes exactly the bytes inside the
                    // sub-item's limit.
                    var_Body = Read(var_Body, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Body != null)
                    {
                        obj.Body = var_Body;
                    }
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    Catapult.Protocol.Internal.ErrorDescription var_Error = obj.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    var_Error = Read(var_Error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Error != null)
                    {
                        obj.Error = var_Error;
                    }
                    break;
                // Unknown fields still cause the instance to be created before they are skipped.
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Achievements.TrackAchievementsProgressionCommand>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }
    /// <summary>
    /// Writes a Result of DebugOverridePointsHistoryCommand with the same two-field layout: Body
    /// under header 0x0A, then Error under header 0x12, each only when non-null.
    /// </summary>
    static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand> obj, ProtoBuf.ProtoWriter dest)
    {
        FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand var_Body = obj.Body;
        if (var_Body != null)
        {
            ProtoBuf.SubItemToken token;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(var_Body, dest);
            Write(var_Body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }

        Catapult.Protocol.Internal.ErrorDescription var_Error = obj.Error;
        if (var_Error != null)
        {
            ProtoBuf.SubItemToken token;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(var_Error, dest);
            Write(var_Error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Reads a Result of DebugOverridePointsHistoryCommand. Body and Error keep their prior values
    /// unless a matching field appears and its nested read returns non-null.
    /// </summary>
    static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;

            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand var_Body = obj.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // Overload resolution on the command type selects the nested reader.
                    var_Body = Read(var_Body, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Body != null)
                    {
                        obj.Body = var_Body;
                    }
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    Catapult.Protocol.Internal.ErrorDescription var_Error = obj.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    var_Error = Read(var_Error, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Error != null)
                    {
                        obj.Error = var_Error;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }

        // Guarantees a non-null return for empty input.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.AbilityPoints.DebugOverridePointsHistoryCommand>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Writes a LobbyShowType as field 1 in varint form. Example: a value of 3 becomes the bytes
    /// 0x08 0x03. Negative values take ten bytes under protobuf's int32 varint encoding.
    /// </summary>
    static void Write(FallGuys.Lobby.Protocol.Client.LobbyShowType obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
    }
    /// <summary>
    /// Reads a bare int32 at the current position, without a field header, and ignores the incoming
    /// value. The enum cast does not validate, so numbers without a named member pass through
    /// unchanged.
    /// </summary>
    static FallGuys.Lobby.Protocol.Client.LobbyShowType Read(FallGuys.Lobby.Protocol.Client.LobbyShowType obj, ProtoBuf.ProtoReader source)
    {
        return (FallGuys.Lobby.Protocol.Client.LobbyShowType)source.ReadInt32();
    }
    /// <summary>
    /// Serializes a Message of LobbyShowType. Any runtime subtype is rejected before writing, so
    /// derived types are never written as the base layout.
    /// </summary>
    static void Write(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>), obj.GetType());
        // The enum body is a value type with no null, so field 1 is always written, and the
        // default value 0 still produces 0x08 0x00.
        FallGuys.Lobby.Protocol.Client.LobbyShowType var_Body = obj.Body;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)var_Body, dest);
    }
    /// <summary>
    /// Reads a Message of LobbyShowType: field 1 is read directly as an int32 and cast to the enum,
    /// and other fields are skipped.
    /// </summary>
    static Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType> Read(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // The body is assigned without a null check. If field 1 repeats, the last
                    // value read wins, unlike the merge used for object bodies.
                    FallGuys.Lobby.Protocol.Client.LobbyShowType var_Body = (FallGuys.Lobby.Protocol.Client.LobbyShowType)source.ReadInt32();
                    obj.Body = var_Body;
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }

        // With no fields, Body stays at the enum's zero value, because no constructor ran.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyShowType>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Writes a LobbyType as field 1 in varint form, so 1 becomes 0x08 0x01.
    /// </summary>
    static void Write(FallGuys.Lobby.Protocol.Client.LobbyType obj, ProtoBuf.ProtoWriter dest)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
    }
    /// <summary>
    /// Like the LobbyShowType reader, this returns the raw int32 cast to the enum, ignores the
    /// argument and performs no range check.
    /// </summary>
    static FallGuys.Lobby.Protocol.Client.LobbyType Read(FallGuys.Lobby.Protocol.Client.LobbyType obj, ProtoBuf.ProtoReader source)
    {
        return (FallGuys.Lobby.Protocol.Client.LobbyType)source.ReadInt32();
    }
    /// <summary>
    /// Serializes a Message of LobbyType after rejecting runtime subtypes. The body is written
    /// inline as field 1, even when it is zero.
    /// </summary>
    static void Write(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>), obj.GetType());
        FallGuys.Lobby.Protocol.Client.LobbyType var_Body = obj.Body;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32((int)var_Body, dest);
    }
    /// <summary>
    /// Reads a Message of LobbyType. The last field 1 seen sets Body, unknown fields are skipped,
    /// and an empty message yields an instance with Body at zero.
    /// </summary>
    static Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType> Read(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // The cast keeps out-of-range numbers as they arrived.
                    FallGuys.Lobby.Protocol.Client.LobbyType var_Body = (FallGuys.Lobby.Protocol.Client.LobbyType)source.ReadInt32();
                    obj.Body = var_Body;
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.LobbyType>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Writes the wrapper's Value string as field 1 when it is non-null. A null Value writes
    /// nothing, while an empty string still writes 0x0A 0x00, so the two cases stay distinct on the
    /// wire.
    /// </summary>
    static void Write(FallGuys.Lobby.Protocol.Client.RawJsonDto obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(FallGuys.Lobby.Protocol.Client.RawJsonDto))
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Lobby.Protocol.Client.RawJsonDto), obj.GetType());
        // Only the runtime type checked above reaches this point.
        string var_Value = obj.Value;
        if (var_Value != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(var_Value, dest);
        }
    }
    /// <summary>
    /// Reads the wrapper's Value from field 1. When field 1 repeats, the last string wins, because
    /// strings replace rather than merge.
    /// </summary>
    static FallGuys.Lobby.Protocol.Client.RawJsonDto Read(FallGuys.Lobby.Protocol.Client.RawJsonDto obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (FallGuys.Lobby.Protocol.Client.RawJsonDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.RawJsonDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // ReadString consumes the length prefix and the string's bytes in one call.
                    string var_Value = source.ReadString();
                    // Only a non-null read overwrites Value.
                    if (var_Value != null)
                    {
                        obj.Value = var_Value;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (FallGuys.Lobby.Protocol.Client.RawJsonDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.RawJsonDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }

        // With no field 1, Value stays null, because no constructor or initializer ran.
        if (obj == null)
        {
            obj = (FallGuys.Lobby.Protocol.Client.RawJsonDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Lobby.Protocol.Client.RawJsonDto));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }
    /// <summary>
    /// Wraps the string wrapper as a length-delimited field 1 inside a Message. A null Body writes
    /// nothing. A Body whose Value is null still writes 0x0A 0x00.
    /// </summary>
    static void Write(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>))
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>), obj.GetType());
        FallGuys.Lobby.Protocol.Client.RawJsonDto var_Body = obj.Body;
        if (var_Body != null)
        {
            ProtoBuf.SubItemToken token;
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(var_Body, dest);
            Write(var_Body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Reads a Message of the string wrapper by delegating field 1's sub-item to the wrapper's
    /// Read, merging into any Body already present.
    /// </summary>
    static Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto> Read(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;

            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    FallGuys.Lobby.Protocol.Client.RawJsonDto var_Body = obj.Body;
                    // Limits the nested read to the sub-item's length so the wrapper's loop stops
                    // at its own end.
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The overload chosen here is the wrapper's Read above, which may fill the
                    // existing Body in place.
                    var_Body = Read(var_Body, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    if (var_Body != null)
                    {
                        obj.Body = var_Body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }

        // An empty Message comes back as an instance with a null Body.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Lobby.Protocol.Client.RawJsonDto>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

}
