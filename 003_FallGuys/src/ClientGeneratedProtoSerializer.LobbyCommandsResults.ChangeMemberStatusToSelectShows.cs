/*
 * Converts lobby protocol objects to and from protobuf wire data: one command envelope, and result
 * wrappers around two lobby enums, a raw JSON payload and several lobby commands. Each Result
 * writer emits the body as field 1 and an optional error description as field 2. Each reader loops
 * over field headers, sends fields 1 and 2 to the body and error, and skips any other field.
 * Nested messages are framed by StartSubItem/EndSubItem pairs and passed to the Read or Write
 * overload that matches the argument's static type. Readers create their target lazily and return
 * a non-null object even when the input holds no fields.
 */
using System;
using Catapult.Protocol.Internal;
using Client = FallGuys.Lobby.Protocol.Client;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fills the given envelope, or a new one if null, from the reader; field 1 holds the command
    /// body, and every other field number is skipped.
    /// </summary>
    private static Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand> Read(Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand> instance, ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns 0 once the current sub-item or stream has no more bytes, which
        // is what ends this loop.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                // The envelope is created only when the first field arrives;
                // GetUninitializedObject runs no constructor or field initializer, so members
                // absent from the wire keep their type defaults, and NoteObject registers the new
                // object with the reader before any field is read into it.
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand>)), source);
                }
                // The current Body is passed to the nested Read so that a second field 1 merges
                // into the same command instead of replacing it.
                Client.ChangeMemberStatus.ChangeMemberStatusCommand __instance = instance.Body, __value = null;
                // StartSubItem reads the length prefix and limits the nested Read to that many
                // bytes; the returned token must reach EndSubItem below.
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                // Body is only overwritten when the nested Read yields an object, so an existing
                // body is never replaced with null.
                if ((__value = Read(__instance, source)) != null) {
                    instance.Body = __value;
                }
                // EndSubItem lifts the nested length limit so the next ReadFieldHeader reads from
                // the outer message; skipping it would misread everything after the body.
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            // An unknown field still causes the envelope to exist, so input that holds only
            // unknown fields returns an object rather than null.
            if (instance == null) {
                ProtoBuf.ProtoReader.NoteObject(
                    instance = (Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand>)), source);
            }
            // SkipField consumes the payload according to its wire type, e.g. a varint in field 7
            // or a length-delimited blob, which keeps the reader aligned on the next header.
            source.SkipField();
        }
        // With empty input the loop never runs; this creates the envelope so the caller gets an
        // object with default members.
        if (instance == null) {
            ProtoBuf.ProtoReader.NoteObject(
                instance = (Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Client.ChangeMemberStatus.ChangeMemberStatusCommand>)), source);
        }
        return instance;
    }

    /// <summary>
    /// Writes a result whose body is an enum: field 1 is written every time, even for the enum's
    /// zero value, and field 2 only when an error is present.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Client.LobbyShowType> value, ProtoBuf.ProtoWriter source)
    {
        var __value0 = value.Body;
        // Field 1 with the varint wire type encodes as tag byte 0x08; for an underlying value of 3
        // the field becomes the two bytes 08 03.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, source);
        // The enum is written as its underlying int; a negative value becomes a ten-byte varint
        // under standard protobuf int32 encoding.
        ProtoBuf.ProtoWriter.WriteInt32((Int32) __value0, source);
        ErrorDescription __value1;
        // A null error produces no field 2, so a plain success result is just the field 1 bytes.
        if ((__value1 = value.Error) != null) {
            // The String wire type means length-delimited, making this header the single byte
            // 0x12.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
            // StartSubItem reserves room for the length and EndSubItem fills it in after the
            // error's fields are written, so the three calls must stay in this order.
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value1, source);
            Write(__value1, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
    }
    /// <summary>
    /// Fills a result with an enum body; field 1 sets Body, field 2 reads the error, and other
    /// fields are skipped.
    /// </summary>
    private static Catapult.Protocol.Result<Client.LobbyShowType> Read(Catapult.Protocol.Result<Client.LobbyShowType> instance, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.LobbyShowType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyShowType>)), source);
                }
                // Any int32 is cast without a range check, so numbers the enum does not name are
                // kept as they are; if field 1 repeats, the last one wins, e.g. bytes 08 02 08 05
                // leave Body at 5.
                instance.Body = (Client.LobbyShowType) source.ReadInt32();
                continue;
            }
            if (field == 2)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.LobbyShowType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyShowType>)), source);
                }
                // The existing Error is handed to the nested Read so repeated field 2 entries
                // merge into one error object.
                Catapult.Protocol.Internal.ErrorDescription __instance = instance.Error, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                if ((__value = Read(__instance, source)) != null) {
                    instance.Error = __value;
                }
                // Closing the sub-item here returns the reader to the result's own fields before
                // the next header is read.
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (instance == null) {
                ProtoBuf.ProtoReader.NoteObject(
                    instance = (Catapult.Protocol.Result<Client.LobbyShowType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyShowType>)), source);
            }
            // Fields other than 1 and 2 are discarded without changing Body or Error.
            source.SkipField();
        }
        // Empty input returns a new result whose Body is the enum's zero value and whose Error is
        // null.
        if (instance == null) {
            ProtoBuf.ProtoReader.NoteObject(
                instance = (Catapult.Protocol.Result<Client.LobbyShowType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyShowType>)), source);
        }
        return instance;
    }

    /// <summary>
    /// Same layout as the show-type result: the enum body always goes out as varint field 1, and
    /// the error is written as field 2 only when set.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Client.LobbyType> value, ProtoBuf.ProtoWriter source)
    {
        var __value0 = value.Body;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, source);
        // As above, the body's underlying number is written even when it is zero, so the reader
        // always finds field 1 in output from this method.
        ProtoBuf.ProtoWriter.WriteInt32((Int32) __value0, source);
        ErrorDescription __value1;
        if ((__value1 = value.Error) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value1, source);
            Write(__value1, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
    }
    /// <summary>
    /// Mirrors the show-type reader for the lobby-type enum: field 1 is cast into Body, field 2 is
    /// merged into Error, and the rest is skipped.
    /// </summary>
    private static Catapult.Protocol.Result<Client.LobbyType> Read(Catapult.Protocol.Result<Client.LobbyType> instance, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.LobbyType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyType>)), source);
                }
                // Unknown enum numbers are stored unchanged, and a repeated field 1 overwrites the
                // earlier value.
                instance.Body = (Client.LobbyType) source.ReadInt32();
                continue;
            }
            if (field == 2)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.LobbyType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyType>)), source);
                }
                // Passing the current Error lets the nested Read add fields to it rather than
                // start over.
                Catapult.Protocol.Internal.ErrorDescription __instance = instance.Error, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                if ((__value = Read(__instance, source)) != null) {
                    instance.Error = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (instance == null) {
                ProtoBuf.ProtoReader.NoteObject(
                    instance = (Catapult.Protocol.Result<Client.LobbyType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyType>)), source);
            }
            source.SkipField();
        }
        // Reached with a null instance only when no field was read at all.
        if (instance == null) {
            ProtoBuf.ProtoReader.NoteObject(
                instance = (Catapult.Protocol.Result<Client.LobbyType>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.LobbyType>)), source);
        }
        return instance;
    }

    /// <summary>
    /// Writes a result whose body is a message: a null body emits no field 1, so a result with
    /// neither body nor error writes zero bytes, which the matching Read turns back into a result
    /// with both members null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Client.RawJsonDto> value, ProtoBuf.ProtoWriter source)
    {
        Client.RawJsonDto __value0;
        if ((__value0 = value.Body) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
            // The body is framed as a length-delimited sub-message whose length is known only
            // after the nested Write finishes, hence the token pair.
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value0, source);
            Write(__value0, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
        ErrorDescription __value1;
        if ((__value1 = value.Error) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value1, source);
            Write(__value1, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
    }
    /// <summary>
    /// Fills a result with a raw JSON body, reading both the body and the error as nested
    /// sub-messages.
    /// </summary>
    private static Catapult.Protocol.Result<Client.RawJsonDto> Read(Catapult.Protocol.Result<Client.RawJsonDto> instance, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.RawJsonDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.RawJsonDto>)), source);
                }
                // The current Body is the merge target, so several field 1 entries add up into one
                // body object.
                Client.RawJsonDto __instance = instance.Body, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                // A null from the nested Read leaves any earlier Body in place.
                if ((__value = Read(__instance, source)) != null) {
                    instance.Body = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (field == 2)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.RawJsonDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.RawJsonDto>)), source);
                }
                Catapult.Protocol.Internal.ErrorDescription __instance = instance.Error, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                if ((__value = Read(__instance, source)) != null) {
                    instance.Error = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (instance == null) {
                ProtoBuf.ProtoReader.NoteObject(
                    instance = (Catapult.Protocol.Result<Client.RawJsonDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.RawJsonDto>)), source);
            }
            // Skipping keeps unknown fields from stopping the read or being stored.
            source.SkipField();
        }
        if (instance == null) {
            ProtoBuf.ProtoReader.NoteObject(
                instance = (Catapult.Protocol.Result<Client.RawJsonDto>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.RawJsonDto>)), source);
        }
        return instance;
    }

    /// <summary>
    /// Writes an unlock-command result; each member is written as a nested message only when it is
    /// non-null, body first as field 1 and then error as field 2.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand> value, ProtoBuf.ProtoWriter source)
    {
        Client.UnlockLobby.UnlockLobbyCommand __value0;
        if ((__value0 = value.Body) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value0, source);
            // The overload taking the command type writes the body's own fields inside the frame
            // that StartSubItem opened.
            Write(__value0, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
        ErrorDescription __value1;
        if ((__value1 = value.Error) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value1, source);
            Write(__value1, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
    }
    /// <summary>
    /// Fills an unlock-command result; the command and error are each read inside their own
    /// length-limited sub-item.
    /// </summary>
    private static Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand> Read(Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand> instance, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>)), source);
                }
                Client.UnlockLobby.UnlockLobbyCommand __instance = instance.Body, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                // Body is assigned only after the nested Read returns, so a body that was null
                // beforehand stays null if nothing is produced.
                if ((__value = Read(__instance, source)) != null) {
                    instance.Body = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (field == 2)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>)), source);
                }
                Catapult.Protocol.Internal.ErrorDescription __instance = instance.Error, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                if ((__value = Read(__instance, source)) != null) {
                    instance.Error = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (instance == null) {
                ProtoBuf.ProtoReader.NoteObject(
                    instance = (Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>)), source);
            }
            // Any field number other than 1 or 2 is dropped here after the result has been
            // created.
            source.SkipField();
        }
        if (instance == null) {
            ProtoBuf.ProtoReader.NoteObject(
                instance = (Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.UnlockLobby.UnlockLobbyCommand>)), source);
        }
        return instance;
    }

    /// <summary>
    /// Writes a next-show command result with the same rules: a non-null body as field 1, then a
    /// non-null error as field 2, each length-delimited.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand> value, ProtoBuf.ProtoWriter source)
    {
        Client.SelectShows.SelectNextShowCommand __value0;
        if ((__value0 = value.Body) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value0, source);
            Write(__value0, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
        ErrorDescription __value1;
        if ((__value1 = value.Error) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value1, source);
            Write(__value1, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
    }
    /// <summary>
    /// Fills a next-show command result, merging repeated body or error fields into the objects
    /// already present.
    /// </summary>
    private static Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand> Read(Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand> instance, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>)), source);
                }
                Client.SelectShows.SelectNextShowCommand __instance = instance.Body, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                // The nested Read receives the existing Body, so for a fresh result it starts from
                // null and builds a new command.
                if ((__value = Read(__instance, source)) != null) {
                    instance.Body = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (field == 2)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>)), source);
                }
                Catapult.Protocol.Internal.ErrorDescription __instance = instance.Error, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                if ((__value = Read(__instance, source)) != null) {
                    instance.Error = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (instance == null) {
                ProtoBuf.ProtoReader.NoteObject(
                    instance = (Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>)), source);
            }
            source.SkipField();
        }
        // With no fields read, this returns a new result with null Body and Error.
        if (instance == null) {
            ProtoBuf.ProtoReader.NoteObject(
                instance = (Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectNextShowCommand>)), source);
        }
        return instance;
    }

    /// <summary>
    /// Writes a show-selection command result; a null body and a null error each leave their field
    /// number out of the output.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand> value, ProtoBuf.ProtoWriter source)
    {
        Client.SelectShows.SelectShowsCommand __value0;
        if ((__value0 = value.Body) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value0, source);
            Write(__value0, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
        ErrorDescription __value1;
        if ((__value1 = value.Error) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value1, source);
            Write(__value1, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
    }
    /// <summary>
    /// Fills a show-selection command result from fields 1 and 2 and discards every other field.
    /// </summary>
    private static Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand> Read(Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand> instance, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>)), source);
                }
                Client.SelectShows.SelectShowsCommand __instance = instance.Body, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                if ((__value = Read(__instance, source)) != null) {
                    instance.Body = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (field == 2)
            {
                if (instance == null) {
                    ProtoBuf.ProtoReader.NoteObject(
                        instance = (Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>)), source);
                }
                Catapult.Protocol.Internal.ErrorDescription __instance = instance.Error, __value = null;
                var __token = ProtoBuf.ProtoReader.StartSubItem(source);
                // Error stays as it was when the nested Read produces nothing.
                if ((__value = Read(__instance, source)) != null) {
                    instance.Error = __value;
                }
                ProtoBuf.ProtoReader.EndSubItem(__token, source);
                continue;
            }
            if (instance == null) {
                ProtoBuf.ProtoReader.NoteObject(
                    instance = (Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>)), source);
            }
            source.SkipField();
        }
        if (instance == null) {
            ProtoBuf.ProtoReader.NoteObject(
                instance = (Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>) ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Client.SelectShows.SelectShowsCommand>)), source);
        }
        return instance;
    }

    /// <summary>
    /// Writes a lobby-cleared notification result; the body goes out as field 1 only when present,
    /// followed by field 2 when an error is set.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Client.Notifications.LobbyClearedNotificationDto> value, ProtoBuf.ProtoWriter source)
    {
        Client.Notifications.LobbyClearedNotificationDto __value0;
        if ((__value0 = value.Body) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value0, source);
            Write(__value0, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
        ErrorDescription __value1;
        // The error is written after the body, so field numbers in the output always rise from 1
        // to 2.
        if ((__value1 = value.Error) != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, source);
            var __token = ProtoBuf.ProtoWriter.StartSubItem(__value1, source);
            Write(__value1, source);
            ProtoBuf.ProtoWriter.EndSubItem(__token, source);
        }
    }
}
