/*
 * Converts Result wrappers around several metric payload types to and from the protobuf wire
 * format. Each wrapper is a two-field message: field 1 carries the body and field 2 the
 * ErrorDescription. Both fields are length-delimited nested messages, except the MetricContextType
 * body, which is read as a plain varint integer. Writers emit whichever of the two members is
 * non-null, in field order, and frame each one as a sub-item so the overloads for the body and
 * error types can write their own fields. Readers loop over field headers until the current
 * message ends, create the wrapper without running a constructor, register it with the reader, and
 * hand any existing body or error to the nested reads, so every Read returns a non-null wrapper.
 */
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using FallGuys.Player.Protocol.Client.Metrics;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

/// <summary>
/// An automatically generated serialization model
/// </summary>
public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{

    /// <summary>
    /// Reads a Result whose body is an enum. value may be null or an existing instance to fill, and
    /// the caller must keep the returned instance, because a new one is created whenever value is
    /// null.
    /// </summary>
    private static Result<MetricContextType> Read(Result<MetricContextType> value, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns the next field number, and 0 once the current message or
        // sub-item is exhausted, which ends the loop; inside a sub-item that limit is the length
        // prefix set up by the caller's StartSubItem.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    // The wrapper is created on the first field seen rather than up front.
                    // GetUninitializedObject skips the constructor and field initializers, so Body
                    // and Error start at their type defaults, and NoteObject registers the new
                    // instance with the reader before its members are filled.
                    if (value == null)
                    {
                        Result<MetricContextType> created = (Result<MetricContextType>)BclHelpers.GetUninitializedObject(typeof(Result<MetricContextType>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The varint is cast straight to the enum, so any 32-bit value is stored as
                    // is, including numbers with no named member. A repeated field 1 overwrites
                    // the earlier value, so the last one wins.
                    MetricContextType body = (MetricContextType)reader.ReadInt32();
                    value.Body = body;
                    break;
                case 2:
                    if (value == null)
                    {
                        Result<MetricContextType> created = (Result<MetricContextType>)BclHelpers.GetUninitializedObject(typeof(Result<MetricContextType>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Field 2 is a length-prefixed ErrorDescription. StartSubItem limits the
                    // reader to that block and returns the token EndSubItem needs, so the nested
                    // Read stops at the block's end and the outer loop resumes right after it.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The current Error is passed as the nested Read's starting instance, so a
                    // second field 2 in the same message is read against the error already held
                    // instead of a fresh one.
                    ErrorDescription readError = Read(value.Error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Only a non-null result replaces Error, so a nested Read that yields null
                    // leaves any earlier error in place.
                    if (readError != null)
                    {
                        value.Error = readError;
                    }
                    break;
                // An unknown field number still forces the wrapper into existence and is then
                // skipped, so a message carrying extra fields beyond 1 and 2 is read without
                // failing.
                default:
                    if (value == null)
                    {
                        Result<MetricContextType> created = (Result<MetricContextType>)BclHelpers.GetUninitializedObject(typeof(Result<MetricContextType>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    break;
            }
        }
        // Reached when the message held no fields at all, e.g. a sub-item of length 0: the loop
        // never runs, and this still returns a registered wrapper with default Body and Error
        // instead of null.
        if (value == null)
        {
            Result<MetricContextType> created = (Result<MetricContextType>)BclHelpers.GetUninitializedObject(typeof(Result<MetricContextType>));
            ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result holding a MetricUpdateCollection. value is dereferenced at once, so it must
    /// not be null, while a null Body or Error only omits that field. With both null nothing is
    /// written and the enclosing sub-item is empty, which Read turns back into a wrapper with both
    /// members at their defaults.
    /// </summary>
    private static void Write(Result<MetricUpdateCollection> value, ProtoWriter writer)
    {
        MetricUpdateCollection body = value.Body;
        if (body != null)
        {
            // Field 1 with the length-delimited wire type matches the case 1 branch of the
            // matching Read, which opens a sub-item at this point.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // StartSubItem reserves the length prefix and EndSubItem completes it once the nested
            // Write has emitted the body's fields, so the two calls must stay paired around that
            // Write with the same token.
            SubItemToken bodyToken = ProtoWriter.StartSubItem(body, writer);
            // Overload resolution picks the writer for MetricUpdateCollection itself, not this
            // wrapper overload.
            Write(body, writer);
            ProtoWriter.EndSubItem(bodyToken, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            // Error is written after Body so fields go out in ascending number order; a wrapper
            // holding both emits both, and the reader assigns each to its own member.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken errorToken = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(errorToken, writer);
        }
    }

    /// <summary>
    /// Reads a Result holding a MetricUpdateCollection, filling value when it is non-null and
    /// otherwise building a new wrapper. The result is never null.
    /// </summary>
    private static Result<MetricUpdateCollection> Read(Result<MetricUpdateCollection> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Result<MetricUpdateCollection> created = (Result<MetricUpdateCollection>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateCollection>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The existing Body is the nested Read's starting instance, so when field 1
                    // appears twice the second block is read against the collection produced by
                    // the first rather than against null.
                    MetricUpdateCollection body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    MetricUpdateCollection readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // A null from the nested Read keeps the current Body, so reading can set or
                    // replace the body but never clear it.
                    if (readBody != null)
                    {
                        value.Body = readBody;
                    }
                    break;
                case 2:
                    if (value == null)
                    {
                        Result<MetricUpdateCollection> created = (Result<MetricUpdateCollection>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateCollection>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    ErrorDescription error = value.Error;
                    // The token declared in case 1 is reused here. C# switch sections share one
                    // scope, so case 2 assigns the existing variable instead of declaring another
                    // one.
                    token = ProtoReader.StartSubItem(reader);
                    ErrorDescription readError = Read(error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readError != null)
                    {
                        value.Error = readError;
                    }
                    break;
                default:
                    if (value == null)
                    {
                        Result<MetricUpdateCollection> created = (Result<MetricUpdateCollection>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateCollection>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // SkipField consumes the unknown field's payload according to its wire type,
                    // which keeps the reader aligned on the next header.
                    reader.SkipField();
                    break;
            }
        }
        // Guarantees a non-null result for an empty message, which is exactly what Write produces
        // when both Body and Error are null.
        if (value == null)
        {
            Result<MetricUpdateCollection> created = (Result<MetricUpdateCollection>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateCollection>));
            ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result holding a MetricUpdateDto with the same layout as the other wrappers: field
    /// 1 for the body and field 2 for the error, each written only when non-null.
    /// </summary>
    private static void Write(Result<MetricUpdateDto> value, ProtoWriter writer)
    {
        MetricUpdateDto body = value.Body;
        // When the body is null it is not written, and a reader then leaves Body as it was, which
        // for a freshly created wrapper is the default.
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken bodyToken = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(bodyToken, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken errorToken = ProtoWriter.StartSubItem(error, writer);
            // The error's own fields are written by the ErrorDescription overload inside this
            // frame; all six wrapper writers in this class call that same overload.
            Write(error, writer);
            ProtoWriter.EndSubItem(errorToken, writer);
        }
    }

    /// <summary>
    /// Reads a Result holding a MetricUpdateDto. value may be null or an instance already partly
    /// filled, and the wrapper that was filled is returned.
    /// </summary>
    private static Result<MetricUpdateDto> Read(Result<MetricUpdateDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Result<MetricUpdateDto> created = (Result<MetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The current body is handed to the nested Read; when Body is still null, that
                    // Read receives null and its result alone decides what Body becomes.
                    MetricUpdateDto body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    MetricUpdateDto readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null)
                    {
                        value.Body = readBody;
                    }
                    break;
                case 2:
                    if (value == null)
                    {
                        Result<MetricUpdateDto> created = (Result<MetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Error follows the same rule as the body: the existing error is the starting
                    // instance, and a null result leaves it untouched.
                    ErrorDescription error = value.Error;
                    token = ProtoReader.StartSubItem(reader);
                    ErrorDescription readError = Read(error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readError != null)
                    {
                        value.Error = readError;
                    }
                    break;
                default:
                    if (value == null)
                    {
                        Result<MetricUpdateDto> created = (Result<MetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    break;
            }
        }
        // The wrapper is noted with the reader here too, so an empty message yields a registered
        // instance just as a non-empty one does.
        if (value == null)
        {
            Result<MetricUpdateDto> created = (Result<MetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricUpdateDto>));
            ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result holding a MetricValueDto. The body and error frames are independent, so
    /// either, both or neither may appear in the output.
    /// </summary>
    private static void Write(Result<MetricValueDto> value, ProtoWriter writer)
    {
        MetricValueDto body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken bodyToken = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            // EndSubItem must directly follow the nested Write with the token from the matching
            // StartSubItem; any field written between them would fall inside the body's length.
            ProtoWriter.EndSubItem(bodyToken, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken errorToken = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(errorToken, writer);
        }
    }

    /// <summary>
    /// Reads a Result holding a MetricValueDto. Fields may arrive in any order because each case
    /// touches only its own member.
    /// </summary>
    private static Result<MetricValueDto> Read(Result<MetricValueDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Result<MetricValueDto> created = (Result<MetricValueDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricValueDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    MetricValueDto body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // For a message with field 2 followed by field 1, the wrapper is created while
                    // handling the error, and this body read then fills that same instance.
                    MetricValueDto readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null)
                    {
                        value.Body = readBody;
                    }
                    break;
                case 2:
                    if (value == null)
                    {
                        Result<MetricValueDto> created = (Result<MetricValueDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricValueDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    ErrorDescription error = value.Error;
                    token = ProtoReader.StartSubItem(reader);
                    ErrorDescription readError = Read(error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readError != null)
                    {
                        value.Error = readError;
                    }
                    break;
                default:
                    if (value == null)
                    {
                        Result<MetricValueDto> created = (Result<MetricValueDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricValueDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Any field number other than 1 or 2 ends up here and is discarded.
                    reader.SkipField();
                    break;
            }
        }
        if (value == null)
        {
            Result<MetricValueDto> created = (Result<MetricValueDto>)BclHelpers.GetUninitializedObject(typeof(Result<MetricValueDto>));
            ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result holding a PlayerMetricDto; the body goes through the PlayerMetricDto
    /// overload inside its own length-prefixed frame.
    /// </summary>
    private static void Write(Result<PlayerMetricDto> value, ProtoWriter writer)
    {
        PlayerMetricDto body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken bodyToken = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(bodyToken, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken errorToken = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(errorToken, writer);
        }
    }

    /// <summary>
    /// Reads a Result holding a PlayerMetricDto. With value null and input carrying only field 2,
    /// the result has Error set and Body at its default.
    /// </summary>
    private static Result<PlayerMetricDto> Read(Result<PlayerMetricDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Result<PlayerMetricDto> created = (Result<PlayerMetricDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    PlayerMetricDto body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The nested Read runs inside the sub-item limit, so it cannot consume the
                    // fields that follow this block in the wrapper.
                    PlayerMetricDto readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null)
                    {
                        value.Body = readBody;
                    }
                    break;
                case 2:
                    if (value == null)
                    {
                        Result<PlayerMetricDto> created = (Result<PlayerMetricDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    ErrorDescription error = value.Error;
                    token = ProtoReader.StartSubItem(reader);
                    // A second field 2 is read against the error from the first, since value.Error
                    // is passed back in.
                    ErrorDescription readError = Read(error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readError != null)
                    {
                        value.Error = readError;
                    }
                    break;
                default:
                    if (value == null)
                    {
                        Result<PlayerMetricDto> created = (Result<PlayerMetricDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    break;
            }
        }
        if (value == null)
        {
            Result<PlayerMetricDto> created = (Result<PlayerMetricDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricDto>));
            ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result holding a PlayerMetricsDto, emitting field 1 and then field 2 and skipping
    /// whichever member is null.
    /// </summary>
    private static void Write(Result<PlayerMetricsDto> value, ProtoWriter writer)
    {
        PlayerMetricsDto body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken bodyToken = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(bodyToken, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken errorToken = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(errorToken, writer);
        }
    }

    /// <summary>
    /// Reads a Result holding a PlayerMetricsDto under the same rules: lazy creation, a starting
    /// instance for each nested read, and a non-null result.
    /// </summary>
    private static Result<PlayerMetricsDto> Read(Result<PlayerMetricsDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Result<PlayerMetricsDto> created = (Result<PlayerMetricsDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricsDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    PlayerMetricsDto body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The nested Read for PlayerMetricsDto receives the existing body, or null on
                    // the first field 1, and its non-null result becomes Body.
                    PlayerMetricsDto readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null)
                    {
                        value.Body = readBody;
                    }
                    break;
                case 2:
                    if (value == null)
                    {
                        Result<PlayerMetricsDto> created = (Result<PlayerMetricsDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricsDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    ErrorDescription error = value.Error;
                    token = ProtoReader.StartSubItem(reader);
                    ErrorDescription readError = Read(error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readError != null)
                    {
                        value.Error = readError;
                    }
                    break;
                default:
                    if (value == null)
                    {
                        Result<PlayerMetricsDto> created = (Result<PlayerMetricsDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricsDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // The wrapper exists by now even when only unknown fields are present, so the
                    // final null check only matters for an empty message.
                    reader.SkipField();
                    break;
            }
        }
        if (value == null)
        {
            Result<PlayerMetricsDto> created = (Result<PlayerMetricsDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricsDto>));
            ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result holding a PlayerMetricUpdateDto. Like every writer here, it reads value
    /// without a null check, so callers must supply a wrapper.
    /// </summary>
    private static void Write(Result<PlayerMetricUpdateDto> value, ProtoWriter writer)
    {
        PlayerMetricUpdateDto body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken bodyToken = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(bodyToken, writer);
        }
        ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken errorToken = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(errorToken, writer);
        }
    }

    /// <summary>
    /// Reads a Result holding a PlayerMetricUpdateDto. The loop ends when ReadFieldHeader returns
    /// 0, so the caller's sub-item bounds where this wrapper stops.
    /// </summary>
    private static Result<PlayerMetricUpdateDto> Read(Result<PlayerMetricUpdateDto> value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (value == null)
                    {
                        Result<PlayerMetricUpdateDto> created = (Result<PlayerMetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricUpdateDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    PlayerMetricUpdateDto body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The field 1 block is read by the PlayerMetricUpdateDto overload, and
                    // EndSubItem then returns the reader to this wrapper's remaining fields.
                    PlayerMetricUpdateDto readBody = Read(body, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readBody != null)
                    {
                        value.Body = readBody;
                    }
                    break;
                case 2:
                    if (value == null)
                    {
                        Result<PlayerMetricUpdateDto> created = (Result<PlayerMetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricUpdateDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    ErrorDescription error = value.Error;
                    token = ProtoReader.StartSubItem(reader);
                    ErrorDescription readError = Read(error, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (readError != null)
                    {
                        value.Error = readError;
                    }
                    break;
                default:
                    if (value == null)
                    {
                        Result<PlayerMetricUpdateDto> created = (Result<PlayerMetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricUpdateDto>));
                        ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    reader.SkipField();
                    break;
            }
        }
        // An empty message still produces a wrapper here, so callers can assign the result without
        // checking it for null.
        if (value == null)
        {
            Result<PlayerMetricUpdateDto> created = (Result<PlayerMetricUpdateDto>)BclHelpers.GetUninitializedObject(typeof(Result<PlayerMetricUpdateDto>));
            ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
}
