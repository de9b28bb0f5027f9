/*
 * Serializes receipt objects to and from the protobuf wire format through ProtoWriter and
 * ProtoReader, as overloads of Write and Read on this TypeModel subclass. Each Write emits a field
 * header with a number and a wire type, then the value. Nested objects are written between
 * StartSubItem and EndSubItem so that their length is framed. Each Read loops over field headers
 * until ReadFieldHeader returns zero or less. On first need it creates the target object without
 * running a constructor and registers it with NoteObject before filling it. The Message wrappers
 * carry one body in field 1, and ReceiptsDto writes four receipt lists as repeated fields 1 to 4.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Receipts;
using ProtoBuf;
using ProtoBuf.Meta;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantNameQualifier
// ReSharper disable SuggestVarOrType_BuiltInTypes
// ReSharper disable SuggestVarOrType_Elsewhere
// ReSharper disable SuggestVarOrType_SimpleTypes

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Writes fields 1 to 6 in ascending order. The three strings are left out when null and
    /// PurchaseDate when it has no value, while IsRefunded and ProcessedAt are always written, so a
    /// false flag or a default DateTime still reaches the stream.
    /// </summary>
    private static void Write(AmazonEntitlementReceiptDto dto, ProtoWriter writer)
    {
        // Only the exact type is accepted; a derived instance is handed to ThrowUnexpectedSubtype
        // instead of being written as if it were the base type.
        if (dto.GetType() != typeof(AmazonEntitlementReceiptDto))
        {
            ThrowUnexpectedSubtype(typeof(AmazonEntitlementReceiptDto), dto.GetType());
        }

        // One string local is reused for the three string fields, each checked for null before its
        // header is written; an empty string is not null and is still written.
        string value;

        value = dto.Id;
        if (value != default)
        {
            // Strings use the length-delimited wire type, which protobuf names WireType.String,
            // and the field number must match the case in Read below.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }

        value = dto.EntitlementId;
        if (value != default)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }

        value = dto.AccountId;
        if (value != default)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }

        {
            var purchaseDate = dto.PurchaseDate;
            // A null PurchaseDate writes nothing at all, so on reading field 4 is simply absent
            // and Read never assigns PurchaseDate.
            if (purchaseDate.HasValue)
            {
                var date = purchaseDate.GetValueOrDefault();
                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                // The header's WireType.String tells WriteDateTime to encode the value as a nested
                // length-delimited item, not as a single varint.
                BclHelpers.WriteDateTime(date, writer);
            }
        }

        {
            var isRefunded = dto.IsRefunded;
            // Booleans go out as varints holding 0 or 1 and are written even when false.
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(isRefunded, writer);
        }

        {
            var processedAt = dto.ProcessedAt;
            // ProcessedAt is a non-nullable DateTime with no presence check, so field 6 appears in
            // every encoded Amazon receipt.
            ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
            BclHelpers.WriteDateTime(processedAt, writer);
        }
    }

    /// <summary>
    /// Fills dto from the reader, or builds a new one if dto is null; a passed dto is reused, so
    /// fields absent from the stream keep the values it already had.
    /// </summary>
    private static AmazonEntitlementReceiptDto Read(AmazonEntitlementReceiptDto dto, ProtoReader reader)
    {
        int fieldNumber;
        // ReadFieldHeader returns the next field number and returns zero or less at the end of the
        // current message or sub-item, which ends the loop.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            // The nested if chain dispatches on field numbers 1 to 6, matching Write above, and
            // every branch first makes sure dto exists.
            if (fieldNumber != 1)
            {
                if (fieldNumber != 2)
                {
                    if (fieldNumber != 3)
                    {
                        if (fieldNumber != 4)
                        {
                            if (fieldNumber != 5)
                            {
                                if (fieldNumber != 6)
                                {
                                    // Unknown field numbers are skipped, not rejected, so a stream
                                    // carrying extra fields still reads; the object is created
                                    // anyway so the return value is not null.
                                    if (dto == default)
                                    {
                                        // GetUninitializedObject makes the instance without
                                        // calling any constructor, so field initializers and
                                        // constructor logic do not run; NoteObject registers it
                                        // with the reader for reference tracking, right after
                                        // creation and before any field is set.
                                        dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
                                        ProtoReader.NoteObject(dto, reader);
                                    }

                                    reader.SkipField();
                                }
                                else
                                {
                                    if (dto == default)
                                    {
                                        dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
                                        ProtoReader.NoteObject(dto, reader);
                                    }

                                    // DateTime is a value type, so whatever ReadDateTime returns
                                    // is assigned with no null guard.
                                    var value = BclHelpers.ReadDateTime(reader);
                                    dto.ProcessedAt = value;
                                }
                            }
                            else
                            {
                                if (dto == default)
                                {
                                    dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
                                    ProtoReader.NoteObject(dto, reader);
                                }

                                var value = reader.ReadBoolean();
                                dto.IsRefunded = value;
                            }
                        }
                        else
                        {
                            if (dto == default)
                            {
                                dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
                                ProtoReader.NoteObject(dto, reader);
                            }

                            // Any field 4 on the wire makes PurchaseDate non-null; it stays
                            // unassigned only when the field is absent.
                            var value = new DateTime?(BclHelpers.ReadDateTime(reader));
                            dto.PurchaseDate = value;
                        }
                    }
                    else
                    {
                        string value;
                        if (dto == default)
                        {
                            dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
                            ProtoReader.NoteObject(dto, reader);
                        }

                        // A null result from ReadString is ignored, so an AccountId already on a
                        // passed dto is kept rather than cleared.
                        value = reader.ReadString();
                        if (value != default)
                        {
                            dto.AccountId = value;
                        }
                    }
                }
                else
                {
                    string value;
                    if (dto == default)
                    {
                        dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
                        ProtoReader.NoteObject(dto, reader);
                    }

                    value = reader.ReadString();
                    if (value != default)
                    {
                        dto.EntitlementId = value;
                    }
                }
            }
            else
            {
                string value;
                if (dto == default)
                {
                    dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
                    ProtoReader.NoteObject(dto, reader);
                }

                value = reader.ReadString();
                if (value != default)
                {
                    dto.Id = value;
                }
            }
        }

        // A message with no fields still yields a fresh uninitialized object, so this Read returns
        // a non-null dto on every path.
        if (dto == default)
        {
            dto = (AmazonEntitlementReceiptDto)BclHelpers.GetUninitializedObject(typeof(AmazonEntitlementReceiptDto));
            ProtoReader.NoteObject(dto, reader);
        }

        return dto;
    }

    /// <summary>
    /// Writes the body as field 1, framed as a sub-item. A null body writes nothing, which leaves
    /// an empty message.
    /// </summary>
    private static void Write(Message<AmazonEntitlementReceiptDto> message, ProtoWriter writer)
    {
        if (message.GetType() != typeof(Message<AmazonEntitlementReceiptDto>))
        {
            ThrowUnexpectedSubtype(typeof(Message<AmazonEntitlementReceiptDto>), message.GetType());
        }

        {
            var dto = message.Body;
            if (dto != default)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // The token from StartSubItem must go to the matching EndSubItem, and calls must
                // nest in this order so the length prefix matches the bytes the inner Write
                // produced.
                var token = ProtoWriter.StartSubItem(dto, writer);
                Write(dto, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Reads field 1 as a nested DTO and skips any other field number; the existing Body is passed
    /// to the inner Read so new data is merged into it rather than replacing it.
    /// </summary>
    private static Message<AmazonEntitlementReceiptDto> Read(Message<AmazonEntitlementReceiptDto> message, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            if (fieldNumber != 1)
            {
                if (message == default)
                {
                    message = (Message<AmazonEntitlementReceiptDto>)BclHelpers.GetUninitializedObject(typeof(Message<AmazonEntitlementReceiptDto>));
                    ProtoReader.NoteObject(message, reader);
                }

                reader.SkipField();
            }
            else
            {
                if (message == default)
                {
                    message = (Message<AmazonEntitlementReceiptDto>)BclHelpers.GetUninitializedObject(typeof(Message<AmazonEntitlementReceiptDto>));
                    ProtoReader.NoteObject(message, reader);
                }

                var body = message.Body;
                // StartSubItem limits the reader to the sub-item's length, so the inner Read's
                // loop stops at its end instead of consuming the wrapper's own fields.
                var token = ProtoReader.StartSubItem(reader);
                var value = Read(body, reader);
                ProtoReader.EndSubItem(token, reader);

                var dto = value;
                // The Amazon Read above returns a non-null dto on every path, so Body is set
                // whenever field 1 appears, and a repeated field 1 merges into the same body
                // object.
                if (dto != default)
                {
                    message.Body = dto;
                }
            }
        }

        // With no fields at all the message is created here so the return is not null; Body is
        // then never assigned.
        if (message is null)
        {
            message = (Message<AmazonEntitlementReceiptDto>)BclHelpers.GetUninitializedObject(typeof(Message<AmazonEntitlementReceiptDto>));
            ProtoReader.NoteObject(message, reader);
        }

        return message;
    }

    /// <summary>
    /// Follows the Amazon writer's pattern over eight fields: ItemId, AccountId and Id are skipped
    /// when null and PurchaseDate when it has no value, while UseCount, IsNonConsumable, IsRefunded
    /// and ProcessedAt are always written. Id is field 8 and comes last here, unlike the Amazon
    /// receipt, where Id is field 1.
    /// </summary>
    private static void Write(PsnReceiptDto dto, ProtoWriter writer)
    {
        if (dto.GetType() != typeof(PsnReceiptDto))
        {
            ThrowUnexpectedSubtype(typeof(PsnReceiptDto), dto.GetType());
        }

        string value;

        value = dto.ItemId;
        if (value != default)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }

        {
            var useCount = dto.UseCount;
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            // UseCount is an unsigned 64-bit varint, for example 300 encodes as the two bytes 0xAC
            // 0x02, and zero is still written as one byte.
            ProtoWriter.WriteUInt64(useCount, writer);
        }

        value = dto.AccountId;
        if (value != default)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }

        {
            var isNonConsumable = dto.IsNonConsumable;
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(isNonConsumable, writer);
        }

        {
            var purchaseDate = dto.PurchaseDate;
            if (purchaseDate.HasValue)
            {
                var date = purchaseDate.GetValueOrDefault();
                ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                BclHelpers.WriteDateTime(date, writer);
            }
        }

        {
            var isRefunded = dto.IsRefunded;
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(isRefunded, writer);
        }

        {
            var processedAt = dto.ProcessedAt;
            ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
            BclHelpers.WriteDateTime(processedAt, writer);
        }

        value = dto.Id;
        if (value != default)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }
    }

    /// <summary>
    /// Dispatches fields 1 to 8 as the PSN writer numbers them, merging into a passed dto, skipping
    /// unknown numbers and creating the object on first need.
    /// </summary>
    private static PsnReceiptDto Read(PsnReceiptDto dto, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            if (fieldNumber != 1)
            {
                if (fieldNumber != 2)
                {
                    if (fieldNumber != 3)
                    {
                        if (fieldNumber != 4)
                        {
                            if (fieldNumber != 5)
                            {
                                if (fieldNumber != 6)
                                {
                                    if (fieldNumber != 7)
                                    {
                                        if (fieldNumber != 8)
                                        {
                                            if (dto == default)
                                            {
                                                dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                                                ProtoReader.NoteObject(dto, reader);
                                            }

                                            reader.SkipField();
                                        }
                                        else
                                        {
                                            string value;
                                            if (dto == default)
                                            {
                                                dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                                                ProtoReader.NoteObject(dto, reader);
                                            }

                                            value = reader.ReadString();
                                            if (value != default)
                                            {
                                                dto.Id = value;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (dto == default)
                                        {
                                            dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                                            ProtoReader.NoteObject(dto, reader);
                                        }

                                        var value = BclHelpers.ReadDateTime(reader);
                                        dto.ProcessedAt = value;
                                    }
                                }
                                else
                                {
                                    if (dto == default)
                                    {
                                        dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                                        ProtoReader.NoteObject(dto, reader);
                                    }

                                    var value = reader.ReadBoolean();
                                    dto.IsRefunded = value;
                                }
                            }
                            else
                            {
                                if (dto == default)
                                {
                                    dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                                    ProtoReader.NoteObject(dto, reader);
                                }

                                // Any field 5 present makes PurchaseDate non-null.
                                var value = new DateTime?(BclHelpers.ReadDateTime(reader));
                                dto.PurchaseDate = value;
                            }
                        }
                        else
                        {
                            if (dto == default)
                            {
                                dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                                ProtoReader.NoteObject(dto, reader);
                            }

                            var value = reader.ReadBoolean();
                            dto.IsNonConsumable = value;
                        }
                    }
                    else
                    {
                        string value;
                        if (dto == default)
                        {
                            dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                            ProtoReader.NoteObject(dto, reader);
                        }

                        value = reader.ReadString();
                        if (value != default)
                        {
                            dto.AccountId = value;
                        }
                    }
                }
                else
                {
                    ulong value;
                    if (dto == default)
                    {
                        dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                        ProtoReader.NoteObject(dto, reader);
                    }

                    // ReadUInt64 reads the varint back; unlike the string fields it is always
                    // assigned, zero included.
                    value = reader.ReadUInt64();
                    dto.UseCount = value;
                }
            }
            else
            {
                string value;
                if (dto == default)
                {
                    dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
                    ProtoReader.NoteObject(dto, reader);
                }

                value = reader.ReadString();
                if (value != default)
                {
                    dto.ItemId = value;
                }
            }
        }

        // An empty PSN receipt message still returns a fresh uninitialized object rather than
        // null.
        if (dto == default)
        {
            dto = (PsnReceiptDto)BclHelpers.GetUninitializedObject(typeof(PsnReceiptDto));
            ProtoReader.NoteObject(dto, reader);
        }

        return dto;
    }

    /// <summary>
    /// Does what the Amazon message writer does, but frames a PsnReceiptDto in field 1; a null body
    /// writes an empty message.
    /// </summary>
    private static void Write(Message<PsnReceiptDto> message, ProtoWriter writer)
    {
        if (message.GetType() != typeof(Message<PsnReceiptDto>))
        {
            ThrowUnexpectedSubtype(typeof(Message<PsnReceiptDto>), message.GetType());
        }

        {
            var dto = message.Body;
            if (dto != default)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(dto, writer);
                Write(dto, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Reads field 1 into the existing Body, creating the wrapper on first need and skipping other
    /// field numbers.
    /// </summary>
    private static Message<PsnReceiptDto> Read(Message<PsnReceiptDto> message, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            if (fieldNumber != 1)
            {
                if (message == default)
                {
                    message = (Message<PsnReceiptDto>)BclHelpers.GetUninitializedObject(typeof(Message<PsnReceiptDto>));
                    ProtoReader.NoteObject(message, reader);
                }

                reader.SkipField();
            }
            else
            {
                if (message == default)
                {
                    message = (Message<PsnReceiptDto>)BclHelpers.GetUninitializedObject(typeof(Message<PsnReceiptDto>));
                    ProtoReader.NoteObject(message, reader);
                }

                var body = message.Body;
                var token = ProtoReader.StartSubItem(reader);
                // Overload resolution on the static type of body picks the PSN Read, so the
                // wrapper's generic argument decides which DTO reader runs.
                var value = Read(body, reader);
                ProtoReader.EndSubItem(token, reader);

                // The PSN Read also returns non-null on every path, so Body is assigned whenever
                // field 1 appears.
                var dto = value;
                if (dto != default)
                {
                    message.Body = dto;
                }
            }
        }

        if (message is null)
        {
            message = (Message<PsnReceiptDto>)BclHelpers.GetUninitializedObject(typeof(Message<PsnReceiptDto>));
            ProtoReader.NoteObject(message, reader);
        }

        return message;
    }

    /// <summary>
    /// Writes each list as a repeated field: every element gets its own header carrying the list's
    /// field number, PSN 1, Steam 2, Steam DLC 3 and Amazon 4, followed by a framed sub-item. A
    /// null list and an empty list both write nothing, so the two cannot be told apart on the wire.
    /// Element order within a list is kept.
    /// </summary>
    private static void Write(ReceiptsDto dto, ProtoWriter writer)
    {
        if (dto.GetType() != typeof(ReceiptsDto))
        {
            ThrowUnexpectedSubtype(typeof(ReceiptsDto), dto.GetType());
        }

        {
            var value = dto.PsnReceipts;
            if (value != default)
            {
                // The List<T> struct enumerator is used directly; changing the list while it is
                // being written makes MoveNext throw InvalidOperationException.
                List<PsnReceiptDto>.Enumerator enumerator;
                enumerator = value.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var receipt = enumerator.Current;
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    // Elements must be non-null: each goes straight to StartSubItem and to the
                    // element Write, whose first step calls GetType on it.
                    var token = ProtoWriter.StartSubItem(receipt, writer);
                    Write(receipt, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }

        {
            var value = dto.SteamReceipts;
            if (value != default)
            {
                List<SteamReceiptDto>.Enumerator enumerator;
                enumerator = value.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var receipt = enumerator.Current;
                    // Steam receipts reuse the same per-element framing under field 2, written
                    // through their own Write overload.
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    var token = ProtoWriter.StartSubItem(receipt, writer);
                    Write(receipt, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }

        {
            var value = dto.SteamDlcReceipts;
            if (value != default)
            {
                List<SteamDlcReceiptDto>.Enumerator enumerator;
                enumerator = value.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var receipt = enumerator.Current;
                    // Steam DLC receipts are framed the same way under field 3.
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    var token = ProtoWriter.StartSubItem(receipt, writer);
                    Write(receipt, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }

        {
            var value = dto.AmazonEntitlementReceipts;
            if (value != default)
            {
                List<AmazonEntitlementReceiptDto>.Enumerator enumerator;
                enumerator = value.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var receipt = enumerator.Current;
                    // Amazon receipts use field 4 and go through the same element writer as the
                    // Message wrapper, so the inner bytes of a receipt are the same in both
                    // places.
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    var token = ProtoWriter.StartSubItem(receipt, writer);
                    Write(receipt, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }
}
