/*
 * Serializes several admin login request types and their Message<T> envelopes with protobuf-net's
 * ProtoReader and ProtoWriter. Each envelope Write puts its body at field 1 as a nested
 * length-delimited message and hands the body's own fields to the matching body overload. Each
 * Read loops over field headers, merges into the instance passed in, or into one it creates
 * without a constructor call, and skips unknown field numbers. Every Read shown returns a non-null
 * object, even for empty input, because the final check creates one when no field arrived.
 */
using Catapult.Protocol;
using Catapult.Services.Login.Protocol.Client.Requests.Admin;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
  /// <summary>
  /// Merges an envelope from the reader into message, creating one when message is null; field 1
  /// carries the body and every other field number is skipped, so extra fields in the input don't
  /// stop the read.
  /// </summary>
  private static Message<AdminMigrateDeviceIdsRequest> Read(Message<AdminMigrateDeviceIdsRequest> message, ProtoReader reader) {
    int field;
    // ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends the loop;
    // a real field number is always positive.
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (message == null) {
          // GetUninitializedObject skips constructors and field initializers, so a fresh instance
          // starts with all members at their zero or null defaults.
          Message<AdminMigrateDeviceIdsRequest> created = (Message<AdminMigrateDeviceIdsRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminMigrateDeviceIdsRequest>));
          // NoteObject registers the new instance with the reader's object tracking, and it runs
          // straight after creation, before any nested read.
          ProtoReader.NoteObject(created, reader);
          message = created;
        }
        // The current body is passed down so that a repeated field 1 merges into the same body
        // rather than starting over, in line with protobuf merge rules.
        AdminMigrateDeviceIdsRequest current = message.Body;
        // StartSubItem reads the length prefix and limits the reader to that range; EndSubItem
        // then checks the range was consumed and returns to the outer message.
        SubItemToken token = ProtoReader.StartSubItem(reader);
        AdminMigrateDeviceIdsRequest body = Read(current, reader);
        ProtoReader.EndSubItem(token, reader);
        // The guard keeps the existing body if the nested read gives back null.
        if (body != null) {
          message.Body = body;
        }
        continue;
      }
      // An unknown field still forces creation, so input that holds only unknown fields yields an
      // empty envelope, not null.
      if (message == null) {
        Message<AdminMigrateDeviceIdsRequest> created = (Message<AdminMigrateDeviceIdsRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminMigrateDeviceIdsRequest>));
        ProtoReader.NoteObject(created, reader);
        message = created;
      }
      // SkipField steps over the value using the wire type from the header just read.
      reader.SkipField();
    }
    // Empty input reaches here with message still null; this creates an empty envelope so callers
    // never receive null.
    if (message == null) {
      Message<AdminMigrateDeviceIdsRequest> created = (Message<AdminMigrateDeviceIdsRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminMigrateDeviceIdsRequest>));
      ProtoReader.NoteObject(created, reader);
      message = created;
    }
    return message;
  }
  /// <summary>
  /// The exact-type check hands any subclass to ThrowUnexpectedSubtype, since this writer emits
  /// only IdentityId and would drop members a derived type adds.
  /// </summary>
  private static void Write(AdminRemoveIdentityRequest request, ProtoWriter writer) {
    if (request.GetType() != typeof(AdminRemoveIdentityRequest)) {
      ThrowUnexpectedSubtype(typeof(AdminRemoveIdentityRequest), request.GetType());
    }
    string identityId = request.IdentityId;
    // A null IdentityId writes nothing, and reading that back leaves the property at its prior
    // value, null on a fresh object; an empty string is still written as field 1 with length 0.
    if (identityId != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(identityId, writer);
    }
  }
  /// <summary>
  /// Reads IdentityId from field 1 into request, creating it lazily as the envelope reader does; a
  /// repeated field 1 overwrites the earlier value.
  /// </summary>
  private static AdminRemoveIdentityRequest Read(AdminRemoveIdentityRequest request, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (request == null) {
          AdminRemoveIdentityRequest created = (AdminRemoveIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminRemoveIdentityRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        string identityId = reader.ReadString();
        // The null check leaves the property alone if the read gives no string.
        if (identityId != null) {
          request.IdentityId = identityId;
        }
        continue;
      }
      if (request == null) {
        AdminRemoveIdentityRequest created = (AdminRemoveIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminRemoveIdentityRequest));
        ProtoReader.NoteObject(created, reader);
        request = created;
      }
      reader.SkipField();
    }
    if (request == null) {
      AdminRemoveIdentityRequest created = (AdminRemoveIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminRemoveIdentityRequest));
      ProtoReader.NoteObject(created, reader);
      request = created;
    }
    return request;
  }
  /// <summary>
  /// Writes the body as field 1 with wire type String, i.e. length-delimited; a null body writes no
  /// bytes at all, so reading it back yields an envelope whose Body stays unset.
  /// </summary>
  private static void Write(Message<AdminRemoveIdentityRequest> message, ProtoWriter writer) {
    if (message.GetType() != typeof(Message<AdminRemoveIdentityRequest>)) {
      ThrowUnexpectedSubtype(typeof(Message<AdminRemoveIdentityRequest>), message.GetType());
    }
    AdminRemoveIdentityRequest body = message.Body;
    if (body != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      // StartSubItem reserves room for the length prefix and EndSubItem fills it in once
      // Write(body) has emitted the nested fields, so the two calls must stay paired around that
      // write.
      SubItemToken token = ProtoWriter.StartSubItem(body, writer);
      Write(body, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
  }
  /// <summary>
  /// Same merge pattern as the other envelope readers, with the body read by the
  /// AdminRemoveIdentityRequest overload.
  /// </summary>
  private static Message<AdminRemoveIdentityRequest> Read(Message<AdminRemoveIdentityRequest> message, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (message == null) {
          Message<AdminRemoveIdentityRequest> created = (Message<AdminRemoveIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminRemoveIdentityRequest>));
          ProtoReader.NoteObject(created, reader);
          message = created;
        }
        AdminRemoveIdentityRequest current = message.Body;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        AdminRemoveIdentityRequest body = Read(current, reader);
        ProtoReader.EndSubItem(token, reader);
        if (body != null) {
          message.Body = body;
        }
        continue;
      }
      if (message == null) {
        Message<AdminRemoveIdentityRequest> created = (Message<AdminRemoveIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminRemoveIdentityRequest>));
        ProtoReader.NoteObject(created, reader);
        message = created;
      }
      reader.SkipField();
    }
    if (message == null) {
      Message<AdminRemoveIdentityRequest> created = (Message<AdminRemoveIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminRemoveIdentityRequest>));
      ProtoReader.NoteObject(created, reader);
      message = created;
    }
    return message;
  }
  /// <summary>
  /// Field layout is IdentityType 1, IdentityToken 2, Page 3, Count 4. The strings are dropped when
  /// null, but Page and Count are always written, even at zero: Page 0 and Count 20 give field 3 as
  /// varint 0 and field 4 as varint 20.
  /// </summary>
  private static void Write(AdminSearchUsersByIdentityRequest request, ProtoWriter writer) {
    if (request.GetType() != typeof(AdminSearchUsersByIdentityRequest)) {
      ThrowUnexpectedSubtype(typeof(AdminSearchUsersByIdentityRequest), request.GetType());
    }
    string identityType = request.IdentityType;
    if (identityType != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(identityType, writer);
    }
    string identityToken = request.IdentityToken;
    if (identityToken != null) {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      ProtoWriter.WriteString(identityToken, writer);
    }
    int page = request.Page;
    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
    // WriteInt32 encodes as a plain varint, so a negative Page takes ten bytes on the wire.
    ProtoWriter.WriteInt32(page, writer);
    ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
    ProtoWriter.WriteInt32(request.Count, writer);
  }
  /// <summary>
  /// Fields may arrive in any order; each known number sets one property, and a later duplicate of
  /// a field replaces the value set earlier.
  /// </summary>
  private static AdminSearchUsersByIdentityRequest Read(AdminSearchUsersByIdentityRequest request, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (request == null) {
          AdminSearchUsersByIdentityRequest created = (AdminSearchUsersByIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdentityRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        string identityType = reader.ReadString();
        if (identityType != null) {
          request.IdentityType = identityType;
        }
        continue;
      }
      if (field == 2) {
        if (request == null) {
          AdminSearchUsersByIdentityRequest created = (AdminSearchUsersByIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdentityRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        string identityToken = reader.ReadString();
        if (identityToken != null) {
          request.IdentityToken = identityToken;
        }
        continue;
      }
      if (field == 3) {
        if (request == null) {
          AdminSearchUsersByIdentityRequest created = (AdminSearchUsersByIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdentityRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        // If field 3 never arrives on a fresh instance, Page keeps the zero left by
        // GetUninitializedObject; on a passed-in instance it keeps whatever value it already had.
        request.Page = reader.ReadInt32();
        continue;
      }
      if (field == 4) {
        if (request == null) {
          AdminSearchUsersByIdentityRequest created = (AdminSearchUsersByIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdentityRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        // Count is read the same way as Page, with no range check, so zero or negative values pass
        // through unchanged.
        request.Count = reader.ReadInt32();
        continue;
      }
      // Unknown numbers, including any above 4, still trigger creation before SkipField so the
      // result is never null.
      if (request == null) {
        AdminSearchUsersByIdentityRequest created = (AdminSearchUsersByIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdentityRequest));
        ProtoReader.NoteObject(created, reader);
        request = created;
      }
      reader.SkipField();
    }
    if (request == null) {
      AdminSearchUsersByIdentityRequest created = (AdminSearchUsersByIdentityRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdentityRequest));
      ProtoReader.NoteObject(created, reader);
      request = created;
    }
    return request;
  }
  /// <summary>
  /// Same envelope layout as the other Message writers: body at field 1, omitted when null.
  /// </summary>
  private static void Write(Message<AdminSearchUsersByIdentityRequest> message, ProtoWriter writer) {
    if (message.GetType() != typeof(Message<AdminSearchUsersByIdentityRequest>)) {
      ThrowUnexpectedSubtype(typeof(Message<AdminSearchUsersByIdentityRequest>), message.GetType());
    }
    AdminSearchUsersByIdentityRequest body = message.Body;
    if (body != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(body, writer);
      Write(body, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
  }
  /// <summary>
  /// Merges into message and reads the body through the AdminSearchUsersByIdentityRequest overload
  /// inside a sub-item.
  /// </summary>
  private static Message<AdminSearchUsersByIdentityRequest> Read(Message<AdminSearchUsersByIdentityRequest> message, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (message == null) {
          Message<AdminSearchUsersByIdentityRequest> created = (Message<AdminSearchUsersByIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminSearchUsersByIdentityRequest>));
          ProtoReader.NoteObject(created, reader);
          message = created;
        }
        AdminSearchUsersByIdentityRequest current = message.Body;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        AdminSearchUsersByIdentityRequest body = Read(current, reader);
        ProtoReader.EndSubItem(token, reader);
        if (body != null) {
          message.Body = body;
        }
        continue;
      }
      if (message == null) {
        Message<AdminSearchUsersByIdentityRequest> created = (Message<AdminSearchUsersByIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminSearchUsersByIdentityRequest>));
        ProtoReader.NoteObject(created, reader);
        message = created;
      }
      reader.SkipField();
    }
    if (message == null) {
      Message<AdminSearchUsersByIdentityRequest> created = (Message<AdminSearchUsersByIdentityRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminSearchUsersByIdentityRequest>));
      ProtoReader.NoteObject(created, reader);
      message = created;
    }
    return message;
  }
  /// <summary>
  /// Field layout here is AccountId 1, Page 2, Count 3, which differs from the identity search's
  /// numbers, so a field number must not be carried over between the two types.
  /// </summary>
  private static void Write(AdminSearchUsersByIdRequest request, ProtoWriter writer) {
    if (request.GetType() != typeof(AdminSearchUsersByIdRequest)) {
      ThrowUnexpectedSubtype(typeof(AdminSearchUsersByIdRequest), request.GetType());
    }
    string accountId = request.AccountId;
    if (accountId != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(accountId, writer);
    }
    int page = request.Page;
    // Page and Count are written unconditionally as varints, matching the identity search writer.
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
    ProtoWriter.WriteInt32(page, writer);
    ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
    ProtoWriter.WriteInt32(request.Count, writer);
  }
  /// <summary>
  /// Reads AccountId, Page and Count by field numbers 1 to 3, creating the object lazily; any other
  /// number is skipped.
  /// </summary>
  private static AdminSearchUsersByIdRequest Read(AdminSearchUsersByIdRequest request, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (request == null) {
          AdminSearchUsersByIdRequest created = (AdminSearchUsersByIdRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        string accountId = reader.ReadString();
        if (accountId != null) {
          request.AccountId = accountId;
        }
        continue;
      }
      if (field == 2) {
        if (request == null) {
          AdminSearchUsersByIdRequest created = (AdminSearchUsersByIdRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        // A missing field 2 leaves Page at zero on a fresh object; there is no default other than
        // the zeroed value.
        request.Page = reader.ReadInt32();
        continue;
      }
      if (field == 3) {
        if (request == null) {
          AdminSearchUsersByIdRequest created = (AdminSearchUsersByIdRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdRequest));
          ProtoReader.NoteObject(created, reader);
          request = created;
        }
        request.Count = reader.ReadInt32();
        continue;
      }
      if (request == null) {
        AdminSearchUsersByIdRequest created = (AdminSearchUsersByIdRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdRequest));
        ProtoReader.NoteObject(created, reader);
        request = created;
      }
      // Skipped fields leave the object as it was, so an unknown field costs only the creation
      // when request was null.
      reader.SkipField();
    }
    if (request == null) {
      AdminSearchUsersByIdRequest created = (AdminSearchUsersByIdRequest)BclHelpers.GetUninitializedObject(typeof(AdminSearchUsersByIdRequest));
      ProtoReader.NoteObject(created, reader);
      request = created;
    }
    return request;
  }
  /// <summary>
  /// Writes the AdminSearchUsersByIdRequest body as nested field 1, bracketed by StartSubItem and
  /// EndSubItem.
  /// </summary>
  private static void Write(Message<AdminSearchUsersByIdRequest> message, ProtoWriter writer) {
    if (message.GetType() != typeof(Message<AdminSearchUsersByIdRequest>)) {
      ThrowUnexpectedSubtype(typeof(Message<AdminSearchUsersByIdRequest>), message.GetType());
    }
    AdminSearchUsersByIdRequest body = message.Body;
    if (body != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(body, writer);
      Write(body, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
  }
  /// <summary>
  /// Merges the envelope; a repeated field 1 keeps refining the same body object through the
  /// passed-in current value.
  /// </summary>
  private static Message<AdminSearchUsersByIdRequest> Read(Message<AdminSearchUsersByIdRequest> message, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (message == null) {
          Message<AdminSearchUsersByIdRequest> created = (Message<AdminSearchUsersByIdRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminSearchUsersByIdRequest>));
          ProtoReader.NoteObject(created, reader);
          message = created;
        }
        AdminSearchUsersByIdRequest current = message.Body;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        AdminSearchUsersByIdRequest body = Read(current, reader);
        ProtoReader.EndSubItem(token, reader);
        if (body != null) {
          message.Body = body;
        }
        continue;
      }
      if (message == null) {
        Message<AdminSearchUsersByIdRequest> created = (Message<AdminSearchUsersByIdRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminSearchUsersByIdRequest>));
        ProtoReader.NoteObject(created, reader);
        message = created;
      }
      reader.SkipField();
    }
    if (message == null) {
      Message<AdminSearchUsersByIdRequest> created = (Message<AdminSearchUsersByIdRequest>)BclHelpers.GetUninitializedObject(typeof(Message<AdminSearchUsersByIdRequest>));
      ProtoReader.NoteObject(created, reader);
      message = created;
    }
    return message;
  }
  /// <summary>
  /// AccountId is field 1 and Bucket field 2; the exact-type check again passes subclasses to
  /// ThrowUnexpectedSubtype.
  /// </summary>
  private static void Write(AdminUpdateAccountBucketRequest request, ProtoWriter writer) {
    if (request.GetType() != typeof(AdminUpdateAccountBucketRequest)) {
      ThrowUnexpectedSubtype(typeof(AdminUpdateAccountBucketRequest), request.GetType());
    }
    string accountId = request.AccountId;
    if (accountId != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(accountId, writer);
    }
    // Bucket is nullable, so null and zero stay distinct on the wire: null writes no field 2,
    // while 0 writes field 2 with varint 0.
    int? bucket = request.Bucket;
    if (bucket.HasValue) {
      // After the HasValue check GetValueOrDefault returns the stored value, never the default.
      int bucketValue = bucket.GetValueOrDefault();
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      ProtoWriter.WriteInt32(bucketValue, writer);
    }
  }
}
