/*
 * Encodes and decodes entitlement-sync messages in the protobuf wire format, using one static
 * Write and one static Read overload per type, chosen by the argument's static type. Each Write
 * emits a field header and then its value, with nested messages framed by StartSubItem/EndSubItem.
 * Each Read loops over field headers until ReadFieldHeader returns 0, handles each known field
 * number and skips unknown ones. The Message<T> wrappers hold their payload as field 1 and hand it
 * to the payload's own overload, so a wrapped result or command is read and written in one nested
 * pass.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;

    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        #region Read/write methods

        /// <summary>
        /// Writes a sync result as two repeated message fields. Gained items use field 1 and lost
        /// items use field 2, and each element becomes its own length-delimited record; the list is
        /// not packed.
        /// </summary>
        static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult obj, ProtoWriter writer)
        {
            // Only the exact type is accepted. A derived instance would carry members this fixed
            // field layout cannot encode, so it throws instead of silently dropping data.
            if (obj.GetType() != typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult), obj.GetType());

            // A null list writes nothing, and so does an empty one. Both decode as an absent
            // field, so a reader cannot tell null from empty.
            if (obj.ItemsGained != null)
            {
                // The cast assumes the property holds a List of this element type. Elements are
                // written in list order, and the reader appends them in that order.
                foreach (var item in (List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>)obj.ItemsGained)
                {
                    {
                        // Field 1 with wire type String gives tag byte (1<<3)|2 = 0x0A ahead of
                        // each item. Three gained items produce three 0x0A records in a row.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The token returned here must go back to EndSubItem. That pairing fills
                        // in the length prefix of this nested record.
                        var writtenObj0 = ProtoWriter.StartSubItem(item, writer);
                        Write(item, writer);
                        // Closes this item's record before the next header is written. Skipping it
                        // would leave the enclosing message's framing wrong.
                        ProtoWriter.EndSubItem(writtenObj0, writer);
                    }
                }
            }
            // Lost items use the same scheme under field 2, tag (2<<3)|2 = 0x12, after all gained
            // items.
            if (obj.ItemsLost != null)
            {
                foreach (var item in (List<Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>)obj.ItemsLost)
                {
                    {
                        // Because gained items are written before lost ones, a writer following
                        // this order never interleaves the two fields. The reader accepts
                        // interleaving anyway.
                        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                        var writtenObj1 = ProtoWriter.StartSubItem(item, writer);
                        Write(item, writer);
                        ProtoWriter.EndSubItem(writtenObj1, writer);
                    }
                }
            }
        }

        /// <summary>
        /// Decodes a sync result, merging into obj when one is passed in. When obj is null, an
        /// instance is created lazily on the first field, or at the end if the stream has no
        /// fields.
        /// </summary>
        static FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult Read(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult obj, ProtoReader reader)
        {
            int field;
            // ReadFieldHeader returns 0 at the end of the current sub-item or stream, which ends
            // the loop. Each case ends in continue, so one header is consumed per pass.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        // GetUninitializedObject creates the instance without running a
                        // constructor or field initializers, so a list property starts out null.
                        // NoteObject registers the new instance with the reader before any child
                        // is read.
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)), reader);
                        List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto> ItemsGained = (List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>)obj.ItemsGained;
                        var initialItem = ItemsGained;
                        // The existing list is reused when there is one, so merging into a
                        // populated object appends to it and does not replace it.
                        if (ItemsGained == null) ItemsGained = new List<Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>();
                        // The field number is saved so the do-loop below keeps consuming records
                        // only while the next header repeats that same number.
                        int field1 = reader.FieldNumber;
                        // The body runs at least once, because the header that selected this case
                        // has already been read. Records 1,1,2,1 are handled as follows: this loop
                        // takes the first two, case 2 takes the next, and a later pass back into
                        // case 1 appends the third gained item to the same list.
                        do
                        {
                            var readerToken0 = ProtoReader.StartSubItem(reader);
                            var current = Read((Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)null, reader);
                            ProtoReader.EndSubItem(readerToken0, reader);
                            ItemsGained.Add(current);
                        } while (reader.TryReadFieldHeader(field1));

                        // The property is assigned only when a new list was created here. An
                        // existing list was mutated in place and needs no reassignment.
                        if (initialItem != ItemsGained) obj.ItemsGained = ItemsGained;

                        continue;
                    // Mirrors case 1 for lost items. It reuses or creates the list, drains
                    // consecutive field-2 records, then assigns the list back only if it is new.
                    case 2:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)), reader);
                        List<Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto> ItemsLost = (List<Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>)obj.ItemsLost;
                        var initialItem0 = ItemsLost;
                        if (ItemsLost == null) ItemsLost = new List<Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto>();
                        int field2 = reader.FieldNumber;
                        do
                        {
                            var readerToken1 = ProtoReader.StartSubItem(reader);
                            var current0 = Read((Catapult.Modules.Items.Protocol.Dtos.ItemRemovedDto)null, reader);
                            ProtoReader.EndSubItem(readerToken1, reader);
                            ItemsLost.Add(current0);
                        } while (reader.TryReadFieldHeader(field2));

                        if (initialItem0 != ItemsLost) obj.ItemsLost = ItemsLost;

                        continue;
                    // Unknown field numbers still force the instance into existence before they
                    // are skipped. A message holding only unrecognized fields therefore still
                    // yields an object.
                    default:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)), reader);

                        // SkipField moves past the unknown value according to its wire type. This
                        // keeps the reader aligned for the next header.
                        reader.SkipField();
                        continue;
                }
            }
            // This covers an empty payload: the loop never ran, so a blank instance is created,
            // and the method never returns null.
            if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)), reader);

            return obj;
        }

        /// <summary>
        /// Writes the wrapper around a sync result. The only field is the body, as a nested message
        /// at field 1.
        /// </summary>
        static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult> obj, ProtoWriter writer)
        {
            // The same exact-type check as the payload writers. A subclass of the generic wrapper
            // is rejected.
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>), obj.GetType());

            // A null body writes an empty wrapper. Reading that back leaves Body as it was, or
            // unset on a fresh wrapper.
            if (obj.Body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var writtenToken0 = ProtoWriter.StartSubItem(obj.Body, writer);
                Write(obj.Body, writer);
                ProtoWriter.EndSubItem(writtenToken0, writer);
            }
        }

        /// <summary>
        /// Decodes the wrapper. The body is read as a sub-item with the result overload, and the
        /// wrapper is created lazily in the same way as the payload.
        /// </summary>
        static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (obj == null) ProtoReader.NoteObject(obj = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)), reader);
                        // The current body is passed into Read, so a repeated field 1 merges into
                        // the same payload object. The second occurrence's list items are appended
                        // to it rather than replacing it.
                        FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult Body = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult)obj.Body;
                        var readerToken0 = ProtoReader.StartSubItem(reader);
                        // The result overload never returns null, so Body is set whenever field 1
                        // is present.
                        Body = Read(Body, reader);
                        ProtoReader.EndSubItem(readerToken0, reader);
                        if (Body != null) obj.Body = Body;

                        continue;
                    default:
                        if (obj == null) ProtoReader.NoteObject(obj = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)), reader);

                        reader.SkipField();
                        continue;
                }
            }
            if (obj == null) ProtoReader.NoteObject(obj = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)), reader);

            return obj;
        }

        /// <summary>
        /// Writes the purchase-sync command. Its ten string fields are emitted only when non-null,
        /// and its two enum fields at 7 and 8 are always emitted. Fields come out in ascending
        /// number order, 1 to 12.
        /// </summary>
        static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand), obj.GetType());

            // A null string is omitted, but an empty string is written as a zero-length field, so
            // the two decode differently.
            if ((string)obj.CurrencyCode != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.CurrencyCode, writer);
            }
            if ((string)obj.StoreId != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.StoreId, writer);
            }
            if ((string)obj.StorefrontId != null)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.StorefrontId, writer);
            }
            if ((string)obj.SectionId != null)
            {
                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.SectionId, writer);
            }
            if ((string)obj.IapId != null)
            {
                ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.IapId, writer);
            }
            if ((string)obj.StoreSessionId != null)
            {
                ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.StoreSessionId, writer);
            }
            {
                // The enum is written even when it holds its zero value. A reader therefore always
                // sees field 7 from this writer.
                FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPoint = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)obj.SyncPoint;
                ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
                // The value goes out as a plain Int32 varint. For example, value 3 encodes as tag
                // 0x38 followed by 0x03, while a negative value takes ten bytes, per protobuf
                // Int32 encoding.
                ProtoWriter.WriteInt32((int)syncPoint, writer);
            }
            {
                // Field 8 is handled like field 7, always written as an Int32 varint with tag
                // (8<<3)|0 = 0x40.
                FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType platformType = (FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)obj.PlatformType;
                ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)platformType, writer);
            }
            // Fields 9 to 12 resume the null-skipping string pattern after the two enums. Their
            // tags are 0x4A, 0x52, 0x5A and 0x62.
            if ((string)obj.CostDisplayLocal != null)
            {
                ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.CostDisplayLocal, writer);
            }
            if ((string)obj.CostUsd != null)
            {
                ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.CostUsd, writer);
            }
            if ((string)obj.CurrencyDisplayLocal != null)
            {
                ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.CurrencyDisplayLocal, writer);
            }
            if ((string)obj.EntryPoint != null)
            {
                ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
                ProtoWriter.WriteString((string)obj.EntryPoint, writer);
            }
        }

        /// <summary>
        /// Decodes the command field by field, in any order, into obj or into a lazily created
        /// instance. A field that appears twice ends up with its last value, because each
        /// occurrence assigns again.
        /// </summary>
        static FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand Read(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        // This switch has only a default branch, so it always runs. The existing
                        // value loaded into currencyCode is replaced by the value read from the stream.
                        switch (reader.FieldNumber)
                        {
                            default:
                                string currencyCode = (string)obj.CurrencyCode;
                                currencyCode = reader.ReadString();
                                // A null result from ReadString leaves the previous CurrencyCode
                                // untouched rather than clearing it. The same guard appears on
                                // every string field below.
                                if (currencyCode != null)
                                    (obj).CurrencyCode = (string)currencyCode;

                                break;
                        }
                        continue;
                    case 2:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        // Cases 2 through 6 repeat the case-1 pattern, each for its own string
                        // property.
                        switch (reader.FieldNumber)
                        {
                            default:
                                string storeId = (string)obj.StoreId;
                                storeId = reader.ReadString();
                                if (storeId != null)
                                    (obj).StoreId = (string)storeId;

                                break;
                        }
                        continue;
                    case 3:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                string storefrontId = (string)obj.StorefrontId;
                                storefrontId = reader.ReadString();
                                if (storefrontId != null)
                                    (obj).StorefrontId = (string)storefrontId;

                                break;
                        }
                        continue;
                    case 4:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                string sectionId = (string)obj.SectionId;
                                sectionId = reader.ReadString();
                                if (sectionId != null)
                                    (obj).SectionId = (string)sectionId;

                                break;
                        }
                        continue;
                    case 5:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                string iapId = (string)obj.IapId;
                                iapId = reader.ReadString();
                                if (iapId != null)
                                    (obj).IapId = (string)iapId;

                                break;
                        }
                        continue;
                    case 6:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                string storeSessionId = (string)obj.StoreSessionId;
                                storeSessionId = reader.ReadString();
                                if (storeSessionId != null)
                                    (obj).StoreSessionId = (string)storeSessionId;

                                break;
                        }
                        continue;
                    case 7:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        // The enum cases use the same single-default switch as the string cases.
                        // The loaded value is discarded and replaced by what the stream holds.
                        switch (reader.FieldNumber)
                        {
                            default:
                                FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPoint = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)obj.SyncPoint;
                                // Casting an int to an enum does no range check, so a number with
                                // no named member is stored as is. Unlike the strings, the enum is
                                // assigned without a guard, so every occurrence overwrites it.
                                syncPoint = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)reader.ReadInt32();
                                (obj).SyncPoint = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)syncPoint;

                                break;
                        }
                        continue;
                    case 8:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType platformType = (FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)obj.PlatformType;
                                // Field 8 follows the same path. Unknown platform numbers pass
                                // through unchanged, and a later occurrence of the field wins.
                                platformType = (FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)reader.ReadInt32();
                                (obj).PlatformType = (FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)platformType;

                                break;
                        }
                        continue;
                    case 9:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        // Cases 9 to 12 are handled like cases 1 to 6. A string read as null
                        // leaves the prior value in place.
                        switch (reader.FieldNumber)
                        {
                            default:
                                string costDisplayLocal = (string)obj.CostDisplayLocal;
                                costDisplayLocal = reader.ReadString();
                                if (costDisplayLocal != null)
                                    (obj).CostDisplayLocal = (string)costDisplayLocal;

                                break;
                        }
                        continue;
                    case 10:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                string costUsd = (string)obj.CostUsd;
                                costUsd = reader.ReadString();
                                if (costUsd != null)
                                    (obj).CostUsd = (string)costUsd;

                                break;
                        }
                        continue;
                    case 11:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                string currencyDisplayLocal = (string)obj.CurrencyDisplayLocal;
                                currencyDisplayLocal = reader.ReadString();
                                if (currencyDisplayLocal != null)
                                    (obj).CurrencyDisplayLocal = (string)currencyDisplayLocal;

                                break;
                        }
                        continue;
                    case 12:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);
                        switch (reader.FieldNumber)
                        {
                            default:
                                string entryPoint = (string)obj.EntryPoint;
                                entryPoint = reader.ReadString();
                                if (entryPoint != null)
                                    (obj).EntryPoint = (string)entryPoint;

                                break;
                        }
                        continue;
                    // Unrecognized field numbers, such as ones added by a newer peer, are skipped
                    // but still cause the instance to be created.
                    default:
                        if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);

                        reader.SkipField();
                        continue;
                }
            }
            // With no fields read at all, the result is a blank instance. Its strings are null and
            // its enums are 0, because no constructor has run.
            if (obj == null) ProtoReader.NoteObject(obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)), reader);

            return obj;
        }

        /// <summary>
        /// Wraps the command as field 1 of a length-delimited sub-item. The framing matches the
        /// result wrapper above.
        /// </summary>
        static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>), obj.GetType());

            // As with the result wrapper, a null body writes an empty message.
            if (obj.Body != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                var writtenObj0 = ProtoWriter.StartSubItem(obj.Body, writer);
                Write(obj.Body, writer);
                ProtoWriter.EndSubItem(writtenObj0, writer);
            }
        }

        /// <summary>
        /// Decodes the command wrapper. The body is delegated to the command overload and merged
        /// into any existing Body.
        /// </summary>
        static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (obj == null) ProtoReader.NoteObject(obj = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)), reader);
                        FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand Body = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand)obj.Body;
                        var readerToken0 = ProtoReader.StartSubItem(reader);
                        // The existing body is passed in, so fields that are absent from the
                        // stream keep their earlier values on that object.
                        Body = Read(Body, reader);
                        ProtoReader.EndSubItem(readerToken0, reader);
                        // The command overload always returns an instance, so field 1 being
                        // present is enough to set Body.
                        if (Body != null) obj.Body = Body;

                        continue;
                    default:
                        if (obj == null) ProtoReader.NoteObject(obj = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)), reader);

                        reader.SkipField();
                        continue;
                }
            }
            if (obj == null) ProtoReader.NoteObject(obj = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)), reader);

            return obj;
        }

        /// <summary>
        /// Writes a lone SyncPointType as field 1 of type Variant. This is the same encoding the
        /// wrapper below uses for its body.
        /// </summary>
        static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType obj, ProtoWriter writer)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // The raw enum number is written, whether or not it matches a named member.
            ProtoWriter.WriteInt32((int)obj, writer);
        }

        /// <summary>
        /// The passed-in value is ignored, and the result is the Int32 varint at the reader's
        /// current position. This overload does not read a field header itself.
        /// </summary>
        static FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType Read(FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType obj, ProtoReader reader)
        {
            // No range check is made, so any Int32 from the stream becomes a SyncPointType value.
            return (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)reader.ReadInt32();
        }

        /// <summary>
        /// Writes a wrapper whose body is the enum itself rather than a nested message, so no
        /// StartSubItem framing is involved.
        /// </summary>
        static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType> obj, ProtoWriter writer)
        {
            if (obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>), obj.GetType());

            // Body is a value type here, so there is no null case. Field 1 is always written, even
            // for the zero value.
            FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType body = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)obj.Body;
            // The tag is (1<<3)|0 = 0x08, followed by the varint. For example, a body of 2 encodes
            // as 0x08 0x02.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32((int)body, writer);
        }

        #endregion
    }
