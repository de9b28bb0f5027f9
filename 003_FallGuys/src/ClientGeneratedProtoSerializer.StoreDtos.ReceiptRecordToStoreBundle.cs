/*
 * Converts three store record types (ReceiptRecordDto, ReceiptsDto and StoreBundleDto) to and from
 * protobuf wire format with protobuf-net's ProtoWriter and ProtoReader. It does the same for a
 * Message<T> envelope that carries each record as its only field, number 1. Every type has a
 * static Write and Read pair, and overload resolution on the parameter type picks the right one,
 * so envelope and list code reach the record code just by calling Write or Read with the nested
 * value. Writers emit a field header and then the value, and they wrap nested messages in
 * StartSubItem/EndSubItem so the nested bytes get a length prefix. Readers loop over field
 * headers, merge into the instance passed in or into one they create when the first field arrives,
 * and skip field numbers they do not know.
 */
using System;

public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Writes the record's fields in ascending field-number order. Reference members that are null
    /// are left out entirely. TimeStamp and IsRefunded are value types, so they are written on
    /// every call, even when they hold their defaults, and a reader of this output always sees
    /// fields 3 and 5.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto @this, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact ReceiptRecordDto type is accepted. An instance of a derived type reaches
        // ThrowUnexpectedSubtype, because this method writes only the members declared on
        // ReceiptRecordDto, and a derived type's own members would otherwise vanish without
        // notice.
        if (@this.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto), @this.GetType());
        }
        // Id goes out as field 1 with a length-delimited header. Only a null Id is skipped; any
        // non-null string, however short, produces a header and a length.
        String id = @this.Id;
        if (id != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(id, writer);
        }
        String userId = @this.UserId;
        if (userId != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(userId, writer);
        }
        // A DateTime cannot be null, so field 3 is written unconditionally.
        // BclHelpers.WriteDateTime encodes the value as a small nested message, which is why the
        // header uses WireType.String rather than a fixed-width wire type.
        DateTime timeStamp = @this.TimeStamp;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(timeStamp, writer);
        // ReceiptData is written as one length-prefixed block of raw bytes. A zero-length array
        // still produces a header and a length of 0, while a null array produces nothing.
        Byte[] receiptData = @this.ReceiptData;
        if (receiptData != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteBytes(receiptData, writer);
        }
        // The flag is encoded as a varint, with false as 0 and true as 1. It is written even when
        // false.
        Boolean isRefunded = @this.IsRefunded;
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
        ProtoBuf.ProtoWriter.WriteBoolean(isRefunded, writer);
        return;
    }

    private static FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto Read(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto @this, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Fields may arrive in any order, and when a scalar field appears twice, the later
        // value replaces the earlier one.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    // The instance is created without running a constructor, so members absent
                    // from the wire keep the type's default values, not values a constructor or
                    // field initializer would set. NoteObject registers the new object with the
                    // reader before any member is filled.
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // A null result leaves the existing Id untouched, so merging into an existing
                    // record never clears an Id that is already set.
                    String id = reader.ReadString();
                    if (id != null)
                    {
                        @this.Id = id;
                    }
                    continue;
                }
                case 2:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // UserId follows the same rule as Id: it is assigned only when the read string
                    // is not null.
                    String userId = reader.ReadString();
                    if (userId != null)
                    {
                        @this.UserId = userId;
                    }
                    continue;
                }
                case 3:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // The timestamp is assigned unconditionally, so a later field 3 in the same
                    // message replaces an earlier one.
                    DateTime timeStamp = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                    @this.TimeStamp = timeStamp;
                    continue;
                }
                case 4:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // AppendBytes adds the incoming bytes to whatever ReceiptData already holds
                    // instead of replacing the array. For example, an existing 3-byte array merged
                    // with a 2-byte field 4 gives 5 bytes, and two occurrences of field 4 in one
                    // message are joined in the order they arrive.
                    byte[] readReceiptData = global::ProtoBuf.ProtoReader.AppendBytes(@this.ReceiptData, reader);
                    if (readReceiptData != null)
                    {
                        @this.ReceiptData = readReceiptData;
                    }
                    continue;
                }
                case 5:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // Read as a varint and assigned even when false, so a false on the wire clears
                    // a flag that was already set on a record being merged into.
                    Boolean readIsRefunded = reader.ReadBoolean();
                    @this.IsRefunded = readIsRefunded;
                    continue;
                }
                // SkipField consumes an unknown field's value according to its wire type, which
                // keeps the loop aligned on the next header. The instance is still created here,
                // so a message made only of unknown fields yields a record, not null.
                default:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }

        // Reached with a null @this only when the input had no fields and no instance was passed
        // in. Returning a fresh record here means this method never returns null.
        if (@this == null)
        {
            FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto));
            ProtoBuf.ProtoReader.NoteObject(builder, reader);
            @this = builder;
        }
        return @this;
    }

    /// <summary>
    /// Writes the envelope, whose only field is Body as field 1. A null Body yields an empty
    /// envelope, with no bytes written at all.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> @this, ProtoBuf.ProtoWriter writer)
    {
        if (@this.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>), @this.GetType());
        }
        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto body = @this.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            // The body is wrapped in a sub-item so its own field numbers 1 to 5 stay separate from
            // the envelope's field 1. StartSubItem and EndSubItem must be paired with the same
            // token around the nested Write, so the writer can place the body's length in front of
            // its bytes.
            ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // Overload resolution picks the ReceiptRecordDto Write above, because body is typed as
            // that record.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token1, writer);
        }
        return;
    }

    /// <summary>
    /// Reads the envelope with the same lazy-creation pattern as the record reader. Field 1 is read
    /// as a nested ReceiptRecordDto, and any other field number is skipped.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> @this, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (@this == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // The current Body is passed in, so a repeated field 1 merges into the same
                    // record rather than replacing it. For example, one field 1 carrying Id and a
                    // second carrying only IsRefunded produce a single body with both set.
                    FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto oldVal = @this.Body;
                    // StartSubItem limits the nested Read to the body's length, so the nested
                    // ReadFieldHeader returns 0 at the body's end instead of consuming the
                    // envelope's fields. EndSubItem then restores the outer limit and must receive
                    // the same token.
                    ProtoBuf.SubItemToken subToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto body = Read(oldVal, reader);
                    ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
                    if (body != null)
                    {
                        @this.Body = body;
                    }

                    continue;
                }
                default:
                {
                    if (@this == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // Unknown envelope fields are skipped, so an envelope with extra fields still
                    // yields its Body.
                    reader.SkipField();
                    continue;
                }
            }
        }

        // An envelope with no fields comes back as a new instance whose Body stays at its default.
        if (@this == null)
        {
            Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>));
            ProtoBuf.ProtoReader.NoteObject(builder, reader);
            @this = builder;
        }
        return @this;
    }

    /// <summary>
    /// Writes each receipt in list order as its own field 1 entry, each a length-prefixed
    /// ReceiptRecordDto. A null list and an empty list both write nothing, so a reader cannot tell
    /// the two apart.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto @this, ProtoBuf.ProtoWriter writer)
    {
        if (@this.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto), @this.GetType());
        }
        System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> receipts = @this.Receipts;
        if (receipts != null)
        {
            // The List<T> struct enumerator is used directly. Changing the list while it is being
            // written makes MoveNext throw an InvalidOperationException.
            global::System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>.Enumerator en = default(global::System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>.Enumerator);
            en = receipts.GetEnumerator();
            while (en.MoveNext())
            {
                // The header is repeated for every element, which is the unpacked layout protobuf
                // uses for repeated messages. For example, three receipts produce three separate
                // field 1 entries.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto current = en.Current;
                ProtoBuf.SubItemToken token3 = ProtoBuf.ProtoWriter.StartSubItem(current, writer);
                Write(current, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
            }

        }
        return;
    }

    /// <summary>
    /// Reads a ReceiptsDto by appending every field 1 entry to Receipts. Any other field number is
    /// skipped, and the method returns an instance even when the input is empty.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto Read(FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto @this, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // oldVal starts as the existing list, and receipts keeps that same reference.
                    // If there was no list, oldVal becomes a new one while receipts stays null.
                    // The comparison after the loop uses this difference to decide whether the
                    // property must be assigned.
                    System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> oldVal = @this.Receipts;
                    System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> receipts = oldVal;
                    if (oldVal == null)
                    {
                        oldVal = new System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>();
                    }
                    // The field number is kept so the loop below can take consecutive field 1
                    // entries in one pass. It stops at the first header with a different number.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        // Each entry is read into a fresh record (null is passed), so list
                        // elements are never merged with each other or with items already in the
                        // list. StartSubItem and EndSubItem bound each record to its own length.
                        System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> tmpList = oldVal;
                        ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto newItem = Read((FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token1, reader);
                        tmpList.Add(newItem);
                    }
                    while (reader.TryReadFieldHeader(fieldNumber));
                    // If the list already existed, items were added to it in place and the setter
                    // is not called; only a newly created list is assigned. For example, if
                    // Receipts is null and two entries arrive, a new two-item list is assigned. If
                    // Receipts holds one item and two entries arrive, that same list now holds
                    // three, and receipts becomes null here.
                    receipts = object.ReferenceEquals(receipts, oldVal) ? null : oldVal;
                    if (receipts != null)
                    {
                        @this.Receipts = receipts;
                    }

                    // Field 1 entries separated by other fields come back into this case and keep
                    // appending to the same list.
                    continue;
                }
                default:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }

        // With no input fields, a new ReceiptsDto is returned and its Receipts stays at its
        // default.
        if (@this == null)
        {
            FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto builder = (FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto));
            ProtoBuf.ProtoReader.NoteObject(builder, reader);
            @this = builder;
        }
        return @this;
    }

    /// <summary>
    /// Writes the ReceiptsDto envelope the same way as the receipt envelope: Body as a
    /// length-prefixed field 1, or nothing when Body is null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> @this, ProtoBuf.ProtoWriter writer)
    {
        if (@this.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>), @this.GetType());
        }
        FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto body = @this.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            // The token from StartSubItem must go to the matching EndSubItem after the nested
            // Write. The nested Write emits every receipt inside this one sub-item.
            ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token1, writer);
        }
        return;
    }

    /// <summary>
    /// Reads the ReceiptsDto envelope: field 1 is merged into Body, and any other field number is
    /// skipped.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> @this, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (@this == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // Merging into the existing Body means two field 1 entries in one envelope add
                    // their receipts to one list. For example, entries carrying two and three
                    // receipts leave Body.Receipts with five.
                    FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto oldVal = @this.Body;
                    ProtoBuf.SubItemToken subToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto body = Read(oldVal, reader);
                    ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
                    if (body != null)
                    {
                        @this.Body = body;
                    }

                    continue;
                }
                default:
                {
                    if (@this == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }

        // An empty envelope is returned as a new instance with Body left at its default.
        if (@this == null)
        {
            Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto>));
            ProtoBuf.ProtoReader.NoteObject(builder, reader);
            @this = builder;
        }
        return @this;
    }

    /// <summary>
    /// Writes the bundle's seven fields in number order. Nullable members are written only when
    /// they hold a value, so a null Stock or AvailableTo is absent from the wire rather than
    /// encoded as zero or a default date.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto @this, ProtoBuf.ProtoWriter writer)
    {
        if (@this.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto), @this.GetType());
        }
        String id = @this.Id;
        if (id != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(id, writer);
        }
        // Each payment option becomes its own field 2 entry wrapped in a sub-item. The PaymentDto
        // overload of Write supplies the inner fields, and a null or empty list writes nothing.
        System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.PaymentDto> paymentOptions = @this.PaymentOptions;
        if (paymentOptions != null)
        {
            global::System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.PaymentDto>.Enumerator en = default(global::System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.PaymentDto>.Enumerator);
            en = paymentOptions.GetEnumerator();
            while (en.MoveNext())
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                FallGuys.Store.Protocol.Client.Dtos.PaymentDto current = en.Current;
                ProtoBuf.SubItemToken token4 = ProtoBuf.ProtoWriter.StartSubItem(current, writer);
                Write(current, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token4, writer);
            }

        }
        // Reward is a single nested message under field 3, written only when not null.
        FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto reward = @this.Reward;
        if (reward != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token5 = ProtoBuf.ProtoWriter.StartSubItem(reward, writer);
            Write(reward, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token5, writer);
        }
        // CategoryName is field 4 and follows the same null-skip rule as Id.
        String categoryName = @this.CategoryName;
        if (categoryName != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(categoryName, writer);
        }
        {
            // GetValueOrDefault is called only after the null check, so the value written is the
            // stored one. Stock is an int32 varint, and a negative stock takes ten bytes on the
            // wire because negative int32 varints are sign-extended to 64 bits.
            Nullable<int> stock = @this.Stock;
            if (stock != null)
            {
                Int32 tmpVal = stock.GetValueOrDefault();
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(tmpVal, writer);
            }

            // AvailableTo is written through BclHelpers as a nested value under field 6, only when
            // it has a value.
            Nullable<DateTime> availableTo = @this.AvailableTo;
            if (availableTo != null)
            {
                DateTime tmpVal2 = availableTo.GetValueOrDefault();
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteDateTime(tmpVal2, writer);
            }

            // IapRegionPrice is field 7, a nested message written through its own Write overload
            // inside a sub-item.
            FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto iapRegionPrice = @this.IapRegionPrice;
            if (iapRegionPrice != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token6 = ProtoBuf.ProtoWriter.StartSubItem(iapRegionPrice, writer);
                Write(iapRegionPrice, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token6, writer);
            }

        }
        return;
    }

    private static FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto Read(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto @this, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // A null string leaves any existing Id in place.
                    String id = reader.ReadString();
                    if (id != null)
                    {
                        @this.Id = id;
                    }
                    continue;
                }
                case 2:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // Same list handling as Receipts: existing PaymentOptions are appended to in
                    // place, and a new list is created and assigned only when none existed.
                    System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.PaymentDto> oldVal = @this.PaymentOptions;
                    System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.PaymentDto> paymentOptions = oldVal;
                    if (oldVal == null)
                    {
                        oldVal = new System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.PaymentDto>();
                    }
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.PaymentDto> tmpList = oldVal;
                        ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Every payment entry is read into a fresh PaymentDto inside its own
                        // sub-item, so entries never merge with one another.
                        FallGuys.Store.Protocol.Client.Dtos.PaymentDto newItem = Read((FallGuys.Store.Protocol.Client.Dtos.PaymentDto)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token1, reader);
                        tmpList.Add(newItem);
                    }
                    while (reader.TryReadFieldHeader(fieldNumber));
                    // Example: with PaymentOptions null and three consecutive field 2 entries, a
                    // new three-item list is assigned. With an existing list, the setter is
                    // skipped because the items were already added to it.
                    paymentOptions = object.ReferenceEquals(paymentOptions, oldVal) ? null : oldVal;
                    if (paymentOptions != null)
                    {
                        @this.PaymentOptions = paymentOptions;
                    }

                    continue;
                }
                case 3:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // Passing the current Reward lets a second field 3 merge into it instead of
                    // replacing it.
                    FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto oldVal = @this.Reward;
                    ProtoBuf.SubItemToken subToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto reward = Read(oldVal, reader);
                    ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
                    if (reward != null)
                    {
                        @this.Reward = reward;
                    }

                    continue;
                }
                case 4:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // CategoryName keeps its old value when the read string is null.
                    String categoryName = reader.ReadString();
                    if (categoryName != null)
                    {
                        @this.CategoryName = categoryName;
                    }
                    continue;
                }
                case 5:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // Any field 5 on the wire gives Stock a value, including 0, so merging can
                    // never set Stock back to null; only an absent field leaves it as it was.
                    Nullable<int> stock = (Nullable<int>)reader.ReadInt32();
                    @this.Stock = stock;
                    continue;
                }
                case 6:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // As with Stock, a field 6 always produces a non-null AvailableTo, and a later
                    // field 6 replaces an earlier one.
                    Nullable<DateTime> availableTo = (Nullable<DateTime>)global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                    @this.AvailableTo = availableTo;
                    continue;
                }
                case 7:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // The existing IapRegionPrice is handed to its Read overload, so repeated
                    // field 7 entries merge into one object.
                    FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto oldVal = @this.IapRegionPrice;
                    ProtoBuf.SubItemToken subToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.IapRegionPriceDto iapRegionPrice = Read(oldVal, reader);
                    ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
                    if (iapRegionPrice != null)
                    {
                        @this.IapRegionPrice = iapRegionPrice;
                    }

                    continue;
                }
                default:
                {
                    if (@this == null)
                    {
                        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // Unknown bundle fields are consumed and ignored, which keeps the reader
                    // aligned on the next header.
                    reader.SkipField();
                    continue;
                }
            }
        }

        // Input with no fields still yields a new bundle, so this method never returns null.
        if (@this == null)
        {
            FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto builder = (FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto));
            ProtoBuf.ProtoReader.NoteObject(builder, reader);
            @this = builder;
        }
        return @this;
    }

    /// <summary>
    /// Writes the StoreBundleDto envelope: Body as field 1 inside a sub-item, or nothing when Body
    /// is null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> @this, ProtoBuf.ProtoWriter writer)
    {
        if (@this.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>), @this.GetType());
        }
        FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto body = @this.Body;
        if (body != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            // Overload resolution picks the StoreBundleDto Write above, which writes fields 1 to 7
            // of the bundle.
            Write(body, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token1, writer);
        }
        return;
    }

    /// <summary>
    /// Reads the StoreBundleDto envelope: field 1 is merged into Body, and any other field number
    /// is skipped.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> @this, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (@this == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    // The existing Body is merged rather than replaced, so a repeated field 1 adds
                    // payment options to the same bundle and overwrites its scalar fields.
                    FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto oldVal = @this.Body;
                    // The sub-item bound stops the bundle reader at the end of the body's length,
                    // and EndSubItem must get this same token back.
                    ProtoBuf.SubItemToken subToken = ProtoBuf.ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto body = Read(oldVal, reader);
                    ProtoBuf.ProtoReader.EndSubItem(subToken, reader);
                    if (body != null)
                    {
                        @this.Body = body;
                    }

                    continue;
                }
                default:
                {
                    if (@this == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>));
                        ProtoBuf.ProtoReader.NoteObject(builder, reader);
                        @this = builder;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }

        // An envelope with no fields returns a new instance whose Body stays at its default.
        if (@this == null)
        {
            Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> builder = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>));
            ProtoBuf.ProtoReader.NoteObject(builder, reader);
            @this = builder;
        }
        return @this;
    }
}
