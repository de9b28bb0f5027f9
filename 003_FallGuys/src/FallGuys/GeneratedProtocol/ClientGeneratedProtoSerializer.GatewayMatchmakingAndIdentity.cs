/*
 * Reads and writes protobuf wire data for matchmaking quality-of-service results, the matchmaking
 * identity query and token, and a matchmaking event. The identity and QoS types each appear twice:
 * once bare and once inside a Catapult Message envelope. Each envelope Write puts its Body in
 * length-delimited field 1 and calls the body's own Write overload between StartSubItem and
 * EndSubItem. Each envelope Read opens that sub-item, passes the existing Body to the matching
 * Read overload so the new data merges into it, then closes the sub-item. Every Read shown loops
 * over field headers until none remain, creates its target without running a constructor, skips
 * unknown fields and never returns null. Every Write first rejects an instance whose runtime type
 * is not exactly the declared type.
 */
using System;
using System.Collections.Generic;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Matchmaking.Identity;
using System.CodeDom.Compiler;
using TypeModel = ProtoBuf.Meta.TypeModel;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Builds or fills a QosResultDto from the current reader scope: field 1 is the string
        /// RegionId, field 2 the float PacketLoss, field 3 the unsigned MillisecondLatency. If the
        /// caller passes an existing instance, fields found in the stream overwrite its properties
        /// and missing fields keep their values. The envelope Read relies on this to merge into an
        /// existing Body.
        /// </summary>
        private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            // Holds the field number of the header just read. ReadFieldHeader returns 0 at the end
            // of the current sub-item or stream, and that ends the loop.
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        // The object is created only when the first field arrives, so an instance
                        // supplied by the caller is reused. GetUninitializedObject skips
                        // constructors, so property initializers in the DTO do not run and every
                        // field starts at its default value.
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto));
                            // Registers the new object with the reader right after it is created,
                            // before any property is set. Every creation branch in this file uses
                            // the same order.
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        string RegionId_0 = __reader.ReadString();
                        // A null string from the reader leaves the current RegionId in place
                        // instead of clearing it.
                        if (RegionId_0 != null) __type_instance.RegionId = RegionId_0;
                        break;
                    case 2:
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // ReadSingle yields a 32-bit float that is stored unchanged. No scaling or
                        // range check is applied, so a value such as 0.05f stays 0.05f.
                        __type_instance.PacketLoss = __reader.ReadSingle();
                        break;
                    case 3:
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // Latency is read as an unsigned 32-bit value, so it can never be negative
                        // once stored.
                        __type_instance.MillisecondLatency = __reader.ReadUInt32();
                        break;
                    // Any other field number, for example a field 4 sent by a newer peer, is
                    // skipped according to its wire type and its data is discarded. The object is
                    // still created, so an unknown field alone yields a blank instance.
                    default:
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        __reader.SkipField();
                        break;
                }
            }
            // Reached when the caller passed null and no field header appeared at all. Even empty
            // input yields a blank object, never null.
            if (__type_instance == null)
            {
                global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// Writes the Message envelope for a QosResultDto. The only thing serialized is the Body,
        /// as field 1.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            // The check compares exact types, so a subclass of the envelope throws instead of
            // being written with only the base members.
            if (__typedinstance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>), __typedinstance.GetType());
            }
            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto __field0 = __typedinstance.Body;
            // A null Body emits nothing, so the envelope serializes to zero bytes. Reading those
            // bytes back gives an envelope whose Body is still at its default.
            if (__field0 != null)
            {
                // Field 1 with the length-delimited wire type gives the protobuf key byte (1 << 3)
                // | 2 = 0x0A.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, __writer);
                // StartSubItem and EndSubItem bracket the nested write so the writer can prefix
                // the body with its byte length. The token must go back to EndSubItem in the same
                // nesting order.
                global::ProtoBuf.SubItemToken token_0 = global::ProtoBuf.ProtoWriter.StartSubItem(__field0, __writer);
                Write(__field0, __writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token_0, __writer);
            }
        }
        /// <summary>
        /// Reads the Message envelope for a QosResultDto. Field 1 holds the nested body and every
        /// other field is skipped.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // The current Body is passed in so that repeated occurrences of field 1
                        // merge into one object. For example, if the first occurrence carries
                        // RegionId and a second carries PacketLoss, the result has both.
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto QoSResult_0_0 = __type_instance.Body;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes. This makes the nested Read's loop stop at the end of the body
                        // instead of consuming the envelope's remaining fields.
                        global::ProtoBuf.SubItemToken token_0_0 = global::ProtoBuf.ProtoReader.StartSubItem(__reader);
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto QoSResult_0 = Read(QoSResult_0_0, __reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token_0_0, __reader);
                        // The nested Read shown above always returns an object, so Body ends up as
                        // that result. It is the same object whenever a Body already existed.
                        if (QoSResult_0 != null) __type_instance.Body = QoSResult_0;
                        break;
                    default:
                        // Unknown envelope fields are skipped, but the envelope is still created.
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        __reader.SkipField();
                        break;
                }
            }
            // Empty input produces a blank envelope with its Body at its default.
            if (__type_instance == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// Writes each element of QoSResults as a separate field 1 entry with its own
        /// length-delimited body. This is the unpacked repeated form, so the list itself has no
        /// length or count prefix.
        /// </summary>
        private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            if (__typedinstance.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto), __typedinstance.GetType());
            }

            List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> QoSResult = __typedinstance.QoSResults;
            // A null list writes nothing, and so does an empty list. Both therefore read back the
            // same way: QoSResults is left unset on a newly created instance.
            if (QoSResult != null)
            {
                // Elements are written in list order. Because the Read appends, the order survives
                // a round trip.
                foreach (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto expected_QoSResult in QoSResult)
                {
                    // One header is written per element. For example, three results produce three
                    // entries keyed 0x0A, each followed by its own length and body.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, __writer);
                    global::ProtoBuf.SubItemToken token_0 = global::ProtoBuf.ProtoWriter.StartSubItem(expected_QoSResult, __writer);
                    Write(expected_QoSResult, __writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token_0, __writer);
                }
            }
        }
        /// <summary>
        /// Builds or fills a QosResultsDto. Every field 1 entry becomes one QosResultDto appended
        /// to QoSResults, and other fields are skipped.
        /// </summary>
        private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }

                        // The existing list is reused, so decoded results are added after whatever
                        // the caller's instance already held. A new list is made only when
                        // QoSResults is null.
                        List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> select_identifier_assigned_to_first_arg = __type_instance.QoSResults,
                            assigned = select_identifier_assigned_to_first_arg ?? new List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>();
                        // Records the field number that starts this run so the loop below can
                        // consume more entries with the same number.
                        int fieldNumber = __reader.FieldNumber;
                        // The outer loop has already read the first header, so the first element
                        // is read without a check. TryReadFieldHeader consumes the next header
                        // only if it matches fieldNumber; otherwise it leaves the header for the
                        // outer loop. With entries 1, 1, 1, 4, three elements are added here and
                        // field 4 goes to the default branch.
                        do {
                            // Starting from null gives each entry a fresh object, so consecutive
                            // entries are never merged into one element.
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto QoSResult_0_0 = null;
                            global::ProtoBuf.SubItemToken token_0_0 = global::ProtoBuf.ProtoReader.StartSubItem(__reader);
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto QoSResult_0 = Read(QoSResult_0_0, __reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token_0_0, __reader);
                            // The element Read always returns an object, so every entry on the
                            // wire adds exactly one list item, even an empty one.
                            assigned.Add(QoSResult_0);
                        } while (__reader.TryReadFieldHeader(fieldNumber));
                        // If the list already belonged to the instance, the two references are
                        // equal and the result is null, so the property is not reassigned because
                        // the list was changed in place. A newly created list is assigned. For
                        // example, a first run of field 1 creates and assigns the list; a later
                        // run after another field finds that list and appends to it.
                        List<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto> vague_query_ignore = (object)select_identifier_assigned_to_first_arg == (object)assigned ? null : assigned;
                        if (vague_query_ignore != null) __type_instance.QoSResults = vague_query_ignore;
                        break;
                    default:
                        // Unknown fields are skipped, but the instance is still created.
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        __reader.SkipField();
                        break;
                }
            }
            // With no fields at all, a blank QosResultsDto is returned with QoSResults unset.
            if (__type_instance == null)
            {
                global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// Writes the envelope for a QosResultsDto. A non-null Body goes into field 1 and the list
        /// is written inside it, one nested entry per result.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            if (__typedinstance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>), __typedinstance.GetType());
            }
            global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto __field0 = __typedinstance.Body;
            // A null Body emits nothing and the envelope encodes to zero bytes.
            if (__field0 != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, __writer);
                global::ProtoBuf.SubItemToken token_0 = global::ProtoBuf.ProtoWriter.StartSubItem(__field0, __writer);
                Write(__field0, __writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token_0, __writer);
            }
        }
        /// <summary>
        /// Reads the envelope for a QosResultsDto. The body arrives through field 1 and everything
        /// else is skipped.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // Passing the existing Body means that a second field 1 occurrence appends
                        // its results to the same list rather than replacing the body.
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto get_Body_0_0 = __type_instance.Body;
                        global::ProtoBuf.SubItemToken token_0_0 = global::ProtoBuf.ProtoReader.StartSubItem(__reader);
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto get_Body_0 = Read(get_Body_0_0, __reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token_0_0, __reader);
                        // The nested Read always returns an object, so Body is set, or kept as the
                        // same object, whenever field 1 was present.
                        if (get_Body_0 != null) __type_instance.Body = get_Body_0;
                        break;
                    default:
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        __reader.SkipField();
                        break;
                }
            }
            // An empty envelope comes back blank, with its Body left at its default.
            if (__type_instance == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultsDto>));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// GetMatchmakingIdentityQuery has no serialized members. Apart from the exact-type check,
        /// this writes nothing, so a query encodes to zero bytes.
        /// </summary>
        private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            if (__typedinstance.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery), __typedinstance.GetType());
            }
        }
        /// <summary>
        /// Because the query has no known fields, every field on the wire is skipped. The result is
        /// either the passed instance unchanged or a blank new one.
        /// </summary>
        private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    default:
                        // Any field at all lands here. The object is created on the first one and
                        // its data is discarded.
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        __reader.SkipField();
                        break;
                }
            }
            if (__type_instance == null)
            {
                global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// Writes the envelope for an identity query. Since the body has no fields, a non-null Body
        /// encodes as header 0x0A followed by length 0, giving the two bytes 0x0A 0x00.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            if (__typedinstance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>), __typedinstance.GetType());
            }
            global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery __field0 = __typedinstance.Body;
            // A null Body omits field 1 entirely. The reader can tell this apart from the two-byte
            // form only by whether Body was set.
            if (__field0 != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, __writer);
                global::ProtoBuf.SubItemToken token_0 = global::ProtoBuf.ProtoWriter.StartSubItem(__field0, __writer);
                Write(__field0, __writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token_0, __writer);
            }
        }
        /// <summary>
        /// Reads the envelope for an identity query. Field 1 yields a query object even though its
        /// sub-item carries no data.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // The existing Body is passed in, and the query's Read returns it
                        // unchanged because there is nothing to merge.
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery get_Body_0_0 = __type_instance.Body;
                        global::ProtoBuf.SubItemToken token_0_0 = global::ProtoBuf.ProtoReader.StartSubItem(__reader);
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery get_Body_0 = Read(get_Body_0_0, __reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token_0_0, __reader);
                        // If field 1 was present at all, Body is left non-null afterwards.
                        if (get_Body_0 != null) __type_instance.Body = get_Body_0;
                        break;
                    default:
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        __reader.SkipField();
                        break;
                }
            }
            // An envelope with no fields is returned with its Body at its default.
            if (__type_instance == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.GetMatchmakingIdentityQuery>));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// Writes a MatchmakingIdentityTokenDto, whose only member is the string Value in field 1.
        /// </summary>
        private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            if (__typedinstance.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto), __typedinstance.GetType());
            }
            string __field0 = __typedinstance.Value;
            // A null Value is omitted from the output. The Read below then leaves Value as it
            // finds it, so null round-trips as an unset property.
            if (__field0 != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, __writer);
                // WriteString encodes the string as UTF-8 preceded by its byte length, which
                // matches the length-delimited header above.
                global::ProtoBuf.ProtoWriter.WriteString(__field0, __writer);
            }
        }
        /// <summary>
        /// Builds or fills a MatchmakingIdentityTokenDto. Field 1 sets Value and any other field is
        /// skipped.
        /// </summary>
        private static global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto Read(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // When field 1 appears more than once, each occurrence overwrites Value,
                        // so the last one wins.
                        string Value_0 = __reader.ReadString();
                        // A null read result keeps the existing Value.
                        if (Value_0 != null) __type_instance.Value = Value_0;
                        break;
                    default:
                        if (__type_instance == null)
                        {
                            global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // Unknown fields are discarded without changing Value.
                        __reader.SkipField();
                        break;
                }
            }
            // With no fields, a blank token is returned, its Value at the default an uninitialized
            // object has.
            if (__type_instance == null)
            {
                global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto __object_for_type = (global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// Writes the envelope for an identity token, with the token as nested field 1. A null Body
        /// writes nothing.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            if (__typedinstance.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>), __typedinstance.GetType());
            }
            global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto __field0 = __typedinstance.Body;
            // Only a non-null Body produces output. Otherwise the envelope is zero bytes.
            if (__field0 != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, __writer);
                global::ProtoBuf.SubItemToken token_0 = global::ProtoBuf.ProtoWriter.StartSubItem(__field0, __writer);
                Write(__field0, __writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token_0, __writer);
            }
        }
        /// <summary>
        /// Reads the envelope for an identity token. Field 1 is decoded as a nested token and
        /// merged into the current Body.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> __type_instance, global::ProtoBuf.ProtoReader __reader)
        {
            int field;
            while ((field = __reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        // Passing the current Body means that a repeated field 1 overwrites that
                        // token's Value in place rather than creating a second token.
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto get_Body_0_0 = __type_instance.Body;
                        global::ProtoBuf.SubItemToken token_0_0 = global::ProtoBuf.ProtoReader.StartSubItem(__reader);
                        // The nested Read runs inside the sub-item limits, so it stops at the end
                        // of the token's bytes.
                        global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto get_Body_0 = Read(get_Body_0_0, __reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token_0_0, __reader);
                        // The token Read always returns an object, so Body is set whenever field 1
                        // was seen.
                        if (get_Body_0 != null) __type_instance.Body = get_Body_0;
                        break;
                    default:
                        if (__type_instance == null)
                        {
                            global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
                        }
                        __reader.SkipField();
                        break;
                }
            }
            // Empty input gives a blank envelope with its Body at its default.
            if (__type_instance == null)
            {
                global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto> __object_for_type = (global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Gateway.Protocol.Client.Matchmaking.Identity.MatchmakingIdentityTokenDto>));
                global::ProtoBuf.ProtoReader.NoteObject(__type_instance = __object_for_type, __reader);
            }
            return __type_instance;
        }
        /// <summary>
        /// Writes an EventDto as three fields in ascending order: Name (1), Timestamp (2) and
        /// Status (3).
        /// </summary>
        private static void Write(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto __typedinstance, global::ProtoBuf.ProtoWriter __writer)
        {
            if (__typedinstance.GetType() != typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto))
            {
                RuntimeTypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Gateway.Protocol.Client.Matchmaking.Fn.EventDto), __typedinstance.GetType());
            }
            string __field0 = __typedinstance.Name;
            // A null Name omits field 1, leaving only the timestamp and status on the wire.
            if (__field0 != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, __writer);
                global::ProtoBuf.ProtoWriter.WriteString(__field0, __writer);
            }
            // DateTime is a value type and can never be null, so field 2 is always written,
            // including for default(DateTime).
            global::System.DateTime TimestampCopy = __typedinstance.Timestamp;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, __writer);
            // WriteDateTime chooses its encoding from the wire type of the header just written.
            // Here that is the length-delimited form announced by the String header above.
            global::ProtoBuf.BclHelpers.WriteDateTime(TimestampCopy, __writer);
            string __field2 = __typedinstance.Status;
            // A null Status omits field 3. Name and Timestamp are written whether or not Status is
            // present.
            if (__field2 != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, __writer);
                global::ProtoBuf.ProtoWriter.WriteString(__field2, __writer);
            }
        }
    }
