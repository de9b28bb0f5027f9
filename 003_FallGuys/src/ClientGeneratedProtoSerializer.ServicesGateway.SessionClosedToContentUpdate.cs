/*
 * Converts gateway client messages to and from the protobuf wire format through ProtoReader and
 * ProtoWriter. These are session-closed notices with their reason, timestamp requests and
 * responses, and the Message and Result envelopes that wrap them, including those around
 * authentication and content-update payloads. Each envelope writer puts its payload in field 1 as
 * a length-delimited sub-item, bracketed by StartSubItem and EndSubItem, and hands the payload to
 * the Write overload for its type; Result envelopes add an optional error description in field 2.
 * Each reader loops over field headers until the current item ends, creates its instance lazily
 * without running constructors, skips unknown fields and merges into any instance passed in. A
 * reader and a writer for one type must agree on field numbers and wire types, because nothing
 * else ties them together.
 */
using System;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {

/// <summary>
/// Fills a session-closed message from the reader. When value is non-null it is reused, so data it
/// already holds is kept and only field 1 is overwritten. Field 1 holds the reason as a varint
/// Int32 cast straight to the enum, so numbers with no named member are kept as they are. On input
/// with no fields the loop ends at once and an empty instance is returned instead of null.
/// </summary>
private static Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage Read(Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  // ReadFieldHeader returns zero or less once the current message or sub-item has no more fields,
  // which ends the loop; a positive result is the field number of the next field.
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      // Fields this type does not know are skipped, not rejected, so input from a sender with more
      // fields can still be read; the instance is still created so the caller gets an object back.
      default:
        if (value == null)
        {
          // GetUninitializedObject makes the instance without running any constructor or field
          // initializer, so every member starts at its type's default (null, zero, the enum's zero
          // value) until a field sets it.
          value = (Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage));
          // The new instance is registered with the reader right after creation, before any field
          // is read into it.
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // Worked example: the bytes 0x08 0x02 are a header for field 1 with varint wire type, then
        // ReadInt32 returns 2, which becomes the enum member whose value is 2. A later field 1 in
        // the same message overwrites it.
        Catapult.Services.Gateway.Protocol.Client.SessionClosedReason reason = (Catapult.Services.Gateway.Protocol.Client.SessionClosedReason)source.ReadInt32();
        value.Reason = reason;
        break;
      }
    }
  }
  // Reached only when the input held no fields at all; returning a fresh default instance means
  // this method never hands back null.
  if (value == null)
  {
    value = (Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Writes the envelope as a single field 1 that holds the body as a nested length-delimited item.
/// The exact-type check rejects subclasses of the envelope, whose extra members this method would
/// not write. A null body writes nothing, so reading the output back gives an envelope whose Body
/// is left at its default.
/// </summary>
private static void Write(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage> obj, ProtoBuf.ProtoWriter dest) {
  if (obj.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>))
  {
    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>), obj.GetType());
  }
  Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage body = obj.Body;
  if (body == null)
  {
    return;
  }
  // The header for field 1 with wire type String (length-delimited) is the byte (1 << 3) | 2 =
  // 0x0A; the body's length prefix is settled by the StartSubItem and EndSubItem pair that
  // follows.
  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
  // StartSubItem and EndSubItem must be paired through the token returned here. The nested Write
  // call between them resolves to the overload for the body's type and writes only the body's own
  // fields.
  ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
  Write(body, dest);
  ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}

/// <summary>
/// Reads an envelope whose field 1 is the nested session-closed body. When value and its Body are
/// given, both are reused, so input that is repeated or split merges into one object.
/// </summary>
private static Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage> Read(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage> value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      default:
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // The existing body is passed down so the nested read fills it in place instead of
        // replacing it; when it is null, the nested read creates a new one.
        Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage oldBody = value.Body;
        // StartSubItem limits the reader to the body's length prefix, so the nested loop stops at
        // the body's end and does not consume the envelope's later fields; EndSubItem then returns
        // to the envelope level with the same token.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
        Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage readBody = Read(oldBody, source);
        ProtoBuf.ProtoReader.EndSubItem(token, source);
        Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage body = readBody;
        // A null result would leave the previous Body in place instead of clearing it.
        if (body != null)
        {
          value.Body = body;
        }
        break;
      }
    }
  }
  // An envelope with no fields comes back with Body unset, not as null.
  if (value == null)
  {
    value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedMessage>));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Writes the reason on its own as field 1 with varint wire type, using the enum's underlying
