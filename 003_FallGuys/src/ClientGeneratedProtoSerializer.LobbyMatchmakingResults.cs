/*
 * Reads and writes protobuf-net wire data for Result<T> envelopes used by lobby and matchmaking
 * messages, each holding a Body sub-message in field 1 and an ErrorDescription in field 2. Each
 * Write method emits every non-null member as a length-delimited sub-item framed by StartSubItem
 * and EndSubItem, and hands the inner content to the Write overload for that member's type. Each
 * Read method loops over field headers until the reader reports the end of the current message,
 * creates the envelope lazily, and merges each nested member through the matching Read overload.
 * Every Read returns a non-null envelope, even for an empty message, and unknown field numbers are
 * skipped rather than rejected.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Lobby.Protocol.Client.Lobbies;
using FallGuys.Lobby.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client.Notifications;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Decodes a Result&lt;ShowsSelectedNotificationDto&gt;, updating the caller's instance in
    /// place when one is passed and creating one otherwise. The caller must already have positioned
    /// source inside this envelope, because the loop ends only when ReadFieldHeader returns zero at
    /// the end of that message.
    /// </summary>
    private static Result<ShowsSelectedNotificationDto> Read(Result<ShowsSelectedNotificationDto> value, ProtoBuf.ProtoReader source) {
        int key;
        // ReadFieldHeader returns the field number and keeps the wire type inside the reader,
        // where SkipField and the sub-item calls pick it up; zero means there are no more fields
        // in the current message.
        while ((key = source.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            switch (key) {
                case 1: {
                    if (value == null) {
                        // GetUninitializedObject builds the envelope without running any
                        // constructor, so Body and Error start as null rather than as anything a
                        // constructor might assign.
                        value = ((Result<ShowsSelectedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ShowsSelectedNotificationDto>)));
                        // The new instance is registered with the reader at once, before any
                        // nested read starts, so the reader knows about this object from the
                        // moment it exists.
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // Passing the current Body into the nested Read lets a repeated field 1 merge
                    // into the message decoded earlier instead of replacing it, which is how
                    // protobuf treats repeated sub-message fields.
                    ShowsSelectedNotificationDto existing = value.Body;
                    // StartSubItem reads the length prefix and limits the nested Read to that many
                    // bytes; EndSubItem must follow with the same token to restore the outer
                    // limit, otherwise fields after the body would be read as part of it.
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    ShowsSelectedNotificationDto readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    ShowsSelectedNotificationDto readResult = readValue;
                    // A null from the nested Read leaves the existing Body untouched instead of
                    // clearing it.
                    if (readResult != null) {
                        value.Body = readResult;
                    }
                } continue;
                case 2: {
                    if (value == null) {
                        value = ((Result<ShowsSelectedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ShowsSelectedNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // Field 2 uses the same merge pattern for the error description; nothing here
                    // stops both Body and Error from being set when the data carries both fields.
                    ErrorDescription existing = value.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    ErrorDescription readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    ErrorDescription readResult = readValue;
                    if (readResult != null) {
                        value.Error = readResult;
                    }
                } continue;
                default: {
                    // Even an unrecognised field forces the envelope into existence, so a message
                    // holding only unknown fields still yields a non-null result.
                    if (value == null) {
                        value = ((Result<ShowsSelectedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ShowsSelectedNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // SkipField discards the field according to the wire type from its header, so
                    // data carrying extra field numbers stays readable.
                    source.SkipField();
                } continue;
            }
        }
        // A message with no fields reaches this point with value still null; creating it here
        // means the caller never receives null from this method.
        if (value == null) {
            value = ((Result<ShowsSelectedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ShowsSelectedNotificationDto>)));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    /// <summary>
    /// Encodes a Result&lt;CancelMatchmakingCommand&gt; as two optional sub-messages; a null member
    /// is left out entirely, so an envelope with both members null writes no bytes at all.
    /// </summary>
    private static void Write(Result<CancelMatchmakingCommand> value, ProtoBuf.ProtoWriter dest) {
        CancelMatchmakingCommand body = value.Body;
        ProtoBuf.SubItemToken writeTimeSubItemToken;
        if (body != null) {
            // Field 1 with wire type String is length-delimited, so its header byte is (1 << 3) |
            // 2 = 0x0A; field 2 below gets (2 << 3) | 2 = 0x12.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            // StartSubItem and EndSubItem bracket the nested Write so the writer can supply the
            // body's length prefix once the body's size is known; each StartSubItem needs its own
            // matching EndSubItem before the next field begins.
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
        // The error goes after the body, so output always lists field 1 before field 2, although
        // the Read methods accept the fields in either order.
        ErrorDescription error = value.Error;
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
    }
    /// <summary>
    /// Decodes a Result&lt;CancelMatchmakingCommand&gt; with the same lazy creation, merge and skip
    /// rules as the other readers here, returning the updated or newly created envelope.
    /// </summary>
    private static Result<CancelMatchmakingCommand> Read(Result<CancelMatchmakingCommand> value, ProtoBuf.ProtoReader source) {
        int key;
        while ((key = source.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            switch (key) {
                case 1: {
                    if (value == null) {
                        value = ((Result<CancelMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    CancelMatchmakingCommand existing = value.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // Overload resolution on the static type of existing selects the
                    // CancelMatchmakingCommand reader, so changing that local's declared type
                    // would send the bytes to a different decoder.
                    CancelMatchmakingCommand readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    CancelMatchmakingCommand readResult = readValue;
                    if (readResult != null) {
                        value.Body = readResult;
                    }
                } continue;
                case 2: {
                    if (value == null) {
                        value = ((Result<CancelMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    ErrorDescription existing = value.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    ErrorDescription readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    ErrorDescription readResult = readValue;
                    if (readResult != null) {
                        value.Error = readResult;
                    }
                } continue;
                default: {
                    if (value == null) {
                        value = ((Result<CancelMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    source.SkipField();
                } continue;
            }
        }
        // For zero-length input, ReadFieldHeader returns 0 straight away, the loop never runs, and
        // this block supplies a fresh envelope whose Body and Error are both null.
        if (value == null) {
            value = ((Result<CancelMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<CancelMatchmakingCommand>)));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    /// <summary>
    /// Encodes a Result&lt;EpisodeStartingNotificationDto&gt;; the Read overload that follows
    /// decodes the same field numbers, so the two must change together.
    /// </summary>
    private static void Write(Result<EpisodeStartingNotificationDto> value, ProtoBuf.ProtoWriter dest) {
        EpisodeStartingNotificationDto body = value.Body;
        ProtoBuf.SubItemToken writeTimeSubItemToken;
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            // The inner Write, picked by the static type of body, writes only the notification's
            // own fields; the field header and length framing around them come from this method.
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
        ErrorDescription error = value.Error;
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
    }
    /// <summary>
    /// Decodes the episode-starting envelope; for the bytes 0x12 0x00, the loop sees field 2 with
    /// length zero, runs the ErrorDescription reader over no bytes and stores its result in Error
    /// if it is non-null, while Body stays null.
    /// </summary>
    private static Result<EpisodeStartingNotificationDto> Read(Result<EpisodeStartingNotificationDto> value, ProtoBuf.ProtoReader source) {
        int key;
        while ((key = source.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            switch (key) {
                case 1: {
                    if (value == null) {
                        value = ((Result<EpisodeStartingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeStartingNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    EpisodeStartingNotificationDto existing = value.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    EpisodeStartingNotificationDto readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    EpisodeStartingNotificationDto readResult = readValue;
                    if (readResult != null) {
                        value.Body = readResult;
                    }
                } continue;
                case 2: {
                    if (value == null) {
                        value = ((Result<EpisodeStartingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeStartingNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // Existing error content is passed in so a repeated field 2 merges into it
                    // rather than starting over.
                    ErrorDescription existing = value.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    ErrorDescription readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    ErrorDescription readResult = readValue;
                    if (readResult != null) {
                        value.Error = readResult;
                    }
                } continue;
                default: {
                    if (value == null) {
                        value = ((Result<EpisodeStartingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeStartingNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    source.SkipField();
                } continue;
            }
        }
        // Guarantees a non-null envelope when the message held no fields at all.
        if (value == null) {
            value = ((Result<EpisodeStartingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<EpisodeStartingNotificationDto>)));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    /// <summary>
    /// Encodes the host-cancelled envelope; if the inner Write for the body emits nothing, the
    /// output for that field is just 0x0A 0x00, and the reader on the other side still calls the
    /// body reader, so the presence of an empty body survives the round trip.
    /// </summary>
    private static void Write(Result<HostCancelledMatchmakingNotificationDto> value, ProtoBuf.ProtoWriter dest) {
        HostCancelledMatchmakingNotificationDto body = value.Body;
        ProtoBuf.SubItemToken writeTimeSubItemToken;
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
        ErrorDescription error = value.Error;
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
    }
    /// <summary>
    /// Decodes a Result&lt;HostCancelledMatchmakingNotificationDto&gt; using the same lazy
    /// creation, merge and skip rules as the other readers in this class.
    /// </summary>
    private static Result<HostCancelledMatchmakingNotificationDto> Read(Result<HostCancelledMatchmakingNotificationDto> value, ProtoBuf.ProtoReader source) {
        int key;
        while ((key = source.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            switch (key) {
                case 1: {
                    if (value == null) {
                        value = ((Result<HostCancelledMatchmakingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<HostCancelledMatchmakingNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    HostCancelledMatchmakingNotificationDto existing = value.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The nested reader receives the body already decoded, which is null the first
                    // time field 1 appears and the earlier result on any repeat.
                    HostCancelledMatchmakingNotificationDto readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    HostCancelledMatchmakingNotificationDto readResult = readValue;
                    if (readResult != null) {
                        value.Body = readResult;
                    }
                } continue;
                case 2: {
                    if (value == null) {
                        value = ((Result<HostCancelledMatchmakingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<HostCancelledMatchmakingNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    ErrorDescription existing = value.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    ErrorDescription readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    ErrorDescription readResult = readValue;
                    // Only a non-null error replaces the current value, so a later field cannot
                    // clear an error already read.
                    if (readResult != null) {
                        value.Error = readResult;
                    }
                } continue;
                default: {
                    if (value == null) {
                        value = ((Result<HostCancelledMatchmakingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<HostCancelledMatchmakingNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    source.SkipField();
                } continue;
            }
        }
        if (value == null) {
            value = ((Result<HostCancelledMatchmakingNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<HostCancelledMatchmakingNotificationDto>)));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    /// <summary>
    /// Writes the matchmaking-failed envelope; body and error are checked separately, so an
    /// envelope carrying both produces field 1 followed by field 2.
    /// </summary>
    private static void Write(Result<MatchmakingFailedNotificationDto> value, ProtoBuf.ProtoWriter dest) {
        MatchmakingFailedNotificationDto body = value.Body;
        ProtoBuf.SubItemToken writeTimeSubItemToken;
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            // The body's length is only settled when EndSubItem runs, which is why the nested
            // Write sits between the two framing calls.
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
        ErrorDescription error = value.Error;
        if (error != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
    }
    /// <summary>
    /// Decodes a Result&lt;MatchmakingFailedNotificationDto&gt;; like the other readers it creates
    /// the envelope on the first header of any kind, or after the loop if there were none.
    /// </summary>
    private static Result<MatchmakingFailedNotificationDto> Read(Result<MatchmakingFailedNotificationDto> value, ProtoBuf.ProtoReader source) {
        int key;
        while ((key = source.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            switch (key) {
                case 1: {
                    if (value == null) {
                        value = ((Result<MatchmakingFailedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<MatchmakingFailedNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    MatchmakingFailedNotificationDto existing = value.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The framing calls around this nested read confine it to the length given in
                    // the field's prefix.
                    MatchmakingFailedNotificationDto readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    MatchmakingFailedNotificationDto readResult = readValue;
                    if (readResult != null) {
                        value.Body = readResult;
                    }
                } continue;
                case 2: {
                    if (value == null) {
                        value = ((Result<MatchmakingFailedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<MatchmakingFailedNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    ErrorDescription existing = value.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    ErrorDescription readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    ErrorDescription readResult = readValue;
                    if (readResult != null) {
                        value.Error = readResult;
                    }
                } continue;
                default: {
                    if (value == null) {
                        value = ((Result<MatchmakingFailedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<MatchmakingFailedNotificationDto>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    // Unknown fields are dropped and not kept anywhere on the envelope, so writing
                    // it back out omits them.
                    source.SkipField();
                } continue;
            }
        }
        if (value == null) {
            value = ((Result<MatchmakingFailedNotificationDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<MatchmakingFailedNotificationDto>)));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    /// <summary>
    /// Encodes a Result&lt;StartMatchmakingCommand&gt;; the same two-field layout as the other
    /// writers, with null members omitted.
    /// </summary>
    private static void Write(Result<StartMatchmakingCommand> value, ProtoBuf.ProtoWriter dest) {
        StartMatchmakingCommand body = value.Body;
        ProtoBuf.SubItemToken writeTimeSubItemToken;
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
        ErrorDescription error = value.Error;
        if (error != null) {
            // Header 0x12 marks the length-delimited error field that the readers handle under
            // case 2.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
    }
    /// <summary>
    /// Decodes a Result&lt;StartMatchmakingCommand&gt;; if field 1 appears twice, the second pass
    /// hands the first decoded command back to the command reader, so the later copy is merged into
    /// it rather than replacing it outright.
    /// </summary>
    private static Result<StartMatchmakingCommand> Read(Result<StartMatchmakingCommand> value, ProtoBuf.ProtoReader source) {
        int key;
        while ((key = source.ReadFieldHeader()) > 0) {
            ProtoBuf.SubItemToken token;
            switch (key) {
                case 1: {
                    if (value == null) {
                        value = ((Result<StartMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<StartMatchmakingCommand>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    StartMatchmakingCommand existing = value.Body;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    StartMatchmakingCommand readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    StartMatchmakingCommand readResult = readValue;
                    // The body is assigned after EndSubItem has restored the outer limit, so the
                    // envelope is only updated once the nested message has been fully consumed.
                    if (readResult != null) {
                        value.Body = readResult;
                    }
                } continue;
                case 2: {
                    if (value == null) {
                        value = ((Result<StartMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<StartMatchmakingCommand>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    ErrorDescription existing = value.Error;
                    token = ProtoBuf.ProtoReader.StartSubItem(source);
                    ErrorDescription readValue = Read(existing, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    ErrorDescription readResult = readValue;
                    if (readResult != null) {
                        value.Error = readResult;
                    }
                } continue;
                default: {
                    if (value == null) {
                        value = ((Result<StartMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<StartMatchmakingCommand>)));
                        ProtoBuf.ProtoReader.NoteObject(value, source);
                    }
                    source.SkipField();
                } continue;
            }
        }
        // An empty envelope still comes back as an object with null Body and Error rather than as
        // null.
        if (value == null) {
            value = ((Result<StartMatchmakingCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<StartMatchmakingCommand>)));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    /// <summary>
    /// Encodes a Result&lt;EpisodeDto&gt; with the body in field 1 and the error in field 2, the
    /// numbering every reader in this class uses to tell the two members apart.
    /// </summary>
    private static void Write(Result<EpisodeDto> value, ProtoBuf.ProtoWriter dest) {
        EpisodeDto body = value.Body;
        ProtoBuf.SubItemToken writeTimeSubItemToken;
        if (body != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
        ErrorDescription error = value.Error;
        if (error != null) {
            // Both members use the length-delimited wire type because each is a nested message
            // whose size must be known before a reader can skip or bound it.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            writeTimeSubItemToken = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoBuf.ProtoWriter.EndSubItem(writeTimeSubItemToken, dest);
        }
    }
}
