public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads a message wrapper whose only known field, 1, holds a GetPlayedUgcLevelsQuery as a
    /// length-delimited sub-message. The obj argument may be an existing instance; fields found on
    /// the wire are merged into it. When obj is null, a new wrapper is made, and the method never
    /// returns null. The Write and Read pairs for the other wrappers below follow the same shape,
    /// so a change to this layout has to be made in each pair for the round trip to keep working.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns 0 once the current message or sub-item is used up, so this loop
        // ends at the sub-message boundary set by the caller's StartSubItem, or at the end of the
        // stream.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    // The instance is made the first time any field arrives.
                    // GetUninitializedObject skips the constructor and field initializers, so
                    // members start at their type defaults. NoteObject registers the new instance
                    // with the reader before its fields are filled.
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // The current Body is passed in so a second field 1 in the same stream merges
                    // into the body already read, rather than replacing it.
                    FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery existingBody = obj.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // The Read overload for the body type is chosen by the static type of
                    // existingBody. StartSubItem and EndSubItem bound this nested read to the
                    // sub-message's length, so the nested loop stops at its end and does not run
                    // into the wrapper's later fields.
                    FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery readBody = Read(existingBody, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery body = readBody;
                    // Body is replaced only by a non-null result. The nested Read always builds an
                    // instance, so in practice this assigns the merged or new body.
                    if (body != null)
                    {
                        obj.Body = body;
                    }
                    break;
                // Unknown field numbers are skipped by their wire type, so data written with extra
                // fields can still be read. An unknown field alone still causes an empty wrapper
                // to be created.
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        // Covers an empty message with zero fields: an instance is still made, so the caller gets
        // a wrapper whose Body is null, not a null wrapper.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.GetPlayedUgcLevelsQuery>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Writes a PlayedUgcLevelDto as four numbered fields in the order 1 to 4. This is called from
    /// inside a sub-item opened by the caller, which supplies the length prefix.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto obj, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is accepted. A derived instance throws rather than being written
        // with the base layout, because the reader below can only rebuild this exact type.
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto), obj.GetType());
        }

        // ShareCode is left out entirely when null. On read, an absent field 1 leaves ShareCode at
        // its default: null on a new instance, or the old value on a merged one.
        string shareCode = obj.ShareCode;
        if (shareCode != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteString(shareCode, dest);
        }

        // Version, LastPlayedAt and TimesPlayed are written even when they hold zero or default
        // values, so they are always present on the wire for this type.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(obj.Version, dest);
        // The DateTime goes as a length-delimited field (WireType.String) because
        // BclHelpers.WriteDateTime encodes it as its own small sub-message, not as a single
        // varint.
        System.DateTime dt = obj.LastPlayedAt;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
        ProtoBuf.BclHelpers.WriteDateTime(dt, dest);
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
        ProtoBuf.ProtoWriter.WriteInt32(obj.TimesPlayed, dest);
    }

    /// <summary>
    /// Mirrors the Write above, field for field. Each case makes the instance lazily on its first
    /// field, so a caller can pass null to get a new object or pass an existing one to merge into.
    /// Fields missing from the wire keep their current values.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto Read(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // A read string only replaces ShareCode when it is non-null, matching the
                    // writer, which never writes a null ShareCode.
                    string shareCode = source.ReadString();
                    if (shareCode != null)
                    {
                        obj.ShareCode = shareCode;
                    }
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // Version and TimesPlayed are read as plain Int32 varints, matching WriteInt32
                    // on the write side. A negative value on the wire comes back unchanged.
                    obj.Version = source.ReadInt32();
                    break;
                case 3:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // ReadDateTime reads the nested timestamp sub-message that WriteDateTime
                    // produced.
                    System.DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(source);
                    obj.LastPlayedAt = dateTime;
                    break;
                case 4:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    obj.TimesPlayed = source.ReadInt32();
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        // An empty sub-message, for example a list entry with no fields, still gives a new DTO
        // with default members, not null. The list reader relies on this when it adds each result.
        if (obj == null)
        {
            obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Wraps a PlayedUgcLevelDto in field 1 as a length-delimited sub-message. A null Body writes
    /// nothing, so the wrapper is encoded as zero bytes.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>), obj.GetType());
        }

        // The body is read once into a local, so the null check and the write act on the same
        // reference.
        FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto body = obj.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            // StartSubItem reserves the length prefix, and EndSubItem fills it in after the nested
            // Write. Every StartSubItem needs its matching EndSubItem, or the output is left
            // unbalanced.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the wrapper written just above. A zero-length input gives a wrapper with a null Body,
    /// which matches what the writer emits for a null Body.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // Merges into any Body that already exists, the same as the query wrapper at
                    // the top of the file.
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto existingBody = obj.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto readBody = Read(existingBody, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto body = readBody;
                    if (body != null)
                    {
                        obj.Body = body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Writes History as a repeated field 1. Each DTO is emitted as its own length-delimited
    /// field-1 entry, in list order, with no packing.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse), obj.GetType());
        }

        // A null History writes nothing. An empty list also writes nothing. Both read back as
        // History left untouched: null on a new instance.
        System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> list = obj.History;
        if (list != null)
        {
            // Each element gets its own header and sub-item. An element that is null would fail
            // inside Write at obj.GetType(), so every element must be non-null.
            foreach (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto item in list)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
    }

    /// <summary>
    /// Reads the repeated History field. Elements are appended to any list already on obj, not
    /// swapped in for it.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse Read(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // existing keeps the reference that was on obj before reading. Later it is
                    // compared with list to decide whether History must be set.
                    System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> list = obj.History;
                    System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> existing = list;
                    // History may be null because the constructor did not run under
                    // GetUninitializedObject, or because the sender left it out. In that case a
                    // new list is made here.
                    list ??= new System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto>();
                    // The field number that started this run is saved, so the do-while below keeps
                    // going only while the next header has that same number.
                    int fieldNumber = source.FieldNumber;
                    do
                    {
                        System.Collections.Generic.List<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto> list2 = list;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                        // Each element is read with null, so it is always a new DTO and never
                        // merged into an earlier element. Three back-to-back field-1 entries give
                        // three appended items in a single pass through this case.
                        FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto item = Read((FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelDto)null, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        list2.Add(item);
                    } while (source.TryReadFieldHeader(fieldNumber));

                    // If list is still the object already on obj, it is already attached and no
                    // assignment is needed. Otherwise the new list is stored. If field-1 entries
                    // are split by other fields, the case runs again, finds the list attached
                    // earlier, and keeps appending to it.
                    existing = existing == list ? null : list;
                    if (existing != null)
                    {
                        obj.History = existing;
                    }
                    break;
                // Unknown fields between list entries are skipped here. The outer loop then picks
                // up any later field-1 entries.
                default:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            obj = (FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Same wrapper layout as before: the response body goes as sub-message field 1, and a null
    /// Body gives an empty wrapper.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>), obj.GetType());
        }

        // A Body whose History is null or empty still gets a field-1 header and a zero-length
        // sub-item. Only a null Body is left out.
        FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse body = obj.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the response wrapper. A second field 1 merges into the existing body, which appends
    /// further History entries to the same list.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse existingBody = obj.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse readBody = Read(existingBody, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse body = readBody;
                    if (body != null)
                    {
                        obj.Body = body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayedUgcLevelsResponse>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Writes LevelsUnlocked as a protobuf map: a repeated field 1 whose entries are sub-messages
    /// holding key field 1 and value field 2. The entry order follows the dictionary's enumeration
    /// order.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto), obj.GetType());
        }

        // A null dictionary writes nothing. An empty one writes nothing as well, so on read the
        // two cannot be told apart.
        System.Collections.Generic.Dictionary<int, FallGuys.Player.Protocol.Client.Rewards.RewardDto> dictionary = obj.LevelsUnlocked;
        if (dictionary != null)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, FallGuys.Player.Protocol.Client.Rewards.RewardDto> entry in dictionary)
            {
                // The entry header is always written, even when the key is 0 and the value is
                // null. Such a pair becomes a zero-length entry that still reads back as one
                // dictionary item.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                // No object is passed for the entry, since the key-value pair is a struct and not
                // a reference-tracked instance.
                ProtoBuf.SubItemToken entryToken = ProtoBuf.ProtoWriter.StartSubItem(null, dest);

                int entryKey = entry.Key;
                // A key of 0 is left out, and the reader's default key of 0 restores it. For
                // example, entry {0: r} writes only field 2, and reads back as key 0 with value r.
                if (entryKey != 0)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
                    ProtoBuf.ProtoWriter.WriteInt32(entryKey, dest);
                }

                // A null reward is left out, and the reader's default of null restores it, so {7:
                // null} writes only key 7 and reads back as {7: null}.
                FallGuys.Player.Protocol.Client.Rewards.RewardDto reward = entry.Value;
                if (reward != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                    ProtoBuf.SubItemToken rewardToken = ProtoBuf.ProtoWriter.StartSubItem(reward, dest);
                    Write(reward, dest);
                    ProtoBuf.ProtoWriter.EndSubItem(rewardToken, dest);
                }

                ProtoBuf.ProtoWriter.EndSubItem(entryToken, dest);
            }
        }
    }

    /// <summary>
    /// Reads the map entries written above into LevelsUnlocked, adding to or overwriting any
    /// entries already present.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto Read(FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // LevelsUnlocked may be null on an instance made without a constructor, so a
                    // new dictionary is made when needed.
                    System.Collections.Generic.Dictionary<int, FallGuys.Player.Protocol.Client.Rewards.RewardDto> dictionary = obj.LevelsUnlocked;
                    // The loop below runs at least once, because the outer switch has already read
                    // a field-1 header for the first entry.
                    dictionary ??= new System.Collections.Generic.Dictionary<int, FallGuys.Player.Protocol.Client.Rewards.RewardDto>();
                    do
                    {
                        ProtoBuf.SubItemToken entryToken = ProtoBuf.ProtoReader.StartSubItem(source);
                        // Key and value start at the same defaults the writer leaves out, 0 and
                        // null, so missing parts of an entry round-trip correctly.
                        int key = 0;
                        FallGuys.Player.Protocol.Client.Rewards.RewardDto value = null;
                        int fieldNumber;
                        // This inner loop reads fields only inside the entry sub-item and ends at
                        // its boundary. Any field other than 1 or 2 is skipped.
                        while ((fieldNumber = source.ReadFieldHeader()) > 0)
                        {
                            switch (fieldNumber)
                            {
                                case 1:
                                    key = source.ReadInt32();
                                    break;
                                case 2:
                                    // Passing the value already read means a repeated field 2
                                    // inside one entry merges into the first reward rather than
                                    // replacing it.
                                    FallGuys.Player.Protocol.Client.Rewards.RewardDto existingReward = value;
                                    ProtoBuf.SubItemToken rewardToken = ProtoBuf.ProtoReader.StartSubItem(source);
                                    FallGuys.Player.Protocol.Client.Rewards.RewardDto readReward = Read(existingReward, source);
                                    ProtoBuf.ProtoReader.EndSubItem(rewardToken, source);
                                    value = readReward;
                                    break;
                                default:
                                    source.SkipField();
                                    break;
                            }
                        }

                        // The entry sub-item is closed before the dictionary is changed, so the
                        // reader is positioned after this entry when the next header is tried.
                        ProtoBuf.ProtoReader.EndSubItem(entryToken, source);
                        // The indexer is used instead of Add, so a duplicate key does not throw
                        // and the last entry wins. For example, entries (3, a) then (3, b) leave
                        // only 3 mapped to b.
                        dictionary[key] = value;
                    } while (source.TryReadFieldHeader(1));

                    // Attaching the dictionary back to obj is what makes a newly created one
                    // visible. When it was already present this sets the same reference again.
                    System.Collections.Generic.Dictionary<int, FallGuys.Player.Protocol.Client.Rewards.RewardDto> levels = dictionary;
                    if (levels != null)
                    {
                        obj.LevelsUnlocked = levels;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            obj = (FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }

    /// <summary>
    /// Wraps a PlayerLevelProgressDto as sub-message field 1. A null Body gives an empty wrapper,
    /// the same as the other wrappers.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto> obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>), obj.GetType());
        }

        FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto body = obj.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the progress wrapper. An empty input gives a wrapper whose Body is null.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    // A repeated field 1 merges into the existing body, so map entries from both
                    // occurrences end up in one LevelsUnlocked dictionary, with later duplicate
                    // keys overwriting earlier ones.
                    FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto existingBody = obj.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto readBody = Read(existingBody, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto body = readBody;
                    if (body != null)
                    {
                        obj.Body = body;
                    }
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (obj == null)
        {
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Episodes.PlayerLevelProgressDto>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }

        return obj;
    }
}
