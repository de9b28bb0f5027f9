/*
 * Converts `Result` wrappers to and from the protobuf wire format with protobuf-net, for several
 * store query, refund item and payment option body types. Each wrapper is encoded as two optional
 * length-delimited sub-messages: field 1 carries `Body` and field 2 carries `Error`. Each `Write`
 * emits whichever parts are non-null and hands the nested object to the `Write` overload for its
 * own type. Each `Read` walks the field headers, creates the wrapper without a constructor when
 * the first field arrives, merges nested data into any `Body` or `Error` already present, and
 * skips fields it does not know. The payment option bodies pass through their `PaymentOption` base
 * overloads and are cast back after reading.
 */
using System;

    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
    {
        #region Helper methods
        #pragma warning disable CS0612, CS0618, CS0628, CS1573, CS1591, CS3021
        /// <summary>
        /// Serializes a receipts-query result by writing `Body` as field 1 and `Error` as field 2,
        /// each only when non-null. A result with both parts null produces an empty message, and
        /// reading that back yields a wrapper whose `Body` and `Error` are both null.
        /// </summary>
        private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery> obj, ProtoBuf.ProtoWriter dest)
        {
            // `Body` is read once into a local so the null check and the nested write see the same
            // reference.
            var instance = obj.Body;
            if (instance != null)
            {
                // The header packs the field number and wire type into one tag, here (1 << 3) | 2
                // = 10, where wire type 2 (`String`) means length-delimited, not text.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
                // `StartSubItem` opens a length-prefixed region for the nested message and returns
                // a token that must be handed back to `EndSubItem` on the same writer. If the two
                // calls do not pair up, the length prefix no longer matches the bytes written.
                ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
                Write(instance, dest);
                // Closing the sub-item here has to come before the next field header. Otherwise
                // the `Error` field would be counted inside the body's length.
                ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
            }
            // `Error` is written after `Body`, using the same three steps. A wrapper with both
            // parts set emits both fields, and the writer does not force the two to be exclusive.
            var instance0 = obj.Error;
            if (instance0 != null)
            {
                // Tag for field 2 with wire type 2 is (2 << 3) | 2 = 18. A result that carries
                // only an error therefore starts with that single tag.
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance0, dest);
                Write(instance0, dest);
                ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
            }
        }
        /// <summary>
        /// Deserializes a receipts-query result, merging into `obj` when a non-null instance is
        /// passed in, and returns the populated wrapper. The returned value is non-null even for an
        /// empty message, because of the final check before the return.
        /// </summary>
        private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery> obj, ProtoBuf.ProtoReader source)
        {
            int field;
            // `ReadFieldHeader` returns 0 when the current message or sub-item has no more fields,
            // which ends the loop. For example, the bytes for a lone field 2 run the loop body
            // once, then stop.
            while ((field = source.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                // Field 1 is the body. Fields 1 and 2 each end with `continue`, so the code after
                // the `switch` runs only for other field numbers.
                case 1:
                {
                    // The wrapper is created lazily, on the first recognised field, when the
                    // caller passed null. Later fields in the same message reuse that instance.
                    if (obj == null)
                    {
                        // `GetUninitializedObject` builds the instance without running any
                        // constructor or field initializer, so `Body` and `Error` start as null.
                        obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>));
                        // The new wrapper is registered with the reader right after it is created,
                        // before any nested data is read into it.
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // The existing body is passed into the nested `Read`, so a repeated field 1
                    // merges into the earlier body instead of replacing it. This follows the usual
                    // protobuf merge rule.
                    FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery objB = obj.Body;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    // `StartSubItem` limits the reader to the length-prefixed region, so the
                    // nested `Read` stops at the body's end rather than at the end of the outer
                    // message.
                    FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery readBody = Read(objB, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery result = readBody;
                    // The body is assigned only when the nested read returned a value. A null
                    // result leaves any earlier `Body` untouched.
                    if (result != null)
                    {
                        obj.Body = result;
                        continue;
                    }
                    continue;
                }
                // Field 2 is the error description. It is handled exactly like field 1, including
                // merging into an existing `Error` when the field repeats.
                case 2:
                {
                    if (obj == null)
                    {
                        obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>));
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                    }
                    // The current `Error`, possibly null, is what the nested `ErrorDescription`
                    // reader merges into.
                    Catapult.Protocol.Internal.ErrorDescription objB = obj.Error;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription readBody = Read(objB, source);
                    ProtoBuf.ProtoReader.EndSubItem(token, source);
                    Catapult.Protocol.Internal.ErrorDescription result = readBody;
                    if (result != null)
                    {
                        obj.Error = result;
                        continue;
                    }
                    continue;
                }
            }
            // Reached only for unknown field numbers. The wrapper is still created first, so a
            // message containing only unrecognised fields returns an instance rather than null.
            if (obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            // `SkipField` consumes the unknown field's payload according to its wire type, so the
            // next header read starts at the right byte. Without it, the loop would misread the
            // leftover payload as a new header.
            source.SkipField();
        }
        // Covers a message with no fields at all. Together with the lazy creation above, this
        // guarantees a non-null return value.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetReceiptsQuery>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Serializes a storefront-by-id query result with the same layout as the receipts result:
    /// `Body` as field 1 and `Error` as field 2, each length-delimited and omitted when null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery> obj, ProtoBuf.ProtoWriter dest)
    {
        var instance = obj.Body;
        if (instance != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
            Write(instance, dest);
            ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
        }
        var instance0 = obj.Error;
        if (instance0 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance0, dest);
            Write(instance0, dest);
            ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
        }
    }
    /// <summary>
    /// Reads a storefront-by-id query result: field 1 merges into `Body`, field 2 merges into
    /// `Error`, and other fields are skipped. The wrapper is created without a constructor if the
    /// caller passed null.
    /// </summary>
    private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery> obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
            case 1:
            {
                if (obj == null)
                {
                    obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                // A repeated field 1 merges into the body read earlier, because the current `Body`
                // is handed to the nested reader.
                FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery objB = obj.Body;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery readBody = Read(objB, source);
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery result = readBody;
                if (result != null)
                {
                    obj.Body = result;
                    continue;
                }
                continue;
            }
            case 2:
            {
                if (obj == null)
                {
                    obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>));
                    ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                Catapult.Protocol.Internal.ErrorDescription objB = obj.Error;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                Catapult.Protocol.Internal.ErrorDescription readBody = Read(objB, source);
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                Catapult.Protocol.Internal.ErrorDescription result = readBody;
                if (result != null)
                {
                    obj.Error = result;
                    continue;
                }
                continue;
            }
        }
        // For unrecognised field numbers, the wrapper is created before the payload is skipped, so
        // unknown-only input still returns an instance.
        if (obj == null)
        {
            obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>));
            ProtoBuf.ProtoReader.NoteObject(obj, source);
        }
        source.SkipField();
    }
    // Ensures an empty storefront message returns a wrapper with null `Body` and `Error` instead
    // of null.
    if (obj == null)
    {
        obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStorefrontByIdQuery>));
        ProtoBuf.ProtoReader.NoteObject(obj, source);
    }
    return obj;
}
/// <summary>
/// Serializes a store query result. Field 1 holds the body and field 2 the error, and a null part
/// contributes no bytes at all.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery> obj, ProtoBuf.ProtoWriter dest)
{
    var instance = obj.Body;
    if (instance != null)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
        Write(instance, dest);
        ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
    }
    var instance0 = obj.Error;
    if (instance0 != null)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance0, dest);
        Write(instance0, dest);
        ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
    }
}
/// <summary>
/// Reads a store query result using the same header loop: create the wrapper on demand, merge
/// nested sub-messages into the existing parts, and skip unknown fields.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery> obj, ProtoBuf.ProtoReader source)
{
    int field;
    while ((field = source.ReadFieldHeader()) > 0)
    {
        switch (field)
        {
        case 1:
        {
            if (obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            // The existing `Body` is passed down so that field data split across repeated field 1
            // entries accumulates in one object.
            FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery objB = obj.Body;
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
            FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery readBody = Read(objB, source);
            ProtoBuf.ProtoReader.EndSubItem(token, source);
            FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery result = readBody;
            if (result != null)
            {
                obj.Body = result;
                continue;
            }
            continue;
        }
        case 2:
        {
            if (obj == null)
            {
                obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>));
                ProtoBuf.ProtoReader.NoteObject(obj, source);
            }
            Catapult.Protocol.Internal.ErrorDescription objB = obj.Error;
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
            Catapult.Protocol.Internal.ErrorDescription readBody = Read(objB, source);
            ProtoBuf.ProtoReader.EndSubItem(token, source);
            Catapult.Protocol.Internal.ErrorDescription result = readBody;
            if (result != null)
            {
                obj.Error = result;
                continue;
            }
            continue;
        }
    }
    if (obj == null)
    {
        obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>));
        ProtoBuf.ProtoReader.NoteObject(obj, source);
    }
    // Skipping keeps the reader aligned on the next tag when a field number other than 1 or 2
    // appears.
    source.SkipField();
}
if (obj == null)
{
    obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Retrieve.GetStoreQuery>));
    ProtoBuf.ProtoReader.NoteObject(obj, source);
}
return obj;
}
/// <summary>
/// Serializes a Steam refund store-item result. Field numbers and wire types match the other
/// wrappers, so all of these results share one envelope shape on the wire.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem> obj, ProtoBuf.ProtoWriter dest)
{
var instance = obj.Body;
if (instance != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
Write(instance, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
var instance0 = obj.Error;
if (instance0 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance0, dest);
Write(instance0, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
}
/// <summary>
/// Reads a Steam refund store-item result. As with the other readers, the return value is non-null,
/// and `Body` or `Error` stay null when their field is absent.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem> obj, ProtoBuf.ProtoReader source)
{
int field;
while ((field = source.ReadFieldHeader()) > 0)
{
switch (field)
{
case 1:
{
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
// Merging into the current body means a second field 1 updates the same `StoreItem` rather than
// creating a new one.
FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem objB = obj.Body;
ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem readBody = Read(objB, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem result = readBody;
if (result != null)
{
obj.Body = result;
continue;
}
continue;
}
case 2:
{
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
Catapult.Protocol.Internal.ErrorDescription objB = obj.Error;
ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
Catapult.Protocol.Internal.ErrorDescription readBody = Read(objB, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
Catapult.Protocol.Internal.ErrorDescription result = readBody;
if (result != null)
{
obj.Error = result;
continue;
}
continue;
}
}
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
// Unknown field payloads are discarded after the wrapper exists, so no data from them reaches
// `Body` or `Error`.
source.SkipField();
}
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Refunds.Steam.StoreItem>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
return obj;
}
/// <summary>
/// Serializes an Android receipt payment option result. The body goes through the `PaymentOption`
/// base overload instead of a subtype-specific one.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption> obj, ProtoBuf.ProtoWriter dest)
{
var instance = obj.Body;
if (instance != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
// The cast selects the `Write` overload for the `PaymentOption` base type. That base handler is
// then responsible for encoding this subtype's data inside the field 1 sub-message.
Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)instance, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
var instance0 = obj.Error;
if (instance0 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance0, dest);
Write(instance0, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
}
/// <summary>
/// Reads an Android receipt payment option result. The body is decoded by the `PaymentOption` base
/// reader and cast back to the Android type.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption> obj, ProtoBuf.ProtoReader source)
{
int field;
while ((field = source.ReadFieldHeader()) > 0)
{
switch (field)
{
case 1:
{
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption objB = obj.Body;
ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
// The existing body is widened to `PaymentOption` for the base reader, and the returned object is
// cast back down. If the base reader returns a different `PaymentOption` subtype, this cast throws
// `InvalidCastException`. A null return passes through the cast and leaves `Body` unchanged.
FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption readBody = (FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption)Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)objB, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption result = readBody;
if (result != null)
{
// `Body` keeps the subtype instance produced by the base reader, which may be the same object that
// was passed in when it merged into it.
obj.Body = result;
continue;
}
continue;
}
case 2:
{
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
Catapult.Protocol.Internal.ErrorDescription objB = obj.Error;
ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
Catapult.Protocol.Internal.ErrorDescription readBody = Read(objB, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
Catapult.Protocol.Internal.ErrorDescription result = readBody;
if (result != null)
{
obj.Error = result;
continue;
}
continue;
}
}
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
// An unknown field here is skipped at the wrapper level only. Fields inside the payment option
// sub-message are handled by the base reader.
source.SkipField();
}
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AndroidReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
return obj;
}
/// <summary>
/// Serializes an Apple receipt payment option result, routing the body through the `PaymentOption`
/// base overload exactly as the Android variant does.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> obj, ProtoBuf.ProtoWriter dest)
{
var instance = obj.Body;
if (instance != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
// Widening to `PaymentOption` makes the base-type writer produce the field 1 payload for this
// Apple subtype.
Write((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)instance, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
var instance0 = obj.Error;
if (instance0 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance0, dest);
Write(instance0, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
}
/// <summary>
/// Reads an Apple receipt payment option result, decoding field 1 through the `PaymentOption` base
/// reader and field 2 as an error description.
/// </summary>
private static Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> Read(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption> obj, ProtoBuf.ProtoReader source)
{
int field;
while ((field = source.ReadFieldHeader()) > 0)
{
switch (field)
{
case 1:
{
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption objB = obj.Body;
ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
// The value from the base reader is cast to the Apple type. A payload that decodes to another
// `PaymentOption` subtype makes this cast throw rather than store a mismatched body.
FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption readBody = (FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption)Read((FallGuys.Store.Protocol.Client.Commands.Purchase.PaymentOption)objB, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption result = readBody;
if (result != null)
{
obj.Body = result;
continue;
}
continue;
}
case 2:
{
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
Catapult.Protocol.Internal.ErrorDescription objB = obj.Error;
ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
Catapult.Protocol.Internal.ErrorDescription readBody = Read(objB, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
Catapult.Protocol.Internal.ErrorDescription result = readBody;
if (result != null)
{
obj.Error = result;
continue;
}
continue;
}
}
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
// Skipping unrecognised wrapper fields keeps the stream aligned for any field 1 or 2 that follows
// them.
source.SkipField();
}
if (obj == null)
{
obj = (Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.AppleReceiptPaymentOption>));
ProtoBuf.ProtoReader.NoteObject(obj, source);
}
return obj;
}
/// <summary>
/// Serializes the result of the Steam DLC check-and-refund command, with `Body` as field 1 and
/// `Error` as field 2. Each part is written only when non-null.
/// </summary>
private static void Write(Catapult.Protocol.Result<FallGuys.Store.Protocol.Client.Commands.Purchase.CheckSteamDlcAndRefundCommand> obj, ProtoBuf.ProtoWriter dest)
{
var instance = obj.Body;
if (instance != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance, dest);
// The command body is written through its own `Write` overload, not a base-type one, inside a
// length-prefixed sub-item.
Write(instance, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
var instance0 = obj.Error;
if (instance0 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken sub = ProtoBuf.ProtoWriter.StartSubItem(instance0, dest);
// The error description is encoded as its own nested message, so a reader can skip it by length
// without knowing its fields.
Write(instance0, dest);
ProtoBuf.ProtoWriter.EndSubItem(sub, dest);
}
}
#pragma warning restore CS0612, CS0618, CS0628, CS1573, CS1591, CS3021
#endregion
    }
