/*
 * Converts several login-protocol request types, and the Message<T> envelope that carries each
 * one, to and from the protobuf wire format through protobuf-net's ProtoWriter and ProtoReader.
 * Each request type has a Write that emits its members under fixed field numbers and a Read that
 * loops over incoming field headers and assigns the matching members. An envelope Write nests the
 * request as field 1 by calling the request's Write between StartSubItem and EndSubItem, and an
 * envelope Read mirrors this through the request's Read. Every Read shown accepts a null instance
 * and creates one on the first field or at the end, so an empty payload still yields an object.
 * Field numbers on both sides must stay equal, or data lands in the wrong member or is skipped.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

public sealed partial class ClientGeneratedProtoSerializer : global::ProtoBuf.Meta.TypeModel {

  /// <summary>
  /// Writes fields 1, 2, 4 and 5 as plain strings and field 3 as a map. Each map pair becomes its
  /// own field-3 entry that holds a small nested message with the key as field 1 and the value as
  /// field 2. The order of the calls here sets the order of fields on the wire. Read does not rely
  /// on that order, because it dispatches on each header it meets.
  /// </summary>
  private static void Write(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest ins, global::ProtoBuf.ProtoWriter writer) {
    // The exact-type comparison rejects any derived instance through ThrowUnexpectedSubtype,
    // because this method only knows the members declared on RemoveIdentityRequest itself.
    if (ins.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest), ins.GetType());
    {
      global::System.String identityType = ins.IdentityType;
      // A null string is left out, so the reader keeps whatever the member already holds. An empty
      // string is still written as a zero-length field and reads back as "".
      if (identityType != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(identityType, writer);
      }
    }
    {
      global::System.String identityToken = ins.IdentityToken;
      if (identityToken != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(identityToken, writer);
      }
    }
    {
      // A null map and an empty map both write nothing, so after a round trip the reader cannot
      // tell them apart. For example, {"a":"b","c":""} produces two field-3 entries, and the
      // second one carries only its key.
      global::System.Collections.Generic.IDictionary<global::System.String, global::System.String> map = ins.IdentityProperties;
      if (map != null) {
        foreach(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String> kv in map) {
          ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
          // The entry is opened without an object, since a key/value pair is not a tracked
          // instance. The token must be handed back to EndSubItem below so the nested entry is
          // closed before the next pair starts.
          global::ProtoBuf.SubItemToken kvToken = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
          {
            global::System.String key = kv.Key;
            // A null or empty key is left out of the entry. Read starts each key at "", so a pair
            // written with key "" comes back with key "". A null key also reads back as "", not
            // null.
            if (key != null && key != "") {
              global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
              global::ProtoBuf.ProtoWriter.WriteString(key, writer);
            }
          }
          {
            global::System.String mapValue = kv.Value;
            // Values follow the same rule as keys: null and "" are not written, and both read back
            // as "".
            if (mapValue != null && mapValue != "") {
              global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
              global::ProtoBuf.ProtoWriter.WriteString(mapValue, writer);
            }
          }
          // Every StartSubItem needs exactly one matching EndSubItem. An entry left open would
          // wrongly frame every field written after it.
          global::ProtoBuf.ProtoWriter.EndSubItem(kvToken, writer);
        }
      }
    }
    {
      global::System.String identityTypeToRemove = ins.IdentityTypeToRemove;
      if (identityTypeToRemove != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(identityTypeToRemove, writer);
      }
    }
    {
      global::System.String identityIdToRemove = ins.IdentityIdToRemove;
      if (identityIdToRemove != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(identityIdToRemove, writer);
      }
    }
  }

  /// <summary>
  /// Loops until ReadFieldHeader returns 0, which marks the end of the current message or sub-item.
  /// Each known field number assigns one member, and any other number is skipped. The caller may
  /// pass an existing instance to merge into, or null to have one created.
  /// </summary>
  private static global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest Read(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest ins, global::ProtoBuf.ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      System.String stringValue;
      switch (field) {
        case 1:
          // Creates the instance through BclHelpers.GetUninitializedObject on the first field seen
          // and passes it to ProtoReader.NoteObject. This lazy creation repeats in every case, so
          // the branch that runs first does the creating.
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest))), reader);
          stringValue = reader.ReadString();
          // Assigns only when ReadString returns non-null, which keeps an existing value when
          // there is nothing to take.
          if (stringValue != null) ins.IdentityType = stringValue;
          continue;
        case 2:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest))), reader);
          stringValue = reader.ReadString();
          if (stringValue != null) ins.IdentityToken = stringValue;
          continue;
        case 3:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest))), reader);
          // Merges into the dictionary the instance already holds. A fresh dictionary is made only
          // when that member is null, so entries from an earlier read or an earlier field-3 run
          // are kept.
          System.Collections.Generic.Dictionary<global::System.String, global::System.String> dict_IdentityProperties = ins.IdentityProperties;
          if(dict_IdentityProperties == null) dict_IdentityProperties = new System.Collections.Generic.Dictionary<global::System.String, global::System.String>();
          // The outer loop has already consumed the header of the first entry, so the do-while
          // starts straight at the body. TryReadFieldHeader(3) consumes the next header only if it
          // is field 3, so adjacent entries are read in one pass. Field-3 entries separated by
          // other fields come back through the outer switch and merge into the same dictionary.
          do {
            {
              // The defaults are "" rather than null, matching Write's habit of leaving out empty
              // keys and values. An entry that holds only a value therefore lands under key "".
              string key = "";
              string value = "";
              global::ProtoBuf.SubItemToken kvToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
              int keyNum;
              // Reads the fields inside one entry until that entry ends. If the key or value
              // appears twice inside one entry, the later one wins.
              while ((keyNum = reader.ReadFieldHeader()) > 0) {
                switch (keyNum) {
                  case 1:
                    key = reader.ReadString();
                    break;
                  case 2:
                    value = reader.ReadString();
                    break;
                  // Unknown fields inside an entry are skipped, so entries carrying extra fields
                  // still load their key and value.
                  default:
                    reader.SkipField();
                    break;
                }
              }
              global::ProtoBuf.ProtoReader.EndSubItem(kvToken, reader);
              // The indexer overwrites, so duplicate keys do not throw and the last entry wins.
              // For example, entries ("a","1") then ("a","2") leave "a" mapped to "2".
              dict_IdentityProperties[key] = value;
            }
          } while (reader.TryReadFieldHeader(3));
          // The dictionary is never null at this point, so this always writes it back to the
          // instance. For a dictionary that was already present, it stores the same dictionary
          // again.
          if(dict_IdentityProperties != null) ins.IdentityProperties = dict_IdentityProperties;
          continue;
        case 4:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest))), reader);
          stringValue = reader.ReadString();
          if (stringValue != null) ins.IdentityTypeToRemove = stringValue;
          continue;
        case 5:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest))), reader);
          stringValue = reader.ReadString();
          if (stringValue != null) ins.IdentityIdToRemove = stringValue;
          continue;
        // Unknown field numbers still create the instance, so a payload holding only unknown
        // fields yields an object, not null. SkipField moves past the payload of whatever wire
        // type the header announced.
        default: {
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest))), reader);
          reader.SkipField();
          break;
        }
      }
    }
    // Handles input with no fields at all: a new instance is created and returned. No path out of
    // this method returns null.
    if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest))), reader);
    return ins;
  }
  /// <summary>
  /// Writes the envelope as one field: field 1 holds the request, nested and length-delimited. A
  /// null Body writes nothing, so the envelope goes out empty.
  /// </summary>
  private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> ins, global::ProtoBuf.ProtoWriter writer) {
    // Same exact-type check as the request writers, applied to the closed generic envelope type.
    if (ins.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>), ins.GetType());
    {
      global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest body = ins.Body;
      if (body != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        // Unlike the map entries, this passes the body object itself to StartSubItem. The request
        // Write then fills the sub-item before EndSubItem closes it.
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
  }

  /// <summary>
  /// Reads the envelope by dispatching field 1 to the request's Read inside a sub-item and skipping
  /// any other field.
  /// </summary>
  private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest> ins, global::ProtoBuf.ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      switch (field) {
        case 1:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>))), reader);
          // The current Body is passed into the nested Read, so a repeated field 1 merges its
          // fields into the same request rather than replacing it. A null Body makes the nested
          // Read create one.
          global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest body = ins.Body;
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          // The nested Read stops at the end of the sub-item, because ReadFieldHeader returns 0
          // there. EndSubItem then hands the reader back to the outer message.
          global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest oneofVal = Read(body, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          // The nested Read shown here does not return null, so in practice Body is always
          // assigned after field 1.
          if (oneofVal != null) ins.Body = oneofVal;
          continue;
        default: {
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>))), reader);
          reader.SkipField();
          break;
        }
      }
    }
    // An empty envelope comes back as a new instance whose Body was never assigned.
    if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.RemoveIdentityRequest>))), reader);
    return ins;
  }
  /// <summary>
  /// Writes Page as field 1 and Count as field 2, both as varints. Unlike the string members,
  /// neither is ever left out: zero values are written too. For example, Page 0 and Count 0 still
  /// emit two fields of two bytes each. A negative value takes ten bytes under the standard int32
  /// varint encoding.
  /// </summary>
  private static void Write(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest ins, global::ProtoBuf.ProtoWriter writer) {
    if (ins.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest), ins.GetType());
    {
      global::System.Int32 page = ins.Page;
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
      global::ProtoBuf.ProtoWriter.WriteInt32(page, writer);
    }
    {
      global::System.Int32 count = ins.Count;
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
      global::ProtoBuf.ProtoWriter.WriteInt32(count, writer);
    }
  }

  /// <summary>
  /// Reads Page and Count from varint fields. If a field number repeats, the last value wins
  /// because each occurrence assigns again. A field that is absent leaves the member as it was.
  /// </summary>
  private static global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest Read(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest ins, global::ProtoBuf.ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      global::System.Int32 intValue;
      switch (field) {
        case 1:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest))), reader);
          intValue = reader.ReadInt32();
          // Value types need no null guard, so the value read, zero included, is assigned
          // directly.
          ins.Page = intValue;
          continue;
        case 2:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest))), reader);
          intValue = reader.ReadInt32();
          ins.Count = intValue;
          continue;
        // Any other field number, such as one added by a newer sender, is skipped. The instance is
        // still created.
        default: {
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest))), reader);
          reader.SkipField();
          break;
        }
      }
    }
    // Input with neither field returns a new instance with Page and Count left at their default
    // values.
    if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest))), reader);
    return ins;
  }
  /// <summary>
  /// Envelope writer for the paging request, with the same layout as the other envelopes: the body
  /// goes as nested field 1 and is omitted when null.
  /// </summary>
  private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest> ins, global::ProtoBuf.ProtoWriter writer) {
    if (ins.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>), ins.GetType());
    {
      global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest body = ins.Body;
      if (body != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
  }

  /// <summary>
  /// Envelope reader for the paging request. The existing Body is passed in so that repeated
  /// field-1 sub-items merge into one request.
  /// </summary>
  private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest> ins, global::ProtoBuf.ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      switch (field) {
        case 1:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>))), reader);
          global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest body = ins.Body;
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          // The nested Read consumes fields until its sub-item ends, and EndSubItem must follow
          // before the outer loop reads on.
          global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest oneofVal = Read(body, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (oneofVal != null) ins.Body = oneofVal;
          continue;
        default: {
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>))), reader);
          reader.SkipField();
          break;
        }
      }
    }
    // An empty envelope yields an instance with Body unassigned.
    if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetAdminAccountsRequest>))), reader);
    return ins;
  }
  /// <summary>
  /// Writes the single AccountId string as field 1, and only when it is non-null. An empty string
  /// is still written.
  /// </summary>
  private static void Write(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest ins, global::ProtoBuf.ProtoWriter writer) {
    if (ins.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest), ins.GetType());
    {
      global::System.String accountId = ins.AccountId;
      if (accountId != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(accountId, writer);
      }
    }
  }

  /// <summary>
  /// Reads AccountId from field 1 and skips all other fields. An absent field leaves AccountId as
  /// it was on a passed-in instance.
  /// </summary>
  private static global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest Read(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest ins, global::ProtoBuf.ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      System.String accountId;
      switch (field) {
        case 1:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest))), reader);
          accountId = reader.ReadString();
          // A null result does not overwrite an existing value. A field present twice keeps the
          // last string.
          if (accountId != null) ins.AccountId = accountId;
          continue;
        default: {
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest))), reader);
          reader.SkipField();
          break;
        }
      }
    }
    // No fields at all still produce a new instance with AccountId unassigned.
    if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest))), reader);
    return ins;
  }
  /// <summary>
  /// Envelope writer for the identities request. The nested field 1 is written only when Body is
  /// non-null.
  /// </summary>
  private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest> ins, global::ProtoBuf.ProtoWriter writer) {
    if (ins.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>), ins.GetType());
    {
      global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest body = ins.Body;
      if (body != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
  }

  /// <summary>
  /// Envelope reader for the identities request, merging each field-1 sub-item into the current
  /// Body.
  /// </summary>
  private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest> ins, global::ProtoBuf.ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      switch (field) {
        case 1:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>))), reader);
          global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest body = ins.Body;
          global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
          // Reading into the existing body keeps fields already set on it that the incoming
          // sub-item does not carry.
          global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest oneofVal = Read(body, reader);
          global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
          if (oneofVal != null) ins.Body = oneofVal;
          continue;
        default: {
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>))), reader);
          reader.SkipField();
          break;
        }
      }
    }
    // An empty envelope returns a new instance without a body.
    if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminGetIdentitiesRequest>))), reader);
    return ins;
  }
  /// <summary>
  /// Writes NewOwningAccount as field 1 and PreviousOwningAccount as field 2. Either is left out
  /// when null, so a receiver cannot tell a null from a member it never set. Swapping the two field
  /// numbers would swap the accounts on the other side.
  /// </summary>
  private static void Write(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest ins, global::ProtoBuf.ProtoWriter writer) {
    if (ins.GetType() != typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest), ins.GetType());
    {
      global::System.String newOwningAccount = ins.NewOwningAccount;
      if (newOwningAccount != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(newOwningAccount, writer);
      }
    }
    {
      global::System.String previousOwningAccount = ins.PreviousOwningAccount;
      if (previousOwningAccount != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.ProtoWriter.WriteString(previousOwningAccount, writer);
      }
    }
  }

  /// <summary>
  /// Reads the two account strings by field number, so their order on the wire does not matter.
  /// Unknown fields are skipped, and the last occurrence of a repeated field wins.
  /// </summary>
  private static global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest Read(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest ins, global::ProtoBuf.ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      System.String stringValue;
      switch (field) {
        case 1:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest))), reader);
          stringValue = reader.ReadString();
          // The non-null guard keeps a value already on a passed-in instance when the read yields
          // nothing.
          if (stringValue != null) ins.NewOwningAccount = stringValue;
          continue;
        case 2:
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest))), reader);
          stringValue = reader.ReadString();
          if (stringValue != null) ins.PreviousOwningAccount = stringValue;
          continue;
        default: {
          if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest))), reader);
          reader.SkipField();
          break;
        }
      }
    }
    // No fields at all still produce a new instance with both account members unassigned.
    if(ins == null) ProtoBuf.ProtoReader.NoteObject((ins = (global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest))), reader);
    return ins;
  }
  /// <summary>
  /// Envelope writer for the migration request: the body goes as nested field 1 between
  /// StartSubItem and EndSubItem, and nothing is written when Body is null.
  /// </summary>
  private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest> ins, global::ProtoBuf.ProtoWriter writer) {
    if (ins.GetType() != typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest>), ins.GetType());
    {
      global::Catapult.Services.Login.Protocol.Client.Requests.Admin.AdminMigrateDeviceIdsRequest body = ins.Body;
      if (body != null) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(body, writer);
        Write(body, writer);
        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
      }
    }
  }
}

#endregion Designer generated code
