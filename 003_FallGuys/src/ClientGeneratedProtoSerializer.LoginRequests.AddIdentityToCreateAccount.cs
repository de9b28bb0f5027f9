/*
 * Converts login request objects and their Catapult.Protocol.Message envelopes to and from
 * protobuf wire format, using hand-written field numbering on top of protobuf-net's ProtoReader
 * and ProtoWriter. Each envelope Write puts its Body into field 1 as a length-prefixed sub-message
 * and calls the matching request Write. Each envelope Read opens that sub-message and calls the
 * request Read for the body type. Request fields are strings, except three string-to-string maps,
 * which are stored as repeated key/value entry sub-messages. Every Read accepts an existing
 * instance to merge into, or null to have one created without running its constructor.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
  /// <summary>
  /// Reads an envelope whose only known field is 1, the AdminRemoveIdentityResponse body. It
  /// delegates that body to the Read overload for the response type. The result is never null: an
  /// empty or all-unknown input still produces an uninitialized envelope.
  /// </summary>
  static private Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> Read(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse> instance, ProtoBuf.ProtoReader source)
  {
    int field;
    // ReadFieldHeader returns 0 at the end of the current message or sub-item, so the loop
    // consumes exactly this envelope's fields and stops at the enclosing boundary.
    while((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        // Unknown field numbers are skipped rather than rejected, so a sender with extra fields
        // can still be read. The instance is created first so the object is noted with the reader
        // even when nothing known arrives.
        default:
        { if(instance == null)
          { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          source.SkipField();
          break; }
        case 1:
        {
          if(instance == null)
          { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            // The current Body is passed in so that a repeated field 1, or a caller-supplied
            // envelope, merges into the existing body instead of replacing it.
            Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse object_instance = instance.Body;
            // StartSubItem reads the length prefix and limits the nested Read to that many bytes.
            // The token must be handed back to EndSubItem after the body is read, or the reader's
            // position and limits go out of step.
            ProtoBuf.SubItemToken subItemToken = ProtoBuf.ProtoReader.StartSubItem(source);
           Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse result = Read(object_instance, source)
          ; ProtoBuf.ProtoReader.EndSubItem(subItemToken, source); Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse result_body = result
          ;
          // A null result leaves any existing Body untouched instead of clearing it.
          if (result_body != null) instance.Body = result_body;
          }
          break;
        }
      }
    // Reached with instance still null only when the input held no fields at all. For example, a
    // zero-length message still yields an envelope object with Body null.
    if(instance == null)
    { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Responses.Admin.AdminRemoveIdentityResponse>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
    return instance;
  }
  /// <summary>
  /// Writes the request as fields 1 to 6: the existing identity's type, token and property map,
  /// then the same three for the new identity. A property that is null is simply not emitted.
  /// </summary>
  static private void Write(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest instance, ProtoBuf.ProtoWriter dest)
  {
    // Only the exact request type is accepted. A derived instance throws, because its extra
    // members would have no field numbers here.
    if (instance.GetType() != typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest), instance.GetType());
    {
      string value = instance.ExistingIdentityType;
      // Only null suppresses the field. An empty string is still written as field 1 with a zero
      // length, so it reads back as "" rather than null.
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(value, dest);
      }
    }
    {
      string value = instance.ExistingIdentityToken;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(value, dest);
      }
    }
    {
      System.Collections.Generic.Dictionary<string, string> value = instance.ExistingIdentityProperties;
      System.Collections.Generic.Dictionary<string, string> dictionary = value;
      // A null map writes nothing. Otherwise every pair becomes its own field-3 record holding a
      // nested message with key at 1 and value at 2; this is the standard protobuf map encoding.
      // Pair order follows Dictionary enumeration.
      if(dictionary != null) foreach(System.Collections.Generic.KeyValuePair<string, string> item in dictionary)
      {
        KeyValuePair<string, string> kvp = item;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
        // Map entries open their sub-item with a null instance, unlike message bodies, which pass
        // the object being written.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
        {
          string key = kvp.Key;
          {
            // Empty or null keys are left out of the entry. The reader fills a missing key with
            // "", so both cases come back as the key "". For example, {"": "x"} is written as an
            // entry with only field 2 and read back as {"": "x"}.
            if (key == "" || key == null) {}
            else
            {
              ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
              ProtoBuf.ProtoWriter.WriteString(key, dest);
            }
          }
        }
        {
          string value_1 = kvp.Value;
          {
            // The same omission applies to values. An entry for {"k": null} carries only the key
            // and reads back as {"k": ""}, so null values do not survive a round trip.
            if (value_1 == "" || value_1 == null) {}
            else
            {
              ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
              ProtoBuf.ProtoWriter.WriteString(value_1, dest);
            }
          }
        }
        // Closes the entry so its length prefix is fixed before the next field-3 header is
        // written.
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
    {
      string value = instance.NewIdentityType;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(value, dest);
      }
    }
    {
      string value = instance.NewIdentityToken;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(value, dest);
      }
    }
    {
      System.Collections.Generic.Dictionary<string, string> value = instance.NewIdentityProperties;
      System.Collections.Generic.Dictionary<string, string> dictionary = value;
      // Same entry layout as the existing-identity map, but under field 6. The reader tells the
      // two maps apart only by this field number.
      if(dictionary != null) foreach(System.Collections.Generic.KeyValuePair<string, string> item in dictionary)
      {
        KeyValuePair<string, string> kvp = item;
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
        {
          string key = kvp.Key;
          {
            if (key == "" || key == null) {}
            else
            {
              ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
              ProtoBuf.ProtoWriter.WriteString(key, dest);
            }
          }
        }
        {
          string value_1 = kvp.Value;
          {
            if (value_1 == "" || value_1 == null) {}
            else
            {
              ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
              ProtoBuf.ProtoWriter.WriteString(value_1, dest);
            }
          }
        }
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
  }
  /// <summary>
  /// Rebuilds an AddIdentityRequest from fields 1 to 6, merging into the given instance when one is
  /// passed. String fields overwrite; map fields add to any dictionary already present.
  /// </summary>
  static private Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest Read(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest instance, ProtoBuf.ProtoReader source)
  {
    int field;
    // Fields may arrive in any order and may repeat. A repeated string field keeps the last value
    // read.
    while((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        default:
        { if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          source.SkipField();
          break; }
        case 1:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            // ReadString decodes the length-prefixed UTF-8 payload. The null check only guards the
            // assignment, so an empty payload still sets the property to "".
            string result = source.ReadString();
            if (result != null) instance.ExistingIdentityType = result;
          }
          break;
        }
        case 2:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            string result = source.ReadString();
            if (result != null) instance.ExistingIdentityToken = result;
          }
          break;
        }
        case 3:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            // Reuses the instance's current dictionary, so entries from an earlier field-3 run or
            // a caller-supplied instance are kept and extended rather than discarded.
            System.Collections.Generic.Dictionary<string, string> dictionary = instance.ExistingIdentityProperties;
            if (dictionary == null) dictionary = new System.Collections.Generic.Dictionary<string, string>();
            // Each pass reads one entry sub-message. TryReadFieldHeader(3) consumes the next
            // header only if it is field 3 again, so a run of consecutive entries is read here in
            // one go. A non-matching header is left for the outer loop.
            do
            {
              // Defaults apply when an entry omits its key or value, which matches the writer
              // dropping empty strings. An entry with neither field becomes the pair "" to "".
              string id = "";
              string value = "";
              ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
              int field_1;
              while ((field_1 = source.ReadFieldHeader()) > 0)
                switch (field_1)
                {
                  default:
                    // Unknown fields inside an entry are skipped, so extra entry fields do not
                    // break the map.
                    source.SkipField();
                    break;
                  case 1:
                    id = source.ReadString();
                    break;
                  case 2:
                    value = source.ReadString();
                    break;
                }
              ProtoBuf.ProtoReader.EndSubItem(token, source);
              // The indexer overwrites, so a duplicate key across entries keeps the last value
              // read. For example, entries (a,1) then (a,2) leave a mapped to "2".
              dictionary[id] = value;
            } while (source.TryReadFieldHeader(3));
            // The dictionary is always non-null at this point, so the property is always assigned.
            // That attaches a newly created dictionary to the instance.
            if (dictionary != null) instance.ExistingIdentityProperties = dictionary;
          }
          break;
        }
        case 4:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            string result = source.ReadString();
            if (result != null) instance.NewIdentityType = result;
          }
          break;
        }
        case 5:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            string result = source.ReadString();
            if (result != null) instance.NewIdentityToken = result;
          }
          break;
        }
        case 6:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            // Mirrors the field-3 map, but fills NewIdentityProperties. Any existing dictionary is
            // merged in the same way.
            System.Collections.Generic.Dictionary<string, string> dictionary = instance.NewIdentityProperties;
            if (dictionary == null) dictionary = new System.Collections.Generic.Dictionary<string, string>();
            // Consecutive field-6 entries are consumed here through TryReadFieldHeader(6). An
            // interleaved field-6 entry later in the stream re-enters this case and adds to the
            // same dictionary.
            do
            {
              string id = "";
              string value = "";
              ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
              int field_1;
              while ((field_1 = source.ReadFieldHeader()) > 0)
                switch (field_1)
                {
                  default:
                    source.SkipField();
                    break;
                  case 1:
                    id = source.ReadString();
                    break;
                  case 2:
                    value = source.ReadString();
                    break;
                }
              ProtoBuf.ProtoReader.EndSubItem(token, source);
              // Duplicate keys in the new-identity map also resolve to the last value read.
              dictionary[id] = value;
            } while (source.TryReadFieldHeader(6));
            if (dictionary != null) instance.NewIdentityProperties = dictionary;
          }
          break;
        }
      }
    // Empty input yields an instance whose strings and maps are all null, since no constructor or
    // initializer has run.
    if(instance == null)
    { instance = (Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
    return instance;
  }
  /// <summary>
  /// Wraps an AddIdentityRequest as field 1 of the envelope. A null Body produces an envelope with
  /// no fields.
  /// </summary>
  static private void Write(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest> instance, ProtoBuf.ProtoWriter dest)
  {
    if (instance.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>), instance.GetType());
    {
      Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest value = instance.Body;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        // The body object is passed to StartSubItem, and the sub-item's length prefix is completed
        // when EndSubItem runs after the body's own fields.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, dest);
        // Resolves to the AddIdentityRequest overload above, which again enforces the exact-type
        // check on the body.
        Write(value, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
  }
  /// <summary>
  /// Inverse of the envelope Write above. It reads field 1 through the AddIdentityRequest Read,
  /// which merges into any Body already present, and it never returns null.
  /// </summary>
  static private Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest> Read(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest> instance, ProtoBuf.ProtoReader source)
  {
    int field;
    while((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        default:
        { if(instance == null)
          { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          source.SkipField();
          break; }
        case 1:
        {
          if(instance == null)
          { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest object_instance = instance.Body;
            // The nested Read must stay inside this sub-item; EndSubItem then moves the reader
            // past the body's declared length.
            ProtoBuf.SubItemToken subItemToken = ProtoBuf.ProtoReader.StartSubItem(source);
           Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest result = Read(object_instance, source)
          ; ProtoBuf.ProtoReader.EndSubItem(subItemToken, source); Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest result_body = result
          ;
          // A null body result keeps the previous Body.
          if (result_body != null) instance.Body = result_body;
          }
          break;
        }
      }
    if(instance == null)
    { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AddIdentityRequest>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
    return instance;
  }
  /// <summary>
  /// Writes the single Token string as field 1, omitting it only when it is null.
  /// </summary>
  static private void Write(Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest instance, ProtoBuf.ProtoWriter dest)
  {
    if (instance.GetType() != typeof(Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest), instance.GetType());
    {
      string value = instance.Token;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(value, dest);
      }
    }
  }
  /// <summary>
  /// Reads an AuthenticateRequest whose only known field is Token at 1. All other fields are
  /// skipped, and an empty input gives an instance with Token null.
  /// </summary>
  static private Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest Read(Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest instance, ProtoBuf.ProtoReader source)
  {
    int field;
    while((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        default:
        { if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          source.SkipField();
          break; }
        case 1:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            string result = source.ReadString();
            // A repeated field 1 leaves the last token read. An empty payload sets Token to "".
            if (result != null) instance.Token = result;
          }
          break;
        }
      }
    if(instance == null)
    { instance = (Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
    return instance;
  }
  /// <summary>
  /// Envelope for AuthenticateRequest, with the same field-1 sub-message layout as the other
  /// envelopes in this class.
  /// </summary>
  static private void Write(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest> instance, ProtoBuf.ProtoWriter dest)
  {
    if (instance.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>), instance.GetType());
    {
      Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest value = instance.Body;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, dest);
        Write(value, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
  }
  /// <summary>
  /// Reads the AuthenticateRequest envelope by delegating field 1 to the request Read above,
  /// passing the existing Body so values merge.
  /// </summary>
  static private Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest> Read(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest> instance, ProtoBuf.ProtoReader source)
  {
    int field;
    while((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        default:
        { if(instance == null)
          { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          source.SkipField();
          break; }
        case 1:
        {
          if(instance == null)
          { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest object_instance = instance.Body;
            ProtoBuf.SubItemToken subItemToken = ProtoBuf.ProtoReader.StartSubItem(source);
           // The request Read creates the body only when Body was null, so a caller-supplied body
           // is updated in place.
           Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest result = Read(object_instance, source)
          ; ProtoBuf.ProtoReader.EndSubItem(subItemToken, source); Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest result_body = result
          ;
          if (result_body != null) instance.Body = result_body;
          }
          break;
        }
      }
    if(instance == null)
    { instance = (Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.AuthenticateRequest>)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
    return instance;
  }
  /// <summary>
  /// Writes IdentityType at 1 and IdentityToken at 2, then Properties as repeated field-3 map
  /// entries with the same key/value rules as AddIdentityRequest.
  /// </summary>
  static private void Write(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest instance, ProtoBuf.ProtoWriter dest)
  {
    if (instance.GetType() != typeof(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest), instance.GetType());
    {
      string value = instance.IdentityType;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(value, dest);
      }
    }
    {
      string value = instance.IdentityToken;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(value, dest);
      }
    }
    {
      System.Collections.Generic.Dictionary<string, string> value = instance.Properties;
      System.Collections.Generic.Dictionary<string, string> dictionary = value;
      if(dictionary != null) foreach(System.Collections.Generic.KeyValuePair<string, string> item in dictionary)
      {
        KeyValuePair<string, string> kvp = item;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
        {
          string key = kvp.Key;
          {
            // Empty keys are omitted, as in the other maps, and read back as "". Two pairs
            // differing only by "" versus a missing key cannot both exist in a Dictionary, so no
            // entries collide on the way back.
            if (key == "" || key == null) {}
            else
            {
              ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
              ProtoBuf.ProtoWriter.WriteString(key, dest);
            }
          }
        }
        {
          string value_1 = kvp.Value;
          {
            if (value_1 == "" || value_1 == null) {}
            else
            {
              ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
              ProtoBuf.ProtoWriter.WriteString(value_1, dest);
            }
          }
        }
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
  }
  /// <summary>
  /// Reads a CreateAccountRequest from fields 1 to 3, merging into the given instance. Unknown
  /// fields are skipped.
  /// </summary>
  static private Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest Read(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest instance, ProtoBuf.ProtoReader source)
  {
    int field;
    while((field = source.ReadFieldHeader()) > 0)
      switch(field)
      {
        default:
        { if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          source.SkipField();
          break; }
        case 1:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            string result = source.ReadString();
            if (result != null) instance.IdentityType = result;
          }
          break;
        }
        case 2:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            string result = source.ReadString();
            if (result != null) instance.IdentityToken = result;
          }
          break;
        }
        case 3:
        {
          if(instance == null)
          { instance = (Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
          {
            // Keeps any existing Properties entries and adds the incoming ones.
            System.Collections.Generic.Dictionary<string, string> dictionary = instance.Properties;
            if (dictionary == null) dictionary = new System.Collections.Generic.Dictionary<string, string>();
            // Reads consecutive field-3 entries in one pass through TryReadFieldHeader(3). Any
            // later field-3 run re-enters this case and extends the same dictionary.
            do
            {
              string id = "";
              string value = "";
              ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
              int field_1;
              while ((field_1 = source.ReadFieldHeader()) > 0)
                switch (field_1)
                {
                  default:
                    source.SkipField();
                    break;
                  case 1:
                    id = source.ReadString();
                    break;
                  case 2:
                    value = source.ReadString();
                    break;
                }
              ProtoBuf.ProtoReader.EndSubItem(token, source);
              // The last value wins on duplicate keys, and missing parts default to "".
              dictionary[id] = value;
            } while (source.TryReadFieldHeader(3));
            if (dictionary != null) instance.Properties = dictionary;
          }
          break;
        }
      }
    if(instance == null)
    { instance = (Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest)); ProtoBuf.ProtoReader.NoteObject(instance, source); }
    return instance;
  }
  /// <summary>
  /// Envelope writer for CreateAccountRequest. It emits field 1 only when Body is non-null and
  /// delegates the body's fields to the request Write above.
  /// </summary>
  static private void Write(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest> instance, ProtoBuf.ProtoWriter dest)
  {
    if (instance.GetType() != typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>), instance.GetType());
    {
      Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest value = instance.Body;
      if(value != null)
      {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        // Pairs with EndSubItem below so the body is framed by its length prefix.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(value, dest);
        Write(value, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
      }
    }
  }
}
