/*
 * Serializes season-pass store DTOs and their Catapult.Protocol.Message envelopes with
 * protobuf-net's low-level ProtoWriter and ProtoReader, as static Write/Read overload pairs on a
 * partial TypeModel. Each envelope stores its body as a length-prefixed sub-message in field 1 and
 * hands it to the overload for the body type, so a bundle's data flows into its options and each
 * option into its purchase and items. Every Read takes an existing instance or null, merges fields
 * into it, and creates an instance only when a field arrives or the input ends. Each nested value
 * must sit between a matched StartSubItem/EndSubItem pair.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;
using Symphony = FallGuys.Store.Protocol.Client.Dtos.Symphony;

public sealed partial class ClientGeneratedProtoSerializer : TypeModel
{
	/// <summary>
	/// Reads a RewardWithCostDto envelope: field 1 is the body and any other field number is
	/// skipped, so unknown fields are tolerated rather than rejected.
	/// </summary>
	private static Catapult.Protocol.Message<Symphony.RewardWithCostDto> Read(Catapult.Protocol.Message<Symphony.RewardWithCostDto> obj, ProtoReader reader)
	{
		int field;
		// ReadFieldHeader returns zero or less at the end of the current message or sub-message,
		// which ends the loop.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (obj == null)
				{
					// GetUninitializedObject runs no constructor or field initializer, so defaults
					// set there are absent on deserialized instances; NoteObject then registers
					// the new instance with the reader before any nested read.
					obj = (Catapult.Protocol.Message<Symphony.RewardWithCostDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.RewardWithCostDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
			else
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<Symphony.RewardWithCostDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.RewardWithCostDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				// The current Body is passed in so a second field 1 merges into the same body
				// instead of replacing it; a null result leaves Body as it was.
				Symphony.RewardWithCostDto rewardWithCostDto = obj.Body;
				// StartSubItem reads the length prefix and confines the nested read to that many
				// bytes; EndSubItem with the same token must follow to restore the outer limit.
				SubItemToken token = ProtoReader.StartSubItem(reader);
				Symphony.RewardWithCostDto rewardWithCostDto2 = Read(rewardWithCostDto, reader);
				ProtoReader.EndSubItem(token, reader);
				Symphony.RewardWithCostDto rewardWithCostDto3 = rewardWithCostDto2;
				if (rewardWithCostDto3 != null)
				{
					obj.Body = rewardWithCostDto3;
				}
			}
		}
		// Input with no fields at all still yields a non-null envelope whose Body is null.
		if (obj == null)
		{
			obj = (Catapult.Protocol.Message<Symphony.RewardWithCostDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.RewardWithCostDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes each option as a repeated field 1 entry, in list order. The exact type check makes a
	/// subclass instance throw rather than be written with only these fields.
	/// </summary>
	private static void Write(Symphony.SeasonPassBundleDto obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Symphony.SeasonPassBundleDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Symphony.SeasonPassBundleDto), obj.GetType());
		}
		List<Symphony.SeasonPassOptionDto> options = obj.Options;
		// Both a null and an empty Options list write no bytes, so on a fresh instance both read
		// back as null.
		if (options != null)
		{
			List<Symphony.SeasonPassOptionDto> list = options;
			foreach (Symphony.SeasonPassOptionDto obj2 in list)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(obj2, writer);
				Write(obj2, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	/// <summary>
	/// Reads a bundle, merging any field 1 entries into Options and skipping every other field.
	/// </summary>
	private static Symphony.SeasonPassBundleDto Read(Symphony.SeasonPassBundleDto obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (obj == null)
				{
					obj = (Symphony.SeasonPassBundleDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassBundleDto));
					ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
			else
			{
				if (obj == null)
				{
					obj = (Symphony.SeasonPassBundleDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassBundleDto));
					ProtoReader.NoteObject(obj, reader);
				}
				// If Options already holds a list, entries are appended to that same instance;
				// only a freshly created list is stored back. Example: an existing list of 2
				// options plus 3 field-1 entries in the stream leaves that list holding 5.
				List<Symphony.SeasonPassOptionDto> list = obj.Options;
				List<Symphony.SeasonPassOptionDto> collection = list;
				if (list == null)
				{
					list = new List<Symphony.SeasonPassOptionDto>();
				}
				// The header of the first entry is already consumed; TryReadFieldHeader keeps
				// taking entries while the next header carries the same field number, so a
				// consecutive run is read in one pass. A different field in between returns to the
				// outer loop, which comes back here and keeps appending.
				int fieldNumber = reader.FieldNumber;
				do
				{
					List<Symphony.SeasonPassOptionDto> list2 = list;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Each entry is read from null, so every option is a new instance, never
					// merged into an earlier one.
					Symphony.SeasonPassOptionDto seasonPassOptionDto = Read((Symphony.SeasonPassOptionDto)null, reader);
					ProtoReader.EndSubItem(token, reader);
					list2.Add(seasonPassOptionDto);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// Equal references mean the existing list was filled in place, so the setter is
				// not called again.
				collection = ((collection == list) ? null : list);
				if (collection != null)
				{
					obj.Options = collection;
				}
			}
		}
		if (obj == null)
		{
			obj = (Symphony.SeasonPassBundleDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassBundleDto));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a bundle envelope with the body in field 1 when it is not null.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<Symphony.SeasonPassBundleDto> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>), obj.GetType());
		}
		Symphony.SeasonPassBundleDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			// The cast selects the SymphonyStoreBundleDto overload at compile time, so the body
			// goes through that writer rather than the SeasonPassBundleDto Write above.
			Write((Symphony.SymphonyStoreBundleDto)body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static Catapult.Protocol.Message<Symphony.SeasonPassBundleDto> Read(Catapult.Protocol.Message<Symphony.SeasonPassBundleDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
			else
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				Symphony.SeasonPassBundleDto seasonPassBundleDto = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				// Reading also goes through the SymphonyStoreBundleDto overload; its result is
				// cast back, so it must be a SeasonPassBundleDto instance or the cast throws
				// InvalidCastException.
				Symphony.SeasonPassBundleDto symphonyStoreBundleDto = (Symphony.SeasonPassBundleDto)Read((Symphony.SymphonyStoreBundleDto)seasonPassBundleDto, reader);
				ProtoReader.EndSubItem(token, reader);
				Symphony.SeasonPassBundleDto seasonPassBundleDto2 = symphonyStoreBundleDto;
				if (seasonPassBundleDto2 != null)
				{
					obj.Body = seasonPassBundleDto2;
				}
			}
		}
		if (obj == null)
		{
			obj = (Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SeasonPassBundleDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes an option as purchase (field 1), items (repeated field 2) and Index (field 3), in
	/// that order.
	/// </summary>
	private static void Write(Symphony.SeasonPassOptionDto obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Symphony.SeasonPassOptionDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Symphony.SeasonPassOptionDto), obj.GetType());
		}
		Symphony.PurchaseDtos.PurchaseDto purchaseOption = obj.PurchaseOption;
		// A null PurchaseOption is omitted entirely rather than written as an empty sub-message.
		if (purchaseOption != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(purchaseOption, writer);
			Write(purchaseOption, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		IReadOnlyCollection<Symphony.SymphonyStoreBundleItemDto> items = obj.Items;
		if (items != null)
		{
			IReadOnlyCollection<Symphony.SymphonyStoreBundleItemDto> readOnlyCollection = items;
			// Items are written in the collection's own enumeration order, one length-delimited
			// entry each; null or empty writes nothing.
			foreach (Symphony.SymphonyStoreBundleItemDto symphonyStoreBundleItemDto in readOnlyCollection)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(symphonyStoreBundleItemDto, writer);
				Write(symphonyStoreBundleItemDto, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		// Index is written even when it is 0, unlike the null-checked fields, so data from this
		// writer always carries field 3.
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Index, writer);
	}

	/// <summary>
	/// Reads an option, dispatching on field number; fields may arrive in any order and repeats are
	/// merged or appended.
	/// </summary>
	private static Symphony.SeasonPassOptionDto Read(Symphony.SeasonPassOptionDto obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Symphony.SeasonPassOptionDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassOptionDto));
					ProtoReader.NoteObject(obj, reader);
				}
				// The existing PurchaseOption is passed in, so repeated field 1 entries merge into
				// one purchase object.
				Symphony.PurchaseDtos.PurchaseDto purchaseOption = obj.PurchaseOption;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				Symphony.PurchaseDtos.PurchaseDto purchaseDto = Read(purchaseOption, reader);
				ProtoReader.EndSubItem(token, reader);
				Symphony.PurchaseDtos.PurchaseDto purchaseDto2 = purchaseDto;
				if (purchaseDto2 != null)
				{
					obj.PurchaseOption = purchaseDto2;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					obj = (Symphony.SeasonPassOptionDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassOptionDto));
					ProtoReader.NoteObject(obj, reader);
				}
				// Existing Items are appended to in place through a cast to ICollection; the
				// instance must implement that interface and accept Add (a List does, a read-only
				// wrapper throws NotSupportedException). A missing collection is replaced by a new
				// List.
				IReadOnlyCollection<Symphony.SymphonyStoreBundleItemDto> items = obj.Items;
				IReadOnlyCollection<Symphony.SymphonyStoreBundleItemDto> readOnlyCollection = items;
				if (items == null)
				{
					items = new List<Symphony.SymphonyStoreBundleItemDto>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					ICollection<Symphony.SymphonyStoreBundleItemDto> collection = (ICollection<Symphony.SymphonyStoreBundleItemDto>)items;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Each bundle item is read from null, so entries are always new instances.
					Symphony.SymphonyStoreBundleItemDto symphonyStoreBundleItemDto = Read((Symphony.SymphonyStoreBundleItemDto)null, reader);
					ProtoReader.EndSubItem(token, reader);
					collection.Add(symphonyStoreBundleItemDto);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// Same rule as for Options: only a newly created list is assigned back to Items.
				readOnlyCollection = ((readOnlyCollection == items) ? null : items);
				if (readOnlyCollection != null)
				{
					obj.Items = readOnlyCollection;
				}
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					obj = (Symphony.SeasonPassOptionDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassOptionDto));
					ProtoReader.NoteObject(obj, reader);
				}
				// A repeated field 3 overwrites Index, so the last value in the stream wins.
				int index = reader.ReadInt32();
				obj.Index = index;
				break;
			}
			default:
				if (obj == null)
				{
					obj = (Symphony.SeasonPassOptionDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassOptionDto));
					ProtoReader.NoteObject(obj, reader);
				}
				// Unknown field numbers are skipped after the instance exists, so the result is
				// never null.
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = (Symphony.SeasonPassOptionDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SeasonPassOptionDto));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	private static void Write(Catapult.Protocol.Message<Symphony.SeasonPassOptionDto> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>), obj.GetType());
		}
		Symphony.SeasonPassOptionDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static Catapult.Protocol.Message<Symphony.SeasonPassOptionDto> Read(Catapult.Protocol.Message<Symphony.SeasonPassOptionDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
			else
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				Symphony.SeasonPassOptionDto seasonPassOptionDto = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				Symphony.SeasonPassOptionDto seasonPassOptionDto2 = Read(seasonPassOptionDto, reader);
				ProtoReader.EndSubItem(token, reader);
				Symphony.SeasonPassOptionDto seasonPassOptionDto3 = seasonPassOptionDto2;
				if (seasonPassOptionDto3 != null)
				{
					obj.Body = seasonPassOptionDto3;
				}
			}
		}
		if (obj == null)
		{
			obj = (Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SeasonPassOptionDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a bundle item: two optional strings and an optional flag, each omitted when null.
	/// </summary>
	private static void Write(Symphony.SymphonyBundleItemDto obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Symphony.SymphonyBundleItemDto))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Symphony.SymphonyBundleItemDto), obj.GetType());
		}
		string contentId = obj.ContentId;
		if (contentId != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			// Strings go out as length-delimited UTF-8; an empty string is still written, so it
			// survives a round trip as empty rather than null.
			ProtoWriter.WriteString(contentId, writer);
		}
		string contentType = obj.ContentType;
		if (contentType != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(contentType, writer);
		}
		// Only a set flag is written: null writes no field 3, false writes field 3 with value 0,
		// true writes it with 1.
		bool? doesPlayerOwnItem = obj.DoesPlayerOwnItem;
		if (doesPlayerOwnItem.HasValue)
		{
			bool valueOrDefault = doesPlayerOwnItem.GetValueOrDefault();
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(valueOrDefault, writer);
		}
	}

	/// <summary>
	/// Reads a bundle item field by field; absent fields keep whatever value the instance already
	/// had.
	/// </summary>
	private static Symphony.SymphonyBundleItemDto Read(Symphony.SymphonyBundleItemDto obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				if (obj == null)
				{
					obj = (Symphony.SymphonyBundleItemDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SymphonyBundleItemDto));
					ProtoReader.NoteObject(obj, reader);
				}
				string contentId = reader.ReadString();
				// A null string never overwrites an existing ContentId.
				if (contentId != null)
				{
					obj.ContentId = contentId;
				}
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					obj = (Symphony.SymphonyBundleItemDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SymphonyBundleItemDto));
					ProtoReader.NoteObject(obj, reader);
				}
				string contentType = reader.ReadString();
				if (contentType != null)
				{
					obj.ContentType = contentType;
				}
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					obj = (Symphony.SymphonyBundleItemDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SymphonyBundleItemDto));
					ProtoReader.NoteObject(obj, reader);
				}
				// A present field 3 always yields a non-null flag, so null on the result means the
				// field was absent (on a fresh instance) and false means it was sent as false.
				bool? doesPlayerOwnItem = new bool?(reader.ReadBoolean());
				obj.DoesPlayerOwnItem = doesPlayerOwnItem;
				break;
			}
			default:
				if (obj == null)
				{
					obj = (Symphony.SymphonyBundleItemDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SymphonyBundleItemDto));
					ProtoReader.NoteObject(obj, reader);
				}
				// Unrecognised fields are skipped without error.
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = (Symphony.SymphonyBundleItemDto)BclHelpers.GetUninitializedObject(typeof(Symphony.SymphonyBundleItemDto));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a bundle-item envelope, omitting field 1 when Body is null.
	/// </summary>
	private static void Write(Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto> obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>), obj.GetType());
		}
		Symphony.SymphonyBundleItemDto body = obj.Body;
		if (body != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(body, writer);
			Write(body, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads a bundle-item envelope; field 1 merges into the existing Body, and other fields are
	/// skipped.
	/// </summary>
	private static Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto> Read(Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto> obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field != 1)
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
			else
			{
				if (obj == null)
				{
					obj = (Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>));
					ProtoReader.NoteObject(obj, reader);
				}
				Symphony.SymphonyBundleItemDto symphonyBundleItemDto = obj.Body;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				// Passing the current Body lets repeated field 1 entries accumulate into one
				// bundle item, later values overwriting earlier ones field by field.
				Symphony.SymphonyBundleItemDto symphonyBundleItemDto2 = Read(symphonyBundleItemDto, reader);
				ProtoReader.EndSubItem(token, reader);
				Symphony.SymphonyBundleItemDto symphonyBundleItemDto3 = symphonyBundleItemDto2;
				if (symphonyBundleItemDto3 != null)
				{
					obj.Body = symphonyBundleItemDto3;
				}
			}
		}
		if (obj == null)
		{
			obj = (Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>)BclHelpers.GetUninitializedObject(typeof(Catapult.Protocol.Message<Symphony.SymphonyBundleItemDto>));
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}
}
