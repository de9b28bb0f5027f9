/*
 * Serializes and deserializes Catapult.Protocol.Result wrappers around several Symphony store DTOs
 * in the protobuf wire format, using protobuf-net's low-level ProtoWriter and ProtoReader. Each
 * wrapper is encoded as a small message with the body as field 1 and an ErrorDescription as field
 * 2, both length-delimited sub-messages, and each is left out when null. Every Write overload
 * opens a sub-item, hands the nested object to another Write overload of this partial class, and
 * closes the sub-item. Each Read overload mirrors this, merging incoming fields into the passed-in
 * wrapper or into one it allocates itself. The bundle bodies go through the SymphonyStoreBundleDto
 * overloads and are cast back afterwards, while purchase lines, rewards and season pass options go
 * through overloads of their own.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using Catapult.Protocol;
    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Emits the wrapper as protobuf fields, with the body first as field 1 and the error
        /// second as field 2. Both fields are written when both are non-null, and a wrapper with
        /// neither produces no bytes at all, which the matching Read turns back into an empty
        /// wrapper. instance itself must not be null, since its properties are read without a
        /// check.
        /// </summary>
        private static void Write(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto> instance, ProtoWriter writer)
        {
            // The body is not written by a CostumeSetBundleDto overload but through the
            // SymphonyStoreBundleDto one, so whatever that base overload writes is what ends up
            // inside field 1.
            global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto finalResult = instance.Body;
            if(finalResult != null)
            {
                // Field 1 with WireType.String is a length-delimited entry, so its tag works out
                // as (1 << 3) | 2 = 10.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // StartSubItem and EndSubItem must stay paired around the nested write; the token
                // ties the closing call to this block so the nested bytes form one
                // length-delimited value for field 1.
                SubItemToken token = ProtoWriter.StartSubItem(finalResult, writer);
                Write((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = instance.Error;
            if(finalResult1 != null)
            {
                // Field 2 gives a tag of (2 << 3) | 2 = 18. Writing it after the body is only the
                // emitting order, since Read accepts the two fields in either order.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult1, writer);
                // Resolves to the ErrorDescription overload by the static type of finalResult1.
                Write(finalResult1, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads field headers until ReadFieldHeader returns zero or less, which marks the end of
        /// the current message or sub-item. instance may be null or an existing wrapper, and with
        /// an existing one the incoming fields are merged into it and the same object is returned.
        /// The result is never null, because a wrapper is allocated on the first field of any kind,
        /// or after the loop if no field arrived.
        /// </summary>
        private static Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto> Read(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto> instance, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if(field!=1)
                {
                    if(field!=2)
                    {
                        // Unknown field numbers still force the wrapper into existence before
                        // being skipped, so a message holding only unrecognised fields yields an
                        // empty wrapper, not null.
                        if (instance == null)
                        {
                            // GetUninitializedObject builds the wrapper without running a
                            // constructor, so Body and Error start at their default null values.
                            // NoteObject then registers the new object with the reader for
                            // protobuf-net's tracking of objects created during this read.
                            var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>));
                            ProtoReader.NoteObject(dtoInstance, reader);
                            instance = dtoInstance;
                        }
                        // SkipField consumes the unrecognised value according to its wire type, so
                        // the next ReadFieldHeader starts at a real header.
                        reader.SkipField();
                        continue;
                    }
                    if(instance == null)
                    {
                        var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>));
                        ProtoReader.NoteObject(dtoInstance, reader);
                        instance = dtoInstance;
                    }
                    // The current Error is passed into the nested Read so that a repeated field 2
                    // merges into the object built by the earlier occurrence instead of replacing
                    // it.
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult = instance.Error;
                    // StartSubItem confines the nested Read to the length-delimited bytes of this
                    // field, and EndSubItem returns the reader to the enclosing wrapper message.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = Read(finalResult, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::Catapult.Protocol.Internal.ErrorDescription nextResult =  finalResult1;
                    // A null result leaves the existing Error in place, so a nested read that
                    // yields nothing cannot clear an error already held by the wrapper.
                    if(nextResult!=null)
                    {
                        instance.Error = nextResult;
                    }
                    continue;
                }
                if(instance == null)
                {
                    var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>));
                    ProtoReader.NoteObject(dtoInstance, reader);
                    instance = dtoInstance;
                }
                // The body is read through the SymphonyStoreBundleDto overload to mirror Write,
                // and the returned object is cast back to CostumeSetBundleDto, so the nested data
                // must produce that type for the cast to succeed.
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto finalResult2 = instance.Body;
                SubItemToken token1 = ProtoReader.StartSubItem(reader);
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto finalResult3 = (global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto)Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult2, reader);
                ProtoReader.EndSubItem(token1, reader);
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto nextResult1 =  finalResult3;
                // Trace: input holding only field 2 allocates the wrapper in the error branch and
                // fills Error, the loop then ends, and this assignment never runs, leaving Body
                // null.
                if(nextResult1!=null)
                {
                    instance.Body = nextResult1;
                }
            }
            // Reached only when the loop saw no header at all, such as a zero-length sub-item, and
            // the caller passed null. The empty input still produces a registered wrapper with
            // null Body and Error.
            if (instance == null)
            {
                instance = (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.CostumeSetBundleDto>));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }

        /// <summary>
        /// Same layout as the costume set wrapper: a DefaultBundleDto body in field 1 through the
        /// SymphonyStoreBundleDto overload and an ErrorDescription in field 2, each left out when
        /// null.
        /// </summary>
        private static void Write(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto> instance, ProtoWriter writer)
        {
            global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto finalResult = instance.Body;
            if(finalResult != null)
            {
                // The header is written only after the null check, so a missing body leaves no
                // trace in the output rather than an empty field 1.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult, writer);
                Write((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = instance.Error;
            if(finalResult1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // The token from this StartSubItem is a separate local from the body's token; each
                // block is closed by its own EndSubItem before the next field begins.
                SubItemToken token = ProtoWriter.StartSubItem(finalResult1, writer);
                Write(finalResult1, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Mirrors the CostumeSetBundleDto reader with DefaultBundleDto as the body type. Trace:
        /// bytes carrying field 1 twice allocate the wrapper on the first occurrence and read a
        /// body, then the second occurrence passes that body back in, so its fields are merged over
        /// the first rather than starting a fresh object.
        /// </summary>
        private static Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto> Read(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto> instance, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if(field!=1)
                {
                    if(field!=2)
                    {
                        // Allocation happens in each branch because any of the three paths may be
                        // the first one taken for a given message.
                        if (instance == null)
                        {
                            var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>));
                            ProtoReader.NoteObject(dtoInstance, reader);
                            instance = dtoInstance;
                        }
                        reader.SkipField();
                        continue;
                    }
                    if(instance == null)
                    {
                        var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>));
                        ProtoReader.NoteObject(dtoInstance, reader);
                        instance = dtoInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult = instance.Error;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Passing a null finalResult here lets the ErrorDescription overload decide
                    // how to create the error object, while a non-null one is filled in place.
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = Read(finalResult, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::Catapult.Protocol.Internal.ErrorDescription nextResult =  finalResult1;
                    if(nextResult!=null)
                    {
                        instance.Error = nextResult;
                    }
                    continue;
                }
                if(instance == null)
                {
                    var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>));
                    ProtoReader.NoteObject(dtoInstance, reader);
                    instance = dtoInstance;
                }
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto finalResult2 = instance.Body;
                SubItemToken token1 = ProtoReader.StartSubItem(reader);
                // Casting the null or existing body to SymphonyStoreBundleDto is legal for either
                // case; only the cast of the returned object back to DefaultBundleDto depends on
                // what the base overload produced.
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto finalResult3 = (global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto)Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult2, reader);
                ProtoReader.EndSubItem(token1, reader);
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto nextResult1 =  finalResult3;
                if(nextResult1!=null)
                {
                    instance.Body = nextResult1;
                }
            }
            // Empty input with a null instance still ends with a fresh wrapper here, keeping the
            // never-null result that callers of this overload can count on.
            if (instance == null)
            {
                instance = (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DefaultBundleDto>));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }

        /// <summary>
        /// Writes a DiscountBundleDto wrapper in the same two-field shape; the body goes through
        /// the SymphonyStoreBundleDto overload like the other bundle types in this file.
        /// </summary>
        private static void Write(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto> instance, ProtoWriter writer)
        {
            global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto finalResult = instance.Body;
            if(finalResult != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult, writer);
                Write((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = instance.Error;
            if(finalResult1 != null)
            {
                // The error block uses the same field number and wire type for every wrapper here,
                // so field 2 always holds an ErrorDescription whatever the body type.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult1, writer);
                Write(finalResult1, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reader for the DiscountBundleDto wrapper. Field 1 fills Body, field 2 fills Error, any
        /// other positive field number is skipped, and the loop stops when ReadFieldHeader reports
        /// no further field.
        /// </summary>
        private static Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto> Read(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto> instance, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if(field!=1)
                {
                    if(field!=2)
                    {
                        if (instance == null)
                        {
                            var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>));
                            ProtoReader.NoteObject(dtoInstance, reader);
                            instance = dtoInstance;
                        }
                        // After the skip the loop continues to the next header; the wrapper keeps
                        // whatever Body and Error it already had.
                        reader.SkipField();
                        continue;
                    }
                    if(instance == null)
                    {
                        var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>));
                        ProtoReader.NoteObject(dtoInstance, reader);
                        instance = dtoInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult = instance.Error;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The nested Read runs inside the sub-item opened on the line before, so it
                    // stops at the end of the error's bytes and cannot consume fields belonging to
                    // the wrapper.
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = Read(finalResult, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::Catapult.Protocol.Internal.ErrorDescription nextResult =  finalResult1;
                    if(nextResult!=null)
                    {
                        instance.Error = nextResult;
                    }
                    continue;
                }
                if(instance == null)
                {
                    var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>));
                    ProtoReader.NoteObject(dtoInstance, reader);
                    instance = dtoInstance;
                }
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto finalResult2 = instance.Body;
                SubItemToken token1 = ProtoReader.StartSubItem(reader);
                // The returned object is cast back to DiscountBundleDto, so field 1 must carry
                // data that the base bundle reader turns into that type.
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto finalResult3 = (global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto)Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult2, reader);
                ProtoReader.EndSubItem(token1, reader);
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto nextResult1 =  finalResult3;
                // A null body result keeps the previous Body, mirroring the error branch, so only
                // non-null reads change the wrapper.
                if(nextResult1!=null)
                {
                    instance.Body = nextResult1;
                }
            }
            if (instance == null)
            {
                instance = (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.DiscountBundleDto>));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }

        /// <summary>
        /// Unlike the bundle wrappers, the PurchaseLineDto body is written by an overload for its
        /// own type, with no cast to a base type. Otherwise the layout matches: body in field 1,
        /// error in field 2, nulls left out.
        /// </summary>
        private static void Write(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto> instance, ProtoWriter writer)
        {
            global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto finalResult = instance.Body;
            if(finalResult != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult, writer);
                // Overload resolution picks the PurchaseLineDto writer from the static type of
                // finalResult.
                Write(finalResult, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = instance.Error;
            if(finalResult1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult1, writer);
                Write(finalResult1, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads a PurchaseLineDto wrapper and returns it, never null. The body comes from the
        /// PurchaseLineDto reader directly, so no cast back is needed on the result.
        /// </summary>
        private static Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto> Read(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto> instance, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if(field!=1)
                {
                    if(field!=2)
                    {
                        if (instance == null)
                        {
                            var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>));
                            ProtoReader.NoteObject(dtoInstance, reader);
                            instance = dtoInstance;
                        }
                        // Unknown fields are skipped without changing Body or Error, so data
                        // carrying extra fields still reads into this wrapper.
                        reader.SkipField();
                        continue;
                    }
                    if(instance == null)
                    {
                        var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>));
                        ProtoReader.NoteObject(dtoInstance, reader);
                        instance = dtoInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult = instance.Error;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The existing Error, possibly null on the first occurrence, is the merge
                    // target for the nested read.
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = Read(finalResult, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::Catapult.Protocol.Internal.ErrorDescription nextResult =  finalResult1;
                    if(nextResult!=null)
                    {
                        instance.Error = nextResult;
                    }
                    continue;
                }
                if(instance == null)
                {
                    var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>));
                    ProtoReader.NoteObject(dtoInstance, reader);
                    instance = dtoInstance;
                }
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto finalResult2 = instance.Body;
                SubItemToken token1 = ProtoReader.StartSubItem(reader);
                // The current Body is handed in so the PurchaseLineDto reader can fill it in place
                // when field 1 appears more than once.
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto finalResult3 = Read(finalResult2, reader);
                ProtoReader.EndSubItem(token1, reader);
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto nextResult1 =  finalResult3;
                if(nextResult1!=null)
                {
                    instance.Body = nextResult1;
                }
            }
            // An empty message with a null instance still returns an allocated wrapper, so callers
            // need no null check on the result.
            if (instance == null)
            {
                instance = (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseLineDto>));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }

        /// <summary>
        /// Writes a RewardWithCostDto wrapper, body in field 1 through its own overload and error
        /// in field 2. A wrapper holding both emits both fields in that order.
        /// </summary>
        private static void Write(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto> instance, ProtoWriter writer)
        {
            global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto finalResult = instance.Body;
            if(finalResult != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult, writer);
                // Resolves to the RewardWithCostDto writer, so the layout of field 1 is whatever
                // that overload emits.
                Write(finalResult, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = instance.Error;
            if(finalResult1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult1, writer);
                Write(finalResult1, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reader for the RewardWithCostDto wrapper. Like the purchase line reader it calls the
        /// body's own overload, and like all readers here it merges into the passed-in wrapper when
        /// one is given.
        /// </summary>
        private static Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto> Read(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto> instance, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if(field!=1)
                {
                    if(field!=2)
                    {
                        if (instance == null)
                        {
                            var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>));
                            ProtoReader.NoteObject(dtoInstance, reader);
                            instance = dtoInstance;
                        }
                        // Skipping keeps the reader aligned for the following header; without it
                        // the unread value would be taken as the next field header.
                        reader.SkipField();
                        continue;
                    }
                    if(instance == null)
                    {
                        var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>));
                        ProtoReader.NoteObject(dtoInstance, reader);
                        instance = dtoInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult = instance.Error;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The nested ErrorDescription is read between StartSubItem and EndSubItem, and
                    // EndSubItem must run before the next header is read from the wrapper.
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = Read(finalResult, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::Catapult.Protocol.Internal.ErrorDescription nextResult =  finalResult1;
                    if(nextResult!=null)
                    {
                        instance.Error = nextResult;
                    }
                    continue;
                }
                if(instance == null)
                {
                    var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>));
                    ProtoReader.NoteObject(dtoInstance, reader);
                    instance = dtoInstance;
                }
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto finalResult2 = instance.Body;
                SubItemToken token1 = ProtoReader.StartSubItem(reader);
                // Passing the existing Body means a second field 1 updates the same
                // RewardWithCostDto object instead of creating a second one.
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto finalResult3 = Read(finalResult2, reader);
                ProtoReader.EndSubItem(token1, reader);
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto nextResult1 =  finalResult3;
                if(nextResult1!=null)
                {
                    instance.Body = nextResult1;
                }
            }
            // Registered through NoteObject like the objects allocated inside the loop, so an
            // empty message and a non-empty one produce wrappers created the same way.
            if (instance == null)
            {
                instance = (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.RewardWithCostDto>));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }

        /// <summary>
        /// Writes a SeasonPassBundleDto wrapper using the base SymphonyStoreBundleDto writer for
        /// the body, matching the other bundle types, with the error in field 2.
        /// </summary>
        private static void Write(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto> instance, ProtoWriter writer)
        {
            global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto finalResult = instance.Body;
            if(finalResult != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult, writer);
                // The cast only changes which overload is chosen; the object passed is still the
                // SeasonPassBundleDto held in Body.
                Write((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = instance.Error;
            if(finalResult1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult1, writer);
                Write(finalResult1, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }

        /// <summary>
        /// Reads a SeasonPassBundleDto wrapper, routing the body through the base bundle reader and
        /// casting the result back, with Error and unknown fields handled as in the other readers.
        /// </summary>
        private static Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto> Read(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto> instance, ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if(field!=1)
                {
                    if(field!=2)
                    {
                        if (instance == null)
                        {
                            var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>));
                            ProtoReader.NoteObject(dtoInstance, reader);
                            instance = dtoInstance;
                        }
                        // An unrecognised field does not end the loop; only a header value of zero
                        // or less does.
                        reader.SkipField();
                        continue;
                    }
                    if(instance == null)
                    {
                        var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>));
                        ProtoReader.NoteObject(dtoInstance, reader);
                        instance = dtoInstance;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult = instance.Error;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // A null Error is a valid input here and lets the ErrorDescription reader
                    // allocate the object.
                    global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = Read(finalResult, reader);
                    ProtoReader.EndSubItem(token, reader);
                    global::Catapult.Protocol.Internal.ErrorDescription nextResult =  finalResult1;
                    if(nextResult!=null)
                    {
                        instance.Error = nextResult;
                    }
                    continue;
                }
                if(instance == null)
                {
                    var dtoInstance= (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>));
                    ProtoReader.NoteObject(dtoInstance, reader);
                    instance = dtoInstance;
                }
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto finalResult2 = instance.Body;
                SubItemToken token1 = ProtoReader.StartSubItem(reader);
                // The base bundle reader must return a SeasonPassBundleDto, or null, for this cast
                // to succeed.
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto finalResult3 = (global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto)Read((global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SymphonyStoreBundleDto)finalResult2, reader);
                ProtoReader.EndSubItem(token1, reader);
                global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto nextResult1 =  finalResult3;
                if(nextResult1!=null)
                {
                    instance.Body = nextResult1;
                }
            }
            // Ensures that a message with no fields, read with a null instance, still returns a
            // wrapper rather than null.
            if (instance == null)
            {
                instance = (Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassBundleDto>));
                ProtoReader.NoteObject(instance, reader);
            }
            return instance;
        }

        /// <summary>
        /// Writes a SeasonPassOptionDto wrapper with the same two optional length-delimited fields.
        /// The body uses the SeasonPassOptionDto overload directly rather than a base-type writer.
        /// </summary>
        private static void Write(Result<global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto> instance, ProtoWriter writer)
        {
            global::FallGuys.Store.Protocol.Client.Dtos.Symphony.SeasonPassOptionDto finalResult = instance.Body;
            if(finalResult != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult, writer);
                // Resolves to the SeasonPassOptionDto writer, and its output becomes the contents
                // of field 1 between StartSubItem and EndSubItem.
                Write(finalResult, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
            global::Catapult.Protocol.Internal.ErrorDescription finalResult1 = instance.Error;
            if(finalResult1 != null)
            {
                // The error is emitted after the body and only when present, so a successful
                // result carrying just a body produces a single field 1 entry.
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(finalResult1, writer);
                Write(finalResult1, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
