/*
 * Converts profile, random-name, name-update, playtime-warning and player-level messages to and
 * from the protobuf wire format using protobuf-net's ProtoReader and ProtoWriter directly. Each
 * Message<T> envelope holds its body as field 1, a length-delimited sub-item: the envelope Write
 * wraps the matching body Write between StartSubItem and EndSubItem, and the envelope Read does
 * the same around the body Read. Every Read loops over field headers, creates its object lazily
 * without running a constructor, registers it with the reader, and skips unknown fields. Writers
 * reject subclasses and leave out null members entirely.
 */
using Catapult.Protocol;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Reads the envelope for a profile body and returns obj, or a new instance when obj was null.
    /// Field 1 is read as a nested message, and any other field number is discarded. The result is
    /// never null, even for an empty input.
    /// </summary>
    static Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto> Read(Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto> obj, ProtoBuf.ProtoReader reader)
    {
        // Holds the field number of the current header. ReadFieldHeader returns 0 at the end of
        // the stream or of the enclosing sub-item, and that ends the loop.
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        // GetUninitializedObject allocates without calling any constructor, so
                        // field initializers do not run. NoteObject registers the new instance
                        // with the reader before its contents are read.
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)), reader);
                        // Passes the body that is already present, so the nested Read can fill it
                        // in place. If field 1 appears twice, the second occurrence merges into
                        // the first body instead of starting over.
                        global::FallGuys.Player.Protocol.Client.Profile.ProfileDto body = obj.Body;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes, so the nested loop stops at the end of the sub-item. EndSubItem
                        // must follow the nested Read to check the position and restore the outer
                        // limit.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Profile.ProfileDto readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // Assigns only a non-null result, so an earlier body is never replaced by
                        // null.
                        if (readBody != null) obj.Body = readBody;
                        break;
                    }
                default:
                    {
                        // Creates the instance even for an unknown field. This way a message made
                        // up only of unknown fields still produces an object.
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)), reader);
                        // Discards the payload of the field. SkipField uses the wire type from the
                        // header just read to know how many bytes to consume.
                        reader.SkipField();
                        break;
                    }
            }
        // Covers an input with no fields at all, such as a zero-length sub-item. Without it, the
        // method would return the null it was given.
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Profile.ProfileDto>)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the two members as fields 1 and 2, in ascending order. The exact type check throws
    /// for any subclass, whose extra members would otherwise be lost silently. For example,
    /// TokenisedName "ab" becomes the tag byte (2&lt;&lt;3)|2 = 0x12, then length 2, then the two
    /// characters as UTF-8.
    /// </summary>
    static void Write(FallGuys.Player.Protocol.Client.Profile.RandomNameDto obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Profile.RandomNameDto)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Profile.RandomNameDto), obj.GetType());
        global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto playerNameDto = obj.PlayerNameDto;
        // Omits a null member entirely rather than writing an empty value. The reader then leaves
        // that member as it was.
        if (playerNameDto != null)
        {
            // Field 1 with wire type String gives the tag byte (1<<3)|2 = 0x0A. Nested messages
            // share this length-delimited wire type with strings.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // The token pairs this call with EndSubItem. EndSubItem completes the length prefix
            // for everything Write emits between the two calls, so the pair must stay balanced.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(playerNameDto, writer);
            // Resolves to the PlayerNameDto overload of Write.
            Write(playerNameDto, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        string tokenisedName = obj.TokenisedName;
        if (tokenisedName != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(tokenisedName, writer);
        }
    }
    /// <summary>
    /// Reads a RandomNameDto, accepting fields in any order. A repeated field 2 overwrites the
    /// earlier string, while a repeated field 1 merges into the PlayerNameDto already read. Unknown
    /// fields are skipped.
    /// </summary>
    static global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto Read(global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)), reader);
                        // Hands the current PlayerNameDto to the nested Read, so that Read can
                        // update it rather than allocate a new one.
                        global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto playerNameDto = obj.PlayerNameDto;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Profile.PlayerNameDto readPlayerNameDto = Read(playerNameDto, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readPlayerNameDto != null) obj.PlayerNameDto = readPlayerNameDto;
                        break;
                    }
                case 2:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)), reader);
                        // Reads a length-prefixed UTF-8 string. The null check leaves the member
                        // unchanged whenever no string comes back.
                        string tokenisedName = reader.ReadString();
                        if (tokenisedName != null) obj.TokenisedName = tokenisedName;
                        break;
                    }
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the RandomNameDto envelope. A null Body emits nothing, which yields an empty message;
    /// on reading it, Body stays at its default.
    /// </summary>
    static void Write(Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto> obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>), obj.GetType());
        global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto body = obj.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // Calls the RandomNameDto overload of Write above, which writes fields 1 and 2 of the
            // body inside this sub-item.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the RandomNameDto envelope, delegating field 1 to the RandomNameDto Read above within
    /// a bounded sub-item.
    /// </summary>
    static Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto> Read(Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto> obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)), reader);
                        global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Hands over the existing body, which is null on a fresh object. In that
                        // case the nested Read allocates the body itself.
                        global::FallGuys.Player.Protocol.Client.Profile.RandomNameDto readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readBody != null) obj.Body = readBody;
                        break;
                    }
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Player.Protocol.Client.Profile.RandomNameDto>)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the command's single string member as field 1. A null token produces zero bytes, so
    /// the encoded command is empty.
    /// </summary>
    static void Write(global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand), obj.GetType());
        string randomNameToken = obj.RandomNameToken;
        if (randomNameToken != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(randomNameToken, writer);
        }
    }
    /// <summary>
    /// Reads a name-update command. Field 1 holds the token string, and any other field is skipped.
    /// When several field-1 values arrive, the last one read is kept.
    /// </summary>
    static global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand Read(global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)), reader);
                        string randomNameToken = reader.ReadString();
                        if (randomNameToken != null) obj.RandomNameToken = randomNameToken;
                        break;
                    }
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the name-update command envelope. The body goes under field 1 as a sub-item only when
    /// it is non-null.
    /// </summary>
    static void Write(Message<FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand> obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Message<FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)) TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>), obj.GetType());
        global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand body = obj.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the name-update command envelope and returns a non-null instance, even when the input
    /// holds no fields.
    /// </summary>
    static Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand> Read(Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand> obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)), reader);
                        global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Calls the UpdatePlayerNameCommand Read above, which is limited to the
                        // bytes of this sub-item.
                        global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readBody != null) obj.Body = readBody;
                        break;
                    }
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.Profile.UpdatePlayerNameCommand>)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the warning's single string member as field 1, and writes nothing when that member is
    /// null.
    /// </summary>
    static void Write(global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto), obj.GetType());
        string monitoringTierId = obj.MonitoringTierId;
        if (monitoringTierId != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(monitoringTierId, writer);
        }
    }
    /// <summary>
    /// Reads a playtime warning. Field 1 is read as a string, and every other field number is
    /// skipped.
    /// </summary>
    static global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto Read(global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)), reader);
                        string monitoringTierId = reader.ReadString();
                        // Assigns only a non-null string, so the member keeps its prior value when
                        // no string comes back.
                        if (monitoringTierId != null) obj.MonitoringTierId = monitoringTierId;
                        break;
                    }
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the playtime warning envelope. The body goes under field 1 only when present.
    /// </summary>
    static void Write(Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto> obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>), obj.GetType());
        global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto body = obj.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the playtime warning envelope, passing field 1 to the PlaytimeWarningDto Read within a
    /// bounded sub-item.
    /// </summary>
    static Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto> Read(Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto> obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)), reader);
                        global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readBody != null) obj.Body = readBody;
                        break;
                    }
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.Playtime.PlaytimeWarningDto>)), reader);
        return obj;
    }
    /// <summary>
    /// Writes nothing beyond the subtype check, because the query has no serialized members. Its
    /// encoding is therefore zero bytes long.
    /// </summary>
    static void Write(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery), obj.GetType());
    }
    /// <summary>
    /// Reads a member-less query. The only case is default, so every field found is skipped, and
    /// the result is an instance on which no constructor has run.
    /// </summary>
    static global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery Read(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the player-level query envelope. A non-null body still produces field 1 even though
    /// the body has no members: the output is the tag 0x0A followed by a length of 0. That two-byte
    /// form is what tells the reader a body exists.
    /// </summary>
    static void Write(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery> obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)) TypeModel.ThrowUnexpectedSubtype(typeof(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>), obj.GetType());
        global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery body = obj.Body;
        // A null body writes nothing, so the receiver cannot tell it apart from an envelope with
        // no fields.
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads the player-level query envelope. Given the two bytes 0x0A 0x00, case 1 opens a
    /// zero-length sub-item. The nested Read then sees no headers and returns a fresh instance,
    /// which becomes Body.
    /// </summary>
    static Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery> Read(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery> obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)), reader);
                        global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // The nested Read always returns an instance, so this assignment takes
                        // place whenever field 1 is present.
                        if (readBody != null) obj.Body = readBody;
                        break;
                    }
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetPlayerLevelQuery>)), reader);
        return obj;
    }
    /// <summary>
    /// Writes only the exact-type check, because the unclaimed-rewards query has no members to
    /// encode.
    /// </summary>
    static void Write(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery), obj.GetType());
    }
    /// <summary>
    /// Reads the unclaimed-rewards query. Every field is skipped, and a new instance is returned
    /// for empty input as well as for input containing unknown fields.
    /// </summary>
    static global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery Read(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery obj, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)), reader);
                        reader.SkipField();
                        break;
                    }
            }
        // Guarantees a non-null result when the loop ends without reading any header.
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = (global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery)), reader);
        return obj;
    }
    /// <summary>
    /// Writes the unclaimed-rewards query envelope. A non-null body becomes field 1 holding a
    /// zero-length sub-item, and a null body writes nothing.
    /// </summary>
    static void Write(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)) TypeModel.ThrowUnexpectedSubtype(typeof(Message<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>), obj.GetType());
        global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery body = obj.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // The token must reach EndSubItem after the body Write returns. Otherwise the length
            // prefix for field 1 is never completed.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
}
