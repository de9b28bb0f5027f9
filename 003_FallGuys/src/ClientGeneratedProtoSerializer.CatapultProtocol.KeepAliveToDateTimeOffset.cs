/*
 * Converts several protocol message types to and from the protobuf wire format using
 * protobuf-net's low-level ProtoWriter and ProtoReader. Each Write overload emits non-null members
 * under fixed field numbers, and it writes nested messages as length-delimited sub-items by
 * calling the overload for the child's type. Each Read overload loops over field headers until the
 * current message or sub-item ends. It creates the target lazily without running a constructor,
 * merges into any instance it is given, and skips unknown fields. UserSessionHeader and
 * Message<ContentTargeting> both delegate to the ContentTargeting overloads, and Result and
 * ErrorMessage delegate to the ErrorDescription overloads. Repeated strings become arrays that
 * grow by appending, and dictionaries travel as repeated key/value entry sub-messages.
 */
using System.Collections.Generic;
using ProtoBuf;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Throws unless the runtime type is exactly UserSessionHeader, so a derived instance is
    /// refused rather than written with only these seven fields. Members are then emitted in
    /// field-number order, 1 through 7, and each is skipped when null.
    /// </summary>
    private static void Write(Catapult.Protocol.Headers.UserSessionHeader value, ProtoWriter writer) {
        if (value.GetType() != typeof(Catapult.Protocol.Headers.UserSessionHeader)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Headers.UserSessionHeader), value.GetType());
        }
        string userId = value.UserId;
        if (userId != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(userId, writer);
        }
        // A null array writes nothing, and null elements are dropped one by one. For example,
        // ["a", null, "b"] produces two field-2 entries and reads back as ["a", "b"], so element
        // positions can shift.
        string[] roles = value.Roles;
        if (roles != null) {
            foreach (string role in roles) {
                if (role != null) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(role, writer);
                }
            }
        }
        Catapult.Protocol.ContentTargeting targeting = value.ContentTargeting;
        if (targeting != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            // The token from StartSubItem must be closed by EndSubItem after the nested Write,
            // which is how the nested ContentTargeting is framed as one length-delimited field 3.
            SubItemToken token = ProtoWriter.StartSubItem(targeting, writer);
            Write(targeting, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        string[] identityTypes = value.IdentityTypes;
        if (identityTypes != null) {
            foreach (string identityType in identityTypes) {
                if (identityType != null) {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                    ProtoWriter.WriteString(identityType, writer);
                }
            }
        }
        string analyticsId = value.AnalyticsId;
        if (analyticsId != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoWriter.WriteString(analyticsId, writer);
        }
        // Each dictionary entry becomes its own field-6 sub-message, with the key as field 1 and
        // the value as field 2. A null or empty key or value is left out of the entry entirely.
        // Read then defaults a missing part to "", so an entry ("k", null) comes back as ("k",
        // "").
        Dictionary<string, string> extraIdentities = value.ExtraIdentities;
        if (extraIdentities != null) {
            foreach (KeyValuePair<string, string> entry in extraIdentities) {
                ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                if (!string.IsNullOrEmpty(entry.Key)) {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    ProtoWriter.WriteString(entry.Key, writer);
                }
                if (!string.IsNullOrEmpty(entry.Value)) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(entry.Value, writer);
                }
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Uses the same entry layout as ExtraIdentities, but under field 7.
        Dictionary<string, string> additionalProperties = value.AdditionalProperties;
        if (additionalProperties != null) {
            foreach (KeyValuePair<string, string> entry in additionalProperties) {
                ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                if (!string.IsNullOrEmpty(entry.Key)) {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    ProtoWriter.WriteString(entry.Key, writer);
                }
                if (!string.IsNullOrEmpty(entry.Value)) {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    ProtoWriter.WriteString(entry.Value, writer);
                }
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
    /// <summary>
    /// When value is non-null, fields are merged into that same instance and it is returned.
    /// Singular fields are overwritten, repeated fields are appended and dictionary entries are
    /// added. The loop stops when ReadFieldHeader returns 0 at the end of the message or the
    /// enclosing sub-item.
    /// </summary>
    private static Catapult.Protocol.Headers.UserSessionHeader Read(Catapult.Protocol.Headers.UserSessionHeader value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            // The object is created only once a field actually arrives. GetUninitializedObject
            // skips constructors and field initializers, so members not present on the wire stay
            // at their default values. NoteObject registers the new instance with the reader
            // before any member is read.
            if (value == null) {
                value = (Catapult.Protocol.Headers.UserSessionHeader)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Headers.UserSessionHeader));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
            case 1: {
                string userId = reader.ReadString();
                // If field 1 appears more than once, each occurrence overwrites the last, so the
                // final one wins, as for any singular protobuf field.
                if (userId != null) {
                    value.UserId = userId;
                }
                break;
            }
            case 2: {
                // Consecutive field-2 entries are gathered in one pass. After each string,
                // TryReadFieldHeader consumes the next header only if it carries the same field
                // number. Otherwise it leaves the header for the outer loop. A later, non-adjacent
                // field 2 re-enters this case and appends again.
                string[] existingRoles = value.Roles;
                List<string> addedRoles = new List<string>();
                int rolesField = reader.FieldNumber;
                do {
                    addedRoles.Add(reader.ReadString());
                } while (reader.TryReadFieldHeader(rolesField));
                // A new array is built rather than the old one being resized. Existing items come
                // first and new ones follow. For example, existing ["a"] plus wire entries "b" and
                // "c" gives a length-3 array ["a", "b", "c"].
                int existingCount = existingRoles == null ? 0 : existingRoles.Length;
                string[] roles = new string[existingCount + addedRoles.Count];
                if (existingCount != 0) {
                    existingRoles.CopyTo(roles, 0);
                }
                addedRoles.CopyTo(roles, existingCount);
                value.Roles = roles;
                break;
            }
            case 3: {
                // The current ContentTargeting is passed in so the nested fields merge into it
                // instead of replacing it. The sub-item token bounds the nested read, so the inner
                // loop ends at the child's length and not at the end of the outer message.
                Catapult.Protocol.ContentTargeting existing = value.ContentTargeting;
                SubItemToken token = ProtoReader.StartSubItem(reader);
                Catapult.Protocol.ContentTargeting targeting = Read(existing, reader);
                ProtoReader.EndSubItem(token, reader);
                if (targeting != null) {
                    value.ContentTargeting = targeting;
                }
                break;
            }
            case 4: {
                string[] existingTypes = value.IdentityTypes;
                List<string> addedTypes = new List<string>();
                // typesField is captured from the reader and is 4 here. The loop and the array
                // merge mirror the Roles case.
                int typesField = reader.FieldNumber;
                do {
                    addedTypes.Add(reader.ReadString());
                } while (reader.TryReadFieldHeader(typesField));
                int existingCount = existingTypes == null ? 0 : existingTypes.Length;
                string[] identityTypes = new string[existingCount + addedTypes.Count];
                if (existingCount != 0) {
                    existingTypes.CopyTo(identityTypes, 0);
                }
                addedTypes.CopyTo(identityTypes, existingCount);
                value.IdentityTypes = identityTypes;
                break;
            }
            case 5: {
                string analyticsId = reader.ReadString();
                if (analyticsId != null) {
                    value.AnalyticsId = analyticsId;
                }
                break;
            }
            case 6: {
                // An existing dictionary is reused, so entries from earlier field-6 groups, or
                // those already on a passed-in instance, are kept.
                Dictionary<string, string> extraIdentities = value.ExtraIdentities;
                if (extraIdentities == null) {
                    extraIdentities = new Dictionary<string, string>();
                }
                do {
                    // Key and value start as "" so that an entry missing either part, as the
                    // writer produces for empty or null strings, still yields a usable pair.
                    string key = "";
                    string item = "";
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    int entryField;
                    // Reads the fields of one entry sub-message until its end. Fields other than 1
                    // and 2 are skipped, and a repeated key or value field inside one entry keeps
                    // its last occurrence.
                    while ((entryField = reader.ReadFieldHeader()) > 0) {
                        if (entryField == 1) {
                            key = reader.ReadString();
                        } else if (entryField == 2) {
                            item = reader.ReadString();
                        } else {
                            reader.SkipField();
                        }
                    }
                    ProtoReader.EndSubItem(token, reader);
                    // Assigning through the indexer means a duplicate key replaces the earlier
                    // value instead of throwing. For example, two entries with key "k" and values
                    // "1" then "2" leave "k" mapped to "2".
                    extraIdentities[key] = item;
                } while (reader.TryReadFieldHeader(6));
                // This assignment is needed when the dictionary was created above. It is harmless
                // when the existing one was reused.
                value.ExtraIdentities = extraIdentities;
                break;
            }
            case 7: {
                // Same entry handling as case 6, applied to field 7 and AdditionalProperties.
                Dictionary<string, string> additionalProperties = value.AdditionalProperties;
                if (additionalProperties == null) {
                    additionalProperties = new Dictionary<string, string>();
                }
                do {
                    string key = "";
                    string item = "";
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    int entryField;
                    while ((entryField = reader.ReadFieldHeader()) > 0) {
                        if (entryField == 1) {
                            key = reader.ReadString();
                        } else if (entryField == 2) {
                            item = reader.ReadString();
                        } else {
                            reader.SkipField();
                        }
                    }
                    ProtoReader.EndSubItem(token, reader);
                    additionalProperties[key] = item;
                } while (reader.TryReadFieldHeader(7));
                value.AdditionalProperties = additionalProperties;
                break;
            }
            // Unrecognised field numbers are consumed and discarded, so messages carrying extra
            // fields still read without error.
            default:
                reader.SkipField();
                break;
            }
        }
        // An empty message never enters the loop, so a new instance is made here. As a result this
        // method never returns null; a non-null value passed in with no fields on the wire comes
        // back unchanged.
        if (value == null) {
            value = (Catapult.Protocol.Headers.UserSessionHeader)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Headers.UserSessionHeader));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Only checks the runtime type and writes no fields, so a KeepAliveMessage encodes as an empty
    /// message.
    /// </summary>
    private static void Write(Catapult.Protocol.KeepAliveMessage value, ProtoWriter writer) {
        if (value.GetType() != typeof(Catapult.Protocol.KeepAliveMessage)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.KeepAliveMessage), value.GetType());
        }
    }
    /// <summary>
    /// Every incoming field is skipped. The instance is created on the first header or after the
    /// loop, so a non-null KeepAliveMessage is always returned.
    /// </summary>
    private static Catapult.Protocol.KeepAliveMessage Read(Catapult.Protocol.KeepAliveMessage value, ProtoReader reader) {
        while (reader.ReadFieldHeader() > 0) {
            if (value == null) {
                value = (Catapult.Protocol.KeepAliveMessage)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.KeepAliveMessage));
                ProtoReader.NoteObject(value, reader);
            }
            reader.SkipField();
        }
        if (value == null) {
            value = (Catapult.Protocol.KeepAliveMessage)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.KeepAliveMessage));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Writes the single Error member as a nested sub-item at field 1, delegating its contents to
    /// the ErrorDescription overload, and writes nothing when Error is null.
    /// </summary>
    private static void Write(Catapult.Protocol.Result value, ProtoWriter writer) {
        if (value.GetType() != typeof(Catapult.Protocol.Result)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Result), value.GetType());
        }
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Merges a nested ErrorDescription at field 1 into any existing Error and skips all other
    /// fields.
    /// </summary>
    private static Catapult.Protocol.Result Read(Catapult.Protocol.Result value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Catapult.Protocol.Result)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result));
                ProtoReader.NoteObject(value, reader);
            }
            if (field == 1) {
                Catapult.Protocol.Internal.ErrorDescription existing = value.Error;
                SubItemToken token = ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existing, reader);
                ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    value.Error = error;
                }
                // The continue bypasses the SkipField below. That field has already been consumed,
                // and skipping it again would swallow the next field's bytes.
                continue;
            }
            reader.SkipField();
        }
        if (value == null) {
            value = (Catapult.Protocol.Result)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Result));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// There is no runtime type check here, unlike the Result overload. Any instance passed as
    /// ErrorMessage is written with only its Error member at field 1.
    /// </summary>
    private static void Write(Catapult.Protocol.Internal.ErrorMessage value, ProtoWriter writer) {
        Catapult.Protocol.Internal.ErrorDescription error = value.Error;
        if (error != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(error, writer);
            Write(error, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Has the same shape as the Result reader: field 1 is merged through the ErrorDescription
    /// overload, other fields are skipped and a non-null instance is returned even for empty input.
    /// </summary>
    private static Catapult.Protocol.Internal.ErrorMessage Read(Catapult.Protocol.Internal.ErrorMessage value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Catapult.Protocol.Internal.ErrorMessage)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Internal.ErrorMessage));
                ProtoReader.NoteObject(value, reader);
            }
            if (field == 1) {
                Catapult.Protocol.Internal.ErrorDescription existing = value.Error;
                SubItemToken token = ProtoReader.StartSubItem(reader);
                Catapult.Protocol.Internal.ErrorDescription error = Read(existing, reader);
                ProtoReader.EndSubItem(token, reader);
                if (error != null) {
                    value.Error = error;
                }
                continue;
            }
            reader.SkipField();
        }
        if (value == null) {
            value = (Catapult.Protocol.Internal.ErrorMessage)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Internal.ErrorMessage));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Writes nothing and performs no type check, so a Heartbeat always encodes as an empty
    /// message.
    /// </summary>
    private static void Write(Catapult.Protocol.Internal.Heartbeat value, ProtoWriter writer) {
    }
    /// <summary>
    /// Discards every field and only ensures an instance exists, either created on the first header
    /// or after an empty read.
    /// </summary>
    private static Catapult.Protocol.Internal.Heartbeat Read(Catapult.Protocol.Internal.Heartbeat value, ProtoReader reader) {
        while (reader.ReadFieldHeader() > 0) {
            if (value == null) {
                value = (Catapult.Protocol.Internal.Heartbeat)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Internal.Heartbeat));
                ProtoReader.NoteObject(value, reader);
            }
            reader.SkipField();
        }
        if (value == null) {
            value = (Catapult.Protocol.Internal.Heartbeat)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Internal.Heartbeat));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Writes the four scalar strings at fields 1 to 4, the repeated UserSegments at field 5 and
    /// ContentBranch at field 6, in field-number order. Null members are omitted.
    /// </summary>
    private static void Write(Catapult.Protocol.ContentTargeting value, ProtoWriter writer) {
        if (value.GetType() != typeof(Catapult.Protocol.ContentTargeting)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.ContentTargeting), value.GetType());
        }
        string contentVersion = value.ContentVersion;
        if (contentVersion != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(contentVersion, writer);
        }
        string clientVersion = value.ClientVersion;
        if (clientVersion != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(clientVersion, writer);
        }
        string platform = value.Platform;
        if (platform != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(platform, writer);
        }
        string contentETag = value.ContentETag;
        if (contentETag != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(contentETag, writer);
        }
        // A null array writes nothing and null entries are dropped, so the array read back can be
        // shorter than the one written.
        string[] userSegments = value.UserSegments;
        if (userSegments != null) {
            foreach (string segment in userSegments) {
                if (segment != null) {
                    ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                    ProtoWriter.WriteString(segment, writer);
                }
            }
        }
        string contentBranch = value.ContentBranch;
        if (contentBranch != null) {
            ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
            ProtoWriter.WriteString(contentBranch, writer);
        }
    }
    /// <summary>
    /// Shared by the UserSessionHeader field 3 and the Message body. Those callers pass their
    /// current ContentTargeting, so this overload merges into it and only allocates one when none
    /// exists.
    /// </summary>
    private static Catapult.Protocol.ContentTargeting Read(Catapult.Protocol.ContentTargeting value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Catapult.Protocol.ContentTargeting)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.ContentTargeting));
                ProtoReader.NoteObject(value, reader);
            }
            switch (field) {
            case 1: {
                // This singular string, like those in cases 2, 3, 4 and 6, is replaced by each
                // later occurrence, so the last one on the wire is kept.
                string contentVersion = reader.ReadString();
                if (contentVersion != null) {
                    value.ContentVersion = contentVersion;
                }
                break;
            }
            case 2: {
                string clientVersion = reader.ReadString();
                if (clientVersion != null) {
                    value.ClientVersion = clientVersion;
                }
                break;
            }
            case 3: {
                string platform = reader.ReadString();
                if (platform != null) {
                    value.Platform = platform;
                }
                break;
            }
            case 4: {
                string contentETag = reader.ReadString();
                if (contentETag != null) {
                    value.ContentETag = contentETag;
                }
                break;
            }
            case 5: {
                // Consecutive field-5 entries are collected through TryReadFieldHeader and
                // appended after any existing segments. For example, existing ["x"] plus wire "y"
                // becomes ["x", "y"].
                string[] existingSegments = value.UserSegments;
                List<string> addedSegments = new List<string>();
                int segmentsField = reader.FieldNumber;
                do {
                    addedSegments.Add(reader.ReadString());
                } while (reader.TryReadFieldHeader(segmentsField));
                int existingCount = existingSegments == null ? 0 : existingSegments.Length;
                string[] userSegments = new string[existingCount + addedSegments.Count];
                if (existingCount != 0) {
                    existingSegments.CopyTo(userSegments, 0);
                }
                addedSegments.CopyTo(userSegments, existingCount);
                value.UserSegments = userSegments;
                break;
            }
            case 6: {
                string contentBranch = reader.ReadString();
                if (contentBranch != null) {
                    value.ContentBranch = contentBranch;
                }
                break;
            }
            default:
                reader.SkipField();
                break;
            }
        }
        if (value == null) {
            value = (Catapult.Protocol.ContentTargeting)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.ContentTargeting));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// Wraps a ContentTargeting body at field 1 as a nested sub-item and rejects any runtime
    /// subtype of this exact generic instantiation.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting> value, ProtoWriter writer) {
        if (value.GetType() != typeof(Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting>)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting>), value.GetType());
        }
        Catapult.Protocol.ContentTargeting body = value.Body;
        if (body != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(body, writer);
            Write(body, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Merges field 1 into the existing Body through the ContentTargeting reader and skips every
    /// other field.
    /// </summary>
    private static Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting> Read(Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting> value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting>));
                ProtoReader.NoteObject(value, reader);
            }
            if (field == 1) {
                Catapult.Protocol.ContentTargeting existing = value.Body;
                SubItemToken token = ProtoReader.StartSubItem(reader);
                Catapult.Protocol.ContentTargeting body = Read(existing, reader);
                ProtoReader.EndSubItem(token, reader);
                if (body != null) {
                    value.Body = body;
                }
                // The continue skips the SkipField at the bottom of the loop, because the body's
                // bytes have already been consumed.
                continue;
            }
            reader.SkipField();
        }
        if (value == null) {
            value = (Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Catapult.Protocol.ContentTargeting>));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
    /// <summary>
    /// The surrogate carries its value only as a string at field 1. The string is written exactly
    /// as held, with no parsing or formatting here, and is omitted when null.
    /// </summary>
    private static void Write(Catapult.Protocol.DateTimeOffsetSurrogate value, ProtoWriter writer) {
        if (value.GetType() != typeof(Catapult.Protocol.DateTimeOffsetSurrogate)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.DateTimeOffsetSurrogate), value.GetType());
        }
        string dateTimeOffset = value.DateTimeOffsetString;
        if (dateTimeOffset != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(dateTimeOffset, writer);
        }
    }
    /// <summary>
    /// Reads field 1 back into DateTimeOffsetString, so a later occurrence overwrites an earlier
    /// one, and other fields are skipped. No parsing of the string happens here.
    /// </summary>
    private static Catapult.Protocol.DateTimeOffsetSurrogate Read(Catapult.Protocol.DateTimeOffsetSurrogate value, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (value == null) {
                value = (Catapult.Protocol.DateTimeOffsetSurrogate)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.DateTimeOffsetSurrogate));
                ProtoReader.NoteObject(value, reader);
            }
            if (field == 1) {
                string dateTimeOffset = reader.ReadString();
                if (dateTimeOffset != null) {
                    value.DateTimeOffsetString = dateTimeOffset;
                }
                continue;
            }
            reader.SkipField();
        }
        if (value == null) {
            value = (Catapult.Protocol.DateTimeOffsetSurrogate)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.DateTimeOffsetSurrogate));
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }
}
