/*
 * Converts several login request bodies, and the generic Message wrapper around each, to and from
 * the protocol buffer wire format through protobuf-net's ProtoWriter and ProtoReader. Each Write
 * checks the exact runtime type, then emits every non-null property as a numbered length-delimited
 * field in ascending field order. Each Read loops over field headers until the reader reports
 * zero, creates its target lazily, assigns the fields it knows and skips the rest. A wrapper
 * carries its body as field 1 and hands it to the overload for the body type between StartSubItem
 * and EndSubItem. String dictionaries are sent as repeated nested entries, with the key in field 1
 * and the value in field 2.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using Catapult.Services.Login.Protocol.Client.Requests;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel {
        /// <summary>
        /// Merges a wrapped create-account request from the reader into obj, or into a new wrapper
        /// when obj is null, and returns it. Only field 1 is understood; every other field number
        /// is skipped, so unrecognized fields do not stop decoding.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest> obj, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            // ReadFieldHeader returns 0 at the end of the input or at the end of the enclosing
            // sub-item, which ends the loop. A positive value is the field number of the next
            // field, whose payload has not been read yet.
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    default:
                        // The object is created even for an unknown field, so a message made only
                        // of unrecognized fields still yields an instance. GetUninitializedObject
                        // skips constructors, so constructor code and field initializers do not
                        // run on it. NoteObject registers the new instance with the reader.
                        if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        source.SkipField();
                        continue;
                    case 1:
                        if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        // The current body is passed to the nested Read so that an existing body
                        // is filled in place rather than replaced. StartSubItem bounds the reader
                        // to the length-prefixed body and returns a token that EndSubItem needs
                        // afterward to restore the outer bound.
                        var body = obj.Body; var x2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        // Overload resolution picks the Read for the body type; that Read stops at
                        // the body's end because its own ReadFieldHeader returns 0 at the sub-item
                        // boundary.
                        var readBody=Read(body, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(x2, source);
                        // A null result leaves the previous body in place.
                        if(readBody!=null) {obj.Body = readBody;}
                        continue;
                }
            }
            // Covers input with no field headers at all, where the loop never creates obj. For
            // example, zero bytes yield a fresh wrapper whose Body is left unset, never a null
            // result.
            if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.CreateAccountRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
            return obj;
        }

        /// <summary>
        /// Writes a forget-account request: two scalar strings in fields 1 and 2, then the identity
        /// property dictionary as repeated field 3 entries. A null property writes nothing. An
        /// empty scalar string is still written, as a zero-length field, because only null is
        /// tested.
        /// </summary>
        private static void Write(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest obj, global::ProtoBuf.ProtoWriter dest)
        {
            { var type = obj.GetType(); if(type!=typeof(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest), type);}
            {
                var identityType = obj.IdentityType;
                if(identityType!=null)
                {
                    // WireType.String is the length-delimited wire type. It is used here both for
                    // plain strings and for the nested entry messages of dictionaries.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(identityType, dest);
                }
            }
            {
                var identityToken = obj.IdentityToken;
                if(identityToken!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(identityToken, dest);
                }
            }
            {
                var identityProperties = obj.IdentityProperties;
                if(identityProperties!=null)
                {
                    {
                        // Each dictionary pair becomes its own field-3 occurrence that wraps a
                        // small nested message. An empty dictionary writes no bytes, so after
                        // reading it cannot be told apart from a null dictionary.
                        foreach(var entry in identityProperties)
                        {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                        // The token returned here is handed to EndSubItem once the key and value
                        // are written. Each StartSubItem in this loop is matched by exactly one
                        // EndSubItem in the same iteration.
                        var token = ProtoWriter.StartSubItem(null, dest);
                        {
                            var key = entry.Key;
                            if(key!=null)
                            {
                                // Empty keys are omitted from the entry. The reader starts each
                                // key as an empty string, so the pair with key "" and value "x" is
                                // written as field 2 alone and still reads back with key "".
                                if(key!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(key, dest);
                                }
                            }
                        }
                        {
                            // The value follows the same rule as the key: null and empty both
                            // write nothing inside the entry, and both read back as an empty
                            // string. A null value therefore becomes "" after a round trip.
                            var tmp3tmp1 = entry.Value;
                            if(tmp3tmp1!=null)
                            {
                                if(tmp3tmp1!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(tmp3tmp1, dest);
                                }
                            }
                        }
                            // Closes this entry before the next pair opens its own field-3 header.
                            ProtoWriter.EndSubItem(token, dest);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a forget-account request into obj, or into a newly created one when obj is null.
        /// Fields 1 and 2 are assigned as strings, and field 3 entries are merged into the identity
        /// property dictionary. When obj is supplied, fields absent from the input keep whatever
        /// values obj already had.
        /// </summary>
        private static global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest Read(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest obj, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                // Scratch slot for the string read in the current iteration.
                string tmp_1;
                switch (fieldNumber)
                {
                    default:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        source.SkipField();
                        continue;
                    case 1:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        // The string replaces the property only when it is non-null. If the same
                        // field appears twice, the later occurrence wins.
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.IdentityType = tmp_1;}
                        continue;
                    case 2:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.IdentityToken = tmp_1;}
                        continue;
                    case 3:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                            // Entries go into the existing dictionary rather than a new one, so
                            // reading into an already populated object merges into it. If field-3
                            // runs are separated by other fields, later runs keep adding to the
                            // same dictionary once it has been stored on the property below.
                            var tmp_3 = obj.IdentityProperties;
                            if (tmp_3 == null) tmp_3 = new Dictionary<string, string>();
                            // The first entry's header was already consumed by the outer loop, so
                            // the body reads that entry first. TryReadFieldHeader then consumes
                            // the next header only when it is field 3. That lets consecutive
                            // entries be read here, while a different next field is left for the
                            // outer loop.
                            do {
                                // Key and value start as empty strings, so an entry that lacks
                                // either field still gets a non-null key and value. This matches
                                // the writer, which omits empty strings inside entries.
                                var tmp_4 = ""; var tmp_5 = "";
                                var tmp_2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                { int tmp_0;
                                    // Inside the entry, field 1 is the key and field 2 the value;
                                    // any other field is skipped. The loop ends at the entry's own
                                    // boundary.
                                    while ((tmp_0 = source.ReadFieldHeader()) > 0)
                                    switch (tmp_0)
                                    {
                                        default:
                                            source.SkipField();
                                            break;
                                        case 1: tmp_4 = tmp_1 = source.ReadString(); break;
                                        case 2: tmp_5 = source.ReadString(); break;
                                    }
                                }
                                global::ProtoBuf.ProtoReader.EndSubItem(tmp_2, source);
                                // Indexer assignment means a duplicate key overwrites instead of
                                // throwing. For example, entries ("a","1") then ("a","2") leave
                                // the single pair a=2.
                                tmp_3[tmp_4]=tmp_5;
                            } while (source.TryReadFieldHeader(3));
                            tmp_3 = tmp_3;
                            // Stores the dictionary on obj, which matters when it was created just
                            // above. The continue then returns to the outer header loop.
                            if(tmp_3 != null) { obj.IdentityProperties = tmp_3; } continue;
                }
            }
            // Gives a non-null result for input that contains no fields.
            if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
            return obj;
        }

        /// <summary>
        /// Writes the wrapper as a single length-delimited field 1 holding the serialized body. A
        /// null body writes no bytes, so the wrapper encodes as an empty message.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest> obj, global::ProtoBuf.ProtoWriter dest)
        {
            { var type = obj.GetType(); if(type!=typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>), type);}
            {
                var body = obj.Body;
                if(body!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    // The body is passed as the sub-item's instance. Write(body, dest) resolves to
                    // the ForgetAccountRequest overload above, and EndSubItem must follow with the
                    // same token.
                    var token = ProtoWriter.StartSubItem(body, dest);
                    Write(body, dest);
                    ProtoWriter.EndSubItem(token, dest);
                }
            }
        }

        /// <summary>
        /// Decodes field 1 as a nested forget-account request and merges it into the wrapper's
        /// current body. Any other field is skipped.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest> obj, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    default:
                        if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        source.SkipField();
                        continue;
                    case 1:
                        if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        var body = obj.Body; var x2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        // Resolves to the ForgetAccountRequest Read above, which returns the body
                        // it filled in or created.
                        var readBody=Read(body, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(x2, source);
                        if(readBody!=null) {obj.Body = readBody;}
                        continue;
                }
            }
            // Non-null even when the wrapper arrived with no fields, as happens when the writer
            // had a null body.
            if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.ForgetAccountRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
            return obj;
        }

        /// <summary>
        /// Writes a login request: seven scalar strings in fields 1 to 5, 8 and 9, and two string
        /// dictionaries as repeated fields 6 and 7. Null strings and null dictionaries are omitted.
        /// Empty scalar strings are still written, while empty keys and values inside dictionary
        /// entries are dropped.
        /// </summary>
        private static void Write(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest obj, global::ProtoBuf.ProtoWriter dest)
        {
            { var type = obj.GetType(); if(type!=typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest), type);}
            {
                var identityType = obj.IdentityType;
                if(identityType!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(identityType, dest);
                }
            }
            {
                var identityToken = obj.IdentityToken;
                if(identityToken!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(identityToken, dest);
                }
            }
            {
                var clientVersion = obj.ClientVersion;
                if(clientVersion!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(clientVersion, dest);
                }
            }
            {
                var contentETag = obj.ContentETag;
                if(contentETag!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(contentETag, dest);
                }
            }
            {
                var platform = obj.Platform;
                if(platform!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(platform, dest);
                }
            }
            {
                var userParameters = obj.UserParameters;
                if(userParameters!=null)
                {
                    {
                        // Uses the same entry layout as the identity properties: one field-6
                        // sub-item per pair, key as field 1 and value as field 2. The dictionary's
                        // enumeration order becomes the order of entries on the wire.
                        foreach(var entry in userParameters)
                        {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
                        var token = ProtoWriter.StartSubItem(null, dest);
                        {
                            var key = entry.Key;
                            if(key!=null)
                            {
                                // Empty keys are skipped here as in the other dictionaries, and
                                // the reader's empty-string defaults restore them.
                                if(key!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(key, dest);
                                }
                            }
                        }
                        {
                            var tmp7tmp5 = entry.Value;
                            if(tmp7tmp5!=null)
                            {
                                if(tmp7tmp5!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(tmp7tmp5, dest);
                                }
                            }
                        }
                            ProtoWriter.EndSubItem(token, dest);
                        }
                    }
                }
            }
            {
                var properties = obj.Properties;
                if(properties!=null)
                {
                    {
                        // Field 7 uses the same entry layout. For example, the pair ("mode",
                        // "solo") writes header 7, then inside the entry header 1 with "mode" and
                        // header 2 with "solo".
                        foreach(var entry in properties)
                        {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, dest);
                        var token = ProtoWriter.StartSubItem(null, dest);
                        {
                            var key = entry.Key;
                            if(key!=null)
                            {
                                if(key!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(key, dest);
                                }
                            }
                        }
                        {
                            var tmp11tmp9 = entry.Value;
                            if(tmp11tmp9!=null)
                            {
                                if(tmp11tmp9!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(tmp11tmp9, dest);
                                }
                            }
                        }
                            ProtoWriter.EndSubItem(token, dest);
                        }
                    }
                }
            }
            {
                // Fields 8 and 9 come after the dictionaries, which keeps the output in ascending
                // field order. The reader accepts fields in any order.
                var clientVersionSignature = obj.ClientVersionSignature;
                if(clientVersionSignature!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(clientVersionSignature, dest);
                }
            }
            {
                var contentBranch = obj.ContentBranch;
                if(contentBranch!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(contentBranch, dest);
                }
            }
        }

        /// <summary>
        /// Reads a login request into obj or into a new instance. It assigns the seven string
        /// fields and merges repeated field 6 and field 7 entries into the two dictionaries.
        /// Unknown fields are skipped, and fields absent from the input keep their current values.
        /// </summary>
        private static global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest Read(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest obj, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                // Scratch slot for the string read in the current iteration.
                string tmp_1;
                switch (fieldNumber)
                {
                    default:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        source.SkipField();
                        continue;
                    case 1:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.IdentityType = tmp_1;}
                        continue;
                    case 2:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.IdentityToken = tmp_1;}
                        continue;
                    case 3:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.ClientVersion = tmp_1;}
                        continue;
                    case 4:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.ContentETag = tmp_1;}
                        continue;
                    case 5:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.Platform = tmp_1;}
                        continue;
                    case 6:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                            // As with field 3 of the forget-account request, entries merge into
                            // the current UserParameters dictionary. Each run of consecutive
                            // field-6 headers is consumed by this one do loop.
                            var tmp_3 = obj.UserParameters;
                            if (tmp_3 == null) tmp_3 = new Dictionary<string, string>();
                            do {
                                // Empty-string defaults stand in for a key or value the writer
                                // left out because it was empty.
                                var tmp_4 = ""; var tmp_5 = "";
                                var tmp_2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                { int tmp_0;
                                    while ((tmp_0 = source.ReadFieldHeader()) > 0)
                                    switch (tmp_0)
                                    {
                                        default:
                                            source.SkipField();
                                            break;
                                        case 1: tmp_4 = tmp_1 = source.ReadString(); break;
                                        case 2: tmp_5 = source.ReadString(); break;
                                    }
                                }
                                global::ProtoBuf.ProtoReader.EndSubItem(tmp_2, source);
                                // A duplicate key replaces the earlier value, so the last entry
                                // for a key wins.
                                tmp_3[tmp_4]=tmp_5;
                            } while (source.TryReadFieldHeader(6));
                            tmp_3 = tmp_3;
                            if(tmp_3 != null) { obj.UserParameters = tmp_3; } continue;
                    case 7:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                            // Uses its own set of temporaries but the same scheme as field 6. The
                            // run ends when the next header is not field 7.
                            var tmp_7 = obj.Properties;
                            if (tmp_7 == null) tmp_7 = new Dictionary<string, string>();
                            do {
                                var tmp_8 = ""; var tmp_9 = "";
                                var tmp_6 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                { int tmp_0;
                                    while ((tmp_0 = source.ReadFieldHeader()) > 0)
                                    switch (tmp_0)
                                    {
                                        default:
                                            source.SkipField();
                                            break;
                                        case 1: tmp_8 = tmp_1 = source.ReadString(); break;
                                        case 2: tmp_9 = source.ReadString(); break;
                                    }
                                }
                                global::ProtoBuf.ProtoReader.EndSubItem(tmp_6, source);
                                // The last entry for a duplicate key wins here too.
                                tmp_7[tmp_8]=tmp_9;
                            } while (source.TryReadFieldHeader(7));
                            tmp_7 = tmp_7;
                            // Stores the possibly new dictionary back on obj before returning to
                            // the outer loop.
                            if(tmp_7 != null) { obj.Properties = tmp_7; } continue;
                    case 8:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.ClientVersionSignature = tmp_1;}
                        continue;
                    case 9:
                        if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        tmp_1 = source.ReadString();
                        if(tmp_1!=null) {obj.ContentBranch = tmp_1;}
                        continue;
                }
            }
            // A login request with no fields still decodes to a non-null instance whose properties
            // are left unset.
            if(obj==null){obj=(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
            return obj;
        }

        /// <summary>
        /// The body, when non-null, is written as field 1 through the LoginRequest Write above. A
        /// null body produces an empty wrapper.
        /// </summary>
        private static void Write(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest> obj, global::ProtoBuf.ProtoWriter dest)
        {
            { var type = obj.GetType(); if(type!=typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>), type);}
            {
                var body = obj.Body;
                if(body!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    var token = ProtoWriter.StartSubItem(body, dest);
                    Write(body, dest);
                    ProtoWriter.EndSubItem(token, dest);
                }
            }
        }

        /// <summary>
        /// Decodes field 1 as a nested login request merged into the current body, and skips any
        /// other field.
        /// </summary>
        private static global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest> Read(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest> obj, global::ProtoBuf.ProtoReader source)
        {
            int fieldNumber;
            while((fieldNumber = source.ReadFieldHeader()) > 0)
            {
                switch (fieldNumber)
                {
                    default:
                        if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        source.SkipField();
                        continue;
                    case 1:
                        if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
                        // The existing Body is filled in place, and the reader is bounded to the
                        // body's length for the nested Read.
                        var body = obj.Body; var x2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        var readBody=Read(body, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(x2, source);
                        if(readBody!=null) {obj.Body = readBody;}
                        continue;
                }
            }
            // Non-null result even for an empty wrapper.
            if(obj==null){obj=(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Message<global::Catapult.Services.Login.Protocol.Client.Requests.LoginRequest>)); ProtoBuf.ProtoReader.NoteObject(obj, source);}
            return obj;
        }

        /// <summary>
        /// Writes a lookup-account request with the same layout as the forget-account request:
        /// strings in fields 1 and 2, and the identity property dictionary as repeated field 3
        /// entries. Null properties are omitted.
        /// </summary>
        private static void Write(global::Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest obj, global::ProtoBuf.ProtoWriter dest)
        {
            { var type = obj.GetType(); if(type!=typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Services.Login.Protocol.Client.Requests.LookupAccountRequest), type);}
            {
                var identityType = obj.IdentityType;
                if(identityType!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(identityType, dest);
                }
            }
            {
                var identityToken = obj.IdentityToken;
                if(identityToken!=null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                    ProtoWriter.WriteString(identityToken, dest);
                }
            }
            {
                var identityProperties = obj.IdentityProperties;
                if(identityProperties!=null)
                {
                    {
                        // Writes one field-3 sub-item per pair; an empty or null dictionary writes
                        // nothing.
                        foreach(var entry in identityProperties)
                        {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                        var token = ProtoWriter.StartSubItem(null, dest);
                        {
                            var key = entry.Key;
                            if(key!=null)
                            {
                                // Empty keys are omitted and read back as "" through the reader's
                                // defaults.
                                if(key!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(key, dest);
                                }
                            }
                        }
                        {
                            var tmp3tmp1 = entry.Value;
                            if(tmp3tmp1!=null)
                            {
                                if(tmp3tmp1!="")
                                {
                                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                                    ProtoWriter.WriteString(tmp3tmp1, dest);
                                }
                            }
                        }
                            // Closes this pair's entry, pairing with the StartSubItem at the top
                            // of the iteration.
                            ProtoWriter.EndSubItem(token, dest);
                        }
                    }
                }
            }
        }
}
