/*
 * Reads and writes three login request types and their Message<T> envelopes in the protobuf wire
 * format, calling protobuf-net's ProtoReader and ProtoWriter directly. Each envelope Write puts
 * its body in length-delimited field 1 and calls the matching body Write between StartSubItem and
 * EndSubItem. Each envelope Read opens that sub-item and passes its current Body, possibly null,
 * to the body Read, so decoded fields merge into it. Every Read creates its object lazily without
 * a constructor, registers it with the reader, skips unknown fields and returns a non-null object.
 * String-to-string dictionaries travel as repeated entry sub-messages, with the key in field 1 and
 * the value in field 2.
 */
using System.Collections.Generic;
using Catapult.Protocol;
using Catapult.Services.Login.Protocol.Client.Requests;
using ProtoBuf;
using ProtoBuf.Meta;

    public sealed partial class ClientGeneratedProtoSerializer : TypeModel
    {
        /// <summary>
        /// Decodes a LookupAccountRequest from fields 1 to 3 and merges them into instance when one
        /// is passed. Only fields present on the wire overwrite its properties, so absent fields
        /// keep their earlier values.
        /// </summary>
        private static LookupAccountRequest Read(LookupAccountRequest instance, ProtoReader source)
        {
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the stream or of the enclosing sub-item,
            // which ends the loop; an envelope Read relies on this to stop at the body's boundary.
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    case 1:
                        // The object is built on first need with GetUninitializedObject, so no
                        // constructor or field initializer runs, and NoteObject registers it with
                        // the reader before any value is stored. Every case repeats this step, so
                        // whichever field arrives first creates the object.
                        if (instance == null)
                        {
                            instance = (LookupAccountRequest) BclHelpers.GetUninitializedObject(typeof (LookupAccountRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        // Field 1 is the identity type; a null result leaves the current property
                        // as it was.
                        string identityType = source.ReadString();
                        if (identityType != null)
                            instance.IdentityType = identityType;
                        break;
                    case 2:
                        if (instance == null)
                        {
                            instance = (LookupAccountRequest) BclHelpers.GetUninitializedObject(typeof (LookupAccountRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        // Field 2 is the identity token and follows the same rule as field 1.
                        string identityToken = source.ReadString();
                        if (identityToken != null)
                            instance.IdentityToken = identityToken;
                        break;
                    case 3:
                        if (instance == null)
                        {
                            instance = (LookupAccountRequest) BclHelpers.GetUninitializedObject(typeof (LookupAccountRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        // Field 3 is a map, and new entries are added to any dictionary the
                        // instance already holds. A merge read, or a later non-adjacent run of
                        // field 3, therefore extends the map rather than replacing it.
                        var collection = instance.IdentityProperties ?? new Dictionary<string, string>();
                        // The outer loop has already consumed the first entry's header.
                        // TryReadFieldHeader(3) consumes the next header only when it is field 3
                        // again, so adjacent entries are read in one pass and any other field is
                        // left for the outer loop.
                        do
                        {
                            // Key and value start as empty strings, so an entry that lacks either
                            // field, as the writers emit for empty strings, stores "" for it.
                            string key = "";
                            string value = "";
                            // Each entry is a nested message, and StartSubItem bounds the inner
                            // loop to its bytes, so the inner ReadFieldHeader returns 0 at the
                            // entry's end.
                            var subItemToken = ProtoReader.StartSubItem(source);
                            int fieldNumber2;
                            while ((fieldNumber2 = source.ReadFieldHeader()) > 0)
                                switch (fieldNumber2)
                                {
                                    case 1:
                                        key = source.ReadString();
                                        break;
                                    case 2:
                                        value = source.ReadString();
                                        break;
                                    default:
                                        // Unknown fields inside an entry are passed over, and the
                                        // key and value already read still count.
                                        source.SkipField();
                                        break;
                                }

                            // EndSubItem must follow the inner loop to return the reader to the
                            // outer message; without it the next outer header would be read from
                            // the wrong position.
                            ProtoReader.EndSubItem(subItemToken, source);
                            // The indexer lets a repeated key keep the last value seen: entries
                            // ("a","1") then ("a","2") leave a = "2" instead of throwing as Add
                            // would.
                            collection[key] = value;
                        } while (source.TryReadFieldHeader(3));

                        var dictionary = collection;
                        if (dictionary != null)
                            instance.IdentityProperties = dictionary;
                        break;
                    // Field numbers this reader does not know are skipped rather than failing the
                    // decode, but they still cause the object to be created.
                    default:
                        if (instance == null)
                        {
                            instance = (LookupAccountRequest) BclHelpers.GetUninitializedObject(typeof (LookupAccountRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        source.SkipField();
                        break;
                }
            }

            // Input with no field headers at all still yields a fresh object, so callers never
            // receive null.
            if (instance == null)
            {
                instance = (LookupAccountRequest) BclHelpers.GetUninitializedObject(typeof (LookupAccountRequest));
                ProtoReader.NoteObject(instance, source);
            }

            return instance;
        }

        /// <summary>
        /// Encodes the envelope with the body in field 1 as a length-delimited sub-message. A null
        /// body writes nothing, and Read turns that back into an envelope with no body set.
        /// </summary>
        private static void Write(
            Message<LookupAccountRequest> instance,
            ProtoWriter dest)
        {
            // Only the exact envelope type is accepted; a derived instance throws through
            // ThrowUnexpectedSubtype instead of being written as its base type.
            if (instance.GetType() != typeof (Message<LookupAccountRequest>))
                TypeModel.ThrowUnexpectedSubtype(typeof (Message<LookupAccountRequest>), instance.GetType());
            var body = instance.Body;
            if (body == null)
                return;

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // StartSubItem opens a length-delimited region, the body overload of Write fills it,
            // and EndSubItem completes its length. These three calls must stay paired and in this
            // order.
            var subItemToken = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(subItemToken, dest);
        }

        /// <summary>
        /// Decodes an envelope in which field 1 holds the body and any other field is skipped.
        /// </summary>
        private static Message<LookupAccountRequest> Read(
            Message<LookupAccountRequest> instance,
            ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
                if (fieldNumber == 1)
                {
                    if (instance == null)
                    {
                        instance = (Message<LookupAccountRequest>) BclHelpers.GetUninitializedObject(typeof (Message<LookupAccountRequest>));
                        ProtoReader.NoteObject(instance, source);
                    }

                    // The existing body is passed down so that a merge read updates it in place;
                    // when it is null, the body Read creates a new one.
                    var subBody = instance.Body;
                    // The sub-item bounds the body Read, so its header loop stops at the body's
                    // end and leaves the envelope's later fields for this loop.
                    var subItemToken = ProtoReader.StartSubItem(source);
                    var message = Read(subBody, source);
                    ProtoReader.EndSubItem(subItemToken, source);
                    if (message != null)
                        instance.Body = message;
                }
                else
                {
                    if (instance == null)
                    {
                        instance = (Message<LookupAccountRequest>) BclHelpers.GetUninitializedObject(typeof (Message<LookupAccountRequest>));
                        ProtoReader.NoteObject(instance, source);
                    }

                    source.SkipField();
                }

            // An empty envelope still comes back as an object, with its body left unset.
            if (instance == null)
            {
                instance = (Message<LookupAccountRequest>) BclHelpers.GetUninitializedObject(typeof (Message<LookupAccountRequest>));
                ProtoReader.NoteObject(instance, source);
            }

            return instance;
        }

        /// <summary>
        /// Writes the session token as field 1 and the content version as field 2, each only when
        /// it is non-null. An empty string is still written here, unlike the map keys and values in
        /// RemoveAndAddIdentityRequest.
        /// </summary>
        private static void Write(
            RefreshSessionTokenRequest instance,
            ProtoWriter dest)
        {
            if (instance.GetType() != typeof (RefreshSessionTokenRequest))
                TypeModel.ThrowUnexpectedSubtype(typeof (RefreshSessionTokenRequest), instance.GetType());
            var sessionToken = instance.SessionToken;

            if (sessionToken != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                ProtoWriter.WriteString(sessionToken, dest);
            }

            var contentVersion = instance.ContentVersion;
            // Field 2 is the last field, so the early return only skips writing the content
            // version.
            if (contentVersion == null)
                return;

            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            ProtoWriter.WriteString(contentVersion, dest);
        }

        /// <summary>
        /// Decodes a RefreshSessionTokenRequest by the same merge rules as LookupAccountRequest:
        /// field 1 sets SessionToken, field 2 sets ContentVersion, and all other fields are
        /// skipped.
        /// </summary>
        private static RefreshSessionTokenRequest Read(
            RefreshSessionTokenRequest instance,
            ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
                switch (fieldNumber)
                {
                    case 1:
                        if (instance == null)
                        {
                            instance = (RefreshSessionTokenRequest) BclHelpers.GetUninitializedObject(typeof (RefreshSessionTokenRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        string sessionToken = source.ReadString();
                        if (sessionToken != null)
                            instance.SessionToken = sessionToken;
                        break;
                    case 2:
                        if (instance == null)
                        {
                            instance = (RefreshSessionTokenRequest) BclHelpers.GetUninitializedObject(typeof (RefreshSessionTokenRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        string contentVersion = source.ReadString();
                        if (contentVersion != null)
                            instance.ContentVersion = contentVersion;
                        break;
                    default:
                        // Unknown fields are skipped but still create the object, as in the other
                        // cases.
                        if (instance == null)
                        {
                            instance = (RefreshSessionTokenRequest) BclHelpers.GetUninitializedObject(typeof (RefreshSessionTokenRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        source.SkipField();
                        break;
                }

            // Input with no fields still returns a new object with both strings unset.
            if (instance == null)
            {
                instance = (RefreshSessionTokenRequest) BclHelpers.GetUninitializedObject(typeof (RefreshSessionTokenRequest));
                ProtoReader.NoteObject(instance, source);
            }

            return instance;
        }

        /// <summary>
        /// Writes the envelope in the same layout as the LookupAccountRequest envelope, with the
        /// body in field 1 and nothing written for a null body.
        /// </summary>
        private static void Write(
            Message<RefreshSessionTokenRequest> instance,
            ProtoWriter dest)
        {
            if (instance.GetType() != typeof (Message<RefreshSessionTokenRequest>))
                TypeModel.ThrowUnexpectedSubtype(typeof (Message<RefreshSessionTokenRequest>), instance.GetType());
            var body = instance.Body;
            if (body == null)
                return;

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // The sub-item must be opened before the body is written and closed after it so that
            // the body's length can be recorded.
            var subItemToken = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(subItemToken, dest);
        }

        /// <summary>
        /// Decodes the envelope of a RefreshSessionTokenRequest in the same way as the lookup
        /// envelope, reading the body from field 1.
        /// </summary>
        private static Message<RefreshSessionTokenRequest> Read(
            Message<RefreshSessionTokenRequest> instance,
            ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
                if (fieldNumber == 1)
                {
                    if (instance == null)
                    {
                        instance = (Message<RefreshSessionTokenRequest>) BclHelpers.GetUninitializedObject(typeof (Message<RefreshSessionTokenRequest>));
                        ProtoReader.NoteObject(instance, source);
                    }

                    // Passing the current body lets a merge read update it in place.
                    var subBody = instance.Body;
                    var subItemToken = ProtoReader.StartSubItem(source);
                    var message = Read(subBody, source);
                    ProtoReader.EndSubItem(subItemToken, source);
                    if (message != null)
                        instance.Body = message;
                }
                else
                {
                    // Non-body fields are skipped, and the envelope is still created.
                    if (instance == null)
                    {
                        instance = (Message<RefreshSessionTokenRequest>) BclHelpers.GetUninitializedObject(typeof (Message<RefreshSessionTokenRequest>));
                        ProtoReader.NoteObject(instance, source);
                    }

                    source.SkipField();
                }

            if (instance == null)
            {
                instance = (Message<RefreshSessionTokenRequest>) BclHelpers.GetUninitializedObject(typeof (Message<RefreshSessionTokenRequest>));
                ProtoReader.NoteObject(instance, source);
            }

            return instance;
        }

        /// <summary>
        /// Writes fields 1 to 3 for the identity to remove and fields 4 to 6 for the identity to
        /// add, in field-number order. Strings are written only when non-null, and each dictionary
        /// is written as one field-3 or field-6 entry per pair.
        /// </summary>
        private static void Write(
            RemoveAndAddIdentityRequest instance,
            ProtoWriter dest)
        {
            if (instance.GetType() != typeof (RemoveAndAddIdentityRequest))
                TypeModel.ThrowUnexpectedSubtype(typeof (RemoveAndAddIdentityRequest), instance.GetType());
            var idType = instance.RemoveIdentityType;
            if (idType != null)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                ProtoWriter.WriteString(idType, dest);
            }

            var removeIdentityToken = instance.RemoveIdentityToken;
            if (removeIdentityToken != null)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                ProtoWriter.WriteString(removeIdentityToken, dest);
            }

            var removeIdentityProperties = instance.RemoveIdentityProperties;
            Dictionary<string, string> dictionary1;
            if (removeIdentityProperties != null)
            {
                dictionary1 = removeIdentityProperties;
                // A Dictionary enumerates in no guaranteed order, so entry order on the wire may
                // vary; since keys are unique, the reader rebuilds the same map either way.
                foreach (var keyValuePair in dictionary1)
                {
                    // Each pair becomes its own field-3 sub-message. StartSubItem receives null
                    // because the entry has no object of its own to hand to the writer.
                    ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                    var subItemToken = ProtoWriter.StartSubItem(null, dest);
                    string key = keyValuePair.Key;
                    // Null and empty keys are left out, and Read restores a missing key as "". A
                    // pair ("", "x") is written with only field 2 and reads back as ("", "x").
                    if (key != null && key != "")
                    {
                        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                        ProtoWriter.WriteString(key, dest);
                    }

                    string mapValue = keyValuePair.Value;
                    // A null or empty value is also left out, so either one comes back as "" after
                    // a round trip.
                    if (mapValue != null && mapValue != "")
                    {
                        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                        ProtoWriter.WriteString(mapValue, dest);
                    }

                    // Closing each entry before the next header is written keeps the entries as
                    // separate sub-messages.
                    ProtoWriter.EndSubItem(subItemToken, dest);
                }
            }

            // The add identity type is field 4 and is written only when non-null.
            var addIdentityType = instance.AddIdentityType;
            if (addIdentityType != null)
            {
                ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
                ProtoWriter.WriteString(addIdentityType, dest);
            }

            var addIdentityToken = instance.AddIdentityToken;
            if (addIdentityToken != null)
            {
                ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
                ProtoWriter.WriteString(addIdentityToken, dest);
            }

            var addIdentityProperties = instance.AddIdentityProperties;
            // The add-properties map is the last field, so a null map just ends the write.
            if (addIdentityProperties == null)
                return;

            dictionary1 = addIdentityProperties;
            // Each add-properties pair becomes a field-6 entry and follows the same omission rules
            // as the field-3 entries.
            foreach (var keyValuePair in dictionary1)
            {
                ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
                var subItemToken = ProtoWriter.StartSubItem(null, dest);
                string mapKey = keyValuePair.Key;
                if (mapKey != null && mapKey != "")
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                    ProtoWriter.WriteString(mapKey, dest);
                }

                string mapValue = keyValuePair.Value;
                if (mapValue != null && mapValue != "")
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                    ProtoWriter.WriteString(mapValue, dest);
                }

                ProtoWriter.EndSubItem(subItemToken, dest);
            }
        }

        /// <summary>
        /// Decodes a RemoveAndAddIdentityRequest and merges it into instance when one is passed.
        /// Fields 1, 2, 4 and 5 are strings, fields 3 and 6 are maps, and unknown fields are
        /// skipped.
        /// </summary>
        private static RemoveAndAddIdentityRequest Read(
            RemoveAndAddIdentityRequest instance,
            ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
                switch (fieldNumber)
                {
                    case 1:
                        if (instance == null)
                        {
                            instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        string removeIdentityType = source.ReadString();
                        if (removeIdentityType != null)
                            instance.RemoveIdentityType = removeIdentityType;
                        break;
                    case 2:
                        if (instance == null)
                        {
                            instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        string removeIdentityToken = source.ReadString();
                        if (removeIdentityToken != null)
                            instance.RemoveIdentityToken = removeIdentityToken;
                        break;
                    case 3:
                        if (instance == null)
                        {
                            instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        // Entries are added to the existing remove-properties map when there is
                        // one, so later runs of field 3 accumulate.
                        var collection1 = instance.RemoveIdentityProperties ?? new Dictionary<string, string>();
                        // TryReadFieldHeader(3) keeps adjacent field-3 entries in this loop, and
                        // the first non-matching header is left for the outer switch.
                        do
                        {
                            // An entry with no key or no value field stores "" for the missing
                            // part, which matches how the writer omits empty strings.
                            string mapKey = "";
                            string mapValue = "";
                            var subItemToken = ProtoReader.StartSubItem(source);
                            int fieldNumber2;
                            while ((fieldNumber2 = source.ReadFieldHeader()) > 0)
                                switch (fieldNumber2)
                                {
                                    case 1:
                                        mapKey = source.ReadString();
                                        break;
                                    case 2:
                                        mapValue = source.ReadString();
                                        break;
                                    default:
                                        source.SkipField();
                                        break;
                                }

                            ProtoReader.EndSubItem(subItemToken, source);
                            // A repeated key overwrites the earlier value, so the last entry for a
                            // key wins.
                            collection1[mapKey] = mapValue;
                        } while (source.TryReadFieldHeader(3));

                        var dictionary1 = collection1;
                        if (dictionary1 != null)
                            instance.RemoveIdentityProperties = dictionary1;
                        break;
                    case 4:
                        if (instance == null)
                        {
                            instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        string addIdentityType = source.ReadString();
                        if (addIdentityType != null)
                            instance.AddIdentityType = addIdentityType;
                        break;
                    case 5:
                        if (instance == null)
                        {
                            instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        string addIdentityToken = source.ReadString();
                        if (addIdentityToken != null)
                            instance.AddIdentityToken = addIdentityToken;
                        break;
                    case 6:
                        if (instance == null)
                        {
                            instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        // The add-properties map merges entries into any dictionary that is
                        // already present, in the same way as field 3.
                        var collection2 = instance.AddIdentityProperties ?? new Dictionary<string, string>();
                        // The lookahead names field 6 to match this case; a field-3 entry that
                        // follows is left for the outer loop's case 3.
                        do
                        {
                            string mapKey = "";
                            string mapValue = "";
                            var subItemToken = ProtoReader.StartSubItem(source);
                            int fieldNumber2;
                            while ((fieldNumber2 = source.ReadFieldHeader()) > 0)
                                switch (fieldNumber2)
                                {
                                    case 1:
                                        mapKey = source.ReadString();
                                        break;
                                    case 2:
                                        mapValue = source.ReadString();
                                        break;
                                    default:
                                        source.SkipField();
                                        break;
                                }

                            // The entry's sub-item must be closed before its pair is stored and
                            // before the next header is tried.
                            ProtoReader.EndSubItem(subItemToken, source);
                            // Duplicate keys keep the last value read.
                            collection2[mapKey] = mapValue;
                        } while (source.TryReadFieldHeader(6));

                        var dictionary2 = collection2;
                        if (dictionary2 != null)
                            instance.AddIdentityProperties = dictionary2;
                        break;
                    default:
                        // Unknown fields are skipped but still cause the object to be created.
                        if (instance == null)
                        {
                            instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                            ProtoReader.NoteObject(instance, source);
                        }

                        source.SkipField();
                        break;
                }

            // Input with no fields returns a new object whose strings and maps are unset.
            if (instance == null)
            {
                instance = (RemoveAndAddIdentityRequest) BclHelpers.GetUninitializedObject(typeof (RemoveAndAddIdentityRequest));
                ProtoReader.NoteObject(instance, source);
            }

            return instance;
        }

        /// <summary>
        /// Writes the envelope in the same layout as the other two, with the body in field 1 and
        /// nothing written when the body is null.
        /// </summary>
        private static void Write(
            Message<RemoveAndAddIdentityRequest> instance,
            ProtoWriter dest)
        {
            if (instance.GetType() != typeof (Message<RemoveAndAddIdentityRequest>))
                TypeModel.ThrowUnexpectedSubtype(typeof (Message<RemoveAndAddIdentityRequest>), instance.GetType());
            var body = instance.Body;
            if (body == null)
                return;

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // The body Write runs between StartSubItem and EndSubItem so that its bytes are
            // length-prefixed inside field 1.
            var subItemToken = ProtoWriter.StartSubItem(body, dest);
            Write(body, dest);
            ProtoWriter.EndSubItem(subItemToken, dest);
        }

        /// <summary>
        /// Decodes the envelope of a RemoveAndAddIdentityRequest, reading the body from field 1 and
        /// skipping every other field.
        /// </summary>
        private static Message<RemoveAndAddIdentityRequest> Read(
            Message<RemoveAndAddIdentityRequest> instance,
            ProtoReader source)
        {
            int fieldNumber;
            while ((fieldNumber = source.ReadFieldHeader()) > 0)
                if (fieldNumber == 1)
                {
                    if (instance == null)
                    {
                        instance = (Message<RemoveAndAddIdentityRequest>) BclHelpers.GetUninitializedObject(typeof (Message<RemoveAndAddIdentityRequest>));
                        ProtoReader.NoteObject(instance, source);
                    }

                    // The current body, possibly null, is handed to the body Read, which either
                    // merges into it or creates a new one.
                    var subBody = instance.Body;
                    // Bounding the body with a sub-item makes its reader stop at the body's end,
                    // so the envelope's later fields are not consumed by the body Read.
                    var subItemToken = ProtoReader.StartSubItem(source);
                    var message = Read(subBody, source);
                    ProtoReader.EndSubItem(subItemToken, source);
                    if (message != null)
                        instance.Body = message;
                }
                else
                {
                    if (instance == null)
                    {
                        instance = (Message<RemoveAndAddIdentityRequest>) BclHelpers.GetUninitializedObject(typeof (Message<RemoveAndAddIdentityRequest>));
                        ProtoReader.NoteObject(instance, source);
                    }

                    source.SkipField();
                }

            // An envelope with no fields still comes back non-null, with its body left unset.
            if (instance == null)
            {
                instance = (Message<RemoveAndAddIdentityRequest>) BclHelpers.GetUninitializedObject(typeof (Message<RemoveAndAddIdentityRequest>));
                ProtoReader.NoteObject(instance, source);
            }

            return instance;
        }
    }
