/*
 * Converts live-event protocol objects to and from the protobuf wire format through protobuf-net's
 * low-level ProtoReader and ProtoWriter. It covers a field-less query, a challenge record, a claim
 * result, an event record, and Message envelopes that carry one of these as field 1. Each writer
 * checks the exact runtime type, then emits the members that have values with their field number
 * and wire type, and wraps nested objects between StartSubItem and EndSubItem. Each reader loops
 * over field headers until the current message ends and dispatches on the field number. It creates
 * the target lazily, so a passed-in instance is filled in place and never left null.
 */
#pragma warning disable 1591, 0612, 3021, 8019, 8981
    using global::System;
    using Catapult.Protocol;
    using global::System.Collections.Generic;
    using global::ProtoBuf;
    using global::System.Linq;

    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// The query has no known fields, so every field on the wire is consumed and dropped. Its
        /// only job is to return an instance: the caller's x if one was supplied, otherwise a new
        /// one.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery Read(global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery x, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the current message or length-limited
            // sub-item, which ends the loop. A positive result is the field number of the next
            // field.
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            {
                // The object is created only when the first field arrives, so a non-null x passed
                // in by the caller is reused rather than replaced. GetUninitializedObject builds
                // the instance without running a constructor. NoteObject registers the new
                // instance with the reader.
                if (x == null)
                {
                    x = (global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery));
                    global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                }
                // SkipField reads past the payload according to the header's wire type, which
                // keeps the reader aligned with the next header.
                reader.SkipField();
            }
            // A zero-length payload never enters the loop, so this creates the object to make sure
            // the method never returns null.
            if (x == null)
            {
                x = (global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery));
                global::ProtoBuf.ProtoReader.NoteObject(x, reader);
            }
            return x;
        }
        /// <summary>
        /// This writer handles only the exact envelope type. A subclass would carry members this
        /// fixed layout cannot represent, so ThrowUnexpectedSubtype rejects it before anything is
        /// written.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery> obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>), obj.GetType());
            var body = obj.Body;
            // A null body writes nothing, so the envelope encodes as zero bytes. Reading it back
            // yields an envelope whose Body is left at its default.
            if (body != null)
            {
                // WireType.String here means length-delimited. With field 1 the header byte is
                // (1<<3)|2 = 0x0A, and a length prefix for the nested bytes follows it.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                // The token from StartSubItem must be passed unchanged to EndSubItem, which closes
                // the nested item and settles its length prefix. Swapping or skipping the pair
                // would corrupt everything written after it.
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Reads the envelope and passes the existing Body into the body reader, so repeated or
        /// merged field-1 occurrences build up one body rather than creating a new one each time.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery> x, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
                switch (fieldNumber)
                {
                    case 1:
                        if (x is null)
                        {
                            x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        var bodyBody = x.Body;
                        // StartSubItem limits the reader to the body's length-delimited payload,
                        // so the inner ReadFieldHeader loop stops at the body's end instead of
                        // consuming the envelope's remaining fields.
                        var bodyToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var bodyValue = Read(bodyBody, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
                        var bodyAssign = bodyValue;
                        // The query reader above always returns an instance, so in practice this
                        // assignment always happens.
                        if (bodyAssign != null)
                            x.Body = bodyAssign;
                        break;

                    // Unknown envelope fields are skipped, but the envelope is still created so
                    // the result is non-null even if only unknown fields are present.
                    default:
                        if (x is null)
                        {
                            x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        reader.SkipField();
                        break;
                }
            if (x is null)
            {
                x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery>));
                global::ProtoBuf.ProtoReader.NoteObject(x, reader);
            }
            return x;
        }
    }