/// Int32; a member whose value is 3 becomes 0x08 0x03.
/// </summary>
private static void Write(Catapult.Services.Gateway.Protocol.Client.SessionClosedReason obj, ProtoBuf.ProtoWriter dest) {
  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
  ProtoBuf.ProtoWriter.WriteInt32((int)obj, dest);
}

/// <summary>
/// Returns the next Int32 from source cast to the enum, without reading a field header, so the
/// caller must already have consumed the header of the field being read; the result does not depend
/// on value.
/// </summary>
private static Catapult.Services.Gateway.Protocol.Client.SessionClosedReason Read(Catapult.Services.Gateway.Protocol.Client.SessionClosedReason value, ProtoBuf.ProtoReader source) {
  return (Catapult.Services.Gateway.Protocol.Client.SessionClosedReason)source.ReadInt32();
}

/// <summary>
/// This envelope has no null check, unlike the ones that carry a body object, because the reason is
/// a value type. Field 1 is therefore always written, even when the reason is the enum's zero
/// value, and the output is never empty.
/// </summary>
private static void Write(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason> obj, ProtoBuf.ProtoWriter dest) {
  if (obj.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>))
  {
    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>), obj.GetType());
  }
  Catapult.Services.Gateway.Protocol.Client.SessionClosedReason body = obj.Body;
  // Worked example: a body whose underlying value is 5 is written as 0x08 0x05, directly in the
  // envelope and not as a nested item.
  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
  ProtoBuf.ProtoWriter.WriteInt32((int)body, dest);
}

/// <summary>
/// Reads field 1 straight into Body as an Int32 cast to the enum; no sub-item is opened because the
/// writer above stores the reason inline.
/// </summary>
private static Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason> Read(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason> value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      default:
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // The cast keeps undefined numbers as they are, and when field 1 appears more than once
        // the last value wins.
        Catapult.Services.Gateway.Protocol.Client.SessionClosedReason reason = (Catapult.Services.Gateway.Protocol.Client.SessionClosedReason)source.ReadInt32();
        value.Body = reason;
        break;
      }
    }
  }
  // With no field 1 in the input, Body keeps the default that the uninitialized object starts
  // with, the enum's zero value.
  if (value == null)
  {
    value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.SessionClosedReason>));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// A timestamp request carries no fields, so once subclasses are rejected nothing is written; as a
/// nested body it encodes as a zero-length item.
/// </summary>
private static void Write(Catapult.Services.Gateway.Protocol.Client.TimestampRequest obj, ProtoBuf.ProtoWriter dest) {
  if (obj.GetType() != typeof(Catapult.Services.Gateway.Protocol.Client.TimestampRequest))
  {
    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Services.Gateway.Protocol.Client.TimestampRequest), obj.GetType());
  }
}

/// <summary>
/// Every field present is skipped, since the request defines none. The loop still has to run so
/// that the reader consumes the whole item before the caller's EndSubItem.
/// </summary>
private static Catapult.Services.Gateway.Protocol.Client.TimestampRequest Read(Catapult.Services.Gateway.Protocol.Client.TimestampRequest value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    if (value == null)
    {
      value = (Catapult.Services.Gateway.Protocol.Client.TimestampRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.TimestampRequest));
      ProtoBuf.ProtoReader.NoteObject(value, source);
    }
    // Because every field is skipped here, a sender can add fields to the request without breaking
    // this reader.
    source.SkipField();
  }
  if (value == null)
  {
    value = (Catapult.Services.Gateway.Protocol.Client.TimestampRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.TimestampRequest));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Uses the same envelope layout as the session-closed one: field 1, length-delimited. A non-null
/// body gives the bytes 0x0A 0x00, an envelope holding an empty request; a null body gives no
/// bytes.
/// </summary>
private static void Write(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest> obj, ProtoBuf.ProtoWriter dest) {
  if (obj.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>))
  {
    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>), obj.GetType());
  }
  Catapult.Services.Gateway.Protocol.Client.TimestampRequest body = obj.Body;
  if (body == null)
  {
    return;
  }
  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
  ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
  Write(body, dest);
  ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}

