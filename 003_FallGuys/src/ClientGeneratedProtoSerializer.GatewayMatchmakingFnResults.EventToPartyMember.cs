public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Rebuilds a result wrapper for a QoS payload from the reader's current message and returns
    /// it. Field 1 holds the body and field 2 holds the error, both as nested messages; any other
    /// field number is skipped. If the caller passes an existing wrapper, the fields read are
    /// merged into it instead of into a new object. The method never returns null: with no fields
    /// at all, a fresh empty wrapper comes back.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> Read(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 once the current message or sub-message is exhausted, so the
        // loop ends at the message boundary and not at the end of the whole stream. Fields may
        // arrive in any order and may repeat.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            // The checks are nested so that field 1 (body) falls through to the bottom of the
            // loop, field 2 (error) is handled in the middle, and every other number ends at the
            // skip branch.
            if (field != 1)
            {
                if (field != 2)
                {
                    if (result == null)
                    {
                        // The wrapper is allocated without running any constructor, so its fields
                        // start at their default values (null references). The object is created
                        // lazily, only when the first field needs a target.
                        Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>));
                        // Registers the new object with the reader before any nested content is
                        // read, so the reader's object tracking sees it in allocation order. Every
                        // branch that creates an instance repeats this pair of calls.
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        result = instance;
                    }
                    // An unknown field number is consumed according to its wire type and ignored.
                    // This keeps the reader aligned, so later fields still parse when the sender
                    // knows about fields this side does not. The wrapper is still created here, so
                    // a message holding only unknown fields still yields a non-null result.
                    reader.SkipField();
                    continue;
                }
                if (result == null)
                {
                    Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>));
                    ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    result = instance;
                }
                // The existing error is handed to the nested Read so that a repeated field 2
                // merges into the same object rather than replacing it. This follows the protobuf
                // rule for repeated embedded messages.
                Catapult.Protocol.Internal.ErrorDescription currentError = result.Error;
                // StartSubItem reads the length prefix and limits the reader to that many bytes.
                // The nested Read therefore stops at the end of the error message and cannot
                // consume the fields that follow in the wrapper.
                ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription readError = ClientGeneratedProtoSerializer.Read(currentError, reader);
                // EndSubItem must pair with the token from StartSubItem. It restores the outer
                // limit so the loop continues with the wrapper's next field; skipping it would
                // leave the reader stuck at the inner boundary.
                ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                Catapult.Protocol.Internal.ErrorDescription error = readError;
                // A null from the nested Read leaves any error already stored untouched. Only a
                // non-null result is assigned.
                if (error == null)
                {
                    continue;
                }
                result.Error = error;
                continue;
            }
            if (result == null)
            {
                Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>));
                ProtoBuf.ProtoReader.NoteObject(instance, reader);
                result = instance;
            }
            // Field 1 follows the same merge pattern as the error: the current body is passed in,
            // the nested read is bounded by a sub-item token, and a null return keeps the previous
            // value.
            FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto currentBody = result.Body;
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto readBody = ClientGeneratedProtoSerializer.Read(currentBody, reader);
            ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto body = readBody;
            if (body != null)
            {
                result.Body = body;
            }
        }
        // Reached when the message was empty, for example a zero-length sub-message. The caller
        // still receives an allocated wrapper with null Body and Error, so it never has to test
        // the return value for null.
        if (result == null)
        {
            Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>));
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            result = instance;
        }
        return result;
    }

    /// <summary>
    /// Serializes a wrapper that carries an identity query, writing the body first as field 1 and
    /// then the error as field 2. Each is written only when non-null, so a wrapper with both null
    /// produces zero bytes. The wrapper itself must not be null, because Body is read without a
    /// check.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> result, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery body;
        ProtoBuf.SubItemToken token;
        // A null body is simply omitted rather than written as an empty message. On reading, the
        // absent field then leaves Body null, so null survives a write and read round trip.
        if ((body = result.Body) != null)
        {
            // WireType.String means length-delimited in protobuf. The header byte is (1 << 3) | 2
            // = 0x0A for field 1, followed by the body's byte length and then its bytes.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // StartSubItem reserves room for the length prefix, and EndSubItem fills it in once
            // the nested Write has finished. The two calls must bracket the nested Write in
            // exactly this order.
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        // Returning early when there is no error is the normal success path. In that case only
        // field 1, if present, is emitted.
        if ((error = result.Error) == null)
        {
            return;
        }
        // The field 2 header is (2 << 3) | 2 = 0x12, then the length and the encoded error.
        // Writing the error after the body matches the ascending field order a reader expects,
        // though the Read methods here accept either order.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
        ClientGeneratedProtoSerializer.Write(error, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Reads the identity query wrapper with the same field layout and merge rules as the QoS
    /// reader above. Field 1 is read as the body and field 2 as the error, unknown fields are
    /// skipped, and the method returns a non-null wrapper even when the input is empty.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> Read(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (result == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>));
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        result = instance;
                    }
                    // Skipping keeps the stream position correct for whatever field follows. A
                    // skipped field still counts as seeing the message, which is why the wrapper
                    // is allocated just before this.
                    reader.SkipField();
                    continue;
                }
                if (result == null)
                {
                    Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>));
                    ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    result = instance;
                }
                Catapult.Protocol.Internal.ErrorDescription currentError = result.Error;
                ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                // The error reader receives the current Error, so two field 2 entries in one
                // message combine into a single object.
                Catapult.Protocol.Internal.ErrorDescription readError = ClientGeneratedProtoSerializer.Read(currentError, reader);
                ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                Catapult.Protocol.Internal.ErrorDescription error = readError;
                if (error == null)
                {
                    continue;
                }
                result.Error = error;
                continue;
            }
            if (result == null)
            {
                Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>));
                ProtoBuf.ProtoReader.NoteObject(instance, reader);
                result = instance;
            }
            FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery currentBody = result.Body;
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery readBody = ClientGeneratedProtoSerializer.Read(currentBody, reader);
            ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery body = readBody;
            if (body != null)
            {
                result.Body = body;
            }
        }
        // An empty input still allocates and registers a wrapper here. The paired Write emits
        // nothing when both Body and Error are null, so an empty wrapper written and read back
        // comes back as an empty wrapper, not as null.
        if (result == null)
        {
            Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>));
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            result = instance;
        }
        return result;
    }

    /// <summary>
    /// Serializes the wrapper around an identity token. Field 1 carries the token body and field 2
    /// the error, each as a length-prefixed nested message written only when non-null. Both may be
    /// present in one message, since nothing here makes them exclusive.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> result, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto body;
        ProtoBuf.SubItemToken token;
        if ((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if ((error = result.Error) == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
        ClientGeneratedProtoSerializer.Write(error, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Reads the identity token wrapper: field 1 into Body and field 2 into Error, merging with any
    /// values already present. Other fields are skipped, and a wrapper is always returned.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> Read(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (result == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>));
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        result = instance;
                    }
                    // Forward compatibility depends on this skip. A wrapper from a sender with
                    // extra fields still decodes its known fields correctly.
                    reader.SkipField();
                    continue;
                }
                if (result == null)
                {
                    Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>));
                    ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    result = instance;
                }
                Catapult.Protocol.Internal.ErrorDescription currentError = result.Error;
                ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription readError = ClientGeneratedProtoSerializer.Read(currentError, reader);
                ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                Catapult.Protocol.Internal.ErrorDescription error = readError;
                if (error == null)
                {
                    continue;
                }
                result.Error = error;
                continue;
            }
            if (result == null)
            {
                Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>));
                ProtoBuf.ProtoReader.NoteObject(instance, reader);
                result = instance;
            }
            FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto currentBody = result.Body;
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoReader.StartSubItem(reader);
            // The nested token read is bounded by the sub-item token, so a malformed inner length
            // affects only where this body ends and not how the outer loop counts fields.
            FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto readBody = ClientGeneratedProtoSerializer.Read(currentBody, reader);
            ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto body = readBody;
            if (body != null)
            {
                result.Body = body;
            }
        }
        if (result == null)
        {
            Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>));
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            result = instance;
        }
        return result;
    }

    /// <summary>
    /// Writes the event wrapper in the same layout as the other wrappers: an optional field 1 body,
    /// then an optional field 2 error, both length-delimited.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> result, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto body;
        ProtoBuf.SubItemToken token;
        if ((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if ((error = result.Error) == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
        ClientGeneratedProtoSerializer.Write(error, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Reads the event wrapper. When Body or Error is already set on the passed-in wrapper, new
    /// data is merged into those objects rather than replacing them, so reusing a wrapper across
    /// reads accumulates content.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> Read(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (result == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>));
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        result = instance;
                    }
                    reader.SkipField();
                    continue;
                }
                if (result == null)
                {
                    Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>));
                    ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    result = instance;
                }
                Catapult.Protocol.Internal.ErrorDescription currentError = result.Error;
                ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription readError = ClientGeneratedProtoSerializer.Read(currentError, reader);
                ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                Catapult.Protocol.Internal.ErrorDescription error = readError;
                if (error == null)
                {
                    continue;
                }
                result.Error = error;
                continue;
            }
            if (result == null)
            {
                Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>));
                ProtoBuf.ProtoReader.NoteObject(instance, reader);
                result = instance;
            }
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto currentBody = result.Body;
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoReader.StartSubItem(reader);
            // The nested event reader may return a different instance than it was given. Assigning
            // only a non-null return ensures Body ends up pointing at whatever object the nested
            // read produced.
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto readBody = ClientGeneratedProtoSerializer.Read(currentBody, reader);
            ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto body = readBody;
            if (body != null)
            {
                result.Body = body;
            }
        }
        if (result == null)
        {
            Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto>));
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            result = instance;
        }
        return result;
    }

    /// <summary>
    /// Serializes the wrapper around a player matchmaking token query. The body is written before
    /// the error, and each is written only when non-null, with the same nested sub-item framing as
    /// the other wrappers.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery> result, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery body;
        ProtoBuf.SubItemToken token;
        if ((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if ((error = result.Error) == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
        ClientGeneratedProtoSerializer.Write(error, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Reads the player matchmaking token query wrapper. Field 1 is the body and field 2 is the
    /// error, both read as nested messages and merged into any existing values. Unrecognised fields
    /// are skipped, and an allocated wrapper is always returned.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery> Read(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (result == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>));
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        result = instance;
                    }
                    reader.SkipField();
                    continue;
                }
                if (result == null)
                {
                    Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>));
                    ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    result = instance;
                }
                Catapult.Protocol.Internal.ErrorDescription currentError = result.Error;
                ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription readError = ClientGeneratedProtoSerializer.Read(currentError, reader);
                ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                Catapult.Protocol.Internal.ErrorDescription error = readError;
                if (error == null)
                {
                    continue;
                }
                result.Error = error;
                continue;
            }
            // Allocation happens here only if no earlier field in this message already created the
            // wrapper. Later fields reuse the same object.
            if (result == null)
            {
                Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>));
                ProtoBuf.ProtoReader.NoteObject(instance, reader);
                result = instance;
            }
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery currentBody = result.Body;
            ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoReader.StartSubItem(reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery readBody = ClientGeneratedProtoSerializer.Read(currentBody, reader);
            ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery body = readBody;
            if (body != null)
            {
                result.Body = body;
            }
        }
        if (result == null)
        {
            Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.GetPlayerMatchmakingTokenQuery>));
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            result = instance;
        }
        return result;
    }

    /// <summary>
    /// Unlike the other writers, the body here is a value converted to int, not a nested message.
    /// It is always written as field 1, even when its numeric value is 0; only the error remains
    /// optional.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult> result, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult body = result.Body;
        // Wire type Variant gives a header byte of (1 << 3) | 0 = 0x08. A body whose numeric value
        // is 3 is encoded as 0x08 0x03; a value of 0 is encoded as 0x08 0x00.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        // The explicit cast carries the numeric value unchanged. A negative value still writes as
        // a varint, which under standard protobuf int32 encoding takes ten bytes.
        ProtoBuf.ProtoWriter.WriteInt32((int)body, writer);
        // After the always-present body, the error follows as field 2 only when set. A success
        // result therefore encodes as just the two or more bytes of field 1.
        Catapult.Protocol.Internal.ErrorDescription error;
        if ((error = result.Error) == null)
        {
            return;
        }
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
        ClientGeneratedProtoSerializer.Write(error, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Reads the wrapper whose body is a numeric value rather than a message. Field 1 is read
    /// directly as a varint int32 with no sub-item framing, field 2 is the usual nested error, and
    /// other fields are skipped.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult> Read(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult> result, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field != 1)
            {
                if (field != 2)
                {
                    if (result == null)
                    {
                        Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>));
                        ProtoBuf.ProtoReader.NoteObject(instance, reader);
                        result = instance;
                    }
                    reader.SkipField();
                    continue;
                }
                if (result == null)
                {
                    Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>));
                    ProtoBuf.ProtoReader.NoteObject(instance, reader);
                    result = instance;
                }
                Catapult.Protocol.Internal.ErrorDescription currentError = result.Error;
                ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription readError = ClientGeneratedProtoSerializer.Read(currentError, reader);
                ProtoBuf.ProtoReader.EndSubItem(errorToken, reader);
                Catapult.Protocol.Internal.ErrorDescription error = readError;
                if (error == null)
                {
                    continue;
                }
                result.Error = error;
                continue;
            }
            if (result == null)
            {
                Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>));
                ProtoBuf.ProtoReader.NoteObject(instance, reader);
                result = instance;
            }
            // ReadInt32 consumes the varint and the explicit cast accepts any int, including
            // numbers outside the target type's declared values. If field 1 appears twice, the
            // later value wins, because the assignment below is unconditional and there is no
            // merging as with message bodies.
            FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult body = (FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult)reader.ReadInt32();
            result.Body = body;
        }
        // With no field 1 present, Body keeps the default the uninitialized allocation gave it,
        // which is numeric 0. The writer, however, always emits field 1, so data it produced
        // always sets Body explicitly.
        if (result == null)
        {
            Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult> instance = (Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.MatchmakingResult>));
            ProtoBuf.ProtoReader.NoteObject(instance, reader);
            result = instance;
        }
        return result;
    }

    /// <summary>
    /// Serializes the wrapper around a party member. Field 1 is the member body and field 2 is the
    /// error, each written as a length-prefixed nested message only when non-null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto> result, ProtoBuf.ProtoWriter writer)
    {
        FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.PartyMemberDto body;
        ProtoBuf.SubItemToken token;
        if ((body = result.Body) != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error;
        if ((error = result.Error) == null)
        {
            return;
        }
        // The error is framed exactly like the body: a 0x12 header, a length filled in by
        // EndSubItem, then the nested error encoding produced by the shared error writer.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
        token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
        ClientGeneratedProtoSerializer.Write(error, writer);
        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
    }
}
