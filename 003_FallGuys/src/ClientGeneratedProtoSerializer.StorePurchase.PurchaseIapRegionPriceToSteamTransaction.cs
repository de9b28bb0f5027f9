/*
 * Reads and writes several store purchase types in protobuf wire format through protobuf-net's
 * ProtoWriter and ProtoReader: a bundle purchase command, a payment option holding three 64-bit
 * ids, a transaction result holding two ids, and Message<T> envelopes that carry each of these in
 * field 1. Each Write first rejects any object whose runtime type is not exactly the declared
 * type, then emits the fields in field-number order. Each Read loops over field headers until the
 * current message or sub-item ends, creates the target object on first need, and always returns a
 * non-null object. Nested objects are written between StartSubItem and EndSubItem so they are
 * length-prefixed, and both directions hand them to the overload for their static type, so a cast
 * decides which overload runs.
 */
using System;
using ProtoBuf.Meta;
using ProtoBuf;
using Catapult.Protocol;
using FallGuys.Store.Protocol.Client.Commands.Purchase;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Emits only field 1, the body, as a length-delimited nested message, and relies on the Write
    /// overload for PurchaseIapRegionPrice for the body's own fields.
    /// </summary>
    private static void Write(Message<PurchaseIapRegionPrice> value, ProtoWriter dest)
    {
        // The comparison is exact, so a subclass of the envelope is refused here instead of being
        // written with only the base fields.
        if (value.GetType() != typeof(Message<PurchaseIapRegionPrice>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<PurchaseIapRegionPrice>), value.GetType());
        }

        {
            var body = value.Body;
            // A null body writes nothing at all, so the envelope serializes to zero bytes and
            // reads back with Body left unset.
            if (body != null)
            {
                // Field 1 with wire type String (length-delimited) gives the header byte (1 << 3)
                // | 2 = 0x0A.
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // StartSubItem and EndSubItem must bracket the nested Write so the writer can
                // record the body's byte length in front of it; the token ties each end to its
                // start.
                var __token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(__token, dest);
            }
        }
    }

    /// <summary>
    /// Accepts an existing instance to merge into, or null to build a new one; ReadFieldHeader
    /// returns 0 at the end of the message or sub-item, which ends the loop.
    /// </summary>
    private static Message<PurchaseIapRegionPrice> Read(Message<PurchaseIapRegionPrice> value, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    // The envelope is created only when a field arrives, and again after the loop
                    // if none did, so even an empty input yields an object.
                    if (value == null)
                    {
                        // GetUninitializedObject builds the instance without running any
                        // constructor, so field initializers do not run and members keep default
                        // values until a field sets them.
                        value = (Message<PurchaseIapRegionPrice>)BclHelpers.GetUninitializedObject(typeof(Message<PurchaseIapRegionPrice>));
                        // Registering the new object with the reader right after creation lets
                        // reference tracking in the reader resolve it before its fields are
                        // filled.
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        // The current Body is handed to the nested Read, so a second field 1 in
                        // the same input merges into the body already read instead of replacing
                        // it.
                        var body = value.Body;
                        var __token = ProtoReader.StartSubItem(source);
                        var __result = Read(body, source);
                        ProtoReader.EndSubItem(__token, source);
                        body = __result;
                        // A null result leaves the previous Body in place rather than clearing it.
                        if (body != null)
                        {
                            value.Body = body;
                        }
                    }

                    break;
                default:
                    // Unknown field numbers still cause the envelope to be created, then their
                    // data is skipped so newer senders with extra fields can be read.
                    if (value == null)
                    {
                        value = (Message<PurchaseIapRegionPrice>)BclHelpers.GetUninitializedObject(typeof(Message<PurchaseIapRegionPrice>));
                        ProtoReader.NoteObject(value, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (value == null)
        {
            value = (Message<PurchaseIapRegionPrice>)BclHelpers.GetUninitializedObject(typeof(Message<PurchaseIapRegionPrice>));
            ProtoReader.NoteObject(value, source);
        }

        return value;
    }

    /// <summary>
    /// Writes the bundle purchase command as up to seven numbered fields; every field is a
    /// reference type here, and each null one is left out of the output entirely.
    /// </summary>
    private static void Write(PurchaseSymphonyBundleCommand value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(PurchaseSymphonyBundleCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(PurchaseSymphonyBundleCommand), value.GetType());
        }

        {
            // The payment goes out as a nested length-delimited message in field 1 through the
            // Write overload chosen by Payment's static type.
            var field = value.Payment;
            if (field != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var __token = ProtoWriter.StartSubItem(field, dest);
                Write(field, dest);
                ProtoWriter.EndSubItem(__token, dest);
            }
        }

        {
            // Strings 2 to 7 all use wire type String; an empty string is still written as a
            // header plus a zero length, while null writes nothing.
            var field = value.StoreSessionId;
            if (field != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                ProtoWriter.WriteString(field, dest);
            }
        }

        {
            var field = value.ScreenId;
            if (field != null)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                ProtoWriter.WriteString(field, dest);
            }
        }

        {
            var field = value.EntryPoint;
            if (field != null)
            {
                ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                ProtoWriter.WriteString(field, dest);
            }
        }

        {
            var field = value.CostDisplayLocal;
            if (field != null)
            {
                ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
                ProtoWriter.WriteString(field, dest);
            }
        }

        {
            // CostUsd is a string on the wire like the display cost, so no numeric conversion or
            // rounding happens during serialization.
            var field = value.CostUsd;
            if (field != null)
            {
                ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
                ProtoWriter.WriteString(field, dest);
            }
        }

        {
            var field = value.CurrencyCodeDisplayLocal;
            if (field != null)
            {
                // Field 7 with the length-delimited wire type gives the header byte (7 << 3) | 2 =
                // 58 (0x3A).
                ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
                ProtoWriter.WriteString(field, dest);
            }
        }
    }

    /// <summary>
    /// Fields may arrive in any order; for a repeated string field the last occurrence wins,
    /// because each case simply assigns.
    /// </summary>
    private static PurchaseSymphonyBundleCommand Read(PurchaseSymphonyBundleCommand value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        // As in the envelope Read, the existing Payment is passed down so a
                        // repeated field 1 merges into it.
                        var field = value.Payment;
                        var __token = ProtoReader.StartSubItem(source);
                        var __result = Read(field, source);
                        ProtoReader.EndSubItem(__token, source);
                        field = __result;
                        if (field != null)
                        {
                            value.Payment = field;
                        }
                    }

                    break;
                case 2:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var field = source.ReadString();
                        // The null check keeps an already-set value if ReadString yields null.
                        if (field != null)
                        {
                            value.StoreSessionId = field;
                        }
                    }

                    break;
                case 3:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var field = source.ReadString();
                        if (field != null)
                        {
                            value.ScreenId = field;
                        }
                    }

                    break;
                case 4:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var field = source.ReadString();
                        if (field != null)
                        {
                            value.EntryPoint = field;
                        }
                    }

                    break;
                case 5:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var field = source.ReadString();
                        if (field != null)
                        {
                            value.CostDisplayLocal = field;
                        }
                    }

                    break;
                case 6:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var field = source.ReadString();
                        if (field != null)
                        {
                            value.CostUsd = field;
                        }
                    }

                    break;
                case 7:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var field = source.ReadString();
                        if (field != null)
                        {
                            value.CurrencyCodeDisplayLocal = field;
                        }
                    }

                    break;
                // Unrecognised numbers are skipped after the command is created, so unknown fields
                // are dropped rather than kept.
                default:
                    if (value == null)
                    {
                        value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
                        ProtoReader.NoteObject(value, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        // Reaching here with null means the input held no fields, so an empty command with all
        // members at their defaults is returned.
        if (value == null)
        {
            value = (PurchaseSymphonyBundleCommand)BclHelpers.GetUninitializedObject(typeof(PurchaseSymphonyBundleCommand));
            ProtoReader.NoteObject(value, source);
        }

        return value;
    }

    /// <summary>
    /// Same envelope layout as the region price message: only the command body, in field 1, as a
    /// nested length-delimited message.
    /// </summary>
    private static void Write(Message<PurchaseSymphonyBundleCommand> value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(Message<PurchaseSymphonyBundleCommand>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<PurchaseSymphonyBundleCommand>), value.GetType());
        }

        {
            var body = value.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var __token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(__token, dest);
            }
        }
    }

    /// <summary>
    /// Mirrors the other envelope Reads: lazily creates the envelope and merges any number of field
    /// 1 occurrences into the same command body.
    /// </summary>
    private static Message<PurchaseSymphonyBundleCommand> Read(Message<PurchaseSymphonyBundleCommand> value, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        value = (Message<PurchaseSymphonyBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Message<PurchaseSymphonyBundleCommand>));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var body = value.Body;
                        var __token = ProtoReader.StartSubItem(source);
                        var __result = Read(body, source);
                        ProtoReader.EndSubItem(__token, source);
                        body = __result;
                        if (body != null)
                        {
                            value.Body = body;
                        }
                    }

                    break;
                default:
                    if (value == null)
                    {
                        value = (Message<PurchaseSymphonyBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Message<PurchaseSymphonyBundleCommand>));
                        ProtoReader.NoteObject(value, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (value == null)
        {
            value = (Message<PurchaseSymphonyBundleCommand>)BclHelpers.GetUninitializedObject(typeof(Message<PurchaseSymphonyBundleCommand>));
            ProtoReader.NoteObject(value, source);
        }

        return value;
    }

    /// <summary>
    /// Writes three unsigned 64-bit values; unlike the string fields these have no null check, so
    /// every field is written even when its value is 0.
    /// </summary>
    private static void Write(SteamPaymentOption value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SteamPaymentOption))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SteamPaymentOption), value.GetType());
        }

        {
            var orderId = value.OrderId;
            // Field 1 as a varint has header byte (1 << 3) | 0 = 0x08; an OrderId of 300 then
            // follows as the two bytes 0xAC 0x02, and a value of 0 as the single byte 0x00.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            // Varint length grows with magnitude, from one byte for values below 128 up to ten
            // bytes for values near ulong.MaxValue.
            ProtoWriter.WriteUInt64(orderId, dest);
        }

        {
            var transId = value.TransId;
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteUInt64(transId, dest);
        }

        {
            var field = value.SteamId;
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteUInt64(field, dest);
        }
    }

    /// <summary>
    /// Each of the three ids is a plain assignment, so if a field number repeats, the last value
    /// read is kept.
    /// </summary>
    private static SteamPaymentOption Read(SteamPaymentOption value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    if (value == null)
                    {
                        value = (SteamPaymentOption)BclHelpers.GetUninitializedObject(typeof(SteamPaymentOption));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var orderId = source.ReadUInt64();
                        // No null check is needed because ReadUInt64 returns a value type.
                        value.OrderId = orderId;
                    }

                    break;
                case 2:
                    if (value == null)
                    {
                        value = (SteamPaymentOption)BclHelpers.GetUninitializedObject(typeof(SteamPaymentOption));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var transId = source.ReadUInt64();
                        value.TransId = transId;
                    }

                    break;
                case 3:
                    if (value == null)
                    {
                        value = (SteamPaymentOption)BclHelpers.GetUninitializedObject(typeof(SteamPaymentOption));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var field = source.ReadUInt64();
                        value.SteamId = field;
                    }

                    break;
                default:
                    if (value == null)
                    {
                        value = (SteamPaymentOption)BclHelpers.GetUninitializedObject(typeof(SteamPaymentOption));
                        ProtoReader.NoteObject(value, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (value == null)
        {
            value = (SteamPaymentOption)BclHelpers.GetUninitializedObject(typeof(SteamPaymentOption));
            ProtoReader.NoteObject(value, source);
        }

        return value;
    }

    /// <summary>
    /// The envelope's body is written through the PaymentOption overload, not the
    /// SteamPaymentOption overload defined above.
    /// </summary>
    private static void Write(Message<SteamPaymentOption> value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(Message<SteamPaymentOption>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<SteamPaymentOption>), value.GetType());
        }

        {
            var body = value.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var __token = ProtoWriter.StartSubItem(body, dest);
                // The cast changes the static type, so C# overload resolution picks
                // Write(PaymentOption, ProtoWriter); the bytes produced depend on that overload.
                Write((PaymentOption)body, dest);
                ProtoWriter.EndSubItem(__token, dest);
            }
        }
    }

    /// <summary>
    /// Reads the Steam payment envelope, delegating the body to the PaymentOption reader and
    /// narrowing its result back to the Steam type.
    /// </summary>
    private static Message<SteamPaymentOption> Read(Message<SteamPaymentOption> value, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        value = (Message<SteamPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Message<SteamPaymentOption>));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var body = value.Body;
                        var __token = ProtoReader.StartSubItem(source);
                        // The existing body is passed as PaymentOption and the result is cast to
                        // SteamPaymentOption; if that reader returns an object of another type,
                        // the cast throws InvalidCastException and the read fails.
                        var __result = (SteamPaymentOption)Read((PaymentOption)body, source);
                        ProtoReader.EndSubItem(__token, source);
                        body = __result;
                        // A null body result leaves any earlier Body unchanged.
                        if (body != null)
                        {
                            value.Body = body;
                        }
                    }

                    break;
                default:
                    if (value == null)
                    {
                        value = (Message<SteamPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Message<SteamPaymentOption>));
                        ProtoReader.NoteObject(value, source);
                    }

                    source.SkipField();
                    break;
            }
        }

        if (value == null)
        {
            value = (Message<SteamPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Message<SteamPaymentOption>));
            ProtoReader.NoteObject(value, source);
        }

        return value;
    }

    /// <summary>
    /// Writes both ids as varints in fields 1 and 2, always emitted, so a zero TransactionId still
    /// produces the bytes 0x08 0x00.
    /// </summary>
    private static void Write(SteamTransactionResult value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(SteamTransactionResult))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(SteamTransactionResult), value.GetType());
        }

        {
            var transactionId = value.TransactionId;
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteUInt64(transactionId, dest);
        }

        {
            var orderId = value.OrderId;
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteUInt64(orderId, dest);
        }
    }

    /// <summary>
    /// A result with no fields in its input comes back as an object whose two ids are 0, the same
    /// as one sent with explicit zeros.
    /// </summary>
    private static SteamTransactionResult Read(SteamTransactionResult value, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        value = (SteamTransactionResult)BclHelpers.GetUninitializedObject(typeof(SteamTransactionResult));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var transactionId = source.ReadUInt64();
                        // Field 1 maps to TransactionId and field 2 to OrderId; this order is the
                        // reverse of SteamPaymentOption, where OrderId is field 1.
                        value.TransactionId = transactionId;
                    }

                    break;
                case 2:
                    if (value == null)
                    {
                        value = (SteamTransactionResult)BclHelpers.GetUninitializedObject(typeof(SteamTransactionResult));
                        ProtoReader.NoteObject(value, source);
                    }

                    {
                        var orderId = source.ReadUInt64();
                        value.OrderId = orderId;
                    }

                    break;
                default:
                    if (value == null)
                    {
                        value = (SteamTransactionResult)BclHelpers.GetUninitializedObject(typeof(SteamTransactionResult));
                        ProtoReader.NoteObject(value, source);
                    }

                    // Skipping uses the wire type from the header just read, so unknown varint or
                    // length-delimited fields are consumed correctly and the loop stays aligned.
                    source.SkipField();
                    break;
            }
        }

        if (value == null)
        {
            value = (SteamTransactionResult)BclHelpers.GetUninitializedObject(typeof(SteamTransactionResult));
            ProtoReader.NoteObject(value, source);
        }

        return value;
    }

    /// <summary>
    /// Writes the transaction result envelope; as with the others, a null body emits no bytes and a
    /// non-null one is nested under field 1.
    /// </summary>
    private static void Write(Message<SteamTransactionResult> value, ProtoWriter dest)
    {
        if (value.GetType() != typeof(Message<SteamTransactionResult>))
        {
            // Throws for any subclass of the envelope before anything is written, so a partial
            // message never reaches the writer.
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<SteamTransactionResult>), value.GetType());
        }

        {
            var body = value.Body;
            if (body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                var __token = ProtoWriter.StartSubItem(body, dest);
                // The nested call resolves to the SteamTransactionResult overload above, since the
                // body's static type is used directly here without a cast.
                Write(body, dest);
                ProtoWriter.EndSubItem(__token, dest);
            }
        }
    }
}