/// <summary>
/// Reads the envelope back. An empty request still produces a non-null instance from the nested
/// read, so the presence of field 1 is what sets Body, and its absence leaves Body at its default.
/// </summary>
private static Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest> Read(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest> value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      default:
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // Passing the existing request keeps the same instance when field 1 repeats.
        Catapult.Services.Gateway.Protocol.Client.TimestampRequest oldBody = value.Body;
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
        Catapult.Services.Gateway.Protocol.Client.TimestampRequest readBody = Read(oldBody, source);
        ProtoBuf.ProtoReader.EndSubItem(token, source);
        Catapult.Services.Gateway.Protocol.Client.TimestampRequest body = readBody;
        if (body != null)
        {
          value.Body = body;
        }
        break;
      }
    }
  }
  if (value == null)
  {
    value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampRequest>));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Writes Utc as field 1 with BclHelpers.WriteDateTime, which encodes the DateTime as a nested
/// length-delimited item, hence wire type String and not a varint; ReadDateTime must be used to
/// read it back.
/// </summary>
private static void Write(Catapult.Services.Gateway.Protocol.Client.TimestampResponse obj, ProtoBuf.ProtoWriter dest) {
  if (obj.GetType() != typeof(Catapult.Services.Gateway.Protocol.Client.TimestampResponse))
  {
    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Services.Gateway.Protocol.Client.TimestampResponse), obj.GetType());
  }
  DateTime utc = obj.Utc;
  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
  ProtoBuf.BclHelpers.WriteDateTime(utc, dest);
}

/// <summary>
/// Reads the response's single field; a response with no field 1 keeps Utc at the DateTime default
/// that the uninitialized object starts with.
/// </summary>
private static Catapult.Services.Gateway.Protocol.Client.TimestampResponse Read(Catapult.Services.Gateway.Protocol.Client.TimestampResponse value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      default:
        if (value == null)
        {
          value = (Catapult.Services.Gateway.Protocol.Client.TimestampResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.TimestampResponse));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Services.Gateway.Protocol.Client.TimestampResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.TimestampResponse));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // ReadDateTime consumes the nested item that WriteDateTime produced; reading it with any
        // other call would misread the bytes that follow. A repeated field 1 replaces the earlier
        // time.
        DateTime utc = ProtoBuf.BclHelpers.ReadDateTime(source);
        value.Utc = utc;
        break;
      }
    }
  }
  if (value == null)
  {
    value = (Catapult.Services.Gateway.Protocol.Client.TimestampResponse)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Gateway.Protocol.Client.TimestampResponse));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Envelope for the response, with the same layout and null rule as the other Message writers:
/// nothing is written when Body is null.
/// </summary>
private static void Write(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse> obj, ProtoBuf.ProtoWriter dest) {
  if (obj.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>))
  {
    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>), obj.GetType());
  }
  Catapult.Services.Gateway.Protocol.Client.TimestampResponse body = obj.Body;
  if (body == null)
  {
    return;
  }
  ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
  ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
  Write(body, dest);
  ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}

/// <summary>
/// Mirrors the writer above; when Body is already set, the nested read fills that existing
/// response.
/// </summary>
private static Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse> Read(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse> value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      default:
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // The sub-item bounds keep the response's own field 1 apart from the envelope's field 1,
        // since both use the same number.
        Catapult.Services.Gateway.Protocol.Client.TimestampResponse oldBody = value.Body;
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
        Catapult.Services.Gateway.Protocol.Client.TimestampResponse readBody = Read(oldBody, source);
        ProtoBuf.ProtoReader.EndSubItem(token, source);
        Catapult.Services.Gateway.Protocol.Client.TimestampResponse body = readBody;
        if (body != null)
        {
          value.Body = body;
        }
        break;
      }
    }
  }
  if (value == null)
  {
    value = (Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Gateway.Protocol.Client.TimestampResponse>));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Writes a result as up to two optional fields, the body in field 1 and an error description in
/// field 2, each a length-delimited nested item. Neither is required, both may be written together,
/// and a result with neither encodes to nothing. Unlike the Message writers this one has no
/// exact-type check, so a subclass is written through it with only these two fields.
/// </summary>
private static void Write(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest> obj, ProtoBuf.ProtoWriter dest) {
  Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest body = obj.Body;
  // One token variable serves both sub-items; each StartSubItem is closed by its EndSubItem before
  // the next one begins, so the two never overlap.
  ProtoBuf.SubItemToken token;
  if (body != null)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
    token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
    Write(body, dest);
    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
  }
  Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
  if (error != null)
  {
    // Field 2 with wire type String gives the header byte (2 << 3) | 2 = 0x12.
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
    token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
    Write(error, dest);
    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
  }
}

