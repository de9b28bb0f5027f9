/*
 * Converts `Result<T>` wrappers to and from the protobuf wire format using protobuf-net's
 * low-level `ProtoReader` and `ProtoWriter`. Each wrapper has two fields: field 1 is `Body` and
 * field 2 is `Error`, an `ErrorDescription`. Each `Write` emits the members in field order, and
 * each `Read` loops over field headers until its message ends. Nested values are handled by
 * calling the overload of `Read` or `Write` that matches their static type, so bodies and errors
 * go through their own routines elsewhere in this partial `TypeModel`. Readers take an existing
 * instance to merge into, or create one without running a constructor, and they always return a
 * non-null wrapper.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol.Client;
using ProtoBuf;
using ProtoBuf.Meta;
    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Takes the instance to fill, which may be the default, and returns either that instance
        /// or a new one. Callers must use the returned reference, because a new object is created
        /// when none was passed in.
        /// </summary>
        private static Result<ContentUpdateNotification> Read(Result<ContentUpdateNotification> value, ProtoReader source)
        {
            int fieldNumber;
            // `ReadFieldHeader` returns 0 when the current message or sub-item ends. When the
            // caller opened this message with `StartSubItem`, the loop therefore stops at that
            // nested message's boundary rather than at the end of the stream.
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        // The wrapper is created on the first field read, whatever its number.
                        // `GetUninitializedObject` skips constructors and field initializers, so
                        // any defaults those would set are absent. `NoteObject` registers the new
                        // object with the reader for reference tracking before its contents are
                        // read.
                        if (value == default(Result<ContentUpdateNotification>)) { value = (Result<ContentUpdateNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ContentUpdateNotification>)); ProtoReader.NoteObject(value, source); }
                        // `StartSubItem` consumes the length prefix of the length-delimited field
                        // 1. Its token must reach `EndSubItem`, which checks that the nested read
                        // stopped exactly at that length.
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // The current `Body` is passed in so that a repeated field 1 merges into
                        // the object already read instead of replacing it, following protobuf
                        // merge rules for embedded messages.
                        ContentUpdateNotification subValue = value.Body;
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        // The body is assigned only when the nested read produced an object, so an
                        // existing `Body` is never overwritten with null.
                        if (subValue != default(ContentUpdateNotification)) value.Body = subValue;
                        break;
                    }
                    case 2:
                    {
                        if (value == default(Result<ContentUpdateNotification>)) { value = (Result<ContentUpdateNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ContentUpdateNotification>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Field 2 follows the same merge pattern as field 1, and a second
                        // occurrence merges into the error read earlier.
                        ErrorDescription subValue = value.Error;
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(ErrorDescription)) value.Error = subValue;
                        break;
                    }
                    default:
                    {
                        if (value == default(Result<ContentUpdateNotification>)) { value = (Result<ContentUpdateNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ContentUpdateNotification>)); ProtoReader.NoteObject(value, source); }
                        // Field numbers other than 1 and 2 are discarded whole, so data written by
                        // a newer schema still reads. For example, a field 3 is skipped and the
                        // loop moves on to the next header.
                        source.SkipField();
                        break;
                    }
                }
            }
            // An empty message has no headers, so the loop never runs and this line still yields
            // an allocated wrapper with both members unset. The reader never returns null.
            if (value == default(Result<ContentUpdateNotification>)) { value = (Result<ContentUpdateNotification>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<ContentUpdateNotification>)); ProtoReader.NoteObject(value, source); }
            return value;
        }
        /// <summary>
        /// Emits `Body` as field 1, then `Error` as field 2. A null member writes nothing at all,
        /// not even its header. If both are null the message is empty, and `Read` turns that back
        /// into a wrapper with both members unset.
        /// </summary>
        private static void Write(Result<LogAnalyticsEventCommand> value, ProtoWriter destination)
        {
            LogAnalyticsEventCommand subValue0 = value.Body;
            if (subValue0 != null)
            {
                // `WireType.String` marks a length-delimited field, which is how protobuf encodes
                // embedded messages. Field 1 with this wire type gives the tag byte (1 << 3) | 2 =
                // 10.
                ProtoWriter.WriteFieldHeader(1, WireType.String, destination);
                // `StartSubItem` reserves room for the length prefix, and `EndSubItem` fills it in
                // once the nested bytes are known. The two calls must stay paired around the
                // nested `Write`.
                SubItemToken token = ProtoWriter.StartSubItem(subValue0, destination);
                Write(subValue0, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
            // `Error` is written after `Body`. Both can be present at once; nothing here makes
            // them exclusive.
            ErrorDescription subValue1 = value.Error;
            if (subValue1 != null)
            {
                // Field 2, length-delimited, gives the tag byte (2 << 3) | 2 = 18.
                ProtoWriter.WriteFieldHeader(2, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue1, destination);
                Write(subValue1, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
        }
        /// <summary>
        /// Same read pattern as the `ContentUpdateNotification` reader, with the body decoded by
        /// the `LogAnalyticsEventCommand` overload. Fields may arrive in any order, and each case
        /// creates the wrapper if it does not exist yet.
        /// </summary>
        private static Result<LogAnalyticsEventCommand> Read(Result<LogAnalyticsEventCommand> value, ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (value == default(Result<LogAnalyticsEventCommand>)) { value = (Result<LogAnalyticsEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventCommand>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        LogAnalyticsEventCommand subValue = value.Body;
                        // This overload resolves by the static type of `subValue` to the
                        // `LogAnalyticsEventCommand` reader. That reader is handed the existing
                        // body, or null if none has been read yet.
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        // A null result leaves any previous `Body` in place.
                        if (subValue != default(LogAnalyticsEventCommand)) value.Body = subValue;
                        break;
                    }
                    case 2:
                    {
                        if (value == default(Result<LogAnalyticsEventCommand>)) { value = (Result<LogAnalyticsEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventCommand>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        ErrorDescription subValue = value.Error;
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(ErrorDescription)) value.Error = subValue;
                        break;
                    }
                    default:
                    {
                        if (value == default(Result<LogAnalyticsEventCommand>)) { value = (Result<LogAnalyticsEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventCommand>)); ProtoReader.NoteObject(value, source); }
                        // Unknown fields are skipped using their wire type, so their payload is
                        // consumed without being interpreted.
                        source.SkipField();
                        break;
                    }
                }
            }
            // Guarantees a non-null result when the sub-message or stream held no fields.
            if (value == default(Result<LogAnalyticsEventCommand>)) { value = (Result<LogAnalyticsEventCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventCommand>)); ProtoReader.NoteObject(value, source); }
            return value;
        }
        /// <summary>
        /// Writes the wrapper for the plural command type. The layout matches the single-command
        /// writer: optional field 1 body, then optional field 2 error.
        /// </summary>
        private static void Write(Result<LogAnalyticsEventsCommand> value, ProtoWriter destination)
        {
            LogAnalyticsEventsCommand subValue0 = value.Body;
            if (subValue0 != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue0, destination);
                // Overload resolution on `LogAnalyticsEventsCommand` sends the body to its own
                // writer, inside the length prefix opened on the line above.
                Write(subValue0, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
            ErrorDescription subValue1 = value.Error;
            if (subValue1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue1, destination);
                // The error goes through the shared `ErrorDescription` writer, which every wrapper
                // in this file uses for field 2.
                Write(subValue1, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
        }
        /// <summary>
        /// Reads the plural command wrapper. Passing in an existing wrapper merges new fields into
        /// it rather than starting fresh.
        /// </summary>
        private static Result<LogAnalyticsEventsCommand> Read(Result<LogAnalyticsEventsCommand> value, ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (value == default(Result<LogAnalyticsEventsCommand>)) { value = (Result<LogAnalyticsEventsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventsCommand>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        LogAnalyticsEventsCommand subValue = value.Body;
                        // The nested reader stops at the sub-item boundary because
                        // `ReadFieldHeader` returns 0 there, which leaves this outer loop
                        // positioned at the next field.
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(LogAnalyticsEventsCommand)) value.Body = subValue;
                        break;
                    }
                    case 2:
                    {
                        if (value == default(Result<LogAnalyticsEventsCommand>)) { value = (Result<LogAnalyticsEventsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventsCommand>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        ErrorDescription subValue = value.Error;
                        // A repeated field 2 merges into the error read earlier instead of
                        // replacing it.
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(ErrorDescription)) value.Error = subValue;
                        break;
                    }
                    default:
                    {
                        if (value == default(Result<LogAnalyticsEventsCommand>)) { value = (Result<LogAnalyticsEventsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventsCommand>)); ProtoReader.NoteObject(value, source); }
                        source.SkipField();
                        break;
                    }
                }
            }
            // A wrapper created here, for empty input, has both `Body` and `Error` unset.
            if (value == default(Result<LogAnalyticsEventsCommand>)) { value = (Result<LogAnalyticsEventsCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<LogAnalyticsEventsCommand>)); ProtoReader.NoteObject(value, source); }
            return value;
        }
        /// <summary>
        /// Writes the wrapper for `SessionClosedMessage`. Fields go in ascending number order and
        /// null members are omitted.
        /// </summary>
        private static void Write(Result<SessionClosedMessage> value, ProtoWriter destination)
        {
            SessionClosedMessage subValue0 = value.Body;
            if (subValue0 != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue0, destination);
                // The message body is written inside the reserved length prefix, which
                // `EndSubItem` completes on the next line.
                Write(subValue0, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
            ErrorDescription subValue1 = value.Error;
            if (subValue1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue1, destination);
                Write(subValue1, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
        }
        /// <summary>
        /// Reads the `SessionClosedMessage` wrapper with the same lazy creation, merge and skip
        /// rules as the other readers here.
        /// </summary>
        private static Result<SessionClosedMessage> Read(Result<SessionClosedMessage> value, ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (value == default(Result<SessionClosedMessage>)) { value = (Result<SessionClosedMessage>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedMessage>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        SessionClosedMessage subValue = value.Body;
                        // The existing body, if any, is passed along so a repeated field 1 merges
                        // into it.
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(SessionClosedMessage)) value.Body = subValue;
                        break;
                    }
                    case 2:
                    {
                        if (value == default(Result<SessionClosedMessage>)) { value = (Result<SessionClosedMessage>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedMessage>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        ErrorDescription subValue = value.Error;
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(ErrorDescription)) value.Error = subValue;
                        break;
                    }
                    default:
                    {
                        // Creating the wrapper before skipping means a message containing only
                        // unknown fields still returns a wrapper that is noted with the reader.
                        if (value == default(Result<SessionClosedMessage>)) { value = (Result<SessionClosedMessage>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedMessage>)); ProtoReader.NoteObject(value, source); }
                        source.SkipField();
                        break;
                    }
                }
            }
            if (value == default(Result<SessionClosedMessage>)) { value = (Result<SessionClosedMessage>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedMessage>)); ProtoReader.NoteObject(value, source); }
            return value;
        }
        /// <summary>
        /// Unlike the other writers, this one treats `Body` as an enum sent as a plain varint
        /// rather than as a nested message, so there is no null check and field 1 is always
        /// written, even when its value is zero.
        /// </summary>
        private static void Write(Result<SessionClosedReason> value, ProtoWriter destination)
        {
            SessionClosedReason fieldValue0 = value.Body;
            // `WireType.Variant` with field 1 gives the tag byte (1 << 3) | 0 = 8. For example, an
            // enum value of 2 is encoded as the bytes 8 and 2.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, destination);
            // The enum is cast to `int` and written as a protobuf int32. Under that encoding a
            // negative value takes ten bytes, while small non-negative values take one.
            ProtoWriter.WriteInt32((int)fieldValue0, destination);
            ErrorDescription subValue1 = value.Error;
            // Only the error is optional in this wrapper; the body is always present on the wire.
            if (subValue1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue1, destination);
                Write(subValue1, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
        }
        /// <summary>
        /// Reads the enum-bodied wrapper. Field 1 is read as a varint directly, and field 2 is read
        /// as a length-delimited `ErrorDescription`.
        /// </summary>
        private static Result<SessionClosedReason> Read(Result<SessionClosedReason> value, ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (value == default(Result<SessionClosedReason>)) { value = (Result<SessionClosedReason>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedReason>)); ProtoReader.NoteObject(value, source); }
                        // The cast accepts any integer, so a number that matches no declared
                        // member of `SessionClosedReason` is stored unchanged.
                        SessionClosedReason fieldValue0 = (SessionClosedReason)source.ReadInt32();
                        // Assigned without a check, so if field 1 appears more than once the last
                        // value wins, which matches protobuf rules for scalar fields.
                        value.Body = fieldValue0;
                        break;
                    }
                    case 2:
                    {
                        if (value == default(Result<SessionClosedReason>)) { value = (Result<SessionClosedReason>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedReason>)); ProtoReader.NoteObject(value, source); }
                        // Field 2 is a nested message, so it still needs the
                        // `StartSubItem`/`EndSubItem` pair around the error read.
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        ErrorDescription subValue = value.Error;
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(ErrorDescription)) value.Error = subValue;
                        break;
                    }
                    default:
                    {
                        if (value == default(Result<SessionClosedReason>)) { value = (Result<SessionClosedReason>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedReason>)); ProtoReader.NoteObject(value, source); }
                        source.SkipField();
                        break;
                    }
                }
            }
            // If field 1 never appears, `Body` keeps whatever an uninitialized object holds, the
            // enum's zero value.
            if (value == default(Result<SessionClosedReason>)) { value = (Result<SessionClosedReason>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<SessionClosedReason>)); ProtoReader.NoteObject(value, source); }
            return value;
        }
        /// <summary>
        /// Writes the `TimestampRequest` wrapper. It uses the same message-bodied layout as the
        /// other writers, with each non-null member emitted as a length-delimited sub-message.
        /// </summary>
        private static void Write(Result<TimestampRequest> value, ProtoWriter destination)
        {
            TimestampRequest subValue0 = value.Body;
            if (subValue0 != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue0, destination);
                // The request body is written by its own overload inside the length prefix
                // reserved by `StartSubItem`.
                Write(subValue0, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
            ErrorDescription subValue1 = value.Error;
            if (subValue1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue1, destination);
                Write(subValue1, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
        }
        /// <summary>
        /// Reads the `TimestampRequest` wrapper. A null input causes creation on the first field or
        /// at the end, and a non-null input is filled in place and returned.
        /// </summary>
        private static Result<TimestampRequest> Read(Result<TimestampRequest> value, ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (value == default(Result<TimestampRequest>)) { value = (Result<TimestampRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampRequest>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        TimestampRequest subValue = value.Body;
                        // `EndSubItem` on the next line verifies that this nested read consumed
                        // exactly the declared length.
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(TimestampRequest)) value.Body = subValue;
                        break;
                    }
                    case 2:
                    {
                        if (value == default(Result<TimestampRequest>)) { value = (Result<TimestampRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampRequest>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        ErrorDescription subValue = value.Error;
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(ErrorDescription)) value.Error = subValue;
                        break;
                    }
                    default:
                    {
                        // Unknown fields are consumed here so the loop's next `ReadFieldHeader`
                        // starts at a field boundary.
                        if (value == default(Result<TimestampRequest>)) { value = (Result<TimestampRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampRequest>)); ProtoReader.NoteObject(value, source); }
                        source.SkipField();
                        break;
                    }
                }
            }
            if (value == default(Result<TimestampRequest>)) { value = (Result<TimestampRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampRequest>)); ProtoReader.NoteObject(value, source); }
            return value;
        }
        /// <summary>
        /// Writes the `TimestampResponse` wrapper. If both members are null it writes zero bytes,
        /// and a reader then sees an empty sub-message.
        /// </summary>
        private static void Write(Result<TimestampResponse> value, ProtoWriter destination)
        {
            TimestampResponse subValue0 = value.Body;
            if (subValue0 != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue0, destination);
                // The response body is encoded by its matching overload, nested inside field 1's
                // length prefix.
                Write(subValue0, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
            ErrorDescription subValue1 = value.Error;
            if (subValue1 != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, destination);
                SubItemToken token = ProtoWriter.StartSubItem(subValue1, destination);
                Write(subValue1, destination);
                ProtoWriter.EndSubItem(token, destination);
            }
        }
        /// <summary>
        /// Reads the `TimestampResponse` wrapper. It is the last reader in this set and follows the
        /// same field 1 body, field 2 error layout as its writer.
        /// </summary>
        private static Result<TimestampResponse> Read(Result<TimestampResponse> value, ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                    {
                        if (value == default(Result<TimestampResponse>)) { value = (Result<TimestampResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampResponse>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        TimestampResponse subValue = value.Body;
                        // The existing response body is handed to its reader so repeated field 1
                        // data merges into it.
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(TimestampResponse)) value.Body = subValue;
                        break;
                    }
                    case 2:
                    {
                        if (value == default(Result<TimestampResponse>)) { value = (Result<TimestampResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampResponse>)); ProtoReader.NoteObject(value, source); }
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        ErrorDescription subValue = value.Error;
                        subValue = Read(subValue, source);
                        ProtoReader.EndSubItem(token, source);
                        if (subValue != default(ErrorDescription)) value.Error = subValue;
                        break;
                    }
                    default:
                    {
                        // A wrapper is created before skipping so that it is registered with
                        // `NoteObject` even when only unknown fields arrive.
                        if (value == default(Result<TimestampResponse>)) { value = (Result<TimestampResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampResponse>)); ProtoReader.NoteObject(value, source); }
                        source.SkipField();
                        break;
                    }
                }
            }
            // This final check covers an empty message, ensuring the caller always receives a
            // non-null `Result<TimestampResponse>`.
            if (value == default(Result<TimestampResponse>)) { value = (Result<TimestampResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Result<TimestampResponse>)); ProtoReader.NoteObject(value, source); }
            return value;
        }
    }
