    /*
     * Encodes and decodes, in protocol-buffer wire format, the request, response and item types of
     * the legacy trophy exchange, each both on its own and inside the Catapult.Protocol.Message<T>
     * envelope. Every Write overload first checks the object's exact runtime type, then writes
     * only its present fields, each behind a field header. A Write or Read for an envelope or a
     * list element wraps the inner message in a sub-item. Every Read overload loops over field
     * headers until the reader reports 0 and creates the object only when first needed. It skips
     * unknown field numbers and never returns null. The overloads call each other by argument
     * type, so the envelope methods reach the body methods, and the response methods reach the
     * per-trophy methods.
     */
    using System;
    using System.Collections.Generic;
    using FallGuys.Store.Protocol;
    using FallGuys.Common.Targeting.Protocol.Client;
    using Catapult.Modules.Items.Protocol;
    using Catapult.Services.Gateway.Protocol;
    using Catapult.Services.Login.Protocol;
    using Catapult.Protocol;
    using System.CodeDom.Compiler;
    using ProtoBuf;
    using ProtoBuf.Meta;
    using global::System;
    using global::System.Collections;
    using global::System.IO;
    using global::System.Collections.Generic;
    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Serializes a GetLegacyPsnTrophiesQuery as field 1 (AuthCode) and field 2
        /// (PsnEnvironment), writing each only when it is non-null.
        /// </summary>
        private static void Write(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery item, ProtoWriter dest)
        {
            // Only the exact type is handled; a derived instance goes to ThrowUnexpectedSubtype,
            // because its extra members have no field numbers here and would otherwise be silently
            // dropped.
            if (item.GetType() != typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)) ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery), item.GetType());
            // A null AuthCode writes no header and no bytes, so the reader leaves the property
            // untouched rather than setting an empty string.
            if ((item.AuthCode != null))
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                ProtoWriter.WriteString(item.AuthCode, dest);
            }
            if ((item.PsnEnvironment != null))
            {
                // PsnEnvironment is nullable; the cast takes its value only after the null test
                // above, and the value then goes on the wire as a plain Int32 varint.
                System.Int32 psnEnvironment = ((System.Int32)item.PsnEnvironment);
                // The field number and wire type must match the case 2 branch of the matching
                // Read, which reads this field with ReadInt32.
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(psnEnvironment, dest);
            }
        }
        /// <summary>
        /// Rebuilds a GetLegacyPsnTrophiesQuery from the current message or sub-item; instance may
        /// be an existing object to merge into, or null to make a new one.
        /// </summary>
        private static FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery Read(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery instance, ProtoReader source)
        {
            int field;
            // ReadFieldHeader gives 0 at the end of the data or of the enclosing sub-item, which
            // ends the loop; inside an envelope it stops at the body's length limit.
            while ((field = source.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        // The object is made lazily on the first field of any kind, so the same
                        // creation step repeats in every branch and again after the loop.
                        if ((instance == null))
                        {
                            // GetUninitializedObject creates the object without running a
                            // constructor, so property defaults that a constructor would set are
                            // not applied here.
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)));
                            // Registers the new object with the reader as soon as it exists,
                            // before any of its fields are filled in.
                            ProtoReader.NoteObject(instance, source);
                        }
                        // If field 1 occurs twice, the later string overwrites the earlier one,
                        // following the usual last-one-wins rule for scalar fields.
                        string authCode = source.ReadString();
                        // The null check keeps any value already on a merged instance when no
                        // string is produced.
                        if ((authCode != null))
                        {
                            instance.AuthCode = authCode;
                        }
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // Wrapping the value makes PsnEnvironment non-null whenever field 2 is
                        // present, even when its value is 0; an absent field leaves the property
                        // as it was.
                        System.Nullable<System.Int32> psnEnvironment = new Nullable<System.Int32>(source.ReadInt32());
                        instance.PsnEnvironment = psnEnvironment;
                        continue;
                    // Field numbers this type does not know are skipped rather than rejected, so
                    // data that carries extra fields still decodes.
                    default:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)));
                            ProtoReader.NoteObject(instance, source);
                        }
						// SkipField uses the wire type of the field just read to step over its
						// payload, keeping the reader aligned with the next header.
						source.SkipField();
                        continue;
                }
            }
            // An empty message has no fields and never enters a branch, so the object is created
            // here; a zero-length query therefore decodes to a query with no fields set.
            if ((instance == null))
            {
                instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)));
                ProtoReader.NoteObject(instance, source);
            }
            return (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery)instance;
        }
        /// <summary>
        /// Writes the envelope; its only field is the body, field 1, carried as a length-delimited
        /// nested message.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> item, ProtoWriter dest)
        {
            if (item.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)) ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>), item.GetType());
            // With a null Body, the envelope is written with no fields, and reading it back gives
            // an envelope whose Body is left as the new object has it.
            if ((item.Body != null))
            {
                FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery body = item.Body;
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // StartSubItem and EndSubItem must stay paired around the body write; the token
                // ties them together so that the writer can frame the nested bytes with their
                // length.
                SubItemToken token = ProtoWriter.StartSubItem(body, dest);
                // Overload resolution picks the query Write above, which repeats the exact-type
                // check on the body.
                Write(body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads the envelope; when field 1 appears, the existing Body, if any, is passed down so
        /// that its fields are merged rather than replaced.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery> instance, ProtoReader source)
        {
            int field;
            while ((field = source.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // On a new envelope this Body comes from an object built without a
                        // constructor, which is then passed to the query Read as the instance to
                        // merge into or replace.
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery body = instance.Body;
                        // The reader's StartSubItem confines the nested Read to the body's length,
                        // so its loop ends at the body's end instead of consuming the envelope's
                        // later fields.
                        SubItemToken token8 = ProtoReader.StartSubItem(source);
                        // Example: if field 1 arrives twice, first with AuthCode and then with
                        // only PsnEnvironment, the second pass merges into the first body and both
                        // values are kept.
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery readBody = Read(body, source);
                        ProtoReader.EndSubItem(token8, source);
                        // The nested Read never returns null, so in practice this always assigns;
                        // the guard only protects the assignment.
                        if ((readBody != null))
                        {
                            instance.Body = readBody;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)));
                            ProtoReader.NoteObject(instance, source);
                        }
						// Any envelope field other than 1 is stepped over.
						source.SkipField();
                        continue;
                }
            }
            // A zero-length envelope still yields a non-null envelope object.
            if ((instance == null))
            {
                instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)));
                ProtoReader.NoteObject(instance, source);
            }
            return (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesQuery>)instance;
        }
        /// <summary>
        /// Writes the response as a repeated field 1, with one length-delimited LegacyPsnTrophyDto
        /// entry per list item, in list order.
        /// </summary>
        private static void Write(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse item, ProtoWriter dest)
        {
            if (item.GetType() != typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)) ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse), item.GetType());
            // A null list and an empty list both produce no bytes, so a reader cannot tell them
            // apart.
            if ((item.LegacyPsnTrophies != null))
            {
                System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> legacyPsnTrophies = item.LegacyPsnTrophies;
                // The list's struct enumerator is used directly and disposed in the finally block,
                // even when a nested Write throws partway through.
                System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>.Enumerator enumerator72 = legacyPsnTrophies.GetEnumerator();
                try
                {
                    while (enumerator72.MoveNext())
                    {
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto current = enumerator72.Current;
                        // Each element gets its own header, so three trophies produce three
                        // field-1 entries and not one packed block.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                        SubItemToken token = ProtoWriter.StartSubItem(current, dest);
                        // Elements go through the exact-type check of the LegacyPsnTrophyDto
                        // Write, so a list holding a derived item is handed to
                        // ThrowUnexpectedSubtype partway through the output.
                        Write(current, dest);
                        ProtoWriter.EndSubItem(token, dest);
                    }
                }
                finally
                {
                    ((System.IDisposable)enumerator72).Dispose();
                }
            }
        }
        /// <summary>
        /// Reads the response, appending every field-1 entry to its trophy list; entries keep the
        /// order they have in the data.
        /// </summary>
        private static FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse Read(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse instance, ProtoReader source)
        {
            int field;
            while ((field = source.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // Any list already on a merged instance is reused and added to, not
                        // cleared.
                        System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> legacyPsnTrophies = instance.LegacyPsnTrophies;
                        System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> trophies = legacyPsnTrophies;
                        // A list is created only when the instance has none, and the reference
                        // comparison further down uses this to decide whether to assign it.
                        if ((legacyPsnTrophies == null))
                        {
                            System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> newTrophies = new System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>();
                            trophies = newTrophies;
                        }
                        // The field number just read is saved so that the loop below can take
                        // following entries with the same number in one pass.
                        int fieldNumber = source.FieldNumber;
                        // The do-while reads the entry whose header was already consumed, then
                        // uses TryReadFieldHeader to take each directly following field-1 entry;
                        // it stops at the first different header, which the outer loop then reads.
                        do
                        {
                            System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> trophiesToFill = trophies;
                            SubItemToken token2 = ProtoReader.StartSubItem(source);
                            // Null is passed, so each entry becomes a new LegacyPsnTrophyDto
                            // instead of merging into an earlier one.
                            FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto trophy = Read((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)null, source);
                            ProtoReader.EndSubItem(token2, source);
                            // Each element returned by the trophy Read is added; that Read never
                            // returns null, so no null entries are added.
                            trophiesToFill.Add(trophy);
                        }
                        while (source.TryReadFieldHeader(fieldNumber));
                        // When the existing list was appended to in place, the references are
                        // equal and nothing is assigned; only a newly made list is stored.
                        // Example: an existing list of 2 plus 3 entries in the data gives the same
                        // list object holding 5 entries.
                        System.Collections.Generic.List<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> trophiesToAssign = (((object)legacyPsnTrophies == (object)trophies) ? null : trophies);
                        if ((trophiesToAssign != null))
                        {
                            // After this assignment, a later run of field-1 entries, separated by
                            // other fields, finds the list here and appends to it rather than
                            // starting a new one.
                            instance.LegacyPsnTrophies = trophiesToAssign;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)));
                            ProtoReader.NoteObject(instance, source);
                        }
						// Unknown response fields are stepped over, including ones that appear
						// between runs of trophy entries.
						source.SkipField();
                        continue;
                }
            }
            // A response with no entries is still returned as an object, with its trophy list left
            // as the new object has it.
            if ((instance == null))
            {
                instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)));
                ProtoReader.NoteObject(instance, source);
            }
            return (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse)instance;
        }
        /// <summary>
        /// Writes the envelope around a response; the body's repeated trophy entries all sit inside
        /// this one length-delimited field 1.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> item, ProtoWriter dest)
        {
            if (item.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)) ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>), item.GetType());
            // A null Body leaves the envelope empty on the wire.
            if ((item.Body != null))
            {
                FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse body = item.Body;
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads the envelope around a response; merging into an existing Body means its trophy
        /// list grows by the entries read.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse> instance, ProtoReader source)
        {
            int field;
            while ((field = source.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // When a Body already exists, the response Read receives it, and new
                        // trophies are appended to its list rather than replacing it.
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse body = instance.Body;
                        SubItemToken token8 = ProtoReader.StartSubItem(source);
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse readBody = Read(body, source);
                        ProtoReader.EndSubItem(token8, source);
                        // The response Read never returns null, so this assignment runs whenever
                        // field 1 is present.
                        if ((readBody != null))
                        {
                            instance.Body = readBody;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)));
                            ProtoReader.NoteObject(instance, source);
                        }
						source.SkipField();
                        continue;
                }
            }
            if ((instance == null))
            {
                instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)));
                ProtoReader.NoteObject(instance, source);
            }
            return (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.GetLegacyPsnTrophiesResponse>)instance;
        }
        /// <summary>
        /// Writes one trophy: TrophyId and Earned on every call, then TrophyType and TrophyName
        /// only when non-null.
        /// </summary>
        private static void Write(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto item, ProtoWriter dest)
        {
            if (item.GetType() != typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)) ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto), item.GetType());
            {
                // TrophyId is written even when it is 0, so the field is present on the wire for
                // every trophy.
                System.Int32 trophyId = item.TrophyId;
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(trophyId, dest);
            }
            {
                // Earned is likewise always written; false goes out as a varint 0 under field 2.
                System.Boolean earned = item.Earned;
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteBoolean(earned, dest);
            }
            // TrophyType and TrophyName use fields 3 and 4 as length-delimited strings, and a null
            // value writes nothing.
            if ((item.TrophyType != null))
            {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                ProtoWriter.WriteString(item.TrophyType, dest);
            }
            // The numbers 1 to 4 here must stay in step with the cases of the trophy Read below.
            if ((item.TrophyName != null))
            {
                ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                ProtoWriter.WriteString(item.TrophyName, dest);
            }
        }
        /// <summary>
        /// Reads one trophy from its sub-item; called with a null instance from the response Read,
        /// so each call builds a new object.
        /// </summary>
        private static FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto Read(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto instance, ProtoReader source)
        {
            int field;
            while ((field = source.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // The int is taken from the varint written by WriteInt32; a repeated field
                        // 1 leaves the last value.
                        int trophyId = source.ReadInt32();
                        instance.TrophyId = trophyId;
                        continue;
                    case 2:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // The boolean is read from its varint; any field-2 entry sets Earned,
                        // including one carrying false.
                        bool earned = source.ReadBoolean();
                        instance.Earned = earned;
                        continue;
                    case 3:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // As with the query, a null result from ReadString keeps whatever
                        // TrophyType the instance already holds.
                        string trophyType = source.ReadString();
                        if ((trophyType != null))
                        {
                            instance.TrophyType = trophyType;
                        }
                        continue;
                    case 4:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        string trophyName = source.ReadString();
                        if ((trophyName != null))
                        {
                            instance.TrophyName = trophyName;
                        }
                        continue;
                    // Fields beyond 4 are skipped, so a trophy entry with extra fields still reads
                    // its four known fields.
                    default:
                        if ((instance == null))
                        {
                            instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)));
                            ProtoReader.NoteObject(instance, source);
                        }
						source.SkipField();
                        continue;
                }
            }
            // A zero-length trophy entry still becomes an object here, so the response list
            // receives a trophy with no fields set rather than a null.
            if ((instance == null))
            {
                instance = ((FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)));
                ProtoReader.NoteObject(instance, source);
            }
            return (FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto)instance;
        }
        /// <summary>
        /// Writes the envelope around a single trophy, with the trophy as the field-1 sub-item.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> item, ProtoWriter dest)
        {
            if (item.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)) ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>), item.GetType());
            if ((item.Body != null))
            {
                FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto body = item.Body;
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(body, dest);
                Write(body, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        /// <summary>
        /// Reads the envelope around a single trophy; the existing Body, if any, is merged into,
        /// unlike list entries, which always start new.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto> instance, ProtoReader source)
        {
            int field;
            while ((field = source.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if ((instance == null))
                        {
                            instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)));
                            ProtoReader.NoteObject(instance, source);
                        }
                        // Passing the current Body lets a repeated field 1 update the same trophy,
                        // with later scalar values winning.
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto body = instance.Body;
                        SubItemToken token8 = ProtoReader.StartSubItem(source);
                        FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto readBody = Read(body, source);
                        ProtoReader.EndSubItem(token8, source);
                        if ((readBody != null))
                        {
                            instance.Body = readBody;
                        }
                        continue;
                    default:
                        if ((instance == null))
                        {
                            instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)));
                            ProtoReader.NoteObject(instance, source);
                        }
						source.SkipField();
                        continue;
                }
            }
            // As with every Read overload here, an envelope with no fields still comes back as a
            // new non-null object.
            if ((instance == null))
            {
                instance = ((Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)));
                ProtoReader.NoteObject(instance, source);
            }
            return (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.LegacyPsnTrophies.LegacyPsnTrophyDto>)instance;
        }
    }