#pragma warning restore 1591, 0612, 3021, 8019, 8981
#pragma warning disable 1591, 0612, 3021, 8019, 8981

    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Layout for the challenge record: Id is string field 1, Progress is varint field 2,
        /// IsUnlocked is varint field 3, each goal id is a separate string field 4, and LockedUntil
        /// is field 5 in BclHelpers' DateTime form. Fields are written in ascending number order,
        /// but the reader accepts any order.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto), obj.GetType());
            var id = obj.Id;
            // A null Id omits field 1 entirely. An empty string is still written, as a zero-length
            // value.
            if (id != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(id, writer);
            }
            var progress = obj.Progress;
            // Progress is nullable, so null means the field is absent rather than zero. For
            // example, Progress = 3 writes header 0x10, which is (2<<3)|0, followed by the byte
            // 0x03.
            if (progress != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(progress.GetValueOrDefault(), writer);
            }
            var isUnlocked = obj.IsUnlocked;
            // IsUnlocked is written even when false, so field 3 is always present. A false value
            // encodes as 0x18 0x00 and a true value as 0x18 0x01.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(isUnlocked, writer);
            var unlockConditionGoalIds = obj.UnlockConditionGoalIds;
            // A null collection and an empty one both write nothing for field 4, so they encode
            // identically.
            if (unlockConditionGoalIds != null)
            {

                foreach (var item in unlockConditionGoalIds)
                {
                    // Null entries are dropped rather than written. For example, ["a", null, "b"]
                    // goes out as two field-4 strings and reads back as ["a", "b"].
                    if (item != null)
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
                        global::ProtoBuf.ProtoWriter.WriteString(item, writer);
                    }
                }
            }
            var __pb__LockedUntil = obj.LockedUntil;
            // A null LockedUntil omits field 5. A value goes through BclHelpers.WriteDateTime
            // under a length-delimited header, which is 0x2A, or (5<<3)|2.
            if (__pb__LockedUntil != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteDateTime(__pb__LockedUntil.GetValueOrDefault(), writer);
            }
        }
        /// <summary>
        /// Fills an existing or new challenge record field by field. Fields missing from the input
        /// keep whatever value the instance already had, or its default on a fresh uninitialized
        /// object.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto Read(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto x, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
                switch (fieldNumber)
                {
                    case 1:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        var id = reader.ReadString();
                        // The value is assigned only when the reader yields a non-null string, so
                        // an existing Id is not cleared.
                        if (id != null)
                            x.Id = id;
                        break;

                    case 2:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        // The value read is stored even if it is 0. The result is Progress = 0
                        // rather than null, so only an absent field 2 leaves Progress as it was.
                        var __pb__Progress = reader.ReadInt32();
                        x.Progress = __pb__Progress;
                        break;

                    case 3:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        var __pb__IsUnlocked = reader.ReadBoolean();
                        x.IsUnlocked = __pb__IsUnlocked;
                        break;

                    case 4:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        // Field 4 appends to any ids already present instead of replacing them.
                        // The existing length is taken as 0 when the array is null, so the copy
                        // below can be skipped.
                        var source = x.UnlockConditionGoalIds;
                        var sourceLength = source == null ? 0 : source.Length;
                        var list = new List<string>();
                        // reader.FieldNumber is the number of the header just read, here 4.
                        // TryReadFieldHeader consumes the next header only if it matches that
                        // number, which gathers a run of consecutive entries in one pass and
                        // leaves any other header for the outer loop.
                        var tmpFieldNumber = reader.FieldNumber;
                        do
                            list.Add(reader.ReadString());
                        while (reader.TryReadFieldHeader(tmpFieldNumber));
                        // The result is sized to hold old and new ids together. For example, an
                        // existing ["a"] plus wire values "b" and "c" gives a new 3-element array
                        // ["a", "b", "c"]. If field-4 entries are split up by other fields, this
                        // case runs again and appends again.
                        var result = new string[sourceLength + list.Count];
                        if (sourceLength != 0)
                            source.CopyTo(result, 0);
                        list.CopyTo(result, sourceLength);
                        var unlockConditionGoalIdsAssign = result;
                        // The new array is never null, so UnlockConditionGoalIds is always
                        // replaced with a new array, even when the earlier one was non-empty.
                        if (unlockConditionGoalIdsAssign != null)
                            x.UnlockConditionGoalIds = unlockConditionGoalIdsAssign;
                        break;

                    case 5:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        // ReadDateTime consumes the sub-message that WriteDateTime produced for
                        // field 5, and the result is stored in the nullable LockedUntil.
                        var __pb__LockedUntil = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        x.LockedUntil = __pb__LockedUntil;
                        break;

                    default:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        reader.SkipField();
                        break;
                }
            if (x == null)
            {
                x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto));
                global::ProtoBuf.ProtoReader.NoteObject(x, reader);
            }
            return x;
        }
        /// <summary>
        /// Envelope writer for a challenge. The body is nested under field 1, and Write(body,
        /// writer) resolves to the challenge writer above.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto> obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>), obj.GetType());
            var body = obj.Body;
            if (body != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Envelope reader for a challenge. It passes the current Body to the challenge reader, so
        /// an existing challenge is filled in rather than replaced.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto> x, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
                switch (fieldNumber)
                {
                    case 1:
                        if (x is null)
                        {
                            x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        var bodyBody = x.Body;
                        var bodyToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var bodyValue = Read(bodyBody, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
                        var bodyAssign = bodyValue;
                        // The challenge reader always returns an instance, so this assignment
                        // always happens when field 1 is present.
                        if (bodyAssign != null)
                            x.Body = bodyAssign;
                        break;

                    default:
                        if (x is null)
                        {
                            x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        reader.SkipField();
                        break;
                }
            if (x is null)
            {
                x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventChallengeDto>));
                global::ProtoBuf.ProtoReader.NoteObject(x, reader);
            }
            return x;
        }
    }
