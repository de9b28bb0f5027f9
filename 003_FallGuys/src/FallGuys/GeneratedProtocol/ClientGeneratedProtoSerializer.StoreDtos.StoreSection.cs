/*
 * Serializes store section DTOs, their message envelope and the bundle types they carry to and
 * from protobuf-net wire format. Each type has a Write that emits its fields as numbered wire
 * entries into a ProtoWriter, and a Read that loops over field headers from a ProtoReader and
 * fills an instance. Nested objects are framed with StartSubItem/EndSubItem and handed to the
 * matching Write or Read overload, so the overloads call one another along the object graph:
 * envelope to section, section to bundles, bundle to purchase option and cosmetics. Reads build
 * the target lazily without running a constructor and register it with NoteObject. Field numbers
 * in each Write must match those in the matching Read.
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
		/// Writes Id and Name only when non-null but always writes Priority, so a zero priority
		/// still appears on the wire. Bundles become repeated field 4, one framed sub-message per
		/// element, and nothing is written when the list is null or empty.
		/// </summary>
		private static void Write(StoreSectionDto a, ProtoWriter b)
		{
			// Only the exact type is accepted; a subclass instance throws instead of being written
			// with this layout and losing its extra data.
			if (a.GetType() != typeof(StoreSectionDto))
				TypeModel.ThrowUnexpectedSubtype(typeof(StoreSectionDto), a.GetType());
			var id = a.Id;
			if (id != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b); ProtoWriter.WriteString(id, b);
			}
			var name = a.Name;
			if (name != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b); ProtoWriter.WriteString(name, b);
			}
			var priority = a.Priority;
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, b); ProtoWriter.WriteInt32(priority, b);
			var bundles = a.Bundles;
			if (bundles != null)
			{
				var __genArrayFieldValue = bundles;
				// Count is read once, so the list must not change while it is being written.
				for (int i = 0, l = __genArrayFieldValue.Count; i < l; i++)
				{
					var item = __genArrayFieldValue[i];
					ProtoWriter.WriteFieldHeader(4, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(item, b); Write(item, b); ProtoWriter.EndSubItem(__tmp1, b); }
				}
			}
		}
		/// <summary>
		/// Merges into a when it is non-null; otherwise creates an instance on the first field.
		/// Unknown fields are skipped. Input with no fields at all still returns a new empty
		/// object, created after the loop.
		/// </summary>
		private static StoreSectionDto Read(StoreSectionDto a, ProtoReader b)
		{
			int f;
			while ((f = b.ReadFieldHeader()) > 0)
			{
				switch (f)
				{
					// The instance is created before skipping so that unknown data still yields a
					// registered object.
					default:
						if (a == null)
							ProtoReader.NoteObject(a = (StoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(StoreSectionDto)), b);
						b.SkipField();
						break;
					case 1:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (StoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(StoreSectionDto)), b);
						string id;
						// A null string leaves the current Id unchanged rather than clearing it.
						if ((id = b.ReadString()) != null)
						{
							a.Id = id;
						}
						continue;
					}
					case 2:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (StoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(StoreSectionDto)), b);
						string name;
						if ((name = b.ReadString()) != null)
						{
							a.Name = name;
						}
						continue;
					}
					case 3:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (StoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(StoreSectionDto)), b);
						a.Priority = b.ReadInt32();
						continue;
					}
					case 4:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (StoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(StoreSectionDto)), b);
						// Items are appended to any existing Bundles list, so reading into a
						// populated object keeps the old entries and adds the new ones.
						var bundles = a.Bundles;
						var __tmp1 = bundles;
						if (bundles == null)
							bundles = new List<StoreBundleDto>();
						int field = b.FieldNumber;
						// Consecutive field-4 entries are consumed in one pass through
						// TryReadFieldHeader. A later, non-adjacent field 4 re-enters this case
						// and appends to the same list, because it was already stored on a.
						do
						{
							var __tmp2 = bundles;
							var __tmp3 = ProtoReader.StartSubItem(b);
							// Passing null makes each element a fresh bundle instead of merging
							// into a previous one.
							var item = Read((StoreBundleDto)null, b);
							ProtoReader.EndSubItem(__tmp3, b);
							__tmp2.Add(item);
						} while (b.TryReadFieldHeader(field));
						// The property is set only when a new list was created. Example: Bundles
						// is null and two adjacent entries arrive, so a new list of two items is
						// assigned; if Bundles already existed, items were added in place and no
						// assignment is needed.
						__tmp1 = __tmp1 == bundles ? null : bundles;
						if (__tmp1 != null)
						{
							a.Bundles = __tmp1;
						}
						continue;
					}
				}
			}
			if (a == null)
				ProtoReader.NoteObject(a = (StoreSectionDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(StoreSectionDto)), b);
			return a;
		}
		/// <summary>
		/// The envelope carries its body as sub-message field 1 and writes nothing when the body is
		/// null.
		/// </summary>
		private static void Write(Message<StoreSectionDto> a, ProtoWriter b)
		{
			if (a.GetType() != typeof(Message<StoreSectionDto>))
				TypeModel.ThrowUnexpectedSubtype(typeof(Message<StoreSectionDto>), a.GetType());
			var body = a.Body;
			if (body != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(body, b); Write(body, b); ProtoWriter.EndSubItem(__tmp1, b); }
			}
		}
		private static Message<StoreSectionDto> Read(Message<StoreSectionDto> a, ProtoReader b)
		{
			int f;
			while ((f = b.ReadFieldHeader()) > 0)
			{
				switch (f)
				{
					default:
						if (a == null)
							ProtoReader.NoteObject(a = (Message<StoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<StoreSectionDto>)), b);
						b.SkipField();
						break;
					case 1:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (Message<StoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<StoreSectionDto>)), b);
						// The existing Body is passed in, so a repeated field 1 merges into the
						// same body object instead of replacing it.
						var body = a.Body;
						var __tmp1 = ProtoReader.StartSubItem(b);
						var __tmp2 = Read(body, b);
						ProtoReader.EndSubItem(__tmp1, b);
						var __tmp3 = __tmp2;
						// A null result keeps the previous Body.
						if (__tmp3 != null)
						{
							a.Body = __tmp3;
						}
						continue;
					}
				}
			}
			if (a == null)
				ProtoReader.NoteObject(a = (Message<StoreSectionDto>)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(Message<StoreSectionDto>)), b);
			return a;
		}
		/// <summary>
		/// Discount is always written; PurchaseOption (field 2) and each element of Cosmetics
		/// (field 3) are written only when present, with cosmetics enumerated by foreach.
		/// </summary>
		private static void Write(CostumeSetBundleDto a, ProtoWriter b)
		{
			if (a.GetType() != typeof(CostumeSetBundleDto))
				TypeModel.ThrowUnexpectedSubtype(typeof(CostumeSetBundleDto), a.GetType());
			var discount = a.Discount;
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, b); ProtoWriter.WriteInt32(discount, b);
			var purchaseOption = a.PurchaseOption;
			if (purchaseOption != null)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(purchaseOption, b); Write(purchaseOption, b); ProtoWriter.EndSubItem(__tmp1, b); }
			}
			var cosmetics = a.Cosmetics;
			if (cosmetics != null)
			{
				var __genArrayFieldValue = cosmetics;
				foreach (var item in __genArrayFieldValue)
				{
					ProtoWriter.WriteFieldHeader(3, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(item, b); Write(item, b); ProtoWriter.EndSubItem(__tmp1, b); }
				}
			}
		}
		private static CostumeSetBundleDto Read(CostumeSetBundleDto a, ProtoReader b)
		{
			int f;
			while ((f = b.ReadFieldHeader()) > 0)
			{
				switch (f)
				{
					default:
						if (a == null)
							ProtoReader.NoteObject(a = (CostumeSetBundleDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(CostumeSetBundleDto)), b);
						b.SkipField();
						break;
					case 1:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (CostumeSetBundleDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(CostumeSetBundleDto)), b);
						// A repeated field 1 simply overwrites Discount, so the last value wins.
						a.Discount = b.ReadInt32();
						continue;
					}
					case 2:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (CostumeSetBundleDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(CostumeSetBundleDto)), b);
						// As with the envelope body, a repeated field 2 merges into the existing
						// purchase option.
						var purchaseOption = a.PurchaseOption;
						var __tmp1 = ProtoReader.StartSubItem(b);
						var __tmp2 = Read(purchaseOption, b);
						ProtoReader.EndSubItem(__tmp1, b);
						var __tmp3 = __tmp2;
						if (__tmp3 != null)
						{
							a.PurchaseOption = __tmp3;
						}
						continue;
					}
					case 3:
					{
						if (a == null)
							ProtoReader.NoteObject(a = (CostumeSetBundleDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(CostumeSetBundleDto)), b);
						var cosmetics = a.Cosmetics;
						var __tmp1 = cosmetics;
						if (cosmetics == null)
							cosmetics = new List<SymphonyStoreBundleItemDto>();
						int field = b.FieldNumber;
						do
						{
							// The cast to ICollection provides Add on whatever collection
							// Cosmetics already holds.
							var __tmp2 = (ICollection<SymphonyStoreBundleItemDto>)cosmetics;
							var __tmp3 = ProtoReader.StartSubItem(b);
							var item = Read((SymphonyStoreBundleItemDto)null, b);
							ProtoReader.EndSubItem(__tmp3, b);
							__tmp2.Add(item);
						} while (b.TryReadFieldHeader(field));
						// Same rule as for bundles: assign only a newly created list.
						__tmp1 = __tmp1 == cosmetics ? null : cosmetics;
						if (__tmp1 != null)
						{
							a.Cosmetics = __tmp1;
						}
						continue;
					}
				}
			}
			if (a == null)
				ProtoReader.NoteObject(a = (CostumeSetBundleDto)ProtoBuf.BclHelpers.GetUninitializedObject(typeof(CostumeSetBundleDto)), b);
			return a;
		}
		/// <summary>
		/// Writes a bundle of any known subtype. The first matching type check writes that
		/// subtype's own fields inside a wrapper field with a large, type-specific number; the base
		/// fields 1 to 9 follow in the same message. Because the first match wins, the order of
		/// these checks decides which wrapper an instance gets.
		/// </summary>
		private static void Write(SymphonyStoreBundleDto a, ProtoWriter b)
		{
			if (a is SeasonPassBundleDto spec10)
			{
				// StartSubItem receives null, so the wrapper is framed without tracking the
				// object.
				ProtoWriter.WriteFieldHeader(5345242, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(null, b); Write(spec10, b); ProtoWriter.EndSubItem(__tmp1, b); }
			}
			else if (a is DiscountBundleDto spec11)
			{
				ProtoWriter.WriteFieldHeader(41616119, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(null, b); Write(spec11, b); ProtoWriter.EndSubItem(__tmp1, b); }
			}
			else if (a is DefaultBundleDto spec12)
			{
				ProtoWriter.WriteFieldHeader(49766993, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(null, b); Write(spec12, b); ProtoWriter.EndSubItem(__tmp1, b); }
			}
			else if (a is CostumeSetBundleDto spec13)
			{
				ProtoWriter.WriteFieldHeader(86170966, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(null, b); Write(spec13, b); ProtoWriter.EndSubItem(__tmp1, b); }
			}
			else
			{
				// Reached only when no subtype matched; anything other than the exact base type
				// throws.
				if (a.GetType() != typeof(SymphonyStoreBundleDto))
					TypeModel.ThrowUnexpectedSubtype(typeof(SymphonyStoreBundleDto), a.GetType());
			}
			var bundleId = a.BundleId;
			if (bundleId != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, b); ProtoWriter.WriteString(bundleId, b);
			}
			var index = a.Index;
			// Index is always written, even when it is 0.
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, b); ProtoWriter.WriteInt32(index, b);
			var bundleSlotId = a.BundleSlotId;
			if (bundleSlotId != null)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, b); ProtoWriter.WriteString(bundleSlotId, b);
			}
			var categoryName = a.CategoryName;
			if (categoryName != null)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.String, b); ProtoWriter.WriteString(categoryName, b);
			}
			// Stock is written only when it has a value, while HasStock below is always written,
			// so the two are carried separately on the wire.
			if (a.Stock != null)
			{
				var __tmp1 = a.Stock.GetValueOrDefault();
				ProtoWriter.WriteFieldHeader(5, WireType.Variant, b); ProtoWriter.WriteInt32(__tmp1, b);
			}
			var targetingResult = a.TargetingResult;
			if (targetingResult != null)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, b); { var __tmp1 = ProtoWriter.StartSubItem(targetingResult, b); Write(targetingResult, b); ProtoWriter.EndSubItem(__tmp1, b); }
			}
			var hasStock = a.HasStock;
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, b); ProtoWriter.WriteBoolean(hasStock, b);
			// Each date is written only when set, using the BclHelpers DateTime encoding as a
			// length-delimited entry.
			if (a.StartDate != null)
			{
				var __tmp1 = a.StartDate.GetValueOrDefault();
				ProtoWriter.WriteFieldHeader(8, WireType.String, b); ProtoBuf.BclHelpers.WriteDateTime(__tmp1, b);
			}
			if (a.EndDate != null)
			{
				var __tmp1 = a.EndDate.GetValueOrDefault();
				ProtoWriter.WriteFieldHeader(9, WireType.String, b); ProtoBuf.BclHelpers.WriteDateTime(__tmp1, b);
			}
		}
	}
