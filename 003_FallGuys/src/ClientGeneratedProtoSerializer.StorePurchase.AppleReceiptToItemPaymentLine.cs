/*
 * Converts purchase-command types between objects and the protobuf wire format, written out by
 * hand as one part of a TypeModel subclass. For each command type there is a Write that emits its
 * own fields and a Read that loops over field headers. Each also has a Write/Read pair for the
 * Message<T> wrapper, which nests the command as field 1 inside a length-prefixed sub-item. Reads
 * create their target lazily with GetUninitializedObject, so no constructor or field initializer
 * runs, and they skip field numbers they do not know. Every Read returns a non-null object, even
 * for empty input. Every Write throws when given a subclass of the exact type it handles.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using Catapult.Protocol;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
    /// <summary>
    /// Reads an AppleReceiptPaymentOption's own fields: field 1 is the receipt string and any other
    /// field is skipped. A null obj means no instance exists yet. One is then created on the first
    /// field or after the loop, so the result is never null. A non-null obj is filled in place, and
    /// any field absent from the input keeps its current value.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption Read(FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption obj, ProtoReader reader) {
        int fieldNumber;
        // ReadFieldHeader returns 0 at the end of the input or of the current sub-item, which ends
        // the loop. Each case must consume its field's value before continuing, or the next header
        // read would start in the middle of a value.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    // Creation waits until a field is actually seen. The same block is repeated in
                    // every case because any field may arrive first.
                    if (obj == null) {
                        // GetUninitializedObject allocates without running a constructor, so
                        // Receipt stays null unless field 1 appears.
                        FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption));
                        // NoteObject registers the new instance with the reader before any of its
                        // fields are filled.
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    System.String readReceipt = reader.ReadString();
                    // A null string leaves the previous Receipt in place. If field 1 repeats, the
                    // later value overwrites the earlier one.
                    if (readReceipt != null) {
                        obj.Receipt = readReceipt;
                    }
                    continue;
                }
                // Unknown field numbers are skipped by wire type rather than rejected. The object
                // is still created, so input that holds only unknown fields still yields an
                // instance.
                default: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // Empty input, such as a zero-length sub-item, never enters the loop, so the instance is
        // created here to keep the return non-null.
        if (obj == null) {
            FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption));
            ProtoReader.NoteObject(obj_local, reader);
            obj = obj_local;
        }
        return obj;
    }
    /// <summary>
    /// Writes the Message wrapper as a single field 1 holding the body. The exact-type check runs
    /// first, so a type derived from this Message type throws instead of being written with this
    /// layout. A null body writes nothing at all, and the matching Read then yields a message whose
    /// Body is null.
    /// </summary>
    private static void Write(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> message, ProtoWriter writer) {
        if (message.GetType() != typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>), message.GetType());
        }
        var body = message.Body;
        if (body == null) {
            return;
        }

        // Field 1 with wire type String (length-delimited) gives the tag byte (1 << 3) | 2 = 0x0A.
        // The body's byte length follows, then its bytes.
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        // StartSubItem and EndSubItem must be paired with the same token, because the length
        // prefix is completed only when the sub-item is closed.
        var token = ProtoWriter.StartSubItem(body, writer);
        // The body is written through the PaymentOption overload, not an AppleReceiptPaymentOption
        // one, so its bytes follow that type's layout.
        Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, writer);
        ProtoWriter.EndSubItem(token, writer);
    }
    /// <summary>
    /// Reads a Message wrapper whose field 1 holds an AppleReceiptPaymentOption body. This mirrors
    /// the Write above: the body goes through the PaymentOption overload and the result is cast
    /// back. Other fields are skipped, and a non-null message is always returned.
    /// </summary>
    private static Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> Read(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> message, ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    // The current body is passed into the nested read, so a repeated field 1 hands
                    // the same body back in rather than starting from null.
                    var body = message.Body;
                    // StartSubItem confines the reader to the length-prefixed body, so the nested
                    // Read's loop stops at the body's end. EndSubItem then resumes the outer
                    // message.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The cast to PaymentOption selects the base-type overload, and the returned
                    // object is cast back to AppleReceiptPaymentOption.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption readBody = (FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Body is replaced only by a non-null result.
                    if (readBody != null) {
                        message.Body = readBody;
                    }
                    continue;
                }
                default: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // With no fields at all, the message is created here and its Body stays null, because no
        // constructor ran.
        if (message == null) {
            Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>));
            ProtoReader.NoteObject(message_local, reader);
            message = message_local;
        }
        return message;
    }
    /// <summary>
    /// CheckSteamDlcAndRefundCommand has no serialized fields, so apart from the exact-type check
    /// nothing is written. Its sub-item therefore has length 0. obj must be non-null, since GetType
    /// on null throws NullReferenceException. The Message writer ensures this by returning early on
    /// a null body.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand obj, ProtoWriter writer) {
        if (obj.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand), obj.GetType());
        }
    }
    /// <summary>
    /// With no known fields, every field present is skipped. The method's job is to produce the
    /// instance, which is created even when the sub-item is empty.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand Read(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand obj, ProtoReader reader) {
        int fieldNumber;
        // No switch is needed, because every field number is treated as unknown.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            if (obj == null) {
                FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand));
                ProtoReader.NoteObject(obj_local, reader);
                obj = obj_local;
            }
            reader.SkipField();
        }
        if (obj == null) {
            FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand));
            ProtoReader.NoteObject(obj_local, reader);
            obj = obj_local;
        }
        return obj;
    }
    /// <summary>
    /// Wraps the command as field 1. Because the command itself writes no bytes, a non-null body
    /// produces exactly two bytes, 0x0A 0x00, and a null body produces none.
    /// </summary>
    private static void Write(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand> message, ProtoWriter writer) {
        if (message.GetType() != typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>), message.GetType());
        }
        
        // Returning before the header means a null body leaves no trace. The reader then sees Body
        // null, whereas 0x0A 0x00 reads back as a fresh empty command.
        var body = message.Body;
        if (body == null) {
            return;
        }

        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        var token = ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        ProtoWriter.EndSubItem(token, writer);
    }
    /// <summary>
    /// Reads the same wrapper shape as the AppleReceiptPaymentOption reader, but calls the
    /// command's own Read directly, with no base-type cast.
    /// </summary>
    private static Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand> Read(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand> message, ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    // The existing body, possibly null, goes into the nested read, which creates
                    // one if needed.
                    var body = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Reading stays within the length-prefixed sub-item opened on the line above.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null) {
                        message.Body = readBody;
                    }
                    continue;
                }
                default: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        if (message == null) {
            Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand>));
            ProtoReader.NoteObject(message_local, reader);
            message = message_local;
        }
        return message;
    }
    /// <summary>
    /// CheckSteamDlcCommand also has no serialized fields, so only the exact-type check runs. A
    /// non-null obj is required for GetType.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand obj, ProtoWriter writer) {
        if (obj.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand), obj.GetType());
        }
    }
    /// <summary>
    /// Skips every field and returns an instance, created even for an empty sub-item.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand Read(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand obj, ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            if (obj == null) {
                FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand));
                ProtoReader.NoteObject(obj_local, reader);
                obj = obj_local;
            }
            reader.SkipField();
        }
        if (obj == null) {
            FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand));
            ProtoReader.NoteObject(obj_local, reader);
            obj = obj_local;
        }
        return obj;
    }
    /// <summary>
    /// Emits 0x0A 0x00 for a non-null body and nothing for a null one, as the command writes no
    /// fields of its own.
    /// </summary>
    private static void Write(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand> message, ProtoWriter writer) {
        if (message.GetType() != typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>), message.GetType());
        }

        var body = message.Body;
        if (body == null) {
            return;
        }

        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        var token = ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        ProtoWriter.EndSubItem(token, writer);
    }
    /// <summary>
    /// Reads field 1 as a length-prefixed CheckSteamDlcCommand, skips other fields, and always
    /// returns a non-null message.
    /// </summary>
    private static Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand> Read(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand> message, ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    var body = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null) {
                        message.Body = readBody;
                    }
                    continue;
                }
                default: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        if (message == null) {
            Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcCommand>));
            ProtoReader.NoteObject(message_local, reader);
            message = message_local;
        }
        return message;
    }
    /// <summary>
    /// Writes InitSteamTransactionCommand in ascending field order: 1 IapId string, 2 SteamId
    /// unsigned 64-bit, 3 ExpectedRegionPrice nested message, 4 DisplayName string. Null reference
    /// fields are omitted. SteamId is always written, even when it is 0.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj, ProtoWriter writer) {
        if (obj.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand), obj.GetType());
        }
        // An IapId of "x" encodes as 0x0A 0x01 'x', and a null IapId writes no bytes.
        System.String iapId = obj.IapId;
        if (iapId != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(iapId, writer);
        }
        // The tag is (2 << 3) | 0 = 0x10, with a varint value. A SteamId of 0 still costs two
        // bytes, 0x10 0x00, and the largest values need up to ten varint bytes.
        System.UInt64 steamId = obj.SteamId;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteUInt64(steamId, writer);
        // Field 3 has tag (3 << 3) | 2 = 0x1A. The price is written as its own length-prefixed
        // message by the PurchaseIapRegionPrice Write overload.
        FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice expectedRegionPrice = obj.ExpectedRegionPrice;
        if (expectedRegionPrice != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(expectedRegionPrice, writer);
            Write(expectedRegionPrice, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        // Field 4 has tag (4 << 3) | 2 = 0x22. It is skipped when DisplayName is null.
        System.String displayName = obj.DisplayName;
        if (displayName != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(displayName, writer);
        }
    }
    /// <summary>
    /// Reads the four InitSteamTransactionCommand fields in any order, skipping unknown ones. For
    /// repeated scalar or string fields the last value wins. Fields missing from the input keep
    /// their prior values, or default values on a newly created instance.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand Read(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj, ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    // A null read result leaves IapId unchanged.
                    System.String readIapId = reader.ReadString();
                    if (readIapId != null) {
                        obj.IapId = readIapId;
                    }
                    continue;
                }
                case 2: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    // SteamId is a value type, so it is assigned without a null check. A wire
                    // value of 0 overwrites any earlier one.
                    System.UInt64 readSteamId = reader.ReadUInt64();
                    obj.SteamId = readSteamId;
                    continue;
                }
                case 3: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    // The current ExpectedRegionPrice, possibly null, is handed to the nested
                    // Read. A repeated field 3 therefore reaches the same price object.
                    var expectedRegionPrice = obj.ExpectedRegionPrice;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The sub-item bounds make the nested Read stop at the end of the price bytes,
                    // not at the end of the whole command.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.PurchaseIapRegionPrice readExpectedRegionPrice = Read(expectedRegionPrice, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // A null result leaves the earlier price in place.
                    if (readExpectedRegionPrice != null) {
                        obj.ExpectedRegionPrice = readExpectedRegionPrice;
                    }
                    continue;
                }
                case 4: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    // DisplayName follows the same rule: a non-null value replaces it, and a null
                    // value leaves it unchanged.
                    System.String readDisplayName = reader.ReadString();
                    if (readDisplayName != null) {
                        obj.DisplayName = readDisplayName;
                    }
                    continue;
                }
                default: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        // An empty command, with no fields, still returns a new instance here. Its IapId,
        // DisplayName and ExpectedRegionPrice are null and its SteamId is 0.
        if (obj == null) {
            FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand));
            ProtoReader.NoteObject(obj_local, reader);
            obj = obj_local;
        }
        return obj;
    }
    /// <summary>
    /// Wraps the command as field 1 in a length-prefixed sub-item. It writes nothing for a null
    /// body and throws for a derived Message type.
    /// </summary>
    private static void Write(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand> message, ProtoWriter writer) {
        if (message.GetType() != typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>), message.GetType());
        }

        var body = message.Body;
        if (body == null) {
            return;
        }

        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        var token = ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        ProtoWriter.EndSubItem(token, writer);
    }
    /// <summary>
    /// Reads field 1 as a length-prefixed InitSteamTransactionCommand into the existing body, skips
    /// other fields, and never returns null.
    /// </summary>
    private static Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand> Read(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand> message, ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    var body = message.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The body read is limited to the sub-item opened just above, and the result
                    // replaces Body only when it is non-null.
                    FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null) {
                        message.Body = readBody;
                    }
                    continue;
                }
                default: {
                    if (message == null) {
                        Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>));
                        ProtoReader.NoteObject(message_local, reader);
                        message = message_local;
                    }
                    reader.SkipField();
                    continue;
                }
            }
        }
        if (message == null) {
            Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand> message_local = (Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>)BclHelpers.GetUninitializedObject(typeof(Message<FallGuys.Store.Protocol.Client.Commands.Purchase.InitSteamTransactionCommand>));
            ProtoReader.NoteObject(message_local, reader);
            message = message_local;
        }
        return message;
    }
    /// <summary>
    /// Writes ItemPaymentLine as 1 ItemId string and 2 Quantity int32 varint. For example, ItemId
    /// "ab" with Quantity 3 becomes 0x0A 0x02 'a' 'b' 0x10 0x03, six bytes in all.
    /// </summary>
    private static void Write(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine obj, ProtoWriter writer) {
        if (obj.GetType() != typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)) {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine), obj.GetType());
        }
        // A null ItemId is omitted, so reading it back leaves ItemId null on a new instance.
        System.String itemId = obj.ItemId;
        if (itemId != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(itemId, writer);
        }
        // Quantity is always written, including 0. A negative value is sign-extended in varint
        // form, so -1 takes ten bytes after the 0x10 tag.
        System.Int32 quantity = obj.Quantity;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
        ProtoWriter.WriteInt32(quantity, writer);
    }
    /// <summary>
    /// Reads ItemPaymentLine fields in any order, skipping unknown numbers. A repeated field keeps
    /// its last value, and an instance is returned even for empty input.
    /// </summary>
    private static FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine Read(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine obj, ProtoReader reader) {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    // A null read result leaves ItemId unchanged.
                    System.String readItemId = reader.ReadString();
                    if (readItemId != null) {
                        obj.ItemId = readItemId;
                    }
                    continue;
                }
                case 2: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    // ReadInt32 reads the varint written above, including the ten-byte form of
                    // negative values, and assigns it directly.
                    System.Int32 readQuantity = reader.ReadInt32();
                    obj.Quantity = readQuantity;
                    continue;
                }
                default: {
                    if (obj == null) {
                        FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine));
                        ProtoReader.NoteObject(obj_local, reader);
                        obj = obj_local;
                    }
                    // Skipping unknown fields lets input with extra field numbers still be read.
                    reader.SkipField();
                    continue;
                }
            }
        }
        // For an empty sub-item the instance is created here, with ItemId null and Quantity 0.
        if (obj == null) {
            FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine obj_local = (FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine)BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Commands.Purchase.ItemPaymentLine));
            ProtoReader.NoteObject(obj_local, reader);
            obj = obj_local;
        }
        return obj;
    }
}
