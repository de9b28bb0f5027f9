/*
 * Reads and writes the protobuf wire form of store bundles: the shared SymphonyStoreBundleDto
 * fields, the DefaultBundleDto fields, and Message wrappers around costume-set and default
 * bundles. Each Read loops over field headers until the reader returns zero. It creates its target
 * lazily with GetUninitializedObject, so no constructor runs, and registers it with NoteObject;
 * when the caller passes an object, Read fills that object in place. The base Read switches its
 * result to a subtype instance when it meets one of four large field numbers, then recurses into
 * that subtype's Read inside a sub-item. The writers check the exact runtime type, skip null
 * members, and frame every nested value with StartSubItem/EndSubItem under the field numbers the
 * readers expect.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using ProtoBuf;
using ProtoBuf.Meta;

  public sealed partial class ClientGeneratedProtoSerializer : TypeModel
  {
    /// <summary>
    /// Fills an existing bundle or creates one from the current message; pass null to get a new
    /// one. Fields 1 to 9 set base properties, the four large field numbers select a subtype, and
    /// any other field is skipped.
    /// </summary>
    private static SymphonyStoreBundleDto Read(SymphonyStoreBundleDto bundle, ProtoReader reader)
    {
      int field;
      // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
      // loop.
      while ((field = reader.ReadFieldHeader()) > 0)
      {
        if (field == 1)
        {
          // Every branch creates the base instance when first needed, so a message with only base
          // fields yields a plain SymphonyStoreBundleDto. NoteObject registers the new object with
          // the reader before any nested read.
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          string bundleId = reader.ReadString();
          // A null string leaves any value already on the bundle untouched.
          if (bundleId != null)
            bundle.BundleId = bundleId;
        }
        else if (field == 2)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          bundle.Index = reader.ReadInt32();
        }
        else if (field == 3)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          string bundleSlotId = reader.ReadString();
          if (bundleSlotId != null)
            bundle.BundleSlotId = bundleSlotId;
        }
        else if (field == 4)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          string categoryName = reader.ReadString();
          if (categoryName != null)
            bundle.CategoryName = categoryName;
        }
        else if (field == 5)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          // Presence on the wire always makes Stock non-null, even when the value read is 0; if
          // field 5 is absent, Stock stays as it was.
          int? nullable = new int?(reader.ReadInt32());
          bundle.Stock = nullable;
        }
        else if (field == 6)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          // The existing TargetingResult is passed in, so a repeated field 6 merges into it rather
          // than replacing it; only a non-null result is assigned.
          TargetingResultDto targetingResult = bundle.TargetingResult;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          TargetingResultDto targetingResultDto = Read(targetingResult, reader);
          ProtoReader.EndSubItem(token, reader);
          if (targetingResultDto != null)
            bundle.TargetingResult = targetingResultDto;
        }
        else if (field == 7)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          bool hasStock = reader.ReadBoolean();
          bundle.HasStock = hasStock;
        }
        else if (field == 8)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          // StartDate and EndDate follow the Stock pattern: any occurrence yields a non-null
          // value, read through BclHelpers.ReadDateTime.
          DateTime? nullable = new DateTime?(BclHelpers.ReadDateTime(reader));
          bundle.StartDate = nullable;
        }
        else if (field == 9)
        {
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          DateTime? nullable = new DateTime?(BclHelpers.ReadDateTime(reader));
          bundle.EndDate = nullable;
        }
        else if (field == 5345242)
        {
          // If base fields were read before this subtype field, bundle is a plain base instance or
          // another subtype. In that case a new SeasonPassBundleDto is created and
          // ProtoReader.Merge carries the state read so far into it. If bundle is still null, the
          // cast below passes null and the subtype Read creates the instance.
          if (bundle != null && !(bundle is SeasonPassBundleDto))
          {
            SeasonPassBundleDto seasonPassBundleDto = (SeasonPassBundleDto) BclHelpers.GetUninitializedObject(typeof (SeasonPassBundleDto));
            ProtoReader.NoteObject(seasonPassBundleDto, reader);
            bundle = (SymphonyStoreBundleDto) ProtoReader.Merge(reader, bundle, seasonPassBundleDto);
          }
          SeasonPassBundleDto seasonPass = (SeasonPassBundleDto) bundle;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          SeasonPassBundleDto seasonPass1 = Read(seasonPass, reader);
          ProtoReader.EndSubItem(token, reader);
          // The subtype result replaces bundle, so any base fields read later in the loop are set
          // on the subtype instance.
          bundle = (SymphonyStoreBundleDto) seasonPass1;
        }
        else if (field == 41616119)
        {
          // Same switch as above, for DiscountBundleDto. The check tests for this subtype only, so
          // a bundle already switched to another subtype is merged again into a DiscountBundleDto.
          if (bundle != null && !(bundle is DiscountBundleDto))
          {
            DiscountBundleDto discountBundleDto = (DiscountBundleDto) BclHelpers.GetUninitializedObject(typeof (DiscountBundleDto));
            ProtoReader.NoteObject(discountBundleDto, reader);
            bundle = (SymphonyStoreBundleDto) ProtoReader.Merge(reader, bundle, discountBundleDto);
          }
          DiscountBundleDto discount = (DiscountBundleDto) bundle;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          DiscountBundleDto discount1 = Read(discount, reader);
          ProtoReader.EndSubItem(token, reader);
          bundle = (SymphonyStoreBundleDto) discount1;
        }
        else if (field == 49766993)
        {
          // Same switch, for DefaultBundleDto; its own fields are read by the DefaultBundleDto
          // overload below.
          if (bundle != null && !(bundle is DefaultBundleDto))
          {
            DefaultBundleDto defaultBundleDto = (DefaultBundleDto) BclHelpers.GetUninitializedObject(typeof (DefaultBundleDto));
            ProtoReader.NoteObject(defaultBundleDto, reader);
            bundle = (SymphonyStoreBundleDto) ProtoReader.Merge(reader, bundle, defaultBundleDto);
          }
          DefaultBundleDto defaultBundle = (DefaultBundleDto) bundle;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          DefaultBundleDto defaultBundle1 = Read(defaultBundle, reader);
          ProtoReader.EndSubItem(token, reader);
          bundle = (SymphonyStoreBundleDto) defaultBundle1;
        }
        else if (field == 86170966)
        {
          // Same switch, for CostumeSetBundleDto, which the Message<CostumeSetBundleDto> reader
          // relies on to produce the right body type.
          if (bundle != null && !(bundle is CostumeSetBundleDto))
          {
            CostumeSetBundleDto costumeSetBundleDto = (CostumeSetBundleDto) BclHelpers.GetUninitializedObject(typeof (CostumeSetBundleDto));
            ProtoReader.NoteObject(costumeSetBundleDto, reader);
            bundle = (SymphonyStoreBundleDto) ProtoReader.Merge(reader, bundle, costumeSetBundleDto);
          }
          CostumeSetBundleDto costumeSetBundle = (CostumeSetBundleDto) bundle;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          CostumeSetBundleDto costumeSetBundle1 = Read(costumeSetBundle, reader);
          ProtoReader.EndSubItem(token, reader);
          bundle = (SymphonyStoreBundleDto) costumeSetBundle1;
        }
        else
        {
          // An unknown field still forces creation of a base instance before it is skipped.
          if (bundle == null)
          {
            SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
            ProtoReader.NoteObject(storeBundleDto, reader);
            bundle = storeBundleDto;
          }
          reader.SkipField();
        }
      }
      // An empty message also produces a fresh base instance, so this method never returns null.
      if (bundle == null)
      {
        SymphonyStoreBundleDto storeBundleDto = (SymphonyStoreBundleDto) BclHelpers.GetUninitializedObject(typeof (SymphonyStoreBundleDto));
        ProtoReader.NoteObject(storeBundleDto, reader);
        bundle = storeBundleDto;
      }
      return bundle;
    }

    /// <summary>
    /// Wraps a CostumeSetBundleDto body as field 1 of a Message. Any type other than exactly
    /// Message&lt;CostumeSetBundleDto&gt; is rejected by ThrowUnexpectedSubtype.
    /// </summary>
    private static void Write(Message<CostumeSetBundleDto> message, ProtoWriter writer)
    {
      if (message.GetType() != typeof(Message<CostumeSetBundleDto>))
        TypeModel.ThrowUnexpectedSubtype(typeof (Message<CostumeSetBundleDto>), message.GetType());
      CostumeSetBundleDto body = message.Body;
      // A null body writes no field; the reader then leaves Body unset.
      if (body == null)
        return;
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(body, writer);
      // The body is written through the SymphonyStoreBundleDto overload, and the reader mirrors
      // this by reading it back through the base Read.
      Write((SymphonyStoreBundleDto) body, writer);
      ProtoWriter.EndSubItem(token, writer);
    }

    /// <summary>
    /// Reads a Message&lt;CostumeSetBundleDto&gt;, creating it when null; only field 1 is used and
    /// all other fields are skipped.
    /// </summary>
    private static Message<CostumeSetBundleDto> Read(Message<CostumeSetBundleDto> message, ProtoReader reader)
    {
      int field;
      while ((field = reader.ReadFieldHeader()) > 0)
      {
        if (field == 1)
        {
          if (message == null)
          {
            Message<CostumeSetBundleDto> newMessage = (Message<CostumeSetBundleDto>) BclHelpers.GetUninitializedObject(typeof (Message<CostumeSetBundleDto>));
            ProtoReader.NoteObject(newMessage, reader);
            message = newMessage;
          }
          CostumeSetBundleDto costumeSetBundle1 = message.Body;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          // The body is read through the base-type Read and cast back. Suppose no existing body
          // was passed and the payload carries no costume-set subtype field: the base Read then
          // returns a different bundle type, and this cast throws InvalidCastException.
          CostumeSetBundleDto costumeSetBundle2 = (CostumeSetBundleDto) Read((SymphonyStoreBundleDto) costumeSetBundle1, reader);
          ProtoReader.EndSubItem(token, reader);
          CostumeSetBundleDto costumeSetBundleDto = costumeSetBundle2;
          // The base Read never returns null, so Body is assigned on every field-1 occurrence,
          // with the same object when a body already existed.
          if (costumeSetBundleDto != null)
            message.Body = costumeSetBundleDto;
        }
        else
        {
          if (message == null)
          {
            Message<CostumeSetBundleDto> newMessage = (Message<CostumeSetBundleDto>) BclHelpers.GetUninitializedObject(typeof (Message<CostumeSetBundleDto>));
            ProtoReader.NoteObject(newMessage, reader);
            message = newMessage;
          }
          reader.SkipField();
        }
      }
      // Guarantees a non-null message even for an empty payload.
      if (message == null)
      {
        Message<CostumeSetBundleDto> newMessage = (Message<CostumeSetBundleDto>) BclHelpers.GetUninitializedObject(typeof (Message<CostumeSetBundleDto>));
        ProtoReader.NoteObject(newMessage, reader);
        message = newMessage;
      }
      return message;
    }

    /// <summary>
    /// Writes only DefaultBundleDto's own fields 1 to 4, in order, omitting each one that is null;
    /// base bundle fields are not written here.
    /// </summary>
    private static void Write(DefaultBundleDto bundle, ProtoWriter writer)
    {
      if (bundle.GetType() != typeof(DefaultBundleDto))
        TypeModel.ThrowUnexpectedSubtype(typeof (DefaultBundleDto), bundle.GetType());
      PurchaseDto purchaseOption = bundle.PurchaseOption;
      if (purchaseOption != null)
      {
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(purchaseOption, writer);
        Write(purchaseOption, writer);
        ProtoWriter.EndSubItem(token, writer);
      }
      // Each cosmetic becomes its own field-2 record with one header per element. An empty
      // sequence writes nothing, so the reader then leaves Cosmetics as it was.
      IEnumerable<SymphonyStoreBundleItemDto> cosmetics = bundle.Cosmetics;
      if (cosmetics != null)
      {
        using (IEnumerator<SymphonyStoreBundleItemDto> enumerator = cosmetics.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            SymphonyStoreBundleItemDto current = enumerator.Current;
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(current, writer);
            Write(current, writer);
            ProtoWriter.EndSubItem(token, writer);
          }
        }
      }
      // Extra uses the same per-element layout under field 3.
      IEnumerable<SymphonyStoreBundleItemDto> extra = bundle.Extra;
      if (extra != null)
      {
        using (IEnumerator<SymphonyStoreBundleItemDto> enumerator = extra.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            SymphonyStoreBundleItemDto current = enumerator.Current;
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(current, writer);
            Write(current, writer);
            ProtoWriter.EndSubItem(token, writer);
          }
        }
      }
      IapRegionPriceDto iapRegionPrice = bundle.IapRegionPrice;
      // Field 4 is written last, so a null price simply ends the method.
      if (iapRegionPrice == null)
        return;
      ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
      SubItemToken token1 = ProtoWriter.StartSubItem(iapRegionPrice, writer);
      Write(iapRegionPrice, writer);
      ProtoWriter.EndSubItem(token1, writer);
    }

    /// <summary>
    /// Reads DefaultBundleDto's own fields into the given instance or a new one. Fields 1 and 4
    /// merge into existing nested objects, and fields 2 and 3 append to collections.
    /// </summary>
    private static DefaultBundleDto Read(DefaultBundleDto bundle, ProtoReader reader)
    {
      int field;
      while ((field = reader.ReadFieldHeader()) > 0)
      {
        if (field == 1)
        {
          if (bundle == null)
          {
            DefaultBundleDto defaultBundleDto = (DefaultBundleDto) BclHelpers.GetUninitializedObject(typeof (DefaultBundleDto));
            ProtoReader.NoteObject(defaultBundleDto, reader);
            bundle = defaultBundleDto;
          }
          PurchaseDto purchaseOption = bundle.PurchaseOption;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          // The current PurchaseOption is passed in so repeated occurrences merge; it is
          // reassigned only when the result is non-null.
          PurchaseDto purchaseDto = Read(purchaseOption, reader);
          ProtoReader.EndSubItem(token, reader);
          PurchaseDto instance = purchaseDto;
          if (instance != null)
            bundle.PurchaseOption = instance;
        }
        else if (field == 2)
        {
          if (bundle == null)
          {
            DefaultBundleDto defaultBundleDto = (DefaultBundleDto) BclHelpers.GetUninitializedObject(typeof (DefaultBundleDto));
            ProtoReader.NoteObject(defaultBundleDto, reader);
            bundle = defaultBundleDto;
          }
          // source2 remembers the original collection, so the code can tell afterwards whether a
          // new list had to be created.
          IEnumerable<SymphonyStoreBundleItemDto> source1 = bundle.Cosmetics;
          IEnumerable<SymphonyStoreBundleItemDto> source2 = source1;
          if (source1 == null)
            source1 = (IEnumerable<SymphonyStoreBundleItemDto>) new List<SymphonyStoreBundleItemDto>();
          // The loop consumes all consecutive records with this field number in one pass, because
          // TryReadFieldHeader advances only when the next header matches.
          int fieldNumber = reader.FieldNumber;
          do
          {
            // An existing non-null Cosmetics must implement
            // ICollection<SymphonyStoreBundleItemDto>, or this cast throws InvalidCastException.
            ICollection<SymphonyStoreBundleItemDto> collection = (ICollection<SymphonyStoreBundleItemDto>) source1;
            SubItemToken token = ProtoReader.StartSubItem(reader);
            // Passing null makes every element a fresh instance.
            SymphonyStoreBundleItemDto instance = Read((SymphonyStoreBundleItemDto) null, reader);
            ProtoReader.EndSubItem(token, reader);
            collection.Add(instance);
          }
          while (reader.TryReadFieldHeader(fieldNumber));
          // The property is set only when a new list was created; an existing collection was
          // appended to in place. Example: with Cosmetics null, two consecutive field-2 records
          // give a new two-item list. With Cosmetics already holding one item, the same two
          // records leave three items in the existing collection.
          List<SymphonyStoreBundleItemDto> storeBundleItemDtoList = source2 == source1 ? (List<SymphonyStoreBundleItemDto>) null : (List<SymphonyStoreBundleItemDto>) source1;
          if (storeBundleItemDtoList != null)
            bundle.Cosmetics = (IEnumerable<SymphonyStoreBundleItemDto>) storeBundleItemDtoList;
        }
        else if (field == 3)
        {
          if (bundle == null)
          {
            DefaultBundleDto defaultBundleDto = (DefaultBundleDto) BclHelpers.GetUninitializedObject(typeof (DefaultBundleDto));
            ProtoReader.NoteObject(defaultBundleDto, reader);
            bundle = defaultBundleDto;
          }
          // Extra is filled the same way as Cosmetics, under field 3.
          IEnumerable<SymphonyStoreBundleItemDto> source1 = bundle.Extra;
          IEnumerable<SymphonyStoreBundleItemDto> source2 = source1;
          if (source1 == null)
            source1 = (IEnumerable<SymphonyStoreBundleItemDto>) new List<SymphonyStoreBundleItemDto>();
          int fieldNumber = reader.FieldNumber;
          do
          {
            ICollection<SymphonyStoreBundleItemDto> collection = (ICollection<SymphonyStoreBundleItemDto>) source1;
            SubItemToken token = ProtoReader.StartSubItem(reader);
            SymphonyStoreBundleItemDto instance = Read((SymphonyStoreBundleItemDto) null, reader);
            ProtoReader.EndSubItem(token, reader);
            collection.Add(instance);
          }
          while (reader.TryReadFieldHeader(fieldNumber));
          List<SymphonyStoreBundleItemDto> storeBundleItemDtoList = source2 == source1 ? (List<SymphonyStoreBundleItemDto>) null : (List<SymphonyStoreBundleItemDto>) source1;
          if (storeBundleItemDtoList != null)
            bundle.Extra = (IEnumerable<SymphonyStoreBundleItemDto>) storeBundleItemDtoList;
        }
        else if (field == 4)
        {
          if (bundle == null)
          {
            DefaultBundleDto defaultBundleDto = (DefaultBundleDto) BclHelpers.GetUninitializedObject(typeof (DefaultBundleDto));
            ProtoReader.NoteObject(defaultBundleDto, reader);
            bundle = defaultBundleDto;
          }
          // IapRegionPrice merges the same way as PurchaseOption.
          IapRegionPriceDto iapRegionPrice = bundle.IapRegionPrice;
          SubItemToken token = ProtoReader.StartSubItem(reader);
          IapRegionPriceDto iapRegionPriceDto = Read(iapRegionPrice, reader);
          ProtoReader.EndSubItem(token, reader);
          IapRegionPriceDto instance = iapRegionPriceDto;
          if (instance != null)
            bundle.IapRegionPrice = instance;
        }
        else
        {
          // An unknown field is skipped but still forces an instance, as in the base Read.
          if (bundle == null)
          {
            DefaultBundleDto defaultBundleDto = (DefaultBundleDto) BclHelpers.GetUninitializedObject(typeof (DefaultBundleDto));
            ProtoReader.NoteObject(defaultBundleDto, reader);
            bundle = defaultBundleDto;
          }
          reader.SkipField();
        }
      }
      // Ensures a non-null result for an empty payload.
      if (bundle == null)
      {
        DefaultBundleDto defaultBundleDto = (DefaultBundleDto) BclHelpers.GetUninitializedObject(typeof (DefaultBundleDto));
        ProtoReader.NoteObject(defaultBundleDto, reader);
        bundle = defaultBundleDto;
      }
      return bundle;
    }

    /// <summary>
    /// Same framing as the CostumeSetBundleDto wrapper: exact type check, nothing written for a
    /// null body, and the body written as field 1 through the base-type writer.
    /// </summary>
    private static void Write(Message<DefaultBundleDto> message, ProtoWriter writer)
    {
      if (message.GetType() != typeof(Message<DefaultBundleDto>))
        TypeModel.ThrowUnexpectedSubtype(typeof (Message<DefaultBundleDto>), message.GetType());
      DefaultBundleDto body = message.Body;
      if (body == null)
        return;
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(body, writer);
      Write((SymphonyStoreBundleDto) body, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
  }
