/*
 * Serializes and deserializes a set of client command and query types in protocol-buffer wire
 * format, together with the Message<T> wrapper that carries each of them as its Body. Each Write
 * overload first requires the object's runtime type to equal the declared type, then emits its
 * non-null fields by field number. Each Read overload loops over field headers until the reader
 * reports zero, filling an object it creates lazily without running a constructor. Wrapper
 * overloads hand the Body to the same-named overload for the inner type, bracketed by sub-item
 * start and end calls that must stay paired. The static parameter type selects which overload
 * runs, and the methods share no state beyond the reader or writer passed in.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Builds or fills a Message wrapper whose Body is the challenge-groups query. obj may be
        /// null, or an existing instance to merge into. The result is never null, because every
        /// path allocates before returning. Field 1 holds the body as a length-delimited
        /// sub-message, and any other field number is skipped.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery> obj, ProtoReader reader)
        {
            int fieldNumber;

            // ReadFieldHeader returns zero at the end of the current sub-item or stream, which
            // ends the loop. A positive value is the field number taken from the tag: tag byte
            // 0x0A gives 0x0A >> 3 = 1, with wire type 0x0A & 7 = 2, which is length-delimited.
            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        // Allocation waits until a field actually arrives, so a caller-supplied
                        // instance is reused and only a null one is replaced.
                        if (obj == null) {
                            // GetUninitializedObject skips constructors and field initializers, so
                            // any defaults a constructor would set are absent on this instance.
                            // NoteObject then registers the new object with the reader's object
                            // tracking before any of its fields are read.
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        // The current Body is handed to the nested Read, so a repeated field 1
                        // merges into the same body instance instead of replacing it. On the first
                        // occurrence Body is null and the nested Read allocates one.
                        FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery __field_newObj0 = obj.Body;
                        // StartSubItem reads the length prefix and limits the reader to that many
                        // bytes, so the nested Read's loop stops at the end of the sub-message
                        // rather than running into the wrapper's remaining fields.
                        SubItemToken __field_token0 = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery __field_body = Read(__field_newObj0, reader);
                        // The token from StartSubItem must come back here. EndSubItem checks that
                        // the reader stopped exactly at the declared length and restores the outer
                        // limit, so the wrapper's loop continues from the right position.
                        ProtoReader.EndSubItem(__field_token0, reader);
                        FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery __field_value0 = (FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery)__field_body;
                        // The nested Read never returns null, so this check always passes here,
                        // and Body is always set once field 1 has been seen.
                        if (__field_value0 != null)
                        {
                            obj.Body = __field_value0;
                        }
                        continue;
                    }
                    default:
                    {
                        // Unknown field numbers still force allocation. A message that contains
                        // only unrecognised fields therefore yields an empty wrapper rather than
                        // null.
                        if (obj == null)
                        {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        // SkipField consumes the field's payload according to its wire type
                        // (varint, fixed width or length-prefixed), so the next ReadFieldHeader
                        // starts on a tag.
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // This branch is reached when the input had no fields at all, such as a zero-length
            // sub-message or an empty stream. Allocating here keeps the non-null result that the
            // wrapper readers rely on when they assign the returned value.
            if (obj == null)
            {
                Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.GetPlayerChallengeGroupsQuery>));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// Writes the mark-as-seen command, whose only field is ChallengeGroupId as field 1. obj
        /// must not be null, because calling GetType on it is the first thing evaluated and would
        /// throw NullReferenceException.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand obj, ProtoWriter writer)
        {
            // This is an exact type match, not an is-check. A subclass instance goes to
            // ThrowUnexpectedSubtype because this method knows only the declared type's fields.
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand)))
            {
                ;
            }
            else
            {
                // ThrowUnexpectedSubtype receives both the expected and the actual type, so the
                // resulting error names the mismatch. Nothing has been written to the writer at
                // this point.
                TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand), ((object)((object)obj)).GetType());
            }
            string __field_value0 = obj.ChallengeGroupId;
            // A null id writes nothing, so on read the property stays at whatever the new or
            // merged object already holds. An empty string is not null and is written as tag 0x0A
            // followed by length 0x00.
            if (__field_value0 == null)
            {
                ;
            }
            else
            {
                // WireType.String is protobuf's length-delimited type, and with field 1 the tag
                // byte is (1 << 3) | 2 = 0x0A. WriteString then emits the UTF-8 byte count
                // followed by the bytes, so "ab" becomes 0x0A 0x02 0x61 0x62.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(__field_value0, writer);
            }
        }
        /// <summary>
        /// Reads the mark-as-seen command, taking field 1 as ChallengeGroupId. If field 1 appears
        /// twice, the later string overwrites the earlier one, since each occurrence assigns the
        /// property again.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand Read(FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (obj == null) {
                            FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand __newObj = (FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        // ReadString consumes the length prefix and that many bytes. An empty
                        // string is non-null, so it passes the guard and still overwrites any
                        // existing id.
                        string __field_value0 = reader.ReadString();
                        if (__field_value0 != null)
                        {
                            obj.ChallengeGroupId = (System.String)__field_value0;
                        }
                        continue;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand __newObj = (FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            // With no fields at all, the result is an instance on which no constructor ran and no
            // property was assigned.
            if (obj == null)
            {
                FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand __newObj = (FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// Writes a Message wrapper around the mark-as-seen command, putting Body under field 1. A
        /// null Body produces no bytes at all after the type check.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand> obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>), ((object)((object)obj)).GetType());
            }
            FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand __field_value0 = obj.Body;
            // Only a non-null Body is emitted. On read, a missing field 1 leaves the wrapper's
            // Body as the allocation left it.
            if (__field_value0 == null)
            {
                ;
            }
            else
            {
                // The header declares field 1 as length-delimited. StartSubItem opens the
                // length-prefixed region, the inner Write fills it, and EndSubItem completes the
                // prefix with the byte count, so these calls must stay in this order and paired. A
                // body with id "ab" gives 0x0A 0x04 0x0A 0x02 0x61 0x62.
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken __field_token0 = ProtoWriter.StartSubItem(__field_value0, writer);
                // Overload resolution on the static type of __field_value0 picks the command's own
                // Write. That Write repeats the exact-type check on the body.
                Write(__field_value0, writer);
                ProtoWriter.EndSubItem(__field_token0, writer);
                ;
            }
        }
        /// <summary>
        /// Follows the query wrapper Read above. Field 1 is the command body, read as a bounded
        /// sub-message and merged into any existing Body. Other fields are skipped, and a fresh
        /// wrapper is created if obj is null.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand> obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (obj == null) {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        // Passing obj.Body lets a second field 1 extend the same command. With
                        // this command's single string field, that means the later id replaces the
                        // earlier.
                        FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand __field_newObj0 = obj.Body;
                        SubItemToken __field_token0 = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand __field_body = Read(__field_newObj0, reader);
                        ProtoReader.EndSubItem(__field_token0, reader);
                        FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand __field_value0 = (FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand)__field_body;
                        if (__field_value0 != null)
                        {
                            obj.Body = __field_value0;
                        }
                        continue;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.MarkChallengeGroupAsSeenCommand>));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// The refresh-groups command has no serialized fields, so nothing is written after the
        /// type check. Its encoding is zero bytes, and as a wrapper Body it appears as 0x0A 0x00.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand), ((object)((object)obj)).GetType());
            }
        }
        /// <summary>
        /// With no known fields, the switch has only a default branch. Every incoming field is
        /// skipped, and the method returns either the instance passed in, unchanged, or a fresh
        /// uninitialized one.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand Read(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    default:
                    {
                        if (obj == null)
                        {
                            FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand __newObj = (FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            if (obj == null)
            {
                FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand __newObj = (FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// Uses the same wrapper layout as the other Message writers. A non-null Body still
        /// produces the field-1 tag and a length prefix even though the body is empty, so a present
        /// empty command (0x0A 0x00) stays distinct from an absent one (no bytes).
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand> obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>), ((object)((object)obj)).GetType());
            }
            FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand __field_value0 = obj.Body;
            if (__field_value0 == null)
            {
                ;
            }
            else
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken __field_token0 = ProtoWriter.StartSubItem(__field_value0, writer);
                Write(__field_value0, writer);
                ProtoWriter.EndSubItem(__field_token0, writer);
                ;
            }
        }
        /// <summary>
        /// Receiving 0x0A 0x00 enters case 1 and opens a zero-length sub-item. The nested Read
        /// finds no header and allocates the empty command, so Body ends non-null. Without field 1,
        /// Body is never assigned.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand> obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (obj == null) {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand __field_newObj0 = obj.Body;
                        SubItemToken __field_token0 = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand __field_body = Read(__field_newObj0, reader);
                        ProtoReader.EndSubItem(__field_token0, reader);
                        FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand __field_value0 = (FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand)__field_body;
                        if (__field_value0 != null)
                        {
                            obj.Body = __field_value0;
                        }
                        continue;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengeGroupsCommand>));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// Like the refresh-groups command, this one carries no fields. Only the exact-type check
        /// runs, so a subclass instance throws rather than writing zero bytes.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand), ((object)((object)obj)).GetType());
            }
        }
        /// <summary>
        /// Skips every field it meets and returns obj, or a new uninitialized instance when obj is
        /// null. Input carrying field numbers this type does not define therefore still parses.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand Read(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    default:
                    {
                        if (obj == null)
                        {
                            FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand __newObj = (FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            if (obj == null)
            {
                FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand __newObj = (FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// The Body of the refresh-challenges wrapper goes under field 1. The bytes written are
        /// 0x0A 0x00 for a present body and nothing for a null one.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand> obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>), ((object)((object)obj)).GetType());
            }
            FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand __field_value0 = obj.Body;
            if (__field_value0 == null)
            {
                ;
            }
            else
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken __field_token0 = ProtoWriter.StartSubItem(__field_value0, writer);
                Write(__field_value0, writer);
                ProtoWriter.EndSubItem(__field_token0, writer);
                ;
            }
        }
        /// <summary>
        /// Case 1 reads the empty command as a bounded sub-item. The nested Read's default branch
        /// skips any fields inside, so the reader reaches the declared length that EndSubItem
        /// checks.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand> obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (obj == null) {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand __field_newObj0 = obj.Body;
                        SubItemToken __field_token0 = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand __field_body = Read(__field_newObj0, reader);
                        ProtoReader.EndSubItem(__field_token0, reader);
                        FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand __field_value0 = (FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand)__field_body;
                        if (__field_value0 != null)
                        {
                            obj.Body = __field_value0;
                        }
                        continue;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.Challenges.TryRefreshChallengesCommand>));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// The entitlements check command has no fields either, so after the subtype check its
        /// encoding is empty.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand), ((object)((object)obj)).GetType());
            }
        }
        /// <summary>
        /// Returns the passed-in instance untouched, or a new one. Every field number falls to the
        /// default branch and is skipped.
        /// </summary>
        private static FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand Read(FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    default:
                    {
                        if (obj == null)
                        {
                            FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand __newObj = (FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            if (obj == null)
            {
                FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand __newObj = (FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// Wraps the entitlements check command under field 1, using the same sub-item bracketing
        /// as the other wrappers. The Write overload used for the body is chosen at compile time
        /// from Body's declared type.
        /// </summary>
        private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand> obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>), ((object)((object)obj)).GetType());
            }
            FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand __field_value0 = obj.Body;
            if (__field_value0 == null)
            {
                ;
            }
            else
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                SubItemToken __field_token0 = ProtoWriter.StartSubItem(__field_value0, writer);
                Write(__field_value0, writer);
                ProtoWriter.EndSubItem(__field_token0, writer);
                ;
            }
        }
        /// <summary>
        /// Reads the entitlements wrapper the same way as the other wrapper readers. The cast after
        /// the nested Read is to the type that Read already returns, so it cannot fail.
        /// </summary>
        private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand> obj, ProtoReader reader)
        {
            int fieldNumber;

            while ((fieldNumber = reader.ReadFieldHeader())>0) {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (obj == null) {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand __field_newObj0 = obj.Body;
                        SubItemToken __field_token0 = ProtoReader.StartSubItem(reader);
                        FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand __field_body = Read(__field_newObj0, reader);
                        ProtoReader.EndSubItem(__field_token0, reader);
                        FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand __field_value0 = (FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand)__field_body;
                        if (__field_value0 != null)
                        {
                            obj.Body = __field_value0;
                        }
                        continue;
                    }
                    default:
                    {
                        if (obj == null)
                        {
                            Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>));
                            ProtoReader.NoteObject(__newObj, reader);
                            obj = __newObj;
                        }
                        reader.SkipField();
                        continue;
                    }
                }
            }
            if (obj == null)
            {
                Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand> __newObj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.AmazonEntitlements.CheckAmazonEntitlementsCommand>));
                ProtoReader.NoteObject(__newObj, reader);
                obj = __newObj;
            }
            return obj;
        }
        /// <summary>
        /// Writes an achievement record as up to four fields in ascending order. Id (field 1) and
        /// AchievementId (field 2) are written as strings when non-null, CompletedAt (field 3) when
        /// it has a value, and Progress (field 4) every time.
        /// </summary>
        private static void Write(FallGuys.Player.Protocol.Client.Achievements.AchievementDto obj, ProtoWriter writer)
        {
            if (object.ReferenceEquals(((object)((object)obj)).GetType(), typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto)))
            {
                ;
            }
            else
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.Achievements.AchievementDto), ((object)((object)obj)).GetType());
            }
            // Field 1 uses tag 0x0A and field 2 uses (2 << 3) | 2 = 0x12. A null Id or
            // AchievementId omits its field entirely rather than writing an empty string.
            string __field_value0 = obj.Id;
            if (__field_value0 == null)
            {
                ;
            }
            else
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                ProtoWriter.WriteString(__field_value0, writer);
            }
            string __field_value1 = obj.AchievementId;
            if (__field_value1 == null)
            {
                ;
            }
            else
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                ProtoWriter.WriteString(__field_value1, writer);
            }
            // A null CompletedAt writes nothing. Inside the guard, GetValueOrDefault only unwraps
            // a value already known to be present.
            System.DateTime? __field_value2 = obj.CompletedAt;
            if (__field_value2 != null)
            {
                System.DateTime __field_value2_actualtype = __field_value2.GetValueOrDefault();
                // The tag for field 3, length-delimited, is (3 << 3) | 2 = 0x1A.
                // BclHelpers.WriteDateTime follows it and encodes the instant as a nested value
                // under that header.
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                BclHelpers.WriteDateTime(__field_value2_actualtype, writer);
            }
            // Progress has no null or zero check, so 0 is still written as 0x20 0x00, where 0x20
            // is (4 << 3) | 0 for a varint. 150 becomes 0x20 0x96 0x01, and a negative value is
            // sign-extended to ten varint bytes.
            int __field_value3 = obj.Progress;
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt32(__field_value3, writer);
        }
    }
