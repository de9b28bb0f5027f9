/*
 * Converts Catapult.Protocol.Result wrappers around store DTOs to and from the protobuf wire
 * format using protobuf-net's ProtoReader and ProtoWriter. Each wrapper carries two optional
 * length-delimited sub-messages: field 1 holds the body DTO and field 2 holds an ErrorDescription.
 * Write overloads emit whichever of the two is non-null, body first. Read overloads loop over
 * field headers, recurse into the matching DTO or error overload for each sub-message, and skip
 * unknown fields. Overload resolution by static type routes each payload to its own Read or Write,
 * so the field numbers written here must stay equal to the case labels read back.
 */
using FallGuys.Store.Protocol.Client.Dtos;
using Catapult.Protocol;
using System;
using System.Runtime.CompilerServices;

partial class ClientGeneratedProtoSerializer
{
    /// <summary>
    /// Reads a Result&lt;ItemPaymentLineDto&gt; from the current message, merging into the instance
    /// passed in or into a fresh one when result is null. The returned value is never null: even an
    /// empty message yields an allocated wrapper. GetUninitializedObject runs no constructor or
    /// field initializer, so any field not read from the wire keeps its zero or null value.
    /// </summary>
    private static Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> Read(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto> result, global::ProtoBuf.ProtoReader reader)
    {
        // ReadFieldHeader returns 0 once the enclosing message or sub-item is used up, which ends
        // the loop; a positive value is the field number. A payload of field 1, field 2, end
        // therefore runs the switch twice and then stops.
        int field; while ((field = reader.ReadFieldHeader()) > 0)
        switch (field)
        {
            // Field 1 is the body. The wrapper is created on first use and passed to NoteObject,
            // so protobuf-net's reference tracking records it before any nested object is read.
            // The existing Body is handed down so the ItemPaymentLineDto reader can merge into it,
            // and StartSubItem/EndSubItem limit that nested read to the sub-message's length. A
            // null from the nested read leaves the previous Body in place.
            case 1: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)), reader); {global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto current = result.Body; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto read = Read(current, reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto body = read; if (body!=null) { result.Body = body; }} break;
            // Field 2 is the error and is read the same way through the ErrorDescription overload.
            // If both fields appear, Body and Error both end up set, because neither branch clears
            // the other.
            case 2: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)), reader); {global::Catapult.Protocol.Internal.ErrorDescription currentError = result.Error; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::Catapult.Protocol.Internal.ErrorDescription readError = Read(currentError,reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::Catapult.Protocol.Internal.ErrorDescription error = readError; if (error!=null) { result.Error = error; }} break;
            // Unknown field numbers still force the wrapper into existence, then SkipField
            // consumes the payload according to its wire type. A message carrying, say, field 3 is
            // read without error, but that data is not kept and will not be written back out.
            default: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)), reader); reader.SkipField(); break;
        }
        // Covers a zero-length message, where the loop body never runs; without this step the
        // caller would receive null instead of an empty wrapper.
        if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ItemPaymentLineDto>)), reader);
        return result;
    }

    /// <summary>
    /// Writes a Result&lt;NoPaymentDto&gt;. result must be non-null because its Body is read at
    /// once. The body is cast to PaymentDto and written through that overload, so its bytes are
    /// whatever the PaymentDto writer produces for this instance.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> result, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // Field 1 with WireType.String marks a length-prefixed sub-message. StartSubItem opens
            // it, and EndSubItem, given the same token, closes it after the nested Write so the
            // prefix covers exactly the body's bytes. A null Body writes nothing at all, not even
            // an empty field.
            global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto body = result.Body; if (body != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);Write((global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto) body, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
        }
        // Error goes out as field 2 after the body, so a wrapper with both set encodes as field 1
        // then field 2. The readers accept either order.
        global::Catapult.Protocol.Internal.ErrorDescription error = result.Error; if (error != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);Write(error, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Reads a Result&lt;NoPaymentDto&gt; with the same steps as the ItemPaymentLineDto reader:
    /// lazy allocation, merging into the existing Body and Error, skipping unknown fields, and a
    /// non-null return.
    /// </summary>
    private static Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> Read(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto> result, global::ProtoBuf.ProtoReader reader)
    {
        // Stops on header 0, which marks the end of the sub-item the caller opened or the end of
        // the stream at top level.
        int field; while ((field = reader.ReadFieldHeader()) > 0)
        switch (field)
        {
            // The body is read through the PaymentDto overload and cast back to NoPaymentDto. If
            // that overload yields an object of another type, the cast throws InvalidCastException
            // and the read aborts. A null passes the cast and leaves Body unchanged.
            case 1: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)), reader); {global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto current = result.Body; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto read = (global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto) Read((global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto) current, reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto body = read; if (body!=null) { result.Body = body; }} break;
            // Error handling is the same in every Result reader here: the ErrorDescription
            // overload merges into the current Error, and only a non-null read overwrites it.
            case 2: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)), reader); {global::Catapult.Protocol.Internal.ErrorDescription currentError = result.Error; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::Catapult.Protocol.Internal.ErrorDescription readError = Read(currentError,reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::Catapult.Protocol.Internal.ErrorDescription error = readError; if (error!=null) { result.Error = error; }} break;
            // Unrecognised fields are skipped only after the wrapper exists, so a message holding
            // nothing but unknown fields still returns an allocated wrapper.
            default: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)), reader); reader.SkipField(); break;
        }
        // Empty-message case: allocate and register the wrapper so the caller never gets null.
        if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.NoPaymentDto>)), reader);
        return result;
    }

    /// <summary>
    /// Writes a Result&lt;PaymentDto&gt;: body as field 1, then error as field 2, each left out
    /// when null. The body goes to the PaymentDto overload, the same one that NoPaymentDto wrappers
    /// reach through their cast.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> result, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // Every StartSubItem on the writer must be closed by EndSubItem with its own token
            // before the next field header is written, so that the length prefix matches the
            // body's encoded size.
            global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto body = result.Body; if (body != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);Write(body, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
        }
        // The error field mirrors the body: header, bracketed sub-item, then the ErrorDescription
        // overload.
        global::Catapult.Protocol.Internal.ErrorDescription error = result.Error; if (error != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);Write(error, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Reads a Result&lt;PaymentDto&gt;. Unlike the NoPaymentDto reader, it applies no cast, so any
    /// object the PaymentDto overload returns is accepted as the Body.
    /// </summary>
    private static Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> Read(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto> result, global::ProtoBuf.ProtoReader reader)
    {
        // Same termination rule as the other readers: a header of 0 ends the loop.
        int field; while ((field = reader.ReadFieldHeader()) > 0)
        switch (field)
        {
            // The current Body is handed to the PaymentDto reader as its starting point. When
            // field 1 appears twice, the second read starts from the object built by the first
            // instead of from null.
            case 1: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)), reader); {global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto current = result.Body; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto read = Read(current, reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto body = read; if (body!=null) { result.Body = body; }} break;
            // Error sub-message, merged into the current Error and kept only when the read returns
            // non-null.
            case 2: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)), reader); {global::Catapult.Protocol.Internal.ErrorDescription currentError = result.Error; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::Catapult.Protocol.Internal.ErrorDescription readError = Read(currentError,reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::Catapult.Protocol.Internal.ErrorDescription error = readError; if (error!=null) { result.Error = error; }} break;
            // Skips unknown fields, after making sure the wrapper exists.
            default: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)), reader); reader.SkipField(); break;
        }
        // Guarantees a non-null wrapper even when no field header was found.
        if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.PaymentDto>)), reader);
        return result;
    }

    /// <summary>
    /// Writes a Result&lt;ProcessedDlcsDto&gt; with the same layout: field 1 body, field 2 error,
    /// nulls left out. A wrapper with neither set therefore encodes to zero bytes inside its
    /// enclosing sub-item.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> result, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // The body goes to the ProcessedDlcsDto overload, inside a length-prefixed sub-item.
            global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto body = result.Body; if (body != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);Write(body, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
        }
        // The error follows as field 2 only when non-null.
        global::Catapult.Protocol.Internal.ErrorDescription error = result.Error; if (error != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);Write(error, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Reads a Result&lt;ProcessedDlcsDto&gt;. A zero-byte payload, such as one written from a
    /// wrapper with neither field set, comes back as an allocated wrapper with neither field
    /// assigned.
    /// </summary>
    private static Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> Read(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto> result, global::ProtoBuf.ProtoReader reader)
    {
        // Loops until ReadFieldHeader reports 0.
        int field; while ((field = reader.ReadFieldHeader()) > 0)
        switch (field)
        {
            // Merges the body into the existing ProcessedDlcsDto and keeps the previous value if
            // the nested read returns null.
            case 1: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)), reader); {global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto current = result.Body; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto read = Read(current, reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto body = read; if (body!=null) { result.Body = body; }} break;
            // Reads the error into the existing ErrorDescription, following the same rule of
            // assigning only a non-null value.
            case 2: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)), reader); {global::Catapult.Protocol.Internal.ErrorDescription currentError = result.Error; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::Catapult.Protocol.Internal.ErrorDescription readError = Read(currentError,reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::Catapult.Protocol.Internal.ErrorDescription error = readError; if (error!=null) { result.Error = error; }} break;
            // Any other field is skipped by wire type once the wrapper exists.
            default: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)), reader); reader.SkipField(); break;
        }
        // Allocates and registers the wrapper when the message had no fields.
        if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedDlcsDto>)), reader);
        return result;
    }

    /// <summary>
    /// Writes a Result&lt;ProcessedRefundDto&gt;. result must be non-null, and the fields go out in
    /// order 1 then 2, each only when set.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> result, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // Body sub-message, written by the ProcessedRefundDto overload between matching
            // StartSubItem and EndSubItem calls.
            global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto body = result.Body; if (body != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);Write(body, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
        }
        // Error sub-message as field 2.
        global::Catapult.Protocol.Internal.ErrorDescription error = result.Error; if (error != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);Write(error, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Reads a Result&lt;ProcessedRefundDto&gt; in the same way as the other readers: field 1 body,
    /// field 2 error, everything else skipped, and a non-null return.
    /// </summary>
    private static Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> Read(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto> result, global::ProtoBuf.ProtoReader reader)
    {
        // Field number 0 ends the loop, so the nested sub-item's length decides how much is read.
        int field; while ((field = reader.ReadFieldHeader()) > 0)
        switch (field)
        {
            // The existing body is passed down for merging, and a null read does not clear it.
            case 1: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)), reader); {global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto current = result.Body; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto read = Read(current, reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto body = read; if (body!=null) { result.Body = body; }} break;
            // Error is read through the ErrorDescription overload and assigned only when non-null.
            case 2: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)), reader); {global::Catapult.Protocol.Internal.ErrorDescription currentError = result.Error; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::Catapult.Protocol.Internal.ErrorDescription readError = Read(currentError,reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::Catapult.Protocol.Internal.ErrorDescription error = readError; if (error!=null) { result.Error = error; }} break;
            // Unknown fields are consumed so the reader stays aligned with the next header.
            default: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)), reader); reader.SkipField(); break;
        }
        // An empty message still yields an allocated, registered wrapper.
        if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ProcessedRefundDto>)), reader);
        return result;
    }

    /// <summary>
    /// Writes a Result&lt;ReceiptRecordDto&gt;: body as field 1, then error as field 2, each only
    /// when non-null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> result, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // Nests the ReceiptRecordDto encoding in a length-prefixed sub-item; the token ties
            // EndSubItem to this StartSubItem.
            global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto body = result.Body; if (body != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);Write(body, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
        }
        // Error sub-message as field 2.
        global::Catapult.Protocol.Internal.ErrorDescription error = result.Error; if (error != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);Write(error, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
    }

    /// <summary>
    /// Reads a Result&lt;ReceiptRecordDto&gt;, matching the field numbers its Write emits, so a
    /// written wrapper reads back with the same Body and Error set.
    /// </summary>
    private static Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> Read(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto> result, global::ProtoBuf.ProtoReader reader)
    {
        // Field headers are read until 0 marks the end of the message.
        int field; while ((field = reader.ReadFieldHeader()) > 0)
        switch (field)
        {
            // Merges field 1 into the current ReceiptRecordDto. Repeated occurrences build on the
            // earlier result, and a null read keeps the existing Body.
            case 1: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)), reader); {global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto current = result.Body; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto read = Read(current, reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto body = read; if (body!=null) { result.Body = body; }} break;
            // Field 2 fills Error through the ErrorDescription overload, with the same rule of
            // assigning only non-null values.
            case 2: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)), reader); {global::Catapult.Protocol.Internal.ErrorDescription currentError = result.Error; var token = global::ProtoBuf.ProtoReader.StartSubItem(reader); global::Catapult.Protocol.Internal.ErrorDescription readError = Read(currentError,reader); global::ProtoBuf.ProtoReader.EndSubItem(token, reader);global::Catapult.Protocol.Internal.ErrorDescription error = readError; if (error!=null) { result.Error = error; }} break;
            // Other fields are skipped after the wrapper is created.
            default: if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)), reader); reader.SkipField(); break;
        }
        // Ensures the caller receives a wrapper even from an empty payload.
        if (result == null) global::ProtoBuf.ProtoReader.NoteObject(result = (Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptRecordDto>)), reader);
        return result;
    }

    /// <summary>
    /// Writes a Result&lt;ReceiptsDto&gt; with the shared layout. A null result throws when Body is
    /// read, and a null Body or Error simply leaves out its field.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto> result, global::ProtoBuf.ProtoWriter writer)
    {
        {
            // Body goes to the ReceiptsDto overload inside a length-prefixed sub-item.
            global::FallGuys.Store.Protocol.Client.Dtos.ReceiptsDto body = result.Body; if (body != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);Write(body, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
        }
        // Error is written last, as field 2, and only when present.
        global::Catapult.Protocol.Internal.ErrorDescription error = result.Error; if (error != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer); var token = global::ProtoBuf.ProtoWriter.StartSubItem(error, writer);Write(error, writer); global::ProtoBuf.ProtoWriter.EndSubItem(token, writer); }
    }
}
