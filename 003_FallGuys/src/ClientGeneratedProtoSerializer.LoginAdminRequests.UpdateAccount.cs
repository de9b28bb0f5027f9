/*
 * Converts admin account-update requests and three account-related results to and from the
 * protobuf wire format, using hand-written reader and writer loops on the ProtoBuf TypeModel. Each
 * Message wrapper carries its request as a length-delimited sub-message in field 1. Each Result
 * wrapper carries its body in field 1 and an ErrorDescription in field 2. The wrapper methods call
 * the matching Read or Write overload for the inner type between StartSubItem and EndSubItem, so
 * nesting is bounded by the length prefix. Every Read accepts an existing instance (or null) and
 * merges into it, creating the object lazily on first need.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol;
using Catapult.Services.Login.Protocol.Client.Requests;
using Catapult.Services.Login.Protocol.Client.Responses;
using Catapult.Protocol.Internal;

  public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
    /// <summary>
    /// Merges a bucket request from the reader into value, or into a new instance when value is
    /// null. Field 1 sets AccountId and field 2 sets Bucket. Any other field number is skipped, so
    /// data from a newer schema is tolerated rather than rejected.
    /// </summary>
    private static Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest Read(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest value, ProtoReader r) {
      int fieldNumber;
      // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
      // loop; a field number that repeats is handled again and the later value overwrites the
      // earlier one.
      while ((fieldNumber = r.ReadFieldHeader()) > 0) {
        switch (fieldNumber) {
          case 1: {
            // GetUninitializedObject creates the instance without running any constructor, so
            // constructor-set defaults are absent. NoteObject registers the new object with the
            // reader for reference tracking. It must run before any member is read.
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest));
              ProtoReader.NoteObject(value, r);
            }
            string __tval = r.ReadString();
            // A null string leaves the previous AccountId untouched instead of clearing it, which
            // keeps merge semantics.
            if(__tval != null) {
              value.AccountId = __tval;
            }
            break;
          }
          case 2: {
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest));
              ProtoReader.NoteObject(value, r);
            }
            // Bucket is nullable, but once field 2 appears it always holds a number; it stays null
            // only when the field is absent from the stream and was not already set.
            int? __tval = r.ReadInt32();
            value.Bucket = __tval;
            break;
          }
          default: {
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest));
              ProtoReader.NoteObject(value, r);
            }
            // Unknown fields are consumed according to their wire type, so the reader stays
            // aligned for the next header.
            r.SkipField();
            break;
          }
        }
      }
      // Empty input (no fields) still yields a non-null instance, so callers never get null back
      // from this method.
      if(value == null) {
        value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest));
        ProtoReader.NoteObject(value, r);
      }
      return value;
    }

    /// <summary>
    /// Writes the wrapper as a single field 1 holding the bucket request as a nested,
    /// length-prefixed message.
    /// </summary>
    private static void Write(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest> message, ProtoWriter writer) {
      // Only the exact Message type is accepted; a derived type throws rather than being written
      // with fields that could be lost.
      if (message.GetType() != typeof (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)) {
        TypeModel.ThrowUnexpectedSubtype(typeof (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>), message.GetType());
      }
      Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest value = message.Body;
      // A null body writes no bytes at all; reading that back yields a wrapper whose Body is left
      // at its uninitialized value.
      if (value == null) {
        return;
      }
      // WireType.String marks the field as length-delimited, which is how protobuf encodes nested
      // messages as well as text.
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token;
      // The token from StartSubItem must be handed to EndSubItem after the body is written so the
      // writer can fill in the length prefix for the nested bytes.
      token = ProtoWriter.StartSubItem(value, writer);
      Write(value, writer);
      ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Merges a wrapper from the reader; field 1 is parsed as a nested bucket request and any other
    /// field is skipped.
    /// </summary>
    private static Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest> Read(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest> message, ProtoReader r) {
      int fieldNumber;
      while ((fieldNumber = r.ReadFieldHeader()) > 0) {
        switch (fieldNumber) {
          case 1: {
            if (message == null) {
              message = (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)BclHelpers.GetUninitializedObject(typeof(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>));
              ProtoReader.NoteObject(message, r);
            }
            SubItemToken token;
            // Passing the current Body lets a second field 1 in the stream merge into the first
            // body instead of replacing it.
            Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest existingValue = message.Body;
            token = ProtoReader.StartSubItem(r);
            Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest value = Read(existingValue, r);
            ProtoReader.EndSubItem(token, r);
            // Body is only replaced when the nested read produced an object, which it always does
            // here, because the inner Read never returns null.
            if (value != null) {
              message.Body = value;
            }
            break;
          }
          default: {
            if (message == null) {
              message = (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)BclHelpers.GetUninitializedObject(typeof(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>));
              ProtoReader.NoteObject(message, r);
            }
            r.SkipField();
            break;
          }
        }
      }
      if (message == null) {
        message = (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>)BclHelpers.GetUninitializedObject(typeof(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountBucketRequest>));
        ProtoReader.NoteObject(message, r);
      }
      return message;
    }

    /// <summary>
    /// Emits AccountId, IsBanned, each role and ShouldLogRequests as fields 1 to 4 in that order.
    /// </summary>
    private static void Write(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest value, ProtoWriter writer) {
      if (value.GetType() != typeof (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)) {
        TypeModel.ThrowUnexpectedSubtype(typeof (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest), value.GetType());
      }
      string __tmpval = value.AccountId;
      // A null AccountId is omitted entirely; on read, the absence leaves the field at whatever
      // the target object already holds.
      if (__tmpval != null) {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        ProtoWriter.WriteString(__tmpval, writer);
      }
      // IsBanned is written even when false, so the field is always present on the wire; the same
      // holds for field 4.
      bool __val = value.IsBanned;
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      ProtoWriter.WriteBoolean(__val, writer);
      List<string> __tmpval2 = value.Roles;
      if (__tmpval2 != null) {
        List<string> list = __tmpval2;
        // Roles are written unpacked: each entry gets its own field 3 header. For example,
        // ["a","b"] produces two field 3 entries. An empty or null list writes nothing.
        foreach (string subValue in list) {
          ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
          ProtoWriter.WriteString(subValue, writer);
        }
      }
      bool __val3 = value.ShouldLogRequests;
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteBoolean(__val3, writer);
    }

    /// <summary>
    /// Merges an account update from the reader into value, or into a new instance when value is
    /// null. Scalars overwrite, and roles append to the existing list.
    /// </summary>
    private static Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest Read(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest value, ProtoReader r) {
      int fieldNumber;
      while ((fieldNumber = r.ReadFieldHeader()) > 0) {
        switch (fieldNumber) {
          case 1: {
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest));
              ProtoReader.NoteObject(value, r);
            }
            string __tval = r.ReadString();
            if(__tval != null) {
              value.AccountId = __tval;
            }
            break;
          }
          case 2: {
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest));
              ProtoReader.NoteObject(value, r);
            }
            // Booleans are read from a varint; any field 2 in the stream overwrites IsBanned, the
            // last one winning.
            bool __tval = r.ReadBoolean();
            value.IsBanned = __tval;
            break;
          }
          case 3: {
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest));
              ProtoReader.NoteObject(value, r);
            }
            // __val keeps a reference to the list already on the object, so the code can later
            // tell whether a new list was created.
            List<string> __tval = value.Roles;
            List<string> __val=__tval;

            // A missing Roles list is replaced by a fresh one; an existing list is appended to in
            // place, never cleared.
            if(__tval == null) __tval = new List<string>();
            // The current field number is captured so that consecutive headers for the same field
            // can be consumed in this one pass.
            int field = r.FieldNumber;
            // do-while reads the entry whose header was already consumed, then keeps reading while
            // the next header is also field 3. For example, the stream 3:"a", 3:"b", 4:true reads
            // "a" and "b" here and stops at field 4 without consuming its value.
            do __tval.Add(r.ReadString()); while(r.TryReadFieldHeader(field));
            // If the list was the object's own, __val becomes null and no assignment happens
            // because the items were added in place. If a new list was made, it is assigned. With
            // Roles null and input "a","b", Roles becomes a new list ["a","b"]. With Roles ["x"]
            // it becomes ["x","a","b"] in the same instance.
            __val = ReferenceEquals(__val, __tval) ? null : __tval;
            if(__val != null) {
              value.Roles = __val;
            }
            break;
          }
          case 4: {
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest));
              ProtoReader.NoteObject(value, r);
            }
            // ShouldLogRequests follows the same last-value-wins rule as IsBanned.
            bool __tval = r.ReadBoolean();
            value.ShouldLogRequests = __tval;
            break;
          }
          default: {
            if(value == null) {
              value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest));
              ProtoReader.NoteObject(value, r);
            }
            r.SkipField();
            break;
          }
        }
      }
      if(value == null) {
        value = (Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest)BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest));
        ProtoReader.NoteObject(value, r);
      }
      return value;
    }

    /// <summary>
    /// Same wrapper layout as the bucket request: a null body writes nothing, otherwise one nested
    /// field 1.
    /// </summary>
    private static void Write(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest> message, ProtoWriter writer) {
      if (message.GetType() != typeof (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)) {
        TypeModel.ThrowUnexpectedSubtype(typeof (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>), message.GetType());
      }
      Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest value = message.Body;
      if (value == null) {
        return;
      }
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token;
      token = ProtoWriter.StartSubItem(value, writer);
      Write(value, writer);
      ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Merges the account-update wrapper; field 1 is read as a nested request, delegating to the
    /// overload above.
    /// </summary>
    private static Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest> Read(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest> message, ProtoReader r) {
      int fieldNumber;
      while ((fieldNumber = r.ReadFieldHeader()) > 0) {
        switch (fieldNumber) {
          case 1: {
            if (message == null) {
              message = (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>));
              ProtoReader.NoteObject(message, r);
            }
            SubItemToken token;
            // The existing Body is merged into, so Roles from two separate field 1 blocks
            // accumulate in one list.
            Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest existingValue = message.Body;
            token = ProtoReader.StartSubItem(r);
            Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest value = Read(existingValue, r);
            ProtoReader.EndSubItem(token, r);
            if (value != null) {
              message.Body = value;
            }
            break;
          }
          default: {
            if (message == null) {
              message = (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>));
              ProtoReader.NoteObject(message, r);
            }
            r.SkipField();
            break;
          }
        }
      }
      if (message == null) {
        message = (Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>)BclHelpers.GetUninitializedObject(typeof(Message<Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminUpdateAccountRequest>));
        ProtoReader.NoteObject(message, r);
      }
      return message;
    }

    /// <summary>
    /// Writes Body as field 1 and Error as field 2, each as a nested message and each only when
    /// non-null. Both can be written in one result, and a result with neither writes no bytes.
    /// Unlike the Message writers, no exact-type check is made here.
    /// </summary>
    private static void Write(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> result, ProtoWriter writer) {
      Catapult.Services.Login.Protocol.Client.Responses.AccountResponse body = result.Body;
      if (body != null) {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
      // Error is handled after Body, so on the wire a body always precedes the error when both are
      // present.
      ErrorDescription error = result.Error;
      if (error == null) {
        return;
      }
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
      Write(error, writer);
      ProtoWriter.EndSubItem(token2, writer);
    }

    /// <summary>
    /// Merges an account result: field 1 into Body, field 2 into Error, and other fields skipped.
    /// The object is created lazily and is never returned as null.
    /// </summary>
    private static Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> Read(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse> result, ProtoReader r) {
      int field;
      while ((field = r.ReadFieldHeader()) > 0) {
        switch (field) {
          case 1:
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>));
              ProtoReader.NoteObject(result, r);
            }
            {
              // The existing Body is passed in so that repeated field 1 blocks merge into one
              // response object.
              Catapult.Services.Login.Protocol.Client.Responses.AccountResponse existingValue = result.Body;
              SubItemToken token = ProtoReader.StartSubItem(r);
              Catapult.Services.Login.Protocol.Client.Responses.AccountResponse value = Read(existingValue, r);
              ProtoReader.EndSubItem(token, r);
              Catapult.Services.Login.Protocol.Client.Responses.AccountResponse value2 = value;
              if (value2 != null) {
                result.Body = value2;
              }
              break;
            }
          case 2: {
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>));
              ProtoReader.NoteObject(result, r);
            }
            // The ErrorDescription follows the same merge pattern; a second field 2 updates the
            // existing error rather than creating a new one.
            ErrorDescription existingValue2 = result.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(r);
            ErrorDescription value3 = Read(existingValue2, r);
            ProtoReader.EndSubItem(token2, r);
            ErrorDescription value4 = value3;
            if (value4 != null) {
              result.Error = value4;
            }
            break;
          }
          default: {
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>));
              ProtoReader.NoteObject(result, r);
            }
            r.SkipField();
            break;
          }
        }
      }
      // A stream with no fields still yields an empty Result, with both Body and Error unset.
      if (result == null) {
        result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountResponse>));
        ProtoReader.NoteObject(result, r);
      }
      return result;
    }

    /// <summary>
    /// Same layout as the account result: optional body in field 1, then optional error in field 2.
    /// </summary>
    private static void Write(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse> result, ProtoWriter writer) {
      Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse body = result.Body;
      if (body != null) {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
      ErrorDescription error = result.Error;
      if (error == null) {
        return;
      }
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
      Write(error, writer);
      ProtoWriter.EndSubItem(token2, writer);
    }

    /// <summary>
    /// Reads the multi-account result with the same merge rules, delegating the body to the
    /// overload for its response type.
    /// </summary>
    private static Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse> Read(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse> result, ProtoReader r) {
      int field;
      while ((field = r.ReadFieldHeader()) > 0) {
        switch (field) {
          case 1:
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>));
              ProtoReader.NoteObject(result, r);
            }
            {
              // Passing the current Body keeps merge behaviour consistent with the other Result
              // readers.
              Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse existingValue = result.Body;
              SubItemToken token = ProtoReader.StartSubItem(r);
              Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse value = Read(existingValue, r);
              ProtoReader.EndSubItem(token, r);
              Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse value2 = value;
              if (value2 != null) {
                result.Body = value2;
              }
              break;
            }
          case 2: {
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>));
              ProtoReader.NoteObject(result, r);
            }
            ErrorDescription existingValue2 = result.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(r);
            ErrorDescription value3 = Read(existingValue2, r);
            ProtoReader.EndSubItem(token2, r);
            ErrorDescription value4 = value3;
            if (value4 != null) {
              result.Error = value4;
            }
            break;
          }
          default: {
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>));
              ProtoReader.NoteObject(result, r);
            }
            r.SkipField();
            break;
          }
        }
      }
      if (result == null) {
        result = (Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.AccountsResponse>));
        ProtoReader.NoteObject(result, r);
      }
      return result;
    }

    /// <summary>
    /// Writes the forget-account result in the same body-then-error layout; null parts are omitted.
    /// </summary>
    private static void Write(Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse> result, ProtoWriter writer) {
      Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse body = result.Body;
      if (body != null) {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
      ErrorDescription error = result.Error;
      if (error == null) {
        return;
      }
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      SubItemToken token2 = ProtoWriter.StartSubItem(error, writer);
      Write(error, writer);
      ProtoWriter.EndSubItem(token2, writer);
    }

    /// <summary>
    /// Reads the forget-account result: field 1 merges into Body, field 2 into Error, and any other
    /// field is skipped.
    /// </summary>
    private static Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse> Read(Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse> result, ProtoReader r) {
      int field;
      while ((field = r.ReadFieldHeader()) > 0) {
        switch (field) {
          case 1:
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>));
              ProtoReader.NoteObject(result, r);
            }
            {
              Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse existingValue = result.Body;
              SubItemToken token = ProtoReader.StartSubItem(r);
              Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse value = Read(existingValue, r);
              ProtoReader.EndSubItem(token, r);
              Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse value2 = value;
              if (value2 != null) {
                result.Body = value2;
              }
              break;
            }
          case 2: {
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>));
              ProtoReader.NoteObject(result, r);
            }
            ErrorDescription existingValue2 = result.Error;
            SubItemToken token2 = ProtoReader.StartSubItem(r);
            ErrorDescription value3 = Read(existingValue2, r);
            ProtoReader.EndSubItem(token2, r);
            ErrorDescription value4 = value3;
            if (value4 != null) {
              result.Error = value4;
            }
            break;
          }
          default: {
            if (result == null) {
              result = (Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>));
              ProtoReader.NoteObject(result, r);
            }
            r.SkipField();
            break;
          }
        }
      }
      // As with every reader in this class, empty input produces a fresh instance registered with
      // NoteObject.
      if (result == null) {
        result = (Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>)BclHelpers.GetUninitializedObject(typeof(Result<Catapult.Services.Login.Protocol.Client.Responses.ForgetAccountResponse>));
        ProtoReader.NoteObject(result, r);
      }
      return result;
    }

  }
