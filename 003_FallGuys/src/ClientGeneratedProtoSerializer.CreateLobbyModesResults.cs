/*
 * Writes and reads protobuf-net wire data for Result wrappers around lobby-mode configuration DTOs
 * and lobby commands. Each wrapper carries an optional Body in field 1 and an optional Error in
 * field 2. Every Write method emits each non-null member as a length-delimited sub-message and
 * passes that member's contents to the Write overload for its type. Every Read method loops over
 * field headers, hands each sub-message to the matching Read overload and merges the result into
 * the instance it is building. Instances are created lazily without running constructors and are
 * registered with the reader before their members are filled. Fields other than 1 and 2 are
 * skipped.
 */
using Catapult.Protocol.Internal;
using ProtoBuf;
using System;
using System.Runtime.CompilerServices;
using ProtoBuf.Meta;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.CmsShow;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Preview;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Debug;
using FallGuys.Lobby.Protocol.Client.CloseLobby;
using FallGuys.Lobby.Protocol.Client.ClearLobby;
using Catapult.Modules.Items.Protocol;
using FallGuys.Lobby.Protocol.Client.ChangeMemberStatus;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
    #region Read/Write methods

    /// <summary>
    /// Returns obj filled from the current message, or a new Result when obj is null. Callers pass
    /// their existing value so that data read here merges into it rather than replacing it. The
    /// method never returns null, even for a message with no fields.
    /// </summary>
    private static Catapult.Protocol.Result<PlaylistShowConfigDto> Read(Catapult.Protocol.Result<PlaylistShowConfigDto> obj, ProtoReader source)
    {
        int field;
        // ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends the
        // loop. For example, tag byte 0x0A decodes as field 1 (0x0A >> 3) with wire type 2 (0x0A &
        // 7), the length-delimited type used for both members.
        while ((field = source.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (obj == null) {
                    // GetUninitializedObject builds the instance without running any constructor
                    // or field initializer, so its members hold their type defaults until they are
                    // set below.
                    var newObj = (Catapult.Protocol.Result<PlaylistShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PlaylistShowConfigDto>));
                    // NoteObject registers the new instance with the reader before its members are
                    // read, so reference-tracked data later in the stream can resolve back to this
                    // object.
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                // The current Body is passed to the nested reader, so a second field-1 occurrence
                // merges into the first instead of discarding it. This matches protobuf's rule for
                // repeated embedded messages.
                var oldBodyValue = obj.Body;
                // StartSubItem reads the length prefix and limits the reader to that many bytes.
                // EndSubItem must follow so the limit is restored and the next header comes from
                // this message again.
                var oldBodyToken = ProtoReader.StartSubItem(source);
                var bodyValue = Read(oldBodyValue, source);
                ProtoReader.EndSubItem(oldBodyToken, source);
                // A null result from the nested reader leaves the existing Body in place.
                if (bodyValue != null) {
                    obj.Body = bodyValue;
                }
            } else if (field == 2) {
                // Uses the same lazy creation as field 1, so whichever field arrives first creates
                // the wrapper. A stream that sends field 2 before field 1 yields the same Result.
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<PlaylistShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PlaylistShowConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldErrorValue = obj.Error;
                var oldErrorToken = ProtoReader.StartSubItem(source);
                var errorValue = Read(oldErrorValue, source);
                ProtoReader.EndSubItem(oldErrorToken, source);
                if (errorValue != null) {
                    obj.Error = errorValue;
                }
            } else {
                // Even an unrecognised field forces the wrapper to exist, so a message holding
                // only unknown fields still produces an instance.
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<PlaylistShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PlaylistShowConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                // SkipField consumes the value according to its wire type, so fields this reader
                // doesn't handle are stepped over and later headers stay aligned.
                source.SkipField();
            }
        }
        // Reached only when the message had no fields, for example a zero-length sub-item. The
        // caller still gets an instance with both members at their defaults.
        if (obj == null) {
            var newObj = (Catapult.Protocol.Result<PlaylistShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PlaylistShowConfigDto>));
            ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// obj is dereferenced without a check, so callers must pass a non-null Result. Body is written
    /// before Error. A Result with both members set produces both fields, and one with neither
    /// produces no bytes.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<CmsShowConfigDto> obj, ProtoWriter dest)
    {
        var bodyValue = obj.Body;
        if (bodyValue != null) {
            // WireType.String marks a length-delimited field. For field 1 the header encodes as (1
            // << 3) | 2 = 0x0A, and for field 2 below as (2 << 3) | 2 = 0x12.
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            // StartSubItem reserves room for the length prefix, and EndSubItem fills in that
            // length once the nested bytes are written. The two calls must bracket exactly the
            // nested Write.
            var bodyToken = ProtoWriter.StartSubItem(bodyValue, dest);
            // Overload resolution picks the Write method for the Body's static type, and that
            // method writes the member's own fields.
            Write(bodyValue, dest);
            ProtoWriter.EndSubItem(bodyToken, dest);
        }
        var errorValue = obj.Error;
        // A null Error is omitted entirely. The reader then leaves Error at its default, because
        // only fields present in the stream are assigned.
        if (errorValue != null) {
            ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            var errorToken = ProtoWriter.StartSubItem(errorValue, dest);
            Write(errorValue, dest);
            ProtoWriter.EndSubItem(errorToken, dest);
        }
    }

    /// <summary>
    /// Follows the same steps as the PlaylistShowConfigDto reader. It differs only in the Result
    /// type it builds and in the nested Read overloads chosen by member type.
    /// </summary>
    private static Catapult.Protocol.Result<CmsShowConfigDto> Read(Catapult.Protocol.Result<CmsShowConfigDto> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<CmsShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CmsShowConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldBodyValue = obj.Body;
                var oldBodyToken = ProtoReader.StartSubItem(source);
                var bodyValue = Read(oldBodyValue, source);
                ProtoReader.EndSubItem(oldBodyToken, source);
                if (bodyValue != null) {
                    obj.Body = bodyValue;
                }
            } else if (field == 2) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<CmsShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CmsShowConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                // The existing Error is handed to the nested reader so repeated field-2 data
                // merges into it rather than replacing it.
                var oldErrorValue = obj.Error;
                var oldErrorToken = ProtoReader.StartSubItem(source);
                var errorValue = Read(oldErrorValue, source);
                ProtoReader.EndSubItem(oldErrorToken, source);
                if (errorValue != null) {
                    obj.Error = errorValue;
                }
            } else {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<CmsShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CmsShowConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                source.SkipField();
            }
        }
        // Without this step, an empty message would return null instead of an instance.
        if (obj == null) {
            var newObj = (Catapult.Protocol.Result<CmsShowConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CmsShowConfigDto>));
            ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// Round trip with the Read below: an error-only Result writes just the 0x12 header, a length
    /// and the error bytes. It reads back with Body left at its default.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<PreviewLobbyConfigDto> obj, ProtoWriter dest)
    {
        var bodyValue = obj.Body;
        if (bodyValue != null) {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            var bodyToken = ProtoWriter.StartSubItem(bodyValue, dest);
            Write(bodyValue, dest);
            ProtoWriter.EndSubItem(bodyToken, dest);
        }
        var errorValue = obj.Error;
        if (errorValue != null) {
            ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            var errorToken = ProtoWriter.StartSubItem(errorValue, dest);
            Write(errorValue, dest);
            ProtoWriter.EndSubItem(errorToken, dest);
        }
    }

    /// <summary>
    /// Tracing the bytes 0x12 0x00: header 0x12 selects field 2, and the zero length gives the
    /// nested reader an empty sub-item. Error becomes whatever that reader returns, and the next
    /// header read ends the loop.
    /// </summary>
    private static Catapult.Protocol.Result<PreviewLobbyConfigDto> Read(Catapult.Protocol.Result<PreviewLobbyConfigDto> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<PreviewLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PreviewLobbyConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                // On the first field-1 occurrence, oldBodyValue is the default held by the
                // uninitialized wrapper, and the nested Read receives that as its starting value.
                var oldBodyValue = obj.Body;
                var oldBodyToken = ProtoReader.StartSubItem(source);
                var bodyValue = Read(oldBodyValue, source);
                ProtoReader.EndSubItem(oldBodyToken, source);
                if (bodyValue != null) {
                    obj.Body = bodyValue;
                }
            } else if (field == 2) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<PreviewLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PreviewLobbyConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldErrorValue = obj.Error;
                var oldErrorToken = ProtoReader.StartSubItem(source);
                var errorValue = Read(oldErrorValue, source);
                ProtoReader.EndSubItem(oldErrorToken, source);
                if (errorValue != null) {
                    obj.Error = errorValue;
                }
            } else {
                // Skipped data is not kept anywhere, so writing this Result back out drops any
                // unknown fields it arrived with.
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<PreviewLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PreviewLobbyConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                source.SkipField();
            }
        }
        if (obj == null) {
            var newObj = (Catapult.Protocol.Result<PreviewLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<PreviewLobbyConfigDto>));
            ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// The layout matches the other Result writers. If a field number or wire type changes here,
    /// the matching Read must change too, or the two sides will disagree on which member a field
    /// fills.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<DebugLobbyConfigDto> obj, ProtoWriter dest)
    {
        var bodyValue = obj.Body;
        if (bodyValue != null) {
            // The header must precede StartSubItem, because the length prefix belongs to this
            // field and is placed right after its tag.
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            var bodyToken = ProtoWriter.StartSubItem(bodyValue, dest);
            Write(bodyValue, dest);
            ProtoWriter.EndSubItem(bodyToken, dest);
        }
        var errorValue = obj.Error;
        if (errorValue != null) {
            ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            var errorToken = ProtoWriter.StartSubItem(errorValue, dest);
            Write(errorValue, dest);
            ProtoWriter.EndSubItem(errorToken, dest);
        }
    }

    /// <summary>
    /// Mirrors the Write above: field 1 fills Body and field 2 fills Error, both read as nested
    /// messages.
    /// </summary>
    private static Catapult.Protocol.Result<DebugLobbyConfigDto> Read(Catapult.Protocol.Result<DebugLobbyConfigDto> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<DebugLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugLobbyConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldBodyValue = obj.Body;
                var oldBodyToken = ProtoReader.StartSubItem(source);
                // The nested Read consumes bytes only up to the limit set by StartSubItem, so an
                // oversized Body cannot spill into the Error field that follows.
                var bodyValue = Read(oldBodyValue, source);
                ProtoReader.EndSubItem(oldBodyToken, source);
                if (bodyValue != null) {
                    obj.Body = bodyValue;
                }
            } else if (field == 2) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<DebugLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugLobbyConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldErrorValue = obj.Error;
                var oldErrorToken = ProtoReader.StartSubItem(source);
                var errorValue = Read(oldErrorValue, source);
                ProtoReader.EndSubItem(oldErrorToken, source);
                if (errorValue != null) {
                    obj.Error = errorValue;
                }
            } else {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<DebugLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugLobbyConfigDto>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                source.SkipField();
            }
        }
        // The wrapper is still created here when the loop saw no fields at all.
        if (obj == null) {
            var newObj = (Catapult.Protocol.Result<DebugLobbyConfigDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugLobbyConfigDto>));
            ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// Body and Error are written independently, so nothing here stops a Result from carrying both.
    /// The readers accept either member, both, or neither.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<CloseLobbyCommand> obj, ProtoWriter dest)
    {
        var bodyValue = obj.Body;
        if (bodyValue != null) {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            var bodyToken = ProtoWriter.StartSubItem(bodyValue, dest);
            Write(bodyValue, dest);
            ProtoWriter.EndSubItem(bodyToken, dest);
        }
        var errorValue = obj.Error;
        if (errorValue != null) {
            ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            var errorToken = ProtoWriter.StartSubItem(errorValue, dest);
            Write(errorValue, dest);
            ProtoWriter.EndSubItem(errorToken, dest);
        }
    }

    /// <summary>
    /// Builds the wrapper lazily, as the other Result readers do, so the parent's existing value is
    /// reused whenever one is passed in.
    /// </summary>
    private static Catapult.Protocol.Result<CloseLobbyCommand> Read(Catapult.Protocol.Result<CloseLobbyCommand> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<CloseLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CloseLobbyCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                // If field 1 occurs twice, the second nested call receives the Body built by the
                // first. Members set only in the first occurrence therefore survive.
                var oldBodyValue = obj.Body;
                var oldBodyToken = ProtoReader.StartSubItem(source);
                var bodyValue = Read(oldBodyValue, source);
                ProtoReader.EndSubItem(oldBodyToken, source);
                if (bodyValue != null) {
                    obj.Body = bodyValue;
                }
            } else if (field == 2) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<CloseLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CloseLobbyCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldErrorValue = obj.Error;
                var oldErrorToken = ProtoReader.StartSubItem(source);
                var errorValue = Read(oldErrorValue, source);
                ProtoReader.EndSubItem(oldErrorToken, source);
                if (errorValue != null) {
                    obj.Error = errorValue;
                }
            } else {
                // A field numbered 3 with varint wire type (tag (3 << 3) | 0 = 0x18) lands in this
                // branch and is skipped after the wrapper is ensured.
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<CloseLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CloseLobbyCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                source.SkipField();
            }
        }
        if (obj == null) {
            var newObj = (Catapult.Protocol.Result<CloseLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<CloseLobbyCommand>));
            ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// Writes nothing when both members are null. When this Result is itself nested, the enclosing
    /// sub-item then records a length of 0.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<ClearLobbyCommand> obj, ProtoWriter dest)
    {
        var bodyValue = obj.Body;
        if (bodyValue != null) {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            var bodyToken = ProtoWriter.StartSubItem(bodyValue, dest);
            Write(bodyValue, dest);
            ProtoWriter.EndSubItem(bodyToken, dest);
        }
        var errorValue = obj.Error;
        // Error is checked separately from Body, so a non-null Error is written whether or not
        // Body was.
        if (errorValue != null) {
            ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            var errorToken = ProtoWriter.StartSubItem(errorValue, dest);
            Write(errorValue, dest);
            ProtoWriter.EndSubItem(errorToken, dest);
        }
    }

    /// <summary>
    /// Accepts fields in any order and any number of repeats, with each field-1 or field-2
    /// occurrence merging into the member built so far.
    /// </summary>
    private static Catapult.Protocol.Result<ClearLobbyCommand> Read(Catapult.Protocol.Result<ClearLobbyCommand> obj, ProtoReader source)
    {
        int field;
        // Only positive field numbers enter the loop body. The 0 that marks the end of the message
        // stops it.
        while ((field = source.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<ClearLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClearLobbyCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldBodyValue = obj.Body;
                var oldBodyToken = ProtoReader.StartSubItem(source);
                var bodyValue = Read(oldBodyValue, source);
                ProtoReader.EndSubItem(oldBodyToken, source);
                if (bodyValue != null) {
                    obj.Body = bodyValue;
                }
            } else if (field == 2) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<ClearLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClearLobbyCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldErrorValue = obj.Error;
                var oldErrorToken = ProtoReader.StartSubItem(source);
                var errorValue = Read(oldErrorValue, source);
                ProtoReader.EndSubItem(oldErrorToken, source);
                if (errorValue != null) {
                    obj.Error = errorValue;
                }
            } else {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<ClearLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClearLobbyCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                source.SkipField();
            }
        }
        // This guarantee lets the parent reader's null check skip assignment only when it gets no
        // instance back.
        if (obj == null) {
            var newObj = (Catapult.Protocol.Result<ClearLobbyCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClearLobbyCommand>));
            ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// The null checks let a Result carry only one side. The Read below restores that shape by
    /// assigning only the members whose field appears.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<ChangeMemberStatusCommand> obj, ProtoWriter dest)
    {
        var bodyValue = obj.Body;
        if (bodyValue != null) {
            ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            var bodyToken = ProtoWriter.StartSubItem(bodyValue, dest);
            // The instance passed to StartSubItem is the same object handed to the nested Write,
            // so the writer's bookkeeping for this sub-item refers to the value actually being
            // serialized.
            Write(bodyValue, dest);
            ProtoWriter.EndSubItem(bodyToken, dest);
        }
        var errorValue = obj.Error;
        if (errorValue != null) {
            ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            var errorToken = ProtoWriter.StartSubItem(errorValue, dest);
            Write(errorValue, dest);
            ProtoWriter.EndSubItem(errorToken, dest);
        }
    }

    /// <summary>Reads a Result&lt;ChangeMemberStatusCommand&gt;, as the Result readers above.</summary>
    private static Catapult.Protocol.Result<ChangeMemberStatusCommand> Read(Catapult.Protocol.Result<ChangeMemberStatusCommand> obj, ProtoReader source)
    {
        int field;
        // Each iteration handles one complete field, nested sub-item included, before the next
        // header is read.
        while ((field = source.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<ChangeMemberStatusCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ChangeMemberStatusCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldBodyValue = obj.Body;
                var oldBodyToken = ProtoReader.StartSubItem(source);
                var bodyValue = Read(oldBodyValue, source);
                ProtoReader.EndSubItem(oldBodyToken, source);
                if (bodyValue != null) {
                    obj.Body = bodyValue;
                }
            } else if (field == 2) {
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<ChangeMemberStatusCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ChangeMemberStatusCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                var oldErrorValue = obj.Error;
                var oldErrorToken = ProtoReader.StartSubItem(source);
                var errorValue = Read(oldErrorValue, source);
                ProtoReader.EndSubItem(oldErrorToken, source);
                if (errorValue != null) {
                    obj.Error = errorValue;
                }
            } else {
                // The wrapper is created before the skip, so unknown data alone still yields a
                // non-null result.
                if (obj == null) {
                    var newObj = (Catapult.Protocol.Result<ChangeMemberStatusCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ChangeMemberStatusCommand>));
                    ProtoReader.NoteObject(newObj, source);
                    obj = newObj;
                }
                source.SkipField();
            }
        }
        // Handles the empty-message case, giving callers an instance whose Body and Error were
        // never assigned.
        if (obj == null) {
            var newObj = (Catapult.Protocol.Result<ChangeMemberStatusCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ChangeMemberStatusCommand>));
            ProtoReader.NoteObject(newObj, source);
            obj = newObj;
        }
        return obj;
    }
    #endregion
}
