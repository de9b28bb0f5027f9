/*
 * Encodes and decodes protobuf messages for several Result wrappers, for a message type with no
 * fields and for a Message wrapper, using one Read and one Write overload per type on a TypeModel.
 * Each Result wrapper carries its body as field 1 and an ErrorDescription as field 2. Nested
 * values are framed by StartSubItem and EndSubItem tokens, which must be paired around the
 * matching Read or Write call. The overloads call each other by static type, so writing a Result
 * recurses into the body's own Write and reading one recurses into the body's Read. Reads merge
 * into any instance passed in, and when given null they create one without running constructors.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Catapult.Protocol.Internal;
using System.Runtime.CompilerServices;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
    /// <summary>
    /// Decodes a Result of SyncEntitlementsForXboxCommand from the current message and merges into
    /// obj when it is not null. The returned instance is never null, even for zero-length input,
    /// because every path creates one before returning. Field 1 fills Body, field 2 fills Error,
    /// and any other field number is skipped.
    /// </summary>
    private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand> obj, ProtoReader source)
    {
        int field;
        // ReadFieldHeader returns the next field number, and 0 once the end of the current message
        // or sub-item is reached, which ends the loop. Inside a sub-item the reader stops at the
        // length limit set by StartSubItem.
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        // The instance is created lazily on the first field, so a caller-supplied
                        // obj is kept and filled in place rather than replaced.
                        if (obj == null)
                        {
                            // GetUninitializedObject allocates without running any constructor, so
                            // field initializers of the Result type do not run and unset members
                            // stay at their zero or null defaults.
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>));
                            // NoteObject registers the new instance with the reader for its object
                            // tracking before any nested data is read. Every creation branch in
                            // these readers calls it right after creation.
                            ProtoReader.NoteObject(obj, source);
                        }
                        // The current Body is handed to the nested Read so that a repeated field 1
                        // merges into the body already read instead of discarding it. For example,
                        // two field-1 entries that each set a different member of the command
                        // leave both members set.
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand value1 = obj.Body;
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand obj_value1;
                        {
                            // StartSubItem reads the length prefix and limits the reader to that
                            // many bytes. For example, header 0x0A followed by length 0x05
                            // confines the nested Read to the next five bytes. The returned token
                            // must go to EndSubItem after the nested Read.
                            SubItemToken token_value1 = ProtoReader.StartSubItem(source);
                            // Overload resolution picks the Read for the body's static type. It
                            // returns the merged body, or a new one when value1 was null.
                            obj_value1 = Read(value1, source);
                            // EndSubItem takes the token from StartSubItem and restores the outer
                            // length limit, so the loop resumes at the header that follows the
                            // nested message.
                            ProtoReader.EndSubItem(token_value1, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand value = obj_value1;
                        // Body is replaced only by a non-null result, so this step never clears an
                        // existing body.
                        if (value != null) obj.Body = value;
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        // The existing Error is passed in for the same reason as Body, so repeated
                        // field 2 entries merge into one ErrorDescription.
                        global::Catapult.Protocol.Internal.ErrorDescription value3 = obj.Error;
                        global::Catapult.Protocol.Internal.ErrorDescription obj_value3;
                        {
                            SubItemToken token_value3 = ProtoReader.StartSubItem(source);
                            obj_value3 = Read(value3, source);
                            ProtoReader.EndSubItem(token_value3, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value2 = obj_value3;
                        if (value2 != null) obj.Error = value2;
                        continue;
                    }
            }
            // Any field number other than 1 or 2 falls through to here. The instance is still
            // created, so input that holds only unknown fields yields an object, not null.
            if (obj == null)
            {
                obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>));
                ProtoReader.NoteObject(obj, source);
            }
            // SkipField discards the unknown field's payload according to its wire type, which
            // keeps the reader aligned on the next header.
            source.SkipField();
        }
        // Reached when the input had no fields at all, such as a zero-length sub-item. An empty
        // Result is returned with Body and Error at their defaults.
        if (obj == null)
        {
            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Encodes a Result of SyncEntitlementsResult. obj must be non-null because its members are
    /// read without a check. A null Body or Error writes nothing, so a Result with both null
    /// encodes as zero bytes.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult> obj, ProtoWriter dest)
    {
        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult value = obj.Body;
        if (value != null)
        {
            // Field 1 with WireType.String is length-delimited. Its header byte is (1 << 3) | 2 =
            // 0x0A, followed by the body's length and then its bytes.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            // StartSubItem reserves room for the length prefix, and EndSubItem fills it in once
            // the body's size is known. The Write call between them must emit the whole body.
            SubItemToken token1 = ProtoWriter.StartSubItem(value, dest);
            Write(value, dest);
            ProtoWriter.EndSubItem(token1, dest);
        }
        // Error is written after Body as field 2, with header byte (2 << 3) | 2 = 0x12. A reader
        // accepts the two fields in either order because Read dispatches on the field number.
        global::Catapult.Protocol.Internal.ErrorDescription value1 = obj.Error;
        if (value1 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            SubItemToken token2 = ProtoWriter.StartSubItem(value1, dest);
            Write(value1, dest);
            ProtoWriter.EndSubItem(token2, dest);
        }
    }
    /// <summary>
    /// Decodes a Result of SyncEntitlementsResult with the same field layout and merge rules as the
    /// Xbox command reader above. Field 1 merges into the existing Body, field 2 merges into the
    /// existing Error, other fields are skipped, and a non-null instance is always returned.
    /// </summary>
    private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult value1 = obj.Body;
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult obj_value1;
                        {
                            SubItemToken token_value1 = ProtoReader.StartSubItem(source);
                            obj_value1 = Read(value1, source);
                            ProtoReader.EndSubItem(token_value1, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult value = obj_value1;
                        // As in the other readers, a null from the nested Read leaves the previous
                        // Body untouched.
                        if (value != null) obj.Body = value;
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value3 = obj.Error;
                        global::Catapult.Protocol.Internal.ErrorDescription obj_value3;
                        {
                            SubItemToken token_value3 = ProtoReader.StartSubItem(source);
                            obj_value3 = Read(value3, source);
                            ProtoReader.EndSubItem(token_value3, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value2 = obj_value3;
                        if (value2 != null) obj.Error = value2;
                        continue;
                    }
            }
            if (obj == null)
            {
                obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>));
                ProtoReader.NoteObject(obj, source);
            }
            // An unknown field is skipped only after the instance exists, so the result is the
            // same Result whether or not unknown fields came before the known ones.
            source.SkipField();
        }
        if (obj == null)
        {
            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsResult>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Encodes a Result of SyncEpicEntitlementsForThirdPartyPlatformCommand. Like the other Result
    /// writers, it omits null members and does not compare obj's runtime type, so a derived Result
    /// instance is written with only these two fields.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand> obj, ProtoWriter dest)
    {
        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand value = obj.Body;
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token1 = ProtoWriter.StartSubItem(value, dest);
            Write(value, dest);
            ProtoWriter.EndSubItem(token1, dest);
        }
        global::Catapult.Protocol.Internal.ErrorDescription value1 = obj.Error;
        if (value1 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            SubItemToken token2 = ProtoWriter.StartSubItem(value1, dest);
            Write(value1, dest);
            ProtoWriter.EndSubItem(token2, dest);
        }
    }
    /// <summary>
    /// Decodes the same Result shape for SyncEpicEntitlementsForThirdPartyPlatformCommand. Field 1
    /// is merged through the body's own Read overload inside a length-limited sub-item.
    /// </summary>
    private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand value1 = obj.Body;
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand obj_value1;
                        {
                            SubItemToken token_value1 = ProtoReader.StartSubItem(source);
                            obj_value1 = Read(value1, source);
                            ProtoReader.EndSubItem(token_value1, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand value = obj_value1;
                        if (value != null) obj.Body = value;
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value3 = obj.Error;
                        global::Catapult.Protocol.Internal.ErrorDescription obj_value3;
                        {
                            SubItemToken token_value3 = ProtoReader.StartSubItem(source);
                            obj_value3 = Read(value3, source);
                            ProtoReader.EndSubItem(token_value3, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value2 = obj_value3;
                        if (value2 != null) obj.Error = value2;
                        continue;
                    }
            }
            if (obj == null)
            {
                obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>));
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        // When no header was read, a fresh Result is returned here, so callers never need a null
        // check on the result.
        if (obj == null)
        {
            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncEpicEntitlementsForThirdPartyPlatformCommand>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Encodes a Result whose body is the SyncPointType enum. Unlike the writers for
    /// reference-typed bodies, this one writes field 1 unconditionally, so even the zero value is
    /// emitted.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType> obj, ProtoWriter dest)
    {
        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType value = obj.Body;
        // Field 1 uses WireType.Variant here instead of String because the enum is written as a
        // plain varint integer, not as a nested message.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
        // The enum is cast to int. For example, a value of 3 encodes as the bytes 0x08 0x03: the
        // header (1 << 3) | 0 = 0x08, then the varint 3. Under protobuf's int32 encoding, a
        // negative value takes ten varint bytes.
        ProtoWriter.WriteInt32((int)value, dest);
        global::Catapult.Protocol.Internal.ErrorDescription value1 = obj.Error;
        if (value1 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            SubItemToken token2 = ProtoWriter.StartSubItem(value1, dest);
            Write(value1, dest);
            ProtoWriter.EndSubItem(token2, dest);
        }
    }
    /// <summary>
    /// Decodes a Result of SyncPointType. Field 1 is read as a varint straight into Body with no
    /// sub-item framing, while field 2 is handled as in the other Result readers.
    /// </summary>
    private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        // Any int32 on the wire is cast to the enum, including numbers with no
                        // named member, so callers cannot assume Body holds one of the declared
                        // values.
                        global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType value1 = (global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)source.ReadInt32();
                        // Body is assigned unconditionally, so when field 1 repeats, the last
                        // value read wins; a scalar is not merged.
                        obj.Body = value1;
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        // Error still arrives as a length-delimited sub-message and merges into
                        // any Error already present.
                        global::Catapult.Protocol.Internal.ErrorDescription value3 = obj.Error;
                        global::Catapult.Protocol.Internal.ErrorDescription obj_value3;
                        {
                            SubItemToken token_value3 = ProtoReader.StartSubItem(source);
                            obj_value3 = Read(value3, source);
                            ProtoReader.EndSubItem(token_value3, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value2 = obj_value3;
                        if (value2 != null) obj.Error = value2;
                        continue;
                    }
            }
            if (obj == null)
            {
                obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>));
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null)
        {
            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Encodes a Result of GenerateDebugStringCommand in the same two-field layout: the body as
    /// length-delimited field 1 when non-null, and Error as field 2 when non-null.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand> obj, ProtoWriter dest)
    {
        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand value = obj.Body;
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token1 = ProtoWriter.StartSubItem(value, dest);
            Write(value, dest);
            ProtoWriter.EndSubItem(token1, dest);
        }
        global::Catapult.Protocol.Internal.ErrorDescription value1 = obj.Error;
        if (value1 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            SubItemToken token2 = ProtoWriter.StartSubItem(value1, dest);
            Write(value1, dest);
            ProtoWriter.EndSubItem(token2, dest);
        }
    }
    /// <summary>
    /// Decodes a Result of GenerateDebugStringCommand. Reading starts from whatever obj holds, so
    /// passing an existing Result merges the incoming fields into it.
    /// </summary>
    private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand value1 = obj.Body;
                        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand obj_value1;
                        {
                            SubItemToken token_value1 = ProtoReader.StartSubItem(source);
                            obj_value1 = Read(value1, source);
                            ProtoReader.EndSubItem(token_value1, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand value = obj_value1;
                        if (value != null) obj.Body = value;
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value3 = obj.Error;
                        global::Catapult.Protocol.Internal.ErrorDescription obj_value3;
                        {
                            SubItemToken token_value3 = ProtoReader.StartSubItem(source);
                            obj_value3 = Read(value3, source);
                            ProtoReader.EndSubItem(token_value3, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value2 = obj_value3;
                        if (value2 != null) obj.Error = value2;
                        continue;
                    }
            }
            if (obj == null)
            {
                obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>));
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null)
        {
            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringCommand>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Encodes a Result of GenerateDebugStringResponse. Writing Body before Error gives the same
    /// byte order as the other Result writers: 0x0A, length and body bytes, then 0x12, length and
    /// error bytes.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse> obj, ProtoWriter dest)
    {
        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse value = obj.Body;
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token1 = ProtoWriter.StartSubItem(value, dest);
            Write(value, dest);
            ProtoWriter.EndSubItem(token1, dest);
        }
        global::Catapult.Protocol.Internal.ErrorDescription value1 = obj.Error;
        if (value1 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            SubItemToken token2 = ProtoWriter.StartSubItem(value1, dest);
            Write(value1, dest);
            ProtoWriter.EndSubItem(token2, dest);
        }
    }
    /// <summary>
    /// Decodes a Result of GenerateDebugStringResponse. On zero-length input it returns a new
    /// Result whose Body and Error are both null.
    /// </summary>
    private static global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse> Read(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse> obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse value1 = obj.Body;
                        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse obj_value1;
                        {
                            SubItemToken token_value1 = ProtoReader.StartSubItem(source);
                            obj_value1 = Read(value1, source);
                            ProtoReader.EndSubItem(token_value1, source);
                        }
                        global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse value = obj_value1;
                        if (value != null) obj.Body = value;
                        continue;
                    }
                case 2:
                    {
                        if (obj == null)
                        {
                            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>));
                            ProtoReader.NoteObject(obj, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value3 = obj.Error;
                        global::Catapult.Protocol.Internal.ErrorDescription obj_value3;
                        {
                            SubItemToken token_value3 = ProtoReader.StartSubItem(source);
                            obj_value3 = Read(value3, source);
                            ProtoReader.EndSubItem(token_value3, source);
                        }
                        global::Catapult.Protocol.Internal.ErrorDescription value2 = obj_value3;
                        if (value2 != null) obj.Error = value2;
                        continue;
                    }
            }
            if (obj == null)
            {
                obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>));
                ProtoReader.NoteObject(obj, source);
            }
            source.SkipField();
        }
        if (obj == null)
        {
            obj = (global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>)BclHelpers.GetUninitializedObject(typeof(global::Catapult.Protocol.Result<global::FallGuys.Gateway.Protocol.Client.Debug.GenerateDebugStringResponse>));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Encodes InitializePlayerStateCommand, which contributes no fields. As a sub-item it
    /// therefore appears with a zero length, for example 0x0A 0x00 when it is field 1 of its
    /// Message wrapper.
    /// </summary>
    private static void Write(global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand obj, ProtoWriter dest)
    {
        // The exact-type comparison rejects any subclass instance, so a derived object makes
        // ThrowUnexpectedSubtype raise an exception instead of being written as an empty message.
        if (obj.GetType() != typeof(global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand), obj.GetType());
        }
    }
    /// <summary>
    /// Decodes InitializePlayerStateCommand, which has no known fields, so every field present is
    /// skipped. The result is an instance created without a constructor, unless obj was supplied.
    /// </summary>
    private static global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand Read(global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand obj, ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0)
        {
            // The instance is created on the first field even though that field is then skipped,
            // which matches the other readers and keeps the caller's obj when one is given.
            if (obj == null)
            {
                obj = (global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand));
                ProtoReader.NoteObject(obj, source);
            }
            // Every field, whatever its number, is consumed here by wire type, so data written by
            // a type with more fields still reads without error.
            source.SkipField();
        }
        // For the usual zero-length payload the loop body never runs, and the instance is created
        // here.
        if (obj == null)
        {
            obj = (global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand)BclHelpers.GetUninitializedObject(typeof(global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand));
            ProtoReader.NoteObject(obj, source);
        }
        return obj;
    }
    /// <summary>
    /// Encodes a Message wrapper around InitializePlayerStateCommand that carries only the body as
    /// field 1. Unlike the Result writers, it has no field 2.
    /// </summary>
    private static void Write(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand> obj, ProtoWriter dest)
    {
        // The wrapper's exact type is checked in the same way as the body's, so a subclass of this
        // Message type throws.
        if (obj.GetType() != typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Catapult.Protocol.Message<global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand>), obj.GetType());
        }
        global::FallGuys.Player.Protocol.Client.InitializePlayerStateCommand value = obj.Body;
        // A null Body writes nothing, so the whole wrapper then encodes as zero bytes. A non-null
        // body, though it has no fields, still writes the two bytes 0x0A 0x00.
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token1 = ProtoWriter.StartSubItem(value, dest);
            Write(value, dest);
            ProtoWriter.EndSubItem(token1, dest);
        }
    }
}
