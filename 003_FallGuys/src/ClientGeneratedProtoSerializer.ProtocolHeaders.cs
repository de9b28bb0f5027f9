/*
 * Reads the polymorphic MessageHeader base type, and reads and writes each of its concrete header
 * subtypes, using protobuf-net's low-level ProtoReader and ProtoWriter API. The MessageHeader
 * reader picks a subtype from the field number it meets. When the instance it holds is some other
 * type, it turns that instance into the subtype, then hands a bounded sub-item of the stream to
 * the matching Read overload, which fills the subtype's own fields. Each subtype Read overload
 * takes an existing instance or null and creates the object only when the first field arrives; it
 * still returns a non-null instance on empty input. Each Write overload accepts only its exact
 * declared type and emits fields by number, so reader and writer must agree on every number used
 * here.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads a MessageHeader whose concrete type is chosen by field number: each large number in
    /// the switch selects one header subtype, and any other number is skipped as unknown. obj may
    /// be null or an instance to merge into. The result can be a different object than obj, because
    /// moving to a subtype replaces it, so callers must keep the returned reference rather than
    /// assume obj was filled in place.
    /// </summary>
    private static global::Catapult.Protocol.MessageHeader Read(global::Catapult.Protocol.MessageHeader obj, ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns the next field number and records its wire type for the read
        // that follows; a return of 0 marks the end of the current message or sub-item and ends
        // the loop.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            // Every subtype case follows the same steps: convert obj to the subtype if it holds
            // something else, cast, open a sub-item, read the subtype's fields into it, then close
            // the sub-item.
            switch (field)
            {
                case 2056396:
                {
                    // The conversion runs only when obj already exists as some other
                    // MessageHeader, such as a base instance made earlier by the default branch
                    // for an unknown field. A null obj needs no conversion. An obj that is already
                    // this subtype is read into directly, so repeated occurrences of the same
                    // subtype field merge into one object.
                    if (obj != null && !(obj is global::Catapult.Protocol.Headers.UserSessionHeader))
                    {
                        ProtoReader protoReader = source;
                        global::Catapult.Protocol.MessageHeader obj2 = obj;
                        // GetUninitializedObject builds the subtype without running any
                        // constructor, so its fields start at zero or null rather than at
                        // constructor defaults.
                        global::Catapult.Protocol.Headers.UserSessionHeader created = (global::Catapult.Protocol.Headers.UserSessionHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.UserSessionHeader));
                        // NoteObject registers the new instance with the reader before it is
                        // filled, so the reader's object tracking refers to this instance and not
                        // the one being replaced.
                        ProtoReader.NoteObject(created, source);
                        // Merge carries the state already held by the old obj over to the new
                        // subtype instance and returns it. The cast back to MessageHeader only
                        // lets obj hold it until the downcast below.
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader, obj2, created);
                    }
                    // At this point obj is either null or an instance of this subtype; a null
                    // value flows on to the nested Read, which decides whether to create an
                    // object.
                    global::Catapult.Protocol.Headers.UserSessionHeader userSessionHeader = (global::Catapult.Protocol.Headers.UserSessionHeader)obj;
                    // StartSubItem reads the length prefix and limits the reader to the nested
                    // message, so the nested Read's loop stops at the sub-item boundary instead of
                    // consuming the rest of the outer header. The returned token must be handed
                    // back to EndSubItem for this same item.
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // Passing the local lets the nested overload fill the converted instance in
                    // place. Its return value, not the local, is what gets kept.
                    global::Catapult.Protocol.Headers.UserSessionHeader required = Read(userSessionHeader, source);
                    // EndSubItem restores the outer message's limits; without it the reader would
                    // stay bounded by the sub-item and every later outer field would be misread.
                    ProtoReader.EndSubItem(token, source);
                    obj = required;
                    // continue returns to the field loop. The default branch's break only leaves
                    // the switch, so both paths go on to read the next field header.
                    continue;
                }
                case 28087538:
                {
                    // Worked case: if an unknown field arrived first, the default branch made obj
                    // a plain MessageHeader. When this field follows, obj is not a
                    // RequestTimeHeader, so a bare RequestTimeHeader is created and the base state
                    // is merged into it. Its DateTimeUtc is then filled from the sub-item.
                    if (obj != null && !(obj is global::Catapult.Protocol.Headers.RequestTimeHeader))
                    {
                        ProtoReader protoReader2 = source;
                        global::Catapult.Protocol.MessageHeader obj4 = obj;
                        global::Catapult.Protocol.Headers.RequestTimeHeader created = (global::Catapult.Protocol.Headers.RequestTimeHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.RequestTimeHeader));
                        ProtoReader.NoteObject(created, source);
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader2, obj4, created);
                    }
                    global::Catapult.Protocol.Headers.RequestTimeHeader requestTimeHeader = (global::Catapult.Protocol.Headers.RequestTimeHeader)obj;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Headers.RequestTimeHeader required2 = Read(requestTimeHeader, source);
                    ProtoReader.EndSubItem(token, source);
                    obj = required2;
                    continue;
                }
                // Worked case with obj null and a sub-item holding field 1 with a Guid: the
                // conversion is skipped and correlationHeader is null. The nested Read creates an
                // uninitialized CorrelationHeader when field 1 arrives, sets ActivityId and
                // returns it, so obj becomes that CorrelationHeader.
                case 31685340:
                {
                    if (obj != null && !(obj is global::Catapult.Protocol.Headers.CorrelationHeader))
                    {
                        ProtoReader protoReader3 = source;
                        global::Catapult.Protocol.MessageHeader obj6 = obj;
                        global::Catapult.Protocol.Headers.CorrelationHeader created = (global::Catapult.Protocol.Headers.CorrelationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.CorrelationHeader));
                        ProtoReader.NoteObject(created, source);
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader3, obj6, created);
                    }
                    global::Catapult.Protocol.Headers.CorrelationHeader correlationHeader = (global::Catapult.Protocol.Headers.CorrelationHeader)obj;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Headers.CorrelationHeader required3 = Read(correlationHeader, source);
                    ProtoReader.EndSubItem(token, source);
                    obj = required3;
                    continue;
                }
                case 40969762:
                {
                    if (obj != null && !(obj is global::Catapult.Protocol.Headers.DateTimeOverrideHeader))
                    {
                        ProtoReader protoReader4 = source;
                        global::Catapult.Protocol.MessageHeader obj8 = obj;
                        global::Catapult.Protocol.Headers.DateTimeOverrideHeader created = (global::Catapult.Protocol.Headers.DateTimeOverrideHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.DateTimeOverrideHeader));
                        ProtoReader.NoteObject(created, source);
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader4, obj8, created);
                    }
                    global::Catapult.Protocol.Headers.DateTimeOverrideHeader dateTimeOverrideHeader = (global::Catapult.Protocol.Headers.DateTimeOverrideHeader)obj;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Headers.DateTimeOverrideHeader required4 = Read(dateTimeOverrideHeader, source);
                    ProtoReader.EndSubItem(token, source);
                    obj = required4;
                    continue;
                }
                case 51110556:
                {
                    if (obj != null && !(obj is global::Catapult.Protocol.Headers.OperationHeader))
                    {
                        ProtoReader protoReader5 = source;
                        global::Catapult.Protocol.MessageHeader obj10 = obj;
                        global::Catapult.Protocol.Headers.OperationHeader created = (global::Catapult.Protocol.Headers.OperationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.OperationHeader));
                        ProtoReader.NoteObject(created, source);
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader5, obj10, created);
                    }
                    global::Catapult.Protocol.Headers.OperationHeader operationHeader = (global::Catapult.Protocol.Headers.OperationHeader)obj;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Headers.OperationHeader required5 = Read(operationHeader, source);
                    ProtoReader.EndSubItem(token, source);
                    obj = required5;
                    continue;
                }
                // AuthHeader comes from a different namespace than the other headers but is routed
                // exactly like them; its Read overload fills only Token.
                case 52514095:
                {
                    if (obj != null && !(obj is global::Catapult.Protocol.Internal.AuthHeader))
                    {
                        ProtoReader protoReader6 = source;
                        global::Catapult.Protocol.MessageHeader obj12 = obj;
                        global::Catapult.Protocol.Internal.AuthHeader created = (global::Catapult.Protocol.Internal.AuthHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Internal.AuthHeader));
                        ProtoReader.NoteObject(created, source);
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader6, obj12, created);
                    }
                    global::Catapult.Protocol.Internal.AuthHeader authHeader = (global::Catapult.Protocol.Internal.AuthHeader)obj;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Internal.AuthHeader required6 = Read(authHeader, source);
                    ProtoReader.EndSubItem(token, source);
                    obj = required6;
                    continue;
                }
                // The nested TraceHeader Read sets up to five properties; any field absent from
                // the sub-item leaves that property as the converted or newly created instance had
                // it.
                case 60349934:
                {
                    if (obj != null && !(obj is global::Catapult.Protocol.Headers.TraceHeader))
                    {
                        ProtoReader protoReader7 = source;
                        global::Catapult.Protocol.MessageHeader obj14 = obj;
                        global::Catapult.Protocol.Headers.TraceHeader created = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
                        ProtoReader.NoteObject(created, source);
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader7, obj14, created);
                    }
                    global::Catapult.Protocol.Headers.TraceHeader traceHeader = (global::Catapult.Protocol.Headers.TraceHeader)obj;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Headers.TraceHeader required7 = Read(traceHeader, source);
                    ProtoReader.EndSubItem(token, source);
                    obj = required7;
                    continue;
                }
                case 89108981:
                {
                    if (obj != null && !(obj is global::Catapult.Protocol.Headers.TimestampHeader))
                    {
                        ProtoReader protoReader8 = source;
                        global::Catapult.Protocol.MessageHeader obj16 = obj;
                        global::Catapult.Protocol.Headers.TimestampHeader created = (global::Catapult.Protocol.Headers.TimestampHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TimestampHeader));
                        ProtoReader.NoteObject(created, source);
                        obj = (global::Catapult.Protocol.MessageHeader)ProtoReader.Merge(protoReader8, obj16, created);
                    }
                    global::Catapult.Protocol.Headers.TimestampHeader timestampHeader = (global::Catapult.Protocol.Headers.TimestampHeader)obj;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    global::Catapult.Protocol.Headers.TimestampHeader required8 = Read(timestampHeader, source);
                    ProtoReader.EndSubItem(token, source);
                    obj = required8;
                    continue;
                }
                // For any field number not listed, a plain MessageHeader is made only if nothing
                // exists yet, and the payload is discarded. A later subtype field can therefore
                // still convert that base instance.
                default:
                    if (obj == null)
                    {
                        // Unlike the subtype paths, the base type is built with new, so its
                        // constructor runs.
                        global::Catapult.Protocol.MessageHeader object2 = new global::Catapult.Protocol.MessageHeader();
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    // SkipField uses the wire type recorded with the header just read to step over
                    // the payload, which keeps the reader aligned on the next field header.
                    source.SkipField();
                    break;
            }
        }
        // Empty input, or a sub-item with no fields, still yields a base MessageHeader rather than
        // null when no instance was supplied.
        if (obj == null)
        {
            global::Catapult.Protocol.MessageHeader object3 = new global::Catapult.Protocol.MessageHeader();
            ProtoReader.NoteObject(object3, source);
            obj = object3;
        }
        return obj;
    }


    /// <summary>
    /// Writes AuthHeader's single property, Token, as field 1 with the length-delimited wire type.
    /// obj must be non-null, because GetType is called on it before anything else.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Internal.AuthHeader obj, ProtoWriter dest)
    {
        // The exact type comparison throws for any subclass instance, whose extra state this field
        // layout does not describe, rather than writing only the AuthHeader part.
        if (obj.GetType() != typeof(global::Catapult.Protocol.Internal.AuthHeader))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Internal.AuthHeader), obj.GetType());
        }
        string token = obj.Token;
        // A null Token writes nothing, so a reader leaves Token as the target instance already had
        // it. A non-null string, even one of zero length, is written with its length prefix and
        // read back.
        if (token != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(token, dest);
        }
    }


    /// <summary>
    /// Reads AuthHeader fields into obj, creating an instance without running its constructor if
    /// obj is null. Unknown fields are skipped, and a repeated field 1 overwrites Token, so the
    /// last occurrence wins.
    /// </summary>
    private static global::Catapult.Protocol.Internal.AuthHeader Read(global::Catapult.Protocol.Internal.AuthHeader obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    // Creation waits until a field arrives so that an instance supplied by the
                    // caller is filled rather than replaced.
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Internal.AuthHeader object2 = (global::Catapult.Protocol.Internal.AuthHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Internal.AuthHeader));
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    string token = source.ReadString();
                    // The guard means Token is only ever assigned a non-null string read from the
                    // stream.
                    if (token != null)
                    {
                        obj.Token = token;
                    }
                    continue;
                }
                // Unknown fields still force creation, so the returned object exists even if only
                // unrecognised data was present.
                default:
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Internal.AuthHeader object3 = (global::Catapult.Protocol.Internal.AuthHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Internal.AuthHeader));
                        ProtoReader.NoteObject(object3, source);
                        obj = object3;
                    }
                    source.SkipField();
                    break;
            }
        }
        // With no fields in the input and obj null, the result is an AuthHeader built without a
        // constructor, whose Token is null.
        if (obj == null)
        {
            global::Catapult.Protocol.Internal.AuthHeader object4 = (global::Catapult.Protocol.Internal.AuthHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Internal.AuthHeader));
            ProtoReader.NoteObject(object4, source);
            obj = object4;
        }
        return obj;
    }


    /// <summary>
    /// Writes ActivityId as field 1 unconditionally, whatever its value. obj must be non-null and
    /// exactly CorrelationHeader.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Headers.CorrelationHeader obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::Catapult.Protocol.Headers.CorrelationHeader))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Headers.CorrelationHeader), obj.GetType());
        }
        Guid activityId = obj.ActivityId;
        // The length-delimited wire type is needed because BclHelpers writes a Guid as a nested
        // item rather than a scalar; ReadGuid on the reading side expects that same shape.
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteGuid(activityId, dest);
    }


    /// <summary>
    /// Reads a CorrelationHeader, setting ActivityId from field 1 and skipping anything else. A
    /// repeated field 1 overwrites the earlier Guid.
    /// </summary>
    private static global::Catapult.Protocol.Headers.CorrelationHeader Read(global::Catapult.Protocol.Headers.CorrelationHeader obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.CorrelationHeader object2 = (global::Catapult.Protocol.Headers.CorrelationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.CorrelationHeader));
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    Guid guid = ProtoBuf.BclHelpers.ReadGuid(source);
                    obj.ActivityId = guid;
                    continue;
                }
                default:
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.CorrelationHeader object3 = (global::Catapult.Protocol.Headers.CorrelationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.CorrelationHeader));
                        ProtoReader.NoteObject(object3, source);
                        obj = object3;
                    }
                    source.SkipField();
                    break;
            }
        }
        // If the input held no fields, ActivityId keeps the default of an instance built without a
        // constructor.
        if (obj == null)
        {
            global::Catapult.Protocol.Headers.CorrelationHeader object4 = (global::Catapult.Protocol.Headers.CorrelationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.CorrelationHeader));
            ProtoReader.NoteObject(object4, source);
            obj = object4;
        }
        return obj;
    }


    /// <summary>
    /// Writes both properties every time, Offset as field 1 and then AbsoluteDateTimeUtc as field
    /// 2, each as a BclHelpers nested item. obj must be non-null and exactly
    /// DateTimeOverrideHeader.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Headers.DateTimeOverrideHeader obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::Catapult.Protocol.Headers.DateTimeOverrideHeader))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Headers.DateTimeOverrideHeader), obj.GetType());
        }
        TimeSpan offset = obj.Offset;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteTimeSpan(offset, dest);
        DateTime absoluteDateTimeUtc = obj.AbsoluteDateTimeUtc;
        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteDateTime(absoluteDateTimeUtc, dest);
    }


    /// <summary>
    /// Reads Offset and AbsoluteDateTimeUtc in whatever order they arrive, since each case keys on
    /// the field number alone. A field that is absent leaves its property as the supplied or
    /// freshly created instance had it.
    /// </summary>
    private static global::Catapult.Protocol.Headers.DateTimeOverrideHeader Read(global::Catapult.Protocol.Headers.DateTimeOverrideHeader obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.DateTimeOverrideHeader object2 = (global::Catapult.Protocol.Headers.DateTimeOverrideHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.DateTimeOverrideHeader));
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    TimeSpan timeSpan = ProtoBuf.BclHelpers.ReadTimeSpan(source);
                    obj.Offset = timeSpan;
                    continue;
                }
                // The creation step is repeated in each case because either field may be the first
                // one the loop meets.
                case 2:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.DateTimeOverrideHeader object3 = (global::Catapult.Protocol.Headers.DateTimeOverrideHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.DateTimeOverrideHeader));
                        ProtoReader.NoteObject(object3, source);
                        obj = object3;
                    }
                    DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(source);
                    obj.AbsoluteDateTimeUtc = dateTime;
                    continue;
                }
                default:
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.DateTimeOverrideHeader object4 = (global::Catapult.Protocol.Headers.DateTimeOverrideHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.DateTimeOverrideHeader));
                        ProtoReader.NoteObject(object4, source);
                        obj = object4;
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            global::Catapult.Protocol.Headers.DateTimeOverrideHeader object5 = (global::Catapult.Protocol.Headers.DateTimeOverrideHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.DateTimeOverrideHeader));
            ProtoReader.NoteObject(object5, source);
            obj = object5;
        }
        return obj;
    }


    /// <summary>
    /// Writes RequestId as field 1, a BclHelpers Guid item, and Type as field 2, always both. obj
    /// must be non-null and exactly OperationHeader.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Headers.OperationHeader obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::Catapult.Protocol.Headers.OperationHeader))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Headers.OperationHeader), obj.GetType());
        }
        Guid requestId = obj.RequestId;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteGuid(requestId, dest);
        // The enum goes on the wire as its int32 value with the varint wire type. Renumbering
        // OperationType members would therefore change what existing messages decode to.
        global::Catapult.Protocol.Headers.OperationType type = obj.Type;
        ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
        ProtoWriter.WriteInt32((int)type, dest);
    }


    /// <summary>
    /// Reads RequestId from field 1 and Type from field 2, creating the instance on the first field
    /// met and skipping unknown fields.
    /// </summary>
    private static global::Catapult.Protocol.Headers.OperationHeader Read(global::Catapult.Protocol.Headers.OperationHeader obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.OperationHeader object2 = (global::Catapult.Protocol.Headers.OperationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.OperationHeader));
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    Guid guid = ProtoBuf.BclHelpers.ReadGuid(source);
                    obj.RequestId = guid;
                    continue;
                }
                case 2:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.OperationHeader object3 = (global::Catapult.Protocol.Headers.OperationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.OperationHeader));
                        ProtoReader.NoteObject(object3, source);
                        obj = object3;
                    }
                    // The integer is cast back to OperationType without a range check, so a number
                    // with no matching member is stored as that raw value rather than rejected.
                    global::Catapult.Protocol.Headers.OperationType type = (global::Catapult.Protocol.Headers.OperationType)source.ReadInt32();
                    obj.Type = type;
                    continue;
                }
                default:
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.OperationHeader object4 = (global::Catapult.Protocol.Headers.OperationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.OperationHeader));
                        ProtoReader.NoteObject(object4, source);
                        obj = object4;
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            global::Catapult.Protocol.Headers.OperationHeader object5 = (global::Catapult.Protocol.Headers.OperationHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.OperationHeader));
            ProtoReader.NoteObject(object5, source);
            obj = object5;
        }
        return obj;
    }


    /// <summary>
    /// Writes DateTimeUtc as field 1, a BclHelpers DateTime nested item, every time. obj must be
    /// non-null and exactly RequestTimeHeader.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Headers.RequestTimeHeader obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::Catapult.Protocol.Headers.RequestTimeHeader))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Headers.RequestTimeHeader), obj.GetType());
        }
        DateTime dateTimeUtc = obj.DateTimeUtc;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteDateTime(dateTimeUtc, dest);
    }


    /// <summary>
    /// Reads DateTimeUtc from field 1; a repeated field 1 replaces the earlier value, and other
    /// fields are skipped.
    /// </summary>
    private static global::Catapult.Protocol.Headers.RequestTimeHeader Read(global::Catapult.Protocol.Headers.RequestTimeHeader obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.RequestTimeHeader object2 = (global::Catapult.Protocol.Headers.RequestTimeHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.RequestTimeHeader));
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(source);
                    obj.DateTimeUtc = dateTime;
                    continue;
                }
                default:
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.RequestTimeHeader object3 = (global::Catapult.Protocol.Headers.RequestTimeHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.RequestTimeHeader));
                        ProtoReader.NoteObject(object3, source);
                        obj = object3;
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            global::Catapult.Protocol.Headers.RequestTimeHeader object4 = (global::Catapult.Protocol.Headers.RequestTimeHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.RequestTimeHeader));
            ProtoReader.NoteObject(object4, source);
            obj = object4;
        }
        return obj;
    }


    /// <summary>
    /// Has the same layout as RequestTimeHeader, one DateTime in field 1, so on the wire the two
    /// differ only by the field number the MessageHeader reader routes on.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Headers.TimestampHeader obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::Catapult.Protocol.Headers.TimestampHeader))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Headers.TimestampHeader), obj.GetType());
        }
        DateTime utc = obj.Utc;
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteDateTime(utc, dest);
    }


    /// <summary>
    /// Reads Utc from field 1 with the same lazy creation and skipping as the other single-field
    /// readers.
    /// </summary>
    private static global::Catapult.Protocol.Headers.TimestampHeader Read(global::Catapult.Protocol.Headers.TimestampHeader obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TimestampHeader object2 = (global::Catapult.Protocol.Headers.TimestampHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TimestampHeader));
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(source);
                    obj.Utc = dateTime;
                    continue;
                }
                default:
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TimestampHeader object3 = (global::Catapult.Protocol.Headers.TimestampHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TimestampHeader));
                        ProtoReader.NoteObject(object3, source);
                        obj = object3;
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            global::Catapult.Protocol.Headers.TimestampHeader object4 = (global::Catapult.Protocol.Headers.TimestampHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TimestampHeader));
            ProtoReader.NoteObject(object4, source);
            obj = object4;
        }
        return obj;
    }


    /// <summary>
    /// Writes TraceId, SpanId, Sampled and Debug as varint fields 1, 3, 4 and 5 every time,
    /// including zero and false values. ParentSpanId goes out as field 2 only when it has a value.
    /// obj must be non-null and exactly TraceHeader.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Headers.TraceHeader obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(global::Catapult.Protocol.Headers.TraceHeader))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Headers.TraceHeader), obj.GetType());
        }
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        ProtoWriter.WriteInt64(obj.TraceId, dest);
        // Worked case: with ParentSpanId null, the output holds fields 1, 3, 4 and 5 only, and
        // reading it into a new instance never reaches case 2, so ParentSpanId stays null. A
        // ParentSpanId of 0 is written and reads back as 0, not null.
        System.Nullable<long> parentSpanId = obj.ParentSpanId;
        if (parentSpanId.HasValue)
        {
            long valueOrDefault = parentSpanId.GetValueOrDefault();
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt64(valueOrDefault, dest);
        }
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
        ProtoWriter.WriteInt64(obj.SpanId, dest);
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
        // Booleans are written as varints, 1 for true and 0 for false, and read back by
        // ReadBoolean.
        ProtoWriter.WriteBoolean(obj.Sampled, dest);
        ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
        ProtoWriter.WriteBoolean(obj.Debug, dest);
    }


    /// <summary>
    /// Reads the five trace properties by field number in any order. Unknown fields are skipped,
    /// and a repeated field overwrites its property, so the last occurrence wins.
    /// </summary>
    private static global::Catapult.Protocol.Headers.TraceHeader Read(global::Catapult.Protocol.Headers.TraceHeader obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TraceHeader object2 = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
                        ProtoReader.NoteObject(object2, source);
                        obj = object2;
                    }
                    long traceId = source.ReadInt64();
                    obj.TraceId = traceId;
                    continue;
                }
                case 2:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TraceHeader object3 = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
                        ProtoReader.NoteObject(object3, source);
                        obj = object3;
                    }
                    // ReadInt64 returns a plain long that the nullable wraps, so the mere presence
                    // of field 2 is what makes ParentSpanId non-null.
                    System.Nullable<long> parentSpanId = source.ReadInt64();
                    obj.ParentSpanId = parentSpanId;
                    continue;
                }
                case 3:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TraceHeader object4 = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
                        ProtoReader.NoteObject(object4, source);
                        obj = object4;
                    }
                    long spanId = source.ReadInt64();
                    obj.SpanId = spanId;
                    continue;
                }
                case 4:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TraceHeader object5 = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
                        ProtoReader.NoteObject(object5, source);
                        obj = object5;
                    }
                    bool sampled = source.ReadBoolean();
                    obj.Sampled = sampled;
                    continue;
                }
                case 5:
                {
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TraceHeader object6 = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
                        ProtoReader.NoteObject(object6, source);
                        obj = object6;
                    }
                    bool debug = source.ReadBoolean();
                    obj.Debug = debug;
                    continue;
                }
                default:
                    if (obj == null)
                    {
                        global::Catapult.Protocol.Headers.TraceHeader object7 = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
                        ProtoReader.NoteObject(object7, source);
                        obj = object7;
                    }
                    source.SkipField();
                    break;
            }
        }
        // An empty sub-item with no supplied instance yields a TraceHeader with zero ids, false
        // flags and a null ParentSpanId, since no constructor ran.
        if (obj == null)
        {
            global::Catapult.Protocol.Headers.TraceHeader object8 = (global::Catapult.Protocol.Headers.TraceHeader)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Headers.TraceHeader));
            ProtoReader.NoteObject(object8, source);
            obj = object8;
        }
        return obj;
    }

}
