/*
 * Converts store purchase data to and from the protobuf wire format using protobuf-net. The data
 * covered is a completed purchase (added items plus purchased bundles), single bundle items,
 * bundle rewards, and the Message<T> envelopes around bundles, bundle items and completed
 * purchases. Each Write overload emits the object's non-null members as numbered fields. Nested
 * objects are written as length-prefixed sub-messages and handed to the Write overload chosen by
 * their static type. Each Read overload loops over field headers and creates its target only when
 * first needed, without running constructors, then registers it with the reader. It dispatches on
 * field number, discards unknown fields, and returns a non-null object even for an empty message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
    #pragma warning disable CS1591, CS0612, CS3021, IDE1006
    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Writes the completed purchase as two unpacked repeated fields: every entry of Items
        /// becomes its own field 1 and every entry of PurchasedBundles its own field 2. All items
        /// come before all bundles. A null or empty list contributes no bytes, so the reader cannot
        /// tell a null list from an empty one.
        /// </summary>
        private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto value, global::ProtoBuf.ProtoWriter writer)
        {
            // Requires the exact runtime type. A derived instance throws instead of being written
            // with only this type's fields, because this method knows nothing of extra members a
            // subtype may add.
            if(value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto), value.GetType());
            // Each element gets its own header, so a list of three items produces three separate
            // field-1 entries rather than one packed block.
            if(value.Items != null) foreach (Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto item in value.Items) { 
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            // StartSubItem reserves room for the length prefix, and EndSubItem with the same token
            // fills it in once the nested Write has finished. The pair must stay balanced around
            // exactly one element, or the prefix covers the wrong bytes.
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);}
            if(value.PurchasedBundles != null) foreach (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto bundle in value.PurchasedBundles) { 
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(bundle, writer);
            Write(bundle, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);}
        }
        /// <summary>
        /// Merges wire data into value, which may be null or an existing object, and returns the
        /// filled object. The loop ends when ReadFieldHeader returns 0, meaning the end of this
        /// message or of the current sub-item.
        /// </summary>
        private static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto value, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) { switch (fieldNumber)
            {
                case 1:
                {
                    // Creates the object on first use. GetUninitializedObject skips constructors
                    // and field initializers, so members not present on the wire keep their type
                    // defaults. NoteObject registers the new instance with the reader before its
                    // contents are read.
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // Keeps the existing list so new elements are appended rather than replacing
                    // it. For example, an object arriving with 2 items plus 3 field-1 entries on
                    // the wire ends with 5 items. original records whether a list had to be
                    // created.
                    List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> items = value.Items, original = items;
                    if(items == null) items = new List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>();
                    // Saves the current field number so the do-while can consume consecutive
                    // entries of the same field in one pass. TryReadFieldHeader only advances when
                    // the next header has this number. Otherwise it leaves that header for the
                    // outer loop. Interleaved input such as 1, 2, 1 re-enters this case and
                    // appends to the same list, because Items is set by then.
                    int repeatedField = reader.FieldNumber;
                    do {
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Passes null so every element is read into a newly created ItemAddedDto,
                        // never into a previous one.
                        Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto item = Read((Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        items.Add(item);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    // Assigns the property only when a new list had to be created. An existing
                    // list was filled in place and needs no reassignment.
                    if(!ReferenceEquals(original, items)) value.Items = items;
                    continue;
                }
                case 2:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // Same merge rule as Items. Bundles already present on the object stay, and
                    // wire entries are appended after them.
                    List<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> bundles = value.PurchasedBundles, original = bundles;
                    if(bundles == null) bundles = new List<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>();
                    // Consecutive field-2 entries are consumed here. A field 2 that appears again
                    // later re-enters this case and keeps appending.
                    int repeatedField = reader.FieldNumber;
                    do {
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Each bundle is read from scratch with a null target, through the
                        // SymphonyStoreBundleDto overload of Read in this partial class.
                        FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto bundle = Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)null, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        bundles.Add(bundle);
                    } while (reader.TryReadFieldHeader(repeatedField));
                    if(!ReferenceEquals(original, bundles)) value.PurchasedBundles = bundles;
                    continue;
                }
                default:
                {
                    // An unknown field still forces creation of the object, so a message holding
                    // only unknown fields yields an empty instance instead of null.
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // Discards the unknown field's payload according to its wire type, so later
                    // known fields are still read correctly.
                    reader.SkipField();
                    continue;
                }
            }}
            // Covers a message with no fields at all. The caller still gets a fresh instance, so
            // this overload never returns null.
            if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
            return value;
        }
        /// <summary>
        /// Writes the envelope with its body as field 1, nested as a length-prefixed sub-message. A
        /// null Body writes nothing, leaving an empty envelope on the wire.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto> value, global::ProtoBuf.ProtoWriter writer)
        {
            // Exact-type check as in the other Write overloads: a subclass of this Message<T> is
            // rejected instead of being partly written.
            if(value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>), value.GetType());
            if(value.Body != null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto body = value.Body;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);}
        }
        /// <summary>
        /// Reads the envelope, merging the body into any body the envelope already holds. Unknown
        /// fields are skipped.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto> value, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) { switch (fieldNumber)
            {
                case 1:
                {
                    if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto body = value.Body;
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto existing = body;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Passes the current Body as the merge target. A second field-1 occurrence
                    // therefore appends its items and bundles to the first body instead of
                    // replacing it.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto read = Read(existing, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto result = read;
                    // The completed-purchase Read above always returns a non-null object, so in
                    // practice this assigns Body every time field 1 is present.
                    if(result != null) value.Body = result;
                    continue;
                }
                default:
                {
                    if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
                }
            }}
            // An empty envelope still comes back as a new instance. Its Body is whatever an
            // uninitialized object holds, which is null for a reference-type member.
            if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyCompletedPurchaseDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
            return value;
        }
        /// <summary>
        /// Same envelope layout for a bundle: the body goes to field 1 as a sub-message, and a null
        /// body is omitted.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> value, global::ProtoBuf.ProtoWriter writer)
        {
            if(value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>), value.GetType());
            if(value.Body != null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto body = value.Body;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);}
        }
        /// <summary>
        /// Reads a bundle envelope, merging into the existing body through the bundle overload of
        /// Read. Unknown fields are skipped, and an empty input still yields an instance.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> value, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) { switch (fieldNumber)
            {
                case 1:
                {
                    if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto body = value.Body;
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto existing = body;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The existing body is passed in, so repeated field-1 entries combine into one
                    // bundle rather than keeping only the last.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto read = Read(existing, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto result = read;
                    // Body is replaced only when the inner Read returns non-null.
                    if(result != null) value.Body = result;
                    continue;
                }
                default:
                {
                    if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
                }
            }}
            if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
            return value;
        }
        /// <summary>
        /// Writes a bundle item. Fields 1 to 6 are optional and emitted only when they hold a
        /// value. Field 7 is always emitted. For example, with Quantity null, Cost 0 and IsOwned
        /// false, the output has field 5 carrying 0 and field 7 carrying false, and no field 3.
        /// </summary>
        private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto value, global::ProtoBuf.ProtoWriter writer)
        {
            if(value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto), value.GetType());
            // A null string is left out entirely. An empty string is non-null and is still written
            // as a zero-length field.
            if(value.ContentType != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(value.ContentType, writer); }
            if(value.ContentId != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(value.ContentId, writer); }
            // The check is for null, not for zero, so Quantity 0 is written explicitly and reads
            // back as 0 rather than null. The local number is reused for Cost below.
            global::System.Nullable<int> number = value.Quantity; if(number != null) { int n = number.GetValueOrDefault(); global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(n, writer); }
            // A bool goes out as a varint under field 4 only when DoesPlayerOwnItem has a value.
            // Null leaves the field out.
            global::System.Nullable<bool> doesPlayerOwnItem = value.DoesPlayerOwnItem; if(doesPlayerOwnItem != null) { bool f = doesPlayerOwnItem.GetValueOrDefault(); global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteBoolean(f, writer); }
            number = value.Cost; if(number != null) { int n = number.GetValueOrDefault(); global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer); global::ProtoBuf.ProtoWriter.WriteInt32(n, writer); }
            if(value.CostumeSetId != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer); global::ProtoBuf.ProtoWriter.WriteString(value.CostumeSetId, writer); }
            // IsOwned is a plain bool, so field 7 is written unconditionally, even when false. It
            // is the only field of this type that is always present.
            bool owned = value.IsOwned; global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(owned, writer);
        }
        /// <summary>
        /// Fills a bundle item field by field. If a scalar field appears more than once, the last
        /// occurrence wins. Fields absent from the wire leave the corresponding property untouched,
        /// which matters when merging into an existing object.
        /// </summary>
        private static FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto value, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) { switch (fieldNumber)
            {
                case 1:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // The string is assigned only when ReadString returns non-null, so a
                    // previously set ContentType is kept in that case.
                    string contentType = reader.ReadString(); if(contentType != null) value.ContentType = contentType;
                    continue;
                }
                case 2:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    string contentId = reader.ReadString(); if(contentId != null) value.ContentId = contentId;
                    continue;
                }
                case 3:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // Stores whatever number was read, including 0, so a Quantity present on the
                    // wire never comes back null.
                    value.Quantity = reader.ReadInt32();
                    continue;
                }
                case 4:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // A present field 4 always sets DoesPlayerOwnItem to a value. Only its absence
                    // leaves it as it was.
                    value.DoesPlayerOwnItem = reader.ReadBoolean();
                    continue;
                }
                case 5:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // Same rule as Quantity: a field-5 entry always produces a non-null Cost.
                    value.Cost = reader.ReadInt32();
                    continue;
                }
                case 6:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // CostumeSetId follows the same non-null guard as the other string fields.
                    string costumeSetId = reader.ReadString(); if(costumeSetId != null) value.CostumeSetId = costumeSetId;
                    continue;
                }
                case 7:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // Field 7 sets IsOwned directly. If it is absent, an object created here keeps
                    // the bool default of false.
                    bool owned = reader.ReadBoolean(); value.IsOwned = owned;
                    continue;
                }
                default:
                {
                    if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    // Unknown fields are skipped by wire type so the remaining known fields still
                    // line up.
                    reader.SkipField();
                    continue;
                }
            }}
            // Ensures an empty sub-message still produces a bundle item, so callers of this
            // overload never receive null.
            if(value == null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto created = (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
            return value;
        }
        /// <summary>
        /// Envelope writer for a single bundle item: the body goes to field 1 as a sub-message
        /// through the bundle item Write above.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> value, global::ProtoBuf.ProtoWriter writer)
        {
            if(value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>), value.GetType());
            if(value.Body != null) { FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto body = value.Body;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);}
        }
        /// <summary>
        /// Reads a bundle item envelope. The body is merged into any existing body, and other
        /// fields are discarded.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> value, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) { switch (fieldNumber)
            {
                case 1:
                {
                    if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto body = value.Body;
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto existing = body;
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Because the existing body is the merge target, a later field-1 entry
                    // overwrites only the scalar fields it actually carries.
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto read = Read(existing, reader);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto result = read;
                    // The bundle item Read above always returns an object, so this sets Body
                    // whenever field 1 appears.
                    if(result != null) value.Body = result;
                    continue;
                }
                default:
                {
                    if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
                    reader.SkipField();
                    continue;
                }
            }}
            if(value == null) { Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto> created = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)); global::ProtoBuf.ProtoReader.NoteObject(created, reader); value = created; }
            return value;
        }
        /// <summary>
        /// Writes a bundle reward as its Items list only. Each entry becomes a separate field-1
        /// sub-message encoded by the bundle item Write above. A null list produces an empty
        /// message.
        /// </summary>
        private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto value, global::ProtoBuf.ProtoWriter writer)
        {
            if(value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto), value.GetType());
            // Entries are written in list order. A reader appending them back, as the list readers
            // above do, restores that order.
            if(value.Items != null) foreach (FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto item in value.Items) { 
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
            Write(item, writer);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);}
        }
    }
    #pragma warning restore CS1591, CS0612, CS3021, IDE1006
