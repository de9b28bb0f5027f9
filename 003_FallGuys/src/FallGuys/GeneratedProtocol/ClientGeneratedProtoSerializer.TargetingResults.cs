    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Rebuilds a Result wrapping an AvailabilityWindowDto from the current message, reusing
        /// obj when the caller passes one in. Field 1 carries the body and field 2 carries the
        /// error, both as nested messages. The return value is never null: an empty message still
        /// yields a freshly allocated Result whose Body and Error are left at their defaults.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> Read(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            // ReadFieldHeader returns 0 once the current message or sub-item is exhausted, so the
            // loop ends at that boundary rather than at the end of the whole stream. Fields may
            // arrive in any order and may repeat.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        // The target is created lazily, on the first field seen, so a
                        // caller-supplied instance is filled in place instead of being replaced.
                        if (obj == null)
                        {
                            // GetUninitializedObject allocates without running any constructor or
                            // field initializer. Every member therefore starts at its type default
                            // (null references, zero numbers) until a field assigns it.
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>));
                            // NoteObject registers the new instance with the reader before any
                            // nested content is read, so reference tracking inside the sub-item
                            // can resolve back to this object.
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // The existing Body is passed to the nested Read so a repeated field 1
                        // merges into the same instance rather than discarding what an earlier
                        // occurrence already set.
                        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto body = obj.Body;
                        // StartSubItem bounds the reader to the length-prefixed nested message,
                        // and EndSubItem must be called with the same token afterwards so the
                        // outer loop resumes at the next field of this message.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto availabilityWindowDto = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // Body is only overwritten when the nested read produced an instance, so
                        // an existing body is never replaced with null.
                        if (availabilityWindowDto != null)
                        {
                            obj.Body = availabilityWindowDto;
                        }
                        break;
                    }
                    case 2:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // Same merge pattern as the body: the current Error, if any, is handed to
                        // the ErrorDescription overload of Read and kept when that returns null.
                        Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readError != null)
                        {
                            obj.Error = readError;
                        }
                        break;
                    }
                    default:
                        {
                            // Unknown field numbers still force creation of the target, so a
                            // message containing only unrecognised fields returns an empty Result
                            // rather than null.
                            if (obj == null)
                            {
                                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>));
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                obj = created;
                            }
                            // SkipField consumes the unknown field according to its wire type; its
                            // data is dropped, not kept for a later write.
                            reader.SkipField();
                            break;
                        }
                }
            }
            // Covers a message with no fields at all, where the loop body never ran; the caller
            // always receives a non-null instance.
            if (obj == null)
            {
                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.AvailabilityWindowDto>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            return obj;
        }

        /// <summary>
        /// Serialises a Result wrapping a ResolveTargetedItemsCommand as up to two length-delimited
        /// fields, body as 1 and error as 2, matching the numbers the Read overload below switches
        /// on. Fields are emitted in ascending order, but the reader does not depend on that order.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand body = obj.Body;
            // A null Body writes nothing at all for field 1, so on reading back Body stays at its
            // default. If both Body and Error are null the result is an empty message.
            if (body != null)
            {
                // WireType.String is the length-delimited wire type used for nested messages;
                // StartSubItem and EndSubItem reserve and then fill in the length prefix around
                // the nested Write.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
            // Error is written independently of Body, so a Result carrying both is emitted with
            // both fields; nothing here enforces that only one is set.
            if (error != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reverses the writer above: field 1 becomes Body and field 2 becomes Error, each merged
        /// into any existing value, with unknown fields skipped and a non-null Result always
        /// returned.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> Read(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // Overload resolution on the declared type of body selects the
                        // ResolveTargetedItemsCommand reader for the nested message.
                        FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand resolveTargetedItemsCommand = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (resolveTargetedItemsCommand != null)
                        {
                            obj.Body = resolveTargetedItemsCommand;
                        }
                        break;
                    }
                    case 2:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readError != null)
                        {
                            obj.Error = readError;
                        }
                        break;
                    }
                    default:
                        {
                            if (obj == null)
                            {
                                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>));
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                obj = created;
                            }
                            reader.SkipField();
                            break;
                        }
                }
            }
            // With an empty message the returned Result has both Body and Error at their defaults,
            // which for these reference members is null.
            if (obj == null)
            {
                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.ResolveTargetedItemsCommand>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            return obj;
        }

        /// <summary>
        /// Same two-field layout as the other Result writers, here for a TargetingResultDto body;
        /// each field is written only when non-null.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto body = obj.Body;
            if (body != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
            if (error != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads the Result for TargetingResultDto. For example, a stream holding field 2 then
        /// field 1 still fills Error first and then Body, because dispatch is by field number, not
        /// position.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> Read(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // A second occurrence of field 1 in the same message is merged into this
                        // body by the nested reader instead of replacing it.
                        FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto targetingResultDto = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (targetingResultDto != null)
                        {
                            obj.Body = targetingResultDto;
                        }
                        break;
                    }
                    case 2:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readError != null)
                        {
                            obj.Error = readError;
                        }
                        break;
                    }
                    default:
                        {
                            if (obj == null)
                            {
                                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>));
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                obj = created;
                            }
                            reader.SkipField();
                            break;
                        }
                }
            }
            if (obj == null)
            {
                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultDto>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            return obj;
        }

        /// <summary>
        /// Writes a Result wrapping TargetingResultsDto with the body as field 1 and the error as
        /// field 2, each omitted when null.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> obj, ProtoBuf.ProtoWriter writer)
        {
            FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto body = obj.Body;
            if (body != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
            if (error != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(error, writer);
                Write(error, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads the Result for TargetingResultsDto with the same lazy creation,
        /// merge-into-existing and skip-unknown rules as the other Result readers in this class.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> Read(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto targetingResultsDto = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (targetingResultsDto != null)
                        {
                            obj.Body = targetingResultsDto;
                        }
                        break;
                    }
                    case 2:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        Catapult.Protocol.Internal.ErrorDescription readError = Read(error, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (readError != null)
                        {
                            obj.Error = readError;
                        }
                        break;
                    }
                    default:
                        {
                            if (obj == null)
                            {
                                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>));
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                obj = created;
                            }
                            reader.SkipField();
                            break;
                        }
                }
            }
            if (obj == null)
            {
                Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto> created = (Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Common.Targeting.Protocol.Client.TargetingResultsDto>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            return obj;
        }

        /// <summary>
        /// Writes a GameServerDisconnectNotification as four fields. The strings (1 and 4) are
        /// omitted when null, while the error code (2) and timestamp (3) are always written, even
        /// when they hold default values.
        /// </summary>
        private static void Write(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification obj, ProtoBuf.ProtoWriter writer)
        {
            // Only the exact type is accepted; a derived instance throws through
            // ThrowUnexpectedSubtype instead of being written as though it were the base type,
            // which would lose its extra members.
            if (obj.GetType() != typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification), obj.GetType());
            }
            string playerId = obj.PlayerId;
            // A null PlayerId is left out entirely, whereas an empty string is written as a
            // zero-length field. Reading back yields null and empty respectively.
            if (playerId != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(playerId, writer);
            }
            // The error code is written as a varint with no default check. A value of 0 still
            // costs a header and one byte, and a negative Int32 is encoded as ten bytes by varint
            // rules.
            int errorCode = obj.ErrorCode;
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(errorCode, writer);
            System.DateTime timeStamp = obj.TimeStamp;
            // The DateTime is written through BclHelpers as a nested length-delimited message,
            // which is why the header uses WireType.String rather than a fixed-width type.
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteDateTime(timeStamp, writer);
            string episodeId = obj.EpisodeId;
            if (episodeId != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(episodeId, writer);
            }
        }

        /// <summary>
        /// Restores a GameServerDisconnectNotification from fields 1 to 4, assigning each member as
        /// its field arrives. A repeated scalar field keeps the last value read. Members whose
        /// fields never appear stay at defaults because the instance is created without a
        /// constructor.
        /// </summary>
        private static FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification Read(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification created = (FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // The null check keeps an existing PlayerId when ReadString yields null;
                        // when a value is read it overwrites any earlier one.
                        string playerId = reader.ReadString();
                        if (playerId != null)
                        {
                            obj.PlayerId = playerId;
                        }
                        break;
                    }
                    case 2:
                    {
                        if (obj == null)
                        {
                            FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification created = (FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // Assigned unconditionally, so if field 2 appears twice the later value
                        // wins. For example, 3 then 7 leaves ErrorCode at 7.
                        int errorCode = reader.ReadInt32();
                        obj.ErrorCode = errorCode;
                        break;
                    }
                    case 3:
                    {
                        if (obj == null)
                        {
                            FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification created = (FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // ReadDateTime consumes the nested message written by WriteDateTime on the
                        // writing side, so both sides must use the BclHelpers pair for field 3 to
                        // round-trip.
                        System.DateTime timeStamp = ProtoBuf.BclHelpers.ReadDateTime(reader);
                        obj.TimeStamp = timeStamp;
                        break;
                    }
                    case 4:
                    {
                        if (obj == null)
                        {
                            FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification created = (FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        string episodeId = reader.ReadString();
                        if (episodeId != null)
                        {
                            obj.EpisodeId = episodeId;
                        }
                        break;
                    }
                    default:
                        {
                            if (obj == null)
                            {
                                FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification created = (FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification));
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                obj = created;
                            }
                            reader.SkipField();
                            break;
                        }
                }
            }
            // An empty message returns a notification with null strings, ErrorCode 0 and the
            // default DateTime, since no constructor ran to set anything else.
            if (obj == null)
            {
                FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification created = (FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            return obj;
        }

        /// <summary>
        /// Writes the Message envelope for a disconnect notification; unlike Result it has only
        /// field 1, the body, which is omitted when null.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification> obj, ProtoBuf.ProtoWriter writer)
        {
            // The exact-type check matches the one in the body writer, so a subclass of the
            // envelope is rejected before any bytes are written.
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>), obj.GetType());
            }
            FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification body = obj.Body;
            if (body != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                // The body is nested as a length-delimited sub-item and written by the
                // GameServerDisconnectNotification overload above, which applies its own
                // exact-type check.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads the Message envelope; only field 1 is recognised, and its content is merged into
        /// the existing Body by the notification reader above.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification> obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification> created = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification body = obj.Body;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // If the outer message repeats field 1, both occurrences feed the same
                        // notification instance, so later scalar fields overwrite earlier ones
                        // while unset members persist.
                        FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification gameServerDisconnectNotification = Read(body, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        if (gameServerDisconnectNotification != null)
                        {
                            obj.Body = gameServerDisconnectNotification;
                        }
                        break;
                    }
                    // Any field number other than 1 is skipped, so a Result-style field 2 arriving
                    // here is discarded rather than rejected.
                    default:
                        {
                            if (obj == null)
                            {
                                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification> created = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>));
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                obj = created;
                            }
                            reader.SkipField();
                            break;
                        }
                }
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification> created = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.PlayerDisconnected.GameServerDisconnectNotification>));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            return obj;
        }

        /// <summary>
        /// Writes a MakeComplaintCommand as two optional string fields, complaint type as 1 and
        /// reported id as 2, after rejecting subtypes.
        /// </summary>
        private static void Write(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand obj, ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand))
            {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand), obj.GetType());
            }
            string complaintType = obj.ComplaintType;
            // Each string is written only when non-null. An instance with both null serialises to
            // an empty message, which reads back as a command with both members null.
            if (complaintType != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(complaintType, writer);
            }
            string reportedId = obj.ReportedId;
            if (reportedId != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(reportedId, writer);
            }
        }

        /// <summary>
        /// Reads a MakeComplaintCommand, setting ComplaintType from field 1 and ReportedId from
        /// field 2; either may be absent, and an unknown field is skipped without error.
        /// </summary>
        private static FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand Read(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand obj, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                    {
                        if (obj == null)
                        {
                            FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand created = (FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        // A repeated field 1 replaces the earlier string rather than
                        // concatenating, since each occurrence is a separate assignment.
                        string complaintType = reader.ReadString();
                        if (complaintType != null)
                        {
                            obj.ComplaintType = complaintType;
                        }
                        break;
                    }
                    case 2:
                    {
                        if (obj == null)
                        {
                            FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand created = (FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand));
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            obj = created;
                        }
                        string reportedId = reader.ReadString();
                        if (reportedId != null)
                        {
                            obj.ReportedId = reportedId;
                        }
                        break;
                    }
                    default:
                        {
                            if (obj == null)
                            {
                                FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand created = (FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand));
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                obj = created;
                            }
                            reader.SkipField();
                            break;
                        }
                }
            }
            // Even with no fields present a command instance is returned, so callers never see
            // null from this reader.
            if (obj == null)
            {
                FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand created = (FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.PlayerComplaints.MakeComplaintCommand));
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                obj = created;
            }
            return obj;
        }
    }
