/*
 * Converts several debug live-event command types, and the Catapult.Protocol.Message<T> envelopes
 * that carry them, to and from the protobuf wire format, as part of a partial TypeModel. Each
 * envelope writer puts its Body out as nested field 1 by calling the matching body writer between
 * StartSubItem and EndSubItem. Each envelope reader mirrors this by calling the matching body
 * reader inside the same sub-item bounds. The C# compiler picks each overload from the static type
 * of its argument. Readers create objects lazily without running constructors and register each
 * one with the reader before filling its fields.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Reads an envelope whose only known field is 1, the nested body. obj may be null or an
    /// existing instance to merge into. The result is never null, because the step after the loop
    /// creates an envelope when the input held no fields.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand> obj, ProtoReader source)
    {
        int fieldNumber;
        // ReadFieldHeader returns 0 when the current message or sub-item has no more fields, which
        // ends the loop. When this method is called for a nested message, that boundary comes from
        // the caller's StartSubItem.
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    // The envelope is only created on the first field seen, so an instance passed
                    // in by the caller is filled in place rather than replaced.
                    if (obj == null)
                    {
                        // GetUninitializedObject allocates the instance without running any
                        // constructor, so every field starts at its default value (null Body here)
                        // rather than at whatever a constructor might set.
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>));
                        // NoteObject registers the new instance with the reader straight after
                        // allocation and before any of its fields are read. Keep it next to the
                        // allocation so the reader knows about the object while its contents are
                        // still being parsed.
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>) reff;
                    }
                    // The current Body, possibly null, is handed to the body reader. If field 1
                    // appears twice, the second occurrence therefore merges into the body built by
                    // the first instead of starting over.
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand rbody = obj.Body;
                    // StartSubItem consumes the length prefix and limits the nested read to that
                    // many bytes. The token must be passed to EndSubItem after the body is read;
                    // skipping it would leave the reader's position and limits out of step for
                    // every later field.
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // Calls the body reader for this command type from elsewhere in the partial
                    // class; the overload is chosen by the static type of rbody.
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand readBody = Read(rbody, source);
                    ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand ra = readBody;
                    // Body is replaced only when the nested read returned an instance; otherwise
                    // whatever Body held stays in place.
                    if (ra != null)
                    {
                        obj.Body = ra;
                    }
                    break;
                }
                // An unknown field number still forces the envelope to exist. SkipField then
                // discards the payload according to its wire type, so input carrying extra fields
                // can still be read.
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>) reff;
                    }
                    source.SkipField();
                    break;
            }
        }
        // With empty input the loop body never runs. This step turns that case into a blank
        // envelope rather than null: zero bytes in gives an envelope whose Body is still null.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>));
            ProtoReader.NoteObject(reff, source);
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventChallengeCommand>) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the body's single field. The type check accepts only this exact class and throws for
    /// any derived type rather than writing it with only the base members.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand obj, ProtoWriter dest)
    {
        Type type = obj.GetType();
        if (type != typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand))
        {
            // ThrowUnexpectedSubtype is the protobuf-net helper that throws for a mismatched
            // runtime type. On an exact match, execution falls through to the field writes.
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand), type);
        }
        string s = obj.LiveEventId;
        // A null LiveEventId writes nothing, so on the wire field 1 is absent and the reader
        // leaves LiveEventId unchanged. An empty string is different: it is written as field 1
        // with length zero.
        if (s != null)
        {
            // The header combines field number and wire type as (1 << 3) | 2 = 0x0A. WriteString
            // then emits the UTF-8 byte length and the bytes, so "ab" becomes 0x0A 0x02 0x61 0x62.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(s, dest);
        }
    }

    /// <summary>
    /// Mirrors the writer above. Field 1 fills LiveEventId and all other fields are skipped. obj
    /// may be an existing instance to merge into, and the result is never null.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand Read(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    // The instance is created only when a field arrives, so a caller's object is
                    // kept. The same allocate-then-register steps repeat in every branch so that
                    // none can use a null obj.
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand) reff;
                    }
                    // ReadString reads the length prefix and then the UTF-8 bytes. If field 1
                    // occurs twice, the later value overwrites the earlier one, so the last
                    // occurrence wins.
                    string s = source.ReadString();
                    if (s != null)
                    {
                        obj.LiveEventId = s;
                    }
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand) reff;
                    }
                    // An unrecognised field is consumed according to its wire type and dropped,
                    // which keeps the reader aligned on the next header.
                    source.SkipField();
                    break;
            }
        }
        // An empty sub-item, such as an envelope field 1 with length zero, ends here and returns
        // an instance whose LiveEventId is still null.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand));
            ProtoReader.NoteObject(reff, source);
            obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the envelope. Body goes out as field 1 with a length-delimited header. A null Body
    /// writes no bytes, so the envelope is empty on the wire and reads back with Body unset.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand> obj, ProtoWriter dest)
    {
        Type type = obj.GetType();

        // Only the exact closed generic type is accepted; a subclass of this Message<T> is
        // rejected by the throw below.
        if (type != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>), type);
        }
        FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand lcReq = obj.Body;
        if (lcReq != null)
        {
            // WireType.String is protobuf's length-delimited wire type, used here for a nested
            // message rather than for text; the reader expects field 1 in this form.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // StartSubItem begins a length-prefixed block. The returned token must reach
            // EndSubItem after the body is written, where the length of the bytes written in
            // between is completed. Unbalanced calls would corrupt the output.
            SubItemToken token = ProtoWriter.StartSubItem(lcReq, dest);
            // Calls the body writer above, chosen by the static type of lcReq. For LiveEventId
            // "ab", this writes 4 bytes inside the sub-item.
            Write(lcReq, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the envelope for the complete-live-event command. The flow matches the envelope reader
    /// at the top, and the body is parsed by the reader just above.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand> obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>) reff;
                    }
                    // Passing the existing Body lets a repeated field 1 merge into one body
                    // instance rather than discarding the first.
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand rbody = obj.Body;
                    // The sub-item bounds stop the body reader at the end of the nested bytes.
                    // Without them, the nested loop would run on into fields that belong to the
                    // envelope.
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand readBody = Read(rbody, source);
                    ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand ra = readBody;
                    // The body reader above always returns an instance, so after any field 1 the
                    // envelope holds a non-null Body.
                    if (ra != null)
                    {
                        obj.Body = ra;
                    }
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>) reff;
                    }
                    source.SkipField();
                    break;
            }
        }
        // An input with no fields ends here and yields an envelope with a null Body, matching what
        // the writer emits for a null Body.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>));
            ProtoReader.NoteObject(reff, source);
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugCompleteLiveEventCommand>) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the progress command's two fields: GoalId as field 1 and Progress as field 2.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand obj, ProtoWriter dest)
    {
        Type type = obj.GetType();
        if (type != typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand), type);
        }
        string s = obj.GoalId;
        // A null GoalId is left off the wire entirely, so the reader keeps whatever GoalId the
        // target object already had.
        if (s != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(s, dest);
        }
        // Progress is written on every call, including 0, unlike GoalId. Its header is (2 << 3) |
        // 0 = 0x10, so a progress of 5 adds the two bytes 0x10 0x05.
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        // WriteInt32 on the varint wire type writes non-negative values in 7-bit groups, so 0 to
        // 127 take one byte and 300 takes two (0xAC 0x02). Negative values are sign-extended and
        // take ten bytes.
        ProtoWriter.WriteInt32(obj.Progress, dest);
    }

    /// <summary>
    /// Reads the progress command. Field 1 fills GoalId, field 2 fills Progress, and any other
    /// field is skipped; fields may arrive in any order.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand Read(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand) reff;
                    }
                    string s = source.ReadString();
                    if (s != null)
                    {
                        obj.GoalId = s;
                    }
                    break;
                }
                // Field 2 is Progress. If the field is absent, a freshly allocated instance keeps
                // Progress at 0 and a caller-supplied instance keeps its previous value.
                case 2:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand) reff;
                    }
                    // ReadInt32 decodes the varint; the bytes 0xAC 0x02 give 300. A repeated field
                    // 2 overwrites the earlier value.
                    obj.Progress = source.ReadInt32();
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand) reff;
                    }
                    source.SkipField();
                    break;
            }
        }
        // An empty payload yields an instance with GoalId null and Progress 0, because no
        // constructor runs.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand));
            ProtoReader.NoteObject(reff, source);
            obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the progress envelope the same way as the other envelopes: Body as length-delimited
    /// field 1, and nothing at all when Body is null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand> obj, ProtoWriter dest)
    {
        Type type = obj.GetType();

        if (type != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>), type);
        }
        FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand lcReq = obj.Body;
        if (lcReq != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // The token pairs this StartSubItem with the EndSubItem after the body write. For
            // GoalId null and Progress 5, the sub-item holds the two bytes 0x10 0x05, so its
            // length prefix is 2.
            SubItemToken token = ProtoWriter.StartSubItem(lcReq, dest);
            Write(lcReq, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the progress envelope. Field 1 is parsed by the progress body reader inside sub-item
    /// bounds, and other fields are skipped.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand> obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>) reff;
                    }
                    // Passing the current Body lets a second field 1 update only the fields it
                    // carries. For example, a later block holding only Progress leaves the earlier
                    // GoalId intact.
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand rbody = obj.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand readBody = Read(rbody, source);
                    ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand ra = readBody;
                    if (ra != null)
                    {
                        obj.Body = ra;
                    }
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>) reff;
                    }
                    source.SkipField();
                    break;
            }
        }
        // Ensures a non-null envelope even when the input had no fields.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>));
            ProtoReader.NoteObject(reff, source);
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugProgressLiveEventChallengeCommand>) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the reset-challenge command, whose only field is GoalId as field 1. A null GoalId
    /// produces an empty message.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand obj, ProtoWriter dest)
    {
        Type type = obj.GetType();
        if (type != typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand), type);
        }
        string s = obj.GoalId;
        if (s != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(s, dest);
        }
    }

    /// <summary>
    /// Reads the reset-challenge command. Field 1 fills GoalId, unknown fields are skipped, and the
    /// result is never null.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand Read(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand) reff;
                    }
                    // The last occurrence of field 1 wins; a null result from ReadString leaves
                    // the prior GoalId untouched.
                    string s = source.ReadString();
                    if (s != null)
                    {
                        obj.GoalId = s;
                    }
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand) reff;
                    }
                    // Skipping by wire type keeps parsing aligned when the input carries fields
                    // this reader does not know.
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand));
            ProtoReader.NoteObject(reff, source);
            obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the reset-challenge envelope. The exact-type check comes first, then Body is written
    /// as nested field 1 only when it is non-null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand> obj, ProtoWriter dest)
    {
        Type type = obj.GetType();

        if (type != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>), type);
        }
        FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand lcReq = obj.Body;
        if (lcReq != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // Every byte written by the body writer between this call and EndSubItem counts toward
            // the sub-item's length prefix.
            SubItemToken token = ProtoWriter.StartSubItem(lcReq, dest);
            Write(lcReq, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the reset-challenge envelope. The same lazy creation, merge into the existing Body,
    /// and skipping of unknown fields apply as for the other envelopes.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand> obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>) reff;
                    }
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand rbody = obj.Body;
                    // The reader is limited to the nested bytes until EndSubItem restores the
                    // envelope's own bounds.
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand readBody = Read(rbody, source);
                    ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand ra = readBody;
                    if (ra != null)
                    {
                        obj.Body = ra;
                    }
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>) reff;
                    }
                    source.SkipField();
                    break;
            }
        }
        // No fields read means a blank envelope is returned instead of null.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>));
            ProtoReader.NoteObject(reff, source);
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventChallengeCommand>) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the reset-live-event command. LiveEventId goes out as field 1 only when it is
    /// non-null.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand obj, ProtoWriter dest)
    {
        Type type = obj.GetType();
        if (type != typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand), type);
        }
        string s = obj.LiveEventId;
        if (s != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(s, dest);
        }
    }

    /// <summary>
    /// Reads the reset-live-event command. Field 1 fills LiveEventId and all other fields are
    /// skipped; obj may be merged into and the result is never null.
    /// </summary>
    private static FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand Read(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand) reff;
                    }
                    // A repeated field 1 overwrites the earlier value, so the last LiveEventId in
                    // the input wins.
                    string s = source.ReadString();
                    if (s != null)
                    {
                        obj.LiveEventId = s;
                    }
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand));
                        ProtoReader.NoteObject(reff, source);
                        obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand) reff;
                    }
                    source.SkipField();
                    break;
            }
        }
        // An empty sub-item returns an instance with LiveEventId still null.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand));
            ProtoReader.NoteObject(reff, source);
            obj = (FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand) reff;
        }
        return obj;
    }

    /// <summary>
    /// Writes the reset-live-event envelope. A null Body writes nothing, so it round-trips as an
    /// envelope with Body null.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand> obj, ProtoWriter dest)
    {
        Type type = obj.GetType();

        if (type != typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>), type);
        }
        FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand lcReq = obj.Body;
        if (lcReq != null)
        {
            // The body always uses field 1 with the length-delimited type, which is what the
            // matching envelope reader's case 1 expects.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(lcReq, dest);
            Write(lcReq, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    /// <summary>
    /// Reads the reset-live-event envelope. Field 1 is handed to the body reader above within
    /// sub-item bounds, and any other field is skipped.
    /// </summary>
    private static Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand> Read(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand> obj, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>) reff;
                    }
                    // The existing Body, possibly null, is passed in so that repeated field 1
                    // blocks merge into one instance.
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand rbody = obj.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand readBody = Read(rbody, source);
                    // EndSubItem must follow the nested read so that the outer loop continues from
                    // the envelope's remaining bytes.
                    ProtoReader.EndSubItem(token, source);
                    FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand ra = readBody;
                    if (ra != null)
                    {
                        obj.Body = ra;
                    }
                    break;
                }
                default:
                    if (obj == null)
                    {
                        object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>));
                        ProtoReader.NoteObject(reff, source);
                        obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>) reff;
                    }
                    source.SkipField();
                    break;
            }
        }
        // Empty input yields an envelope with Body null rather than a null result.
        if (obj == null)
        {
            object reff = BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>));
            ProtoReader.NoteObject(reff, source);
            obj = (Catapult.Protocol.Message<FallGuys.Player.Protocol.Client.LiveEvents.DebugResetLiveEventCommand>) reff;
        }
        return obj;
    }

    /// <summary>
    /// The query type has no fields to write, so only the exact-type check runs and an instance
    /// serializes as an empty message of zero bytes.
    /// </summary>
    private static void Write(FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery obj, ProtoWriter dest)
    {
        Type type = obj.GetType();
        if (type != typeof(FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(FallGuys.Player.Protocol.Client.LiveEvents.GetLiveEventsQuery), type);
        }
    }
}
