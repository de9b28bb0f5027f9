/*
 * Serializes Fall Guys store bundle DTOs and their `Catapult.Protocol.Message<T>` envelopes to and
 * from the protobuf wire format, as static Read/Write pairs on a protobuf-net `TypeModel`. Each
 * Write checks that the object is exactly the expected type, then emits numbered fields. Nested
 * DTOs are framed by matching StartSubItem/EndSubItem calls and go to the overload for their type.
 * Each Read loops over field headers and fills a possibly pre-existing instance, merging into it.
 * It creates the instance lazily with `GetUninitializedObject` and registers it with the reader.
 * Unknown fields are skipped, so payloads with extra fields still decode.
 */
using System;
using ProtoBuf.Meta;  
using ProtoBuf;
       
    public sealed partial class ClientGeneratedProtoSerializer : TypeModel  
    {
        
        /// <summary>
        /// Reads a DefaultBundleDto envelope. A non-null `value` is updated in place, and a null
        /// one is replaced by a fresh instance. Only field 1 (Body) is understood.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto> value, ProtoBuf.ProtoReader reader)
        {
            int field;
            // `ReadFieldHeader` returns 0 at the end of the current message or sub-item, which
            // ends the loop. Any field other than 1 still forces the envelope to exist and is then
            // skipped.
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field != 1) { if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)newValue; }  reader.SkipField(); }
                else
                {

                    // The object is created without running a constructor, so fields keep their
                    // zero/null defaults. `NoteObject` registers it with the reader before any
                    // nested reads run.
                    if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)newValue; } 
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto tmpItem164;
                    // Passing the current Body into the nested read merges new fields into it
                    // instead of discarding data already there.
                    var tmpOld164 = value.Body;
                    // The token from `StartSubItem` must go back to the matching `EndSubItem`;
                    // unpaired calls leave the reader at the wrong nesting level.
                    var tmpToken165 = ProtoReader.StartSubItem(reader);
                    // The body is decoded by the overload for the base SymphonyStoreBundleDto and
                    // then cast down. If that read returns any other bundle subtype, the cast
                    // throws InvalidCastException.
                    tmpItem164 = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto)(Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)(tmpOld164), reader));
                    ProtoBuf.ProtoReader.EndSubItem(tmpToken165, reader);
                    // A null result leaves the existing Body untouched rather than clearing it.
                    if (tmpItem164 != null)
                        value.Body = tmpItem164;
                }
            // With an empty input the loop never runs. This still yields an envelope with a null
            // Body instead of returning null.
            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)newValue; }
            return value;
        }
        /// <summary>
        /// Writes DiscountBundleDto fields 1 to 5. The two ints, Discount (1) and
        /// CostWithoutDiscount (5), are always written, even when zero. The object and list fields
        /// (2 to 4) are omitted when null.
        /// </summary>
        private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto value, ProtoBuf.ProtoWriter writer)
        {
            // Only the exact type is accepted; a subclass instance throws through
            // ThrowUnexpectedSubtype. Discount is then written as a varint, so a value of 0 still
            // costs two bytes: header 0x08 and 0x00. A negative int32 takes ten value bytes.
            if(value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto), value.GetType());
            { int tmpImp175 = value.Discount;  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer); ProtoBuf.ProtoWriter.WriteInt32(tmpImp175, writer); } ;

            // The header for field 2 with wire type String is (2 << 3) | 2 = 0x12. The nested
            // purchase option goes out as a length-delimited sub-message.
            var tmpItem176 = value.PurchaseOption;
            if (tmpItem176 != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                // The writer uses this token to finish the length prefix of the sub-message.
                // EndSubItem must be called with the same token before any sibling field is
                // written.
                var tmpToken177 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem176, writer);
                Write(tmpItem176, writer);
                ProtoBuf.ProtoWriter.EndSubItem(tmpToken177, writer);
            }
            // Cosmetics is a repeated, non-packed field. Each element gets its own field-3 header
            // (0x1A) and its own sub-message, and an empty list writes nothing.
            var tmpItem178 = value.Cosmetics;
            if (tmpItem178 != null)
            {
            var tmpItem181 = tmpItem178;
            foreach(var tmpItem180 in tmpItem181)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                    var tmpToken179 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem180, writer);
                    Write(tmpItem180, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(tmpToken179, writer);
                }
            }
            // Extra follows the same repeated layout as Cosmetics, but under field 4.
            // CostWithoutDiscount is written after it as field 5.
            var tmpItem182 = value.Extra;
            if (tmpItem182 != null)
            {
            var tmpItem185 = tmpItem182;
            foreach(var tmpItem184 in tmpItem185)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                    var tmpToken183 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem184, writer);
                    Write(tmpItem184, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(tmpToken183, writer);
                }
            }
            { int tmpImp186 = value.CostWithoutDiscount;  ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer); ProtoBuf.ProtoWriter.WriteInt32(tmpImp186, writer); } ;
        }
        
        /// <summary>
        /// Reads a DiscountBundleDto and merges into `value` when one is supplied. Repeated fields
        /// append to existing lists, so reading twice into the same object doubles their items.
        /// </summary>
        private static FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto value, ProtoBuf.ProtoReader reader)
        {
            int field;
            // Fields are dispatched by number and may arrive in any order. A field that repeats
            // overwrites the earlier scalar value.
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:

                        {
                            // Every case creates the instance on first need. Whichever field
                            // happens to come first therefore produces the object.
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)newValue; } 
                            {value.Discount = reader.ReadInt32();}
                        }
                        break;
                    case 2:

                        {
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)newValue; } 
                            FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto tmpItem187;
                            // The existing PurchaseOption is handed to the nested read so partial
                            // updates merge into it.
                            var tmpOld187 = value.PurchaseOption;
                            var tmpToken188 = ProtoReader.StartSubItem(reader);
                            // The nested read is bracketed by the sub-item token pair. A null
                            // result keeps the previous PurchaseOption.
                            tmpItem187 = (Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos.PurchaseDto)(tmpOld187), reader));
                            ProtoBuf.ProtoReader.EndSubItem(tmpToken188, reader);
                            if (tmpItem187 != null)
                                value.PurchaseOption = tmpItem187;
                        }
                        break;
                    case 3:

                        {
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)newValue; }
                            // The list is created only when absent. Items already in it are kept,
                            // and new ones are added after them.
                            if (value.Cosmetics == null)
                                value.Cosmetics = new System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>();
                            // The field number is captured so the do/while can keep consuming
                            // elements as long as the next header repeats it.
                            int fn = reader.FieldNumber;
                            // `TryReadFieldHeader(fn)` consumes the next header only if it matches
                            // `fn`. For example, headers 3,3,3,5 add three items and leave field 5
                            // for the outer loop. A later, non-adjacent field 3 re-enters this
                            // case and appends again.
                            do
                            {
                                FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto tmpItem189;
                                var tmpToken190 = ProtoReader.StartSubItem(reader);
                                // Each element starts from a null seed, so every list entry is a
                                // freshly created item.
                                tmpItem189 = (Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)(null), reader));
                                ProtoBuf.ProtoReader.EndSubItem(tmpToken190, reader);
                                ((System.Collections.Generic.ICollection<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)value.Cosmetics).Add(tmpItem189);
                            }
                            while (reader.TryReadFieldHeader(fn));
                        }
                        break;
                    case 4:

                        {
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)newValue; }
                            if (value.Extra == null)
                                value.Extra = new System.Collections.Generic.List<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>();
                            // Same consecutive-element loop as for Cosmetics, keyed on field 4 and
                            // appending to Extra.
                            int fn = reader.FieldNumber;
                            do
                            {
                                FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto tmpItem191;
                                var tmpToken192 = ProtoReader.StartSubItem(reader);
                                tmpItem191 = (Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto)(null), reader));
                                ProtoBuf.ProtoReader.EndSubItem(tmpToken192, reader);
                                ((System.Collections.Generic.ICollection<FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleItemDto>)value.Extra).Add(tmpItem191);
                            }
                            while (reader.TryReadFieldHeader(fn));
                        }
                        break;
                    case 5:

                        {
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)newValue; } 
                            {value.CostWithoutDiscount = reader.ReadInt32();}
                        }
                        break;
                    // Unknown field numbers are skipped using their wire type. This keeps payloads
                    // with extra fields readable.
                    default: if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)newValue; }  reader.SkipField(); break;
                }
            // An empty sub-message yields a DiscountBundleDto with all-default fields rather than
            // null.
            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)newValue; }
            return value;
        }
        /// <summary>
        /// Writes a DiscountBundleDto envelope. Body is field 1, and a null Body produces an empty
        /// message.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto> value, ProtoBuf.ProtoWriter writer)
        {
            // The exact-type check rejects subclasses of the envelope itself. It does not
            // constrain the runtime type of Body.
            if(value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>), value.GetType());

            var tmpItem193 = value.Body;
            if (tmpItem193 != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                var tmpToken194 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem193, writer);
                // Body is cast to the base bundle type so that the base-type Write overload
                // handles it. This mirrors the Read side, which also decodes Body through the base
                // type.
                Write((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)(tmpItem193), writer);
                ProtoBuf.ProtoWriter.EndSubItem(tmpToken194, writer);
            }
        }
        
        /// <summary>
        /// Reads a DiscountBundleDto envelope with the same rules as the DefaultBundleDto one. Only
        /// field 1 is kept, and other fields are skipped.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto> value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field != 1) { if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)newValue; }  reader.SkipField(); }
                else
                {
                    if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)newValue; } 
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto tmpItem195;
                    var tmpOld195 = value.Body;
                    var tmpToken196 = ProtoReader.StartSubItem(reader);
                    // The base-type read result must actually be a DiscountBundleDto, or the cast
                    // throws InvalidCastException.
                    tmpItem195 = (FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)(Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)(tmpOld195), reader));
                    ProtoBuf.ProtoReader.EndSubItem(tmpToken196, reader);
                    if (tmpItem195 != null)
                        value.Body = tmpItem195;
                }
            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)newValue; }
            return value;
        }
        /// <summary>
        /// Writes PurchaseLineDto as two optional strings: Type (1) and Id (2).
        /// </summary>
        private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto value, ProtoBuf.ProtoWriter writer)
        {
            // Each string field is written only when non-null. An empty string is still written,
            // as a header followed by length 0.
            if(value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto), value.GetType());
            {string tmpString197 = value.Type; if (tmpString197 != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer); ProtoBuf.ProtoWriter.WriteString(tmpString197, writer); } } ;
            {string tmpString198 = value.Id; if (tmpString198 != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer); ProtoBuf.ProtoWriter.WriteString(tmpString198, writer); } } ;
        }
        
        /// <summary>
        /// Reads PurchaseLineDto, merging into `value` when given. Fields left absent keep their
        /// previous values.
        /// </summary>
        private static FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:

                        {
                            // The string is assigned only when non-null, so a present field
                            // replaces the old Type.
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)newValue; } 
                            {string tmpString199 = reader.ReadString(); if (tmpString199 != null) value.Type = tmpString199; }
                        }
                        break;
                    case 2:

                        {
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)newValue; } 
                            {string tmpString200 = reader.ReadString(); if (tmpString200 != null) value.Id = tmpString200; }
                        }
                        break;
                    // Unrecognised fields are skipped after the object has been created. An input
                    // made only of unknown fields still returns an instance.
                    default: if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)newValue; }  reader.SkipField(); break;
                }
            // No fields at all still produces an empty PurchaseLineDto rather than null.
            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)newValue; }
            return value;
        }
        /// <summary>
        /// Writes the PurchaseLineDto envelope. A non-null Body becomes field 1 as a sub-message; a
        /// null Body writes nothing.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto> value, ProtoBuf.ProtoWriter writer)
        {
            if(value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>), value.GetType());

            var tmpItem201 = value.Body;
            if (tmpItem201 != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                var tmpToken202 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem201, writer);
                Write(tmpItem201, writer);
                ProtoBuf.ProtoWriter.EndSubItem(tmpToken202, writer);
            }
        }
        
        /// <summary>
        /// Reads the PurchaseLineDto envelope, handing any existing Body to the PurchaseLineDto
        /// reader for merging.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto> Read(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto> value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                if (field != 1) { if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)newValue; }  reader.SkipField(); }
                else
                {
                    if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)newValue; } 
                    FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto tmpItem203;
                    var tmpOld203 = value.Body;
                    var tmpToken204 = ProtoReader.StartSubItem(reader);
                    // Unlike the bundle envelopes, the body is read by its own type's overload
                    // with no downcast.
                    tmpItem203 = (Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto)(tmpOld203), reader));
                    ProtoBuf.ProtoReader.EndSubItem(tmpToken204, reader);
                    if (tmpItem203 != null)
                        value.Body = tmpItem203;
                }
            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)), reader); value = (Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)newValue; }
            return value;
        }
        /// <summary>
        /// Writes RewardWithCostDto. Cost (1) and AlreadyOwned (3) are always written, a false flag
        /// encoding as header 0x18 followed by 0x00. Reward (2) is skipped when null.
        /// </summary>
        private static void Write(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto value, ProtoBuf.ProtoWriter writer)
        {
            // Only the exact type is accepted, and Cost is written as an int32 varint.
            if(value.GetType() != typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)) TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto), value.GetType());
            { int tmpImp205 = value.Cost;  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer); ProtoBuf.ProtoWriter.WriteInt32(tmpImp205, writer); } ;

            // The Reward sub-message sits between the two scalar fields. Write order does not
            // matter to readers, because Read dispatches by field number.
            var tmpItem206 = value.Reward;
            if (tmpItem206 != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                var tmpToken207 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem206, writer);
                Write(tmpItem206, writer);
                ProtoBuf.ProtoWriter.EndSubItem(tmpToken207, writer);
            }
            { bool tmpImp208 = value.AlreadyOwned;  ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer); ProtoBuf.ProtoWriter.WriteBoolean(tmpImp208, writer); } ;
        }
        
        /// <summary>
        /// Reads RewardWithCostDto by field number, merging into `value` when one is supplied.
        /// </summary>
        private static FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto Read(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto value, ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
                switch (field)
                {
                    case 1:

                        {
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)newValue; } 
                            {value.Cost = reader.ReadInt32();}
                        }
                        break;
                    case 2:

                        {
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)newValue; } 
                            FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto tmpItem209;
                            var tmpOld209 = value.Reward;
                            var tmpToken210 = ProtoReader.StartSubItem(reader);
                            // The existing Reward is passed through the bundle-reward reader so
                            // nested fields merge. A null result keeps the old Reward.
                            tmpItem209 = (Read((FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleRewardDto)(tmpOld209), reader));
                            ProtoBuf.ProtoReader.EndSubItem(tmpToken210, reader);
                            if (tmpItem209 != null)
                                value.Reward = tmpItem209;
                        }
                        break;
                    case 3:

                        {
                            // ReadBoolean reads the field-3 varint as a bool.
                            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)newValue; } 
                            {value.AlreadyOwned = reader.ReadBoolean();}
                        }
                        break;
                    // Any other field number is skipped once the instance exists.
                    default: if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)newValue; }  reader.SkipField(); break;
                }
            // An empty sub-message still returns a RewardWithCostDto with Cost 0 and AlreadyOwned
            // false.
            if (value == null) { object newValue; ProtoBuf.ProtoReader.NoteObject(newValue = ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)), reader); value = (FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto)newValue; }
            return value;
        }
        /// <summary>
        /// Writes the RewardWithCostDto envelope with its Body as field 1.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto> value, ProtoBuf.ProtoWriter writer)
        {
            if(value.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)) TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>), value.GetType());

            var tmpItem211 = value.Body;
            // A null Body leaves the envelope with no fields, so it encodes as zero bytes inside
            // its parent's length prefix.
            if (tmpItem211 != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                var tmpToken212 = ProtoBuf.ProtoWriter.StartSubItem(tmpItem211, writer);
                Write(tmpItem211, writer);
                ProtoBuf.ProtoWriter.EndSubItem(tmpToken212, writer);
            }
        }
    }