#pragma warning restore 1591, 0612, 3021, 8019, 8981
#pragma warning disable 1591, 0612, 3021, 8019, 8981

    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Claim-result layout: LiveEvent is a nested message in field 1, each ItemsEarned entry is
        /// its own nested message in field 2, and LiveEvents is a nested message in field 3. Each
        /// nested write is paired with StartSubItem and EndSubItem so that its length prefix is
        /// correct.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto), obj.GetType());
            var LiveEvent = obj.LiveEvent;
            // A null LiveEvent omits field 1. The nested write delegates to the overload that
            // matches the property's type.
            if (LiveEvent != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(LiveEvent, writer);
                Write(LiveEvent, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var itemsEarned = obj.ItemsEarned;
            if (itemsEarned != null)
            {

                // Each element is written as a separate field-2 entry with its own header and
                // length prefix. The reader picks up a run of these into one list.
                foreach (var item in itemsEarned)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                    Write(item, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
            var liveEvents = obj.LiveEvents;
            // A null LiveEvents omits field 3 entirely.
            if (liveEvents != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(liveEvents, writer);
                Write(liveEvents, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Fills an existing or new claim result. Nested fields 1 and 3 are merged into the objects
        /// already present, and field 2 appends to the existing item list.
        /// </summary>
        private static global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto Read(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto x, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
                switch (fieldNumber)
                {
                    case 1:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        // The current LiveEvent is passed to the nested reader so that it is
                        // filled in place. The value is assigned back only if the reader returns
                        // non-null.
                        var liveEventBody = x.LiveEvent;
                        var liveEventToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var liveEventValue = Read(liveEventBody, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(liveEventToken, reader);
                        var liveEventAssign = liveEventValue;
                        if (liveEventAssign != null)
                            x.LiveEvent = liveEventAssign;
                        break;

                    case 2:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        // itemsEarned keeps the original reference so that the code can tell
                        // afterwards whether a new list had to be created. When the property is
                        // null, a new List is made to receive the items.
                        var itemsEarnedList = x.ItemsEarned;
                        var itemsEarned=itemsEarnedList;
                        if (itemsEarnedList == null)
                            itemsEarnedList = new List<global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto>();
                        // Captures field number 2 so the do-while loop reads consecutive field-2
                        // entries together. It stops at the first header with a different number
                        // and leaves that header for the outer switch.
                        var itemsEarnedFieldNumber = reader.FieldNumber;
                        do
                        {
                            var listValue = itemsEarnedList;
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // Each element is read with a null seed, so every item is a new object
                            // and is never merged into an existing element.
                            var value = Read((global::Catapult.Modules.Items.Protocol.Dtos.ItemAddedDto)null, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            listValue.Add(value);
                        }
                        while (reader.TryReadFieldHeader(itemsEarnedFieldNumber));
                        // If the items were appended into the property's existing list, that list
                        // already holds them, so the local is set to null to skip the assignment.
                        // If the list was new, it is assigned. For example, a null property with 2
                        // incoming items gets a new 2-item list, while an existing 1-item list
                        // simply grows to 3.
                        itemsEarnedList = itemsEarnedList == itemsEarned ? null : itemsEarnedList;
                        var itemsEarnedAssign = itemsEarnedList;
                        if (itemsEarnedAssign != null)
                            x.ItemsEarned = itemsEarnedAssign;
                        break;

                    case 3:
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        // Same merge pattern as field 1: the existing LiveEvents object is filled
                        // in place by the nested reader and assigned only on a non-null result.
                        var liveEventsBody = x.LiveEvents;
                        var liveEventsToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var liveEventsValue = Read(liveEventsBody, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(liveEventsToken, reader);
                        var liveEventsAssign = liveEventsValue;
                        if (liveEventsAssign != null)
                            x.LiveEvents = liveEventsAssign;
                        break;

                    default:
                        // Unknown fields are skipped after the target is created, so the method
                        // still returns a claim result when only unrecognised fields arrive.
                        if (x == null)
                        {
                            x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        reader.SkipField();
                        break;
                }
            if (x == null)
            {
                x = (global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto));
                global::ProtoBuf.ProtoReader.NoteObject(x, reader);
            }
            return x;
        }
        /// <summary>
        /// Envelope writer for a claim result. The body goes under field 1 through the claim-result
        /// writer above, and a null body produces an empty envelope.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto> obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>), obj.GetType());
            var body = obj.Body;
            if (body != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                var token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
                Write(body, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        /// <summary>
        /// Envelope reader for a claim result. Field 1 is decoded by the claim-result reader into
        /// the current Body, so a body that is already set is extended rather than replaced.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto> Read(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto> x, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber;
            while ((fieldNumber = reader.ReadFieldHeader()) > 0)
                switch (fieldNumber)
                {
                    case 1:
                        if (x is null)
                        {
                            x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        var bodyBody = x.Body;
                        var bodyToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var bodyValue = Read(bodyBody, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(bodyToken, reader);
                        var bodyAssign = bodyValue;
                        // The claim-result reader always returns an instance, so field 1 always
                        // results in Body being set.
                        if (bodyAssign != null)
                            x.Body = bodyAssign;
                        break;

                    default:
                        if (x is null)
                        {
                            x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>));
                            global::ProtoBuf.ProtoReader.NoteObject(x, reader);
                        }
                        reader.SkipField();
                        break;
                }
            if (x is null)
            {
                x = (global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventClaimResultDto>));
                global::ProtoBuf.ProtoReader.NoteObject(x, reader);
            }
            return x;
        }
    }
#pragma warning restore 1591, 0612, 3021, 8019, 8981
#pragma warning disable 1591, 0612, 3021, 8019, 8981

    public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Event record layout: ContentId is string field 1, StartsAt and EndsAt are DateTime
        /// fields 2 and 3, each goal is a nested field 4, each milestone is a nested field 5,
        /// IsCompleted is varint field 6, and Id is string field 7.
        /// </summary>
        private static void Write(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.LiveEvents.LiveEventDto), obj.GetType());
            var contentId = obj.ContentId;
            // A null ContentId omits field 1. An empty string is still written, as a zero-length
            // value.
            if (contentId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(contentId, writer);
            }
            var __pb__StartsAt = obj.StartsAt;
            // StartsAt and EndsAt are nullable, so a missing time is left out entirely rather than
            // written as a default DateTime.
            if (__pb__StartsAt != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteDateTime(__pb__StartsAt.GetValueOrDefault(), writer);
            }
            var __pb__EndsAt = obj.EndsAt;
            if (__pb__EndsAt != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteDateTime(__pb__EndsAt.GetValueOrDefault(), writer);
            }
            var goals = obj.Goals;
            // A null Goals collection and an empty one both write nothing for field 4, so they
            // encode the same way.
            if (goals != null)
            {

                foreach (var item in goals)
                {
                    // Each goal gets its own field-4 header and length-delimited sub-item. The
                    // nested write resolves to the overload that matches the element's type.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                    Write(item, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
            var milestones = obj.Milestones;
            if (milestones != null)
            {

                // Milestones follow the same pattern as goals under field 5, with each element as
                // a separate length-delimited entry.
                foreach (var item in milestones)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                    Write(item, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
            var isCompleted = obj.IsCompleted;
            // IsCompleted is written even when false, so field 6 is always present. Its header
            // byte is 0x30, or (6<<3)|0, followed by 0x00 or 0x01.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
            global::ProtoBuf.ProtoWriter.WriteBoolean(isCompleted, writer);
            var id = obj.Id;
            // Id is written last, under field 7 with header 0x3A, or (7<<3)|2. A null Id omits the
            // field.
            if (id != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(id, writer);
            }
        }
    }
#pragma warning restore 1591, 0612, 3021, 8019, 8981
