/*
 * Converts several store DTOs and their Catapult.Protocol.Message wrappers to and from the
 * protobuf wire format, using protobuf-net's ProtoReader and ProtoWriter. Each wrapper Write emits
 * a non-null Body as field 1, a length-delimited sub-message, and hands the body to a DTO Write
 * overload. Each wrapper Read opens that sub-message and passes the existing body to a DTO Read
 * overload so it can be filled in. Every Read loops over field headers until the reader reports
 * zero and skips unknown field numbers. When no instance is supplied, a Read builds one with
 * FormatterServices.GetUninitializedObject, so it returns an object even for empty input. Because
 * no constructor or field initializer runs, fields absent from the input keep their default
 * values, such as null lists and strings.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {

    /// <summary>
    /// Merges field 1 into the wrapper's Body through the ItemPaymentLineDto Read overload and
    /// skips every other field number. When message is null a wrapper is allocated on some path, so
    /// the returned value is never null.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> Read(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> message, ProtoReader reader)
    {
        // field holds the number from the header just read. ReadFieldHeader yields 0 once the
        // current message or enclosing sub-message is used up, and that ends the loop.
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    // The wrapper is created lazily on the first field. A caller-supplied instance
                    // is therefore reused and merged into rather than replaced.
                    if (message == null)
                    {
                        // GetUninitializedObject allocates without calling a constructor, so the
                        // new wrapper's Body holds its default value until field 1 sets it.
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)))));
                        // NoteObject gives the new instance to the reader as soon as it exists,
                        // before the nested read for its body starts.
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>) created);
                    }
                    // The current Body is passed in, so a second field 1 in the same stream merges
                    // into the body already read instead of discarding it.
                    global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto body = message.Body;
                    // StartSubItem confines the reader to this field's length prefix, so the
                    // nested Read's header loop ends at the sub-message boundary. EndSubItem with
                    // the same token must follow before the outer loop reads its next header.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto read = Read(((global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto) body), reader);
                    ProtoReader.EndSubItem(token, reader); global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto result = read;
                    // A null result leaves the existing Body unchanged.
                    if (result != null) message.Body = result;
                    continue;
                }
                // An unknown field number still forces the wrapper to exist before SkipField
                // discards the payload. Input made only of unknown fields therefore still yields
                // an instance.
                default:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>) created);
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // message is still null here only when the loop never ran, for example with an empty
        // sub-message. An empty wrapper is returned rather than null.
        if (message == null)
        {
            Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)))));
            ProtoReader.NoteObject(created, reader);
            message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>) created);
        }
        return message;
    }


    /// <summary>
    /// Because this type has no fields on the wire, nothing is written after the type check and its
    /// enclosing sub-message has zero length. dto must be non-null, since GetType on null throws
    /// NullReferenceException.
    /// </summary>
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto dto, ProtoWriter writer)
    {
        // Only the exact type is accepted. An instance of a derived type goes to
        // ThrowUnexpectedSubtype instead of being written.
        if (dto.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto), dto.GetType());

    }

    /// <summary>
    /// Every field number is unknown to this type and is skipped. Reading therefore only makes sure
    /// an instance exists, and a caller-supplied dto is returned with no field changed.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto Read(global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto dto, ProtoReader reader)
    {
        int field;
        // The loop still has to consume every header so the reader ends at the sub-message
        // boundary, even though nothing is kept.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                // There is only a default branch because the type declares no field numbers.
                default:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto) created);
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // For an empty sub-message the loop body never runs, so the instance is created here
        // instead.
        if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto) created);
        }
        return dto;
    }


    /// <summary>
    /// Unlike the other wrappers, this one sends the body through the PaymentDto Write overload
    /// rather than a NoPaymentDto one. The bytes inside field 1 are whatever that overload writes
    /// for the body.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> message, ProtoWriter writer)
    {
        // Same exact-type check as the DTO writers, applied to the wrapper. A null message throws
        // NullReferenceException at GetType.
        if (message.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>), message.GetType());
        global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto body = message.Body;
        // Nothing is written when Body is null, so on reading, the wrapper's Body stays at its
        // default.
        if (body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(body, writer); Write(((global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto) body), writer); ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Mirrors the wrapper Write above: field 1 is read through the PaymentDto Read overload and
    /// the result is cast back to NoPaymentDto.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> Read(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> message, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>) created);
                    }
                    global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto body = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The existing body is passed as a PaymentDto, and the returned value is cast
                    // to NoPaymentDto. If that overload returns a different PaymentDto type, the
                    // cast throws InvalidCastException. A null result passes the cast and leaves
                    // Body untouched.
                    global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto read = ((global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto) Read(((global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto) body), reader));
                    ProtoReader.EndSubItem(token, reader); global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto result = read;
                    if (result != null) message.Body = result;
                    continue;
                }
                default:
                {
                    // Skipping unknown fields keeps older or newer peers readable, and the wrapper
                    // is still created first.
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>) created);
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // A wrapper is created here only when the input had no fields at all.
        if (message == null)
        {
            Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)))));
            ProtoReader.NoteObject(created, reader);
            message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>) created);
        }
        return message;
    }


    /// <summary>
    /// Writes Body as field 1 with WireType.String, which is protobuf's length-delimited wire type.
    /// A null Body leaves the wrapper's content empty.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> message, ProtoWriter writer)
    {
        // The wrapper must be exactly this closed generic type, otherwise ThrowUnexpectedSubtype
        // is called.
        if (message.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>), message.GetType());
        global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto body = message.Body;
        // StartSubItem and EndSubItem bracket the nested Write so the body's bytes are framed with
        // their length. Each token pairs exactly one start with one end.
        if (body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(body, writer); Write(body, writer); ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Has the same shape as the other wrapper reads, with Body read through the PaymentDto Read
    /// overload and no cast afterwards.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> Read(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> message, ProtoReader reader)
    {
        int field;
        // Stops at the end of the enclosing sub-message, or at the end of the stream for a
        // top-level read.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>) created);
                    }
                    global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto body = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Any existing body is passed through so its fields can be merged.
                    global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto read = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader); global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto result = read;
                    // Assigning only a non-null result keeps a previously read body if the nested
                    // read returns nothing.
                    if (result != null) message.Body = result;
                    continue;
                }
                default:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>) created);
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // An empty wrapper is returned for empty input, and its Body is left at its default.
        if (message == null)
        {
            Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)))));
            ProtoReader.NoteObject(created, reader);
            message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>) created);
        }
        return message;
    }


    /// <summary>
    /// Writes ItemsAdded as repeated field 1 and ItemsRemoved as repeated field 2, with each
    /// element as its own length-delimited entry rather than a packed block. A null list and an
    /// empty list both produce no bytes, so the reader cannot tell them apart. For example, two
    /// added items and one removed item produce headers 1, 1, 2 in that order.
    /// </summary>
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto dto, ProtoWriter writer)
    {
        if (dto.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto), dto.GetType());
        List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> itemsAdded = dto.ItemsAdded;
        // Each element gets its own header and sub-item token. List order becomes wire order, and
        // the reader preserves it by appending.
        if (itemsAdded == null) { } else { foreach (global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto item in ((List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>) itemsAdded)) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken addedToken = ProtoWriter.StartSubItem(item, writer); Write(((global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto) item), writer); ProtoWriter.EndSubItem(addedToken, writer); } }
        List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> itemsRemoved = dto.ItemsRemoved;
        // Same pattern as ItemsAdded, under field number 2.
        if (itemsRemoved == null) { } else { foreach (global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto item in ((List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>) itemsRemoved)) { ProtoWriter.WriteFieldHeader(2, WireType.String, writer); SubItemToken removedToken = ProtoWriter.StartSubItem(item, writer); Write(((global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto) item), writer); ProtoWriter.EndSubItem(removedToken, writer); } }
    }

    /// <summary>
    /// Reads the two repeated fields and appends entries in wire order. A list is created only when
    /// an entry for it arrives, so an absent field leaves that list as it was, either null from the
    /// uninitialized allocation or the caller's list.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto Read(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto dto, ProtoReader reader)
    {
        int field;
        // Headers 1 and 2 may arrive in any order and may interleave, and each run is handled by
        // its own case.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) created);
                    }
                    // originalAdded remembers the list already on the dto, so the code can later
                    // tell whether a new list was made and must be assigned back. When the dto
                    // already has a list, entries are appended to it in place.
                    List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> addedList = dto.ItemsAdded, originalAdded = addedList; if (addedList == null) { addedList = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>(); }
                    // The do-while first reads the entry whose header was already consumed, then
                    // continues while the next header has the same field number. A run of
                    // consecutive field-1 entries is thus read in one pass. Example: with
                    // ItemsAdded null and headers 1, 1, 2, a new list gets two items, is assigned
                    // to dto.ItemsAdded, and the outer loop then sees field 2. If field 1 appears
                    // again later, this case runs again and appends to that list, now found on the
                    // dto. Each element is read from null, so it is a fresh object.
                    int addedField = reader.FieldNumber; do { List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> addedTarget = addedList; SubItemToken addedToken = ProtoReader.StartSubItem(reader); global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto addedItem = Read(((global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto) null), reader); ProtoReader.EndSubItem(addedToken, reader); addedTarget.Add(addedItem); } while (reader.TryReadFieldHeader(addedField)); originalAdded = (((object) originalAdded) == (object) addedList) ? null : addedList; if (originalAdded != null) dto.ItemsAdded = originalAdded;
                    continue;
                }
                case 2:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) created);
                    }
                    // Same bookkeeping for ItemsRemoved. A list is created only if the dto has
                    // none.
                    List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> removedList = dto.ItemsRemoved, originalRemoved = removedList; if (removedList == null) { removedList = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>(); }
                    // Consecutive field-2 entries are appended in one pass, and the list is
                    // assigned back only when it was newly created here.
                    int removedField = reader.FieldNumber; do { List<global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> removedTarget = removedList; SubItemToken removedToken = ProtoReader.StartSubItem(reader); global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto removedItem = Read(((global::Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto) null), reader); ProtoReader.EndSubItem(removedToken, reader); removedTarget.Add(removedItem); } while (reader.TryReadFieldHeader(removedField)); originalRemoved = (((object) originalRemoved) == (object) removedList) ? null : removedList; if (originalRemoved != null) dto.ItemsRemoved = originalRemoved;
                    continue;
                }
                default:
                {
                    // Unknown fields are skipped without touching either list.
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) created);
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // Empty input yields a ProcessedDlcsDto whose lists are both left null, not empty.
        if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto) created);
        }
        return dto;
    }


    /// <summary>
    /// Writes the ProcessedDlcsDto body as field 1 of the wrapper when it is non-null. The lists
    /// are written by the DTO Write above.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> message, ProtoWriter writer)
    {
        if (message.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>), message.GetType());
        global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto body = message.Body;
        if (body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(body, writer); Write(body, writer); ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Reads the wrapper by merging field 1 into the existing body through the ProcessedDlcsDto
    /// Read above. Because that Read appends to existing lists, merging into a body that already
    /// holds items adds to them rather than replacing them.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> Read(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> message, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>) created);
                    }
                    global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto body = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Passing the existing body here means repeated field-1 entries in the wrapper
                    // accumulate list items across entries.
                    global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto read = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader); global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto result = read;
                    if (result != null) message.Body = result;
                    continue;
                }
                default:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>) created);
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // Reached as null only for input with no fields.
        if (message == null)
        {
            Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)))));
            ProtoReader.NoteObject(created, reader);
            message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>) created);
        }
        return message;
    }


    /// <summary>
    /// The three strings are written as fields 1 to 3 only when non-null. The two DateTime fields
    /// are value types and are always written, even when they hold default(DateTime).
    /// </summary>
    private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto dto, ProtoWriter writer)
    {
        if (dto.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto)) TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto), dto.GetType());
        string transactionId = dto.TransactionId;
        if (transactionId == null) { } else { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); ProtoWriter.WriteString(((string) transactionId), writer); }
        string platform = dto.Platform;
        if (platform == null) { } else { ProtoWriter.WriteFieldHeader(2, WireType.String, writer); ProtoWriter.WriteString(((string) platform), writer); }
        string productContentReference = dto.ProductContentReference;
        if (productContentReference == null) { } else { ProtoWriter.WriteFieldHeader(3, WireType.String, writer); ProtoWriter.WriteString(((string) productContentReference), writer); }
        // The header declares WireType.String, so BclHelpers writes the date as a length-delimited
        // value. Case 4 of the Read below decodes it with BclHelpers.ReadDateTime.
        DateTime refundedDate = dto.RefundedDate; ProtoWriter.WriteFieldHeader(4, WireType.String, writer); BclHelpers.WriteDateTime(((DateTime) refundedDate), writer);
        // PurchaseDate follows the same always-written rule as RefundedDate, under field 5.
        DateTime purchaseDate = dto.PurchaseDate; ProtoWriter.WriteFieldHeader(5, WireType.String, writer); BclHelpers.WriteDateTime(((DateTime) purchaseDate), writer);
    }

    /// <summary>
    /// Fields are applied as they arrive, so if a number appears twice, the later occurrence
    /// overwrites the earlier one.
    /// </summary>
    private static global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto Read(global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto dto, ProtoReader reader)
    {
        int field;
        // Field numbers must match those used by the Write above: 1 to 3 for strings and 4 and 5
        // for dates.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) created);
                    }
                    // The string is assigned only when ReadString returns non-null, so any value
                    // already on the dto is otherwise kept.
                    string transactionId = reader.ReadString(); if (((string) transactionId) != null) dto.TransactionId = transactionId;
                    continue;
                }
                case 2:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) created);
                    }
                    // Platform follows the same non-null assignment rule as TransactionId.
                    string platform = reader.ReadString(); if (((string) platform) != null) dto.Platform = platform;
                    continue;
                }
                case 3:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) created);
                    }
                    // ProductContentReference follows the same non-null assignment rule.
                    string productContentReference = reader.ReadString(); if (((string) productContentReference) != null) dto.ProductContentReference = productContentReference;
                    continue;
                }
                case 4:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) created);
                    }
                    // The date is assigned unconditionally. A date absent from the input keeps the
                    // zeroed value from GetUninitializedObject, which is default(DateTime), or the
                    // caller's value when merging.
                    DateTime refundedDate = BclHelpers.ReadDateTime(reader); dto.RefundedDate = refundedDate;
                    continue;
                }
                case 5:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) created);
                    }
                    // PurchaseDate is handled like RefundedDate, under field 5.
                    DateTime purchaseDate = BclHelpers.ReadDateTime(reader); dto.PurchaseDate = purchaseDate;
                    continue;
                }
                default:
                {
                    if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) created);
                    }
                    // Unknown field numbers are discarded without changing any property.
                    reader.SkipField();
                    continue;
                }
            }
        }
        // Empty input yields a dto with null strings and both dates at default(DateTime).
        if (dto == null) { global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto created = (((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto))))); ProtoReader.NoteObject(created, reader); dto = ((global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto) created);
        }
        return dto;
    }


    /// <summary>
    /// Writes the refund body as field 1 when it is non-null, using the ProcessedRefundDto Write
    /// above.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> message, ProtoWriter writer)
    {
        if (message.GetType() != typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>), message.GetType());
        global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto body = message.Body;
        if (body != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, writer); SubItemToken token = ProtoWriter.StartSubItem(body, writer); Write(body, writer); ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Reads the wrapper, merging field 1 into the existing body through the ProcessedRefundDto
    /// Read above, so strings absent from the new data keep their earlier values.
    /// </summary>
    private static Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> Read(Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> message, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>) created);
                    }
                    global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto body = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The nested Read stops at the sub-message boundary set by StartSubItem, so
                    // fields after this entry belong to the wrapper again.
                    global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto read = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader); global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto result = read;
                    if (result != null) message.Body = result;
                    continue;
                }
                default:
                {
                    if (message == null)
                    {
                        Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)))));
                        ProtoReader.NoteObject(created, reader);
                        message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>) created);
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // The wrapper is still created when the input holds no fields, so callers never receive
        // null.
        if (message == null)
        {
            Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> created = (((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>) (global::System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof (Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)))));
            ProtoReader.NoteObject(created, reader);
            message = ((Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>) created);
        }
        return message;
    }

}
