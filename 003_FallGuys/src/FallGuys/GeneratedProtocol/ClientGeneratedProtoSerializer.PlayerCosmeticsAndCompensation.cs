/*
 * Converts player cosmetics and compensation records to and from the protobuf wire format, working
 * directly with protobuf-net's ProtoReader and ProtoWriter inside a TypeModel subclass. Write
 * overloads emit a type's fields by number, and Read overloads merge incoming fields into a given
 * instance or create one. Message<T> envelopes carry their payload as nested field 1. The
 * overloads call one another by parameter type, so writing a Message<AdminPlayerCompensationDto>
 * passes through AdminPlayerCompensationDto, each PlayerContentHistoryDto and each
 * PlayerContentMetadataDto. Each nested value sits between StartSubItem and EndSubItem, which
 * bound its bytes on the wire.
 */
using FallGuys.Player.Protocol.Client.Cosmetics;
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Merges an UpdateFavouriteCosmeticsCommand from the current sub-item into obj, or into a
        /// fresh instance when obj is null, and returns it. Field 1 fills FavouriteCosmeticsAdded,
        /// field 2 fills FavouriteCosmeticsRemoved, and any other field is skipped. The result is
        /// never null, even for an empty sub-item.
        /// </summary>
        private static UpdateFavouriteCosmeticsCommand Read(UpdateFavouriteCosmeticsCommand obj, ProtoReader reader)
        {
            int field;
            // ReadFieldHeader returns 0 at the end of the current sub-item or stream, which ends
            // the loop; a positive value is the number of the field whose header was just
            // consumed.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 1)
                {
                    // The instance is created lazily on the first field, so a caller-supplied obj
                    // is merged into rather than replaced.
                    if (obj == null)
                    {
                        UpdateFavouriteCosmeticsCommand object2;
                        // GetUninitializedObject builds the object without running any constructor
                        // or field initializer. Collection properties therefore start as null and
                        // are created below only when their field appears.
                        object2 = (UpdateFavouriteCosmeticsCommand)(Object)BclHelpers.GetUninitializedObject(typeof(UpdateFavouriteCosmeticsCommand));
                        // Registers the new instance with the reader for protobuf-net's object
                        // tracking before any of its fields are read.
                        ProtoReader.NoteObject(object2, reader);
                        obj = object2;
                    }
                    HashSet<String> hashset;
                    // The existing set is also kept in a second variable, so the code can tell
                    // afterwards whether it had to create a new set.
                    hashset = obj.FavouriteCosmeticsAdded;
                    HashSet<String> hashset1;
                    hashset1 = hashset;
                    if (hashset == null)
                    {
                        // A new set uses the default string equality, which is ordinal and
                        // case-sensitive, so "Hat" and "hat" count as two entries.
                        hashset = new HashSet<String>();
                    }
                    int fieldNumber;
                    // Remembered so the loop below can keep reading while the next header repeats
                    // the same field number.
                    fieldNumber = reader.FieldNumber;
                    // The strings arrive as an unpacked repeated field, in which every element
                    // carries its own header. The do/while first reads the element whose header
                    // was already consumed. TryReadFieldHeader then consumes the next header only
                    // if it repeats this field, and leaves any other header for the outer loop.
                    do
                    {
                        // Duplicate strings collapse here: entries "a", "a", "b" leave a set of
                        // two. If field 1 entries are not contiguous, the later run re-enters this
                        // branch and adds to the same set, because the property was already
                        // assigned on the first pass.
                        hashset.Add(reader.ReadString());
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // If the set already existed, the elements were added in place and the
                    // property is left alone. Only a newly created set is assigned back through
                    // the setter.
                    hashset1 = hashset1 == hashset ? null : hashset;
                    if (hashset1 != (Object)null)
                    {
                        obj.FavouriteCosmeticsAdded = hashset1;
                    }
                    continue;
                }
                else if (field == 2)
                {
                    // Same steps as field 1, applied to FavouriteCosmeticsRemoved. The two sets
                    // are filled independently, so one string can end up in both.
                    if (obj == null)
                    {
                        UpdateFavouriteCosmeticsCommand object5;
                        object5 = (UpdateFavouriteCosmeticsCommand)(Object)BclHelpers.GetUninitializedObject(typeof(UpdateFavouriteCosmeticsCommand));
                        ProtoReader.NoteObject(object5, reader);
                        obj = object5;
                    }
                    HashSet<String> hashset2;
                    hashset2 = obj.FavouriteCosmeticsRemoved;
                    HashSet<String> hashset3;
                    hashset3 = hashset2;
                    if (hashset2 == null)
                    {
                        hashset2 = new HashSet<String>();
                    }
                    int fieldNumber;
                    fieldNumber = reader.FieldNumber;
                    do
                    {
                        hashset2.Add(reader.ReadString());
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    hashset3 = hashset3 == hashset2 ? null : hashset2;
                    if (hashset3 != (Object)null)
                    {
                        obj.FavouriteCosmeticsRemoved = hashset3;
                    }
                    continue;
                }
                // Unknown field numbers are skipped rather than rejected, but an instance is
                // created first so the return value is still non-null.
                if (obj == null)
                {
                    UpdateFavouriteCosmeticsCommand object8;
                    object8 = (UpdateFavouriteCosmeticsCommand)(Object)BclHelpers.GetUninitializedObject(typeof(UpdateFavouriteCosmeticsCommand));
                    ProtoReader.NoteObject(object8, reader);
                    obj = object8;
                }
                reader.SkipField();
            }
            // Reached when the sub-item had no fields. The caller then gets a fresh instance whose
            // sets are null, or its own obj back unchanged.
            if (obj == null)
            {
                UpdateFavouriteCosmeticsCommand object10;
                object10 = (UpdateFavouriteCosmeticsCommand)(Object)BclHelpers.GetUninitializedObject(typeof(UpdateFavouriteCosmeticsCommand));
                ProtoReader.NoteObject(object10, reader);
                obj = object10;
            }
            return obj;
        }
        /// <summary>
        /// Writes the envelope. Only Body is emitted, as nested field 1, and it is written through
        /// the UpdateFavouriteCosmeticsCommand overload.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand> obj, ProtoWriter writer)
        {
            // The type check is exact, so a subclass of the envelope throws through
            // ThrowUnexpectedSubtype instead of being written as its base type.
            if (((Object)obj).GetType() != typeof(Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>), ((Object)obj).GetType());
            }
            {
                UpdateFavouriteCosmeticsCommand body;
                body = obj.Body;
                // A null Body writes nothing and leaves an empty envelope message. Reading that
                // message back into a fresh envelope leaves Body at its default of null.
                if (body != (Object)null)
                {
                    // WireType.String marks a length-prefixed value, which nested messages use
                    // just as strings do.
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token;
                    // StartSubItem and EndSubItem bracket the nested write so the writer can
                    // prefix the body with its length. Each token must be ended, innermost first,
                    // before the enclosing item continues.
                    token = ProtoWriter.StartSubItem(body, writer);
                    Write(body, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        /// <summary>
        /// Reads the envelope. Field 1 is the body, other fields are skipped, and the result is
        /// never null.
        /// </summary>
        private static Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand> Read(Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 1)
                {
                    if (obj == null)
                    {
                        Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand> object1;
                        object1 = (Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>));
                        ProtoReader.NoteObject(object1, reader);
                        obj = object1;
                    }
                    UpdateFavouriteCosmeticsCommand bodyValue;
                    // The current Body is passed to the nested Read, so a second field 1 in the
                    // same envelope merges into the first body instead of replacing it.
                    bodyValue = obj.Body;
                    SubItemToken token;
                    // StartSubItem limits the nested Read to the body's bytes, so its
                    // ReadFieldHeader returns 0 at the body's end. EndSubItem then returns the
                    // reader to the envelope's own fields.
                    token = ProtoReader.StartSubItem(reader);
                    UpdateFavouriteCosmeticsCommand body;
                    body = Read(bodyValue, reader);
                    ProtoReader.EndSubItem(token, reader);
                    UpdateFavouriteCosmeticsCommand body1;
                    body1 = body;
                    // The nested Read never returns null, so Body is set whenever field 1 is
                    // present.
                    if (body1 != (Object)null)
                    {
                        obj.Body = body1;
                    }
                    continue;
                }
                // Unknown envelope fields are skipped after making sure an envelope exists to
                // return.
                if (obj == null)
                {
                    Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand> object5;
                    object5 = (Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>));
                    ProtoReader.NoteObject(object5, reader);
                    obj = object5;
                }
                reader.SkipField();
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand> object8;
                object8 = (Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<UpdateFavouriteCosmeticsCommand>));
                ProtoReader.NoteObject(object8, reader);
                obj = object8;
            }
            return obj;
        }
        /// <summary>
        /// Writes an UpperCostumePieceDto as up to three fields: Item as nested field 1 when
        /// present, EarnedAt as field 2 and IsFavourite as field 3.
        /// </summary>
        private static void Write(UpperCostumePieceDto obj, ProtoWriter writer)
        {
            if (((Object)obj).GetType() != typeof(UpperCostumePieceDto))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(UpperCostumePieceDto), ((Object)obj).GetType());
            }
            {
                Catapult.Modules.Items.Protocol.Dtos.ItemDto item;
                item = obj.Item;
                // A null Item is left off the wire. On reading, an absent Item leaves whatever
                // Item the target instance already had.
                if (item != (Object)null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token;
                    token = ProtoWriter.StartSubItem(item, writer);
                    // The ItemDto overload writes between the sub-item tokens, so the length
                    // prefix covers exactly the item's own fields.
                    Write(item, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
            {
                DateTime earnedAt;
                earnedAt = obj.EarnedAt;
                // EarnedAt is written unconditionally, even when it holds the default DateTime. It
                // uses a length-prefixed header because BclHelpers.WriteDateTime encodes the date
                // as its own small nested message.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                BclHelpers.WriteDateTime(earnedAt, writer);
            }
            {
                bool isFavourite;
                isFavourite = obj.IsFavourite;
                // The flag is a varint and is also always written, so false is sent explicitly
                // rather than left out.
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteBoolean(isFavourite, writer);
            }
        }
        /// <summary>
        /// Reads an UpperCostumePieceDto by setting Item, EarnedAt and IsFavourite from fields 1 to
        /// 3 and skipping all other fields. The result is never null.
        /// </summary>
        private static UpperCostumePieceDto Read(UpperCostumePieceDto obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 1)
                {
                    if (obj == null)
                    {
                        UpperCostumePieceDto object3;
                        object3 = (UpperCostumePieceDto)(Object)BclHelpers.GetUninitializedObject(typeof(UpperCostumePieceDto));
                        ProtoReader.NoteObject(object3, reader);
                        obj = object3;
                    }
                    Catapult.Modules.Items.Protocol.Dtos.ItemDto item1;
                    item1 = obj.Item;
                    SubItemToken token;
                    token = ProtoReader.StartSubItem(reader);
                    Catapult.Modules.Items.Protocol.Dtos.ItemDto item;
                    // The current Item is passed in, so repeated field 1 data merges into a single
                    // ItemDto rather than the last one replacing it.
                    item = Read(item1, reader);
                    ProtoReader.EndSubItem(token, reader);
                    Catapult.Modules.Items.Protocol.Dtos.ItemDto item2;
                    item2 = item;
                    if (item2 != (Object)null)
                    {
                        obj.Item = item2;
                    }
                    continue;
                }
                else if (field == 2)
                {
                    if (obj == null)
                    {
                        UpperCostumePieceDto object7;
                        object7 = (UpperCostumePieceDto)(Object)BclHelpers.GetUninitializedObject(typeof(UpperCostumePieceDto));
                        ProtoReader.NoteObject(object7, reader);
                        obj = object7;
                    }
                    DateTime earnedAt;
                    // ReadDateTime decodes the nested value that WriteDateTime produced. For this
                    // scalar and for the flag in field 3, a later occurrence of the field
                    // overwrites an earlier one.
                    earnedAt = BclHelpers.ReadDateTime(reader);
                    obj.EarnedAt = earnedAt;
                    continue;
                }
                else if (field == 3)
                {
                    if (obj == null)
                    {
                        UpperCostumePieceDto object10;
                        object10 = (UpperCostumePieceDto)(Object)BclHelpers.GetUninitializedObject(typeof(UpperCostumePieceDto));
                        ProtoReader.NoteObject(object10, reader);
                        obj = object10;
                    }
                    bool isFavourite;
                    isFavourite = reader.ReadBoolean();
                    obj.IsFavourite = isFavourite;
                    continue;
                }
                if (obj == null)
                {
                    UpperCostumePieceDto object13;
                    object13 = (UpperCostumePieceDto)(Object)BclHelpers.GetUninitializedObject(typeof(UpperCostumePieceDto));
                    ProtoReader.NoteObject(object13, reader);
                    obj = object13;
                }
                reader.SkipField();
            }
            // An empty sub-item with a null obj yields an instance with Item null, EarnedAt at its
            // default and IsFavourite false.
            if (obj == null)
            {
                UpperCostumePieceDto object15;
                object15 = (UpperCostumePieceDto)(Object)BclHelpers.GetUninitializedObject(typeof(UpperCostumePieceDto));
                ProtoReader.NoteObject(object15, reader);
                obj = object15;
            }
            return obj;
        }
        /// <summary>
        /// Envelope writer for UpperCostumePieceDto. It uses the same exact-type check and
        /// body-as-field-1 layout as the other envelopes.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<UpperCostumePieceDto> obj, ProtoWriter writer)
        {
            if (((Object)obj).GetType() != typeof(Catapult.Protocol.Message<UpperCostumePieceDto>))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<UpperCostumePieceDto>), ((Object)obj).GetType());
            }
            {
                UpperCostumePieceDto body;
                body = obj.Body;
                if (body != (Object)null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token;
                    token = ProtoWriter.StartSubItem(body, writer);
                    Write(body, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        /// <summary>
        /// Envelope reader for UpperCostumePieceDto. It merges into the existing Body the same way
        /// the other envelope readers do.
        /// </summary>
        private static Catapult.Protocol.Message<UpperCostumePieceDto> Read(Catapult.Protocol.Message<UpperCostumePieceDto> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 1)
                {
                    if (obj == null)
                    {
                        Catapult.Protocol.Message<UpperCostumePieceDto> object1;
                        object1 = (Catapult.Protocol.Message<UpperCostumePieceDto>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<UpperCostumePieceDto>));
                        ProtoReader.NoteObject(object1, reader);
                        obj = object1;
                    }
                    UpperCostumePieceDto bodyValue;
                    bodyValue = obj.Body;
                    SubItemToken token;
                    token = ProtoReader.StartSubItem(reader);
                    UpperCostumePieceDto body;
                    body = Read(bodyValue, reader);
                    // Closes the token opened above, returning the reader to the envelope level
                    // before the next header is read.
                    ProtoReader.EndSubItem(token, reader);
                    UpperCostumePieceDto body1;
                    body1 = body;
                    if (body1 != (Object)null)
                    {
                        obj.Body = body1;
                    }
                    continue;
                }
                if (obj == null)
                {
                    Catapult.Protocol.Message<UpperCostumePieceDto> object5;
                    object5 = (Catapult.Protocol.Message<UpperCostumePieceDto>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<UpperCostumePieceDto>));
                    ProtoReader.NoteObject(object5, reader);
                    obj = object5;
                }
                reader.SkipField();
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<UpperCostumePieceDto> object8;
                object8 = (Catapult.Protocol.Message<UpperCostumePieceDto>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<UpperCostumePieceDto>));
                ProtoReader.NoteObject(object8, reader);
                obj = object8;
            }
            return obj;
        }
        /// <summary>
        /// Writes AdminPlayerCompensationDto as repeated field 1, with one nested
        /// PlayerContentHistoryDto per list entry, in list order.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto obj, ProtoWriter writer)
        {
            if (((Object)obj).GetType() != typeof(FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto), ((Object)obj).GetType());
            }
            {
                List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> contentHistory;
                contentHistory = obj.ContentHistory;
                // A null list and an empty list both write nothing, so after a round trip into a
                // fresh instance both come back as null.
                if (contentHistory != (Object)null)
                {
                    List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>.Enumerator enumerator;
                    enumerator = contentHistory.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        {
                            FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto classInstance;
                            classInstance = enumerator.Current;
                            // Each element gets its own header and length prefix, which is the
                            // unpacked layout that the reader's do/while expects. A null element
                            // reaches the element overload's GetType call and throws.
                            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                            SubItemToken token;
                            token = ProtoWriter.StartSubItem(classInstance, writer);
                            Write(classInstance, writer);
                            ProtoWriter.EndSubItem(token, writer);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads AdminPlayerCompensationDto by appending every field 1 entry to ContentHistory and
        /// skipping all other fields. The result is never null.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto Read(FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 1)
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto object1;
                        object1 = (FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto)(Object)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto));
                        ProtoReader.NoteObject(object1, reader);
                        obj = object1;
                    }
                    List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> list;
                    list = obj.ContentHistory;
                    List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> list1;
                    list1 = list;
                    // When obj was created here, ContentHistory starts null, so a list is created
                    // only once the first field 1 entry arrives.
                    if (list == null)
                    {
                        list = new List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>();
                    }
                    int fieldNumber;
                    fieldNumber = reader.FieldNumber;
                    do
                    {
                        {
                            List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> list2;
                            list2 = list;
                            SubItemToken token;
                            token = ProtoReader.StartSubItem(reader);
                            FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto nameValueItem;
                            // Each element is read into a new instance, with null as the target,
                            // so incoming entries are never merged with earlier ones. Existing
                            // entries stay, and new entries are appended after them.
                            nameValueItem = Read((FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto)null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list2.Add(nameValueItem);
                        }
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // Same check as for the cosmetics sets: only a list created above is assigned
                    // back, because an existing list was already appended to in place. Reading two
                    // entries into an obj that already holds two leaves four.
                    list1 = list1 == list ? null : list;
                    if (list1 != (Object)null)
                    {
                        obj.ContentHistory = list1;
                    }
                    continue;
                }
                if (obj == null)
                {
                    FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto object7;
                    object7 = (FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto)(Object)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto));
                    ProtoReader.NoteObject(object7, reader);
                    obj = object7;
                }
                reader.SkipField();
            }
            if (obj == null)
            {
                FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto object9;
                object9 = (FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto)(Object)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto));
                ProtoReader.NoteObject(object9, reader);
                obj = object9;
            }
            return obj;
        }
        /// <summary>
        /// Envelope writer for AdminPlayerCompensationDto. A null Body leaves the envelope with no
        /// fields.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> obj, ProtoWriter writer)
        {
            if (((Object)obj).GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>), ((Object)obj).GetType());
            }
            {
                FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto body;
                body = obj.Body;
                if (body != (Object)null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token;
                    token = ProtoWriter.StartSubItem(body, writer);
                    Write(body, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        /// <summary>
        /// Envelope reader for AdminPlayerCompensationDto. Because the body is merged, two field 1
        /// bodies in one envelope produce a single ContentHistory holding the entries of both.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 1)
                {
                    if (obj == null)
                    {
                        Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> object1;
                        object1 = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>));
                        ProtoReader.NoteObject(object1, reader);
                        obj = object1;
                    }
                    FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto bodyValue;
                    bodyValue = obj.Body;
                    SubItemToken token;
                    token = ProtoReader.StartSubItem(reader);
                    FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto body;
                    body = Read(bodyValue, reader);
                    ProtoReader.EndSubItem(token, reader);
                    FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto body1;
                    body1 = body;
                    if (body1 != (Object)null)
                    {
                        obj.Body = body1;
                    }
                    continue;
                }
                if (obj == null)
                {
                    Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> object5;
                    object5 = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>));
                    ProtoReader.NoteObject(object5, reader);
                    obj = object5;
                }
                reader.SkipField();
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto> object8;
                object8 = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>)(Object)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.AdminPlayerCompensationDto>));
                ProtoReader.NoteObject(object8, reader);
                obj = object8;
            }
            return obj;
        }
        /// <summary>
        /// Writes a PlayerContentHistoryDto: Timestamp as field 1, then each Metadata entry as
        /// nested field 2.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto obj, ProtoWriter writer)
        {
            if (((Object)obj).GetType() != typeof(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto), ((Object)obj).GetType());
            }
            {
                DateTime timestamp;
                timestamp = obj.Timestamp;
                // Timestamp is written even when it holds the default DateTime, so field 1 is
                // always present on the wire.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                BclHelpers.WriteDateTime(timestamp, writer);
            }
            {
                List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto> metadata;
                metadata = obj.Metadata;
                // Metadata entries follow in list order as separate field 2 items. A null or empty
                // list writes none, and a null entry throws in the element overload's type check.
                if (metadata != (Object)null)
                {
                    List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto>.Enumerator enumerator;
                    enumerator = metadata.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        {
                            FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto item;
                            item = enumerator.Current;
                            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                            SubItemToken token;
                            token = ProtoWriter.StartSubItem(item, writer);
                            Write(item, writer);
                            ProtoWriter.EndSubItem(token, writer);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads a PlayerContentHistoryDto. Field 1 sets Timestamp, with the last occurrence
        /// winning, and field 2 appends to Metadata. The result is never null.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto Read(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto obj, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 1)
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto object3;
                        object3 = (FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto)(Object)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto));
                        ProtoReader.NoteObject(object3, reader);
                        obj = object3;
                    }
                    DateTime timestamp;
                    timestamp = BclHelpers.ReadDateTime(reader);
                    obj.Timestamp = timestamp;
                    continue;
                }
                else if (field == 2)
                {
                    if (obj == null)
                    {
                        FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto object14;
                        object14 = (FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto)(Object)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto));
                        ProtoReader.NoteObject(object14, reader);
                        obj = object14;
                    }
                    List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto> list;
                    list = obj.Metadata;
                    List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto> list1;
                    list1 = list;
                    if (list == null)
                    {
                        list = new List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto>();
                    }
                    int fieldNumber;
                    fieldNumber = reader.FieldNumber;
                    do
                    {
                        {
                            List<FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto> list2;
                            list2 = list;
                            SubItemToken token;
                            token = ProtoReader.StartSubItem(reader);
                            FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto item;
                            // Each metadata entry is read into a new instance and appended, so
                            // duplicates are kept and wire order is preserved.
                            item = Read((FallGuys.Player.Protocol.Client.Compensation.PlayerContentMetadataDto)null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list2.Add(item);
                        }
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // A newly created Metadata list is assigned back, while an existing one has
                    // already been appended to in place.
                    list1 = list1 == list ? null : list;
                    if (list1 != (Object)null)
                    {
                        obj.Metadata = list1;
                    }
                    continue;
                }
                if (obj == null)
                {
                    FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto object19;
                    object19 = (FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto)(Object)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto));
                    ProtoReader.NoteObject(object19, reader);
                    obj = object19;
                }
                reader.SkipField();
            }
            // An empty sub-item with a null obj yields an instance with a default Timestamp and a
            // null Metadata list.
            if (obj == null)
            {
                FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto object21;
                object21 = (FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto)(Object)BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto));
                ProtoReader.NoteObject(object21, reader);
                obj = object21;
            }
            return obj;
        }
        /// <summary>
        /// Wraps a PlayerContentHistoryDto as field 1 of its envelope, after checking the exact
        /// envelope type.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto> obj, ProtoWriter writer)
        {
            if (((Object)obj).GetType() != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto>), ((Object)obj).GetType());
            }
            {
                FallGuys.Player.Protocol.Client.Compensation.PlayerContentHistoryDto body;
                body = obj.Body;
                // A null Body writes nothing, leaving an envelope with no fields.
                if (body != (Object)null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token;
                    token = ProtoWriter.StartSubItem(body, writer);
                    Write(body, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }
