/*
 * Converts several player-protocol DTOs and their Catapult.Protocol.Message envelopes to and from
 * protobuf wire format, using protobuf-net's ProtoReader and ProtoWriter directly. Each envelope
 * Write puts a non-null Body into field 1 as a length-delimited sub-item and hands it to the Write
 * overload for that body type. Each Read loops over field headers until the reader reports the end
 * of the current message or sub-item. It creates the target lazily and assigns or skips each field
 * by number. Reader and writer carry the shared position and nesting state, so every StartSubItem
 * must be matched by its EndSubItem, in that order, around the nested call.
 */
#pragma warning disable CS0162
#pragma warning disable CS0219
#pragma warning disable CS0414
#pragma warning disable CS1591

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads one SymphonyConversionDto body, merging into obj when it is not null. The instance is
    /// created lazily on the first field, so a caller-supplied object keeps any value the stream
    /// does not carry.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto Read(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto obj, ProtoBuf.ProtoReader reader)
    {
        // Holds the field number of the header just read; the wire type stays inside the reader
        // and is used by the typed read in the matching case.
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the message or the current sub-item, so this
        // loop stops at the length boundary set by the enclosing StartSubItem.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            // Dispatch is on the field number alone, so the case bodies below decide how the
            // payload is decoded, not the header's wire type.
            switch (fieldNumber)
            {
                case 1:
                    // When the caller passes a non-null obj, every case writes into that same
                    // instance and the method returns it, so the caller's own reference sees the
                    // decoded values.
                    if (obj == null)
                    {
                        // GetUninitializedObject skips constructors and field initializers, so
                        // every member starts at its CLR default rather than any default set in
                        // code.
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto));
                        // The new instance is registered with the reader before any field is
                        // assigned, so protobuf-net reference tracking can resolve it.
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        // obj is assigned only after NoteObject has registered the instance, so it
                        // is set at most once per call and later cases skip this block.
                        obj = backingObj;
                    }
                    {
                        // Field 1 is decoded as a varint boolean and overwrites IsCompleted,
                        // including any value the caller's object already held.
                        var typedValue = reader.ReadBoolean();
                        obj.IsCompleted = typedValue;
                    }
                    break;
                // A scalar field that appears more than once is not rejected; each occurrence
                // reassigns the property. For example, if field 2 arrives with 5 and then with 7,
                // CrownsConverted ends as 7.
                case 2:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // ReadInt32 decodes the varint as a 32-bit signed value; the result
                        // replaces CrownsConverted as it is, with no range check.
                        var typedValue = reader.ReadInt32();
                        obj.CrownsConverted = typedValue;
                    }
                    break;
                case 3:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // KudosGiven follows the same last-value-wins rule as the other integer
                        // fields in this method.
                        var typedValue = reader.ReadInt32();
                        obj.KudosGiven = typedValue;
                    }
                    break;
                case 4:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // ConversionRatio is carried as an integer varint, so only whole numbers
                        // can travel in this field.
                        var typedValue = reader.ReadInt32();
                        obj.ConversionRatio = typedValue;
                    }
                    break;
                case 5:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // BclHelpers.ReadDateTime consumes the length-delimited value in the form
                        // that BclHelpers.WriteDateTime produces.
                        var typedValue = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        // The value read here is always wrapped as non-null, so a present field 5
                        // always yields HappenedAt.HasValue even when it holds a default date.
                        obj.HappenedAt = (System.Nullable<System.DateTime>)typedValue;
                    }
                    break;
                default:
                    // An unknown field still forces the instance into existence, so a message made
                    // only of unrecognised fields returns an object rather than null.
                    if (obj == null)
                    {
                        // The same lazy creation as in the known cases, repeated here so that
                        // skipping a field still has an instance to return.
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    // Unknown field numbers are skipped by wire type rather than rejected, which
                    // lets newer senders add fields without breaking this reader.
                    reader.SkipField();
                    break;
            }
        }
        // An empty message (zero fields) still returns a default instance, so callers never get
        // null from this method.
        if (obj == null)
        {
            // This block also runs when fields were present but obj was supplied by the caller, in
            // which case obj is not null and nothing is created.
            var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        // The returned reference is either the caller's obj or the single instance created in this
        // call, never a second new object.
        return obj;
    }
    
    /// <summary>
    /// Writes the envelope for SymphonyConversionDto; the body is field 1, a length-delimited
    /// sub-message.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto> obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        // Only the exact envelope type is accepted; a derived type throws instead of being written
        // with its extra members lost.
        if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>))
        {
            // The check runs before any header is written, so a mismatched type throws with
            // nothing of this envelope on the wire.
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>), obj.GetType());
        }
        #endregion
        // Body is read once into a local, so the null test and the nested write use the same
        // reference.
        var Body = obj.Body;
        // A null Body is omitted entirely, and on reading it stays null because field 1 never
        // appears.
        if(Body != null)
        {
            // The String wire type marks field 1 as length-delimited; the length itself is filled
            // in through the sub-item token.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // StartSubItem and EndSubItem must stay paired around the nested Write, since the
            // token closes the length prefix for exactly this body.
            var token = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
            // Overload resolution on the static type of Body selects the Write that takes a
            // SymphonyConversionDto.
            Write(Body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reads the envelope, merging into obj when one is given; only field 1 is understood and all
    /// other fields are skipped.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto> obj, ProtoBuf.ProtoReader reader)
    {
        // This method walks the outer envelope only; the body's own fields are read by the nested
        // Read between the sub-item calls.
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        // An uninitialised envelope starts with Body null, which is what the
                        // caller receives if field 1 never appears.
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // The existing Body is passed down, so repeated field 1 entries merge into
                        // one body instead of replacing it.
                        var value = obj.Body;
                        // StartSubItem reads the length prefix and limits the reader to it, so the
                        // nested ReadFieldHeader returns 0 exactly at the end of the body.
                        var token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The call resolves to the SymphonyConversionDto Read, which fills value
                        // in place when it is non-null or creates a fresh body when it is null.
                        var body = Read(value, reader);
                        // EndSubItem has to follow the nested read, since it restores the outer
                        // limit; without it the envelope loop would stay bounded by the body's
                        // length.
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // The nested Read never returns null, but this guard keeps a prior Body if
                        // it ever did.
                        if (body != null) obj.Body = body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    // Anything other than field 1 in the envelope is stepped over by wire type and
                    // never reaches Body.
                    reader.SkipField();
                    break;
            }
        }
        // With an empty stream and a null obj, the result is an envelope whose Body is null, not
        // an exception.
        if (obj == null)
        {
            var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyConversionDto>));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        return obj;
    }
    //     ^ Read

    private static void Write(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        // Only the exact SymphonyRewardDto type passes; any subclass throws through
        // ThrowUnexpectedSubtype before its fields are written.
        if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto), obj.GetType());
        }
        #endregion
        // A null reward id is left off the wire; the reader then leaves SymphonyRewardId as it
        // was, which is null on a fresh instance.
        var value = obj.SymphonyRewardId;
        if(value != null)
        {
            // Field 1 carries the reward id as a length-delimited UTF-8 string.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(value, writer);
        }
        {
            // EarnedAt and IsClaimed are written unconditionally, so false and default dates still
            // occupy bytes on the wire.
            var value0 = obj.EarnedAt;
            // The date uses the String wire type because WriteDateTime emits a length-delimited
            // sub-message rather than a varint.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteDateTime(value0, writer);
        }
        {
            var value1 = obj.IsClaimed;
            // IsClaimed goes out as a varint, so false still writes a header followed by a zero.
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(value1, writer);
        }
    }
    //     v Read
    private static FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto Read(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto obj, ProtoBuf.ProtoReader reader)
    {
        // The fields handled here mirror the Write above: 1 is SymphonyRewardId, 2 is EarnedAt and
        // 3 is IsClaimed.
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // ReadString decodes the length-delimited payload of field 1.
                        var typedValue = reader.ReadString();
                        // The property is assigned only for a non-null string, so an existing
                        // value is never cleared by this field.
                        if(typedValue != null)
                        obj.SymphonyRewardId = typedValue;
                    }
                    break;
                case 2:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // EarnedAt is a non-nullable DateTime, so the decoded value is assigned
                        // directly; if field 2 is absent it keeps its existing value, the CLR
                        // default on a fresh instance.
                        var typedValue = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        obj.EarnedAt = typedValue;
                    }
                    break;
                case 3:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        var typedValue = reader.ReadBoolean();
                        // Like the other scalars, a repeated field 3 leaves IsClaimed at the value
                        // of its last occurrence.
                        obj.IsClaimed = typedValue;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    reader.SkipField();
                    break;
            }
        }
        // A zero-length body, as framed by the envelope, ends up here and yields an instance with
        // every member at its CLR default.
        if (obj == null)
        {
            var backingObj = (FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        return obj;
    }
    
    /// <summary>
    /// This envelope has the same layout as the SymphonyConversionDto one: a non-null Body goes
    /// into field 1 as a sub-item, and a null Body writes nothing.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto> obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>), obj.GetType());
        }
        #endregion
        var Body = obj.Body;
        if(Body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            var token = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
            // Resolves to the SymphonyRewardDto Write, which always emits fields 2 and 3, so a
            // non-null body is never zero-length on the wire.
            Write(Body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// The envelope read for SymphonyRewardDto merges into the existing Body in the same way as the
    /// SymphonyConversionDto envelope.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto> obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        var value = obj.Body;
                        var token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The existing Body, or null, is passed down, so the returned body is
                        // either that same object updated or a new one.
                        var body = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // Since the nested Read always returns an instance, Body is set whenever
                        // field 1 is present, even when that field is empty.
                        if (body != null) obj.Body = body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.SymphonyRewards.SymphonyRewardDto>));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        return obj;
    }
    //     ^ Read

    private static void Write(FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        // GetPlayersStatsQuery has no serialised members, so after this check nothing is written
        // and the body is zero bytes long.
        if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery), obj.GetType());
        }
        #endregion
    }

    /// <summary>
    /// Every field is skipped here; the result is always a default instance, or the object passed
    /// in, left unchanged.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery Read(FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery obj, ProtoBuf.ProtoReader reader)
    {
        // Every field number lands in the default case, so the body's content never changes the
        // result beyond forcing creation.
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                default:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    // SkipField still has to consume each payload so the reader ends at the
                    // sub-item boundary that EndSubItem expects.
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            var backingObj = (FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        return obj;
    }
    
    /// <summary>
    /// For a non-null Body this writes the field 1 header and a zero length. On reading, case 1
    /// runs the nested Read, whose ReadFieldHeader returns 0 at once and which returns a default
    /// instance, so Body comes back non-null. A null Body writes nothing and comes back null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery> obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>), obj.GetType());
        }
        #endregion
        var Body = obj.Body;
        if(Body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            var token = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
            Write(Body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Reading mirrors the other envelopes: field 1 is the only member and it is decoded as a
    /// nested GetPlayersStatsQuery.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery> obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        var value = obj.Body;
                        var token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var body = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // Because of the zero-length case above, this assignment keeps a sent
                        // empty query distinct from an absent one.
                        if (body != null) obj.Body = body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.GetPlayersStatsQuery>));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        return obj;
    }
    //     ^ Read

    private static void Write(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        // The check throws for any subclass of PlayerStatDto before any member is written.
        if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto), obj.GetType());
        }
        #endregion
        // Each member is optional: null string and null nullable values are omitted, so a round
        // trip keeps them null.
        var value = obj.ContentId;
        if(value != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            // ContentId is written as a length-delimited string under field 1.
            ProtoBuf.ProtoWriter.WriteString(value, writer);
        }
        {
            var value0 = obj.Value;
            // Only a present value is written, so a Value of 0 is kept distinct from a missing
            // Value. For example, Value = 0 writes field 2 with a zero varint, while null writes
            // nothing.
            if(value0.HasValue)
            {
                // GetValueOrDefault is safe here because HasValue was just checked; it returns the
                // stored value without throwing.
                var value1 = value0.GetValueOrDefault();
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                // A negative Value is written as a plain int32 varint, which under the protobuf
                // encoding takes ten bytes rather than a zigzag form.
                ProtoBuf.ProtoWriter.WriteInt32(value1, writer);
            }
        }
        {
            // TrackedFrom is optional in the same way as Value: null writes nothing, while any
            // present date, including the default one, writes field 3.
            var value0 = obj.TrackedFrom;
            if(value0.HasValue)
            {
                var value1 = value0.GetValueOrDefault();
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                // WriteDateTime frames the date as a length-delimited value, matching the String
                // wire type in the header above.
                global::ProtoBuf.BclHelpers.WriteDateTime(value1, writer);
            }
        }
    }
    //     v Read
    private static FallGuys.Player.Protocol.Client.Stats.PlayerStatDto Read(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto obj, ProtoBuf.ProtoReader reader)
    {
        // The read accepts the fields in any order, and each field only touches its own property.
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.Stats.PlayerStatDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // Field 1 is decoded as a string; a present field replaces ContentId,
                        // while an absent one leaves it as it was.
                        var typedValue = reader.ReadString();
                        if(typedValue != null)
                        obj.ContentId = typedValue;
                    }
                    break;
                case 2:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.Stats.PlayerStatDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        var typedValue = reader.ReadInt32();
                        // Reading field 2 always sets HasValue, so a 0 written by the sender comes
                        // back as 0, not null.
                        obj.Value = (System.Nullable<int>)typedValue;
                    }
                    break;
                case 3:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.Stats.PlayerStatDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // ReadDateTime returns a non-nullable DateTime, which the assignment below
                        // lifts into the nullable property.
                        var typedValue = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        // TrackedFrom is set only when field 3 is present; an absent field leaves
                        // the existing value, which is null on a new instance.
                        obj.TrackedFrom = typedValue;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        var backingObj = (FallGuys.Player.Protocol.Client.Stats.PlayerStatDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    reader.SkipField();
                    break;
            }
        }
        // An empty body yields a PlayerStatDto with ContentId, Value and TrackedFrom all null.
        if (obj == null)
        {
            var backingObj = (FallGuys.Player.Protocol.Client.Stats.PlayerStatDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatDto));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        return obj;
    }
    
    /// <summary>
    /// The envelope write for PlayerStatDto follows the same single-field pattern; a body whose
    /// members are all null is still written as field 1 with a zero length.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto> obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>), obj.GetType());
        }
        #endregion
        var Body = obj.Body;
        if(Body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            var token = ProtoBuf.ProtoWriter.StartSubItem(Body, writer);
            Write(Body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }

    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto> obj, ProtoBuf.ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (obj == null)
                    {
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    {
                        // Passing the current Body lets several field 1 occurrences accumulate
                        // into one PlayerStatDto, with later fields overwriting earlier ones.
                        var value = obj.Body;
                        var token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var body = Read(value, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // Body is replaced only by the result of the nested Read, which is the
                        // same object as before whenever Body was already set.
                        if (body != null) obj.Body = body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>));
                        ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
                        obj = backingObj;
                    }
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            var backingObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Stats.PlayerStatDto>));
            ProtoBuf.ProtoReader.NoteObject(backingObj, reader);
            obj = backingObj;
        }
        return obj;
    }
    //     ^ Read

    private static void Write(FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto obj, ProtoBuf.ProtoWriter writer)
    {
        #region Subtype Checks
        // Only the exact PlayerStatsDto type is accepted, in the same way as the other writers
        // here.
        if(obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Stats.PlayerStatsDto), obj.GetType());
        }
        #endregion
        // A null Stats collection writes nothing, and so does an empty one; the two cannot be told
        // apart on the wire.
        var value = obj.Stats;
        if(value != null)
        {
            // Each element is written as its own field 1 entry, a repeated non-packed sub-message,
            // in the collection's enumeration order.
            foreach(var obj0 in value)
            {
                // Every element gets its own field 1 header with the String wire type, so a list
                // of three stats produces three consecutive field 1 sub-messages.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                // The token ties this element's length prefix to its own nested write, so each
                // element is framed separately.
                var token = ProtoBuf.ProtoWriter.StartSubItem(obj0, writer);
                // Resolves to the PlayerStatDto Write, so each element applies the same
                // optional-member rules as a single stat.
                Write(obj0, writer);
                // EndSubItem closes the element before the next iteration writes another header;
                // the elements are not packed together.
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS0219
#pragma warning restore CS0414
#pragma warning restore CS1591
