public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Encodes the result wrapper as a protobuf message with at most two fields: 1 for the body and
    /// 2 for the error. A null member is left out, not written as empty, so a wrapper with both
    /// null produces zero bytes. Both fields are emitted when both are set; nothing here enforces
    /// that only one is present.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> value, ProtoBuf.ProtoWriter writer)
    {
        // The body is read into a local once, so the null check and the write that follows both
        // use the same reference.
        FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery body = value.Body;
        if (body != null)
        {
            // A header for field 1 with the length-delimited wire type (2) is the single tag byte
            // (1 << 3) | 2 = 10, or 0x0A, followed by the body's length and bytes.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // The token records where the nested message starts so that EndSubItem can fill in its
            // length prefix. StartSubItem and EndSubItem must pair up around exactly one nested
            // write, or the lengths of enclosing messages come out wrong.
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // Overload resolution on the static type GetPlayerSeasonQuery selects the matching
            // Write for the body's own fields. This is not a recursive call to this method.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(bodyToken, writer);
        }
        // The error is written after the body, so on the wire field 1 always comes before field 2
        // when both are present.
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            // Field 2 with wire type 2 gives the tag byte (2 << 3) | 2 = 18, or 0x12.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(errorToken, writer);
        }
    }
    /// <summary>
    /// Decodes fields into the given wrapper, or into a new one when value is null, and returns it.
    /// Callers must use the returned reference, because a null argument is replaced. Fields may
    /// arrive in any order, and each header is dispatched on its own.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message, or at the end of the
        // enclosing sub-item when called inside one. Only positive field numbers go through the
        // switch.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        // The wrapper is created lazily, on the first field seen, so an existing
                        // instance passed in by the caller is filled in place instead of being
                        // replaced.
                        if (value == null)
                        {
                            // GetUninitializedObject allocates without running any constructor or
                            // field initializer, so Body and Error start as null whatever the
                            // type's constructor would set.
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>));
                            // The new instance is registered with the reader before any nested
                            // content is read, which lets the reader's object tracking refer to it
                            // while its children are decoded.
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The current body is passed to the nested Read, so a second field-1
                        // record merges into the instance built by the first instead of starting
                        // over. For example, two field-1 records that each set different body
                        // members end up as one body holding both.
                        FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery body = value.Body;
                        // Entering the sub-item limits the reader to the nested message's length,
                        // so the nested Read's loop stops at the body's end, not at the end of
                        // this wrapper.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery newBody = readBody;
                        // Body is assigned only when the nested Read returns an instance, so a
                        // null result never clears a body that was already set.
                        if (newBody != null)
                        {
                            value.Body = newBody;
                        }
                        break;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The error is handled like the body: the existing instance is handed down
                        // so that repeated field-2 records merge into one ErrorDescription.
                        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                        Catapult.Protocol.Internal.ErrorDescription newError = readError;
                        // A null nested result leaves any earlier Error untouched.
                        if (newError != null)
                        {
                            value.Error = newError;
                        }
                        break;
                    }
                // For an unrecognised field number, the wrapper is still created, so a message
                // holding only unknown fields decodes to a non-null wrapper instead of null.
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // SkipField uses the wire type from the header just read to step over the
                    // payload. This keeps the reader aligned on the next header when a sender
                    // includes fields this code does not know.
                    reader.SkipField();
                    break;
            }
        }
        // With empty input the loop never runs. The fallback here makes sure a wrapper with null
        // Body and null Error is returned instead of null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetPlayerSeasonQuery>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Serializes a GetSeasonProgressQuery result with the same layout: body as field 1, error as
    /// field 2, each length-prefixed and each skipped when null. The reader further down relies on
    /// these two field numbers.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> value, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery body = value.Body;
        if (body != null)
        {
            // The body is framed as a length-delimited sub-message. The length is only known after
            // the nested Write finishes, which is why the token is closed afterwards.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // Resolved by static type to the GetSeasonProgressQuery overload, which writes the
            // body's members inside the open sub-item.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(bodyToken, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            // The error gets the same framing under field 2. Writing it does not depend on whether
            // a body was written.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(errorToken, writer);
        }
    }
    /// <summary>
    /// Inverse of the writer above for GetSeasonProgressQuery. It reads until the current message
    /// ends and returns the filled or newly created wrapper.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // An error record that arrives before the body record is still accepted, because each
        // header is dispatched independently on its number.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            // The constructor is bypassed, so only decoded fields get non-default
                            // values.
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Handing the existing body down means a caller-supplied wrapper whose
                        // Body is already set gets that body updated in place.
                        FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery body = value.Body;
                        // StartSubItem must be matched by EndSubItem after the nested Read, even
                        // if the body has no fields, so that the reader moves past the declared
                        // length.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery newBody = readBody;
                        // A null nested result keeps the previous body.
                        if (newBody != null)
                        {
                            value.Body = newBody;
                        }
                        break;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Field 2 decodes into the current Error and uses the ErrorDescription
                        // overload of Read.
                        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                        Catapult.Protocol.Internal.ErrorDescription newError = readError;
                        if (newError != null)
                        {
                            value.Error = newError;
                        }
                        break;
                    }
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Unknown fields are discarded, not kept, so re-encoding the wrapper with the
                    // Write above drops them.
                    reader.SkipField();
                    break;
            }
        }
        // Guarantees a non-null return even for a zero-length message.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.GetSeasonProgressQuery>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes a LockedRewardDto result. If Body and Error are both null, the sub-message this
    /// produces inside an outer item has length 0.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> value, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto body = value.Body;
        if (body != null)
        {
            // The body header is emitted only when a body exists, so a reader sees field 1 only
            // for a non-null Body.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // The LockedRewardDto overload writes the reward's fields between the sub-item
            // markers.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(bodyToken, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            // The error header follows the same rule: it is present only for a non-null Error.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(errorToken, writer);
        }
    }
    /// <summary>
    /// Decodes a LockedRewardDto result, merging into value when it is supplied. For example, the
    /// bytes 0x12 0x00 are one field-2 header followed by a zero-length error sub-message.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // Inside an outer sub-item, a return of 0 marks this wrapper's end even when more bytes
        // follow in the outer stream.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            // Creation happens in the branch for whichever field comes first, so
                            // exactly one wrapper is allocated per call however many fields
                            // follow.
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>));
                            // Noting the object right after it is created keeps the reader's
                            // tracking in step with the allocation order.
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The existing LockedRewardDto is passed down so repeated records for
                        // field 1 merge.
                        FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto body = value.Body;
                        // The nested read is bounded by the body's declared length.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto newBody = readBody;
                        // The wrapper keeps its old body when the nested Read yields null.
                        if (newBody != null)
                        {
                            value.Body = newBody;
                        }
                        break;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // ErrorDescription is decoded into the current Error, so a repeated field
                        // 2 merges into the same object.
                        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                        Catapult.Protocol.Internal.ErrorDescription newError = readError;
                        // Error is replaced only by a non-null decoded value.
                        if (newError != null)
                        {
                            value.Error = newError;
                        }
                        break;
                    }
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The unknown field's payload is consumed according to its wire type, and the
                    // loop goes on to the next header.
                    reader.SkipField();
                    break;
            }
        }
        // A wrapper is returned even when no fields were present, with Body and Error both null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.LockedRewardDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Encodes a PlayerSeasonDto result. Output stays compatible with the matching Read only while
    /// body and error keep field numbers 1 and 2.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> value, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto body = value.Body;
        if (body != null)
        {
            // Field 1 tag 0x0A, then the varint length of the nested PlayerSeasonDto bytes.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // Overload selection on PlayerSeasonDto writes the nested fields.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(bodyToken, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            // Field 2 tag 0x12 for the error sub-message.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(errorToken, writer);
        }
    }
    /// <summary>
    /// Reads a PlayerSeasonDto result from the current message or sub-item and returns the wrapper,
    /// which may be newly created when value is null.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            // Allocated without a constructor, so Body and Error stay null unless
                            // their fields appear.
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Passing the current body lets the PlayerSeasonDto reader update it in
                        // place across repeated records.
                        FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto body = value.Body;
                        // The sub-item bound stops the nested reader from consuming this wrapper's
                        // later fields, such as an error record after the body.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto newBody = readBody;
                        // A null from the nested read leaves Body as it was.
                        if (newBody != null)
                        {
                            value.Body = newBody;
                        }
                        break;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The error branch mirrors the body branch, including the merge into the
                        // existing instance.
                        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                        Catapult.Protocol.Internal.ErrorDescription newError = readError;
                        // Error keeps its earlier value when the decoded one is null.
                        if (newError != null)
                        {
                            value.Error = newError;
                        }
                        break;
                    }
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Fields other than 1 and 2 are skipped, which leaves room for additional
                    // fields from the sender without breaking this reader.
                    reader.SkipField();
                    break;
            }
        }
        // With no input fields, an empty wrapper is returned so callers never receive null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.PlayerSeasonDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Encodes a SeasonFameTierDto result as two optional length-delimited fields. Presence on the
    /// wire follows nullness of the members.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> value, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto body = value.Body;
        if (body != null)
        {
            // Field 1 is written only when a body is present.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // The SeasonFameTierDto overload fills the sub-message between StartSubItem and
            // EndSubItem.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(bodyToken, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            // Field 2 carries the error, and is independent of whether field 1 was written.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(errorToken, writer);
        }
    }
    /// <summary>
    /// Decodes a SeasonFameTierDto result. The returned reference is the given value when non-null,
    /// otherwise a wrapper created on demand.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // The loop ends at the message or sub-item boundary reported as field 0.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            // The first recognised or unrecognised field triggers the
                            // constructor-free allocation.
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The prior body is handed to the nested reader so that repeated field-1
                        // data accumulates.
                        FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto body = value.Body;
                        // The bounded sub-item keeps the SeasonFameTierDto reader inside the
                        // body's bytes.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto newBody = readBody;
                        // Body is set only when the nested read produced an object.
                        if (newBody != null)
                        {
                            value.Body = newBody;
                        }
                        break;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The ErrorDescription is read into the existing Error, if there is one.
                        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                        Catapult.Protocol.Internal.ErrorDescription newError = readError;
                        // Error is not cleared by a null decoded result.
                        if (newError != null)
                        {
                            value.Error = newError;
                        }
                        break;
                    }
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The reader skips the unrecognised payload and stays positioned on the next
                    // header.
                    reader.SkipField();
                    break;
            }
        }
        // An empty input still yields a wrapper, not null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonFameTierDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Encodes a SeasonHistoryDto result with the body under field 1 and the error under field 2.
    /// Each is skipped when null, so both, one or neither may be on the wire.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> value, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto body = value.Body;
        if (body != null)
        {
            // Header and sub-item framing for the SeasonHistoryDto body.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // The SeasonHistoryDto overload writes the history body's own fields.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(bodyToken, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            // The error is framed the same way under field 2.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoBuf.ProtoWriter.EndSubItem(errorToken, writer);
        }
    }
    /// <summary>
    /// Reads a SeasonHistoryDto result. It merges into value when it is given, otherwise creates
    /// one, and returns the instance.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> Read(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // Headers are read until the enclosing boundary returns 0.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            // Constructor-free allocation leaves Body and Error null until
                            // decoded.
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The existing SeasonHistoryDto is passed down so that repeated field-1
                        // records merge into it.
                        FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto body = value.Body;
                        // The nested reader is confined to the declared body length.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto readBody = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto newBody = readBody;
                        // A null decode result does not overwrite Body.
                        if (newBody != null)
                        {
                            value.Body = newBody;
                        }
                        break;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The error branch decodes into the current Error with the
                        // ErrorDescription reader.
                        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                        Catapult.Protocol.Internal.ErrorDescription newError = readError;
                        // Error is set only for a non-null decode.
                        if (newError != null)
                        {
                            value.Error = newError;
                        }
                        break;
                    }
                default:
                    if (value == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>));
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The unknown field is consumed by its wire type, and the loop continues.
                    reader.SkipField();
                    break;
            }
        }
        // A zero-field message still returns a wrapper with both members null.
        if (value == null)
        {
            Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto> created = (Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.SeasonHistoryDto>));
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Encodes an UnlockedRewardDto result with the same optional two-field layout: field 1 for the
    /// body and field 2 for the error, each omitted when null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto> value, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Player.Protocol.Client.Seasons.UnlockedRewardDto body = value.Body;
        if (body != null)
        {
            // Field 1 tag 0x0A is written only when a body exists.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // Overload resolution on UnlockedRewardDto writes the reward's fields inside the open
            // sub-item.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(bodyToken, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            // Field 2 tag 0x12 precedes the length-prefixed error sub-message.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            // Closing the token fills in the error's length, which completes the wrapper's
            // encoding.
            ProtoBuf.ProtoWriter.EndSubItem(errorToken, writer);
        }
    }
}
