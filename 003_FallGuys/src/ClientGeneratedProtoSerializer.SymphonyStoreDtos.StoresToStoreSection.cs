/*
 * Converts store DTOs to and from protobuf-net's wire format: a list of stores, a single store
 * section, the message envelopes around each, and purchase records. Each Write emits only the
 * members that are set, and nested objects go inside length-prefixed sub-items opened with
 * StartSubItem and closed with EndSubItem. Each Read loops over field headers and copies known
 * fields onto the given instance, creating one only when none is passed in, and skips unknown
 * fields. Nested reads run inside a sub-item token, so the child method sees only its own bytes
 * and the parent resumes after them.
 */
using System;
using System.Collections.Generic;
using Catapult.Protocol;
using FallGuys.Common.Targeting.Protocol.Client;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FallGuys.Store.Protocol.Client.Dtos.Symphony.PurchaseDtos;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Returns obj filled from the stream, or a new instance if obj is null. Any field header
	/// creates the object, including an unknown one. With no fields at all, an empty instance is
	/// still created at the end, so callers never get null back. New objects come from
	/// GetUninitializedObject, so constructors and field initialisers do not run, and NoteObject
	/// registers each one with the reader.
	/// </summary>
	private static SymphonyStoresDto Read(SymphonyStoresDto obj, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					SymphonyStoresDto symphonyStoresDto = (SymphonyStoresDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoresDto));
					ProtoReader.NoteObject(symphonyStoresDto, source);
					obj = symphonyStoresDto;
				}
				// Stores are appended to any existing list rather than replacing it, so reading
				// into a populated object merges the two lists.
				List<SymphonyStoreDto> list = obj.Stores;
				List<SymphonyStoreDto> list2 = list;
				if (list2 == null)
				{
					list2 = new List<SymphonyStoreDto>();
				}
				int fieldNumber = source.FieldNumber;
				// Protobuf repeats a field once per element. The do/while takes the element
				// already announced, then keeps taking elements while the next header has the same
				// field number. For example, three consecutive field-1 entries give three Adds in
				// one pass.
				do
				{
					List<SymphonyStoreDto> list3 = list2;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Each element is read into a fresh object (null is passed), so stores are
					// never merged with entries already in the list.
					SymphonyStoreDto item = Read((SymphonyStoreDto)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(item);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				// Assigns back only when a new list was created here, meaning Stores was null. An
				// existing list was already changed in place.
				list = ((list == list2) ? null : list2);
				if (list != null)
				{
					obj.Stores = list;
				}
			}
			else
			{
				if (obj == null)
				{
					SymphonyStoresDto symphonyStoresDto2 = (SymphonyStoresDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoresDto));
					ProtoReader.NoteObject(symphonyStoresDto2, source);
					obj = symphonyStoresDto2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			SymphonyStoresDto symphonyStoresDto3 = (SymphonyStoresDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoresDto));
			ProtoReader.NoteObject(symphonyStoresDto3, source);
			obj = symphonyStoresDto3;
		}
		return obj;
	}

	/// <summary>
	/// Only the exact envelope type is accepted; a subclass throws through ThrowUnexpectedSubtype.
	/// A null Body writes nothing, so the envelope comes out as zero bytes.
	/// </summary>
	private static void Write(Message<SymphonyStoresDto> message, ProtoWriter dest)
	{
		Type type = message.GetType();
		if (type != typeof(Message<SymphonyStoresDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<SymphonyStoresDto>), type);
		}
		SymphonyStoresDto body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Body is field 1. The current Body is passed into the nested Read, so a repeated field 1
	/// merges into the same body instead of replacing it.
	/// </summary>
	private static Message<SymphonyStoresDto> Read(Message<SymphonyStoresDto> message, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (message == null)
				{
					Message<SymphonyStoresDto> message2 = (Message<SymphonyStoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoresDto>));
					ProtoReader.NoteObject(message2, source);
					message = message2;
				}
				SymphonyStoresDto body = message.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				SymphonyStoresDto symphonyStoresDto = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				SymphonyStoresDto symphonyStoresDto2 = symphonyStoresDto;
				if (symphonyStoresDto2 != null)
				{
					message.Body = symphonyStoresDto2;
				}
			}
			else
			{
				if (message == null)
				{
					Message<SymphonyStoresDto> message3 = (Message<SymphonyStoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoresDto>));
					ProtoReader.NoteObject(message3, source);
					message = message3;
				}
				source.SkipField();
			}
		}
		if (message == null)
		{
			Message<SymphonyStoresDto> message4 = (Message<SymphonyStoresDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoresDto>));
			ProtoReader.NoteObject(message4, source);
			message = message4;
		}
		return message;
	}

	/// <summary>
	/// Writes fields 1, 4, 5 and 6 in that order, skipping null members. The exact-type check
	/// rejects subclasses.
	/// </summary>
	private static void Write(SymphonyStoreSectionDto obj, ProtoWriter dest)
	{
		Type type = obj.GetType();
		if (type != typeof(SymphonyStoreSectionDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(SymphonyStoreSectionDto), type);
		}
		string id = obj.Id;
		if (id != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(id, dest);
		}
		DateTime? nextRefreshAt = obj.NextRefreshAt;
		if (nextRefreshAt.HasValue)
		{
			// The DateTime goes out as a length-delimited sub-message through BclHelpers, not as a
			// bare integer, which is why the wire type is String.
			DateTime time = nextRefreshAt.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
			ProtoBuf.BclHelpers.WriteDateTime(time, dest);
		}
		List<SymphonyStoreBundleDto> bundles = obj.Bundles;
		if (bundles != null)
		{
			// Each bundle gets its own field-5 header and sub-item. An empty list writes nothing,
			// so it reads back as null, not as an empty list.
			foreach (SymphonyStoreBundleDto item in bundles)
			{
				ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
				SubItemToken token = ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		TargetingResultDto targetingResult = obj.TargetingResult;
		if (targetingResult != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
			SubItemToken token2 = ProtoWriter.StartSubItem(targetingResult, dest);
			Write(targetingResult, dest);
			ProtoWriter.EndSubItem(token2, dest);
		}
	}

	/// <summary>
	/// Field numbers 2 and 3, and any others not listed, fall into the default case and are
	/// skipped. Each case creates the object on first use, in the same way as the stores reader.
	/// </summary>
	private static SymphonyStoreSectionDto Read(SymphonyStoreSectionDto obj, ProtoReader source)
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
					SymphonyStoreSectionDto symphonyStoreSectionDto2 = (SymphonyStoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoreSectionDto));
					ProtoReader.NoteObject(symphonyStoreSectionDto2, source);
					obj = symphonyStoreSectionDto2;
				}
				// A null string leaves Id unchanged, so an earlier value survives.
				string id = source.ReadString();
				if (id != null)
				{
					obj.Id = id;
				}
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					SymphonyStoreSectionDto symphonyStoreSectionDto3 = (SymphonyStoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoreSectionDto));
					ProtoReader.NoteObject(symphonyStoreSectionDto3, source);
					obj = symphonyStoreSectionDto3;
				}
				// Same append-and-merge rule as for Stores: bundles are added to any existing
				// list.
				List<SymphonyStoreBundleDto> list = obj.Bundles;
				List<SymphonyStoreBundleDto> list2 = list;
				if (list2 == null)
				{
					list2 = new List<SymphonyStoreBundleDto>();
				}
				int fieldNumber = source.FieldNumber;
				do
				{
					List<SymphonyStoreBundleDto> list3 = list2;
					SubItemToken token = ProtoReader.StartSubItem(source);
					SymphonyStoreBundleDto item = Read((SymphonyStoreBundleDto)null, source);
					ProtoReader.EndSubItem(token, source);
					list3.Add(item);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				list = ((list == list2) ? null : list2);
				if (list != null)
				{
					obj.Bundles = list;
				}
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					SymphonyStoreSectionDto symphonyStoreSectionDto = (SymphonyStoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoreSectionDto));
					ProtoReader.NoteObject(symphonyStoreSectionDto, source);
					obj = symphonyStoreSectionDto;
				}
				// The existing TargetingResult is passed into the nested Read, so repeated field-6
				// entries merge into one object.
				TargetingResultDto targetingResult = obj.TargetingResult;
				SubItemToken token2 = ProtoReader.StartSubItem(source);
				TargetingResultDto targetingResultDto = Read(targetingResult, source);
				ProtoReader.EndSubItem(token2, source);
				TargetingResultDto targetingResultDto2 = targetingResultDto;
				if (targetingResultDto2 != null)
				{
					obj.TargetingResult = targetingResultDto2;
				}
				break;
			}
			// The default case sits before case 4, but switch order does not matter in C#; field 4
			// still reaches its own case.
			default:
			{
				if (obj == null)
				{
					SymphonyStoreSectionDto symphonyStoreSectionDto4 = (SymphonyStoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoreSectionDto));
					ProtoReader.NoteObject(symphonyStoreSectionDto4, source);
					obj = symphonyStoreSectionDto4;
				}
				source.SkipField();
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					SymphonyStoreSectionDto symphonyStoreSectionDto5 = (SymphonyStoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoreSectionDto));
					ProtoReader.NoteObject(symphonyStoreSectionDto5, source);
					obj = symphonyStoreSectionDto5;
				}
				// Overwrites on each occurrence, so the last field-4 value wins.
				obj.NextRefreshAt = ProtoBuf.BclHelpers.ReadDateTime(source);
				break;
			}
			}
		}
		if (obj == null)
		{
			SymphonyStoreSectionDto symphonyStoreSectionDto6 = (SymphonyStoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(SymphonyStoreSectionDto));
			ProtoReader.NoteObject(symphonyStoreSectionDto6, source);
			obj = symphonyStoreSectionDto6;
		}
		return obj;
	}

	/// <summary>
	/// Same envelope layout as the stores message: the body sub-item goes under field 1, and
	/// nothing is written when Body is null.
	/// </summary>
	private static void Write(Message<SymphonyStoreSectionDto> message, ProtoWriter dest)
	{
		Type type = message.GetType();
		if (type != typeof(Message<SymphonyStoreSectionDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Message<SymphonyStoreSectionDto>), type);
		}
		SymphonyStoreSectionDto body = message.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(body, dest);
			Write(body, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}

	/// <summary>
	/// Mirrors the stores envelope reader. The result is never null, and an empty stream gives an
	/// envelope with no body.
	/// </summary>
	private static Message<SymphonyStoreSectionDto> Read(Message<SymphonyStoreSectionDto> message, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (message == null)
				{
					Message<SymphonyStoreSectionDto> message2 = (Message<SymphonyStoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoreSectionDto>));
					ProtoReader.NoteObject(message2, source);
					message = message2;
				}
				SymphonyStoreSectionDto body = message.Body;
				SubItemToken token = ProtoReader.StartSubItem(source);
				SymphonyStoreSectionDto symphonyStoreSectionDto = Read(body, source);
				ProtoReader.EndSubItem(token, source);
				SymphonyStoreSectionDto symphonyStoreSectionDto2 = symphonyStoreSectionDto;
				if (symphonyStoreSectionDto2 != null)
				{
					message.Body = symphonyStoreSectionDto2;
				}
			}
			else
			{
				if (message == null)
				{
					Message<SymphonyStoreSectionDto> message3 = (Message<SymphonyStoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoreSectionDto>));
					ProtoReader.NoteObject(message3, source);
					message = message3;
				}
				source.SkipField();
			}
		}
		if (message == null)
		{
			Message<SymphonyStoreSectionDto> message4 = (Message<SymphonyStoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<SymphonyStoreSectionDto>));
			ProtoReader.NoteObject(message4, source);
			message = message4;
		}
		return message;
	}

	/// <summary>
	/// The only member written is IapId as field 1. When it is null the sub-item is empty.
	/// </summary>
	private static void Write(IapPurchaseDto obj, ProtoWriter dest)
	{
		Type type = obj.GetType();
		if (type != typeof(IapPurchaseDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(IapPurchaseDto), type);
		}
		string iapId = obj.IapId;
		if (iapId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
			ProtoWriter.WriteString(iapId, dest);
		}
	}

	/// <summary>
	/// Unknown fields are skipped, and a null string read leaves IapId unchanged.
	/// </summary>
	private static IapPurchaseDto Read(IapPurchaseDto obj, ProtoReader source)
	{
		int field;
		while ((field = source.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					IapPurchaseDto iapPurchaseDto = (IapPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(IapPurchaseDto));
					ProtoReader.NoteObject(iapPurchaseDto, source);
					obj = iapPurchaseDto;
				}
				string iapId = source.ReadString();
				if (iapId != null)
				{
					obj.IapId = iapId;
				}
			}
			else
			{
				if (obj == null)
				{
					IapPurchaseDto iapPurchaseDto2 = (IapPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(IapPurchaseDto));
					ProtoReader.NoteObject(iapPurchaseDto2, source);
					obj = iapPurchaseDto2;
				}
				source.SkipField();
			}
		}
		if (obj == null)
		{
			IapPurchaseDto iapPurchaseDto3 = (IapPurchaseDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(IapPurchaseDto));
			ProtoReader.NoteObject(iapPurchaseDto3, source);
			obj = iapPurchaseDto3;
		}
		return obj;
	}

	/// <summary>
	/// Inherited types are handled by testing subtypes in order: IapPurchaseDto, then NoPaymentDto,
	/// then ItemPurchaseDto. The first match writes that subtype's own fields as a sub-item under
	/// its field number. A plain PurchaseDto writes no sub-item, and any other subtype throws.
	/// </summary>
	private static void Write(PurchaseDto obj, ProtoWriter dest)
	{
		IapPurchaseDto iapPurchaseDto = obj as IapPurchaseDto;
		if (obj is IapPurchaseDto)
		{
			ProtoWriter.WriteFieldHeader(44846943, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(null, dest);
			Write(iapPurchaseDto, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		else
		{
			NoPaymentDto noPaymentDto = obj as NoPaymentDto;
			if (obj is NoPaymentDto)
			{
				ProtoWriter.WriteFieldHeader(78825893, WireType.String, dest);
				SubItemToken token2 = ProtoWriter.StartSubItem(null, dest);
				Write(noPaymentDto, dest);
				ProtoWriter.EndSubItem(token2, dest);
			}
			else
			{
				ItemPurchaseDto itemPurchaseDto = obj as ItemPurchaseDto;
				if (obj is ItemPurchaseDto)
				{
					ProtoWriter.WriteFieldHeader(99193983, WireType.String, dest);
					SubItemToken token3 = ProtoWriter.StartSubItem(null, dest);
					Write(itemPurchaseDto, dest);
					ProtoWriter.EndSubItem(token3, dest);
				}
				else
				{
					Type type = obj.GetType();
					if (type != typeof(PurchaseDto))
					{
						TypeModel.ThrowUnexpectedSubtype(typeof(PurchaseDto), type);
					}
				}
			}
		}
		// The base-class PurchaseQuantity comes after the subtype sub-item, so both share this
		// object's bytes. Null means the field is absent. Negative values still encode as a
		// varint, which takes ten bytes for an int32.
		int? purchaseQuantity = obj.PurchaseQuantity;
		if (purchaseQuantity.HasValue)
		{
			int value = purchaseQuantity.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value, dest);
		}
	}
}
