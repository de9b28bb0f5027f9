/*
 * Converts the authentication messages and their Result and Message wrappers to and from the
 * protobuf wire format, as Write and Read overloads on a partial TypeModel. Writers emit each
 * present field as a tag plus value, and nest messages as length-prefixed sub-items by calling the
 * Write overload for the inner type. Readers loop over field headers, dispatch on the field
 * number, and recurse into the inner type's Read overload between StartSubItem and EndSubItem.
 * Result wrappers carry a Body at field 1 and an Error at field 2; Message wrappers carry only a
 * Body at field 1. The only state shared is the ProtoWriter or ProtoReader passed down the
 * recursion, whose sub-item tokens must be closed in the reverse order they were opened.
 */
using System;
using ProtoBuf.Meta;
using ProtoBuf;
using Catapult.Protocol;
using Catapult.Protocol.Internal;
using Catapult.Services.Gateway.Protocol;
using Catapult.Services.Gateway.Protocol.Client;
using FallGuys.Gateway.Protocol.Client;
using FallGuys.Store.Protocol.Client;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Common;
using FallGuys.Player.Protocol.Client;
using FallGuys.Match.Protocol.Client;
using FallGuys.Common.Targeting;
using FallGuys.Common.Targeting.Protocol.Client;
using Catapult.Modules.Items.Protocol;
public sealed partial class ClientGeneratedProtoSerializer : TypeModel 
{
    /// <summary>
    /// Merges fields from source into obj, or into a new instance when obj is null, and returns
    /// that instance. Passing the current value in lets a repeated field merge into what is already
    /// there instead of replacing it.
    /// </summary>
    private static Result<DateTimeOffsetSurrogate> Read(Result<DateTimeOffsetSurrogate> obj, ProtoReader source)
    {
        int field;
        // ReadFieldHeader yields 0 at the end of the current sub-item or stream, which ends the
        // loop. A field number seen twice is handled twice, so the later occurrence overwrites or
        // merges into the earlier one.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        // GetUninitializedObject creates the instance without running any
                        // constructor, so constructor defaults and field initializers are not
                        // applied. Members that no field sets keep their type's zero value.
                        obj = (Result<DateTimeOffsetSurrogate>)BclHelpers.GetUninitializedObject(typeof(Result<DateTimeOffsetSurrogate>));
                        // The new instance is registered with the reader at once, before any
                        // nested field is read, so the reader knows about it while the nested
                        // content is being read.
                        ProtoReader.NoteObject(obj, source);
                    }
                    // The existing Body is handed to the nested Read, so a second field 1 merges
                    // into it; a null Body lets the nested reader create one.
                    var body = obj.Body;
                    // StartSubItem reads the length prefix and limits the reader to that many
                    // bytes. The nested Read therefore stops at the end of the body instead of
                    // consuming the outer message's later fields.
                    SubItemToken tok1 = ProtoReader.StartSubItem(source);
                    var readBody = Read(body, source);
                    // EndSubItem must follow the nested Read with the token that StartSubItem
                    // returned. It restores the outer limit and checks that the nested read ended
                    // exactly at the sub-item boundary.
                    ProtoReader.EndSubItem(tok1, source);
                    // A null result keeps the previous Body rather than clearing it.
                    if (readBody != null) obj.Body = readBody;
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Result<DateTimeOffsetSurrogate>)BclHelpers.GetUninitializedObject(typeof(Result<DateTimeOffsetSurrogate>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    // Field 2 follows the same merge pattern as field 1: the error is a
                    // length-delimited sub-message read into the existing Error.
                    var error = obj.Error;
                    SubItemToken tok2 = ProtoReader.StartSubItem(source);
                    var readError = Read(error, source);
                    ProtoReader.EndSubItem(tok2, source);
                    if (readError != null) obj.Error = readError;
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Result<DateTimeOffsetSurrogate>)BclHelpers.GetUninitializedObject(typeof(Result<DateTimeOffsetSurrogate>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    // Unknown field numbers are skipped according to their wire type, so a payload
                    // carrying extra fields can still be read. The object is created first, so
                    // even a message made only of unknown fields returns a non-null result.
                    source.SkipField();
                    break;
            }
        }
        // With no fields at all, the loop never runs and an empty instance is made here. Every
        // path through this method therefore returns a non-null object.
        if (obj == null)
        {
            obj = (Result<DateTimeOffsetSurrogate>)BclHelpers.GetUninitializedObject(typeof(Result<DateTimeOffsetSurrogate>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Writes only the parts that are non-null. A Result with both Body and Error null produces
    /// zero bytes, which the matching Read turns back into an empty Result.
    /// </summary>
    private static void Write(Result<MessageBatch> obj, ProtoWriter dest)
    {
        var body = obj.Body;
        if(body != null)
        {
            // Field 1 with wire type String (length-delimited) encodes as the tag byte (1 << 3) |
            // 2 = 10, that is 0x0A.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // StartSubItem reserves room for the length prefix, and EndSubItem fills in the count
            // of bytes the nested Write produced. The two calls must bracket that Write exactly.
            var tok = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
        var error = obj.Error;
        if(error != null)
        {
            // Field 2 as length-delimited gives the tag (2 << 3) | 2 = 18, byte 0x12.
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            var tok = ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
    }
    /// <summary>
    /// Uses the same lazy-create, merge and skip logic as the other Result readers, for a Body at
    /// field 1 and an Error at field 2.
    /// </summary>
    private static Result<MessageBatch> Read(Result<MessageBatch> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Result<MessageBatch>)BclHelpers.GetUninitializedObject(typeof(Result<MessageBatch>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    // The current Body goes into the nested Read, so repeated field-1 chunks merge
                    // into one object.
                    var body = obj.Body;
                    SubItemToken tok1 = ProtoReader.StartSubItem(source);
                    var readBody = Read(body, source);
                    ProtoReader.EndSubItem(tok1, source);
                    if (readBody != null) obj.Body = readBody;
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Result<MessageBatch>)BclHelpers.GetUninitializedObject(typeof(Result<MessageBatch>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var error = obj.Error;
                    SubItemToken tok2 = ProtoReader.StartSubItem(source);
                    var readError = Read(error, source);
                    ProtoReader.EndSubItem(tok2, source);
                    if (readError != null) obj.Error = readError;
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Result<MessageBatch>)BclHelpers.GetUninitializedObject(typeof(Result<MessageBatch>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = (Result<MessageBatch>)BclHelpers.GetUninitializedObject(typeof(Result<MessageBatch>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Writes Body as field 1 and Error as field 2, each as a nested sub-item and only when it is
    /// non-null.
    /// </summary>
    private static void Write(Result<ErrorDescription> obj, ProtoWriter dest)
    {
        var body = obj.Body;
        if(body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            var tok = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
        var error = obj.Error;
        if(error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            var tok = ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
    }
    /// <summary>
    /// Reads Body from field 1 and Error from field 2, skips other fields, and always returns an
    /// instance.
    /// </summary>
    private static Result<ErrorDescription> Read(Result<ErrorDescription> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Result<ErrorDescription>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDescription>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var body = obj.Body;
                    SubItemToken tok1 = ProtoReader.StartSubItem(source);
                    var readBody = Read(body, source);
                    ProtoReader.EndSubItem(tok1, source);
                    if (readBody != null) obj.Body = readBody;
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Result<ErrorDescription>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDescription>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var error = obj.Error;
                    SubItemToken tok2 = ProtoReader.StartSubItem(source);
                    var readError = Read(error, source);
                    ProtoReader.EndSubItem(tok2, source);
                    if (readError != null) obj.Error = readError;
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Result<ErrorDescription>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDescription>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = (Result<ErrorDescription>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDescription>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Same layout as the other Result writers: the nested Body goes to field 1 and the nested
    /// Error to field 2, each omitted when it is null.
    /// </summary>
    private static void Write(Result<ErrorDetails> obj, ProtoWriter dest)
    {
        var body = obj.Body;
        if(body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            var tok = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
        var error = obj.Error;
        if(error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            var tok = ProtoWriter.StartSubItem(error, dest);
            Write(error, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
    }
    /// <summary>
    /// Reads the Result wrapper in the same way as the readers above, merging into any existing
    /// Body and Error.
    /// </summary>
    private static Result<ErrorDetails> Read(Result<ErrorDetails> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (obj == null)
                    {
                        obj = (Result<ErrorDetails>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDetails>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var body = obj.Body;
                    SubItemToken tok1 = ProtoReader.StartSubItem(source);
                    var readBody = Read(body, source);
                    ProtoReader.EndSubItem(tok1, source);
                    if (readBody != null) obj.Body = readBody;
                    break;
                case 2:
                    if (obj == null)
                    {
                        obj = (Result<ErrorDetails>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDetails>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var error = obj.Error;
                    SubItemToken tok2 = ProtoReader.StartSubItem(source);
                    var readError = Read(error, source);
                    ProtoReader.EndSubItem(tok2, source);
                    if (readError != null) obj.Error = readError;
                    break;
                default:
                    if (obj == null)
                    {
                        obj = (Result<ErrorDetails>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDetails>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = (Result<ErrorDetails>)BclHelpers.GetUninitializedObject(typeof(Result<ErrorDetails>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Each of the three strings is written only when it is non-null. An empty string is still
    /// sent, as a tag plus length 0, while null is omitted. ContinueSession is written
    /// unconditionally.
    /// </summary>
    private static void Write(AuthenticationRequest obj, ProtoWriter dest)
    {
        // Only the exact AuthenticationRequest type is accepted. A subclass instance makes
        // ThrowUnexpectedSubtype throw before any byte is written.
        if (obj.GetType() != typeof(AuthenticationRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(AuthenticationRequest), obj.GetType());
        var token = obj.Token;
        if(token != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(token, dest);
        }
        var contentEtag = obj.ContentEtag;
        if(contentEtag != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(contentEtag, dest);
        }
        var protocolVersion = obj.ProtocolVersion;
        if(protocolVersion != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(protocolVersion, dest);
        }
        var continueSession = obj.ContinueSession;
        // The bool is written even when it is false, so field 4 is present in every encoded
        // request. Example: Token "ab", other strings null and ContinueSession false encode as 0A
        // 02 61 62 20 00, where 0x20 is (4 << 3) | 0.
        ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(continueSession, dest);
    }
    /// <summary>
    /// Fields may arrive in any order, and any of them may be absent. An absent string stays null
    /// and an absent ContinueSession stays false, because the instance is built without a
    /// constructor.
    /// </summary>
    private static AuthenticationRequest Read(AuthenticationRequest obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if(obj == null)
                    {
                        obj = (AuthenticationRequest)BclHelpers.GetUninitializedObject(typeof(AuthenticationRequest));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var token = source.ReadString();
                    // The null check keeps any value already present on an object that is being
                    // merged into.
                    if (token != null) obj.Token = token;
                    break;
                case 2:
                    if(obj == null)
                    {
                        obj = (AuthenticationRequest)BclHelpers.GetUninitializedObject(typeof(AuthenticationRequest));
                        ProtoReader.NoteObject(obj, source);
                    }
                    // Field 2 carries ContentEtag in this message, whereas
                    // ContentUpdateNotification uses field 4 for its own ContentEtag.
                    var contentEtag = source.ReadString();
                    if (contentEtag != null) obj.ContentEtag = contentEtag;
                    break;
                case 3:
                    if(obj == null)
                    {
                        obj = (AuthenticationRequest)BclHelpers.GetUninitializedObject(typeof(AuthenticationRequest));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var protocolVersion = source.ReadString();
                    if (protocolVersion != null) obj.ProtocolVersion = protocolVersion;
                    break;
                case 4:
                    if(obj == null)
                    {
                        obj = (AuthenticationRequest)BclHelpers.GetUninitializedObject(typeof(AuthenticationRequest));
                        ProtoReader.NoteObject(obj, source);
                    }
                    // The flag is assigned directly because a bool always has a value; a later
                    // field 4 overwrites an earlier one.
                    var continueSession = source.ReadBoolean();
                    obj.ContinueSession = continueSession;
                    break;
                default:
                    if(obj == null)
                    {
                        obj = (AuthenticationRequest)BclHelpers.GetUninitializedObject(typeof(AuthenticationRequest));
                        ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = (AuthenticationRequest)BclHelpers.GetUninitializedObject(typeof(AuthenticationRequest));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Wraps the request as length-delimited field 1. A null Body writes nothing, which leaves an
    /// empty envelope.
    /// </summary>
    private static void Write(Message<AuthenticationRequest> obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Message<AuthenticationRequest>)) TypeModel.ThrowUnexpectedSubtype(typeof(Message<AuthenticationRequest>), obj.GetType());
        var body = obj.Body;
        if(body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            var tok = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
    }
    /// <summary>
    /// Reads the envelope by merging field 1 into the existing Body through the
    /// AuthenticationRequest reader, and skips any other field.
    /// </summary>
    private static Message<AuthenticationRequest> Read(Message<AuthenticationRequest> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if(obj == null)
                    {
                        obj = (Message<AuthenticationRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AuthenticationRequest>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var body = obj.Body;
                    SubItemToken tok1 = ProtoReader.StartSubItem(source);
                    // Overload resolution picks Read(AuthenticationRequest, ProtoReader) from the
                    // Body's declared type.
                    var readBody = Read(body, source);
                    ProtoReader.EndSubItem(tok1, source);
                    if (readBody != null) obj.Body = readBody;
                    break;
                default:
                    if(obj == null)
                    {
                        obj = (Message<AuthenticationRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AuthenticationRequest>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = (Message<AuthenticationRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AuthenticationRequest>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Sends UserId as field 1 only when it is non-null, so a null UserId yields an empty message
    /// after the exact-type check.
    /// </summary>
    private static void Write(AuthenticationResponse obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(AuthenticationResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(AuthenticationResponse), obj.GetType());
        var userId = obj.UserId;
        if(userId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(userId, dest);
        }
    }
    /// <summary>
    /// Takes UserId from field 1, skips every other field, and returns a non-null instance even for
    /// empty input.
    /// </summary>
    private static AuthenticationResponse Read(AuthenticationResponse obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if(obj == null)
                    {
                        obj = (AuthenticationResponse)BclHelpers.GetUninitializedObject(typeof(AuthenticationResponse));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var userId = source.ReadString();
                    if (userId != null) obj.UserId = userId;
                    break;
                default:
                    if(obj == null)
                    {
                        obj = (AuthenticationResponse)BclHelpers.GetUninitializedObject(typeof(AuthenticationResponse));
                        ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = (AuthenticationResponse)BclHelpers.GetUninitializedObject(typeof(AuthenticationResponse));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Wraps the response as length-delimited field 1 and rejects any subclass of the envelope
    /// type.
    /// </summary>
    private static void Write(Message<AuthenticationResponse> obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(Message<AuthenticationResponse>)) TypeModel.ThrowUnexpectedSubtype(typeof(Message<AuthenticationResponse>), obj.GetType());
        var body = obj.Body;
        if(body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            var tok = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(tok, dest);
        }
    }
    /// <summary>
    /// Reads the envelope, passing the existing Body to the AuthenticationResponse reader so that
    /// repeated field-1 chunks merge.
    /// </summary>
    private static Message<AuthenticationResponse> Read(Message<AuthenticationResponse> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if(obj == null)
                    {
                        obj = (Message<AuthenticationResponse>)BclHelpers.GetUninitializedObject(typeof(Message<AuthenticationResponse>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    var body = obj.Body;
                    SubItemToken tok1 = ProtoReader.StartSubItem(source);
                    var readBody = Read(body, source);
                    ProtoReader.EndSubItem(tok1, source);
                    if (readBody != null) obj.Body = readBody;
                    break;
                default:
                    if(obj == null)
                    {
                        obj = (Message<AuthenticationResponse>)BclHelpers.GetUninitializedObject(typeof(Message<AuthenticationResponse>));
                        ProtoReader.NoteObject(obj, source);
                    }
                    source.SkipField();
                    break;
            }
        }
        if (obj == null)
        {
            obj = (Message<AuthenticationResponse>)BclHelpers.GetUninitializedObject(typeof(Message<AuthenticationResponse>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Writes the content-update notice. URL and version go to fields 1 and 2 when they are
    /// non-null, the upgrade flag always goes to field 3, and the etag goes to field 4 when it is
    /// set.
    /// </summary>
    private static void Write(ContentUpdateNotification obj, ProtoWriter dest)
    {
        if (obj.GetType() != typeof(ContentUpdateNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(ContentUpdateNotification), obj.GetType());
        var contentUrl = obj.ContentUrl;
        if(contentUrl != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(contentUrl, dest);
        }
        var contentVersion = obj.ContentVersion;
        if(contentVersion != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(contentVersion, dest);
        }
        var forceClientUpgrade = obj.ForceClientUpgrade;
        // Field 3 as a varint has the tag (3 << 3) | 0 = 0x18, followed by the boolean's encoding.
        ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteBoolean(forceClientUpgrade, dest);
        // Field numbers are scoped to each message: ContentEtag here is field 4, with tag (4 << 3)
        // | 2 = 0x22, while in AuthenticationRequest it is field 2 with tag 0x12.
        var contentEtag = obj.ContentEtag;
        if(contentEtag != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            ProtoWriter.WriteString(contentEtag, dest);
        }
    }
}
