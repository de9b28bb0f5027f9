/*
 * Reads and writes protobuf wire data for two entitlement sync commands,
 * SyncEntitlementsForNintendoCommand and SyncEntitlementsForXboxCommand, and for the Message<T>
 * envelopes that carry them. Each envelope holds its command as a length-delimited sub-message
 * under field 1. The envelope Write opens a sub-item, hands the body to the matching command Write
 * overload, and closes the sub-item. The envelope Read opens a sub-item and passes the current
 * Body to the command Read, so new data merges into the existing body. Command readers loop over
 * field headers, set one property per known field number and skip unknown ones; the two command
 * types share most property names but not all field numbers, so each reader must use the same
 * numbering as its own writer.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using ProtoBuf.Serializers;
using Catapult.Protocol;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
  /// <summary>
  /// Decodes a SyncEntitlementsForNintendoCommand from the current message or sub-item, merging
  /// into obj when one is passed in. Properties whose fields are absent keep their prior values,
  /// and when a field number appears twice the last value wins. Fields 1 to 7 and 9 to 12 are
  /// strings and field 8 is the SyncPoint enum. There is no BundleId and no field 13 here, so
  /// CostDisplayLocal is field 9 and EntryPoint is field 12, one lower than in
  /// SyncEntitlementsForXboxCommand.
  /// </summary>
  private static FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand Read(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand obj, ProtoReader reader)
  {
    int key;
    // ReadFieldHeader returns the field number of the next field and returns 0 once the message or
    // sub-item ends, which stops the loop.
    while ((key = reader.ReadFieldHeader()) > 0)
    {
      switch (key)
      {
        case 1:
          // The instance is created on the first field through GetUninitializedObject, so no
          // constructor or field initializer runs, and NoteObject registers it with the reader
          // before any property is set. Every case repeats this step because any field may arrive
          // first.
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string nsaIdToken = reader.ReadString();
          // A null string leaves the property unchanged; both branches go on to the next field
          // header.
          if (nsaIdToken != null)
          {
            obj.NsaIdToken = nsaIdToken;
            continue;
          }
          continue;
        case 2:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string currencyCode = reader.ReadString();
          if (currencyCode != null)
          {
            obj.CurrencyCode = currencyCode;
            continue;
          }
          continue;
        case 3:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string storeId = reader.ReadString();
          if (storeId != null)
          {
            obj.StoreId = storeId;
            continue;
          }
          continue;
        case 4:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string storefrontId = reader.ReadString();
          if (storefrontId != null)
          {
            obj.StorefrontId = storefrontId;
            continue;
          }
          continue;
        case 5:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string sectionId = reader.ReadString();
          if (sectionId != null)
          {
            obj.SectionId = sectionId;
            continue;
          }
          continue;
        case 6:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string iapId = reader.ReadString();
          if (iapId != null)
          {
            obj.IapId = iapId;
            continue;
          }
          continue;
        case 7:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string storeSessionId = reader.ReadString();
          if (storeSessionId != null)
          {
            obj.StoreSessionId = storeSessionId;
            continue;
          }
          continue;
        case 8:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          // The varint is cast to SyncPointType with no range check, so an undeclared number such
          // as 99 is stored as it is and not rejected.
          FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPointType = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType) reader.ReadInt32();
          obj.SyncPoint = syncPointType;
          continue;
        case 9:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string costDisplayLocal = reader.ReadString();
          if (costDisplayLocal != null)
          {
            obj.CostDisplayLocal = costDisplayLocal;
            continue;
          }
          continue;
        case 10:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string costUsd = reader.ReadString();
          if (costUsd != null)
          {
            obj.CostUsd = costUsd;
            continue;
          }
          continue;
        case 11:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string currencyDisplayLocal = reader.ReadString();
          if (currencyDisplayLocal != null)
          {
            obj.CurrencyDisplayLocal = currencyDisplayLocal;
            continue;
          }
          continue;
        case 12:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          string entryPoint = reader.ReadString();
          if (entryPoint != null)
          {
            obj.EntryPoint = entryPoint;
            continue;
          }
          continue;
        // Unknown field numbers, including 13 and above for this type, are skipped according to
        // their wire type, so extra fields from a sender do not break the read. The object is
        // still created first.
        default:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
          reader.SkipField();
          continue;
      }
    }
    // An empty sub-item never enters the loop, so the object is created here instead. The method
    // therefore returns an instance with default property values, not null.
    if (obj == null)
      ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))), reader);
    return obj;
  }

  /// <summary>
  /// Encodes the envelope. Only an instance of exactly
  /// Message&lt;SyncEntitlementsForNintendoCommand&gt; reaches the body; a derived type goes to
  /// ThrowUnexpectedSubtype. A null Body writes nothing, so the envelope is encoded as zero bytes.
  /// </summary>
  private static void Write(Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand> obj, ProtoWriter writer)
  {
    if (obj?.GetType() != typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>), obj.GetType());
    FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand body = obj.Body;
    if (body == null)
      return;
    // Field 1 with wire type String gives the header byte (1 << 3) | 2 = 10, followed by the
    // length-prefixed body. StartSubItem and EndSubItem must be paired with the same token around
    // the body write; otherwise the length prefix is never completed.
    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
    SubItemToken token = ProtoWriter.StartSubItem(body, writer);
    Write(body, writer);
    ProtoWriter.EndSubItem(token, writer);
  }

  /// <summary>
  /// Decodes the envelope. Like the command readers, it creates the envelope on first use, and an
  /// empty input yields an envelope whose Body was never set.
  /// </summary>
  private static Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand> Read(Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand> obj, ProtoReader reader)
  {
    int key;
    while ((key = reader.ReadFieldHeader()) > 0)
    {
      switch (key)
      {
        case 1:
          if (obj == null)
            ProtoReader.NoteObject((obj = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>))), reader);
          // The sub-item limits the nested Read to the body's length, so its header loop stops at
          // the end of the sub-message rather than the end of the outer stream. EndSubItem then
          // returns the reader to the envelope's scope.
          SubItemToken token = ProtoReader.StartSubItem(reader);
          // Passing the current Body means a repeated field 1 merges into the body already read
          // instead of replacing it. Strings present in the later copy overwrite earlier values,
          // and absent ones stay as they were.
          FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand body = Read(obj.Body, reader);
          ProtoReader.EndSubItem(token, reader);
          if (body != null)
          {
            obj.Body = body;
            continue;
          }
          continue;
        // Unknown envelope fields are skipped, after making sure the envelope exists.
        default:
          if (obj == null)
            ProtoReader.NoteObject((obj = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>))), reader);
          reader.SkipField();
          continue;
      }
    }
    if (obj == null)
      ProtoReader.NoteObject((obj = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand>))), reader);
    return obj;
  }

  /// <summary>
  /// Writes SyncEntitlementsForXboxCommand fields in ascending order from 1 to 13. Each string is
  /// written only when it is non-null, so the reader cannot tell null from unset. An empty string
  /// is still sent as its header plus a zero length byte.
  /// </summary>
  private static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand obj, ProtoWriter writer)
  {
    // Only the exact SyncEntitlementsForXboxCommand type is accepted; any derived type goes to
    // ThrowUnexpectedSubtype.
    if (obj?.GetType() != typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))
      TypeModel.ThrowUnexpectedSubtype(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand), obj.GetType());
    string xstsToken = obj.XstsToken;
    if (xstsToken != null)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      ProtoWriter.WriteString(xstsToken, writer);
    }
    string currencyCode = obj.CurrencyCode;
    if (currencyCode != null)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
      ProtoWriter.WriteString(currencyCode, writer);
    }
    string storeId = obj.StoreId;
    if (storeId != null)
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
      ProtoWriter.WriteString(storeId, writer);
    }
    string storefrontId = obj.StorefrontId;
    if (storefrontId != null)
    {
      ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
      ProtoWriter.WriteString(storefrontId, writer);
    }
    string sectionId = obj.SectionId;
    if (sectionId != null)
    {
      ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
      ProtoWriter.WriteString(sectionId, writer);
    }
    string iapId = obj.IapId;
    if (iapId != null)
    {
      ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
      ProtoWriter.WriteString(iapId, writer);
    }
    string storeSessionId = obj.StoreSessionId;
    if (storeSessionId != null)
    {
      ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
      ProtoWriter.WriteString(storeSessionId, writer);
    }
    // SyncPoint has no null or default check and is always written. A value of 0 still takes two
    // bytes: the header (8 << 3) | 0 = 64, then 0. A negative value becomes a ten-byte varint, as
    // protobuf int32 encoding requires.
    FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPoint = obj.SyncPoint;
    ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
    ProtoWriter.WriteInt32((int) syncPoint, writer);
    // BundleId takes field 9 here, which moves CostDisplayLocal, CostUsd, CurrencyDisplayLocal and
    // EntryPoint to fields 10 through 13. The Xbox reader below uses this same numbering.
    string bundleId = obj.BundleId;
    if (bundleId != null)
    {
      ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
      ProtoWriter.WriteString(bundleId, writer);
    }
    string costDisplayLocal = obj.CostDisplayLocal;
    if (costDisplayLocal != null)
    {
      ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
      ProtoWriter.WriteString(costDisplayLocal, writer);
    }
    string costUsd = obj.CostUsd;
    if (costUsd != null)
    {
      ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
      ProtoWriter.WriteString(costUsd, writer);
    }
    string currencyDisplayLocal = obj.CurrencyDisplayLocal;
    if (currencyDisplayLocal != null)
    {
      ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
      ProtoWriter.WriteString(currencyDisplayLocal, writer);
    }
    string entryPoint = obj.EntryPoint;
    // Returning early when EntryPoint is null has the same effect as the if blocks above only
    // because EntryPoint is the last field. Any field added after it would need this step
    // rewritten as an if block.
    if (entryPoint == null)
      return;
    // The header for field 13 with wire type String is (13 << 3) | 2 = 106, which still fits in
    // one varint byte.
    ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
    ProtoWriter.WriteString(entryPoint, writer);
  }

  /// <summary>
  /// Decodes a SyncEntitlementsForXboxCommand using the same merge, lazy creation and skip rules as
  /// the SyncEntitlementsForNintendoCommand reader. It maps fields 1 to 13 to the numbers the
  /// matching Write emits, so a change to either method must be made in both.
  /// </summary>
  private static FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand Read(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand obj, ProtoReader reader)
  {
    int key;
    while ((key = reader.ReadFieldHeader()) > 0)
    {
      switch (key)
      {
        case 1:
          // Created without a constructor and registered with the reader before the first
          // assignment, as in every case below.
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          // A null string keeps any existing XstsToken; otherwise the value read replaces it.
          string xstsToken = reader.ReadString();
          if (xstsToken != null)
          {
            obj.XstsToken = xstsToken;
            continue;
          }
          continue;
        case 2:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string currencyCode = reader.ReadString();
          if (currencyCode != null)
          {
            obj.CurrencyCode = currencyCode;
            continue;
          }
          continue;
        case 3:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string storeId = reader.ReadString();
          if (storeId != null)
          {
            obj.StoreId = storeId;
            continue;
          }
          continue;
        case 4:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string storefrontId = reader.ReadString();
          if (storefrontId != null)
          {
            obj.StorefrontId = storefrontId;
            continue;
          }
          continue;
        case 5:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string sectionId = reader.ReadString();
          if (sectionId != null)
          {
            obj.SectionId = sectionId;
            continue;
          }
          continue;
        case 6:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string iapId = reader.ReadString();
          if (iapId != null)
          {
            obj.IapId = iapId;
            continue;
          }
          continue;
        case 7:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string storeSessionId = reader.ReadString();
          if (storeSessionId != null)
          {
            obj.StoreSessionId = storeSessionId;
            continue;
          }
          continue;
        case 8:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          // Any int32 read here is cast to SyncPointType without a check, so values outside the
          // declared members pass through unchanged.
          FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPointType = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType) reader.ReadInt32();
          obj.SyncPoint = syncPointType;
          continue;
        case 9:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          // Field 9 is BundleId for this type, while in SyncEntitlementsForNintendoCommand field 9
          // is CostDisplayLocal.
          string bundleId = reader.ReadString();
          if (bundleId != null)
          {
            obj.BundleId = bundleId;
            continue;
          }
          continue;
        case 10:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string costDisplayLocal = reader.ReadString();
          if (costDisplayLocal != null)
          {
            obj.CostDisplayLocal = costDisplayLocal;
            continue;
          }
          continue;
        case 11:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string costUsd = reader.ReadString();
          if (costUsd != null)
          {
            obj.CostUsd = costUsd;
            continue;
          }
          continue;
        case 12:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          string currencyDisplayLocal = reader.ReadString();
          if (currencyDisplayLocal != null)
          {
            obj.CurrencyDisplayLocal = currencyDisplayLocal;
            continue;
          }
          continue;
        case 13:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          // Field 13 is the last known field for this type; EntryPoint is set only when the string
          // read is non-null.
          string entryPoint = reader.ReadString();
          if (entryPoint != null)
          {
            obj.EntryPoint = entryPoint;
            continue;
          }
          continue;
        // Fields above 13 are skipped by wire type, and the object is created first so the
        // returned value is never null.
        default:
          if (obj == null)
            ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
          reader.SkipField();
          continue;
      }
    }
    // Covers an empty sub-item. The result has only default values, and SyncPoint holds the enum's
    // zero value.
    if (obj == null)
      ProtoReader.NoteObject((obj = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand))), reader);
    return obj;
  }

  /// <summary>
  /// Uses the same envelope layout as the SyncEntitlementsForNintendoCommand envelope: field 1
  /// holds the command as a sub-message and is omitted when Body is null.
  /// </summary>
  private static void Write(Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand> obj, ProtoWriter writer)
  {
    if (obj?.GetType() != typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>))
      TypeModel.ThrowUnexpectedSubtype(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>), obj.GetType());
    FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand body = obj.Body;
    if (body == null)
      return;
    // The header byte is 10 again: field 1, wire type String. The token ties EndSubItem to this
    // StartSubItem so the body's length is written in front of it.
    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
    SubItemToken token = ProtoWriter.StartSubItem(body, writer);
    Write(body, writer);
    ProtoWriter.EndSubItem(token, writer);
  }

  /// <summary>
  /// Decodes the envelope for SyncEntitlementsForXboxCommand, creating it on first use and
  /// returning it even when the input is empty.
  /// </summary>
  private static Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand> Read(Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand> obj, ProtoReader reader)
  {
    int key;
    while ((key = reader.ReadFieldHeader()) > 0)
    {
      switch (key)
      {
        case 1:
          if (obj == null)
            ProtoReader.NoteObject((obj = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>))), reader);
          // Bounds the nested Read to the sub-message's length so its loop ends at the body's end.
          SubItemToken token = ProtoReader.StartSubItem(reader);
          // Reading into the existing Body merges repeated field 1 occurrences into one command
          // object.
          FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand body = Read(obj.Body, reader);
          ProtoReader.EndSubItem(token, reader);
          if (body != null)
          {
            obj.Body = body;
            continue;
          }
          continue;
        // Unknown envelope fields are skipped by wire type after the envelope is created.
        default:
          if (obj == null)
            ProtoReader.NoteObject((obj = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>))), reader);
          reader.SkipField();
          continue;
      }
    }
    // An empty envelope still yields an object, with Body left at its default.
    if (obj == null)
      ProtoReader.NoteObject((obj = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForXboxCommand>))), reader);
    return obj;
  }
}
