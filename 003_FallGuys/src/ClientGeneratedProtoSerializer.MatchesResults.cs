public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    #region FallGuys.Match.Protocol.Client.Matches.MatchDto

    // Serializer for type 'Result<MatchDto>'
    #region Deserialize Result<MatchDto>

    // Read
    private static Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto> Read(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto> value, ProtoBuf.ProtoReader source)
    {
        // Reads the message field by field until ReadFieldHeader returns 0, which marks the end of
        // the current message or sub-item. Passing in an existing value merges the stream into
        // that object instead of building a new one.
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;
            switch (field)
            {
            case 1:
                // The result object is created on the first field seen. GetUninitializedObject
                // runs no constructor of Result, so its properties start at their type defaults.
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>));
                    // NoteObject registers the new instance with the reader before its children
                    // are read, so protobuf-net's reference tracking can map later references back
                    // to this object.
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // Field 1 is length-delimited. StartSubItem limits the reader to that length so
                // the nested Read stops at the end of the body, and the token it returns must be
                // passed back to EndSubItem.
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                // The current Body is passed in so the Read overload chosen by Body's static type
                // can merge into an existing instance. Body is replaced only when that call
                // returns non-null.
                var vTmp0 = value.Body;
                if (null != (vTmp0 = Read(vTmp0, source)))
                    value.Body = vTmp0;
                // EndSubItem restores the outer limit. If the nested read did not consume the
                // sub-item exactly, protobuf-net throws here instead of misreading the next field.
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            // Field 2 carries Error the same way field 1 carries Body. Both may appear in one
            // stream, and then both properties are set.
            case 2:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                var vTmp1 = value.Error;
                if (null != (vTmp1 = Read(vTmp1, source)))
                    value.Error = vTmp1;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            // Unknown field numbers are skipped, so data written with extra fields still reads.
            // The object is still created, so a message holding only unknown fields returns an
            // instance, not null.
            default:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                source.SkipField();
                break;
            }
        }
        // For a zero-length sub-item the loop never runs, so this block makes sure a non-null
        // Result comes back, with Body and Error both at their defaults.
        if (null == value)
        {
            value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.MatchDto>));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    #endregion

    #endregion

    #region FallGuys.Match.Protocol.Client.Matches.PartyDto

    // Serializer for type 'Result<PartyDto>'
    #region Serialize Result<PartyDto>

    // Write
    private static void Write(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto> value, ProtoBuf.ProtoWriter dest)
    {
        // Writes Body as field 1 and Error as field 2, each length-delimited. These numbers must
        // match the case labels in the matching Read, or stored data decodes into the wrong
        // property.
        ProtoBuf.SubItemToken token;
        // value is dereferenced without a null check, so it must not be null.
        var vTmp0 = value.Body;
        // A null Body writes nothing. On reading, the property then keeps its default, so null
        // survives a round trip by being absent.
        if (vTmp0 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            // The instance is passed so the writer can track the nesting of objects. StartSubItem
            // reserves space for the length prefix, and EndSubItem fills it in once the body's
            // bytes are known.
            token = ProtoBuf.ProtoWriter.StartSubItem(vTmp0, dest);
            // This resolves by static type to the Write overload for the body type, not back to
            // this method.
            Write(vTmp0, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        var vTmp1 = value.Error;
        if (vTmp1 != null)
        {
            // Error is written after Body, but the Read below accepts the two fields in either
            // order.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(vTmp1, dest);
            Write(vTmp1, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    #endregion

    #region Deserialize Result<PartyDto>

    // Read
    private static Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto> Read(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto> value, ProtoBuf.ProtoReader source)
    {
        // Uses the same decoding scheme as the Result<MatchDto> reader, with PartyDto as the body
        // type. Field 1 fills Body and field 2 fills Error.
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;
            switch (field)
            {
            case 1:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                var vTmp0 = value.Body;
                // If the nested Read returns null, the existing Body is kept, so a merge never
                // clears a body that is already there.
                if (null != (vTmp0 = Read(vTmp0, source)))
                    value.Body = vTmp0;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            case 2:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                var vTmp1 = value.Error;
                if (null != (vTmp1 = Read(vTmp1, source)))
                    value.Error = vTmp1;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            default:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                source.SkipField();
                break;
            }
        }
        // This makes sure an empty or fully skipped payload still yields a Result instance rather
        // than null.
        if (null == value)
        {
            value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PartyDto>));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    #endregion

    #endregion

    #region FallGuys.Match.Protocol.Client.Matches.PlayerDto

    // Serializer for type 'Result<PlayerDto>'
    #region Serialize Result<PlayerDto>

    // Write
    private static void Write(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto> value, ProtoBuf.ProtoWriter dest)
    {
        // Wire order is Body (1) then Error (2), and each is left out when null. With both null,
        // this object's output is zero bytes, which Read turns back into an empty Result.
        ProtoBuf.SubItemToken token;
        var vTmp0 = value.Body;
        if (vTmp0 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(vTmp0, dest);
            // Recursion into the body's own Write happens between StartSubItem and EndSubItem, so
            // every byte it emits counts toward the field-1 length prefix.
            Write(vTmp0, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        var vTmp1 = value.Error;
        if (vTmp1 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(vTmp1, dest);
            Write(vTmp1, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    #endregion

    #region Deserialize Result<PlayerDto>

    // Read
    private static Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto> Read(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto> value, ProtoBuf.ProtoReader source)
    {
        // The loop ends when ReadFieldHeader returns 0. If field 1 appears twice, the second pass
        // hands the Body already read to the nested Read, which merges into it rather than
        // replacing it.
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;
            switch (field)
            {
            case 1:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                var vTmp0 = value.Body;
                if (null != (vTmp0 = Read(vTmp0, source)))
                    value.Body = vTmp0;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            case 2:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                // As with Body, the current Error is handed in so repeated field-2 entries merge
                // into one object.
                var vTmp1 = value.Error;
                if (null != (vTmp1 = Read(vTmp1, source)))
                    value.Error = vTmp1;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            default:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // Skipping consumes the whole unknown field, whatever its wire type, so the next
                // ReadFieldHeader starts at a field boundary.
                source.SkipField();
                break;
            }
        }
        if (null == value)
        {
            value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerDto>));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    #endregion

    #endregion

    #region FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto

    // Serializer for type 'Result<PlayerOptionsDto>'
    #region Serialize Result<PlayerOptionsDto>

    // Write
    private static void Write(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto> value, ProtoBuf.ProtoWriter dest)
    {
        // Same layout as the other Result writers: field numbers 1 and 2, both length-delimited,
        // both optional.
        ProtoBuf.SubItemToken token;
        var vTmp0 = value.Body;
        if (vTmp0 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(vTmp0, dest);
            Write(vTmp0, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        var vTmp1 = value.Error;
        if (vTmp1 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(vTmp1, dest);
            Write(vTmp1, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    #endregion

    #region Deserialize Result<PlayerOptionsDto>

    // Read
    private static Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto> Read(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto> value, ProtoBuf.ProtoReader source)
    {
        // The decoder for Result<PlayerOptionsDto> follows the same lazy-creation and merge rules
        // as the Result readers above.
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;
            switch (field)
            {
            case 1:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                var vTmp0 = value.Body;
                if (null != (vTmp0 = Read(vTmp0, source)))
                    value.Body = vTmp0;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            case 2:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                var vTmp1 = value.Error;
                if (null != (vTmp1 = Read(vTmp1, source)))
                    value.Error = vTmp1;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            default:
                if (null == value)
                {
                    value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // Unknown fields are discarded, not kept, so writing the object back out drops
                // them.
                source.SkipField();
                break;
            }
        }
        if (null == value)
        {
            value = (Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Match.Protocol.Client.Matches.PlayerOptionsDto>));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    #endregion

    #endregion

    #region Catapult.Services.Login.Protocol.Client.Responses.AccountResponse

    // Serializer for type 'AccountResponse'
    #region Serialize AccountResponse

    // Write
    private static void Write(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse value, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact AccountResponse type is accepted. A derived instance throws through
        // ThrowUnexpectedSubtype instead of being written with its extra members silently dropped.
        if (value.GetType() != typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse))
            ThrowUnexpectedSubtype(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse), value.GetType());
        // Id is written only when it is non-null. A missing Id leaves the property at its default
        // on a fresh read.
        var vTmp0 = value.Id;
        if (null != vTmp0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(vTmp0, dest);
        }
        // Roles is a repeated string field written unpacked, with one field-2 header per item. For
        // example, ["admin","player"] gives two field-2 entries, while an empty list writes
        // nothing, so an empty list and a null list both come back as null on a fresh read.
        var vTmp1 = value.Roles;
        if (null != vTmp1)
        {
            System.Collections.Generic.List<string> vTmp1Sub = vTmp1;
            foreach (var item in vTmp1Sub)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                ProtoBuf.ProtoWriter.WriteString(item, dest);
            }
        }
        // Created is always written, even when it holds default(DateTime), as a length-delimited
        // DateTime encoded by BclHelpers.
        var vTmp2 = value.Created;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
            ProtoBuf.BclHelpers.WriteDateTime(vTmp2, dest);
        }
        // The booleans are written even when false, so the reader always sees them. A false value
        // costs two bytes: the one-byte header for field 4 plus a one-byte varint 0.
        var vTmp3 = value.IsBanned;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteBoolean(vTmp3, dest);
        }
        var vTmp4 = value.IsDeleted;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteBoolean(vTmp4, dest);
        }
        // DeletionReason is written only when HasValue, as the enum's value cast to int. This
        // keeps "no reason" distinct from any set reason, including one whose numeric value is 0.
        var vTmp5 = value.DeletionReason;
        if (vTmp5.HasValue)
        {
            var vTmp5Value = vTmp5.GetValueOrDefault();
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
                ProtoBuf.ProtoWriter.WriteInt32((int)vTmp5Value, dest);
            }
        }
        // DeletionDate follows the same nullable pattern: the field is present on the wire only
        // when a date is set.
        var vTmp6 = value.DeletionDate;
        if (vTmp6.HasValue)
        {
            var vTmp6Value = vTmp6.GetValueOrDefault();
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
                ProtoBuf.BclHelpers.WriteDateTime(vTmp6Value, dest);
            }
        }
        // Bucket = 0 writes field 8 with the value 0, while Bucket = null writes nothing. The
        // reader sets HasValue only when field 8 arrives, so the two cases stay distinct after a
        // round trip.
        var vTmp7 = value.Bucket;
        if (vTmp7.HasValue)
        {
            var vTmp7Value = vTmp7.GetValueOrDefault();
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, dest);
                ProtoBuf.ProtoWriter.WriteInt32(vTmp7Value, dest);
            }
        }
        // ShouldLogRequests is written unconditionally, like the other non-nullable booleans.
        var vTmp8 = value.ShouldLogRequests;
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteBoolean(vTmp8, dest);
        }
    }
    #endregion

    #region Deserialize AccountResponse

    // Read
    private static Catapult.Services.Login.Protocol.Client.Responses.AccountResponse Read(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse value, ProtoBuf.ProtoReader source)
    {
        // Each case sets one property straight from the wire. Fields missing from the stream keep
        // whatever the instance already held, or their defaults on an object built without a
        // constructor.
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
            case 1:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // A null string from the reader leaves Id unchanged.
                var vTmp0 = source.ReadString();
                if (null != vTmp0)
                    value.Id = vTmp0;
                break;
            case 2:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // Roles are appended to the existing list when there is one, so reading into an
                // AccountResponse that already has roles adds to them rather than replacing them.
                // A new list is made only when Roles is null.
                var vTmp1 = value.Roles;
                var vTmp1Orig = vTmp1;
                if (null == vTmp1)
                    vTmp1 = (vTmp1 = new System.Collections.Generic.List<string>());
                // FieldNumber is the number of the header just read (2). It is kept so the loop
                // below can go on consuming consecutive entries of the same field.
                var field = source.FieldNumber;
                // A do-while is used because the current header is already consumed, so the first
                // string must be read unconditionally. TryReadFieldHeader consumes the next header
                // only if it is field 2. For example, headers 2,2,3 add two roles in one pass and
                // leave field 3 for the outer loop.
                do
                {
                    vTmp1.Add(source.ReadString());
                }
                while (source.TryReadFieldHeader(field));
                // The list is stored back only when it was created here, since an existing list
                // was already changed in place. If field-2 entries are split by other fields, the
                // later case-2 pass finds this list and keeps appending.
                if (!object.ReferenceEquals(vTmp1Orig, vTmp1))
                {
                    if (null != vTmp1)
                        value.Roles = vTmp1;
                }
                break;
            case 3:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // ReadDateTime decodes the nested DateTime that WriteDateTime produced for field
                // 3. A later duplicate of field 3 overwrites the earlier value.
                var vTmp2 = ProtoBuf.BclHelpers.ReadDateTime(source);
                value.Created = vTmp2;
                break;
            case 4:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                var vTmp3 = source.ReadBoolean();
                value.IsBanned = vTmp3;
                break;
            case 5:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                var vTmp4 = source.ReadBoolean();
                value.IsDeleted = vTmp4;
                break;
            case 6:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // The int is cast to the enum without a range check, so a number the enum does not
                // name is kept as that raw value.
                var vTmp5 = (Catapult.Services.Login.Protocol.Client.Responses.AccountDeletionReasonResponse)source.ReadInt32();
                // Wrapping the value in Nullable marks the field as present. If field 6 never
                // arrives, DeletionReason stays null on a fresh object.
                value.DeletionReason = new System.Nullable<Catapult.Services.Login.Protocol.Client.Responses.AccountDeletionReasonResponse>(vTmp5);
                break;
            case 7:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                var vTmp6 = ProtoBuf.BclHelpers.ReadDateTime(source);
                // DeletionDate gets HasValue only when field 7 is present, which mirrors the
                // HasValue check in Write.
                value.DeletionDate = new System.Nullable<System.DateTime>(vTmp6);
                break;
            case 8:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                var vTmp7 = source.ReadInt32();
                // Any int is accepted for Bucket, including 0 and negative values, and each
                // becomes a set value rather than null.
                value.Bucket = new System.Nullable<int>(vTmp7);
                break;
            case 9:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                var vTmp8 = source.ReadBoolean();
                value.ShouldLogRequests = vTmp8;
                break;
            default:
                if (null == value)
                {
                    value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                // Unknown fields are skipped, so a stream with fields this reader does not know
                // still decodes the known ones.
                source.SkipField();
                break;
            }
        }
        // An empty payload still returns an AccountResponse, with every property at its type
        // default because no constructor ran.
        if (null == value)
        {
            value = (Catapult.Services.Login.Protocol.Client.Responses.AccountResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Responses.AccountResponse));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    #endregion

    #endregion

    #region Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>

    // Serializer for type 'Message<AccountResponse>'
    #region Serialize Message<AccountResponse>

    // Write
    private static void Write(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> value, ProtoBuf.ProtoWriter dest)
    {
        // Rejects subclasses of this Message type before anything is written, just like the
        // AccountResponse writer.
        if (value.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>))
            ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>), value.GetType());
        ProtoBuf.SubItemToken token;
        // Body is the only field and is written as field 1 only when non-null. A Message with a
        // null Body therefore serializes to zero bytes.
        var vTmp0 = value.Body;
        if (vTmp0 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            token = ProtoBuf.ProtoWriter.StartSubItem(vTmp0, dest);
            // This call binds to the AccountResponse Write above, which also throws on any
            // AccountResponse subclass.
            Write(vTmp0, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    #endregion

    #region Deserialize Message<AccountResponse>

    // Read
    private static Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> Read(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> value, ProtoBuf.ProtoReader source)
    {
        // Decodes a Message whose only known field is 1, the AccountResponse body. All other field
        // numbers are skipped.
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            ProtoBuf.SubItemToken token;
            switch (field)
            {
            case 1:
                if (null == value)
                {
                    value = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                token = ProtoBuf.ProtoReader.StartSubItem(source);
                var vTmp0 = value.Body;
                // This binds to the AccountResponse Read above, which always returns an instance,
                // so Body is set whenever field 1 is present. Passing the existing Body merges the
                // stream into it.
                if (null != (vTmp0 = Read(vTmp0, source)))
                    value.Body = vTmp0;
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                break;
            default:
                if (null == value)
                {
                    value = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>));
                    ProtoBuf.ProtoReader.NoteObject(value, source);
                }
                source.SkipField();
                break;
            }
        }
        // For an empty payload the result is a Message whose Body is at its default.
        if (null == value)
        {
            value = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>));
            ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        return value;
    }
    #endregion

    #endregion
}
