public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel {
private static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand obj, ProtoBuf.ProtoWriter dest) {
    // The comparison is exact rather than an is-check, so an instance of any subclass goes to
    // ThrowUnexpectedSubtype instead of being written with only the base fields, which would drop
    // whatever the subclass adds. GetType is called on obj first, so obj must not be null here.
    if(obj.GetType() != typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)) ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand), obj.GetType());
    // Field 1 uses wire type String, which is a varint length followed by UTF-8 bytes.
    // WriteFieldHeader must come just before WriteString because the header's wire type tells any
    // reader how to parse or skip the value that follows. A null property produces no bytes at
    // all, and the matching Read then leaves that property untouched.
    string v0 = obj.XstsToken;
    if(v0 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v0, dest);
    }
    // Each string field repeats the same null-guarded pattern with its own field number. These
    // numbers must match the case labels in Read below: changing one side alone makes the other
    // side treat the value as unknown and skip it.
    string v1 = obj.Sandbox;
    if(v1 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v1, dest);
    }
    string v2 = obj.CurrencyCode;
    if(v2 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v2, dest);
    }
    string v3 = obj.StoreId;
    if(v3 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v3, dest);
    }
    string v4 = obj.StorefrontId;
    if(v4 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v4, dest);
    }
    string v5 = obj.SectionId;
    if(v5 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v5, dest);
    }
    string v6 = obj.IapId;
    if(v6 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v6, dest);
    }
    string v7 = obj.StoreSessionId;
    if(v7 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v7, dest);
    }
    // There is no null or default check here because the enum is a value type. Field 9 is
    // therefore present in every encoded command, even when its value is 0. Casting to int and
    // using Variant encoding means a negative member would take ten bytes on the wire, since
    // protobuf sign-extends negative int32 varints to 64 bits.
    FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType v8 = obj.SyncPoint;
    ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32((int)v8, dest);
    // Fields are written in ascending number order. The Read method below does not depend on this,
    // because it dispatches on each tag as it arrives.
    string v9 = obj.BundleId;
    if(v9 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v9, dest);
    }
    string v10 = obj.CostDisplayLocal;
    if(v10 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v10, dest);
    }
    string v11 = obj.CostUsd;
    if(v11 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v11, dest);
    }
    string v12 = obj.CurrencyDisplayLocal;
    if(v12 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v12, dest);
    }
    string v13 = obj.EntryPoint;
    if(v13 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v13, dest);
    }
}
/// <summary>
/// Deserializes a command or merges one into an existing instance. When obj is passed in non-null,
/// fields found in the stream overwrite its properties and every other property keeps its current
/// value; when obj is null, an instance is created on first need. The loop runs until
/// ReadFieldHeader returns 0, at the end of the stream or at the end of the sub-item opened by the
/// wrapper's Read. A tag seen twice overwrites: field 3 read as "A" then "B" leaves that property
/// as "B".
/// </summary>
private static FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand Read(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand obj, ProtoBuf.ProtoReader source) {
    int tag;
    while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
        case 1:
            if(obj == null) {
                // GetUninitializedObject builds the instance without running any constructor or
                // field initializer, so every property starts at null or zero. Only fields
                // actually on the wire get values, and defaults set in a constructor never apply.
                // Creation sits inside each case so the object exists before the first assignment,
                // whichever tag arrives first.
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                // NoteObject records the fresh instance with the reader before its fields are
                // filled. This runs at most once per call, because obj is non-null afterwards and
                // every later case skips this block.
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string xstsToken = source.ReadString();
                // The null test means a null from ReadString can never clear a value already held
                // by a merged instance.
                if(xstsToken != null) obj.XstsToken = xstsToken;
            }
            break;
        case 2:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string sandbox = source.ReadString();
                if(sandbox != null) obj.Sandbox = sandbox;
            }
            break;
        case 3:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string currencyCode = source.ReadString();
                if(currencyCode != null) obj.CurrencyCode = currencyCode;
            }
            break;
        case 4:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string storeId = source.ReadString();
                if(storeId != null) obj.StoreId = storeId;
            }
            break;
        case 5:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string storefrontId = source.ReadString();
                if(storefrontId != null) obj.StorefrontId = storefrontId;
            }
            break;
        case 6:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string sectionId = source.ReadString();
                if(sectionId != null) obj.SectionId = sectionId;
            }
            break;
        case 7:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string iapId = source.ReadString();
                if(iapId != null) obj.IapId = iapId;
            }
            break;
        case 8:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string storeSessionId = source.ReadString();
                if(storeSessionId != null) obj.StoreSessionId = storeSessionId;
            }
            break;
        case 9:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                // The int32 is cast without checking it against the enum's declared members. A
                // number with no named member, say 99, is stored as (SyncPointType)99 and goes
                // back out unchanged through Write. Unlike the string cases there is no null
                // guard, so a present field 9 always overwrites.
                FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPoint = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType)source.ReadInt32();
                obj.SyncPoint = syncPoint;
            }
            break;
        case 10:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string bundleId = source.ReadString();
                if(bundleId != null) obj.BundleId = bundleId;
            }
            break;
        case 11:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string costDisplayLocal = source.ReadString();
                if(costDisplayLocal != null) obj.CostDisplayLocal = costDisplayLocal;
            }
            break;
        case 12:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string costUsd = source.ReadString();
                if(costUsd != null) obj.CostUsd = costUsd;
            }
            break;
        case 13:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string currencyDisplayLocal = source.ReadString();
                if(currencyDisplayLocal != null) obj.CurrencyDisplayLocal = currencyDisplayLocal;
            }
            break;
        case 14:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string entryPoint = source.ReadString();
                if(entryPoint != null) obj.EntryPoint = entryPoint;
            }
            break;
        // Tags this method does not handle, such as any number above 14, land here. The object is
        // still created, so the result is non-null even when every field is unknown.
        default:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            // SkipField uses the wire type from the header to consume exactly the unread value.
            // Without it, the next ReadFieldHeader would parse payload bytes as a header.
            source.SkipField();
            break;
    }
    // Covers a stream with no fields at all: the loop body never runs, yet a fresh instance is
    // still returned, so this Read never returns null.
    if(obj == null) {
        FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand o = (FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand));
        ProtoBuf.ProtoReader.NoteObject(o, source);
        obj = o;
    }
    return obj;
}
/// <summary>
/// Writes the Message wrapper, whose only serialized member is Body at field 1, encoded as a nested
/// length-delimited message. A null Body writes nothing, so the wrapper then encodes to zero bytes.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> obj, ProtoBuf.ProtoWriter dest) {
    if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)) ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>), obj.GetType());
    FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand v0 = obj.Body;
    if(v0 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        // StartSubItem and EndSubItem must bracket the nested Write as a pair; the token lets
        // EndSubItem record the byte length of what the inner call produced. The inner Write
        // resolves to the command overload through the static type of v0.
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(v0, dest);
        Write(v0, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
}
/// <summary>
/// Reads the wrapper, merging into obj when one is given. Field 1 carries the body and other tags
/// are skipped. As with the command's Read, an empty input still yields a new wrapper, though a
/// newly created wrapper's Body stays null because field 1 was never seen.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> obj, ProtoBuf.ProtoReader source) {
    int tag;
    while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
        case 1:
            if(obj == null) {
                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                // The current Body, possibly null, is passed into the inner Read so that a
                // repeated field 1 merges into the same command instead of replacing it. For
                // example, two field-1 entries carrying fields 1 and 2 respectively produce one
                // command with both properties set.
                FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand body = obj.Body;
                // StartSubItem reads the length prefix and limits the reader to that many bytes.
                // That limit is what makes the inner loop's ReadFieldHeader return 0 at the end of
                // the nested message; EndSubItem then checks the position and lifts the limit.
                // Without this pair, the inner Read would consume the wrapper's remaining fields
                // as its own.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                body = Read(body, source);
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                // The inner Read returns a non-null instance on every path, so this assignment
                // happens whenever field 1 is present.
                if(body != null) obj.Body = body;
            }
            break;
        default:
            if(obj == null) {
                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            source.SkipField();
            break;
    }
    if(obj == null) {
        Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.DebugSyncEntitlementsForXboxCommand>));
        ProtoBuf.ProtoReader.NoteObject(o, source);
        obj = o;
    }
    return obj;
}
/// <summary>
/// Writes the entitlement record as three optional strings at fields 1, 2 and 3, each skipped when
/// null, behind the same exact-type check as the command writer.
/// </summary>
private static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement obj, ProtoBuf.ProtoWriter dest) {
    if(obj.GetType() != typeof(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)) ThrowUnexpectedSubtype(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement), obj.GetType());
    string v0 = obj.EntitlementId;
    if(v0 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v0, dest);
    }
    string v1 = obj.EntitlementName;
    if(v1 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v1, dest);
    }
    string v2 = obj.CatalogItemId;
    if(v2 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
        ProtoBuf.ProtoWriter.WriteString(v2, dest);
    }
}
/// <summary>
/// Uses the same merge-or-create loop as the command reader, here for three string fields. Unknown
/// tags are skipped. When no instance is passed in, an empty input yields a record whose three
/// properties are all null.
/// </summary>
private static FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement Read(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement obj, ProtoBuf.ProtoReader source) {
    int tag;
    while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
        case 1:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement o = (FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string entitlementId = source.ReadString();
                // As with the command, a tag repeated in the stream leaves the last value read.
                if(entitlementId != null) obj.EntitlementId = entitlementId;
            }
            break;
        case 2:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement o = (FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string entitlementName = source.ReadString();
                if(entitlementName != null) obj.EntitlementName = entitlementName;
            }
            break;
        case 3:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement o = (FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                string catalogItemId = source.ReadString();
                if(catalogItemId != null) obj.CatalogItemId = catalogItemId;
            }
            break;
        default:
            if(obj == null) {
                FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement o = (FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            source.SkipField();
            break;
    }
    if(obj == null) {
        FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement o = (FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement));
        ProtoBuf.ProtoReader.NoteObject(o, source);
        obj = o;
    }
    return obj;
}
/// <summary>
/// Wraps the entitlement record exactly as the command wrapper does: Body at field 1 as a
/// length-delimited sub-message, omitted when null.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> obj, ProtoBuf.ProtoWriter dest) {
    if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)) ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>), obj.GetType());
    FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement v0 = obj.Body;
    if(v0 != null) {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(v0, dest);
        Write(v0, dest);
        ProtoBuf.ProtoWriter.EndSubItem(token, dest);
    }
}
/// <summary>
/// Mirrors the command wrapper's Read. Passing the existing Body into the inner Read merges
/// repeated field-1 entries into one record rather than keeping only the last.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> obj, ProtoBuf.ProtoReader source) {
    int tag;
    while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
        case 1:
            if(obj == null) {
                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement body = obj.Body;
                // The sub-item bracket confines the inner Read to the nested bytes, so its loop
                // stops at the record's end and not at the wrapper's end.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                body = Read(body, source);
                ProtoBuf.ProtoReader.EndSubItem(token, source);
                if(body != null) obj.Body = body;
            }
            break;
        default:
            if(obj == null) {
                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            source.SkipField();
            break;
    }
    if(obj == null) {
        Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>));
        ProtoBuf.ProtoReader.NoteObject(o, source);
        obj = o;
    }
    return obj;
}
/// <summary>
/// Writes a bare enum value as field 1 with Variant encoding. There is no check and no skipping of
/// the default, so 0 is written too.
/// </summary>
private static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType v, ProtoBuf.ProtoWriter dest) {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32((int)v, dest);
}
/// <summary>
/// Unlike the Write above, this reads no field header: it takes the next int32 at the reader's
/// current position, so the caller must already have read the header. The incoming v is not used,
/// and any int32 is cast as is, including values with no named member.
/// </summary>
private static FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType Read(FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType v, ProtoBuf.ProtoReader source) {
    return (FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)source.ReadInt32();
}
/// <summary>
/// Body is a value type here, so there is no null test. Field 1 is written even when the value is
/// 0, which means this wrapper always encodes to at least two bytes: one header byte plus at least
/// one value byte.
/// </summary>
private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> obj, ProtoBuf.ProtoWriter dest) {
    if(obj.GetType() != typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)) ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>), obj.GetType());
    FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType body = obj.Body;
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
    ProtoBuf.ProtoWriter.WriteInt32((int)body, dest);
}
/// <summary>
/// Reads the enum wrapper. The value sits directly after the field-1 header rather than inside a
/// sub-item, so no StartSubItem bracket is needed.
/// </summary>
private static Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> Read(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> obj, ProtoBuf.ProtoReader source) {
    int tag;
    while((tag = source.ReadFieldHeader()) > 0) switch(tag) {
        case 1:
            if(obj == null) {
                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            {
                FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType body = (FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType)source.ReadInt32();
                // With no guard, each field-1 entry overwrites Body and the last one wins; for
                // example, values 2 then 5 leave Body as 5. If field 1 never appears, a newly
                // created wrapper keeps Body at 0, the enum's default.
                obj.Body = body;
            }
            break;
        default:
            if(obj == null) {
                Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>));
                ProtoBuf.ProtoReader.NoteObject(o, source);
                obj = o;
            }
            // Unknown tags are skipped, but the wrapper is still created, so this Read also never
            // returns null.
            source.SkipField();
            break;
    }
    if(obj == null) {
        Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType> o = (Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.PlatformType>));
        ProtoBuf.ProtoReader.NoteObject(o, source);
        obj = o;
    }
    return obj;
}
}