/// <summary>
/// Reads body and error independently, in whatever order they arrive. The reader does not require
/// exactly one of them, so a result can come back with both, either or neither set.
/// </summary>
private static Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest> Read(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest> value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      default:
        if (value == null)
        {
          value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // The body is merged into any instance already present, through the Read overload for its
        // own type.
        Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest oldBody = value.Body;
        ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoReader.StartSubItem(source);
        Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest readBody = Read(oldBody, source);
        ProtoBuf.ProtoReader.EndSubItem(bodyToken, source);
        Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest body = readBody;
        if (body != null)
        {
          value.Body = body;
        }
        break;
      }
      case 2:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // The error is read the same way as the body, but through the ErrorDescription overload
        // and inside its own sub-item bounds.
        Catapult.Protocol.Internal.ErrorDescription oldError = value.Error;
        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(source);
        Catapult.Protocol.Internal.ErrorDescription readError = Read(oldError, source);
        ProtoBuf.ProtoReader.EndSubItem(errorToken, source);
        Catapult.Protocol.Internal.ErrorDescription error = readError;
        // A null nested result leaves an earlier error in place instead of clearing it.
        if (error != null)
        {
          value.Error = error;
        }
        break;
      }
    }
  }
  // An empty input yields a result with both Body and Error at their defaults.
  if (value == null)
  {
    value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationRequest>));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Uses the same two-field layout as the authentication-request result; the reader below expects
/// the body in field 1 and the error in field 2.
/// </summary>
private static void Write(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse> obj, ProtoBuf.ProtoWriter dest) {
  Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse body = obj.Body;
  ProtoBuf.SubItemToken token;
  if (body != null)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
    token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
    Write(body, dest);
    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
  }
  Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
  if (error != null)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
    token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
    Write(error, dest);
    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
  }
}

/// <summary>
/// Mirrors the authentication-request result reader, with the response type as the body; fields are
/// read in any order and unknown ones are skipped.
/// </summary>
private static Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse> Read(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse> value, ProtoBuf.ProtoReader source) {
  int fieldNumber;
  while ((fieldNumber = source.ReadFieldHeader()) > 0)
  {
    switch (fieldNumber)
    {
      default:
        if (value == null)
        {
          value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        source.SkipField();
        break;
      case 1:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        // As with the request result, the existing response is passed down so a repeated field 1
        // merges into it.
        Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse oldBody = value.Body;
        ProtoBuf.SubItemToken bodyToken = ProtoBuf.ProtoReader.StartSubItem(source);
        Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse readBody = Read(oldBody, source);
        ProtoBuf.ProtoReader.EndSubItem(bodyToken, source);
        Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse body = readBody;
        if (body != null)
        {
          value.Body = body;
        }
        break;
      }
      case 2:
      {
        if (value == null)
        {
          value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>));
          ProtoBuf.ProtoReader.NoteObject(value, source);
        }
        Catapult.Protocol.Internal.ErrorDescription oldError = value.Error;
        ProtoBuf.SubItemToken errorToken = ProtoBuf.ProtoReader.StartSubItem(source);
        Catapult.Protocol.Internal.ErrorDescription readError = Read(oldError, source);
        ProtoBuf.ProtoReader.EndSubItem(errorToken, source);
        Catapult.Protocol.Internal.ErrorDescription error = readError;
        if (error != null)
        {
          value.Error = error;
        }
        break;
      }
    }
  }
  if (value == null)
  {
    value = (Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.AuthenticationResponse>));
    ProtoBuf.ProtoReader.NoteObject(value, source);
  }
  return value;
}

/// <summary>
/// Writes a content-update result with the same layout of an optional body in field 1 and an
/// optional error in field 2, so any reader for it must use the same numbers and wire types.
/// </summary>
private static void Write(Catapult.Protocol.Result<Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification> obj, ProtoBuf.ProtoWriter dest) {
  Catapult.Services.Gateway.Protocol.Client.ContentUpdateNotification body = obj.Body;
  ProtoBuf.SubItemToken token;
  if (body != null)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
    token = ProtoBuf.ProtoWriter.StartSubItem(body, dest);
    Write(body, dest);
    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
  }
  // The error is checked separately from the body, so a result that has both a body and an error
  // carries both.
  Catapult.Protocol.Internal.ErrorDescription error = obj.Error;
  if (error != null)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
    token = ProtoBuf.ProtoWriter.StartSubItem(error, dest);
    Write(error, dest);
    ProtoBuf.ProtoWriter.EndSubItem(token, dest);
  }
}

}
