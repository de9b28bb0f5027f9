/*
 * Converts Result wrappers around live-event commands and a query to and from the protobuf wire
 * format, using protobuf-net's ProtoWriter and ProtoReader inside a partial TypeModel. Each Write
 * sends the wrapped Body as field 1 and the Error as field 2, each as a length-delimited
 * sub-message, and leaves out any member that is null. Each Read walks the field headers until
 * none remain and creates the Result lazily, without running a constructor. It hands each
 * sub-message to the Read overload for the body or ErrorDescription type and skips unrecognised
 * fields. Every Write/Read pair differs only in the wrapped command type, so a change to the
 * layout must be made in all of them together.
 */
using FallGuys.Player.Protocol.Client.LiveEvents;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes one result. The body and the error are independent: a result holding both writes both
    /// fields, and a result holding neither writes no bytes at all, which Read turns back into a
    /// Result whose members are both null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand> result, ProtoBuf.ProtoWriter writer)
    {
        ClaimPendingLiveEventRewardsCommand body;
        // A null Body writes no field 1. The reader then leaves Body unset instead of receiving an
        // empty message.
        if((body = result.Body) != null)
        {
            // Field 1 with wire type String (2) encodes as the tag byte (1 << 3) | 2 = 0x0A. Read
            // depends on this number, so the two must stay in step.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // The token records where this sub-message begins, so that its length prefix can be
            // filled in once the body's own fields are written.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            // Closing the token fixes the length of the nested message. If it were skipped, the
            // following error field would be read as part of the body.
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if((error = result.Error) != null)
        {
            // Field 2 with wire type String encodes as (2 << 3) | 2 = 0x12, written after the body
            // so the body always comes first when both are present.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }


    /// <summary>
    /// Reads one result, starting from the given instance or from null. The return value must be
    /// used, because when a null is passed in, the instance returned is a new one.
    /// </summary>
    private static Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand> Read(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns zero when the current message or stream has no more fields,
        // which ends the loop. A field number is always positive, so the comparison with 0 also
        // works as the end test.
        while((int)0 < (field = reader.ReadFieldHeader()))
        {
            ProtoBuf.SubItemToken token;
            switch(field)
            {
                case 1:
                    // The result is created only when a field actually arrives. Input with no
                    // fields is handled after the loop instead.
                    if(default(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>) == (object)result)
                    {
                        // GetUninitializedObject builds the instance without running any
                        // constructor, so fields that a constructor would normally set keep their
                        // default values. NoteObject then registers the new instance with the
                        // reader.
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)), reader);
                    }
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes. As a result, the body's reader sees a zero header at the end of the
                    // nested message, not at the end of the whole stream.
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The existing Body is passed in as the starting instance. If field 1 appears
                    // twice, the second read starts from what the first one produced.
                    ClaimPendingLiveEventRewardsCommand body = Read(result.Body, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // When the nested read yields null, the assignment is skipped, so any body
                    // already set is kept.
                    if(body != null)
                    {
                        result.Body = body;
                    }
                    // continue returns to the loop header, bypassing the unknown-field handling
                    // below. Without it, every recognised field would also be skipped a second
                    // time.
                    continue;
                case 2:
                    if(default(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Same handling as the body. For example, input consisting only of 0x12, a
                    // length and the error's bytes produces a Result with Error set and Body still
                    // null.
                    Catapult.Protocol.Internal.ErrorDescription error = Read(result.Error, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(error != null)
                    {
                        result.Error = error;
                    }
                    continue;
            }
            // Only field numbers other than 1 and 2 reach this point. For example, tag 0x1A (field
            // 3, wire type String) still causes the Result to be created before the field's data
            // is discarded.
            if(default(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>) == (object)result)
            {
                ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)), reader);
            }
            // SkipField uses the wire type from the last header to step over the field's data.
            // This is how the reader tolerates fields it does not know.
            reader.SkipField();
        }
        // Input without fields, such as the empty output Write produces for a Result with neither
        // member set, leaves result null after the loop. It is created here so the caller never
        // receives null.
        if(default(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>) == (object)result)
        {
            ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<ClaimPendingLiveEventRewardsCommand>)), reader);
        }
        // On every path, result has been assigned a non-null instance by this point, so the method
        // never returns null.
        return result;
    }


    /// <summary>
    /// Same wire layout as the other Write methods, with the debug challenge-completion command as
    /// the body in field 1 and the error in field 2.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand> result, ProtoBuf.ProtoWriter writer)
    {
        DebugCompleteLiveEventChallengeCommand body;
        if((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This call resolves to the overload for DebugCompleteLiveEventChallengeCommand, which
            // writes that command's own fields inside the sub-message opened above.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if((error = result.Error) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }


    /// <summary>
    /// Mirrors the Write above: field 1 goes to Body, field 2 goes to Error, and anything else is
    /// skipped. It returns a new Result when the argument is null.
    /// </summary>
    private static Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand> Read(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((int)0 < (field = reader.ReadFieldHeader()))
        {
            ProtoBuf.SubItemToken token;
            switch(field)
            {
                case 1:
                    if(default(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)), reader);
                    }
                    // The nested reader is bounded by the length prefix of field 1, so the
                    // command's reader cannot consume the error field that follows.
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    DebugCompleteLiveEventChallengeCommand body = Read(result.Body, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(body != null)
                    {
                        result.Body = body;
                    }
                    continue;
                case 2:
                    if(default(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription error = Read(result.Error, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(error != null)
                    {
                        result.Error = error;
                    }
                    continue;
            }
            if(default(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>) == (object)result)
            {
                ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)), reader);
            }
            // Discarding an unknown field here means a sender that adds fields after 2 does not
            // break this reader.
            reader.SkipField();
        }
        // Handles the case where the loop ran zero times. Without this step, an empty message
        // would give the caller null.
        if(default(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>) == (object)result)
        {
            ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventChallengeCommand>)), reader);
        }
        return result;
    }


    /// <summary>
    /// Writes the debug event-completion result using the same field numbers, 1 for the body and 2
    /// for the error.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<DebugCompleteLiveEventCommand> result, ProtoBuf.ProtoWriter writer)
    {
        DebugCompleteLiveEventCommand body;
        if((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        // The error is checked separately from the body, so a result can carry a body and an error
        // together.
        if((error = result.Error) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }


    /// <summary>
    /// Reads the debug event-completion result. If fields 1 and 2 arrive in either order, both are
    /// applied, because each case sets only its own member.
    /// </summary>
    private static Catapult.Protocol.Result<DebugCompleteLiveEventCommand> Read(Catapult.Protocol.Result<DebugCompleteLiveEventCommand> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((int)0 < (field = reader.ReadFieldHeader()))
        {
            ProtoBuf.SubItemToken token;
            switch(field)
            {
                case 1:
                    if(default(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    DebugCompleteLiveEventCommand body = Read(result.Body, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(body != null)
                    {
                        result.Body = body;
                    }
                    continue;
                // Field 2 arriving before field 1 also creates the Result here. Whichever case
                // runs first performs the lazy creation.
                case 2:
                    if(default(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription error = Read(result.Error, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(error != null)
                    {
                        result.Error = error;
                    }
                    continue;
            }
            if(default(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>) == (object)result)
            {
                ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)), reader);
            }
            reader.SkipField();
        }
        if(default(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>) == (object)result)
        {
            ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugCompleteLiveEventCommand>)), reader);
        }
        return result;
    }


    /// <summary>
    /// Writes the debug challenge-progress result using the body-then-error layout shared by every
    /// Write in this class.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand> result, ProtoBuf.ProtoWriter writer)
    {
        DebugProgressLiveEventChallengeCommand body;
        if((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if((error = result.Error) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }


    /// <summary>
    /// Reads the debug challenge-progress result. Each nested Read runs strictly between its
    /// StartSubItem and EndSubItem, and that order must not change.
    /// </summary>
    private static Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand> Read(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((int)0 < (field = reader.ReadFieldHeader()))
        {
            ProtoBuf.SubItemToken token;
            switch(field)
            {
                case 1:
                    if(default(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    DebugProgressLiveEventChallengeCommand body = Read(result.Body, reader);
                    // EndSubItem is called after the nested read so that the reader's position
                    // lines up with the end of the length-prefixed block before the next header is
                    // read.
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(body != null)
                    {
                        result.Body = body;
                    }
                    continue;
                case 2:
                    if(default(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription error = Read(result.Error, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(error != null)
                    {
                        result.Error = error;
                    }
                    continue;
            }
            if(default(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>) == (object)result)
            {
                ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)), reader);
            }
            reader.SkipField();
        }
        if(default(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>) == (object)result)
        {
            ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugProgressLiveEventChallengeCommand>)), reader);
        }
        return result;
    }


    /// <summary>
    /// Writes the debug challenge-reset result. A result with only an error writes a single field:
    /// 0x12, a length, and the error's bytes.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand> result, ProtoBuf.ProtoWriter writer)
    {
        DebugResetLiveEventChallengeCommand body;
        if((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if((error = result.Error) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }


    /// <summary>
    /// Reads the debug challenge-reset result. Passing null and an empty input still yields a
    /// Result with both members null.
    /// </summary>
    private static Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand> Read(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((int)0 < (field = reader.ReadFieldHeader()))
        {
            ProtoBuf.SubItemToken token;
            switch(field)
            {
                case 1:
                    if(default(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    DebugResetLiveEventChallengeCommand body = Read(result.Body, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(body != null)
                    {
                        // Assigning inside the null check means a nested read that returns null
                        // cannot clear a body set by an earlier occurrence of field 1.
                        result.Body = body;
                    }
                    continue;
                case 2:
                    if(default(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    Catapult.Protocol.Internal.ErrorDescription error = Read(result.Error, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(error != null)
                    {
                        result.Error = error;
                    }
                    continue;
            }
            if(default(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>) == (object)result)
            {
                ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)), reader);
            }
            reader.SkipField();
        }
        if(default(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>) == (object)result)
        {
            ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventChallengeCommand>)), reader);
        }
        return result;
    }


    /// <summary>
    /// Writes the debug event-reset result, with the body in field 1 and the error in field 2.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<DebugResetLiveEventCommand> result, ProtoBuf.ProtoWriter writer)
    {
        DebugResetLiveEventCommand body;
        if((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if((error = result.Error) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }


    /// <summary>
    /// Reads the debug event-reset result using the same lazy creation, bounded sub-message reads
    /// and unknown-field skipping as the other Read methods.
    /// </summary>
    private static Catapult.Protocol.Result<DebugResetLiveEventCommand> Read(Catapult.Protocol.Result<DebugResetLiveEventCommand> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while((int)0 < (field = reader.ReadFieldHeader()))
        {
            ProtoBuf.SubItemToken token;
            switch(field)
            {
                case 1:
                    if(default(Catapult.Protocol.Result<DebugResetLiveEventCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    DebugResetLiveEventCommand body = Read(result.Body, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(body != null)
                    {
                        result.Body = body;
                    }
                    continue;
                case 2:
                    if(default(Catapult.Protocol.Result<DebugResetLiveEventCommand>) == (object)result)
                    {
                        ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventCommand>)), reader);
                    }
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The current Error is passed in as the starting instance, as with the body,
                    // so a repeated field 2 continues from the earlier value.
                    Catapult.Protocol.Internal.ErrorDescription error = Read(result.Error, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if(error != null)
                    {
                        result.Error = error;
                    }
                    continue;
            }
            if(default(Catapult.Protocol.Result<DebugResetLiveEventCommand>) == (object)result)
            {
                ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventCommand>)), reader);
            }
            reader.SkipField();
        }
        if(default(Catapult.Protocol.Result<DebugResetLiveEventCommand>) == (object)result)
        {
            ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<DebugResetLiveEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<DebugResetLiveEventCommand>)), reader);
        }
        return result;
    }


    /// <summary>
    /// Writes a result wrapping the live-events query, using the same two field numbers as every
    /// command result above.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<GetLiveEventsQuery> result, ProtoBuf.ProtoWriter writer)
    {
        GetLiveEventsQuery body;
        if((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // This call resolves to the GetLiveEventsQuery overload, which writes the query's
            // fields inside the length-delimited block.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if((error = result.Error) != null)
        {
            // The error sub-message is written last, after the query body, following the same
            // order as every other Write here.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
}
