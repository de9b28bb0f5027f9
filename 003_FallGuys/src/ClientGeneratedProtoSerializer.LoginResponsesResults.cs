/*
 * Converts Result envelopes for several login-service payload types to and from the protobuf wire
 * format using protobuf-net's ProtoWriter and ProtoReader. Each envelope is encoded as a message
 * with two optional length-delimited fields: field 1 carries the body and field 2 carries an
 * ErrorDescription, each as a nested sub-message written only when it is non-null. Overloads are
 * picked by the static type of the value, and each one hands the nested body or error to another
 * Write or Read overload of this partial class. Each reader loops over field headers, creates the
 * envelope only when it is first needed (without running a constructor), registers it with the
 * reader, and skips unknown fields. None of the shown readers returns null: an empty message still
 * yields a new envelope.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Writes a Result of IdentitiesResponse as at most two fields, always body (1) before error
    /// (2). A null part is left out entirely, so an envelope with both parts null produces an empty
    /// message, and one with both set writes both. The value itself must not be null, because Body
    /// is read without a check. The nested Write overloads are expected to emit only the inner
    /// fields, since the framing is done here.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> value, ProtoWriter writer)
    {
        Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse body = value.Body;
        if (body != null)
        {
            // WireType.String marks a length-delimited field. StartSubItem and EndSubItem bracket
            // the nested message so the writer can frame it with its length. The token returned by
            // StartSubItem must be passed back to the matching EndSubItem, and the pairs must nest
            // in order, or the framing of this and any enclosing message breaks.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        // The error is checked independently of the body, so a Result carrying both a body and an
        // error is serialized with both fields rather than one replacing the other.
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
            ClientGeneratedProtoSerializer.Write(error, writer);
            ProtoWriter.EndSubItem(token2, writer);
        }
    }

    /// <summary>
    /// Reads a Result of IdentitiesResponse, filling the passed instance when value is non-null and
    /// otherwise creating one. ReadFieldHeader returns the next field number and returns 0 when the
    /// current message or sub-item has no more fields, which ends the loop. Example: for input
    /// field 1 (body) then field 2 (error) with value null, case 1 creates the envelope and sets
    /// Body, case 2 reuses it and sets Error, and the next header read of 0 exits and returns the
    /// envelope holding both.
    /// </summary>
    private static Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> Read(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    // The envelope is created lazily at the first field that needs it.
                    // GetUninitializedObject allocates the object without running any constructor
                    // or field initializer, so every field starts at its default value. NoteObject
                    // then tells the reader about the new instance, which protobuf-net uses to
                    // track objects under construction.
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> result = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>));
                        ProtoReader.NoteObject(result, source);
                        value = result;
                    }
                    // Hands the current Body to the nested Read as the instance to fill, so a
                    // second field 1 in the same message is read against the body from the first,
                    // not against a fresh object.
                    Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse body = value.Body;
                    // StartSubItem limits the reader to the nested message's length, so the nested
                    // Read sees a field header of 0 at its end instead of running into this
                    // envelope's later fields. EndSubItem with the same token restores the outer
                    // limit and must follow before the next header is read.
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse identitiesResponse = ClientGeneratedProtoSerializer.Read(body, source);
                    ProtoReader.EndSubItem(token, source);
                    Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse identitiesResponse2 = identitiesResponse;
                    // Body is only assigned when the nested Read returns non-null; a null result
                    // leaves any existing Body untouched.
                    if (identitiesResponse2 != null)
                    {
                        value.Body = identitiesResponse2;
                        // Both branches continue the loop, so a recognised field never reaches the
                        // SkipField call below; removing these would skip data that has already
                        // been consumed.
                        continue;
                    }
                    continue;
                }
                case 2:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> result2 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>));
                        ProtoReader.NoteObject(result2, source);
                        value = result2;
                    }
                    // Handles field 2 in the same way as the body: the existing Error is passed in
                    // to be filled, the read is framed as a sub-item, and only a non-null result
                    // replaces Error.
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    SubItemToken token2 = ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, source);
                    ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription2 = errorDescription;
                    if (errorDescription2 != null)
                    {
                        value.Error = errorDescription2;
                        continue;
                    }
                    continue;
                }
            }
            // Reached only for field numbers other than 1 and 2, since the switch has no default
            // and both cases continue. The envelope is still created here, so a message made only
            // of unknown fields yields a non-null Result with Body and Error at their defaults.
            if (value == null)
            {
                Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> result3 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>));
                ProtoReader.NoteObject(result3, source);
                value = result3;
            }
            // SkipField consumes the unknown field's payload according to its wire type, so the
            // next ReadFieldHeader starts at a real header; without it the reader would misread
            // payload bytes as headers.
            source.SkipField();
        }
        // Covers a message with no fields at all: the caller still receives a new uninitialized
        // envelope, never null, with Body and Error left at their defaults.
        if (value == null)
        {
            Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse> result4 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentitiesResponse>));
            ProtoReader.NoteObject(result4, source);
            value = result4;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result of IdentityResponse with the same layout: body as length-delimited field 1
    /// and error as field 2, each written only when non-null, body first. The value must not be
    /// null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> value, ProtoWriter writer)
    {
        Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse body = value.Body;
        if (body != null)
        {
            // The nested body is framed between StartSubItem and EndSubItem; the token must return
            // to the matching EndSubItem before field 2 is started.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
            ClientGeneratedProtoSerializer.Write(error, writer);
            ProtoWriter.EndSubItem(token2, writer);
        }
    }

    /// <summary>
    /// Reads a Result of IdentityResponse by the same loop: fields 1 and 2 fill Body and Error,
    /// other fields are skipped, and the envelope is created on first need without a constructor.
    /// </summary>
    private static Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> Read(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> result = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>));
                        ProtoReader.NoteObject(result, source);
                        value = result;
                    }
                    // The existing Body is passed to the nested Read so that a repeated field 1 is
                    // read against the same instance; a null return leaves Body as it was.
                    Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse identityResponse = ClientGeneratedProtoSerializer.Read(body, source);
                    ProtoReader.EndSubItem(token, source);
                    Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse identityResponse2 = identityResponse;
                    if (identityResponse2 != null)
                    {
                        value.Body = identityResponse2;
                        continue;
                    }
                    continue;
                }
                case 2:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> result2 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>));
                        ProtoReader.NoteObject(result2, source);
                        value = result2;
                    }
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    SubItemToken token2 = ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, source);
                    ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription2 = errorDescription;
                    if (errorDescription2 != null)
                    {
                        value.Error = errorDescription2;
                        continue;
                    }
                    continue;
                }
            }
            // Only unknown field numbers reach here; the envelope is still created before the
            // field is skipped, so the returned Result is non-null.
            if (value == null)
            {
                Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> result3 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>));
                ProtoReader.NoteObject(result3, source);
                value = result3;
            }
            source.SkipField();
        }
        // An empty message still returns a fresh envelope, so callers do not need to handle null
        // from this overload.
        if (value == null)
        {
            Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse> result4 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.IdentityResponse>));
            ProtoReader.NoteObject(result4, source);
            value = result4;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result of LookupAccountResponse as field 1 for the body and field 2 for the error,
    /// omitting whichever is null; the two parts are written independently, so both may appear.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> value, ProtoWriter writer)
    {
        Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
            ClientGeneratedProtoSerializer.Write(error, writer);
            ProtoWriter.EndSubItem(token2, writer);
        }
    }

    /// <summary>
    /// Reads a Result of LookupAccountResponse. Fields 1 and 2 are read as sub-messages into Body
    /// and Error, each merged against the current value and assigned only when the nested Read
    /// returns non-null; unknown fields are skipped after the envelope is created.
    /// </summary>
    private static Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> Read(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> result = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>));
                        ProtoReader.NoteObject(result, source);
                        value = result;
                    }
                    // The sub-item bracket around this Read confines it to the body's bytes, so
                    // field 2 after it is seen by this loop and not by the nested reader.
                    Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse lookupAccountResponse = ClientGeneratedProtoSerializer.Read(body, source);
                    ProtoReader.EndSubItem(token, source);
                    Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse lookupAccountResponse2 = lookupAccountResponse;
                    if (lookupAccountResponse2 != null)
                    {
                        value.Body = lookupAccountResponse2;
                        continue;
                    }
                    continue;
                }
                case 2:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> result2 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>));
                        ProtoReader.NoteObject(result2, source);
                        value = result2;
                    }
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    SubItemToken token2 = ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, source);
                    ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription2 = errorDescription;
                    if (errorDescription2 != null)
                    {
                        value.Error = errorDescription2;
                        continue;
                    }
                    continue;
                }
            }
            // Unknown field: the envelope is created so the result is non-null even if no known
            // field is present, then the field's payload is skipped by wire type.
            if (value == null)
            {
                Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> result3 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>));
                ProtoReader.NoteObject(result3, source);
                value = result3;
            }
            source.SkipField();
        }
        // No fields were read, so an envelope with default Body and Error is returned rather than
        // null.
        if (value == null)
        {
            Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse> result4 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.LookupAccountResponse>));
            ProtoReader.NoteObject(result4, source);
            value = result4;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result of SessionTokenResponse: the body as length-delimited field 1, then the
    /// error as field 2, each only when non-null, so a Result with neither produces an empty
    /// message.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> value, ProtoWriter writer)
    {
        Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
            ClientGeneratedProtoSerializer.Write(error, writer);
            ProtoWriter.EndSubItem(token2, writer);
        }
    }

    /// <summary>
    /// Reads a Result of SessionTokenResponse with the same field handling: 1 to Body, 2 to Error,
    /// anything else skipped, and a non-null envelope returned in every case.
    /// </summary>
    private static Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> Read(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> result = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>));
                        ProtoReader.NoteObject(result, source);
                        value = result;
                    }
                    // Reads the session token body inside its own sub-item against the current
                    // Body; a repeated field 1 is read against the instance from the earlier
                    // occurrence.
                    Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse sessionTokenResponse = ClientGeneratedProtoSerializer.Read(body, source);
                    ProtoReader.EndSubItem(token, source);
                    Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse sessionTokenResponse2 = sessionTokenResponse;
                    if (sessionTokenResponse2 != null)
                    {
                        value.Body = sessionTokenResponse2;
                        continue;
                    }
                    continue;
                }
                case 2:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> result2 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>));
                        ProtoReader.NoteObject(result2, source);
                        value = result2;
                    }
                    // Error handling mirrors the body: the existing Error is the instance passed
                    // in, and a null result from the nested Read does not clear it.
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    SubItemToken token2 = ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, source);
                    ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription2 = errorDescription;
                    if (errorDescription2 != null)
                    {
                        value.Error = errorDescription2;
                        continue;
                    }
                    continue;
                }
            }
            // Field numbers other than 1 and 2 land here; the envelope is ensured first, then
            // SkipField keeps the reader aligned on the next header.
            if (value == null)
            {
                Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> result3 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>));
                ProtoReader.NoteObject(result3, source);
                value = result3;
            }
            source.SkipField();
        }
        // Ensures a non-null return for a message that had no fields.
        if (value == null)
        {
            Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse> result4 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.SessionTokenResponse>));
            ProtoReader.NoteObject(result4, source);
            value = result4;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result of AdminMigrateDeviceIdsResponse with the body as field 1 and the error as
    /// field 2, each framed as a nested message and written only when non-null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> value, ProtoWriter writer)
    {
        Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
            ClientGeneratedProtoSerializer.Write(error, writer);
            ProtoWriter.EndSubItem(token2, writer);
        }
    }

    /// <summary>
    /// Reads a Result of AdminMigrateDeviceIdsResponse. The loop stops at a header of 0; each known
    /// field is read into the envelope, which is created at the first field or, for an empty
    /// message, after the loop.
    /// </summary>
    private static Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> Read(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> result = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>));
                        ProtoReader.NoteObject(result, source);
                        value = result;
                    }
                    // The admin body is passed in as the instance to fill and only replaced by a
                    // non-null result, so an earlier body stays when the nested Read yields null.
                    Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse adminMigrateDeviceIdsResponse = ClientGeneratedProtoSerializer.Read(body, source);
                    ProtoReader.EndSubItem(token, source);
                    Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse adminMigrateDeviceIdsResponse2 = adminMigrateDeviceIdsResponse;
                    if (adminMigrateDeviceIdsResponse2 != null)
                    {
                        value.Body = adminMigrateDeviceIdsResponse2;
                        continue;
                    }
                    continue;
                }
                case 2:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> result2 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>));
                        ProtoReader.NoteObject(result2, source);
                        value = result2;
                    }
                    // Reads the error sub-message against the current Error and keeps the old
                    // value on a null result.
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    SubItemToken token2 = ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, source);
                    ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription2 = errorDescription;
                    if (errorDescription2 != null)
                    {
                        value.Error = errorDescription2;
                        continue;
                    }
                    continue;
                }
            }
            // Reached only for unknown fields; the envelope is created, then the field is skipped
            // so decoding can continue with later fields.
            if (value == null)
            {
                Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> result3 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>));
                ProtoReader.NoteObject(result3, source);
                value = result3;
            }
            source.SkipField();
        }
        // A message with no fields still returns a new envelope instead of null.
        if (value == null)
        {
            Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse> result4 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminMigrateDeviceIdsResponse>));
            ProtoReader.NoteObject(result4, source);
            value = result4;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result of AdminRemoveIdentityResponse: field 1 for the body and field 2 for the
    /// error, in that order, each left out when null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> value, ProtoWriter writer)
    {
        Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse body = value.Body;
        if (body != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
            ClientGeneratedProtoSerializer.Write(error, writer);
            ProtoWriter.EndSubItem(token2, writer);
        }
    }

    /// <summary>
    /// Reads a Result of AdminRemoveIdentityResponse using the same header loop, merging fields 1
    /// and 2 into Body and Error and skipping every other field number.
    /// </summary>
    private static Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> Read(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> value, ProtoReader source)
    {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> result = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>));
                        ProtoReader.NoteObject(result, source);
                        value = result;
                    }
                    // The body is read inside a sub-item bracket; EndSubItem must run with the
                    // same token before the loop reads the next header.
                    Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse body = value.Body;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse adminRemoveIdentityResponse = ClientGeneratedProtoSerializer.Read(body, source);
                    ProtoReader.EndSubItem(token, source);
                    Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse adminRemoveIdentityResponse2 = adminRemoveIdentityResponse;
                    if (adminRemoveIdentityResponse2 != null)
                    {
                        value.Body = adminRemoveIdentityResponse2;
                        continue;
                    }
                    continue;
                }
                case 2:
                {
                    if (value == null)
                    {
                        Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> result2 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>));
                        ProtoReader.NoteObject(result2, source);
                        value = result2;
                    }
                    // The existing Error is passed to the nested Read, and Error is replaced only
                    // when that Read returns non-null.
                    Catapult.Protocol.Internal.ErrorDescription error = value.Error;
                    SubItemToken token2 = ProtoReader.StartSubItem(source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription = ClientGeneratedProtoSerializer.Read(error, source);
                    ProtoReader.EndSubItem(token2, source);
                    Catapult.Protocol.Internal.ErrorDescription errorDescription2 = errorDescription;
                    if (errorDescription2 != null)
                    {
                        value.Error = errorDescription2;
                        continue;
                    }
                    continue;
                }
            }
            // Unknown field numbers create the envelope if needed, so the returned value is
            // non-null, and their payload is then skipped.
            if (value == null)
            {
                Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> result3 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>));
                ProtoReader.NoteObject(result3, source);
                value = result3;
            }
            source.SkipField();
        }
        // With no fields present, returns an envelope whose Body and Error stay at their default
        // values.
        if (value == null)
        {
            Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> result4 = (Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>));
            ProtoReader.NoteObject(result4, source);
            value = result4;
        }
        return value;
    }

    /// <summary>
    /// Writes a Result wrapping an AddIdentityRequest, a request type, in the same envelope layout
    /// as the response Results: the body as length-delimited field 1 and the error as field 2. Each
    /// part is written only when non-null, in that order. The value must not be null, since Body is
    /// read without a check.
    /// </summary>
    private static void Write(Catapult.Protocol.Result<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest> value, ProtoWriter writer)
    {
        Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest body = value.Body;
        if (body != null)
        {
            // The body goes through the AddIdentityRequest overload of Write inside a sub-item
            // bracket; the token from StartSubItem must reach EndSubItem before the error field is
            // started.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            ClientGeneratedProtoSerializer.Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        // The error is written after the body whenever it is non-null, so both fields can be
        // present in one envelope.
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
            ClientGeneratedProtoSerializer.Write(error, writer);
            ProtoWriter.EndSubItem(token2, writer);
        }
    }
}
