/*
 * Converts protobuf wire data to and from Catapult.Protocol.Result wrappers whose Body is a
 * player-level, player-boot or metrics message, using protobuf-net's low-level ProtoReader and
 * ProtoWriter. Each wrapper is encoded as a message with two optional fields: field 1 for Body and
 * field 2 for Error, both length-delimited except for an enum Body. Each Read walks field headers
 * until the reader reports the end of the current message. It hands Body and Error to other Read
 * overloads of this partial class inside a StartSubItem/EndSubItem pair, and it always returns a
 * non-null wrapper. Each Write emits its fields in the order Body, then Error, skipping null
 * values, except that the MetricContextType wrapper writes its enum Body every time.
 */
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Metrics;
using FallGuys.Player.Protocol.Client.PlayerBoot;
using FallGuys.Player.Protocol.Client.PlayerLevel;
using System;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer: TypeModel
    {

        /// <summary>
        /// Builds or fills a Result whose Body is GetUnclaimedPlayerLevelRewardsQuery from reader
        /// b; a may be null, in which case an instance is created when first needed, and the method
        /// never returns null.
        /// </summary>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> a, global::ProtoBuf.ProtoReader b)
        {
            // Holds the field number of the current header; the wire type stays inside the reader,
            // where the nested reads and SkipField consult it.
            int c;
            // ReadFieldHeader returns 0 once the current message or sub-item is exhausted, so the
            // loop consumes exactly the fields of this Result and stops at its boundary; fields
            // may arrive in any order and more than once.
            while((c = b.ReadFieldHeader()) > 0)
            {
                // The token from StartSubItem must be handed back to EndSubItem so the reader can
                // return to the enclosing message's bounds.
                global::ProtoBuf.SubItemToken d;
                // Field 1 is the Body, encoded as a length-delimited sub-message; its tag byte is
                // 0x0A, from field number 1 shifted left three bits plus wire type 2.
                if(c == 1)
                {
                    // The wrapper is created lazily, only when a field actually arrives; the same
                    // guard is repeated in every branch and once more after the loop.
                    if(a == null) {
                        // GetUninitializedObject allocates without running any constructor, so
                        // Body and Error start null and no initializer in Result runs.
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> g = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>));
                        // NoteObject records the new instance with the reader before any child is
                        // read, which protobuf-net uses for its object-reference tracking.
                        global::ProtoBuf.ProtoReader.NoteObject(g, b);
                        a = g;
                    }
                    // The existing Body, possibly null, is passed into the nested Read, so a
                    // repeated field 1 reaches that reader with the earlier value in hand instead
                    // of starting from nothing.
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery h = a.Body;
                    // StartSubItem reads the length prefix and bounds the reader to that many
                    // bytes, so the nested Read's own header loop ends at the sub-message's end
                    // instead of running on into the wrapper's next field.
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    // Overload resolution picks the GetUnclaimedPlayerLevelRewardsQuery overload
                    // of Read held elsewhere in this partial class.
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery i = Read(h, b);
                    // Every StartSubItem is paired with this EndSubItem through the token, which
                    // moves the reader back out to the wrapper's level before the next header is
                    // read.
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery e = i;
                    // A null result leaves the current Body untouched; the assignment is needed
                    // because the nested Read may return a different instance from the one passed
                    // in, for example when h was null.
                    if(e != null) {
                        a.Body = e;
                    }
                }
                else if(c == 2)
                {
                    // Field 2 is the Error, also a length-delimited sub-message, with tag byte
                    // 0x12.
                    if(a == null) {
                        // Same lazy creation as for field 1, so a message holding only an Error
                        // still gets its wrapper before the Error is stored.
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> j = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>));
                        global::ProtoBuf.ProtoReader.NoteObject(j, b);
                        a = j;
                    }
                    // As with Body, the current Error goes to the nested Read, so a second field 2
                    // is read against the result of the first.
                    global::Catapult.Protocol.Internal.ErrorDescription k = a.Error;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    // Resolves to the ErrorDescription overload of Read; the Result's type
                    // argument plays no part in how the error is decoded.
                    global::Catapult.Protocol.Internal.ErrorDescription l = Read(k, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::Catapult.Protocol.Internal.ErrorDescription f = l;
                    // Nothing here prevents both Body and Error from being set when both fields
                    // appear in the stream.
                    if(f != null) {
                        a.Error = f;
                    }
                }
                else
                {
                    // Any other field number is one this reader does not model; the wrapper is
                    // still created, so a message containing only unknown fields yields an
                    // instance rather than null.
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> m = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>));
                        global::ProtoBuf.ProtoReader.NoteObject(m, b);
                        a = m;
                    }
                    // SkipField uses the wire type from the last header to step over the value,
                    // whatever its length, keeping the reader aligned on the next header.
                    b.SkipField();
                }
            }
            // Covers an empty message: when ReadFieldHeader returns 0 at once, no branch ran, and
            // this creates a wrapper with Body and Error null.
            if(a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery> o = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.GetUnclaimedPlayerLevelRewardsQuery>));
                global::ProtoBuf.ProtoReader.NoteObject(o, b);
                a = o;
            }
            // Returns either the caller's instance, now filled in, or one created here, so callers
            // must use the returned value rather than their argument.
            return a;
        }
        
        /// <summary>
        /// Serialises a Result carrying PlayerLevelDto as fields 1 and 2; a must not be null,
        /// because its Body is read without a check.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> a, global::ProtoBuf.ProtoWriter b)
        {
            // Body is written before Error, so field 1 precedes field 2 on the wire; the Read
            // overloads accept either order.
            global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto d = a.Body;
            global::ProtoBuf.SubItemToken c; 
            // A null Body is omitted entirely rather than written as an empty sub-message, so
            // reading the bytes back leaves Body null.
            if(d != null)
            {
                // Writes tag 0x0A: field number 1 with wire type String, meaning a length-prefixed
                // payload follows.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                // StartSubItem opens a length-prefixed block whose length is settled at
                // EndSubItem, once the nested Write has produced its bytes; d is passed so
                // protobuf-net can track the object being written.
                c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
                // Resolves to the PlayerLevelDto overload of Write elsewhere in this partial
                // class, which writes the DTO's own fields into the open block.
                Write(d, b);
                // Closing with the token from StartSubItem completes the length prefix for field
                // 1.
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
            // Error is handled independently of Body, so a Result with both set writes both
            // fields, and one with neither writes no bytes at all.
            global::Catapult.Protocol.Internal.ErrorDescription e = a.Error;
            if(e != null)
            {
                // Tag 0x12: field number 2, length-delimited, matching the c == 2 branch of the
                // Read overloads.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
        
        /// <summary>
        /// Reads a Result carrying PlayerLevelDto with the same lazy creation, field dispatch and
        /// skipping as the query reader above; only the Body type differs.
        /// </summary>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> a, global::ProtoBuf.ProtoReader b)
        {
            int c;
            while((c = b.ReadFieldHeader()) > 0)
            {
                global::ProtoBuf.SubItemToken d;
                if(c == 1)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> g = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(g, b);
                        a = g;
                    }
                    // The earlier Body is passed on, so a repeated field 1 reaches the
                    // PlayerLevelDto reader together with the value from the first occurrence.
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto h = a.Body;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    // Resolves to the PlayerLevelDto overload of Read; it runs inside the sub-item
                    // bounds set by the line above.
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto i = Read(h, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto e = i;
                    // Only a non-null result replaces Body, so a failed or empty nested read keeps
                    // whatever was set before.
                    if(e != null) {
                        a.Body = e;
                    }
                }
                else if(c == 2)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> j = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(j, b);
                        a = j;
                    }
                    // Error is read the same way whichever Body type the Result carries.
                    global::Catapult.Protocol.Internal.ErrorDescription k = a.Error;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    global::Catapult.Protocol.Internal.ErrorDescription l = Read(k, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::Catapult.Protocol.Internal.ErrorDescription f = l;
                    if(f != null) {
                        a.Error = f;
                    }
                }
                else
                {
                    // An unknown field alone is enough to bring the wrapper into existence.
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> m = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(m, b);
                        a = m;
                    }
                    // Unknown fields are discarded rather than stored, so they do not survive a
                    // read followed by a write of this wrapper.
                    b.SkipField();
                }
            }
            // Guarantees a non-null return even for a zero-length PlayerLevelDto result.
            if(a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto> o = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelDto>));
                global::ProtoBuf.ProtoReader.NoteObject(o, b);
                a = o;
            }
            return a;
        }
        
        /// <summary>
        /// Writes a Result carrying PlayerLevelStateDto: field 1 for a non-null Body, then field 2
        /// for a non-null Error.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> a, global::ProtoBuf.ProtoWriter b)
        {
            global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto d = a.Body;
            global::ProtoBuf.SubItemToken c; 
            if(d != null)
            {
                // Example: a Body whose own encoding takes 3 bytes becomes 0x0A, then the length
                // 0x03, then those 3 bytes, five bytes in all; lengths of 128 or more need a
                // longer varint prefix.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
                // Resolves to the PlayerLevelStateDto overload of Write.
                Write(d, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
            global::Catapult.Protocol.Internal.ErrorDescription e = a.Error;
            if(e != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
        
        /// <summary>
        /// Reader for the PlayerLevelStateDto result, taking the same steps as the other Read
        /// overloads here and returning a non-null wrapper.
        /// </summary>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> a, global::ProtoBuf.ProtoReader b)
        {
            int c;
            while((c = b.ReadFieldHeader()) > 0)
            {
                global::ProtoBuf.SubItemToken d;
                if(c == 1)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> g = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(g, b);
                        a = g;
                    }
                    // The earlier PlayerLevelStateDto, or null on the first occurrence, goes to
                    // the nested reader.
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto h = a.Body;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto i = Read(h, b);
                    // Omitting this EndSubItem would leave the reader bounded to the Body's bytes,
                    // and the next header read would fail to see the wrapper's remaining fields.
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto e = i;
                    if(e != null) {
                        a.Body = e;
                    }
                }
                else if(c == 2)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> j = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(j, b);
                        a = j;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription k = a.Error;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    global::Catapult.Protocol.Internal.ErrorDescription l = Read(k, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::Catapult.Protocol.Internal.ErrorDescription f = l;
                    if(f != null) {
                        a.Error = f;
                    }
                }
                else
                {
                    // Unknown field numbers still create the wrapper before being skipped.
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> m = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>));
                        global::ProtoBuf.ProtoReader.NoteObject(m, b);
                        a = m;
                    }
                    b.SkipField();
                }
            }
            // An empty PlayerLevelStateDto result still comes back as an instance with both
            // members null.
            if(a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto> o = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerLevel.PlayerLevelStateDto>));
                global::ProtoBuf.ProtoReader.NoteObject(o, b);
                a = o;
            }
            return a;
        }
        
        /// <summary>
        /// Writes a Result carrying PlayerBootRequest; the layout matches the other
        /// length-delimited Write overloads, Body as field 1 and Error as field 2, each only when
        /// non-null.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> a, global::ProtoBuf.ProtoWriter b)
        {
            global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest d = a.Body;
            global::ProtoBuf.SubItemToken c; 
            if(d != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
                // Resolves to the PlayerBootRequest overload of Write, whose output becomes the
                // payload of field 1.
                Write(d, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
            global::Catapult.Protocol.Internal.ErrorDescription e = a.Error;
            // An Error is written even when a Body was also written; the two fields are
            // independent.
            if(e != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
        
        /// <summary>
        /// Reader for the PlayerBootRequest result; fields 1 and 2 become Body and Error, and
        /// anything else is skipped.
        /// </summary>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> a, global::ProtoBuf.ProtoReader b)
        {
            int c;
            while((c = b.ReadFieldHeader()) > 0)
            {
                global::ProtoBuf.SubItemToken d;
                if(c == 1)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> g = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>));
                        global::ProtoBuf.ProtoReader.NoteObject(g, b);
                        a = g;
                    }
                    // The current Body is handed on so a repeated field 1 reaches the
                    // PlayerBootRequest reader with the earlier value.
                    global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest h = a.Body;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest i = Read(h, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest e = i;
                    // The nested reader's result is stored only when non-null.
                    if(e != null) {
                        a.Body = e;
                    }
                }
                else if(c == 2)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> j = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>));
                        global::ProtoBuf.ProtoReader.NoteObject(j, b);
                        a = j;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription k = a.Error;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    global::Catapult.Protocol.Internal.ErrorDescription l = Read(k, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::Catapult.Protocol.Internal.ErrorDescription f = l;
                    if(f != null) {
                        a.Error = f;
                    }
                }
                else
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> m = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>));
                        global::ProtoBuf.ProtoReader.NoteObject(m, b);
                        a = m;
                    }
                    b.SkipField();
                }
            }
            // Guarantees a non-null return for an empty PlayerBootRequest result.
            if(a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest> o = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.PlayerBoot.PlayerBootRequest>));
                global::ProtoBuf.ProtoReader.NoteObject(o, b);
                a = o;
            }
            return a;
        }
        
        /// <summary>
        /// Writes a Result carrying GetMetricsQuery, using the same two optional length-delimited
        /// fields as the overloads above.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> a, global::ProtoBuf.ProtoWriter b)
        {
            global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery d = a.Body;
            global::ProtoBuf.SubItemToken c; 
            if(d != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
                // Resolves to the GetMetricsQuery overload of Write.
                Write(d, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
            global::Catapult.Protocol.Internal.ErrorDescription e = a.Error;
            if(e != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
        
        /// <summary>
        /// Reader for the GetMetricsQuery result, with the same lazy creation and non-null return
        /// as the other readers.
        /// </summary>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> a, global::ProtoBuf.ProtoReader b)
        {
            int c;
            while((c = b.ReadFieldHeader()) > 0)
            {
                global::ProtoBuf.SubItemToken d;
                if(c == 1)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> g = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>));
                        global::ProtoBuf.ProtoReader.NoteObject(g, b);
                        a = g;
                    }
                    global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery h = a.Body;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    // Resolves to the GetMetricsQuery overload of Read, bounded to the bytes
                    // announced by the length prefix.
                    global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery i = Read(h, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery e = i;
                    if(e != null) {
                        a.Body = e;
                    }
                }
                else if(c == 2)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> j = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>));
                        global::ProtoBuf.ProtoReader.NoteObject(j, b);
                        a = j;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription k = a.Error;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    global::Catapult.Protocol.Internal.ErrorDescription l = Read(k, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::Catapult.Protocol.Internal.ErrorDescription f = l;
                    if(f != null) {
                        a.Error = f;
                    }
                }
                else
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> m = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>));
                        global::ProtoBuf.ProtoReader.NoteObject(m, b);
                        a = m;
                    }
                    // Skipped fields leave the wrapper's Body and Error as they were.
                    b.SkipField();
                }
            }
            if(a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery> o = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.GetMetricsQuery>));
                global::ProtoBuf.ProtoReader.NoteObject(o, b);
                a = o;
            }
            return a;
        }
        
        /// <summary>
        /// Writes a Result carrying LogMetricUpdateCommand with Body as field 1 and Error as field
        /// 2.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> a, global::ProtoBuf.ProtoWriter b)
        {
            global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand d = a.Body;
            global::ProtoBuf.SubItemToken c; 
            if(d != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(d, b);
                // Resolves to the LogMetricUpdateCommand overload of Write.
                Write(d, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
            global::Catapult.Protocol.Internal.ErrorDescription e = a.Error;
            if(e != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
        
        /// <summary>
        /// Reader for the LogMetricUpdateCommand result; its steps match the other Read overloads
        /// in this file.
        /// </summary>
        private static global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> a, global::ProtoBuf.ProtoReader b)
        {
            int c;
            while((c = b.ReadFieldHeader()) > 0)
            {
                global::ProtoBuf.SubItemToken d;
                if(c == 1)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> g = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(g, b);
                        a = g;
                    }
                    global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand h = a.Body;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    // Resolves to the LogMetricUpdateCommand overload of Read, which receives the
                    // earlier Body or null.
                    global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand i = Read(h, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand e = i;
                    if(e != null) {
                        a.Body = e;
                    }
                }
                else if(c == 2)
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> j = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(j, b);
                        a = j;
                    }
                    global::Catapult.Protocol.Internal.ErrorDescription k = a.Error;
                    d = global::ProtoBuf.ProtoReader.StartSubItem(b);
                    global::Catapult.Protocol.Internal.ErrorDescription l = Read(k, b);
                    global::ProtoBuf.ProtoReader.EndSubItem(d, b);
                    global::Catapult.Protocol.Internal.ErrorDescription f = l;
                    if(f != null) {
                        a.Error = f;
                    }
                }
                else
                {
                    if(a == null) {
                        global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> m = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>));
                        global::ProtoBuf.ProtoReader.NoteObject(m, b);
                        a = m;
                    }
                    b.SkipField();
                }
            }
            // Guarantees a non-null return for an empty LogMetricUpdateCommand result.
            if(a == null) {
                global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand> o = (global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.LogMetricUpdateCommand>));
                global::ProtoBuf.ProtoReader.NoteObject(o, b);
                a = o;
            }
            return a;
        }

        /// <summary>
        /// Writes a Result whose Body is the MetricContextType enum; there is no null test because
        /// an enum is a value type, so Body always has a value to write.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType> a, global::ProtoBuf.ProtoWriter b)
        {
            // Body is copied here as a plain enum value; the block that follows has no condition
            // and only scopes the write.
            global::FallGuys.Player.Protocol.Client.Metrics.MetricContextType d = a.Body;
            {
                // Field 1 uses wire type Variant, tag byte 0x08, instead of a length-delimited
                // block because the value is a single integer, and it is written even when it is
                // zero.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, b);
                // The enum is cast to its int value before encoding; a value of 3 becomes the
                // single byte 0x03, while a negative value is sign-extended to 64 bits and takes
                // ten bytes.
                global::ProtoBuf.ProtoWriter.WriteInt32((int)d, b);
            }
            // Error is written as in the other overloads, as length-delimited field 2 when
            // non-null.
            global::Catapult.Protocol.Internal.ErrorDescription e = a.Error;
            if(e != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, b);
                // The token is declared inside this block because no Body sub-item precedes it in
                // this overload.
                global::ProtoBuf.SubItemToken c = global::ProtoBuf.ProtoWriter.StartSubItem(e, b);
                Write(e, b);
                global::ProtoBuf.ProtoWriter.EndSubItem(c, b);
            }
        }
    }
