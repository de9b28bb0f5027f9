    public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Serializes one StoreBundleItemDto as a flat sequence of protobuf fields: ContentType as
        /// field 1, ContentId as field 2 and Quantity as field 3. It writes no length prefix of its
        /// own. The Write overloads for Message&lt;StoreBundleItemDto&gt; and StoreBundleRewardDto
        /// bracket each call with StartSubItem/EndSubItem.
        /// </summary>
        private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto instance, global::ProtoBuf.ProtoWriter dest)
        {
            // Only the exact type is accepted. A derived instance throws through
            // ThrowUnexpectedSubtype, because this writer knows only the three fields declared
            // here and would silently drop any members a subclass adds.
            if (instance.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto), instance.GetType());
            }

            {
                var __value = instance.ContentType;
                // A null string is left out of the stream entirely. A reader cannot tell it apart
                // from a field that was never set, so null survives a round trip as "absent",
                // while an empty string is written and comes back as empty.
                if (__value != null)
                {
                    // The header packs the field number and the wire type into one varint: (1 <<
                    // 3) | 2 = 10. For example, ContentType "abc" goes out as the bytes 0x0A 0x03
                    // 'a' 'b' 'c', where the length-delimited String wire type supplies the 0x03
                    // length.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.ProtoWriter.WriteString(__value, dest);
                }
            }

            {
                var __value = instance.ContentId;
                if (__value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.ProtoWriter.WriteString(__value, dest);
                }
            }

            {
                // Quantity is a value type, so unlike the strings it is written unconditionally.
                // Quantity 0 still costs two bytes, header 0x18 ((3 << 3) | 0) then 0x00, and
                // Quantity 3 becomes 0x18 0x03.
                var __value = instance.Quantity;
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
                // Under the protobuf varint rules a negative Int32 is sign-extended to 64 bits, so
                // a value like -1 takes ten bytes after the header rather than one.
                global::ProtoBuf.ProtoWriter.WriteInt32(__value, dest);
            }
        }

        /// <summary>
        /// Reads StoreBundleItemDto fields into instance, or into a new object when instance is
        /// null, and returns the populated object. Fields may arrive in any order. A field seen
        /// twice keeps the last value. The loop runs until the current sub-item or the stream ends.
        /// The method never returns null, because each path that leaves it with a null instance
        /// creates one first.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto Read(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the enclosing sub-item or stream, and that
            // is the only exit from the loop. Each iteration consumes exactly one field: its
            // header here, its payload inside the switch.
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {

                switch (fieldNumber)
                {
                    case 1:

                        // The object is created lazily on the first field so that the caller's
                        // instance, when one is supplied, is merged into rather than replaced. The
                        // same guard repeats in every case because any field may be the first one
                        // seen.
                        if (instance is null)
                        {
                            // GetUninitializedObject allocates without running a constructor, so
                            // field initializers and constructor defaults on the DTO do not apply.
                            // Members not present in the stream keep their zero or null values.
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto));
                            // NoteObject registers the fresh object with the reader as soon as it
                            // exists, before any of its fields are filled. The reader's object
                            // tracking therefore sees it at the point of creation.
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            var __xres = source.ReadString();
                            // A null result does not overwrite whatever ContentType the
                            // merged-into instance already held. A non-null string, including an
                            // empty one, replaces it.
                            if (__xres != null)
                            {
                                instance.ContentType = __xres;
                            }

                            break;
                        }
                    case 2:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            var __xres = source.ReadString();
                            if (__xres != null)
                            {
                                instance.ContentId = __xres;
                            }

                            break;
                        }
                    case 3:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        // Quantity is assigned directly with no null test. A second field 3 in the
                        // same message therefore overwrites the first: fields 3 = 2 then 3 = 5
                        // leave Quantity at 5.
                        instance.Quantity = source.ReadInt32();
                        break;
                    // An unknown field number still forces creation of the object, so a message
                    // made only of unrecognised fields yields an empty DTO rather than null.
                    default:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        // SkipField uses the wire type from the header just read to step over the
                        // payload. This keeps the reader positioned on the next header when the
                        // sender has fields this reader does not define.
                        source.SkipField();
                        break;
                }
            }

            // Reached when the sub-item had no fields at all, for example a zero-length payload.
            // An uninitialized DTO is still produced and noted, so callers that add the result to
            // a list never receive null.
            if (instance is null)
            {
                global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }

        /// <summary>
        /// Serializes the Message wrapper, whose only encoded member is Body. Body becomes field 1
        /// as a nested, length-prefixed StoreBundleItemDto. Any other state on the wrapper is not
        /// written.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> instance, global::ProtoBuf.ProtoWriter dest)
        {
            if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>), instance.GetType());
            }

            {
                // A null Body writes nothing, so the encoded wrapper is zero bytes long. Reading
                // that back produces a wrapper whose Body stays null.
                var __value = instance.Body;
                if (__value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    // StartSubItem and EndSubItem must be paired around the nested Write. The
                    // token lets the writer fill in the length prefix that the String wire type
                    // requires once the body's size is known.
                    var writeToken = global::ProtoBuf.ProtoWriter.StartSubItem(__value, dest);
                    // Overload resolution on the static type of Body picks the StoreBundleItemDto
                    // writer above, so its exact-type check applies to the body as well.
                    Write(__value, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(writeToken, dest);
                }
            }
        }

        /// <summary>
        /// Reads a Message&lt;StoreBundleItemDto&gt; by decoding field 1 as a nested
        /// StoreBundleItemDto and skipping every other field. Like the DTO readers, it creates the
        /// wrapper on demand and never returns null.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {

                switch (fieldNumber)
                {
                    case 1:

                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // The existing Body is passed down so that a repeated field 1 merges
                            // into the same body object instead of discarding fields gathered from
                            // an earlier occurrence.
                            var __xres = instance.Body;
                            // StartSubItem reads the length prefix and limits the reader to that
                            // many bytes. The nested Read therefore sees end-of-fields at the
                            // body's boundary instead of running on into the wrapper's later
                            // fields.
                            var readToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var __xsub = Read(__xres, source);
                            // EndSubItem must follow the nested Read before the outer loop
                            // resumes. It restores the outer boundary and checks that the body's
                            // bytes were consumed.
                            global::ProtoBuf.ProtoReader.EndSubItem(readToken, source);
                            __xres = __xsub;
                            if (__xres != null)
                            {
                                instance.Body = __xres;
                            }

                            break;
                        }
                    // Any field other than 1 is skipped. The wrapper is still created first, so a
                    // message containing only unknown fields decodes to a wrapper with a null
                    // Body.
                    default:

                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        source.SkipField();
                        break;
                }
            }

            // An empty wrapper payload reaches this branch and yields a wrapper object with Body
            // left at its default.
            if (instance is null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }

        /// <summary>
        /// Writes each element of Items as its own field-1 entry, each holding one length-prefixed
        /// StoreBundleItemDto. The list is not packed. With three items the output is three
        /// consecutive 0x0A headers, each followed by its length and body.
        /// </summary>
        private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto instance, global::ProtoBuf.ProtoWriter dest)
        {
            if (instance.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto), instance.GetType());
            }

            {
                var __value = instance.Items;
                // Null and empty lists both produce no bytes. The reader cannot distinguish them,
                // so an empty list reads back as whatever Items the target already held, which is
                // null on a freshly created object.
                if (__value != null)
                {
                    foreach (var __item in __value)
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                        var writeToken = global::ProtoBuf.ProtoWriter.StartSubItem(__item, dest);
                        // Each element goes through the StoreBundleItemDto writer, so a null
                        // element or a derived element type fails inside that call.
                        Write(__item, dest);
                        global::ProtoBuf.ProtoWriter.EndSubItem(writeToken, dest);
                    }
                }
            }
        }
        /// <summary>
        /// Reads a StoreBundleRewardDto by gathering every field-1 entry into Items and skipping
        /// unknown fields. It returns the merged-into instance, or a new one when none was given.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto Read(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // Starting from the current Items means that decoding into an existing
                            // object appends to its list. If Items already holds 2 entries and the
                            // stream carries 3, the result has 5.
                            var __xres = instance.Items;
                            // This keeps the original list reference so the code can later decide
                            // whether the property needs to be assigned at all.
                            var __xvalue = __xres;
                            if (__xres == null)
                            {
                                // A new list is made only when the property is null. This is the
                                // only case in which the property is reassigned at the end of this
                                // block.
                                __xres = new global::System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>();
                            }
                            global::System.Collections.Generic.ICollection<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto> __xvaluecol = __xres;
                            // The number of the field that opened this case is saved so the inner
                            // loop can keep consuming entries that carry the same number.
                            int __xfieldNumber = source.FieldNumber;
                            // The first entry's header has already been read by the outer loop, so
                            // a do-while reads at least one element before checking for more.
                            do
                            {
                                global::ProtoBuf.SubItemToken readToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                // Passing null makes each element a brand-new object. Elements are
                                // never merged into existing list entries.
                                var __xsub = Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto)null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(readToken, source);
                                __xvaluecol.Add(__xsub);
                            }
                            while (source.TryReadFieldHeader(__xfieldNumber));
                            // If a fresh list was created, it differs from the saved reference and
                            // must be stored into Items. If the existing list was appended to in
                            // place, the property already points at it.
                            if (!object.ReferenceEquals(__xvalue, __xvaluecol))
                            {
                                __xres = (global::System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleItemDto>)__xvaluecol;
                            }
                            else
                            {
                                // Clearing the local here stops the assignment below, so an
                                // in-place append leaves the Items property untouched.
                                __xres = null;
                            }
                            if (__xres != null)
                            {
                                instance.Items = __xres;
                            }

                            break;
                        }
                    // Unknown field numbers are skipped after the object is ensured to exist. A
                    // run of field-1 entries broken up by another field re-enters case 1, which
                    // then appends to the list already stored on the object.
                    default:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        source.SkipField();
                        break;
                }
            }

            // A reward with no entries at all comes back with Items null, since the uninitialized
            // object has no list and none is created here.
            if (instance is null)
            {
                global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }

        /// <summary>
        /// Wraps a StoreBundleRewardDto as field 1 of the Message, written as a length-delimited
        /// sub-item. This follows the same layout as the bundle-item wrapper.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> instance, global::ProtoBuf.ProtoWriter dest)
        {
            if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>), instance.GetType());
            }

            {
                var __value = instance.Body;
                // The body is written only when present, so a wrapper without a Body serializes to
                // zero bytes.
                if (__value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    var writeToken = global::ProtoBuf.ProtoWriter.StartSubItem(__value, dest);
                    // This resolves to the StoreBundleRewardDto writer, which in turn writes each
                    // item through the StoreBundleItemDto writer. The result nests three levels of
                    // length prefixes.
                    Write(__value, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(writeToken, dest);
                }
            }
        }

        /// <summary>
        /// Decodes the reward wrapper. Field 1 becomes the Body via the StoreBundleRewardDto
        /// reader, and other fields are discarded.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // The current Body is handed down, so a second field 1 appends its
                            // items to the same reward's Items list instead of replacing the
                            // reward.
                            var __xres = instance.Body;
                            var readToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // The nested read is bounded by the sub-item length set up just before
                            // it. The reward reader's loop therefore stops at the end of this
                            // body.
                            var __xsub = Read(__xres, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(readToken, source);
                            __xres = __xsub;
                            if (__xres != null)
                            {
                                instance.Body = __xres;
                            }

                            break;
                        }
                    // Unrecognised wrapper fields are skipped without affecting Body.
                    default:

                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        source.SkipField();
                        break;
                }
            }

            // A wrapper with an empty payload is still returned as an object, with Body null.
            if (instance is null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreBundleRewardDto>));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }

        /// <summary>
        /// Writes a StoreDto as a series of field-1 entries, one length-prefixed StoreSectionDto
        /// per section, followed by Id as field 2. On read, fields are matched by number, so this
        /// write order is not required for decoding.
        /// </summary>
        private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto instance, global::ProtoBuf.ProtoWriter dest)
        {
            if (instance.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto), instance.GetType());
            }

            {
                var __value = instance.Sections;
                // A null or empty Sections list writes no entries. On read, Sections then stays
                // null on a new object.
                if (__value != null)
                {
                    foreach (var __item in __value)
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                        var writeToken = global::ProtoBuf.ProtoWriter.StartSubItem(__item, dest);
                        // Each section is written through the StoreSectionDto overload of Write,
                        // bracketed by a sub-item token so that its length prefix can be written.
                        Write(__item, dest);
                        global::ProtoBuf.ProtoWriter.EndSubItem(writeToken, dest);
                    }
                }
            }

            {
                // Id is skipped when null, so a store without an Id encodes only its sections.
                var __value = instance.Id;
                if (__value != null)
                {
                    // Header (2 << 3) | 2 = 18, which is 0x12, followed by the string's length and
                    // bytes.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.ProtoWriter.WriteString(__value, dest);
                }
            }
        }

        /// <summary>
        /// Reads a StoreDto, collecting field-1 entries into Sections and taking field 2 as Id.
        /// Unknown fields are skipped, and the method returns a non-null object even for an empty
        /// payload.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Dtos.StoreDto Read(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {

                switch (fieldNumber)
                {
                    case 1:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // An existing Sections list is appended to in place. A null one is
                            // replaced by a new list that is assigned back at the end.
                            var __xres = instance.Sections;
                            var __xvalue = __xres;
                            if (__xres == null)
                            {
                                __xres = new global::System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>();
                            }
                            global::System.Collections.Generic.ICollection<global::FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto> __xvaluecol = __xres;
                            // The outer loop has already consumed the header that led into this
                            // case, so its field number is read back from the reader to drive the
                            // inner loop.
                            int __xfieldNumber = source.FieldNumber;
                            do
                            {
                                global::ProtoBuf.SubItemToken readToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                // Each section is read with a null instance, so every entry adds a
                                // new element. Two entries in the stream always give two list
                                // elements.
                                var __xsub = Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto)null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(readToken, source);
                                __xvaluecol.Add(__xsub);
                            }
                            while (source.TryReadFieldHeader(__xfieldNumber));
                            // A reference comparison tells whether the list was created here. Only
                            // a new list has to be written back to Sections.
                            if (!object.ReferenceEquals(__xvalue, __xvaluecol))
                            {
                                __xres = (global::System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreSectionDto>)__xvaluecol;
                            }
                            else
                            {
                                __xres = null;
                            }
                            if (__xres != null)
                            {
                                instance.Sections = __xres;
                            }

                            break;
                        }
                    // Field 2 carries Id. It may arrive before, after or between the section
                    // entries.
                    case 2:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // When Id appears more than once, the last non-null value read is
                            // kept.
                            var __xres = source.ReadString();
                            if (__xres != null)
                            {
                                instance.Id = __xres;
                            }

                            break;
                        }
                    // Unknown fields are skipped. The store object is created first, so it exists
                    // even if no known field is ever seen.
                    default:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoreDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        source.SkipField();
                        break;
                }
            }

            // An empty StoreDto payload ends here, giving a store with Sections and Id both null.
            if (instance is null)
            {
                global::FallGuys.Store.Protocol.Client.Dtos.StoreDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoreDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoreDto));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }

        /// <summary>
        /// Wraps a StoreDto as field 1 of the Message, written as a length-delimited sub-item.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> instance, global::ProtoBuf.ProtoWriter dest)
        {
            if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>), instance.GetType());
            }

            {
                var __value = instance.Body;
                // When Body is null the wrapper emits nothing, and decoding it gives a wrapper
                // with a null Body.
                if (__value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    var writeToken = global::ProtoBuf.ProtoWriter.StartSubItem(__value, dest);
                    // This dispatches to the StoreDto writer. A derived StoreDto throws there
                    // through its exact-type check.
                    Write(__value, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(writeToken, dest);
                }
            }
        }
        /// <summary>
        /// Decodes the store wrapper by reading field 1 as a nested StoreDto and ignoring other
        /// fields.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // Merging into the existing Body means a repeated field 1 adds more
                            // sections to the same store, and a later Id replaces the earlier one.
                            var __xres = instance.Body;
                            var readToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var __xsub = Read(__xres, source);
                            // The sub-item token is closed before the loop reads the next wrapper
                            // header, restoring the reader's outer limit.
                            global::ProtoBuf.ProtoReader.EndSubItem(readToken, source);
                            __xres = __xsub;
                            if (__xres != null)
                            {
                                instance.Body = __xres;
                            }

                            break;
                        }
                    // Fields other than 1 are skipped. The wrapper object is still created.
                    default:

                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        source.SkipField();
                        break;
                }
            }

            // A wrapper with no fields decodes to an object with its Body left null.
            if (instance is null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }

        /// <summary>
        /// Writes StoresDto as one field-1 entry per StoreDto. Each entry is length-prefixed and
        /// holds that store's sections and Id.
        /// </summary>
        private static void Write(global::FallGuys.Store.Protocol.Client.Dtos.StoresDto instance, global::ProtoBuf.ProtoWriter dest)
        {
            if (instance.GetType() != typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoresDto))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoresDto), instance.GetType());
            }

            {
                var __value = instance.Stores;
                // If Stores is null or empty, nothing is written, and reading back leaves Stores
                // null on a fresh object.
                if (__value != null)
                {
                    foreach (var __item in __value)
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                        var writeToken = global::ProtoBuf.ProtoWriter.StartSubItem(__item, dest);
                        // Each store goes through the StoreDto writer, which writes its sections
                        // through the StoreSectionDto writer.
                        Write(__item, dest);
                        global::ProtoBuf.ProtoWriter.EndSubItem(writeToken, dest);
                    }
                }
            }
        }
        /// <summary>
        /// Reads a StoresDto, gathering each field-1 entry into Stores as a separate StoreDto.
        /// Unknown fields are skipped, and the result is never null.
        /// </summary>
        private static global::FallGuys.Store.Protocol.Client.Dtos.StoresDto Read(global::FallGuys.Store.Protocol.Client.Dtos.StoresDto instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoresDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoresDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoresDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // Decoding into an object whose Stores list already exists appends to
                            // that list. With 1 existing store and 2 in the stream, Stores ends
                            // with 3.
                            var __xres = instance.Stores;
                            var __xvalue = __xres;
                            if (__xres == null)
                            {
                                __xres = new global::System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>();
                            }
                            global::System.Collections.Generic.ICollection<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto> __xvaluecol = __xres;
                            // The current field number, 1 here, is kept so that consecutive store
                            // entries are consumed without going back through the switch.
                            int __xfieldNumber = source.FieldNumber;
                            do
                            {
                                global::ProtoBuf.SubItemToken readToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                // Each store is decoded fresh from a null instance and added at
                                // the end of the list, preserving stream order.
                                var __xsub = Read((global::FallGuys.Store.Protocol.Client.Dtos.StoreDto)null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(readToken, source);
                                __xvaluecol.Add(__xsub);
                            }
                            while (source.TryReadFieldHeader(__xfieldNumber));
                            // Stores is assigned only when a new list was created above. An
                            // existing list was already filled in place through the collection
                            // reference.
                            if (!object.ReferenceEquals(__xvalue, __xvaluecol))
                            {
                                __xres = (global::System.Collections.Generic.List<global::FallGuys.Store.Protocol.Client.Dtos.StoreDto>)__xvaluecol;
                            }
                            else
                            {
                                __xres = null;
                            }
                            if (__xres != null)
                            {
                                instance.Stores = __xres;
                            }

                            break;
                        }
                    // Unknown top-level fields are skipped after the StoresDto is created, keeping
                    // the reader aligned on the next header.
                    default:

                        if (instance is null)
                        {
                            global::FallGuys.Store.Protocol.Client.Dtos.StoresDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoresDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoresDto));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        source.SkipField();
                        break;
                }
            }

            // An empty payload produces a StoresDto whose Stores is null, not an empty list.
            if (instance is null)
            {
                global::FallGuys.Store.Protocol.Client.Dtos.StoresDto created = (global::FallGuys.Store.Protocol.Client.Dtos.StoresDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Store.Protocol.Client.Dtos.StoresDto));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }

        /// <summary>
        /// Wraps a StoresDto as field 1 of the Message, written as a length-delimited sub-item.
        /// This is the outermost layer of the chain: wrapper, list of stores, sections.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto> instance, global::ProtoBuf.ProtoWriter dest)
        {
            if (instance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>), instance.GetType());
            }

            {
                var __value = instance.Body;
                // A null Body produces an empty encoding for the whole wrapper.
                if (__value != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    var writeToken = global::ProtoBuf.ProtoWriter.StartSubItem(__value, dest);
                    // Resolves to the StoresDto writer, which nests a length prefix for each store
                    // inside this body's own prefix.
                    Write(__value, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(writeToken, dest);
                }
            }
        }

        /// <summary>
        /// Decodes the outermost stores wrapper by reading field 1 through the StoresDto reader and
        /// skipping anything else.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto> instance, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        {
                            // The existing Body is reused, so a repeated field 1 appends its
                            // stores to the same Stores list instead of starting a new collection.
                            var __xres = instance.Body;
                            var readToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // The nested reader stops at this body's length limit and returns the
                            // same object it was given, or a new StoresDto when Body was null.
                            var __xsub = Read(__xres, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(readToken, source);
                            __xres = __xsub;
                            if (__xres != null)
                            {
                                instance.Body = __xres;
                            }

                            break;
                        }
                    // Unknown wrapper fields are stepped over with SkipField. The wrapper is
                    // created even if no field 1 ever arrives.
                    default:

                        if (instance is null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(created, source);
                            instance = created;
                        }
                        source.SkipField();
                        break;
                }
            }

            // An empty wrapper payload still yields a wrapper object, with Body null.
            if (instance is null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto> created = (global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Store.Protocol.Client.Dtos.StoresDto>));
                global::ProtoBuf.ProtoReader.NoteObject(created, source);
                return created;
            }
            return instance;
        }
    }
