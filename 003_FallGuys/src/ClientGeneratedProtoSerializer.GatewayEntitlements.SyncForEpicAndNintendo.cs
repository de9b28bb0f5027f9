/*
 * Converts two entitlement-sync commands, and a message wrapper around one of them, to and from
 * the protobuf wire format using protobuf-net's ProtoWriter and ProtoReader. Each Write method
 * emits every non-null string property under its fixed field number and always emits the sync
 * point as a varint. Entitlements and the wrapper's body are nested as length-delimited sub-items
 * by calling the matching Write or Read overload between StartSubItem and EndSubItem. Each Read
 * method loops over field headers, creates its object on the first field it meets or when the
 * input is empty, sets only the properties found and skips unknown fields.
 */
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.Entitlements;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fields go out in ascending order, 1 through 13. A null string or a null list is left out
    /// completely, so a reader keeps whatever value its instance already holds for that property.
    /// </summary>
    private static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand exTypedInstance, global::ProtoBuf.ProtoWriter dest)
    {
        // The check is for the exact type, so passing an instance of a subclass throws instead of
        // writing only the base class's fields.
        if (exTypedInstance.GetType() != typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand))
          TypeModel.ThrowUnexpectedSubtype(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand), exTypedInstance.GetType());
        string propValue1;
        List<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> propValue2;
        SubItemToken token1;
        string propValue3;
        string propValue4;
        string propValue5;
        string propValue6;
        string propValue7;
        string propValue8;
        string propValue9;
        string propValue10;
        string propValue11;
        string propValue12;
        if ((propValue1 = exTypedInstance.Puid) != null)
        {
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          ProtoWriter.WriteString(propValue1, dest);
        }

        // Each entitlement gets its own field-2 header, as a repeated field rather than a packed
        // one. An empty list writes no bytes at all, so after reading it cannot be told apart from
        // a null list.
        if ((propValue2 = exTypedInstance.Entitlements) != null)
        {
          foreach (FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement current in propValue2)
          {
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            // The token ties this StartSubItem to the EndSubItem below, which closes the
            // length-delimited block around the nested Write. The two calls must bracket exactly
            // one element, or the enclosing length goes wrong.
            token1 = ProtoWriter.StartSubItem(current, dest);
            Write(current, dest);
            ProtoWriter.EndSubItem(token1, dest);
          }
        }

        if ((propValue3 = exTypedInstance.CurrencyCode) != null)
        {
          ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
          ProtoWriter.WriteString(propValue3, dest);
        }

        if ((propValue4 = exTypedInstance.StoreId) != null)
        {
          ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
          ProtoWriter.WriteString(propValue4, dest);
        }

        if ((propValue5 = exTypedInstance.StorefrontId) != null)
        {
          ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
          ProtoWriter.WriteString(propValue5, dest);
        }

        if ((propValue6 = exTypedInstance.SectionId) != null)
        {
          ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
          ProtoWriter.WriteString(propValue6, dest);
        }

        if ((propValue7 = exTypedInstance.IapId) != null)
        {
          ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
          ProtoWriter.WriteString(propValue7, dest);
        }

        if ((propValue8 = exTypedInstance.StoreSessionId) != null)
        {
          ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
          ProtoWriter.WriteString(propValue8, dest);
        }

        // SyncPoint has no null check and is written even when it is zero. It goes out as an int32
        // varint, so a negative value takes ten bytes on the wire.
        FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPointType = exTypedInstance.SyncPoint;
        ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
        ProtoWriter.WriteInt32((int) syncPointType, dest);

        if ((propValue9 = exTypedInstance.CostDisplayLocal) != null)
        {
          ProtoWriter.WriteFieldHeader(10, WireType.String, dest);
          ProtoWriter.WriteString(propValue9, dest);
        }

        if ((propValue10 = exTypedInstance.CostUsd) != null)
        {
          ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
          ProtoWriter.WriteString(propValue10, dest);
        }

        if ((propValue11 = exTypedInstance.CurrencyDisplayLocal) != null)
        {
          ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
          ProtoWriter.WriteString(propValue11, dest);
        }

        // The last field ends the method early when it is null, which has the same effect as the
        // if-blocks above.
        if ((propValue12 = exTypedInstance.EntryPoint) == null)
          return;
        ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
        ProtoWriter.WriteString(propValue12, dest);
    }

    /// <summary>
    /// If an existing instance is passed in, the stream is merged into it. Otherwise the instance
    /// is created lazily, so a caller always gets an object back.
    /// </summary>
    private static FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand Read(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand exTypedInstance, ProtoReader source)
    {
      int fieldNumber;
      // ReadFieldHeader returns zero at the end of the current sub-item or stream, and that ends
      // the loop.
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        if (exTypedInstance == null)
        {
          // GetUninitializedObject does not run constructors or field initializers, so any
          // property missing from the stream keeps its zero or null default.
          exTypedInstance = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand));
          // NoteObject registers the new instance with the reader before its fields are filled in.
          ProtoReader.NoteObject(exTypedInstance, source);
        }
        string value;
        switch (fieldNumber)
        {
          case 1:
            value = source.ReadString();
            // A null result never overwrites a value that is already set. The same pattern repeats
            // for every string field below.
            if (value != null)
              exTypedInstance.Puid = value;
            break;
          case 2:
            // New elements are appended to the existing list when there is one, and a new list is
            // made only when Entitlements is null. entitlements2 keeps the original reference so
            // the setter can be skipped when the list did not change.
            List<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> entitlements1 = exTypedInstance.Entitlements;
            List<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> entitlements2 = entitlements1;
            if (entitlements1 == null)
              entitlements1 = new List<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement>();
            int fieldNumber1 = source.FieldNumber;
            do
            {
              List<FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement> epicEntitlementList = entitlements1;
              SubItemToken token = ProtoReader.StartSubItem(source);
              // Passing null makes every element a new EpicEntitlement instead of merging into an
              // earlier one.
              FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement entitlement = Read((FallGuys.Gateway.Protocol.Client.Entitlements.EpicEntitlement) null, source);
              ProtoReader.EndSubItem(token, source);
              epicEntitlementList.Add(entitlement);
            }
            while (source.TryReadFieldHeader(fieldNumber1));
            // For example, if Entitlements was null and two field-2 items follow, a new list of
            // two is assigned. If it already held one item, that same list grows to three and the
            // setter is not called.
            entitlements2 = entitlements2 == entitlements1 ? null : entitlements1;
            if (entitlements2 != null)
              exTypedInstance.Entitlements = entitlements2;
            break;
          case 3:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.CurrencyCode = value;
            break;
          case 4:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.StoreId = value;
            break;
          case 5:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.StorefrontId = value;
            break;
          case 6:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.SectionId = value;
            break;
          case 7:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.IapId = value;
            break;
          case 8:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.StoreSessionId = value;
            break;
          case 9:
            // The int is cast straight to the enum, so a number outside the declared members is
            // stored as is.
            exTypedInstance.SyncPoint = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType) source.ReadInt32();
            break;
          case 10:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.CostDisplayLocal = value;
            break;
          case 11:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.CostUsd = value;
            break;
          case 12:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.CurrencyDisplayLocal = value;
            break;
          case 13:
            value = source.ReadString();
            if (value != null)
              exTypedInstance.EntryPoint = value;
            break;
          // Unknown field numbers are skipped, which lets a newer sender add fields that this
          // reader ignores.
          default:
            source.SkipField();
            break;
        }
      }
      // When the input holds no fields, the reader still returns an uninitialized instance rather
      // than null.
      if (exTypedInstance == null)
      {
        exTypedInstance = (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand) BclHelpers.GetUninitializedObject(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand));
        ProtoReader.NoteObject(exTypedInstance, source);
      }
      return exTypedInstance;
    }

    /// <summary>
    /// The wrapper has a single field, number 1, which holds the command as a nested sub-item. A
    /// null Body writes nothing, so the wrapper is zero bytes long.
    /// </summary>
    private static void Write(Catapult.Protocol.Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand> exTypedInstance, global::ProtoBuf.ProtoWriter dest)
    {
      if (exTypedInstance.GetType() != typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>))
        TypeModel.ThrowUnexpectedSubtype(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>), exTypedInstance.GetType());
      FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand forEpicCommand;
      SubItemToken token;
      if ((forEpicCommand = exTypedInstance.Body) == null)
        return;
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      token = ProtoWriter.StartSubItem(forEpicCommand, dest);
      Write(forEpicCommand, dest);
      ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// The existing Body is passed to the command's Read, so a repeated field 1 merges into the
    /// same command instead of replacing it.
    /// </summary>
    private static Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand> Read(Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand> exTypedInstance, ProtoReader source)
    {
      int fieldNumber;
      while ((fieldNumber = source.ReadFieldHeader()) > 0)
      {
        if (exTypedInstance == null)
        {
          exTypedInstance = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>));
          ProtoReader.NoteObject(exTypedInstance, source);
        }
        if (fieldNumber == 1)
        {
          FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand entitlementsForEpicCommand = exTypedInstance.Body;
          SubItemToken token = ProtoReader.StartSubItem(source);
          FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand entitlementsForEpicCommand1 = Read(entitlementsForEpicCommand, source);
          ProtoReader.EndSubItem(token, source);
          // That Read never returns null, so whenever field 1 is present the Body is set, possibly
          // to the same instance it already held.
          if (entitlementsForEpicCommand1 != null)
            exTypedInstance.Body = entitlementsForEpicCommand1;
        }
        else
          source.SkipField();
      }
      if (exTypedInstance == null)
      {
        exTypedInstance = (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>) BclHelpers.GetUninitializedObject(typeof (Message<FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForEpicCommand>));
        ProtoReader.NoteObject(exTypedInstance, source);
      }
      return exTypedInstance;
    }

    /// <summary>
    /// The layout follows the Epic command, but Puid and the entitlement list are gone and
    /// NsaIdToken is field 1. Every shared field therefore sits at a different number: CurrencyCode
    /// is 2 here but 3 there, SyncPoint is 8 rather than 9, and EntryPoint is 12 rather than 13.
    /// Bytes written for one command will not read correctly as the other.
    /// </summary>
    private static void Write(FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand exTypedInstance, global::ProtoBuf.ProtoWriter dest)
    {
      if (exTypedInstance.GetType() != typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand))
        TypeModel.ThrowUnexpectedSubtype(typeof (FallGuys.Gateway.Protocol.Client.Entitlements.SyncEntitlementsForNintendoCommand), exTypedInstance.GetType());
      string propValue1;
      string propValue2;
      string propValue3;
      string propValue4;
      string propValue5;
      string propValue6;
      string propValue7;
      string propValue8;
      string propValue9;
      FallGuys.Gateway.Protocol.Client.Entitlements.SyncPointType syncPointType;
      string propValue10;
      string propValue11;
      if ((propValue1 = exTypedInstance.NsaIdToken) != null)
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
        ProtoWriter.WriteString(propValue1, dest);
      }
      if ((propValue2 = exTypedInstance.CurrencyCode) != null)
      {
        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
        ProtoWriter.WriteString(propValue2, dest);
      }
      if ((propValue3 = exTypedInstance.StoreId) != null)
      {
        ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
        ProtoWriter.WriteString(propValue3, dest);
      }
      if ((propValue4 = exTypedInstance.StorefrontId) != null)
      {
        ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
        ProtoWriter.WriteString(propValue4, dest);
      }
      if ((propValue5 = exTypedInstance.SectionId) != null)
      {
        ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
        ProtoWriter.WriteString(propValue5, dest);
      }
      if ((propValue6 = exTypedInstance.IapId) != null)
      {
        ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
        ProtoWriter.WriteString(propValue6, dest);
      }
      if ((propValue7 = exTypedInstance.StoreSessionId) != null)
      {
        ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
        ProtoWriter.WriteString(propValue7, dest);
      }
      // As in the Epic command, SyncPoint is written unconditionally as a varint, here under field
      // 8.
      syncPointType = exTypedInstance.SyncPoint;
      ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
      ProtoWriter.WriteInt32((int) syncPointType, dest);
      if ((propValue8 = exTypedInstance.CostDisplayLocal) != null)
      {
        ProtoWriter.WriteFieldHeader(9, WireType.String, dest);
        ProtoWriter.WriteString(propValue8, dest);
      }
      if ((propValue9 = exTypedInstance.CostUsd) != null)
      {
        ProtoWriter.WriteFieldHeader(10, WireType.String, dest);
        ProtoWriter.WriteString(propValue9, dest);
      }
      if ((propValue10 = exTypedInstance.CurrencyDisplayLocal) != null)
      {
        ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
        ProtoWriter.WriteString(propValue10, dest);
      }
      // EntryPoint, field 12, comes last, and the early return only skips this final write when it
      // is null.
      if ((propValue11 = exTypedInstance.EntryPoint) == null)
        return;
      ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
      ProtoWriter.WriteString(propValue11, dest);
    }
}
